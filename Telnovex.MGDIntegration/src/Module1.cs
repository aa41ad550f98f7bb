// ******************************************************************
internal unsafe partial class Module1
// ******************************************************************
{
    /// <summary>
    /// Turns a failing HRESULT into an MFC exception. The one value tested below goes to the memory
    /// exception and every other value goes to an OLE exception that carries hr. The method throws
    /// for whatever it is given, including success codes, so callers must test the result first and
    /// call it only on failure.
    /// </summary>
    internal static void ThrowOnHResult(int hr)
    {
        // Only this exact value takes the memory path. AfxThrowMemoryException does not return, so
        // the OLE throw below is reached only for other codes.
        if (hr == -2147024882)
            AfxThrowMemoryException();
        AfxThrowOleException(hr);
    }

    // Implementation

    internal static void* AllocateAligned(uint _Bytes)
    {
        // Asks for 35 extra bytes: up to 31 to move the start to a 32-byte boundary, plus 4 to
        // store the raw block address just below the aligned pointer. For example, a 100-byte
        // request allocates 135 bytes.
        uint num = _Bytes + 35U;
        // An unsigned wrap shows up as a sum no larger than the request. For example, 4294967290 +
        // 35 wraps to 29, so ux is called instead of allocating a block that is too small.
        if (num <= _Bytes)
            ux();
        // The block address is kept in 32 bits, so this arithmetic assumes 32-bit addresses.
        uint block = (uint)@new(num);
        if (block != 0U)
        {
            // Adding 35 and clearing the low five bits gives the first 32-byte boundary at least 4
            // bytes past the block start. For example, block 4100 gives 4135, which masks to 4128,
            // and the raw address is written at 4124, still inside the block.
            void* ptr = (void*)((block + 35U) & 4294967264U);
            *(int*)((byte*)ptr - 4) = (int)block;
            // The caller gets the aligned address, and the raw block address can be read back from
            // the 4 bytes just below it.
            return ptr;
        }
        // This is reached only when @new returned zero. The call does not return, so the zero
        // below is never handed to a caller.
        _invalid_parameter_noinfo_noreturn();
        return (void*)0;
    }

    // ====================================================================
    //   class : CMGDCommunicationsDevice
    internal static void ResetDevice(CMGDCommunicationsDevice* self)
    {
    }

    // Implementation
    internal static int GetDeviceStatus(CMGDCommunicationsDevice* self)
    {
        // The device operations shown here do no work: status, open, flag and close all report 0,
        // and the assignment helpers return self unchanged.
        return 0;
    }
    /// <summary>
    /// name is not read, and 0 is returned whatever it points to.
    /// </summary>
    internal static int OpenDevice(CMGDCommunicationsDevice* self, sbyte* name)
    {
        return 0;
    }
    /// <summary>
    /// flag is ignored.
    /// </summary>
    internal static int SetDeviceFlag(CMGDCommunicationsDevice* self, sbyte flag)
    {
        return 0;
    }
    internal static int CloseDevice(CMGDCommunicationsDevice* self)
    {
        return 0;
    }
    /// <summary>
    /// Copies nothing from source and returns self, so chained assignment still compiles and runs.
    /// </summary>
    internal static CMGDCommunicationsDevice* AssignDevice(CMGDCommunicationsDevice* self, CMGDCommunicationsDevice* source)
    {
        return self;
    }
    internal static CMGDCommunicationsDevice* CopyDeviceState(CMGDCommunicationsDevice* self, CMGDCommunicationsDevice* source)
    {
        return self;
    }

    // ====================================================================
    //   class : CMGDCommunicationsDisplay

    internal static void RefreshDisplay(CMGDCommunicationsDisplay* self, uint value1, uint value2)
    {
    }
    /// <summary>
    /// The message count is a 16-bit field at offset 4. SetDisplayMessageCount, both copy helpers
    /// and AddDisplayToList all use this same field.
    /// </summary>
    internal static ushort GetDisplayMessageCount(CMGDCommunicationsDisplay* self)
    {
        return *(ushort*)((byte*)self + 4);
    }
    internal static void SetDisplayMessageCount(CMGDCommunicationsDisplay* self, ushort nMessages)
    {
        *(ushort*)((byte*)self + 4) = nMessages;
    }
    /// <summary>
    /// Only the count at offset 4 is copied, and bytes 0 to 3 of self are left as they were.
    /// Returning self allows chained assignment.
    /// </summary>
    internal static CMGDCommunicationsDisplay* AssignDisplay(CMGDCommunicationsDisplay* self, CMGDCommunicationsDisplay* source)
    {
        *(ushort*)((byte*)self + 4) = *(ushort*)((byte*)source + 4);
        return self;
    }
    /// <summary>
    /// This is the same single-field copy as AssignDisplay.
    /// </summary>
    internal static CMGDCommunicationsDisplay* CopyDisplayState(CMGDCommunicationsDisplay* self, CMGDCommunicationsDisplay* source)
    {
        *(ushort*)((byte*)self + 4) = *(ushort*)((byte*)source + 4);
        return self;
    }

    // ====================================================================
    //   class : CMGDCommunicationsLog
    internal static void AppendLogEntry(CMGDCommunicationsLog* self, sbyte* text, int length)
    {
    }

    // Implementation
    internal static CMGDCommunicationsLog* AssignLog(CMGDCommunicationsLog* self, CMGDCommunicationsLog* source)
    {
        // Nothing is taken from source, and both log helpers return self unchanged.
        return self;
    }
    internal static CMGDCommunicationsLog* CopyLogState(CMGDCommunicationsLog* self, CMGDCommunicationsLog* source)
    {
        return self;
    }

    // ====================================================================
    //   class : CMGDCommunications
    internal static void SetConfiguration(CMGDCommunications* self, CMGDConfiguration* pConfig)
    {
        *(int*)((byte*)self + 8) = (int)pConfig;
    }

    // Implementation
    internal static int GetRetryCount(CMGDCommunications* self)
    {
        // The retry count is read from offset 108 and the timeout count from offset 116, each as a
        // plain int with no checks.
        return *(int*)((byte*)self + 108);
    }
    internal static int GetTimeoutCount(CMGDCommunications* self)
    {
        return *(int*)((byte*)self + 116);
    }
    internal static CMGDDataSet* GetPrimaryDataSet(CMGDCommunications* self)
    {
        // Returns the address of an object embedded at offset 64, not a stored pointer. It stays
        // valid only as long as self does, and the secondary set at offset 40 works the same way.
        return (CMGDDataSet*)((byte*)self + 64);
    }
    internal static CMGDDataSet* GetSecondaryDataSet(CMGDCommunications* self)
    {
        return (CMGDDataSet*)((byte*)self + 40);
    }

    // ====================================================================
    //   class : CMGDCommunicationsSerial

    internal static CMGDCommunicationsSerial* AssignSerialPort(CMGDCommunicationsSerial* self, CMGDCommunicationsSerial* source)
    {
        *(int*)((byte*)self + 4) = *(int*)((byte*)source + 4);
        // Only the handle at offset 4 is copied, so afterwards both objects hold the same handle
        // value. CloseSerialHandle on one of them closes the handle the other still holds.
        return self;
    }

    // ====================================================================
    //   class : CMGDCommunicationsSerialSim
    internal static int WritePrompt(CMGDCommunicationsSerialSim* sim, sbyte* pChar)
    {
        *pChar = 62;
        // The caller's buffer receives the single byte 62 and the method reports 1. No port is
        // involved.
        return 1;
    }
    internal static int SimulateOpen(CMGDCommunicationsSerialSim* self)
    {
        // Each simulated port operation here ignores its arguments. The int ones succeed at once
        // with 1 and the void ones do nothing, so code running against the simulator sees no port
        // failure.
        return 1;
    }
    internal static int SimulateClose(CMGDCommunicationsSerialSim* self)
    {
        return 1;
    }
    internal static int SimulateSetTimeouts(CMGDCommunicationsSerialSim* self, int readTimeout, int writeTimeout)
    {
        return 1;
    }
    internal static int SimulateWrite(CMGDCommunicationsSerialSim* self, VariantValue* data, uint length, sbyte flag)
    {
        // data, length and flag are ignored, and nothing is sent or recorded.
        return 1;
    }
    internal static int SimulateSetBaud(CMGDCommunicationsSerialSim* self, int baudRate)
    {
        return 1;
    }
    internal static int SimulateSetMask(CMGDCommunicationsSerialSim* self, uint mask)
    {
        return 1;
    }
    internal static void SimulatePurge(CMGDCommunicationsSerialSim* self)
    {
    }
    internal static void SimulateReset(CMGDCommunicationsSerialSim* self)
    {
    }
    internal static void SimulateFlush(CMGDCommunicationsSerialSim* self)
    {
    }
    internal static CMGDCommunicationsSerialSim* AssignSerialSimulator(CMGDCommunicationsSerialSim* self, CMGDCommunicationsSerialSim* source)
    {
        // Nothing is copied from source; self comes back unchanged.
        return self;
    }

    // ====================================================================
    //   class : CMGDProfileSettings

    internal static int GetProfileIntAt4(CMGDProfileSettings* self)
    {
        // Each profile getter reads one fixed offset. The ints at 8, 16 and 44 are stored in
        // hundredths and the double at 64 in thousandths, as the scaled getters show.
        return *(int*)((byte*)self + 4);
    }
    internal static int GetProfileIntAt12(CMGDProfileSettings* self)
    {
        return *(int*)((byte*)self + 12);
    }
    internal static int GetProfileIntAt40(CMGDProfileSettings* self)
    {
        return *(int*)((byte*)self + 40);
    }
    internal static double GetProfileScaledAt16(CMGDProfileSettings* self)
    {
        // Multiplying by 0.01 turns stored hundredths into units. A stored 250 yields 2.5, and a
        // stored -5 yields -0.05.
        return *(int*)((byte*)self + 16) * 0.01;
    }
    internal static double GetProfileScaledAt8(CMGDProfileSettings* self)
    {
        return *(int*)((byte*)self + 8) * 0.01;
    }
    internal static double GetProfileScaledAt44(CMGDProfileSettings* self)
    {
        return *(int*)((byte*)self + 44) * 0.01;
    }

    internal static double GetProfileDoubleAt32(CMGDProfileSettings* self)
    {
        // The doubles at 32, 48 and 56 are returned as stored, with no scaling.
        return *(double*)((byte*)self + 32);
    }
    internal static int GetProfileIntAt20(CMGDProfileSettings* self)
    {
        return *(int*)((byte*)self + 20);
    }
    internal static int GetProfileIntAt24(CMGDProfileSettings* self)
    {
        return *(int*)((byte*)self + 24);
    }
    internal static double GetProfileDoubleAt56(CMGDProfileSettings* self)
    {
        return *(double*)((byte*)self + 56);
    }
    internal static double GetProfileScaledAt72(CMGDProfileSettings* self)
    {
        // Unlike the int-based hundredths fields, this one is a double, so fractions finer than
        // 0.01 survive. A stored 12.5 yields 0.125.
        return *(double*)((byte*)self + 72) * 0.01;
    }
    internal static double GetProfileDoubleAt48(CMGDProfileSettings* self)
    {
        return *(double*)((byte*)self + 48);
    }
    internal static double GetProfileMilliScaledAt64(CMGDProfileSettings* self)
    {
        // Scaled by one thousandth: a stored 1500.0 yields 1.5.
        return *(double*)((byte*)self + 64) * 0.001;
    }

    // ====================================================================
    //   class : CMGDGeometry

    // Implementation
    internal static void ResetGeometry2(CMGDGeometry* self)
    {
        // Passes self and zero to apn and does nothing else.
        apn(self, 0);
    }

    // ====================================================================
    //   class : CMGDSocket

    internal static CMGDSocket* CopySocketState(CMGDSocket* self, CMGDSocket* source)
    {
        *(int*)((byte*)self + 4) = *(int*)((byte*)source + 4);
        *(int*)((byte*)self + 8) = *(int*)((byte*)source + 8);

        // Offsets 12 to 4107 hold a 4096-byte buffer that is copied byte by byte. The ints at 4
        // and 8 before it and at 4108, 4112 and 4116 after it are copied whole, and offset 0 is
        // never copied.
        byte* dest = (byte*)self + 12;
        byte* src = (byte*)source + 12;
        uint count = 4096u;
        // A do-while is correct here because count starts at 4096 and is never zero on entry. It
        // stops after exactly 4096 bytes.
        do
        {
            *dest = *src;
            dest += 1;
            src += 1;
            count = count - 1;
        }
        while (count > 0);
        *(int*)((byte*)self + 4108) = *(int*)((byte*)source + 4108);
        *(int*)((byte*)self + 4112) = *(int*)((byte*)source + 4112);
        *(int*)((byte*)self + 4116) = *(int*)((byte*)source + 4116);
        // Returns self so copies can be chained.
        return self;
    }

    // ====================================================================
    //   class : CMGDDataReading

    internal static int GetReadingAt20(CMGDDataReading* self)
    {
        // The int at offset 20 is returned as stored; GetReadingAt24 does the same for offset 24.
        return *(int*)((byte*)self + 20);
    }
    internal static int HasDataAt52(CMGDDataReading* self)
    {
        // Collapses the int at offset 52 to 0 or 1, and any nonzero value, negatives included,
        // reports 1. The other HasDataAt methods apply the same test to their own offsets.
        int result;

        if (*(int*)((byte*)self + 52) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int HasDataAt56(CMGDDataReading* self)
    {
        // The same 0-or-1 test, applied to offset 56.
        int result;

        if (*(int*)((byte*)self + 56) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int HasDataAt60(CMGDDataReading* self)
    {
        int result;

        if (*(int*)((byte*)self + 60) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int HasDataAt64(CMGDDataReading* self)
    {
        // The same 0-or-1 test, applied to offset 64.
        int result;

        if (*(int*)((byte*)self + 64) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int HasDataAt128(CMGDDataReading* self)
    {
        int result;

        if (*(int*)((byte*)self + 128) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int GetReadingAt24(CMGDDataReading* self)
    {
        return *(int*)((byte*)self + 24);
    }
    internal static int HasDataAt80(CMGDDataReading* self)
    {
        int result;

        if (*(int*)((byte*)self + 80) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int HasDataAt120(CMGDDataReading* self)
    {
        // The same 0-or-1 test, applied to offset 120; a stored -7 still returns 1.
        int result;

        if (*(int*)((byte*)self + 120) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static int HasDataAt88(CMGDDataReading* self)
    {
        int result;

        if (*(int*)((byte*)self + 88) == 0)
            result = 0;
        else
            result = 1;
        return result;
    }
    internal static byte* GetReadingBuffer(CMGDDataReading* self)
    {
        // The buffer address is stored as a 32-bit int at offset 4 and widened back to a pointer
        // here. GetReadingLength reads the int at offset 8 beside it.
        return (byte*)*(int*)((byte*)self + 4);
    }
    internal static int GetReadingLength(CMGDDataReading* self)
    {
        return *(int*)((byte*)self + 8);
    }

    // ====================================================================
    //   class : CMGDYModemBlock

    internal static int GetYModemBlockLength(CMGDYModemBlock* self)
    {
        // The block length is kept at offset 1040, after the data bytes that GetYModemByte reads
        // from offset 4 onward.
        return *(int*)((byte*)self + 1040);
    }
    internal static byte GetYModemByte(CMGDYModemBlock* self, int index)
    {
        // index is added to offset 4 with no range check, so index 0 reads offset 4 and index 1035
        // reads offset 1039. Larger values reach the length field and beyond, so callers must keep
        // index below the length.
        return *(byte*)((byte*)self + index + 4);
    }

    // ====================================================================
    //   class : CMGDConfiguration
    internal static byte GetConfigByteAt32(CMGDConfiguration* self)
    {
        // Each configuration getter reads one field at a fixed offset, with the width given by its
        // return type. CopyConfiguration copies the same offsets and widths, so any layout change
        // must touch both.
        return *(byte*)((byte*)self + 32);
    }
    internal static byte GetConfigByteAt60(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 60);
    }
    internal static int GetConfigIntAt64(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 64);
    }
    internal static int GetConfigIntAt68(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 68);
    }
    internal static int GetConfigIntAt72(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 72);
    }
    internal static int GetConfigIntAt76(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 76);
    }
    internal static byte GetConfigByteAt84(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 84);
    }
    internal static int GetConfigIntAt92(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 92);
    }
    internal static int GetConfigIntAt96(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 96);
    }
    internal static byte GetConfigByteAt100(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 100);
    }
    internal static int GetConfigIntAt104(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 104);
    }
    internal static int GetConfigIntAt108(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 108);
    }
    internal static int GetConfigIntAt116(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 116);
    }
    internal static int GetConfigIntAt112(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 112);
    }
    internal static int GetConfigIntAt120(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 120);
    }
    internal static int GetConfigIntAt124(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 124);
    }
    internal static int GetConfigIntAt128(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 128);
    }
    internal static int GetConfigIntAt132(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 132);
    }
    internal static int GetConfigIntAt136(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 136);
    }
    internal static byte GetConfigByteAt140(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 140);
    }
    internal static short GetConfigShortAt142(CMGDConfiguration* self)
    {
        // The short fields at 142, 160, 292 and 294 are signed, so stored bits 0xFFFF read as -1.
        return *(short*)((byte*)self + 142);
    }
    internal static int GetConfigIntAt144(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 144);
    }
    internal static byte GetConfigByteAt148(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 148);
    }
    internal static double GetConfigDoubleAt152(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 152);
    }
    internal static short GetConfigShortAt160(CMGDConfiguration* self)
    {
        return *(short*)((byte*)self + 160);
    }
    internal static double GetConfigDoubleAt168(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 168);
    }
    internal static double GetConfigDoubleAt176(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 176);
    }
    internal static byte GetConfigByteAt184(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 184);
    }
    internal static byte GetConfigByteAt185(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 185);
    }
    internal static double GetConfigDoubleAt192(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 192);
    }
    internal static double GetConfigDoubleAt200(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 200);
    }
    internal static int GetConfigIntAt208(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 208);
    }
    internal static int GetConfigIntAt212(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 212);
    }
    internal static int GetConfigIntAt216(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 216);
    }
    internal static byte GetConfigByteAt220(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 220);
    }
    internal static byte GetConfigByteAt221(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 221);
    }
    internal static ushort GetConfigUShortAt222(CMGDConfiguration* self)
    {
        // This field is unsigned, unlike the short getters, so the same 0xFFFF bits read as 65535.
        return *(ushort*)((byte*)self + 222);
    }
    internal static int GetConfigIntAt224(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 224);
    }
    internal static int GetConfigIntAt228(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 228);
    }
    internal static double GetConfigDoubleAt232(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 232);
    }
    internal static byte GetConfigByteAt240(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 240);
    }
    internal static byte GetConfigByteAt241(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 241);
    }
    internal static double GetConfigDoubleAt248(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 248);
    }
    internal static byte GetConfigByteAt242(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 242);
    }
    internal static byte GetConfigByteAt256(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 256);
    }
    internal static byte GetConfigByteAt257(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 257);
    }
    internal static byte GetConfigByteAt258(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 258);
    }
    internal static double GetConfigDoubleAt264(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 264);
    }
    internal static double GetConfigDoubleAt272(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 272);
    }
    internal static double GetConfigDoubleAt280(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 280);
    }
    internal static int GetConfigIntAt288(CMGDConfiguration* self)
    {
        return *(int*)((byte*)self + 288);
    }
    internal static short GetConfigShortAt292(CMGDConfiguration* self)
    {
        return *(short*)((byte*)self + 292);
    }
    internal static short GetConfigShortAt294(CMGDConfiguration* self)
    {
        return *(short*)((byte*)self + 294);
    }
    internal static double GetConfigDoubleAt296(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 296);
    }
    internal static double GetConfigDoubleAt304(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 304);
    }
    internal static double GetConfigDoubleAt312(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 312);
    }
    internal static double GetConfigDoubleAt320(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 320);
    }
    internal static double GetConfigDoubleAt328(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 328);
    }
    internal static double GetConfigDoubleAt336(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 336);
    }
    internal static long GetConfigLongAt344(CMGDConfiguration* self)
    {
        // The longs at 344 to 376 are returned as full 64-bit values.
        return *(long*)((byte*)self + 344);
    }
    internal static long GetConfigLongAt352(CMGDConfiguration* self)
    {
        return *(long*)((byte*)self + 352);
    }
    internal static long GetConfigLongAt360(CMGDConfiguration* self)
    {
        return *(long*)((byte*)self + 360);
    }
    internal static long GetConfigLongAt368(CMGDConfiguration* self)
    {
        return *(long*)((byte*)self + 368);
    }
    internal static long GetConfigLongAt376(CMGDConfiguration* self)
    {
        return *(long*)((byte*)self + 376);
    }
    internal static byte GetConfigByteAt384(CMGDConfiguration* self)
    {
        return *(byte*)((byte*)self + 384);
    }
    internal static double GetConfigDoubleAt392(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 392);
    }
    internal static double GetConfigDoubleAt400(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 400);
    }
    internal static double GetConfigDoubleAt408(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 408);
    }
    internal static double GetConfigDoubleAt416(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 416);
    }
    internal static double GetConfigDoubleAt424(CMGDConfiguration* self)
    {
        return *(double*)((byte*)self + 424);
    }

    /// <summary>
    /// Writes the byte at offset 32 that GetConfigByteAt32 reads and that CopyConfiguration copies
    /// first.
    /// </summary>
    internal static void SetConfigMeterType(CMGDConfiguration* self, byte nMeterType)
    {
        *(byte*)((byte*)self + 32) = nMeterType;
    }
    /// <summary>
    /// Copies the 8 bytes at offset 8 into the caller's storage and returns that same pointer, so
    /// the result can be used directly. CopyConfigLongAt16 does the same for offset 16.
    /// </summary>
    internal static LongValueA* CopyConfigLongAt8(CMGDConfiguration* self, LongValueA* value)
    {
        *(long*)value = *(long*)((byte*)self + 8);
        return value;
    }
    internal static LongValueB* CopyConfigLongAt16(CMGDConfiguration* self, LongValueB* value)
    {
        *(long*)value = *(long*)((byte*)self + 16);
        return value;
    }
    internal static void ApplyDefaultMeterType(CMGDConfiguration* self)
    {
        // Writes the meter type value 1 through the setter, so it lands in the byte at offset 32.
        SetConfigMeterType(self, (byte)1);
    }

    // ====================================================================
    //   class : CMGDCommunications
    internal static void AddDisplayToList(CMGDCommunications* self, CMGDCommunicationsDisplay* pDisplay, int nMessages)
    {
        *(short*)((byte*)pDisplay + 4) = (short)nMessages;
        // First stores nMessages in the display's 16-bit count field, truncating it so that 70000
        // becomes 4464. Then appends pDisplay at the index taken from offset 24, the array's size
        // field, which grows the array by one. Only the pointer is stored; the display is not
        // copied.
        PtrArraySetAtGrow((CPtrArray*)((byte*)self + 16), *(int*)((byte*)self + 16 + 8), (void*)pDisplay);
    }
    internal static void ClearDisplayList(CMGDCommunications* self)
    {
        // Size 0 empties the pointer array, and -1 keeps its existing grow-by setting. The
        // displays it pointed to are not deleted by this call.
        PtrArraySetSize((CPtrArray*)((byte*)self + 16), 0, -1);
    }
    internal static int GetDisplayListCount(CMGDCommunications* self)
    {
        // Offset 24 is the size field of the pointer array embedded at offset 16. It counts the
        // displays added since the last clear.
        return *(int*)((byte*)self + 24);
    }
    internal static void SetDevice(CMGDCommunications* self, CMGDCommunicationsDevice* pDevice)
    {
        // The previous device at offset 12 is deleted only when it is nonzero and the int at
        // offset 92 is zero. When that int is nonzero, the old device is replaced without being
        // freed here.
        uint device = (uint)*(int*)((byte*)self + 12);
        if (device != 0 && *(int*)((byte*)self + 92) == 0)
        {
            // The delete is given a size of 4 bytes for the device object.
            delete((void*)device, 4u);
            *(int*)((byte*)self + 12) = 0;
        }
        *(int*)((byte*)self + 12) = (int)pDevice;
    }

    // Static Functions

    internal static uint MGDTimeoutThreadProc(void* pParam)
    {
        // The thread parameter is taken as the CMGDCommunications to run the timeout loop on, so
        // it must stay alive for the whole loop. The thread exits with code 0 once the loop
        // returns.
        RunTimeoutLoop((CMGDCommunications*)pParam);
        return (uint)0;
    }
    /// <summary>
    /// Zeros the int at offset 160.
    /// </summary>
    internal static void ClearPendingFlag(CMGDCommunications* self)
    {
        *(int*)((byte*)self + 160) = 0;
    }
    /// <summary>
    /// Sets the int at offset 104 to 1.
    /// </summary>
    internal static void SetRunningFlag(CMGDCommunications* self)
    {
        *(int*)((byte*)self + 104) = 1;
    }
    internal static uint MGDRealTimeThreadProc(void* pParam)
    {
        // Same pattern as the timeout thread, but runs the real-time loop with 0 as its second
        // argument.
        RunRealTimeLoop((CMGDCommunications*)pParam, 0);
        return 0u;
    }
    /// <summary>
    /// The int at offset 156 is written whole here and read back unchanged by GetStateFlag, with no
    /// range checks.
    /// </summary>
    internal static void SetStateFlag(CMGDCommunications* self, int flag)
    {
        *(int*)((byte*)self + 156) = flag;
    }
    internal static int GetStateFlag(CMGDCommunications* self)
    {
        return *(int*)((byte*)self + 156);
    }

    // ====================================================================
    //   class : CException
    internal static void ReportException(CException* self)
    {
    }

    // ====================================================================
    //   class : CObject
    internal static void SerializeObject(CObject* self, CArchive* ar)
    {
    }
    internal static void DisposeObject(CObject* self)
    {
    }
    /// <summary>
    /// Writes nothing to dc; like the other CObject and CException helpers here, it has no effect.
    /// </summary>
    internal static void DumpObject(CObject* self, CDumpContext* dc)
    {
        return;
    }

    // ====================================================================
    //   class : COleDateTimeSpan

    internal static void SetTimeSpanFromParts(ATL.COleDateTimeSpan* self, int lDays, int nHours, int nMins, int nSecs)
    {
        double span;

        // Builds the span in days: hours over 24, minutes over 1440 and seconds over 86400. Each
        // division is done in double, so no part is truncated. For example, 1 day, 12 hours, 30
        // minutes and 0 seconds gives 1 + 0.5 + 0.0208333, about 1.5208 days.
        span = nHours / 24.0 + lDays + nMins / 1440.0 + nSecs / 86400.0;
        *(double*)self = span;
        *(int*)((byte*)self + 8) = 0;
        // The status int at offset 8 is first set to 0 (valid in COleDateTimeSpan) and raised to 1
        // (invalid) only when the span lies outside plus or minus 3615897 days. The day value at
        // offset 0 is stored either way.
        if (span < -3615897.0 || span > 3615897.0)
            *(int*)((byte*)self + 8) = 1;
    }

    internal static void delete(void* pointer, void* place, f.__clr_placement_new_t tag)
    {
        // Placement delete does nothing; the memory stays with whoever supplied place.
        return;
    }

    internal static void ReleaseObject(CObject* self)
    {
    }
    internal static void FreeMemory(void* p)
    {
        // Passes p straight to the one-argument delete.
        delete(p);
    }

    internal static void FreeBstr(ATL.CComBSTR* self)
    {
        // Frees the string held in the first 32-bit field but does not zero that field, so a
        // second call on the same object would pass the same value again.
        SysFreeString(*(int*)self);
    }

    // ====================================================================
    //   class : CMGDCommunicationsSerial
    internal static void CloseSerialHandle(CMGDCommunicationsSerial* self)
    {
        // A handle of 0 or of all bits set (the Win32 invalid handle value) counts as not open.
        // Either way the field ends at 0, so a second call does nothing.
        uint handle = *(uint*)((byte*)self + 4);
        if (handle != 0 && handle != uint.MaxValue)
            CloseHandle(handle);
        *(int*)((byte*)self + 4) = 0;
    }

    // Implementation
    internal static int SendBreakFor(CMGDCommunicationsSerial* self, uint nMilliseconds)
    {
        // Only an open port gets a break: the break is raised, held for nMilliseconds, then
        // cleared, and 1 is returned. With no open handle nothing happens and 0 is returned, so
        // the result shows whether a break was sent.
        uint handle = *(uint*)((byte*)self + 4);

        if (handle != 0 && handle != uint.MaxValue)
        {
            SetCommBreak(handle);
            Sleep(nMilliseconds);
            // The handle is read again from the field for the clear rather than taken from the
            // local copy.
            ClearCommBreak(*(int*)((byte*)self + 4));
            return 1;
        }
        return 0;
    }
    internal static int SendBreakDefault(CMGDCommunicationsSerial* self)
    {
        // Same as SendBreakFor with a fixed 750 ms hold, except that it returns 1 even when no
        // port is open. Its result therefore does not tell the caller whether a break was sent.
        uint handle = *(uint*)((byte*)self + 4);

        if (handle != 0 && handle != uint.MaxValue)
        {
            SetCommBreak(handle);
            Sleep(750u);
            ClearCommBreak(*(int*)((byte*)self + 4));
        }
        return 1;
    }

    // ====================================================================
    //   class : CMGDConfiguration
    // assignment operators
    internal static void CopyConfiguration(CMGDConfiguration* self, CMGDConfiguration* config)
    {
        *(byte*)((byte*)self + 32) = *(byte*)((byte*)config + 32);
        // The variant fields are copied through AssignVariant rather than by raw bytes, so whatever they own
        // is handled by that call.
        AssignVariant((VariantValue*)((byte*)self + 36), (VariantValue*)((byte*)config + 36));
        AssignVariant((VariantValue*)((byte*)self + 56), (VariantValue*)((byte*)config + 56));
        AssignVariant((VariantValue*)((byte*)self + 40), (VariantValue*)((byte*)config + 40));
        AssignVariant((VariantValue*)((byte*)self + 44), (VariantValue*)((byte*)config + 44));
        AssignVariant((VariantValue*)((byte*)self + 48), (VariantValue*)((byte*)config + 48));
        *(short*)((byte*)self + 52) = *(short*)((byte*)config + 52);
        *(byte*)((byte*)self + 60) = *(byte*)((byte*)config + 60);
        *(int*)((byte*)self + 64) = *(int*)((byte*)config + 64);
        *(int*)((byte*)self + 68) = *(int*)((byte*)config + 68);
        *(int*)((byte*)self + 72) = *(int*)((byte*)config + 72);
        *(int*)((byte*)self + 76) = *(int*)((byte*)config + 76);
        // The element at offset 80 is copied through AssignElement rather than as raw bytes.
        AssignElement((ElementRef*)((byte*)self + 80), (ElementRef*)((byte*)config + 80));
        *(byte*)((byte*)self + 84) = *(byte*)((byte*)config + 84);
        // The variant at offset 88 is copied the same way as the earlier variants.
        AssignVariant((VariantValue*)((byte*)self + 88), (VariantValue*)((byte*)config + 88));
        *(int*)((byte*)self + 92) = *(int*)((byte*)config + 92);
        *(int*)((byte*)self + 96) = *(int*)((byte*)config + 96);
        *(byte*)((byte*)self + 100) = *(byte*)((byte*)config + 100);
        *(int*)((byte*)self + 104) = *(int*)((byte*)config + 104);
        *(int*)((byte*)self + 108) = *(int*)((byte*)config + 108);
        *(int*)((byte*)self + 112) = *(int*)((byte*)config + 112);
        *(int*)((byte*)self + 116) = *(int*)((byte*)config + 116);
        *(int*)((byte*)self + 120) = *(int*)((byte*)config + 120);
        *(int*)((byte*)self + 124) = *(int*)((byte*)config + 124);
        *(int*)((byte*)self + 128) = *(int*)((byte*)config + 128);
        *(int*)((byte*)self + 132) = *(int*)((byte*)config + 132);
        *(int*)((byte*)self + 136) = *(int*)((byte*)config + 136);
        *(byte*)((byte*)self + 140) = *(byte*)((byte*)config + 140);
        *(short*)((byte*)self + 142) = *(short*)((byte*)config + 142);
        *(int*)((byte*)self + 144) = *(int*)((byte*)config + 144);
        *(byte*)((byte*)self + 148) = *(byte*)((byte*)config + 148);
        *(double*)((byte*)self + 152) = *(double*)((byte*)config + 152);
        *(short*)((byte*)self + 160) = *(short*)((byte*)config + 160);
        *(double*)((byte*)self + 168) = *(double*)((byte*)config + 168);
        *(double*)((byte*)self + 176) = *(double*)((byte*)config + 176);
        *(byte*)((byte*)self + 184) = *(byte*)((byte*)config + 184);
        *(byte*)((byte*)self + 185) = *(byte*)((byte*)config + 185);
        *(double*)((byte*)self + 192) = *(double*)((byte*)config + 192);
        *(double*)((byte*)self + 200) = *(double*)((byte*)config + 200);
        *(int*)((byte*)self + 208) = *(int*)((byte*)config + 208);
        *(int*)((byte*)self + 212) = *(int*)((byte*)config + 212);
        *(int*)((byte*)self + 216) = *(int*)((byte*)config + 216);
        *(byte*)((byte*)self + 220) = *(byte*)((byte*)config + 220);
        *(byte*)((byte*)self + 221) = *(byte*)((byte*)config + 221);
        *(ushort*)((byte*)self + 222) = *(ushort*)((byte*)config + 222);
        *(int*)((byte*)self + 224) = *(int*)((byte*)config + 224);
        *(int*)((byte*)self + 228) = *(int*)((byte*)config + 228);
        *(double*)((byte*)self + 232) = *(double*)((byte*)config + 232);
        *(byte*)((byte*)self + 240) = *(byte*)((byte*)config + 240);
        *(byte*)((byte*)self + 241) = *(byte*)((byte*)config + 241);
        *(double*)((byte*)self + 248) = *(double*)((byte*)config + 248);
        *(byte*)((byte*)self + 242) = *(byte*)((byte*)config + 242);
        *(byte*)((byte*)self + 256) = *(byte*)((byte*)config + 256);
        *(byte*)((byte*)self + 257) = *(byte*)((byte*)config + 257);
        *(byte*)((byte*)self + 258) = *(byte*)((byte*)config + 258);
        *(double*)((byte*)self + 264) = *(double*)((byte*)config + 264);
        *(double*)((byte*)self + 272) = *(double*)((byte*)config + 272);
        *(double*)((byte*)self + 280) = *(double*)((byte*)config + 280);
        *(int*)((byte*)self + 288) = *(int*)((byte*)config + 288);
        *(short*)((byte*)self + 292) = *(short*)((byte*)config + 292);
        *(short*)((byte*)self + 294) = *(short*)((byte*)config + 294);
        *(double*)((byte*)self + 296) = *(double*)((byte*)config + 296);
        *(double*)((byte*)self + 304) = *(double*)((byte*)config + 304);
        *(double*)((byte*)self + 312) = *(double*)((byte*)config + 312);
        *(double*)((byte*)self + 320) = *(double*)((byte*)config + 320);
        *(double*)((byte*)self + 328) = *(double*)((byte*)config + 328);
        *(double*)((byte*)self + 336) = *(double*)((byte*)config + 336);
        *(long*)((byte*)self + 344) = *(long*)((byte*)config + 344);
        *(long*)((byte*)self + 352) = *(long*)((byte*)config + 352);
        *(long*)((byte*)self + 360) = *(long*)((byte*)config + 360);
        *(long*)((byte*)self + 376) = *(long*)((byte*)config + 376);
        *(long*)((byte*)self + 368) = *(long*)((byte*)config + 368);
        *(byte*)((byte*)self + 384) = *(byte*)((byte*)config + 384);
        *(double*)((byte*)self + 392) = *(double*)((byte*)config + 392);
        *(double*)((byte*)self + 400) = *(double*)((byte*)config + 400);
        *(double*)((byte*)self + 408) = *(double*)((byte*)config + 408);
        *(double*)((byte*)self + 416) = *(double*)((byte*)config + 416);
        *(double*)((byte*)self + 424) = *(double*)((byte*)config + 424);
        *(int*)((byte*)self + 848) = *(int*)((byte*)config + 848);
        *(double*)((byte*)self + 432) = *(double*)((byte*)config + 432);
        *(double*)((byte*)self + 456) = *(double*)((byte*)config + 456);
        *(double*)((byte*)self + 480) = *(double*)((byte*)config + 480);
        *(double*)((byte*)self + 504) = *(double*)((byte*)config + 504);
        *(double*)((byte*)self + 440) = *(double*)((byte*)config + 440);
        *(double*)((byte*)self + 464) = *(double*)((byte*)config + 464);
        *(double*)((byte*)self + 488) = *(double*)((byte*)config + 488);
        *(double*)((byte*)self + 512) = *(double*)((byte*)config + 512);
        *(double*)((byte*)self + 448) = *(double*)((byte*)config + 448);
        *(double*)((byte*)self + 472) = *(double*)((byte*)config + 472);
        *(double*)((byte*)self + 496) = *(double*)((byte*)config + 496);
        *(double*)((byte*)self + 520) = *(double*)((byte*)config + 520);
        {
            // The block from offset 528 to 847, 40 doubles, is copied two ranges per pass. Each
            // pass copies ten doubles at dest+0 to 72 and ten at dest+160 to 232, then moves both
            // pointers on. Pass one covers 528 to 607 and 688 to 767, and pass two covers 608 to
            // 687 and 768 to 847, so every double is copied once.
            double* src = (double*)((byte*)config + 536);
            double* dest = (double*)((byte*)self + 528);
            uint count = 2U;
            // offset is the distance from self to config, so dest+offset is the source field
            // matching dest; it is used only for each pass's first double. src starts 8 bytes
            // further on (536 versus 528), which lines it up with dest+8 for the rest.
            int offset = (int)((byte*)config - (byte*)self);
            do
            {
                *dest = *(double*)((byte*)dest + offset);
                *(double*)((byte*)dest + 160) = *(double*)((byte*)src + 152);
                *(double*)((byte*)dest + 8) = *(src);
                *(double*)((byte*)dest + 168) = *(double*)((byte*)src + 160);
                *(double*)((byte*)dest + 16) = *(double*)((byte*)src + 8);
                *(double*)((byte*)dest + 176) = *(double*)((byte*)src + 168);
                *(double*)((byte*)dest + 24) = *(double*)((byte*)src + 16);
                *(double*)((byte*)dest + 184) = *(double*)((byte*)src + 176);
                *(double*)((byte*)dest + 32) = *(double*)((byte*)src + 24);
                *(double*)((byte*)dest + 192) = *(double*)((byte*)src + 184);
                *(double*)((byte*)dest + 40) = *(double*)((byte*)src + 32);
                *(double*)((byte*)dest + 200) = *(double*)((byte*)src + 192);
                *(double*)((byte*)dest + 48) = *(double*)((byte*)src + 40);
                *(double*)((byte*)dest + 208) = *(double*)((byte*)src + 200);
                *(double*)((byte*)dest + 56) = *(double*)((byte*)src + 48);
                *(double*)((byte*)dest + 216) = *(double*)((byte*)src + 208);
                *(double*)((byte*)dest + 64) = *(double*)((byte*)src + 56);
                *(double*)((byte*)dest + 224) = *(double*)((byte*)src + 216);
                *(double*)((byte*)dest + 72) = *(double*)((byte*)src + 64);
                *(double*)((byte*)dest + 232) = *(double*)((byte*)src + 224);
                // 80 bytes is ten doubles, exactly the width each range advances per pass.
                dest = (double*)((byte*)dest + 80);
                src = (double*)((byte*)src + 80);
                count = count - 1;
            }
            while (count > 0);
        }

        {
            // The string array embedded at offset 852 is rebuilt from the source's array: its old
            // entries are dropped, then each source string is appended in order.
            CStringArray* strings = (CStringArray*)((byte*)self + 852);
            int index;

            // Emptying first means self ends up with exactly the source's strings, in the same
            // order. With a source count of 0 it stays empty.
            StringArraySetSize(strings, 0, -1);

            index = 0;
            // The source count is read from offset 860, the size field (852 + 8) of the source
            // array, which is also what GetConfigCountB returns.
            if (0 < *(int*)((byte*)config + 860))
            {
                do
                {
                    // This bounds check matches the array's element access and never fails in this
                    // loop, because index runs from 0 up to the size. If it did fail, it would
                    // throw an invalid-argument exception.
                    if (index < 0 || index >= *(int*)((byte*)config + 852 + 8))
                        AfxThrowInvalidArgException();
                    // The element address is index * 4 plus the source data pointer at offset 856,
                    // since each entry is a 4-byte string. It is appended at self's current size,
                    // so index 2 with data at 5000 passes 5008.
                    StringArraySetAtGrow(strings, *(int*)((byte*)strings + 8),
                        index * 4 + *(int*)((byte*)config + 852 + 4));
                    ++index;
                }
                while (index < *(int*)((byte*)config + 860));
            }
        }
    }

    // Initialisation
    internal static void ClearExtraStrings(CMGDConfiguration* self)
    {
        // Empties the string array at offset 852, after which the count at 860 reads 0.
        StringArraySetSize((CStringArray*)((byte*)self + 852), 0, -1);
    }

    // Implementation
    internal static int GetConfigCountA(CMGDConfiguration* self)
    {
        // The int at offset 848 is copied along with the double block in CopyConfiguration. It is
        // separate from the string count at 860.
        return *(int*)((byte*)self + 848);
    }
    internal static int GetConfigCountB(CMGDConfiguration* self)
    {
        // This is the size field of the string array at 852, the same count CopyConfiguration
        // loops over.
        return *(int*)((byte*)self + 860);
    }
}
