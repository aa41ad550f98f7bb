// Module1: the C runtime and Windows calls the mixed (C++/CLI) assembly made from its native half;
// only those OmegaNetwork calls.
using System;
using System.Threading;

namespace ConfigManagementNetLib
{
    internal static class Module1
    {
        private static Random random_ = new Random();

        internal static void Sleep(uint milliseconds)
        {
            Thread.Sleep((int)milliseconds);
        }

        internal static void srand(uint seed)
        {
            random_ = new Random((int)seed);
        }

        internal static long _time64(IntPtr timer)
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
