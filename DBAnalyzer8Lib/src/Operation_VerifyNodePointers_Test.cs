using LorsaNor;

namespace DBAnalyzer8Lib
{
    // *********************************************************************************************
    /// <summary>
    /// Verify node pointers point to valid records
    /// </summary>
    public class Operation_VerifyNodePointers_Test : Operation_VerifyNodePointers, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifyNodePointers_Test()
            : base("NVNP", "Verify node pointers point to valid items")
        {

        }

        /// <summary>
        /// I implement the interface
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="log"></param>
        /// <returns></returns>

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            // FindBadNodes does all the work and decides the pass or fail result.
            return FindBadNodes(conn, log);
        }
    }
}
