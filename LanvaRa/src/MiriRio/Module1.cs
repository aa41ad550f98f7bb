/*
 * Thin helpers that work on native objects purely through raw byte offsets. They cover chunked
 * serialization of fixed-size element arrays through lfu and lft, teardown of tree nodes and
 * pointer vectors, date comparisons with a tolerance, a bounded memory copy, color lookups, and
 * progress messages to the main window. Most of the code is field getters and setters for grid
 * cells and a grid control. Nothing here keeps state; each method reads or writes only the memory
 * it is handed, so every pointer must address an object laid out as the offsets assume. Order
 * matters inside a few methods, such as EnableSelection calling hng around its flag write and
 * CreateGridCell finishing construction before it hands the cell out.
 */
using System;
using System.Runtime.InteropServices;

namespace MiriRio
{
    internal partial class Module1
    {
        /// <summary>
        /// Moves nCount 16-byte elements through the archive in chunks of at most 0x7ffffff
        /// elements, so a chunk's byte count (at most 0x7ffffff0) stays within a uint. The
        /// direction follows bit 0 of the int at offset 24 of the archive. Clear sends each chunk
        /// to lfu; set takes it from lft and requires the full byte count back. Example: nCount 3
        /// makes one call with 48 bytes.
        /// </summary>
        internal unsafe static void SerializeElements(CArchive* ar, TY_EVAL_UNIT* pElements, int nCount)
        {
            // A null buffer is accepted only when nothing is to be moved; with nCount 0 both loops
            // are skipped.
            if (nCount != 0 && pElements == null)
            {
                AfxThrowInvalidArgException();
            }
            uint num = (uint)nCount;
            TY_EVAL_UNIT* ptr = pElements;
            if ((*(int*)((byte*)ar + 24) & 1) == 0)
            {
                while (num > 0)
                {
                    // Cap the chunk by element count before multiplying, so len * 0x10 cannot wrap
                    // the uint.
                    uint len = num >= 0x7ffffff ? 0x7ffffffu : num;
                    uint num2 = len * 0x10;
                    lfu(ar, ptr, num2);
                    num -= len;
                    // The pointer is stepped in bytes through a byte cast, so it advances by num2
                    // and not by len.
                    ptr = (TY_EVAL_UNIT*)((byte*)ptr + num2);
                }
            }
            else
            {
                while (num > 0)
                {
                    uint len = num >= 0x7ffffff ? 0x7ffffffu : num;
                    uint num2 = len * 0x10;
                    // A short count from lft ends the transfer with an archive exception of code
                    // 3.
                    if (lft(ar, ptr, num2) != num2)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    num -= len;
                    ptr = (TY_EVAL_UNIT*)((byte*)ptr + num2);
                }
            }
        }

        /// <summary>
        /// Byte overload: the element size is 1, so a chunk is up to 0x7fffffff bytes and needs no
        /// multiplication. Example: nCount 10 makes a single lfu or lft call with 10. The null and
        /// direction rules match the 16-byte overload.
        /// </summary>
        internal unsafe static void SerializeElements(CArchive* ar, byte* pElements, int nCount)
        {
            if (nCount != 0 && pElements == null)
            {
                AfxThrowInvalidArgException();
            }
            uint num = (uint)nCount;
            byte* ptr = pElements;
            if ((*(int*)((byte*)ar + 24) & 1) == 0)
            {
                while (num > 0)
                {
                    uint len = num >= 0x7fffffff ? 0x7fffffffu : num;
                    lfu(ar, ptr, len);
                    num -= len;
                    ptr += len;
                }
            }
            else
            {
                while (num > 0)
                {
                    uint len = num >= 0x7fffffff ? 0x7fffffffu : num;
                    if (lft(ar, ptr, len) != len)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    num -= len;
                    ptr += len;
                }
            }
        }

        /// <summary>
        /// Copies _Source into _Destination with a fixed capacity of 10 wide chars, terminator
        /// included, through wcscpy_s, and returns its error code (0 on success). The destination
        /// must really hold 10 chars, and a source of 10 or more chars fails.
        /// </summary>
        internal unsafe static int CopyFixedString(a.ir* _Destination, char* _Source)
        {
            return wcscpy_s((char*)_Destination, 10u, _Source);
        }

        /// <summary>
        /// Same scheme for 80-byte elements, with a cap of 0x199999d elements per chunk. Example:
        /// nCount 2 gives one chunk of 160 bytes.
        /// </summary>
        internal unsafe static void SerializeElements(CArchive* ar, CDataSet* pElements, int nCount)
        {
            if (nCount != 0 && pElements == null)
            {
                AfxThrowInvalidArgException();
            }
            uint num = (uint)nCount;
            CDataSet* set = pElements;
            if ((*(int*)((byte*)ar + 24) & 1) == 0)
            {
                while (num > 0)
                {
                    uint len = num >= 0x199999d ? 0x199999du : num;
                    uint num2 = len * 80;
                    lfu(ar, set, num2);
                    num -= len;
                    set = (CDataSet*)((byte*)set + num2);
                }
            }
            else
            {
                while (num > 0)
                {
                    uint len = num >= 0x199999d ? 0x199999du : num;
                    uint num2 = len * 80;
                    if (lft(ar, set, num2) != num2)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    num -= len;
                    set = (CDataSet*)((byte*)set + num2);
                }
            }
        }

        /// <summary>
        /// Same scheme for 4-byte elements. The cap of 0x1fffffff elements keeps a chunk at no more
        /// than 0x7ffffffc bytes.
        /// </summary>
        internal unsafe static void SerializeElements(CArchive* ar, ENUM_PANE* pElements, int nCount)
        {
            if (nCount != 0 && pElements == null)
            {
                AfxThrowInvalidArgException();
            }
            uint num = (uint)nCount;
            ENUM_PANE* pane = pElements;
            if ((*(int*)((byte*)ar + 24) & 1) == 0)
            {
                while (num > 0)
                {
                    uint len = num >= 0x1fffffff ? 0x1fffffffu : num;
                    lfu(ar, pane, len * 4);
                    num -= len;
                    pane = (ENUM_PANE*)((byte*)pane + len * 4);
                }
            }
            else
            {
                while (num > 0)
                {
                    uint len = num >= 0x1fffffff ? 0x1fffffffu : num;
                    uint num3 = len * 4;
                    if (lft(ar, pane, num3) != num3)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    num -= len;
                    pane = (ENUM_PANE*)((byte*)pane + len * 4);
                }
            }
        }

        /// <summary>
        /// Frees a subtree of 24-byte nodes. While a node's byte at offset 13 is zero, it recurses
        /// into the node pointer at offset 8, moves on to the pointer at offset 0 and frees the
        /// node it left. Recursion depth follows only the offset-8 links; the offset-0 side is
        /// walked by the loop. A node whose offset-13 byte is nonzero ends the walk and is not
        /// freed. tree and _Al are not read.
        /// </summary>
        internal unsafe static void EraseTree(std.sp* tree, std.sq* _Al, std.ti* _Rootnode)
        {
            while (*((sbyte*)_Rootnode + 13) == 0)
            {
                EraseTree(tree, _Al, (std.ti*)*(int*)((byte*)_Rootnode + 8));
                // The node is saved before _Rootnode moves, because the next pointer must be read
                // from it before delete releases it.
                std.ti* node = _Rootnode;
                _Rootnode = (std.ti*)*(int*)_Rootnode;
                delete(node, 24u);
            }
        }

        /// <summary>
        /// Same walk as the 24-byte version, for nodes deleted as 128 bytes.
        /// </summary>
        internal unsafe static void EraseTree(std.ss* tree, std.su* _Al, std.tj* _Rootnode)
        {
            while (*((sbyte*)_Rootnode + 13) == 0)
            {
                EraseTree(tree, _Al, (std.tj*)*(int*)((byte*)_Rootnode + 8));
                std.tj* node = _Rootnode;
                _Rootnode = (std.tj*)*(int*)_Rootnode;
                delete(node, 128u);
            }
        }

        /// <summary>
        /// Calls lgy on each 4-byte slot from the pointer stored at offset 0 up to, but not
        /// including, the pointer at offset 4. When the two are equal nothing is called. The
        /// storage itself is not released here.
        /// </summary>
        internal unsafe static void DestroyElements(std.tk* vector)
        {
            CDataType* end = (CDataType*)*(int*)((byte*)vector + 4);
            for (CDataType* typeAx = (CDataType*)*(int*)vector; typeAx != end; typeAx = (CDataType*)((byte*)typeAx + 4))
            {
                lgy(typeAx);
            }
        }

        /// <summary>
        /// Same walk as the CDataType version, calling lpq on each 4-byte slot.
        /// </summary>
        internal unsafe static void DestroyElements(std.tl* vector)
        {
            CDataSample* end = (CDataSample*)*(int*)((byte*)vector + 4);
            for (CDataSample* sampleAx = (CDataSample*)*(int*)vector; sampleAx != end; sampleAx = (CDataSample*)((byte*)sampleAx + 4))
            {
                lpq(sampleAx);
            }
        }

        /// <summary>
        /// Passes all arguments to MessageBoxW unchanged and returns its result.
        /// </summary>
        internal unsafe static int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
        {
            return MessageBoxW(hWnd, lpText, lpCaption, uType);
        }

        /// <summary>
        /// Checks nIndex against the count at offset 8, then computes the element address as the
        /// base pointer at offset 4 plus nIndex * 4. Example: nIndex 2 with base B gives B + 8. A
        /// negative index or one at or beyond the count throws; the null return follows only that
        /// throw call.
        /// </summary>
        internal unsafe static ATL.di* ElementAt(CStringArray* array, int nIndex)
        {
            if ((nIndex >= 0) && (nIndex < *(int*)((byte*)array + 8)))
            {
                return (ATL.di*)(nIndex * 4 + *(int*)((byte*)array + 4));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Reads the count at offset 8 before calling lra and passes that same count as the index.
        /// For an array of 3, the element is passed with index 3 and 3 is returned.
        /// </summary>
        internal unsafe static int Add(CStringArray* array, ATL.di* newElement)
        {
            int _nSize = *(int*)((byte*)array + 8);
            lra(array, _nSize, newElement);
            return _nSize;
        }

        /// <summary>
        /// Same as the ATL.di overload, for a raw wide string.
        /// </summary>
        internal unsafe static int Add(CStringArray* array, char* newElement)
        {
            int _nSize = *(int*)((byte*)array + 8);
            lra(array, _nSize, newElement);
            return _nSize;
        }

        /// <summary>
        /// True only when the int at offset 8 is 0 on both sides and the first value, mapped as
        /// below, is strictly greater than the second.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IsLater(ATL.COleDateTime* dateTime, ATL.COleDateTime* date)
        {
            if ((*(int*)((byte*)dateTime + 8) == 0) && (0 == *(int*)((byte*)date + 8)))
            {
                double y;
                double num = *((double*)dateTime);
                // Values above the small negative tolerance are used as they are. Below it, the
                // fraction is mirrored around the integer part so that values within one negative
                // day compare as their fraction grows. -1.25 has ceiling -1, giving -1 - (-0.25) =
                // -0.75, while -1.75 gives -0.25.
                if (num > -5.787037037037037e-06)
                {
                    y = num;
                }
                else
                {
                    double num3 = Math.Ceiling(num);
                    y = num3 - (num - num3);
                }
                double x;
                double num2 = *((double*)date);
                if (num2 > -5.787037037037037e-06)
                {
                    x = num2;
                }
                else
                {
                    double num4 = Math.Ceiling(num2);
                    x = num4 - (num2 - num4);
                }
                return y > x;
            }
            // A nonzero int at offset 8 on either side returns false, whatever the doubles hold.
            return false;
        }

        /// <summary>
        /// Stores left, top, right and bottom at offsets 0, 4, 8 and 12, and returns rect so calls
        /// can be chained.
        /// </summary>
        internal unsafe static CRect* InitRect(CRect* rect, int l, int t, int r, int b)
        {
            *((int*)rect) = l;
            *((int*)((byte*)rect + 4)) = t;
            *((int*)((byte*)rect + 8)) = r;
            *((int*)((byte*)rect + 12)) = b;
            return rect;
        }

        /// <summary>
        /// Zeroes all four coordinates and returns rect.
        /// </summary>
        internal unsafe static CRect* InitRect(CRect* rect)
        {
            *((int*)rect) = 0;
            *((int*)((byte*)rect + 4)) = 0;
            *((int*)((byte*)rect + 8)) = 0;
            *((int*)((byte*)rect + 12)) = 0;
            return rect;
        }

        /// <summary>
        /// Equal when the ints at offset 8 match and either both are 0 with doubles strictly inside
        /// the tolerance, or both are 2. Example: values 1.0 and 1.000005 with both ints 0 differ
        /// by 0.000005 &lt; 5.787e-06, giving true. Both ints 1 gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool AreEqual(ATL.COleDateTime* dateTime, ATL.COleDateTime* date)
        {
            int num = *(int*)((byte*)dateTime + 8);
            if (num == *(int*)((byte*)date + 8))
            {
                if (num == 0)
                {
                    double num2 = *((double*)dateTime);
                    double num4 = *((double*)date);
                    if (((num2 + 5.787037037037037e-06) > num4) && ((num2 - 5.787037037037037e-06) < num4))
                    {
                        return true;
                    }
                    return false;
                }
                return num == 2;
            }
            return false;
        }

        /// <summary>
        /// Placement-delete counterpart; it releases nothing.
        /// </summary>
        internal unsafe static void delete(void* A_0, void* A_1, j.__clr_placement_new_t A_2)
        {
        }

        /// <summary>
        /// The checks run in this order. A zero _SourceSize returns 0 before either pointer is
        /// looked at, so null pointers pass when nothing is copied. A null pointer sets errno to 22
        /// (EINVAL), calls the invalid-parameter handler and returns 22. A destination smaller than
        /// the source sets 34 (ERANGE) the same way. Example: a destination of 8 and a source of 12
        /// return 34 with nothing copied. memmove handles overlapping ranges.
        /// </summary>
        internal unsafe static int SafeCopy(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
        {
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
        /// Calls fox on the member at offset 12 and foy on the member at offset 32, each with 0 and
        /// -1.
        /// </summary>
        internal unsafe static void ResetLists(GraphDocHelper* helper)
        {
            fox((jc*)((byte*)helper + 12), 0, -1);
            foy((jd*)((byte*)helper + 32), 0, -1);
        }

        internal unsafe static int HasItemsForPlot(GraphDocHelper* helper, CPlot* Plot)
        {
            // The int at plot+148 chooses between the ints at helper+20 and helper+40. These sit 8
            // bytes into the two members that ResetLists passes to fox and foy. The result is
            // normalised to 1 or 0.
            int num2 = (*(int*)((byte*)Plot + 148) == 0) ? *(int*)((byte*)helper + 20) : *(int*)((byte*)helper + 40);
            return (num2 != 0) ? 1 : 0;
        }

        /// <summary>
        /// Returns Windows COLORREF values, with red in the low byte and blue in the third byte:
        /// RED gives 0xff and BLUE gives 0xff0000.
        /// </summary>
        internal static uint GetColorValue(ENUM_COLOR eColor)
        {
            switch (eColor)
            {
                case ENUM_COLOR.BLACK:
                    return 0;

                case ENUM_COLOR.BLUE:
                    return 0xff0000;

                case ENUM_COLOR.GREEN:
                    return 0xff00;

                case ENUM_COLOR.CYAN:
                    return 0xffff00;

                case ENUM_COLOR.RED:
                    return 0xff;

                case ENUM_COLOR.MAGENTA:
                    return 0xff00ff;

                case ENUM_COLOR.YELLOW:
                    return 0xffff;

                case ENUM_COLOR.WHITE:
                    return 0xffffff;

                case ENUM_COLOR.DARK_BLUE:
                    return 0x800000;

                case ENUM_COLOR.DARK_GREEN:
                    return 0x8000;

                case ENUM_COLOR.DARK_CYAN:
                    return 0x808000;

                case ENUM_COLOR.DARK_RED:
                    return 0x80;

                case ENUM_COLOR.DARK_MAGENTA:
                    return 0x800080;

                case ENUM_COLOR.DARK_YELLOW:
                    return 0x8080;

                case ENUM_COLOR.GRAY:
                    return 0x808080;

                case ENUM_COLOR.SILVER:
                    return 0xc0c0c0;

                case ENUM_COLOR.MONEY_GREEN:
                    return 0xc0dcc0;

                case ENUM_COLOR.SKY_BLUE:
                    return 0xf0caa6;

                case ENUM_COLOR.CREAM:
                    return 0xf0fbff;

                case ENUM_COLOR.MEDIUM_GRAY:
                    return 0xa4a0a0;
            }
            // Any value not listed falls through to 0, the same result as BLACK.
            return 0;
        }

        /// <summary>
        /// Gives white for the dark entries and black for the light ones.
        /// </summary>
        internal static uint GetContrastColorValue(ENUM_COLOR eColor)
        {
            switch (eColor)
            {
                case ENUM_COLOR.BLACK:
                case ENUM_COLOR.BLUE:
                case ENUM_COLOR.MAGENTA:
                case ENUM_COLOR.DARK_BLUE:
                case ENUM_COLOR.DARK_GREEN:
                case ENUM_COLOR.DARK_CYAN:
                case ENUM_COLOR.DARK_RED:
                case ENUM_COLOR.DARK_MAGENTA:
                case ENUM_COLOR.DARK_YELLOW:
                case ENUM_COLOR.GRAY:
                    return 0xffffff;

                case ENUM_COLOR.GREEN:
                case ENUM_COLOR.CYAN:
                case ENUM_COLOR.RED:
                case ENUM_COLOR.YELLOW:
                case ENUM_COLOR.WHITE:
                case ENUM_COLOR.SILVER:
                case ENUM_COLOR.MONEY_GREEN:
                case ENUM_COLOR.SKY_BLUE:
                case ENUM_COLOR.CREAM:
                case ENUM_COLOR.MEDIUM_GRAY:
                    return 0;
            }
            // Values not listed get gray 0x808080, unlike GetColorValue, whose fallback is 0.
            return 0x808080;
        }

        /// <summary>
        /// Sends message 0x8096 with wParam 1 and the percentage to the window handle stored at
        /// offset 32 of the main window. bCancel is cleared first and set true when the reply is
        /// nonzero. With no main window, bCancel keeps whatever the caller put there.
        /// </summary>
        internal unsafe static void ReportProgress(int iPercentage, bool* bCancel)
        {
            if (AfxGetMainWnd() != null)
            {
                *bCancel = false;
                if (SendMessageW((HWND__*)*(int*)((byte*)AfxGetMainWnd() + 32), 0x8096, 1, iPercentage) != 0)
                {
                    *bCancel = true;
                }
            }
        }

        /// <summary>
        /// Same message as the cancelable overload; the reply is ignored.
        /// </summary>
        internal unsafe static void ReportProgress(int iPercentage)
        {
            if (AfxGetMainWnd() != null)
            {
                SendMessageW((HWND__*)*(int*)((byte*)AfxGetMainWnd() + 32), 0x8096, 1,
                    iPercentage);
            }
        }

        /// <summary>
        /// Sends 0x8096 with wParam 3 and lParam 0 to the same handle; nothing happens when there
        /// is no main window.
        /// </summary>
        internal unsafe static void EndProgress()
        {
            if (AfxGetMainWnd() != null)
            {
                SendMessageW((HWND__*)*(int*)((byte*)AfxGetMainWnd() + 32), 0x8096, 3, 0);
            }
        }

        /// <summary>
        /// Compares the raw doubles with an inclusive tolerance bzw and ignores the ints at offset
        /// 8, unlike AreEqual.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IsSameTime(ATL.COleDateTime* dValue1, ATL.COleDateTime* dValue2)
        {
            return Math.Abs(*((double*)dValue1) - *((double*)dValue2)) <= bzw;
        }

        /// <summary>
        /// Returns true; none of the arguments is read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ValidatePlotDataset(CPlotDataset* ds, sbyte* file, int line)
        {
            return true;
        }

        /// <summary>
        /// Returns true; none of the arguments is read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ValidateComputeSet(CComputeSet* cs, sbyte* file, int line)
        {
            return true;
        }

        /// <summary>
        /// Loops over the count at offset 264 without reading any element. For indices 0 to count-1
        /// the range test inside cannot hold, and num2 stays true, so the result is true for any
        /// count, zero or negative included.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool ValidatePlot(CPlot* plot, sbyte* file, int line)
        {
            bool num2 = true;
            bool num = true;
            int count = *(int*)((byte*)plot + 264);
            for (int index = 0; index < count; index++)
            {
                if ((index < 0) || (index >= count))
                {
                    AfxThrowInvalidArgException();
                    break;
                }
                num &= num2;
            }
            return num;
        }

        /// <summary>
        /// Replaces the whole state word at offset 4. Flags combine by OR, for example 1 | 2 for a
        /// cell that is both focused and selected.
        /// </summary>
        internal unsafe static void SetState(CGridCellBase* cell, uint nState)
        {
            *(int*)((byte*)cell + 4) = (int)nState;
        }

        internal unsafe static uint GetState(CGridCellBase* cell)
        {
            return (uint)(*(int*)((byte*)cell + 4));
        }

        /// <summary>
        /// The state tests return the masked bit itself, not 1. The bits are 1 focused, 2 selected,
        /// 4 drop-highlighted, 8 read-only, 0x10 fixed, 0x20 fixed row, 0x40 fixed column and 0x80
        /// modified. IsFixedCol returns 0x40 when set, so compare results with zero, never with 1.
        /// </summary>
        internal unsafe static int IsFocused(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 1;
        }

        internal unsafe static int IsFixed(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 0x10;
        }

        internal unsafe static int IsFixedCol(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 0x40;
        }

        internal unsafe static int IsFixedRow(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 0x20;
        }

        internal unsafe static int IsSelected(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 2;
        }

        internal unsafe static int IsReadOnly(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 8;
        }

        internal unsafe static int IsModified(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 0x80;
        }

        internal unsafe static int IsDropHighlighted(CGridCellBase* cell)
        {
            return (*(int*)((byte*)cell + 4)) & 4;
        }

        /// <summary>
        /// Passes the string member at offset 8 and szText to lef.
        /// </summary>
        internal unsafe static void SetText(CGridCell* cell, char* szText)
        {
            lef((ATL.di*)((byte*)cell + 8), szText);
        }

        internal unsafe static void SetImage(CGridCell* cell, int nImage)
        {
            *(int*)((byte*)cell + 0x10) = nImage;
        }

        internal unsafe static void SetData(CGridCell* cell, int lParam)
        {
            *(int*)((byte*)cell + 12) = lParam;
        }

        /// <summary>
        /// The pointer is stored as a 32-bit int at 0x2c, like every pointer field here, so the
        /// layout assumes 4-byte pointers.
        /// </summary>
        internal unsafe static void SetGrid(CGridCell* cell, CGridCtrl* pGrid)
        {
            *(int*)((byte*)cell + 0x2c) = (int)pGrid;
        }

        internal unsafe static void SetFormat(CGridCell* cell, uint nFormat)
        {
            *(int*)((byte*)cell + 20) = (int)nFormat;
        }

        internal unsafe static void SetTextClr(CGridCell* cell, uint clr)
        {
            *(int*)((byte*)cell + 0x18) = (int)clr;
        }

        internal unsafe static void SetBackClr(CGridCell* cell, uint clr)
        {
            *(int*)((byte*)cell + 0x1c) = (int)clr;
        }

        internal unsafe static void SetMargin(CGridCell* cell, uint nMargin)
        {
            *(int*)((byte*)cell + 0x24) = (int)nMargin;
        }

        internal unsafe static CWnd* GetEditWnd(CGridCell* cell)
        {
            return (CWnd*)*(int*)((byte*)cell + 0x30);
        }

        /// <summary>
        /// Does nothing; no coordinates are stored.
        /// </summary>
        internal unsafe static void SetCoords(CGridCell* cell, int A_0, int A_1)
        {
        }

        internal unsafe static int GetImage(CGridCell* cell)
        {
            return *(int*)((byte*)cell + 0x10);
        }

        internal unsafe static int GetData(CGridCell* cell)
        {
            return *(int*)((byte*)cell + 12);
        }

        internal unsafe static CGridCtrl* GetGrid(CGridCell* cell)
        {
            return (CGridCtrl*)*(int*)((byte*)cell + 0x2c);
        }

        internal unsafe static uint GetTextClr(CGridCell* cell)
        {
            return (uint)(*(int*)((byte*)cell + 0x18));
        }

        internal unsafe static uint GetBackClr(CGridCell* cell)
        {
            return (uint)(*(int*)((byte*)cell + 0x1c));
        }

        /// <summary>
        /// Returns the raw int at offset 40, not a normalised 0 or 1.
        /// </summary>
        internal unsafe static int IsEditing(CGridCell* cell)
        {
            return *(int*)((byte*)cell + 40);
        }

        /// <summary>
        /// Returns 1 when the pointer at 0x20 is null and 0 otherwise.
        /// </summary>
        internal unsafe static int IsDefaultFont(CGridCell* cell)
        {
            return (*(int*)((byte*)cell + 0x20) == 0) ? 1 : 0;
        }

        /// <summary>
        /// The default-cell style lives at 0x44; width and height are at 0x34 and 0x38.
        /// </summary>
        internal unsafe static uint GetStyle(CGridDefaultCell* cell)
        {
            return (uint)(*(int*)((byte*)cell + 0x44));
        }

        internal unsafe static void SetStyle(CGridDefaultCell* cell, uint dwStyle)
        {
            *(int*)((byte*)cell + 0x44) = (int)dwStyle;
        }

        internal unsafe static int GetWidth(CGridDefaultCell* cell)
        {
            return *(int*)((byte*)cell + 0x34);
        }

        internal unsafe static int GetHeight(CGridDefaultCell* cell)
        {
            return *(int*)((byte*)cell + 0x38);
        }

        internal unsafe static void SetWidth(CGridDefaultCell* cell, int nWidth)
        {
            *(int*)((byte*)cell + 0x34) = nWidth;
        }

        internal unsafe static void SetHeight(CGridDefaultCell* cell, int nHeight)
        {
            *(int*)((byte*)cell + 0x38) = nHeight;
        }

        /// <summary>
        /// ORs in 8, the bit IsReadOnly tests, so a default cell always reads as read-only whatever
        /// is stored at offset 4.
        /// </summary>
        internal unsafe static uint GetState(CGridDefaultCell* cell)
        {
            return (uint)((*(int*)((byte*)cell + 4)) | 8);
        }

        /// <summary>
        /// Grid counts sit at 0x120 for rows, 0x124 for columns, 0x128 for fixed rows and 300
        /// (0x12c) for fixed columns.
        /// </summary>
        internal unsafe static int GetRowCount(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x120);
        }

        internal unsafe static int GetFixedRowCount(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x128);
        }

        internal unsafe static int GetColumnCount(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x124);
        }

        internal unsafe static int GetFixedColumnCount(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 300);
        }

        /// <summary>
        /// SetGridBkColor and SetBkColor both write 0x90, and the line-color pairs share 0x94, so
        /// either name reads what the other wrote.
        /// </summary>
        internal unsafe static void SetGridBkColor(CGridCtrl* grid, uint clr)
        {
            *(int*)((byte*)grid + 0x90) = (int)clr;
        }

        internal unsafe static uint GetGridBkColor(CGridCtrl* grid)
        {
            return (uint)(*(int*)((byte*)grid + 0x90));
        }

        internal unsafe static void SetGridLineColor(CGridCtrl* grid, uint clr)
        {
            *(int*)((byte*)grid + 0x94) = (int)clr;
        }

        internal unsafe static uint GetGridLineColor(CGridCtrl* grid)
        {
            return (uint)(*(int*)((byte*)grid + 0x94));
        }

        internal unsafe static void SetTitleTipBackClr(CGridCtrl* grid, uint clr)
        {
            *(int*)((byte*)grid + 0xa8) = (int)clr;
        }

        internal unsafe static uint GetTitleTipBackClr(CGridCtrl* grid)
        {
            return (uint)(*(int*)((byte*)grid + 0xa8));
        }

        internal unsafe static void SetTitleTipTextClr(CGridCtrl* grid, uint clr)
        {
            *(int*)((byte*)grid + 0xac) = (int)clr;
        }

        internal unsafe static uint GetTitleTipTextClr(CGridCtrl* grid)
        {
            return (uint)(*(int*)((byte*)grid + 0xac));
        }

        /// <summary>
        /// Same field as SetGridLineColor.
        /// </summary>
        internal unsafe static void SetLineColor(CGridCtrl* grid, uint clr)
        {
            *(int*)((byte*)grid + 0x94) = (int)clr;
        }

        internal unsafe static uint GetLineColor(CGridCtrl* grid)
        {
            return (uint)(*(int*)((byte*)grid + 0x94));
        }

        /// <summary>
        /// Same field as SetGridBkColor.
        /// </summary>
        internal unsafe static void SetBkColor(CGridCtrl* grid, uint clr)
        {
            *(int*)((byte*)grid + 0x90) = (int)clr;
        }

        internal unsafe static uint GetBkColor(CGridCtrl* grid)
        {
            return (uint)(*(int*)((byte*)grid + 0x90));
        }

        internal unsafe static int GetColumnOffset(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x304);
        }

        internal unsafe static int GetCellPadding(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xb0);
        }

        internal unsafe static void SetImageList(CGridCtrl* grid, CImageList* pList)
        {
            *(int*)((byte*)grid + 0x28c) = (int)pList;
        }

        internal unsafe static CImageList* GetImageList(CGridCtrl* grid)
        {
            return (CImageList*)*(int*)((byte*)grid + 0x28c);
        }

        internal unsafe static int IsModified(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xbc);
        }

        internal unsafe static void SetEditable(CGridCtrl* grid, int bEditable)
        {
            *(int*)((byte*)grid + 0xc0) = bEditable;
        }

        internal unsafe static int IsEditable(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xc0);
        }

        internal unsafe static int GetListMode(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xcc);
        }

        internal unsafe static void SetSingleRowSelection(CGridCtrl* grid, int bSing)
        {
            *(int*)((byte*)grid + 0xd0) = bSing;
        }

        /// <summary>
        /// A bitwise AND of the flag at 0xd0 with the list mode at 0xcc, nonzero only when the two
        /// share a bit. Flags 1 and 1 give 1; 1 and 0 give 0; 1 and 2 also give 0.
        /// </summary>
        internal unsafe static int GetSingleRowSelection(CGridCtrl* grid)
        {
            return (*(int*)((byte*)grid + 0xd0)) & (*(int*)((byte*)grid + 0xcc));
        }

        internal unsafe static void SetSingleColSelection(CGridCtrl* grid, int bSing)
        {
            *(int*)((byte*)grid + 0xd4) = bSing;
        }

        /// <summary>
        /// Unlike the row getter, this one does not consult list mode.
        /// </summary>
        internal unsafe static int GetSingleColSelection(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xd4);
        }

        /// <summary>
        /// hng runs once with the old flag at offset 220 still in place and once with the new one,
        /// so the write has to stay between the two calls.
        /// </summary>
        internal unsafe static void EnableSelection(CGridCtrl* grid, int bEnable)
        {
            hng(grid);
            *(int*)((byte*)grid + 220) = bEnable;
            hng(grid);
        }

        internal unsafe static int IsSelectable(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 220);
        }

        internal unsafe static void SetFixedColumnSelection(CGridCtrl* grid, int bSelect)
        {
            *(int*)((byte*)grid + 0xe4) = bSelect;
        }

        internal unsafe static int GetFixedColumnSelection(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xe4);
        }

        internal unsafe static void SetFixedRowSelection(CGridCtrl* grid, int bSelect)
        {
            *(int*)((byte*)grid + 0xe0) = bSelect;
        }

        internal unsafe static int GetFixedRowSelection(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xe0);
        }

        internal unsafe static void SetAllowDraw(CGridCtrl* grid, int bAllow)
        {
            *(int*)((byte*)grid + 200) = bAllow;
        }

        internal unsafe static int GetAllowDraw(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 200);
        }

        internal unsafe static void SetRowResize(CGridCtrl* grid, int bResize)
        {
            *(int*)((byte*)grid + 0x2ec) = bResize;
        }

        internal unsafe static int GetRowResize(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x2ec);
        }

        internal unsafe static void SetColumnResize(CGridCtrl* grid, int bResize)
        {
            *(int*)((byte*)grid + 0x2f0) = bResize;
        }

        internal unsafe static int GetColumnResize(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x2f0);
        }

        internal unsafe static void SetHeaderSort(CGridCtrl* grid, int bSortOnClick)
        {
            *(int*)((byte*)grid + 0xe8) = bSortOnClick;
        }

        internal unsafe static int GetHeaderSort(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xe8);
        }

        internal unsafe static void SetHandleTabKey(CGridCtrl* grid, int bHandleTab)
        {
            *(int*)((byte*)grid + 0xec) = bHandleTab;
        }

        internal unsafe static int GetHandleTabKey(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xec);
        }

        internal unsafe static void SetDoubleBuffering(CGridCtrl* grid, int bBuffer)
        {
            *(int*)((byte*)grid + 240) = bBuffer;
        }

        internal unsafe static int GetDoubleBuffering(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 240);
        }

        internal unsafe static void EnableTitleTips(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 0xf4) = bEnable;
        }

        internal unsafe static int GetTitleTips(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xf4);
        }

        /// <summary>
        /// The sort column at 0x45c has no setter here; only the ascending flag at 0x458 can be
        /// written.
        /// </summary>
        internal unsafe static int GetSortColumn(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x45c);
        }

        internal unsafe static void SetSortAscending(CGridCtrl* grid, int bAscending)
        {
            *(int*)((byte*)grid + 0x458) = bAscending;
        }

        internal unsafe static int GetSortAscending(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x458);
        }

        internal unsafe static void SetTrackFocusCell(CGridCtrl* grid, int bTrack)
        {
            *(int*)((byte*)grid + 0x114) = bTrack;
        }

        internal unsafe static int GetTrackFocusCell(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x114);
        }

        internal unsafe static void SetFrameFocusCell(CGridCtrl* grid, int bFrame)
        {
            *(int*)((byte*)grid + 280) = bFrame;
        }

        internal unsafe static int GetFrameFocusCell(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 280);
        }

        internal unsafe static void SetAutoSizeStyle(CGridCtrl* grid, int nStyle)
        {
            *(int*)((byte*)grid + 0x11c) = nStyle;
        }

        internal unsafe static int GetAutoSizeStyle(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x11c);
        }

        internal unsafe static void EnableDragAndDrop(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 0x100) = bEnable;
        }

        internal unsafe static int GetDragAndDrop(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x100);
        }

        internal unsafe static void EnableHiddenColUnhide(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 260) = bEnable;
        }

        internal unsafe static int GetHiddenColUnhide(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 260);
        }

        internal unsafe static void EnableHiddenRowUnhide(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 0x108) = bEnable;
        }

        internal unsafe static int GetHiddenRowUnhide(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x108);
        }

        internal unsafe static void EnableColumnHide(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 0x10c) = bEnable;
        }

        internal unsafe static int GetColumnHide(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x10c);
        }

        internal unsafe static int GetShadedPrintOut(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x490);
        }

        internal unsafe static int GetVirtualMode(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x84);
        }

        internal unsafe static void SetVirtualMode(CGridCtrl* grid, int bMode)
        {
            *(int*)((byte*)grid + 0x84) = bMode;
        }

        /// <summary>
        /// Passes the string member at 0x484 and the new title to lef; the subtitle uses 0x488 in
        /// the same way.
        /// </summary>
        internal unsafe static void SetPrintTitle(CGridCtrl* grid, ATL.di* strTitle)
        {
            lef((ATL.di*)((byte*)grid + 0x484), strTitle);
        }

        internal unsafe static void SetPrintSubTitle(CGridCtrl* grid, ATL.di* strSubTitle)
        {
            lef((ATL.di*)((byte*)grid + 0x488), strSubTitle);
        }

        internal unsafe static void SetFocusCell(CGridCtrl* grid, CCellID* cell)
        {
            // Passes the CCellID's int at offset 0 and then its int at offset 4 to hha.
            hha(grid, *(int*)cell, *(int*)((byte*)cell + 4));
        }

        internal unsafe static void EnableWysiwygPrinting(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 0xfc) = bEnable;
        }

        internal unsafe static int GetWysiwygPrinting(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0xfc);
        }

        internal unsafe static void EnableRowHide(CGridCtrl* grid, int bEnable)
        {
            *(int*)((byte*)grid + 0x464) = bEnable;
        }

        internal unsafe static int GetRowHide(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x464);
        }

        /// <summary>
        /// Returns the mode that was in place so the caller can restore it later.
        /// </summary>
        internal unsafe static int SetMouseMode(CGridCtrl* grid, int nMode)
        {
            int num = *(int*)((byte*)grid + 0x2a4);
            *(int*)((byte*)grid + 0x2a4) = nMode;
            return num;
        }

        internal unsafe static int GetMouseMode(CGridCtrl* grid)
        {
            return *(int*)((byte*)grid + 0x2a4);
        }

        /// <summary>
        /// Normalised to 1 or 0, unlike the cell bit tests. Vertical lines test bit 2 of the int at
        /// 0xf8; horizontal lines test bit 1.
        /// </summary>
        internal unsafe static int IsVertGridLines(CGridCtrl* grid)
        {
            return (((*(int*)((byte*)grid + 0xf8)) & 2) > 0) ? 1 : 0;
        }

        internal unsafe static int IsHorzGridLines(CGridCtrl* grid)
        {
            return (((*(int*)((byte*)grid + 0xf8)) & 1) > 0) ? 1 : 0;
        }

        internal unsafe static void ResetSelection(CGridCtrl* grid)
        {
            // Calls hko with four zeros.
            hko(grid, 0, 0, 0, 0);
        }

        /// <summary>
        /// Returns the address of one of four default cells embedded in the grid, spaced 0x48 bytes
        /// apart. 0x164 is neither fixed, 0x1ac fixed column only, 0x1f4 fixed row only and 0x23c
        /// both. The result points inside the grid object and lives only as long as the grid does.
        /// </summary>
        internal unsafe static CGridCellBase* GetDefaultCell(CGridCtrl* grid, int bFixedRow, int bFixedCol)
        {
            if (bFixedRow != 0)
            {
                if (bFixedCol != 0)
                {
                    return (CGridCellBase*)((byte*)grid + 0x23c);
                }
                return (CGridCellBase*)((byte*)grid + 0x1f4);
            }
            if (bFixedCol != 0)
            {
                return (CGridCellBase*)((byte*)grid + 0x1ac);
            }
            return (CGridCellBase*)((byte*)grid + 0x164);
        }

        internal unsafe static void DestroyDispInfo(tagGV_DISPINFO* info)
        {
            // The item is embedded at offset 12 of info, so this does the same as DestroyItem on
            // that item: lep on the string at item+0x84.
            _GV_ITEM* item = (_GV_ITEM*)((byte*)info + 12);
            lep((ATL.di*)((byte*)item + 0x84));
        }

        internal unsafe static void DestroyItem(_GV_ITEM* item)
        {
            lep((ATL.di*)((byte*)item + 0x84));
        }

        /// <summary>
        /// Allocates 0x34 bytes and runs hhy on the block; a null allocation yields null without
        /// calling hhy. constructed turns true only after hhy returns. If hhy throws, the finally
        /// block passes the block and fly to ___CxxCallUnwindDelDtor before the exception
        /// continues. On success the caller receives the cell as a CObject pointer.
        /// </summary>
        internal unsafe static CObject* CreateGridCell()
        {
            CGridCell* cell = (CGridCell*)@new(0x34);
            bool constructed = false;
            CGridCell* result;
            try
            {
                result = (cell != null) ? hhy(cell) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&fly), cell);
                }
            }
            return (CObject*)result;
        }

        internal unsafe static CRuntimeClass* GetRuntimeClass()
        {
            // Returns whatever hja returns.
            return hja();
        }
    }
}
