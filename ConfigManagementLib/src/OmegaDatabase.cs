/*
 * Reads and writes site and module configuration through a database connection's cache, using one
 * transaction that the object holds for its whole lifetime. ReadStack turns a site's module units
 * and their sysprocs into an in-memory ModuleStack. UpdateStack and UpdateModule go the other way:
 * they compare each Module and sysproc with its stored row through the AreEqual overloads and
 * rewrite the rows that differ. Progress goes to an optional ConnectionProgress set by SetConnProg
 * and is tagged with the step from SetResolutionStep, so set both before reading or updating if
 * progress is wanted. CreateSite and FixSiteNameCase keep a site row and its entry in the node
 * table in step.
 */
using System;
using System.Collections.Generic;
using LorsaNor;
using Utility;
using ConfigManagementCommonCSLib;
using System.Linq;

namespace ConfigManagementLib
{
    /// <summary>
    /// Every cache lookup and table call below goes through conn_ with trans_, so all reads and
    /// writes made by one instance share that transaction.
    /// </summary>
    public class OmegaDatabase : IOmegaDatabase
    {
        private IDatabaseConnection conn_;
        private IDatabaseTransaction trans_;
        /// <summary>
        /// Stays null until SetConnProg is called, and each progress helper checks for null, so
        /// progress reporting is optional.
        /// </summary>
        private ConnectionProgress connProg_;
        /// <summary>
        /// Passed unchanged with every resolution-step report; it holds the enum's default until
        /// SetResolutionStep is called.
        /// </summary>
        private EnumResolutionStep resolutionStep_;

        public OmegaDatabase(IDatabaseConnection conn, IDatabaseTransaction trans)
        {
            conn_ = conn;
            trans_ = trans;
            connProg_ = null;
        }

        /// <summary>
        /// Only the reference held at call time is stored, so assigning a new object to the
        /// caller's variable later does not reach this instance despite the ref parameter.
        /// </summary>
        public void SetConnProg(ref ConnectionProgress connProg)
        {
            connProg_ = connProg;
        }


        public void SetResolutionStep(EnumResolutionStep resolutionStep)
        {
            resolutionStep_ = resolutionStep;
        }


        private void OnResolutionProgress()
        {
            if (connProg_ != null)
            {
                connProg_.OnResolutionProgress();
            }
        }


        private void OnStepProgress(int stepProgress)
        {
            if (connProg_ != null)
            {
                connProg_.OnStepProgress(stepProgress);
            }
        }

        /// <summary>
        /// The info argument is empty when a module begins and holds a sysproc name for each
        /// sysproc after that.
        /// </summary>
        private void OnResolutionStep(string site, string module, string info)
        {
            if (connProg_ != null)
            {
                connProg_.OnResolutionStep(site, module, info, resolutionStep_);
            }
        }

        /// <summary>
        /// Asks if the given site exists in the database.
        /// </summary>
        /// <param name="siteName">The site name to check for.</param>
        /// <returns><b><i>true</i></b> if the site exists; otherwise <b><i>false</i></b>.</returns>
        public virtual bool SiteExists(string siteName)
        {
            // Existence is judged by whether the cache lookup throws KeyNotFoundException; the
            // returned SiteDef is discarded, and any other exception propagates to the caller.
            try
            {
                conn_.Cache.GetSiteByDescription(trans_, siteName);
                return true;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }

        /// <summary>Assembles a module stack from the database representation of a site.</summary>
        /// <param name="siteName">The site in question.</param>
        /// <returns>The module stack corresponding to the given site, if the site exists.  null if not.</returns>
        public virtual ModuleStack ReadStack(string siteName)
        {
            // The stack is created up front, so a site that has no units yields an empty stack and
            // not null.
            ModuleStack stack = new ModuleStack();
            try
            {
                SiteDef site = new SiteDef();

                try
                {
                    site = conn_.Cache.GetSiteByDescription(trans_, siteName);
                }
                catch (KeyNotFoundException e)
                {
                    Logger.LogError("Site " + siteName + " not found: " + e);
                    // Null here tells the caller the site is unknown, as opposed to the empty
                    // stack returned for a known site with no units.
                    return null;
                }

                List<UnitDef> units = null;
                try
                {
                    units = conn_.Cache.GetUnitsBySiteID(trans_, site.id);
                }
                catch (KeyNotFoundException e)
                {
                    Logger.LogError("No units found at site " + siteName + ": " + e);
                    return stack;
                }




                // Units whose pointer type is not MODULE are skipped and add nothing to the stack.
                foreach (UnitDef unit in units)
                {
                    // skip every non OMEGA unit
                    if (unit.unitPointer.UnitType != UNIT_TYPE.MODULE) continue;

                    // grab the module
                    ModuleDef moduleDef = conn_.Cache.GetModuleByUnitID(trans_, unit.id);
                    // This list supplies each sysproc's ID and presence flag; the full record is
                    // fetched again by ID inside the loop.
                    List<CSysProcDataEx> sysProcs = conn_.Cache.GetSysProcsByUnitID(trans_, unit.id);

                    OnResolutionStep(siteName, moduleDef.m_strModuleName, "");

                    // duplicate the module
                    Module module = new Module(
                        moduleDef.m_sDomain,
                        moduleDef.m_sSubnet,
                        moduleDef.m_sNode,
                        moduleDef.m_strModelNumber,
                        moduleDef.m_strNeuronID,
                        moduleDef.m_strHardwareVersion,
                        moduleDef.m_strSoftwareVersion,
                        moduleDef.m_strModelName,
                        moduleDef.m_eCommPortType,
                        moduleDef.m_nCommPort,
                        moduleDef.m_nBaudRate,
                        moduleDef.m_strModemName,
                        moduleDef.m_strTCPAddress,
                        moduleDef.m_TCPPort,
                        moduleDef.m_strPhoneNumber
                        );

                    int stepProgress = 0;
                    foreach (CSysProcDataEx backup in sysProcs)
                    {
                        CSysProcDataEx sp = conn_.Cache.GetSysProcBySysProcID(trans_, backup.m_nSysProcID); 
                        // duplicate every sysproc
                        SysProcBase newProc = module.AddSysProc(
                            sp.m_sOmegaSPID,
                            sp.m_ePrimaryQualifier,
                            sp.m_eSubQualifier,
                            sp.m_strConfigFile,
                            sp.m_strCalibFile,
                            sp.m_strAuxDataFile
                            );
                        // The module's checksum is taken from the aux checksum of a router
                        // sysproc; if several router sysprocs exist, the last one in list order
                        // wins.
                        if (newProc.PrimaryQual == ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO)
                            module.CheckSum = newProc.Aux_CheckSum;
                        // Storing the database ID lets UpdateModule match this sysproc back to its
                        // row instead of creating a new one.
                        newProc.DatabaseSysProcID = sp.m_nSysProcID;
                        // Presence comes from the per-unit list entry, not from the record reread
                        // by ID.
                        newProc.IsPresent = backup.m_bIsPresent;

                        OnResolutionStep(siteName, moduleDef.m_strModuleName, newProc.SysProcName);
                        // Integer percentage of this module's sysprocs done: with 3 sysprocs it
                        // reports 33, 66, then 100. The count cannot be zero inside the loop, so
                        // the division is always defined.
                        OnStepProgress((++stepProgress) * 100 / sysProcs.Count);
                    }
                    // These IDs tie the in-memory module to its unit and module rows; UpdateModule
                    // treats a module ID of 0 as not yet stored.
                    module.DatabaseUnitID = unit.id;
                    module.DatabaseModuleID = ((ModuleID)unit.unitPointer);
                    module.IsPresent = moduleDef.m_bIsPresent;
                    stack.Add(module);
                }
            }
            catch (KeyNotFoundException e)
            {
                // A KeyNotFoundException from any module or sysproc lookup in the loop also ends
                // up here, so the whole read returns null with the same site-not-found message.
                Logger.LogError("Site " + siteName + " not found: " + e);
                return null;
            }

            return stack;
        }

        /// <summary>Creates a site with the given name in the database.</summary>
        /// <param name="siteName">Name of the site to create.</param>
        public virtual void CreateSite(string siteName)
        {
            // The site row is created first because the new node needs its SiteID as a pointer;
            // the node is then added under the top sites node.
            Site site = new Site(conn_);
            SiteID id = site.Create(trans_, siteName);
            COmegaNode COmegaSites = new COmegaNode(conn_);
            NodeID topNodeID = COmegaSites.GetSitesNodeID(trans_);
            NodeDef newNode = new NodeDef();
            newNode.Name = siteName;
            newNode.Pointer = id;
            COmegaSites.AddNode(trans_, topNodeID, ref newNode);
        }

        /// <summary>
        /// Rewrites a stored site's name so its letter case matches siteName, in both the site row
        /// and the site's node entry.
        /// </summary>
        public virtual void FixSiteNameCase(string siteName)
        {
            try
            {
                // get the current case-ignorant database representation of that site
                SiteDef sd = conn_.Cache.GetSiteByDescription(trans_, siteName);
                
                /* if the names are exactly the same, we're done */
                if (sd.description.CompareTo(siteName) == 0)
                {
                    return;
                }
                // makeValid is reached only after both updates succeed, so an exception in either
                // one skips it.
                using (TransGuard tg = new TransGuard(conn_, trans_))
                {
                    /* update the name in OMEGA.SITE */
                    Site siteTable = new Site(conn_);
                    sd.description = siteName;
                    siteTable.Update(trans_, sd);

                    /* update the name in OMEGA.NODE */
                    COmegaNode nodeTable = new COmegaNode(conn_);
                    NodeID dbNodeID = nodeTable.FindSiteNodeID(trans_, sd.id);
                    NodeDef dbNode = conn_.Cache.GetNodeByNodeID(trans_, dbNodeID);
                    dbNode.Name = siteName;
                    nodeTable.UpdateNode(trans_, dbNode);

                    tg.makeValid();
                }
            }
            catch (Exception e)
            {
                // Every failure, including a site that cannot be found, is logged and swallowed,
                // so callers get no indication that the rename did not happen.
                Logger.LogError("Could not fix the name of site " + siteName + ": " + e);
            }
            return;
        }

        /// <summary>
        /// Compares only the fields that UpdateModule copies from the Module; comm port, baud rate,
        /// modem, TCP address and phone number are not compared, so changes to those alone do not
        /// count as a difference. An exception, such as a null string field on the database side,
        /// yields false.
        /// </summary>
        public bool AreEqual(ModuleDef dbModule, Module module)
        {
            try
            {
                if (dbModule == null && module == null) return true;
                if (dbModule == null || module == null) return false;

                return dbModule.m_strModuleName.Equals(module.DesiredModuleName) &&
                    dbModule.m_strModelName.Equals(module.ModelName) &&
                    dbModule.m_strModelNumber.Equals(module.ModelNumber) &&
                    dbModule.m_strNeuronID.Equals(module.NeuronID) &&
                    dbModule.m_strSoftwareVersion.Equals(module.SoftwareRev) &&
                    dbModule.m_strHardwareVersion.Equals(module.HardwareRev) &&
                    dbModule.m_nModuleID.Equals(module.DatabaseModuleID) && // new modules will both return a 0 
                    dbModule.m_UnitID.Equals(module.DatabaseUnitID) &&
                    dbModule.m_sDomain == module.Domain &&
                    dbModule.m_sSubnet == module.Subnet &&
                    dbModule.m_sNode == module.Node &&
                    dbModule.m_bIsPresent == module.IsPresent &&
                    dbModule.m_uChecksum == module.CheckSum;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Two dictionaries match when they have the same count and every key of a is in b with an
        /// equal value, so key order is irrelevant. Equal counts plus containment imply that the
        /// key sets are identical.
        /// </summary>
        public bool UnorderedEqual(Dictionary<string, SysProcSectionBase> a, Dictionary<string, SysProcSectionBase> b)
        {
            if (a == null && b == null) return true;
            if (a == null || b == null) return false;

            if (a.Count != b.Count) return false;

            foreach (var key in a.Keys)
            {
                if (!b.ContainsKey(key)) return false;

                SysProcSectionBase aVal;
                if (!a.TryGetValue(key, out aVal)) return false;

                SysProcSectionBase bVal;
                if (!b.TryGetValue(key, out bVal)) return false;

                // A null value in a makes this call throw; the sysproc AreEqual catches that and
                // reports the pair as different.
                if (!aVal.Equals(bVal)) return false;
            }

            return true;
        }

        /// <summary>
        /// Casting dbSp to object makes the null checks compare references directly, bypassing any
        /// == overload defined on CSysProcDataEx.
        /// </summary>
        public bool AreEqual(SysProcBase sp, CSysProcDataEx dbSp)
        {
            try
            {
                if (sp == null && (object)dbSp == null) return true;
                if (sp == null || (object)dbSp == null) return false;

                if (sp.IsPresent != dbSp.m_bIsPresent ||
                    sp.PrimaryQual != dbSp.m_ePrimaryQualifier ||
                    sp.SubQual != dbSp.m_eSubQualifier ||
                    sp.SysProcType != dbSp.m_eSysProcType ||
                    sp.OmegaSPID != dbSp.m_sOmegaSPID ||
                    !sp.SysProcName.Equals(dbSp.m_strSysProcName))
                   return false;

                bool error;
                // The three files are compared as parsed section dictionaries rather than as raw
                // strings, so two files whose sections match but appear in a different order count
                // as equal. The error flag from each parse is ignored.
                if (!UnorderedEqual(SysProcParser.Parse(sp.AuxDataFile, out error, false), SysProcParser.Parse(dbSp.m_strAuxDataFile, out error, false)))    return false;
                if (!UnorderedEqual(SysProcParser.Parse(sp.CalibFile, out error, false), SysProcParser.Parse(dbSp.m_strCalibFile, out error, false)))        return false;
                if (!UnorderedEqual(SysProcParser.Parse(sp.ConfigFile, out error, false), SysProcParser.Parse(dbSp.m_strConfigFile, out error, false)))      return false;

                return true;
            }
            catch (Exception e)
            {
                // Any exception from the comparisons or the parsing counts as a difference, which
                // makes UpdateModule rewrite the sysproc.
                return false;
            }
        }

        /// <summary>Updates a given module in the database.  This includes adding any new
        /// sysprocs that are in the Module object but not in the database, and removing
        /// any in the database but that are not in the Module object.</summary>
        /// <param name="module">The module to be updated.</param>
        public virtual void UpdateModule(Module module)
        {
            //Get existing info for the module from the database
            ModuleDef dbModule;
            dbModule = new ModuleDef();
            // A module ID of 0 marks a module that has no database row yet, so defaults are filled
            // in instead of reading a stored record.
            if (module.DatabaseModuleID == new ModuleID(0))
            {
                dbModule.m_strHardwareVersion = string.Empty;
                dbModule.m_strModelName = string.Empty;
                dbModule.m_strModelNumber = string.Empty;
                dbModule.m_strModuleName = string.Empty;
                dbModule.m_strNeuronID = string.Empty;
                dbModule.m_strSoftwareVersion = string.Empty;
                dbModule.m_strModemName = string.Empty;
                dbModule.m_strPhoneNumber = string.Empty;
                dbModule.m_eCommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP;
                dbModule.m_nCommPort = 1;
                dbModule.m_nBaudRate = 38400;
                dbModule.m_bPushed = false; 
            }
            else
            {
                dbModule = conn_.Cache.GetModuleByModuleID(trans_, module.DatabaseModuleID);
            }
            // For an existing module, the fields below are copied only when the comparison finds a
            // difference. Comm settings are never copied here, so a new module keeps the defaults
            // set above.
            bool updateModule = !AreEqual(dbModule, module);
            //Update the info that was in the database with the info in the OmegaModule object
            if (updateModule)
            {
                dbModule.m_strModuleName = module.DesiredModuleName;
                dbModule.m_strModelName = module.ModelName;
                dbModule.m_strModelNumber = module.ModelNumber;
                dbModule.m_strNeuronID = module.NeuronID;
                dbModule.m_strSoftwareVersion = module.SoftwareRev;
                dbModule.m_strHardwareVersion = module.HardwareRev;
                dbModule.m_sDomain = module.Domain;
                dbModule.m_sSubnet = module.Subnet;
                dbModule.m_sNode = module.Node;
                dbModule.m_bIsPresent = module.IsPresent;
                dbModule.m_uChecksum = module.CheckSum;
            }

            //update the database
            CSysProcs sps = new CSysProcs(conn_);
            // New-module path: the module row is created under the site named by DesiredSiteName,
            // and CreateModule fills dbModule's IDs through ref.
            if (module.DatabaseModuleID == new ModuleID(0)) // new module
            {
                // create the new module
                SiteDef site = conn_.Cache.GetSiteByDescription(trans_, module.DesiredSiteName);
                (new FLDCCreate(conn_)).CreateModule(trans_, site.id, ref dbModule);
                // update the module object
                ModuleID newModuleID = dbModule.m_nModuleID;
                // add the module to OMEGA.NODE
                COmegaNode nodeTable = new COmegaNode(conn_);
                NodeID siteNodeID = new NodeID();
                // If the site's node cannot be found, the method returns after the module row
                // already exists, while the Module object keeps ID 0 and none of its sysprocs are
                // written.
                if (!nodeTable.GetNodeIDOnTypeAndPointer(trans_, ENUM_NODE_TYPE_EX.NODE_TYPE_SITE, site.id, ref siteNodeID))
                {
                    Logger.LogError("Cannot find site by id:  id=" + site.id);
                    return;
                }
                NodeDef newNode = new NodeDef();
                newNode.Name = module.DesiredModuleName;
                newNode.Pointer = newModuleID;
                nodeTable.AddNode(trans_, siteNodeID, ref newNode);

                // The new IDs are written back so later calls update this row instead of creating
                // another one.
                module.DatabaseModuleID = dbModule.m_nModuleID;
                module.DatabaseUnitID = dbModule.m_UnitID;
            }
            else if(updateModule)
            {
                // An existing module's row is rewritten only when AreEqual reported a difference.
                LorsaNor.Module theModule = new LorsaNor.Module(conn_);
                theModule.Update(trans_, dbModule);
                module.DatabaseModuleID = dbModule.m_nModuleID;
                module.DatabaseUnitID = dbModule.m_UnitID;
            }


            // the module is there now, update its sysprocs

            // remove sysprocs that are in the database, but not in the OmegaModule
            try
            {
                // Stored sysprocs whose ID matches none in the Module are marked not present
                // rather than deleted. The inner loop stops at the first match, and a failure is
                // logged while the update continues.
                List<CSysProcDataEx> sysProcs5 = conn_.Cache.GetSysProcsByUnitID(trans_, dbModule.m_UnitID);
                foreach (CSysProcDataEx sp5 in sysProcs5)
                {
                    bool needRemoval = true;
                    for (int j = 0; needRemoval && j < module.SysProcCount; j++)
                    {
                        if (module[j].DatabaseSysProcID == sp5.m_nSysProcID)
                        {
                            needRemoval = false;
                        }
                    }
                    if (needRemoval)
                    {
                        sps.SetSysProcNotPresent(trans_, module.DatabaseUnitID, sp5.m_nSysProcID);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("OmegaDatabase.UpdateModule(): Cannot update not-present modules: " + e);
            }

            int stepProgress = 0;
            try
            {
                // The subqualifier of every stored time sysproc that matches one in the Module is
                // written whether or not anything else changed, so time sysprocs are refreshed
                // even when the full comparison below finds them equal.
                List<CSysProcDataEx> sysProcs3 = conn_.Cache.GetSysProcsByUnitID(trans_, dbModule.m_UnitID);
                foreach (CSysProcDataEx sp3 in sysProcs3)
                {
                    for (int j = 0; j < module.SysProcCount; j++)
                    {
                        SysProcBase omegaOmegaSP = module[j];
                        if (omegaOmegaSP.DatabaseSysProcID == sp3.m_nSysProcID &&
                            sp3.m_ePrimaryQualifier == ENUM_PRIMARY_QUAL.TIME_SYS_PRO)
                        {
                            sps.SetSubQualifier(trans_, module.DatabaseUnitID, sp3.m_nSysProcID, omegaOmegaSP.SubQual);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("OmegaDatabase.UpdateModule(): Cannot update time subqualifier: " + e);
            }


            // iterate through each sysproc
            for (int i = 0; i < module.SysProcCount; i++)
            {
                SysProcBase omegaOmegaSP = module[i];
                OnResolutionStep(module.SiteName, module.ModuleName, omegaOmegaSP.SysProcName);

                // Same integer percentage as in ReadStack; a module with no sysprocs never enters
                // this loop, so there is no division by zero.
                OnStepProgress(((++stepProgress) * 100) / module.SysProcCount);
                // if the sysproc's ID is 0, we need to create one for it!
                CSysProcDataEx dbSp = new CSysProcDataEx();
                // A sysproc ID of 0 leaves dbSp blank, so the comparison below almost certainly
                // fails and the sysproc gets written as new.
                if (omegaOmegaSP.DatabaseSysProcID != new SysProcID(0))
                {
                    dbSp = conn_.Cache.GetSysProcBySysProcID(trans_, omegaOmegaSP.DatabaseSysProcID);
                }

                if (!AreEqual(omegaOmegaSP, dbSp))
                {
                    dbSp.m_bIsModified = false;
                    dbSp.m_bIsPresent = omegaOmegaSP.IsPresent;
                    dbSp.m_ePrimaryQualifier = omegaOmegaSP.PrimaryQual;
                    dbSp.m_eSubQualifier = omegaOmegaSP.SubQual;
                    dbSp.m_eSysProcType = omegaOmegaSP.SysProcType;
                    dbSp.m_sOmegaSPID = omegaOmegaSP.OmegaSPID;
                    dbSp.m_sOmegaSPQueueID = 0;//not stored in OMEGA SYSPROC
                    dbSp.m_strAuxDataFile = omegaOmegaSP.AuxDataFile;
                    dbSp.m_strCalibFile = omegaOmegaSP.CalibFile;
                    dbSp.m_strConfigFile = omegaOmegaSP.ConfigFile;
                    dbSp.m_strSysProcName = omegaOmegaSP.SysProcName;
                    dbSp.m_UnitID = module.DatabaseUnitID;

                    // A new row must be created first to obtain an ID for SetSysProc. Failures
                    // here throw out of UpdateModule, unlike the logged failures in the earlier
                    // steps.
                    if (omegaOmegaSP.DatabaseSysProcID == new SysProcID(0))
                    {
                        if (!sps.CreateSysProcOnUnitID(trans_, dbSp.m_UnitID, out dbSp.m_nSysProcID))
                            throw new Exception("Cannot create a sysproc for module " + module.DatabaseModuleID);
                    }
                    if (!sps.SetSysProc(trans_, dbSp.m_nSysProcID, ref dbSp))
                        throw new Exception("Cannot set a sysproc for module " + module.DatabaseModuleID);
                   
                    // Writing the ID back stops a repeated update from creating a second row for
                    // the same sysproc.
                    omegaOmegaSP.DatabaseSysProcID = dbSp.m_nSysProcID;
                }
            }
        }

        /// <summary>Updates every module of a stack in the database.</summary>
        /// <param name="stack">The stack to use as the source of information.</param>
        public virtual void UpdateStack(ModuleStack stack)
        {
            // Modules are updated one at a time in stack order, and an exception from one module
            // stops the updates for all the modules after it.
            foreach (Module module in stack)
            {
                UpdateModule(module);
            }
        }

        public virtual string[] GetAllSiteNames()
        {
            // Site names are the descriptions of all sites in the cache, returned in the order the
            // cache yields them.
            return conn_.Cache.GetAllSites(trans_).Select(site => site.description).ToArray();
        }

    }
}
