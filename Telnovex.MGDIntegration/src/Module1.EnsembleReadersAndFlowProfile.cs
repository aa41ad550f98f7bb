/*
 * Decodes fields from a raw reading record and builds a flow profile from them. A reading holds,
 * at fixed byte positions, int offsets to sections of its data, and zero means the section is
 * absent. The reader methods take the first section that is present, join bytes from ReadDataByte
 * or ReadInt32 into signed values and scale them. They return Missing, or -32768, when nothing
 * usable is found. FeedBytes fills a reading, AddReading stores a copy of one in a data set,
 * LoadFlowProfile fills a CMGDFlowProfile in place from these readers, and ComputeFlowAtAngle
 * works only from the fields of such a filled profile; ResetFlowProfile and ResetGeometry return
 * those records to starting values.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using DatabaseLib;
using LorsaNor;
using FLResourcesTypes;
using Utility;

internal partial class Module1
{
		// operator delete hands the block back to the native heap (free).
		internal unsafe static void delete(void* pointer, uint size) { free(pointer); }

		/// <summary>
		/// Same release without a size argument; ResetFlowProfile uses this form.
		/// </summary>
		internal unsafe static void delete(void* pointer) { free(pointer); }

		/// <summary>
		/// Returns a byte from the first present of two sections: the offset at byte 32 of the
		/// reading is tried first, the one at byte 108 only when that is zero. With both absent the
		/// result is -32768, the no-value marker used throughout.
		/// </summary>
		internal unsafe static int ReadRangeValue(CMGDDataReading* reading)
		{
			int primaryOffset = *(int*)((long)reading + 32L);
			if (primaryOffset != 0)
			{
				return Module1.ReadDataByte(reading, primaryOffset + 9);
			}
			int secondaryOffset = *(int*)((long)reading + 108L);
			if (secondaryOffset != 0)
			{
				return Module1.ReadDataByte(reading, secondaryOffset + 60);
			}
			return -32768;
		}

		/// <summary>
		/// Reads a signed 16-bit value at +12 of the section at byte 32, low byte first, and
		/// divides it by 100. Example: bytes 16 and 39 give 16 + 39 * 256 = 10000, returned as
		/// 100.0. A raw -32768 or an absent section returns Missing.
		/// </summary>
		internal unsafe static double ReadTemperature(CMGDDataReading* reading)
		{
			int primaryOffset = *(int*)((long)reading + 32L);
			if (primaryOffset != 0)
			{
				int position = primaryOffset + 12;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				// The cast to short makes sums above 32767 wrap negative, so the pair 0x00, 0x80
				// gives -32768, the marker this test rejects.
				if ((short)(Module1.ReadDataByte(reading, position) + high) != -32768)
				{
					int valuePosition = *(int*)((long)reading + 32L) + 12;
					int valueHigh = Module1.ReadDataByte(reading, valuePosition + 1) * 256;
					return (double)(short)(Module1.ReadDataByte(reading, valuePosition) + valueHigh) / 100.0;
				}
			}
			return Missing;
		}

		/// <summary>
		/// The two sections use different divisors: the value at +32 of the section at 32 is
		/// divided by 100, the value at +56 of the section at 108 by 1000, so the same raw 1500
		/// reads 15.0 or 1.5. A raw -32768 is scaled like any other value.
		/// </summary>
		internal unsafe static double ReadSoundSpeed(CMGDDataReading* reading)
		{
			int primaryOffset = *(int*)((long)reading + 32L);
			if (primaryOffset != 0)
			{
				int position = primaryOffset + 32;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				return (double)(short)(Module1.ReadDataByte(reading, position) + high) / 100.0;
			}
			int secondaryOffset = *(int*)((long)reading + 108L);
			if (secondaryOffset != 0)
			{
				int position = secondaryOffset + 56;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				return (double)(short)(Module1.ReadDataByte(reading, position) + high) / 1000.0;
			}
			return Missing;
		}

		/// <summary>
		/// Position of bin nBin on beam nBeam: the ReadSoundSpeed value plus nBin steps of
		/// GetTilt's value. Beams 0 and 2 add 0.0381 and scale by 0.9254166, beams 1 and 3 add
		/// 0.0381 and scale by 0.8137987. Example: origin 1.0, step 0.5, nBin 2, beam 0 gives (1.0
		/// + 1.0 + 0.0381) * 0.9254166 ≈ 1.8861. Either input Missing yields Missing.
		/// </summary>
		internal unsafe static double ComputeBinPosition(CMGDDataReading* reading, int nBin, int nBeam)
		{
			double origin = Module1.ReadSoundSpeed(reading);
			double step = Module1.GetTilt(reading);
			if (origin != Missing && step != Missing)
			{
				switch (nBeam)
				{
				case 0:
				case 2:
					return ((double)nBin * step + origin + 0.0381) * 0.9254166;
				case 1:
				case 3:
					return ((double)nBin * step + origin + 0.0381) * 0.8137987;
				}
				// Reached only for beam numbers outside 0 to 3, which get no added constant or
				// scale.
				return (double)nBin * step + origin;
			}
			return Missing;
		}

		internal unsafe static double ComputeAverageBinValue(CMGDDataReading* reading, int nBin)
		{
			double position = Module1.ComputeBinPosition(reading, nBin, 1);
			// Averages the position of bin nBin on beam 1 with the position of the bin MapBin maps
			// nBin to on beam 0.
			return (Module1.ComputeBinPosition(reading, Module1.MapBin(reading, nBin), 0) + position) * 0.5;
		}

		/// <summary>
		/// Reads one beam and bin from the section at byte 52. Each bin holds four beams of two
		/// bytes after a two-byte header, so nBin 3, nBeam 1 reads at offset + (12 + 1) * 2 + 2 =
		/// offset + 28. The raw value is divided by 1000 unless it equals Missing, and an absent
		/// section also gives Missing.
		/// </summary>
		internal unsafe static double ReadBeamBinValue(CMGDDataReading* reading, int nBeam, int nBin)
		{
			double value = Missing;
			int sectionOffset = *(int*)((long)reading + 52L);
			if (sectionOffset != 0)
			{
				int position = (nBin * 4 + nBeam) * 2 + sectionOffset + 2;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				value = (double)(short)(Module1.ReadDataByte(reading, position) + high);
				if (value != Missing)
				{
					value /= 1000.0;
				}
			}
			return value;
		}

		/// <summary>
		/// One byte per beam and four per bin follow a two-byte header in the section at byte 60,
		/// so nBin 2, nBeam 3 reads offset + 8 + 3 + 2 = offset + 13. A zero byte counts as no
		/// value and becomes Missing, as does an absent section.
		/// </summary>
		internal unsafe static double ReadBeamBinStrength(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 60L);
			if (sectionOffset != 0)
			{
				int value = Module1.ReadDataByte(reading, nBeam + (nBin * 4 + sectionOffset) + 2);
				if (value != 0)
				{
					return (double)value;
				}
			}
			return Missing;
		}

		/// <summary>
		/// Same layout and zero rule as ReadBeamBinStrength, from the section whose offset is at
		/// byte 56.
		/// </summary>
		internal unsafe static double ReadBeamBinSignal(CMGDDataReading* reading, int nBeam, int nBin)
		{
			if (*(int*)((long)reading + 56L) != 0)
			{
				int value = Module1.ReadDataByte(reading, nBeam + (nBin * 4 + *(int*)((long)reading + 56L)) + 2);
				if (value != 0)
				{
					return (double)value;
				}
			}
			return Missing;
		}

		/// <summary>
		/// Same layout and zero rule again, from the section at byte 64.
		/// </summary>
		internal unsafe static double ReadBeamBinEcho(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 64L);
			if (sectionOffset != 0)
			{
				int value = Module1.ReadDataByte(reading, nBeam + (nBin * 4 + sectionOffset) + 2);
				if (value != 0)
				{
					return (double)value;
				}
			}
			return Missing;
		}

		/// <summary>
		/// Combines the four beam values of one bin with fixed weights. Beams 0 and 2 are read at
		/// the bin MapBin gives for nBin and beams 1 and 3 at nBin itself, so the pairs can come
		/// from different bins. If any of the four is Missing, the result is Missing rather than a
		/// partial sum.
		/// </summary>
		internal unsafe static double ComputeVelocityU(CMGDDataReading* reading, int nBin)
		{
			int mappedBin = Module1.MapBin(reading, nBin);
			double beam0 = Module1.ReadBeamBinValue(reading, 0, mappedBin);
			double beam1 = Module1.ReadBeamBinValue(reading, 1, nBin);
			double beam2 = Module1.ReadBeamBinValue(reading, 2, mappedBin);
			double beam3 = Module1.ReadBeamBinValue(reading, 3, nBin);
			if (beam0 != Missing && beam1 != Missing && beam2 != Missing && beam3 != Missing)
			{
				return beam0 * 0.9999 - beam1 * 1.137 + beam2 - beam3 * 1.1371;
			}
			return Missing;
		}

		/// <summary>
		/// Same four reads and Missing rule as ComputeVelocityU, but all weights are positive, so
		/// equal beam values add up instead of cancelling.
		/// </summary>
		internal unsafe static double ComputeVelocityV(CMGDDataReading* reading, int nBin)
		{
			int mappedBin = Module1.MapBin(reading, nBin);
			double beam0 = Module1.ReadBeamBinValue(reading, 0, mappedBin);
			double beam1 = Module1.ReadBeamBinValue(reading, 1, nBin);
			double beam2 = Module1.ReadBeamBinValue(reading, 2, mappedBin);
			double beam3 = Module1.ReadBeamBinValue(reading, 3, nBin);
			if (beam0 != Missing && beam1 != Missing && beam2 != Missing && beam3 != Missing)
			{
				return beam0 * 0.3639 + beam1 * 0.2005 + beam2 * 0.364 + beam3 * 0.2005;
			}
			return Missing;
		}

		/// <summary>
		/// Beams 0 and 2, and beams 1 and 3, enter with equal weights and opposite signs, so a
		/// value shared by both beams of a pair drops out.
		/// </summary>
		internal unsafe static double ComputeVelocityW(CMGDDataReading* reading, int nBin)
		{
			int mappedBin = Module1.MapBin(reading, nBin);
			double beam0 = Module1.ReadBeamBinValue(reading, 0, mappedBin);
			double beam1 = Module1.ReadBeamBinValue(reading, 1, nBin);
			double beam2 = Module1.ReadBeamBinValue(reading, 2, mappedBin);
			double beam3 = Module1.ReadBeamBinValue(reading, 3, nBin);
			if (beam0 != Missing && beam1 != Missing && beam2 != Missing && beam3 != Missing)
			{
				return beam0 * 0.466 + beam1 * 0.6813 - beam2 * 0.466 - beam3 * 0.6813;
			}
			return Missing;
		}

		/// <summary>
		/// Same reads and Missing rule, with its own signed weights.
		/// </summary>
		internal unsafe static double ComputeVelocityE(CMGDDataReading* reading, int nBin)
		{
			int mappedBin = Module1.MapBin(reading, nBin);
			double beam0 = Module1.ReadBeamBinValue(reading, 0, mappedBin);
			double beam1 = Module1.ReadBeamBinValue(reading, 1, nBin);
			double beam2 = Module1.ReadBeamBinValue(reading, 2, mappedBin);
			double beam3 = Module1.ReadBeamBinValue(reading, 3, nBin);
			if (beam0 != Missing && beam1 != Missing && beam2 != Missing && beam3 != Missing)
			{
				return beam0 * 0.5837 - beam1 * 0.3992 - beam2 * 0.5836 + beam3 * 0.3992;
			}
			return Missing;
		}

		/// <summary>
		/// Returns the byte two past the start of the section at byte 128, or 0 when that section
		/// is absent, so 0 also stands for no section.
		/// </summary>
		internal unsafe static int ReadErrorCode(CMGDDataReading* reading)
		{
			int sectionOffset = *(int*)((long)reading + 128L);
			if (sectionOffset != 0)
			{
				return Module1.ReadDataByte(reading, sectionOffset + 2);
			}
			return 0;
		}

		/// <summary>
		/// The section at byte 128 holds a 3 by 3 grid of 12-byte records, and record nBeam * 3 +
		/// nBin is the one read. Only the upper bound 2 is checked, so callers must pass
		/// non-negative indexes. This reads the 16-bit value at record + 3 and divides it by 1000:
		/// nBeam 1, nBin 2 is record 5, bytes at offset + 63 and + 64.
		/// </summary>
		internal unsafe static double ReadBeamBinOffsetA(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 128L);
			if (sectionOffset != 0 && nBeam <= 2 && nBin <= 2)
			{
				int position = sectionOffset + (nBeam * 3 + nBin) * 12 + 3;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				return (double)(short)(Module1.ReadDataByte(reading, position) + high) / 1000.0;
			}
			return Missing;
		}

		/// <summary>
		/// Same record as ReadBeamBinOffsetA, with the value at record + 5, divided by 1000.
		/// </summary>
		internal unsafe static double ReadBeamBinOffsetB(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 128L);
			if (sectionOffset != 0 && nBeam <= 2 && nBin <= 2)
			{
				int position = sectionOffset + (nBeam * 3 + nBin) * 12 + 5;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				return (double)(short)(Module1.ReadDataByte(reading, position) + high) / 1000.0;
			}
			return Missing;
		}

		/// <summary>
		/// Value at record + 11 of the same grid. Here a raw -32768 gives Missing, while any other
		/// value is divided by 1000.
		/// </summary>
		internal unsafe static double ReadBeamBinQuality(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 128L);
			if (sectionOffset != 0 && nBeam <= 2 && nBin <= 2)
			{
				int position = sectionOffset + (nBeam * 3 + nBin) * 12 + 11;
				int highPosition = position + 1;
				double result;
				int high = Module1.ReadDataByte(reading, highPosition) * 256;
				if ((short)(Module1.ReadDataByte(reading, position) + high) == -32768)
				{
					result = Missing;
				}
				else
				{
					int valueHigh = Module1.ReadDataByte(reading, highPosition) * 256;
					result = (double)(short)(Module1.ReadDataByte(reading, position) + valueHigh) / 1000.0;
				}
				return result;
			}
			return Missing;
		}

		/// <summary>
		/// Single byte at record + 13. A zero byte returns -32768 as a double, not Missing, so
		/// callers must test for both markers; indexes out of range or an absent section give
		/// Missing.
		/// </summary>
		internal unsafe static double ReadBeamBinFlagA(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 128L);
			if (sectionOffset != 0 && nBeam <= 2 && nBin <= 2)
			{
				int position = sectionOffset + (nBeam * 3 + nBin) * 12 + 13;
				int value;
				if (Module1.ReadDataByte(reading, position) != 0)
				{
					value = Module1.ReadDataByte(reading, position);
				}
				else
				{
					value = -32768;
				}
				return (double)value;
			}
			return Missing;
		}

		/// <summary>
		/// Same as ReadBeamBinFlagA, for the byte at record + 14.
		/// </summary>
		internal unsafe static double ReadBeamBinFlagB(CMGDDataReading* reading, int nBeam, int nBin)
		{
			int sectionOffset = *(int*)((long)reading + 128L);
			if (sectionOffset != 0 && nBeam <= 2 && nBin <= 2)
			{
				int position = sectionOffset + (nBeam * 3 + nBin) * 12 + 14;
				int value;
				if (Module1.ReadDataByte(reading, position) != 0)
				{
					value = Module1.ReadDataByte(reading, position);
				}
				else
				{
					value = -32768;
				}
				return (double)value;
			}
			return Missing;
		}

		/// <summary>
		/// Returns 1 when the section at byte 80 is present, or when the sections at bytes 120 and
		/// 112 are both present; either of those two alone is not enough.
		/// </summary>
		internal unsafe static int HasProfileData(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 80L) != 0)
			{
				return 1;
			}
			if (*(int*)((long)reading + 120L) != 0 && *(int*)((long)reading + 112L) != 0)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Returns 0 only when all four sections, at bytes 44, 48, 116 and 88, are absent.
		/// </summary>
		internal unsafe static int HasAnyFlowData(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 44L) == 0 && *(int*)((long)reading + 48L) == 0 && *(int*)((long)reading + 116L) == 0 && *(int*)((long)reading + 88L) == 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Like HasAnyFlowData, but without the section at byte 88.
		/// </summary>
		internal unsafe static int HasAnyRangeData(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 116L) == 0 && *(int*)((long)reading + 48L) == 0 && *(int*)((long)reading + 44L) == 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Returns 0 only when the sections at 116, 88, 44 and 48 are all absent, so for every
		/// reading it gives the same result as HasAnyFlowData.
		/// </summary>
		internal unsafe static int HasNoValidData(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 116L) == 0 && *(int*)((long)reading + 88L) == 0)
			{
				int sectionOffset = *(int*)((long)reading + 44L);
				if ((sectionOffset == 0 && *(int*)((long)reading + 48L) == 0) || (*(int*)((long)reading + 48L) == 0 && sectionOffset == 0))
				{
					return 0;
				}
			}
			return 1;
		}

		/// <summary>
		/// Returns 1 when either the section at byte 48 or the one at byte 116 is present.
		/// </summary>
		internal unsafe static int HasPrimaryData(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 48L) == 0 && *(int*)((long)reading + 116L) == 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Any of the sections at 116, 36 or 88 makes the result 1. Otherwise the section at 48
		/// decides by its length: when the int at byte 28 is 1, the length is the int at byte 8
		/// minus 10; else it is the gap from the section at 48 to the section at 32. Example:
		/// offsets 30 and 100 give 70, above 56, so the result is 1. A length of 56 or less, a
		/// negative gap or no section at 48 gives 0.
		/// </summary>
		internal unsafe static int ComputeDataQuality(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 116L) == 0 && *(int*)((long)reading + 36L) == 0 && *(int*)((long)reading + 88L) == 0)
			{
				int sectionOffset = *(int*)((long)reading + 48L);
				if (sectionOffset != 0)
				{
					int length;
					if (*(int*)((long)reading + 28L) == 1)
					{
						length = *(int*)((long)reading + 8L) - 10;
					}
					else
					{
						length = *(int*)((long)reading + 32L) - sectionOffset;
					}
					return length > 56 ? 1 : 0;
				}
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Returns 1 when either the section at byte 36 or the one at byte 108 is present.
		/// </summary>
		internal unsafe static int HasDistanceData(CMGDDataReading* reading)
		{
			if (*(int*)((long)reading + 36L) == 0 && *(int*)((long)reading + 108L) == 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Tries the sections at bytes 80, 84 and 112 in that order and reads the count from the
		/// first one present, at +8 in the first two and at +15 in the third. -32768 means none
		/// exists. LoadFlowProfile rejects counts above 11.
		/// </summary>
		internal unsafe static int ReadSampleCount(CMGDDataReading* reading)
		{
			int firstOffset = *(int*)((long)reading + 80L);
			if (firstOffset != 0)
			{
				return Module1.ReadDataByte(reading, firstOffset + 8);
			}
			int secondOffset = *(int*)((long)reading + 84L);
			if (secondOffset != 0)
			{
				return Module1.ReadDataByte(reading, secondOffset + 8);
			}
			int thirdOffset = *(int*)((long)reading + 112L);
			if (thirdOffset != 0)
			{
				return Module1.ReadDataByte(reading, thirdOffset + 15);
			}
			return -32768;
		}

		/// <summary>
		/// Same fallback order as ReadSampleCount, at byte +5 in the first two sections and +14 in
		/// the third. ReadVelocityValue and ReadBeamVelocity switch their decoding on this value,
		/// and LoadFlowProfile stores it as the profile's mode.
		/// </summary>
		internal unsafe static int ReadCellSize(CMGDDataReading* reading)
		{
			int firstOffset = *(int*)((long)reading + 80L);
			if (firstOffset != 0)
			{
				return Module1.ReadDataByte(reading, firstOffset + 5);
			}
			int secondOffset = *(int*)((long)reading + 84L);
			if (secondOffset != 0)
			{
				return Module1.ReadDataByte(reading, secondOffset + 5);
			}
			int thirdOffset = *(int*)((long)reading + 112L);
			if (thirdOffset != 0)
			{
				return Module1.ReadDataByte(reading, thirdOffset + 14);
			}
			return -32768;
		}

		/// <summary>
		/// Divisor for 16-bit values in the section at 80, or at 84 when 80 is absent: a zero byte
		/// at +4 selects 100 and any other byte 1000. With neither section present it still returns
		/// 1000.
		/// </summary>
		internal unsafe static double GetScaleFactor(CMGDDataReading* reading)
		{
			int firstOffset = *(int*)((long)reading + 80L);
			int sectionOffset;
			if (firstOffset != 0)
			{
				sectionOffset = firstOffset;
			}
			else
			{
				sectionOffset = *(int*)((long)reading + 84L);
			}
			if (sectionOffset == 0)
			{
				return 1000.0;
			}
			if (Module1.ReadDataByte(reading, sectionOffset + 4) == 0)
			{
				return 100.0;
			}
			return 1000.0;
		}

		/// <summary>
		/// Prefers the section at byte 112, where a 32-bit value at +2 is divided by 10000. A raw
		/// -32768 there falls through to the other sections rather than failing. Otherwise the
		/// 16-bit value at +2 of the section at 80 (or 84) is divided by GetScaleFactor, so raw
		/// 1234 with a zero scale byte gives 12.34.
		/// </summary>
		internal unsafe static double ReadDepthValue(CMGDDataReading* reading)
		{
			int extendedOffset = *(int*)((long)reading + 112L);
			if (extendedOffset != 0 && Module1.ReadInt32(reading, extendedOffset + 2) != -32768)
			{
				return (double)Module1.ReadInt32(reading, *(int*)((long)reading + 112L) + 2) / 10000.0;
			}
			int firstOffset = *(int*)((long)reading + 80L);
			if (firstOffset == 0 && *(int*)((long)reading + 84L) == 0)
			{
				return Missing;
			}
			int sectionOffset;
			if (firstOffset != 0)
			{
				sectionOffset = firstOffset;
			}
			else
			{
				sectionOffset = *(int*)((long)reading + 84L);
			}
			if (sectionOffset != 0)
			{
				int position = sectionOffset + 2;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				if ((short)(Module1.ReadDataByte(reading, position) + high) != -32768)
				{
					int valueHigh = Module1.ReadDataByte(reading, position + 1) * 256;
					short value = (short)(Module1.ReadDataByte(reading, position) + valueHigh);
					return (double)value / Module1.GetScaleFactor(reading);
				}
			}
			return Missing;
		}

		/// <summary>
		/// With the section at byte 112 present, entry nIndex is an 8-byte record starting at +16,
		/// and its first 32-bit value is divided by 10000. A -32768 there returns Missing without
		/// trying the other sections. Otherwise the 16-bit value at +15 + 2 * nIndex of the section
		/// at 80 (or 84) is decoded by cell size: size 1 returns it unscaled, size 2 takes
		/// ReadScaledVelocity divided by 1000, and any other size divides by GetScaleFactor.
		/// </summary>
		internal unsafe static double ReadVelocityValue(CMGDDataReading* reading, int nIndex)
		{
			int extendedOffset = *(int*)((long)reading + 112L);
			if (extendedOffset != 0)
			{
				int extendedPosition = nIndex * 8 + extendedOffset + 16;
				if (Module1.ReadInt32(reading, extendedPosition) != -32768)
				{
					return (double)Module1.ReadInt32(reading, extendedPosition) / 10000.0;
				}
				return Missing;
			}
			int firstOffset = *(int*)((long)reading + 80L);
			if (firstOffset == 0 && *(int*)((long)reading + 84L) == 0)
			{
				return Missing;
			}
			int sectionOffset;
			if (firstOffset != 0)
			{
				sectionOffset = firstOffset;
			}
			else
			{
				sectionOffset = *(int*)((long)reading + 84L);
			}
			if (sectionOffset != 0)
			{
				int position = nIndex * 2 + sectionOffset + 15;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				if ((short)(Module1.ReadDataByte(reading, position) + high) != -32768)
				{
					if (Module1.ReadCellSize(reading) == 1)
					{
						int rawHigh = Module1.ReadDataByte(reading, position + 1) * 256;
						return (double)(short)(Module1.ReadDataByte(reading, position) + rawHigh);
					}
					// For cell size 2, the 16-bit value at this position only decides presence;
					// the result comes from the separate 4-byte table.
					if (Module1.ReadCellSize(reading) == 2)
					{
						return Module1.ReadScaledVelocity(reading, nIndex) / 1000.0;
					}
					int valueHigh = Module1.ReadDataByte(reading, position + 1) * 256;
					short value = (short)(Module1.ReadDataByte(reading, position) + valueHigh);
					return (double)value / Module1.GetScaleFactor(reading);
				}
			}
			return Missing;
		}

		/// <summary>
		/// Twin of ReadVelocityValue. In the section at 112 it reads the second 32-bit value of the
		/// same 8-byte record (+20). Otherwise it reads the 16-bit value at +9 + 2 * nIndex and
		/// switches to ReadRawVelocity divided by 1000 for cell size 2. Unlike ReadVelocityValue,
		/// cell size 1 is scaled by GetScaleFactor here.
		/// </summary>
		internal unsafe static double ReadBeamVelocity(CMGDDataReading* reading, int nIndex)
		{
			int extendedOffset = *(int*)((long)reading + 112L);
			if (extendedOffset != 0)
			{
				int extendedPosition = nIndex * 8 + extendedOffset + 20;
				if (Module1.ReadInt32(reading, extendedPosition) != -32768)
				{
					return (double)Module1.ReadInt32(reading, extendedPosition) / 10000.0;
				}
				return Missing;
			}
			int firstOffset = *(int*)((long)reading + 80L);
			if (firstOffset == 0 && *(int*)((long)reading + 84L) == 0)
			{
				return Missing;
			}
			int sectionOffset;
			if (firstOffset != 0)
			{
				sectionOffset = firstOffset;
			}
			else
			{
				sectionOffset = *(int*)((long)reading + 84L);
			}
			if (sectionOffset != 0)
			{
				int position = nIndex * 2 + sectionOffset + 9;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				if ((short)(Module1.ReadDataByte(reading, position) + high) != -32768)
				{
					if (Module1.ReadCellSize(reading) == 2)
					{
						return Module1.ReadRawVelocity(reading, nIndex) / 1000.0;
					}
					int valueHigh = Module1.ReadDataByte(reading, position + 1) * 256;
					short value = (short)(Module1.ReadDataByte(reading, position) + valueHigh);
					return (double)value / Module1.GetScaleFactor(reading);
				}
			}
			return Missing;
		}

		/// <summary>
		/// Reads a table of 4-byte entries at +49 in the section at 80 (or 84) and ignores the
		/// section at 112. The signed 16-bit value is shifted left once, doubling it: raw 500
		/// becomes 1000, which ReadBeamVelocity turns into 1.0. A raw -32768 gives Missing.
		/// </summary>
		internal unsafe static double ReadRawVelocity(CMGDDataReading* reading, int nIndex)
		{
			int firstOffset = *(int*)((long)reading + 80L);
			int sectionOffset;
			if (firstOffset != 0)
			{
				sectionOffset = firstOffset;
			}
			else
			{
				sectionOffset = *(int*)((long)reading + 84L);
			}
			if (sectionOffset != 0)
			{
				int position = nIndex * 4 + sectionOffset + 49;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				if ((short)(Module1.ReadDataByte(reading, position) + high) != -32768)
				{
					int valueHigh = Module1.ReadDataByte(reading, position + 1) * 256;
					return (double)((short)(Module1.ReadDataByte(reading, position) + valueHigh) << 1);
				}
			}
			return Missing;
		}

		/// <summary>
		/// Reads the second 16-bit half (+51) of the same 4-byte entry ReadRawVelocity uses,
		/// without doubling.
		/// </summary>
		internal unsafe static double ReadScaledVelocity(CMGDDataReading* reading, int nIndex)
		{
			int firstOffset = *(int*)((long)reading + 80L);
			int sectionOffset;
			if (firstOffset != 0)
			{
				sectionOffset = firstOffset;
			}
			else
			{
				sectionOffset = *(int*)((long)reading + 84L);
			}
			if (sectionOffset != 0)
			{
				int position = nIndex * 4 + sectionOffset + 51;
				int high = Module1.ReadDataByte(reading, position + 1) * 256;
				if ((short)(Module1.ReadDataByte(reading, position) + high) != -32768)
				{
					int valueHigh = Module1.ReadDataByte(reading, position + 1) * 256;
					return (double)(short)(Module1.ReadDataByte(reading, position) + valueHigh);
				}
			}
			return Missing;
		}

		/// <summary>
		/// The section at byte 120 stores this angle and the next three as 32-bit values divided by
		/// 10000, at +18 here and at +30, +34 and +26 below; raw 123456 reads 12.3456. No marker
		/// value is checked, so only an absent section gives Missing.
		/// </summary>
		internal unsafe static double ReadPitchAngle(CMGDDataReading* reading)
		{
			int sectionOffset = *(int*)((long)reading + 120L);
			if (sectionOffset != 0)
			{
				return (double)Module1.ReadInt32(reading, sectionOffset + 18) / 10000.0;
			}
			return Missing;
		}

		internal unsafe static double ReadRollAngle(CMGDDataReading* reading)
		{
			int sectionOffset = *(int*)((long)reading + 120L);
			if (sectionOffset != 0)
			{
				return (double)Module1.ReadInt32(reading, sectionOffset + 30) / 10000.0;
			}
			return Missing;
		}

		internal unsafe static double ReadHeadingAngle(CMGDDataReading* reading)
		{
			int sectionOffset = *(int*)((long)reading + 120L);
			if (sectionOffset != 0)
			{
				return (double)Module1.ReadInt32(reading, sectionOffset + 34) / 10000.0;
			}
			return Missing;
		}

		internal unsafe static double ReadTiltAngle(CMGDDataReading* reading)
		{
			int sectionOffset = *(int*)((long)reading + 120L);
			if (sectionOffset != 0)
			{
				return (double)Module1.ReadInt32(reading, sectionOffset + 26) / 10000.0;
			}
			return Missing;
		}

		internal unsafe static void FeedBytes(CMGDDataReading* reading, byte* pData, int nSize)
		{
			// ClearReading is called before any byte is fed, so each call starts a new decode and does not
			// add to earlier data; nSize of zero or less feeds nothing.
			Module1.ClearReading(reading);
			int index = 0;
			if (0 < nSize)
			{
				do
				{
					// Bytes go to AddReadingByte one at a time, in buffer order from index 0.
					Module1.AddReadingByte(reading, pData[index]);
					index++;
				}
				while (index < nSize);
			}
		}

		/// <summary>
		/// Stores a copy of source in the data set rather than source itself. 132 bytes are taken
		/// from the native heap and built by ConstructReadingCopy. The copy is appended at the
		/// index equal to the current count, which is the value GetReadingCount reads, and
		/// ObArraySetAtGrow enlarges the array to fit it.
		/// </summary>
		internal unsafe static void AddReading(CMGDDataSet* dataSet, CMGDDataReading* source)
		{
			CMGDDataReading* memory = (CMGDDataReading*)Module1.@new(132u);
			CMGDDataReading* copy = null;
			bool constructed = false;
			try
			{
				// If the allocation returns null, copy stays null and a null entry is appended.
				if (memory != null)
				{
					copy = Module1.ConstructReadingCopy(memory, source);
				}
				// Set only after construction returns. If ConstructReadingCopy throws, the flag is
				// still false, and the finally block frees the raw block through FreeMemory before
				// the exception carries on.
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.___CxxCallUnwindDelDtor(new Module1.__unnamed_type_freefunc_Func_FromFunc_7(Module1.FreeMemory), memory);
				}
			}
			// The array object starts 4 bytes into the set and its count lies 8 bytes into the
			// array, at byte 12 of the set.
			Module1.ObArraySetAtGrow((CObArray*)((long)dataSet + 4L), *(int*)((long)dataSet + 4L + 8L), (CObject*)copy);
		}

		/// <summary>
		/// Same int AddReading uses as the next index, so it grows by one with each AddReading
		/// call.
		/// </summary>
		internal unsafe static int GetReadingCount(CMGDDataSet* dataSet)
		{
			return *(int*)((long)dataSet + 12L);
		}

		/// <summary>
		/// Placement form of delete: the storage belongs to whoever supplied it, so there is
		/// nothing to free.
		/// </summary>
		internal unsafe static void delete(void* pointer, void* place, __clr_placement_new_t tag)
		{
		}

		/// <summary>
		/// Returns the profile to its starting state. It frees any buffer whose pointer is held at
		/// byte 8, sets the flag at 4 to 1 and zeroes the counts at 12, 16, 52 and 56. It sets the
		/// rate at 24 to 50.0 and zeroes most result fields. Only the first three entries of the
		/// arrays at 64 and 152 are cleared, and the fields from 256 to 288 keep their values.
		/// </summary>
		internal unsafe static void ResetFlowProfile(CMGDFlowProfile* profile)
		{
			uint buffer = (uint)(*(int*)((long)profile + 8L));
			// The pointer is kept as a 32-bit value. Zeroing it right after the free lets a second
			// reset skip the delete instead of freeing the same block twice.
			if (buffer != 0u)
			{
				Module1.delete((void*)buffer);
			}
			*(int*)((long)profile + 4L) = 1;
			*(int*)((long)profile + 8L) = 0;
			*(int*)((long)profile + 12L) = 0;
			*(int*)((long)profile + 16L) = 0;
			*(double*)((long)profile + 24L) = 50.0;
			*(double*)((long)profile + 32L) = 0.0;
			*(double*)((long)profile + 40L) = 0.0;
			*(int*)((long)profile + 52L) = 0;
			*(int*)((long)profile + 56L) = 0;
			*(double*)((long)profile + 64L) = 0.0;
			*(double*)((long)profile + 152L) = 0.0;
			*(double*)((long)profile + 72L) = 0.0;
			*(double*)((long)profile + 160L) = 0.0;
			*(double*)((long)profile + 80L) = 0.0;
			*(double*)((long)profile + 168L) = 0.0;
			*(double*)((long)profile + 240L) = 0.0;
			*(double*)((long)profile + 248L) = 0.0;
			*(double*)((long)profile + 296L) = 0.0;
			*(double*)((long)profile + 304L) = 0.0;
			*(double*)((long)profile + 312L) = 0.0;
			*(double*)((long)profile + 320L) = 0.0;
			*(double*)((long)profile + 328L) = 0.0;
			*(double*)((long)profile + 336L) = 0.0;
			*(double*)((long)profile + 344L) = 0.0;
			*(double*)((long)profile + 352L) = 0.0;
			*(double*)((long)profile + 360L) = 0.0;
			*(double*)((long)profile + 368L) = 0.0;
			*(double*)((long)profile + 376L) = 0.0;
			*(double*)((long)profile + 400L) = 0.0;
			*(double*)((long)profile + 424L) = 0.0;
			*(double*)((long)profile + 448L) = 0.0;
			*(double*)((long)profile + 384L) = 0.0;
			*(double*)((long)profile + 408L) = 0.0;
			*(double*)((long)profile + 432L) = 0.0;
			*(double*)((long)profile + 456L) = 0.0;
			*(double*)((long)profile + 392L) = 0.0;
			*(double*)((long)profile + 416L) = 0.0;
			*(double*)((long)profile + 440L) = 0.0;
			*(double*)((long)profile + 464L) = 0.0;
		}

		/// <summary>
		/// Fills the profile from one reading and returns 1 only when it reaches the end with more
		/// than two counted cells. Every exit writes the return value to the status field at 16 as
		/// well.
		/// </summary>
		internal unsafe static int LoadFlowProfile(CMGDFlowProfile* profile, CMGDDataReading* pData)
		{
			Module1.ResetFlowProfile(profile);
			// A present section at 80 sets the flag at 4 to 1. Without it, the section at 120 is
			// required and sets the flag to 0; with neither, the load fails.
			if (*(int*)((long)pData + 80L) != 0)
			{
				*(int*)((long)profile + 4L) = 1;
			}
			else
			{
				if (*(int*)((long)pData + 120L) == 0)
				{
					*(int*)((long)profile + 16L) = 0;
					return 0;
				}
				*(int*)((long)profile + 4L) = 0;
			}
			*(double*)((long)profile + 40L) = Module1.ReadDepthValue(pData);
			*(int*)((long)profile + 52L) = Module1.ReadCellSize(pData);
			*(int*)((long)profile + 56L) = Module1.ReadSampleCount(pData);
			*(int*)((long)profile + 12L) = 0;
			// Only the sign of this distance is kept, as +1.0 or -1.0 at byte 32. Missing or
			// exactly zero skips all further work and fails.
			double distance = Module1.GetPrimaryDistance(pData);
			if (distance != Missing && distance != 0.0)
			{
				if (distance > 0.0)
				{
					*(double*)((long)profile + 32L) = 1.0;
				}
				else if (distance < 0.0)
				{
					*(double*)((long)profile + 32L) = -1.0;
				}
				// A usable depth and a real cell size are needed before the model values and
				// angles are copied. The fields at 288, 280 and 272 are seeded with 0, the largest
				// double and the smallest positive normal double before aok runs.
				if (*(double*)((long)profile + 40L) != Missing && *(int*)((long)profile + 52L) != -32768)
				{
					*(double*)((long)profile + 288L) = 0.0;
					*(double*)((long)profile + 280L) = double.MaxValue;
					*(double*)((long)profile + 272L) = 2.2250738585072014E-308;
					*(double*)((long)profile + 296L) = Module1.ReadModelWD(pData);
					*(double*)((long)profile + 304L) = Module1.ReadModelA(pData);
					*(double*)((long)profile + 312L) = Module1.ReadModelBeta(pData);
					*(double*)((long)profile + 320L) = Module1.ReadModelDelta(pData);
					*(double*)((long)profile + 328L) = Module1.ReadModelGamma(pData);
					*(double*)((long)profile + 336L) = Module1.ReadModelAK(pData);
					*(double*)((long)profile + 344L) = Module1.ReadPitchAngle(pData);
					*(double*)((long)profile + 352L) = Module1.ReadRollAngle(pData);
					*(double*)((long)profile + 360L) = Module1.ReadHeadingAngle(pData);
					*(double*)((long)profile + 368L) = Module1.ReadTiltAngle(pData);
					double negativeInfinity = double.NegativeInfinity;
					double lastValue = *(double*)((long)profile + 336L);
					// Accepts the model only if AK is not negative and none of A, Beta, Delta,
					// Gamma and AK is negative infinity. The ReadModelWD value at 296 is not
					// checked.
					if (!(lastValue < 0.0) && *(double*)((long)profile + 304L) != negativeInfinity && *(double*)((long)profile + 312L) != negativeInfinity && *(double*)((long)profile + 320L) != negativeInfinity && *(double*)((long)profile + 328L) != negativeInfinity && lastValue != negativeInfinity)
					{
						// The two per-bin arrays at 64 and 152 hold 11 doubles each and lie 88
						// bytes apart. A sample count above 11 would write past the first array
						// into the second, so the load fails instead.
						if (*(int*)((long)profile + 56L) > 11)
						{
							*(int*)((long)profile + 16L) = 0;
							return 0;
						}
						int index = 0;
						// A sample count of zero or less skips the loop and goes straight to aok.
						if (0 < *(int*)((long)profile + 56L))
						{
							double* slot = (double*)((long)profile + 64L);
							do
							{
								*slot = Module1.ReadBeamVelocity(pData, index);
								// The ReadBeamVelocity result goes into slot i of the array at 64,
								// and the ReadVelocityValue result 88 bytes on, into slot i of the
								// array at 152. A single Missing from either aborts the whole
								// load.
								double velocity = Module1.ReadVelocityValue(pData, index);
								*(double*)((long)slot + 88L) = velocity;
								if (*slot == Missing || velocity == Missing)
								{
									*(int*)((long)profile + 16L) = 0;
									return 0;
								}
								index++;
								slot++;
							}
							while (index < *(int*)((long)profile + 56L));
						}
						// The cell count at 12 was zeroed above. Success depends on its value
						// after aok returns, which must be at least 3.
						Module1.aok(profile);
						if (*(int*)((long)profile + 12L) > 2)
						{
							*(int*)((long)profile + 16L) = 1;
							return 1;
						}
						*(int*)((long)profile + 16L) = 0;
						return 0;
					}
				}
			}
			*(int*)((long)profile + 16L) = 0;
			return 0;
		}

		/// <summary>
		/// Evaluates the profile at one angle: level = (value at 296) * nPhi / π, stored at 264.
		/// Level must be above the value at 40 and not above the value at 240, or 0 is returned and
		/// 256 stays unchanged. The mode at 52 picks the method, and nTheta / π * velocity is
		/// stored at 256 before 1 is returned. Modes other than 0, 1 and 2 leave velocity at 0.
		/// </summary>
		internal unsafe static int ComputeFlowAtAngle(CMGDFlowProfile* profile, double nPhi, double nTheta)
		{
			int index = 0;
			double velocity = 0.0;
			double level = *(double*)((long)profile + 296L) * nPhi / 3.141592654;
			*(double*)((long)profile + 264L) = level;
			if (level <= *(double*)((long)profile + 240L) && level > *(double*)((long)profile + 40L))
			{
				int mode = *(int*)((long)profile + 52L);
				if (mode == 0 || mode == 2)
				{
					double* altitude = (double*)((long)profile + 152L);
					bool interpolate = false;
					// The scan stops at the first altitude at or above level and has no count
					// limit, so it relies on such an entry existing in the array.
					if (level > *altitude)
					{
						do
						{
							index++;
							altitude++;
						}
						while (level > *altitude);
						// Index 0 means level is at or below the first altitude, and the first
						// value at 64 is used as it is.
						interpolate = index != 0;
					}
					if (interpolate)
					{
						double lowerDistance = *(double*)((long)index * 8L + (long)profile + 56L);
						double lowerAltitude = *(double*)((long)index * 8L + (long)profile + 144L);
						// Linear interpolation between entries index - 1 and index of the arrays
						// at 64 (values) and 152 (altitudes). Example: altitudes 1 and 3, values
						// 10 and 20 and level 2 give (20 - 10) * (2 - 1) / (3 - 1) + 10 = 15.
						velocity = (*(double*)((long)index * 8L + (long)profile + 64L) - lowerDistance) * (level - lowerAltitude) / (*(double*)((long)index * 8L + (long)profile + 152L) - lowerAltitude) + lowerDistance;
					}
					else
					{
						velocity = *(double*)((long)profile + 64L);
					}
				}
				else if (mode == 1)
				{
					// Mode 1 scans the array at 376 the same unbounded way, then uses entry index
					// of the arrays at 424, 64 and 448.
					double* range = (double*)((long)profile + 376L);
					if (level > *range)
					{
						do
						{
							index++;
							range++;
						}
						while (level > *range);
					}
					double offset = *(double*)((long)index * 8L + (long)profile + 424L) - level;
					double distance = *(double*)((long)index * 8L + (long)profile + 64L);
					// Returns 0 when the offset is larger in size than the distance, which also
					// keeps 1 - ratio * ratio from going negative under the square root.
					if (global::System.Math.Abs(offset) / distance > 1.0)
					{
						return 0;
					}
					double ratio = offset / distance;
					// atan(-r / sqrt(1 - r²)) + π / 2 equals arccos(r), so sin(angle) is sqrt(1 -
					// r²). At r = ±1 the division by zero gives an infinite argument, atan returns
					// ∓π/2 and the angle becomes 0 or π. Example: offset 0 gives angle π/2 and
					// velocity |c - distance| * 2, where c is the entry at 448.
					double angle = global::System.Math.Atan(-ratio / global::System.Math.Sqrt(1.0 - ratio * ratio)) + global::System.Math.Atan(1.0) * 2.0;
					velocity = global::System.Math.Abs(*(double*)((long)index * 8L + (long)profile + 448L) - global::System.Math.Sin(angle) * distance) * 2.0;
				}
				*(double*)((long)profile + 256L) = nTheta / 3.141592654 * velocity;
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Reads the count at 12, the same field as GetCellCount and the one LoadFlowProfile
		/// requires to exceed 2.
		/// </summary>
		internal unsafe static int GetValidCount(CMGDFlowProfile* profile)
		{
			return *(int*)((long)profile + 12L);
		}

		/// <summary>
		/// Reads 248. GetMinRange below reads 240, the upper limit ComputeFlowAtAngle places on
		/// level.
		/// </summary>
		internal unsafe static double GetMaxRange(CMGDFlowProfile* profile)
		{
			return *(double*)((long)profile + 248L);
		}

		internal unsafe static double GetMinRange(CMGDFlowProfile* profile)
		{
			return *(double*)((long)profile + 240L);
		}

		/// <summary>
		/// No bounds check. LoadFlowProfile fills entries 0 up to the sample count minus one, at
		/// most 10.
		/// </summary>
		internal unsafe static double GetBinAltitude(CMGDFlowProfile* profile, int index)
		{
			return *(double*)((long)index * 8L + (long)profile + 152L);
		}

		/// <summary>
		/// Same unchecked index into the array at 64, filled from ReadBeamVelocity.
		/// </summary>
		internal unsafe static double GetBinDistance(CMGDFlowProfile* profile, int index)
		{
			return *(double*)((long)index * 8L + (long)profile + 64L);
		}

		/// <summary>
		/// Reads 52, which LoadFlowProfile fills from ReadCellSize and ComputeFlowAtAngle uses as
		/// its mode.
		/// </summary>
		internal unsafe static int GetBeamCount(CMGDFlowProfile* profile)
		{
			return *(int*)((long)profile + 52L);
		}

		internal unsafe static int GetBinTotal(CMGDFlowProfile* profile)
		{
			return *(int*)((long)profile + 56L);
		}

		/// <summary>
		/// The rate is stored as a double and truncated toward zero here. ResetFlowProfile sets it
		/// to 50.
		/// </summary>
		internal unsafe static int GetSamplingRate(CMGDFlowProfile* profile)
		{
			return (int)(*(double*)((long)profile + 24L));
		}

		internal unsafe static void SetSamplingRate(CMGDFlowProfile* profile, int rate)
		{
			*(double*)((long)profile + 24L) = (double)rate;
		}

		/// <summary>
		/// Reads 296, filled from ReadModelWD and used by ComputeFlowAtAngle to scale nPhi.
		/// </summary>
		internal unsafe static double GetCurrentAngle(CMGDFlowProfile* profile)
		{
			return *(double*)((long)profile + 296L);
		}

		/// <summary>
		/// 1 after a successful LoadFlowProfile, and 0 after a failed one or a reset.
		/// </summary>
		internal unsafe static int GetStatus(CMGDFlowProfile* profile)
		{
			return *(int*)((long)profile + 16L);
		}

		internal unsafe static double GetAverageVelocity(CMGDFlowProfile* profile)
		{
			return *(double*)((long)profile + 288L);
		}

		/// <summary>
		/// LoadFlowProfile seeds this field with the smallest positive normal double, and
		/// GetPeakVelocity's field with the largest double.
		/// </summary>
		internal unsafe static double GetMinVelocity(CMGDFlowProfile* profile)
		{
			return *(double*)((long)profile + 272L);
		}

		internal unsafe static double GetPeakVelocity(CMGDFlowProfile* profile)
		{
			return *(double*)((long)profile + 280L);
		}

		internal unsafe static int GetCellCount(CMGDFlowProfile* profile)
		{
			return *(int*)((long)profile + 12L);
		}

		/// <summary>
		/// Sets the byte at 4 to 1 and the byte at 5 to 0, and zeroes twelve doubles from 8 to 96,
		/// the double at 448 and the int at 104. It then clears two 20-entry arrays of doubles.
		/// </summary>
		internal unsafe static void ResetGeometry(CMGDGeometry* geometry)
		{
			*(sbyte*)((long)geometry + 4L) = 1;
			*(sbyte*)((long)geometry + 5L) = 0;
			*(double*)((long)geometry + 24L) = 0.0;
			*(double*)((long)geometry + 16L) = 0.0;
			*(double*)((long)geometry + 8L) = 0.0;
			*(double*)((long)geometry + 48L) = 0.0;
			*(double*)((long)geometry + 40L) = 0.0;
			*(double*)((long)geometry + 32L) = 0.0;
			*(double*)((long)geometry + 72L) = 0.0;
			*(double*)((long)geometry + 64L) = 0.0;
			*(double*)((long)geometry + 56L) = 0.0;
			*(double*)((long)geometry + 96L) = 0.0;
			*(double*)((long)geometry + 88L) = 0.0;
			*(double*)((long)geometry + 80L) = 0.0;
			*(double*)((long)geometry + 448L) = 0.0;
			*(int*)((long)geometry + 104L) = 0;
			// Each pass zeroes entry i of the array at 112 and entry i of the array 160 bytes
			// later, at 272. Twenty 8-byte entries span exactly 160 bytes, so the two arrays meet
			// without overlapping.
			CMGDGeometry* slot = (CMGDGeometry*)((long)geometry + 112L);
			uint remaining = 20u;
			do
			{
				*(double*)((long)slot + 160L) = 0.0;
				*(double*)slot = 0.0;
				// Steps 8 bytes, one double; the pointer type serves only for the byte arithmetic
				// here.
				slot = (CMGDGeometry*)((long)slot + 8L);
				remaining--;
			}
			while (remaining > 0u);
		}
}
