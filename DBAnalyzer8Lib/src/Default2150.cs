namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Default process set for a model 2150 device: ConfigManagementLib's default sysproc table for
    /// this model.
    /// </summary>
    public class Default2150 : DefaultDevice
    {
        public override string ModelNumber { get { return "2150"; } }

        public Default2150(long neuronID) : base(neuronID)
        {
            AddDefaultSysProcs("2150");
        }
    }
}
