internal partial class Module1
{
    /// <summary>
    /// No range check: any short, including zero or a negative value, goes into nSampleTime, and
    /// the argument is echoed back rather than re-read from the field.
    /// </summary>
    internal static unsafe short SetMinutes(CMGDConfiguration* c, short nMinutes)
    {
        c->nSampleTime = nMinutes;
        return nMinutes;
    }
    internal static unsafe byte SetModeType(CMGDConfiguration* c, int nType)
    {
        // Only 1, 2 or 3 are stored. Any other value leaves nRecording unchanged, and because the
        // field is returned instead of nType, a caller can detect the rejection by comparing the
        // result with what it passed.
        if ((nType == 1) || (nType == 2) || (nType == 3))
            c->nRecording = (byte)nType;
        return c->nRecording;
    }
    internal static unsafe int SetPort(CMGDConfiguration* c, int nPort)
    {
        // The unsigned cast folds the negative check into one compare: -1 becomes 4294967295 and
        // fails, so only 0 through 99 reach nStartPort.
        if ((uint)nPort <= 99u)
            c->nStartPort = (int)nPort;
        return c->nStartPort;
    }
    internal static unsafe int SetBaudRate(CMGDConfiguration* c, int nBaud)
    {
        // Baud rates are stored unchecked, so zero or negative values are accepted as given.
        c->nStartBaud = nBaud;
        return nBaud;
    }
    internal static unsafe int SetPortIndex(CMGDConfiguration* c, int nPort)
    {
        // Subtracting 1 after the unsigned cast maps the accepted range 1..8 onto 0..7. nPort 0
        // wraps to 4294967295 and nPort 9 gives 8, so both are rejected and the old nRecordPort is
        // returned.
        if ((uint)nPort - 1u <= 7u)
        {
            c->nRecordPort = (int)nPort;
            return c->nRecordPort;
        }
        return c->nRecordPort;
    }
    internal static unsafe int SetSecondaryBaudRate(CMGDConfiguration* c, int nBaud)
    {
        c->nRecordBaud = nBaud;
        return nBaud;
    }
    internal static unsafe byte SetSurfaceType(CMGDConfiguration* c, byte nType)
    {
        // nType is a byte, so this accepts 0 through 5 only.
        if (nType <= 5u)
            c->nDisplayType = (byte)nType;
        return c->nDisplayType;
    }
    /// <summary>
    /// Like the other flag setters in this class, any int is stored, not just 0 or 1, and the
    /// argument is returned rather than the field.
    /// </summary>
    unsafe internal static int SetFixedFlag(CMGDConfiguration* c, int bFixed)
    {
        c->bFixedFormat = bFixed;
        return bFixed;
    }
    internal static unsafe int SetSoftBreakFlag(CMGDConfiguration* c, int bSoftBreak)
    {
        c->bSoftBreak = bSoftBreak;
        return bSoftBreak;
    }
    internal static unsafe byte SetOutputFormat(CMGDConfiguration* c, byte nFormat)
    {
        // Accepts 1 through 4; 0 and anything above 4 keep the current nFormat.
        if (((byte)nFormat == 1) || (nFormat == 2) || (nFormat == 3) || (nFormat == 4))
            c->nFormat = (byte)nFormat;
        return c->nFormat;
    }
    internal static unsafe int SetQvdFlag(CMGDConfiguration* c, int bQVD)
    {
        c->bQVDFormat = bQVD;
        return bQVD;
    }
    internal static unsafe int SetVelocityFlag(CMGDConfiguration* c, int bVelocity)
    {
        c->bVelocity = bVelocity;
        return bVelocity;
    }
    internal static unsafe int SetAmplitudeFlag(CMGDConfiguration* c, int bAmplitude)
    {
        c->bAmplitude = bAmplitude;
        return bAmplitude;
    }
    internal static unsafe int SetCorrelationFlag(CMGDConfiguration* c, int bCorrelation)
    {
        c->bCorrelation = bCorrelation;
        return bCorrelation;
    }
    internal static unsafe int SetPercentGoodFlag(CMGDConfiguration* c, int bPercentGood)
    {
        c->bPercentGood = bPercentGood;
        return bPercentGood;
    }
    internal static unsafe int SetHrwFlag(CMGDConfiguration* c, int bHRW)
    {
        c->bHRW = bHRW;
        return bHRW;
    }
    internal static unsafe int SetShapeFlag(CMGDConfiguration* c, int bShape)
    {
        c->bShape = bShape;
        return bShape;
    }
    internal static unsafe int SetRecordFlag(CMGDConfiguration* c, int bRecord)
    {
        c->bRecord = bRecord;
        return bRecord;
    }
    internal static unsafe int SetOutputFlag(CMGDConfiguration* c, int bOutput)
    {
        c->bOutput = bOutput;
        return bOutput;
    }
    internal static unsafe byte SetReducedValue(CMGDConfiguration* c, byte nReduced)
    {
        c->nReduced = nReduced;
        return c->nReduced;
    }
    internal static unsafe short SetSampleInterval(CMGDConfiguration* c, short nSampleInterval)
    {
        // Zero is allowed and negatives are rejected. The field is returned, so a rejected value
        // shows up as the unchanged old interval.
        if (nSampleInterval >= 0)
            c->nSampleInterval = nSampleInterval;
        return c->nSampleInterval;
    }
    internal static unsafe int SetMode12Flag(CMGDConfiguration* c, int bMode12)
    {
        c->bMode12 = bMode12;
        return bMode12;
    }
    internal static unsafe byte SetDeploymentType(CMGDConfiguration* c, byte nDeployment)
    {
        c->nDeployment = nDeployment;
        return c->nDeployment;
    }
    internal static unsafe double SetDepth(CMGDConfiguration* c, double nDepth)
    {
        c->nDepth = nDepth;
        return c->nDepth;
    }
    internal static unsafe short SetPingCount(CMGDConfiguration* c, short nPings)
    {
        // The ushort cast turns any negative short into 32768 or more, so only 0 through 16384
        // (0x4000) reach nIceDepthAvgPings.
        if ((ushort)nPings <= 0x4000u)
            c->nIceDepthAvgPings = (short)nPings;
        return c->nIceDepthAvgPings;
    }
    internal static unsafe double SetMaxDepth(CMGDConfiguration* c, double nDepth)
    {
        // A NaN depth also fails this comparison and is therefore not stored; the same holds for
        // the other double setters that test against 0.0.
        if (nDepth >= 0.0)
            c->nIceDepth = nDepth;
        return c->nIceDepth;
    }
    internal static unsafe double SetVelocity(CMGDConfiguration* c, double nVelocity)
    {
        c->nVelocity = nVelocity;
        return c->nVelocity;
    }
    internal static unsafe byte SetProbeType(CMGDConfiguration* c, byte nType)
    {
        // Zero clears the type whatever nAdcpType is, so nAdcpType must already be set on c. With
        // nAdcpType 1, (byte)(nType + 255) is nType - 1 wrapped to a byte, so 1..4 pass. With
        // nAdcpType 2, (byte)(nType + 251) is nType - 5, so only 5 and 6 pass. For example, nType
        // 6 gives 257, truncated to 1, which is accepted under type 2 but becomes 5 under type 1
        // and is rejected. Any other nAdcpType accepts only 0.
        if (nType == (byte)0)
            c->nBarCorrType = 0;
        else if ((c->nAdcpType == 1) && ((byte)(nType + 255) <= 3u))
            c->nBarCorrType = nType;
        else if ((c->nAdcpType == 2) && ((byte)(nType + 251) <= 1u))
            c->nBarCorrType = nType;

        return c->nBarCorrType;
    }
    internal static unsafe byte SetSensorId(CMGDConfiguration* c, byte nSensor)
    {
        c->nBarCorrSensor = nSensor;
        return c->nBarCorrSensor;
    }
    internal static unsafe double SetSpan(CMGDConfiguration* c, double nSpan)
    {
        c->nBarCorrSpan = nSpan;
        return c->nBarCorrSpan;
    }
    internal static unsafe double SetOffset(CMGDConfiguration* c, double nOffset)
    {
        c->nBarCorrOffset = nOffset;
        return c->nBarCorrOffset;
    }
    unsafe internal static int SetShallowFlag(CMGDConfiguration* c, int bShallow)
    {
        c->bShallow = bShallow;
        return bShallow;
    }
    unsafe internal static int SetReverseFlag(CMGDConfiguration* c, int bReverse)
    {
        c->bReverse = bReverse;
        return bReverse;
    }
    unsafe internal static int SetFishFlag(CMGDConfiguration* c, int bFish)
    {
        c->bFish = bFish;
        return bFish;
    }
    unsafe internal static byte SetAmplitudeLow(CMGDConfiguration* c, byte nAmplitude)
    {
        // Stores the byte in nConsecutivePings with no range check and returns the stored value.
        c->nConsecutivePings = (byte)nAmplitude;
        return c->nConsecutivePings;
    }
    unsafe internal static byte SetAmplitudeHigh(CMGDConfiguration* c, byte nAmplitude)
    {
        // Stores the byte in nMinimumPercentGood with no range check and returns the stored value.
        c->nMinimumPercentGood = (byte)nAmplitude;
        return c->nMinimumPercentGood;
    }
    unsafe internal static ushort SetAverageCount(CMGDConfiguration* c, ushort nAvg)
    {
        // nAvg + 0xffff is computed as int and truncated to ushort, giving nAvg - 1 modulo 65536.
        // The test passes for 1 through 26, while 0 wraps to 65535 and is rejected.
        if ((ushort)(nAvg + 0xffff) <= 0x19u)
            c->nNumberAverageIntervals = (ushort)nAvg;
        return c->nNumberAverageIntervals;
    }
    unsafe internal static int SetGridFlag(CMGDConfiguration* c, int bGrid)
    {
        c->bGrid = bGrid;
        return bGrid;
    }
    unsafe internal static int SetConfigFlag(CMGDConfiguration* c, int bConfig)
    {
        c->bConfigCells = bConfig;
        return bConfig;
    }
    unsafe internal static double SetThickness(CMGDConfiguration* c, double nThickness)
    {
        if (nThickness >= 0.0)
            c->nIceThickness = nThickness;
        return c->nIceThickness;
    }
    internal static unsafe byte SetMode(CMGDConfiguration* c, byte nMode)
    {
        // Only 1 or 2 are stored in nComposition.
        if ((nMode == 1) || (nMode == 2))
            c->nComposition = (byte)nMode;
        return c->nComposition;
    }
    internal static unsafe byte SetInstallationType(CMGDConfiguration* c, byte nInstallation)
    {
        c->nInstallation = (byte)nInstallation;
        return c->nInstallation;
    }
    unsafe internal static double SetDraftOffset(CMGDConfiguration* c, double nOffset)
    {
        c->nDepthOffset = nOffset;
        return c->nDepthOffset;
    }
    internal static unsafe byte SetFrequencyMode(CMGDConfiguration* c, byte nFreq)
    {
        // Accepts 0, 1 or 2; any larger byte keeps the current nFrequency.
        if (((byte)nFreq == 0) || (nFreq == 1) || (nFreq == 2))
            c->nFrequency = (byte)nFreq;
        return c->nFrequency;
    }
    internal static unsafe byte SetOperatingMode(CMGDConfiguration* c, byte nMode)
    {
        // Accepts 1 through 3 into nMode; 0 and larger values are ignored.
        if ((nMode == 1) || (nMode == 2) || (nMode == 3))
            c->nMode = (byte)nMode;
        return c->nMode;
    }
    internal static unsafe byte SetStartCode(CMGDConfiguration* c, byte nStart)
    {
        c->nStartAddress = (byte)nStart;
        return c->nStartAddress;
    }
    internal static unsafe byte SetStopCode(CMGDConfiguration* c, byte nStop)
    {
        c->nStopAddress = (byte)nStop;
        return c->nStopAddress;
    }
    internal static unsafe double SetCoefficientA(CMGDConfiguration* c, double nA)
    {
        c->nA = nA;
        return c->nA;
    }
    internal static unsafe double SetCoefficientB(CMGDConfiguration* c, double nB)
    {
        c->nB = nB;
        return c->nB;
    }
    internal static unsafe double SetCoefficientC(CMGDConfiguration* c, double nC)
    {
        c->nC = nC;
        return c->nC;
    }
    unsafe internal static int SetBurstFlag(CMGDConfiguration* c, int bBurst)
    {
        c->nBurst = bBurst;
        return bBurst;
    }
    internal static unsafe short SetAverageSamples(CMGDConfiguration* c, short nAvg)
    {
        // The same wrap test is used with 0x61: nAvg - 1 must be 0..97, so 1 through 98 are
        // stored. A negative nAvg such as -1 becomes 65534 after truncation and is rejected, as is
        // 0.
        if ((ushort)(nAvg + 0xffff) <= 0x61u)
            c->nAverage = (short)nAvg;
        return c->nAverage;
    }
    internal static unsafe short SetInterval(CMGDConfiguration* c, short nInterval)
    {
        // Strictly positive only: 0 and negative values keep the previous nInterval.
        if (nInterval > 0)
            c->nInterval = (short)nInterval;
        return c->nInterval;
    }
    internal static unsafe double SetEnterThreshold(CMGDConfiguration* c, double nEnter)
    {
        c->nHighFlowEnter = nEnter;
        return c->nHighFlowEnter;
    }
    internal static unsafe double SetExitThreshold(CMGDConfiguration* c, double nExit)
    {
        c->nHighFlowExit = nExit;
        return c->nHighFlowExit;
    }
    internal static unsafe double SetSecondaryEnterThreshold(CMGDConfiguration* c, double nEnter)
    {
        c->nAvgCellHighEnter = nEnter;
        return c->nAvgCellHighEnter;
    }
    internal static unsafe double SetSecondaryExitThreshold(CMGDConfiguration* c, double nExit)
    {
        c->nAvgCellHighExit = nExit;
        return c->nAvgCellHighExit;
    }
    internal static unsafe double SetTertiaryEnterThreshold(CMGDConfiguration* c, double nEnter)
    {
        c->nDepthHighEnter = nEnter;
        return c->nDepthHighEnter;
    }
    internal static unsafe double SetTertiaryExitThreshold(CMGDConfiguration* c, double nExit)
    {
        c->nDepthHighExit = nExit;
        return c->nDepthHighExit;
    }
    internal static unsafe long SetUnitsA(CMGDConfiguration* c, long nUnits)
    {
        c->nVICold = nUnits;
        return c->nVICold;
    }
    internal static unsafe long SetUnitsB(CMGDConfiguration* c, long nUnits)
    {
        c->nVIRough = nUnits;
        return c->nVIRough;
    }
    internal static unsafe long SetUnitsC(CMGDConfiguration* c, long nUnits)
    {
        c->nVIPipe = nUnits;
        return c->nVIPipe;
    }
    internal static unsafe long SetUnitsD(CMGDConfiguration* c, long nUnits)
    {
        c->nVISolid = nUnits;
        return c->nVISolid;
    }
    internal static unsafe long SetUnitsE(CMGDConfiguration* c, long nUnits)
    {
        c->nVIOther = nUnits;
        return c->nVIOther;
    }
    internal static unsafe byte SetLayerType(CMGDConfiguration* c, byte nType)
    {
        // Accepts 0 through 4 into nAvgCellHighSelect.
        if (nType <= 4u)
            c->nAvgCellHighSelect = (byte)nType;
        return c->nAvgCellHighSelect;
    }
    unsafe internal static double SetLevel(CMGDConfiguration* c, double nLevel)
    {
        if (nLevel >= 0.0)
            c->nManSLDepth = nLevel;
        return c->nManSLDepth;
    }
    unsafe internal static double SetLevelOffset(CMGDConfiguration* c, double nOffset)
    {
        c->nManSLDepthOffset = nOffset;
        return c->nManSLDepthOffset;
    }
    unsafe internal static double SetDiameter(CMGDConfiguration* c, double nDiameter)
    {
        if (nDiameter >= 0.0)
            c->nManSLCircDiameter = nDiameter;
        return c->nManSLCircDiameter;
    }
    unsafe internal static double SetWidth(CMGDConfiguration* c, double nWidth)
    {
        if (nWidth >= 0.0)
            c->nManSLRectWidth = nWidth;
        return c->nManSLRectWidth;
    }
    unsafe internal static double SetHeight(CMGDConfiguration* c, double nHeight)
    {
        // Unlike the level, diameter and width setters, zero is rejected here: the height must be
        // strictly positive.
        if (nHeight > 0.0)
            c->nManSLRectHeight = nHeight;
        return c->nManSLRectHeight;
    }
    unsafe internal static double SetSegmentWidth(CMGDConfiguration* c, int nIndex, double nWidth)
    {
        // Callers pass a 1-based segment number; after the decrement, only 0..2 address the three
        // array slots.
        nIndex--;
        if ((nIndex >= 0) && (nIndex < 3))
        {
            if (nWidth >= 0.0)
            {
                c->nManSLEllipArrayWidth[nIndex] = nWidth;
            }
            // A negative width is ignored, but the slot's current value is still returned. Because
            // negative widths are never stored, the -1.0 result below can only mean an
            // out-of-range index.
            return c->nManSLEllipArrayWidth[nIndex];
        }
        return -1.0;
    }
    unsafe internal static double SetSegmentHeight(CMGDConfiguration* c, int nIndex, double nHeight)
    {
        nIndex--;
        // The unsigned compare covers both bounds at once: argument 0 becomes -1, which becomes
        // 4294967295 and fails. Write and read are tested separately, so a negative height still
        // returns the current slot value.
        if ((uint)nIndex <= 2u && nHeight >= 0.0)
        {
            c->nManSLEllipArrayHeight[nIndex] = nHeight;
        }
        if ((uint)nIndex <= 2u)
        {
            return c->nManSLEllipArrayHeight[nIndex];
        }
        return -1.0;
    }
    unsafe internal static double SetSegmentRadius(CMGDConfiguration* c, int nIndex, double nRadius)
    {
        // Same 1-based 1..3 indexing and -1.0 out-of-range result as SetSegmentWidth; negative
        // radii leave the slot unchanged.
        nIndex--;
        if ((nIndex >= 0) && (nIndex < 3))
        {
            if (nRadius >= 0.0)
            {
                c->nManSLEllipArrayMJR[nIndex] = nRadius;
                return c->nManSLEllipArrayMJR[nIndex];
            }
            return c->nManSLEllipArrayMJR[nIndex];
        }
        return -1.0;
    }
    unsafe internal static double SetSegmentAngle(CMGDConfiguration* c, int nIndex, double nAngle)
    {
        // Same indexing and results as SetSegmentRadius; negative angles leave the slot unchanged.
        nIndex--;
        if ((nIndex >= 0) && (nIndex < 3))
        {
            if (nAngle >= 0.0)
            {
                c->nManSLEllipArrayAngle[nIndex] = nAngle;
                return c->nManSLEllipArrayAngle[nIndex];
            }
            return c->nManSLEllipArrayAngle[nIndex];
        }
        return -1.0;
    }
    unsafe internal static void AddPoint(CMGDConfiguration* c, double nX, double nY)
    {
        int i;
        // The current count is the next free slot. Capacity is 10 points when nAdcpType is 1 or 2
        // and 20 otherwise, and a point past capacity is dropped without changing the count.
        i = c->nManSLPolyArrayCount;
        if (((c->nAdcpType == 1) || (c->nAdcpType == 2)) && (i < 10))
        {
            c->nManSLPolyArrayX[i] = nX;
            // Y is indexed by nManSLPolyArrayCount, which still equals i here because the
            // increment comes after both writes.
            c->nManSLPolyArrayY[c->nManSLPolyArrayCount] = nY;
            c->nManSLPolyArrayCount++;
        }
        else if (c->nAdcpType != 1 && c->nAdcpType != 2 && i < 20)
        {
            c->nManSLPolyArrayX[i] = nX;
            c->nManSLPolyArrayY[c->nManSLPolyArrayCount] = nY;
            c->nManSLPolyArrayCount++;
        }
    }
    unsafe internal static void ClearPoints(CMGDConfiguration* c)
    {
        // Only the count is reset. Old coordinates stay in the arrays and are overwritten as
        // AddPoint refills from slot 0.
        c->nManSLPolyArrayCount = 0;
    }
    internal static unsafe void ReleaseCharBufferIfAllocated(CharBuffer* c)
    {
        // Indirection points at the inline storage Inline0 unless AllocCharBuffer replaced it with
        // heap memory. Only the heap case is passed to free, since passing the inline address to
        // free is undefined behavior.
        if ((void*)c->Indirection != (void*)&c->Inline0)
        {
            FreeCharBuffer(c);
        }
    }
    internal static unsafe void ReleaseByteBufferIfAllocated(ByteBuffer* c)
    {
        // Same inline-versus-heap test as ReleaseCharBufferIfAllocated, for the byte buffer.
        if ((void*)c->Indirection != (void*)&c->Inline0)
        {
            FreeByteBuffer(c);
        }
    }
    internal static unsafe void FreeCharBuffer(CharBuffer* c)
    {
        // Frees unconditionally, so call it only when Indirection holds a malloc result;
        // ReleaseCharBufferIfAllocated makes that check first.
        free((void*)c->Indirection);
    }
    internal static unsafe void FreeByteBuffer(ByteBuffer* c)
    {
        free((void*)c->Indirection);
    }
    internal static unsafe void AllocCharBuffer(CharBuffer* c, uint nBytes)
    {
        // nBytes is a byte count, not a char count, and goes straight to malloc. A null result is
        // reported through ThrowOnHResult with a fixed error code before Indirection is assigned.
        char* pchVar1 = (char*)malloc(nBytes);
        if (pchVar1 == null)
            ThrowOnHResult(-2147024882);
        c->Indirection = (byte*)pchVar1;
    }
    internal static unsafe void AllocByteBuffer(ByteBuffer* c, uint nBytes)
    {
        sbyte* psVar1 = (sbyte*)malloc(nBytes);
        if (psVar1 == null)
            ThrowOnHResult(-2147024882);
        c->Indirection = (byte*)psVar1;
    }
    internal static uint MultiplyUnsigned(uint tLeft, uint tRight)
    {
        ulong product;
        uint overflowResult = 0;
        // Widening one operand to ulong makes the multiply 64-bit, so the true product is always
        // available. 65535 * 65537 = 4294967295 still fits, while 65536 * 65536 = 4294967296 takes
        // the error path.
        product = tLeft * (ulong)tRight;
        if (product > 0xffffffff)
        {
            ThrowOnHResult(-2147024362);
            // 0 is returned only if ThrowOnHResult returns instead of throwing.
            return overflowResult;
        }
        return (uint)product;
    }
    internal static ushort reflect(short s, byte width)
    {
        short reflected;
        byte bitIndex;
        int lastBit;
        reflected = 0;
        bitIndex = 0;
        // The loop handles the low width - 1 bits, and the final test below adds bit width - 1
        // without a trailing shift. Example: s = 1 and width = 4 set reflected to 1, and three
        // passes shift it to 2, 4 and 8; the last bit of s is 0, so the result is 8 (binary 1000).
        // Width 0 or 1 skips the loop and returns just bit 0.
        lastBit = width - 1;
        if (0 < lastBit)
        {
            do
            {
                if ((s & 1) != 0)
                    reflected = (short)(reflected | 1);
                // The shift is arithmetic, so a negative s copies its sign bit downward. Only the
                // low width bits are ever examined, however, so the result depends on those bits
                // alone.
                s = (short)(s >> 1);
                reflected = (short)(reflected << 1);
                bitIndex = (byte)(bitIndex + 1u);
            }
            while (bitIndex < lastBit);
        }
        if ((s & 1) != 0)
            reflected = (short)(reflected | 1);
        return (ushort)reflected;
    }
    internal static unsafe ushort CRC_Slow(sbyte* s, ushort len, CRC_TYPE* crcconfig)
    {
        // The CRC_TYPE is read by byte offset: a ushort polynomial at 0, a ushort initial value at
        // 2, and a reflect flag byte at 4.
        ushort crc = *(ushort*)((byte*)crcconfig + 2);
        ushort bitIndex;
        ushort i;
        ushort inputByte;
        short signedByte;
        sbyte* reflectFlag = (sbyte*)((byte*)crcconfig + 4);
        ushort poly = *(ushort*)crcconfig;
        // With reflection on, the initial value is bit-reversed only when exactly one byte is
        // processed; for other lengths it is used as stored.
        if (len == 1 && *reflectFlag != 0)
            crc = reflect((short)crc, 16);
        for (i = len; i != 0; i--)
        {
            if (*reflectFlag != 0)
            {
                signedByte = *s;
                // reflect reverses the 8 input bits, giving 0..255 even for a negative sbyte
                // because only the low 8 bits are examined.
                inputByte = reflect(signedByte, 8);
                s++;
            }
            else
            {
                // A negative sbyte sign-extends here, so bytes 0x80 and above set the high bits of
                // inputByte before the shift into the CRC.
                inputByte = (ushort)(*s);
                s++;
            }
            // The byte enters the top of the 16-bit register, then eight MSB-first shifts follow,
            // each folding in poly whenever bit 15 was set before the shift. This is the same step
            // as UpdateCrc16, but with a configurable polynomial.
            crc = (ushort)((uint)inputByte << 8 ^ crc);
            bitIndex = 0;
            do
            {
                if ((crc & 0x8000) != 0)
                    crc = (ushort)((uint)crc << 1 ^ poly);
                else
                    crc = (ushort)((uint)crc << 1);
                bitIndex = (ushort)(bitIndex + 1u);
            }
            while (bitIndex < 8);
        }
        // Reflected configurations also bit-reverse the final register. With len 0 the loop is
        // skipped, and the initial value comes back, reversed here if the flag is set.
        if (*reflectFlag != 0)
            return reflect((short)crc, 16);
        return crc;
    }

    /// <summary>
    /// Assignment that guards against self-assignment, since ClearReading would clear the source before CopyReading
    /// copies from it.
    /// </summary>
    internal static unsafe CMGDDataReading* AssignReading(CMGDDataReading* c, CMGDDataReading* source)
    {
        if (c != source)
        {
            ClearReading(c);
            CopyReading(c, source);
        }
        return c;
    }

    internal static unsafe int IsValid(CMGDDataReading* c)
    {
        int iVar1;
        // A reading is valid only when its length is nonzero and nData matches it exactly. An
        // empty reading with nLength 0 is always invalid, even when nData is also 0.
        int nLength = c->nLength;
        if ((nLength != 0) && (c->nData == nLength))
        {
            iVar1 = 1;
        }
        else
        {
            iVar1 = 0;
        }
        return iVar1;
    }
    internal static unsafe int ReadInt32(CMGDDataReading* data, int nIndex)
    {
        int res, b, c;

        // Assembles four bytes little-endian, with the byte at nIndex least significant. Bytes 01
        // 02 03 04 give c = 1024, b = 262912, res = 67305984 and a result of 67305985, which is
        // 0x04030201. A top byte of 0x80 or more overflows, in an unchecked context, into the
        // negative two's-complement value.
        c = ReadDataByte(data, nIndex + 3) * 256;
        b = (ReadDataByte(data, nIndex + 2) + c) * 256;
        res = (ReadDataByte(data, nIndex + 1) + b) * 256;
        return ReadDataByte(data, nIndex) + res;
    }
    internal static unsafe short ReadInt16(CMGDDataReading* c, int nIndex)
    {
        // Little-endian 16-bit read. The cast to short makes 32768..65535 negative, so low byte
        // 0x00 with high byte 0x80 gives -32768, the value the getters below treat as absent.
        int nTotal = ReadDataByte(c, nIndex + 1) * 256;
        return (short)(ReadDataByte(c, nIndex) + nTotal);
    }
    internal static unsafe ushort ComputeChecksum(CMGDDataReading* c)
    {
        int i;
        ushort nSum = 0;
        i = 0;
        // Adds every byte except the last two, wrapping modulo 65536 through the ushort cast. A
        // reading whose nLength is 2 or less yields 0.
        if (0 < (c->nLength - 2))
        {
            do
            {
                nSum = (ushort)((uint)ReadDataByte(c, i) + (uint)nSum);
                i = i + 1;
            }
            while (i < (c->nLength - 2));
        }
        return nSum;
    }
    internal static unsafe ushort UpdateCrc16(CMGDDataReading* c, byte data, ushort crc)
    {
        byte num;
        // One MSB-first CRC-16 step over a single byte with the fixed polynomial 0x8005; chain
        // calls by passing the returned crc back in. From crc 0 and data 0x01, the register starts
        // at 0x0100, reaches 0x8000 after seven shifts, and the eighth shift folds in the
        // polynomial to give 0x8005.
        crc = (ushort)((uint)data << 8 ^ crc);
        num = 0;
        do
        {
            if ((crc & 0x8000) != 0)
            {
                crc = (ushort)((uint)crc << 1 ^ 0x8005u);
            }
            else
            {
                crc = (ushort)((uint)crc << 1);
            }
            num = (byte)(num + 1u);
        }
        while (num < 8u);
        return crc;
    }
    internal static unsafe double GetPrimaryDistance(CMGDDataReading* c)
    {
        int dist2Bottom;
        int currSub;
        int index;
        int gga;
        int r;

        // The reading holds offsets of optional blocks, with 0 meaning absent. Sources are tried
        // in the order dbtbase, ter, gga, then vtg, and the first present block wins even if its
        // value turns out to be -32768, which yields Missing with no further fallback.
        if (c->dbtbase != 0)
        {
            dist2Bottom = ReadInt32(c, c->dbtbase + 26);
        }
        else
        {
            r = c->ter;
            if (r != 0)
            {
                dist2Bottom = ReadInt32(c, r + 2);
            }
            else
            {
                gga = c->gga;
                if (gga == 0)
                {
                    if (c->vtg == 0)
                        return Missing;
                    return ans(c, 3);
                }
                currSub = gga + 22;
                index = ReadDataByte(c, currSub + 1) * 256;
                // The 16-bit word at gga + 22 is a flag set. Bit 0x100 must be on for the gga
                // value to count; otherwise vtg is consulted through ans(c, 3), just as when gga
                // is absent.
                if (((ReadDataByte(c, currSub) + index) & 256) == 0)
                {
                    if (c->vtg == 0)
                        return Missing;
                    return ans(c, 3);
                }
                dist2Bottom = ReadInt32(c, c->gga + 56);
            }
        }

        if (dist2Bottom != -32768)
        {
            // The value is stored in millionths, so a raw 2500000 becomes 2.5.
            return (double)dist2Bottom / 1e6;
        }
        return Missing;
    }
    internal static unsafe double GetUnusedValue(CMGDDataReading* c)
    {
        return Missing;
    }
    internal static unsafe double GetSecondaryDistance(CMGDDataReading* c)
    {
        int dist2Bottom;
        int index_init;
        int ggacurr_sub;
        int ggav_con;
        int r6_1;

        // Unlike GetPrimaryDistance, there is no ter or vtg source. dbtbase + 34 is used when
        // present, otherwise gga, and only with flag bit 8 set in the word at gga + 22.
        r6_1 = c->dbtbase;
        if (r6_1 != 0)
        {
            dist2Bottom = ReadInt32(c, r6_1 + 34);
        }
        else
        {
            ggav_con = c->gga;
            if (ggav_con == 0)
            {
                return Missing;
            }
            ggacurr_sub = ggav_con + 22;
            index_init = ReadDataByte(c, ggacurr_sub + 1) * 256;
            if (((ReadDataByte(c, ggacurr_sub) + index_init) & 8) == 0)
            {
                return Missing;
            }
            dist2Bottom = ReadInt32(c, c->gga + 28);
        }

        if (dist2Bottom != -32768)
        {
            return (double)dist2Bottom / 1e6;
        }
        return Missing;
    }
    internal static unsafe double GetTertiaryDistance(CMGDDataReading* c)
    {
        int offset;
        int index_;
        int index_2;
        int index;
        int r;
        // Priority is dbtbase, then ter, then gga gated by flag bit 4. The three paths read
        // different offsets of their blocks but share the 1e6 scale.
        if (c->dbtbase != 0)
        {
            offset = ReadInt32(c, c->dbtbase + 38);
        }
        else
        {
            r = c->ter;
            if (r != 0)
            {
                offset = ReadInt32(c, r + 10);
            }
            else
            {
                index = c->gga;
                if (index == 0)
                {
                    return Missing;
                }
                index_ = index + 22;
                index_2 = ReadDataByte(c, index_ + 1) * 256;
                if (((ReadDataByte(c, index_) + index_2) & 4) == 0)
                {
                    return Missing;
                }
                offset = ReadInt32(c, c->gga + 32);
            }
        }
        if (offset != -32768)
        {
            return offset / 1e6;
        }
        return Missing;
    }
    internal static unsafe double GetQuaternaryDistance(CMGDDataReading* c)
    {
        int dist2Bank;
        int num_var;
        int dbt;
        if (c->dbtbase != 0)
        {
            // The value at dbtbase + 52 exists only in longer blocks. The available size is taken
            // as nLength - 10 when nSystemPowerUp is 1, and otherwise as the distance from dbtbase
            // to zda. A size of 56 or less returns Missing without falling back to gga.
            if (c->nSystemPowerUp == 1)
            {
                num_var = c->nLength - 10;
            }
            else
            {
                num_var = c->zda - c->dbtbase;
            }

            if (num_var <= 56)
            {
                return Missing;
            }
            dist2Bank = ReadInt32(c, c->dbtbase + 52);
        }
        else
        {
            dbt = c->gga;
            if (dbt == 0)
            {
                return Missing;
            }
            int temp_dbt = dbt + 22;
            int temp_dbt_2 = ReadDataByte(c, temp_dbt + 1) * 256;
            // gga is used only when flag bit 32 is set in the word at gga + 22.
            if (((ReadDataByte(c, temp_dbt) + temp_dbt_2) & 32) == 0)
            {
                return Missing;
            }
            dist2Bank = ReadInt32(c, c->gga + 44);
        }
        if (dist2Bank != -32768)
        {
            return (double)dist2Bank / 1e6;
        }
        return Missing;
    }
    internal static unsafe double GetSpeed(CMGDDataReading* c)
    {
        int xR;
        int index;
        if (c->ter != 0)
        {
            // Speed tries three sources in turn: the signed 16-bit value at ter + 18 in
            // thousandths, then ans(c, 4) from vtg, then a ratio of primary distance to sound
            // speed. A ter value of -32768 falls through to the next source rather than returning
            // Missing.
            index = c->ter + 18;
            int temp_1 = ReadDataByte(c, index + 1) * 256;
            if ((short)(ReadDataByte(c, index) + temp_1) != -32768)
            {
                xR = c->ter + 18;
                int temp_2 = ReadDataByte(c, xR + 1) * 256;
                return (double)(short)(ReadDataByte(c, xR) + temp_2) / 1000d;
            }
        }

        if (c->vtg != 0)
        {
            return ans(c, 4);
        }

        // This derived fallback runs only when sound speed is positive and a primary distance
        // exists, and both getters are called again for the division. Example: a primary distance
        // of 3.0 and a sound speed of 1.5 give 2.0. The primary distance may itself come from
        // ans(c, 3).
        if (GetSoundSpeed(c) > 0d && GetPrimaryDistance(c) != Missing)
        {
            return GetPrimaryDistance(c) / GetSoundSpeed(c);
        }
        return Missing;
    }
    internal static unsafe double GetAltitude(CMGDDataReading* c)
    {
        int textOffset;
        int ottextOffset;
        int dbtOffset;

        // Signed 16-bit value in thousandths, read from dbtbase + 22, or from gga + 8 with no flag
        // check, unlike the distance getters. A raw 1250 gives 1.25.
        if (c->dbtbase != 0)
        {
            dbtOffset = c->dbtbase + 22;
            int temp_dbt = ReadDataByte(c, dbtOffset + 1) * 256;
            textOffset = (short)(ReadDataByte(c, dbtOffset) + temp_dbt);
        }
        else
        {
            int draft = c->gga;
            if (draft == 0)
            {
                return Missing;
            }
            ottextOffset = draft + 8;
            int ott_temp = ReadDataByte(c, ottextOffset + 1) * 256;
            textOffset = (short)(ReadDataByte(c, ottextOffset) + ott_temp);
        }
        if (textOffset != -32768)
        {
            return (double)textOffset / 1000d;
        }
        return Missing;
    }
    internal static unsafe double GetDistance(CMGDDataReading* c)
    {
        int textOffset;
        int ottextOffset;
        int dbtOffset;
        if (c->dbtbase != 0)
        {
            // Same layout as GetAltitude, two bytes further on: dbtbase + 24 or gga + 10, in
            // thousandths.
            dbtOffset = c->dbtbase + 24;
            int temp_dbt = ReadDataByte(c, dbtOffset + 1) * 256;
            textOffset = (short)(ReadDataByte(c, dbtOffset) + temp_dbt);
        }
        else
        {
            int draft = c->gga;
            if (draft == 0)
            {
                return Missing;
            }
            ottextOffset = draft + 10;
            int ott_temp = ReadDataByte(c, ottextOffset + 1) * 256;
            textOffset = (short)(ReadDataByte(c, ottextOffset) + ott_temp);
        }
        if (textOffset != -32768)
        {
            return (double)textOffset / 1e3;
        }
        return Missing;
    }
    internal static unsafe double GetFlowRate(CMGDDataReading* c)
    {
        int xTI;
        int xTI_val;
        int xTI2;
        int xTI2_val;
        int index;
        int celldistR;
        index = c->dbtbase;
        // The dbtbase field is a signed 16-bit value in thousandths. When it is absent or -32768,
        // the 32-bit ter value at +38 is used in ten-thousandths, so a raw 12345 gives 1.2345. The
        // -32768 test on the 32-bit read matches only that exact int.
        if (index != 0)
        {
            xTI = index + 20;
            xTI_val = ReadDataByte(c, xTI + 1) * 256;
            if ((short)(ReadDataByte(c, xTI) + xTI_val) != -32768)
            {
                xTI2 = c->dbtbase + 20;
                xTI2_val = ReadDataByte(c, xTI2 + 1) * 256;
                return (double)(short)(ReadDataByte(c, xTI2) + xTI2_val) / 1000d;
            }
        }

        celldistR = c->ter;
        if ((celldistR != 0) && (ReadInt32(c, celldistR + 38) != -32768))
        {
            return ReadInt32(c, c->ter + 38) / 1e4;
        }

        return Missing;
    }
    internal static unsafe double GetRate(CMGDDataReading* c)
    {
        int index;
        int index_1;
        int index_2;
        int r;
        r = c->dbtbase;

        // Same two-source scheme as GetFlowRate, with offsets 14 and 34: the dbtbase word in
        // thousandths first, then the 32-bit ter value in ten-thousandths.
        if (r != 0)
        {
            index_2 = r + 14;
            int temp = ReadDataByte(c, index_2 + 1) * 256;
            if ((short)(ReadDataByte(c, index_2) + temp) != -32768)
            {
                index = c->dbtbase + 14;
                index_1 = ReadDataByte(c, index + 1) * 256;
                return (double)(short)(ReadDataByte(c, index) + index_1) / 1000d;
            }
        }

        if (c->ter != 0 && ReadInt32(c, c->ter + 34) != -32768)
        {
            return ReadInt32(c, c->ter + 34) / 1e4;
        }
        return Missing;
    }
    internal static unsafe double GetWaterLevel(CMGDDataReading* c)
    {
        int index;
        int value;
        int depth_b_val;
        int depth_b2;
        int depth_b2_val;
        index = c->nr1;
        // Only the nr1 block supplies this value, as a signed 16-bit field in ten-thousandths; a
        // raw 5000 gives 0.5.
        if (index != 0)
        {
            value = index + 10;
            depth_b_val = ReadDataByte(c, value + 1) * 256;
            if ((short)(ReadDataByte(c, value) + depth_b_val) != -32768)
            {
                depth_b2 = c->nr1 + 10;
                depth_b2_val = ReadDataByte(c, depth_b2 + 1) * 256;
                return (double)(short)(ReadDataByte(c, depth_b2) + depth_b2_val) / 1e4;
            }
        }

        return Missing;
    }
    internal static unsafe double GetRangeValue(CMGDDataReading* c)
    {
        int range;
        int offset;
        int high;
        // Unlike the other getters, ter is tried before pa1 and dbtbase. The ter word is read
        // unsigned (0..65535), while the pa1 and dbtbase words are read signed. All three are in
        // hundredths, so a raw 1234 gives 12.34.
        if (c->ter != 0)
        {
            offset = c->ter + 26;
            high = ReadDataByte(c, offset + 1) * 256;
            range = (ushort)(ReadDataByte(c, offset) + high);
        }
        else if (c->pa1 != 0)
        {
            offset = c->pa1 + 26;
            high = ReadDataByte(c, offset + 1) * 256;
            range = (short)(ReadDataByte(c, offset) + high);
        }
        else if (c->dbtbase != 0)
        {
            int remaining;
            // Same size check as GetQuaternaryDistance: the word at dbtbase + 56 is read only when
            // more than 56 bytes are available.
            if (c->nSystemPowerUp == 1)
            {
                remaining = c->nLength - 10;
            }
            else
            {
                remaining = c->zda - c->dbtbase;
            }
            if (remaining <= 56)
            {
                return Missing;
            }
            offset = c->dbtbase + 56;
            high = ReadDataByte(c, offset + 1) * 256;
            range = (short)(ReadDataByte(c, offset) + high);
        }
        else
        {
            if (c->vtg == 0)
            {
                return Missing;
            }
            // With no ter, pa1 or dbtbase block, the result of ans(c, 6) is returned directly and
            // skips the hundredths scaling below.
            return ans(c, 6);
        }
        if (range != -32768)
        {
            return range / 100d;
        }
        return Missing;
    }
    internal static unsafe double GetTemperatureCelsius(CMGDDataReading* c)
    {
        int pa1 = c->pa1;
        if (pa1 != 0)
        {
            // The byte counts 0.5 steps from an offset of -42.4. A raw byte of 130 gives (65000 -
            // 42400) / 1000 = 22.6, and the full byte range 0..255 maps to -42.4 through 85.1.
            return ((uint)ReadDataByte(c, pa1 + 37) * 500d - 42400d) / 1000d;
        }
        return Missing;
    }
    internal static unsafe double GetPlaceholderA(CMGDDataReading* c)
    {
        return Missing;
    }
    internal static unsafe double GetPlaceholderB(CMGDDataReading* c)
    {
        return Missing;
    }
    internal static unsafe double GetBatteryVoltage(CMGDDataReading* c)
    {
        byte feed_B;
        int gsb;
        int pa1;
        int unkVal2;

        pa1 = c->pa1;
        if (pa1 != 0)
        {
            // The pa1 byte is scaled by 0.157, so a raw 80 gives 12.56. The gsb byte below is
            // returned unscaled.
            unkVal2 = ReadDataByte(c, pa1 + 40);
            return unkVal2 * 157d / 1000d;
        }

        gsb = c->gsb;
        if (gsb != 0)
        {
            feed_B = ReadDataByte(c, gsb + 60);
            if (feed_B != -32768)
            {
                return (uint)feed_B;
            }
        }
        return Missing;
    }
    internal static unsafe double GetSoundSpeed(CMGDDataReading* c)
    {
        int dbt_con;
        int num_con;
        int r_con;
        r_con = c->ter;
        // The first source with a strictly positive 32-bit value wins; zero or negative falls
        // through to the next. Scales differ per source: ter is in millionths, dbtbase and gga in
        // ten-thousandths, so a raw 15000000 gives 15 from ter but 1500 from dbtbase.
        if (r_con != 0 && ReadInt32(c, r_con + 14) > 0)
        {
            return ReadInt32(c, c->ter + 14) / 1e6;
        }

        dbt_con = c->dbtbase;
        if (dbt_con != 0 && ReadInt32(c, dbt_con + 42) > 0)
        {
            return ReadInt32(c, c->dbtbase + 42) / 1e4;
        }

        num_con = c->gga;
        if (num_con != 0 && ReadInt32(c, num_con + 4) > 0)
        {
            return ReadInt32(c, c->gga + 4) / 1e4;
        }

        return Missing;
    }
    internal static unsafe int GetEmptyValue(CMGDDataReading* c)
    {
        return 0;
    }
    internal static unsafe int GetRawStatus(CMGDDataReading* c)
    {
        // Returns the raw byte at zda + 2, or the int -32768 when zda is absent, so callers get an
        // int marker here, not Missing.
        if (c->zda != 0)
        {
            return ReadDataByte(c, c->zda + 2);
        }
        return -32768;
    }
    /// <summary>
    /// The byte after the one GetRawStatus reads (offset 3 of the zda block).
    /// </summary>
    internal static unsafe int GetRawFlags(CMGDDataReading* c)
    {
        int nrVal;
        int nr;
        nr = c->zda;
        if (nr != 0)
        {
            nrVal = ReadDataByte(c, nr + 3);
            return nrVal;
        }
        return -32768;
    }
    internal static unsafe double GetTilt(CMGDDataReading* c)
    {
        int metVal;
        int metVal_2;
        int metOffset;
        int metOffset_2;
        int ga2;
        int ga2Offset;
        int ga2Offset_2;
        int readingOffset;

        readingOffset = c->zda;
        if (readingOffset != 0)
        {
            // zda + 12 holds a signed word in hundredths, so a raw -150 gives -1.5. If zda is
            // absent or holds -32768, gsb + 58 is used instead, in ten-thousandths.
            ga2 = readingOffset + 12;
            ga2Offset = ReadDataByte(c, ga2 + 1) * 256;

            if ((short)(ReadDataByte(c, ga2) + ga2Offset) != -32768)
            {
                ga2Offset_2 = c->zda + 12;
                metVal = ReadDataByte(c, ga2Offset_2 + 1) * 256;
                return (short)(ReadDataByte(c, ga2Offset_2) + metVal) / 1e2;
            }
        }
        metOffset = c->gsb;
        if (metOffset != 0)
        {
            metOffset_2 = metOffset + 58;
            metVal_2 = ReadDataByte(c, metOffset_2 + 1) * 256;
            if ((short)(ReadDataByte(c, metOffset_2) + metVal_2) != -32768)
            {
                metOffset = c->gsb + 58;
                metVal = ReadDataByte(c, metOffset + 1) * 256;
                return (short)(ReadDataByte(c, metOffset) + metVal) / 1e4;
            }
        }
        return Missing;
    }
}
