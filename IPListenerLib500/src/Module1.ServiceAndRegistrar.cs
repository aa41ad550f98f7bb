/*
 * Gives low-level helpers that work on raw 32-bit native memory: wide-string scanning and
 * command-line splitting, registry value writes, ATL module, service and registrar support,
 * growable buffers and vectors of fixed-size records, GUID comparison, a CRC trailer, and
 * GCHandle-backed managed references. Many functions treat a pointer as a struct and read or write
 * fields at fixed byte offsets, with pointers stored as 4-byte ints, so they depend on those
 * layouts. The vector helpers share a triple of first, last and end pointers at offsets 0, 4 and
 * 8: the Buy functions set all three, and the Destroy loops walk from first to last by element
 * size. For each GCHandle wrapper, the handle sits in its first 4 bytes. CopyHandle gives a
 * destination its own new handle to the same target, and FreeHandle frees the handle and zeroes
 * the field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Principal;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;
using ATL;
using ImportLib;
using LorsaNor;

internal partial class Module1
{
	/// <summary>
	/// Returns the character after the first character of p1 that also appears in p2, not the match
	/// itself. For example, p1 "a=b" and p2 "=" give a pointer to "b". The result is null when p1
	/// is null, when there is no match, or when p2 is null, because then the inner loop never runs.
	/// </summary>
	internal static unsafe char* FindOneOf(char* p1, char* p2)
	{
		if (p1 == null)
		{
			return null;
		}
		while (*(ushort*)p1 != 0)
		{
			char* candidate = p2;
			while (candidate != null && *(ushort*)candidate != 0)
			{
				if (*(ushort*)p1 == *(ushort*)candidate)
				{
					return CharNextW(p1);
				}
				candidate = CharNextW(candidate);
			}
			p1 = CharNextW(p1);
			if (p1 == null)
			{
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Splits a command line in two passes using the same quote and backslash rules. The first pass
	/// counts arguments, and the second copies them into one GlobalAlloc block. That block holds a
	/// table of 4-byte argument pointers followed by the unescaped strings.
	/// </summary>
	internal static unsafe char** CommandLineToArgvT(char* lpCmdLine, int* lpArgc)
	{
		if (lpCmdLine == null)
		{
			if (lpArgc != null)
			{
				*lpArgc = 0;
			}
			return null;
		}
		char* cursor = lpCmdLine;
		// Leading blanks are skipped, so an empty or all-blank line returns null with a count of
		// 0.
		while (*cursor == ' ' || *cursor == '\t')
		{
			cursor++;
		}
		if (*cursor == '\0')
		{
			if (lpArgc != null)
			{
				*lpArgc = 0;
			}
			return null;
		}
		char* start = cursor;
		int argCount = 0;
		int slashes = 0;
		bool inQuotes = false;
		while (true)
		{
			char ch = *cursor;
			// An argument ends at the terminator or at a space or tab outside quotes; the run of
			// blanks that follows is skipped before the next argument starts.
			if (ch == '\0' || ((ch == ' ' || ch == '\t') && !inQuotes))
			{
				argCount++;
				while (*cursor == ' ' || *cursor == '\t')
				{
					cursor++;
				}
				if (*cursor == '\0')
				{
					break;
				}
				slashes = 0;
				continue;
			}
			// Backslashes are counted so that a following quote can tell whether it is escaped:
			// after an odd count the quote is literal and does not toggle quoting.
			if (ch == '\\')
			{
				slashes++;
			}
			else if (ch == '"' && (slashes & 1) == 0)
			{
				inQuotes = !inQuotes;
				slashes = 0;
			}
			else
			{
				slashes = 0;
			}
			cursor++;
		}
		char* end = start;
		while (*end != '\0')
		{
			end++;
		}
		// Size in bytes is (argCount*2 + length)*2 + 2: four bytes per pointer, two per source
		// character, and two for the last terminator. For "a b": (2*2+3)*2+2 = 16, which is 8
		// bytes of pointers plus "a\0b\0". The other terminators reuse the bytes freed by
		// separators.
		char** argv = (char**)(void*)GlobalLock(GlobalAlloc(0u, (uint)((argCount * 2 + (int)(end - start)) * 2 + 2)));
		if (argv == null)
		{
			if (lpArgc != null)
			{
				*lpArgc = 0;
			}
			return null;
		}
		cursor = start;
		// The strings start right after the pointer table, which has one 4-byte slot per counted
		// argument.
		char* argStart = (char*)((byte*)argv + argCount * 4);
		char* dest = argStart;
		argCount = 0;
		slashes = 0;
		inQuotes = false;
		while (true)
		{
			char ch = *cursor;
			if (ch == '\0' || ((ch == ' ' || ch == '\t') && !inQuotes))
			{
				*dest = '\0';
				dest++;
				*(int*)((byte*)argv + argCount * 4) = (int)argStart;
				argCount++;
				while (*cursor == ' ' || *cursor == '\t')
				{
					cursor++;
				}
				if (*cursor == '\0')
				{
					break;
				}
				argStart = dest;
				slashes = 0;
				continue;
			}
			// Backslashes are copied as they appear; if a quote follows, dest is moved back to
			// remove half of them.
			if (ch == '\\')
			{
				*dest = '\\';
				dest++;
				cursor++;
				slashes++;
				continue;
			}
			if (ch == '"')
			{
				if ((slashes & 1) == 0)
				{
					// An even run of 2n backslashes before a quote becomes n backslashes, and the
					// quote only toggles quoting. For example, two backslashes and a quote move
					// dest back 1, leaving one backslash.
					dest += slashes / -2;
					inQuotes = !inQuotes;
				}
				else
				{
					// An odd run of 2n+1 backslashes before a quote becomes n backslashes and a
					// literal quote. For example, one backslash and a quote move dest back 1, then
					// write the quote.
					dest += (slashes + 1) / -2;
					*dest = '"';
					dest++;
				}
				cursor++;
				slashes = 0;
				continue;
			}
			*dest = ch;
			dest++;
			cursor++;
			slashes = 0;
		}
		if (lpArgc != null)
		{
			*lpArgc = argCount;
		}
		return argv;
	}

	/// <summary>
	/// Closes the handle in the first field only if it is nonzero and then zeroes it; the second
	/// field is cleared in every case.
	/// </summary>
	internal static unsafe void CloseRegKey(CRegKey* key)
	{
		uint handle = (uint)(*(int*)key);
		if (handle != 0)
		{
			RegCloseKey(handle);
			*(int*)key = 0;
		}
		((int*)key)[1] = 0;
	}

	internal static unsafe byte GetConfigPacketByte(CConfigPacket* _this)
	{
		return *((byte*)_this + 41);
	}

	/// <summary>
	/// Destroys the member at offset 4 through ces; the wrappers below each pass their object to
	/// one matching routine.
	/// </summary>
	internal static unsafe void DestroyPdDataType(PdDataType* data)
	{
		ces((ATL.cf*)((byte*)data + 4));
	}

	internal static unsafe void DestroyJk(std.jk* _this)
	{
		bll(_this);
	}

	internal static unsafe void DestroyJl(std.jl* _this)
	{
		blm(_this);
	}

	internal static unsafe void DestroyJm(std.jm* _this)
	{
		bln(_this);
	}

	internal static unsafe void DestroyModuleVector(std.jn* _this)
	{
		blo(_this);
	}

	internal static unsafe void DestroySysProcVector(std.jo* _this)
	{
		blq(_this);
	}

	internal static unsafe void DestroyFileVector(std.jp* _this)
	{
		bls(_this);
	}

	internal static unsafe void DestroyByteVector(std.jq* _this)
	{
		blu(_this);
	}

	/// <summary>
	/// Frees the GCHandle stored in the first 4 bytes and zeroes the field, so the freed handle
	/// value is not kept.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(jr* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		handle.Free();
		*(int*)_this = 0;
	}

	/// <summary>
	/// Allocates a new handle to the same target rather than copying the handle value, so the
	/// source and the destination each free their own handle.
	/// </summary>
	[SpecialName]
	internal static unsafe jr* CopyHandle(jr* _this, jr* source)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)source);
		IntPtr copy = (IntPtr)GCHandle.Alloc(handle.Target);
		*(int*)_this = (int)copy.ToPointer();
		return _this;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(js* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		handle.Free();
		*(int*)_this = 0;
	}

	[SpecialName]
	internal static unsafe js* CopyHandle(js* _this, js* source)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)source);
		IntPtr copy = (IntPtr)GCHandle.Alloc(handle.Target);
		*(int*)_this = (int)copy.ToPointer();
		return _this;
	}

	/// <summary>
	/// The nonzero check skips storage that was never allocated; each overload uses the same
	/// release routine as the matching byte, file, system-procedure or module vector.
	/// </summary>
	internal static unsafe void ReleaseStorage(std.jt* _this)
	{
		uint storage = (uint)(*(int*)_this);
		if (storage != 0)
		{
			blu(storage);
		}
	}

	internal static unsafe void ReleaseStorage(std.ju* _this)
	{
		uint storage = (uint)(*(int*)_this);
		if (storage != 0)
		{
			bls(storage);
		}
	}

	internal static unsafe void ReleaseStorage(std.jv* _this)
	{
		uint storage = (uint)(*(int*)_this);
		if (storage != 0)
		{
			blq(storage);
		}
	}

	internal static unsafe void ReleaseStorage(std.jw* _this)
	{
		uint storage = (uint)(*(int*)_this);
		if (storage != 0)
		{
			blo(storage);
		}
	}

	/// <summary>
	/// Allocates room for _Newcapacity 36-byte records and sets first and last to the start (an
	/// empty vector) and end to start + capacity*36. A capacity of 4 puts end 144 bytes past first.
	/// </summary>
	internal static unsafe void BuyModuleVector(std.jn* _this, uint _Newcapacity)
	{
		CConfigPacket3.Module* first = AllocateModules((std.jx*)_this, _Newcapacity);
		*(int*)_this = (int)first;
		*(int*)((int)_this + 4) = (int)first;
		*(int*)((int)_this + 8) = (int)((long)(int)_Newcapacity * 36L + (long)first);
	}

	internal static unsafe void BuySysProcVector(std.jo* _this, uint _Newcapacity)
	{
		CConfigPacket3.SysProc* first = AllocateSysProcs((std.jy*)_this, _Newcapacity);
		*(int*)_this = (int)first;
		*(int*)((int)_this + 4) = (int)first;
		*(int*)((int)_this + 8) = (int)((long)(int)_Newcapacity * 32L + (long)first);
	}

	internal static unsafe void BuyFileVector(std.jp* _this, uint _Newcapacity)
	{
		CConfigPacket3.File* first = AllocateFiles((std.jz*)_this, _Newcapacity);
		*(int*)_this = (int)first;
		*(int*)((int)_this + 4) = (int)first;
		*(int*)((int)_this + 8) = (int)((long)(int)_Newcapacity * 28L + (long)first);
	}

	internal static unsafe void BuyByteVector(std.jq* _this, uint _Newcapacity)
	{
		void* ptr;
		if (_Newcapacity >= 4096)
		{
			ptr = axt(_Newcapacity);
		}
		else if (_Newcapacity != 0)
		{
			ptr = @new(_Newcapacity);
		}
		else
		{
			ptr = null;
		}
		*(int*)_this = (int)ptr;
		*(int*)((int)_this + 4) = (int)ptr;
		*(int*)((int)_this + 8) = (int)ptr + (int)_Newcapacity;
	}

	/// <summary>
	/// Calls bml on each 36-byte record in [first, last); an empty range does nothing.
	/// </summary>
	internal static unsafe void DestroyModules(std.jn* _this, CConfigPacket3.Module* _First, CConfigPacket3.Module* _Last)
	{
		CConfigPacket3.Module* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				bml(ptr);
				ptr = (CConfigPacket3.Module*)((int)ptr + 36);
			}
			while (ptr != _Last);
		}
	}

	/// <summary>
	/// 119304647 is the largest count whose product with 36 fits in 32 bits (119304647*36 =
	/// 4294967292), so awy is called before the multiplication could wrap.
	/// </summary>
	internal static unsafe CConfigPacket3.Module* AllocateModules(std.jx* _this, uint _Count)
	{
		if (_Count > 119304647)
		{
			awy();
		}
		uint num = _Count * 36;
		void* result;
		// The same 4096-byte split between axt and @new as in BuyByteVector; a count of 0 yields
		// null.
		if (num >= 4096)
		{
			result = axt(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (CConfigPacket3.Module*)result;
	}

	internal static unsafe void DestroySysProcs(std.jo* _this, CConfigPacket3.SysProc* _First, CConfigPacket3.SysProc* _Last)
	{
		CConfigPacket3.SysProc* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				bmm(ptr);
				ptr = (CConfigPacket3.SysProc*)((int)ptr + 32);
			}
			while (ptr != _Last);
		}
	}

	internal static unsafe CConfigPacket3.SysProc* AllocateSysProcs(std.jy* _this, uint _Count)
	{
		// 134217727*32 = 4294967264 is the last product that fits in 32 bits.
		if (_Count > 134217727)
		{
			awy();
		}
		uint num = _Count * 32;
		void* result;
		if (num >= 4096)
		{
			result = axt(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (CConfigPacket3.SysProc*)result;
	}

	internal static unsafe void DestroyFiles(std.jp* _this, CConfigPacket3.File* _First, CConfigPacket3.File* _Last)
	{
		CConfigPacket3.File* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				bmn(ptr);
				ptr = (CConfigPacket3.File*)((int)ptr + 28);
			}
			while (ptr != _Last);
		}
	}

	internal static unsafe CConfigPacket3.File* AllocateFiles(std.jz* _this, uint _Count)
	{
		// 153391689*28 = 4294967292 is the last product that fits in 32 bits.
		if (_Count > 153391689)
		{
			awy();
		}
		uint num = _Count * 28;
		void* result;
		if (num >= 4096)
		{
			result = axt(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (CConfigPacket3.File*)result;
	}

	/// <summary>
	/// Walks the range whose first and last pointers are stored at offsets 0 and 4, destroying each
	/// 28-byte record in place without freeing the storage.
	/// </summary>
	internal static unsafe void DestroyFileElements(std.ka* _this)
	{
		CConfigPacket3.File* current;
		CConfigPacket3.File* ptr = (CConfigPacket3.File*)(*(int*)((int)_this + 4));
		current = (CConfigPacket3.File*)(*(int*)_this);
		if (current != ptr)
		{
			do
			{
				bmn(current);
				current = (CConfigPacket3.File*)((int)current + 28);
			}
			while (current != ptr);
		}
	}

	internal static unsafe void DestroySysProcElements(std.kb* _this)
	{
		CConfigPacket3.SysProc* current;
		CConfigPacket3.SysProc* ptr = (CConfigPacket3.SysProc*)(*(int*)((int)_this + 4));
		current = (CConfigPacket3.SysProc*)(*(int*)_this);
		if (current != ptr)
		{
			do
			{
				bmm(current);
				current = (CConfigPacket3.SysProc*)((int)current + 32);
			}
			while (current != ptr);
		}
	}

	internal static unsafe void DestroyModuleElements(std.kc* _this)
	{
		CConfigPacket3.Module* current;
		CConfigPacket3.Module* ptr = (CConfigPacket3.Module*)(*(int*)((int)_this + 4));
		current = (CConfigPacket3.Module*)(*(int*)_this);
		if (current != ptr)
		{
			do
			{
				bml(current);
				current = (CConfigPacket3.Module*)((int)current + 36);
			}
			while (current != ptr);
		}
	}

	/// <summary>
	/// Destroys only the member at offset 8.
	/// </summary>
	internal static unsafe void DestroyType2Name(Type2Name_struct* entry)
	{
		ces((ATL.cf*)((byte*)entry + 8));
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(kh* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		handle.Free();
		*(int*)_this = 0;
	}

	/// <summary>
	/// Reverses the four bytes in place, so 12 34 56 78 becomes 78 56 34 12.
	/// </summary>
	internal static unsafe void Swap4Bytes(byte* buffer)
	{
		byte first = *buffer;
		*buffer = buffer[3];
		buffer[3] = first;
		byte second = buffer[1];
		buffer[1] = buffer[2];
		buffer[2] = second;
	}

	/// <summary>
	/// Starts at 0xFFFF, feeds each byte through gen_crc, complements the result, and appends it
	/// high byte first at buffer[size] and buffer[size+1]. The buffer therefore needs two spare
	/// bytes, and a CRC of 0x1234 writes 0x12 then 0x34.
	/// </summary>
	internal static unsafe ushort CalcCRC(byte* buffer, uint size)
	{
		ushort crc = 65535;
		uint index = 0;
		if (0 < size)
		{
			do
			{
				crc = gen_crc(buffer[index], crc);
				index++;
			}
			while (index < size);
		}
		crc = (ushort)(~crc);
		buffer[size] = (byte)((crc & 65280) >> 8);
		buffer[size + 1] = (byte)(crc & 255);
		return crc;
	}

	/// <summary>
	/// Offset 52 holds a SERVICE_STATUS, so offset 56 is its current-state field. That field is set
	/// before the whole structure is reported with the status handle stored at offset 48.
	/// </summary>
	internal static unsafe void SetServiceState(CServiceModule* _this, uint dwState)
	{
		*(int*)((int)_this + 56) = (int)dwState;
		SetServiceStatus(*(int*)((int)_this + 48), (_SERVICE_STATUS*)((int)_this + 52));
	}

	internal static unsafe void SetIsService(CServiceModule* _this, [MarshalAs(UnmanagedType.U1)] bool isService)
	{
		*(int*)((int)_this + 84) = (isService ? 1 : 0);
	}

	/// <summary>
	/// Offset 64 is the Win32 exit-code field of the SERVICE_STATUS at offset 52.
	/// </summary>
	internal static unsafe uint GetServiceExitCode(CServiceModule* _this)
	{
		return (uint)(*(int*)((int)_this + 64));
	}

	/// <summary>
	/// COM is initialized around the unregistration calls; if CoInitialize fails, its HRESULT is
	/// returned and nothing is unregistered.
	/// </summary>
	internal static unsafe int UnregisterService(CServiceModule* _this)
	{
		int hr = CoInitialize(null);
		if (hr < 0)
		{
			return hr;
		}
		bnr(_this);
		bob((CComModule*)_this, 1, 0);
		CoUninitialize();
		return 0;
	}

	internal static unsafe void delete(void* pointer, void* place, g.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Compares the 16 bytes one at a time, returning 0 at the first difference and 1 once the
	/// sixteenth byte matches.
	/// </summary>
	internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		byte* left = (byte*)rguid1;
		byte* right = (byte*)rguid2;
		uint remaining = 16u;
		while (true)
		{
			if (*left != *right)
			{
				return 0;
			}
			if (remaining == 1)
			{
				return 1;
			}
			remaining--;
			left++;
			right++;
		}
	}

	/// <summary>
	/// Gives the same result as IsEqualGUID but compares four 32-bit words.
	/// </summary>
	internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int result;
		if (*(int*)rguid1 == *(int*)rguid2 && *(int*)((int)rguid1 + 4) == *(int*)((int)rguid2 + 4) && *(int*)((int)rguid1 + 8) == *(int*)((int)rguid2 + 8) && *(int*)((int)rguid1 + 12) == *(int*)((int)rguid2 + 12))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Returns the last '.' that has no backslash after it; a backslash clears any earlier dot, so
	/// a dot in a directory name is ignored. "x.tar.gz" gives ".gz". Without such a dot, the result
	/// points at the terminator, an empty string rather than null.
	/// </summary>
	internal static unsafe char* FindExtension(char* psz)
	{
		if (psz == null)
		{
			return null;
		}
		char* lastDot = null;
		ushort ch = *(ushort*)psz;
		if (ch != 0)
		{
			while (true)
			{
				if (ch == 46)
				{
					lastDot = psz;
				}
				else if (ch == 92)
				{
					lastDot = null;
				}
				psz = CharNextW(psz);
				ch = *(ushort*)psz;
				if (ch == 0)
				{
					break;
				}
			}
			if (lastDot != null)
			{
				return lastDot;
			}
		}
		return psz;
	}

	internal static unsafe void IgnoreModule(_ATL_MODULE70* module)
	{
	}

	/// <summary>
	/// Reads the count kept at offset 8.
	/// </summary>
	internal static unsafe int GetLockCount(CAtlModule* _this)
	{
		return *(int*)((int)_this + 8);
	}

	/// <summary>
	/// Always fails with E_FAIL and ignores its arguments.
	/// </summary>
	internal static unsafe int UpdateRegistryFromResourceStub(CComModule* _this, uint nResID, int bRegister, _ATL_REGMAP_ENTRY* pMapEntries)
	{
		return -2147467259;
	}

	internal static unsafe int UpdateRegistryFromResourceStub(CComModule* _this, char* lpszRes, int bRegister, _ATL_REGMAP_ENTRY* pMapEntries)
	{
		return -2147467259;
	}

	internal static unsafe int UpdateRegistryFromResource(CComModule* _this, uint nResID, int bRegister, _ATL_REGMAP_ENTRY* pMapEntries)
	{
		return bor((CAtlModule*)_this, nResID, bRegister, pMapEntries);
	}

	/// <summary>
	/// Returns E_NOTIMPL without writing ppvObject; AddRef and Release below return the fixed
	/// values 1 and 0, so no reference count is kept.
	/// </summary>
	internal static unsafe int RegObjectQueryInterface(CRegObject* _this, _GUID* riid, void** ppvObject)
	{
		return -2147467263;
	}

	internal static unsafe uint RegObjectAddRef(CRegObject* _this)
	{
		return 1u;
	}

	internal static unsafe uint RegObjectRelease(CRegObject* _this)
	{
		return 0u;
	}

	internal static unsafe void DestroyExpansionVector(ATL.dh* _this)
	{
		ClearExpansionVector(_this);
	}

	/// <summary>
	/// Frees the key array at offset 0 and the value array at offset 4 if present, nulls both, and
	/// resets the count at offset 8 so the vector can be reused.
	/// </summary>
	internal static unsafe void ClearExpansionVector(ATL.dh* _this)
	{
		uint keys = (uint)(*(int*)_this);
		if (keys != 0)
		{
			free(keys);
			*(int*)_this = 0;
		}
		uint values = (uint)(*(int*)((int)_this + 4));
		if (values != 0)
		{
			free(values);
			*(int*)((int)_this + 4) = 0;
		}
		*(int*)((int)_this + 8) = 0;
	}

	internal static unsafe int ClearReplacements(CRegObject* _this)
	{
		return bpa((CExpansionVector*)((int)_this + 4));
	}

	/// <summary>
	/// Copies lp while doubling each apostrophe, writing at most destSizeInChars-1 characters and
	/// then a terminator. For example, "it's" with room becomes "it''s". A size of 1 writes only
	/// the terminator, and a size of 0 writes nothing.
	/// </summary>
	internal static unsafe void CopyDoublingQuotes(char* lpDest, uint destSizeInChars, char* lp)
	{
		if (destSizeInChars != 0)
		{
			uint written = 0u;
			if (0u < destSizeInChars - 1)
			{
				while (true)
				{
					ushort ch = *(ushort*)lp;
					if (ch == 0)
					{
						break;
					}
					*(ushort*)lpDest = ch;
					lpDest++;
					if (*(ushort*)lp == 39)
					{
						// The added apostrophe counts toward the limit and is dropped when it
						// would not fit.
						written++;
						if (written < destSizeInChars - 1)
						{
							*(short*)lpDest = 39;
							lpDest++;
						}
					}
					lp++;
					written++;
					if (written >= destSizeInChars - 1)
					{
						break;
					}
				}
			}
			*(short*)lpDest = 0;
		}
	}

	/// <summary>
	/// Measures src in characters, then passes byte sizes to bqw: maxSize*2 for the destination and
	/// length*2+2 for the source with its terminator. It returns true when bqw returns 0, and a
	/// null src counts as length 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src)
	{
		int length = 0;
		if (src != null)
		{
			char* ptr = src;
			if (*(short*)src != 0)
			{
				do
				{
					ptr++;
				}
				while (*(short*)ptr != 0);
			}
			length = (int)(((long)ptr - (long)src) / 2L);
		}
		return bqw((void*)dest, maxSize << 1, (void*)src, (uint)(length * 2 + 2)) == 0;
	}

	internal static unsafe void ReleaseAndClear(ATL.dg* _this)
	{
		cdd(*(int*)_this);
		*(int*)_this = 0;
	}

	internal static unsafe void IgnoreFailedStore(void* slot, char** value)
	{
	}

	/// <summary>
	/// Grows the key and value arrays by one 4-byte slot each, storing each reallocated array at
	/// once so a later failure does not lose it. It then stores the key and value pointers
	/// themselves at index count and increments the count, returning 1. If either reallocation
	/// fails, it returns 0 and the count stays unchanged.
	/// </summary>
	internal static unsafe int AddExpansion(ATL.dh* _this, char** key, char** val)
	{
		int* count = (int*)((int)_this + 8);
		char** keys = (char**)_recalloc(*(int*)_this, (uint)(*count + 1), 4u);
		if (keys == null)
		{
			return 0;
		}
		*(int*)_this = (int)keys;
		int* valuesField = (int*)((int)_this + 4);
		char** values = (char**)_recalloc(*valuesField, (uint)(*count + 1), 4u);
		if (values == null)
		{
			return 0;
		}
		*valuesField = (int)values;
		int index = *count;
		int offset = index * 4;
		int* keySlot = (int*)(offset + *(int*)_this);
		bool keyStored = false;
		try
		{
			if (keySlot != null)
			{
				*keySlot = *(int*)key;
			}
			keyStored = true;
		}
		finally
		{
			if (!keyStored)
			{
				IgnoreFailedStore(keySlot, (char**)(*(int*)_this + index * 4));
			}
		}
		int* valueSlot = (int*)(*valuesField + offset);
		bool valueStored = false;
		try
		{
			if (valueSlot != null)
			{
				*valueSlot = *(int*)val;
			}
			valueStored = true;
		}
		finally
		{
			if (!valueStored)
			{
				IgnoreFailedStore(valueSlot, (char**)(*(int*)((int)_this + 4) + index * 4));
			}
		}
		*count = *count + 1;
		return 1;
	}

	internal static unsafe void FreeBuffer(ATL.df* _this)
	{
		free(*(int*)_this);
	}

	/// <summary>
	/// A buffer pointer equal to this+4 points at inline storage right after the pointer field, so
	/// only other pointers are freed.
	/// </summary>
	internal static unsafe void FreeHeapBuffer(ATL.df* _this)
	{
		if (*(int*)_this != (int)_this + 4)
		{
			FreeBuffer(_this);
		}
	}

	/// <summary>
	/// When malloc fails, awl is called with E_OUTOFMEMORY before the result is stored.
	/// </summary>
	internal static unsafe void AllocateBuffer(ATL.df* _this, uint nBytes)
	{
		void* ptr = malloc(nBytes);
		if (ptr == null)
		{
			awl(-2147024882);
		}
		*(int*)_this = (int)ptr;
	}

	/// <summary>
	/// Values that are zero or negative as an int pass through unchanged. A positive code keeps its
	/// low 16 bits under 0x80070000, so error 5 becomes 0x80070005.
	/// </summary>
	internal static int HResultFromLastError()
	{
		uint lastError = GetLastError();
		uint result;
		if ((int)lastError <= 0)
		{
			result = lastError;
		}
		else
		{
			result = (lastError & 65535u) | 2147942400u;
		}
		return (int)result;
	}

	/// <summary>
	/// Multiplies in 64 bits so that a product over 32 bits returns null instead of allocating a
	/// wrapped size.
	/// </summary>
	internal static unsafe void* SafeTaskMemAlloc(uint nCount, uint nSize)
	{
		ulong total = nCount * (ulong)nSize;
		uint bytes;
		if (total <= 4294967295ul)
		{
			bytes = (uint)total;
		}
		else
		{
			return null;
		}
		return CoTaskMemAlloc(bytes);
	}

	/// <summary>
	/// A request below 100 is raised to 1000. The fields become length 0 at offset 0, capacity at
	/// offset 4, and at offset 8 a buffer of that many wide characters starting with a terminator.
	/// A request of 50 therefore allocates 2000 bytes, and a failed allocation leaves the pointer
	/// null.
	/// </summary>
	internal static unsafe CRegParser.CParseBuffer* InitParseBuffer(CRegParser.CParseBuffer* _this, int nInitial)
	{
		int size;
		if (nInitial >= 100)
		{
			size = nInitial;
		}
		else
		{
			size = 1000;
		}
		nInitial = size;
		*(int*)_this = 0;
		((int*)_this)[1] = nInitial;
		void* ptr = SafeTaskMemAlloc((uint)nInitial, 2u);
		*(int*)((int)_this + 8) = (int)ptr;
		if (ptr != null)
		{
			*(short*)ptr = 0;
		}
		return _this;
	}

	internal static unsafe void FreeParseBuffer(CRegParser.CParseBuffer* _this)
	{
		CoTaskMemFree(*(int*)((int)_this + 8));
	}

	internal static unsafe void* SafeTaskMemRealloc(void* pvMemory, uint nCount, uint nSize)
	{
		ulong total = nCount * (ulong)nSize;
		uint bytes;
		if (total <= 4294967295ul)
		{
			bytes = (uint)total;
		}
		else
		{
			return null;
		}
		return CoTaskMemRealloc(pvMemory, bytes);
	}

	/// <summary>
	/// A null value returns 13 (ERROR_INVALID_DATA). Otherwise the byte size includes the
	/// terminator, so "ab" is written as 6 bytes.
	/// </summary>
	internal static unsafe int SetStringValue(CRegKey* _this, char* pszValueName, char* pszValue, uint dwType)
	{
		if (pszValue == null)
		{
			return 13;
		}
		char* ptr = pszValue;
		if (*(short*)pszValue != 0)
		{
			do
			{
				ptr++;
			}
			while (*(short*)ptr != 0);
		}
		return RegSetValueExW((uint)(*(int*)_this), pszValueName, 0u, dwType, (byte*)pszValue, (uint)((int)(((long)ptr - (long)pszValue >> 1) * 2L) + 2));
	}

	internal static unsafe void FreeBuffer(ATL.de* _this)
	{
		free(*(int*)_this);
	}

	internal static unsafe void FreeHeapBuffer(ATL.de* _this)
	{
		if (*(int*)_this != (int)_this + 4)
		{
			FreeBuffer(_this);
		}
	}

	internal static unsafe void AllocateBuffer(ATL.de* _this, uint nBytes)
	{
		void* ptr = malloc(nBytes);
		if (ptr == null)
		{
			awl(-2147024882);
		}
		*(int*)_this = (int)ptr;
	}

	/// <summary>
	/// Walks consecutive terminated strings until it reaches an empty one, summing each length with
	/// its terminator. "a\0bc\0\0" gives 2+3+1 = 6 characters, which is 12 bytes, written as type 7
	/// (REG_MULTI_SZ).
	/// </summary>
	internal static unsafe int SetMultiStringValue(CRegKey* _this, char* pszValueName, char* pszValue)
	{
		if (pszValue != null)
		{
			char* current = pszValue;
			uint totalBytes = 0u;
			uint length;
			do
			{
				char* end = current;
				if (*(short*)current != 0)
				{
					do
					{
						end++;
					}
					while (*(short*)end != 0);
				}
				length = (uint)(end - current) + 1u;
				current += length;
				totalBytes = length * 2 + totalBytes;
			}
			while (length != 1);
			return RegSetValueExW((uint)(*(int*)_this), pszValueName, 0u, 7u, (byte*)pszValue, totalBytes);
		}
		return 13;
	}

	internal static unsafe void FreeBuffer(ATL.dd* _this)
	{
		free(*(int*)_this);
	}

	internal static unsafe void FreeHeapBuffer(ATL.dd* _this)
	{
		if (*(int*)_this != (int)_this + 4)
		{
			FreeBuffer(_this);
		}
	}

	internal static unsafe void AllocateBuffer(ATL.dd* _this, uint nBytes)
	{
		void* ptr = malloc(nBytes);
		if (ptr == null)
		{
			awl(-2147024882);
		}
		*(int*)_this = (int)ptr;
	}

	/// <summary>
	/// Multiplies in 64 bits; on overflow it calls awl with a Win32-based HRESULT and returns 0 if
	/// that call returns.
	/// </summary>
	internal static uint CheckedMultiply(uint tLeft, uint tRight)
	{
		ulong product = tLeft * (ulong)tRight;
		uint result;
		if (product <= 4294967295ul)
		{
			result = (uint)product;
		}
		else
		{
			awl(-2147024362);
			result = default(uint);
		}
		return result;
	}

	/// <summary>
	/// Maps '0'-'9' to 0-9, and 'A'-'F' (offsets 17 to 22 from '0') and 'a'-'f' (offsets 49 to 54)
	/// to 10-15; any other character yields 0.
	/// </summary>
	internal static byte HexDigitValue([MarshalAs(UnmanagedType.U2)] char ch)
	{
		int digit = ch - 48;
		if (digit >= 0 && digit <= 9)
		{
			return (byte)digit;
		}
		if (digit >= 17 && digit <= 22)
		{
			return (byte)(ch - 55);
		}
		if (digit >= 49 && digit <= 54)
		{
			return (byte)(ch - 87);
		}
		return 0;
	}

	internal static int HResultFromWin32(uint nError)
	{
		uint result;
		if ((int)nError <= 0)
		{
			result = nError;
		}
		else
		{
			result = (nError & 65535u) | 2147942400u;
		}
		return (int)result;
	}

	internal static unsafe int UpdateRegistryFromResource(CComModule* _this, char* lpszRes, int bRegister, _ATL_REGMAP_ENTRY* pMapEntries)
	{
		return bor((CAtlModule*)_this, lpszRes, bRegister, pMapEntries);
	}

	/// <summary>
	/// Returns the handle's target cast to CDataSetEx; the handle stays allocated.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe CDataSetEx GetDataSet(kq* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		return (CDataSetEx)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(kq* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		handle.Free();
		*(int*)_this = 0;
	}

	[SecuritySafeCritical]
	internal static unsafe NodeDef GetNodeDef(kp* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		return (NodeDef)handle.Target;
	}

	/// <summary>
	/// Reads the same target as GetNodeDef.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe NodeDef GetNodeDefTarget(kp* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		return (NodeDef)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(kp* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		handle.Free();
		*(int*)_this = 0;
	}

	[SpecialName]
	internal static unsafe kp* CopyHandle(kp* _this, kp* source)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)source);
		IntPtr copy = (IntPtr)GCHandle.Alloc(handle.Target);
		*(int*)_this = (int)copy.ToPointer();
		return _this;
	}

	[SecuritySafeCritical]
	internal static unsafe FLICAPI GetImportApi(hv* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		return (FLICAPI)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe ENUM_SYS_PROC_TYPE_EX GetSysProcType(kh* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		return (ENUM_SYS_PROC_TYPE_EX)handle.Target;
	}

	[SpecialName]
	internal static unsafe kh* CopyHandle(kh* _this, kh* source)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)source);
		IntPtr copy = (IntPtr)GCHandle.Alloc(handle.Target);
		*(int*)_this = (int)copy.ToPointer();
		return _this;
	}

	internal static unsafe void delete(void* pointer, void* place, q.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Copies the four bytes in their original order, unlike Swap4Bytes.
	/// </summary>
	internal static unsafe void Copy4Bytes(byte* dest, byte* buffer)
	{
		*dest = *buffer;
		dest[1] = buffer[1];
		dest[2] = buffer[2];
		dest[3] = buffer[3];
	}

	/// <summary>
	/// Returns the handle's target as a ValueType, the boxed object the handle refers to.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ValueType GetBoxedValue(kw* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_this);
		return (ValueType)handle.Target;
	}
}
