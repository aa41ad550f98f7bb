namespace Telnovex.MGDIntegration
{
    // The constructor its callers (033) use and the decompiled class lacks (native code not in the
    // suite): reset native settings.
    public unsafe partial class MGDProfileSettings
    {
        public MGDProfileSettings()
        {
            CMGDProfileSettings* settings = (CMGDProfileSettings*)Module1.@new((uint)sizeof(CMGDProfileSettings));
            Module1.ResetProfileSettings(settings);
            m_settings = new ProfileSettingsHandle(settings);
        }
    }
}
