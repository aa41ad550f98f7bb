namespace Telnovex.MGDIntegration
{
    // The constructor the decompiled class lacks (native code not in the suite): a reset native
    // profile.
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
