using System;
using System.IO;
using Utility;

namespace NodeTalk2
{
/// <summary>
/// Told of each packet of a response as it arrives (count so far), then -1 when the response is
/// complete.
/// </summary>
public delegate void ResponseProgressHandler(int packetCount);

// Receiving side of the compliance-meter packets, and the wake-up.
public partial class ComplianceMeterProtocol
{
/// <summary>
/// The meter sleeps between sessions: an empty packet is sent until the meter answers with a
/// packet, up to WakeupRetryCount times, each answer awaited for ByteTimeout.
/// </summary>
public bool Wakeup(CMP_WaitForPacket wfp)
{
bool more = false;
bool lastPacket = false;
for (int retry = 0; retry < _wakeupRetryCount; ++retry)
{
if (!Send(new byte[0]))
return false;
if (ReceivePacket(ref more, ref lastPacket, wfp, _byteTimeout) != null)
return true;
}
Logger.LogError("ComplianceMeterProtocol::Wakeup():  No answer from the meter");
return false;
}

protected byte[] ReceivePacket(ref bool more, ref bool lastPacket, CMP_WaitForPacket wfp)
{
return ReceivePacket(ref more, ref lastPacket, wfp, _newPacketTimeout);
}

/// <summary>
/// A packet is F0 0F F1 1F, a flags byte (bit 0: first packet of a response, bit 1: last packet),
/// the payload length (4 bytes, low byte first), the payload and its CRC-16 (low byte first), as
/// Send writes it. Bytes before the sync sequence are skipped; the first may take up to
/// firstByteTimeout, every later byte up to ByteTimeout, and the packet from its sync up to
/// MessageTimeout. Returns the payload, or null when the packet is late or its CRC is wrong.
/// </summary>
unsafe byte[] ReceivePacket(ref bool more, ref bool lastPacket, CMP_WaitForPacket wfp, int firstByteTimeout)
{
byte[] sync = { 0xF0, 0x0F, 0xF1, 0x1F };
byte c;
int matched = 0;
bool first = true;
while (matched < sync.Length)
{
if (!Read(&c, first ? firstByteTimeout : _byteTimeout, wfp))
{
Logger.LogError("ComplianceMeterProtocol::ReceivePacket():  No packet start");
return null;
}
first = false;
if (c == sync[matched])
++matched;
else
matched = (c == sync[0]) ? 1 : 0;
}

_messageStartTime = DateTime.Now;
byte[] header = new byte[5];
for (int i = 0; i < header.Length; ++i)
{
if (!ReadPacketByte(&c, wfp))
return null;
header[i] = c;
}
uint length = (uint)(header[1] | (header[2] << 8) | (header[3] << 16) | (header[4] << 24));

MemoryStream payload = new MemoryStream();
for (uint i = 0; i < length; ++i)
{
if (!ReadPacketByte(&c, wfp))
return null;
payload.WriteByte(c);
}
byte crcLow, crcHigh;
if (!ReadPacketByte(&crcLow, wfp) || !ReadPacketByte(&crcHigh, wfp))
return null;

byte[] data = payload.ToArray();
UInt16 crc = CRC16.CalculateCrc16(data);
if (crc != (UInt16)(crcLow | (crcHigh << 8)))
{
Logger.LogError(String.Format("ComplianceMeterProtocol::ReceivePacket():  CRC error, expected {0:X4}, received {1:X4}", crc, crcLow | (crcHigh << 8)));
return null;
}

more = (header[0] & 0x01) != 0;
lastPacket = (header[0] & 0x02) != 0;
_messageLength = length;
if (_messageTimingEnabled)
Logger.LogDebug(String.Format("ComplianceMeterProtocol::ReceivePacket():  {0} bytes in {1} ms", _messageLength, (DateTime.Now - _messageStartTime).TotalMilliseconds));
if (_serialLogEnabled)
Logger.LogDebug(String.Format("ComplianceMeterProtocol::ReceivePacket():  flags={0:X2} length={1}", header[0], length));
ResetInactivityTimer();
return data;
}

/// <summary>
/// One byte of a packet that has started: it must come within ByteTimeout and before the packet
/// has taken MessageTimeout.
/// </summary>
unsafe bool ReadPacketByte(byte* c, CMP_WaitForPacket wfp)
{
if ((DateTime.Now - _messageStartTime).TotalMilliseconds > _messageTimeout)
{
Logger.LogError("ComplianceMeterProtocol::ReceivePacket():  Packet took longer than the message timeout");
return false;
}
if (!Read(c, _byteTimeout, wfp))
{
Logger.LogError("ComplianceMeterProtocol::ReceivePacket():  Byte timeout inside a packet");
return false;
}
return true;
}
}

/// <summary>
/// CRC-16 of the compliance-meter packets: polynomial 0x8005 bit-reversed (0xA001), initial value
/// 0, table driven.
/// </summary>
internal static class CRC16
{
private static UInt16[] table_;

public static void Initialize()
{
if (table_ != null)
return;
UInt16[] table = new UInt16[256];
for (int i = 0; i < 256; ++i)
{
UInt16 crc = (UInt16)i;
for (int bit = 0; bit < 8; ++bit)
crc = (UInt16)(((crc & 1) != 0) ? ((crc >> 1) ^ 0xA001) : (crc >> 1));
table[i] = crc;
}
table_ = table;
}

public static UInt16 CalculateCrc16(byte[] data)
{
UInt16 crc = 0;
foreach (byte b in data)
crc = (UInt16)((crc >> 8) ^ table_[(crc ^ b) & 0xFF]);
return crc;
}
}
}
