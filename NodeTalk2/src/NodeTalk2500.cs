/*
 * Declares the native entry points this class calls from kernel32, ws2_32, msvcrt and a library
 * loaded as TAPI, and builds small helpers on top of them. The serial helpers give a device block
 * two overlapped structures with manual-reset events: InitSerialBase creates them and
 * DisposeSerialBase closes them. The socket helper Send loops until a whole buffer is sent. The
 * hex helpers turn separated hex text into an int array. The handle helpers store a GCHandle in a
 * native slot so a managed SLTA or Wrapper can be found later, and the LON helpers pack address
 * settings into a raw message and render messages for logs.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics;
using System.Resources;
using Microsoft.Win32;


internal static unsafe partial class NodeTalk2500
{
   // FUNCTION PROTOTYPES...
   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int SetCommState(void* p0, _DCB* p1);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int SetCommMask(void* p0, uint p1);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int CloseHandle(void* p0);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int GetCommState(void* p0, _DCB* p1);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern uint GetLastError();

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int GetOverlappedResult(void* p0, _OVERLAPPED* p1, uint* p2, int p3);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int ClearCommError(void* p0, uint* p1, _COMSTAT* p2);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int ResetEvent(void* p0);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int WaitCommEvent(void* p0, uint* p1, _OVERLAPPED* p2);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern uint FormatMessageW(uint p0, void* p1, uint p2, uint p3, char* p4, uint p5, sbyte** p6);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void Sleep(uint p0);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, int p2, char* p3);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern uint WaitForSingleObject(void* p0, uint p1);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int PurgeComm(void* p0, uint p1);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int CancelIo(void* p0);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

   /// <summary>
   /// The TAPI imports use Cdecl, while the kernel32 and ws2_32 imports use StdCall; each calling
   /// convention must match how the native side was built, or the stack is unbalanced after the
   /// call.
   /// </summary>
   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int TAPICall(uint p0, char* p1, int p2);

   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern uint TAPIGetCOMHandle();

   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern uint TAPIGetAddressCount();

   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void TAPIStop();

   /// <summary>
   /// The call returns a TAPICS structure by value, so its managed layout must match the native
   /// return type field for field.
   /// </summary>
   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern TAPICS TAPICallState();

   /// <summary>
   /// The msvcrt imports are C runtime routines and use Cdecl for that reason; the character-class
   /// helpers below take an int, so callers widen through byte first to keep chars above 127 from
   /// going negative.
   /// </summary>
   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int wcscpy_s(char* p0, uint p1, char* p2);

   /// <summary>
   /// The U1 marshal reads the native result as a one-byte bool, not the default four-byte Win32
   /// BOOL.
   /// </summary>
   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   [return: MarshalAs(UnmanagedType.U1)]
   internal static extern bool TAPIGetAddressInfo(uint p0, char* p1, uint p2, int* p3);

   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void TAPIDisconnect();

   [DllImport("TAPI", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void TAPIGetConnectionInfo(uint p0, uint* p1, uint* p2);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int WSACleanup();

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int closesocket(uint p0);

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int* _errno();

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int WSAStartup(ushort p0, WSAData* p1);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int __WSAFDIsSet(uint p0, fd_set* p1);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int select(int p0, fd_set* p1, fd_set* p2, fd_set* p3, timeval* p4);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int _wcserror_s(char* p0, uint p1, int p2);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int getaddrinfo(sbyte* p0, sbyte* p1, addrinfo* p2, addrinfo** p3);

   [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int send(uint p0, sbyte* p1, int p2, int p3);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern uint socket(int p0, int p1, int p2);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int recv(uint p0, sbyte* p1, int p2, int p3);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int getsockopt(uint p0, int p1, int p2, sbyte* p3, int* p4);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern void freeaddrinfo(addrinfo* p0);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int ioctlsocket(uint p0, int p1, uint* p2);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int getnameinfo(sockaddr* p0, int p1, sbyte* p2, uint p3, sbyte* p4, uint p5, int p6);

   [DllImport("ws2_32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int WSAGetLastError();

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int _itoa_s(int p0, sbyte* p1, uint p2, int p3);

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int isdigit(int p0);

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern sbyte* strchr(sbyte* p0, int p1);

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int isxdigit(int p0);

   [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
   [SuppressUnmanagedCodeSecurity]
   [MethodImpl(MethodImplOptions.Unmanaged)]
   internal static extern int toupper(int p0);

   // Address types of a network address
   private const int AddrTypeAuto = 0;
   private const int AddrTypeSubnetNode = 2;
   private const int AddrTypeNeuronId = 3;
   private const int AddrTypeBroadcast = 4;
   private const int AddrTypeGroup = 5;

   // FUNCTION DEFINITIONS...

   // Function: LogSerialOp
   internal static void LogSerialOp(string msg)
   {
      // Debug output for serial operations is written only while the flag that InitSerialOpLogging
      // reads from the registry is set.
      if (serialOpLogEnabled)
      Utility.Logger.LogDebug(msg);
   }

   // Function: InitSerialOpLogging
   internal static void InitSerialOpLogging()
   {
      // Reads the "SerialOp" switch once; LogSerialOp checks only the cached flag, so a registry
      // change has no effect until this is called again.
      serialOpLogEnabled = Utility.Registry.GetLogEnabled("SerialOp");
   }

   // Function: ResetOverlapped
   internal static unsafe void ResetOverlapped(NodeTalk2.CommunicationsDevice_SerialBase_Impl* b, _OVERLAPPED* ov)
   {
      // Clears the manual-reset event and zeroes the status and offset fields, so the structure
      // can start a new overlapped read or write without a stale signal or result.
      LogSerialOp("ResetOverlapped>ResetEvent");
      ResetEvent(ov->hEvent);
      ov->Internal = 0;
      ov->InternalHigh = 0;
      ov->Offset = 0;
      ov->OffsetHigh = 0;
   }

   // Function: CreateOverlapped
   internal static unsafe void CreateOverlapped(NodeTalk2.CommunicationsDevice_SerialBase_Impl* b, _OVERLAPPED* ov, string which)
   {
      void* r = null;
      LogSerialOp("CreateOverlapped>CreateEvent");
      // Creates an unnamed event with manual reset (second argument 1) that starts non-signaled
      // (third argument 0); manual reset keeps it signaled until ResetOverlapped clears it.
      r = CreateEventW(null, 1, 0, null);
      ov->hEvent = r;
      // On failure hEvent is left null and only an error is logged, so callers see a null event
      // rather than an exception; the reset runs only when an event exists.
      if (r == null)
      {
         Utility.Logger.LogError(string.Format("Cannot create overlapped {0} event: {1}", which, ErrorText(GetLastError())));
      }
      else
      {
         ResetOverlapped(b, ov);
      }
   }

   // Function: InitSerialBase
   internal static unsafe NodeTalk2.CommunicationsDevice_SerialBase_Impl* InitSerialBase(NodeTalk2.CommunicationsDevice_SerialBase_Impl* b)
   {
      ((_OVERLAPPED*)b)->hEvent = (void*)(-1);
      ((_OVERLAPPED*)((byte*)b + 20))->hEvent = (void*)(-1);
      // The block is used as two overlapped structures, read at offset 0 and write at offset 20;
      // both events are set to -1 first, so a creation step that never runs leaves a marker
      // DisposeSerialBase will skip.
      CreateOverlapped(b, (_OVERLAPPED*)b, "read");
      CreateOverlapped(b, (_OVERLAPPED*)((byte*)b + 20), "write");
      return b;
   }

   // Function: DisposeSerialBase
   internal static unsafe void DisposeSerialBase(NodeTalk2.CommunicationsDevice_SerialBase_Impl* b)
   {
      uint readEvent;
      uint writeEvent;
      try
      {
         // The event pointer is read as a uint so it can be checked against both markers: 0 (a
         // failed CreateEventW) and uint.MaxValue (the -1 set in InitSerialBase).
         readEvent = (uint)((_OVERLAPPED*)b)->hEvent;
         // Only a real handle is closed; for example, a write event that failed to create holds 0
         // and is skipped while the read event is still closed.
         if (readEvent != 0 && readEvent != uint.MaxValue)
         {
            LogSerialOp("~>CloseHandle read");
            CloseHandle(((_OVERLAPPED*)b)->hEvent);
         }
         writeEvent = (uint)((_OVERLAPPED*)((byte*)b + 20))->hEvent;
         if (writeEvent != 0 && writeEvent != uint.MaxValue)
         {
            LogSerialOp("~>CloseHandle write");
            CloseHandle(((_OVERLAPPED*)((byte*)b + 20))->hEvent);
         }
      }
      catch (Exception ex)
      {
         // Failures during cleanup are logged and swallowed, so disposal never throws to its
         // caller.
         Utility.Logger.LogError(ex.ToString());
      }
   }

   // Function: LogNativeDebug
   internal static unsafe void LogNativeDebug(sbyte* msg)
   {
      // Converts a null-terminated native byte string into a managed string for the debug log.
      Utility.Logger.LogDebug(new string(msg));
   }

   // Function: Send
   internal static unsafe int Send(uint s, sbyte* buf, int* len)
   {
      // nptr counts bytes sent so far and doubles as the offset into buf for the next send.
      int nptr = 0;
      int length = *len;
      int remaining = length;
      int sent = 0;
      // With a length of zero or less nothing is sent, *len becomes 0 and the result is 0.
      if (length > 0)
      {
         while (true)
         {
            // send may accept only part of the buffer, so the loop resends from the first unsent
            // byte; for example, with *len = 10, sends of 6 and then 4 leave nptr = 10 and return
            // 0.
            sent = send(s, buf + nptr, remaining, 0);
            // A result of -1 (socket error) stops the loop; *len then reports only the bytes sent
            // before the error, e.g. 6 of 10, and the method returns -1.
            if (sent == -1)
            {
               break;
            }
            nptr += sent;
            remaining -= sent;
            if (nptr >= *len)
            {
               break;
            }
         }
      }
      *len = nptr;
      return (sent == -1) ? (-1) : 0;
   }

   // Function: ParseHexByte
   internal static unsafe sbyte* ParseHexByte(sbyte* s, int* b)
   {
      // Reads one or two hex digits at s into *b and returns the pointer just past them, or null
      // when the first char is not a hex digit (including the terminator).
      int isHex = 1;
      int digit = 0;
      if (*s == 0 || isxdigit((byte)*s) == 0)
      {
         isHex = 0;
      }
      if (isHex != 0)
      {
         sbyte ch = *s;
         if (isdigit((byte)ch) != 0)
         {
            // Decimal digits map by subtracting '0' (48); letters are upper-cased and mapped from
            // 'A' (65), so 'f' becomes 70 - 65 + 10 = 15.
            digit = *s - 48;
         }
         else
         {
            digit = toupper(*s) - 65 + 10;
         }
         *b = digit;
         s++;
         ch = *s;
         // A second hex digit is optional: "A5," gives 10 * 16 + 5 = 165 with the pointer left on
         // ',', while "7:" gives 7 with the pointer on ':'.
         if (isxdigit((byte)ch) != 0)
         {
            ch = *s;
            int nextDigit;
            if (isdigit((byte)ch) != 0)
            {
               nextDigit = *s - 48;
            }
            else
            {
               nextDigit = toupper(*s) - 65 + 10;
            }
            *b = *b * 16 + nextDigit;
            s++;
         }
      }
      else
      {
         // Null tells GetHexBytes that no number was found at this position.
         s = null;
      }
      return s;
   }

   // Function: GetHexBytes
   internal static unsafe int GetHexBytes(sbyte* s, int* b, int maxnb, sbyte* sepchars)
   {
      // ptr stays null until a separator has been looked up; once set, only that one separator
      // char is skipped between values.
      sbyte* ptr = null;
      sbyte separator = 0;
      int count = 0;
      int* ptr2 = b;
      // Parses at most maxnb values; the result is the count parsed, or -1 if text remains or a
      // value fails to parse. For example, "0A:1B:2C" with ':' allowed gives 3, and "0A1B" gives
      // 2, since adjacent pairs need no separator.
      while (count < maxnb && *s != 0)
      {
         sbyte* ptr3 = ParseHexByte(s, ptr2);
         s = ptr3;
         // count is raised before the null check, but a failed parse leaves s null, and the final
         // check then turns the result into -1.
         count++;
         // Moves the output pointer forward by exactly one int slot (4 / sizeof(int) is 1).
         ptr2 = ptr2 + 4 / sizeof(int);
         if (ptr3 == null)
         {
            break;
         }
         if (ptr == null)
         {
            sbyte c = *s;
            // The separator is fixed by the first char after a value that appears in sepchars. If
            // that char is the terminator, strchr matches the set's own terminator, so separator
            // stays 0 and the search stops.
            ptr = strchr(sepchars, c);
            if (ptr != null)
            {
               separator = *ptr;
            }
         }
         // A different separator later, as in "0A:1B-2C", is not skipped; the next parse starts at
         // '-', returns null and the call yields -1.
         if (separator != 0 && *s == separator)
         {
            s++;
         }
      }
      // Also catches reaching maxnb with text left: "01:02:03" with maxnb 2 stops at "03" and
      // returns -1.
      if (s == null || *s != 0)
      {
         count = -1;
      }
      return count;
   }

   // Function: GetSlta
   [SecuritySafeCritical]
   internal static unsafe NodeTalk2.SLTA GetSlta(SltaHandle* b)
   {
      // The first pointer-sized slot of the handle holds a GCHandle in IntPtr form; converting it
      // back and reading Target recovers the managed SLTA object.
      IntPtr value = new IntPtr(*(void**)b);
      GCHandle gCHandle = (GCHandle)value;
      return (NodeTalk2.SLTA)gCHandle.Target;
   }

   // Function: FreeSltaHandle
   [DebuggerStepThrough]
   [SecurityCritical]
   internal static unsafe void FreeSltaHandle(SltaHandle* b)
   {
      IntPtr value = new IntPtr(*(void**)b);
      GCHandle gCHandle = (GCHandle)value;
      // Frees the GCHandle so the SLTA can be collected, then nulls the slot so the stored value
      // no longer refers to the freed handle.
      gCHandle.Free();
      *(void**)b = null;
   }

   // Function: LonMsgToBytes
   internal static unsafe byte[] LonMsgToBytes(LonMsg* m)
   {
      int i = 0;
      // A message is a 14-byte header followed by data whose length is in byte 2; for example,
      // byte 2 = 3 gives a 17-byte array.
      int size = ((byte*)m)[2] + 14;
      byte[] bytes = new byte[size];
      i = 0;
      if (0 < size)
      {
         do
         {
            bytes[i] = ((byte*)m)[i];
            i++;
         }
         while (i < size);
      }
      return bytes;
   }

   // Function: SetLonMsgAddress
   internal static unsafe void SetLonMsgAddress(LonMsg* m, TLonAddress* addr)
   {
      byte* msg = (byte*)m;
      byte* a = (byte*)addr;
      // The count at offset 69 is capped at 15 so it fits the 4-bit retry field written at the
      // end; 20 becomes 15.
      uint length = *(uint*)(a + 69);
      uint retryCount = (length <= 15) ? length : 15;
      int serviceType = *(int*)(a + 81);
      // The message code is the first data byte (offset 14); when it is 126, the code that decides
      // the service type is taken from the next byte instead.
      int code = msg[14];
      if (code == 126)
      {
         code = msg[15];
      }
      // The listed codes force service type 3; code 108 forces 2 only when byte 15 is 2, and any
      // other code keeps the service type stored in the address at offset 81.
      switch (code)
      {
         case 81:
         case 82:
         case 84:
         case 97:
         case 103:
         case 104:
         case 106:
         case 109:
         case 115:
         case 116:
         case 117:
         case 118:
         case 119:
         case 120:
         case 121:
         case 122:
         case 123:
         case 124:
            serviceType = 3;
            break;
         case 108:
            if (msg[15] != 2)
            {
               break;
            }
            serviceType = 2;
            break;
      }
      // Any code with both top bits set (0xC0 to 0xFF) is also forced to service type 3, even
      // after the 108 case chose 2.
      if ((code & 192) == 192)
      {
         serviceType = 3;
      }
      byte b = msg[0];
      // The service type fills bits 5 and 6 of byte 0; for example, serviceType = 3 sets 0x60. Only the
      // low two bits of serviceType survive the mask.
      b = (byte)((b & 0x9F) | ((serviceType << 5) & 0x60));
      msg[0] = b;
      // Byte 1 bit 7 becomes 1 when the flag at offset 85 is set, and byte 0 bit 4 comes from bit
      // 0 of offset 86. The second write starts from b, so the service-type bits set just above
      // are kept.
      int priority = (a[85] != 0) ? 1 : 0;
      msg[1] = (byte)((msg[1] & 0x7F) | (priority << 7));
      msg[0] = (byte)((b & 0xEF) | ((a[86] << 4) & 0x10));

      int mode = *(int*)addr;
      // In automatic mode the form is picked from which fields are filled. A nonzero byte at
      // offset 4 wins first, then nonzero values at both 45 and 49, then a nonzero value at 57; if
      // none is set, broadcast is used.
      if (mode == AddrTypeAuto)
      {
         if (a[4] != 0)
         {
            mode = AddrTypeNeuronId;
         }
         else if (*(int*)(a + 45) != 0 && *(int*)(a + 49) != 0)
         {
            mode = AddrTypeSubnetNode;
         }
         else if (*(int*)(a + 57) != 0)
         {
            mode = AddrTypeGroup;
         }
         else
         {
            mode = AddrTypeBroadcast;
         }
      }
      switch (mode)
      {
         case AddrTypeBroadcast:
            // Broadcast writes format 3 into byte 3, six bits from offset 65 into byte 4, the
            // offset-41 bit into byte 4 bit 7, and the offset-45 value into byte 7.
            msg[3] = 3;
            msg[4] = (byte)((msg[4] & 0xC0) | (*(int*)(a + 65) & 0x3F));
            msg[4] = (byte)((msg[4] & 0x7F) | (*(int*)(a + 41) << 7));
            msg[7] = (byte)*(int*)(a + 45);
            break;
         case AddrTypeGroup:
            {
               // Group form sets byte 3 bit 7 and puts the group size in the low seven bits only
               // if it is 2 to 64, else 0; a size of 10 gives byte 3 = 0x8A.
               byte b2 = (byte)(msg[3] | 0x80);
               msg[3] = b2;
               uint groupSize = *(uint*)(a + 57);
               uint size = (groupSize >= 2 && groupSize <= 64) ? groupSize : 0;
               msg[3] = (byte)((b2 & 0x80) | (size & 0x7F));
               msg[4] = (byte)((msg[4] & 0x7F) | (*(int*)(a + 41) << 7));
               msg[7] = (byte)*(int*)(a + 53);
               msg[4] = (byte)((msg[4] & 0xC0) | (*(int*)(a + 61) & 0x3F));
               break;
            }
         case AddrTypeSubnetNode:
            // Subnet/node form writes format 1, keeps bit 7 of byte 4 for the offset-41 bit, and
            // puts seven bits from offset 49 below it.
            msg[3] = 1;
            msg[4] = (byte)((msg[4] & 0x7F) | (*(int*)(a + 41) << 7));
            msg[7] = (byte)*(int*)(a + 45);
            msg[4] = (byte)((msg[4] & 0x80) | (*(int*)(a + 49) & 0x7F));
            break;
         case AddrTypeNeuronId:
            msg[3] = 2;
            msg[4] = (byte)((msg[4] & 0x7F) | (*(int*)(a + 41) << 7));
            msg[7] = (byte)*(int*)(a + 45);
            // The id form writes format 2 and copies the binary id stored at offset 4 into the
            // message from byte 8 onward.
            LonNeuronIdGetBinary((TLonNeuronId*)(a + 4), msg + 8);
            break;
         // Any other mode value, such as 1, returns here: the service type and priority bits are
         // already written, but no address or timer fields are.
         default:
            return;
      }
      // Byte 5 carries the repeat timer in its high nibble and the retry count in its low nibble;
      // byte 6 carries the transmit timer in its low nibble, so each value is masked to four bits.
      uint rptTimer = RptTimerValue((TLonRptTimer*)(a + 77));
      msg[5] = (byte)((msg[5] & 0x0F) | ((int)rptTimer << 4));
      uint txTimer = TxTimerValue((TLonTxTimer*)(a + 73));
      msg[6] = (byte)((msg[6] & 0xF0) | ((int)txTimer & 0x0F));
      msg[5] = (byte)((msg[5] & 0xF0) | (retryCount & 0x0F));
   }

   // Function: FreeWrapperHandle
   [DebuggerStepThrough]
   [SecurityCritical]
   internal static unsafe void FreeWrapperHandle(WrapperHandle* b)
   {
      // Frees the GCHandle stored in the slot and nulls it; every handle made by InitWrapperHandle
      // needs its own call here.
      IntPtr value = new IntPtr(*(void**)b);
      GCHandle gCHandle = (GCHandle)value;
      gCHandle.Free();
      *(void**)b = null;
   }

   // Function: InitWrapperHandle
   [SpecialName]
   internal static unsafe WrapperHandle* InitWrapperHandle(WrapperHandle* b, WrapperHandle* r)
   {
      IntPtr value = new IntPtr(*(void**)r);
      GCHandle gCHandle = (GCHandle)value;
      // Copying does not share the source handle: a new GCHandle is allocated to the same Wrapper,
      // so each copy is freed on its own with FreeWrapperHandle.
      IntPtr value2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
      *(void**)b = value2.ToPointer();
      return b;
   }

   // Function: InitWrapperHandle
   internal static unsafe WrapperHandle* InitWrapperHandle(WrapperHandle* b, Wrapper t)
   {
      // Pins nothing; a normal GCHandle keeps the Wrapper reachable until FreeWrapperHandle
      // releases it.
      IntPtr value = (IntPtr)GCHandle.Alloc(t);
      *(void**)b = value.ToPointer();
      return b;
   }

   // Function: GetWrapper
   [SecuritySafeCritical]
   internal static unsafe Wrapper GetWrapper(WrapperHandle* b)
   {
      // Reads the GCHandle from the slot filled by InitWrapperHandle and returns its target as a
      // Wrapper.
      IntPtr value = new IntPtr(*(void**)b);
      GCHandle gCHandle = (GCHandle)value;
      return (Wrapper)gCHandle.Target;
   }

   // Function: LonMsgToString
   internal static unsafe string LonMsgToString(LonMsg* m)
   {
      byte* msg = (byte*)m;
      string text = "[HDR ";
      // Fields are unpacked with the same bit layout SetLonMsgAddress writes: tag in bits 0 to 3
      // of byte 0, service type in bits 5 to 6, response in bit 0 of byte 1, and completion code
      // in bits 4 to 5.
      text += string.Format("tag={0} ", msg[0] & 0xF);
      text += string.Format("st={0} ", (msg[0] & 0x60) >> 5);
      text += string.Format("response={0} ", msg[1] & 1);
      text += string.Format("cmpl_code={0} ", (msg[1] & 0x30) >> 4);
      text += "]";
      text += " [ADDR ";
      bool virtualNeId = (msg[1] & 1) != 0;
      // The address is read from byte 3 onward, and bit 0 of byte 1 is passed along to shape how
      // the address is printed.
      text += ExplicitAddrToString(virtualNeId, *(LonExplicitAddr*)(msg + 3));
      text += "]";
      if (msg[2] > 0)
      {
         text += " [DATA ";
         // Byte 2 counts the code byte too, so after the code at offset 14 only length minus 1
         // bytes are listed; length 3 prints the code plus bytes 15 and 16.
         text += string.Format("(code={0:X2}, len={1}) ", msg[14], msg[2]);
         int num = 0;
         if (0 < msg[2] - 1)
         {
            byte* ptr = msg + 15;
            do
            {
               text += string.Format("{0:X2} ", ptr[num]);
               num++;
            }
            while (num < msg[2] - 1);
         }
         text += "]";
      }
      return text;
   }

   // Function: AppMsgTypeName
   internal static string AppMsgTypeName(byte t)
   {
      // Output has the form "<XX NAME>"; for example, 18 gives "<12 RQ_PING>", and a value with no
      // case gives "<XX ?>".
      string text = string.Format("<{0:X2} ", t);
      switch (t)
      {
         case 1:
            text += "RQ_SWR_DOWNLD";
            break;
         case 2:
            text += "RQ_CFG_NEURON";
            break;
         case 4:
            text += "RQ_CTRL_OPER";
            break;
         case 5:
            text += "RSP_CTRL_OPER";
            break;
         case 7:
            text += "RQ_LOC_SYS_PRO";
            break;
         case 8:
            text += "RSP_LOC_SYS_PRO";
            break;
         case 9:
            text += "REG_SYS_PRO";
            break;
         case 10:
            text += "RSP_REG_SYS_PRO";
            break;
         case 11:
            text += "MESSAGE_ERROR";
            break;
         case 12:
            text += "NODE_INFO_ACK";
            break;
         case 14:
            text += "RQ_FILE_OPR";
            break;
         case 15:
            text += "RSP_FILE_OPR";
            break;
         case 16:
            text += "XFR_FILE_PKT";
            break;
         case 17:
            text += "XFR_FILE_ACK";
            break;
         case 18:
            text += "RQ_PING";
            break;
         case 19:
            text += "ASYNC_REPORT";
            break;
         case 20:
            text += "SP_ONLINE";
            break;
         case 21:
            text += "RQ_REPORT_DATA";
            break;
         case 22:
            text += "RSP_REPORT_DATA";
            break;
         case 23:
            text += "RSP_PING";
            break;
         case 24:
            text += "RQ_DB_DATA";
            break;
         case 25:
            text += "RSP_DB_DATA";
            break;
         case 26:
            text += "RQ_REG_DB_FIELD";
            break;
         case 27:
            text += "RSP_REG_DB_FIELD";
            break;
         case 30:
            text += "RQ_RPT_OVER_INTR";
            break;
         case 31:
            text += "RQ_GPH_OVER_INTR";
            break;
         case 32:
            text += "RSP_ANL_OVER_INTR";
            break;
         case 33:
            text += "RQ_RESOURCE";
            break;
         case 34:
            text += "RSP_RESOURCE";
            break;
         case 35:
            text += "SYNC_ELNONO_TIME";
            break;
         case 36:
            text += "RQ_ELNONO_TIME";
            break;
         case 37:
            text += "RSP_ELNONO_TIME";
            break;
         case 38:
            text += "RQ_SCH_TIME";
            break;
         case 39:
            text += "RSP_SCH_TIME";
            break;
         case 40:
            text += "TIME_EVENT";
            break;
         case 41:
            text += "RQ_KICK_WDOG";
            break;
         case 42:
            text += "RSP_KICK_WDOG";
            break;
         case 44:
            text += "RQ_STATUS_INFO";
            break;
         case 45:
            text += "RSP_STATUS_INFO";
            break;
         case 46:
            text += "PWR_USE_ALERT";
            break;
         case 47:
            text += "PWR_USE_ACK";
            break;
         case 48:
            text += "RQ_SYS_PRO_INFO";
            break;
         case 49:
            text += "RSP_SYS_PRO_INFO";
            break;
         case 50:
            text += "RQ_NODE_INFO";
            break;
         case 51:
            text += "RSP_NODE_INFO";
            break;
         case 52:
            text += "RQ_SET_NODE_ADDR";
            break;
         case 53:
            text += "RSP_SET_NODE_ADDR";
            break;
         case 54:
            text += "RQ_SET_TIME";
            break;
         case 55:
            text += "RSP_SET_TIME";
            break;
         case 56:
            text += "RQ_DIAG";
            break;
         case 57:
            text += "RSP_DIAG";
            break;
         case 58:
            text += "RQ_IDENTIFY";
            break;
         case 59:
            text += "RSP_IDENTIFY";
            break;
         case 60:
            // Value 60 carries two names, so both are shown.
            text += "RQ_LED_OPER or RSP_ASYNC_REPORT";
            break;
         case 61:
            text += "RSP_LED_OPER";
            break;
         case 62:
            text += "RQ_ASYNC_PROMPT";
            break;
         case 63:
            text += "RSP_ASYNC_PROMPT";
            break;
         case 64:
            text += "RQ_LOCAL";
            break;
         case 65:
            text += "RSP_LOCAL";
            break;
         case 66:
            text += "RQ_CALOUT";
            break;
         case 67:
            text += "RSP_CALOUT";
            break;
         case 68:
            text += "ASYNC_TRIGGER";
            break;
         case 69:
            text += "RQ_TRIGGER_STATUS";
            break;
         case 70:
            text += "RSP_TRIGGER_STATUS";
            break;
         case 71:
            text += "ACK_TRIGGER";
            break;
         case 72:
            text += "RQ_ALARM_INFO";
            break;
         case 73:
            text += "RSP_ALARM_INFO";
            break;
         case 74:
            text += "ACK_ALARM";
            break;
         case 75:
            text += "UNREG_SYS_PRO";
            break;
         case 76:
            text += "RQ_VCOM";
            break;
         case 77:
            text += "RSP_VCOM";
            break;
         case 78:
            text += "ASYNC_DATA";
            break;
         case 79:
            text += "RSP_ASYNC_DATA";
            break;
         case 80:
            text += "RQ_PUSH_TIME";
            break;
         case 81:
            text += "RSP_PUSH_TIME";
            break;
         case 84:
            text += "RQ_PARAMETER";
            break;
         case 85:
            text += "RSP_PARAMETER";
            break;
         case 87:
            text += "RQ_SCAN_NET";
            break;
         case 88:
            text += "RSP_SCAN_NET";
            break;
         case 89:
            text += "ACK_SCAN_NET";
            break;
         case 90:
            text += "RQ_LOC_SP_FUNC";
            break;
         case 91:
            text += "RSP_LOC_SP_FUNC";
            break;
         case 92:
            text += "RQ_SDI12_ACTION";
            break;
         case 93:
            text += "RSP_SDI12_ACTION";
            break;
         case 94:
            text += "RQ_RESET_LATCH";
            break;
         case 95:
            text += "RSP_RESET_LATCH";
            break;
         case 96:
            text += "RQ_OUTPUT_STATE";
            break;
         case 97:
            text += "RSP_OUTPUT_STATE";
            break;
         case 98:
            text += "RQ_LOC_PROXY";
            break;
         case 99:
            text += "RSP_LOC_PROXY";
            break;
         case 100:
            text += "RQ_WR_REG";
            break;
         case 101:
            text += "RSP_WR_REG";
            break;
         case 102:
            text += "RQ_RD_REG";
            break;
         case 103:
            text += "RSP_RD_REG";
            break;
         case 104:
            text += "RQ_OUT_PARAM";
            break;
         case 105:
            text += "RSP_OUT_PARAM";
            break;
         case 106:
            text += "RQ_SS_SCAN";
            break;
         case 107:
            text += "RSP_SS_SCAN";
            break;
         case 108:
            text += "RQ_SS_DIAG";
            break;
         case 109:
            text += "RSP_SS_DIAG";
            break;
         case 110:
            text += "RQ_SS_UPDATE";
            break;
         case 111:
            text += "RSP_SS_UPDATE";
            break;
         case 112:
            text += "RQ_SS_CAL";
            break;
         case 113:
            text += "RSP_SS_CAL";
            break;
         case 114:
            text += "RQ_SS_REPLACE";
            break;
         case 115:
            text += "RSP_SS_REPLACE";
            break;
         case 116:
            text += "RQ_SS_PROP";
            break;
         case 117:
            text += "RSP_SS_PROP";
            break;
         default:
            text += "?";
            break;
      }
      return text + ">";
   }

   // Function: AppMsgToString
   internal static unsafe string AppMsgToString(ELNONO_AppMsg* iam)
   {
      // A null pointer gives a fixed text instead of an exception, so this is safe to call from
      // log paths.
      if (iam == null)
      {
         return "iam is NULL";
      }
      byte* msg = (byte*)iam;
      string text = "IAM: [";
      // The type byte is at offset 8 and the validate byte at 9; the destination link starts at
      // offset 0 and the source link at 10.
      text += string.Format("AppMsgType={0}  ", AppMsgTypeName(msg[8]));
      text += string.Format("Validate={0}  ", msg[9]);
      text += string.Format("ToAddress={0}  ", LinkToString(*(SysProLinkStruct*)iam));
      text += string.Format("FromAddress={0}", LinkToString(*(SysProLinkStruct*)(msg + 10)));
      text += " <";
      text += string.Format("[{0}] ", 64);
      int num = 0;
      // The dump always prints the first 64 bytes from offset 0, header fields included, whatever
      // the message type.
      do
      {
         text += string.Format("{0:X2} ", msg[num]);
         num++;
      }
      while (num < 64);
      text += ">";
      return text + "]";
   }
}
