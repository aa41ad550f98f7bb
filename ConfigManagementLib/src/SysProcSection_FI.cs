/*
 * Holds the "!FI" section: a level address and a velocity address, each paired with a double
 * minimum-measurement interval. Parse reads the header line, then one line in the order level
 * address, level interval, velocity address, velocity interval. ToString writes the same order,
 * formatting the intervals with FormatDataValueSingle. Setters mark the section modified only on a
 * real change. Clone, equality and hashing use the four fields.
 */
using System;

using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    public class SysProcSection_FI : SysProcSectionBase
    {
        private SysProcAddress levelSPA_;
        private double levelMinMeasInt_;

        private SysProcAddress velocitySPA_;
        private double velocityMinMeasInt_;

        public SysProcSection_FI()
        {
            Clear();
        }

        public SysProcSection_FI(
            SysProcAddress levelSPA,
            double levelMinMeasInt,
            SysProcAddress velocitySPA,
            double velocityMinMeasInt)
        {
            // Stores the four values as given, with no range check on the intervals.
            levelSPA_ = levelSPA;
            levelMinMeasInt_ = levelMinMeasInt;

            velocitySPA_ = velocitySPA;
            velocityMinMeasInt_ = velocityMinMeasInt;
        }

        public override string SectionName
        {
            get { return "!FI"; }
        }

        /// <summary>
        /// The four values must sit on one comma-separated line after the header, ending with a
        /// newline that Parse consumes.
        /// </summary>
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            
            levelSPA_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            levelMinMeasInt_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);

            velocitySPA_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            velocityMinMeasInt_ = ParseDataValue(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_FI(
                levelSPA_,
                levelMinMeasInt_,
                velocitySPA_,
                velocityMinMeasInt_);
        }

        public sealed override void Clear()
        {
            levelSPA_ = new SysProcAddress();
            // Default addresses and zero intervals make up the empty section.
            levelMinMeasInt_ = 0.0; // default
            velocitySPA_ = new SysProcAddress();
            velocityMinMeasInt_ = 0.0; // default
        }

        public SysProcAddress LevelSPA
        {
            get { return levelSPA_; }
            set
            {
                if (value != levelSPA_)
                {
                    levelSPA_ = value;
                    IsModified = true;
                }
            }
        }

        public double LevelMinimumMeasurementInterval
        {
            get { return levelMinMeasInt_; }
            set
            {
                // Doubles are compared exactly. Any change, however small, marks the section
                // modified, while assigning the same value again does not.
                if (value != levelMinMeasInt_)
                {
                    levelMinMeasInt_ = value;
                    IsModified = true;
                }
            }
        }

        public SysProcAddress VelocitySPA
        {
            get { return velocitySPA_; }
            set
            {
                // Uses the SysProcAddress inequality operator, so an equal address leaves the flag
                // alone.
                if (value != velocitySPA_)
                {
                    velocitySPA_ = value;
                    IsModified = true;
                }
            }
        }

        public double VelocityMinimumMeasurementInterval
        {
            get { return velocityMinMeasInt_; }
            set
            {
                if (value != velocityMinMeasInt_)
                {
                    velocityMinMeasInt_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // Same field order as Parse, so the output can be read back by it.
            return (SectionName + "\n"
                    + ConfigFormat.FormatSysProcAddress(levelSPA_) + ","
                    + ConfigFormat.FormatDataValueSingle(levelMinMeasInt_) + ","
                    + ConfigFormat.FormatSysProcAddress(velocitySPA_) + ","
                    + ConfigFormat.FormatDataValueSingle(velocityMinMeasInt_) + "\n");
        }

        public static bool operator ==(SysProcSection_FI a, SysProcSection_FI b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }
     
            // The addresses use their own == operator and the intervals are compared as exact
            // doubles.
            return ((a.levelSPA_ == b.levelSPA_)
                    && (a.levelMinMeasInt_ == b.levelMinMeasInt_)
                    && (a.velocitySPA_ == b.velocitySPA_)
                    && (a.velocityMinMeasInt_ == b.velocityMinMeasInt_));
        }

        public static bool operator !=(SysProcSection_FI a, SysProcSection_FI b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Any other type, null included, returns false before the cast.
            if (!(obj is SysProcSection_FI))
            {
                return false;
            }
            return (this == (SysProcSection_FI)obj);
        }

        public override int GetHashCode()
        {
            return (levelSPA_.GetHashCode()
                    ^ levelMinMeasInt_.GetHashCode()
                    ^ velocitySPA_.GetHashCode()
                    ^ velocityMinMeasInt_.GetHashCode());
        }
    }
}
