/*
 * Holds one equation entry: its number, name, RPN operator string, interval and a list of
 * EquationSPA rows. The constructors and the list setter copy each row, so no caller's list or row
 * objects are shared. A modified flag is kept on this object, on the list and on each row. The
 * IsModified getter combines all of them, and its setter pushes a value down to all of them, so
 * the owner can ask once before saving and clear everything with one assignment. Equality compares
 * the scalar fields plus the SPA lists through SysProcSectionBase.UnorderedEqual.
 */
using System;
using System.Linq;

using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    public class Equation :IEquatable<Equation>
    {
        // Type: Pascal integer
        private int n_;

        private string equName_;
        private string rpnOper_;
        private int equInterval_;
        /// <summary>
        /// Initialised here so the parameterised and copy constructors, which never call Clear, can
        /// add rows straight away.
        /// </summary>
        private ModifiedList<EquationSPA> spaList_ = new ModifiedList<EquationSPA>();

        private bool isModified_;

        public Equation()
        {
            Clear();
        }

        public Equation(
            int n,
            string equName,
            string rpnOper,
            int equInterval,
            ModifiedList<EquationSPA> spaList)
        {
            n_ = n;
            equName_ = equName;
            rpnOper_ = rpnOper;
            foreach (EquationSPA equspa in spaList)
                spaList_.Add(new EquationSPA(equspa));
            // Each row is copied through the EquationSPA copy constructor, which keeps that row's
            // own flag. Only the list flag is reset here, so a new equation reads as unmodified
            // only if its source rows did.
            spaList_.IsModified = false;
            equInterval_ = equInterval;
            isModified_ = false;
        }


        public Equation(Equation e)
        {
            n_ = e.n_;
            equName_ = e.equName_;
            rpnOper_ = e.rpnOper_;
            foreach (EquationSPA equspa in e.spaList_)
                spaList_.Add(new EquationSPA(equspa));
            // Unlike the parameterised constructor, the copy keeps the source's list and object
            // flags, so a clone of an edited equation still reports that it needs saving.
            spaList_.IsModified = e.spaList_.IsModified;
            equInterval_ = e.equInterval_;
            isModified_ = e.isModified_;
        }

        private void Clear()
        {
            n_ = 0;
            equName_ = "";
            rpnOper_ = "";
            equInterval_ = 0;
            spaList_ = new ModifiedList<EquationSPA>();
            isModified_ = false;
        }

        // flag will let the upper level functions know should I save save this class out?
        // true means that there has been some changes to this data since it has
        // been loaded from the database, so we need to save it
        public bool IsModified
        {
            get 
            {
                // True if any level is dirty: this object's fields, the list's own flag, or any
                // single row. For example, one edited row out of five makes the whole equation
                // dirty.
                bool modified = isModified_;
                modified |= spaList_.IsModified;
                foreach (var val in spaList_)
                {
                    modified |= val.IsModified;
                }
                return modified;
            }
            set 
            { 
                // Cascades to the list and to every row currently in it. Setting false after a
                // save clears the whole tree, and setting true marks every row dirty as well.
                isModified_ = value; 
                spaList_.IsModified = value; 
                foreach (var val in spaList_)
                {
                    val.IsModified = value;
                }
            }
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
                    // Goes through the cascading IsModified setter, so changing N also flags the
                    // SPA list and each of its rows.
                    IsModified = true;
                }
            }
        }

        public string EquName
        {
            get { return equName_; }
            set
            {
                if (equName_ != value)
                {
                    equName_ = value;
                    IsModified = true;
                }
            }
        }

        public string RPNOper
        {
            get { return rpnOper_; }
            set
            {
                if (rpnOper_ != value)
                {
                    rpnOper_ = value;
                    IsModified = true;
                }
            }
        }

        public int EquInterval
        {
            get { return equInterval_; }
            set
            {
                if (equInterval_ != value)
                {
                    equInterval_ = value;
                    IsModified = true;
                }
            }
        }

        public ModifiedList<EquationSPA> SPAList
        {
            get { return spaList_; }
            set
            {
                // Replaces the list with fresh copies of each incoming row instead of keeping the
                // caller's instance, so later edits to the passed list do not reach this equation.
                if (spaList_ != value)
                {
                    spaList_ = new ModifiedList<EquationSPA>();
                    foreach (EquationSPA is_ in value)
                        spaList_.Add(new EquationSPA(is_));
                    IsModified = true;
                }
            }
        }

        // Create IEquatable Interface's Equals methods to allow Linq use this Class
        public bool Equals(Equation other)
        {
            if (Object.ReferenceEquals(other, null)) return false;

            return n_.Equals(other.n_)
                && equName_.Equals(other.equName_)
                && rpnOper_.Equals(other.rpnOper_)
                && equInterval_.Equals(other.equInterval_)
                && SysProcSectionBase.UnorderedEqual(spaList_, other.spaList_);
        }

        public override bool Equals(Object obj)
        {
            Equation val = obj as Equation;
            if (Object.ReferenceEquals(val, null)) return false;
            return Equals(val);
        }

        public static bool operator ==(Equation a, Equation b)
        {
            // The reference check first covers both-null and same-instance. The casts to Object
            // make the next two checks plain reference tests instead of recursing into this
            // operator.
            if (Object.ReferenceEquals(a, b)) return true;
            if ((Object)a == null) return false;
            if ((Object)b == null) return false;

            return a.Equals(b);
        }


        public static bool operator !=(Equation a, Equation b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // The SPA list is left out of the hash, which rests only on the four scalar fields, so
            // two equations that compare equal always get the same hash.
            return n_.GetHashCode()
                ^ equName_.GetHashCode()
                ^ rpnOper_.GetHashCode()
                ^ equInterval_.GetHashCode();
        }
    }
}
