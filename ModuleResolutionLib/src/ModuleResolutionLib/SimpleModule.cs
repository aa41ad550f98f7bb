/*
 * Reconfigures the chosen module of a module stack from another device's modules. ConfigureFrom
 * does the work: it matches each source sysproc to the chosen module's by SPID, then reuses,
 * clones, merges or proxies it. It records old-to-new addresses in mapped_ and origins in
 * sourceMap_, then rewrites router and inter-module addresses. If SetOmegaNetwork has given it a
 * network, it writes every config file and resets each sysproc. Virtual matching and retention
 * hooks let subclasses change how sysprocs are paired and kept, and SetLogging controls debug and
 * progress output.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ConfigManagementCommonCPPLib;
using ConfigManagementCommonCSLib;
using ConfigManagementLib;
using ConfigManagementNetLib;
using ConfigManagementSPALib;
using LorsaNor;
using Module = ConfigManagementLib.Module;
using Utility;

namespace ModuleResolutionLib
{
    public class SimpleModule : ConfiguringDevice
    {
        /// <summary>
        /// Set when the stack holds more than one module, so that ConfigureFrom also repoints the
        /// other modules' references from each source module to the chosen one.
        /// </summary>
        private bool fixIntermoduleReferences_ = false;
        protected ModuleStack rep_;
        /// <summary>
        /// Index into rep_ of the module being configured; it is 0 when no module or an unknown one
        /// was chosen.
        /// </summary>
        protected int chosen_;

        protected bool omegaLogging_;
        protected bool omegaProgressLogging_;

        protected IOmegaNetwork omegaNetwork_;
        protected ConnectionProgress connProg_;

        // ----------------------------------------------------
        protected bool IsModbus(SysProcBase spb)
        {
            // A sysproc counts as Modbus if it has the Modbus qual, or if it is a console sysproc
            // named exactly "Modbus" (the name test is case-sensitive).
            return (spb.PrimaryQual == ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO) ||
                    (spb.PrimaryQual == ENUM_PRIMARY_QUAL.CONSOLE_SYS_PRO &&
                     spb.SysProcName == "Modbus");
        }

        /// <summary>
        /// SPIDs of chosen-module sysprocs that ConfigureFrom keeps and appends unchanged. It stays
        /// empty in the base class, whose SelectRetainedSysprocs does nothing.
        /// </summary>
        protected List<int> retained_ = new List<int>();

        /// <summary>
        /// Maps each source sysproc's address to the SPID it received in the chosen module. The
        /// address is the source file sysproc's domain, subnet and node plus the source SPID.
        /// Entries are only added here, and Dictionary.Add throws ArgumentException on an address
        /// that is already mapped.
        /// </summary>
        protected Dictionary<SysProcAddress, short> mapped_ =
            new Dictionary<SysProcAddress, short>();

        /// <summary>
        /// Maps each sysproc placed by ConfigureFrom to the source module it came from, so
        /// UpdateAddresses can swap that module's router address for the chosen one's. It is
        /// cleared at the start of each ConfigureFrom.
        /// </summary>
        protected Dictionary<SysProcBase, Module> sourceMap_ =
            new Dictionary<SysProcBase, Module>();

        public SimpleModule(Module chosen, ModuleStack rep)
        {
            rep_ = rep;
            fixIntermoduleReferences_ = (rep_.Count > 1);

            Choose(chosen);
        }

        public void SetOmegaNetwork(IOmegaNetwork network)
        {
            omegaNetwork_ = network;
        }

        public void SetLogging( bool logging, bool progressLogging,
                                ConnectionProgress progress)
        {
            omegaLogging_         = logging;
            omegaProgressLogging_ = progressLogging;
            connProg_             = progress;
        }

        // If this module is compatible, we can download it.
        public virtual bool Compatible(ConfiguringDevice other)
        {
            // Compatible needs equal model numbers. After proxies are dropped and both lists are
            // sorted by SPID, it also needs equal counts and pairwise equal primary quals and sub
            // quals; time sysprocs may differ in sub qual. The pairing is by position, so target
            // SPIDs {1,2,5} are compared with source {1,3,5} slot by slot whatever the SPID
            // values.
            Module me = Chosen();
            Module them = other.Chosen();

            if (me.ModelNumber != them.ModelNumber)
            {
                if (omegaLogging_)
                    Logger.LogDebug("Model numbers not match: src=" + me.ModelNumber + " dest=" + them.ModelNumber);
                return false;
            }

            List<SysProcBase> srcs = NonProxySysprocs(them);
            List<SysProcBase> dests = NonProxySysprocs(me);

            if (srcs.Count != dests.Count)
            {
                if (omegaLogging_)
                    Logger.LogDebug(
                        "Non-proxy sysproc count does not match: src=" +
                        srcs.Count + " dest=" + dests.Count);
                return false;
            }

            for (int i = 0; i < srcs.Count; ++i)
            {
                SysProcBase src = srcs[i];
                SysProcBase dest = dests[i];

                if (src.PrimaryQual != dest.PrimaryQual)
                {
                    if (omegaLogging_)
                        Logger.LogDebug(
                           "Sysproc " + i + " does not have a matching primary qual: src=" +
                            src.PrimaryQual + " dest=" + dest.PrimaryQual);
                    return false;
                }

                if (src.PrimaryQual != ENUM_PRIMARY_QUAL.TIME_SYS_PRO &&
                    src.SubQual != dest.SubQual)
                {
                    if (omegaLogging_)
                        Logger.LogDebug(
                            "Sysproc " + i + " does not have a matching sub qual: src=" +
                            src.SubQual + " dest=" + dest.SubQual);
                    return false;
                }
            }

            return true;
        }

        private bool IsContained(SysProcBase spb, List<SysProcBase> newSysProcs)
        {
            // Only router, file, time, database, equation and Modbus sysprocs are treated as one
            // per module. For them this reports whether newSysProcs already holds a sysproc with
            // the same primary and sub qual (any sub qual for time), or any Modbus one when spb is
            // Modbus. Every other qual returns false, so such a sysproc is always added.
            bool isContained = false;

            bool isModbus;

            switch (spb.PrimaryQual)
            {
                case ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO:
                case ENUM_PRIMARY_QUAL.FILE_SYS_PRO:
                case ENUM_PRIMARY_QUAL.TIME_SYS_PRO:
                case ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO:
                case ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO:
                    isContained = true;
                    break;
            }

            isModbus = IsModbus(spb);

            if (isContained || isModbus)
            {
                foreach (var newSpb in newSysProcs)
                {
                    if ((newSpb.PrimaryQual == spb.PrimaryQual &&
                         (newSpb.SubQual == spb.SubQual ||
                          spb.PrimaryQual == ENUM_PRIMARY_QUAL.TIME_SYS_PRO)) ||
                        (isModbus && IsModbus(newSpb)))
                        return true;
                }
            }
            return false;
        }

        public void ConfigureFrom(ConfiguringDevice device)
        {
            Module me = Chosen();
            string siteName = me.DesiredSiteName;
            string moduleName = me.DesiredModuleName;

            // Every current sysproc starts as absent; only those that are reused, cloned, proxied
            // or retained below are flagged present again.
            foreach (var spb in me)
            {
                spb.IsPresent = false;
            }

            // Runs before the snapshot below, so retained sysprocs are still in the snapshot and
            // can be matched.
            SelectRetainedSysprocs();

            List<SysProcBase> originalSysProcs = new List<SysProcBase>();
            foreach (var spb in me)
            {
                originalSysProcs.Add(spb);
            }

            // The snapshot is taken before SetSysProcs replaces the module's list, so the
            // originals stay reachable for matching and for copying their aux data and database
            // IDs.
            originalSysProcs.Sort((SysProcBase a, SysProcBase b) =>
                                    {
                                        return a.OmegaSPID.CompareTo(b.OmegaSPID);
                                    }
                                );
            sourceMap_.Clear();

            List<SysProcBase> newSysProcs = new List<SysProcBase>();

            foreach (var module in device.GetModules())
            {
                foreach (var sys in module)
                {
                    SysProcBase newSysProc = null;

                    // Each source sysproc has one of three outcomes. With no target of that SPID
                    // it is merged into an existing one-per-module sysproc, skipping the mapping
                    // below, or becomes a new proxy. A match kept as-is is reused, and any other
                    // match is replaced by a clone of the source.
                    SysProcBase origSysProc = FindSysProc(sys, module, originalSysProcs);

                    if (origSysProc == null)
                    {
                        if (IsContained(sys, newSysProcs))
                        {
                            MergeSysproc(sys, newSysProcs);
                            continue;
                        }

                        newSysProc = CreateNewProxy(sys, module);
                    }
                    else if (KeepAsIs(origSysProc))
                    {
                        newSysProc = origSysProc;
                        // Cleared so the copy below is skipped, since the reused object already
                        // carries its own aux data and database ID.
                        origSysProc = null;
                    }
                    else
                    {
                        newSysProc = CreateClone(sys, origSysProc);
                    }

                    SysProcAddress spa = new SysProcAddress(sys.Aux_FileSysProcSPA.Domain,
                                                            sys.Aux_FileSysProcSPA.Subnet,
                                                            sys.Aux_FileSysProcSPA.Node,
                                                            sys.OmegaSPID);

                    if (omegaLogging_)
                        Logger.LogDebug("Mapping " + spa + " to " + newSysProc.OmegaSPID);
                    mapped_.Add(spa,
                                newSysProc.OmegaSPID);

                    // A clone takes the original target's aux data and database ID in place of the
                    // source module's.
                    if (origSysProc != null)
                    {
                        newSysProc.AuxDataFile = origSysProc.AuxDataFile;
                        newSysProc.DatabaseSysProcID = origSysProc.DatabaseSysProcID;
                    }

                    // The router gets the chosen module's desired site and module names, which
                    // were read before any sysproc changed.
                    if (newSysProc.PrimaryQual == ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO)
                    {
                        ((SysProc_Router)(newSysProc)).SiteName = siteName;
                        ((SysProc_Router)(newSysProc)).NodeName = moduleName;
                    }

                    newSysProc.IsPresent = true;
                    newSysProcs.Add(newSysProc);

                    sourceMap_.Add(newSysProc, module);
                }
            }

            // Retained sysprocs go after all source-derived ones and get no mapping or sourceMap_
            // entry, so UpdateAddresses leaves them unchanged.
            foreach (var spid in retained_)
            {
                me[spid].IsPresent = true;
                newSysProcs.Add(me[spid]);
            }

            me.SetSysProcs(newSysProcs);

            // Addresses are rewritten after SetSysProcs so that UpdateAddresses iterates the new
            // list, and files are written only after every address change.
            UpdateAddresses();

            if (fixIntermoduleReferences_)
            {
                foreach (Module sourceModule in device.GetModules())
                {
                    FixIntermoduleReferences(sourceModule, me);
                }
            }

            // Without a network the new configuration stays in memory. With one, every config file
            // is written before any reset, and a failed write or reset throws TelnovexException
            // partway through.
            if (omegaNetwork_ != null)
            {
                foreach (var spb in me)
                {
                    WriteConfigFile(me, spb);
                }

                ResetSysProcs(me);
            }
        }

        public void MergeSysproc(SysProcBase sys, List<SysProcBase> newSysProcs)
        {
            // Folds a source sysproc into the first sysproc of the same primary qual in
            // newSysProcs. Database entries are set into the target, equation conditions and
            // equations are appended, and alarm slots are copied. Any other qual leaves
            // newSysProcs unchanged, so the source is dropped.
            if (sys.PrimaryQual == ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO)
            {
                SysProc_DataStorage ds = (SysProc_DataStorage)sys;

                foreach (var spb in newSysProcs)
                {
                    if (spb.PrimaryQual == sys.PrimaryQual)
                    {
                        foreach (var entry in ds.DatabaseEntries)
                        {
                            ((SysProc_DataStorage)spb).Set(entry);
                        }
                        break;
                    }
                }
            }
            else
                if (sys.PrimaryQual == ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO)
            {
                SysProc_EquationEval eqn = (SysProc_EquationEval)sys;

                foreach (var spb in newSysProcs)
                {
                    if (spb.PrimaryQual == sys.PrimaryQual)
                    {
                        var peqn = (SysProc_EquationEval)spb;
                        var names = new HashSet<char>();
                        var renames = new Dictionary<char, char>();

                        // Conditions are appended and renamed on a clash. With target {A,B} and
                        // source {A,C}, A clashes and becomes C, then the source C clashes with it
                        // and becomes D, giving renames A→C and C→D. The source condition objects
                        // are renamed in place and added by reference.
                        if (eqn.HasCNDE)
                        {
                            foreach (var cd in peqn.CondDefs)
                                names.Add(cd.N);

                            foreach (var cd in eqn.CondDefs)
                            {
                                if (names.Contains(cd.N))
                                {
                                    char r;

                                    // Picks the first letter from 'A' not used by the target or by
                                    // conditions already merged into it.
                                    for ( r = 'A'; names.Contains(r); ++r)
                                        ;

                                    if (CondDef.ValidName(r))
                                    {
                                        renames.Add(cd.N, r);
                                        cd.N = r;
                                    }
                                    else
                                    {
                                        Logger.LogError("Unable to rename condition " + cd.N);
                                        // A condition whose substitute letter fails
                                        // CondDef.ValidName is logged and left out without a
                                        // rename, so equations keep its old letter.
                                        continue;
                                    }
                                }
                                names.Add(cd.N);
                                peqn.CondDefs.Add(cd);
                            }
                        }

                        // Without an EQUE section no equations are taken, but the conditions
                        // appended above stay.
                        if (!eqn.HasEQUE)
                            break;

                        foreach (var e in eqn.Equations)
                        {
                            // Renames are applied in one pass over each character of the RPN
                            // string, so any other occurrence of the old letter also changes.
                            char[] chars = e.RPNOper.ToCharArray();
                            // With the renames above, "AC+" becomes "CD+"; replacing one letter
                            // after another would give "DD+" instead.
                            for (int i = 0; i < chars.Length; ++i)
                            {
                                char n;
                                if (renames.TryGetValue(chars[i], out n))
                                    chars[i] = n;
                            }
                            e.RPNOper = new string(chars);

                            peqn.Equations.Add(e);
                        }
                        break;
                    }
                }
            }
            else
                if (sys.PrimaryQual == ENUM_PRIMARY_QUAL.ALARM_SYS_PRO)
            {
                var isys = (SysProc_DialOutAlarms)sys;

                foreach (var spb in newSysProcs)
                {
                    if (spb.PrimaryQual == sys.PrimaryQual)
                    {
                        var ispb = (SysProc_DialOutAlarms)spb;

                        // Alarm slots run from 1 to 4. A source alarm goes into its own slot if
                        // that is free, otherwise into the lowest free slot, and takes its notify
                        // section with it. With all four slots taken it is logged and dropped.
                        // This loop has no break, so every alarm sysproc in newSysProcs receives
                        // the alarms.
                        for (int i = 1; i <= 4; ++i)
                        {
                            if (isys.HasAlarm(i))
                            {
                                if (!ispb.HasAlarm(i))
                                {
                                    ispb.SetAlarmSection(i, isys.GetAlarmSection(i, true));
                                    if (isys.HasNotify(i))
                                        ispb.SetNotifySection(i, isys.GetNotifySection(i, true));
                                }
                                else
                                {
                                    bool foundSpace = false;

                                    for (int j = 1; j <= 4; ++j)
                                    {
                                        if (!ispb.HasAlarm(j))
                                        {
                                            ispb.SetAlarmSection(j, isys.GetAlarmSection(i, true));
                                            if (isys.HasNotify(i))
                                                ispb.SetNotifySection(j, isys.GetNotifySection(i, true));
                                            foundSpace = true;
                                            break;
                                        }
                                    }

                                    if (!foundSpace)
                                       Logger.LogError("Unable to add alarm " + i);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Choose(Module chosenModule)
        {
            // Finds the chosen module's position in rep_ with ==; a null or absent module leaves
            // index 0, so Chosen returns the first module.
            chosen_ = 0;

            if (chosenModule != null)
            {
                int n = 0;

                chosen_ = 0;
                foreach (var module in rep_)
                {
                    if (module == chosenModule)
                    {
                        chosen_ = n;
                        break;
                    }
                    ++n;
                }
            }
        }

        public Module Chosen()
        {
            return rep_[chosen_];
        }

        public ModuleStack GetModules()
        {
            return rep_;
        }

        public virtual SysProcBase FindSysProc(SysProcBase source, Module sourceModule,
                                               List<SysProcBase> destination)
        {
            // The base match is by SPID alone and returns the first such sysproc; sourceModule is
            // not used here but is passed to overrides.
            short spid = source.OmegaSPID;

            foreach (SysProcBase dest in destination)
            {
                if (dest.OmegaSPID == spid)
                    return dest;
            }

            return null;
        }

        public virtual SysProcBase CreateClone(SysProcBase source, SysProcBase dest)
        {
            // The target sysproc is ignored here, and the result is a plain clone of the source.
            return source.Clone();
        }

        public virtual SysProcBase CreateNewProxy(SysProcBase source, Module sourceModule)
        {
            Module chosen = Chosen();

            // The proxy is a clone of the source with its database ID reset to 0.
            SysProcBase clone = source.Clone();

            clone.DatabaseSysProcID = new SysProcID(0);

            ushort fileid = 0;

            // A config file ID that cannot be read counts as 0, which leads to requesting new IDs
            // below.
            try
            {
                fileid = clone.Aux_ConfigFileID.FileID;
            }
            catch (Exception)
            {
            }

            if (fileid == 0 && omegaNetwork_ != null)
            {
                OmegaFileID configFileID = null;
                OmegaFileID calibFileID = null;

                SysProcAddress spa = new SysProcAddress(chosen.Domain, chosen.Subnet,
                                                        chosen.Node, source.OmegaSPID);

                // New file IDs are requested for the source SPID at the chosen module's address;
                // if the network cannot supply them, TelnovexException is thrown.
                if (!omegaNetwork_.GetSysProcFileIDs(spa,
                                                     ref configFileID,
                                                     ref calibFileID))
                    throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_FILE_IDS,
                                                chosen.SiteName, chosen.ModuleName, chosen.NeuronID);

                // The returned IDs are forced to the chosen module's domain, subnet and node
                // before they are stored as a FILEIDS section in the aux data.
                if (configFileID != null)
                {
                    configFileID.SPA.Domain = chosen.Domain;
                    configFileID.SPA.Subnet = chosen.Subnet;
                    configFileID.SPA.Node = chosen.Node;
                }

                if (calibFileID != null)
                {
                    calibFileID.SPA.Domain = chosen.Domain;
                    calibFileID.SPA.Subnet = chosen.Subnet;
                    calibFileID.SPA.Node = chosen.Node;
                }

                clone.AuxDataFile = (new SysProcSection_FILEIDS(configFileID, 0,
                                                                calibFileID, 0)).ToString();
            }

            return clone;
        }

        public virtual bool KeepAsIs(SysProcBase dest)
        {
            // Base devices keep nothing as-is, so every matched sysproc is replaced by a clone.
            return false;
        }

        // Some devices retain certain module configurations, e.g.
        // modbus and ext does not get configured in the IS-3.
        public virtual void SelectRetainedSysprocs()
        {
        }

        /*
         * For each sysproc taken from a source module, update the
         * addresses that refer to the source module's router.
         */
        public virtual void UpdateAddresses()
        {
            // Only sysprocs in sourceMap_ are touched: references to their source module's router
            // address become the chosen module's router address.
            Module module = Chosen();

            foreach (var sys in module)
            {
                Module oldModule;
                if (sourceMap_.TryGetValue(sys, out oldModule))
                {
                    sys.ChangeSPAIfMatch(((SysProcBase)oldModule.Router).Aux_FileSysProcSPA,
                                         ((SysProcBase)module.Router).Aux_FileSysProcSPA,
                                         true);
                }
            }
        }

        /// <summary>
        /// Fetches SysProcSection_DEVICES from the Modbus sysproc in module.
        /// If we don't find Modbus in module then we return null.
        /// </summary>
        public SysProcSection_DEVICES GetDevices(Module module)
        {
            SysProcBase modbus = null;

            // Find Modbus SysProcBase
            foreach (var spb in module)
            {
                if (IsModbus(spb))
                {
                    modbus = spb;
                    break;
                }
            }

            if (modbus != null)
            {
                // Reads the aux data, not the config file, and returns null when there is no
                // Modbus sysproc or the section is absent.
                SysProcSectionBase tmp = GetSection("!DEVICES", modbus, true);

                if (tmp != null)
                    return (SysProcSection_DEVICES)tmp;
            }
            return null;
        }

        private static int SysProcComparison(SysProcBase a, SysProcBase b)
        {
            if (a.OmegaSPID < b.OmegaSPID)
                return -1;
            if (a.OmegaSPID > b.OmegaSPID)
                return 1;
            return 0;
        }

        private static List<SysProcBase> NonProxySysprocs(Module m)
        {
            List<SysProcBase> spbs = new List<SysProcBase>();

            foreach (var spb in m)
            {
                if (!spb.IsProxy)
                    spbs.Add(spb);
            }

            // Sorted by ascending SPID so that Compatible can compare two modules position by
            // position.
            spbs.Sort(SysProcComparison);

            return spbs;
        }

        protected SysProcSectionBase GetSection(string key,
                                                SysProcBase spb,
                                                bool useAux = false)
        {
            string data = (useAux == true)
                              ? spb.AuxDataFile
                              : spb.ConfigFile;

            // The substring test avoids a full parse when the key cannot be present. If the key
            // appears only inside other text, the parse still runs and the method returns null.
            if (data.Contains(key))
            {
                bool modified = false;
                var sections = SysProcParser.Parse(data,
                                                   out modified,
                                                   false);
                if (sections.ContainsKey(key))
                    return sections[key];
            }

            return null;
        }

        protected void FixIntermoduleReferences(Module sourceModule, Module chosenModule)
        {
            // In each module other than the chosen one, addresses at the source module's domain,
            // subnet and node (SPID 0) are changed to the chosen module's.
            foreach (var module in rep_)
            {
                if (module == chosenModule)
                    continue;

                foreach (var spb in module)
                {
                    spb.ChangeSPAIfMatch(
                        new SysProcAddress(sourceModule.Domain,
                                           sourceModule.Subnet,
                                           sourceModule.Node, (short)0),
                        new SysProcAddress(chosenModule.Domain,
                                           chosenModule.Subnet,
                                           chosenModule.Node, (short)0),
                        false);
                }
            }
        }

        private void ResetSysProcs(Module module)
        {
            // Sysprocs are reset in module order with a 150 ms pause after each, and the first
            // failed reset throws, leaving the rest untouched. Afterwards the router must be
            // running, or TelnovexException is thrown.
            OmegaProgress("ResetSysProcs for " + module.NeuronID + " begin");

            foreach (var spb in module)
            {
                OnResolutionProgress();
                var spa = new SysProcAddress(module.Domain, module.Subnet,
                                             module.Node, spb.OmegaSPID);
                if (!omegaNetwork_.ResetSysProc(spa))
                {
                    Logger.LogError("Reset for " + spa + " failed");
                    throw new TelnovexException(
                        TelnovexExceptionCode.CANNOT_RESET_SYSPROC,
                        module.SiteName, module.ModuleName, module.NeuronID);
                }
                Thread.Sleep(150);
            }

            string reason = "";
            OnResolutionProgress();
            if (!omegaNetwork_.EnsureRouterIsRunning(module.Domain, module.Subnet,
                                                     module.NeuronID,
                                                     ref reason))
            {
                throw new TelnovexException(TelnovexExceptionCode.ROUTER_NOT_STARTED,
                                            module.SiteName, module.ModuleName,
                                            module.NeuronID);
            }
            OmegaProgress("ResetSysProcs for " + module.NeuronID + " complete");
        }

        public void WriteConfigFile(Module module, SysProcBase spb)
        {
            OmegaProgress("WriteConfigFile for " + module.NeuronID + ", SPID " + spb.OmegaSPID + "  begin");
            OnResolutionProgress();
            // Exceptions while logging are swallowed so that they never stop the write.
            if (omegaLogging_)
            {
                try
                {
                    if (spb.ConfigFileIsModified)
                    {
                        Logger.LogDebug("About to write config file: " + spb.GetType().FullName);
                        Logger.LogDebug("(sysproc : " + spb.EnglishSysProcName + ")");
                    }
                    else
                    {
                        Logger.LogDebug("Want to write config file, but it isn't modified: " + spb.GetType().FullName);
                        Logger.LogDebug("(sysproc : " + spb.EnglishSysProcName + ")");
                    }
                }
                catch (Exception)
                {
                }
            }

            // A zero file ID is logged and skipped without throwing, so ConfigureFrom goes on to
            // the next sysproc.
            if (spb.Aux_ConfigFileID.FileID == 0)
            {
                Logger.LogError("Cannot write config file as the file ID is zero");
                return;
            }

            if (omegaLogging_)
                Logger.LogDebug(
                    string.Format("WriteConfigFile(): writing config file for {0} : {1}",
                                  spb.GetType().FullName, spb.ConfigFile));

            // The file is written whether or not ConfigFileIsModified is set, and the flag is
            // cleared only after a successful write.
            if (!omegaNetwork_.WriteFile(spb.Aux_ConfigFileID, spb.ConfigFile))
            {
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_WRITE_CONFIG_FILE,
                                            module.SiteName, module.ModuleName, module.NeuronID);
            }

            spb.ConfigFileIsModified = false;
            OmegaProgress("WriteConfigFile for " + module.NeuronID + ", SPID " + spb.OmegaSPID + " complete");
        }

        private void OnResolutionProgress()
        {
            if( connProg_ != null )
                connProg_.OnResolutionProgress();
        }

        private void OmegaProgress(string msg)
        {
            if (omegaProgressLogging_)
                Logger.LogDebug("Progress: " + msg);
        }


    }
}
