/*
 * Holds one system process as three section dictionaries (config, calib, aux data) keyed by
 * section name, together with its id, qualifiers, revision numbers and presence flag. Text comes
 * in through the string constructors or the file setters and is split into sections by
 * SysProcParser.Parse. The file getters rebuild text by joining each section's ToString.
 * Subclasses supply the three Validate hooks, which run after construction, on each file getter
 * and on each Get*Section call. Missing sections are created on demand by GetSection, which also
 * raises the owning per-file modified flag. The modified getters combine that flag with each
 * section's own IsModified.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorsaNor;
using FLResources;
using Utility;
using ConfigManagementCommonCSLib;
using ConfigManagementSPALib;
using ConfigManagementCommonCPPLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Holds everything a process needs for comparison, so subclasses can check a clone against the
    /// object it came from.
    /// </summary>
    public abstract class SysProcBase
    {
        ////////////////////////////////////
        // Static
        ////////////////////////////////////

        /// <summary>
        /// Returns if the clone is what it was orignally, so that it can be rewritten if necessary.
        /// </summary>
        protected static bool BaseAreEqual(SysProcBase a, SysProcBase b)
        {
            // Two nulls count as equal and exactly one null as unequal, so the field comparisons
            // below never see a null process.
            if (a == null && b == null)
            {
                return true;
            }
            else if (a == null || b == null)
            {
                return false;
            }
            else
            {
                // Testing is the important part
                return a.omegaSPID_ == b.omegaSPID_
                    && SysProcSectionBase.UnorderedEqual(a.configFile_, b.configFile_)
                    && SysProcSectionBase.UnorderedEqual(a.calibFile_, b.calibFile_)
                    && SysProcSectionBase.UnorderedEqual(a.auxDataFile_, b.auxDataFile_)
                    && a.primaryQual_ == b.primaryQual_
                    && a.subQual_ == b.subQual_
                    && a.isPresent_ == b.isPresent_
                    && a.majorRev_ == b.majorRev_
                    && a.minorRev_ == b.minorRev_
                    && a.microRev_ == b.microRev_;
            }
        }

        /// <summary>
        /// Returns if the clone is what it was orignally, so that it can be rewritten if necessary.
        /// </summary>
        protected static bool BasesEqual_PhysicalVsVirtual(SysProcBase a, SysProcBase b)
        {
            // Compares a smaller set than BaseAreEqual: the aux data dictionary and the three
            // revision numbers are left out.
            if (a == null && b == null)
            {
                return true;
            }
            else if (a == null || b == null)
            {
                return false;
            }
            else
            {
                // Testing is the important part
                return a.omegaSPID_ == b.omegaSPID_
                    && SysProcSectionBase.UnorderedEqual(a.configFile_, b.configFile_)
                    && SysProcSectionBase.UnorderedEqual(a.calibFile_, b.calibFile_)
                    && a.primaryQual_ == b.primaryQual_
                    && a.subQual_ == b.subQual_
                    && a.isPresent_ == b.isPresent_;
            }
        }

        /// <summary>
        /// XORs the same fields that BaseAreEqual compares, but the dictionaries contribute only
        /// their section count, so equal processes with separate dictionaries hash the same.
        /// Throws if any of the three dictionaries is null.
        /// </summary>
        protected int BaseHashCode()
        {
            // The three counts are shifted by 0, 8 and 16 so equal counts do not cancel: with 2
            // config and 2 calib sections, 2 ^ (2 << 8) gives 514 rather than 0.
            return omegaSPID_.GetHashCode()
                ^ configFile_.Count.GetHashCode()
                ^ (calibFile_.Count.GetHashCode() << 8)
                ^ (auxDataFile_.Count.GetHashCode() << 16)
                ^ primaryQual_.GetHashCode()
                ^ subQual_.GetHashCode()
                ^ isPresent_.GetHashCode()
                ^ majorRev_.GetHashCode()
                ^ minorRev_.GetHashCode()
                ^ microRev_.GetHashCode();
        }

        /// <summary>
        /// Subclasses implement this; BasesEqual_PhysicalVsVirtual is the base comparison for that
        /// reduced field set.
        /// </summary>
        public abstract bool Equals_PhysicalVsVirtual(object obj);

        ///////////////////
        // Non-static
        ///////////////////

        protected SysProcID databaseSysProcID_ = new SysProcID(0);
        protected Int16 omegaSPID_;
        /// <summary>
        /// Defaults to true; it is compared in equality and hashing and copied by the copy
        /// constructor.
        /// </summary>
        private Boolean isPresent_ = true;
        /// <summary>
        /// May be null when a dictionary constructor receives null, because Clone passes null
        /// through; the string constructors and setters always give a dictionary, since Parse
        /// returns an empty one for null or empty text.
        /// </summary>
        protected Dictionary<string, SysProcSectionBase> configFile_;
        protected Dictionary<string, SysProcSectionBase> calibFile_;
        protected Dictionary<string, SysProcSectionBase> auxDataFile_;
        protected ENUM_PRIMARY_QUAL primaryQual_;
        protected ENUM_SUB_QUAL subQual_;
        /// <summary>
        /// Set by the file setters and by GetSection when it adds a missing section; the
        /// *FileIsModified getters OR this with every section's IsModified.
        /// </summary>
        protected bool configIsModified_;
        protected bool calibIsModified_;
        protected bool auxDataIsModified_;
        /// <summary>
        /// Only the copy constructor and the setters change these; the other constructors leave
        /// 0.0.0.
        /// </summary>
        protected byte majorRev_ = 0;
        protected byte minorRev_ = 0;
        protected UInt16 microRev_ = 0;

        #region Constructors
        /// <summary>
        /// Each incoming dictionary is rebuilt through Clone, so later changes to the caller's
        /// dictionary do not reach this object. Validate comes last so the hooks see all three
        /// dictionaries; as an abstract call from a base constructor, it runs the subclass override
        /// before the subclass constructor body.
        /// </summary>
        protected SysProcBase(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, Dictionary<string, SysProcSectionBase> configFile, Dictionary<string, SysProcSectionBase> calibFile, Dictionary<string, SysProcSectionBase> auxDataFile)
        {
            omegaSPID_ = omegaSPID;
            primaryQual_ = primaryQual;
            subQual_ = subQual;

            configFile_ = Clone(configFile);
            calibFile_ = Clone(calibFile);
            auxDataFile_ = Clone(auxDataFile);

            Validate();
        }

        /// <summary>
        /// SetProxyByRange reads omegaSPID_, so it must come after that field is assigned and
        /// before Validate.
        /// </summary>
        protected SysProcBase(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, Dictionary<string, SysProcSectionBase> configFile, Dictionary<string, SysProcSectionBase> calibFile, Dictionary<string, SysProcSectionBase> auxDataFile, int proxyMin, int proxyMax)
        {
            omegaSPID_ = omegaSPID;
            primaryQual_ = primaryQual;
            subQual_ = subQual;

            configFile_ = Clone(configFile);
            calibFile_ = Clone(calibFile);
            auxDataFile_ = Clone(auxDataFile);

            SetProxyByRange(proxyMin, proxyMax);

            Validate();
        }

        /// <summary>
        /// Parse is called without throwing, so bad text is logged and parsed as far as possible;
        /// the error flag is overwritten each time and not acted on.
        /// </summary>
        protected SysProcBase(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile)
        {
            omegaSPID_ = omegaSPID;
            primaryQual_ = primaryQual;
            subQual_ = subQual;
            bool errorOccurred;

            configFile_ = SysProcParser.Parse(configFile, out errorOccurred, false);
            calibFile_ = SysProcParser.Parse(calibFile, out errorOccurred, false);
            auxDataFile_ = SysProcParser.Parse(auxDataFile, out errorOccurred, false);

            Validate();
        }

        /// <summary>
        /// Same parsing as the constructor above, plus the proxy range test on the new id.
        /// </summary>
        protected SysProcBase(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile, int proxyMin, int proxyMax)
        {
            omegaSPID_ = omegaSPID;
            primaryQual_ = primaryQual;
            subQual_ = subQual;
            bool errorOccurred;

            configFile_ = SysProcParser.Parse(configFile, out errorOccurred, false);
            calibFile_ = SysProcParser.Parse(calibFile, out errorOccurred, false);
            auxDataFile_ = SysProcParser.Parse(auxDataFile, out errorOccurred, false);

            SetProxyByRange(proxyMin, proxyMax);

            Validate();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="s"></param>
        public SysProcBase(SysProcBase s)
        {
            // Unlike the other constructors, this one also copies the database id, presence flag,
            // revisions and proxy flag. The per-file modified flags are not copied and start
            // false.
            omegaSPID_ = s.omegaSPID_;
            primaryQual_ = s.primaryQual_;
            subQual_ = s.subQual_;
            databaseSysProcID_ = s.databaseSysProcID_;
            isPresent_ = s.isPresent_;
            majorRev_ = s.majorRev_;
            minorRev_ = s.minorRev_;
            microRev_ = s.microRev_;

            configFile_ = Clone(s.configFile_);
            calibFile_ = Clone(s.calibFile_);
            auxDataFile_ = Clone(s.auxDataFile_);

            proxyByRange_ = s.proxyByRange_;

            Validate();
        }

        #endregion

        /// <summary>
        /// Validates the sysproc, calib, and auxdata after construction to put
        /// the aux data up to date with the sysproc and calib data.
        /// </summary> 
        protected void Validate()
        {
            // Here a hook runs only for a non-empty dictionary; the file getters and Get*Section
            // call the hooks without this check.
            if (configFile_ != null && configFile_.Count > 0)
                ValidateConfigFile();

            if (calibFile_ != null && calibFile_.Count > 0)
                ValidateCalibFile();

            if (auxDataFile_ != null && auxDataFile_.Count > 0)
                ValidateAuxDataFile();
        }

        /// <summary>
        /// Called by Validate, by the matching file getter and by the matching Get*Section after
        /// any section has been added.
        /// </summary>
        protected abstract void ValidateConfigFile();
        protected abstract void ValidateCalibFile();
        protected abstract void ValidateAuxDataFile();

        /// <summary>
        /// Subclasses need to override this and return a new subclass that has members
        /// equal to "this".  This is used because the new keyword is handled differently
        /// throughout the hierarchy.
        /// </summary>
        /// <returns></returns>
        public abstract SysProcBase Clone();

        /// <summary>
        /// Used by ToString; DefaultConfigFile and DefaultCalibFile are supplied by each subclass.
        /// </summary>
        public abstract string SysProcName { get; }

        public abstract string DefaultConfigFile { get; }

        public abstract string DefaultCalibFile { get; }

        /// <summary>
        /// Returns a copy of the sections, cloning each section.
        /// </summary>
        protected Dictionary<string, SysProcSectionBase> Clone(Dictionary<string, SysProcSectionBase> d)
        {
            // Null stays null, so a process built with no dictionary keeps a null one in its
            // copies.
            if (d == null) return null;
            Dictionary<string, SysProcSectionBase> copy = new Dictionary<string, SysProcSectionBase>();
            foreach (string key in d.Keys)
            {
                // Keys are kept and each section is replaced by its own Clone result.
                copy.Add(key, d[key].Clone());
            }
            return copy;
        }

        public string EnglishSysProcName
        {
            get
            {
                // Passing true means a missing SPN section is logged and then added empty, which
                // also sets configIsModified_ from inside this getter.
                return GetConfigSection<SysProcSection_SPN>(true).SysProcName;
            }
        }

        public string SysProcNameIndex
        {
            get
            {
                // Takes the last space-separated word when it parses as an Int32 and returns that
                // text unchanged: "Level 3" gives "3", "Level 07" gives "07", and "Level" gives
                // "".
                if (String.IsNullOrEmpty(EnglishSysProcName))
                {
                    return "";
                }

                string[] nameParts = EnglishSysProcName.Split(' ');
                int index;
                if (Int32.TryParse(nameParts[nameParts.Length - 1], out index))
                {
                    return nameParts[nameParts.Length - 1];
                }
                else
                {
                    return "";
                }
            }
        }

        #region Revisions

        /// <summary>
        /// Plain storage; changing a revision does not set any modified flag.
        /// </summary>
        public byte MajorRev
        {
            get { return majorRev_; }
            set { majorRev_ = value; }
        }

        public byte MinorRev
        {
            get { return minorRev_; }
            set { minorRev_ = value; }
        }

        public UInt16 MicroRev
        {
            get { return microRev_; }
            set { microRev_ = value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The index of the sysproc in the database - 0 is not set.
        /// </summary>
        public SysProcID DatabaseSysProcID { get { return this.databaseSysProcID_; } set { this.databaseSysProcID_ = value; } }
        /// <summary>
        /// Changing the id does not recompute proxyByRange_; call SetProxyByRange again if the
        /// range test must follow the new id.
        /// </summary>
        public Int16 OmegaSPID
        {
            get { return omegaSPID_; }
            set { omegaSPID_ = value; }
        }

        public ENUM_PRIMARY_QUAL PrimaryQual
        {
            get { return primaryQual_; }
            set { primaryQual_ = value; }
        }

        public ENUM_SUB_QUAL SubQual
        {
            get { return subQual_; }
            set { subQual_ = value; }
        }

        public string ConfigFile
        {
            get
            {
                // A null dictionary gives null, while an empty one gives "", so callers can tell
                // them apart.
                if (configFile_ == null) return null;
                ValidateConfigFile();
                // Sections are joined in the dictionary's enumeration order; their Sequence values
                // are not consulted here.
                return AssembleFile(configFile_);
            }
            set
            {
                // Null or empty text gives an empty dictionary; anything else replaces all
                // existing sections with a fresh parse, and parse errors are ignored. The flag is
                // set in both cases.
                if (String.IsNullOrEmpty(value))
                {
                    configFile_ = new Dictionary<string, SysProcSectionBase>();
                }
                else
                {
                    bool errorOccurred;
                    configFile_ = SysProcParser.Parse(value, out errorOccurred, false);
                }
                configIsModified_ = true;
            }
        }

        public string CalibFile
        {
            get
            {
                if (calibFile_ == null) return null;
                ValidateCalibFile();
                return AssembleFile(calibFile_);
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    calibFile_ = new Dictionary<string, SysProcSectionBase>();
                }
                else
                {
                    bool errorOccurred;
                    calibFile_ = SysProcParser.Parse(value, out errorOccurred, false);
                }
                calibIsModified_ = true;
            }
        }

        public string AuxDataFile
        {
            get
            {
                if (auxDataFile_ == null) return null;
                ValidateAuxDataFile();
                return AssembleFile(auxDataFile_);
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    // This needs to be here so that the database appends the !'s
                    auxDataFile_ = new Dictionary<string, SysProcSectionBase>();
                }
                else
                {
                    bool errorOccurred;
                    auxDataFile_ = SysProcParser.Parse(value, out errorOccurred, false);
                }
                auxDataIsModified_ = true;
            }
        }

        public bool ConfigFileIsModified
        {
            get
            {
                // True when the file flag is set or, failing that, when any section reports
                // IsModified.
                return !configIsModified_ ? FileIsModified(configFile_) : true;
            }
            set
            {
                // Writes the same value to the file flag and to every section, so setting false
                // clears both levels. Any exception thrown by a section is swallowed.
                try
                {
                    configIsModified_ = value;
                    if (configFile_ != null)
                    {
                        foreach (SysProcSectionBase section in configFile_.Values)
                        {
                            section.IsModified = value;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        public bool CalibFileIsModified
        {
            get
            {
                // Same combination as ConfigFileIsModified, applied to the calib sections.
                return !calibIsModified_ ? FileIsModified(calibFile_) : true;
            }
            set
            {
                try
                {
                    calibIsModified_ = value;
                    if (calibFile_ != null)
                    {
                        foreach (SysProcSectionBase section in calibFile_.Values)
                        {
                            section.IsModified = value;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        public bool AuxDataFileIsModified
        {
            get
            {
                // Same combination as ConfigFileIsModified, applied to the aux data sections.
                return !auxDataIsModified_ ? FileIsModified(auxDataFile_) : true;
            }
            set
            {
                try
                {
                    auxDataIsModified_ = value;
                    if (auxDataFile_ != null)
                    {
                        foreach (SysProcSectionBase section in auxDataFile_.Values)
                        {
                            section.IsModified = value;
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        #endregion

        #region Parsed Properities
        #region Configuration Section

        public bool IsPresent { get { return isPresent_; } set { isPresent_ = value; } }

        /// <summary>
        /// This define the type of sys proc based on the primary and sub qualifiers.
        /// </summary>
        public ENUM_SYS_PROC_TYPE_EX SysProcType
        {
            // Computed from both qualifiers on every read, so it tracks changes to PrimaryQual and
            // SubQual.
            get { return SysProcUtil.Convert(primaryQual_, subQual_); }
        }

        public void SetProxyByRange(int proxyMin, int proxyMax)
        {
            // The range is inclusive. With the factory's unset range of -1 to -1, an id of 5 gives
            // 5 >= -1 true and 5 <= -1 false, so the flag is false.
            proxyByRange_ = (omegaSPID_ >= proxyMin && omegaSPID_ <= proxyMax);
        }

        protected bool proxyByRange_ = false;
        /// <summary>
        /// Indicates if this is an omegaSPID is for a proxy sondes or monitor control sysprocs.
        /// </summary>
        public virtual bool IsProxy
        {
            get
            {
                // A null configFile_ makes ContainsKey throw; the catch turns that into false. The
                // result is true when either the range test or the !SPSTATE section says so.
                bool proxyByStatus = false;
                try
                {
                    proxyByStatus = configFile_.ContainsKey("!SPSTATE");
                }
                catch (Exception)
                {
                }
                return proxyByRange_ || proxyByStatus;
            }
        }

        public bool HasConfigSection(string sectionName)
        {
            // Unlike IsProxy, this throws when configFile_ is null.
            return configFile_.ContainsKey(sectionName);
        }

        #endregion
        #region Calibration Section

        #endregion
        #region Auxillary Data Section

        // Optional
        public int Aux_SubQual
        {
            // Getters pass true, so a missing section is logged and added; setters pass false and
            // add it silently. Either way the section now exists and auxDataIsModified_ is set.
            get { return GetAuxDataSection<SysProcSection_SUBQUAL>(true).SubQual; }
            set { GetAuxDataSection<SysProcSection_SUBQUAL>(false).SubQual = value; }
        }

        // Optional
        public string Aux_Diagnostics
        {
            get { return GetAuxDataSection<SysProcSection_DIAGNOSTIC>(true).Diagnostics; }
            set { GetAuxDataSection<SysProcSection_DIAGNOSTIC>(false).Diagnostics = value; }
        }

        public SysProcAddress Aux_FileSysProcSPA
        {
            // The FILEIDS section backs this property and the four file id and time properties
            // below, so they all read and write one shared section object.
            get { return GetAuxDataSection<SysProcSection_FILEIDS>(true).FileSysProcSPA; }
            set { GetAuxDataSection<SysProcSection_FILEIDS>(false).FileSysProcSPA = value; }
        }

        // Optional
        public OmegaFileID Aux_ConfigFileID
        {
            get { return GetAuxDataSection<SysProcSection_FILEIDS>(true).ConfigFileID; }
            set { GetAuxDataSection<SysProcSection_FILEIDS>(false).ConfigFileID = value; }
        }

        // Optional
        public int Aux_ConfigFileTime
        {
            get { return GetAuxDataSection<SysProcSection_FILEIDS>(true).ConfigFileTime; }
            set { GetAuxDataSection<SysProcSection_FILEIDS>(false).ConfigFileTime = value; }
        }

        // Optional
        public OmegaFileID Aux_CalibFileID
        {
            get { return GetAuxDataSection<SysProcSection_FILEIDS>(true).CalibFileID; }
            set { GetAuxDataSection<SysProcSection_FILEIDS>(false).CalibFileID = value; }
        }

        // Optional
        public int Aux_CalibFileTime
        {
            get { return GetAuxDataSection<SysProcSection_FILEIDS>(true).CalibFileTime; }
            set { GetAuxDataSection<SysProcSection_FILEIDS>(false).CalibFileTime = value; }
        }

        // Optional
        public UInt32 Aux_CheckSum
        {
            get { return GetAuxDataSection<SysProcSection_CKSUM>(true).CheckSum; }
            set { GetAuxDataSection<SysProcSection_CKSUM>(false).CheckSum = value; }
        }
        #endregion
        #endregion
        #region General Methods
        public override string ToString()
        {
            // Goes through the file getters, so each call runs the three validation hooks. A null
            // dictionary concatenates as nothing.
            return OmegaSPID.ToString() + " " + SysProcName + " rev=" + majorRev_ + "." + minorRev_ + "." + microRev_
                + "\nconfig=\n" + ConfigFile
                + "\ncalib=\n" + CalibFile
                + "\nauxdata=\n" + AuxDataFile;
        }

        /// <summary>
        /// Assembles the sections together into a file.
        /// </summary>
        /// <param name="sections"></param>
        /// <returns></returns>
        private string AssembleFile(Dictionary<string, SysProcSectionBase> sections)
        {
            // Expects a non-null dictionary; the file getters check for null before calling.
            String file = "";
            foreach (SysProcSectionBase section in sections.Values)
            {
                file += section.ToString();
            }
            return file;
        }

        /// <summary>
        /// Determines if any section in a file is modified if the file reference is not null.
        /// </summary>
        /// <param name="sections"></param>
        /// <returns></returns>
        private bool FileIsModified(Dictionary<string, SysProcSectionBase> sections)
        {
            // A null dictionary counts as unmodified.
            if (sections == null) return false;
            foreach (SysProcSectionBase section in sections.Values)
            {
                if (section.IsModified) return true;
            }
            return false;
        }
        #endregion
        #region Section Methods
        private bool SectionExists<T>(Dictionary<string, SysProcSectionBase> file) where T : SysProcSectionBase
        {
            // The name comes from the parser's type table, which holds every non-abstract
            // SysProcSection_ class in ConfigManagementLib; an unregistered T makes the lookup
            // throw KeyNotFoundException.
            string sectionName = SysProcParser.SectionNames[typeof(T)];
            return file.ContainsKey(sectionName);
        }

        /// <summary>
        /// WARNING: Watch out of the sections do not belong to the right sysproc, because using the Clone method is necessary here.
        /// Also, any changes need to be stored in the Config/CalibFile strings.
        /// </summary>
        private T GetSection<T>(ref Dictionary<string, SysProcSectionBase> file, ref bool modifiedFlag, bool missingIsError) where T : SysProcSectionBase, new()
        {
            // modifiedFlag is passed by ref so that adding a section sets the caller's per-file
            // flag field itself. A null file throws here.
            string sectionName = SysProcParser.SectionNames[typeof(T)];
            if (!file.ContainsKey(sectionName))
            {
                if (missingIsError)
                {
                    Logger.LogError("Section " + sectionName + " is missing");
                }

                // Create new instance of the section
                file.Add(sectionName, (T)Activator.CreateInstance(typeof(T)));
                // A missing section is added as a new default instance under its registered name,
                // whether or not the missing case was logged.
                modifiedFlag = true;
            }
            // Returns the object stored in the dictionary, so changes made through it appear in
            // the next assembled file text.
            return (T)file[sectionName];
        }

        private void RemoveSection<T>(ref Dictionary<string, SysProcSectionBase> file) where T : SysProcSectionBase
        {
            string sectionName = SysProcParser.SectionNames[typeof(T)];
            // Absent sections are ignored; removal does not set any modified flag.
            if (file.ContainsKey(sectionName))
            {
                file.Remove(sectionName);
            }
        }

        protected T GetConfigSection<T>(bool missingIsError) where T : SysProcSectionBase, new()
        {
            // Validation runs after the fetch, so the hook also sees a section that was just
            // added.
            T section = GetSection<T>(ref configFile_, ref configIsModified_, missingIsError);
            ValidateConfigFile();
            return section;
        }

        protected T GetCalibSection<T>(bool missingIsError) where T : SysProcSectionBase, new()
        {
            T section = GetSection<T>(ref calibFile_, ref calibIsModified_, missingIsError);
            ValidateCalibFile();
            return section;
        }

        protected T GetAuxDataSection<T>(bool missingIsError) where T : SysProcSectionBase, new()
        {
            T section = GetSection<T>(ref auxDataFile_, ref auxDataIsModified_, missingIsError);
            ValidateAuxDataFile();
            return section;
        }

        protected T AddConfigSection<T>(bool missingIsError) where T : SysProcSectionBase, new()
        {
            // The Add*Section methods work like Get*Section but do not call the validation hook,
            // so they do not re-enter it.
            return GetSection<T>(ref configFile_, ref configIsModified_, missingIsError);
        }

        protected T AddCalibSection<T>(bool missingIsError) where T : SysProcSectionBase, new()
        {
            return GetSection<T>(ref calibFile_, ref calibIsModified_, missingIsError);
        }

        protected T AddAuxDataSection<T>(bool missingIsError) where T : SysProcSectionBase, new()
        {
            return GetSection<T>(ref auxDataFile_, ref auxDataIsModified_, missingIsError);
        }

        protected bool ConfigSectionExists<T>() where T : SysProcSectionBase
        {
            // Only checks; unlike GetConfigSection, it never adds the section.
            return SectionExists<T>(configFile_);
        }

        protected void RemoveConfigSection<T>() where T : SysProcSectionBase
        {
            RemoveSection<T>(ref configFile_);
        }

        protected void RemoveCalibSection<T>() where T : SysProcSectionBase
        {
            RemoveSection<T>(ref calibFile_);
        }

        #endregion
        #region SPA methods
        protected void ChangeSPAIfMatch(ref SysProcAddress spa, SysProcAddress srcSPA, SysProcAddress destSPA)
        {
            // All three parts must match the source before any part is rewritten: 1.2.3 against
            // source 1.2.4 leaves spa unchanged.
            if (spa.Domain == srcSPA.Domain && spa.Subnet == srcSPA.Subnet && spa.Node == srcSPA.Node)
            {
                spa.Domain = destSPA.Domain;
                spa.Subnet = destSPA.Subnet;
                spa.Node = destSPA.Node;
            }
        }

        public virtual void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA, bool changeAuxData)
        {
            // Each property read fetches the FILEIDS section, adding it with a logged error when
            // missing. The assignments then change the returned address objects in place.
            if (changeAuxData)
            {
                Aux_FileSysProcSPA.Domain = destSPA.Domain;
                Aux_FileSysProcSPA.Subnet = destSPA.Subnet;
                Aux_FileSysProcSPA.Node = destSPA.Node;
                Aux_ConfigFileID.SPA.Domain = destSPA.Domain;
                Aux_ConfigFileID.SPA.Subnet = destSPA.Subnet;
                Aux_ConfigFileID.SPA.Node = destSPA.Node;
                Aux_CalibFileID.SPA.Domain = destSPA.Domain;
                Aux_CalibFileID.SPA.Subnet = destSPA.Subnet;
                Aux_CalibFileID.SPA.Node = destSPA.Node;
            }
        }
        #endregion
    }
}
