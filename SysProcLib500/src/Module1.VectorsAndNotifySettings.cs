/*
 * Provides pointer-level helpers over native structures built from 32-bit words. These structures
 * are three-word vectors (first, last and capacity-end addresses) of 56- or 12-byte elements,
 * GCHandle slots that box managed enum values, and records whose ATL.bj fields are copied and
 * compared one by one. For vector copies, cig and cij call cjp/cjq, which call cjt/cju when the
 * source range exceeds capacity; cjf, cji and cjl size raw buffers, and cjw/cjy compute a growth
 * target. The handle helpers allocate, duplicate, read, overwrite and free a GCHandle kept in the
 * first word. The rest read or write fields at fixed byte offsets.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security;
using Utility;

internal partial class Module1
{
	/// <summary>
	/// Duplicates a handle slot by allocating a fresh GCHandle to source's target, so self and
	/// source end up with separate handles to one object, and each must be freed on its own.
	/// </summary>
	[SpecialName]
	internal unsafe static ih* cie(ih* self, ih* source)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)source);
		GCHandle handle = (GCHandle)handlePtr;
		*(int*)self = (int)(IntPtr)GCHandle.Alloc(handle.Target);
		return self;
	}

	/// <summary>
	/// Copy-assigns a 12-byte-element vector by handing _Right's first and last words to cjp;
	/// assigning a vector to itself leaves it untouched.
	/// </summary>
	internal unsafe static std.ij* cig(std.ij* self, std.ij* _Right)
	{
		if ((uint)self != (uint)_Right)
		{
			std.forward_iterator_tag tag = default(std.forward_iterator_tag);
			cjp(self, (List_File_Info*)(*(int*)_Right), (List_File_Info*)(*(int*)((byte*)_Right + 4)), tag);
		}
		return self;
	}

	internal unsafe static void cih(std.ij* self)
	{
		cix(self);
	}

	/// <summary>
	/// Move-assigns: cix runs on self first, then self takes _Right's first, last and end words,
	/// and _Right's are zeroed so that only self refers to the buffer afterwards.
	/// </summary>
	internal unsafe static std.ij* exc(std.ij* self, std.ij* _Right)
	{
		if ((uint)self != (uint)_Right)
		{
			cix(self);
			*(int*)self = *(int*)_Right;
			*(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
			*(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
			*(int*)_Right = 0;
			*(int*)((byte*)_Right + 4) = 0;
			*(int*)((byte*)_Right + 8) = 0;
		}
		return self;
	}

	/// <summary>
	/// Performs the same three-word transfer as exc, but with no self check and no cix call, so
	/// whatever self held before is simply overwritten.
	/// </summary>
	internal unsafe static std.ij* exd(std.ij* self, std.ij* _Right)
	{
		*(int*)self = *(int*)_Right;
		*(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
		*(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
		*(int*)_Right = 0;
		*(int*)((byte*)_Right + 4) = 0;
		*(int*)((byte*)_Right + 8) = 0;
		return self;
	}

	internal unsafe static std.ik* cij(std.ik* self, std.ik* _Right)
	{
		if ((uint)self != (uint)_Right)
		{
			std.forward_iterator_tag tag = default(std.forward_iterator_tag);
			cjq(self, (ATL.COleDateTime*)(*(int*)_Right), (ATL.COleDateTime*)(*(int*)((byte*)_Right + 4)), tag);
		}
		return self;
	}

	internal unsafe static void cik(std.ik* self)
	{
		cja(self);
	}

	internal unsafe static std.ik* exe(std.ik* self, std.ik* _Right)
	{
		if ((uint)self != (uint)_Right)
		{
			cja(self);
			*(int*)self = *(int*)_Right;
			*(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
			*(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
			*(int*)_Right = 0;
			*(int*)((byte*)_Right + 4) = 0;
			*(int*)((byte*)_Right + 8) = 0;
		}
		return self;
	}

	internal unsafe static std.ik* exf(std.ik* self, std.ik* _Right)
	{
		*(int*)self = *(int*)_Right;
		*(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
		*(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
		*(int*)_Right = 0;
		*(int*)((byte*)_Right + 4) = 0;
		*(int*)((byte*)_Right + 8) = 0;
		return self;
	}

	/// <summary>
	/// Unboxes the slot's target; a slot allocated by bly and not yet assigned holds null, and
	/// unboxing null into an enum throws NullReferenceException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static LorsaNor.ENUM_SYS_PROC_TYPE_EX cim(ei* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (LorsaNor.ENUM_SYS_PROC_TYPE_EX)handle.Target;
	}

	/// <summary>
	/// Reads source's boxed value through cim and stores it into self's existing handle, so self
	/// must already hold an allocated handle (for example from bly).
	/// </summary>
	internal unsafe static ei* cin(ei* self, ei* source)
	{
		LorsaNor.ENUM_SYS_PROC_TYPE_EX value = cim(source);
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = value;
		return self;
	}

	internal unsafe static fy* cio(fy* self, fy* source)
	{
		LorsaNor.ENUM_VELOCITY_UNITS_EX value = cjc(source);
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = value;
		return self;
	}

	internal unsafe static ga* cip(ga* self, ga* source)
	{
		LorsaNor.ENUM_VOLUME_UNITS_EX value = cjd(source);
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = value;
		return self;
	}

	/// <summary>
	/// A zero first word means the vector has no buffer, so cja is called only when one exists; cis
	/// and cit follow the same rule with cix and civ.
	/// </summary>
	internal unsafe static void cir(std.il* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0)
		{
			cja(num);
		}
	}

	internal unsafe static void cis(std.im* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0)
		{
			cix(num);
		}
	}

	internal unsafe static void cit(std.io* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0)
		{
			civ(num);
		}
	}

	[SecuritySafeCritical]
	internal unsafe static ConfigManagementLib.SysProc_Modem ciu(ih* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (ConfigManagementLib.SysProc_Modem)handle.Target;
	}

	/// <summary>
	/// Allocates a buffer with room for _Newcapacity 56-byte elements and sets first and last to
	/// its start (empty) and end to start plus _Newcapacity*56; for 3 elements, end is start plus
	/// 168.
	/// </summary>
	internal unsafe static void ciw(std.ii* self, uint _Newcapacity)
	{
		CModbusRegDef* ptr = cjf((std.ip*)self, _Newcapacity);
		*(int*)self = (int)(void*)ptr;
		*(int*)((byte*)self + 4) = (int)(void*)ptr;
		*(int*)((byte*)self + 8) = (int)(_Newcapacity * 56 + (int)(void*)ptr);
	}

	/// <summary>
	/// Same setup for 12-byte elements: a capacity of 10 places the end word 120 bytes past first.
	/// </summary>
	internal unsafe static void ciy(std.ij* self, uint _Newcapacity)
	{
		List_File_Info* ptr = cji((std.iq*)self, _Newcapacity);
		*(int*)self = (int)(void*)ptr;
		*(int*)((byte*)self + 4) = (int)(void*)ptr;
		*(int*)((byte*)self + 8) = (int)(_Newcapacity * 12 + (int)(void*)ptr);
	}

	/// <summary>
	/// Reinterprets the vector at the same address, so cjl can be called on it without any
	/// adjustment.
	/// </summary>
	internal unsafe static std.ir* ciz(std.ik* self)
	{
		return (std.ir*)self;
	}

	internal unsafe static void cjb(std.ik* self, uint _Newcapacity)
	{
		ATL.COleDateTime* ptr = cjl((std.ir*)self, _Newcapacity);
		*(int*)self = (int)(void*)ptr;
		*(int*)((byte*)self + 4) = (int)(void*)ptr;
		*(int*)((byte*)self + 8) = (int)(_Newcapacity * 12 + (int)(void*)ptr);
	}

	[SecuritySafeCritical]
	internal unsafe static LorsaNor.ENUM_VELOCITY_UNITS_EX cjc(fy* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (LorsaNor.ENUM_VELOCITY_UNITS_EX)handle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static LorsaNor.ENUM_VOLUME_UNITS_EX cjd(ga* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (LorsaNor.ENUM_VOLUME_UNITS_EX)handle.Target;
	}

	/// <summary>
	/// Converts an element count into a byte size for 56-byte elements and picks the allocator
	/// according to that size.
	/// </summary>
	internal unsafe static CModbusRegDef* cjf(std.ip* self, uint _Count)
	{
		// The bound keeps _Count*56 within a uint: 76695844*56 = 4294967264.
		if (_Count > 76695844u)
		{
			bnb();
		}
		uint num = _Count * 56u;
		void* memory;
		// Sizes of 4096 bytes or more go to bnc, smaller non-zero sizes go to @new, and a zero
		// count yields a null buffer.
		if (num >= 4096u)
		{
			memory = bnc(num);
		}
		else if (num != 0)
		{
			memory = @new(num);
		}
		else
		{
			memory = null;
		}
		return (CModbusRegDef*)memory;
	}

	internal unsafe static void cjh(std.ij* self, List_File_Info* _First, List_File_Info* _Last)
	{
	}

	internal unsafe static List_File_Info* cji(std.iq* self, uint _Count)
	{
		// 357913941*12 = 4294967292, so the product on the next line cannot wrap past uint's
		// maximum.
		if (_Count > 357913941u)
		{
			bnb();
		}
		uint num = _Count * 12u;
		void* memory;
		if (num >= 4096u)
		{
			memory = bnc(num);
		}
		else if (num != 0)
		{
			memory = @new(num);
		}
		else
		{
			memory = null;
		}
		return (List_File_Info*)memory;
	}

	internal unsafe static void cjk(std.ik* self, ATL.COleDateTime* _First, ATL.COleDateTime* _Last)
	{
	}

	internal unsafe static ATL.COleDateTime* cjl(std.ir* self, uint _Count)
	{
		if (_Count > 357913941u)
		{
			bnb();
		}
		uint num = _Count * 12u;
		void* memory;
		if (num >= 4096u)
		{
			memory = bnc(num);
		}
		else if (num != 0)
		{
			memory = @new(num);
		}
		else
		{
			memory = null;
		}
		return (ATL.COleDateTime*)memory;
	}

	/// <summary>
	/// Replaces the vector's contents with the range [_First, _Last): it grows the buffer if
	/// needed, copies the bytes to the buffer start and moves last to the end of the copy.
	/// </summary>
	internal unsafe static void cjp(std.ij* self, List_File_Info* _First, List_File_Info* _Last, std.forward_iterator_tag tag)
	{
		uint num;
		byte* buffer;
		int num2 = (int)((byte*)_Last - (byte*)_First);
		uint count = (uint)(num2 / 12);
		int* lastField = (int*)((byte*)self + 4);
		// Capacity in elements is (end - first)/12. A 36-byte range (3 elements) against a
		// capacity of 2 triggers cjt before the copy.
		if (count > (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12))
		{
			cjt(self, count);
		}
		// The buffer start is read after cjt, because growing can replace the first word.
		buffer = (byte*)(*(int*)self);
		num = (uint)num2;
		// memmove is used so that the copy stays correct even when the source lies inside this
		// same buffer.
		memmove(buffer, _First, num);
		*lastField = (int)(buffer + num);
	}

	internal unsafe static void cjq(std.ik* self, ATL.COleDateTime* _First, ATL.COleDateTime* _Last, std.forward_iterator_tag tag)
	{
		uint num;
		byte* buffer;
		int num2 = (int)((byte*)_Last - (byte*)_First);
		uint count = (uint)(num2 / 12);
		int* lastField = (int*)((byte*)self + 4);
		if (count > (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12))
		{
			cju(self, count);
		}
		buffer = (byte*)(*(int*)self);
		num = (uint)num2;
		memmove(buffer, _First, num);
		*lastField = (int)(buffer + num);
	}

	internal unsafe static void cjr(std.iw* self)
	{
	}

	/// <summary>
	/// Computes the capacity for growing to _Newsize: the current capacity plus half of it, or
	/// _Newsize when that is larger. With a capacity of 10, the grown value is 15, so _Newsize 12
	/// gives 15 and _Newsize 20 gives 20.
	/// </summary>
	internal unsafe static uint cjw(std.ij* self, uint _Newsize)
	{
		uint num = (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12);
		uint half = num >> 1;
		// If adding half would pass the 12-byte element limit, growth is skipped and _Newsize is
		// returned as is.
		if (num > 357913941u - half)
		{
			return _Newsize;
		}
		uint grown = half + num;
		return ((grown >= _Newsize) ? grown : _Newsize);
	}

	internal unsafe static uint cjy(std.ik* self, uint _Newsize)
	{
		uint num = (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12);
		uint half = num >> 1;
		if (num > 357913941u - half)
		{
			return _Newsize;
		}
		uint grown = half + num;
		return ((grown >= _Newsize) ? grown : _Newsize);
	}

	/// <summary>
	/// CModbusParameters keeps an ATL.bj at offset 0, an int at 4, a ushort at 8 and a second
	/// ATL.bj at 12; cke, ckf and ckg each have a setter and a getter overload.
	/// </summary>
	internal unsafe static void cke(CModbusParameters* self, ATL.bj* s)
	{
		eec((ATL.bj*)self, s);
	}

	internal unsafe static void ckf(CModbusParameters* self, int i)
	{
		*(int*)((byte*)self + 4) = i;
	}

	internal unsafe static void ckg(CModbusParameters* self, ushort id)
	{
		*(ushort*)((byte*)self + 8) = id;
	}

	internal unsafe static ATL.bj* cke(CModbusParameters* self)
	{
		return (ATL.bj*)self;
	}

	internal unsafe static int ckf(CModbusParameters* self)
	{
		return *(int*)((byte*)self + 4);
	}

	internal unsafe static uint ckg(CModbusParameters* self)
	{
		// The 16-bit field is widened to uint without change, so 65535 is returned as 65535.
		ushort id = *(ushort*)((byte*)self + 8);
		return (uint)id;
	}

	/// <summary>
	/// Copies all four fields in offset order; assigning to itself returns at once without calling
	/// eec.
	/// </summary>
	internal unsafe static CModbusParameters* cki(CModbusParameters* self, CModbusParameters* other)
	{
		if ((uint)self == (uint)other)
		{
			return self;
		}
		eec((ATL.bj*)self, (ATL.bj*)other);
		*(int*)((byte*)self + 4) = *(int*)((byte*)other + 4);
		*(short*)((byte*)self + 8) = *(short*)((byte*)other + 8);
		eec((ATL.bj*)((byte*)self + 12), (ATL.bj*)((byte*)other + 12));
		return self;
	}

	/// <summary>
	/// Field-wise equality, where an ebg result of 0 counts as equal for the ATL.bj fields.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ckj(CModbusParameters* self, CModbusParameters* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		// Every field is evaluated and the results are ANDed as bytes, so both ebg calls run even
		// after an earlier field differs.
		bool equal = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
		uint num = (*(int*)((byte*)self + 4)) == (*(int*)((byte*)other + 4)) ? 1u : 0u;
		equal = ((equal ? 1 : 0) & (byte)num) != 0;
		uint num2 = (*(ushort*)((byte*)self + 8)) == (*(ushort*)((byte*)other + 8)) ? 1u : 0u;
		equal = ((equal ? 1 : 0) & (byte)num2) != 0;
		uint lastEqual = (ebg((ATL.bj*)((byte*)self + 12), eed((ATL.bk*)((byte*)other + 12))) == 0) ? 1u : 0u;
		return (byte)((equal ? 1 : 0) & lastEqual) != 0;
	}

	/// <summary>
	/// Inequality defined as the negation of ckj.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ckk(CModbusParameters* self, CModbusParameters* other)
	{
		return (byte)((!ckj(self, other)) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// The three bFormat helpers delegate to another routine and report success unconditionally.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bFormatZeroLevelOffsetLine(ATL.bj* strLine, CElnonoDataItem* cZeroLevelOffset)
	{
		vFormatElnonoDataItem(strLine, cZeroLevelOffset);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bFormatOutputChannelNameLine(ATL.bj* strLine, ATL.bj* strOCName)
	{
		// Argument order is reversed here: the name comes first and the line is the output.
		vFormatQuotedString(strOCName, strLine);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bFormatSensorInputSysProcAddLine(ATL.bj* strLine, ATL.bj* strSysProcAdd)
	{
		eec(strLine, strSysProcAdd);
		return true;
	}

	[SecuritySafeCritical]
	internal unsafe static LorsaNor.ENUM_PORT_TYPE ckp(ji* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (LorsaNor.ENUM_PORT_TYPE)handle.Target;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot; a later cast of the zero word back to GCHandle throws
	/// InvalidOperationException.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ckq(ji* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();
		*(int*)self = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static LorsaNor.ENUM_RAINFALL_UNITS_EX ckr(fz* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (LorsaNor.ENUM_RAINFALL_UNITS_EX)handle.Target;
	}

	/// <summary>
	/// Stores the flag in the first byte and returns self, which lets the call act as an
	/// initializer.
	/// </summary>
	internal unsafe static CRateList* ckw(CRateList* self, [MarshalAs(UnmanagedType.U1)] bool bSupports2MinuteIntervals)
	{
		*(bool*)self = bSupports2MinuteIntervals;
		return self;
	}

	internal unsafe static void ckx(CRateList* self)
	{
	}

	internal unsafe static void cky(CRateList* self, [MarshalAs(UnmanagedType.U1)] bool bFlag)
	{
		*(bool*)self = bFlag;
	}

	/// <summary>
	/// Returns 12 when the flag byte is zero and 13 otherwise.
	/// </summary>
	internal unsafe static int ckz(CRateList* self)
	{
		return (*(sbyte*)self == 0) ? 12 : 13;
	}

	/// <summary>
	/// CADFMSysProc keeps three ints at offsets 368, 372 and 376, each with an overloaded setter
	/// and getter of the same name.
	/// </summary>
	internal unsafe static void cle(CADFMSysProc* self, int iPushEnsembleData)
	{
		*(int*)((byte*)self + 368) = iPushEnsembleData;
	}

	internal unsafe static void clf(CADFMSysProc* self, int iEnableADFMSupport)
	{
		*(int*)((byte*)self + 372) = iEnableADFMSupport;
	}

	internal unsafe static void clg(CADFMSysProc* self, int iBaudRateIndex)
	{
		*(int*)((byte*)self + 376) = iBaudRateIndex;
	}

	internal unsafe static int cle(CADFMSysProc* self)
	{
		return *(int*)((byte*)self + 368);
	}

	internal unsafe static int clf(CADFMSysProc* self)
	{
		return *(int*)((byte*)self + 372);
	}

	internal unsafe static int clg(CADFMSysProc* self)
	{
		return *(int*)((byte*)self + 376);
	}

	/// <summary>
	/// Passes the object through to bhh as its CSysProc base, together with the source record.
	/// </summary>
	internal unsafe static void clh(CADFMSysProc* self, CSysProc* pcSysProcDb)
	{
		bhh((CSysProc*)self, pcSysProcDb);
	}

	internal unsafe static uint cnj(CAOMSysProc* self)
	{
		return (uint)(*(int*)((byte*)self + 2736));
	}

	internal unsafe static double cnm(CAOMSysProc* self)
	{
		return *(double*)((byte*)self + 2744);
	}

	[SecuritySafeCritical]
	internal unsafe static LorsaNor.ENUM_DATA_TYPE cod(jq* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		return (LorsaNor.ENUM_DATA_TYPE)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void coe(jq* self)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Overwrites the target of an already allocated handle, boxing t; the slot keeps the same
	/// handle value.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ei* cin(ei* self, LorsaNor.ENUM_SYS_PROC_TYPE_EX t)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)self);
		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = (object)t;
		return self;
	}

	/// <summary>
	/// Allocates a handle whose target is null, so that cin can later assign a value into it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static ei* bly(ei* self)
	{
		*(int*)self = (int)(IntPtr)GCHandle.Alloc((object)null);
		return self;
	}

	[SpecialName]
	internal unsafe static ji* cof(ji* self, ji* source)
	{
		IntPtr handlePtr = (IntPtr)(*(int*)source);
		GCHandle handle = (GCHandle)handlePtr;
		*(int*)self = (int)(IntPtr)GCHandle.Alloc(handle.Target);
		return self;
	}

	internal unsafe static void @delete(void* pointer, void* place, l.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Returns the stored address and size from offsets 384 and 388; the caller receives the same
	/// buffer address and no copy of the data is made.
	/// </summary>
	internal unsafe static void coi(CConsoleSysProc* self, byte** ppuibLIFData, uint* puiLIFDataSize)
	{
		*(int*)ppuibLIFData = *(int*)((byte*)self + 384);
		*(int*)puiLIFDataSize = *(int*)((byte*)self + 388);
	}

	/// <summary>
	/// Returns a pointer into the object itself, so writes through it change the object.
	/// </summary>
	internal unsafe static COmegaFileID* coj(CConsoleSysProc* self)
	{
		return (COmegaFileID*)((byte*)self + 368);
	}

	internal unsafe static COmegaAlarmData* coo(CDOAlarmsSysProc* self)
	{
		return (COmegaAlarmData*)((byte*)self + 368);
	}

	internal unsafe static void cop(CDOAlarmsSysProc* self, [MarshalAs(UnmanagedType.U1)] bool bFlag)
	{
		*(bool*)((byte*)self + 528) = bFlag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool coq(CDOAlarmsSysProc* self)
	{
		return *(sbyte*)((byte*)self + 528) != 0;
	}

	/// <summary>
	/// Accepts only non-empty strings made up entirely of digits. "", "12a" and "1 2" all fail,
	/// while "0042" passes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bIsNumberString(ATL.bj* strNumber)
	{
		if (ebi((ATL.bk*)strNumber))
		{
			return false;
		}
		for (int num = 0; num < eep((ATL.bk*)strNumber); num++)
		{
			char character = enh((ATL.bk*)strNumber, num);
			// Characters of 128 and above are rejected before isdigit is asked, so isdigit only
			// ever sees ASCII values.
			if (character >= 128 || isdigit((int)character) == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// CPhoneNumber holds an ATL.bj at offset 0 and a one-byte flag at 4; both are copied, except
	/// when assigning to itself.
	/// </summary>
	internal unsafe static CPhoneNumber* cpf(CPhoneNumber* self, CPhoneNumber* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
			*(sbyte*)((byte*)self + 4) = *(sbyte*)((byte*)other + 4);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cpg(CPhoneNumber* self, CPhoneNumber* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		// Compares the flag first and then the text, and both must match for the result to be
		// true.
		bool flagEqual = (byte)((*(sbyte*)((byte*)self + 4) == *(sbyte*)((byte*)other + 4)) ? 1u : 0u) != 0;
		uint textEqual = (ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u;
		return (byte)((flagEqual ? 1 : 0) & textEqual) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cph(CPhoneNumber* self, CPhoneNumber* other)
	{
		return (byte)((!cpg(self, other)) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Clears the text with eeo and resets the flag to 0.
	/// </summary>
	internal unsafe static void cpk(CPhoneNumber* self)
	{
		eeo((ATL.bk*)self);
		*(sbyte*)((byte*)self + 4) = 0;
	}

	internal unsafe static CRetryTime* cpm(CRetryTime* self, CRetryTime* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cpn(CRetryTime* self, CRetryTime* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		return (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Inequality: the same address gives false, and otherwise the result is true only when ebg
	/// reports a difference (non-zero). cpu, cqa, cql and cqs follow the same pattern.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cpo(CRetryTime* self, CRetryTime* other)
	{
		int result = 0;
		if ((uint)self != (uint)other)
		{
			byte b = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u);
			if (b == 0)
			{
				result = 1;
			}
		}
		return (byte)result != 0;
	}

	internal unsafe static CRetryLimit* cps(CRetryLimit* self, CRetryLimit* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cpt(CRetryLimit* self, CRetryLimit* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		return (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cpu(CRetryLimit* self, CRetryLimit* other)
	{
		int result = 0;
		if ((uint)self != (uint)other)
		{
			byte b = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u);
			if (b == 0)
			{
				result = 1;
			}
		}
		return (byte)result != 0;
	}

	internal unsafe static CNotifyMode* cpy(CNotifyMode* self, CNotifyMode* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cpz(CNotifyMode* self, CNotifyMode* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		return (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqa(CNotifyMode* self, CNotifyMode* other)
	{
		int result = 0;
		if ((uint)self != (uint)other)
		{
			byte b = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u);
			if (b == 0)
			{
				result = 1;
			}
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// CNotifyCtrl holds an ATL.bj at offset 0, a CRetryLimit at 4 and a CNotifyMode at 8; each
	/// part is copied with eec after its own address check.
	/// </summary>
	internal unsafe static CNotifyCtrl* cqd(CNotifyCtrl* self, CNotifyCtrl* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
			CRetryLimit* otherLimit = (CRetryLimit*)((byte*)other + 4);
			CRetryLimit* selfLimit = (CRetryLimit*)((byte*)self + 4);
			if ((uint)selfLimit != (uint)otherLimit)
			{
				eec((ATL.bj*)selfLimit, (ATL.bj*)otherLimit);
			}
			CNotifyMode* otherMode = (CNotifyMode*)((byte*)other + 8);
			CNotifyMode* selfMode = (CNotifyMode*)((byte*)self + 8);
			if ((uint)selfMode != (uint)otherMode)
			{
				eec((ATL.bj*)selfMode, (ATL.bj*)otherMode);
			}
		}
		return self;
	}

	/// <summary>
	/// Equality across all three parts; each sub-field counts as equal when its addresses match or
	/// ebg returns 0, and the three results are ANDed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqe(CNotifyCtrl* self, CNotifyCtrl* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		byte b = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u);
		bool equal = (b & 1) != 0;
		CRetryLimit* otherLimit = (CRetryLimit*)((byte*)other + 4);
		CRetryLimit* selfLimit = (CRetryLimit*)((byte*)self + 4);
		byte limitEqual = ((uint)selfLimit == (uint)otherLimit) ? (byte)1 : (byte)((ebg((ATL.bj*)selfLimit, eed((ATL.bk*)otherLimit)) == 0) ? 1 : 0);
		equal = (limitEqual & (equal ? 1 : 0)) != 0;
		CNotifyMode* otherMode = (CNotifyMode*)((byte*)other + 8);
		CNotifyMode* selfMode = (CNotifyMode*)((byte*)self + 8);
		byte modeEqual = ((uint)selfMode == (uint)otherMode) ? (byte)1 : (byte)((ebg((ATL.bj*)selfMode, eed((ATL.bk*)otherMode)) == 0) ? 1 : 0);
		return (byte)(modeEqual & (equal ? 1 : 0)) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqf(CNotifyCtrl* self, CNotifyCtrl* other)
	{
		return (byte)((!cqe(self, other)) ? 1u : 0u) != 0;
	}

	internal unsafe static CComBits* cqj(CComBits* self, CComBits* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqk(CComBits* self, CComBits* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		return (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cql(CComBits* self, CComBits* other)
	{
		int result = 0;
		if ((uint)self != (uint)other)
		{
			byte b = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u);
			if (b == 0)
			{
				result = 1;
			}
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Clears the stored value through eeo; cqv does the same for CComParity.
	/// </summary>
	internal unsafe static void cqo(CComBits* self)
	{
		eeo((ATL.bk*)self);
	}

	internal unsafe static CComParity* cqq(CComParity* self, CComParity* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqr(CComParity* self, CComParity* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		return (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqs(CComParity* self, CComParity* other)
	{
		int result = 0;
		if ((uint)self != (uint)other)
		{
			byte b = (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u);
			if (b == 0)
			{
				result = 1;
			}
		}
		return (byte)result != 0;
	}

	internal unsafe static void cqv(CComParity* self)
	{
		eeo((ATL.bk*)self);
	}

	/// <summary>
	/// Copy-assigns the single ATL.bj value of a CComStop, skipping the copy when self and other
	/// are the same object.
	/// </summary>
	internal unsafe static CComStop* cqx(CComStop* self, CComStop* other)
	{
		if ((uint)self != (uint)other)
		{
			eec((ATL.bj*)self, (ATL.bj*)other);
		}
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool cqy(CComStop* self, CComStop* other)
	{
		if ((uint)self == (uint)other)
		{
			return true;
		}
		return (byte)((ebg((ATL.bj*)self, eed((ATL.bk*)other)) == 0) ? 1u : 0u) != 0;
	}
}
