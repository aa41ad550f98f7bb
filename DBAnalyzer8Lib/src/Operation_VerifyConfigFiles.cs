namespace DBAnalyzer8Lib
{
    using System;
    using System.Collections.Generic;
    using ConfigManagementLib;
    using LorsaNor;

    /// <summary>
    /// class for common config file verification routines
    /// </summary>
    public abstract class Operation_VerifyConfigFiles:OperationBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public Operation_VerifyConfigFiles(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        /// <summary>
        /// return a list of sysprocs with invalid config files
        /// </summary>
        protected List<CSysProcDataEx> GetSysprocsWithInvalidConfigFiles(IDatabaseConnection conn)
        {
            // build a list of the sysprocs whose config files are invalid
            List<CSysProcDataEx> bad_sysprocs = new List<CSysProcDataEx>();
            // Declared outside the try so the catch block can still add the same sysproc when
            // parsing throws.
            CSysProcDataEx sys_proc;
            foreach (CSysProcDataEx sp_in_cache in conn.Cache.GetAllSysProcs(null))
            {
                // Each entry is fetched again by its ID rather than used as returned by
                // GetAllSysProcs, so the entry that gets parsed and returned is the one from this
                // lookup.
                sys_proc = conn.Cache.GetSysProcBySysProcID(null, sp_in_cache.m_nSysProcID);

                try
                {
                    bool changed;
                    // A file that parses but reports changed counts as invalid too, so the result
                    // holds both unparseable files and files the parser would alter.
                    SysProcParser.Parse(sys_proc.m_strConfigFile, out changed, true);
                    if (changed)
                    {
                        bad_sysprocs.Add(sys_proc);
                    }
                }
                catch (Exception)
                {
                    // failure here means the file is not valid
                    bad_sysprocs.Add(sys_proc);
                }
            }

            // Each sysproc appears at most once, since a sysproc is added either on changed or in
            // the catch, never both; an empty list means every config file parsed unchanged.
            return bad_sysprocs;
        }

        /// <summary>
        /// return a list of sysprocs with invalid calib files
        /// </summary>
        protected List<CSysProcDataEx> GetSysprocsWithInvalidCalibFiles(IDatabaseConnection conn)
        {
            // build a list of the sysprocs whose calib files are invalid
            List<CSysProcDataEx> bad_sysprocs = new List<CSysProcDataEx>();
            CSysProcDataEx sys_proc;
            foreach (CSysProcDataEx sp_in_cache in conn.Cache.GetAllSysProcs(null))
            {
                sys_proc = conn.Cache.GetSysProcBySysProcID(null, sp_in_cache.m_nSysProcID);

                try
                {
                    // Unlike config files, a null or empty calib file is treated as absent and
                    // never reported.
                    if (!string.IsNullOrEmpty(sys_proc.m_strCalibFile))
                    {
                        bool changed;
                        SysProcParser.Parse(sys_proc.m_strCalibFile, out changed, true);
                        if (changed)
                        {
                            bad_sysprocs.Add(sys_proc);
                        }
                    }
                }
                catch (Exception)
                {
                    // failure here means the file is not valid
                    bad_sysprocs.Add(sys_proc);
                }
            }

            return bad_sysprocs;
        }

        /// <summary>
        /// return a list of sysprocs with invalid aux data files
        /// </summary>
        protected List<CSysProcDataEx> GetSysprocsWithInvalidAuxDataFiles(IDatabaseConnection conn)
        {
            // build a list of the sysprocs whose aux data files are invalid
            List<CSysProcDataEx> bad_sysprocs = new List<CSysProcDataEx>();
            CSysProcDataEx sys_proc;
            foreach (CSysProcDataEx sp_in_cache in conn.Cache.GetAllSysProcs(null))
            {
                sys_proc = conn.Cache.GetSysProcBySysProcID(null, sp_in_cache.m_nSysProcID);

                try
                {
                    // As with calib files, a null or empty aux data file is skipped rather than
                    // reported.
                    if (!string.IsNullOrEmpty(sys_proc.m_strAuxDataFile))
                    {
                        bool changed;
                        SysProcParser.Parse(sys_proc.m_strAuxDataFile, out changed, true);
                        if (changed)
                        {
                            bad_sysprocs.Add(sys_proc);
                        }
                    }
                }
                catch (Exception)
                {
                    // failure here means the file is not valid
                    bad_sysprocs.Add(sys_proc);
                }
            }

            return bad_sysprocs;
        }

        /// <summary>
        /// return an assembed version of a parsed config or calibs file
        /// </summary>
        protected string AssembleFile(Dictionary<string, SysProcSectionBase> sections)
        {
            // Sections are joined in the dictionary's enumeration order with no separator; an
            // empty dictionary gives an empty string.
            string file = "";
            foreach (SysProcSectionBase sec in sections.Values)
            {
                file += sec.ToString();
            }
            return file;
        }
    }
}
