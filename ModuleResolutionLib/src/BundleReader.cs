/*
 * Reads a gzip-packed bundle of per-sysproc config and calibration files over the Omega network,
 * unpacks it and splits it into a dictionary keyed by SPID. ReadConfigFileBundle fetches the
 * bytes, DecodeBundle gunzips them, and ParseBundle walks the text. ParseBundle keeps one offset
 * that the small parse helpers advance by reference. Each record is a decimal SPID, a 'C' or 'c'
 * tag, a comma, a decimal location, a comma, a decimal length and then exactly that many bytes of
 * file text. A second tagged record for the same SPID may follow. A parse error stops the walk but
 * keeps the records already read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ConfigManagementCommonCPPLib;
using ConfigManagementCommonCSLib;
using ConfigManagementLib;
using ConfigManagementNetLib;
using ConfigManagementSPALib;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.GZip;
using Utility;

public class BundleReader
{
    // ---------------------------------------------------------------------
    protected static int parseBundleInt(byte[] bundle, ref int offset)
    {
        // Reads a run of ASCII digits and leaves offset on the first non-digit or at the end. For
        // example "123C" from offset 0 yields 123 with offset 3. It throws ArgumentException if
        // offset is past the end or the first byte is not a digit, so an empty number is never
        // accepted.
        if (!bundleCharIsInt(bundle, offset))
            throw new ArgumentException(String.Format("Integer expected at offset {0}, but found {1} in {2}",
                                                      offset, bundle[offset], bundle));
        int n = 0;
        while (offset < bundle.Length && bundleCharIsInt(bundle, offset))
        {
            n *= 10;
            n += bundle[offset] - '0';
            ++offset;
        }

        return n;
    }

    // ---------------------------------------------------------------------
    protected static bool bundleCharIsInt(byte[] bundle, int offset)
    {
        // Throws instead of returning false when offset is at or past the end. Callers for whom
        // running out of data is normal must check the length first, as the loop in parseBundleInt
        // and the trailing check in ParseBundle do.
        if (offset >= bundle.Length)
            throw new ArgumentException(String.Format("Offset of {0} exceeds the bundle length of {1}",
                                                      offset, bundle.Length));

        return bundle[offset] >= '0' && bundle[offset] <= '9';
    }

    // ---------------------------------------------------------------------
    protected static char parseBundleChar(char[] chars, byte[] bundle, ref int offset)
    {
        // Consumes one byte if it equals any of chars, compared by its byte value, and returns the
        // matched char. Otherwise it throws ArgumentException without moving offset.
        if (offset >= bundle.Length)
            throw new ArgumentException(String.Format("Offset of {0} exceeds the bundle length of {1}",
                                                      offset, bundle.Length));

        foreach (char c in chars)
        {
            if (c == bundle[offset])
            {
                ++offset;
                return c;
            }
        }

        throw new ArgumentException(String.Format("{0} expected at offset {1}, but found {2} in {3}",
                                                  chars, offset, bundle[offset], bundle));
    }

    // ---------------------------------------------------------------------
    protected static void parseBundleComma(byte[] bundle, ref int offset)
    {
        parseBundleChar(new char[] { ',' }, bundle, ref offset);
    }

    // ---------------------------------------------------------------------
    protected static byte[] parseBundleText(int len, byte[] bundle, ref int offset)
    {
        // The bounds check runs before the copy, so a bundle that is too short throws
        // ArgumentException instead of returning partial text; on success offset moves past the
        // body.
        if (len + offset > bundle.Length)
            throw new ArgumentException(String.Format("Offset of {0} and length of {1} exceeds the bundle length of {2}",
                                                      offset, len, bundle.Length));
        byte[] b = new byte[len];
        Array.Copy(bundle, offset, b, 0, len);
        offset += len;
        return b;
    }

    /// <summary>
    /// Holds one SPID's config and calibration files with their locations; a field stays 0 or empty
    /// when the bundle had no record of that kind for the SPID.
    /// </summary>
    public class BundleItem
    {
        public BundleItem()
        {
            ConfigLocation = 0;
            CalibLocation  = 0;
            ConfigFile     = "";
            CalibFile      = "";
        }

        public UInt16 ConfigLocation { get; set; }
        public UInt16 CalibLocation { get; set; }
        public string ConfigFile { get; set; }
        public string CalibFile { get; set; }
    }
    public static Dictionary < int, BundleItem > ReadConfigFileBundle( IOmegaNetwork omegaNetwork,
                                                                       Module       module,
                                                                       bool         logEnabled)
    {
        // The bundle's file ID is built from the module's domain, subnet and node together with
        // fixed values: SPID 3, the ROMFS config volume and file number 16383.
        OmegaFileID fileID =
            new OmegaFileID(new SysProcAddress(module.Domain,
                                               module.Subnet,
                                               module.Node,
                                               (short)3),
                            EnumDataVolume.ENUM_DATAVOL_ROMFS_CONFIG,
                            (ushort)16383);

        return ReadConfigFileBundle(omegaNetwork, fileID, logEnabled);
    }

    public static Dictionary < int, BundleItem > ReadConfigFileBundle( IOmegaNetwork   omegaNetwork,
                                                                       OmegaFileID     fileID,
                                                                       bool            logEnabled )
    {
        byte[] packedBundle = null;

        var ret = new Dictionary < int, BundleItem >();

        // A failed read and a null result both log and return an empty dictionary, so callers
        // cannot tell a missing bundle from one with no records.
        if (!omegaNetwork.ReadFile(fileID, ref packedBundle))
        {
            Logger.LogError("BundleReader.ReadConfigFileBundle(): Cannot read config bundle from " + fileID);
            return ret;
        }
        if (packedBundle == null)
        {
            Logger.LogError("BundleReader.ReadConfigFileBundle():Config bundle is empty from " + fileID);
            return ret;
        }

        return DecodeBundle(packedBundle, logEnabled);
    }

    // ---------------------------------------------------------------------
    protected static Dictionary < int, BundleItem > DecodeBundle(byte[] packedBundle, bool logEnabled)
    {
        // 4k buffer
        byte[] buffer = new byte[0x1000];

        // The whole bundle is gunzipped into memory through the 4 KB copy buffer, because
        // ParseBundle works on a byte array; the using blocks dispose all three streams even if
        // parsing throws.
        using (Stream inputStream = new MemoryStream(packedBundle))
        using (GZipInputStream gzipInputStream = new GZipInputStream(inputStream))
        using (MemoryStream outputStream = new MemoryStream())
        {
            StreamUtils.Copy(gzipInputStream, outputStream, buffer);
            return ParseBundle(outputStream.ToArray(), logEnabled);
        }
    }

    // ---------------------------------------------------------------------
    protected static Dictionary < int, BundleItem > ParseBundle(byte[] bundle, bool logEnabled)
    {
        var ret = new Dictionary < int, BundleItem >();

        try
        {
            int offset = 0;
            while (offset < bundle.Length)
            {
                // The entry is added as soon as the SPID is read, so a record cut short later
                // still leaves a default BundleItem. A repeated SPID makes Dictionary.Add throw
                // ArgumentException, which ends parsing through the catch below.
                int      spid     = parseBundleInt(bundle, ref offset);
                ret.Add(spid, new BundleItem());
                char     c        = parseBundleChar(new char[] { 'C', 'c', }, bundle, ref offset);
                parseBundleComma(bundle, ref offset);
                int      location = parseBundleInt(bundle, ref offset);
                parseBundleComma(bundle, ref offset);
                int      len      = parseBundleInt(bundle, ref offset);
                byte[]   file     = parseBundleText(len, bundle, ref offset);

                // Config text gets its degree signs widened. A 0xB0 byte followed by 'C' or 'F'
                // and not preceded by 0xC2 becomes the two-byte UTF-8 sequence 0xC2 0xB0, so
                // UTF8.GetString decodes it as a degree sign. The loop bounds mean index 0 and the
                // last byte are never tested.
                if (c == 'C')
                {
                    // find instances of °C and °F
                    var pattern = new List < int >();

                    for (int i = 1;  i < file.Length - 1; ++i)
                    {
                        if (file[i - 1]  != 0xc2 &&
                            file[i]  == 0xb0 &&
                            (file[i + 1] == 'C' || file[i + 1] == 'F'))
                        {
                            pattern.Add(i);
                        }
                    }

                    // Each match grows the buffer by one byte. For example {'2','5',0xB0,'C'}
                    // matches at 2 and becomes the 5-byte {'2','5',0xC2,0xB0,'C'}.
                    if (pattern.Count > 0)
                    { // pattern was found
                        // create a new buffer that is large enough
                        var nb = new byte[file.Length + pattern.Count];
                        int n  = 0;

                        for (int i = 0; i < file.Length; ++i)
                        {
                            if (pattern.Contains(i))
                            {
                                nb[n++] = 0xc2;
                                nb[n++] = 0xb0;
                            }
                            else
                            {
                                nb[n++] = file[i];
                            }
                        }
                        file = nb;
                    }

                    if (logEnabled)
                        Logger.LogDebug(String.Format("ParseBundle() 1: spid {0} config {1}",
                                                            spid, System.Text.Encoding.UTF8.GetString(file)));
                    // Convert.ToUInt16 throws OverflowException for a location above 65535. That
                    // is not an ArgumentException, so it passes the catch below and the caller
                    // gets no partial result.
                    ret[spid].ConfigLocation = System.Convert.ToUInt16(location);
                    ret[spid].ConfigFile     = System.Text.Encoding.UTF8.GetString(file);
                }
                else
                {
                    ret[spid].CalibLocation = System.Convert.ToUInt16(location);
                    ret[spid].CalibFile     = System.Text.Encoding.UTF8.GetString(file);
                }

                // A non-digit after a record means one more tagged record for the same SPID,
                // without a repeated number. For example "7C,1,2abc,2,1x" gives SPID 7 config "ab"
                // at 1 and calibration "x" at 2. Only one extra record is read; a third would fail
                // when the loop expects a digit.
                if (offset < bundle.Length && !bundleCharIsInt(bundle, offset))
                {
                    // there is too much of a file present somehow
                    // lets check - taking a guess that what we want is of the reversed located file
                    c = parseBundleChar(new char[] { 'C', 'c', }, bundle, ref offset);
                    parseBundleComma(bundle, ref offset);
                    location = parseBundleInt(bundle, ref offset);
                    parseBundleComma(bundle, ref offset);
                    len  = parseBundleInt(bundle, ref offset);
                    file = parseBundleText(len, bundle, ref offset);

                    if (c == 'C')
                    {
                        if (logEnabled)
                            Logger.LogDebug(String.Format("ParseBundle() 2: spid {0} config {1}",
                                spid, System.Text.Encoding.UTF8.GetString(file)));
                        ret[spid].ConfigLocation = System.Convert.ToUInt16(location);
                        ret[spid].ConfigFile     = System.Text.Encoding.UTF8.GetString(file);
                    }
                    else
                    {
                        ret[spid].CalibLocation = System.Convert.ToUInt16(location);
                        ret[spid].CalibFile     = System.Text.Encoding.UTF8.GetString(file);
                    }
                }
            }
        }
        catch (ArgumentException ae)
        {
            // Any ArgumentException from the helpers or from a duplicate SPID is logged, and the
            // records read so far are returned.
            Logger.LogError(ae);
        }
        return ret;
    }
}
