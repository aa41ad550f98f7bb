/*
 * Declares the enumerations for configuration choices such as serial framing, flow type, units and
 * data modes. Each starts at an explicit 0 and later members take consecutive values, so a
 * member's number is its position. Inserting or reordering members shifts the number of every
 * member after it.
 */
namespace ConfigManagementLib
{
    public enum COM_BITS { SIX = 0, SEVEN, EIGHT };
    public enum COM_PARITY { ODD = 0, EVEN, NONE };
    public enum COM_STOP { ONE = 0, TWO };

    public enum EnumAMODMMode { NONE = 0, SINGLE, DUAL };
    public enum EnumAVType { ROUND = 0, UCHAN, RECT, TRAP, ELLIP };
    public enum EnumBFlumeType { RECT = 0, VENTURI, KHAFAGI };

    /// <summary>
    /// The fourteen units take the values 0 through 13, so M3D is 13.
    /// </summary>
    public enum EnumDPointsFlowRateUnits 
    { 
        M3S = 0, 
        GPS, 
        GPM, 
        GPH, 
        MGD, 
        CFS, 
        CFM, 
        CFH, 
        CFD, 
        AFD, 
        L_S, 
        M3M, 
        M3H, 
        M3D
    };

    public enum EnumDPointsLevelUnits { M = 0, FT, MM, IN };

    /// <summary>
    /// Seven modes numbered 0 to 6; for example, ERR_PAD is 5.
    /// </summary>
    public enum EnumDataMode 
    { 
        NO_RPT = 0, 
        VOID_NO_PAD, 
        VOID_PAD, 
        VOID_RPT, 
        ERR_NO_PAD, 
        ERR_PAD, 
        ERR_RPT
    };

    public enum EnumDataPushType { IP = 0, MODEM };
    public enum EnumEnableAction { NEVER = 0, ALWAYS, STATE, LATCHED };

    public enum EnumFlowType 
    { 
        WEIR = 0, 
        FLUME, 
        MANN, 
        INSERT, 
        DPOINTS, 
        EQUATION, 
        AV, 
        AVDPOINTS
    };

    public enum EnumICCMMode { IP = 0, CSD };
    public enum EnumModbusProtocol { ASCII = 0, RTU };
    public enum EnumNetType { UNKNOWN = 0, POTS, CDMA, GSM };
    public enum EnumPaceInfo { NEVER = 0, INTERVAL };
    public enum EnumPowerMode { ALWAYS_ON = 0, POWER_CYCLE };
    public enum EnumRainGaugeInfo { TIP001IN = 0, TIP01MM, OTHER };

    public enum EnumSondeConnect 
    { 
        SDI12 = 0, 
        RS232, 
        SDI12R, 
        RS232R, 
        SDI12N, 
        RS232N
    };
}
