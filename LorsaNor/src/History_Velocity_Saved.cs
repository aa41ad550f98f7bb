using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class History_Velocity_Saved which inherits from HistoryEntryBase.
    /// </summary>
    public class History_Velocity_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Private string for units.
        /// </summary>
        private readonly string Units;

        /// <summary>
        /// Gets the sysprocNmae.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the measurePositiveVelocity.
        /// </summary>
        public bool MeasurePositiveVelocityOnly { get; private set; }

        /// <summary>
        /// Gets the has a minimum depth.
        /// </summary>
        public bool HasMinDepth { get; private set; }

        /// <summary>
        /// Gets the interpolate.
        /// </summary>
        public bool Interpolate { get; private set; }

        /// <summary>
        /// Gets the minimum depth.
        /// </summary>
        public double MinDepth { get; private set; }

        /// <summary>
        /// Construct the new History_Velocity_Saved object.
        /// </summary>
        /// <param name="timeStamp">Timestamp</param>
        /// <param name="measurePositiveVelocityOnly">measure a positive velocity flag</param>
        /// <param name="hasMinDepth">hasMinDepth flag</param>
        /// <param name="interpolate">interpolate</param>
        /// <param name="minDepth">minimum Depth</param>
        /// <param name="sysprocName">sys proc name</param>
        /// <param name="units">units array</param>
        public History_Velocity_Saved( DateTime timeStamp, bool measurePositiveVelocityOnly, bool hasMinDepth,
            bool interpolate, double minDepth, string sysprocName, string[] units ) : base( timeStamp )
        {
            MeasurePositiveVelocityOnly = measurePositiveVelocityOnly;
            SysprocName = sysprocName;

            HasMinDepth = hasMinDepth;
            Interpolate = interpolate;
            MinDepth = minDepth;
            // Index 3 of the shared units array is used, so the array needs at least four entries
            // or an IndexOutOfRangeException is thrown.
            Units = units[3];
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>the string version of the object</returns>
        public override string ToString()
        {
            // The positive-only flag chooses between two whole format strings, not a word placed
            // inside one.
            string returnString = MeasurePositiveVelocityOnly
                ? FLStrings.CM_VelocitySavedOnFormat(SysprocName)
                : FLStrings.CM_VelocitySavedOffFormat(SysprocName);

            // The interpolation flag and the minimum depth are shown only when a minimum depth is
            // set; otherwise both are left out, even if Interpolate is true.
            if ( HasMinDepth )
            {
                // The parts are joined with ". " in a fixed order: velocity setting,
                // interpolation, then minimum depth with its units.
                returnString += ". " + (Interpolate
                                     ? FLStrings.CM_VelocityInterpolateOn
                                     : FLStrings.CM_VelocityInterpolateOff) +
                                ". " + FLStrings.CM_VelocityMinimumDepthFormat(MinDepth, Units);
            }

            return returnString;
        }
    }
}
