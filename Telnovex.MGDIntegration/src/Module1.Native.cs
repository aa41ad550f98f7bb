using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

// Native functions of the mixed assembly that the decompiled code calls, whose native code is not
// in the suite: the MFC arrays and strings, the configuration's segment and point getters, the
// ensemble decoder of a data reading, the data set, and the handle counters. Readings are
// instrument ensembles in the RDI PD0 layout the readers of Module1.EnsembleReadersAndFlowProfile.cs
// follow (fixed leader at zda, cells at +9, cell length at +12, bin 1 at +32; velocity,
// correlation, intensity and percent-good profiles with a 2-byte id; the checksum of
// ComputeChecksum in the last two bytes).
internal unsafe partial class Module1
{
    const double Missing = -32768.0;

    // ---- MFC arrays (CObArray, CPtrArray, CStringArray): data block at +4, size at +8,
    //      capacity at +12; 4-byte elements.

    static void ArraySetSize(byte* array, int nNewSize)
    {
        int size = *(int*)(array + 8);
        if (nNewSize > *(int*)(array + 12))
        {
            int capacity = Math.Max(nNewSize, Math.Max(4, *(int*)(array + 12) * 2));
            int* data = (int*)@new((uint)capacity * 4u);
            int* old = (int*)*(int*)(array + 4);
            for (int i = 0; i < size; i++)
                data[i] = old[i];
            free(old);
            *(int*)(array + 4) = (int)data;
            *(int*)(array + 12) = capacity;
        }
        int* elements = (int*)*(int*)(array + 4);
        for (int i = size; i < nNewSize; i++)
            elements[i] = 0;
        *(int*)(array + 8) = nNewSize;
    }

    static void ArraySetAtGrow(byte* array, int nIndex, int value)
    {
        if (nIndex >= *(int*)(array + 8))
            ArraySetSize(array, nIndex + 1);
        ((int*)*(int*)(array + 4))[nIndex] = value;
    }

    static void ArrayFree(byte* array)
    {
        free((void*)*(int*)(array + 4));
        *(int*)(array + 4) = 0;
        *(int*)(array + 8) = 0;
        *(int*)(array + 12) = 0;
    }

    internal static void ObArraySetAtGrow(CObArray* array, int nIndex, CObject* element)
    {
        ArraySetAtGrow((byte*)array, nIndex, (int)element);
    }

    internal static void PtrArraySetAtGrow(CPtrArray* array, int nIndex, void* element)
    {
        ArraySetAtGrow((byte*)array, nIndex, (int)element);
    }

    internal static void PtrArraySetSize(CPtrArray* array, int nNewSize, int nGrowBy)
    {
        ArraySetSize((byte*)array, nNewSize);
    }

    internal static void StringArraySetSize(CStringArray* array, int nNewSize, int nGrowBy)
    {
        int* elements = (int*)*(int*)((byte*)array + 4);
        for (int i = nNewSize; i < *(int*)((byte*)array + 8); i++)
            SetCString(&elements[i], null);
        ArraySetSize((byte*)array, nNewSize);
    }

    /// <summary>SetAtGrow(nIndex, the CString at address pString).</summary>
    internal static void StringArraySetAtGrow(CStringArray* array, int nIndex, int pString)
    {
        if (nIndex >= *(int*)((byte*)array + 8))
            ArraySetSize((byte*)array, nIndex + 1);
        SetCString(&((int*)*(int*)((byte*)array + 4))[nIndex], ReadCString(*(int*)pString));
    }

    // ---- CString: a slot holds the address of a block (length, then UTF-16 text), 0 when empty.

    internal static string ReadCString(int slot)
    {
        if (slot == 0)
            return "";
        return new string((char*)(slot + 4), 0, *(int*)slot);
    }

    internal static void SetCString(int* slot, string text)
    {
        int old = *slot;
        *slot = 0;
        if (!string.IsNullOrEmpty(text))
        {
            byte* block = (byte*)@new((uint)(4 + text.Length * 2));
            *(int*)block = text.Length;
            fixed (char* chars = text)
                Buffer.MemoryCopy(chars, block + 4, text.Length * 2, text.Length * 2);
            *slot = (int)block;
        }
        free((void*)old);
    }

    internal static void AssignVariant(VariantValue* dst, VariantValue* src)
    {
        if (dst != src)
            SetCString((int*)dst, ReadCString(*(int*)src));
    }

    internal static void AssignElement(ElementRef* dst, ElementRef* src)
    {
        if (dst != src)
            SetCString((int*)dst, ReadCString(*(int*)src));
    }

    internal static void ConstructElement(ElementRef* place, ElementRef* src)
    {
        *(int*)place = 0;
        SetCString((int*)place, ReadCString(*(int*)src));
    }

    internal static void DestroyElement(ElementRef* element)
    {
        SetCString((int*)element, null);
    }

    /// <summary>Appends past a full vector: a bigger block, the elements moved, the new one built.</summary>
    internal static void InsertWithGrowth(PointerVector* c, uint where, ElementRef* d)
    {
        int* first = (int*)*(int*)c;
        uint count = (uint)((*(int*)((byte*)c + 4) - *(int*)c) >> 2);
        uint capacity = GrowCapacity(c, count + 1);
        int* block = (int*)AllocateElements((ArrayAllocator*)c, capacity);
        for (uint i = 0; i < count; i++)
            block[i] = first[i];
        ConstructElement((ElementRef*)(block + count), d);
        if (first != null)
        {
            if ((*(int*)((byte*)c + 8) - *(int*)c) >= 4096)
                free((void*)*(int*)((byte*)first - 4));
            else
                free(first);
        }
        *(int*)c = (int)block;
        *(int*)((byte*)c + 4) = (int)(block + count + 1);
        *(int*)((byte*)c + 8) = (int)(block + capacity);
    }

    // ---- Configuration

    internal static CMGDConfiguration* NewConfiguration()
    {
        CMGDConfiguration* c = (CMGDConfiguration*)@new((uint)sizeof(CMGDConfiguration));
        ApplyDefaultMeterType(c);
        return c;
    }

    internal static void DestroyConfiguration(CMGDConfiguration* c)
    {
        foreach (int offset in new[] { 36, 40, 44, 48, 56, 80, 88 })
            SetCString((int*)((byte*)c + offset), null);
        ClearExtraStrings(c);
        ArrayFree((byte*)c + 852);
        delete(c);
    }

    internal static void AddExtraString(CMGDConfiguration* c, string text)
    {
        byte* strings = (byte*)c + 852;
        int index = *(int*)(strings + 8);
        ArraySetSize(strings, index + 1);
        SetCString(&((int*)*(int*)(strings + 4))[index], text);
    }

    internal static string GetExtraString(CMGDConfiguration* c, int nIndex)
    {
        return ReadCString(((int*)*(int*)((byte*)c + 856))[nIndex]);
    }

    // The segment getters take the same 1-based index (1 to 3) as the setters of
    // Module1.ConfigurationAndReadings.cs and give -1.0 outside it.
    internal static double GetTrapWidth(CMGDConfiguration* c, int nIndex)
    {
        nIndex--;
        return (uint)nIndex <= 2u ? c->nManSLEllipArrayWidth[nIndex] : -1.0;
    }

    internal static double GetTrapHeight(CMGDConfiguration* c, int nIndex)
    {
        nIndex--;
        return (uint)nIndex <= 2u ? c->nManSLEllipArrayHeight[nIndex] : -1.0;
    }

    internal static double GetEllipseRadius(CMGDConfiguration* c, int nIndex)
    {
        nIndex--;
        return (uint)nIndex <= 2u ? c->nManSLEllipArrayMJR[nIndex] : -1.0;
    }

    internal static double GetEllipseAngle(CMGDConfiguration* c, int nIndex)
    {
        nIndex--;
        return (uint)nIndex <= 2u ? c->nManSLEllipArrayAngle[nIndex] : -1.0;
    }

    /// <summary>Point nIndex, 1-based like the segments (InitGeometry reads points 1 to count).</summary>
    internal static double GetPointX(CMGDConfiguration* c, int nIndex)
    {
        nIndex--;
        return (uint)nIndex < 20u ? c->nManSLPolyArrayX[nIndex] : -1.0;
    }

    internal static double GetPointY(CMGDConfiguration* c, int nIndex)
    {
        nIndex--;
        return (uint)nIndex < 20u ? c->nManSLPolyArrayY[nIndex] : -1.0;
    }

    // ---- Data reading

    internal static CMGDDataReading* NewReading()
    {
        return (CMGDDataReading*)@new((uint)sizeof(CMGDDataReading));
    }

    internal static void DestroyReading(CMGDDataReading* c)
    {
        ClearReading(c);
        delete(c);
    }

    internal static void ClearReading(CMGDDataReading* c)
    {
        free((void*)c->pData);
        for (int i = 4; i < sizeof(CMGDDataReading); i++)
            ((byte*)c)[i] = 0;
    }

    internal static byte ReadDataByte(CMGDDataReading* c, int nIndex)
    {
        return ((byte*)c->pData)[nIndex];
    }

    /// <summary>
    /// Adds one byte of an ensemble: bytes before the 7F 7F header are skipped, the length comes
    /// with the 4th byte, and the last byte validates the checksum and locates the sections.
    /// </summary>
    internal static void AddReadingByte(CMGDDataReading* c, byte n)
    {
        if (c->nLength != 0 && c->nData >= c->nLength)
            return;
        if (c->nData < 2 && n != 0x7F)
        {
            c->nData = 0;
            return;
        }
        if (c->nData == c->nCapacity)
        {
            int capacity = Math.Max(64, c->nCapacity * 2);
            byte* buffer = (byte*)@new((uint)capacity);
            for (int i = 0; i < c->nData; i++)
                buffer[i] = ((byte*)c->pData)[i];
            free((void*)c->pData);
            c->pData = (int)buffer;
            c->nCapacity = capacity;
        }
        ((byte*)c->pData)[c->nData++] = n;
        if (c->nData == 4)
        {
            c->nLength = (ushort)ReadInt16(c, 2) + 2;
            if (c->nLength < 8)
            {
                c->nLength = 0;
                c->nData = 0;
            }
        }
        if (c->nLength != 0 && c->nData == c->nLength)
        {
            c->valid = ValidateReading(c);
            int types = ReadDataByte(c, 5);
            for (int i = 0; i < types && 7 + 2 * i < c->nLength - 2; i++)
            {
                int offset = (ushort)ReadInt16(c, 6 + 2 * i);
                if (offset + 1 >= c->nLength - 2)
                    continue;
                switch ((ushort)ReadInt16(c, offset))
                {
                    case 0x0000: c->zda = offset; break;
                    case 0x0080: c->nVariableLeader = offset; break;
                    case 0x0100: c->pVelocity = offset; break;
                    case 0x0200: c->pCorrelation = offset; break;
                    case 0x0300: c->pAmplitude = offset; break;
                    case 0x0400: c->pPercentGood = offset; break;
                    default: c->unknown = 1; break;
                }
            }
        }
    }

    /// <summary>1 when the reading is complete and its checksum matches the last two bytes.</summary>
    internal static int ValidateReading(CMGDDataReading* c)
    {
        if (IsValid(c) == 1 && ComputeChecksum(c) == (ushort)ReadInt16(c, c->nLength - 2))
            return 1;
        return 0;
    }

    /// <summary>Copy construction: the memory becomes a copy of the source reading.</summary>
    internal static CMGDDataReading* ConstructReadingCopy(CMGDDataReading* memory, CMGDDataReading* source)
    {
        CopyReading(memory, source);
        return memory;
    }

    internal static void CopyReading(CMGDDataReading* c, CMGDDataReading* source)
    {
        *c = *source;
        c->pData = 0;
        c->nCapacity = 0;
        if (source->pData != 0)
        {
            byte* buffer = (byte*)@new((uint)Math.Max(1, source->nData));
            for (int i = 0; i < source->nData; i++)
                buffer[i] = ((byte*)source->pData)[i];
            c->pData = (int)buffer;
            c->nCapacity = Math.Max(1, source->nData);
        }
    }

    /// <summary>The ensemble number of the variable leader (its high byte at +11).</summary>
    internal static int ReadReadingNumber(CMGDDataReading* c)
    {
        if (c->nVariableLeader == 0)
            return -32768;
        return (ushort)ReadInt16(c, c->nVariableLeader + 2) + ReadDataByte(c, c->nVariableLeader + 11) * 65536;
    }

    /// <summary>The real-time clock of the variable leader (year, month, day, hour, minute, second, 1/100 s).</summary>
    internal static DateTime GetReadingTime(CMGDDataReading* c)
    {
        int v = c->nVariableLeader;
        if (v == 0)
            return DateTime.MinValue;
        int year = ReadDataByte(c, v + 4);
        return new DateTime(year < 80 ? 2000 + year : 1900 + year, ReadDataByte(c, v + 5), ReadDataByte(c, v + 6),
            ReadDataByte(c, v + 7), ReadDataByte(c, v + 8), ReadDataByte(c, v + 9), ReadDataByte(c, v + 10) * 10);
    }

    /// <summary>
    /// The bin of beams 0 and 2 that lies at the depth of bin nBin of beams 1 and 3, from the two
    /// beam factors of ComputeBinPosition.
    /// </summary>
    internal static int MapBin(CMGDDataReading* c, int nBin)
    {
        double origin = ReadSoundSpeed(c);
        double step = GetTilt(c);
        if (origin == Missing || step == Missing || step == 0.0)
            return nBin;
        double depth = (nBin * step + origin + 0.0381) * 0.8137987;
        return (int)Math.Round((depth / 0.9254166 - origin - 0.0381) / step);
    }

    // The discharge, level and flow-model blocks are sections the decoder above does not locate
    // (their ids are in native code not in the suite), so their values read as missing.
    internal static double ans(CMGDDataReading* c, int nItem) { return Missing; }
    internal static int HasLevelData(CMGDDataReading* c) { return 0; }
    internal static double GetLevel(CMGDDataReading* c) { return Missing; }
    internal static double ReadModelWD(CMGDDataReading* c) { return Missing; }
    internal static double ReadModelA(CMGDDataReading* c) { return Missing; }
    internal static double ReadModelBeta(CMGDDataReading* c) { return Missing; }
    internal static double ReadModelDelta(CMGDDataReading* c) { return Missing; }
    internal static double ReadModelGamma(CMGDDataReading* c) { return Missing; }
    internal static double ReadModelAK(CMGDDataReading* c) { return Missing; }

    // ---- Data set: a CObArray of readings at +4.

    internal delegate void __unnamed_type_freefunc_Func_FromFunc_7(void* pointer);

    internal static void ___CxxCallUnwindDelDtor(__unnamed_type_freefunc_Func_FromFunc_7 release, void* pointer)
    {
        release(pointer);
    }

    internal static CMGDDataReading* GetReadingAt(CMGDDataSet* dataSet, int nIndex)
    {
        if ((uint)nIndex >= (uint)GetReadingCount(dataSet))
            throw new ArgumentOutOfRangeException("nIndex");
        return (CMGDDataReading*)((int*)*(int*)((byte*)dataSet + 8))[nIndex];
    }

    internal static void ClearReadings(CMGDDataSet* dataSet)
    {
        for (int i = 0; i < GetReadingCount(dataSet); i++)
            DestroyReading(GetReadingAt(dataSet, i));
        ArraySetSize((byte*)dataSet + 4, 0);
    }

    internal static void SortReadingsByDate(CMGDDataSet* dataSet)
    {
        SortReadings(dataSet, p => GetReadingTime((CMGDDataReading*)p).Ticks);
    }

    internal static void SortReadingsByNumber(CMGDDataSet* dataSet)
    {
        SortReadings(dataSet, p => ReadReadingNumber((CMGDDataReading*)p));
    }

    static void SortReadings(CMGDDataSet* dataSet, Func<IntPtr, long> key)
    {
        int count = GetReadingCount(dataSet);
        int* elements = (int*)*(int*)((byte*)dataSet + 8);
        var sorted = new List<IntPtr>();
        for (int i = 0; i < count; i++)
            sorted.Add((IntPtr)elements[i]);
        int n = 0;
        foreach (IntPtr p in sorted.OrderBy(key).ToList())
            elements[n++] = (int)p;
    }

    // ---- Handle counters: the count at 0, the native object at 4.

    internal static void* NewRefCounter(void* pObject)
    {
        byte* counter = (byte*)@new(12u);
        *(int*)counter = 1;
        *(void**)(counter + 4) = pObject;
        return counter;
    }

    /// <summary>Drops one reference; true when it was the last and the counter is gone.</summary>
    internal static bool DropRefCounter(void* counter)
    {
        if (counter == null || --*(int*)counter != 0)
            return false;
        delete(counter);
        return true;
    }

    // ---- Runtime errors of the native code

    internal static void ux() { throw new OutOfMemoryException("bad array new length"); }
    internal static void _invalid_parameter_noinfo_noreturn() { throw new ArgumentException("invalid parameter"); }
    internal static void ThrowLengthError() { throw new InvalidOperationException("vector<T> too long"); }
    internal static void AfxThrowMemoryException() { throw new OutOfMemoryException(); }
    internal static void AfxThrowOleException(int hr) { throw new COMException(null, hr); }
    internal static void AfxThrowInvalidArgException() { throw new ArgumentException(); }

    // ---- Windows calls of the serial-port and socket code (no job here runs them)

    [DllImport("kernel32.dll")] internal static extern int CloseHandle(uint hObject);
    [DllImport("kernel32.dll")] internal static extern int SetCommBreak(uint hFile);
    [DllImport("kernel32.dll")] internal static extern int ClearCommBreak(int hFile);
    [DllImport("kernel32.dll")] internal static extern void Sleep(uint dwMilliseconds);
    [DllImport("oleaut32.dll")] internal static extern void SysFreeString(int bstr);
    [DllImport("ws2_32.dll")] internal static extern int closesocket(uint s);

    /// <summary>CRC-16/XMODEM of a YModem block (data and its two CRC bytes give 0).</summary>
    internal static int CalculateCrc(CMGDYModemBlock* c, byte* data, int length)
    {
        ushort crc = 0;
        for (int i = 0; i < length; i++)
        {
            crc ^= (ushort)(data[i] << 8);
            for (int bit = 0; bit < 8; bit++)
                crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
        }
        return crc;
    }

    // ---- Native code not in the suite, which no job reaches

    static NotSupportedException NativeCodeMissing(string name)
    {
        return new NotSupportedException(name + ": the native code is not in the suite");
    }

    internal static void apn(CMGDGeometry* c, int n) { throw NativeCodeMissing("CMGDGeometry reset"); }
    internal static void RunTimeoutLoop(CMGDCommunications* c) { throw NativeCodeMissing("timeout loop"); }
    internal static void RunSocketLoop(CMGDSocket* c) { throw NativeCodeMissing("socket loop"); }
    internal static void aok(CMGDFlowProfile* c) { throw NativeCodeMissing("flow table"); }
    internal static double GetDelayTime(CMGDProfileSettings* c, int n) { throw NativeCodeMissing("delay time"); }
    internal static double GetPointX(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetPointY(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetPointVelocity(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetRectTop(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetRectBottom(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetRectLeft(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetRectRight(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }
    internal static double GetRectVelocity(CMGDFlowProfile* c, int i) { throw NativeCodeMissing("flow table"); }

    // The profiling computations for meter types 1 and 3 are native code not in the suite: the
    // settings stay reset and CalculateProfilingSettings reports false.
    internal static int ComputeStandardSettings(CMGDProfileSettings* c, CMGDConfiguration* pConfig, int iSoundSpeed, int iFreq) { return 0; }
    internal static int ComputeAdvancedSettings(CMGDProfileSettings* c, CMGDConfiguration* pConfig) { return 0; }
}
