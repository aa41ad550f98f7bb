/*
 * Base contract for writers that take a device list and return a bool.
 */
using System.Collections.Generic;

namespace ImportLib
{
    public abstract class DDPWriter
    {
        public abstract bool write ( List<DDPDevice> devices );
    }
}
