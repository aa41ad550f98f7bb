/*
 * Low-level helpers that read and write native structures at fixed byte offsets. They cover a
 * letter-to-index mapping and token-type tests for the parser, and CArchive serialization of
 * counted arrays, where bit 0 of the int at archive offset 24 selects the direction. They also
 * remove a run of 4-byte elements by shifting the tail with a checked memmove, copy- or
 * move-assign a three-part list object, read and write plot flags, and test entries in a fixed
 * color-pairing table. Every array helper here reads the data pointer at offset 4 and the element
 * count at offset 8.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static unsafe int jzm(CParser* b, ATL.di* strID)
	{
		// lhi's result for position 1, minus 65, gives 0..25 for codes 'A'..'Z'. Lowercase codes
		// land at 32..57 and have 32 taken off: 'c' (99) gives 34 and returns 2. Any other value
		// returns 0, which cannot be told apart from 'A'.
		int letterIndex = lhi((ATL.dv*)strID, 1) - 65;
		if (letterIndex >= 0 && letterIndex <= 25)
		{
			return letterIndex;
		}
		if (letterIndex >= 32 && letterIndex <= 57)
		{
			return letterIndex - 32;
		}
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool jzq(CParser* b, ENUM_TOKEN_TYPE eToken)
	{
		// Only token values 6, 7, 8, 9, 13 and 14 return true; the parser pointer is not read.
		switch ((int)eToken)
		{
		case 6:
		case 7:
		case 8:
		case 9:
		case 13:
		case 14:
			return true;
		default:
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool jzr(CParser* b, ENUM_TOKEN_TYPE eToken)
	{
		// Only token values 2, 3 and 12 return true.
		switch ((int)eToken)
		{
		case 2:
		case 3:
		case 12:
			return true;
		default:
			return false;
		}
	}

	internal static unsafe void jzv(sz* b, CArchive* A_0)
	{
		// When the archive bit is clear, the element count is written before the elements. When it
		// is set, the count is read first and kac resizes the array so kaf has room to fill it,
		// which is why count and data must stay in this order.
		if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
		{
			lfx(A_0, (uint)*(int*)((byte*)b + 8));
		}
		else
		{
			int count = (int)lfw(A_0);
			kac(b, count, -1);
		}
		kaf(A_0, (TY_COMPUTATION*)*(int*)((byte*)b + 4), *(int*)((byte*)b + 8));
	}

	internal static unsafe void jzw(aiz* b, int nIndex, int nCount)
	{
		// The checks end >= nIndex and end >= nCount catch a signed overflow of the sum. Example:
		// size 5, nIndex 1, nCount 2 gives end 3 and moveCount 2, so elements 3..4 move to 1..2
		// and size becomes 3.
		int end = nIndex + nCount;
		if (nIndex >= 0 && nCount >= 0)
		{
			int size = *(int*)((byte*)b + 8);
			if (end <= size && end >= nIndex && end >= nCount)
			{
				int moveCount = size - end;
				if (moveCount != 0)
				{
					int data = *(int*)((byte*)b + 4);
					uint byteCount = (uint)(moveCount * 4);
					// Error code 12 raises a memory exception, and any other nonzero code except
					// 80 raises an invalid-argument exception. The shift needs memmove because
					// source and destination overlap in one buffer.
					int error = kah((void*)(nIndex * 4 + data), byteCount, (void*)(end * 4 + data), byteCount);
					if (error == 12)
					{
						AfxThrowMemoryException();
					}
					else if (error != 0 && error != 80)
					{
						AfxThrowInvalidArgException();
					}
				}
				*(int*)((byte*)b + 8) = *(int*)((byte*)b + 8) - nCount;
				return;
			}
		}
		AfxThrowInvalidArgException();
	}

	internal static unsafe void jzy(aiz* b, CArchive* A_0)
	{
		// This is the jzv pattern for 4-byte token arrays, with kad resizing on load and kag
		// moving the data.
		if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
		{
			lfx(A_0, (uint)*(int*)((byte*)b + 8));
		}
		else
		{
			int count = (int)lfw(A_0);
			kad(b, count, -1);
		}
		kag(A_0, (ENUM_TOKEN_TYPE*)*(int*)((byte*)b + 4), *(int*)((byte*)b + 8));
	}

	internal static unsafe void jzz(px* b, int nIndex, int nCount)
	{
		int end = nIndex + nCount;
		if (nIndex >= 0 && nCount >= 0)
		{
			int size = *(int*)((byte*)b + 8);
			if (end <= size && end >= nIndex && end >= nCount)
			{
				int moveCount = size - end;
				// Each removed slot's stored 4-byte value is passed to lep before the tail shift
				// overwrites it. The loop runs exactly nCount times.
				if (0 < nCount)
				{
					px* ptr = (px*)((byte*)b + 4);
					int offset = nIndex * 4;
					int remaining = nCount;
					do
					{
						lep((void*)(*(uint*)ptr + (uint)offset));
						offset += 4;
						remaining--;
					}
					while ((uint)remaining > 0u);
				}
				if (moveCount != 0)
				{
					int data = *(int*)((byte*)b + 4);
					uint byteCount = (uint)(moveCount * 4);
					int error = kah((void*)(nIndex * 4 + data), byteCount, (void*)(end * 4 + data), byteCount);
					if (error == 12)
					{
						AfxThrowMemoryException();
					}
					else if (error != 0 && error != 80)
					{
						AfxThrowInvalidArgException();
					}
				}
				*(int*)((byte*)b + 8) = *(int*)((byte*)b + 8) - nCount;
				return;
			}
		}
		AfxThrowInvalidArgException();
	}

	internal static unsafe void kaf(CArchive* ar, TY_COMPUTATION* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		// Storing writes chunks of at most 38347922 elements of 56 bytes each. That is 2147483632
		// bytes, just under 2^31, so a chunk's byte count never overflows.
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			TY_COMPUTATION* ptr = pElements;
			if ((uint)nCount > 0u)
			{
				uint byteCount = 0u;
				do
				{
					uint chunk = ((remaining >= 38347922u) ? 38347922u : remaining);
					byteCount = chunk * 56;
					lfu(ar, ptr, byteCount);
					remaining -= chunk;
					ptr = (TY_COMPUTATION*)((int)ptr + (int)(void*)byteCount);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			TY_COMPUTATION* ptr2 = pElements;
			// Loading a zero count returns before anything is read.
			if (nCount == 0)
			{
				return;
			}
			uint chunk = default(uint);
			uint readSize = default(uint);
			uint byteCount = default(uint);
			while (true)
			{
				chunk = ((remaining >= 38347922u) ? 38347922u : remaining);
				byteCount = chunk * 56;
				readSize = byteCount;
				// A short read leaves the loop and raises an archive exception with code 3,
				// leaving earlier chunks already filled.
				if (lft(ar, ptr2, readSize) != readSize)
				{
					break;
				}
				remaining -= chunk;
				ptr2 = (TY_COMPUTATION*)((int)ptr2 + (int)(void*)byteCount);
				if (remaining == 0u)
				{
					return;
				}
			}
			AfxThrowArchiveException(3, 0);
		}
	}

	internal static unsafe void kag(CArchive* ar, ENUM_TOKEN_TYPE* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			ENUM_TOKEN_TYPE* ptr = pElements;
			if ((uint)nCount > 0u)
			{
				uint chunk = 0u;
				do
				{
					// Chunks are capped at 536870911 four-byte elements, which is 2147483644
					// bytes, below 2^31.
					uint limited = ((remaining >= 536870911u) ? 536870911u : remaining);
					chunk = limited;
					lfu(ar, ptr, chunk * 4);
					remaining -= chunk;
					ptr = (ENUM_TOKEN_TYPE*)((int)(void*)chunk * 4 + (int)ptr);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			if (nCount == 0)
			{
				return;
			}
			uint remaining = (uint)nCount;
			ENUM_TOKEN_TYPE* ptr2 = pElements;
			uint limited = default(uint);
			uint chunk = default(uint);
			while (true)
			{
				limited = ((remaining >= 536870911u) ? 536870911u : remaining);
				chunk = limited;
				uint byteCount = chunk * 4;
				if (lft(ar, ptr2, byteCount) != byteCount)
				{
					break;
				}
				remaining -= limited;
				ptr2 = (ENUM_TOKEN_TYPE*)((int)(void*)chunk * 4 + (int)ptr2);
				if (remaining == 0u)
				{
					return;
				}
			}
			AfxThrowArchiveException(3, 0);
		}
	}

	internal static unsafe int kah(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
	{
		// A zero source size succeeds even with null pointers. A null pointer returns 22 and a
		// too-small destination returns 34; in both cases errno is set and the invalid-parameter
		// handler runs first.
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Copy-assigns the three parts at offsets 0, 12 and 20 in that order and returns the
	/// destination.
	/// </summary>
	internal static unsafe CServerNodeList* kam(CServerNodeList* b, CServerNodeList* A_0)
	{
		kbg((std.ado*)b, (std.ado*)A_0);
		kbm((std.aje*)((int)(void*)b + 12), (std.aje*)((int)(void*)A_0 + 12));
		kbk((std.ajd*)((int)(void*)b + 20), (std.ajd*)((int)(void*)A_0 + 20));
		return b;
	}

	/// <summary>
	/// Move-assigns the list: nfe takes over the first part's buffer. The parts at 12 and 20 are
	/// each cleared and then swapped with the source, so the source ends up holding the cleared
	/// contents. A part is skipped when both addresses match.
	/// </summary>
	internal static unsafe CServerNodeList* nfd(CServerNodeList* b, CServerNodeList* A_0)
	{
		nfe((std.ado*)b, (std.ado*)A_0);
		std.ajg* val = (std.ajg*)((int)(void*)A_0 + 12);
		std.ajf* ptr = (std.ajf*)((int)(void*)b + 12);
		if ((int)(void*)val != (int)(void*)ptr)
		{
			kbs((std.aje*)ptr);
			kbp((std.aje*)ptr, (std.aje*)val);
		}
		std.ajg* val2 = (std.ajg*)((int)(void*)A_0 + 20);
		std.ajg* val3 = (std.ajg*)((int)(void*)b + 20);
		if ((int)(void*)val2 != (int)(void*)val3)
		{
			kbr((std.ajd*)val3);
			kbo((std.ajd*)val3, (std.ajd*)val2);
		}
		return b;
	}

	internal static unsafe void kan(std.ajf* b)
	{
		// Passes the same address, viewed as both pointer types.
		kcd((std.ajk*)b, (std.ajl*)b);
	}

	/// <summary>
	/// The scatter flag at offset 644 and the plot type at offset 148 are set together: 1 for
	/// scatter, 0 otherwise.
	/// </summary>
	internal static unsafe void kar(CPlot* b, [MarshalAs(UnmanagedType.U1)] bool showScatter)
	{
		*(bool*)((byte*)b + 644) = showScatter;
		ENUM_PLOT_TYPE plotType = (ENUM_PLOT_TYPE)(showScatter ? 1 : 0);
		*(int*)((byte*)b + 148) = (int)plotType;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool kas(CPlot* b)
	{
		return *((byte*)b + 644) != 0;
	}

	internal static unsafe void kat(CPlot* b, [MarshalAs(UnmanagedType.U1)] bool showVelocity)
	{
		*(bool*)((byte*)b + 645) = showVelocity;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool kau(CPlot* b)
	{
		return *((byte*)b + 645) != 0;
	}

	internal static unsafe void kaw(CPlot* b, int iSeriesIndex)
	{
		// Passes the series array at offset 256, the index and a count of 1 to kbx.
		kbx((jj*)((int)(void*)b + 256), iSeriesIndex, 1);
	}

	internal static unsafe void kay(CPlot* b, int iSeriesIndex, int iDatasetIndex)
	{
		// The series array's count is at 264 and its data at 260, with 352-byte elements. An index
		// out of range throws; otherwise the array at offset 256 inside that series goes to kbw
		// with a count of 1.
		if (iSeriesIndex >= 0 && iSeriesIndex < *(int*)((byte*)b + 256 + 8))
		{
			kbw(*(int*)((byte*)b + 256 + 4) + iSeriesIndex * 352 + 256, iDatasetIndex, 1);
			return;
		}
		AfxThrowInvalidArgException();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool kbc(ENUM_COLOR eColor1, ENUM_COLOR eColor2)
	{
		int color2 = (int)eColor2;
		switch ((int)eColor1)
		{
		case 0:
			switch (color2)
			{
			case 0:
			case 1:
			case 8:
			case 11:
			case 12:
			case 14:
				return true;
			default:
				return false;
			}
		case 1:
			switch (color2)
			{
			case 0:
			case 1:
			case 8:
			case 9:
			case 10:
			case 12:
			case 13:
				return true;
			default:
				return false;
			}
		case 2:
		case 3:
			switch (color2)
			{
			case 2:
			case 3:
			case 6:
			case 7:
			case 15:
			case 16:
			case 17:
			case 18:
				return true;
			default:
				return false;
			}
		case 4:
			switch (color2)
			{
			case 4:
			case 13:
			case 14:
			case 19:
				return true;
			default:
				return false;
			}
		case 5:
			switch (color2)
			{
			case 7:
			case 19:
				return true;
			default:
				return false;
			}
		case 6:
			switch (color2)
			{
			case 2:
			case 3:
			case 6:
			case 7:
			case 15:
			case 18:
				return true;
			default:
				return false;
			}
		case 7:
			switch (color2)
			{
			case 2:
			case 3:
			case 5:
			case 6:
			case 7:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
				return true;
			default:
				return false;
			}
		case 8:
			switch (color2)
			{
			case 0:
			case 1:
			case 8:
			case 12:
			case 14:
				return true;
			default:
				return false;
			}
		case 9:
			switch (color2)
			{
			case 1:
			case 9:
			case 10:
			case 11:
			case 13:
				return true;
			default:
				return false;
			}
		case 10:
			switch (color2)
			{
			case 1:
			case 9:
			case 10:
			case 11:
			case 13:
			case 14:
				return true;
			default:
				return false;
			}
		case 11:
			// This accepts color 0 or any color from 8 to 12.
			return color2 == 0 || (color2 >= 8 && color2 <= 12);
		case 12:
			switch (color2)
			{
			case 0:
			case 1:
			case 8:
			case 11:
			case 12:
				return true;
			default:
				return false;
			}
		case 13:
			switch (color2)
			{
			case 1:
			case 4:
			case 9:
			case 10:
			case 13:
			case 14:
			case 19:
				return true;
			default:
				return false;
			}
		case 14:
			switch (color2)
			{
			case 0:
			case 4:
			case 8:
			case 10:
			case 12:
			case 13:
			case 14:
			case 15:
			case 19:
				return true;
			default:
				return false;
			}
		case 15:
			switch (color2)
			{
			case 2:
			case 3:
			case 6:
			case 7:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
				return true;
			default:
				return false;
			}
		case 16:
			switch (color2)
			{
			case 2:
			case 3:
			case 7:
			case 15:
			case 16:
			case 17:
			case 18:
				return true;
			default:
				return false;
			}
		case 17:
			switch (color2)
			{
			case 2:
			case 3:
			case 7:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
				return true;
			default:
				return false;
			}
		case 18:
			switch (color2)
			{
			case 2:
			case 3:
			case 6:
			case 7:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
				return true;
			default:
				return false;
			}
		case 19:
			switch (color2)
			{
			case 4:
			case 5:
			case 7:
			case 13:
			case 14:
			case 15:
			case 17:
			case 18:
			case 19:
				return true;
			default:
				return false;
			}
		default:
			return false;
		}
	}

	internal static unsafe std.ado* kbg(std.ado* b, std.ado* _Right)
	{
		// Unless this is self-assignment, the source's first two words are passed to kcr as the
		// begin and end of the range to copy.
		if (b != _Right)
		{
			kcr(b, *(int*)_Right, *(int*)((byte*)_Right + 4), new std.forward_iterator_tag());
		}
		return b;
	}

	internal static unsafe std.ado* nfe(std.ado* b, std.ado* _Right)
	{
		if (b != _Right)
		{
			// jjl is called on the destination first, then the three pointers are taken over. The
			// source is zeroed so only the destination refers to the buffer.
			jjl(b);
			*(int*)b = *(int*)_Right;
			*(int*)((byte*)b + 4) = *(int*)((byte*)_Right + 4);
			*(int*)((byte*)b + 8) = *(int*)((byte*)_Right + 8);
			*(int*)_Right = 0;
			*(int*)((byte*)_Right + 4) = 0;
			*(int*)((byte*)_Right + 8) = 0;
		}
		return b;
	}

	/// <summary>
	/// The same transfer as nfe, but without the self-check and without passing the destination's
	/// old buffer to jjl.
	/// </summary>
	internal static unsafe std.ado* nff(std.ado* b, std.ado* _Right)
	{
		*(int*)b = *(int*)_Right;
		*(int*)((byte*)b + 4) = *(int*)((byte*)_Right + 4);
		*(int*)((byte*)b + 8) = *(int*)((byte*)_Right + 8);
		*(int*)_Right = 0;
		*(int*)((byte*)_Right + 4) = 0;
		*(int*)((byte*)_Right + 8) = 0;
		return b;
	}

	internal static unsafe void kbi(std.ajh* b)
	{
		// jjl is called only when the first word is non-null.
		void* ptr = *(void**)b;
		if (ptr != null)
		{
			jjl((std.ajh*)ptr);
		}
	}

	internal static unsafe std.ajj* kbj(std.ajd* b)
	{
		return (std.ajj*)(int)(void*)b;
	}

	internal static unsafe std.ajd* kbk(std.ajd* b, std.ajd* _Right)
	{
		if (b != _Right)
		{
			// The destination is cleared before kcf copies the source into it.
			kbr(b);
			kcf(b, _Right, new std.ajd._Copy_tag());
		}
		return b;
	}

	internal static unsafe std.ajl* kbl(std.aje* b)
	{
		return (std.ajl*)(int)(void*)b;
	}

	internal static unsafe std.aje* kbm(std.aje* b, std.aje* _Right)
	{
		if (b != _Right)
		{
			// The destination is cleared before kch copies the source into it.
			kbs(b);
			kch(b, _Right, new std.aje._Copy_tag());
		}
		return b;
	}

	internal static unsafe void kbn(std.ado* b, uint _Newcapacity)
	{
		// Begin and current end both point at the new block, and the capacity end is begin plus 4
		// times the count: 10 elements put it 40 bytes past begin.
		py* ptr = kbq((std.aey*)b, _Newcapacity);
		*(int*)b = (int)ptr;
		*(int*)((byte*)b + 4) = (int)ptr;
		*(int*)((byte*)b + 8) = (int)_Newcapacity * 4 + (int)ptr;
	}

	internal static unsafe void kbo(std.ajd* b, std.ajd* _Right)
	{
		// Swaps the head pointer and the count in the second word between the two objects, with no
		// allocation.
		std.ajm* ptr = (std.ajm*)*(void**)b;
		*(void**)b = *(void**)_Right;
		*(void**)_Right = ptr;
		uint count = (uint)((int*)b)[1];
		((int*)b)[1] = ((int*)_Right)[1];
		((int*)_Right)[1] = (int)count;
	}

	internal static unsafe void kbp(std.aje* b, std.aje* _Right)
	{
		// Swaps the head pointer and the count in the second word between the two objects, with no
		// allocation.
		std.ajn* ptr = (std.ajn*)*(void**)b;
		*(void**)b = *(void**)_Right;
		*(void**)_Right = ptr;
		uint count = (uint)((int*)b)[1];
		((int*)b)[1] = ((int*)_Right)[1];
		((int*)_Right)[1] = (int)count;
	}
}
