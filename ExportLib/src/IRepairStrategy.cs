using LorsaNor;

namespace ExportLib
{
    /// <summary>
    /// Interface to a specific repair strategy.
    /// Each repair strategy object corrects the samples of one data set that are in the strategy's state.
    /// </summary>
    public interface IRepairStrategy
    {
        void Repair(int dataSetIndex);
    }
}
