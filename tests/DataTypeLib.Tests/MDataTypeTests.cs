/*
 * Tests MDataType unit conversion against a throwaway SQLite database that LorsaNor creates fully
 * populated. The constructor creates and opens that database before each test body runs. Each test
 * builds an MDataType on the shared connection and picks a data type with source and destination
 * units through bSetConversionType. It then checks converted values, reverse conversions,
 * formatted strings and validity. Dispose closes the database, clears the SQLite connection pools
 * and deletes the file.
 */
using System;
using System.IO;
using DataTypeLib;
using LorsaNor;
using Xunit;

namespace DataTypeLib.Tests
{
    public class MDataTypeTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the file name gives each test its own database, since xUnit builds a fresh
        /// instance of the class for every test.
        /// </summary>
        private readonly string path_ = Path.Combine(Path.GetTempPath(), "datatypelib_" + Guid.NewGuid().ToString("N") + ".sdb");
        private readonly Database db_;

        public MDataTypeTests()
        {
            new DatabaseManagement().CreateSQLiteDatabase(path_, Populate.FULL);
            db_ = new Database("Data Source=" + path_, DatabaseType.SQLite);
            db_.Open();
        }

        public void Dispose()
        {
            db_.Dispose();
            // Pooled connections can keep the file open, so they are cleared before the delete.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            File.Delete(path_);
        }

        [Fact]
        public void LevelMetersToFeet_ConvertsAndFormats()
        {
            MDataType level = new MDataType(db_.Connection);
            Assert.True(level.bSetConversionType(null, new DataTypeID(ENUM_DATA_TYPE.LEVEL), "m", "ft", ""));
            Assert.True(level.bIsValid());
            Assert.Equal("ft", level.strGetDestinationUnits(true));
            // With true the destination comes back in its short form; with false the source comes
            // back as its full name, "meters", although "m" was passed in.
            Assert.Equal("meters", level.strGetSourceUnits(false));

            // 1 m / 0.3048 = 3.2808 ft; two decimals from 1 up, three significant digits below.
            Assert.Equal(3.280839895, level.dConvert(1.0, 1), 9);
            Assert.Equal("3.28", level.strFormat(1.0, 0));
            Assert.Equal("0.0328", level.strFormat(0.01, 0));
            Assert.Equal(1.0, level.dReverseConvert(3.280839895, 0), 9);

            // The user's resolution of 0.5 ft rounds 3.28 ft to 3.5 ft.
            level.vSetUserResolution(false, 3, 0.5);
            // The rounded value still prints with two decimals, so 3.5 shows as "3.50".
            Assert.Equal("3.50", level.strFormat(1.0, 0));
        }

        [Fact]
        public void TemperatureWithOffset_AndUnknownUnits()
        {
            MDataType temperature = new MDataType(db_.Connection);
            Assert.True(temperature.bSetConversionType(null, new DataTypeID(ENUM_DATA_TYPE.TEMPERATURE), "degrees Celsius", "degrees Fahrenheit", ""));
            // (100 + 0) * 1 / 0.5556 - (-32) = 212.
            Assert.Equal(212.0, temperature.dConvert(100.0, 1), 6);
            // Back from Celsius to the Fahrenheit source: (100 + 0) * 1 / 0.5556 - (-32) = 212.
            MDataType fahrenheit = new MDataType(db_.Connection);
            Assert.True(fahrenheit.bSetConversionType(null, new DataTypeID(ENUM_DATA_TYPE.TEMPERATURE), "degrees Fahrenheit", "degrees Celsius", ""));
            Assert.Equal(212.0, fahrenheit.dReverseConvert(100.0, 1), 6);

            // Units of another quantity are refused and leave the conversion invalid.
            MDataType wrong = new MDataType(db_.Connection);
            // "cfs" is not a level unit, so the pair is rejected.
            Assert.False(wrong.bSetConversionType(null, new DataTypeID(ENUM_DATA_TYPE.LEVEL), "m", "cfs", ""));
            Assert.False(wrong.bIsValid());
        }
    }
}
