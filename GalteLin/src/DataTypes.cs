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
        /// Several names differ from the enum member they map to, such as PERCENT to
        /// "AnalogPercent" and TOTAL_DISSOLVED_SOLIDS to "TDS", so match on the string
        /// values rather than the enum names. FLAG and FLAG_EVENT both map to "Flag", so the names
        /// are not unique and cannot be reversed into a single enum value. Any data type missing
        /// here makes getName fail for it. Entries keep the enum member's text even where its
        /// spelling differs from the name, such as "N0x" for NOX, so changing a string changes what
        /// is sent.
        /// </summary>
        private static readonly Dictionary<ENUM_DATA_TYPE, string> _names = new Dictionary<ENUM_DATA_TYPE, string> {
    {ENUM_DATA_TYPE.FLOW_RATE,              "FlowRate"},
    {ENUM_DATA_TYPE.LEVEL,                  "Level"},
    {ENUM_DATA_TYPE.RAINFALL,               "Rainfall"},
    {ENUM_DATA_TYPE.CONDUCTIVITY,           "Conductivity"},
    {ENUM_DATA_TYPE.DISSOLVED_OXYGEN,       "DissolvedOxygen"},
    {ENUM_DATA_TYPE.TEMPERATURE,            "Temperature"},
    {ENUM_DATA_TYPE.PH,                     "pH"},
    {ENUM_DATA_TYPE.PERCENT,                "AnalogPercent"},
    {ENUM_DATA_TYPE.VELOCITY,               "Velocity"},
    {ENUM_DATA_TYPE.VOLUME,                 "Volume"},
    {ENUM_DATA_TYPE.TOTAL_DISSOLVED_SOLIDS, "TDS"},
    {ENUM_DATA_TYPE.SALINITY,               "Salinity"},
    {ENUM_DATA_TYPE.PHOSPHATE,              "Phosphate"},
    {ENUM_DATA_TYPE.AMMONIA,                "Ammonia"},
    {ENUM_DATA_TYPE.NITRATE,                "Nitrate"},
    {ENUM_DATA_TYPE.TOC,                    "TOC"},
    {ENUM_DATA_TYPE.COD,                    "COD"},
    {ENUM_DATA_TYPE.TOTAL_SUSPENDED_SOLIDS, "TSS"},
    {ENUM_DATA_TYPE.SLUDGE_INDEX,           "SludgeIndex"},
    {ENUM_DATA_TYPE.SLUDGE_VOLUME,          "SludgeVolume"},
    {ENUM_DATA_TYPE.SAC,                    "SAC"},
    {ENUM_DATA_TYPE.TURBIDITY,              "Turbidity"},
    {ENUM_DATA_TYPE.LOAD,                   "Load"},
    {ENUM_DATA_TYPE.INPUT_VOLTAGE,          "InputVoltage"},
    {ENUM_DATA_TYPE.WIRELESS_SIGNAL,        "WirelessSignal"},
    {ENUM_DATA_TYPE.RAINFALL_INTENSITY,     "RainfallIntensity"},
    {ENUM_DATA_TYPE.SPECIFIC_CONDUCTANCE,   "SpecificConductance"},
    {ENUM_DATA_TYPE.CHLORIDE,               "Chloride"},
    {ENUM_DATA_TYPE.CHLOROPHYLL,            "Chlorophyll"},
    {ENUM_DATA_TYPE.ORP,                    "ORP"},
    {ENUM_DATA_TYPE.AMMONIUM,               "Ammonium"},
    {ENUM_DATA_TYPE.RESISTIVITY,            "Resistivity"},
    {ENUM_DATA_TYPE.PRESSURE,               "Pressure"},
    {ENUM_DATA_TYPE.FLUORESCENCE,           "Fluorescence"},
    {ENUM_DATA_TYPE.TOTAL_DISPLACED_GAS,    "TDG"},
    {ENUM_DATA_TYPE.PHOTOSYNTHESIS_RADIATION, "PR"},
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
    {ENUM_DATA_TYPE.BIOCHEMICAL_OXYGEN_DEMAND, "BOD"},
    {ENUM_DATA_TYPE.WIND_SPEED,             "WindSpeed"},
    {ENUM_DATA_TYPE.WIND_DIRECTION,         "WindDirection"},
    {ENUM_DATA_TYPE.BAROMETRIC_PRESSURE,    "BarometricPressure"},
    {ENUM_DATA_TYPE.RELATIVE_HUMIDITY,      "RelativeHumidity"},
    {ENUM_DATA_TYPE.SOLAR_RADIATION,        "SolarRadiation"},
    {ENUM_DATA_TYPE.OZONE,                  "Ozone"},
    {ENUM_DATA_TYPE.SUSPENDED_PARTICULATES, "SuspendedParticulates"},
    {ENUM_DATA_TYPE.CARBON_MONOXIDE,        "CarbonMonoxide"},
    {ENUM_DATA_TYPE.SULFUR_DIOXIDE,         "SulfurDioxide"},
    {ENUM_DATA_TYPE.NITRIC_OXIDE,           "NitricOxide"},
    {ENUM_DATA_TYPE.NITROGEN_DIOXIDE,       "NitrogenDioxide"},
    {ENUM_DATA_TYPE.NOX,                    "N0x"},
    {ENUM_DATA_TYPE.CHLORINE,               "Chlorine"},
    {ENUM_DATA_TYPE.TOTAL_ORGANIC_CARBON,   "TotalOrganicCarbon"},
    {ENUM_DATA_TYPE.CURRENT,                "Current"},
    {ENUM_DATA_TYPE.GENERIC,                "Generic"},
    {ENUM_DATA_TYPE.ANGLE,                  "Angle"},
    {ENUM_DATA_TYPE.FLAG,                   "Flag"},
    {ENUM_DATA_TYPE.FLAG_EVENT,             "Flag"},
    {ENUM_DATA_TYPE.FREQUENCY,              "Frequency"},
    {ENUM_DATA_TYPE.ELAPSED_TIME,           "ElapsedTime"},
    {ENUM_DATA_TYPE.DEVICE_BATTERY,         "BatteryVoltage"},
    {ENUM_DATA_TYPE.MASS,                   "Mass"},
        };
    }
}
