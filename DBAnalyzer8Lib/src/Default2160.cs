namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Model 2160: the suite holds no default process set for it, so the list stays empty and each
    /// of its processes is reported as unexpected.
    /// </summary>
    public class Default2160 : DefaultDevice
    {
        public override string ModelNumber { get { return "2160"; } }

        public Default2160(long neuronID) : base(neuronID)
        {
        }
    }
}
