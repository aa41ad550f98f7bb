/*
 * Turns an event-driven device into blocking reads. OnData appends each received chunk to a shared
 * buffer under a mutex and signals an AutoResetEvent. Read(numBytes, timeout) takes exactly that
 * many bytes, waiting on the event between attempts. Open drains stale input by reading single
 * bytes until a one-second read times out. Dispose detaches the handler, disposes the wait objects
 * and disposes the underlying device.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace NodeTalk2
{
public class SynchronousCommunicationsDevice : IDisposable
{
protected CommunicationsDeviceBase communicationsDevice_ = null;
protected byte[] data_ = null;
protected Mutex dataMutex_ = null;
protected AutoResetEvent dataArrived_ = null;

/// <summary>
/// The event is set after the lock is released, so a woken reader can take the mutex at once.
/// </summary>
protected void OnData(object sender, CommunicationsDevice_DataReceived_EventArgs args)
{
using (var l = new MutexLock(dataMutex_))
{
if (data_ == null)
{
data_ = args.Data;
}
else
{
int newSize = args.Data.Length;
byte[] old = data_;

byte[] newData = new byte[old.Length + newSize];

old.CopyTo(newData, 0);
Array.Copy(args.Data, 0, newData, data_.Length, args.Data.Length);
data_ = newData;
}
}
dataArrived_.Set();
}

protected byte[] Extract(int numBytes)
{
try
{
using (var l = new MutexLock(dataMutex_))
{
if (data_ == null) return null;

int d = data_.Length;

// When fewer bytes are buffered than requested, null is returned and the buffer is left intact.
if (d < numBytes) return null;

// An exact match hands over the buffer array itself without copying.
if (d == numBytes)
{
byte[] retBytes = data_;
data_ = null;
return retBytes;
}

// Example: with 5 bytes buffered and 3 requested, the first 3 are returned and the last 2 stay
// buffered.
byte[] ret = new byte[numBytes];
byte[] rem = new byte[d - numBytes];

Array.Copy(data_, ret, numBytes);
Array.Copy(data_, numBytes, rem, 0, data_.Length - numBytes);
data_ = null;

data_ = rem;
return ret;
}
}
catch (Exception ex)
{
Utility.Logger.LogError(ex.ToString());
return null;
}
}

public bool EnableSerialLog
{
[param: MarshalAs(UnmanagedType.U1)]
set
{
communicationsDevice_.EnableSerialLog = value;
}
}

public SynchronousCommunicationsDevice(CommunicationsDeviceBase communicationsDevice)
{
communicationsDevice_ = communicationsDevice;
dataMutex_ = new Mutex();
dataArrived_ = new AutoResetEvent(false);
if (communicationsDevice_ != null)
communicationsDevice_.dataReceivedEvent += OnData;
}

private void ReleaseResources()
{
if (communicationsDevice_ != null)
communicationsDevice_.dataReceivedEvent -= OnData;

if (dataMutex_ != null) dataMutex_.Dispose();
if (dataArrived_ != null) dataArrived_.Dispose();

data_ = null;

if (communicationsDevice_ != null) communicationsDevice_.Dispose();
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Open()
{
if (communicationsDevice_ != null && communicationsDevice_.Open())
{
// Any bytes already waiting are discarded until the device is silent for one second.
for (; ; )
{
// read a byte with 1 second timeout:
byte[] trash = Read(1, 1000);

if (trash == null)
break;
}

return true;
}

return false;
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Close()
{
if (communicationsDevice_ != null)
return communicationsDevice_.Close();

return false;
}

public int Length
{
get
{
using (var l = new MutexLock(dataMutex_))
{
byte[] data = data_;
return data == null ? 0 : data.Length;
}
}
}

public void Clear()
{
try
{
using (var l = new MutexLock(dataMutex_))
{
data_ = null;
data_ = null;
}
}
catch (Exception ex)
{
Utility.Logger.LogError(ex.ToString());
}
}

[return: MarshalAs(UnmanagedType.U1)]
public unsafe bool Read(byte* c, int timeout)
{
byte[] data = Read(1, timeout);

if (data == null) return false;
*c = data[0];
return true;
}

public byte[] Read(int numBytes, int timeout)
{
try
{
byte[] data;

data = Extract(numBytes);

if (data != null) return data;

Utility.Timer timer = new Utility.Timer();

while (timeout > 0)
{
timer.Start();
// One Set may cover several chunks. If the data are still too few, the loop waits again for the
// remaining time.
if (dataArrived_.WaitOne(timeout) == false)
{
return null;
}

data = Extract(numBytes);
if (data != null) return data;
// The timer restarts on each pass, so only the time of this wait is subtracted.
timeout -= (int)timer.ElapsedMS;
}
}
catch (ObjectDisposedException ex)
{
Utility.Logger.LogError(ex.ToString());
// Disposal is rethrown so callers see it. Other errors are logged and give null.
throw;
}
catch (Exception ex)
{
Utility.Logger.LogError(ex.ToString());
}

return null;
}

public byte[] Read()
{
using (var l = new MutexLock(dataMutex_))
{
// Takes the whole buffer and leaves it empty.
byte[] data = data_;
data_ = null;
return data;
}
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Write(byte b)
{
// Returns false when there is no underlying device.
if (communicationsDevice_ != null)
return communicationsDevice_.Write(b);

return false;
}

[return: MarshalAs(UnmanagedType.U1)]
public bool Write(byte[] data)
{
if (communicationsDevice_ != null)
return communicationsDevice_.Write(data);

return false;
}

public string Type()
{
return communicationsDevice_.Type();
}

public void ProcessBytes(UInt32 b)
{
communicationsDevice_.ProcessBytes(b);
}

#region IDisposable Members

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
{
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
