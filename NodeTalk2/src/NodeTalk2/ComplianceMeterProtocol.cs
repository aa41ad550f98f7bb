/*
 * Frames outgoing payloads and reassembles multi-packet responses over a
 * SynchronousCommunicationsDevice that wraps the device passed to the constructor. Send prefixes a
 * fixed five-byte header and a four-byte little-endian length, and appends a CRC16 of the payload.
 * ReceiveResponse calls ReceivePacket repeatedly and concatenates the packets until one reports
 * lastPacket. Open starts a one-shot 290-second inactivity timer that raises OnInactivity, and
 * Close stops it. Dispose releases the timer and the wrapped device.
 */
using System;
using System.Runtime.InteropServices;
using Utility;
using System.Threading;
using System.Collections.Generic;
using System.Timers;

namespace NodeTalk2
{
[ComVisible(false)]
unsafe public delegate bool CMP_WaitForPacket();

public partial class ComplianceMeterProtocol : IDisposable
{
protected SynchronousCommunicationsDevice _communicationsDevice = null;
protected int _byteTimeout = 10000;
protected int _messageTimeout = 60000;
protected int _newPacketTimeout = 60000;
protected bool _serialLogEnabled = false;
protected int _wakeupRetryCount = 10;
protected TaggedTimer _inactivityTimer = new TaggedTimer();
protected bool _inactivityTimerRunning = false;

/// <summary>
/// Set on every Open from the registry log setting for message timing.
/// </summary>
protected bool _messageTimingEnabled = false;
protected DateTime _messageStartTime;
protected uint _messageLength;

#region Read
/// <summary>
/// Polls in slices of a tenth of the remaining time (at least 1 ms) so wfp runs between attempts. Example: 10000 ms
/// gives a first wait of 1000 ms, then a tenth of what is left.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
unsafe protected bool Read(
byte* c,
int timeout,
CMP_WaitForPacket wfp
)
{
Utility.Timer timer = new Utility.Timer();
// A zero or negative timeout returns false at once, without calling wfp.
if (timeout > 0)
{
do
{
timer.Start();
if (wfp != null)
wfp();
if (_communicationsDevice.Read(c, Math.Max(1, timeout / 10)))
{
// Each byte consumed here is reported to the device through ProcessBytes.
_communicationsDevice.ProcessBytes(1);
return true;
}
// At least 1 ms is subtracted per pass, so the loop ends even when the timer reports 0 elapsed.
timeout -= Math.Max(1, (int)timer.ElapsedMS);
}
while (timeout > 0);
}


return false;
}
#endregion

#region Inactivity
protected void InactivityTimerElapsed(object sender, ElapsedEventArgs e)
{
raise_OnInactivity();
}

protected void StartInactivityTimer()
{
// The flag stops a second Start from attaching InactivityTimerElapsed twice, which would raise
// OnInactivity twice per expiry.
if (_inactivityTimerRunning == false)
{
_inactivityTimer.Elapsed += InactivityTimerElapsed;
_inactivityTimer.SynchronizingObject = null;	// callback thread should be fine
// Not auto-resetting, so the timer fires once per start, 290 seconds after it.
_inactivityTimer.AutoReset = false;
_inactivityTimer.Interval = 290.0 * 1000;
_inactivityTimer.Start();
_inactivityTimerRunning = true;
}
}

protected void StopInactivityTimer()
{
if (_inactivityTimerRunning)
{
_inactivityTimer.Stop();
_inactivityTimer.Elapsed -= InactivityTimerElapsed;
_inactivityTimerRunning = false;
}
}

protected void ResetInactivityTimer()
{
// Only a running timer is restarted, so after Close a reset leaves it stopped.
if (_inactivityTimerRunning)
{
StopInactivityTimer();
StartInactivityTimer();
}
}
#endregion

#region OnInactivity event
public delegate void InactivityHandlerDelegate();
public InactivityHandlerDelegate _inactivityHandler = null;
public event InactivityHandlerDelegate OnInactivity
{
add
{
_inactivityHandler += value;
}
remove
{
_inactivityHandler -= value;
}
}
public void raise_OnInactivity()
{
if (_inactivityHandler != null)
_inactivityHandler();
}
#endregion

public string Type()
{
return _communicationsDevice.Type();
}

public ComplianceMeterProtocol(CommunicationsDeviceBase communicationsDevice)
{
_communicationsDevice = new SynchronousCommunicationsDevice(communicationsDevice);
// Initialized here so the CRC16 table is ready before any Send.
CRC16.Initialize();
}

private void ReleaseResources()
{
// Disposing the wrapped device also detaches its handler and disposes the underlying device.
if (_inactivityTimer != null) _inactivityTimer.Dispose();
if (_communicationsDevice != null) _communicationsDevice.Dispose();
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Open()
{
_messageTimingEnabled = Registry.GetLogEnabled("SigMessageTiming");
bool opened = _communicationsDevice.Open();

if (opened)
{
StartInactivityTimer();
}

return opened;
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Close()
{
bool closed = _communicationsDevice.Close();
// The timer is stopped even when the device fails to close.
StopInactivityTimer();
return closed;
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Send(byte[] data)
{
// Buffered input is dropped first, so stale bytes are not taken as part of the reply.
_communicationsDevice.Clear();

// Eleven bytes of overhead: five header bytes, four length bytes and two CRC bytes. Example: a
// 3-byte payload gives a 14-byte packet with length bytes 03 00 00 00 and the CRC at indexes 12
// and 13.
byte[] packet = new byte[data.Length + 11];

packet[0] = 0xF0;
packet[1] = 0x0F;
packet[2] = 0xF1;
packet[3] = 0x1F;
packet[4] = 0x03;
packet[5] = (byte)(data.Length & 0xFF);
packet[6] = (byte)((data.Length >> 8) & 0xFF);
packet[7] = (byte)((data.Length >> 16) & 0xFF);
packet[8] = (byte)((data.Length >> 24) & 0xFF);

Array.Copy(data, 0, packet, 9, data.Length);


// The CRC covers only the payload, not the header or length, and is stored low byte first.
UInt16 crc = CRC16.CalculateCrc16(data);

packet[(data.Length + 9)] = (byte)(crc & 0xFF);
packet[(data.Length + 10)] = (byte)((crc >> 8) & 0xFF);

return _communicationsDevice.Write(packet);
}

public byte[] ReceiveResponse(CMP_WaitForPacket wfp, ResponseProgressHandler responseProgress)
{
byte[] curr = null;
byte[] response = null;
int totalpackets = 0;
int badpacketattempts = 0;
bool more;
bool lastPacket;
bool somethingReceived = false;

totalpackets = 0;
badpacketattempts = 0;
more = lastPacket = false;

// receive packets until you get the last one
while ((curr = ReceivePacket(ref more, ref lastPacket, wfp)) != null)
{
// A packet with more set restarts the count at 1, and any other packet adds one to it.
totalpackets = (more ? 0 : totalpackets);
++totalpackets;


// make sure that the first packet that doesn't have the "more" flag clear ..
// is the first packet that we received..  this is to guard against alignment
// issues (esp with a meter that has no data to dump)

if (somethingReceived == false && more == false)
{
// Until a packet with more set has been accepted, packets without it are dropped. The 11th such
// packet in a row returns null.
Logger.LogError("ComplianceMeterProtocol::ReceiveResponse():  Packet arrived, but expected the first packet and it wasn't, so it is discarded");
if (++badpacketattempts > 10)
{
Logger.LogError("ComplianceMeterProtocol::ReceiveResponse():  Too many bad packets from the meter - giving up");
return null;
}
// The flags are cleared because ReceivePacket sets them through ref on every call.
more = lastPacket = false;
continue;
}

somethingReceived = true;
// After the first accepted packet, somethingReceived stays true, so the discard branch cannot run
// again.
badpacketattempts = 0;

// realloc so we can add the current packet
if (response == null)
response = curr;
else
{
// Each accepted packet is appended by copying both arrays into a new one.
byte[] b = new byte[curr.Length + response.Length];
response.CopyTo(b, 0);
Array.Copy(curr, 0, b, response.Length, curr.Length);
response = b;
}

if (responseProgress != null)
responseProgress(totalpackets);


// break out without receiving another packet if this is the last one:
if (lastPacket) break;


// Receive another packet, if we need to:
more = lastPacket = false;
}

// if we got out an interesting way..
if (curr == null)
{
// curr is null only when ReceivePacket returned null before a last packet, so any partial response
// is dropped.
Logger.LogError("ComplianceMeterProtocol::ReceiveResponse():  Packet not received");
return null;
}

if (responseProgress != null)
responseProgress(-1);

return response;
}

public void Clear()
{
_communicationsDevice.Clear();
}

public int ByteTimeout
{
get { return _byteTimeout; }
set { _byteTimeout = value; }
}

public int MessageTimeout
{
get { return _messageTimeout; }
set { _messageTimeout = value; }
}

public int NewPacketTimeout
{
get { return _newPacketTimeout; }
set { _newPacketTimeout = value; }
}

public bool SerialLogEnabled
{
[return: MarshalAs(UnmanagedType.U1)]
get
{
return _serialLogEnabled;
}
[param: MarshalAs(UnmanagedType.U1)]
set
{
_serialLogEnabled = value;
// Forwarded at once, so the wrapped device logs with the same setting.
_communicationsDevice.EnableSerialLog = value;
}
}

public int WakeupRetryCount
{
get { return _wakeupRetryCount; }
set { _wakeupRetryCount = value; }
}

#region IDisposable Members

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
{
// Resources are released only on an explicit Dispose, not when the garbage collector finalizes the
// object.
if (disposing)
{
// Dispose managed resources
ReleaseResources();
}
}

public void Dispose()
{
Dispose(true);
GC.SuppressFinalize(this);
}

#endregion
}
}
