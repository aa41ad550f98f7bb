using System;
using System.Collections.Generic;
using System.Linq;
using DBAnalyzer8Lib;
using LorsaNor;
using Xunit;

public class JobTests
{
    // Runs the listed operations as the analyzer window does; returns the abbreviations that
    // failed (an exception counts as a failure) and each one's log.
    static List<string> Run(IDatabaseConnection conn, IEnumerable<IOperation> ops, Dictionary<string, List<string>> logs)
    {
        List<string> failed = new List<string>();
        foreach (IOperation op in ops)
        {
            Logger log = new Logger();
            bool ok;
            try { ok = op.Run(conn, log); }
            catch (Exception e) { ok = false; log.Log(e.Message); }
            if (!ok) failed.Add(op.Abbreviation);
            logs[op.Abbreviation] = log.Lines;
        }
        return failed;
    }

    // What a fresh LorsaNor database fails: the index and data-orphan checks read Data.ParentID,
    // which the version-10 Data table LorsaNor makes does not have, and the hierarchy check wants a
    // "Local" folder node that LorsaNor's populate does not make.
    static readonly string[] FreshFailures = { "IDX", "ORPD", "NVH" };

    [Fact]
    public void AllTestsRunOnAFreshDatabase()
    {
        using (TestDatabase t = new TestDatabase("Site A"))
        using (Database db = new Database("Data Source=" + t.Path_, DatabaseType.SQLite))
        {
            db.Open();
            var logs = new Dictionary<string, List<string>>();
            Assert.Equal(18, OperationList.Tests.Count);
            Assert.Equal(10, OperationList.Fixes.Count);
            Assert.Equal(FreshFailures, Run(db.Connection, OperationList.Tests, logs));
            Assert.Contains(logs["IDX"], l => l.StartsWith("Cannot find an index on table 'Data'") && l.Contains("ParentID"));
            Assert.Equal(new[] { "No local node found, but at least one must exist" }, logs["NVH"]);

            // Every fix runs too: the data-type fix ends by inserting unit 84, which LorsaNor's
            // standard data-unit rows already hold; the index and data-orphan fixes need ParentID.
            Assert.Equal(new[] { "CDT", "IDX", "ORPD" }, Run(db.Connection, OperationList.Fixes, logs));
            Assert.Equal(FreshFailures, Run(db.Connection, OperationList.Tests, logs));
        }
    }

    [Fact]
    public void TestsFindABrokenDatabaseAndTheirFixesRepairIt()
    {
        using (TestDatabase t = new TestDatabase("Site A"))
        using (Database db = new Database("Data Source=" + t.Path_, DatabaseType.SQLite))
        {
            db.Open();
            IDatabaseConnection conn = db.Connection;
            // A wrong version, a unit whose site is gone, no Notifications or CMDevices table, a zero
            // source ID.
            short version = 0, revision = 0;
            bool converted = false;
            CDatabases dbs = new CDatabases(conn);
            Assert.True(dbs.GetVersionNumbers(null, ref version, ref revision, ref converted));
            Assert.True(dbs.SetVersionNumbers(null, 9, revision, converted));
            conn.CreateSQLCommand("INSERT INTO Units (UnitPointer, UnitType, SiteID) VALUES (1, 1, 999)").ExecuteNonQuery(null);
            conn.CreateSQLCommand("DROP TABLE Notifications").ExecuteNonQuery(null);
            conn.CreateSQLCommand("DROP TABLE CMDevices").ExecuteNonQuery(null);
            conn.CreateSQLCommand("INSERT INTO tblConfiguration (uilSourceID, sSiteName, sModuleName) VALUES (0, 'Site A', 'Site A module')").ExecuteNonQuery(null);

            var logs = new Dictionary<string, List<string>>();
            string[] broken = { "VER", "CNO", "CCM", "ORP", "CZSI" };
            Assert.Equal(FreshFailures.Concat(broken).OrderBy(a => a), Run(conn, OperationList.Tests, logs).OrderBy(a => a));
            Assert.Contains(logs["ORP"], l => l.StartsWith("Unit ID ") && l.EndsWith(" references a site that does not exist"));
            Assert.Equal(new[] { "Zero source ID found for site 'Site A', module 'Site A module'" }, logs["CZSI"]);

            Assert.Empty(Run(conn, OperationList.Fixes.Where(f => broken.Contains(f.Abbreviation)), logs));
            Assert.True(dbs.GetVersionNumbers(null, ref version, ref revision, ref converted));
            Assert.Equal(10, version);
            Assert.Equal(FreshFailures, Run(conn, OperationList.Tests, logs));
        }
    }
}
