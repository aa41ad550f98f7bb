namespace Telnovex.MGDIntegration
{
    // The constructor the first commit lacks: a reset native profile.
    public unsafe partial class MGDFlowProfile
    {
        public MGDFlowProfile()
        {
            CMGDFlowProfile* profile = (CMGDFlowProfile*)Module1.@new((uint)sizeof(CMGDFlowProfile));
            Module1.ResetFlowProfile(profile);
            m_flowProfile = new FlowProfileHandle(profile);
        }
    }
}
