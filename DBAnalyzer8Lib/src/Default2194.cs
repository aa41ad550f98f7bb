namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Default process set for a model 2194 device: ConfigManagementLib's default sysproc table for
    /// this model.
    /// </summary>
    public class Default2194 : DefaultDevice
    {
        public override string ModelNumber { get { return "2194"; } }

        public Default2194(long neuronID) : base(neuronID)
        {
            AddDefaultSysProcs("2194");
        }
    }
}
