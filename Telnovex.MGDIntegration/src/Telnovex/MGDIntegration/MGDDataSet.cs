#pragma warning disable 0105
using Telnovex.NORVIVOIntegration;
namespace Telnovex.MGDIntegration
{
    /// <summary>
    /// Collection of data readings
    /// </summary>
    public partial class MGDDataSet
    {
        /// <summary>
        /// Native pointer to the native CMGDDataSet object
        /// </summary>
        unsafe private CMGDDataSet* m_pDataSet;

        /// <summary>
        /// Constructor for creating a new MGDDataSet, wrapping the native CMGDDataSet
        /// </summary>
        /// <param name="pMgdDataSetPtr"></param>
        unsafe internal MGDDataSet(CMGDDataSet* pMgdDataSetPtr)
        {
            // The wrapper stores the native pointer as given and never frees it, so the native set
            // must outlive this object.
            m_pDataSet = pMgdDataSetPtr;
        }

        /// <summary>
        /// Return the count of readings in the native set.
        /// </summary>
        unsafe public int Count
        {
            // Every call asks the native set for its count, so the value reflects changes made on
            // the native side as well.
            get { return Module1.GetReadingCount(m_pDataSet); }
        }

        /// <summary>
        /// Empty the native data set.
        /// </summary>
        unsafe public void Clear()
        {
            // This empties the native set in place, and every holder of the same native pointer
            // sees the result.
            Module1.ClearReadings(m_pDataSet);
        }

        /// <summary>
        /// Add the given data reading to the native data set.
        /// </summary>
        /// <param name="dataReading">Data reading to add</param>
        unsafe public void AddDataReading(NORVIVODataReading dataReading)
        {
            // The handle starts as null and is filled through the ref argument, so the reading
            // supplies its own counted reference.
            DataReadingHandle r = null;
            r = dataReading.NativeDataReading;
            // The using block releases this wrapper's reference once the add returns, so the
            // handle is not left for the finalizer.
            using (r)
            {
                // Only the raw native pointer is passed, and it stays valid while the handle is
                // held inside the using block.
                Module1.AddReading(m_pDataSet, r.Ptr());
            }
        }

        /// <summary>
        /// Sort the native data set by data reading date
        /// </summary>
        unsafe public void SortByDate()
        {
            // The sort reorders the native set in place, so earlier indexes into it no longer
            // point to the same readings.
            Module1.SortReadingsByDate(m_pDataSet);
        }

        /// <summary>
        /// Sort the native data set by reading number.
        /// </summary>
        unsafe public void SortByReadingNumber()
        {
            Module1.SortReadingsByNumber(m_pDataSet);
        }
    }
}
