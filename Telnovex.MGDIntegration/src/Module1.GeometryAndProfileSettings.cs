/*
 * Fills a geometry record from a configuration record, keyed by a shape code, and then answers
 * range, beam-angle and spread queries for a given depth. Also computes profile timing, buffer
 * sizes and sample counts from sound speed, frequency and bin settings. Runs a 4096-byte ring
 * buffer inside a socket record and manages vectors of 4-byte element pointers. Reads block
 * headers and links native event records to managed communications objects through GCHandles.
 * Every record is reached through raw byte offsets, and the depth queries read fields that
 * InitGeometry derives, so InitGeometry must run first.
 */
#define DEBUG

using System;
using System.Runtime.InteropServices;
using Telnovex.NORVIVOIntegration;
using Telnovex.MGDIntegration;
using System.Diagnostics;

internal partial class Module1 {
    /// <summary>
    /// Copies the mode byte (config offset 32) to offset 4 and the shape byte (config offset 384)
    /// to offset 5; the depth queries later branch on both. Shape codes outside 0–4 set only these
    /// two bytes.
    /// </summary>
    internal static unsafe void InitGeometry(CMGDGeometry* c, CMGDConfiguration* pConfig) {
        *((byte*)c + 4) = *((byte*)pConfig + 32);
        *((byte*)c + 5) = *((byte*)pConfig + 384);
        switch(*((byte*)pConfig + 384)) {
            case 0: {
                // Shape 0 halves one configured value into all three radii (offsets 32, 40, 48)
                // and gives every segment the same fixed angle of about 1.047 rad.
                double num3 = *((double*)pConfig + (nint)408 / 8) * 0.5;
                double sz = num3;
                *((double*)c + (nint)48 / 8) = num3;
                *((double*)c + (nint)40 / 8) = sz;
                *((double*)c + (nint)32 / 8) = sz;
                *((double*)c + (nint)72 / 8) = 1.0471975513333334;
                *((double*)c + (nint)64 / 8) = 1.0471975513333334;
                *((double*)c + (nint)56 / 8) = 1.0471975513333334;
                break;
            }
            case 1: {
                *((int*)c + (nint)104 / 4) = 2;
                // Shape 1 is a two-point table with the same half-width at both points, a first
                // level of 0.0 and a second level read from config offset 424.
                double st = *((double*)pConfig + (nint)416 / 8) * 0.5;
                *((double*)c + (nint)120 / 8) = st;
                *((double*)c + (nint)112 / 8) = st;
                *((double*)c + (nint)272 / 8) = 0.0;
                *((double*)c + (nint)280 / 8) = *((double*)pConfig + (nint)424 / 8);
                break;
            }
            case 2: {
                *((int*)c + (nint)104 / 4) = 2;
                *((double*)c + (nint)112 / 8) = GetTrapWidth(pConfig, 1) * 0.5;
                *((double*)c + (nint)120 / 8) = GetTrapWidth(pConfig, 2) * 0.5;
                *((double*)c + (nint)272 / 8) = GetTrapHeight(pConfig, 1);
                *((double*)c + (nint)280 / 8) = GetTrapHeight(pConfig, 2);
                // Inside this branch the shape byte is 2, so this test passes and a third point is
                // added, which makes the count 3.
                if ((*((byte*)c + 5) != 3)) {
                    *((double*)c + (nint)128 / 8) = GetTrapWidth(pConfig, 3) * 0.5;
                    *((double*)c + (nint)288 / 8) = GetTrapHeight(pConfig, 3);
                    *((int*)c + (nint)104 / 4) = 3;
                }
                break;
            }
            // Shape 3 copies a count and then that many widths and levels. Width d goes to offset
            // 104 + 8*d and level d to offset 264 + 8*d, so point 1 fills slot 0. A count below 1
            // leaves the table untouched.
            case 3: {
                // Example with a count of 2: point 1 goes to offsets 112 and 272, point 2 to 120
                // and 280, and the loop stops when d reaches 3.
                int num = GetConfigCountA(pConfig);
                *((int*)c + (nint)104 / 4) = num;
                int d = 1;
                if ((1 <= num)) {
                    // The pointer walks the level slots, and the width slot for the same point
                    // lies 160 bytes below it (272 - 160 = 112).
                    CMGDGeometry* i = (CMGDGeometry*)((byte*)c + 272);
                    while(true) {
                        *((double*)((byte*)i - 160)) = GetPointX(pConfig, d);
                        *((double*)i) = GetPointY(pConfig, d);
                        d++;
                        i = (CMGDGeometry*)((byte*)i + 8);
                        // The count is read back from the record on each pass, not from the local
                        // copy.
                        if (d > *((int*)c + (nint)104 / 4)) break;
                    }
                }
                break;
            }
            case 4: {
                *((double*)c + (nint)32 / 8) = GetEllipseRadius(pConfig, 1);
                *((double*)c + (nint)40 / 8) = GetEllipseRadius(pConfig, 2);
                *((double*)c + (nint)48 / 8) = GetEllipseRadius(pConfig, 3);
                *((double*)c + (nint)56 / 8) = GetEllipseAngle(pConfig, 1) * 3.141592654 / 180.0;
                *((double*)c + (nint)64 / 8) = GetEllipseAngle(pConfig, 2) * 3.141592654 / 180.0;
                *((double*)c + (nint)72 / 8) = GetEllipseAngle(pConfig, 3) * 3.141592654 / 180.0;
                break;
            }
        }
        byte shape = *((byte*)c + 5);
        // For the arc shapes, builds cumulative angles, stores twice each at 80/88/96, then
        // cumulative depths at 8/16/24 and cumulative spreads at 432/440/448. Example for shape 0
        // with a config value of 10: each radius is 5, the cumulative angles are about 1.047,
        // 2.094 and 3.142, and the depths are 2.5, 7.5 and 10.0.
        if ((shape == 0) || (shape == 4)) {
            double angle1 = *((double*)c + (nint)56 / 8);
            double fullAngle1 = angle1 * 2.0;
            *((double*)c + (nint)80 / 8) = fullAngle1;
            double angle2 = *((double*)c + (nint)64 / 8) + angle1;
            double fullAngle2 = angle2 * 2.0;
            *((double*)c + (nint)88 / 8) = fullAngle2;
            double angle3 = *((double*)c + (nint)72 / 8) + angle2;
            double fullAngle3 = angle3 * 2.0;
            *((double*)c + (nint)96 / 8) = fullAngle3;
            double cos1 = Math.Cos(angle1);
            double radius1 = *((double*)c + (nint)32 / 8);
            // A segment's depth is the chord drop (1 - cos) of its cumulative angle times its
            // radius, added onto the depth of the segment before it.
            double depth1 = (1.0 - cos1) * radius1;
            *((double*)c + (nint)8 / 8) = depth1;
            double cos2 = Math.Cos(angle2);
            double radius2 = *((double*)c + (nint)40 / 8);
            double depth2 = (cos1 - cos2) * radius2 + depth1;
            *((double*)c + (nint)16 / 8) = depth2;
            double radius3 = *((double*)c + (nint)48 / 8);
            *((double*)c + (nint)24 / 8) = (cos2 - Math.Cos(angle3)) * radius3 + depth2;
            double sin1 = Math.Sin(fullAngle1 * 0.5);
            // Spreads use 0.2 times the radius and the sine of the half full angle. In the shape 0
            // example they come to about 0.866, 0.866 and 0.0.
            double spread1 = radius1 * 0.2 * sin1;
            *((double*)c + (nint)432 / 8) = spread1;
            double sin2 = Math.Sin(fullAngle2 * 0.5);
            double spread2 = (sin2 - sin1) * (radius2 * 0.2) + spread1;
            *((double*)c + (nint)440 / 8) = spread2;
            *((double*)c + (nint)448 / 8) = (Math.Sin(fullAngle3 * 0.5) - sin2) * (radius3 * 0.2) + spread2;
        }
    }

    /// <summary>
    /// Arc shapes return the total depth at offset 24. Shape 3 in mode 3 returns the first level.
    /// Every other case reads level slot count-1 (offset 264 + 8*count), so two points give the
    /// level at offset 280.
    /// </summary>
    internal static unsafe double GetMaxRange(CMGDGeometry* c) {
        byte shape = *((byte*)c + 5);
        switch(shape) {
            case 0:
            case 4: {
                return *((double*)c + (nint)24 / 8);
            }
        }
        if ((shape == 3) && (*((byte*)c + 4) == 3)) {
            return *((double*)c + (nint)272 / 8);
        }
        return *((double*)c + (nint)264 / 8 + *((int*)c + (nint)104 / 4));
    }

    /// <summary>
    /// Inverts the depth build-up one segment at a time to give the full beam angle at nDepth.
    /// Non-arc shapes get 0.0.
    /// </summary>
    internal static unsafe double GetBeamAngleAtDepth(CMGDGeometry* c, double nDepth) {
        byte shape = *((byte*)c + 5);
        switch(shape) {
            case 0:
            case 4: {
                double d = *((double*)c + (nint)8 / 8);
                double angle;
                if ((nDepth < d)) {
                    // Within the first segment the angle is 2*acos(1 - depth/r1). In the shape 0
                    // example, depth 2.5 gives acos(0.5)*2, about 2.094, which equals the stored
                    // full angle.
                    angle = Math.Acos(1.0-(nDepth / *((double*)c + (nint)32 / 8))) * 2.0;
                }
                else {
                    double num2 = *((double*)c + (nint)16 / 8);
                    if ((nDepth < num2)) {
                        double num3 = *((double*)c + (nint)40 / 8);
                        // Picks up from the half angle where segment 1 ended and adds the extra
                        // depth over r2. The result is continuous at the boundary. In the example,
                        // depth 7.5 gives acos(-0.5)*2, about 4.19, which matches the stored full
                        // angle at offset 88.
                        angle = Math.Acos(1.0-((((1.0-Math.Cos(*((double*)c + (nint)80 / 8) * 0.5)) * num3) + (nDepth-d)) / num3)) * 2.0;
                    }
                    else {
                        if ((nDepth < *((double*)c + (nint)24 / 8))) {
                            double num3 = *((double*)c + (nint)48 / 8);
                            angle = Math.Acos(1.0-((((1.0-Math.Cos(*((double*)c + (nint)88 / 8) * 0.5)) * num3) + (nDepth-num2)) / num3)) * 2.0;
                        }
                        else {
                            // Any depth at or past the total depth is held at the last full angle.
                            angle = *((double*)c + (nint)96 / 8);
                        }
                    }
                }
                return angle;
            }
        }
        return 0.0;
    }

    /// <summary>
    /// Arc shapes use the sine model. Shape 3 in mode 3 uses the corrected table lookup. Every
    /// other shape interpolates linearly over the table.
    /// </summary>
    internal static unsafe double GetSpreadAtDepth(CMGDGeometry* c, double nDepth) {
        byte shape = *((byte*)c + 5);
        switch(shape) {
            case 0:
            case 4: {
                return GetSinSpreadAtDepth(c, nDepth);
            }
        }
        return (((*((byte*)c + 4) == 3)
                    && (shape == 3)) ? GetCorrectedBinValue(c, nDepth) : GetLinearBinValue(c, nDepth));
    }

    /// <summary>
    /// Each segment adds 0.2*radius*(sin of the current half angle minus sin of the half angle at
    /// the segment start) to the spread stored for the segment before it. The beam angle comes from
    /// GetBeamAngleAtDepth, so both functions share the same segment boundaries.
    /// </summary>
    internal static unsafe double GetSinSpreadAtDepth(CMGDGeometry* c, double nDepth) {
        double @num2;
        double num3 = *((double*)c + (nint)8 / 8);
        byte shape = *((byte*)c + 5);
        switch(shape) {
            case 0:
            case 4: {
                double d = GetBeamAngleAtDepth(c, nDepth);
                if ((nDepth < num3)) {
                    @num2 = Math.Sin(d * 0.5) * (*((double*)c + (nint)32 / 8) * 0.2);
                }
                else {
                    double num4 = *((double*)c + (nint)16 / 8);
                    if ((nDepth < num4)) {
                        @num2 = ((Math.Sin(d * 0.5)-Math.Sin(*((double*)c + (nint)80 / 8) * 0.5)) * (*((double*)c + (nint)40 / 8) * 0.2)) + *((double*)c + (nint)432 / 8);
                    }
                    else {
                        if ((nDepth < *((double*)c + (nint)24 / 8))) {
                            double num5 = *((double*)c + (nint)88 / 8);
                            @num2 = ((Math.Sin(d * 0.5)-Math.Sin(num5 * 0.5)) * (*((double*)c + (nint)48 / 8) * 0.2)) + *((double*)c + (nint)440 / 8);
                        }
                        else {
                            // Depths at or past the total depth return 0.0, not the last stored
                            // spread.
                            @num2 = 0.0;
                        }
                    }
                }
                return @num2;
            }
        }
        return 0.0;
    }

    /// <summary>
    /// Scans the levels from offset 272 for the first level that is not below nDepth. The result is
    /// twice a width, interpolated between the two points on either side of that level.
    /// </summary>
    internal static unsafe double GetLinearBinValue(CMGDGeometry* c, double nDepth) {
        int i = 0;
        int levelCount = *((int*)c + (nint)104 / 4);
        int num2 = levelCount;
        if ((0 < num2)) {
            CMGDGeometry* gometry = (CMGDGeometry*)((byte*)c + 272);
            while(true) {
                // Levels must rise for this scan, because it stops at the first level greater than
                // or equal to nDepth. Depths at or below the first level leave i at 0.
                if ((nDepth > *((double*)(gometry)))) {
                    i++;
                    gometry = (CMGDGeometry*)((byte*)gometry + 8);
                    if ((i >= num2)) break;
                }
                else {
                    break;
                }
            }
        };
        if ((i < levelCount)) {
            if ((i == 0)) {
                return (*((double*)c + (nint)112 / 8) * 2.0);
            }
            else {
                double num3 = *((double*)c + (nint)272 / 8 + i);
                double num4 = *((double*)c + (nint)264 / 8 + i);
                if ((num3 == num4)) {
                    return num3;
                }
                else {
                    double num5 = *((double*)c + (nint)104 / 8 + i);
                    // Example with levels 0 and 10 and half-widths 1 and 3: depth 5 stops with i =
                    // 1, interpolates (5/10)*(3 - 1) + 1 = 2, and returns 4.
                    return (((nDepth-num4) / (num3-num4) * (*((double*)c + (nint)112 / 8 + i)-num5)) + num5) * 2.0;
                }
            }
        }
        else {
            // Depths past every level use the width of the last level.
            return (*((double*)c + (nint)104 / 8 + levelCount) * 2.0);
        }
    }

    /// <summary>
    /// Used only for shape 3 in mode 3. It evaluates the table segment at nDepth twice, once from a
    /// forward scan and once from a backward scan, and returns the difference. A count below 2
    /// returns 0.0.
    /// </summary>
    internal static unsafe double GetCorrectedBinValue(CMGDGeometry* c, double nDepth) {
        int i = 1;
        int levelCount = *((int*)c + (nint)104 / 4);
        int num2 = levelCount;
        if ((1 < num2)) {
            CMGDGeometry* gometry = (CMGDGeometry*)((byte*)c + 280);
            while(true) {
                // The forward scan starts at the second level and moves on while that level is
                // deeper than nDepth. It stops at the first index whose level at offset 272 + 8*i
                // is at or above nDepth, or at the count.
                if ((*((double*)gometry) > nDepth)) {
                    i++;
                    gometry = (CMGDGeometry*)((byte*)gometry + 8);
                    if ((i >= num2)) break;
                }
                else {
                    break;
                }
            }
        };
        if ((i < levelCount)) {
            double num3 = *((double*)c + (nint)104 / 8 + i);
            double num4 = *((double*)c + (nint)264 / 8 + i);
            // The straight line through points i and i+1 (width/level pairs at 104/264 + 8i and
            // 112/272 + 8i), evaluated at nDepth.
            double num5 = (((*((double*)c + (nint)112 / 8 + i)-num3) / (*((double*)c + (nint)272 / 8 + i)-num4)) * (nDepth-num4)) + num3;
            // The backward scan starts at index count-1 and steps down while its level at offset
            // 264 + 8*d is deeper than nDepth, stopping at d = 1.
            int d = levelCount-1;
            CMGDGeometry* gometry2 = (CMGDGeometry*)((double*)c + (nint)264 / 8 + d);
            if ((*((double*)gometry2) > nDepth)) {
                CMGDGeometry* gometry3 = gometry2;
                while(true) {
                    if ((d <= 1)) {
                        i = d;
                        break;
                    }
                    d--;
                    gometry3 = (CMGDGeometry*)((byte*)gometry3 - 8);
                    if ((*((double*)gometry3) > nDepth)) {
                        continue;
                    }
                    else {
                        break;
                    }
                }
                i = d;
            }
            else {
                i = d;
            };
            // If the backward scan reaches index 1, the result is 0.0. Otherwise it returns the
            // second segment's line at nDepth minus num5.
            if ((i == 1)) {
                return 0.0;
            }
            else {
                double num6 = *((double*)c + (nint)104 / 8 + i);
                double num7 = *((double*)c + (nint)264 / 8 + i);
                return (((*((double*)c + (nint)112 / 8 + i)-num6) / (*((double*)c + (nint)272 / 8 + i)-num7)) * (nDepth-num7)) + num6-num5;
            }
        }
        else {
            return 0.0;
        }
    }

    /// <summary>
    /// Zeroes every settings field the compute paths read or write, except the int at offset 0.
    /// </summary>
    internal static unsafe void ResetProfileSettings(CMGDProfileSettings* c) {
        *((int*)c + (nint)4 / 4) = 0;
        *((int*)c + (nint)8 / 4) = 0;
        *((int*)c + (nint)12 / 4) = 0;
        *((int*)c + (nint)16 / 4) = 0;
        *((int*)c + (nint)20 / 4) = 0;
        *((int*)c + (nint)24 / 4) = 0;
        *((double*)c + (nint)32 / 8) = 0.0;
        *((double*)c + (nint)64 / 8) = 0.0;
        *((double*)c + (nint)56 / 8) = 0.0;
        *((double*)c + (nint)48 / 8) = 0.0;
        *((double*)c + (nint)72 / 8) = 0.0;
        *((int*)c + (nint)40 / 4) = 0;
        *((int*)c + (nint)44 / 4) = 0;
    }

    /// <summary>
    /// Always resets first, so any mode byte other than 1, 2 or 3 returns 0 with all settings
    /// zeroed. Mode 1 goes through the standard path with a sound speed of 1500 and a frequency of
    /// 1228800.
    /// </summary>
    internal static unsafe int ComputeProfileSettings(CMGDProfileSettings* c, CMGDConfiguration* pConfig) {
        ResetProfileSettings(c);
        byte num = *((byte*)pConfig + 32);
        byte @switch = num;
        if ((@switch == 3)) {
            return ComputeAdvancedSettings(c, pConfig);
        }
        else {
            if ((@switch == 2)) {
                return SetCalibrationFromConfig(c, pConfig);
            }
            else {
                if ((@switch == 1)) {
                    return ComputeStandardSettings(c, pConfig, 1500, 1228800);
                }
                else {
                    return 0;
                }
            }
        }
    }

    internal static unsafe int SetCalibrationFromConfig(CMGDProfileSettings* c, CMGDConfiguration* pConfig) {
        short num = *((short*)pConfig + (nint)142 / 2);
        uint num2 = *((ushort*)pConfig + (nint)222 / 2);
        // Example: 1000 at offset 142 and 1 at offset 222 give 1083300 / ((1000 - 45)*0.025 +
        // 2100), about 510.06.
        double num3 = num * 1083.3/((num-num2 * 45.0) * 0.025 + num2 * 2100.0);
        *((double*)c + (nint)48 / 8) = num3;
        byte num4 = *((byte*)pConfig + (nint)184 / 1);
        // The byte at offset 184 adjusts the result: 0 clears it, 6 doubles it, and any other
        // value keeps it.
        if ((num4 == 0)) {
            *((double*)c + (nint)48 / 8) = 0.0;
        }
        else {
            if ((num4 == 6)) {
                *((double*)c + (nint)48 / 8) = num3 * 2.0;
            }
        };
        *((double*)c + (nint)56 / 8) = 1.5 / Math.Sqrt(*((ushort*)pConfig + (nint)222 / 2));
        // Always reports success. A zero at offset 222 gives an infinite double at offset 56 and
        // does not throw.
        return 1;
    }

    internal static unsafe double ComputeBinSize(CMGDProfileSettings* c, int iSoundSpeed, int iFreq) {
        // Sound speed is cast to double first, so no integer division happens. The result is
        // speed*200/freq, and 1500 at 1228800 gives about 0.244.
        return ((((double)iSoundSpeed) * 100 / iFreq * 0.5) * 4);
    }

    /// <summary>
    /// Works in integer arithmetic, and the final division by 10 truncates. The bQPro flag adds a
    /// fixed 147800 before that division. Modes other than 1, 5 and 8 return 1. Example for mode 1
    /// with 100 bins, 10 pings and no QPro: (160*10*38 + 18000)/10 = 7880.
    /// </summary>
    internal static unsafe int ComputeBufferSize(CMGDProfileSettings* c, int iPings, int iBins, int iMode, [MarshalAs(UnmanagedType.U1)] bool bQPro) {
        int num;
        int d;
        if (bQPro) {
            num = 147800;
        }
        else {
            num = 0;
        };
        int @switch = iMode;
        if ((@switch == 1)) {
            d = ((num + (((iBins + 60) * iPings) * 38) + 18000) / 10);
        }
        else {
            if ((@switch == 5)) {
                d = ((num + (((iBins * 78) + 3020) * iPings) + 18000) / 10);
            }
            else {
                if ((@switch == 8)) {
                    d = ((num + (((iBins * 46) + 2550) * iPings) + 18000) / 10);
                }
                else {
                    d = 1;
                }
            }
        }
        return d;
    }

    /// <summary>
    /// Solves the ComputeBufferSize formula for the number of pings that fit in iTimeMS. Each
    /// threshold equals the cost of a single ping (for example 18000 + 60*38 = 20280), so anything
    /// shorter returns 0. Example for mode 1 with 100 bins: 3000 ms gives 12000/6080 = 1, and 1000
    /// ms gives 0.
    /// </summary>
    internal static unsafe int ComputeMaxRepeatsForTime(CMGDProfileSettings* c, int iBins, int iTimeMS, int iMode, [MarshalAs(UnmanagedType.U1)] bool bQPro) {
        int num;
        int d;
        if (bQPro) {
            num = 147800;
        }
        else {
            num = 0;
        };
        int @switch = iMode;
        if ((@switch == 1)) {
            if (((iTimeMS * 10) >= (num + (iBins * 38) + 20280))) {
                d = (((iTimeMS-1800) * 10)-num)/((iBins + 60) * 38);
            }
            else {
                d = 0;
            }
        }
        else {
            if ((@switch == 5)) {
                int num2 = (iBins * 78);
                if (((iTimeMS * 10) >= (num + num2 + 21020))) {
                    d = ((((iTimeMS-1800) * 10)-num))/(num2 + 3020);
                }
                else {
                    d = 0;
                }
            }
            else {
                if ((@switch == 8)) {
                    int num3 = (iBins * 46);
                    if (((iTimeMS * 10) >= (num + num3 + 20550))) {
                        d = ((((iTimeMS-1800) * 10)-num)/(num3 + 2550));
                    }
                    else {
                        d = 0;
                    }
                }
                else {
                    d = 1;
                }
            }
        }
        return d;
    }

    internal static unsafe int ComputeRepeatCount(CMGDProfileSettings* c, int iBinSize, int iNumRepeats, int iSoundSpeed, int iFreq) {
        int d;
        double num = (((((double)iSoundSpeed) * 100 / iFreq * 0.5) * 4));
        // Rounds the bin size to whole bin units, spreads them over iNumRepeats-1 gaps, and
        // converts back to size. It then divides speed squared by 8*freq and that span, and the
        // negated truncation rounds up. Example: bin size 1 and 3 repeats at 1500/1228800 give
        // about 4463, which is capped at 600.
        d = -1 - (int)(((double)iSoundSpeed * iSoundSpeed) * -10000.0 / (iFreq << 3) / ((int)((int)(iBinSize * 10.0 * 2.0 / num + 0.5) / (iNumRepeats - 1.0) + 1.0) * num / 20.0));
        return ((d <= 600) ? d : 600);
    }

    /// <summary>
    /// d is iBinSize in rounded bin units and num is speed*100/(16*iAmbVel), truncated. When d fits
    /// inside num, a delay for d is used with one repeat step. Otherwise the repeat count is d/num
    /// + 1, using the delay for num. The result converts back through f and adds 3.
    /// </summary>
    internal static unsafe double ComputeAmbiguityError(CMGDProfileSettings* c, int iBinSize, int iAmbVel, int iSoundSpeed, int iFreq) {
        int num;
        int d;
        int e;
        double f;
        double iDelayTime;
        double num2 = ((double)iSoundSpeed) * 100;
        f = num2/iFreq * 0.5 * 4;
        d = (int)(iBinSize/f + 0.5);
        num = (int)(num2/(iAmbVel * 4.0 * 4.0));
        if ((d < num)) {
            iDelayTime = GetDelayTime(c, d);
            e = 2;
        }
        else {
            iDelayTime = GetDelayTime(c, num);
            e = (int)((int)(d)/num) + 1;
        };
        return (((((((e-1) * num) + iDelayTime) * 1.5 + (num * 0.5)) + d) * 1.0) * f + 3);
    }

    /// <summary>
    /// Starts from a velocity of 600 and its error. The divisor 9600 is 16*600, so num matches the
    /// num that ComputeAmbiguityError uses for 600. When the bin count is below num, or the start
    /// index is 2 or less, the function returns 600 without searching.
    /// </summary>
    internal static unsafe int FindBestMinVelocity(CMGDProfileSettings* c, int iBinSize, int iMinWV, int iSoundSpeed, int iFreq) {
        int num;
        int num2;
        int d;
        int num3;
        double num4;
        double num7;
        int @num5;
        double num6 = ((double)iSoundSpeed) * 100;
        num2 = (int)(iBinSize/(num6/iFreq * 0.5 * 4) + 0.5);
        @num5 = 600;
        num4 = ComputeAmbiguityError(c, iBinSize, 600, iSoundSpeed, iFreq);
        num = (int)(num6/9600);
        if ((num2 < num)) {
            GetDelayTime(c, num2);
        }
        else {
            GetDelayTime(c, num);
            d = num2/num + 1;
            if ((d > 2)) {
                // Tries repeat indices from bins/num + 1 down to 3 and keeps the candidate with
                // the lowest error. The search stops at the first candidate velocity below iMinWV.
                while(true) {
                    num3 = ComputeRepeatCount(c, iBinSize, d, iSoundSpeed, iFreq);
                    if ((num3 >= iMinWV)) {
                        num7 = ComputeAmbiguityError(c, iBinSize, num3, iSoundSpeed, iFreq);
                        if ((num7 < num4)) {
                            @num5 = num3;
                            num4 = num7;
                        }
                        d--;
                        if ((d <= 2)) break;
                    }
                    else {
                        break;
                    }
                }
            }
        };
        return @num5;
    }

    internal static unsafe int ComputeSampleCount(CMGDProfileSettings* c, double nMaxVel, int iSoundSpeed, int iFreq) {
        // Reads the int fields at offsets 16 and 4, the int at 44 scaled by 100, and the mode at
        // 40. Several intermediate terms use integer division and truncate before the double math.
        int x = *((int*)c + (nint)16 / 4);
        int num10 = *((int*)c + (nint)4 / 4);
        int num = *((int*)c + (nint)44 / 4) * 100;
        int @num2 = iSoundSpeed * 100;
        int f = @num2 * 1000 / iFreq;
        double num3 = 0.0;
        switch(*((int*)c + (nint)40 / 4)) {
            case 1: {
                // Mode 1 forces at least 2 repeats. With n = 2 the integer step (200 - 100)/2
                // gives y = 0.5, so the leading factor is sqrt(1/0.25 - 1) = sqrt(3).
                int n = x / (f * @num2 * 100 / (num << 3) / 1000) + 1;
                n = ((n >= 2) ? n : 2);
                double y = (n * 100 - 100) / n / 100.0;
                num3 = Math.Sqrt(1.0 / (y * y) - 1.0) * (num / 100.0 * 1.5) / (Math.Sqrt((double)(x * iFreq / @num2 / 4)) * 3.14159) / Math.Sqrt((double)num10) / Math.Sqrt(2.0) * 0.9 * 10.0;
                break;
            }
            case 5: {
                double num5 = f * @num2 * 100 / (num << 3) / 1000 * 2000.0 / @num2;
                double g = Math.Sin(0.02373645777777778) * 0.84 * nMaxVel / (f / 1000.0);
                // Mode 5 damps a 0.9 correlation by a Gaussian factor exp(-2*pi^2*lag^2*g^2)
                // scaled by 1e-6, where g grows with nMaxVel.
                double y = Math.Exp(num5 * num5 * 3.14159 * 3.14159 * -2.0 / 1000.0 / 1000.0 * g * g) * 0.9;
                num3 = Math.Sqrt(1.0 / (y * y) - 1.0) * (num / 100.0 * 1.5) / (Math.Sqrt((double)(x * iFreq / @num2 / 4)) * 3.14159) / Math.Sqrt((double)num10) / Math.Sqrt(2.0) * 10.0;
                break;
            }
            case 8: {
                num3 = x / 100.0;
                double num13 = Math.Log(10.0);
                // Log(x)*10/ln10 is 10*log10 of the bin size in the same units, so these terms are
                // worked in decibels before converting back with a power of 0.1.
                double num14 = Math.Pow(0.1, (Math.Log(num3) * 10.0 / num13 + 45.1 - Math.Log(0.5) * 20.0 / num13 - 0.542) / 10.0);
                double num5 = f * @num2 * 100 / (num << 3) / 1000 * 2000.0 / @num2;
                double num12 = f;
                double g = Math.Sin(0.02373645777777778) * 0.84 * nMaxVel / (num12 / 1000.0);
                double j = Math.Exp(num5 * num5 * 3.14159 * 3.14159 * -2.0 / 1000.0 / 1000.0 * g * g) * 0.9 * 0.9;
                double s = j * j;
                double num7 = 1.0 - s;
                num3 = Math.Sqrt(num14 * 2.0 * num7 / s + num7 / s + num14 * 0.8 * num14 / s) * (Math.Sqrt(num12 / 100000.0 / num3) * (Math.Pow(4.0, 1.5) * 0.7103999999999999)) * (num / 100.0) / Math.Sqrt((double)num10) / Math.Sqrt(2.0) * 2.0 * 10.0;
                break;
            }
        }
        int k = (int)num3;
        // Modes other than 1, 5 and 8 leave num3 at 0.0, and every result is clamped to at least
        // 1.
        return ((k >= 1) ? k : 1);
    }

    /// <summary>
    /// Thread entry: treats pParam as the socket record and returns 0 once RunSocketLoop returns.
    /// </summary>
    internal static unsafe uint NORVIVOSocketThreadProc(void* pParam) {
        RunSocketLoop((CMGDSocket*)pParam);
        return 0u;
    }

    /// <summary>
    /// Returns 1 and stores the byte only when data is pending. Bytes above 127 become negative
    /// through the sbyte cast.
    /// </summary>
    internal static unsafe int TryReadByte(CMGDSocket* d, sbyte* c) {
        if ((*((int*)d + (nint)4116 / 4) == 0)) {
            return 0;
        }
        else {
            int i = ReadByte(d);
            if ((i < 0)) {
                return 0;
            }
            else {
                *c = (sbyte)i;
                return 1;
            }
        }
    }

    internal static unsafe int Reserved(CMGDSocket* c) {
        return 0;
    }

    internal static unsafe int HasPendingData(CMGDSocket* c) {
        if ((*((int*)c + (nint)4116 / 4) > 0)) {
            return 1;
        }
        else {
            return 0;
        }
    }

    internal static unsafe int GetPendingCount(CMGDSocket* c) {
        return *((int*)c + (nint)4116 / 4);
    }

    /// <summary>
    /// The ring stores bytes from offset 12, with the write index at 4108, the read index at 4112
    /// and the count at 4116. A byte is dropped without notice when the write index sits just
    /// behind the read index, including write 4095 with read 0, so at most 4095 bytes are held.
    /// </summary>
    internal static unsafe void WriteByte(CMGDSocket* c, byte n) {
        if ((*((int*)c + (nint)4116 / 4) != 4096)) {
            int d;
            int i = *((int*)c + (nint)4112 / 4);
            d = *((int*)c + (nint)4108 / 4);
            if ((d != i-1)) {
                if (((d != 4095) || (i != 0))) {
                    *((byte*)c + d + 12) = n;
                    *((int*)c + (nint)4116 / 4) = *((int*)c + (nint)4116 / 4) + 1;
                    *((int*)c + (nint)4108 / 4) = *((int*)c + (nint)4108 / 4) + 1;
                    // The write index wraps to 0 when it reaches 4096.
                    int l = *((int*)c + (nint)4108 / 4);
                    *((int*)c + (nint)4108 / 4) = ((l < 4096)
                                ? *((int*)c + (nint)4108 / 4) : 0);
                }
            }
        };
    }

    /// <summary>
    /// Returns -1 when empty, otherwise a value from 0 to 255, and advances the read index,
    /// wrapping it at 4096.
    /// </summary>
    internal static unsafe int ReadByte(CMGDSocket* c) {
        int d;
        int i;
        int l = *((int*)c + (nint)4116 / 4);
        if ((l == 0)) {
            return -1;
        }
        else {
            i = *((int*)c + (nint)4112 / 4);
            byte n = *((byte*)c + i + 12);
            d = i + 1;
            *((int*)c + (nint)4112 / 4) = d;
            *((int*)c + (nint)4116 / 4) = l-1;
            *((int*)c + (nint)4112 / 4) = ((d < 4096)
                        ? *((int*)c + (nint)4112 / 4) : 0);
            return n;
        }
    }

    /// <summary>
    /// Empties the ring by zeroing both indices and the count. The stored bytes stay in place.
    /// </summary>
    internal static unsafe void ResetBuffer(CMGDSocket* c) {
        *((int*)c + (nint)4108 / 4) = 0;
        *((int*)c + (nint)4112 / 4) = 0;
        *((int*)c + (nint)4116 / 4) = 0;
    }

    /// <summary>
    /// A handle of -1 (uint.MaxValue) means no socket is open. The field is set back to -1 after
    /// closing, so a repeated call does nothing.
    /// </summary>
    internal static unsafe void CloseSocket(CMGDSocket* c) {
        uint d = (uint)*((int*)c + (nint)4 / 4);
        if ((d != uint.MaxValue)) {
            closesocket(d);
        }
        *((int*)c + (nint)4 / 4) = -1;
    }

    /// <summary>
    /// The begin and end pointers are stored as 32-bit ints, and the byte distance shifted right by
    /// 2 gives the number of 4-byte elements.
    /// </summary>
    internal static unsafe int GetElementCount(CMGDStringParser* c) {
        return *((int*)c + ((nint)4 + (nint)4) / 4)-*((int*)c + (nint)4 / 4) >> 2;
    }

    /// <summary>
    /// Destroys every element in [begin, end) and then sets end back to begin. The capacity pointer
    /// at offset 8 is left as it was.
    /// </summary>
    internal static unsafe void ClearVector(PointerVector* c) {
        ElementRef *node;
        ElementRef *num = (ElementRef*)*((int*)c + (nint)4 / 4);
        node = (ElementRef*)*((int*)c);
        if ((node != num)) {
            do {
                DestroyElement(node);
                node = (ElementRef*)((byte*)node + 4);
            } while(node!=num);
        };
        *((int*)c + (nint)4 / 4) = *((int*)c);
    }

    /// <summary>
    /// When end has not reached the capacity pointer, the element is constructed in place and end
    /// moves on by 4 bytes. Otherwise InsertWithGrowth takes over at the current end.
    /// </summary>
    internal static unsafe void AppendElement(PointerVector* c, ElementRef* d) {
        ElementRef **ptr;
        uint num;
        PointerVector* endSlot = (PointerVector*)((byte*)c + 4);
        num = *((uint*)endSlot);
        if ((num != *((uint*)c + (nint)8 / 4))) {
            ptr = (ElementRef**)endSlot;
            ConstructElement(*ptr, d);
            *((int*)ptr) = *((int*)ptr) + 4;
        }
        else {
            InsertWithGrowth(c, num, d);
        }
    }

    /// <summary>
    /// Destroys the half-open range [_First, _Last), so an empty range touches nothing.
    /// </summary>
    internal static unsafe void DestroyRange(PointerVector* c, ElementRef* _First, ElementRef* _Last) {
        ElementRef *node = _First;
        if ((_First != _Last)) {
            do {
                DestroyElement(node);
                node = (ElementRef*)((byte*)node + 4);
            } while(node!=_Last);
        }
    }

    /// <summary>
    /// Measures the current capacity in elements and grows it by half, returning the larger of that
    /// and _Newsize. When adding half would pass 1073741823, it returns _Newsize unchanged.
    /// Example: capacity 10 and request 12 give 15, while request 20 gives 20.
    /// </summary>
    internal static unsafe uint GrowCapacity(PointerVector* c, uint _Newsize) {
        uint num = (uint)((int)((int)(*((int*)c + (nint)8 / 4)-*((int*)c)) >> 2));
        uint Temp0;
        uint num2 = num;
        uint num3 = (num2 >> 1);
        if ((num > (uint)(1073741823u-num3))) {
            Temp0 = _Newsize;
        }
        else {
            uint num4 = (num3 + num);
            return ((num4 >= _Newsize)
                        ? num4 : _Newsize);
        };
        return Temp0;
    }

    internal static unsafe ElementRef* AllocateElements(ArrayAllocator* c, uint _Count) {
        uint num;
        // Counts above 1073741823 would overflow the 32-bit byte count of count*4, so they raise a
        // length error first.
        if ((_Count > 1073741823u)) {
            ThrowLengthError();
        }
        num = (_Count << 2);
        // Requests of 4096 bytes or more use the aligned allocator, smaller ones use new, and a
        // zero count returns null.
        return (ElementRef*)((num >= 4096u)
                    ? AllocateAligned(num) : ((num != 0u) ? @new(num) : null));
    }

    /// <summary>
    /// Same walk as ClearVector, but the end pointer is left unchanged.
    /// </summary>
    internal static unsafe void DestroyAll(PointerList* c) {
        ElementRef *node;
        ElementRef *num = (ElementRef*)*((int*)c + (nint)4 / 4);
        node = (ElementRef*)*((int*)c);
        if ((node != num)) {
            do {
                DestroyElement(node);
                node = (ElementRef*)((byte*)node + 4);
            } while(node!=num);
        }
    }

    /// <summary>
    /// The type byte at offset 4 decides the payload length: 1 gives 128 bytes, 2 gives 1024, and
    /// any other value gives 0.
    /// </summary>
    internal static unsafe int GetBlockDataSize(CMGDYModemBlock* c) {
        byte num = *((byte*)c + (nint)4 / 1);
        switch(num) {
            case 1: {
                return 128;
            }
            case 2: {
                return 1024;
            }
        }
        return 0;
    }

    internal static unsafe int GetBlockNumber(CMGDYModemBlock* c) {
        return *((byte*)c + (nint)5 / 1);
    }

    internal static unsafe int GetChecksum(CMGDYModemBlock* c) {
        return *((int*)c + (nint)1036 / 4);
    }

    internal static unsafe int IsFinalBlock(CMGDYModemBlock* c) {
        if ((*((byte*)c + (nint)4 / 1) == 4)) {
            return 1;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Type 4 counts as valid without any check. Other blocks pass when CalculateCrc over the
    /// payload from offset 7, plus the two bytes after it, returns 0. An unknown type checks only
    /// those two bytes.
    /// </summary>
    internal static unsafe int IsBlockValid(CMGDYModemBlock* c) {
        byte num = *((byte*)c + (nint)4 / 1);
        if ((num == 4)) {
            return 1;
        }
        else {
            int d;
            switch(num) {
                case 1: {
                    d = 128;
                    break;
                }
                case 2: {
                    d = 1024;
                    break;
                }
                default: {
                    d = 0;
                    break;
                }
            }
            return ((CalculateCrc(c, (byte*)c + 7, d + 2) == 0)
                        ? 1 : 0);
        }
    }

    internal static unsafe void RaiseCommunicationsMessage(NORVIVOEventDisplay* c, uint nID, uint nParam) {
        NORVIVOCommunications gDCommunications;
        // DEBUG is defined at the top of the file, so this assertion stays compiled in.
        Debug.Assert(Enum.IsDefined(typeof(CommunicationsMessages), (object)nID));
        gDCommunications = GetCommunications((RefCountHolder*)((byte*)c + 8));
        // The managed object is found through the handle held at offset 8 and is passed as the
        // sender of its own MessageReceived event.
        gDCommunications.raise_MessageReceived(gDCommunications, new MGDCommunicationsEventArgs((CommunicationsMessages)nID, nParam));
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe NORVIVOCommunications GetCommunications(RefCountHolder* c) {
        // The first 4 bytes hold a GCHandle value as a 32-bit int.
        IntPtr num = new IntPtr(*((int*)c));
        GCHandle gCHandle = ((GCHandle)num);
        return ((NORVIVOCommunications)(gCHandle.Target));
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeHandle(RefCountHolder* c) {
        IntPtr num = new IntPtr(*((int*)c));
        GCHandle gCHandle = ((GCHandle)num);
        // The handle field is zeroed after freeing, so it cannot be freed again through this
        // record.
        gCHandle.Free();
        *((int*)c) = 0;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe RefCountHolder* AssignHandle(RefCountHolder* c, RefCountHolder* r) {
        IntPtr num = new IntPtr(*((int*)r));
        IntPtr value = (IntPtr)GCHandle.Alloc(((GCHandle)num).Target);
        *((int*)c) = (int)value;
        return c;
    }

    internal static unsafe void ReleaseRef(EventDisplayRefCounter* c) {
        *((int*)c) = *((int*)c) + -1;
        // The unsigned compare is true only when the count reaches exactly 0, and the 8-byte
        // counter block is then deleted. A negative count becomes a large unsigned value and does
        // not trigger release.
        if (((uint)(*((int*)c))) < 1u) {
            ReleaseResources(c);
            delete((void*)c, 8u);
        }
    }

    internal static unsafe void ReleaseResources(EventDisplayRefCounter* c) {
        uint num;
        NORVIVOEventDisplay *eventDisplay;
        num = (uint)(*((int*)c + (nint)4 / 4));
        // A zero pointer at offset 4 means there is no display to release. Otherwise its GCHandle
        // at offset 8 is freed before its 12-byte block is deleted.
        if ((num != 0u)) {
            eventDisplay = (NORVIVOEventDisplay*)num;
            FreeHandle((RefCountHolder*)((byte*)eventDisplay + 8));
            delete((void*)eventDisplay, 12u);
        }
    }
}
