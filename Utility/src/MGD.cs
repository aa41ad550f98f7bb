using System;
using System.Collections.Generic;
using System.IO;

namespace Utility
{
    /// <summary>
    /// Analyzes a telnovex MGD file (s) to determine the number of deployment a
    /// pd14 bottle is erroneously being recorded in.
    /// </summary>
    public static class MGD
    {
        /// <summary>
        /// Analyzes a telnovex MGD file (s) to determine the number of deployment a
        /// pd14 bottle is erroneously being recorded in.
        /// </summary>
        /// <param name="files">The MGD file (s) to analyze.</param>
        /// <returns>Returns the number of deployment a pd14 bottle is erroneously
        /// being recorded in.</returns>
        public static int CountDeploymentsWithPD14(List<string> files)
        {
            // Sorting by name changes the caller's list, and the result depends on the files being
            // read in name order.
            files.Sort();

            int count = 0;

            foreach (string file in files)
            {
                // The minimum is reset for each file, so the first heartbeat in each file always
                // counts.
                int minBottle = int.MaxValue;

                if (File.Exists(file))
                {
                    using (BinaryReader br = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // search for 0x7f 0x7f blocks
                        try
                        {
                            while (true)
                            {
                                // The scan looks for a repeated marker byte pair, either 7F 7F or
                                // 8F 8F; a mixed pair is skipped.
                                byte b0 = br.ReadByte();
                                if (b0 != 0x7f && b0 != 0x8f) continue;

                                byte b1 = br.ReadByte();
                                if (b1 != 0x7f && b1 != 0x8f) continue;

                                if (b0 != b1) continue;
                                long curOffset = br.BaseStream.Position - 2;

                                byte lenLsb = br.ReadByte();
                                long lenMsb = br.ReadByte();
                                // The length is little-endian: bytes 10 00 give 16. A 7F block
                                // adds 2 more, while an 8F block's length is measured from the
                                // marker.
                                long len = lenMsb * 0x100 + lenLsb;
                                if (b0 == 0x7f) len += 2;

                                if (b0 == 0x8f)
                                {   // found a heartbeat
                                    byte bottleLsb = br.ReadByte();
                                    int bottle = br.ReadByte() * 0x100 + bottleLsb;
                                    // A count is added each time the bottle number falls below
                                    // every earlier one in the file, so bottles 5, 3, 4, 1 add 3.
                                    if (bottle < minBottle)
                                    {
                                        minBottle = bottle;
                                        count++;
                                    }
                                }

                                // The scan jumps to the end of the block measured from the marker;
                                // a bad length that seeks past the end ends the file through
                                // EndOfStreamException.
                                br.BaseStream.Position = curOffset + Math.Max(len, 1);
                            }
                        }
                        catch (EndOfStreamException)
                        { }
                        catch(Exception ex)
                        {
                            Logger.LogError(ex);
                        }
                    }
                }
            }

            return count;
        }
    }
}
