/*
 * Writes connection entries to a temporary file with DBConnFile.Write, reads them back with Read,
 * and checks the record layout. Each entry takes 524 bytes, and the connection is not stored as
 * plain text. An entry too long for its record makes Write throw and leaves the file unchanged.
 * Reading a missing file throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DBConnFileLib;
using Xunit;

public class DBConnFileTests
{
    [Fact]
    public void Write_ThenRead_GivesBackEachEntry_AndTheFileHoldsNoConnectionInPlainText()
    {
        string path = Path.Combine(Path.GetTempPath(), "DBConnFileTests_" + Guid.NewGuid().ToString("N") + ".cfg");
        try
        {
            var items = new List<ConnInfo>
            {
                new ConnInfo("MSSQLServer", "sa", "secret1", "sqlhost", "flowdb"),
                new ConnInfo("ORACLE", "scott", "tiger", "orahost", "ignored"),
            };
            DBConnFile.Write(path, items);

            byte[] raw = File.ReadAllBytes(path);
            // Two records of 260 + 260 + 4 = 524 bytes each make 1048 bytes.
            Assert.Equal(2 * (260 + 260 + 4), raw.Length);
            Assert.DoesNotContain("secret1", Encoding.ASCII.GetString(raw));

            List<ConnInfo> read = DBConnFile.Read(path);
            Assert.Equal(items, read);
            Assert.Equal(items[0].Display, read[0].Display);
            Assert.Equal("sqlhost", read[0].Server);
            Assert.Equal("flowdb", read[0].DatabaseName);
            Assert.Equal("secret1", read[0].Password);
            Assert.Equal("ORACLE", read[1].DatabaseType);
            // For the ORACLE entry, DatabaseName reads back as the user name rather than the
            // database name that was passed in.
            Assert.Equal("scott", read[1].DatabaseName);

            // A trailing partial record is ignored.
            Array.Resize(ref raw, 524 + 100);
            // 524 + 100 bytes is one whole record and part of a second; Read returns only the
            // whole one.
            File.WriteAllBytes(path, raw);
            Assert.Single(DBConnFile.Read(path));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void Write_OfAConnectionLongerThanItsRecord_IsRefused_AndLeavesTheFileAsItWas()
    {
        string path = Path.Combine(Path.GetTempPath(), "DBConnFileTests_long_" + Guid.NewGuid().ToString("N") + ".cfg");
        try
        {
            var items = new List<ConnInfo> { new ConnInfo("MSSQLServer", "sa", "secret1", "sqlhost", "flowdb") };
            DBConnFile.Write(path, items);

            // A server name of 300 characters: the encrypted connection string exceeds its 260 bytes.
            var longer = new List<ConnInfo> { new ConnInfo("MSSQLServer", "sa", "secret2", new string('s', 300), "flowdb"), items[0] };
            Assert.Throws<ArgumentException>(() => DBConnFile.Write(path, longer));
            // The refusal comes before the file is changed, so the earlier single entry reads back
            // intact.
            Assert.Equal(items, DBConnFile.Read(path));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void Read_OfAMissingFile_Throws_WhichTheCallerReportsAsAFailedRead()
    {
        string path = Path.Combine(Path.GetTempPath(), "DBConnFileTests_missing_" + Guid.NewGuid().ToString("N") + ".cfg");
        Assert.Throws<FileNotFoundException>(() => DBConnFile.Read(path));
    }
}
