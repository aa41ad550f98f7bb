// Native structures of the mixed assembly's C++ half that the managed code still names. Only what the
// code reads is laid out; the rest are opaque (they appear only in Windows extern signatures that the
// managed transports no longer call).
using System.Runtime.InteropServices;

// LonTalk explicit message: 3 header bytes (tag/service type, response/completion flags, data length),
// an 11-byte explicit address, then the message code and its data.
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe struct LonMsg
{
   public fixed byte bytes[14 + 256];
}

// Explicit address block of a LonMsg (bytes 3 to 13).
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct LonExplicitAddr
{
   public fixed byte bytes[11];
}

// Address settings read by SetLonMsgAddress at fixed offsets (mode at 0, Neuron ID text at 4, then
// 32-bit fields up to the service type at 81 and the flag bytes at 85 and 86).
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct TLonAddress
{
   public fixed byte bytes[87];
}

// Neuron ID as hex text, e.g. "01:23:45:67:89:AB".
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct TLonNeuronId
{
   public fixed sbyte text[37];
}

// LonTalk repeat and transmit timer settings, held as their 4-bit codes.
internal enum TLonRptTimer { }
internal enum TLonTxTimer { }

// SysPro link address (8 bytes) and the application message that starts with the destination link.
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct SysProLinkStruct
{
   public fixed byte bytes[8];
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct ELNONO_AppMsg
{
   public fixed byte bytes[64];
}

// Holders of one GCHandle (to a Wrapper, to an SLTA).
internal unsafe struct WrapperHandle { public void* handle; }
internal unsafe struct SltaHandle { public void* handle; }

internal unsafe struct _OVERLAPPED
{
   public uint Internal;
   public uint InternalHigh;
   public uint Offset;
   public uint OffsetHigh;
   public void* hEvent;
}

internal struct _DCB { }
internal struct _COMSTAT { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct WSAData { }
internal struct fd_set { }
internal struct timeval { }
internal struct addrinfo { }
internal struct sockaddr { }
internal enum TAPICS { }

namespace NodeTalk2
{
   // Native state of a serial device: the read and the write OVERLAPPED blocks.
   public struct CommunicationsDevice_SerialBase_Impl
   {
      internal _OVERLAPPED read;
      internal _OVERLAPPED write;
   }
}
