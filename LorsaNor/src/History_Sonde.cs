using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks changes in the sonde connection.
    /// </summary>
    public class History_Sonde_Info_Saved : HistoryEntryBase
    {
        /// <summary>
        /// THis enumeration defines the sonde connection type.
        /// </summary>
        public enum ConType
        {
            /// <summary>
            /// Sonde is not connected.
            /// </summary>
            None,
            /// <summary>
            /// Sonde is connected via SDI12.
            /// </summary>
            SDI12,
            /// <summary>
            /// Sonde is connected via RS-232.
            /// </summary>
            RS232,
            /// <summary>
            /// Sonde is connected via SDI12 with a redundancy feature.
            /// </summary>
            SDI12R,
            /// <summary>
            /// Sonde is connected via RS-232 with a redundancy feature.
            /// </summary>
            RS232R,
            /// <summary>
            /// Sonde is connected via SDI12 without redundancy.
            /// </summary>
            SDI12N,
            /// <summary>
            /// Sonde is connected via RS-232 without redundancy.
            /// </summary>
            RS232N
        };

        /// <summary>
        /// Gets the type of the connection.
        /// </summary>
        /// <value>The type of the connection.</value>
        public ConType ConnectionType { get; private set; }
        /// <summary>
        /// Gets the address of the sonde.
        /// </summary>
        /// <value>The address.</value>
        public int Address { get; private set; }
        /// <summary>
        /// Gets the number of parameters.
        /// </summary>
        /// <value>The number of parameters.</value>
        public int NumberOfParameters { get; private set; }
        /// <summary>
        /// Gets the name of the system process.
        /// </summary>
        /// <value>The name of the system process.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Builds an entry for a saved sonde connection; the address and parameter count are stored
        /// as given, without a range check.
        /// </summary>
        public History_Sonde_Info_Saved(DateTime timeStamp, ConType conType, int address,
            int numberOfParameters, string name)
            : base(timeStamp)
        {
            ConnectionType = conType;
            Address = address;
            NumberOfParameters = numberOfParameters;
            Name = name;
        }

        public override string ToString()
        {
            // The connection type goes to the format as the enum value, so it is the format that
            // turns it into text.
            return FLStrings.CM_SondeInfoSavedFormat(ConnectionType, Address, NumberOfParameters, Name);
        }
    }

    /// <summary>
    /// This class tracks changes in the sonde system process and its information.
    /// </summary>
    public class History_Sonde_Params_Info : HistoryEntryBase
    {
        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public int DataType { get; private set; }
        /// <summary>
        /// Gets units of the data.
        /// </summary>
        /// <value>The units.</value>
        public int Units { get; private set; }
        /// <summary>
        /// Gets the name of the system process name.
        /// </summary>
        /// <value>The name of the system process.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Data type and units are raw numbers; they are stored and shown without being mapped to
        /// names.
        /// </summary>
        public History_Sonde_Params_Info(DateTime timeStamp, int dataType, int units, string name)
            : base(timeStamp)
        {
            DataType = dataType;
            Units = units;
            Name = name;
        }

        public override string ToString()
        {
            // The format receives the integer codes for data type and units, not names.
            return FLStrings.CM_SondeParamsInfoFormat(DataType, Units, Name);
        }
    }

    /// <summary>
    /// This class tracks changes in the sonde coefficients.
    /// </summary>
    public class History_Sonde_Params_Coeff : HistoryEntryBase
    {
        /// <summary>
        /// Gets the first coefficient value.
        /// </summary>
        /// <value>The first coefficient.</value>
        public double First { get; private set; }
        /// <summary>
        /// Gets the second coefficient value.
        /// </summary>
        /// <value>The second coefficient.</value>
        public double Second { get; private set; }
        /// <summary>
        /// Gets the third coefficient value.
        /// </summary>
        /// <value>The third coefficient.</value>
        public double Third { get; private set; }
        /// <summary>
        /// Gets the name of the sonde coefficient parameter.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Builds an entry for three sonde coefficients of one named parameter, kept in the order
        /// given.
        /// </summary>
        public History_Sonde_Params_Coeff(DateTime timeStamp, double first, double second, double third, string name)
            : base(timeStamp)
        {
            First = first;
            Second = second;
            Third = third;
            Name = name;
        }

        public override string ToString()
        {
            // The coefficients are passed in First, Second, Third order, followed by the name.
            return FLStrings.CM_SondeParamsCoeffFormat(First, Second, Third, Name);
        }
    }
}
