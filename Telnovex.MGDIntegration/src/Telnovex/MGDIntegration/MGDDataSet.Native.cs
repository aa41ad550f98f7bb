using LorsaNor;
using Telnovex.NORVIVOIntegration;

namespace Telnovex.MGDIntegration
{
    // The reading lookup its callers (033) use and the decompiled class lacks (native code not in
    // the suite).
    public partial class MGDDataSet
    {
        /// <summary>
        /// A copy of the reading at the index the ID gives (0 is the first); it stays valid after
        /// the set is cleared.
        /// </summary>
        unsafe public NORVIVODataReading GetDataReading(ExtendedInfoID id)
        {
            CMGDDataReading* copy = Module1.NewReading();
            Module1.CopyReading(copy, Module1.GetReadingAt(m_pDataSet, (int)id.IDValue));
            return new NORVIVODataReading(copy);
        }
    }
}
