/*
 * Builds the analyzer's two operation lists: eighteen tests and ten fixes. Each entry is an
 * IOperation that a caller runs with an open connection and a log. Only some tests have a matching
 * fix, so the node hierarchy, pointer and sequence checks, among others, can only report. Both
 * lists are getter properties rather than fields, which is what makes every read return fresh
 * objects.
 */
using System.Collections.Generic;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// The tests and the fixes the analyzer offers, in the order it lists and runs them. Each read
    /// makes new operation objects, so no run state is shared between callers.
    /// </summary>
    public static class OperationList
    {
        public static List<IOperation> Tests
        {
            get
            {
                // Every entry must implement IOperation or this initializer will not compile. A
                // new test goes at the position where it should run.
                return new List<IOperation>
                {
                    new Operation_VerifyDatabaseVersion_Test(),
                    new Operation_CheckDataTypes_Test(),
                    new Operation_CheckNotifications_Test(),
                    new Operation_CheckCMDevices_Test(),
                    new Operation_VerifyIndices_Test(),
                    new Operation_DetectOrphans_Test(),
                    new Operation_DetectOrphanData_Test(),
                    new Operation_VerifyNodeHierarchy(),
                    new Operation_VerifyNodePointers_Test(),
                    new Operation_VerifyNodePointerUniqueness(),
                    new Operation_VerifyNodeSequenceNumbers(),
                    new Operation_VerifySysProcDataSetUniqueness_Test(),
                    new Operation_VerifyConfigFiles_Test(),
                    new Operation_VerifySampler_Test(),
                    new Operation_CheckConfigurationZeroSourceID_Test(),
                    new Operation_VerifySchedules_Test(),
                    new Operation_VerifyPulseDopplerExtendedInfoReferenceCounts(),
                    new Operation_CompareDataToPulseDopplerExtendedInfo(),
                };
            }
        }

        public static List<IOperation> Fixes
        {
            get
            {
                // Unlike in the tests, the orphan-data fix comes before the orphan fix here. Since
                // fixes run in list order, moving either entry changes which repair is applied
                // first.
                return new List<IOperation>
                {
                    new Operation_VerifyDatabaseVersion_Fix(),
                    new Operation_CheckDataTypes_Fix(),
                    new Operation_CheckNotifications_Fix(),
                    new Operation_CheckCMDevices_Fix(),
                    new Operation_VerifyIndices_Fix(),
                    new Operation_DetectOrphanData_Fix(),
                    new Operation_DetectOrphans_Fix(),
                    new Operation_VerifyConfigFiles_Fix(),
                    new Operation_VerifySampler_Fix(),
                    new Operation_CheckConfigurationZeroSourceID_Fix(),
                };
            }
        }
    }
}
