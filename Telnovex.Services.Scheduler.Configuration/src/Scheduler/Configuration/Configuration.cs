namespace Telnovex.Services.Scheduler.Configuration
{
    /// <summary>
    /// Opens the scheduler configuration form on the saved settings (OK and Apply save them).
    /// </summary>
    public static class Configuration
    {
        public static void ShowConfigurationDialog()
        {
            using (SettingsManager settingsManager = new SettingsManager(true))
            using (SchedulerConfigurationForm form = new SchedulerConfigurationForm(settingsManager))
            {
                form.ShowDialog();
            }
        }
    }
}
