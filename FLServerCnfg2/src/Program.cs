using System;
using System.Windows.Forms;
using Utility;

namespace FLServerCnfg2
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Check License
                CrypKeyManagerNET crypKeyLicense = new CrypKeyManagerNET();
                CrypKeyLicenseInfoNET licenseInfo = crypKeyLicense.GetLicenseInfo();
                // The program starts only when there is no authorization error and the licence
                // level is exactly LET_PRO (level 3). Any other level shows the message and exits
                // without opening a window.
                if ((licenseInfo.GetAuthorizationError() != 0) || (licenseInfo.GetLevel() != CrypKeyLicenseInfoNET.LevelType.LET_PRO))
                {
                    MessageBox.Show(FLServerCnfg2.Properties.Resources.LicenseValidationFailed);
                    return;
                }

                Application.Run(new MainForm());
            }
            catch (CrypKeyExceptionNET ex)
            {
                Utility.Logger.LogError(ex);
                MessageBox.Show(ex.ToString());
            }
            catch (Exception e)
            {
                Utility.Logger.LogError(e);
            }
        }
    }
}
