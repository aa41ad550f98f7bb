using System;
using System.Linq;

namespace ConfigManagementLib
{
    /// <summary>
    /// One SPA line belonging to an equation in the "!EQUE" section. It holds the equation number
    /// N, a SysProcAddress and a TrigID value.
    /// </summary>
    public class EquationSPA : IEquatable<EquationSPA>
    {
        // Type: Pascal integer
        private int n_;

        private ConfigManagementSPALib.SysProcAddress spa_;

        private int trigID_;


        // flag to let us know that some data within this class has been changed/modified so
        // we can save it out when updating the database
        private bool isModified_;

        public EquationSPA()
        {
            Clear();
        }

        /// <summary>
        /// Starts unmodified, so values passed in here count as loaded rather than edited.
        /// </summary>
        public EquationSPA(
            int n,
            ConfigManagementSPALib.SysProcAddress spa,
            int trigID)
        {
            n_ = n;
            spa_ = spa;
            trigID_ = trigID;
            isModified_ = false;
        }

        /// <summary>
        /// Also copies the modified flag, so a copy of an edited entry still reports a change.
        /// </summary>
        public EquationSPA(EquationSPA e)
        {
            n_ = e.n_;
            spa_ = e.spa_;
            trigID_ = e.trigID_;
            isModified_ = e.isModified_;
        }

        public void Clear()
        {
            n_ = 0;

            spa_ = new ConfigManagementSPALib.SysProcAddress(); //Default

            trigID_ = 0;
            isModified_ = false;
        }

        // flag will let the upper level functions know should I save save this class out?
        // true means that there has been some changes to this data since it has
        // been loaded from the database, so we need to save it
        public bool IsModified
        {
            get { return isModified_; }
            set { isModified_ = value; }
        }

        // data members access functions
        // setting this data structure member will automatically cause the IsModified flag to 
        // get set true if the value changes
        public int N
        {
            get { return n_; }
            set
            {
                if (n_ != value)
                {
                    n_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// SysProcAddress's != operator decides whether this counts as a change.
        /// </summary>
        public ConfigManagementSPALib.SysProcAddress SPA
        {
            get { return spa_; }
            set
            {
                if (spa_ != value)
                {
                    spa_ = value;
                    IsModified = true;
                }
            }
        }

        public int TrigID
        {
            get { return trigID_; }
            set { if (trigID_ != value)
                    
                {
                    trigID_ = value;
                    IsModified = true;
                }
                
            }
        }

        // Create IEquatable Interface's Equals methods to allow Linq use this Class
        public bool Equals(EquationSPA other)
        {
            // Compares only the three data fields and ignores IsModified. An edited entry whose
            // values equal the original's therefore compares equal.
            if (Object.ReferenceEquals(other, null)) return false;

            return n_.Equals(other.n_)
                && spa_.Equals(other.spa_)
                && trigID_.Equals(other.trigID_);
        }

        public override bool Equals(Object obj)
        {
            EquationSPA val = obj as EquationSPA;
            if (Object.ReferenceEquals(val, null)) return false;
            return Equals(val);
        }

        /// <summary>
        /// The reference check covers the case where both are null; after that, a single null means
        /// unequal.
        /// </summary>
        public static bool operator ==(EquationSPA a, EquationSPA b)
        {
            if (Object.ReferenceEquals(a, b)) return true;
            if ((Object)a == null) return false;
            if ((Object)b == null) return false;

            return a.Equals(b);
        }


        public static bool operator !=(EquationSPA a, EquationSPA b)
        {
            return !(a == b);

        }

        /// <summary>
        /// Combines the same three fields that Equals compares and leaves out the modified flag.
        /// </summary>
        public override int GetHashCode()
        {
            return n_.GetHashCode()
                ^ spa_.GetHashCode()
                ^ trigID_.GetHashCode();
        }
    }
}
