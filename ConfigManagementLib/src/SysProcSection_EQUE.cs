/*
 * Represents the "!EQUE" section: a list of up to eight Equation entries. Each entry is written as
 * a header line followed by zero or more SPA lines that repeat the equation's number. Parse walks
 * the text line by line, building EquationSPA rows and Equation objects, and stops at the end of
 * the text or at the next line starting with "!". ToString writes the same layout back. The
 * constructor and the Equations setter store copies of each Equation. The modified state combines
 * the base flag with the list's flag.
 */
using System;

using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_EQUE : SysProcSectionBase
    {
        /// <summary>
        /// Initialised at declaration because the list constructor adds into it without calling
        /// Clear.
        /// </summary>
        private ModifiedList<Equation> equations_ = new ModifiedList<Equation>();

        public SysProcSection_EQUE()
        {
            Clear();
        }

        public SysProcSection_EQUE(
            ModifiedList<Equation> equations)
        {
            foreach (Equation eq in equations)
                equations_.Add(new Equation(eq));
            // Reset after the adds so a newly built section's list reads as unmodified; each
            // copied Equation still keeps its own flags.
            equations_.IsModified = false;
        }

        public override string SectionName
        {
            get { return "!EQUE"; }
        }

        internal override void Parse(String file, ref int offset)
        {
            // Starts from an empty list so that parsing again replaces the entries instead of
            // appending to them.
            equations_ = new ModifiedList<Equation>();

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            int EquationCount = 0;

            do
            {
                // A header followed directly by the end of the text or another "!" line leaves the
                // list empty.
                if (offset == file.Length || file[offset] == '!')
                    return;

                int n = ParseInt(file, ref offset);
                // Equation numbers are checked against the range 1 to 8.
                Validate.CheckRange(n, 1, 8);
                ParseComma(file, ref offset);
                string equName = ParseQStr(file, ref offset);
                ParseComma(file, ref offset);

                string rpnOper = ParseQStr(file, ref offset);
                ParseComma(file, ref offset);
                int equInterval = ParseInt(file, ref offset);
                ParseNL(file, ref offset);

                // If this line contains SPA data, parse it.
                int SPACount = 0;
                ModifiedList<EquationSPA> listOfEquationSPAs = new ModifiedList<EquationSPA>();

                // SPA lines are recognised by a leading digit; if the next line starts with
                // anything else, the equation gets no rows.
                if (offset < file.Length && file[offset] >= '0' && file[offset] <= '9')
                {
                    do
                    {
                        // The start of the line is saved so that, when its leading number belongs
                        // to another equation, offset rewinds and the line is read as the next
                        // header. For example, with n = 2 a line starting "3," ends equation 2's
                        // rows.
                        int spaLineOffset = offset;
                        int nEquation = ParseInt(file, ref offset);
                        if (nEquation != n)
                        {
                            offset = spaLineOffset;
                            break;
                        }

                        ParseComma(file, ref offset);

                        ConfigManagementSPALib.SysProcAddress spa = ParseSysProcAddress(file, ref offset);
                        ParseComma(file, ref offset);

                        int trigID = ParseInt(file, ref offset);
                        ParseNL(file, ref offset);

                        listOfEquationSPAs.Add(
                            new EquationSPA(
                                nEquation,
                                spa,
                                trigID));

                        // The end of the text or a new section ends the row loop before SPACount
                        // is bumped. For example, 50 rows followed by "!" stop with SPACount at
                        // 49, which passes the 0 to 49 check below.
                        if (offset == file.Length || file[offset] == '!')
                            break;

                        SPACount++;
                    } while (SPACount < 50);
                }
           
                Validate.CheckRange(SPACount, 0, 49);

                equations_.Add(
                    new Equation(
                        n,
                        equName,
                        rpnOper,
                        equInterval,
                        listOfEquationSPAs));
                // Cleared after each add so that building the list while parsing is not reported
                // as an edit.
                equations_.IsModified = false;

                EquationCount++;

                // Same stopping rule as for rows; otherwise the next line is taken as another
                // equation header.
                if (offset == file.Length || file[offset] == '!')
                    return;
            } while (EquationCount < 8);

            // Reached only after eight equations when the text does not end or reach a "!" line.
            // EquationCount is then 8, which lies outside the checked range 0 to 7.
            Validate.CheckRange(EquationCount, 0, 7);
        }

        public override SysProcSectionBase Clone()
        {
            // Goes through the list constructor, so every Equation is copied and the list flag
            // starts clear.
            return new SysProcSection_EQUE(equations_);
        }

        public override bool IsModified
        {
            get
            {
                // Combines the base flag with the list's own flag; the IsModified of individual
                // Equation entries is not read here.
                return isModified_ || equations_.IsModified;
            }
            set
            {
                isModified_ = value;
                equations_.IsModified = value;
            }
        }
        

        public sealed override void Clear()
        {
            // Only the list is reset; the base modified flag is left as it was.
            equations_ = new ModifiedList<Equation>();
        }

        public ModifiedList<Equation> Equations 
        {
            get { return equations_; }
            set
            {
                if (value != equations_)
                {
                    // Copies each Equation as the constructor does; the IsModified setter then
                    // marks both the base flag and the list flag.
                    equations_ = new ModifiedList<Equation>();
                    foreach (Equation is_ in value)
                        equations_.Add(new Equation(is_));
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            string q = SectionName + "\n";

            // Each header is followed by its rows, and each row starts with its own N. Parse keeps
            // a row under an equation only while that number matches the header's.
            foreach (Equation equ in equations_)
            {
                q += equ.N.ToString() + ","
                    + ConfigFormat.FormatQStr(equ.EquName) + ","
                    + ConfigFormat.FormatQStr(equ.RPNOper) + ","
                    + equ.EquInterval.ToString() + "\n";
                foreach (EquationSPA e in equ.SPAList)
                {
                    q += e.N.ToString() + ","
                        + ConfigFormat.FormatSysProcAddress(e.SPA) + ","
                        + e.TrigID.ToString() + "\n";
                }
            }

            return q;
        }

        public static bool operator ==(SysProcSection_EQUE a, SysProcSection_EQUE b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Equality depends only on the equations, compared through UnorderedEqual.
            return (SysProcSectionBase.UnorderedEqual(a.equations_, b.equations_) );

        }

        public static bool operator !=(SysProcSection_EQUE a, SysProcSection_EQUE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_EQUE))
            {
                return false;
            }
            return (this == (SysProcSection_EQUE)obj);
        }

        public override int GetHashCode()
        {
           
            return equations_.GetHashCode();
        }
    }
}
