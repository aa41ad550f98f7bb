/*
 * Copies and reads records with fixed native layouts. Their fields are either plain ints or int
 * slots holding GCHandle values that keep managed objects, such as boxed enum values, alive.
 * CopyRoot gives a destination slot its own new handle to the source's target, FreeRoot releases a
 * slot's handle and zeroes it, AllocRoot creates a handle with a null target, and the Assign
 * methods change the target of a handle that already exists. The record copiers walk fixed byte
 * offsets and pass each field to its own copier. The flow methods choose a curve routine from a
 * size or device code and evaluate it at a level, using the doubles at byte offset 1856 of the
 * conversion object.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using ConfigManagementLib;
using LorsaNor;

internal partial class Module1
{

	/// <summary>
	/// Gives slot b its own new GCHandle to the object that r's handle targets, so b and r can
	/// later be released independently. Any handle already stored in b is overwritten without being
	/// freed, so b should be empty or already released.
	/// </summary>
	internal unsafe static fv *CopyRoot(fv *b,fv *r)
	{
		// The int in the first four bytes of r is taken as the handle value; FromIntPtr throws
		// InvalidOperationException when it is zero, as it is after FreeRoot.
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Releases the handle stored in the first int of b and writes zero there; a second call on the
	/// same slot would pass zero to FromIntPtr and throw.
	/// </summary>
	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static void FreeRoot(fw *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		// After Free this slot no longer keeps the object alive, but other handles that CopyRoot
		// made to the same object still do.
		gcH.Free();
		*((int *)b)=0;
	}

	/// <summary>
	/// Each call allocates one more handle, and each one needs its own FreeRoot.
	/// </summary>
	internal unsafe static fw *CopyRoot(fw *b,fw *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static void FreeRoot(fx *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	/// <summary>
	/// Same duplication as the other CopyRoot overloads: the target object is shared and the handle
	/// is new.
	/// </summary>
	internal unsafe static fx *CopyRoot(fx *b,fx *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static void FreeRoot(fy *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	internal unsafe static fy *CopyRoot(fy *b,fy *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static void FreeRoot(fz *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	internal unsafe static fz *CopyRoot(fz *b,fz *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Same release-then-zero steps as the other FreeRoot overloads; zeroing the slot makes it read
	/// as empty.
	/// </summary>
	[DebuggerStepThrough,SecurityCritical]
	internal unsafe static void FreeRoot(ga *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	internal unsafe static ga *CopyRoot(ga *b,ga *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	[DebuggerStepThrough,SecurityCritical]
	internal unsafe static void FreeRoot(fm *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	/// <summary>
	/// Duplicates a flow-units slot, so both records name the same boxed value through separate
	/// handles.
	/// </summary>
	internal unsafe static fm *CopyRoot(fm *b,fm *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static void FreeRoot(gb *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	internal unsafe static gb *CopyRoot(gb *b,gb *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static void FreeRoot(gc *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);
		gcH.Free();
		*((int *)b)=0;
	}

	/// <summary>
	/// Duplicates a primary-device slot in the same way.
	/// </summary>
	internal unsafe static gc *CopyRoot(gc *b,gc *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Casts the target of b's handle to SysProcSection_DDU; a null target yields null, and an
	/// object of an unrelated class throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static SysProcSection_DDU GetSysProcSection(fs *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle me=GCHandle.FromIntPtr(iptr);
		return((SysProcSection_DDU)me.Target);
	}

	internal unsafe static void delete(void *A_0,void *A_1,m.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// Copies a CCndEvalData field by field at fixed byte offsets. Two leading ints come first,
	/// then the blocks at 8, 32, 56, 96, 108 and 136, each passed to its own copier instead of
	/// being copied as raw bytes.
	/// </summary>
	internal unsafe static CCndEvalData *CopyCndEvalData(CCndEvalData *b,CCndEvalData *A_0)
	{
		*((int *)b)=*((int *)A_0);

		*((int *)((byte *)b + 4))=*((int *)((byte *)A_0 + 4));

		CopyRateOfChange((_SOCB_RATEOFCHANGE *)((byte *)b + 8),(_SOCB_RATEOFCHANGE *)((byte *)A_0 + 8));

		CopyThreshold((_SOCB_THRESHOLD *)((byte *)b + 32),(_SOCB_THRESHOLD *)((byte *)A_0 + 32));

		bqw((_SOCB_TIMETABLE *)((byte *)b + 56),(_SOCB_TIMETABLE *)((byte *)A_0 + 56));
		// The block at offset 96 is copied inline: two fields go through eec and a plain int sits
		// at offset 8 within the block.
		_SOCB_SENSORERROR *ptr;

		_SOCB_SENSORERROR *right=(_SOCB_SENSORERROR *)((byte *)A_0 + 96);
		ptr=(_SOCB_SENSORERROR *)((byte *)b + 96);

		eec((ATL.bj *)ptr,(ATL.bj *)right);

		eec((ATL.bj *)((byte *)ptr + 4),(ATL.bj *)((byte *)right + 4));

		*((int *)((byte *)ptr + 8))=*((int *)((byte *)right + 8));

		CopyRange((_SOCB_RANGE *)((byte *)b + 108),(_SOCB_RANGE *)((byte *)A_0 + 108));

		CopyRainEvent((_SOCB_RAINEVENT *)((byte *)b + 136),(_SOCB_RAINEVENT *)((byte *)A_0 + 136));
		return(b);
	}

	/// <summary>
	/// Walks the same layout as CopyCndEvalData but calls the Ex copiers and euw for the block at
	/// 56, so a change to the layout has to be made in both methods.
	/// </summary>
	internal unsafe static CCndEvalData *CopyCndEvalDataEx(CCndEvalData *b,CCndEvalData *A_0)
	{
		*((int *)b)=*((int *)A_0);

		*((int *)((byte *)b + 4))=*((int *)((byte *)A_0 + 4));

		CopyRateOfChangeEx((_SOCB_RATEOFCHANGE *)((byte *)b + 8),(_SOCB_RATEOFCHANGE *)((byte *)A_0 + 8));

		CopyThresholdEx((_SOCB_THRESHOLD *)((byte *)b + 32),(_SOCB_THRESHOLD *)((byte *)A_0 + 32));

		euw((_SOCB_TIMETABLE *)((byte *)b + 56),(_SOCB_TIMETABLE *)((byte *)A_0 + 56));
		_SOCB_SENSORERROR *ptr;

		_SOCB_SENSORERROR *right=(_SOCB_SENSORERROR *)((byte *)A_0 + 96);
		ptr=(_SOCB_SENSORERROR *)((byte *)b + 96);

		eec((ATL.bj *)ptr,(ATL.bj *)right);

		eec((ATL.bj *)((byte *)ptr + 4),(ATL.bj *)((byte *)right + 4));

		*((int *)((byte *)ptr + 8))=*((int *)((byte *)right + 8));

		CopyRangeEx((_SOCB_RANGE *)((byte *)b + 108),(_SOCB_RANGE *)((byte *)A_0 + 108));

		CopyRainEventEx((_SOCB_RAINEVENT *)((byte *)b + 136),(_SOCB_RAINEVENT *)((byte *)A_0 + 136));
		return(b);
	}

	/// <summary>
	/// Copies a rate-of-change block: the fields at 0, 4, 12 and 16 go through eec, and the ints at
	/// 8 and 20 are copied as values.
	/// </summary>
	internal unsafe static _SOCB_RATEOFCHANGE *CopyRateOfChange(_SOCB_RATEOFCHANGE *b,_SOCB_RATEOFCHANGE *A_0)
	{
		eec((ATL.bj *)b,(ATL.bj *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		*((int *)((byte *)b + 8))=*((int *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		*((int *)((byte *)b + 20))=*((int *)((byte *)A_0 + 20));
		return(b);
	}

	/// <summary>
	/// Copies a threshold block: five fields go through eec and one plain int sits at offset 8.
	/// </summary>
	internal unsafe static _SOCB_THRESHOLD *CopyThreshold(_SOCB_THRESHOLD *b,_SOCB_THRESHOLD *A_0)
	{
		eec((ATL.bj *)b,(ATL.bj *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		*((int *)((byte *)b + 8))=*((int *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));
		return(b);
	}

	/// <summary>
	/// Copies a range block: a plain int at offset 0, followed by six eec fields at offsets 4
	/// through 24.
	/// </summary>
	internal unsafe static _SOCB_RANGE *CopyRange(_SOCB_RANGE *b,_SOCB_RANGE *A_0)
	{
		*((int *)b)=*((int *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		eec((ATL.bj *)((byte *)b + 8),(ATL.bj *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));

		eec((ATL.bj *)((byte *)b + 24),(ATL.bj *)((byte *)A_0 + 24));
		return(b);
	}

	/// <summary>
	/// In a rain-event block, the handle slots at 16 and 28 are copied with the Assign methods,
	/// which retarget b's existing handles, so those slots in b must already hold allocated
	/// handles.
	/// </summary>
	internal unsafe static _SOCB_RAINEVENT *CopyRainEvent(_SOCB_RAINEVENT *b,_SOCB_RAINEVENT *A_0)
	{
		eec((ATL.bj *)b,(ATL.bj *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		eec((ATL.bj *)((byte *)b + 8),(ATL.bj *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		AssignLevelUnits((gb *)((byte *)b + 16),(gb *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));

		eec((ATL.bj *)((byte *)b + 24),(ATL.bj *)((byte *)A_0 + 24));

		AssignTimeUnit((fr *)((byte *)b + 28),(fr *)((byte *)A_0 + 28));
		return(b);
	}

	/// <summary>
	/// Copies the same fields, at the same offsets, as CopyRateOfChange.
	/// </summary>
	internal unsafe static _SOCB_RATEOFCHANGE *CopyRateOfChangeEx(_SOCB_RATEOFCHANGE *b,_SOCB_RATEOFCHANGE *A_0)
	{
		eec((ATL.bj *)b,(ATL.bj *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		*((int *)((byte *)b + 8))=*((int *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		*((int *)((byte *)b + 20))=*((int *)((byte *)A_0 + 20));
		return(b);
	}

	internal unsafe static _SOCB_THRESHOLD *CopyThresholdEx(_SOCB_THRESHOLD *b,_SOCB_THRESHOLD *A_0)
	{
		eec((ATL.bj *)b,(ATL.bj *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		*((int *)((byte *)b + 8))=*((int *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));
		return(b);
	}

	internal unsafe static _SOCB_RANGE *CopyRangeEx(_SOCB_RANGE *b,_SOCB_RANGE *A_0)
	{
		*((int *)b)=*((int *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		eec((ATL.bj *)((byte *)b + 8),(ATL.bj *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));

		eec((ATL.bj *)((byte *)b + 24),(ATL.bj *)((byte *)A_0 + 24));
		return(b);
	}

	/// <summary>
	/// Copies the same fields as CopyRainEvent, including the two Assign calls that need handles
	/// already allocated in b.
	/// </summary>
	internal unsafe static _SOCB_RAINEVENT *CopyRainEventEx(_SOCB_RAINEVENT *b,_SOCB_RAINEVENT *A_0)
	{
		eec((ATL.bj *)b,(ATL.bj *)A_0);

		eec((ATL.bj *)((byte *)b + 4),(ATL.bj *)((byte *)A_0 + 4));

		eec((ATL.bj *)((byte *)b + 8),(ATL.bj *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		AssignLevelUnits((gb *)((byte *)b + 16),(gb *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));

		eec((ATL.bj *)((byte *)b + 24),(ATL.bj *)((byte *)A_0 + 24));

		AssignTimeUnit((fr *)((byte *)b + 28),(fr *)((byte *)A_0 + 28));
		return(b);
	}

	/// <summary>
	/// Reads the enum through r's handle and stores it, boxed, as the new target of b's existing
	/// handle. Unlike CopyRoot it allocates nothing, so there is nothing extra to free.
	/// </summary>
	internal unsafe static fr *AssignTimeUnit(fr *b,fr *r)
	{
		// GetTimeUnit unboxes the target; if r's handle still has the null target that AllocRoot
		// gives it, this throws NullReferenceException.
		ENUM_TIMEUNIT_EX eNUM_TIMEUNIT_EX=GetTimeUnit(r);
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		// Replacing the target instead of the boxed value means that another handle sharing the
		// old box keeps the old value.
		gCHandle.Target=(object)eNUM_TIMEUNIT_EX;
		return(b);
	}

	/// <summary>
	/// Sets a known enum value directly; the handle in b must already exist, for example from
	/// AllocRoot.
	/// </summary>
	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static fr *AssignTimeUnit(fr *b,ENUM_TIMEUNIT_EX A_0)
	{
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)A_0;
		return(b);
	}

	internal unsafe static fr *CopyRoot(fr *b,fr *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Stores a new handle with a null target in b; the slot must receive a value through
	/// AssignTimeUnit before GetTimeUnit can read it.
	/// </summary>
	[SecuritySafeCritical,DebuggerStepThrough]
	internal unsafe static fr *AllocRoot(fr *b)
	{
		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Uses the same read-then-retarget steps as AssignTimeUnit, for a day slot.
	/// </summary>
	internal unsafe static fq *AssignDay(fq *b,fq *r)
	{
		ENUM_DAY_EX eNUM_DAY_EX=GetDay(r);
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)eNUM_DAY_EX;
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static fq *AssignDay(fq *b,ENUM_DAY_EX A_0)
	{
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)A_0;
		return(b);
	}

	internal unsafe static fq *CopyRoot(fq *b,fq *r)
	{
		IntPtr iptr=(IntPtr)(*((int *)r));
		GCHandle gcH=GCHandle.FromIntPtr(iptr);

		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(gcH.Target)).ToInt32();
		return(b);
	}

	/// <summary>
	/// A slot created here reads as null until AssignDay gives it a value, so GetDay would throw
	/// before that.
	/// </summary>
	[SecuritySafeCritical,DebuggerStepThrough]
	internal unsafe static fq *AllocRoot(fq *b)
	{
		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Uses the same read-then-retarget steps for level units; CopyRainEvent uses it for the slot
	/// at offset 16.
	/// </summary>
	internal unsafe static gb *AssignLevelUnits(gb *b,gb *r)
	{
		ENUM_LEVEL_UNITS_EX eNUM_LEVEL_UNITS_EX=GetLevelUnits(r);
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)eNUM_LEVEL_UNITS_EX;
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static gb *AssignLevelUnits(gb *b,ENUM_LEVEL_UNITS_EX A_0)
	{
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)A_0;
		return(b);
	}

	[SecuritySafeCritical,DebuggerStepThrough]
	internal unsafe static gb *AllocRoot(gb *b)
	{
		*((int *)b)=GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
		return(b);
	}

	/// <summary>
	/// Unboxes the target of b's handle; a null target throws NullReferenceException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ENUM_TIMEUNIT_EX GetTimeUnit(fr *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle me=GCHandle.FromIntPtr(iptr);
		return((ENUM_TIMEUNIT_EX)me.Target);
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_DAY_EX GetDay(fq *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle me=GCHandle.FromIntPtr(iptr);
		return((ENUM_DAY_EX)me.Target);
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_LEVEL_UNITS_EX GetLevelUnits(gb *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle me=GCHandle.FromIntPtr(iptr);
		return((ENUM_LEVEL_UNITS_EX)me.Target);
	}

	/// <summary>
	/// Converts each of the iArrayLen values in adValue in place with bsu, pairing element i with
	/// pdVelocity[i], or with 0.0 when pdVelocity is null. A zero or negative length leaves the
	/// array untouched.
	/// </summary>
	internal unsafe static void ConvertArray(CFlowConversion *b,double *adValue,int iArrayLen,double *pdVelocity)
	{
		if(0 < iArrayLen)
		{
			double *value=adValue;
			int num=iArrayLen;
			do
			{
				double num2;

				if(pdVelocity == null)
				{
					num2=0.0;
				}
				else
				{
					// pdVelocity - adValue is the element distance between the two arrays, so
					// indexing the current position by it reads the matching velocity. For
					// example, at the third element value is adValue+2, and this reads
					// pdVelocity[2].
					num2=value[pdVelocity - adValue];
				}

				*value=bsu(b,*value,num2);
				value++;
				// num counts down from iArrayLen, so the loop body runs exactly iArrayLen times.
				num--;
			}
			while(0u < num);
		}
	}

	/// <summary>
	/// Evaluates bte at dLevel using the doubles at byte offset 1856 of b; the same routine is used
	/// for every psSize.
	/// </summary>
	internal unsafe static double ParshallFlow(CFlowConversion *b,double dLevel,int psSize)
	{
		return(bte(b,dLevel,(double *)((byte *)b + 1856)));
	}

	/// <summary>
	/// Size code 11 selects btd, and every other code, including negative ones, selects btc.
	/// </summary>
	internal unsafe static double PalmerBowlusFlow(CFlowConversion *b,double dLevel,int pbSize)
	{
		if(pbSize == 11)
		{
			return(btd(b,dLevel,(double *)((byte *)b + 1856)));
		}

		return(btc(b,dLevel,(double *)((byte *)b + 1856)));
	}

	/// <summary>
	/// hSize 0 selects bsy, and any other value selects btd.
	/// </summary>
	internal unsafe static double HFlumeFlow(CFlowConversion *b,double dLevel,int hSize)
	{
		if(hSize == 0)
		{
			return(bsy(b,dLevel,(double *)((byte *)b + 1856)));
		}

		return(btd(b,dLevel,(double *)((byte *)b + 1856)));
	}

	internal unsafe static double LeopoldLagcoFlow(CFlowConversion *b,double dLevel,int llSize)
	{
		return(bte(b,dLevel,(double *)((byte *)b + 1856)));
	}

	/// <summary>
	/// Size code 1 selects btd but returns 0.0 without evaluating for levels below 0.033991325;
	/// code 3 selects bte; every other code selects bsy.
	/// </summary>
	internal unsafe static double TrapezoidalFlow(CFlowConversion *b,double dLevel,int trSize)
	{
		long switchVal=trSize;

		if(switchVal != 1)
		{
			if(switchVal != 3)
			{
				return(bsy(b,dLevel,(double *)((byte *)b + 1856)));
			}
			else
			{
				return(bte(b,dLevel,(double *)((byte *)b + 1856)));
			}
		}
		// Because the test is a negated less-than, a NaN level fails the comparison and still
		// reaches btd instead of returning zero.
		if(!(dLevel < 0.033991325))
		{
			return(btd(b,dLevel,(double *)((byte *)b + 1856)));
		}

		return(0.0);
	}

	/// <summary>
	/// Evaluates bsx, the same routine CurveFlow uses.
	/// </summary>
	internal unsafe static double HSFlumeFlow(CFlowConversion *b,double dLevel,int hsSize)
	{
		return(bsx(b,dLevel,(double *)((byte *)b + 1856)));
	}

	internal unsafe static double CurveFlow(CFlowConversion *b,double dLevel)
	{
		return(bsx(b,dLevel,(double *)((byte *)b + 1856)));
	}

	internal unsafe static double VNotchFlow(CFlowConversion *b,double dLevel,int vnSize)
	{
		return(bte(b,dLevel,(double *)((byte *)b + 1856)));
	}

	/// <summary>
	/// Evaluates btf and floors the result at zero: -0.2 becomes 0.0 and 1.5 stays 1.5. NaN is not
	/// below zero, so it passes through unchanged.
	/// </summary>
	internal unsafe static double ClampedFlow(CFlowConversion *b,double dLevel)
	{
		double num=btf(b,dLevel,(double *)((byte *)b + 1856));

		if(num < 0.0)
		{
			num=0.0;
		}

		return(num);
	}

	internal unsafe static double EquationFlow(CFlowConversion *b,double dLevel)
	{
		return(bte(b,dLevel,(double *)((byte *)b + 1856)));
	}

	internal unsafe static double EquationFlowAlt(CFlowConversion *b,double dLevel)
	{
		return(bte(b,dLevel,(double *)((byte *)b + 1856)));
	}

	/// <summary>
	/// Returns 0.0 for every device other than PD_NIVUS; for PD_NIVUS, the int at offset 20 selects
	/// how the curve value is turned into a result.
	/// </summary>
	internal unsafe static double PrimaryDeviceFlow(CFlowConversion *b,double dlevel,double dVelocity)
	{
		if(GetPrimaryDevice((gc *)((byte *)b + 16))==ENUM_PRIMARY_DEVICE_EX.PD_NIVUS)
		{
			// A mode of -1 returns zero before the curve is evaluated.
			if(*((int *)((byte *)b + 20))==-1)
			{
				return(0.0);
			}

			// Evaluates the level against the point set at byte offset 1032.
			double num=dCalculate(dlevel,(DATAPOINTSET *)((byte *)b + 1032));

			double result;

			// Mode 1 returns the curve value itself, floored at zero.
			if(*((int *)((byte *)b + 20))==1)
			{
				result=num;

				if(num <= 0.0)
				{
					result=0.0;
				}
			}
			else
			{
				// Any other mode passes the curve value through efy with the block at offset 1840,
				// passes that output through efy again, and multiplies the second output by
				// dVelocity. For example, a second output of 4.0 with dVelocity 0.5 gives 2.0; no
				// zero floor is applied here.
				CFlowConversion *a_=(CFlowConversion *)((byte *)b + 1840);
				num=efy((CDataType *)a_,num,1);
				result=efy((CDataType *)a_,num,1) * dVelocity;
			}

			return(result);
		}

		return(0.0);
	}

	/// <summary>
	/// Codes 0 through 4 choose bup, buq, bur, bus and but in that order; any other code leaves the
	/// result at 0.0.
	/// </summary>
	internal unsafe static double FlowBySize(CFlowConversion *b,double dLevel,int thSize)
	{
		double result=0.0;
		long switchVal=thSize;

		switch(switchVal)
		{
		case 0:
			result=bup(b,dLevel);
			break;

		case 1:
			result=buq(b,dLevel);
			break;

		case 2:
			result=bur(b,dLevel);
			break;

		case 3:
			result=bus(b,dLevel);
			break;

		case 4:
			result=but(b,dLevel);
			break;
		}

		return(result);
	}

	/// <summary>
	/// Computes the cubic A0 + A1·x + A2·x² + A3·x³. For A0=1, A1=2, A2=3, A3=4 and x=2 this gives
	/// 1 + 4 + 12 + 32 = 49.
	/// </summary>
	internal unsafe static double Polynomial(CFlowConversion *b,double A0,double A1,double A2,double A3,double x)
	{
		return(A1 * x + A0 + A2 * x * x + A3 * x * x * x);
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_FLOW_UNITS_EX GetFlowUnits(fm *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle me=GCHandle.FromIntPtr(iptr);
		return((ENUM_FLOW_UNITS_EX)me.Target);
	}

	/// <summary>
	/// Retargets b's existing flow-units handle to r's value without allocating a new handle.
	/// </summary>
	internal unsafe static fm *AssignFlowUnits(fm *b,fm *r)
	{
		ENUM_FLOW_UNITS_EX eNUM_FLOW_UNITS_EX=GetFlowUnits(r);
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)eNUM_FLOW_UNITS_EX;
		return(b);
	}

	[SecuritySafeCritical]
	internal unsafe static ENUM_PRIMARY_DEVICE_EX GetPrimaryDevice(gc *b)
	{
		IntPtr iptr=(IntPtr)(*((int *)b));
		GCHandle me=GCHandle.FromIntPtr(iptr);
		return((ENUM_PRIMARY_DEVICE_EX)me.Target);
	}

	/// <summary>
	/// Uses the same read-then-retarget steps for the primary-device slot that PrimaryDeviceFlow
	/// reads at offset 16.
	/// </summary>
	internal unsafe static gc *AssignPrimaryDevice(gc *b,gc *r)
	{
		ENUM_PRIMARY_DEVICE_EX eNUM_PRIMARY_DEVICE_EX=GetPrimaryDevice(r);
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)eNUM_PRIMARY_DEVICE_EX;
		return(b);
	}

	[SecurityCritical,DebuggerStepThrough]
	internal unsafe static gc *AssignPrimaryDevice(gc *b,ENUM_PRIMARY_DEVICE_EX A_0)
	{
		IntPtr gch=(IntPtr)(*((int *)b));
		GCHandle gCHandle=GCHandle.FromIntPtr(gch);
		gCHandle.Target=(object)A_0;
		return(b);
	}

	internal unsafe static void delete(void *A_0,void *A_1,n.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// Copies two ints, then four fields through eec at offsets 8 to 20, then the ints at 24 and
	/// 28.
	/// </summary>
	internal unsafe static CPushIPConfigData *CopyPushIPConfigData(CPushIPConfigData *b,CPushIPConfigData *A_0)
	{
		*((int *)b)=*((int *)A_0);

		*((int *)((byte *)b + 4))=*((int *)((byte *)A_0 + 4));

		eec((ATL.bj *)((byte *)b + 8),(ATL.bj *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));

		*((int *)((byte *)b + 24))=*((int *)((byte *)A_0 + 24));

		*((int *)((byte *)b + 28))=*((int *)((byte *)A_0 + 28));
		return(b);
	}

	/// <summary>
	/// Has the same body as CopyPushIPConfigData.
	/// </summary>
	internal unsafe static CPushIPConfigData *CopyPushIPConfigDataEx(CPushIPConfigData *b,CPushIPConfigData *A_0)
	{
		*((int *)b)=*((int *)A_0);

		*((int *)((byte *)b + 4))=*((int *)((byte *)A_0 + 4));

		eec((ATL.bj *)((byte *)b + 8),(ATL.bj *)((byte *)A_0 + 8));

		eec((ATL.bj *)((byte *)b + 12),(ATL.bj *)((byte *)A_0 + 12));

		eec((ATL.bj *)((byte *)b + 16),(ATL.bj *)((byte *)A_0 + 16));

		eec((ATL.bj *)((byte *)b + 20),(ATL.bj *)((byte *)A_0 + 20));

		*((int *)((byte *)b + 24))=*((int *)((byte *)A_0 + 24));

		*((int *)((byte *)b + 28))=*((int *)((byte *)A_0 + 28));
		return(b);
	}

	/// <summary>
	/// Copies the CSensorSysProc part with bnr, then the single byte at 2712 and the push
	/// configuration block at 2716. Only that one byte is written, so bytes 2713 to 2715 of b stay
	/// as they were.
	/// </summary>
	internal unsafe static CDataPushSysProc *CopyDataPushSysProc(CDataPushSysProc *b,CDataPushSysProc *A_0)
	{
		bnr((CSensorSysProc *)b,(CSensorSysProc *)A_0);

		*((byte *)b + 2712)=*((byte *)A_0 + 2712);

		CopyPushIPConfigData((CPushIPConfigData *)((byte *)b + 2716),(CPushIPConfigData *)((byte *)A_0 + 2716));
		return(b);
	}

	/// <summary>
	/// Follows the same steps as CopyDataPushSysProc but uses eui and the Ex copier.
	/// </summary>
	internal unsafe static CDataPushSysProc *CopyDataPushSysProcEx(CDataPushSysProc *b,CDataPushSysProc *A_0)
	{
		eui((CSensorSysProc *)b,(CSensorSysProc *)A_0);

		*((byte *)b + 2712)=*((byte *)A_0 + 2712);

		CopyPushIPConfigDataEx((CPushIPConfigData *)((byte *)b + 2716),(CPushIPConfigData *)((byte *)A_0 + 2716));
		return(b);
	}

	/// <summary>
	/// Overwrites the embedded block at 2716 with a copy of pushConfigData; b does not keep the
	/// caller's pointer.
	/// </summary>
	internal unsafe static void SetPushConfigData(CDataPushSysProc *b,CPushIPConfigData *pushConfigData)
	{
		CopyPushIPConfigData((CPushIPConfigData *)((byte *)b + 2716),pushConfigData);
	}

	/// <summary>
	/// Returns a pointer into b itself, not a copy, so writes through it change b, and it stays
	/// valid only as long as b does.
	/// </summary>
	internal unsafe static CPushIPConfigData *GetPushConfigData(CDataPushSysProc *b)
	{
		return((CPushIPConfigData *)((byte *)b + 2716));
	}

	internal unsafe static void RemoveAllStrings(CStringArray *b)
	{
		eht(b,0,-1);
	}

	/// <summary>
	/// Copies the CSysProc part through bgr, then the CEQASysProcData block at offset 368 through
	/// byl.
	/// </summary>
	internal unsafe static CEQASysProc *CopyEQASysProc(CEQASysProc *b,CEQASysProc *A_0)
	{
		bgr((CSysProc *)b,(CSysProc *)A_0);
		byl((CEQASysProcData *)((byte *)b + 368),(CEQASysProcData *)((byte *)A_0 + 368));
		return(b);
	}
}
