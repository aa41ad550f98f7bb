using System;

using BrasaVia;

namespace LorsaNor
{
    #region CDMA
    /// <summary>
    /// This class tracks a modem that communicates through CDMA.
    /// </summary>
    public class History_Modem_Saved_CDMA : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines the possible ICCM types.
        /// </summary>
        public enum ICCMType
        {
            /// <summary>
            /// This value indicates that the modem communicates through CSD.
            /// </summary>
            CSD	= 0,
            /// <summary>
            /// This value indicates that the modem communicates through IP.
            /// </summary>
            IP	= 1
        };

        /// <summary>
        /// Gets the iccm.
        /// </summary>
        /// <value>The iccm.</value>
        public ICCMType ICCM { get; private set; }
        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>The port.</value>
        public int Port { get; private set; }
        /// <summary>
        /// Gets the call window.
        /// </summary>
        /// <value>The call window.</value>
        public string CallWindow { get; private set; }

        /// <summary>
        /// The call window may be null or empty, and in that case it is left out of the text.
        /// </summary>
        public History_Modem_Saved_CDMA(DateTime timeStamp, ICCMType iccm, int port, string callWindow)
            : base(timeStamp)
        {
            ICCM = iccm;
            Port = port;
            CallWindow = callWindow;
        }

        public override string ToString()
        {
            string ret = FLStrings.CM_ModemSavedCDMAFormat(ICCM, Port);

            // The extra text is added only when a call window exists, and a single space separates
            // it.
            if (!string.IsNullOrEmpty(CallWindow))
                ret += " " + FLStrings.CM_ModemSavedCDMAExtFormat(CallWindow);

            return ret;
        }
    }
    #endregion

    #region Ethernet
    /// <summary>
    /// This class tracks a modem that communicates through Ethernet.
    /// </summary>
    public class History_Modem_Saved_Ethernet : HistoryEntryBase
    {
        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>The port.</value>
        public int Port { get; private set; }
        /// <summary>
        /// Gets the a pn.
        /// </summary>
        /// <value>The a pn.</value>
        public string APN { get; private set; }

        /// <summary>
        /// Builds an entry from the port and the APN text.
        /// </summary>
        public History_Modem_Saved_Ethernet(DateTime timeStamp, int port, string apn)
            : base(timeStamp)
        {
            Port = port;
            APN = apn;
        }

        public override string ToString()
        {
            return FLStrings.CM_ModemSavedPortAPNFormat(Port, APN);
        }
    }
    #endregion

    #region GSM
    /// <summary>
    /// This class tracks a modem that communicates with GSM.
    /// </summary>
    public class History_Modem_Saved_GSM : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines the possible ICCM types.
        /// </summary>
        public enum ICCMType
        {
            /// <summary>
            /// This value indicates that the modem communicates through CSD.
            /// </summary>
            CSD	= 0,
            /// <summary>
            /// This value indicates that the modem communicates through IP.
            /// </summary>
            IP	= 1
        };

        /// <summary>
        /// This enumeration defines the possible AMOD types.
        /// </summary>
        public enum AMODType
        {
            /// <summary>
            /// This value indicates that Amod lock is disabled.
            /// </summary>
            NONE		= 0,
            /// <summary>
            /// This value indicates the Amod is locked to a single carrier.
            /// </summary>
            SINGLE		= 1,
            /// <summary>
            /// This value indicates that the Amod is locked to dual carriers.
            /// </summary>
            DUAL		= 2
        };

        /// <summary>
        /// Gets the iccm.
        /// </summary>
        /// <value>The iccm.</value>
        public ICCMType ICCM { get; private set; }
        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>The port.</value>
        public int Port { get; private set; }
        /// <summary>
        /// Gets the AMOD.
        /// </summary>
        /// <value>The AMOD.</value>
        public AMODType AMOD { get; private set; }
        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public string Mode { get; private set; }
        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username { get; private set; }
        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; private set; }
        /// <summary>
        /// Gets the call window.
        /// </summary>
        /// <value>The call window.</value>
        public string CallWindow { get; private set; }
        /// <summary>
        /// Gets the interval.
        /// </summary>
        /// <value>The interval.</value>
        public int Interval { get; private set; }

        /// <summary>
        /// The string array may be short; items that are missing stay empty, in the order mode,
        /// username, password, call window.
        /// </summary>
        public History_Modem_Saved_GSM(DateTime timeStamp, ICCMType iccm, int port, AMODType amod, int interval, String[] modeUsernamePassword)
            : base(timeStamp)
        {
            ICCM = iccm;
            Port = port;
            AMOD = amod;
            // Default every text field to empty so a short array never leaves a null behind.
            Mode = "";
            Username = "";
            Password = "";
            CallWindow = "";
            Interval = interval;

            // Each length check guards one index, so an empty array keeps all four fields empty.
            if (modeUsernamePassword.Length > 0)
                Mode = modeUsernamePassword[0];
            if (modeUsernamePassword.Length > 1)
                Username = modeUsernamePassword[1];
            if (modeUsernamePassword.Length > 2)
                Password = modeUsernamePassword[2];
            if (modeUsernamePassword.Length > 3)
                CallWindow = modeUsernamePassword[3];
        }

        public override string ToString()
        {
            string ret = FLStrings.CM_ModemSavedGSMFormat(ICCM, Port, AMOD, Mode, Username, Password);

            // A call window that is present is appended after a slash, for example "/text".
            if (!string.IsNullOrEmpty(CallWindow))
                ret += "/" + CallWindow;

            // A negative interval leaves out the retrieval text; zero is still shown.
            if (Interval >= 0)
                ret += ".  " + FLStrings.CM_TextRetrievalIntervalFormat(Interval);
            
            return ret;
        }
    }
    #endregion

    #region LAN
    /// <summary>
    /// This class tracks a modem that connects through LAN.
    /// </summary>
    public class History_Modem_Saved_LAN : HistoryEntryBase
    {
        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>The port.</value>
        public int Port { get; private set; }
        /// <summary>
        /// Gets the gateway.
        /// </summary>
        /// <value>The gateway.</value>
        public string Gateway { get; private set; }
        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address { get; private set; }
        /// <summary>
        /// Gets the netmask.
        /// </summary>
        /// <value>The netmask.</value>
        public string Netmask { get; private set; }

        /// <summary>
        /// The array must hold at least three items in the order gateway, address, netmask; a
        /// shorter one throws IndexOutOfRangeException.
        /// </summary>
        public History_Modem_Saved_LAN(DateTime timeStamp, int port, string[] gatewayAddressNetmask)
            : base(timeStamp)
        {
            Port = port;
            Gateway = gatewayAddressNetmask[0];
            Address = gatewayAddressNetmask[1];
            Netmask = gatewayAddressNetmask[2];
        }

        public override string ToString()
        {
            return FLStrings.CM_ModemSavedLANFormat(Port, Gateway, Address, Netmask);
        }
    }
    #endregion
}
