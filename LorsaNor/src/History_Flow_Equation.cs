using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks saved revisions to the flow equation. The flow is calculated by measuring the height of the flow
    /// above the datum point (f(ph)) by evaluating the power series equation f(ph)=cx^ny+ax^my, where c is the coefficient
    /// associated with the first term, n is the power of the first term, a is the coefficient of the second term, m is the
    /// power of the second term, and x is the base of the power.  While any flow equation can be used with the FL1440,
    /// a two-term power series is generally sufficient for calculating the flow.
    /// </summary>
    public class History_Flow_Equation : HistoryEntryBase
    {
        /// <summary>
        /// Gets the coefficient term of the first power.
        /// </summary>
        /// <value>The coefficient term of the first power.</value>
        public double Coeff1 { get; private set; }
        /// <summary>
        /// Gets the first power term of the series.
        /// </summary>
        /// <value>The first power term of the series.</value>
        public double Power1 { get; private set; }
        /// <summary>
        /// Gets the coefficient of the second power.
        /// </summary>
        /// <value>The coefficient of the second power.</value>
        public double Coeff2 { get; private set; }
        /// <summary>
        /// Gets the second power term of the series.
        /// </summary>
        /// <value>The second power term of the series.</value>
        public double Power2 { get; private set; }
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Stores a two-term power series, coeff1 * x^power1 + coeff2 * x^power2; for example 2,
        /// 1.5, 0, 0 gives 2 * x^1.5.
        /// </summary>
        public History_Flow_Equation(DateTime timeStamp, double coeff1, double power1, double coeff2,
            double power2, string sysprocName)
            : base(timeStamp)
        {
            Coeff1 = coeff1;
            Power1 = power1;
            Coeff2 = coeff2;
            Power2 = power2;
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            // The terms are passed in coefficient, power order for the first term, then the
            // second.
            return FLStrings.CM_FlowEquationFormat(Coeff1, Power1, Coeff2, Power2, SysprocName);
        }
    }
}
