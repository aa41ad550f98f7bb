/*
 * Compares each cached sysproc's primary and sub qualifiers with those of the same-named sysproc
 * on a default device template, chosen by its module's model number. Mismatches are collected as
 * BadSysProc pairs. Sysprocs without a matching module, modules of unlisted models and names the
 * template lacks are not collected; the last two are logged.
 */
using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_VerifySysprocQualifiers : OperationBase
    {
        public Operation_VerifySysprocQualifiers(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        protected List<BadSysProc> GetSysprocsWithInvalidQualifiers(IDatabaseConnection conn, Logger log)
        {
            List<BadSysProc> badSysProcs = new List<BadSysProc>();
            
            // For each sysproc the full module list is scanned with no break, so if several
            // modules share the unit, the last one matched wins.
            foreach (CSysProcDataEx existingSysProc in conn.Cache.GetAllSysProcs(null))
            {
                ModuleDef? existingModuleDef = null;
                foreach (ModuleDef md in conn.Cache.GetAllModules(null))
                {
                    if (md.m_UnitID == existingSysProc.m_UnitID)
                    {
                        existingModuleDef = md;
                    }
                }

                // A sysproc whose unit belongs to no module is skipped without logging.
                if (existingModuleDef.HasValue)
                {
                    DefaultDevice goodDevice = null;
                    
                    // Each listed model number selects its template; the checks exclude each other
                    // because the strings differ, and any other model leaves goodDevice null.
                    if (existingModuleDef.Value.m_strModelNumber == "2101") goodDevice = new Default2101(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2103") goodDevice = new Default2103(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2105") goodDevice = new Default2105(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2108") goodDevice = new Default2108(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2110") goodDevice = new Default2110(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2150") goodDevice = new Default2150(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2151") goodDevice = new Default2151(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2194") goodDevice = new Default2194(0);
                    if (existingModuleDef.Value.m_strModelNumber == "2160") goodDevice = new Default2160(0);

                    if (goodDevice == null)
                    {
                        log.Log("Module " + existingModuleDef.Value.m_nModuleID.ToString() + " is of an unsupported device type for analysis: " + existingModuleDef.Value.m_strModelNumber);
                    }
                    else
                    {
                        // Matching is by name only; a name the template lacks yields null below.
                        SysProcInfo goodSysProc = goodDevice.FindSysProc(existingSysProc.m_strSysProcName);
                        if (goodSysProc == null)
                        {
                            log.Log("Module " + existingModuleDef.Value.m_nModuleID.ToString() + " has an unexpected sysproc with name " + existingSysProc.m_strSysProcName + " - skipping");
                        }
                        else if (goodSysProc.PrimaryQual != existingSysProc.m_ePrimaryQualifier || goodSysProc.SubQual != existingSysProc.m_eSubQualifier)
                        {
                            // A mismatch is recorded unless the existing sysproc is DEBUG with an
                            // ANALOG or BINARY sub-qualifier. For example, an existing
                            // DEBUG/ANALOG is ignored whatever the template says, while DEBUG with
                            // any other sub-qualifier is reported.
                            if (existingSysProc.m_ePrimaryQualifier != ENUM_PRIMARY_QUAL.DEBUG || (existingSysProc.m_eSubQualifier != ENUM_SUB_QUAL.ANALOG && existingSysProc.m_eSubQualifier != ENUM_SUB_QUAL.BINARY))
                            {
                                badSysProcs.Add(new BadSysProc(existingSysProc, goodSysProc));
                            }
                        }
                    }
                }
            }

            return badSysProcs;
        }

        /// <summary>
        /// Read-only pairing of a sysproc record with the template entry it was checked against;
        /// its properties expose both qualifier pairs and the sysproc ID, read from the held
        /// objects on each access.
        /// </summary>
        public class BadSysProc
        {
            private CSysProcDataEx _existing;
            private SysProcInfo _good;

            public BadSysProc(CSysProcDataEx existing, SysProcInfo good)
            {
                _existing = existing;
                _good = good;
            }

            public ENUM_PRIMARY_QUAL ExistingPrimaryQualifier { get { return _existing.m_ePrimaryQualifier; } }
            public ENUM_SUB_QUAL ExistingSubQualifier { get { return _existing.m_eSubQualifier; } }
            public ENUM_PRIMARY_QUAL GoodPrimaryQualifier { get { return _good.PrimaryQual; } }
            public ENUM_SUB_QUAL GoodSubQualifier { get { return _good.SubQual; } }
            public SysProcID SysProcID { get { return _existing.m_nSysProcID; } }
            public CSysProcDataEx ExistingSysProc { get { return _existing; } }
            public SysProcInfo GoodSysProc { get { return _good; } }
        }
    }
}
