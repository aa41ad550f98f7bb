namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Model 2151: ConfigManagementLib's default sysproc table gives it the same processes as the
    /// 2150.
    /// </summary>
    public class Default2151 : Default2150
    {
        public override string ModelNumber { get { return "2151"; } }

        public Default2151(long neuronID) : base(neuronID)
        {
        }
    }
}
