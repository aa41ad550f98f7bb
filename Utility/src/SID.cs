using System;
using System.Diagnostics;
using System.Security.Principal;

namespace Utility
{
    /// <summary>
    /// Security identifier of the user a process runs as.
    /// </summary>
    public static class SID
    {
        /// <summary>
        /// Gets the string SID of the user running the process; pid -1 means this process (the
        /// only process its caller asks about).
        /// </summary>
        public static void ExGetProcessInfoByPID(int pid, out string sid)
        {
            if (pid != -1 && pid != Process.GetCurrentProcess().Id)
                throw new NotSupportedException("Only the current process can be queried");
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                sid = identity.User.Value;
            }
        }
    }
}
