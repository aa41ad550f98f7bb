/*
 * Provides flat helpers that reach into native objects at fixed byte offsets, assuming a 32-bit
 * layout where pointers and handles are stored as 4-byte ints. Settings, accept and connect
 * threads, packets, strings, vectors and stream buffers are read and written field by field.
 * String-like fields are copied through cep and destroyed through ces. Managed objects sit in
 * native holders as GCHandle values in their first 4 bytes, so each AssignHandle that allocates
 * needs a matching FreeHandle. Win32 failures become HRESULTs and go through ThrowHResult, which
 * the buffer and conversion helpers also use for bad input and failed allocation.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1 {
    internal static unsafe void RaiseSehException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        // Raises the exception with an argument count of 0 and no argument array.
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, 0);
    }

    internal static void ThrowHResult(int hr)
    {
        // This is the one HRESULT that takes the memory-exception path, and the buffer helpers
        // pass this same value when an allocation returns null; every other code goes to
        // AfxThrowOleException.
        if ((-2147024882 == hr)) {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    internal static unsafe int InitializeCriticalSection(ATL.CComCriticalSection* section)
    {
        int result = 0;
        // A zero return from ccw counts as failure; on success the method returns 0.
        if (ccw((_RTL_CRITICAL_SECTION*)section, 0u, 0u) == 0)
        {
            uint error = GetLastError();
            uint hr;
            // A value that is zero or negative as an int is already in HRESULT form and passes
            // through. A positive Win32 code keeps its low 16 bits and is ORed into 0x80070000, so
            // error 5 becomes 0x80070005.
            if ((int)error <= 0)
            {
                hr = error;
            }
            else
            {
                hr = (error & 65535u) | 2147942400u;
            }
            result = (int)hr;
        }
        return result;
    }

    internal static unsafe void FreeBstr(ATL.CComBSTR* bstr)
    {
      // The BSTR pointer is held in the first 4 bytes of the holder.
      int str = ((int)(*(uint*)bstr));
      SysFreeString(str);
    }

    internal static unsafe void ClearByteArray(CByteArray* array)
    {
        cdb(array, 0, -1);
    }

    internal static unsafe void DestroyTrivial(std.dn* value) {
    }

    internal static unsafe void DestroyTrivial(std.dp._Bxty* value) {
    }

    internal static unsafe uint MaxSize(std.ck* value) {
      // Returns a fixed bound equal to int.MaxValue, whatever the string holds.
      return 2147483647;
    }

    internal static unsafe void* AllocateAligned(uint _Bytes)
    {
      // Over-allocates by 35 bytes: 31 to round up to a 32-byte boundary plus 4 to store the raw
      // pointer. If the addition wraps, _Size is no larger than _Bytes, and the call goes to awy.
      uint _Size = (_Bytes + 35);
      if (_Size <= _Bytes)
      {
        awy();
      }
      uint _Temp = (uint)@new(_Size);
      if (_Temp != 0)
      {
        // Rounds up to a multiple of 32 and stores the raw block pointer in the 4 bytes just below
        // the aligned address, so it can be recovered later. Example: a raw block at 0x1004 gives
        // (0x1004 + 35) & ~31 = 0x1020, with 0x1004 stored at 0x101C.
        void* _Ptr = ((void*)((_Temp + 35) & 4294967264));
        *(int*)((byte*)_Ptr - 4) = (int)_Temp;
        return _Ptr;
      }
      _invalid_parameter_noinfo_noreturn();
      return null;
    }

    internal static unsafe cr* ConvertFldcID(cr* idOut, LorsaNor.SiteID idIn)
    {
      // The native id is an 8-byte value at offset 0 of the struct; only that long is written, and
      // the pointer passed in is returned.
      long* tmp = ((long*)idOut);
      tmp[0] = idIn.IDValue;
      return idOut;
    }

    internal static unsafe LorsaNor.SiteID ConvertFldcID(cr* idIn)
    {
      long* tmp = ((long*)idIn);
      // The managed id is built from the same 8 bytes read as one long.
      LorsaNor.SiteID tmp0 = new LorsaNor.SiteID(*tmp);
      return tmp0;
    }

    internal static unsafe LorsaNor.ModuleID ConvertFldcID(cm* idIn)
    {
      long* tmp = ((long*)idIn);
      LorsaNor.ModuleID tmp0 = new LorsaNor.ModuleID(*tmp);
      return tmp0;
    }

    internal static unsafe LorsaNor.UnitID ConvertFldcID(cs* idIn)
    {
      long* tmp = ((long*)idIn);
      LorsaNor.UnitID tmp0 = new LorsaNor.UnitID(*tmp);
      return tmp0;
    }

    internal static unsafe dy* ConvertFldcID(dy* idOut, LorsaNor.SysProcID idIn)
    {
      long* tmp = ((long*)idOut);
      tmp[0] = idIn.IDValue;
      return idOut;
    }

    internal static unsafe LorsaNor.DataSetID ConvertFldcID(dz* idIn)
    {
      long* tmp = ((long*)idIn);
      LorsaNor.DataSetID tmp0 = new LorsaNor.DataSetID(*tmp);
      return tmp0;
    }

    internal static unsafe LorsaNor.DataTypeID ConvertFldcID(ct* idIn)
    {
      long* tmp = ((long*)idIn);
      LorsaNor.DataTypeID tmp0 = new LorsaNor.DataTypeID(*tmp);
      return tmp0;
    }

    internal static unsafe LorsaNor.MGDDeviceID ConvertFldcID(co* idIn)
    {
      long* tmp = ((long*)idIn);
      LorsaNor.MGDDeviceID tmp0 = new LorsaNor.MGDDeviceID(*tmp);
      return tmp0;
    }

    internal static unsafe ea* ConvertFldcID(ea* idOut, LorsaNor.NodeID idIn)
    {
      long* tmp = ((long*)idOut);
      tmp[0] = idIn.IDValue;
      return idOut;
    }

    internal static unsafe void SetPort(Settings* settings, uint port)
    {
      // The port is stored as a raw 32-bit int, so a uint above int.MaxValue is written by its bit
      // pattern and GetPort returns it unchanged.
      int tmp = ((int)(port));
      int* tmp0 = ((int*)((byte*)settings + 12L));
      tmp0[0] = tmp;
    }

    internal static unsafe uint GetPort(Settings* settings)
    {
      return ((uint)(*(((int*)((byte*)settings + 12L)))));
    }

    internal static unsafe void SetMaxServiceCount(Settings* settings, uint maxServiceCount)
    {
      int tmp = ((int)(maxServiceCount));
      int* tmp0 = ((int*)((byte*)settings + 16L));
      tmp0[0] = tmp;
    }

    internal static unsafe uint GetMaxServiceCount(Settings* settings)
    {
      return ((uint)(*(((int*)((byte*)settings + 16L)))));
    }

    internal static unsafe void SetMaxThreadCount(Settings* settings, uint maxThreadCount)
    {
      int tmp = ((int)(maxThreadCount));
      // Offset 20, between the service count and this field, is a string slot, so the thread count
      // sits at 24.
      int* tmp0 = ((int*)((byte*)settings + 24L));
      tmp0[0] = tmp;
    }

    internal static unsafe uint GetMaxThreadCount(Settings* settings)
    {
      return ((uint)(*(((int*)((byte*)settings + 24L)))));
    }

    internal static unsafe void* GetParameter(Settings* settings)
    {
      // The slot at offset 28 holds a 32-bit address, which is cast back to a pointer.
      return (void*)(*(((int*)((byte*)settings + 28L))));
    }

    internal static unsafe void SetCommandLine(Settings* settings, ATL.cf* commandLine)
    {
      // String slots are 4 bytes wide, from offset 32 through 56, and assignment goes through cep
      // instead of a raw copy.
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 32L));
      cep(tmp, commandLine);
    }

    internal static unsafe void SetFlicAuthServerURL(Settings* settings, ATL.cf* flicAuthServerURL)
    {
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 36L));
      cep(tmp, flicAuthServerURL);
    }

    internal static unsafe void SetFlicAuthService(Settings* settings, ATL.cf* flicAuthService)
    {
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 40L));
      cep(tmp, flicAuthService);
    }

    internal static unsafe void SetFlicAuthUsername(Settings* settings, ATL.cf* flicAuthUsername)
    {
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 44L));
      cep(tmp, flicAuthUsername);
    }

    internal static unsafe void SetFlicAuthPassword(Settings* settings, ATL.cf* flicAuthPassword)
    {
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 48L));
      cep(tmp, flicAuthPassword);
    }

    internal static unsafe void SetFlicWSServerURL(Settings* settings, ATL.cf* flicWSServerURL)
    {
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 52L));
      cep(tmp, flicWSServerURL);
    }

    internal static unsafe void SetFlicWSService(Settings* settings, ATL.cf* flicWSService)
    {
      ATL.cf* tmp = ((ATL.cf*)((byte*)settings + 56L));
      cep(tmp, flicWSService);
    }

    internal static unsafe bool HasFlicParams(Settings* settings)
    {
      byte* bytes = (byte*)settings;
      // Yields true only when cdf returns false for each of the six slots written by the SetFlic
      // setters (offsets 36 to 56); the slot at 32 is not checked.
      return !cdf((ATL.dj*)(bytes + 36)) && !cdf((ATL.dj*)(bytes + 40)) && !cdf((ATL.dj*)(bytes + 44))
          && !cdf((ATL.dj*)(bytes + 48)) && !cdf((ATL.dj*)(bytes + 52)) && !cdf((ATL.dj*)(bytes + 56));
    }

    internal static unsafe Settings* AssignSettings(Settings* target, Settings* source)
    {
      byte* to = (byte*)target;
      byte* from = (byte*)source;
      // Offsets 0, 4, 8, 20 and 32 to 56 are string slots copied through cep. Offsets 12, 16, 24
      // and 28 are plain ints copied by value, so afterwards both Settings hold the same parameter
      // address at 28.
      cep((ATL.cf*)to, (ATL.cf*)from);
      cep((ATL.cf*)(to + 4), (ATL.cf*)(from + 4));
      cep((ATL.cf*)(to + 8), (ATL.cf*)(from + 8));
      *(int*)(to + 12) = *(int*)(from + 12);
      *(int*)(to + 16) = *(int*)(from + 16);
      cep((ATL.cf*)(to + 20), (ATL.cf*)(from + 20));
      *(int*)(to + 24) = *(int*)(from + 24);
      *(int*)(to + 28) = *(int*)(from + 28);
      cep((ATL.cf*)(to + 32), (ATL.cf*)(from + 32));
      cep((ATL.cf*)(to + 36), (ATL.cf*)(from + 36));
      cep((ATL.cf*)(to + 40), (ATL.cf*)(from + 40));
      cep((ATL.cf*)(to + 44), (ATL.cf*)(from + 44));
      cep((ATL.cf*)(to + 48), (ATL.cf*)(from + 48));
      cep((ATL.cf*)(to + 52), (ATL.cf*)(from + 52));
      cep((ATL.cf*)(to + 56), (ATL.cf*)(from + 56));
      return target;
    }

    /// <summary>
    /// Stores the interface pointer as a 32-bit int at offset 20; no call is made on the interface.
    /// </summary>
    internal static unsafe void SetPersistenceProto(CAcceptThread* thread, IPersistence* persistenceProto)
    {
      *(int*)((byte*)thread + 20) = (int)persistenceProto;
    }

    internal static unsafe CAcceptThread* AssignAcceptThread(CAcceptThread* target, CAcceptThread* source)
    {
      // Copies bytes 4 through 24 field by field and leaves offset 0 of the target untouched. The
      // socket value at 16 is copied as is, so both objects then hold the same socket.
      byte* to = (byte*)target;
      byte* from = (byte*)source;
      *(int*)(to + 4) = *(int*)(from + 4);
      *(int*)(to + 8) = *(int*)(from + 8);
      *(int*)(to + 12) = *(int*)(from + 12);
      *(int*)(to + 16) = *(int*)(from + 16);
      *(int*)(to + 20) = *(int*)(from + 20);
      *(to + 24) = *(from + 24);
      return target;
    }

    internal static unsafe CDBInstance.DB_TYPE GetDbType(CDBInstance* instance)
    {
      // Reads the type as a 32-bit int at offset 8 and casts it to the enum without a range check.
      return (CDBInstance.DB_TYPE)(*(int*)((byte*)instance + 8));
    }

    internal static uint GetTlsIndex()
    {
      return vy;
    }

    /// <summary>
    /// CConnectThread keeps its persistence pointer at offset 40 rather than 20.
    /// </summary>
    internal static unsafe void SetPersistenceProto(CConnectThread* thread, IPersistence* persistenceProto)
    {
      *(int*)((byte*)thread + 40) = (int)persistenceProto;
    }

    internal static unsafe void DestroyClient(std.gs* client)
    {
      // The member torn down lives at offset 104; bak runs on it before cem.
      std.gs* member = (std.gs*)((byte*)client + 104);
      bak(member);
      cem((std.cx*)member);
    }

    internal static unsafe void CloseListenSocket(CAcceptThread* thread)
    {
      uint tmp = ((uint)((*(((int*)((byte*)thread + 16L))))));
      // uint.MaxValue (-1 as an int) marks no open socket. The slot is reset to -1 after closing,
      // so a repeated call skips closesocket.
      if (tmp != uint.MaxValue)
      {
        closesocket(tmp);
      }
      int tmp0 = -1;
      int* tmp1 = ((int*)((byte*)thread + 16L));
      tmp1[0] = tmp0;
    }

    internal static unsafe uint AcceptThreadProc(void* param)
    {
      // Runs azz on the CAcceptThread passed as the thread parameter and returns 1 whatever azz
      // did.
      azz(((CAcceptThread*)(param)));
      return 1;
    }

    internal static unsafe sbyte* GetConvertedString(ATL.gw* converter)
    {
      // The converter's first 4 bytes point to the converted text, which is either the inline
      // buffer at offset 4 or a heap block.
      return (sbyte*)*(int*)converter;
    }

    internal static unsafe void DestroyConverter(ATL.gw* converter)
    {
      sbyte* buffer = (sbyte*)*(int*)converter;
      // Only a heap block is freed, because the inline buffer is part of the converter itself.
      if ((byte*)buffer != (byte*)converter + 4)
      {
        free((void*)buffer);
      }
    }

    internal static unsafe ATL.gw* InitConverter(ATL.gw* converter, char* psz)
    {
      *(int*)converter = (int)((byte*)converter + 4);
      // The pointer must aim at the inline buffer before converting, because ReallocateBuffer
      // decides whether to free or reuse by comparing against that buffer. A garbage value there
      // would be treated as a heap block.
      ConvertWideToMultiByte(converter, psz, 3u);
      return converter;
    }

    internal static unsafe int PutBackChar(std.gx* buffer, int _Meta)
    {
      sbyte* next = cek((std.cz*)buffer);
      // Putback needs a previous character in the get area: next must be non-null and past the
      // start returned by cdp.
      if (next != null && (byte*)next > (byte*)cdp((std.cz*)buffer))
      {
        // Putback is allowed when _Meta is -1 (just step back), when _Meta equals the character
        // already there, or when the bit with value 2 in the int at offset 60 is clear. In that
        // last case the character is overwritten.
        if (_Meta == -1 || (sbyte)_Meta == next[-1] || (*(int*)((byte*)buffer + 60) & 2) == 0)
        {
          cei((std.cz*)buffer, -1);
          if (_Meta != -1)
          {
            *cek((std.cz*)buffer) = (sbyte)_Meta;
          }
          // Success returns 0 for -1 and the character otherwise; the final -1 means no putback
          // was possible.
          return _Meta == -1 ? 0 : _Meta;
        }
      }
      return -1;
    }

    internal static unsafe void ClearStrings(std.gi* vector)
    {
      // String vectors keep begin at offset 0, end at 4 and capacity end at 8, with 4-byte
      // elements.
      ATL.cf* last = (ATL.cf*)*(int*)((byte*)vector + 4);
      ATL.cf* current = (ATL.cf*)*(int*)vector;
      // Each element from begin to end is destroyed through ces. End is then set back to begin, so
      // the capacity is kept.
      while (current != last)
      {
        ces(current);
        current = (ATL.cf*)((byte*)current + 4);
      }
      *(int*)((byte*)vector + 4) = *(int*)vector;
    }

    internal static unsafe void PushBackString(std.gi* vector, ATL.cf* value)
    {
      int* last = (int*)((byte*)vector + 4);
      // With spare capacity, cda constructs the string in place at the end slot and end moves by
      // one element. Otherwise bbc receives the end address and handles the full case.
      if (*last != *(int*)((byte*)vector + 8))
      {
        cda((ATL.cf*)*last, value);
        *last = *last + 4;
      }
      else
      {
        bbc(vector, (uint)*last, value);
      }
    }

    internal static unsafe void ConvertWideToMultiByte(ATL.gw* converter, char* psz, uint nConvertCodePage)
    {
      // A null input leaves the result pointer as 0, not an empty string.
      if (psz == null)
      {
        *(int*)converter = 0;
        return;
      }
      char* end = psz;
      while (*end != '\0')
      {
        end++;
      }
      // The count includes the terminator, so the output is terminated too. The first size guess
      // is 4 bytes per character: "abc" gives 4 characters and 16 bytes, which fits the 128-byte
      // inline buffer.
      int charCount = (int)(end - psz) + 1;
      int byteCount = charCount << 2;
      sbyte** bufferField = (sbyte**)converter;
      sbyte* fixedBuffer = (sbyte*)((byte*)converter + 4);
      ReallocateBuffer(bufferField, byteCount, fixedBuffer, 128);
      if (0 != WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(int*)converter, byteCount, 0, 0))
      {
        return;
      }
      // When the first attempt fails with last error 122, WideCharToMultiByte is asked for the
      // exact size (null output, zero length), the buffer is resized, and the conversion is
      // retried once.
      if (GetLastError() == 122u)
      {
        byteCount = WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, 0, 0, 0, 0);
        ReallocateBuffer(bufferField, byteCount, fixedBuffer, 128);
        if (0 != WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(int*)converter, byteCount, 0, 0))
        {
          return;
        }
      }
      // Any other failure, or a failed retry, releases a heap block before raising the last Win32
      // error.
      FreeHeapBuffer(*bufferField, fixedBuffer, 128);
      ThrowLastError();
    }

    internal static unsafe void DestroyStringRange(std.gi* vector, ATL.cf* _First, ATL.cf* _Last)
    {
      // Destroys the elements in [_First, _Last) without changing the vector's begin or end.
      ATL.cf* current = _First;
      while (current != _Last)
      {
        ces(current);
        current = (ATL.cf*)((byte*)current + 4);
      }
    }

    internal static int ConvertOpenMode(int _Mode)
    {
      // Bit 1 clear sets 4, bit 2 clear adds 2, bit 8 adds 8 and bit 4 adds 16. Examples: 1 gives
      // 2, 3 gives 0, 2 gives 4, and 9 gives 10.
      int result = (_Mode & 1) != 0 ? 0 : 4;
      if ((_Mode & 2) == 0)
      {
        result = result | 2;
      }
      if ((_Mode & 8) != 0)
      {
        result = result | 8;
      }
      if ((_Mode & 4) != 0)
      {
        result = result | 16;
      }
      return result;
    }

    internal static unsafe void FreeHeapBuffer(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
    {
      // Only a pointer that differs from the inline buffer came from the heap.
      if (pBuff != pszFixedBuffer)
      {
        free((void*)pBuff);
      }
    }

    internal static unsafe void ReallocateBuffer(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
    {
      // Every invalid argument goes to ThrowHResult with the same code, which takes the OLE
      // exception path.
      if (ppBuff == null)
      {
        ThrowHResult(-2147024809);
      }
      if (nLength < 0)
      {
        ThrowHResult(-2147024809);
      }
      if (pszFixedBuffer == null)
      {
        ThrowHResult(-2147024809);
      }
      sbyte* current = *ppBuff;
      // There are four cases. A heap block growing past the inline size is resized with _recalloc.
      // A heap block that now fits is freed and replaced by the inline buffer, and its contents
      // are not copied. The inline buffer growing past its size gets a new zeroed calloc block.
      // Otherwise the inline buffer stays. With 128 inline bytes, a request for 200 allocates, and
      // a later request for 100 frees that block and returns to inline.
      if (current != pszFixedBuffer)
      {
        if (nLength > nFixedBufferLength)
        {
          sbyte* grown = (sbyte*)_recalloc((void*)current, (uint)nLength, 1u);
          if (grown == null)
          {
            ThrowHResult(-2147024882);
          }
          *ppBuff = grown;
        }
        else
        {
          free((void*)current);
          *ppBuff = pszFixedBuffer;
        }
      }
      else if (nLength > nFixedBufferLength)
      {
        *ppBuff = (sbyte*)calloc((uint)nLength, 1u);
      }
      else
      {
        *ppBuff = pszFixedBuffer;
      }
      // Catches a null from calloc, which the branch above does not check, and raises the memory
      // exception through ThrowHResult.
      if (*ppBuff == null)
      {
        ThrowHResult(-2147024882);
      }
    }

    internal static unsafe uint GrowStringCapacity(std.gi* vector, uint _Newsize)
    {
      // Capacity in elements is (capacity end minus begin) / 4, and growth is by half. Capacity 10
      // grows to 15, while a request for 20 returns 20.
      uint capacity = (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) >> 2);
      uint half = capacity >> 1;
      // If adding half would pass 1073741823 elements, growth is skipped and the requested size is
      // returned unchanged.
      if (capacity > 1073741823u - half)
      {
        return _Newsize;
      }
      uint grown = half + capacity;
      return grown >= _Newsize ? grown : _Newsize;
    }

    internal static unsafe ATL.cf* AllocateStrings(std.gy* allocator, uint _Count)
    {
      // Counts whose byte size would not fit in 32 bits go to awy. Blocks of 4096 bytes or more
      // use the aligned path and carry the raw pointer just below them; a zero count returns null
      // without allocating.
      if (_Count > 1073741823u)
      {
        awy();
      }
      uint byteCount = _Count * 4u;
      void* memory;
      if (byteCount >= 4096u)
      {
        memory = AllocateAligned(byteCount);
      }
      else if (byteCount != 0u)
      {
        memory = (void*)@new(byteCount);
      }
      else
      {
        memory = null;
      }
      return (ATL.cf*)memory;
    }

    internal static unsafe void DestroyStringElements(std.gz* vector)
    {
      ATL.cf* last = (ATL.cf*)*(int*)((byte*)vector + 4);
      ATL.cf* current = (ATL.cf*)*(int*)vector;
      while (current != last)
      {
        ces(current);
        current = (ATL.cf*)((byte*)current + 4);
      }
    }

    internal static void ThrowLastError()
    {
      uint error = GetLastError();
      uint hr;
      if ((int)error <= 0)
      {
        hr = error;
      }
      else
      {
        hr = (error & 65535u) | 2147942400u;
      }
      ThrowHResult((int)hr);
    }

    /// <summary>
    /// 3584 is 512 + 1024 + 2048, so the mask clears those three bits and then sets 2048; ApplyDec
    /// sets 512 under the same mask.
    /// </summary>
    internal static unsafe std.ios_base* ApplyHex(std.ios_base* _Iosbase)
    {
      cen(_Iosbase, 2048, 3584);
      return _Iosbase;
    }

    internal static unsafe void ReleaseSharedCount(std.cn* pointer)
    {
      // The counter pointer sits at offset 4; a 0 value is skipped.
      uint counter = (uint)(*(int*)((byte*)pointer + 4));
      if (counter != 0u)
      {
        bbt(counter);
      }
    }

    internal static unsafe sbyte* StringData(std.ck* value)
    {
      sbyte* data = (sbyte*)value;
      // Short strings are stored inline at offset 0. Once the capacity at offset 20 reaches 16,
      // the first 4 bytes hold a heap pointer instead. The length is at offset 16.
      if ((uint)(*(int*)((byte*)value + 20)) >= 16u)
      {
        data = (sbyte*)*(int*)value;
      }
      return data;
    }

    internal static unsafe ushort GetPacketSize(CPacket* packet)
    {
      // Header fields sit at fixed offsets: size at 4, code at 6, version at 8, kind at 9,
      // sequence number at 10 and flags at 12.
      return *(ushort*)((byte*)packet + 4);
    }

    internal static unsafe ushort GetPacketCode(CPacket* packet)
    {
      return *(ushort*)((byte*)packet + 6);
    }

    internal static unsafe byte GetPacketVersion(CPacket* packet)
    {
      return *((byte*)packet + 8);
    }

    internal static unsafe byte GetPacketKind(CPacket* packet)
    {
      return *((byte*)packet + 9);
    }

    internal static unsafe ushort GetSequenceNumber(CPacket* packet)
    {
      return *(ushort*)((byte*)packet + 10);
    }

    internal static unsafe void SetSequenceNumber(CPacket* packet, ushort val)
    {
      *(ushort*)((byte*)packet + 10) = val;
    }

    internal static unsafe byte GetPacketFlags(CPacket* packet)
    {
      return *((byte*)packet + 12);
    }

    internal static unsafe byte GetExtraByte(CPacket* packet)
    {
      // Always returns 0; the packet is not read.
      return 0;
    }

    internal static unsafe ushort ProcessTransaction(CPacket* packet, gt* trans)
    {
      // Releases the transaction handle and zeroes the holder before returning 0, so
      // GetTransaction cannot use this holder afterwards.
      FreeHandle(trans);
      return 0;
    }

    internal static uint GetHeaderSize()
    {
      return 6u;
    }

    internal static unsafe void SetPacketFlags(CPacket* packet, byte val)
    {
      *((byte*)packet + 12) = val;
    }

    internal static unsafe std.hs* GetModels(CSensorsPacket* packet)
    {
      // The model vector is embedded at offset 24 of the packet, not referenced through a pointer.
      return (std.hs*)((byte*)packet + 24);
    }

    internal static unsafe void DestroyList(std.ht* list)
    {
      FreeContainerProxy((std.hz*)list);
    }

    internal static unsafe void PushBackFirmware(std.hx* vector, Firmware.Info* _Val)
    {
      uint last = (uint)(*(int*)((byte*)vector + 4));
      // Uses the same in-place-or-grow split as PushBackString: bdb when end differs from capacity
      // end, otherwise bej with the end address.
      if ((int)last != *(int*)((byte*)vector + 8))
      {
        bdb(vector, _Val);
      }
      else
      {
        bej(vector, last, _Val);
      }
    }

    internal static unsafe void DestroyFirmwareVector(std.hx* vector)
    {
      bdv(vector);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(hu* holder)
    {
      // The holder's first 4 bytes store a GCHandle as an IntPtr value, and the slot is zeroed
      // after freeing. A second call would pass zero to GCHandle.FromIntPtr, which throws.
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      handle.Free();
      *(int*)holder = 0;
    }

    internal static unsafe hu* AssignHandle(hu* holder, hu* source)
    {
      GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
      // Allocates a new handle to the same target, so the two holders own separate handles and
      // each needs its own FreeHandle. The holder's previous value is overwritten.
      IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
      *(int*)holder = (int)copy.ToPointer();
      return holder;
    }

    internal static unsafe hu* AssignHandle(hu* holder, DDPHolder t)
    {
      // Wraps t in a new normal GCHandle, which keeps t alive until FreeHandle.
      IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object)t));
      *(int*)holder = (int)handle.ToPointer();
      return holder;
    }

    internal static unsafe void FreeContainerProxy(std.hz* container)
    {
      // bdw runs first, while the proxy pointer at offset 0 is still in place. The slot is then
      // zeroed and the 8-byte proxy is deleted.
      bdw(container);
      std._Container_proxy* proxy = (std._Container_proxy*)*(int*)container;
      *(int*)container = 0;
      delete((void*)proxy, 8u);
    }

    [SecuritySafeCritical]
    internal static unsafe ImportLib.FLICAPI GetFlicApi(hv* holder)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      // The cast throws InvalidCastException if the handle's target is not a FLICAPI.
      return (ImportLib.FLICAPI)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe hv* SetFlicApi(hv* holder, ImportLib.FLICAPI t)
    {
      // Retargets the existing handle in place instead of allocating one, so the holder must
      // already contain a live handle.
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      handle.Target = (object)t;
      return holder;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(hv* holder)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      handle.Free();
      *(int*)holder = 0;
    }

    internal static unsafe hv* AssignHandle(hv* holder, hv* source)
    {
      GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
      IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
      *(int*)holder = (int)copy.ToPointer();
      return holder;
    }

    internal static unsafe hv* AssignHandle(hv* holder, ImportLib.FLICAPI t)
    {
      IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object)t));
      *(int*)holder = (int)handle.ToPointer();
      return holder;
    }

    internal static unsafe std.hs* AssignModels(std.hs* models, std.hs* _Right)
    {
      if (models != _Right)
      {
        // Self-assignment is skipped; otherwise the range between the source's begin and end
        // pointers is passed to bey.
        bey(models, *(int*)_Right, *(int*)((byte*)_Right + 4), new std.forward_iterator_tag());
      }
      return models;
    }

    internal static unsafe void DestroyModels(std.hs* models)
    {
      bdz(models);
    }

    internal static unsafe void ReleaseSharedCount(std.hq* pointer)
    {
      uint counter = (uint)(*(int*)((byte*)pointer + 4));
      if (counter != 0u)
      {
        bbt(counter);
      }
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.IDatabaseTransaction GetTransaction(gt* holder)
    {
      // Resolves the stored handle and casts its target to the transaction interface.
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      return (LorsaNor.IDatabaseTransaction)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(gt* holder)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      handle.Free();
      *(int*)holder = 0;
    }

    internal static unsafe gt* AssignHandle(gt* holder, gt* source)
    {
      GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
      IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
      *(int*)holder = (int)copy.ToPointer();
      return holder;
    }

    internal static unsafe gt* AssignHandle(gt* holder, LorsaNor.IDatabaseTransaction t)
    {
      IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc((object)t));
      *(int*)holder = (int)handle.ToPointer();
      return holder;
    }

    internal static unsafe void DestroyStringVector(std.gi* vector)
    {
      bea(vector);
    }

    internal static unsafe void PopFront(std.hz* container)
    {
      // The container keeps an element count at 16 and a start offset at 12. Removing the front
      // decrements the count and advances the start, or resets it to 0 once empty. For example,
      // count 3 and offset 5 become count 2 and offset 6.
      int* count = (int*)((byte*)container + 16);
      int* offset = (int*)((byte*)container + 12);
      *count = *count - 1;
      if (*count == 0)
      {
        *offset = 0;
      }
      else
      {
        *offset = *offset + 1;
      }
    }

    internal static unsafe void SetBufferString(std.gx* buffer, std.ck* _Newstr)
    {
      // bav runs before the new text is installed. The source's data pointer and length are then
      // passed together with the mode int at offset 60.
      bav(buffer);
      uint size = (uint)(*(int*)((byte*)_Newstr + 16));
      sbyte* data = (sbyte*)_Newstr;
      if ((uint)(*(int*)((byte*)_Newstr + 20)) >= 16u)
      {
        data = (sbyte*)*(int*)_Newstr;
      }
      beg(buffer, data, size, *(int*)((byte*)buffer + 60));
    }

    internal static unsafe void PopBack(std.hz* container)
    {
      int* count = (int*)((byte*)container + 16);
      *count = *count - 1;
      // Removing the back leaves the start offset alone unless the container becomes empty.
      if (*count == 0)
      {
        *(int*)((byte*)container + 12) = 0;
      }
    }

    internal static unsafe std._Container_proxy* AllocateProxies(std.ij* allocator, uint _Count)
    {
      // Proxies are 8 bytes each, so the element limit is 536870911.
      if (_Count > 536870911u)
      {
        awy();
      }
      uint byteCount = _Count * 8u;
      void* memory;
      if (byteCount >= 4096u)
      {
        memory = AllocateAligned(byteCount);
      }
      else if (byteCount != 0u)
      {
        memory = (void*)@new(byteCount);
      }
      else
      {
        memory = null;
      }
      return (std._Container_proxy*)memory;
    }

    internal static unsafe uint GrowFirmwareCapacity(std.hx* vector, uint _Newsize)
    {
      // Uses the same growth rule as GrowStringCapacity, but with 8-byte elements and a limit of
      // 536870911.
      uint capacity = (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) >> 3);
      uint half = capacity >> 1;
      if (capacity > 536870911u - half)
      {
        return _Newsize;
      }
      uint grown = half + capacity;
      return grown >= _Newsize ? grown : _Newsize;
    }

    internal static unsafe Firmware.Info* AllocateFirmwareInfos(std.ib* allocator, uint _Count)
    {
      if (_Count > 536870911u)
      {
        awy();
      }
      uint byteCount = _Count * 8u;
      void* memory;
      if (byteCount >= 4096u)
      {
        memory = AllocateAligned(byteCount);
      }
      else if (byteCount != 0u)
      {
        memory = (void*)@new(byteCount);
      }
      else
      {
        memory = null;
      }
      return (Firmware.Info*)memory;
    }

    internal static unsafe void DestroyTrivial(std.il* value) {
    }

    internal static unsafe byte** AllocatePointers(std.ie* allocator, uint _Count)
    {
      // Elements are 4-byte pointers, under the same size rules as AllocateStrings.
      if (_Count > 1073741823u)
      {
        awy();
      }
      uint byteCount = _Count * 4u;
      void* memory;
      if (byteCount >= 4096u)
      {
        memory = AllocateAligned(byteCount);
      }
      else if (byteCount != 0u)
      {
        memory = (void*)@new(byteCount);
      }
      else
      {
        memory = null;
      }
      return (byte**)memory;
    }

    internal static unsafe byte** CopyPointers(byte** _First, byte** _Last, byte** _Dest)
    {
      // memmove keeps overlapping ranges correct. The end of the written range is returned:
      // copying 3 pointers moves 12 bytes, so the result is _Dest plus 12 bytes.
      uint byteCount = (uint)((byte*)_Last - (byte*)_First);
      memmove((void*)_Dest, (void*)_First, byteCount);
      return (byte**)((byte*)_Dest + byteCount);
    }

    internal static unsafe void ReserveModels(std.hs* models, uint _Newcapacity)
    {
      // Sets begin and end to the new block and capacity end to begin plus _Newcapacity * 8 bytes,
      // so the vector starts empty with room for _Newcapacity models.
      CSensorsPacket.ModelInfo* buffer = AllocateModelInfos((std.ig*)models, _Newcapacity);
      *(int*)models = (int)buffer;
      *(int*)((byte*)models + 4) = (int)buffer;
      *(int*)((byte*)models + 8) = (int)((byte*)buffer + (int)_Newcapacity * 8);
    }

    internal static unsafe uint GrowModelCapacity(std.hs* models, uint _Newsize)
    {
      uint capacity = (uint)((*(int*)((byte*)models + 8) - *(int*)models) >> 3);
      uint half = capacity >> 1;
      if (capacity > 536870911u - half)
      {
        return _Newsize;
      }
      uint grown = half + capacity;
      return grown >= _Newsize ? grown : _Newsize;
    }

    internal static unsafe CSensorsPacket.ModelInfo* AllocateModelInfos(std.ig* allocator, uint _Count)
    {
      if (_Count > 536870911u)
      {
        awy();
      }
      uint byteCount = _Count * 8u;
      void* memory;
      if (byteCount >= 4096u)
      {
        memory = AllocateAligned(byteCount);
      }
      else if (byteCount != 0u)
      {
        memory = (void*)@new(byteCount);
      }
      else
      {
        memory = null;
      }
      return (CSensorsPacket.ModelInfo*)memory;
    }

    internal static unsafe byte** MovePointers(byte** _First, byte** _Last, byte** _Dest)
    {
      uint byteCount = (uint)((byte*)_Last - (byte*)_First);
      memmove((void*)_Dest, (void*)_First, byteCount);
      return (byte**)((byte*)_Dest + byteCount);
    }

    internal static unsafe void* GetDeleter(std._Ref_count_base* counter, type_info* type)
    {
      // Always returns null, for any type.
      return null;
    }

    internal static unsafe void DestroyTrivial(std._Ref_count_base* counter) {
    }

    internal static unsafe int LocalTime(tm* _Tm, long* _Time)
    {
      // Wraps _localtime64_s and returns its error code.
      return _localtime64_s(_Tm, _Time);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(cq* holder)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      handle.Free();
      *(int*)holder = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe LorsaNor.IDatabase GetDatabase(cq* holder)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      return (LorsaNor.IDatabase)handle.Target;
    }

    internal static unsafe std.ios_base* ApplyDec(std.ios_base* _Iosbase)
    {
      cen(_Iosbase, 512, 3584);
      return _Iosbase;
    }

    internal static unsafe void delete(void* A_0, void* A_1, m.__clr_placement_new_t A_2) {
    }

    internal static unsafe long GetTime(long* _Time)
    {
      return _time64(_Time);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(it* holder)
    {
      GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)holder));
      handle.Free();
      *(int*)holder = 0;
    }

    internal static unsafe void delete(void* A_0, void* A_1, k.__clr_placement_new_t A_2) {
    }

    internal static unsafe sbyte GetDecimalPoint(std.cy* numpunct)
    {
      // The decimal point is a single char at offset 12, and the thousands separator is at 13.
      return *(sbyte*)((byte*)numpunct + 12);
    }

    internal static unsafe sbyte GetThousandsSeparator(std.cy* numpunct)
    {
      return *(sbyte*)((byte*)numpunct + 13);
    }

    internal static unsafe void FreeNumpunctStrings(std.dx* holder)
    {
      // A null object pointer skips everything. Otherwise the three blocks at offsets 8, 16 and 20
      // are freed, but the object itself is not.
      std.cy* numpunct = (std.cy*)*(int*)holder;
      if (numpunct != null)
      {
        free((void*)*(int*)((byte*)numpunct + 8));
        free((void*)*(int*)((byte*)numpunct + 16));
        free((void*)*(int*)((byte*)numpunct + 20));
      }
    }

    internal static unsafe int Compare(std.ck* value, sbyte* _Ptr)
    {
      // Measures _Ptr up to its terminating zero, then passes bir the data pointer (inline or
      // heap, chosen as in StringData) and both lengths.
      sbyte* end = _Ptr;
      while (*end != 0)
      {
        end++;
      }
      int length = (int)(end - _Ptr);
      sbyte* data = (sbyte*)value;
      if ((uint)(*(int*)((byte*)value + 20)) >= 16u)
      {
        data = (sbyte*)*(int*)value;
      }
      return bir(data, (uint)(*(int*)((byte*)value + 16)), _Ptr, (uint)length);
    }

    internal static unsafe int Compare(std.ck* value, std.ck* _Right)
    {
      sbyte* rightData = (sbyte*)_Right;
      if ((uint)(*(int*)((byte*)_Right + 20)) >= 16u)
      {
        rightData = (sbyte*)*(int*)_Right;
      }
      sbyte* data = (sbyte*)value;
      if ((uint)(*(int*)((byte*)value + 20)) >= 16u)
      {
        data = (sbyte*)*(int*)value;
      }
      return bir(data, (uint)(*(int*)((byte*)value + 16)), rightData, (uint)(*(int*)((byte*)_Right + 16)));
    }

    internal static unsafe void DestroyTrivial(std.exception* value) {
    }

    internal static unsafe void DestroyOwnedVector(std.ji* holder)
    {
      // A null holder is allowed and does nothing.
      std.gi* vector = (std.gi*)*(int*)holder;
      if (vector != null)
      {
        bea(vector);
      }
    }

    internal static unsafe void ReserveStrings(std.gi* vector, uint _Newcapacity)
    {
      // Works like ReserveModels, with 4-byte elements.
      ATL.cf* buffer = AllocateStrings((std.gy*)vector, _Newcapacity);
      *(int*)vector = (int)buffer;
      *(int*)((byte*)vector + 4) = (int)buffer;
      *(int*)((byte*)vector + 8) = (int)((byte*)buffer + (int)_Newcapacity * 4);
    }
}
