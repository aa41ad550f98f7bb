/*
 * Builds a version 7 SQLite database by hand, runs DatabaseConversion on it and reads the result
 * back through LorsaNor. MakeDatabase creates the schema 7 and unchanged tables and fills the
 * lookup rows. It then inserts one chain of site, module device, module, sysproc, data set and
 * session, with an edited level reading and a bottle event. Convert sets the source through a
 * callback, requires ConvertSchema to return true and disposes the converter. The tests cover a
 * bare .sdb file, a zipped copy and a version the converter refuses, each in its own temp folder.
 */
using System;
using System.IO;
using System.Linq;
using DatabaseConversion7to8;
using DatabaseSchema;
using LorsaNor;
using Utility;
using Xunit;

namespace DatabaseConversion7to8.Tests
{
    /// <summary>Converts a version 7 SQLite database (bare and zipped) to schema 8 and reads it back through LorsaNor.</summary>
    public class ConversionTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "conv78_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is the time of the level reading written in MakeDatabase; the bottle event is one
        /// hour later, at 11:00.
        /// </summary>
        private static readonly DateTime At = new DateTime(2020, 1, 1, 10, 0, 0);

        public ConversionTests() { Directory.CreateDirectory(dir); }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        private static void Exec(IDatabaseConnection c, string sql) { c.CreateSQLCommand(sql).ExecuteNonQuery(null); }

        // A version 7 database as the converter reads one: the schema 7 and unchanged tables 027 ships
        // (it names tblDevices twice), the lookup tables LorsaNor fills, and one site with an edited level reading
        // and a bottle sample event.
        private string MakeDatabase(short version)
        {
            // The tests expect the converted copy beside this file as plant_8.sdb, with no
            // plant_TEMP.sdb left over.
            string path = Path.Combine(dir, "plant.sdb");
            // The file is created with Populate.EMPTY, so the tables and rows the converter reads
            // are the ones this method adds below.
            new DatabaseManagement().CreateSQLiteDatabase(path, Populate.EMPTY);
            using (IDatabaseConnection c = DatabaseConnectionFactory.CreateConnection(new ConnectionParameters("Data Source=" + path, DatabaseType.SQLite)))
            {
                c.Open();
                foreach (string s in Schema7_SQLiteSchema.CreateSchema.Concat(Unchanged78_SQLiteSchema.CreateSchema))
                {
                    // A failing statement, such as the second creation of a table named in both
                    // lists, is skipped so the remaining statements still run.
                    try { Exec(c, s); } catch (Exception) { }
                }
                // Version 7 names the unit column of tblSysProcs as the converter reads it.
                Exec(c, "ALTER TABLE tblSysProcs RENAME COLUMN UnitID TO uilModuleDeviceID");
                foreach (string s in DatabaseManagement.GenericQuantityInsertStatements) Exec(c, DatabaseManagement.GenericQuantityInsertPrefix + s);
                foreach (string s in DatabaseManagement.ElnonoQuantityInsertStatements) Exec(c, DatabaseManagement.ElnonoQuantityInsertPrefix + s);
                // Each degree format token in the unit rows is swapped for a plain quoted literal
                // before the insert runs.
                foreach (string s in DatabaseManagement.DataUnitInsertStatements)
                    Exec(c, DatabaseManagement.DataUnitInsertPrefix + s.Replace(DatabaseManagement.FormatSpecialDegC, "'C'")
                        .Replace(DatabaseManagement.FormatSpecialDegF, "'F'").Replace(DatabaseManagement.FormatSpecialDeg, "'deg'"));

                // The version number is the value the converter checks: 7 converts, and the test
                // that passes 4 expects a refusal.
                Exec(c, "INSERT INTO tblDatabases (uilDatabaseNodeID, uiwVersionNumber, uiwOriginalVersionNumber) VALUES (1, " + version + ", 3)");
                // Data type 2, named Level, is the type that data set 1 below points to through
                // uiwDataTypeID.
                Exec(c, "INSERT INTO tblDataTypes VALUES (2, 2, 'Level', 0.001, 3, 'meters', 0.001)");
                Exec(c, "INSERT INTO tblEventTypes VALUES (1, 'Bottle Samples')");
                Exec(c, "INSERT INTO tblSites (uilSiteID, sSiteDescription, sPhoneNumber, sModemName) VALUES (1, 'Creek 1', '', '')");
                Exec(c, "INSERT INTO tblModuleDevice VALUES (1, 1)");
                Exec(c, "INSERT INTO tblModules (uilModuleID, uilModuleDeviceID, sModuleName, sModelName) VALUES (1, 1, 'Logger 1', '2150')");
                Exec(c, "INSERT INTO tblSysProcs (uilSysProcID, uilModuleDeviceID, sSysProcName, eSysProcType) VALUES (1, 1, 'Level', 6)");
                Exec(c, "INSERT INTO tblDataSets (uilDataSetID, uilSysProcID, uiwDataTypeID) VALUES (1, 1, 2)");
                Exec(c, "INSERT INTO tblSessions VALUES (1, 1, 0, '', '2020-01-02 00:00:00', '2020-01-01 00:00:00', '2020-01-02 00:00:00')");
                // The reading was edited in version 7: flagged in both tables, the edit in tblData.
                Exec(c, "INSERT INTO tblOriginalData VALUES ('2020-01-01 10:00:00', 1.25, 2, 1, 0, -1, 1)");
                Exec(c, "INSERT INTO tblData VALUES ('2020-01-01 10:00:00', 1.5, 2, 1, 0, -1, 1)");
                // The test expects the 3 in 'Bottle 3' to come back as a 32-bit integer in the
                // event's extended info.
                Exec(c, "INSERT INTO tblOriginalEvents VALUES ('2020-01-01 11:00:00', 'Bottle 3', 1, 1, 1, 1)");
            }
            return path;
        }

        /// <summary>
        /// The callback chooses the source, either a bare .sdb or a zip, before ConvertSchema runs;
        /// the converter is disposed before any assertion opens the output.
        /// </summary>
        private static void Convert(Action<DatabaseConversion> set)
        {
            using (DatabaseConversion conversion = new DatabaseConversion())
            {
                set(conversion);
                Assert.True(conversion.ConvertSchema(false, false));
            }
        }

        [Fact]
        public void Version7SQLite_IsConvertedAndReadsBackThroughLorsaNor()
        {
            string source = MakeDatabase(7);
            Convert(c => c.SetSDBDatabase(source));

            Assert.True(File.Exists(source));
            // After a successful conversion the source is kept and the temporary working copy is
            // gone.
            Assert.False(File.Exists(Path.Combine(dir, "plant_TEMP.sdb")));
            using (Database db = new Database("Data Source=" + Path.Combine(dir, "plant_8.sdb"), DatabaseType.SQLite))
            {
                db.Open();
                Assert.True(db.VerifyVersionIs8OrHigher());
                short version;
                db.VerifyVersion(out version);
                // VerifyVersionIs8OrHigher accepts the file, and the exact version it reports is
                // 9.
                Assert.Equal(9, version);

                IDatabaseConnection conn = db.Connection;
                // The converted tables lose the tbl prefix and the type-prefixed column names, so
                // tblSites.sSiteDescription is read as Sites.Description.
                Assert.Equal("Creek 1", System.Convert.ToString(conn.CreateSQLCommand("SELECT Description FROM Sites").ExecuteScalar(null)));
                Assert.Equal("Logger 1", System.Convert.ToString(conn.CreateSQLCommand("SELECT ModuleName FROM Modules").ExecuteScalar(null)));

                var dataSets = new CDataSets(conn).GetAllDataSets(null).Values;
                CDataSetEx level = dataSets.Single(d => d.m_sDataTypeID == (long)ENUM_DATA_TYPE.LEVEL);
                Data data = new Data(conn);
                // The 1.25 from tblOriginalData stays as the original reading, and the 1.5 edit
                // takes its place when edited data supersedes original data.
                Assert.Equal(1.25, data.GetOriginalData(null, level.m_nDataSetID).Single().reading);
                Assert.Equal(1.5, data.GetDataEditedSupersedesOriginal(null, level.m_nDataSetID).Single().reading);

                // The bottle event lands in a new sample event data set, its bottle number as extended info.
                CDataSetEx events = dataSets.Single(d => d.m_sDataTypeID == (long)ENUM_DATA_TYPE.SAMPLE_EVENT);
                DataSample sample = data.ReadDataSamples(null, events.m_nDataSetID, At.AddHours(1)).Single();
                Assert.Equal(3, BitConverter.ToInt32(data.ReadEventExtendedInfo(null, sample.extendedInfoID), 0));
                // The sample event is attached to the same unit as the level data set.
                Assert.Equal(level.m_UnitID, sample.unitID);
            }
        }

        [Fact]
        public void Version7SQLiteInZip_IsUnpackedAndConverted()
        {
            string source = MakeDatabase(7);
            string zip = Path.Combine(dir, "plant.zip");
            new ZipLib().Zip(zip, source);
            // Only the archive remains, so the conversion has to unpack it to find the database.
            File.Delete(source);

            Convert(c => c.SetZIPDatabase(zip));

            // The unpacked .sdb is not left behind; only the converted plant_8.sdb stays in the
            // folder.
            Assert.False(File.Exists(source));
            using (Database db = new Database("Data Source=" + Path.Combine(dir, "plant_8.sdb"), DatabaseType.SQLite))
            {
                db.Open();
                Assert.True(db.VerifyVersionIs8OrHigher());
                Assert.Equal("Creek 1", System.Convert.ToString(db.Connection.CreateSQLCommand("SELECT Description FROM Sites").ExecuteScalar(null)));
            }
        }

        [Fact]
        public void UnsupportedVersion_IsRefusedBeforeADestinationIsMade()
        {
            string source = MakeDatabase(4);
            using (DatabaseConversion conversion = new DatabaseConversion())
            {
                conversion.SetSDBDatabase(source);
                // Version 4 is refused with a plain Exception, and the checks below show that no
                // output or temporary file was created.
                Exception e = Assert.Throws<Exception>(() => conversion.ConvertSchema(false, false));
                Assert.Equal("ConvertSchema - Cannot convert version 4 database to version 8", e.Message);
            }
            Assert.False(File.Exists(Path.Combine(dir, "plant_8.sdb")));
            Assert.False(File.Exists(Path.Combine(dir, "plant_TEMP.sdb")));
        }
    }
}
