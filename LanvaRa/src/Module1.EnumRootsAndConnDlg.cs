/*
 * Connects native structures and managed objects for a site, device and connection-dialog layer.
 * Managed values such as enums, strings and database objects are reached from native memory
 * through roots: a 4-byte slot holding the integer value of a GCHandle. CreateRoot or CopyRoot
 * fills a root, the Get methods read it, AssignRoot rewrites its target, and ReleaseRoot frees it
 * once and zeroes the slot. Native structures are read and written at fixed byte offsets, so every
 * offset here must match the layout the native side uses. Date helpers follow the ATL date and
 * span layout of a double value followed by a status int, and the dialog helpers keep connection
 * state, progress and the site-manager pointer in the dialog's own fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using Microsoft.Win32;

using LorsaNor;
using BrasaVia;
using Telnovex.Messages.SiteManager;
using Telnovex.Messages;

internal partial class Module1
{
	/// <summary>
	/// Writes the tier type read from source into root's existing handle, so both slots must
	/// already hold handles. The two roots keep separate handles, and releasing one leaves the
	/// other usable.
	/// </summary>
	internal unsafe static jz* AssignRoot(jz* root, jz* source)
	{
		Utility.ENUM_TIER_TYPE value = GetTierType(source);
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = (object)value;
		return root;
	}

	/// <summary>
	/// Frees the handle whose value sits in the slot, then zeroes the slot, so a root is released
	/// exactly once after it is created or copied. Every ReleaseRoot overload below follows these
	/// same steps for its own slot type.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(jz* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Allocates a handle to the transaction and writes its integer value into the slot without
	/// reading what was there. GetTransaction reads the object back.
	/// </summary>
	internal unsafe static ij* CreateRoot(ij* root, IDatabaseTransaction t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)t);
		*(int*)root = (int)intPtr;
		return root;
	}

	/// <summary>
	/// Unboxes the handle's target; a null target, for example from a root never assigned, throws
	/// NullReferenceException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ENUM_TIMEUNIT_EX GetTimeUnit(kc* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_TIMEUNIT_EX)gchandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseRoot(kc* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Allocates a second handle to the object that source's handle refers to and writes it into
	/// root without reading root's old value. Both roots must then be released separately. A later
	/// AssignRoot on one root boxes a new value, so the other root keeps the old one.
	/// </summary>
	internal unsafe static kc* CopyRoot(kc* root, kc* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	/// <summary>
	/// Boxes t and stores a handle to that box; later changes to the caller's variable do not reach
	/// it.
	/// </summary>
	internal unsafe static kc* CreateRoot(kc* root, ENUM_TIMEUNIT_EX t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)t);
		*(int*)root = (int)intPtr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_FUNCTION_EX GetFunction(ke* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_FUNCTION_EX)gchandle.Target;
	}

	/// <summary>
	/// A null target returns null, while a target that is not a string throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetString(kb* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (string)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static Utility.ENUM_TIER_TYPE GetTierType(jz* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (Utility.ENUM_TIER_TYPE)gchandle.Target;
	}

	/// <summary>
	/// The body is empty, so calling it releases nothing.
	/// </summary>
	internal unsafe static void ReleaseException(CException* exception)
	{
	}

	internal unsafe static void delete(void* pointer, void* place, o.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Passes the first 4-byte field of the wrapper, its BSTR, to SysFreeString; the field itself
	/// is not cleared afterwards.
	/// </summary>
	internal unsafe static void FreeBstr(ATL.CComBSTR* bstr)
	{
		SysFreeString(*(int*)bstr);
	}

	/// <summary>
	/// Offset 32 holds the attached data-type pointer, which InitConditionData sets to zero and
	/// ReleaseConditionDataType frees; zero means none is attached.
	/// </summary>
	internal unsafe static CDataType* GetConditionDataType(CConditionData* condition)
	{
		return (CDataType*)(*(int*)((byte*)condition + 32));
	}

	/// <summary>
	/// The first operand is the int at offset 28; the second is at offset 32.
	/// </summary>
	internal unsafe static int GetEquationFirstOperand(CLogicEquationData* equation)
	{
		return *(int*)((byte*)equation + 28);
	}

	internal unsafe static int GetEquationSecondOperand(CLogicEquationData* equation)
	{
		return *(int*)((byte*)equation + 32);
	}

	/// <summary>
	/// Writes 0 at offset 0, -1 at 4, 1 at 8, 0.0 at 16, -1 at 24 and 0 at 28 and 32. The zero at
	/// offset 32 lets ReleaseConditionDataType skip freeing when no data type was attached.
	/// </summary>
	internal unsafe static CConditionData* InitConditionData(CConditionData* condition)
	{
		*(int*)condition = 0;
		*(int*)((byte*)condition + 4) = -1;
		*(int*)((byte*)condition + 8) = 1;
		*(double*)((byte*)condition + 16) = 0.0;
		*(int*)((byte*)condition + 28) = 0;
		*(int*)((byte*)condition + 24) = -1;
		*(int*)((byte*)condition + 32) = 0;
		return condition;
	}

	internal unsafe static void ReleaseConditionDataType(CConditionData* condition)
	{
		// Calls lgy and delete with size 4 only for a non-zero pointer, then zeroes the field, so
		// a second call finds zero and does nothing.
		uint address = (uint)(*(int*)((byte*)condition + 32));
		if (address != 0u)
		{
			CDataType* dataType = (CDataType*)address;
			lgy(dataType);
			delete((void*)dataType, 4u);
			*(int*)((byte*)condition + 32) = 0;
		}
	}

	/// <summary>
	/// Returns true for every input without reading the condition.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsConditionValid(CConditionData* condition)
	{
		return true;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mn* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Reads source's day and stores it in root's existing handle. GetDay throws when source was
	/// made by CreateRoot(mm*) and never assigned, because its target is null.
	/// </summary>
	internal unsafe static mm* AssignRoot(mm* root, mm* source)
	{
		ENUM_DAY_EX value = GetDay(source);
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = (object)value;
		return root;
	}

	/// <summary>
	/// Replaces the target of root's existing handle with a boxed t, so the root must have been
	/// created first.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static mm* AssignRoot(mm* root, ENUM_DAY_EX t)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = (object)t;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mm* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mm* CopyRoot(mm* root, mm* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	/// <summary>
	/// The handle starts with a null target, so GetDay on this root throws until AssignRoot stores
	/// a day.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static mm* CreateRoot(mm* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)null);
		*(int*)root = (int)intPtr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_PORT_SUBTYPE GetPortSubtype(mo* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_PORT_SUBTYPE)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mp* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_PORT_TYPE GetPortType(ml* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_PORT_TYPE)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(ml* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static ml* CopyRoot(ml* root, ml* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mi* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mi* CopyRoot(mi* root, mi* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mh* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mh* CopyRoot(mh* root, mh* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_TEMPERATURE_UNITS_EX GetTemperatureUnits(mg* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_TEMPERATURE_UNITS_EX)gchandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseRoot(mg* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mg* CopyRoot(mg* root, mg* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mf* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mf* CopyRoot(mf* root, mf* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_RAINFALL_UNITS_EX GetRainfallUnits(mk* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_RAINFALL_UNITS_EX)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mk* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mk* CopyRoot(mk* root, mk* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mj* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mj* CopyRoot(mj* root, mj* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(md* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static md* CopyRoot(md* root, md* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseRoot(mc* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	internal unsafe static mc* CopyRoot(mc* root, mc* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	internal unsafe static mc* CreateRoot(mc* root, ENUM_LEVEL_UNITS_EX t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc((object)t);
		*(int*)root = (int)intPtr;
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseRoot(mq* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_DAY_EX GetDay(mm* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (ENUM_DAY_EX)gchandle.Target;
	}

	/// <summary>
	/// The span holds days as a double at offset 0 and a status at offset 8, where ATL uses 0 for
	/// valid, 1 for invalid and 2 for null. The result is cleared first. A null status on either
	/// side gives null. Otherwise an invalid status on either side gives invalid, and only two
	/// valid spans are added.
	/// </summary>
	internal unsafe static ATL.COleDateTimeSpan* AddDateSpans(ATL.COleDateTimeSpan* span, ATL.COleDateTimeSpan* result, ATL.COleDateTimeSpan* dateSpan)
	{
		*(double*)result = 0.0;
		*(int*)((byte*)result + 8) = 0;
		int spanStatus = *(int*)((byte*)span + 8);
		if (spanStatus != 2)
		{
			int otherStatus = *(int*)((byte*)dateSpan + 8);
			if (otherStatus != 2)
			{
				if (spanStatus != 1 && otherStatus != 1)
				{
					double num = *(double*)dateSpan + *(double*)span;
					*(double*)result = num;
					// The sum is stored even when flagged. For example, 3615000 + 1000 = 3616000
					// exceeds 3615897, so the result holds 3616000 with status 1.
					if (num < -3615897.0 || num > 3615897.0)
					{
						*(int*)((byte*)result + 8) = 1;
					}
					return result;
				}
				*(int*)((byte*)result + 8) = 1;
				return result;
			}
		}
		*(int*)((byte*)result + 8) = 2;
		return result;
	}

	/// <summary>
	/// Returns true only when both dates have status 0 and first's linear value is the smaller one;
	/// any other status returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDateEarlier(ATL.COleDateTime* first, ATL.COleDateTime* date)
	{
		if (*(int*)((byte*)first + 8) == 0 && *(int*)((byte*)date + 8) == 0)
		{
			double num = *(double*)first;
			double num4;
			// Values above -1/172800 are compared as they are. Lower values store a negative day
			// count with a positive time fraction, so they are mapped to a linear scale. For
			// -1.25, the ceiling is -1, and -1 - (-1.25 - -1) = -0.75.
			if (num > -1.0 / 172800.0)
			{
				num4 = num;
			}
			else
			{
				double num3 = Math.Ceiling(num);
				num4 = num3 - (num - num3);
			}
			double num5 = *(double*)date;
			double num8;
			if (num5 > -1.0 / 172800.0)
			{
				num8 = num5;
			}
			else
			{
				double num7 = Math.Ceiling(num5);
				double num9 = num7 - (num5 - num7);
				num8 = num9;
			}
			int num10;
			if (num4 < num8)
			{
				num10 = 1;
			}
			else
			{
				num10 = 0;
			}
			return (byte)num10 != 0;
		}
		return false;
	}

	/// <summary>
	/// Maps both dates to the linear scale as IsDateEarlier does and stores first minus date. The
	/// input statuses are not read. For example, 2.5 and -1.25 give 2.5 - (-0.75) = 3.25.
	/// </summary>
	internal unsafe static ATL.COleDateTimeSpan* SubtractDates(ATL.COleDateTime* first, ATL.COleDateTimeSpan* result, ATL.COleDateTime* date)
	{
		double num = *(double*)first;
		double num3;
		if (num > -1.0 / 172800.0)
		{
			num3 = num;
		}
		else
		{
			double num2 = Math.Ceiling(num);
			num3 = num2 - (num - num2);
		}
		double num4 = *(double*)date;
		double num6;
		if (num4 > -1.0 / 172800.0)
		{
			num6 = num4;
		}
		else
		{
			double num5 = Math.Ceiling(num4);
			double num7 = num5 - (num4 - num5);
			num6 = num7;
		}
		double num8 = num3 - num6;
		*(double*)result = num8;
		*(int*)((byte*)result + 8) = 0;
		// A difference outside plus or minus 3615897 keeps its value but gets status 1; anything
		// inside gets status 0.
		if (num8 < -3615897.0 || num8 > 3615897.0)
		{
			*(int*)((byte*)result + 8) = 1;
		}
		return result;
	}

	internal unsafe static void delete(void* pointer, void* place, z.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Only the handle at offset 28 needs freeing; the other fields are plain values.
	/// </summary>
	internal unsafe static void ReleaseDevConv(CDevConv* conv)
	{
		ReleaseRoot((mk*)((byte*)conv + 28));
	}

	/// <summary>
	/// Copies the int at 0, the doubles at 8 and 16 and the byte at 24. CopyRoot then writes a
	/// fresh handle for source's target into offset 28 without reading the value already there.
	/// </summary>
	internal unsafe static CDevConv* AssignDevConv(CDevConv* conv, CDevConv* source)
	{
		*(int*)conv = *(int*)source;
		*(double*)((byte*)conv + 8) = *(double*)((byte*)source + 8);
		*(double*)((byte*)conv + 16) = *(double*)((byte*)source + 16);
		*((byte*)conv + 24) = *((byte*)source + 24);
		CopyRoot((mk*)((byte*)conv + 28), (mk*)((byte*)source + 28));
		return conv;
	}

	/// <summary>
	/// Performs the same steps as AssignDevConv, including the fresh handle at offset 28.
	/// </summary>
	internal unsafe static CDevConv* CopyDevConv(CDevConv* conv, CDevConv* source)
	{
		*(int*)conv = *(int*)source;
		*(double*)((byte*)conv + 8) = *(double*)((byte*)source + 8);
		*(double*)((byte*)conv + 16) = *(double*)((byte*)source + 16);
		*((byte*)conv + 24) = *((byte*)source + 24);
		CopyRoot((mk*)((byte*)conv + 28), (mk*)((byte*)source + 28));
		return conv;
	}

	/// <summary>
	/// Copies the same plain fields as AssignDevConv but passes offset 28 to fzr instead of
	/// CopyRoot; CopyDevConvShared does the same.
	/// </summary>
	internal unsafe static CDevConv* AssignDevConvShared(CDevConv* conv, CDevConv* source)
	{
		*(int*)conv = *(int*)source;
		*(double*)((byte*)conv + 8) = *(double*)((byte*)source + 8);
		*(double*)((byte*)conv + 16) = *(double*)((byte*)source + 16);
		*((byte*)conv + 24) = *((byte*)source + 24);
		fzr((mk*)((byte*)conv + 28), (mk*)((byte*)source + 28));
		return conv;
	}

	internal unsafe static CDevConv* CopyDevConvShared(CDevConv* conv, CDevConv* source)
	{
		*(int*)conv = *(int*)source;
		*(double*)((byte*)conv + 8) = *(double*)((byte*)source + 8);
		*(double*)((byte*)conv + 16) = *(double*)((byte*)source + 16);
		*((byte*)conv + 24) = *((byte*)source + 24);
		fzr((mk*)((byte*)conv + 28), (mk*)((byte*)source + 28));
		return conv;
	}

	/// <summary>
	/// Returns an address inside the site manager, not a copy, so it stays valid only as long as
	/// the manager does.
	/// </summary>
	internal unsafe static CDeviceDef* GetDeviceDef(CSiteMgr* siteMgr)
	{
		return (CDeviceDef*)((byte*)siteMgr + 40);
	}

	/// <summary>
	/// Copies the 8-byte value at offset 5504 into the caller's result and returns that result
	/// pointer.
	/// </summary>
	internal unsafe static eg* GetSiteStamp(CSiteMgr* siteMgr, eg* result)
	{
		*(long*)result = *(long*)((byte*)siteMgr + 5504);
		return result;
	}

	/// <summary>
	/// Both overloads copy the same 4-byte field at offset 4 into result.
	/// </summary>
	internal unsafe static std.nn* GetModuleList(CModule* module, std.nn* result)
	{
		*(int*)result = *(int*)((byte*)module + 4);
		return result;
	}

	internal unsafe static std.no* GetModuleList(CModule* module, std.no* result)
	{
		*(int*)result = *(int*)((byte*)module + 4);
		return result;
	}

	internal unsafe static uint GetModuleNumber(CModule* module)
	{
		return (uint)(*(int*)((byte*)module + 8));
	}

	/// <summary>
	/// The minimum lives in the byte at offset 40 and the maximum in the byte at 41; the getters
	/// below read these same bytes.
	/// </summary>
	internal unsafe static void SetModuleMin(CModule* module, byte min)
	{
		*((byte*)module + 40) = min;
	}

	internal unsafe static void SetModuleMax(CModule* module, byte max)
	{
		*((byte*)module + 41) = max;
	}

	internal unsafe static byte GetModuleMin(CModule* module)
	{
		return *((byte*)module + 40);
	}

	internal unsafe static byte GetModuleMax(CModule* module)
	{
		return *((byte*)module + 41);
	}

	internal unsafe static void DestroyList(std.np* list)
	{
		gal((std.oh*)list, (std.oo*)list);
	}

	internal unsafe static void DestroyList(std.nq* list)
	{
		gak((std.ol*)list, (std.om*)list);
	}

	internal unsafe static void DestroyList(std.nr* list)
	{
		gaj((std.oj*)list, (std.ok*)list);
	}

	/// <summary>
	/// Stores the port at offset 4 and sets the flag byte at 27. It then passes the port to every
	/// 44-byte element of the array at offset 40, whose begin pointer is at +0 and end pointer at
	/// +4.
	/// </summary>
	internal unsafe static void SetSitePort(COmegaSite* site, int port)
	{
		*(int*)((byte*)site + 4) = port;
		*(sbyte*)((byte*)site + 27) = 1;
		std.ow* ptr = (std.ow*)((byte*)site + 40);
		// The element count is (end - begin) / 44. With begin 1000 and end 1132, that gives 3
		// calls at 1000, 1044 and 1088. Equal pointers give 0 and skip the loop.
		if (0u < (uint)((*(int*)((byte*)ptr + 4) - *(int*)ptr) / 44))
		{
			std.ow* ptr2 = (std.ow*)((byte*)ptr + 4);
			int num = 0;
			uint num2 = 0u;
			do
			{
				ljr(num + *(int*)ptr, port);
				num2 += 1u;
				num += 44;
			}
			while (num2 < (uint)((*(int*)ptr2 - *(int*)ptr) / 44));
		}
	}

	/// <summary>
	/// Follows the same pattern as SetSitePort, with the field at offset 8, the flag at 28 and ljt
	/// for each element.
	/// </summary>
	internal unsafe static void SetSiteBaudRate(COmegaSite* site, int rate)
	{
		*(int*)((byte*)site + 8) = rate;
		*(sbyte*)((byte*)site + 28) = 1;
		std.ow* ptr = (std.ow*)((byte*)site + 40);
		if (0u < (uint)((*(int*)((byte*)ptr + 4) - *(int*)ptr) / 44))
		{
			std.ow* ptr2 = (std.ow*)((byte*)ptr + 4);
			int num = 0;
			uint num2 = 0u;
			do
			{
				ljt(num + *(int*)ptr, rate);
				num2 += 1u;
				num += 44;
			}
			while (num2 < (uint)((*(int*)ptr2 - *(int*)ptr) / 44));
		}
	}

	/// <summary>
	/// Follows the same pattern with a 2-byte field at offset 24, the flag at 32 and ljl for each
	/// element.
	/// </summary>
	internal unsafe static void SetSiteTcpPort(COmegaSite* site, ushort tcpPort)
	{
		*(ushort*)((byte*)site + 24) = tcpPort;
		*(sbyte*)((byte*)site + 32) = 1;
		std.ow* ptr = (std.ow*)((byte*)site + 40);
		if (0u < (uint)((*(int*)((byte*)ptr + 4) - *(int*)ptr) / 44))
		{
			std.ow* ptr2 = (std.ow*)((byte*)ptr + 4);
			int num = 0;
			uint num2 = 0u;
			do
			{
				ljl(num + *(int*)ptr, tcpPort);
				num2 += 1u;
				num += 44;
			}
			while (num2 < (uint)((*(int*)ptr2 - *(int*)ptr) / 44));
		}
	}

	/// <summary>
	/// When the array holds at least one element, the value comes from ljk on the first element.
	/// Otherwise it is the site's own field at offset 24.
	/// </summary>
	internal unsafe static ushort GetSiteTcpPort(COmegaSite* site)
	{
		std.ow* ptr = (std.ow*)((byte*)site + 40);
		if ((uint)((*(int*)((byte*)ptr + 4) - *(int*)ptr) / 44) > 0u)
		{
			return ljk(*(int*)ptr);
		}
		return *(ushort*)((byte*)site + 24);
	}

	/// <summary>
	/// The site is embedded at offset 40 of the manager rather than reached through a pointer.
	/// </summary>
	internal unsafe static COmegaSite* GetOmegaSite(COmegaSiteMgr* siteMgr)
	{
		return (COmegaSite*)((byte*)siteMgr + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsOmegaConnected(COmegaSiteMgr* siteMgr)
	{
		return *((byte*)siteMgr + 128) != 0;
	}

	/// <summary>
	/// Reads a 4-byte pointer at offset 164, which may be zero.
	/// </summary>
	internal unsafe static IFLOmegaConnectionDlgCallback* GetConnectionDlgCallback(COmegaSiteMgr* siteMgr)
	{
		return (IFLOmegaConnectionDlgCallback*)(*(int*)((byte*)siteMgr + 164));
	}

	/// <summary>
	/// The pointer is stored as a 4-byte value at offset 360.
	/// </summary>
	internal unsafe static void SetConnDlgSiteMgr(CConnDlg* dialog, CSiteMgr* pSiteMgr)
	{
		*(int*)((byte*)dialog + 360) = (int)pSiteMgr;
	}

	/// <summary>
	/// Writes into the string fields at 328 and 336, the fields that ConnDlgDoDataExchange binds to
	/// controls 1425 and 1426.
	/// </summary>
	internal unsafe static void SetConnDlgNames(CConnDlg* dialog, ATL.di* strSiteName, ATL.di* strDeviceModel)
	{
		lhp((CStr*)((byte*)dialog + 328), strSiteName);
		lhp((CStr*)((byte*)dialog + 336), strDeviceModel);
	}

	/// <summary>
	/// Sets the byte at offset 369; nothing in this code reads it.
	/// </summary>
	internal unsafe static void SetConnDlgAbort(CConnDlg* dialog)
	{
		*(sbyte*)((byte*)dialog + 369) = 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsConnDlgConnected(CConnDlg* dialog)
	{
		return *((byte*)dialog + 368) != 0;
	}

	/// <summary>
	/// Runs the base exchange first, then binds control 1431 to the window object at offset 200 and
	/// four string fields to their IDs. The first int of the exchange object is MFC's
	/// save-and-validate flag. When it is 0, data flows into the controls, and message 1026 is sent
	/// with the value at offset 364 to the window handle at offset 232.
	/// </summary>
	internal unsafe static void ConnDlgDoDataExchange(CConnDlg* dialog, CDataExchange* pDX)
	{
		fmf((CBaseModalDialog*)dialog, pDX);
		DDX_Control(pDX, 1431, (CWnd*)((byte*)dialog + 200));
		DDX_Text(pDX, 1425, (ATL.di*)((byte*)dialog + 328));
		DDX_Text(pDX, 1426, (ATL.di*)((byte*)dialog + 336));
		DDX_Text(pDX, 1429, (ATL.di*)((byte*)dialog + 344));
		DDX_Text(pDX, 1434, (ATL.di*)((byte*)dialog + 352));
		if (*(int*)pDX == 0)
		{
			SendMessageW(*(int*)((byte*)dialog + 232), 1026u, (uint)(*(int*)((byte*)dialog + 364)), 0);
		}
	}

	/// <summary>
	/// Ignores the dialog and returns fyr().
	/// </summary>
	internal unsafe static AFX_MSGMAP* GetConnDlgMessageMap(CConnDlg* dialog)
	{
		return fyr();
	}

	internal unsafe static void ConnDlgFinish(CConnDlg* dialog)
	{
		lkg((CDialog*)dialog);
	}

	internal unsafe static void ConnDlgAbandon(CConnDlg* dialog)
	{
		lkf((CDialog*)dialog);
	}

	/// <summary>
	/// Sets the flag at offset 368 before broadcasting the change with both arguments true.
	/// Listeners that then call IsConnDlgConnected see true.
	/// </summary>
	internal unsafe static void SetConnDlgConnected(CConnDlg* dialog)
	{
		*(sbyte*)((byte*)dialog + 368) = 1;
		Telnovex.Messages.MessageDispatcher.SendMessage(new Telnovex.Messages.PreOmega.PreOmegaConnectionChanged(true, true));
	}

	/// <summary>
	/// Looks up the status through the value at offset 396 and compares its field at +4 with the
	/// last value seen, stored at offset 380. An unchanged value returns 0 without adding any
	/// progress.
	/// </summary>
	internal unsafe static int OnConnDlgStatus(CConnDlg* dialog, uint wParam, int lParam)
	{
		int num = 0;
		TY_COMM_STATUS* ptr = lkb(*(int*)((byte*)dialog + 396));
		int num2 = *(int*)((byte*)ptr + 4);
		if (*(int*)((byte*)dialog + 380) != num2)
		{
			// The mode at offset 372 picks the step: 1 and 3 give 2, 4 gives 1, mode 2 is computed
			// from the status, and any other mode gives 0.
			switch (*(int*)((byte*)dialog + 372))
			{
			case 1:
				num = 2;
				break;
			case 2:
			{
				int num3 = *(int*)((byte*)ptr + 8);
				if (num3 > 0)
				{
					// Integer division, so a count of 4 gives 9, 5 gives 7, and anything above 36
					// gives 0. A count of zero or less leaves the step at 0.
					num = 36 / num3;
				}
				break;
			}
			case 3:
				num = 2;
				break;
			case 4:
				num = 1;
				break;
			}
			*(int*)((byte*)dialog + 380) = num2;
			if (num != 0)
			{
				*(int*)((byte*)dialog + 376) = *(int*)((byte*)dialog + 376) + num;
				// Adds the step to the running total at offset 376, then returns 1 when fym
				// returns false and 0 otherwise.
				return !fym(dialog, num, 0) ? 1 : 0;
			}
		}
		return 0;
	}

	[SecuritySafeCritical]
	internal unsafe static IDatabaseTransaction GetTransaction(ij* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (IDatabaseTransaction)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal unsafe static IDatabase GetDatabase(nv* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (IDatabase)gchandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseRoot(nv* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	/// <summary>
	/// Follows the same copy steps as the other CopyRoot overloads: a new handle to source's
	/// target, written without reading root's old value.
	/// </summary>
	internal unsafe static nv* CopyRoot(nv* root, nv* source)
	{
		IntPtr intPtr = new IntPtr(*(int*)source);
		GCHandle gchandle = (GCHandle)intPtr;
		intPtr = (IntPtr)GCHandle.Alloc(gchandle.Target);
		*(int*)root = (int)intPtr;
		return root;
	}

	/// <summary>
	/// Calls fxa on each 44-byte element from begin to end, then sets end equal to begin so the
	/// list reads as empty; the begin pointer and its storage stay in place.
	/// </summary>
	internal unsafe static void ClearModules(std.ns* modules)
	{
		CModule* ptr = (CModule*)(*(int*)((byte*)modules + 4));
		CModule* ptr2 = (CModule*)(*(int*)modules);
		if (ptr2 != ptr)
		{
			do
			{
				fxa(ptr2);
				ptr2 = (CModule*)((byte*)ptr2 + 44);
			}
			while (ptr2 != ptr);
		}
		*(int*)((byte*)modules + 4) = *(int*)modules;
	}

	/// <summary>
	/// Calls fwq at the current end address, then advances the end pointer by one 44-byte element.
	/// </summary>
	internal unsafe static void AppendModule(std.ns* modules, CModule* module)
	{
		fwq(*(int*)((byte*)modules + 4), module);
		*(int*)((byte*)modules + 4) = *(int*)((byte*)modules + 4) + 44;
	}
}
