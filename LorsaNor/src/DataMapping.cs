/*
 * Builds and serves a table that ties measurement data types to their units: the data type record,
 * the standard unit the database stores it in, and the multiplier and offset that take a device's
 * native unit to that standard unit. Initialize has to run before the lookups return anything. It
 * clears the dictionary and calls Populate for a fixed list of data types, each with a device unit
 * label. Populate reads the lookup tables through CLookUps inside the caller's transaction. The
 * instance lookups then reach the same entries by data type, by device port type and sub type, or
 * by sensor sub qualifier. One of them also swaps the display label for a numbered channel.
 * GetSubQualByDataTypeID maps in the reverse direction and uses no instance state.
 */
using System;
using System.Collections.Generic;
using Utility;
using System.Data.SQLite;

namespace LorsaNor
{
    /// <summary>
    /// Keeps its resolved mappings per instance. The connection inherited from DataAccessBase is
    /// only used while Initialize runs; afterwards the lookups read the dictionary alone.
    /// </summary>
    public class DataMapping : DataAccessBase
    {
        /// <summary>
        /// Hands the connection to DataAccessBase. Populate later gives the inherited conn to
        /// CLookUps, so this connection must reach the tables that hold data types and units.
        /// </summary>
        public DataMapping(IDatabaseConnection conn)
            : base(conn)
        {
        }


        // we need a database to perform lookups..
        // so we have to create an in-memory SQLite database
        public DataMapping()
            : base(new DatabaseManagement().CreateInMemorySQLiteDatabase(LorsaNor.Populate.FULL))
        {
        }

        /// <summary>
        /// Keyed by data type, with one DataMappingDef for each type that Populate resolved. It
        /// stays empty until Initialize runs. Most GetDataMapping methods read it through the
        /// indexer, so a type whose Populate failed makes them throw KeyNotFoundException instead
        /// of returning false.
        /// </summary>
        Dictionary<ENUM_DATA_TYPE, DataMappingDef> dataMapping = new Dictionary<ENUM_DATA_TYPE, DataMappingDef>();

        /// <summary>
        /// Resolves one data type through three lookups, each feeding the next. The data type row
        /// gives the Elnono quantity id; that id gives the standard unit and its generic quantity
        /// id; the generic quantity id plus the device unit label gives the device unit and its
        /// conversion. If either of the first two lookups fails, it returns false and adds nothing.
        /// If the third fails, the entry is still added, with an identity conversion. Example:
        /// FLOW_RATE with "cfs" ends up with the database unit label from step two and the
        /// multiplier and offset stored on the matching "cfs" unit row.
        /// </summary>
        bool Populate(IDatabaseTransaction trans, ENUM_DATA_TYPE dataTypeID, string deviceUnitsOfMeasure)
        {
            // A new CLookUps is created on every call over the inherited connection, and each
            // query below runs inside the caller's transaction trans.
            CLookUps cLkup = new CLookUps(conn);

            // The entry starts with the caller's device unit label. The third lookup may replace
            // it with the table's own abbreviation.
            DataMappingDef d = new DataMappingDef();
            d.dataTypeID = dataTypeID;
            d.deviceUnitsOfMeasureLabel = deviceUnitsOfMeasure;

            DataTypeDef dt = new DataTypeDef();
            // The enum's underlying value is used directly as the database id of the data type, so
            // enum values and table ids have to agree for the lookup to find a row.
            dt.id = new DataTypeID(Convert.ToInt64(d.dataTypeID));

            // dt is passed by ref and filled from the row found. On failure the method leaves
            // before touching the dictionary, so the type is simply absent afterwards.
            if (!cLkup.FindDataType(trans, ref dt, true))
            {
                Logger.LogError("LorsaNor.DataMapping.Populate(): Cannot find data type with id " + dt.id.ToString());
                return false;
            }

            // Copies what later steps and callers need from the data type row. The Elnono quantity
            // id drives the next lookup; the label, type and id are carried on the entry.
            d.elnonoQuantityID_ = dt.elnonoQuantityID_;
            d.dataTypeLabel = dt.dataLabel;
            d._type = dt.type_;
            d._id = dt.id;

            CDataUnitDataEx du = new CDataUnitDataEx();
            // The standard unit for the quantity is the unit stored in the database. Without it
            // there is nothing to convert to, so this failure also returns false.
            if (!cLkup.FindStandardDataUnitOnElnonoQuantityID(trans, d.elnonoQuantityID_, ref du))
            {
                Logger.LogError("LorsaNor.DataMapping.Populate(): Cannot standard data unit for Elnono quantity id " + d.elnonoQuantityID_.ToString());
                return false;
            }

            // The generic quantity id limits the next search to units of the same quantity, and
            // the abbreviated name of the standard unit becomes the database unit label.
            d.genericQuantityID_ = du.m_nGenericQuantityID;
            d.databaseUnitsOfMeasureLabel = du.m_strAbbrUnitsName;

            CDataUnitDataEx du2 = new CDataUnitDataEx();
            // Searches for the device unit by label among the units of that generic quantity.
            // Whether the label matches decides between the two branches below.
            if (!cLkup.FindDataUnit(trans, d.genericQuantityID_, d.deviceUnitsOfMeasureLabel, ref du2))
            {
                Logger.LogError("LorsaNor.DataMapping.Populate(): Cannot find data unit for generic quantity id " + d.genericQuantityID_.ToString());
                // When the device unit is not found, the caller's label is kept as given.
                // Multiplier 1 and offset 0 then make device values pass through as if already in
                // the database unit.
                d.deviceToDatabaseMultiplier = 1D;
                d.deviceToDatabaseOffset = 0D;
            }
            else
            {
                // On a match, the label becomes the table's abbreviation, and the row's
                // standard-unit multiplier and offset become the device-to-database conversion.
                d.deviceUnitsOfMeasureLabel = du2.m_strAbbrUnitsName;
                d.deviceToDatabaseMultiplier = du2.m_dStdUnitMultiplier;
                d.deviceToDatabaseOffset = du2.m_dStdUnitOffset;
            }

            // Dictionary.Add throws ArgumentException if the key is already present. Initialize
            // clears the dictionary before calling Populate, so a repeated Initialize does not
            // trip over keys from the previous run.
            dataMapping.Add(d.dataTypeID, d);

            return true;
        }

        /// <summary>
        /// Rebuilds the table from scratch, pairing each listed data type with the device unit
        /// label used for it. rainfallUnits only affects RAINFALL: RAINFALL_UNITS_P01_INCHES
        /// selects "in", and any other value selects "mm". The transaction must belong to the same
        /// connection that Populate queries through.
        /// </summary>
        public bool Initialize(IDatabaseTransaction trans, ENUM_RAINFALL_UNITS_EX rainfallUnits)
        {
            // Clearing first means no entry from an earlier call lingers, and Add in Populate
            // never meets a key left over from that call.
            dataMapping.Clear();

            // The calls are joined with the non-short-circuit & rather than &&, so every Populate
            // runs even after one fails, and every type that can be resolved is still loaded. With
            // && the first failure would skip all later types. The whole expression is true only
            // when every call succeeded.
            if(!(Populate(trans, ENUM_DATA_TYPE.FLOW_RATE, "cfs") &
               Populate(trans, ENUM_DATA_TYPE.LEVEL, "m") &
               Populate(trans, ENUM_DATA_TYPE.RAINFALL, rainfallUnits == ENUM_RAINFALL_UNITS_EX.RAINFALL_UNITS_P01_INCHES ? "in" : "mm") &
               Populate(trans, ENUM_DATA_TYPE.CONDUCTIVITY, "uS/cm") &
               Populate(trans, ENUM_DATA_TYPE.DISSOLVED_OXYGEN, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.TEMPERATURE, "\u00B0C") &
               Populate(trans, ENUM_DATA_TYPE.PH, "pH") &
               Populate(trans, ENUM_DATA_TYPE.PERCENT, "%") &
               Populate(trans, ENUM_DATA_TYPE.EVENT, "none") &
               Populate(trans, ENUM_DATA_TYPE.VELOCITY, "ft/s") &
               Populate(trans, ENUM_DATA_TYPE.VOLUME, "cf") &
               Populate(trans, ENUM_DATA_TYPE.TOTAL_DISSOLVED_SOLIDS, "g/l") &
               Populate(trans, ENUM_DATA_TYPE.SALINITY, "ppt") &
               Populate(trans, ENUM_DATA_TYPE.PHOSPHATE, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.AMMONIA, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.NITRATE, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.TOC, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.COD, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.TOTAL_SUSPENDED_SOLIDS, "ml/l") &
               Populate(trans, ENUM_DATA_TYPE.SLUDGE_INDEX, "ml/g") &
               Populate(trans, ENUM_DATA_TYPE.SLUDGE_VOLUME, "ml/l") &
               Populate(trans, ENUM_DATA_TYPE.SAC, "1/m") &
               Populate(trans, ENUM_DATA_TYPE.TURBIDITY, "NTU") &
               Populate(trans, ENUM_DATA_TYPE.LOAD, "Kg/h") &
               Populate(trans, ENUM_DATA_TYPE.INPUT_VOLTAGE, "volts") &
               Populate(trans, ENUM_DATA_TYPE.WIRELESS_SIGNAL, "percent") &
               Populate(trans, ENUM_DATA_TYPE.RAINFALL_INTENSITY, "meters/hour") &
               Populate(trans, ENUM_DATA_TYPE.SAMPLE_EVENT, "SU") &
               Populate(trans, ENUM_DATA_TYPE.SPECIFIC_CONDUCTANCE, "uS/cm") &
               Populate(trans, ENUM_DATA_TYPE.CHLORIDE, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.CHLOROPHYLL, "ug/l") &
               Populate(trans, ENUM_DATA_TYPE.ORP, "mV") &
               Populate(trans, ENUM_DATA_TYPE.AMMONIUM, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.RESISTIVITY, "Ohm-meter") &
               Populate(trans, ENUM_DATA_TYPE.PRESSURE, "Pa") &
               Populate(trans, ENUM_DATA_TYPE.FLUORESCENCE, "RFU") &
               Populate(trans, ENUM_DATA_TYPE.TOTAL_DISPLACED_GAS, "m3") &
               Populate(trans, ENUM_DATA_TYPE.PHOTOSYNTHESIS_RADIATION, "W/m2") &
               Populate(trans, ENUM_DATA_TYPE.TRANSMISSIVITY, "m2/day") &
               Populate(trans, ENUM_DATA_TYPE.COLOR, "HU") &
               Populate(trans, ENUM_DATA_TYPE.ALKALINITY, "mEq/L") &
               Populate(trans, ENUM_DATA_TYPE.SODIUM, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.POTASSIUM, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.MANGANESE, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.CALCIUM, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.MAGNESIUM, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.LEAD, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.MERCURY, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.BIOCHEMICAL_OXYGEN_DEMAND, "mg/l") &
               Populate(trans, ENUM_DATA_TYPE.WIND_SPEED, "m/s") &
               Populate(trans, ENUM_DATA_TYPE.WIND_DIRECTION, "°") &
               Populate(trans, ENUM_DATA_TYPE.BAROMETRIC_PRESSURE, "bar") &
               Populate(trans, ENUM_DATA_TYPE.RELATIVE_HUMIDITY, "percent") &
               Populate(trans, ENUM_DATA_TYPE.SOLAR_RADIATION, "W/m2") &
               Populate(trans, ENUM_DATA_TYPE.OZONE, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.SUSPENDED_PARTICULATES, "ug/m3") &
               Populate(trans, ENUM_DATA_TYPE.CARBON_MONOXIDE, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.SULFUR_DIOXIDE, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.NITRIC_OXIDE, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.NITROGEN_DIOXIDE, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.NOX, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.CHLORINE, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.TOTAL_ORGANIC_CARBON, "ppm") &
               Populate(trans, ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT, "PRU") &
               Populate(trans, ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT, "SRU") &
               Populate(trans, ENUM_DATA_TYPE.HISTORY_EVENT, "HU") &
               Populate(trans, ENUM_DATA_TYPE.DIAGNOSTIC_EVENT, "DU") &
               Populate(trans, ENUM_DATA_TYPE.CURRENT, "A") &
               Populate(trans, ENUM_DATA_TYPE.GENERIC, "Gen") &
               Populate(trans, ENUM_DATA_TYPE.ANGLE, "Deg") &
               Populate(trans, ENUM_DATA_TYPE.FLAG, "Flag") &
               Populate(trans, ENUM_DATA_TYPE.FREQUENCY, "Hz") &
               Populate(trans, ENUM_DATA_TYPE.ELAPSED_TIME, "s") &
               Populate(trans, ENUM_DATA_TYPE.DEVICE_BATTERY, "volts") &
               Populate(trans, ENUM_DATA_TYPE.FLAG_EVENT, "Flag Event") &
               Populate(trans, ENUM_DATA_TYPE.MASS, "Kg"))
              )
            {
                // A single line is logged however many types failed. Populate has already logged
                // which lookup failed and for which id.
                Logger.LogError("DataMapping.Initialize() not successful");
            }

            // The result is true whether or not every type loaded. A caller finds out that a type
            // is missing only when a lookup for it returns false or throws.
            return true;
        }

        /// <summary>
        /// Maps a device port type, and for some port types a sub type, to a loaded entry. It
        /// returns false and leaves d as passed in when the port type has no case, or when its sub
        /// type matches none of the listed values. Matched cases use the dictionary indexer, so a
        /// type that Initialize could not load throws KeyNotFoundException.
        /// </summary>
        public bool GetDataMappingByPort(int portType, int portSubType, ref DataMappingDef d)
        {
            // portType is a plain int compared with ENUM_PORT_TYPE values cast to int, so an
            // out-of-range number just matches no case.
            switch (portType)
            {
                case (int)ENUM_PORT_TYPE.LEVEL:
                    d = dataMapping[ENUM_DATA_TYPE.LEVEL];
                    return true;
                case (int)ENUM_PORT_TYPE.EVENT:
                    // EVENT ports need the sub type: 0 gives the sample event entry and 1 gives
                    // rainfall. Any other sub type reaches the break and ends in false.
                    switch (portSubType)
                    {
                        case 0:
                            d = dataMapping[ENUM_DATA_TYPE.SAMPLE_EVENT];
                            return true;
                        case 1:
                            d = dataMapping[ENUM_DATA_TYPE.RAINFALL];
                            return true;
                    }
                    break;
                case (int)ENUM_PORT_TYPE.FLOW:
                    d = dataMapping[ENUM_DATA_TYPE.FLOW_RATE];
                    return true;
                case (int)ENUM_PORT_TYPE.VELOCITY:
                    d = dataMapping[ENUM_DATA_TYPE.VELOCITY];
                    return true;
                case (int)ENUM_PORT_TYPE.TEMP:
                    d = dataMapping[ENUM_DATA_TYPE.TEMPERATURE];
                    return true;
                case (int)ENUM_PORT_TYPE.DO:
                    d = dataMapping[ENUM_DATA_TYPE.DISSOLVED_OXYGEN];
                    return true;
                case (int)ENUM_PORT_TYPE.PH:
                    d = dataMapping[ENUM_DATA_TYPE.PH];
                    return true;
                case (int)ENUM_PORT_TYPE.CONDUCTIVITY:
                    // Sub types 0 and 6 share the conductivity entry. Any sub type other than 0, 6
                    // and 7 returns false.
                    switch (portSubType)
                    {
                        case 0:
                        case 6:
                            d = dataMapping[ENUM_DATA_TYPE.CONDUCTIVITY];
                            return true;
                        case 7: // Specific Conductance
                            d = dataMapping[ENUM_DATA_TYPE.SPECIFIC_CONDUCTANCE];
                            return true;
                    }
                    break;
                case (int)ENUM_PORT_TYPE.VOLUME:
                    d = dataMapping[ENUM_DATA_TYPE.VOLUME];
                    return true;
                case (int)ENUM_PORT_TYPE.PERCENT:
                    d = dataMapping[ENUM_DATA_TYPE.PERCENT];
                    return true;
                case (int)ENUM_PORT_TYPE.NH4N: // Concentration Port
                    // The sub types here are not contiguous. 0 and 6 both give LEVEL, 2 and 7 both
                    // give total dissolved solids, and 3, 4, 5, 8 and anything above 15 have no
                    // case, so they return false.
                    switch (portSubType)
                    {
                        case 0:
                            d = dataMapping[ENUM_DATA_TYPE.LEVEL];
                            return true;
                        case 1:
                            d = dataMapping[ENUM_DATA_TYPE.SALINITY];
                            return true;
                        case 2:
                            d = dataMapping[ENUM_DATA_TYPE.TOTAL_DISSOLVED_SOLIDS];
                            return true;
                        case 6:
                            d = dataMapping[ENUM_DATA_TYPE.LEVEL];
                            return true;
                        case 7:
                            d = dataMapping[ENUM_DATA_TYPE.TOTAL_DISSOLVED_SOLIDS];
                            return true;
                        case 9:
                            d = dataMapping[ENUM_DATA_TYPE.ORP];
                            return true;
                        case 10:
                            d = dataMapping[ENUM_DATA_TYPE.AMMONIUM];
                            return true;
                        case 11:
                            d = dataMapping[ENUM_DATA_TYPE.AMMONIA];
                            return true;
                        case 12:
                            d = dataMapping[ENUM_DATA_TYPE.NITRATE];
                            return true;
                        case 13:
                            d = dataMapping[ENUM_DATA_TYPE.TURBIDITY];
                            return true;
                        case 14:
                            d = dataMapping[ENUM_DATA_TYPE.CHLORIDE];
                            return true;
                        case 15:
                            d = dataMapping[ENUM_DATA_TYPE.CHLOROPHYLL];
                            return true;
                    }
                    break;
                case (int)ENUM_PORT_TYPE.RAINFALL:
                    d = dataMapping[ENUM_DATA_TYPE.RAINFALL];
                    return true;
            }
            // Reached for port types without a case and for unmatched sub types of the EVENT,
            // CONDUCTIVITY and NH4N ports.
            return false;
        }

        /// <summary>
        /// The only instance lookup that checks ContainsKey before indexing. A type left out by a
        /// partly failed Initialize gives false here instead of an exception.
        /// </summary>
        public bool GetDataMappingByEnum(ENUM_DATA_TYPE dt, ref DataMappingDef d)
        {
            if (dataMapping.ContainsKey(dt))
            {
                d = dataMapping[dt];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits a packed port sub type into the two arguments of GetDataMappingByPort. The low 8
        /// bits are the port type and the bits above them are the sub type. Example: a value of
        /// 0x0702 becomes port type 2 and sub type 7.
        /// </summary>
        public bool GetDataMappingByPortSubtype(ENUM_PORT_SUBTYPE s, ref DataMappingDef d)
        {
            // Convert.ToInt32 reads the enum's underlying value, which is then taken apart with
            // the mask and shift below.
            int portSubtype = Convert.ToInt32(s);
            return GetDataMappingByPort(portSubtype & 0x000000FF, portSubtype >> 8, ref d);
        }

        /// <summary>
        /// Starts from the sub qualifier's entry. For some sub qualifiers it then replaces
        /// dataTypeLabel with a channel label chosen by identifier; identifiers without a case keep
        /// the label loaded from the database. Units and conversion factors always stay those of
        /// the base entry. Returns false only when GetDataMappingBySubQual does.
        /// </summary>
        public bool GetDataMappingBySubQualAndIdentifier(ENUM_SUB_QUAL s, byte identifier, ref DataMappingDef d)
        {
            // d is filled here first, and the blocks below only rewrite its label, so a failed
            // base lookup ends the method before any label logic runs.
            if (!GetDataMappingBySubQual(s, ref d))
                return false;

            // On a flow sensor only identifier 1 changes the label, to the second flow rate label.
            // Every other identifier keeps the base label.
            if (s == ENUM_SUB_QUAL.FLOW_SENSOR && identifier == 1)
            {
                d.dataTypeLabel = BrasaVia.FLStrings.DT_FlowRate2;
            }

            // Level identifiers 1 to 4 each pick a named label. Identifier 0 and values above 4
            // keep the base label.
            if (s == ENUM_SUB_QUAL.LEVEL_SENSOR)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_LevelCorrected;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Distance;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Ultrasonic;
                        break;
                    case 4:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_AutoZeroBubbler;
                        break;
                }
            }

            // Temperature identifiers 1 to 4 pick distinct labels. DT_LaserDiode here is the same
            // label that CURRENT identifier 2 uses below.
            if (s == ENUM_SUB_QUAL.TEMP_SENSOR)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_TemperatureCorrected;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_AirTemperature;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_ElectronicsCase;
                        break;
                    case 4:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_LaserDiode;
                        break;
                }
            }

            // This test compares underlying integers, so it matches every sub qualifier whose
            // value lies from FFT_1_SENSOR to FFT_4_SENSOR inclusive. What it covers therefore
            // depends on how those enum members are numbered.
            if ((int)s >= (int)ENUM_SUB_QUAL.FFT_1_SENSOR && (int)s <= (int)ENUM_SUB_QUAL.FFT_4_SENSOR)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocitySpectrum;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocitySpectrumRatio;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocitySignal;
                        break;
                    case 4:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Quality;
                        break;
                    case 5:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_PumpDutyCycle;
                        break;
                }
            }


            // Velocity has only identifiers 1 and 2; other identifiers keep the base velocity
            // label.
            if (s == ENUM_SUB_QUAL.VELOCITY_SENSOR)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocityCorrected;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocityAbsoluteRSV;
                        break;
                }
            }

            // Identifier 1 on a volume sensor takes the second total flow label. Other identifiers
            // keep the base label.
            if (s == ENUM_SUB_QUAL.VOLUME_SENSOR && identifier == 1)
            {
                d.dataTypeLabel = BrasaVia.FLStrings.DT_TotalFlow2;
            }

            // Voltage identifiers 1 to 3 pick a label. DT_Charge is also used by CURRENT
            // identifier 4.
            if (s == ENUM_SUB_QUAL.VOLTAGE_SENSOR)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Differential;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Sense;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Charge;
                        break;
                }
            }

            // Wireless power identifiers 2 to 6 give the same labels that the FFT block gives for
            // 1 to 5, and identifier 1 takes the ultrasonic label.
            if (s == ENUM_SUB_QUAL.WIRELESS_POWER)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Ultrasonic;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocitySpectrum;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocitySpectrumRatio;
                        break;
                    case 4:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_VelocitySignal;
                        break;
                    case 5:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Quality;
                        break;
                    case 6:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_PumpDutyCycle;
                        break;
                }
            }

            // Pressure and relative humidity use the same three labels for identifiers 0, 1 and 2.
            // Unlike most blocks above, identifier 0 names a channel here instead of keeping the
            // base label.
            if (s == ENUM_SUB_QUAL.PRESSURE_SENSOR)
            {
                switch (identifier)
                {
                    case 0:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Case;
                        break;
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Reference;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_BubbleAir;
                        break;
                }
            }

            if (s == ENUM_SUB_QUAL.RELATIVE_HUMIDITY_SENSOR)
            {
                switch (identifier)
                {
                    case 0:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Case;
                        break;
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Reference;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_BubbleAir;
                        break;
                }
            }

            // Current identifiers 1 to 4 pick a label. Two of them, DT_LaserDiode and DT_Charge,
            // repeat labels used by the temperature and voltage blocks.
            if (s == ENUM_SUB_QUAL.CURRENT)
            {
                switch (identifier)
                {
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_DifferentialCurrent;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_LaserDiode;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Board;
                        break;
                    case 4:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Charge;
                        break;
                }
            }

            // Generic identifiers 0 to 5 each select a label. The data type and units stay those
            // of the GENERIC entry.
            if (s == ENUM_SUB_QUAL.GENERIC)
            {
                switch (identifier)
                {
                    case 0:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Count;
                        break;
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_RealData;
                        break;
                    case 2:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_ImaginaryData;
                        break;
                    case 3:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_FFTAmplitude;
                        break;
                    case 4:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_RSVFlowDirection;
                        break;
                    case 5:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_Powered;
                        break;
                }
            }

            // For ANGLE, identifier 0 selects the Y axis label and 1 the X axis label. Any other
            // identifier keeps the base label.
            if (s == ENUM_SUB_QUAL.ANGLE)
            {
                switch (identifier)
                {
                    case 0:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_YAxis;
                        break;
                    case 1:
                        d.dataTypeLabel = BrasaVia.FLStrings.DT_XAxis;
                        break;
                }
            }

            // True even when no block matched; d then holds the base entry with its label
            // unchanged.
            return true;
        }
		
        /// <summary>
        /// Maps a sensor sub qualifier to its loaded entry, and several sub qualifiers share one
        /// data type. Sub qualifiers without a case return false. Matched ones use the indexer,
        /// which throws KeyNotFoundException if Initialize did not load that type.
        /// </summary>
        public bool GetDataMappingBySubQual(ENUM_SUB_QUAL s, ref DataMappingDef d)
        {
            switch (s)
            {
                case ENUM_SUB_QUAL.LEVEL_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.LEVEL];
                    return true;
                case ENUM_SUB_QUAL.VELOCITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.VELOCITY];
                    return true;
                case ENUM_SUB_QUAL.FLOW_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.FLOW_RATE];
                    return true;
                // AV_FLOW_SENSOR and HA_HB_FLOW_SENSOR reuse the FLOW_RATE entry.
                // GetSubQualByDataTypeID therefore cannot recover them and maps FLOW_RATE back to
                // FLOW_SENSOR.
                case ENUM_SUB_QUAL.AV_FLOW_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.FLOW_RATE];
                    return true;
                case ENUM_SUB_QUAL.HA_HB_FLOW_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.FLOW_RATE];
                    return true;
                case ENUM_SUB_QUAL.PH_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.PH];
                    return true;
                case ENUM_SUB_QUAL.TEMP_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TEMPERATURE];
                    return true;
                case ENUM_SUB_QUAL.VOLUME_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.VOLUME];
                    return true;
                case ENUM_SUB_QUAL.VOLTAGE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.INPUT_VOLTAGE];
                    return true;
                // The concentration sensor reads as PERCENT, the same entry that the sixteen
                // analog outputs below use.
                case ENUM_SUB_QUAL.CONCENTRATION_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.PERCENT];
                    return true;
                case ENUM_SUB_QUAL.PO4_P_CONC_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.PHOSPHATE];
                    return true;
                case ENUM_SUB_QUAL.NH4_N_CONC_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.AMMONIUM];
                    return true;
                case ENUM_SUB_QUAL.NO3_N_CONC_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.NITRATE];
                    return true;
                case ENUM_SUB_QUAL.SAC_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SAC];
                    return true;
                case ENUM_SUB_QUAL.COD_CONC_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.COD];
                    return true;
                case ENUM_SUB_QUAL.TOC_CONC_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TOC];
                    return true;
                case ENUM_SUB_QUAL.RAIN_GAUGE:
                    d = dataMapping[ENUM_DATA_TYPE.RAINFALL];
                    return true;
                case ENUM_SUB_QUAL.SLUDGE_VOLUME_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SLUDGE_VOLUME];
                    return true;
                case ENUM_SUB_QUAL.SLUDGE_INDEX_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SLUDGE_INDEX];
                    return true;
                case ENUM_SUB_QUAL.TOTAL_SOLIDS_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TOTAL_SUSPENDED_SOLIDS];
                    return true;
                case ENUM_SUB_QUAL.TURBIDITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TURBIDITY];
                    return true;
                case ENUM_SUB_QUAL.LOAD_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.LOAD];
                    return true;
                case ENUM_SUB_QUAL.WIRELESS_POWER:
                    d = dataMapping[ENUM_DATA_TYPE.WIRELESS_SIGNAL];
                    return true;
                case ENUM_SUB_QUAL.CONDUCTIVITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.CONDUCTIVITY];
                    return true;
                case ENUM_SUB_QUAL.DISSOLVED_O2_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.DISSOLVED_OXYGEN];
                    return true;
                case ENUM_SUB_QUAL.TDS_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TOTAL_DISSOLVED_SOLIDS];
                    return true;
                case ENUM_SUB_QUAL.SALINITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SALINITY];
                    return true;
                case ENUM_SUB_QUAL.AMMONIA_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.AMMONIA];
                    return true;
                case ENUM_SUB_QUAL.RAINFALL_INTENSITY:
                    d = dataMapping[ENUM_DATA_TYPE.RAINFALL_INTENSITY];
                    return true;
                case ENUM_SUB_QUAL.SPECIFIC_COND_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SPECIFIC_CONDUCTANCE];
                    return true;
                case ENUM_SUB_QUAL.CHLORIDE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.CHLORIDE];
                    return true;
                case ENUM_SUB_QUAL.CHLOROPHYLL_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.CHLOROPHYLL];
                    return true;
                case ENUM_SUB_QUAL.ORP_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.ORP];
                    return true;
                // All sixteen analog outputs share the PERCENT entry. The reverse mapping returns
                // ANALOG_4_20_OUT_1 for PERCENT, so the output number cannot be recovered from the
                // data type.
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_1:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_2:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_3:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_4:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_5:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_6:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_7:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_8:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_9:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_10:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_11:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_12:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_13:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_14:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_15:
                case ENUM_SUB_QUAL.ANALOG_4_20_OUT_16:
                    d = dataMapping[ENUM_DATA_TYPE.PERCENT];
                    return true;
                case ENUM_SUB_QUAL.SAMPLER_EVENT:
                    d = dataMapping[ENUM_DATA_TYPE.SAMPLE_EVENT];
                    return true;
                case ENUM_SUB_QUAL.RESISTIVITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.RESISTIVITY];
                    return true;
                case ENUM_SUB_QUAL.PRESSURE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.PRESSURE];
                    return true;
                case ENUM_SUB_QUAL.FLUORESCENCE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.FLUORESCENCE];
                    return true;
                case ENUM_SUB_QUAL.TOTAL_DISPLACED_GAS_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TOTAL_DISPLACED_GAS];
                    return true;
                case ENUM_SUB_QUAL.PHOTOSYNTHESIS_RADIATION_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.PHOTOSYNTHESIS_RADIATION];
                    return true;
                case ENUM_SUB_QUAL.TRANSMISSIVITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TRANSMISSIVITY];
                    return true;
                case ENUM_SUB_QUAL.COLOR_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.COLOR];
                    return true;
                case ENUM_SUB_QUAL.ALKALINITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.ALKALINITY];
                    return true;
                case ENUM_SUB_QUAL.SODIUM_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SODIUM];
                    return true;
                case ENUM_SUB_QUAL.POTASSIUM_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.POTASSIUM];
                    return true;
                case ENUM_SUB_QUAL.MANGANESE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.MANGANESE];
                    return true;
                case ENUM_SUB_QUAL.CALCIUM_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.CALCIUM];
                    return true;
                case ENUM_SUB_QUAL.MAGNESIUM_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.MAGNESIUM];
                    return true;
                case ENUM_SUB_QUAL.LEAD_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.LEAD];
                    return true;
                case ENUM_SUB_QUAL.MERCURY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.MERCURY];
                    return true;
                case ENUM_SUB_QUAL.BIOCHEMICAL_OXYGEN_DEMAND_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.BIOCHEMICAL_OXYGEN_DEMAND];
                    return true;
                case ENUM_SUB_QUAL.WIND_SPEED_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.WIND_SPEED];
                    return true;
                case ENUM_SUB_QUAL.WIND_DIRECTION_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.WIND_DIRECTION];
                    return true;
                case ENUM_SUB_QUAL.BAROMETRIC_PRESSURE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.BAROMETRIC_PRESSURE];
                    return true;
                case ENUM_SUB_QUAL.RELATIVE_HUMIDITY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.RELATIVE_HUMIDITY];
                    return true;
                case ENUM_SUB_QUAL.SOLAR_RADIATION_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SOLAR_RADIATION];
                    return true;
                case ENUM_SUB_QUAL.OZONE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.OZONE];
                    return true;
                case ENUM_SUB_QUAL.SUSPENDED_PARTICULATES_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SUSPENDED_PARTICULATES];
                    return true;
                case ENUM_SUB_QUAL.CARBON_MONOXIDE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.CARBON_MONOXIDE];
                    return true;
                case ENUM_SUB_QUAL.SULFUR_DIOXIDE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.SULFUR_DIOXIDE];
                    return true;
                case ENUM_SUB_QUAL.NITRIC_OXIDE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.NITRIC_OXIDE];
                    return true;
                case ENUM_SUB_QUAL.NITROGEN_DIOXIDE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.NITROGEN_DIOXIDE];
                    return true;
                case ENUM_SUB_QUAL.NOX_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.NOX];
                    return true;
                case ENUM_SUB_QUAL.CHLORINE_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.CHLORINE];
                    return true;
                case ENUM_SUB_QUAL.TOTAL_ORGANIC_CARBON_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.TOTAL_ORGANIC_CARBON];
                    return true;
                case ENUM_SUB_QUAL.CURRENT:
                    d = dataMapping[ENUM_DATA_TYPE.CURRENT];
                    return true;
                case ENUM_SUB_QUAL.GENERIC:
                    d = dataMapping[ENUM_DATA_TYPE.GENERIC];
                    return true;
                case ENUM_SUB_QUAL.ANGLE:
                    d = dataMapping[ENUM_DATA_TYPE.ANGLE];
                    return true;
                case ENUM_SUB_QUAL.FLAG:
                    d = dataMapping[ENUM_DATA_TYPE.FLAG];
                    return true;
                case ENUM_SUB_QUAL.FREQUENCY:
                    d = dataMapping[ENUM_DATA_TYPE.FREQUENCY];
                    return true;
                case ENUM_SUB_QUAL.ELAPSED_TIME:
                    d = dataMapping[ENUM_DATA_TYPE.ELAPSED_TIME];
                    return true;
                case ENUM_SUB_QUAL.DEVICE_BATTERY_SENSOR:
                    d = dataMapping[ENUM_DATA_TYPE.DEVICE_BATTERY];
                    return true;
                case ENUM_SUB_QUAL.FLAG_EVENT:
                    d = dataMapping[ENUM_DATA_TYPE.FLAG_EVENT];
                    return true;
                case ENUM_SUB_QUAL.MASS:
                    d = dataMapping[ENUM_DATA_TYPE.MASS];
                    return true;
            }
            
            // Reached for any sub qualifier without a case. d keeps whatever the caller passed in.
            return false;
        }

        /// <summary>
        /// Static reverse of GetDataMappingBySubQual that needs no loaded dictionary. Where several
        /// sub qualifiers share a data type it returns one of them. Example: PERCENT gives
        /// ANALOG_4_20_OUT_1, which the forward method maps back to PERCENT, but
        /// CONCENTRATION_SENSOR is never produced. Types with no case, such as EVENT and the
        /// program, summary, history and diagnostic report events, return false even though
        /// Initialize loads them.
        /// </summary>
        public static bool GetSubQualByDataTypeID(ENUM_DATA_TYPE dataType, ref ENUM_SUB_QUAL subQual)
        {
            switch (dataType)
            {
                case ENUM_DATA_TYPE.FLOW_RATE:
                    subQual = ENUM_SUB_QUAL.FLOW_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.LEVEL:
                    subQual = ENUM_SUB_QUAL.LEVEL_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.RAINFALL:
                    subQual = ENUM_SUB_QUAL.RAIN_GAUGE;
                    return true;
                case ENUM_DATA_TYPE.CONDUCTIVITY:
                    subQual = ENUM_SUB_QUAL.CONDUCTIVITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.DISSOLVED_OXYGEN:
                    subQual = ENUM_SUB_QUAL.DISSOLVED_O2_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TEMPERATURE:
                    subQual = ENUM_SUB_QUAL.TEMP_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.PH:
                    subQual = ENUM_SUB_QUAL.PH_SENSOR;
                    return true;
                // PERCENT maps to the first analog output rather than CONCENTRATION_SENSOR, though
                // both lead to PERCENT in the forward direction.
                case ENUM_DATA_TYPE.PERCENT:
                    subQual = ENUM_SUB_QUAL.ANALOG_4_20_OUT_1;
                    return true;
                case ENUM_DATA_TYPE.VELOCITY:
                    subQual = ENUM_SUB_QUAL.VELOCITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.VOLUME:
                    subQual = ENUM_SUB_QUAL.VOLUME_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TOTAL_DISSOLVED_SOLIDS:
                    subQual = ENUM_SUB_QUAL.TDS_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SALINITY:
                    subQual = ENUM_SUB_QUAL.SALINITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.PHOSPHATE:
                    subQual = ENUM_SUB_QUAL.PO4_P_CONC_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.AMMONIA:
                    subQual = ENUM_SUB_QUAL.AMMONIA_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.NITRATE:
                    subQual = ENUM_SUB_QUAL.NO3_N_CONC_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TOC:
                    subQual = ENUM_SUB_QUAL.TOC_CONC_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.COD:
                    subQual = ENUM_SUB_QUAL.COD_CONC_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TOTAL_SUSPENDED_SOLIDS:
                    subQual = ENUM_SUB_QUAL.TOTAL_SOLIDS_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SLUDGE_INDEX:
                    subQual = ENUM_SUB_QUAL.SLUDGE_INDEX_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SLUDGE_VOLUME:
                    subQual = ENUM_SUB_QUAL.SLUDGE_VOLUME_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SAC:
                    subQual = ENUM_SUB_QUAL.SAC_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TURBIDITY:
                    subQual = ENUM_SUB_QUAL.TURBIDITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.LOAD:
                    subQual = ENUM_SUB_QUAL.LOAD_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.INPUT_VOLTAGE:
                    subQual = ENUM_SUB_QUAL.VOLTAGE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.WIRELESS_SIGNAL:
                    subQual = ENUM_SUB_QUAL.WIRELESS_POWER;
                    return true;
                case ENUM_DATA_TYPE.RAINFALL_INTENSITY:
                    subQual = ENUM_SUB_QUAL.RAINFALL_INTENSITY;
                    return true;
                case ENUM_DATA_TYPE.SAMPLE_EVENT:
                    subQual = ENUM_SUB_QUAL.SAMPLER_EVENT;
                    return true;
                case ENUM_DATA_TYPE.SPECIFIC_CONDUCTANCE:
                    subQual = ENUM_SUB_QUAL.SPECIFIC_COND_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.CHLORIDE:
                    subQual = ENUM_SUB_QUAL.CHLORIDE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.CHLOROPHYLL:
                    subQual = ENUM_SUB_QUAL.CHLOROPHYLL_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.ORP:
                    subQual = ENUM_SUB_QUAL.ORP_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.AMMONIUM:
                    subQual = ENUM_SUB_QUAL.NH4_N_CONC_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.RESISTIVITY:
                    subQual = ENUM_SUB_QUAL.RESISTIVITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.PRESSURE:
                    subQual = ENUM_SUB_QUAL.PRESSURE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.FLUORESCENCE:
                    subQual = ENUM_SUB_QUAL.FLUORESCENCE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TOTAL_DISPLACED_GAS:
                    subQual = ENUM_SUB_QUAL.TOTAL_DISPLACED_GAS_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.PHOTOSYNTHESIS_RADIATION:
                    subQual = ENUM_SUB_QUAL.PHOTOSYNTHESIS_RADIATION_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TRANSMISSIVITY:
                    subQual = ENUM_SUB_QUAL.TRANSMISSIVITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.COLOR:
                    subQual = ENUM_SUB_QUAL.COLOR_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.ALKALINITY:
                    subQual = ENUM_SUB_QUAL.ALKALINITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SODIUM:
                    subQual = ENUM_SUB_QUAL.SODIUM_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.POTASSIUM:
                    subQual = ENUM_SUB_QUAL.POTASSIUM_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.MANGANESE:
                    subQual = ENUM_SUB_QUAL.MANGANESE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.CALCIUM:
                    subQual = ENUM_SUB_QUAL.CALCIUM_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.MAGNESIUM:
                    subQual = ENUM_SUB_QUAL.MAGNESIUM_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.LEAD:
                    subQual = ENUM_SUB_QUAL.LEAD_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.MERCURY:
                    subQual = ENUM_SUB_QUAL.MERCURY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.BIOCHEMICAL_OXYGEN_DEMAND:
                    subQual = ENUM_SUB_QUAL.BIOCHEMICAL_OXYGEN_DEMAND_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.WIND_SPEED:
                    subQual = ENUM_SUB_QUAL.WIND_SPEED_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.WIND_DIRECTION:
                    subQual = ENUM_SUB_QUAL.WIND_DIRECTION_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.BAROMETRIC_PRESSURE:
                    subQual = ENUM_SUB_QUAL.BAROMETRIC_PRESSURE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.RELATIVE_HUMIDITY:
                    subQual = ENUM_SUB_QUAL.RELATIVE_HUMIDITY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SOLAR_RADIATION:
                    subQual = ENUM_SUB_QUAL.SOLAR_RADIATION_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.OZONE:
                    subQual = ENUM_SUB_QUAL.OZONE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SUSPENDED_PARTICULATES:
                    subQual = ENUM_SUB_QUAL.SUSPENDED_PARTICULATES_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.CARBON_MONOXIDE:
                    subQual = ENUM_SUB_QUAL.CARBON_MONOXIDE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.SULFUR_DIOXIDE:
                    subQual = ENUM_SUB_QUAL.SULFUR_DIOXIDE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.NITRIC_OXIDE:
                    subQual = ENUM_SUB_QUAL.NITRIC_OXIDE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.NITROGEN_DIOXIDE:
                    subQual = ENUM_SUB_QUAL.NITROGEN_DIOXIDE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.NOX:
                    subQual = ENUM_SUB_QUAL.NOX_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.CHLORINE:
                    subQual = ENUM_SUB_QUAL.CHLORINE_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.TOTAL_ORGANIC_CARBON:
                    subQual = ENUM_SUB_QUAL.TOTAL_ORGANIC_CARBON_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.CURRENT:
                    subQual = ENUM_SUB_QUAL.CURRENT;
                    return true;
                case ENUM_DATA_TYPE.GENERIC:
                    subQual = ENUM_SUB_QUAL.GENERIC;
                    return true;
                case ENUM_DATA_TYPE.ANGLE:
                    subQual = ENUM_SUB_QUAL.ANGLE;
                    return true;
                case ENUM_DATA_TYPE.FLAG:
                    subQual = ENUM_SUB_QUAL.FLAG;
                    return true;
                case ENUM_DATA_TYPE.FREQUENCY:
                    subQual = ENUM_SUB_QUAL.FREQUENCY;
                    return true;
                case ENUM_DATA_TYPE.ELAPSED_TIME:
                    subQual = ENUM_SUB_QUAL.ELAPSED_TIME;
                    return true;
                case ENUM_DATA_TYPE.DEVICE_BATTERY:
                    subQual = ENUM_SUB_QUAL.DEVICE_BATTERY_SENSOR;
                    return true;
                case ENUM_DATA_TYPE.FLAG_EVENT:
                    subQual = ENUM_SUB_QUAL.FLAG_EVENT;
                    return true;
                case ENUM_DATA_TYPE.MASS:
                    subQual = ENUM_SUB_QUAL.MASS;
                    return true;
            }

            // subQual is left as the caller passed it whenever false is returned.
            return false;
        }
    }
}
