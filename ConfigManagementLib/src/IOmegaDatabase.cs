/*
 * Declares the site storage contract. It covers reading and writing a site's module stack and
 * single modules, and creating, listing and checking sites. It also covers comparing
 * system-process and module data and setting the resolution step.
 */
using ConfigManagementCommonCSLib;
using LorsaNor;
using System.Collections.Generic;
using Utility;

namespace ConfigManagementLib
{
    public interface IOmegaDatabase
    {
        ModuleStack ReadStack(string siteName);
        bool SiteExists(string siteName);
        void CreateSite(string siteName);
        void UpdateStack(ModuleStack stack);
        void UpdateModule(Module module);
        bool AreEqual(SysProcBase a, CSysProcDataEx b);
        bool AreEqual(ModuleDef a, Module b);
        bool UnorderedEqual(Dictionary<string, SysProcSectionBase> a, Dictionary<string, SysProcSectionBase> b);
        void SetResolutionStep(EnumResolutionStep resolutionStep);
        string[] GetAllSiteNames();
        void FixSiteNameCase(string siteName);
    }
}
