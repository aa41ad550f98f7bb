/*
 * Bridges native dialog and document objects to helper code by reading fields at fixed byte
 * offsets through 32-bit pointers. The key dialogs bind controls by ID and confirm cancellation
 * with a message box, and a worker thread reports runwiz's outcome to a window by message. String
 * conversion follows one pattern: Init counts the input and sizes a buffer through AllocateBufferA
 * or AllocateBufferW. That buffer starts as 128 inline elements 4 bytes into the object and moves
 * to the heap when needed, and the matching Release frees only a heap buffer. Managed objects are
 * held through GCHandles stored as 32-bit values, which must be created before Get or Assign and
 * freed once. The graph-document queries walk series and time arrays, and FindTimeIndex keeps its
 * next-index hint in the static bym, which every call shares.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Control IDs in the order of the dialog's member controls: entry i is bound to the control
    /// object at byte offset 208 + i * 128, so reordering or inserting an ID shifts every later
    /// binding.
    /// </summary>
    private static readonly int[] CrypKeyDlgControlIds = { 4016, 2569, 2568, 4027, 2556, 2555, 4026, 4024, 4025, 4008, 2562, 2560, 4012, 2532, 2534 };

    internal static unsafe void CFLCrypKeyDlg_DoDataExchange(CFLCrypKeyDlg* b, CDataExchange* pDX)
    {
        for (var i = 0; i < CrypKeyDlgControlIds.Length; i++)
        {
            // Example: i = 2 gives offset 464 and ID 2568; the last of the 15 entries lands at
            // offset 2000.
            DDX_Control(pDX, CrypKeyDlgControlIds[i], (CWnd*)((nint)b + 208 + i * 128));
        }
    }

    internal static unsafe AFX_MSGMAP* CFLCrypKeyDlg_GetMessageMap(CFLCrypKeyDlg* b) => ggx();

    internal static unsafe void CFLCrypKeyDlg_OnCancel(CFLCrypKeyDlg* b)
    {
        // The dialog closes through lkf only when the message box returns 6, the IDYES result for
        // the yes/no style 4; any other answer leaves it open.
        if (iAfxMessageBox(61996u, 4u, uint.MaxValue) == 6)
            lkf((CDialog*)b);
    }

    /// <summary>
    /// Worker entry point: lParam must point to a block whose 32-bit value at offset 32 is the
    /// window handle that receives the result.
    /// </summary>
    internal static unsafe uint threadFunc(void* lParam)
    {
        bool flag = runwiz();
        // SendMessageW blocks this thread until the window has processed message 33024, whose
        // lParam is 1 when runwiz returned true and 0 otherwise; the thread returns 1 either way.
        SendMessageW(*(int*)((nint)lParam + 32), 33024u, 0u, flag ? 1 : 0);
        return 1u;
    }

    /// <summary>
    /// Each timer tick, whatever its ID, is forwarded to lop.
    /// </summary>
    internal static unsafe void CFLCrypKeyDlg_OnTimer(CFLCrypKeyDlg* b, uint nIDEvent) => lop((CWnd*)b);

    /// <summary>
    /// Frees the converted string only when its pointer has moved off the inline buffer that starts
    /// 4 bytes into the object; a zero pointer left by a null input goes to free, which ignores
    /// null.
    /// </summary>
    internal static unsafe void CW2AEX_Release(ATL.nx* b)
    {
        var basePtr = *(sbyte**)b;
        if (((nint)basePtr) != (((nint)b) + 4))
        {
            free(basePtr);
        }
    }

    internal static unsafe void CA2WEX_Release(ATL.qn* b)
    {
        var basePtr = *(char**)b;
        if (((nint)basePtr) != (((nint)b) + 4))
        {
            free(basePtr);
        }
    }

    /// <summary>
    /// Converts a zero-terminated UTF-16 string to the given code page, leaving the result pointer
    /// in the first 4 bytes of b; short results stay in the 128-byte inline buffer after it.
    /// </summary>
    internal static unsafe void CW2AEX_Init(ATL.nx* b, char* psz, uint nConvertCodePage)
    {
        if (psz == null)
        {
            *(int*)b = 0;
            return;
        }
        char* numPtr2 = psz;
        if (*(short*)psz != 0)
        {
            do
            {
                numPtr2 = (char*)(numPtr2 + 1);
            }
            while (*(short*)numPtr2 != 0);
        }
        // num counts characters including the terminator, and num2 reserves 4 bytes per character:
        // for "abc" that is 4 and 16, which fits inline, while 40 characters ask for 164 bytes and
        // move to the heap.
        var num = (int)((long)(numPtr2 - psz) + 1);
        var num2 = num << 2;
        AllocateBufferA((sbyte**)b, num2, (sbyte*)(((nint)b) + 4), 128);
        // A zero return is failure. Only error 122 gets a second try, where a call with zero
        // output size returns the byte count needed, the buffer is resized to it and the
        // conversion runs again.
        if (0 == WideCharToMultiByte(nConvertCodePage, 0u, psz, num, *(int*)b, num2, 0, 0))
        {
            var lastError = GetLastError();
            if (lastError == 122u)
            {
                num2 = WideCharToMultiByte(nConvertCodePage, 0u, psz, num, 0, 0, 0, 0);
                AllocateBufferA((sbyte**)b, num2, (sbyte*)(((nint)b) + 4), 128);
                if (0 != WideCharToMultiByte(nConvertCodePage, 0u, psz, num, *(int*)b, num2, 0, 0))
                {
                    return;
                }
            }
            // Any other failure, or a failed retry, releases a heap buffer before ThrowLastError
            // reports GetLastError.
            FreeHeapBufferA(*(sbyte**)b, (sbyte*)(((nint)b) + 4), 128);
            ThrowLastError();
        }
    }

    /// <summary>
    /// Mirror of CW2AEX_Init from code page text to UTF-16: the inline buffer holds 128 wide
    /// characters, and the first guess is one wide character per input byte, terminator included.
    /// </summary>
    internal static unsafe void CA2WEX_Init(ATL.qn* b, sbyte* psz, uint nCodePage)
    {
        if (psz == null)
        {
            *(int*)b = 0;
            return;
        }
        var numPtr2 = psz;
        if (*psz != 0)
        {
            do
            {
                numPtr2 = (sbyte*)(numPtr2 + 1);
            }
            while (*numPtr2 != 0);
        }
        // For "abc", num2 is 4, so 4 wide characters are reserved in the inline buffer.
        var num2 = (int)((long)(numPtr2 - psz + 1));
        AllocateBufferW((char**)b, num2, (char*)(((nint)b) + 4), 128);
        if (0 == MultiByteToWideChar(nCodePage, 0u, psz, num2, *(int*)b, num2))
        {
            var lastError = GetLastError();
            if (lastError == 122u)
            {
                // num3 is the wide-character count the conversion reports as needed when given no
                // output buffer.
                var num3 = MultiByteToWideChar(nCodePage, 0u, psz, num2, 0, 0);
                AllocateBufferW((char**)b, num3, (char*)(((nint)b) + 4), 128);
                if (0 != MultiByteToWideChar(nCodePage, 0u, psz, num2, *(int*)b, num3))
                {
                    return;
                }
            }
            FreeHeapBufferW(*(char**)b, (char*)(((nint)b) + 4), 128);
            ThrowLastError();
        }
    }

    /// <summary>
    /// strcpy_s with a fixed 64-byte capacity; it returns 0 on success and a nonzero error when the
    /// source plus terminator does not fit.
    /// </summary>
    internal static unsafe int CopyStringA(a.gy* _Destination, sbyte* _Source) => strcpy_s((sbyte*)_Destination, 64u, _Source);

    /// <summary>
    /// Same as CopyStringA, with a capacity of 512 wide characters.
    /// </summary>
    internal static unsafe int CopyStringW(a.gh* _Destination, char* _Source) => wcscpy_s((char*)_Destination, 512u, _Source);

    /// <summary>
    /// free runs only when pBuff is not the inline buffer, so an inline buffer is never passed to
    /// free.
    /// </summary>
    internal static unsafe void FreeHeapBufferA(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
    {
        if (((nint)pBuff) != ((nint)pszFixedBuffer))
        {
            free(pBuff);
        }
    }

    internal static unsafe void FreeHeapBufferW(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
    {
        if (((nint)pBuff) != ((nint)pszFixedBuffer))
        {
            free(pBuff);
        }
    }

    /// <summary>
    /// Resizes the buffer whose pointer is at *ppBuff to nLength bytes, switching between the
    /// inline buffer and zero-filled heap memory. A null ppBuff, a negative length or a null inline
    /// buffer goes to fji with one code; an allocation failure goes with another.
    /// </summary>
    internal static unsafe void AllocateBufferA(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
    {
        if (ppBuff == null)
        {
            fji(-2147024809);
        }
        if (nLength < 0)
        {
            fji(-2147024809);
        }
        if (pszFixedBuffer == null)
        {
            fji(-2147024809);
        }
        // The current pointer is read as 32 bits and compared with the inline buffer address to
        // pick one of three cases.
        var num = (uint)(*(int*)ppBuff);
        if ((int)num == ((nint)pszFixedBuffer))
        {
            // Starting from the inline buffer with its 128-byte limit, asking for 200 gets
            // calloc(200, 1), while asking for 100 keeps the inline buffer.
            if (nLength > nFixedBufferLength)
            {
                *ppBuff = (sbyte*)calloc((uint)nLength, 1u);
            }
            else
            {
                *ppBuff = pszFixedBuffer;
            }
        }
        else if (nLength <= nFixedBufferLength)
        {
            // Already on the heap but the new size fits inline: the heap block is freed and the
            // pointer returns to the inline buffer, so the Release and FreeHeap methods skip free
            // afterwards.
            free(num);
            *ppBuff = pszFixedBuffer;
        }
        else
        {
            // Heap to larger heap: _recalloc keeps the existing contents and zero-fills the added
            // bytes.
            var basePtr = (sbyte*)_recalloc(num, (uint)nLength, 1u);
            if (basePtr == null)
            {
                fji(-2147024882);
            }
            *ppBuff = basePtr;
        }
        // This final check catches a calloc that returned null in the first case.
        if (*(int*)ppBuff == 0)
        {
            fji(-2147024882);
        }
    }

    /// <summary>
    /// Same three-way rule as AllocateBufferA, counted in 2-byte characters, so calloc and
    /// _recalloc get element size 2.
    /// </summary>
    internal static unsafe void AllocateBufferW(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength)
    {
        if (ppBuff == null)
        {
            fji(-2147024809);
        }
        if (nLength < 0)
        {
            fji(-2147024809);
        }
        if (pszFixedBuffer == null)
        {
            fji(-2147024809);
        }
        var num = (uint)(*(int*)ppBuff);
        if ((int)num == ((nint)pszFixedBuffer))
        {
            if (nLength > nFixedBufferLength)
            {
                *ppBuff = (char*)calloc((uint)nLength, 2u);
            }
            else
            {
                *ppBuff = pszFixedBuffer;
            }
        }
        else if (nLength <= nFixedBufferLength)
        {
            free(num);
            *ppBuff = pszFixedBuffer;
        }
        else
        {
            var basePtr = (char*)_recalloc(num, (uint)nLength, 2u);
            if (basePtr == null)
            {
                fji(-2147024882);
            }
            *ppBuff = basePtr;
        }
        if (*(int*)ppBuff == 0)
        {
            fji(-2147024882);
        }
    }

    /// <summary>
    /// Converts GetLastError into a code for fji. Zero and values with the high bit set pass
    /// through unchanged; positive codes keep their low 16 bits and are combined with 0x80070000,
    /// so error 5 becomes 0x80070005.
    /// </summary>
    internal static void ThrowLastError()
    {
        var num1 = GetLastError();
        int num2;
        if ((int)num1 <= 0)
        {
            num2 = (int)num1;
        }
        else
        {
            num1 = (num1 & 65535u);
            num2 = (int)(num1 | 2147942400u);
        }
        fji(num2);
    }

    internal static unsafe void FLCrypKeyEndDlg_DoDataExchange(FLCrypKeyEndDlg* b, CDataExchange* pDX)
    {
        // The two controls sit 128 bytes apart, at offsets 200 and 328.
        DDX_Control(pDX, 4029, (CWnd*)((nint)b + 200));
        DDX_Control(pDX, 4030, (CWnd*)((nint)b + 328));
    }

    internal static unsafe AFX_MSGMAP* FLCrypKeyEndDlg_GetMessageMap(FLCrypKeyEndDlg* b) => gif();

    internal static unsafe void FLCrypKeyEndDlg_OnOK(FLCrypKeyEndDlg* b) => lkg((CDialog*)b);

    internal static unsafe AFX_MSGMAP* CFLCrypKeySrNoDlg_GetMessageMap(CFLCrypKeySrNoDlg* b) => gin();

    /// <summary>
    /// The managed details object is reached through the GCHandle stored 16 bytes into the native
    /// object.
    /// </summary>
    internal static unsafe void CFlowConDetails_SetIsOmegaSite(CFlowConDetails* b, [MarshalAs(UnmanagedType.U1)] bool bIsOmega)
    {
        GetFlowConDetails((qt*)((nint)b + 16)).SetIsOmegaSite(bIsOmega);
    }

    internal static unsafe void CFlowConDetails_SetDataTypeID(CFlowConDetails* b, ej* dataTypeID)
    {
        // The 64-bit value read from dataTypeID is wrapped in a LorsaNor.DataTypeID before the
        // managed setter sees it.
        var structB = new LorsaNor.DataTypeID(*(long*)dataTypeID);
        GetFlowConDetails((qt*)((nint)b + 16)).SetDataTypeID(structB);
    }

    /// <summary>
    /// The native struct stores a GCHandle as a 32-bit integer; this rebuilds the handle and casts
    /// its target, so a target of another type makes the cast throw.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LorsaNor.IDatabase GetDatabase(nv* b)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        return (LorsaNor.IDatabase)gchandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe LanvaRa.MFlowConDetails GetFlowConDetails(qt* b)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        return (LanvaRa.MFlowConDetails)gchandle.Target;
    }

    /// <summary>
    /// Reads the handle exactly as GetFlowConDetails does.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LanvaRa.MFlowConDetails GetFlowConDetailsValue(qt* b)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        return (LanvaRa.MFlowConDetails)gchandle.Target;
    }

    /// <summary>
    /// Retargets the existing handle instead of allocating a new one, so the stored value stays the
    /// same and the previous object is no longer held by it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe qt* AssignFlowConDetails(qt* b, LanvaRa.MFlowConDetails t)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        gchandle.Target = t;
        return b;
    }

    /// <summary>
    /// Pairs with one of the Create calls; the stored value is zeroed after Free.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFlowConDetailsRoot(qt* b)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        gchandle.Free();
        *(int*)b = 0;
    }

    /// <summary>
    /// Copy-style creation: b gets its own new handle to the object r's handle points at, so b and
    /// r must each be freed, and a later Assign on one does not change the other.
    /// </summary>
    [SpecialName]
    internal static unsafe qt* CreateFlowConDetailsRoot(qt* b, qt* r)
    {
        nint ptr = new System.IntPtr(*(int*)r);
        IntPtr intPtr;
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(gchandle.Target);
        *(int*)b = (int)intPtr;
        return b;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe qt* CreateFlowConDetailsRoot(qt* b)
    {
        var intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)b = (int)intPtr;
        return b;
    }

    /// <summary>
    /// The target is a boxed enum, unboxed here; the handle must hold a value of exactly this enum
    /// type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LorsaNor.ENUM_SYS_PROC_TYPE_EX GetSysProcTypeEx(ps* b)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        return (LorsaNor.ENUM_SYS_PROC_TYPE_EX)gchandle.Target;
    }

    internal static unsafe void delete(void* A_0, void* A_1, h.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Overwrites b's handle target with the value fse returns for r; b and r keep separate
    /// handles.
    /// </summary>
    internal static unsafe ke* AssignFunctionEx(ke* b, ke* r)
    {
        var functionex = fse(r);
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        gchandle.Target = functionex;
        return b;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ke* AssignFunctionEx(ke* b, LorsaNor.ENUM_FUNCTION_EX t)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        gchandle.Target = t;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFunctionExRoot(ke* b)
    {
        nint ptr = new System.IntPtr(*(int*)b);
        System.Runtime.InteropServices.GCHandle gchandle = (System.Runtime.InteropServices.GCHandle)ptr;
        gchandle.Free();
        *(int*)b = 0;
    }

    /// <summary>
    /// Same as CreateFlowConDetailsRoot(qt*): a handle with a null target until AssignFunctionEx
    /// runs.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe ke* CreateFunctionExRoot(ke* b)
    {
        var intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)b = (int)intPtr;
        return b;
    }

    /// <summary>
    /// Writes a length prefix and then the characters. ler's result goes to AfxWriteStringLength
    /// with the Unicode flag set, and lfu receives that count doubled as the byte size, so a
    /// 5-character string writes 10 data bytes.
    /// </summary>
    internal static unsafe CArchive* WriteStringToArchive(CArchive* b, ATL.di* str)
    {
        AfxWriteStringLength(b, (uint)ler((ATL.dv*)str), 1);
        lfu(b, (void*)len((ATL.dv*)str), (uint)(ler((ATL.dv*)str) << 1));
        return b;
    }

    /// <summary>
    /// Same inline-buffer rule as CW2AEX_Release: FreeTempBufferChar runs only when the stored
    /// pointer is not the address 4 bytes into b.
    /// </summary>
    internal static unsafe void ReleaseTempBufferChar(ATL.qy* b)
    {
        if (*(int*)b != (nint)b + 4)
        {
            FreeTempBufferChar(b);
        }
    }

    internal static unsafe void ReleaseTempBufferByte(ATL.qz* b)
    {
        if (*(int*)b != (nint)b + 4)
        {
            FreeTempBufferByte(b);
        }
    }

    /// <summary>
    /// Frees without checking, so callers other than the Release methods must know the pointer is
    /// heap memory.
    /// </summary>
    internal static unsafe void FreeTempBufferChar(ATL.qy* b)
    {
        free(*(int*)b);
    }

    internal static unsafe void FreeTempBufferByte(ATL.qz* b)
    {
        free(*(int*)b);
    }

    /// <summary>
    /// Stores the malloc result as the 32-bit pointer at the start of b; a null result goes to fji
    /// first.
    /// </summary>
    internal static unsafe void AllocateTempBufferChar(ATL.qy* b, uint nBytes)
    {
        var basePtr = (char*)malloc(nBytes);
        if (basePtr == null)
        {
            fji(-2147024882);
        }
        *(int*)b = (int)basePtr;
    }

    internal static unsafe void AllocateTempBufferByte(ATL.qz* b, uint nBytes)
    {
        var numPtr = (sbyte*)malloc(nBytes);
        if (numPtr == null)
        {
            fji(-2147024882);
        }
        *(int*)b = (int)numPtr;
    }

    /// <summary>
    /// Multiplies in 64 bits so overflow shows: 70000 * 70000 = 4,900,000,000 exceeds uint.MaxValue
    /// and goes to fji, and 0 is returned if fji returns.
    /// </summary>
    internal static uint MultiplyChecked(uint tLeft, uint tRight)
    {
        var result = (ulong)tLeft * (ulong)tRight;
        uint num;
        if (result <= uint.MaxValue)
        {
            num = (uint)result;
        }
        else
        {
            fji(-2147024362);
            num = default;
        }
        return num;
    }

    /// <summary>
    /// Zeroes 44 bytes: three doubles at offsets 0, 8 and 16, 32-bit values at 24, 28 and 40, and a
    /// 64-bit value at 32; returns b for chaining.
    /// </summary>
    internal static unsafe doublet_ext* InitDoubletExt(doublet_ext* b)
    {
        *(double*)b = 0.0;
        *(double*)(&((byte*)b)[8]) = 0.0;
        *(double*)(&((byte*)b)[16]) = 0.0;
        *(int*)(&((byte*)b)[24]) = 0;
        *(int*)(&((byte*)b)[28]) = 0;
        *(long*)(&((byte*)b)[32]) = 0L;
        *(int*)(&((byte*)b)[40]) = 0;
        return b;
    }

    internal static unsafe void CTransGuard_MakeValid(CTransGuard* b)
    {
        gti((sh*)b).makeValid();
    }

    /// <summary>
    /// Rounds to a step of num, the dPow(10.0, -iNumDecimalDigits) result: if that is 0.01, 2.345
    /// becomes Floor(234.5 + 0.50000000001) * 0.01 = 2.35.
    /// </summary>
    internal static double dRound(double dValue, int iNumDecimalDigits)
    {
        var num = dPow(10.0, -iNumDecimalDigits);
        var result = dValue;
        // The small excess over 0.5 pushes quotients stored just under a half upward; a zero step
        // leaves dValue unchanged.
        if (num != 0.0)
            result = Math.Floor(dValue / num + 0.50000000001) * num;
        return result;
    }

    internal static unsafe void TidyStdContainer(std.ru* b)
    {
        gwt((std.sp*)b, (std.sq*)b);
    }

    /// <summary>
    /// Returns 0 for every document.
    /// </summary>
    internal static unsafe uint NotReallyGraphDoc_GetDefaultCount(NotReallyGraphDoc* b)
    {
        uint result;
        try
        {
            result = 0u;
        }
        catch (Exception e)
        {
            // Exceptions are logged with their full text and rethrown unchanged, so callers still
            // see the failure; every method below follows this pattern.
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Scans series indices from 0 up to the count at offset 36 and returns the first whose pane
    /// number and axis position both match, writing its index to uilSeriesIndex. When it returns
    /// false, the output is left alone.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotReallyGraphDoc_FindSeriesInPane(NotReallyGraphDoc* b, uint uilPaneNumber, uint* uilSeriesIndex, ENUM_AXIS_POSITION eAxisPosition)
    {
        bool result;
        try
        {
            var num = 0u;
            for (;;)
            {
                if (num >= (uint)(*(int*)((nint)b + 36)))
                {
                    result = false;
                    break;
                }
                // The series array header sits 256 bytes into the object pointed to at offset 92,
                // with the element pointer at +4 and the size at +8. Each series record takes 352
                // bytes, with the pane at +88 and the axis position at +176.
                var num2 = *(int*)((nint)b + 92) + 256;
                // An index at or past the array size goes to AfxThrowInvalidArgException, so the
                // count at offset 36 must not exceed that size.
                if ((int)num < 0 || (int)num >= *(int*)((nint)num2 + 8))
                {
                    AfxThrowInvalidArgException();
                    result = false;
                    break;
                }
                // Series 3, for example, starts 1056 bytes past the array start.
                var num4 = (int)num * 352;
                var series = *(int*)((nint)num2 + 4) + num4;
                if (*(int*)((nint)series + 88) == (int)uilPaneNumber)
                {
                    if ((int)num < *(int*)((nint)num2 + 8))
                    {
                        if (*(int*)((nint)series + 176) == (int)eAxisPosition)
                        {
                            *uilSeriesIndex = num;
                            return true;
                        }
                    }
                    else
                    {
                        AfxThrowInvalidArgException();
                    }
                }
                num += 1u;
            }
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Same search, starting at uilStartIndex, so passing the previous hit plus one walks every
    /// matching series in order; a start at or past the count returns false at once.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotReallyGraphDoc_FindSeriesInPane(NotReallyGraphDoc* b, uint uilPaneNumber, uint uilStartIndex, uint* uilSeriesIndex, ENUM_AXIS_POSITION eAxisPosition)
    {
        bool result;
        try
        {
            var num = uilStartIndex;
            for (;;)
            {
                if (num >= (uint)(*(int*)((nint)b + 36)))
                {
                    result = false;
                    break;
                }
                var num2 = *(int*)((nint)b + 92) + 256;
                if ((int)num < 0 || (int)num >= *(int*)((nint)num2 + 8))
                {
                    AfxThrowInvalidArgException();
                    result = false;
                    break;
                }
                var num4 = (int)num * 352;
                var series = *(int*)((nint)num2 + 4) + num4;
                if (*(int*)((nint)series + 88) == (int)uilPaneNumber)
                {
                    if ((int)num < *(int*)((nint)num2 + 8))
                    {
                        if (*(int*)((nint)series + 176) == (int)eAxisPosition)
                        {
                            *uilSeriesIndex = num;
                            return true;
                        }
                    }
                    else
                    {
                        AfxThrowInvalidArgException();
                    }
                }
                num += 1u;
            }
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    internal static unsafe void NotReallyGraphDoc_SelectSeries(NotReallyGraphDoc* b, uint iSeriesIndex)
    {
        try
        {
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Adds the double at offset 16 of each 72-byte value record of the series. The loop bound at
    /// +320 is the size field of the value array at +312, so values 1.5 and 2.5 give 4.0 and an
    /// empty series gives 0.0.
    /// </summary>
    internal static unsafe double NotReallyGraphDoc_SumSeriesValues(NotReallyGraphDoc* b, int iSeries)
    {
        var result = 0.0;
        try
        {
            var num = 0;
            for (;;)
            {
                var num2 = *(int*)((nint)b + 92) + 256;
                // The series index is rechecked on every pass because the array pointer is re-read
                // each time.
                if (iSeries < 0 || iSeries >= *(int*)((nint)num2 + 8))
                {
                    AfxThrowInvalidArgException();
                    return 0.0;
                }
                var num4 = iSeries * 352;
                var series = *(int*)((nint)num2 + 4) + num4;
                if (num >= *(int*)((nint)series + 320))
                {
                    break;
                }
                var values = (hu*)((nint)series + 312);
                if (num < 0 || num >= *(int*)((nint)values + 8))
                {
                    AfxThrowInvalidArgException();
                    break;
                }
                var value = num * 72 + *(int*)((nint)values + 4);
                result = *(double*)((nint)value + 16) + result;
                num++;
            }
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Returns the index of the time in the compute set matching dTimeToFind, or -1. The static bym
    /// holds one past the last result, so in-order lookups hit on the first try: after index 4, bym
    /// is 5 and the next call checks time 5 before any scan.
    /// </summary>
    internal static unsafe int NotReallyGraphDoc_FindTimeIndex(NotReallyGraphDoc* b, CComputeSet* CS, ATL.COleDateTime* dTimeToFind)
    {
        int result;
        try
        {
            var num = *(int*)((nint)CS + 40);
            var num2 = -1;
            var found = false;
            // The hint is used only when it lies below the count at offset 40; otherwise only the
            // full scan runs.
            if (num > 0 && bym < num)
            {
                num2 = bym;
                var ptr2 = (hu*)((nint)CS + 32);
                if (bym >= 0 && bym < *(int*)((nint)ptr2 + 8))
                {
                    var ptr = bym * 72 + *(int*)((nint)ptr2 + 4);
                    found = NotReallyGraphDoc_TimesMatch(b, (ATL.COleDateTime*)ptr, dTimeToFind);
                }
                else
                {
                    AfxThrowInvalidArgException();
                }
            }
            // Hint missed: a linear scan from index 0 follows, and each 72-byte record starts with
            // the COleDateTime to compare.
            if (!found)
            {
                num2 = 0;
                while (num2 < num)
                {
                    var ptr2 = (hu*)((nint)CS + 32);
                    if (num2 < 0 || num2 >= *(int*)((nint)ptr2 + 8))
                    {
                        AfxThrowInvalidArgException();
                        break;
                    }
                    var ptr = num2 * 72 + *(int*)((nint)ptr2 + 4);
                    if (NotReallyGraphDoc_TimesMatch(b, (ATL.COleDateTime*)ptr, dTimeToFind))
                    {
                        found = true;
                        break;
                    }
                    num2++;
                }
                if (!found)
                {
                    num2 = -1;
                }
            }
            // bym is updated even on a miss: a result of -1 sets it to 0, so the next call's hint
            // is the first time.
            bym = num2 + 1;
            result = num2;
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Compares the raw COleDateTime day values, the double at the start of each, against the
    /// static tolerance byp. The bound is inclusive, so a difference equal to byp still matches.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotReallyGraphDoc_TimesMatch(NotReallyGraphDoc* b, ATL.COleDateTime* dValue1, ATL.COleDateTime* dValue2)
    {
        var result = false;
        try
        {
            var num = *(double*)dValue1;
            var num2 = *(double*)dValue2;
            if (Math.Abs(num - num2) <= byp)
            {
                result = true;
            }
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Maps the style code at offset 76 of the series record: 0 to 6 pass through, 7, 8 and 9
    /// become 9, 10 and 11, and any other value, negatives included, becomes 0.
    /// </summary>
    internal static unsafe int NotReallyGraphDoc_GetSeriesStyle(NotReallyGraphDoc* b, int iSeries)
    {
        int result;
        try
        {
            var data = *(int*)((nint)b + 92) + 256;
            if (iSeries < 0 || iSeries >= *(int*)((nint)data + 8))
            {
                AfxThrowInvalidArgException();
                return 0;
            }
            var series = iSeries * 352 + *(int*)((nint)data + 4);
            switch (*(int*)((nint)series + 76))
            {
            case 0:
                result = 0;
                break;
            case 1:
                result = 1;
                break;
            case 2:
                result = 2;
                break;
            case 3:
                result = 3;
                break;
            case 4:
                result = 4;
                break;
            case 5:
                result = 5;
                break;
            case 6:
                result = 6;
                break;
            case 7:
                result = 9;
                break;
            case 8:
                result = 10;
                break;
            case 9:
                result = 11;
                break;
            default:
                result = 0;
                break;
            }
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }

    /// <summary>
    /// Works on the limits object 348 bytes into the document, calling fox with 0 and -1.
    /// </summary>
    internal static unsafe void NotReallyGraphDoc_ResetIndependentLimits(NotReallyGraphDoc* b)
    {
        try
        {
            var plotLimits = (jc*)((nint)b + 348);
            const int num = 0;
            fox(plotLimits, num, -1);
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// The count at offset 356, 8 bytes into the limits object at 348, picks the path. When it is
    /// 0, each time in CSData goes to gux on the limits object; otherwise each goes to gor on the
    /// document.
    /// </summary>
    internal static unsafe void NotReallyGraphDoc_AddIndependentValues(NotReallyGraphDoc* b, CComputeSet* CSData)
    {
        try
        {
            var num = *(uint*)((nint)b + 356);
            if (num == 0)
            {
                for (var i = 0; i < *(int*)((nint)CSData + 40); i++)
                {
                    var ptr = (hu*)((nint)CSData + 32);
                    // Each time is the COleDateTime at the start of a 72-byte record, the same
                    // layout FindTimeIndex reads.
                    if (i < 0 || i >= *(int*)((nint)ptr + 8))
                    {
                        AfxThrowInvalidArgException();
                        return;
                    }
                    var ptr2 = i * 72 + *(int*)((nint)ptr + 4);
                    gux((jc*)((nint)b + 348), (ATL.COleDateTime*)ptr2);
                }
                return;
            }
            for (var i = 0; i < *(int*)((nint)CSData + 40); i++)
            {
                var ptr = (hu*)((nint)CSData + 32);
                if (i < 0 || i >= *(int*)((nint)ptr + 8))
                {
                    AfxThrowInvalidArgException();
                    return;
                }
                var ptr2 = i * 72 + *(int*)((nint)ptr + 4);
                gor(b, *(ATL.COleDateTime*)ptr2);
            }
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Reads the same count at offset 356 that AddIndependentValues uses to choose its path.
    /// </summary>
    internal static unsafe uint NotReallyGraphDoc_GetIndependentCount(NotReallyGraphDoc* b)
    {
        uint result;
        try
        {
            result = *(uint*)((nint)b + 356);
        }
        catch (Exception e)
        {
            Utility.Logger.LogError(e.ToString());
            throw;
        }
        return result;
    }
}
