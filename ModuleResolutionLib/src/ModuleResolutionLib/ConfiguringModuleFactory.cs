using ConfigManagementLib;

namespace ModuleResolutionLib
{
    public static class ConfiguringModuleFactory
    {
        /// <summary>
        /// Creates a representation of the supplied module that will be used
        /// to configure said module.
        ///
        /// The second parameter is to be used in templating; this takes two
        /// modules of the same type and creates one that uses both
        /// simultaneously.
        /// </summary>
        /// <param name="chosen">The module to configure.</param>
        /// <param name="rep">A collection of modules to reprsent the
        /// chosen module.</param>
        /// <returns>A representation of the module to configure.</returns>
        public static ConfiguringDevice Create(Module chosen, 
            ModuleStack rep = null)
        {
            // Without a stack, the chosen module represents itself alone.
            if (rep == null)
            {
                rep = new ModuleStack();
                rep.Add(chosen);
            }

            // The first module in the stack decides the type; model 4800 gets device-aware
            // matching, everything else the simple one.
            if (rep[0].ModelNumber == "4800")
            {
                return new DuraTracker(chosen, rep);
            }

            return new SimpleModule(chosen, rep);
        }
    }
}
