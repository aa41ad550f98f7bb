/*
 * Declares an abstract OperationBase subclass that only forwards its abbreviation and description
 * to the base constructor.
 */
using LorsaNor;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_VerifySchedules : OperationBase
    {
        #region construction

        public Operation_VerifySchedules(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        #endregion
    }
}
