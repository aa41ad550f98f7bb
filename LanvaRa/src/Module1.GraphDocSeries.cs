/*
 * Reads and updates graph-document and plot-series state through raw pointers at fixed byte
 * offsets, and stores GCHandles to managed objects in slots as 32-bit values. Series are reached
 * through the pointer at document offset 92 plus 256: a list whose count sits at +8 and whose base
 * sits at +4, with entries 352 bytes apart. gpc and gqt binary-search entries by date, using gnx
 * for a match and fwa or gzw to choose a direction. gpc reads the static byj, and gpq reads and
 * advances the static byh. Each method with a try block logs the exception text and rethrows it
 * unchanged.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ATL;
using boost;
using std;
using Utility;
using LorsaNor;

internal partial class Module1
{
	/// <summary>
	/// Finds the sample of series iSeries whose date gnx matches odtWhen and writes its value,
	/// error byte and position, or returns false when none matches. It tries index byj - 1 first,
	/// then binary-searches, then checks the final high and low indices. With a count of 0, high
	/// starts at -1, so the loop and both final checks are skipped and the method returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool gpc(NotReallyGraphDoc* doc, COleDateTime* odtWhen, double* dValue, byte* uibError, [MarshalAs(UnmanagedType.U1)] bool bEditFlag, int* nFoundPos, int iSeries)
	{
		try
		{
			jj* seriesList = (jj*)(*(int*)((byte*)doc + 92) + 256);
			// The series index must lie in [0, count). AfxThrowInvalidArgException throws, so the
			// return after it is never reached.
			if (iSeries < 0 || iSeries >= *(int*)((byte*)seriesList + 8))
			{
				AfxThrowInvalidArgException();
				return false;
			}
			CPlotSeries* series = (CPlotSeries*)(*(int*)((byte*)seriesList + 4) + iSeries * 352);
			CComputeSet* computeSet = (CComputeSet*)((byte*)series + 280);
			hu* samples = (hu*)((byte*)computeSet + 32);
			int count = *(int*)((byte*)computeSet + 40);
			triplet* sample;

			// The cached position byj is used only when it does not exceed the sample count. A byj
			// of 0 gives -1 and skips this shortcut.
			if (byj <= count)
			{
				int lastFound = byj - 1;
				if (lastFound >= 0)
				{
					if (lastFound < *(int*)((byte*)samples + 8))
					{
						sample = (triplet*)(*(int*)((byte*)samples + 4) + lastFound * 72);
						if (gnx(doc, odtWhen, (COleDateTime*)sample))
						{
							*dValue = *(double*)((byte*)sample + 16);
							*uibError = *(byte*)((byte*)sample + 24);
							bEditFlag = *(int*)((byte*)sample + 28) != 0;
							*nFoundPos = lastFound;
							return true;
						}
					}
					else
						AfxThrowInvalidArgException();
				}
			}

			// Searches the inclusive range [0, count-1] and stops once high and low are adjacent
			// or equal. Example with count 5: mid is 2; if fwa holds, high becomes 1, the gap is 1
			// and the loop ends with high 1 and low 0 for the checks below.
			int low = 0;
			int high = *(int*)((byte*)computeSet + 40) - 1;
			while (high - low > 1)
			{
				int mid = (high + low) / 2;
				if (mid < 0 || mid >= *(int*)((byte*)samples + 8))
				{
					AfxThrowInvalidArgException();
					break;
				}
				sample = (triplet*)(*(int*)((byte*)samples + 4) + mid * 72);
				if (gnx(doc, odtWhen, (COleDateTime*)sample))
				{
					*dValue = *(double*)((byte*)sample + 16);
					*uibError = *(byte*)((byte*)sample + 24);
					bEditFlag = *(int*)((byte*)sample + 28) != 0;
					*nFoundPos = mid;
					return true;
				}
				if (fwa(odtWhen, (COleDateTime*)sample))
					high = mid - 1;
				else
					low = mid + 1;
			}

			// The loop can exit without testing its last candidates, so high and then low are
			// checked here. Either may have moved outside the range, which is why both are
			// bounds-tested.
			if (high >= 0 && high < *(int*)((byte*)computeSet + 40))
			{
				if (high < *(int*)((byte*)samples + 8))
				{
					sample = (triplet*)(*(int*)((byte*)samples + 4) + high * 72);
					if (gnx(doc, odtWhen, (COleDateTime*)sample))
					{
						*dValue = *(double*)((byte*)sample + 16);
						*uibError = *(byte*)((byte*)sample + 24);
						bEditFlag = *(int*)((byte*)sample + 28) != 0;
						*nFoundPos = high;
						return true;
					}
				}
				else
					AfxThrowInvalidArgException();
			}

			if (low >= 0 && low < *(int*)((byte*)computeSet + 40))
			{
				if (low < *(int*)((byte*)samples + 8))
				{
					sample = (triplet*)(*(int*)((byte*)samples + 4) + low * 72);
					if (gnx(doc, odtWhen, (COleDateTime*)sample))
					{
						*dValue = *(double*)((byte*)sample + 16);
						*uibError = *(byte*)((byte*)sample + 24);
						bEditFlag = *(int*)((byte*)sample + 28) != 0;
						*nFoundPos = low;
						return true;
					}
				}
				else
					AfxThrowInvalidArgException();
			}
			return false;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Picks a plot symbol for series iSeries by taking byh and advancing it cyclically through 13
	/// values, so 12 wraps to 0. Every try advances byh, which means repeated calls hand out
	/// symbols in round-robin order.
	/// </summary>
	internal static unsafe ENUM_SYMBOL gpq(NotReallyGraphDoc* doc, int iSeries)
	{
		try
		{
			ENUM_SYMBOL symbol = (ENUM_SYMBOL)0;
			bool done = false;
			int attempts = 0;
			// If all 13 symbols are taken by the earlier series the loop stops after trying each
			// once and keeps the last symbol tried; otherwise done is set when an unused symbol is
			// found or iSeries is zero.
			while (!done)
			{
				symbol = byh;
				int next = (int)byh + 1;
				if (next >= 13)
					next = 0;
				byh = (ENUM_SYMBOL)next;
				if (iSeries == 0)
				{
					done = true;
					continue;
				}
				bool used = false;
				// Compares the candidate with the int at offset 72 of each earlier series, indices
				// 0 to iSeries - 1.
				for (int i = 0; i < iSeries; i++)
				{
					jj* seriesList = (jj*)(*(int*)((byte*)doc + 92) + 256);
					if (i < 0 || i >= *(int*)((byte*)seriesList + 8))
					{
						AfxThrowInvalidArgException();
						break;
					}
					CPlotSeries* series = (CPlotSeries*)(*(int*)((byte*)seriesList + 4) + i * 352);
					if (*(int*)((byte*)series + 72) == (int)symbol)
					{
						used = true;
						break;
					}
				}
				if (!used || ++attempts >= 13)
					done = true;
			}
			return symbol;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Forwards the same pointer to gww as both of its arguments.
	/// </summary>
	internal static unsafe void gpv(std.rt* buffer)
	{
		gww((std.ss*)buffer, (std.su*)buffer);
	}

	/// <summary>
	/// Calls lef on the document fields at offsets 1100, 1104 and 1108, each paired with one name
	/// argument. gqg makes the same three calls with the order of each pair reversed.
	/// </summary>
	internal static unsafe void gqf(NotReallyGraphDoc* doc, di* strDefaultDriverName, di* strDefaultPrinterName, di* strDefaultPortName)
	{
		try
		{
			lef((di*)((byte*)doc + 1100), strDefaultDriverName);
			lef((di*)((byte*)doc + 1104), strDefaultPrinterName);
			lef((di*)((byte*)doc + 1108), strDefaultPortName);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe void gqg(NotReallyGraphDoc* doc, di* strDefaultDriverName, di* strDefaultPrinterName, di* strDefaultPortName)
	{
		try
		{
			lef(strDefaultDriverName, (di*)((byte*)doc + 1100));
			lef(strDefaultPrinterName, (di*)((byte*)doc + 1104));
			lef(strDefaultPortName, (di*)((byte*)doc + 1108));
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe int gqj(NotReallyGraphDoc* doc)
	{
		try
		{
			return *(int*)((byte*)doc + 604);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	internal static unsafe void gqk(NotReallyGraphDoc* doc, int nPointIndex, COleDateTime* oleDateTime, int* nPoints, uint* nLineGraphIndex)
	{
		try
		{
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Passes the nonzero value at offset 548 to ldv and then zeroes it. A second call therefore
	/// finds 0 and does nothing.
	/// </summary>
	internal static unsafe void gqn(NotReallyGraphDoc* doc)
	{
		try
		{
			uint handle = (uint)*(int*)((byte*)doc + 548);
			if (handle != 0u)
			{
				ldv(handle);
				*(int*)((byte*)doc + 548) = 0;
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Locates odtTime among the document's time entries and writes a 1-based position to nIndex.
	/// The entries are in the array at offset 348, with the count at 356 and entries 12 bytes
	/// apart. The return value is 0 on every path. The last and first entries are tested before the
	/// search. When fwa holds against the first entry, nIndex is 1; when gzw holds against the
	/// last, nIndex is count.
	/// </summary>
	internal static unsafe int gqt(NotReallyGraphDoc* doc, COleDateTime* odtTime, int* nIndex)
	{
		try
		{
			int count = *(int*)((byte*)doc + 356);
			// The uint cast makes this test true only for 0. A negative count passes here, gives a
			// negative last, and throws in the bounds check below.
			if ((uint)count <= 0u)
				return 0;
			int last = count - 1;
			jc* times = (jc*)((byte*)doc + 348);
			if (last < 0 || last >= *(int*)((byte*)times + 8))
			{
				AfxThrowInvalidArgException();
				return 0;
			}
			COleDateTime* lastTime = (COleDateTime*)(*(int*)((byte*)times + 4) + last * 12);
			if (gnx(doc, odtTime, lastTime))
			{
				*nIndex = count;
				return 0;
			}
			COleDateTime* firstTime = (COleDateTime*)*(int*)((byte*)times + 4);
			if (gnx(doc, odtTime, firstTime))
			{
				*nIndex = 1;
				return 0;
			}
			if (fwa(odtTime, firstTime))
			{
				*nIndex = 1;
				return 0;
			}
			if (gzw(odtTime, lastTime))
			{
				*nIndex = count;
				return 0;
			}

			// Unlike in gpc, low and high move to mid rather than past it, so they keep bracketing
			// the target. A match at mid writes mid + 1, the 1-based position. Example with count
			// 9: last is 8 and mid is 4, then 2 or 6, ending on two adjacent indices.
			int low = 0;
			int high = last;
			while (high - low > 1)
			{
				int mid = (high + low) / 2;
				if (mid < 0 || mid >= *(int*)((byte*)times + 8))
				{
					AfxThrowInvalidArgException();
					break;
				}
				COleDateTime* midTime = (COleDateTime*)(*(int*)((byte*)times + 4) + mid * 12);
				if (gnx(doc, odtTime, midTime))
				{
					*nIndex = mid + 1;
					return 0;
				}
				if (gzw(odtTime, midTime))
					low = mid;
				else
					high = mid;
			}

			if (high - low == 1)
			{
				if (high < 0 || high >= *(int*)((byte*)times + 8))
				{
					AfxThrowInvalidArgException();
					return 0;
				}
				COleDateTime* highTime = (COleDateTime*)(*(int*)((byte*)times + 4) + high * 12);
				if (gnx(doc, odtTime, highTime))
				{
					*nIndex = high - 1;
					return 0;
				}
				if (low < 0 || low >= *(int*)((byte*)times + 8))
				{
					AfxThrowInvalidArgException();
					return 0;
				}
				COleDateTime* lowTime = (COleDateTime*)(*(int*)((byte*)times + 4) + low * 12);
				if (gnx(doc, odtTime, lowTime))
				{
					*nIndex = low - 1;
					return 0;
				}
				if (gzw(odtTime, lowTime) && fwa(odtTime, highTime))
					*nIndex = 1;
			}
			return 0;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Treats the two values as equal when they differ by at most byp, inclusive. A NaN on either
	/// side gives false, because any comparison with NaN fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool gqz(NotReallyGraphDoc* doc, double dValue1, double dValue2)
	{
		try
		{
			return Math.Abs(dValue1 - dValue2) <= byp;
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Finds the point before nPtIndex in series uSeriesIndex. When gre returns nonzero, it scans
	/// downward for the first index not above the last point: nPtIndex 10 with 5 points writes 4.
	/// For nPtIndex of 0 or less, nothing is written and 0 is returned. Otherwise it always writes
	/// nPtIndex - 1 and returns -1 when that is outside [0, lastPoint]; for example, nPtIndex 0
	/// gives -1.
	/// </summary>
	internal static unsafe int grj(NotReallyGraphDoc* doc, uint uSeriesIndex, int nPtIndex, int* nIndex)
	{
		try
		{
			int result = 0;
			jj* seriesList = (jj*)(*(int*)((byte*)doc + 92) + 256);
			// The int cast turns indices above int.MaxValue negative, so they fail this test and
			// throw below.
			if ((int)uSeriesIndex >= 0 && (int)uSeriesIndex < *(int*)((byte*)seriesList + 8))
			{
				CPlotSeries* series = (CPlotSeries*)((int)(uSeriesIndex * 352u) + *(int*)((byte*)seriesList + 4));
				int lastPoint = *(int*)((byte*)series + 320) - 1;
				if (gre(doc) != 0)
				{
					for (int point = nPtIndex - 1; point >= 0; point--)
					{
						if (point <= lastPoint)
						{
							*nIndex = point;
							break;
						}
					}
					return result;
				}
				int previous = nPtIndex - 1;
				*nIndex = previous;
				if (previous < 0 || previous > lastPoint)
					result = -1;
				return result;
			}
			AfxThrowInvalidArgException();
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
		return 0;
	}

	/// <summary>
	/// Mirrors grj for the following point. With gre nonzero, it scans upward from nPtIndex + 1 for
	/// the first index not below 0, so nPtIndex -5 writes 0; nothing is written when nPtIndex + 1
	/// exceeds the last point. Otherwise it writes nPtIndex + 1 and returns -1 when that is outside
	/// [0, lastPoint].
	/// </summary>
	internal static unsafe int grk(NotReallyGraphDoc* doc, uint uSeriesIndex, int nPtIndex, int* nIndex)
	{
		try
		{
			int result = 0;
			jj* seriesList = (jj*)(*(int*)((byte*)doc + 92) + 256);
			if ((int)uSeriesIndex >= 0 && (int)uSeriesIndex < *(int*)((byte*)seriesList + 8))
			{
				CPlotSeries* series = (CPlotSeries*)((int)(uSeriesIndex * 352u) + *(int*)((byte*)seriesList + 4));
				int lastPoint = *(int*)((byte*)series + 320) - 1;
				if (gre(doc) != 0)
				{
					for (int point = nPtIndex + 1; point <= lastPoint; point++)
					{
						if (point >= 0)
						{
							*nIndex = point;
							break;
						}
					}
					return result;
				}
				int next = nPtIndex + 1;
				*nIndex = next;
				if (next < 0 || next > lastPoint)
					result = -1;
				return result;
			}
			AfxThrowInvalidArgException();
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
		return 0;
	}

	/// <summary>
	/// Assigns each listed series to the left or right side. It stores 0 or 1 at series offset 176,
	/// or 2 or 3 when the byte at offset 182 is set. It also sets a per-pane byte at document
	/// offset 946 or 950 plus the pane number. A list of one or no series leaves everything
	/// unchanged.
	/// </summary>
	internal static unsafe void grr(NotReallyGraphDoc* doc, rx* aPaneSeries, ENUM_PANE emPane, ENUM_AXIS_POSITION emPosition)
	{
		try
		{
			int count = *(int*)((byte*)aPaneSeries + 8);
			uint pane = (uint)(int)emPane;
			if (count <= 1)
				return;
			for (int i = 0; i < count; i++)
			{
				uint seriesIndex = (uint)(*guz(aPaneSeries, i));
				jj* seriesList = (jj*)(*(int*)((byte*)doc + 92) + 256);
				if ((int)seriesIndex < 0 || (int)seriesIndex >= *(int*)((byte*)seriesList + 8))
				{
					// An out-of-range index throws after the earlier series in the list have
					// already been updated.
					AfxThrowInvalidArgException();
					return;
				}
				CPlotSeries* series = (CPlotSeries*)(*(int*)((byte*)seriesList + 4) + (int)seriesIndex * 352);
				bool secondary = *(byte*)((byte*)series + 182) != 0;
				if (emPosition == ENUM_AXIS_POSITION.ENUM_AXIS_POSITION_LEFT)
				{
					*(int*)((byte*)series + 176) = secondary ? 2 : 0;
					*(sbyte*)((byte*)doc + (int)pane + 946) = 1;
				}
				else
				{
					*(int*)((byte*)series + 176) = secondary ? 3 : 1;
					*(sbyte*)((byte*)doc + (int)pane + 950) = 1;
				}
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Gets the value of series nSeries at odtTextBoxDate. When the byte at offset 182 is set, the
	/// date is ignored and the result is 10 times the int at offset 228 divided by 100; for
	/// example, 150 gives 15.0. Otherwise the samples are scanned in order and the first gnx match
	/// supplies the double at offset 16. A return of false leaves dValue untouched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool grs(NotReallyGraphDoc* doc, int nSeries, COleDateTime* odtTextBoxDate, double* dValue)
	{
		try
		{
			bool found = false;
			jj* seriesList = (jj*)(*(int*)((byte*)doc + 92) + 256);
			if (nSeries >= 0 && nSeries < *(int*)((byte*)seriesList + 8))
			{
				CPlotSeries* series = (CPlotSeries*)(*(int*)((byte*)seriesList + 4) + nSeries * 352);
				bool flag = *(byte*)((byte*)series + 182) != 0;
				double scale = *(int*)((byte*)series + 228) / 100.0;
				if (flag)
				{
					*dValue = 10.0;
					*dValue = scale * *dValue;
					return true;
				}
				int pointCount = *(int*)((byte*)series + 320);
				for (int i = 0; i < pointCount; i++)
				{
					hu* samples = (hu*)((byte*)series + 312);
					if (i < 0 || i >= *(int*)((byte*)samples + 8))
					{
						AfxThrowInvalidArgException();
						break;
					}
					triplet* sample = (triplet*)(*(int*)((byte*)samples + 4) + i * 72);
					if (gnx(doc, odtTextBoxDate, (COleDateTime*)sample))
					{
						found = true;
						*dValue = *(double*)((byte*)sample + 16);
						break;
					}
				}
				return found;
			}
			AfxThrowInvalidArgException();
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
		return false;
	}

	internal static unsafe void gsc(NotReallyGraphDoc* doc)
	{
	}

	/// <summary>
	/// Calls gdm, gdm, gxz, gya and gyb with (0, -1) on five addresses 20 bytes apart. The first
	/// address is offset 668 from the pointer stored at document offset 92.
	/// </summary>
	internal static unsafe void gsg(NotReallyGraphDoc* doc)
	{
		try
		{
			gdm(*(int*)((byte*)doc + 92) + 668, 0, -1);
			gdm(*(int*)((byte*)doc + 92) + 688, 0, -1);
			gxz(*(int*)((byte*)doc + 92) + 708, 0, -1);
			gya(*(int*)((byte*)doc + 92) + 728, 0, -1);
			gyb(*(int*)((byte*)doc + 92) + 748, 0, -1);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Resolves the GCHandle stored in the slot and casts its target. The cast throws if the target
	/// is not a boxed ELANG.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ELANG gsi(ry* handleSlot)
	{
		object target = GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot)).Target;
		return (ELANG)target;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so the slot no longer holds the freed handle's value.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void gsj(ry* handleSlot)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot)).Free();
		*(int*)handleSlot = 0;
	}

	/// <summary>
	/// Allocates a second handle to the same target as source's handle and stores it in handleSlot,
	/// so the two slots must be freed separately. Returns handleSlot.
	/// </summary>
	internal static unsafe ry* gsk(ry* handleSlot, ry* source)
	{
		GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
		IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
		*(int*)handleSlot = value.ToInt32();
		return handleSlot;
	}

	/// <summary>
	/// Passes the int at the start of counter to ldv, the same call gqn makes.
	/// </summary>
	internal static unsafe void gsl(boost.sc* counter)
	{
		ldv(*(int*)counter);
	}

	/// <summary>
	/// Appends sample to a vector of 4-byte slots. When the end value at offset 4 differs from the
	/// value at offset 8, lpp is called with the end and the sample, and the end advances by one
	/// 4-byte slot. Otherwise gws receives the vector, the current end and the sample.
	/// </summary>
	internal static unsafe void gsm(std.rs* vector, CDataSample* sample)
	{
		std.rs* lastSlot = (std.rs*)((byte*)vector + 4);
		uint last = (uint)*(int*)lastSlot;
		if ((int)last != *(int*)((byte*)vector + 8))
		{
			CDataSample** end = (CDataSample**)lastSlot;
			lpp(*(int*)end, sample);
			*(int*)end = *(int*)end + 4;
		}
		else
		{
			gws(vector, last, sample);
		}
	}

	internal static unsafe void gsn(std.rs* vector)
	{
		gua(vector);
	}

	/// <summary>
	/// Works like gsi, but for a DataMapping target.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe DataMapping gso(pp* handleSlot)
	{
		object target = GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot)).Target;
		return (DataMapping)target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void gsp(pp* handleSlot)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot)).Free();
		*(int*)handleSlot = 0;
	}

	/// <summary>
	/// Allocates a GCHandle for t, which keeps t reachable until gsp frees it, and stores the
	/// handle's value in the slot.
	/// </summary>
	internal static unsafe pp* gsq(pp* handleSlot, DataMapping t)
	{
		IntPtr value = GCHandle.ToIntPtr(GCHandle.Alloc(t));
		*(int*)handleSlot = value.ToInt32();
		return handleSlot;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, as gsj and gsp do, for an rv slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void gsr(rv* handleSlot)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot)).Free();
		*(int*)handleSlot = 0;
	}
}
