using LorsaNor;
using System.Collections.Generic;
using System.Linq;

////////////////////////////////////////////////////////////
namespace GalteLin
{
    /** A list of ENUM_DATA_TYPEs mapped to alphabetical string names */
    public static class DataTypes
    {
        /// <summary>
        /// Returns false and an empty name for any data type absent from the table instead of
        /// throwing.
        /// </summary>
        internal static bool getName (ENUM_DATA_TYPE dataType, out string name)
        {
            name = "";
            try {
                name = _names[dataType];
                return true;
            } catch (KeyNotFoundException) {
                return false;
            }
        }

        /// <summary>
        /// Returns a new list on each call, so callers may modify it without affecting the table.
        /// </summary>
        internal static List<ENUM_DATA_TYPE> keys
        {
            get {
                return _names.Keys.ToList();
            }
        }

        /// <summary>
        /// Several names differ from the enum member they map to, such as FLOWVELOCITY to
        /// "Velocity" and TOTAL_SUSPD_SOLIDS to "SpecificConductance", so match on the string
        /// values rather than the enum names. ENUM_1_4 and ENUM_5 both map to "Flag", so the names
        /// are not unique and cannot be reversed into a single enum value. Any data type missing
        /// here makes getName fail for it. Entries keep the enum member's text even where its
        /// spelling differs from the name, such as "N0x" for NOX, so changing a string changes what
        /// is sent.
        /// </summary>
        private static readonly Dictionary<ENUM_DATA_TYPE, string> _names = new Dictionary<ENUM_DATA_TYPE, string> {
    {ENUM_DATA_TYPE.FLOWRATE,               "FlowRate"},
    {ENUM_DATA_TYPE.LEVEL,                  "Level"},
    {ENUM_DATA_TYPE.RAINFALL,               "Rainfall"},
    {ENUM_DATA_TYPE.CONDUCTIVITY,           "Conductivity"},
    {ENUM_DATA_TYPE.DISSOLVED_O2,           "DissolvedOxygen"},
    {ENUM_DATA_TYPE.TEMPERATURE,            "Temperature"},
    {ENUM_DATA_TYPE.PH,                     "pH"},
    {ENUM_DATA_TYPE.ANALOG_PCT,             "AnalogPercent"},
    {ENUM_DATA_TYPE.FLOWVELOCITY,           "Velocity"},
    {ENUM_DATA_TYPE.FLOWVOLUME,             "Volume"},
    {ENUM_DATA_TYPE.TDS,                    "TDS"},
    {ENUM_DATA_TYPE.SALINITY,               "Salinity"},
    {ENUM_DATA_TYPE.PHOSPHATES,             "Phosphate"},
    {ENUM_DATA_TYPE.AMMONIA,                "Ammonia"},
    {ENUM_DATA_TYPE.NITRATES,               "Nitrate"},
    {ENUM_DATA_TYPE.TOC,                    "TOC"},
    {ENUM_DATA_TYPE.COD,                    "COD"},
    {ENUM_DATA_TYPE.TSS,                    "TSS"},
    {ENUM_DATA_TYPE.SLUDGE_INDEX,           "SludgeIndex"},
    {ENUM_DATA_TYPE.SLUDGE_VOLUME,          "SludgeVolume"},
    {ENUM_DATA_TYPE.SAC,                    "SAC"},
    {ENUM_DATA_TYPE.TURBIDITY,              "Turbidity"},
    {ENUM_DATA_TYPE.LOAD,                   "Load"},
    {ENUM_DATA_TYPE.VOLTAGE,                "InputVoltage"},
    {ENUM_DATA_TYPE.SIGNAL,                 "WirelessSignal"},
    {ENUM_DATA_TYPE.RAINFALLINTENSITY,      "RainfallIntensity"},
    {ENUM_DATA_TYPE.TOTAL_SUSPD_SOLIDS,     "SpecificConductance"},
    {ENUM_DATA_TYPE.CHLORIDE,               "Chloride"},
    {ENUM_DATA_TYPE.CHLOROPHYLL,            "Chlorophyll"},
    {ENUM_DATA_TYPE.ORP,                    "ORP"},
    {ENUM_DATA_TYPE.AMMONIUM,               "Ammonium"},
    {ENUM_DATA_TYPE.RESISTIVITY,            "Resistivity"},
    {ENUM_DATA_TYPE.PRESSURE,               "Pressure"},
    {ENUM_DATA_TYPE.FLUOROMETRIC,           "Fluorescence"},
    {ENUM_DATA_TYPE.TDG,                    "TDG"},
    {ENUM_DATA_TYPE.POLYMER_RATE,           "PR"},
    {ENUM_DATA_TYPE.TRANSMISSIVITY,         "Transmissivity"},
    {ENUM_DATA_TYPE.COLOR,                  "Color"},
    {ENUM_DATA_TYPE.ALKALINITY,             "Alkalinity"},
    {ENUM_DATA_TYPE.SODIUM,                 "Sodium"},
    {ENUM_DATA_TYPE.POTASSIUM,              "Potassium"},
    {ENUM_DATA_TYPE.MANGANESE,              "Manganese"},
    {ENUM_DATA_TYPE.CALCIUM,                "Calcium"},
    {ENUM_DATA_TYPE.MAGNESIUM,              "Magnesium"},
    {ENUM_DATA_TYPE.LEAD,                   "Lead"},
    {ENUM_DATA_TYPE.MERCURY,                "Mercury"},
    {ENUM_DATA_TYPE.BOD,                    "BOD"},
    {ENUM_DATA_TYPE.WINDSPEED,              "WindSpeed"},
    {ENUM_DATA_TYPE.WINDDIRECTION,          "WindDirection"},
    {ENUM_DATA_TYPE.BAROMETRICPRESSURE,     "BarometricPressure"},
    {ENUM_DATA_TYPE.RELATIVEHUMIDITY,       "RelativeHumidity"},
    {ENUM_DATA_TYPE.SOLARRADIATION,         "SolarRadiation"},
    {ENUM_DATA_TYPE.OZONE,                  "Ozone"},
    {ENUM_DATA_TYPE.SUSPENDEDPARTICULATES,  "SuspendedParticulates"},
    {ENUM_DATA_TYPE.CARBONMONOXIDE,         "CarbonMonoxide"},
    {ENUM_DATA_TYPE.SULFURDIOXIDE,          "SulfurDioxide"},
    {ENUM_DATA_TYPE.NITRICOXIDE,            "NitricOxide"},
    {ENUM_DATA_TYPE.NITROGENDIOXIDE,        "NitrogenDioxide"},
    {ENUM_DATA_TYPE.NOX,                    "N0x"},
    {ENUM_DATA_TYPE.CHLORINE,               "Chlorine"},
    {ENUM_DATA_TYPE.TOTALORGANICCARBON,     "TotalOrganicCarbon"},
    {ENUM_DATA_TYPE.CURRENT,                "Current"},
    {ENUM_DATA_TYPE.GENERIC,                "Generic"},
    {ENUM_DATA_TYPE.ANGLE,                  "Angle"},
    {ENUM_DATA_TYPE.ENUM_1_4,               "Flag"},
    {ENUM_DATA_TYPE.ENUM_5,                 "Flag"},
    {ENUM_DATA_TYPE.FREQUENCY,              "Frequency"},
    {ENUM_DATA_TYPE.ELAPSED_TIME,           "ElapsedTime"},
    {ENUM_DATA_TYPE.BATTERYVOLTAGE,         "BatteryVoltage"},
    {ENUM_DATA_TYPE.MASS,                   "Mass"},
        };
    }
}
