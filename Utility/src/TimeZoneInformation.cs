using System;
using System.Linq;
using Microsoft.Win32;

namespace Utility
{
    /// <summary>
    /// Wraps one registry time zone. Conversions apply only Bias; StandardBias and DaylightBias are
    /// never added.
    /// </summary>
    public class TimeZoneInformation : ITimeZoneInformation
    {
        TIME_ZONE_INFORMATION m_tzi;
        string m_displayName;

        public TimeZoneInformation(string displayName, TIME_ZONE_INFORMATION tzi)
        {
            m_displayName = displayName;
            m_tzi = tzi;
        }

        public string DisplayName
        {
            get { return m_displayName; }
        }

        /// <summary>
        /// Lists show a zone by its display name.
        /// </summary>
        public override string ToString()
        {
            return m_displayName;
        }

        public int Bias
        {
            get { return m_tzi.Bias; }
        }

        public string StandardName
        {
            get { return m_tzi.StandardName; }
        }

        public SYSTEMTIME StandardDate
        {
            get { return m_tzi.StandardDate; }
        }

        public int StandardBias
        {
            get { return m_tzi.StandardBias; }
        }

        public string DaylightName
        {
            get { return m_tzi.DaylightName; }
        }

        public SYSTEMTIME DaylightDate
        {
            get { return m_tzi.DaylightDate; }
        }

        public int DaylightBias
        {
            get { return m_tzi.DaylightBias; }
        }

        /// <summary>
        /// Bias is in minutes, with UTC = local + Bias. Example: Bias 300 turns local 10:00 into
        /// 15:00 UTC.
        /// </summary>
        public DateTime ConvertToUTC(DateTime time)
        {
            // dotNET uses -(Windows defined Bias) to represent minutes difference between 
            // local time and GMT.  Add negative value to convert local to gmt.
            return time.AddMinutes(m_tzi.Bias);
        }

        /// <summary>
        /// Inverse of ConvertToUTC: Bias 300 turns 15:00 UTC into local 10:00.
        /// </summary>
        public DateTime ConvertFromUTC(DateTime time)
        {
            // To convert from GMT to local, subtract the Bias
            return time.AddMinutes(-m_tzi.Bias);
        }
    }
}
