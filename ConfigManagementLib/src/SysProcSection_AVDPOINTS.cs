using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Area Velocity D-Values (SYS File !AVDPOINTS Section)
    /// </summary>
    public class SysProcSection_AVDPOINTS : SysProcSection_POINTS
    {
        /// <summary>
        /// Valid Area Units
        /// </summary>
        static public readonly string[] ValidAreaUnits = new string[] { "m^2", "ft^2", "mm^2", "in^2" };

        /// <summary>
        /// Default Constructor (Clears members)
        /// </summary>
        public SysProcSection_AVDPOINTS()
        {
            // Clear runs the base reset and then applies the level and area unit defaults of this
            // section.
            Clear();
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="levelPoint1">First Level Value</param>
        /// <param name="flowRate1">First Flow Rate Value</param>
        /// <param name="levelUnits">Units for Level Values</param>
        /// <param name="flowRateUnits">Units for Flow Rate Values</param>
        /// <param name="levelPoints">Level Values</param>
        /// <param name="flowRates">Flow Rate Values</param>
        public SysProcSection_AVDPOINTS(DataItem levelPoint1, DataItem flowRate1,
            String levelUnits, String flowRateUnits, ModifiedList<double> levelPoints, ModifiedList<double> flowRates)
            : base(levelPoint1, flowRate1, levelUnits, flowRateUnits, levelPoints, flowRates)
        {
        }
        /// <summary>
        /// Public Constructor
        /// </summary>
        /// <param name="rhs">Right Hand Side</param>
        public SysProcSection_AVDPOINTS(SysProcSection_POINTS rhs)
            : base(rhs.LevelPoint1, rhs.Calculated1, rhs.LevelUnitsStr, rhs.CalculatedUnitsStr,
               rhs.LevelPoints, rhs.Calculated)
        {
           // fall back to the first area unit if the units are not area units.
           bool found = false;
           // Converts any points section into an area section. Matching is exact and case
           // sensitive, so "M^2" or a flow unit is not accepted. Only the unit label is replaced;
           // the numbers in the value list are left as they were.
           foreach (string unit in ValidAreaUnits)
           {
              if (CalculatedUnitsStr == unit)
              {
                 found = true;
                 break;
              }
           }
           // When no match is found the label falls back to m^2, the first entry. Clear uses ft^2
           // instead, so the two defaults differ.
           if (!found)
              CalculatedUnitsStr = ValidAreaUnits[0]; // m^2
      }
  /// <summary>
  /// Section name: !AVDPOINTS
  /// </summary>
  public override string SectionName
        {
            get { return "!AVDPOINTS"; }
        }
        /// <summary>
        /// Clone contents of this object
        /// </summary>
        /// <returns>Clone object</returns>
        public override SysProcSectionBase Clone()
        {
            // Passes the current units and lists, so the clone keeps whatever units this section
            // holds, even ones outside ValidAreaUnits.
            return new SysProcSection_AVDPOINTS(LevelPoint1, Calculated1,
               LevelUnitsStr, CalculatedUnitsStr, LevelPoints, Calculated);
        }
        /// <summary>
        /// Reset all values in data members to defaults
        /// </summary>
        public sealed override void Clear()
        {
            // The base reset runs first so it cannot overwrite the units set on the next two
            // lines.
            base.Clear();
            LevelUnitsStr = "ft";
            CalculatedUnitsStr = "ft^2";
        }
        /// <summary>
        /// Valid Calculated Units
        /// </summary>
        public override string[] CalculatedUnits
        {
            // Replaces the base list with area units only, so the unit choices offered are these
            // four.
            get { return ValidAreaUnits; }
        }
        /// <summary>
        /// Area 1
        /// </summary>
        public DataItem Area1
        {
            get { return Calculated1; }
            set
            {
                // No IsModified is set here. The change is only forwarded to Calculated1, so any
                // flagging depends on that property.
                if (value != Calculated1)
                {
                    Calculated1 = value;
                }
            }
        }
        /// <summary>
        /// Level Units
        /// </summary>
        public string LevelUnits
        {
            get { return LevelUnitsStr; }
            set
            {
                if (value != LevelUnitsStr)
                {
                    // Stores any string. Level units are not checked against a list here.
                    LevelUnitsStr = value;
                }
            }
        }
        /// <summary>
        /// Area Units
        /// </summary>
        public string AreaUnits
        {
            get { return CalculatedUnitsStr; }
            set
            {
                if (value != CalculatedUnitsStr)
                {
                    // Stores any string, even one outside ValidAreaUnits. Only the conversion
                    // constructor falls back to m^2.
                    CalculatedUnitsStr = value;
                }
            }
        }
        /// <summary>
        /// Areas
        /// </summary>
        public ModifiedList<double> Areas
        {
            get { return Calculated; }
            set
            {
                if (value != Calculated)
                {
                    // Replaces the list reference itself. Any later change flagging depends on the
                    // base property and the list.
                    Calculated = value;
                }
            }
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        public static bool operator ==(SysProcSection_AVDPOINTS a, SysProcSection_AVDPOINTS b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null) && (System.Object.ReferenceEquals(b, null)))
            {
                return (true);
            }

            // If one is null, but not both, return false.
            if ((System.Object.ReferenceEquals(a, null)) || (System.Object.ReferenceEquals(b, null)))
            {
                return false;
            }

            // Return true if the fields match:
            return (SysProcSection_POINTS)a == (SysProcSection_POINTS)b;
        }
        /// <summary>
        /// Not Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if not equal, else false</returns>
        public static bool operator !=(SysProcSection_AVDPOINTS a, SysProcSection_AVDPOINTS b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>true if equal, else false</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_AVDPOINTS))
                return false;
            return (this == ((SysProcSection_AVDPOINTS)obj));
        }
        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // Matches the delegation in ==, which compares only base state.
            return base.GetHashCode();
        }
    }
}
