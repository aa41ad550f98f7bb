/*
 * Tests DataMgrLib on a fresh, fully populated SQLite file. The constructor makes each test its
 * own file, and Dispose removes it. MakeSite builds a site node holding a module node with a level
 * and a flow data set. WriteLevel adds level samples in meters, and SetPrimaryDevice gives the
 * flow data set's sysproc a primary device. The CalcFlow tests turn level samples into flow
 * samples and compare them, in cubic meters per second, with ratings worked out in the comments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataMgrLib;
using LorsaNor;
using Utility;
using Xunit;

namespace DataMgrLib.Tests
{
    public class DataMgrTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the files of separate tests apart, since xUnit makes one
        /// instance for each test.
        /// </summary>
        private readonly string path_ = Path.Combine(Path.GetTempPath(), "datamgrlib_" + Guid.NewGuid().ToString("N") + ".sdb");
        private readonly Database db_;
        private IDatabaseConnection Conn { get { return db_.Connection; } }

        public DataMgrTests()
        {
            new DatabaseManagement().CreateSQLiteDatabase(path_, Populate.FULL);
            db_ = new Database("Data Source=" + path_, DatabaseType.SQLite);
            db_.Open();
        }

        public void Dispose()
        {
            db_.Dispose();
            // Pooled SQLite connections can keep the file open after Dispose; clearing the pools
            // lets File.Delete remove it.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            File.Delete(path_);
        }

        // A site node with a module node holding a level and a flow data set.
        private NodeID MakeSite(string name, out ModuleDef module, out DataSetID level, out DataSetID flow)
        {
            SiteID siteID = new Site(Conn).Create(null, name);
            COmegaNode nodes = new COmegaNode(Conn);
            NodeDef siteNode = new NodeDef { Name = name, Pointer = siteID };
            // AddNode puts the site node under the Sites node and fills in siteNode.ID, which the
            // module node then uses as its parent.
            nodes.AddNode(null, nodes.GetSitesNodeID(null), ref siteNode);
            module = new ModuleDef();
            new FLDCCreate(Conn).CreateModule(null, siteID, ref module);
            NodeDef moduleNode = new NodeDef { Name = "Module", Pointer = module.m_nModuleID };
            nodes.AddNode(null, siteNode.ID, ref moduleNode);

            CModules modules = new CModules(Conn);
            level = new DataSetID(0);
            flow = new DataSetID(0);
            // Both data sets sit on the module's unit, which is how EnumDataSetByNodeID later
            // finds them from the site node.
            Assert.True(modules.MakeDataSetOnUnitID(null, siteID, "Level", new DataTypeID(ENUM_DATA_TYPE.LEVEL), module.m_UnitID, 0.001, 3, ref level, false));
            Assert.True(modules.MakeDataSetOnUnitID(null, siteID, "Flow", new DataTypeID(ENUM_DATA_TYPE.FLOW_RATE), module.m_UnitID, 0.001, 3, ref flow, false));
            return siteNode.ID;
        }

        private void WriteLevel(ModuleDef module, DataSetID level, DateTime at, double meters, int errorCode)
        {
            // A nonzero errorCode marks the sample as failed; CalcFlow writes no flow for such a
            // sample.
            DataSample ds = new DataSample
            {
                acquisitionTime = at, collectionTime = at, reading = meters, errorCode = errorCode,
                dataType = new DataTypeID(ENUM_DATA_TYPE.LEVEL), parentID = new DataID(-1),
                unitID = module.m_UnitID, dataSetID = level, source = DataSourceType.ORIGINAL
            };
            bool inserted;
            new Data(Conn).WriteDataSample(null, ref ds, InsertMode.APPEND, out inserted, false);
        }

        private void SetPrimaryDevice(DataSetID flow, ENUM_PRIMARY_DEVICE_EX device, int type, int size, ENUM_LEVEL_UNITS_EX levelUnits, ENUM_FLOW_UNITS_EX flowUnits)
        {
            // A zero sysproc ID would mean the flow data set has no sysproc to hold the device.
            SysProcID sysProcID = CalcFlowUtil.GetSysProcID(Conn, null, flow);
            Assert.NotEqual(new SysProcID(0), sysProcID);
            CPrimaryDevices devices = new CPrimaryDevices(Conn);
            PrimaryDeviceID id;
            // The device is created, read back whole, changed and written again, so fields not set
            // here keep their stored values.
            Assert.True(devices.CreatePrimaryDeviceOnSysProcID(null, sysProcID, out id));
            CPrimaryDeviceDataEx pd = new CPrimaryDeviceDataEx();
            Assert.True(devices.GetPrimaryDeviceOnSysProcID(null, sysProcID, ref pd, true));
            pd.m_ePrimaryDevice = device;
            pd.m_nPrimaryDeviceType = type;
            pd.m_nPrimaryDeviceSize = size;
            pd.m_eLevelUnits = levelUnits;
            pd.m_eFlowUnits = flowUnits;
            Assert.True(devices.SetPrimaryDeviceOnSysProcID(null, sysProcID, pd));
        }

        [Fact]
        public void EnumDataSetByNodeID_ListsBothDataSetsAndFiltersByType()
        {
            ModuleDef module; DataSetID level, flow;
            NodeID site = MakeSite("Site A", out module, out level, out flow);

            List<DataSetEnumItem> all = new List<DataSetEnumItem>();
            // A data type of 0 lists every type, here both the level and the flow data set.
            new DataSetUtil(Conn).EnumDataSetByNodeID(null, site, new DataTypeID(0L), all);
            // Both sides are ordered by ID value, so the check ignores the enumeration order.
            Assert.Equal(new[] { level, flow }.OrderBy(x => x.IDValue), all.Select(x => x.dataSetID_).OrderBy(x => x.IDValue));
            Assert.All(all, x => Assert.Equal(module.m_UnitID, x.unitID_));
            Assert.Equal(CalcFlowUtil.GetSysProcID(Conn, null, level), all.Single(x => x.dataSetID_ == level).sysProcID_);

            List<DataSetEnumItem> levels = new List<DataSetEnumItem>();
            new DataSetUtil(Conn).EnumDataSetByNodeID(null, site, new DataTypeID(ENUM_DATA_TYPE.LEVEL), levels);
            Assert.Equal(level, levels.Single().dataSetID_);
        }

        // Parshall 3 in flume (type 0, size 2): Q = 0.992 H^1.547 cfs, H in ft.
        // 0.1524 m = 0.5 ft -> 0.992 * 0.5^1.547 = 0.339483 cfs = 0.0096131 m3/s;
        // 0.3048 m = 1 ft -> 0.992 cfs = 0.0280903 m3/s. The errored sample gives no flow.
        [Fact]
        public void CalcFlow_ParshallFlume_FromLevelSamples()
        {
            ModuleDef module; DataSetID level, flow;
            MakeSite("Flume", out module, out level, out flow);
            SetPrimaryDevice(flow, ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLUME, 0, 2, ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_FEET, ENUM_FLOW_UNITS_EX.FLOW_UNITS_CFS);
            DateTime t0 = new DateTime(2021, 3, 1, 8, 0, 0);
            WriteLevel(module, level, t0, 0.1524, 0);
            WriteLevel(module, level, t0.AddMinutes(1), 0.3048, 0);
            WriteLevel(module, level, t0.AddMinutes(2), 0.5, 1);

            CalcFlow calc = new CalcFlow(Conn);
            int pointsEnded = 0;
            List<CalcFlow.State> states = new List<CalcFlow.State>();
            calc.OnStateChanged += (s, v1, v2) => { states.Add(s); if (s == CalcFlow.State.PointEnd) pointsEnded++; };
            // Calculate returns the number of flow samples written: two, because the errored third
            // sample gives none. One PointEnd is raised per computed point, and DONE comes last.
            Assert.Equal(2, calc.Calculate(null, level, new DataSetID(0), flow, t0, t0.AddHours(1)));
            Assert.Equal(2, pointsEnded);
            Assert.Equal(CalcFlow.State.DONE, states.Last());

            DataSample[] flows = new Data(Conn).GetDataEditedSupersedesOriginal(null, flow, t0, t0.AddHours(1)).OrderBy(x => x.acquisitionTime).ToArray();
            Assert.Equal(2, flows.Length);
            // Flows are stored in cubic meters per second, so each cfs value is multiplied by
            // 0.028316847 cubic meters per cubic foot and compared to six decimal places.
            Assert.Equal(0.339483 * 0.028316847, flows[0].reading, 6);
            Assert.Equal(0.992 * 0.028316847, flows[1].reading, 6);
            // The second flow keeps the acquisition time of the level sample it came from.
            Assert.Equal(t0.AddMinutes(1), flows[1].acquisitionTime);
        }

        // 90 degree V-notch weir (type 0, size 4): Q = 2.5 H^2.5 cfs, H in ft, device in inches
        // and gpm. 0.1524 m = 6 in = 0.5 ft -> 2.5 * 0.5^2.5 = 0.441942 cfs (198.357 gpm)
        // = 0.0125145 m3/s as stored.
        [Fact]
        public void CalcFlow_VNotchWeir_ThroughDeviceUnits()
        {
            ModuleDef module; DataSetID level, flow;
            MakeSite("Weir", out module, out level, out flow);
            SetPrimaryDevice(flow, ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_WEIR, 0, 4, ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_INCHES, ENUM_FLOW_UNITS_EX.FLOW_UNITS_GPM);
            DateTime t0 = new DateTime(2021, 3, 1, 8, 0, 0);
            WriteLevel(module, level, t0, 0.1524, 0);

            Assert.Equal(1, new CalcFlow(Conn).Calculate(null, level, new DataSetID(0), flow, t0, t0.AddHours(1)));
            DataSample result = new Data(Conn).GetDataEditedSupersedesOriginal(null, flow).Single();
            // Although the device is set to inches and gpm, the stored flow equals the 0.4419417
            // cfs rating converted to cubic meters per second.
            Assert.Equal(0.4419417 * 0.028316847, result.reading, 6);
        }

        // Device in feet and cfs; one level per flume family, worked from the fitted coefficients.
        // Palmer-Bowlus 4 in (type 1, size 0), c0 + c1/H + c2 H^2 fitted to 1.68 H^1.9:
        // 0.2 ft -> 0.001873 - 0.0000483 / 0.2 + 1.9382 * 0.04 = 0.0791595 cfs (rating 0.07893).
        // Trapezoidal 12 in 45 degree SRC (type 6, size 2), c0 + c1 H^2 + c2 H^3 fitted to
        // 0.05 + 0.63 H^1.5 + 3.23 H^2.5: 0.5 ft -> 0.0511 + 2.6351 * 0.25 + 1.1585 * 0.125
        // = 0.8546875 cfs (rating 0.84373).
        [Theory]
        [InlineData(1, 0, 0.2, 0.0791595)]
        [InlineData(6, 2, 0.5, 0.8546875)]
        public void CalcFlow_FlumeRating_FromLevel(int type, int size, double feet, double cfs)
        {
            ModuleDef module; DataSetID level, flow;
            MakeSite("Flume", out module, out level, out flow);
            SetPrimaryDevice(flow, ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLUME, type, size, ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_FEET, ENUM_FLOW_UNITS_EX.FLOW_UNITS_CFS);
            DateTime t0 = new DateTime(2021, 3, 1, 8, 0, 0);
            // Levels are stored in meters: 0.2 ft becomes 0.06096 m and 0.5 ft becomes 0.1524 m.
            WriteLevel(module, level, t0, feet * 0.3048, 0);

            Assert.Equal(1, new CalcFlow(Conn).Calculate(null, level, new DataSetID(0), flow, t0, t0.AddHours(1)));
            Assert.Equal(cfs * 0.028316847, new Data(Conn).GetDataEditedSupersedesOriginal(null, flow).Single().reading, 6);
        }

        // A trapezoidal size past the four the size list names has no rating: its flow is 0 and
        // the log names the device and the size.
        [Fact]
        public void CalcFlow_TrapezoidalSizeOutsideTheList_GivesZeroAndIsLogged()
        {
            // A random size from 100 to 999999 makes the expected log line specific to this run,
            // since earlier runs may leave log files in the same folder.
            int size = new Random().Next(100, 1000000);
            ModuleDef module; DataSetID level, flow;
            MakeSite("Flume", out module, out level, out flow);
            SetPrimaryDevice(flow, ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLUME, 6, size, ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_FEET, ENUM_FLOW_UNITS_EX.FLOW_UNITS_CFS);
            DateTime t0 = new DateTime(2021, 3, 1, 8, 0, 0);
            WriteLevel(module, level, t0, 0.1524, 0);

            Assert.Equal(1, new CalcFlow(Conn).Calculate(null, level, new DataSetID(0), flow, t0, t0.AddHours(1)));
            // A zero flow is still written for the sample rather than skipped, so Calculate counts
            // it and Single finds it.
            Assert.Equal(0.0, new Data(Conn).GetDataEditedSupersedesOriginal(null, flow).Single().reading);
            // The line may be in any log file in Logger.tempPath() whose name matches the FLLog
            // pattern.
            Assert.Contains(Directory.GetFiles(Logger.tempPath(), "*FLLog_*.log"),
                f => File.ReadAllText(f).Contains("no rating is known for trapezoidal flume size " + size + ";"));
        }
    }
}
