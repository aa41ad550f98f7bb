/*
 * Splits a diagnostic record byte array into typed sections. Parse moves one shared cursor through
 * the array. For each section it calls GetRecord, which reads a little-endian 16-bit ID, a
 * little-endian 16-bit length and that many payload bytes. The ID then decides whether the payload
 * becomes a time, sensor text, text, tabular or raw section. Tabular sections have little-endian
 * readers for their payload and expose a list of DataSet objects. Any parse error ends the walk
 * and is logged, and the sections decoded so far are returned.
 */
using System;
using Utility;
using System.Collections.Generic;
using System.Text;

namespace CMLib
{
    public partial class Diagnostic
    {
        /// <summary>
        /// Instances hold no state, because the parsing entry points are static.
        /// </summary>
        public Diagnostic()
        {
        }

        /// <summary>
        /// Base of every parsed section; it keeps the 16-bit section ID read from the record
        /// header, which is the value Parse branched on.
        /// </summary>
        public abstract class DiagnosticSection
        {
            protected ushort _sectionID;

            public DiagnosticSection(ushort sectionID)
            {
                _sectionID = sectionID;
            }

            public ushort SectionID
            {
                get
                {
                    return _sectionID;
                }
            }
        }

        public partial class Section_Time : DiagnosticSection
        {
            /// <summary>
            /// Parse builds this from a seconds count added to a fixed epoch. The epoch is
            /// constructed without a DateTimeKind, so the time carries Unspecified.
            /// </summary>
            private DateTime _time;

            public DateTime Time
            {
                get
                {
                    return _time;
                }
            }
        }

        public partial class Section_SensorInfo : DiagnosticSection
        {
            /// <summary>
            /// Parse fills this with the ID 2 payload decoded as UTF-8, with no further changes.
            /// </summary>
            private string _text;

            public string Text
            {
                get
                {
                    return _text;
                }
            }
        }

        public partial class Section_Text : DiagnosticSection
        {
            /// <summary>
            /// Parse fills this with UTF-8 text in which each U+FFFD replacement character has been
            /// turned into a degree sign.
            /// </summary>
            private string _text;

            public string Text
            {
                get
                {
                    return _text;
                }
            }
        }

        public partial class Section_Tabular : DiagnosticSection, IDisposable
        {
            protected byte _locSubQual_Periodic;
            protected byte _identity_Periodic;
            protected byte _genericDataType_Periodic;
            protected double _startingValue_Periodic;
            protected double _incrementValue_Periodic;
            /// <summary>
            /// The DataSets property hands out this same list instance, not a copy.
            /// </summary>
            protected List<DataSet> _dataSets;

            /// <summary>
            /// Reads one byte at offset and advances offset by one. At or past the end it throws
            /// IndexOutOfRangeException and leaves offset unchanged.
            /// </summary>
            protected byte GetUINT8(byte[] bytes, ref int offset)
            {
                int ptr = offset;

                if (ptr < bytes.Length)
                {
                    byte b = bytes[ptr];

                    offset = ptr + 1;

                    return b;
                }
                else
                {
                    throw new IndexOutOfRangeException("Cannot parse tabular section");
                }	// END IF-ELSE
            }

            /// <summary>
            /// Reads an unsigned 16-bit value, low byte first and then the high byte times 256. For
            /// example, bytes 52 and 18 give 52 + 18 * 256 = 4660, and offset moves on by two.
            /// </summary>
            protected ushort GetUINT16(byte[] bytes, ref int offset)
            {
                int ptr;
                int ptr2 = offset;

                if (ptr2 < bytes.Length)
                {
                    byte b = bytes[ptr2];

                    ptr = ptr2 + 1;

                    // offset is advanced before the second bounds check. A read that fails on the
                    // high byte therefore still leaves offset one past where it started.
                    offset = ptr;

                    if (ptr < bytes.Length)
                    {
                        byte b2 = bytes[ptr];

                        offset = ptr + 1;

                        return (ushort)((b2 * 256) + b);

                    }
                    else
                    {
                        throw new IndexOutOfRangeException("Cannot parse tabular section");
                    }	// END IF-ELSE

                }
                else
                {
                    throw new IndexOutOfRangeException("Cannot parse tabular section");
                }	// END IF-ELSE

            }

            /// <summary>
            /// Reads an unsigned 32-bit value low byte first, each later byte worth 256 times the
            /// one before. For example, bytes 1, 0, 0, 1 give 1 + 1 * 16777216 = 16777217, and
            /// offset moves on by four.
            /// </summary>
            protected uint GetUINT32(byte[] bytes, ref int offset)
            {

                int ptr, ptr2, ptr3;
                int ptr4 = offset;

                if (ptr4 < bytes.Length)
                {
                    byte b = bytes[ptr4];

                    ptr = ptr4 + 1;

                    // As in GetUINT16, offset advances with each byte read. A throw partway
                    // through leaves it pointing at the first missing byte.
                    offset = ptr;

                    if (ptr < bytes.Length)
                    {
                        byte b2 = bytes[ptr];

                        ptr2 = ptr + 1;

                        offset = ptr2;

                        if (ptr2 < bytes.Length)
                        {
                            byte b3 = bytes[ptr2];

                            ptr3 = ptr2 + 1;

                            offset = ptr3;

                            if (ptr3 < bytes.Length)
                            {
                                byte b4 = bytes[ptr3];

                                offset = ptr3 + 1;

                                return (uint)((((b4 * 256) + b3) * 256 + b2) * 256 + b);

                            }
                            else
                            {
                                throw new IndexOutOfRangeException("Cannot parse tabular section");
                            }	// END IF-ELSE

                        }
                        else
                        {
                            throw new IndexOutOfRangeException("Cannot parse tabular section");
                        }	// END IF-ELSE

                    }
                    else
                    {
                        throw new IndexOutOfRangeException("Cannot parse tabular section");
                    }	// END IF-ELSE

                }
                else
                {
                    throw new IndexOutOfRangeException("Cannot parse tabular section");
                }	// END IF-ELSE
            }

            private void ReleaseDataSets()
            {
                IDisposable iDisposable = _dataSets as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }	// END IF

            }

            public byte LocSubQual_Periodic
            {
                get
                {
                    return _locSubQual_Periodic;
                }
            }

            public byte Identity_Periodic
            {
                get
                {
                    return _identity_Periodic;
                }
            }

            public byte DataType_Periodic
            {
                get
                {
                    return _genericDataType_Periodic;
                }
            }

            public double StartingValue_Periodic
            {
                get
                {
                    return _startingValue_Periodic;
                }
            }

            public double IncrementValue_Periodic
            {
                get
                {
                    return _incrementValue_Periodic;
                }
            }

            /// <summary>
            /// Returns the section's own list, so any change made through it changes the section.
            /// </summary>
            public List<DataSet> DataSets
            {
                get
                {
                    return _dataSets;
                }
            }

            /// <summary>
            /// Only the public Dispose passes true. The MarshalAs attribute affects only how the
            /// flag is marshalled in interop, as one byte.
            /// </summary>
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    ReleaseDataSets();
                }	// END IF

            }

            public void Dispose()
            {
                Dispose(disposing: true);
                // Tells the runtime not to finalize this object, since cleanup has already run.
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Holds one series of values in a tabular section: its three identity bytes, a min/max
            /// range and the values themselves.
            /// </summary>
            public class DataSet : IDisposable
            {
                private byte _locSubQual;
                private byte _identifier;
                private byte _genericDataType;
                private double _min;
                private double _max;
                private double[] _data;

                public DataSet(byte locSubQual, byte identity, byte genericDataType)
                {
                    _locSubQual = locSubQual;
                    _identifier = identity;
                    _genericDataType = genericDataType;
                }

                private void ClearData()
                {
                    _data = null;
                }

                public void SetRange(double min, double max)
                {
                    _min = min;
                    _max = max;
                }

                /// <summary>
                /// Stores the caller's array itself, so later changes to that array show through
                /// Data.
                /// </summary>
                public void SetData(double[] data)
                {
                    _data = data;
                }

                public byte LocSubQual
                {
                    get
                    {
                        return _locSubQual;
                    }
                }

                public byte Identifier
                {
                    get
                    {
                        return _identifier;
                    }
                }

                public byte DataType
                {
                    get
                    {
                        return _genericDataType;
                    }
                }

                public double Min
                {
                    get
                    {
                        return _min;
                    }
                }

                public double Max
                {
                    get
                    {
                        return _max;
                    }
                }

                public double[] Data
                {
                    get
                    {
                        return _data;
                    }
                }

                /// <summary>
                /// Disposal only drops the reference to the values. Data reads null afterwards,
                /// while the identity bytes and the range stay readable.
                /// </summary>
                protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
                {
                    if (disposing)
                    {
                        _data = null;
                    }	// END IF
                }

                public void Dispose()
                {
                    Dispose(disposing: true);
                    GC.SuppressFinalize(this);
                }
            }

        }

        public partial class Section_Raw : DiagnosticSection
        {
            /// <summary>
            /// Holds the payload that GetRecord copied out of the record, without the four header
            /// bytes.
            /// </summary>
            private byte[] _bytes;

            public byte[] Bytes
            {
                get
                {
                    return _bytes;
                }
            }
        }

        /// <summary>
        /// A null record yields an empty list. Otherwise the cursor starts at 0 and each GetRecord
        /// call moves it past one section. The loop therefore ends at the array's end or on an
        /// exception.
        /// </summary>
        public static List<DiagnosticSection> Parse(byte[] diagnosticRecord)
        {
            Section_Raw section_Raw;
            List<DiagnosticSection> list = new List<DiagnosticSection>();

            //If there is no diag record we are done
            if (diagnosticRecord == null)
            {
                return list;
            }

            int index;
            StringBuilder stringBuilder;
            string text;
            IDisposable disposable, disposable2, disposable3, disposable4;
            Encoding utf8;
            DateTime time;
            uint seconds, num5, num6, num7;

            int ptr = 0;

            // Any exception, whether from GetRecord or from decoding a payload, stops parsing. It
            // is logged and the sections added so far are returned, so the result alone does not
            // show whether the record was cut short.
            try
            {
                while (ptr < diagnosticRecord.Length)
                {
                    section_Raw = GetRecord(diagnosticRecord, ref ptr);
                    if (section_Raw.SectionID == 1)
                    {

                        // Section 1 holds a little-endian 32-bit seconds count in its first four
                        // bytes, and a shorter payload throws and ends parsing. For example, bytes
                        // 16, 14, 0, 0 give 14 * 256 + 16 = 3600 seconds, one hour after the
                        // epoch.
                        num7 = (uint)(section_Raw.Bytes[3] * 256);
                        num6 = (uint)((section_Raw.Bytes[2] + num7) * 256);
                        num5 = (uint)((section_Raw.Bytes[1] + num6) * 256);
                        seconds = section_Raw.Bytes[0] + num5;
                        time = new DateTime(1977, 1, 1, 0, 0, 0).AddSeconds(seconds);
                        list.Add(new Section_Time(section_Raw.SectionID, time));
                        // The raw wrapper is not stored in this branch, so it is disposed if its
                        // type implements IDisposable. Each decoding branch below follows the same
                        // pattern.
                        disposable4 = section_Raw as IDisposable;
                        if (disposable4 != null)
                        {
                            disposable4.Dispose();
                        }	// END IF

                    }
                    else if (section_Raw.SectionID == 2)
                    {

                        utf8 = Encoding.UTF8;
                        list.Add(new Section_SensorInfo(section_Raw.SectionID, utf8.GetString(section_Raw.Bytes)));
                        disposable3 = section_Raw as IDisposable;
                        if (disposable3 != null)
                        {
                            disposable3.Dispose();
                        }	// END IF

                    }
                    else if (section_Raw.SectionID >= 8192 && section_Raw.SectionID <= 8265)
                    {

                        // IDs 8192 to 8265, 74 in all, carry text. Every byte sequence that is not
                        // valid UTF-8 decodes to U+FFFD, and each of those becomes a degree sign.
                        // So any undecodable sequence shows as °, not only one meant as a degree
                        // symbol.
                        text = Encoding.UTF8.GetString(section_Raw.Bytes);
                        stringBuilder = new StringBuilder();
                        index = 0;

                        while (index < text.Length)
                        {
                            if (text[index] == '\ufffd')
                            {
                                stringBuilder.Append('°');
                            }
                            else
                            {
                                stringBuilder.Append(text[index]);
                            }	// END IF-ELSE

                            index++;
                        }	// END WHILE

                        list.Add(new Section_Text(section_Raw.SectionID, stringBuilder.ToString()));
                        disposable2 = section_Raw as IDisposable;
                        if (disposable2 != null)
                        {
                            disposable2.Dispose();
                        }	// END IF

                    }
                    else if (section_Raw.SectionID >= 8272 && section_Raw.SectionID <= 8345)
                    {

                        // IDs 8272 to 8345 are also 74 in all, each 80 above a text ID. Their
                        // whole payload goes to the tabular section's constructor.
                        list.Add(new Section_Tabular(section_Raw.SectionID, section_Raw.Bytes));
                        disposable = section_Raw as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }	// END IF

                    }
                    else
                    {
                        // Unrecognised IDs keep their raw payload, so no section is dropped. The
                        // wrapper is not disposed here because it is the stored section.
                        list.Add(section_Raw);
                    }	// END IF-ELSE

                }	// END WHILE

            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex);
            } 
            
            return list;
        }

        /// <summary>
        /// Reads one section header and its payload starting at ptr, and leaves ptr on the next
        /// section's first byte. For example, the record 1, 32, 3, 0, 7, 8, 9 yields ID 32 * 256 +
        /// 1 = 8193 and length 3. The payload is 7, 8, 9 and ptr moves from 0 to 7.
        /// </summary>
        protected static Section_Raw GetRecord(byte[] diagnosticRecord, ref int ptr)
        {
            int ptr2;
            ushort length;
            int sectionStart = ptr;
            ptr2 = sectionStart + 2;

            // Both header checks use strict less-than, so at least one byte must follow the length
            // field. As a result, a zero-length section at the very end of the array throws.
            if (ptr2 < diagnosticRecord.Length)
            {
                byte[] bytes;

                ushort sectionID = (ushort)((diagnosticRecord[sectionStart + 1] * 256) + diagnosticRecord[sectionStart]);

                // ptr is moved before each later check, so on a throw it has already advanced past
                // the header bytes read. Parse stops the walk at that point anyway.
                ptr = ptr2;

                if (ptr2 + 2 < diagnosticRecord.Length)
                {
                    length = (ushort)((diagnosticRecord[ptr2 + 1] * 256) + diagnosticRecord[ptr2]);
                    ptr2 = ptr2 + 2;

                    ptr = ptr2;

                    // The payload may not run past the array, but one that ends exactly on the
                    // last byte is accepted.
                    if ((length + ptr2) <= diagnosticRecord.Length)
                    {
                        bytes = new byte[length];

                        Array.Copy(diagnosticRecord, ptr2, bytes, 0, length);

                        ptr += length;

                        return new Section_Raw(sectionID, bytes);

                    }
                    else
                    {
                        throw new ArgumentException("Diagnostic::GetRecord(): Cannot parse record");
                    }	// END IF

                }
                else
                {
                    throw new ArgumentException("Diagnostic::GetRecord(): Cannot parse record size");
                }	// END IF

            }
            else
            {
                throw new ArgumentException("Diagnostic::GetRecord(): Cannot parse section ID");
            }	// END IF

        }
    }
}
