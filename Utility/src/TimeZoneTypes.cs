using System.Runtime.InteropServices;

namespace Utility
{
    /// <summary>
    /// Windows SYSTEMTIME: a date and time in eight 16-bit fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }

    /// <summary>
    /// Windows TIME_ZONE_INFORMATION. Biases are in minutes, with UTC = local + Bias.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TIME_ZONE_INFORMATION
    {
        public int Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public SYSTEMTIME StandardDate;
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public SYSTEMTIME DaylightDate;
        public int DaylightBias;
    }

    /// <summary>
    /// Layout of the 44-byte "TZI" value of a zone under the registry's Time Zones key.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RegTZI
    {
        public int Bias;
        public int StandardBias;
        public int DaylightBias;
        public SYSTEMTIME StandardDate;
        public SYSTEMTIME DaylightDate;
    }
}
