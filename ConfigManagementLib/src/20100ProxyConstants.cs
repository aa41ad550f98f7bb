/*
 * Defines integer codes named SP_*, grouped into static classes that each form a separate
 * numbering table. Every class starts with the same four codes: SP_NONE 0, SP_ROUTER 1, SP_RTIME 2
 * and SP_FILE 3. Beyond those the tables diverge. Names are absent from some classes, values skip
 * numbers, and the same name can carry different values, so a code can only be read against the
 * class it came from. The members are const, so their values are copied into calling code when it
 * is compiled, and changing one needs dependent assemblies rebuilt.
 */
namespace ConfigManagementLib {
    //SPConstants.vh
    public static class Constants2101 {
        /// <summary>
        /// Values here run without gaps from 0 to 16. Other tables reuse many of these names with
        /// other numbers: for example, SP_MDBUS is 16 here but 15 in Constants2103 and 19 in
        /// Constants2110.
        /// </summary>
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;
        public const int SP_LEVEL = 5;
        public const int SP_VELOCITY = 6;
        public const int SP_FLOW = 7;
        public const int SP_FLOW1 = 8;

        public const int SP_VOLUME = 9;
        public const int SP_VOLUME1 = 10;

        public const int SP_PVOL = 11;
        public const int SP_VOLT = 12;
        public const int SP_LQTEMP = 13;
        /// <summary>
        /// Code 14 is SP_CONSOLE only in this table; in Constants2103 it is SP_ALARM and in
        /// Constants2110 SP_REPORT, so a stored 14 is ambiguous without its table.
        /// </summary>
        public const int SP_CONSOLE = 14;
        public const int SP_RETRIEVE = 15;
        public const int SP_MDBUS = 16;
    }

    //SPConstants.vh
    public static class Constants2103 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;

        /// <summary>
        /// This table jumps from 3 to 12, leaving 4 through 11 and 13 without a name here.
        /// </summary>
        public const int SP_VOLT = 12;
        public const int SP_ALARM = 14;
        public const int SP_MDBUS = 15;
        public const int SP_EQUEVAL = 16;
        public const int SP_WPWR = 17;
        public const int SP_DPSH = 18;
        public const int SP_WSGNL = 19;
    }
    
    //SPConstants.vh
    public static class Constants2105 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;
        public const int SP_LEVEL = 5;
        public const int SP_FLOW = 7;
        public const int SP_VOLUME = 9;

        public const int SP_VOLT = 12;
        public const int SP_ALARM = 14;
        public const int SP_MDBUS = 15;
        public const int SP_EQUEVAL = 16;
        public const int SP_WPWR = 17;
        public const int SP_DPSH = 18;
        public const int SP_WSGNL = 19;
        public const int SP_RAIN = 20;
        public const int SP_SAMP = 21;
        public const int SP_SONDE = 22;
        /// <summary>
        /// Values jump from 22 to 24 here and later to 60 and 99, so the range of codes is far
        /// wider than the member count.
        /// </summary>
        public const int SP_PRXY = 24;

        public const int SP_ADFM = 60;

        public const int SP_TEST = 99;
    }

    //SPConstants.vh
    public static class Constants2108 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;

        /// <summary>
        /// Codes 5 to 8 are used here for SP_ANALOG1 to SP_ANALOG3 and SP_VOLT, so SP_VOLT is 8
        /// rather than the 12 it has in every other table.
        /// </summary>
        public const int SP_ANALOG1 = 5;
        public const int SP_ANALOG2 = 6;
        public const int SP_ANALOG3 = 7;
        public const int SP_VOLT = 8;

        public const int SP_MDBUS = 15;
        public const int SP_EQUEVAL = 16;
    }

    //SPConstants.vh
    public static class Constants2110 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;
        public const int SP_LEVEL = 5;
        public const int SP_VELOCITY = 6;
        public const int SP_FLOW = 7;
        public const int SP_FLOW1 = 8;

        public const int SP_VOLUME = 9;
        public const int SP_VOLUME1 = 10;

        public const int SP_PVOL = 11;
        public const int SP_VOLT = 12;
        public const int SP_LQTEMP = 13;
        /// <summary>
        /// From 14 on this table differs from Constants2101: 14 is SP_REPORT, and SP_MDBUS moves to
        /// 19.
        /// </summary>
        public const int SP_REPORT = 14;
        public const int SP_RAIN = 15;
        public const int SP_REN0 = 16;
        public const int SP_REN1 = 17;
        public const int SP_AIRTEMP = 18;
        public const int SP_MDBUS = 19;
        public const int SP_EQUEVAL = 20;
    }

    //SPConstants.vh
    public static class Constants2150 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;
        public const int SP_LEVEL = 5;
        public const int SP_VELOCITY = 6;
        public const int SP_FLOW = 7;
        public const int SP_FLOW1 = 8;

        public const int SP_VOLUME = 9;
        public const int SP_VOLUME1 = 10;

        public const int SP_PVOL = 11;
        public const int SP_VOLT = 12;
        public const int SP_LQTEMP = 13;
        public const int SP_REPORT = 14;
        /// <summary>
        /// Unlike Constants2110, SP_MDBUS is 15 and SP_RAIN is 16 here, and SP_EQUEVAL is 19 rather
        /// than 20.
        /// </summary>
        public const int SP_MDBUS = 15;
        public const int SP_RAIN = 16;
        public const int SP_REN0 = 17;
        public const int SP_REN1 = 18;
        public const int SP_EQUEVAL = 19;

        public const int SP_VELSGNL = 22;
        public const int SP_VELSPEC = 24;

        public const int SP_VELRATIO = 60;
    }

    //SPConstants.vh
    public static class Constants2151 {
        /// <summary>
        /// Holds the same names and values as Constants2150.
        /// </summary>
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;
        public const int SP_LEVEL = 5;
        public const int SP_VELOCITY = 6;
        public const int SP_FLOW = 7;
        public const int SP_FLOW1 = 8;

        public const int SP_VOLUME = 9;
        public const int SP_VOLUME1 = 10;

        public const int SP_PVOL = 11;
        public const int SP_VOLT = 12;
        public const int SP_LQTEMP = 13;
        public const int SP_REPORT = 14;
        public const int SP_MDBUS = 15;
        public const int SP_RAIN = 16;
        public const int SP_REN0 = 17;
        public const int SP_REN1 = 18;
        public const int SP_EQUEVAL = 19;

        public const int SP_VELSGNL = 22;
        public const int SP_VELSPEC = 24;
        public const int SP_VELRATIO = 60;
    }

    //SPConstants.vh
    public static class Constants2160 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;
        public const int SP_DBASE = 4;
        public const int SP_LEVEL = 5;
        public const int SP_VELOCITY = 6;
        public const int SP_FLOW = 7;
        public const int SP_FLOW1 = 8;

        public const int SP_VOLUME = 9;
        public const int SP_VOLUME1 = 10;

        public const int SP_PVOL = 11;
        public const int SP_VOLT = 12;
        public const int SP_LQTEMP = 13;
        public const int SP_REPORT = 14;
        public const int SP_RAIN = 15;
        public const int SP_REN0 = 16;
        public const int SP_REN1 = 17;
        public const int SP_AIRTEMP = 18;
        public const int SP_MDBUS = 19;
        public const int SP_EQUEVAL = 20;
        /// <summary>
        /// Matches Constants2110 through SP_EQUEVAL 20 and adds SP_PRXY 21, whereas Constants2105
        /// gives SP_PRXY the value 24.
        /// </summary>
        public const int SP_PRXY = 21;
    }

    //SPConstants.vh
    public static class Constants2194 {
        public const int SP_NONE = 0;
        public const int SP_ROUTER = 1;
        public const int SP_RTIME = 2;
        public const int SP_FILE = 3;

        public const int SP_VOLT = 12;
        public const int SP_ALARM = 14;
        public const int SP_MDBUS = 15;
        /// <summary>
        /// SP_EQUEVAL is 20 here, although the codes before it match Constants2103, where it is 16.
        /// </summary>
        public const int SP_EQUEVAL = 20;
    }
}
