using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// A single line within the !CND, !CO, and !DI section is a condintion definition.
    /// </summary>
    public abstract class CondDef : IEquatable<CondDef>
    {
        /// <summary>
        /// Reusable range of valid names
        /// </summary>
        private static char[] nameRange_ = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H' };

        /// <summary>
        /// Cond N
        /// </summary>
        protected char N_;

        /// <summary>
        /// Cond SPA
        /// </summary>
        protected SysProcAddress sensor_;

        /// <summary>
        /// Local modified flag
        /// </summary>
        protected bool isModified_;

        /// <summary>
        /// Set while Equals(CondDef) forwards to the virtual Equals(object)
        /// </summary>
        [ThreadStatic]
        private static bool inEquals_;


        /// <summary>
        /// Always create a copy if using this as a reference base class.
        /// Ex: cond = new CondDef_Threshold('A',">=",rhs,5,4.00,6,6.1,5);
        /// </summary>
        public abstract CondDef Clone();

        #region Construction

        /// <summary>
        /// Default construction
        /// </summary>
        public CondDef()
        {
            // Default construction sets N to 'A' without a range check. 'A' is inside nameRange_.
            Clear();
        }

        /// <summary>
        /// Construction with component values
        /// </summary>
        public CondDef(char N, SysProcAddress sensor)
        {
            // Both fields are set first, then N is checked against nameRange_ (A to H).
            N_ = N;
            sensor_ = sensor;

            // validate
            Validate.CheckRange(N_, nameRange_);
        }

        /// <summary>
        /// Clear internal data
        /// </summary>
        private void Clear()
        {
            // Resets the modified flag. The value constructor leaves isModified_ at its default of
            // false, so every new object starts unmodified.
            N_ = 'A';
            sensor_ = new SysProcAddress();
            isModified_ = false;
        }

        #endregion


        #region Data Members

        /// <summary>
        /// Local modified flag indicates if any data has been modified to be different from how
        /// original file was read.
        /// </summary>
        public bool IsModified { get { return isModified_; } set { isModified_ = value; } }

        /// <summary>
        /// Condition N
        /// </summary>
        public char N { get { return N_; } set { if (value != N_) { N_ = value; isModified_ = true; } } }

        /// <summary>
        /// Condition Sensor
        /// </summary>
        public SysProcAddress Sensor { get { return sensor_; } set { if (value != sensor_) { sensor_ = value; IsModified = true; } } }

        #endregion


        #region Operators

        /// <summary>
        /// IEquatable
        /// </summary>
        public bool Equals(CondDef other)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(other, null)) return false;

            // Forward to the virtual Equals(object) so derived fields take part
            if (!inEquals_)
            {
                inEquals_ = true;
                try { return Equals((object)other); }
                finally { inEquals_ = false; }
            }

            // Compare components
            return 
                N_.Equals(other.N_) &&
                sensor_.Equals(other.sensor_);
        }


        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(System.Object obj)
        {
            // The t != null test calls CondDef's operator !=. This is safe for null because
            // operator == casts to object before comparing.
            CondDef t = obj as CondDef;
            return (t != null) ? this.Equals(t) : false;
        }

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(CondDef a, CondDef b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b)) return true;
            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null)) return false;
            // Return true if the fields match:
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(CondDef a, CondDef b)
        {
            // Defined as the negation of == so the two operators always agree.
            return !(a == b);
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the same two fields as Equals(CondDef), so objects that compare equal there
            // hash equal.
            return
                N_.GetHashCode() ^
                sensor_.GetHashCode();
        }

        #endregion


        #region Utility Methods

        /// <summary>
        /// Check if N is valid
        /// </summary>
        /// <param name="N"></param>
        /// <returns></returns>
        public static bool ValidName(char N)
        {
            // A linear scan over the same eight names the constructor validates against.
            foreach (char c in nameRange_) if (c == N) return true;
            return false;
        }

        #endregion
    }
}
