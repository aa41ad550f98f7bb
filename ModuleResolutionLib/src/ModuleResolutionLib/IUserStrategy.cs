/*
 * Declares the user decisions that resolution relies on: picking or typing a site name, choosing
 * clone, add or abort across physical and virtual stacks, and handling a site mismatch; ref
 * parameters let an implementation replace the passed values.
 */
using System.Collections.Generic;
using ConfigManagementLib;
using ConfigManagementNetLib;

namespace ModuleResolutionLib
{
    public interface IUserStrategy
    {
        bool SelectSiteName(List<string> siteNames, ref string selectedSite);
        bool EnterSiteName(ref string siteName);
        bool CloneAddAbort(IOmegaNetwork omegaNetwork, ref ModuleStack physicalStack, ref StackResolutionState physicalStackState, ref ModuleStack virtualStack, ref StackResolutionState virtualStackState);
        bool SiteMismatch();
    }
}
