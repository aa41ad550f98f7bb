/*
 * Models a networked device ("module") with its address, identity fields, comm-port settings and a
 * list of system processors, and groups modules into a ModuleStack. A Module owns its SysProcBase
 * list: the sys procs are created through SysProcFactory with the module's proxy SPID range,
 * replaced or found by OmegaSPID, and retargeted when the address changes. Site and module names
 * are read through the router sys proc. Equality sorts the sys proc and module lists in place
 * before comparing them pair by pair. ModuleStack.Validate checks site, name and address rules
 * across all modules and throws on the first one broken.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Utility;


using ConfigManagementSPALib;
using LorsaNor;


using ConfigManagementCommonCSLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// A device at one domain/subnet/node address, holding its sys procs in insertion order except
    /// where sorting or replacement reorders them.
    /// </summary>
    public class Module: IEnumerable<SysProcBase>, IEquatable<Module>, IComparable<Module>
    {
        /// <summary>
        /// Owned list that every sys proc operation works on; equality checks sort it in place by
        /// OmegaSPID.
        /// </summary>
        private List<SysProcBase> sysProcs_ = new List<SysProcBase>();

        private short domain_;
        private short subnet_;
        private short node_;
        private string modelNumber_ = "";
        private string neuronID_ = "";
        private string hardwareRev_ = "";
        private string softwareRev_ = "";
        private string modelName_ = "";
        /// <summary>
        /// Stays -1 unless the constructor that takes a range was used or MinProxySPID is set;
        /// AddSysProc passes it to the factory either way.
        /// </summary>
        private int minProxySPID_ = -1;
        private int maxProxySPID_ = -1;
        private uint checksum_;
        /// <summary>
        /// Zero-valued database IDs until assigned; Equals compares them, while
        /// EqualsIgnoreModuleID does not.
        /// </summary>
        private ModuleID databaseModuleID_ = new ModuleID(0L);
			  private UnitID databaseUnitID_ = new UnitID(0L);

        private bool isPresent_ = true;

        /// <summary>
        /// Public comm-port fields, also exposed through the read-only properties below; the copy
        /// constructor copies them.
        /// </summary>
        public ENUM_COMM_PORT_TYPE_EX m_eCommPortType;
        public int m_nCommPort;
        public int m_nBaudRate;
        public string m_strModemName;
        public string m_strTCPAddress;
        public ushort m_TCPPort;
        public string m_strPhoneNumber;

        public ENUM_COMM_PORT_TYPE_EX CommPortType { get { return m_eCommPortType; } }
        public int CommPort { get { return m_nCommPort; } }
        public int BaudRate { get { return m_nBaudRate; } }
        public string ModemName { get { return m_strModemName; } }
        public string TCPAddress { get { return m_strTCPAddress; } }
        public ushort TCPPort { get { return m_TCPPort; } }
        public string PhoneNumber { get { return m_strPhoneNumber; } }

        private string desiredSiteName_;
        public string DesiredSiteName
        {
            // Falls back to the router's site name when no desired name was set or it is empty, so
            // reading it needs a router sys proc to be present.
            get {
                if (string.IsNullOrEmpty(desiredSiteName_))
                    return SiteName;
                else
                    return desiredSiteName_;
            }
            set { desiredSiteName_ = value; }
        }

        bool siteNameMismatch_;
        /// <summary>
        /// Plain flag, set and read by callers; nothing in this class sets it.
        /// </summary>
        public bool SiteNameMismatch
        {
            get { return siteNameMismatch_; }
            set { siteNameMismatch_ = value; }
        }
        
        private string desiredModuleName_;
        public string DesiredModuleName
        {
            // Same fallback as DesiredSiteName, but to the router's NodeName.
            get
            {
                if (string.IsNullOrEmpty(desiredModuleName_))
                    return ModuleName;
                else
                    return desiredModuleName_;
            }
            set { desiredModuleName_ = value; }
        }

        public Module() { }

        /// <summary>
        /// Leaves the proxy SPID range at -1 and the checksum at zero.
        /// </summary>
        public Module(Int16 domain, Int16 subnet, Int16 node, string modelNumber, string neuronID, string hardwareRev, string softwareRev, string modelName,
    ENUM_COMM_PORT_TYPE_EX eCommPortType, int nCommPort, int nBaudRate, string strModemName,string strTCPAddress, ushort TCPPort, string strPhoneNumber)
        {
            this.domain_ = domain;
            this.subnet_ = subnet;
            this.node_ = node;
            this.modelNumber_ = modelNumber;
            this.neuronID_ = neuronID;
            this.hardwareRev_ = hardwareRev;
            this.softwareRev_ = softwareRev;
            this.modelName_ = modelName;

            this.m_eCommPortType= eCommPortType;
            this.m_nCommPort=nCommPort;
            this.m_nBaudRate=nBaudRate;
            this.m_strModemName=strModemName;
            this.m_strTCPAddress = strTCPAddress;
            this.m_TCPPort = TCPPort;
            this.m_strPhoneNumber = strPhoneNumber;
        }

        public Module(Int16 domain, Int16 subnet, Int16 node, string modelNumber, string neuronID, string hardwareRev, string softwareRev, string modelName, int minProxySPID, int maxProxySPID,
ENUM_COMM_PORT_TYPE_EX eCommPortType, int nCommPort, int nBaudRate, string strModemName,string strTCPAddress, ushort TCPPort, string strPhoneNumber)
        {
            this.domain_ = domain;
            this.subnet_ = subnet;
            this.node_ = node;
            this.modelNumber_ = modelNumber;
            this.neuronID_ = neuronID;
            this.hardwareRev_ = hardwareRev;
            this.softwareRev_ = softwareRev;
            this.modelName_ = modelName;
            this.minProxySPID_ = minProxySPID;
            this.maxProxySPID_ = maxProxySPID;

            this.m_eCommPortType  = eCommPortType;
            this.m_nCommPort      = nCommPort;
            this.m_nBaudRate      = nBaudRate;
            this.m_strModemName   = strModemName;
            this.m_strTCPAddress = strTCPAddress;
            this.m_TCPPort = TCPPort;
            this.m_strPhoneNumber = strPhoneNumber;
        }

        /// <summary>
        /// Deep copy: each sys proc is cloned, so changing the copy's sys procs leaves the source
        /// unchanged. Strings and ID values are assigned as they are.
        /// </summary>
        public Module(Module m)
        {
            this.domain_ = m.domain_;
            this.subnet_ = m.subnet_;
            this.node_ = m.node_;
            this.modelNumber_ = m.modelNumber_;
            this.neuronID_ = m.neuronID_;
            this.hardwareRev_ = m.hardwareRev_;
            this.softwareRev_ = m.softwareRev_;
            this.modelName_ = m.modelName_;
            this.minProxySPID_ = m.minProxySPID_;
            this.maxProxySPID_ = m.maxProxySPID_;
            this.checksum_ = m.checksum_;

            this.sysProcs_ = new List<SysProcBase>();
            foreach (SysProcBase s in m.sysProcs_)
            {
                SysProcBase copy = s.Clone();
                this.sysProcs_.Add(copy);
            }

            this.databaseModuleID_ = m.databaseModuleID_;
            this.databaseUnitID_ = m.databaseUnitID_;
            this.isPresent_ = m.isPresent_;
            this.m_eCommPortType = m.m_eCommPortType;
            this.m_nCommPort = m.m_nCommPort;
            this.m_nBaudRate = m.m_nBaudRate;
            this.m_strModemName = m.m_strModemName;
            this.m_strTCPAddress = m.m_strTCPAddress;
            this.m_TCPPort = m.m_TCPPort;
            this.m_strPhoneNumber = m.m_strPhoneNumber;

        }

        public Module Clone()
        {
            return new Module(this);
        }
 

        /// <summary>
        /// Builds a sys proc through the factory, which gets this module's proxy range first, then
        /// appends it to the list and returns it. No check is made for an existing entry with the
        /// same OmegaSPID; ReplaceSysProc does that.
        /// </summary>
        public SysProcBase AddSysProc(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile)
        {
            SysProcFactory f = new SysProcFactory();
            f.SetProxyRange(this.minProxySPID_, this.maxProxySPID_);

            SysProcBase s = f.Create(omegaSPID, primaryQual, subQual, configFile, calibFile, auxDataFile);
            this.sysProcs_.Add(s);
            return s;
        }
	

        public void AddSysProc(SysProcBase s) { sysProcs_.Add(s); }
        /// <summary>
        /// Stores the caller's list reference itself, so later changes the caller makes to that
        /// list show up in this module.
        /// </summary>
        public void SetSysProcs(List<SysProcBase> sysProcs)
        {
            sysProcs_ = sysProcs;
        }

        public void ClearSysProcs()
        {
            sysProcs_ = new List<SysProcBase>();
        }

        /// <summary>
        /// Removes only the first entry whose OmegaSPID matches, then appends the new one, so the
        /// replacement moves to the end of the list. With no match it simply adds.
        /// </summary>
        public void ReplaceSysProc(SysProcBase s)
        {
            SysProcBase previous = FindSysProc(s.OmegaSPID);
            if (previous != null)
                sysProcs_.Remove(previous);

            AddSysProc(s);
        }

        /// <summary>
        /// A null argument is ignored; otherwise List.Remove drops the first entry it finds equal.
        /// </summary>
        public void RemoveSysProc(SysProcBase s)
        {
            if (s != null)
                sysProcs_.Remove(s);
        }

        public ModuleID DatabaseModuleID { get { return databaseModuleID_; } set { databaseModuleID_ = value; } }
        public UnitID DatabaseUnitID { get { return databaseUnitID_; } set { databaseUnitID_ = value; } }
        public bool IsPresent { get { return isPresent_; } set { isPresent_ = value; } }

        /// <summary>
        /// Points every sys proc's aux file address at the new domain/subnet/node while keeping
        /// that sys proc's own SPID, and makes the config and calib file IDs share that same
        /// address object.
        /// </summary>
        private void FixAuxData(short oldDomain, short oldSubnet, short oldNode, short newDomain, short newSubnet, short newNode)
        {
            foreach(SysProcBase s in sysProcs_)
            {
                s.Aux_FileSysProcSPA = new SysProcAddress(newDomain, newSubnet, newNode, s.Aux_FileSysProcSPA.SPID);
                s.Aux_ConfigFileID.SPA = s.Aux_FileSysProcSPA;
                s.Aux_CalibFileID.SPA = s.Aux_FileSysProcSPA;
            }
        }

        public Int16 Domain
        { 
            get { return domain_; }
            // Retargets the sys procs' aux addresses before storing the new domain. Subnet and
            // node are passed through unchanged.
            set
            {
                FixAuxData(domain_, subnet_, node_, value, subnet_, node_);
                domain_ = value;
            }
        }

        public Int16 Subnet
        {
            get { return subnet_; }
            // Same retargeting as Domain, with only the subnet replaced.
            set
            {
                FixAuxData(domain_, subnet_, node_, domain_, value, node_);
                subnet_ = value;
            }
        }

        public Int16 Node
        {
            get { return node_; }
            // Same retargeting as Domain, with only the node replaced.
            set
            {
                FixAuxData(domain_, subnet_, node_, domain_, subnet_, value);
                node_ = value;
            }
        }

        public string ModelNumber
        {
            get { return modelNumber_; }
            set { modelNumber_ = value; }
        }

        public string NeuronID
        {
            get { return neuronID_; }
            set { neuronID_ = value; }
        }

        public string HardwareRev
        {
            get { return hardwareRev_; }
            set { hardwareRev_ = value; }
        }

        public string SoftwareRev
        {
            get { return softwareRev_; }
            set { softwareRev_ = value; }
        }

        public string ModelName
        {
            get { return modelName_; }
            set { modelName_ = value; }
        }

        public int MinProxySPID
        {
            get { return minProxySPID_; }
            set { minProxySPID_ = value; }
        }

        public int MaxProxySPID
        {
            get { return maxProxySPID_; }
            set { maxProxySPID_ = value; }
        }

        public uint CheckSum
        {
            get { return checksum_; }
            set { checksum_ = value; }
        }

        public bool IsFieldWizard
        {
            get
            {
                // Inclusive range: subnet 11 or 15 gives true, 10 or 16 gives false.
                return Subnet >= 11 && Subnet <= 15;
            }
        }

        public SysProc_Router Router
        {
            // Returns the first sys proc whose primary qualifier is ROUTER_SYS_PRO, cast to the
            // router type, or null when there is none.
            get
            {
                foreach (SysProcBase s in sysProcs_)
                {
                    if (s.PrimaryQual == ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO)
                        return (SysProc_Router)s;
                }

                return null;
            }
        }

        public string ModuleName
        {
            // Reads and writes go straight through Router, so a module without a router sys proc
            // cannot supply a name.
            get { return Router.NodeName; }
            set { Router.NodeName = value; }
        }

        public string SiteName
        {
            get { return Router.SiteName; }
            set { Router.SiteName = value; }
        }


        public IEnumerator<SysProcBase> GetEnumerator()
        {
            // Count is read again on every step, so sys procs appended during enumeration are also
            // yielded.
            for (int i = 0; i != sysProcs_.Count; ++i)
            {
                yield return sysProcs_[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public SysProcBase this[int index]
        {
            get
            {
                // Out-of-range indexes raise ArgumentException; for example index == SysProcCount
                // throws.
                if ((index >= 0) && (index < sysProcs_.Count))
                {
                    return sysProcs_[index];
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

        public int SysProcCount { get { return sysProcs_.Count; } }

        /// <summary>
        /// Orders sys procs by ascending OmegaSPID; used to line up both lists before comparing
        /// them pair by pair.
        /// </summary>
        private static int omegaSPIDCompare(SysProcBase s1, SysProcBase s2)
        {
            return s1.OmegaSPID.CompareTo(s2.OmegaSPID);
        }

        #region IEquatable<> etc.

        public bool Equals(Module other)
        {
            // Full equality: everything EqualsIgnoreModuleID checks, plus both database IDs.
            return EqualsIgnoreModuleID(other) &&
                databaseModuleID_.Equals(other.databaseModuleID_) &&
                databaseUnitID_.Equals(other.databaseUnitID_);
        }

        public override bool Equals(object obj)
        {
            Module m = (obj as Module);
            return ((m != null) && Equals(m));
        }

        public static bool operator ==(Module a, Module b)
        {
            // The reference check covers two nulls. The casts to object keep the null tests from
            // calling this operator again.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(Module a, Module b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // XOR of the same scalar fields Equals compares, plus the sys proc count and the
            // module ID. The sys procs themselves and the unit ID are left out, so modules that
            // are equal always hash the same.
            return (sysProcs_.Count.GetHashCode() ^ domain_.GetHashCode() ^ subnet_.GetHashCode() ^ node_.GetHashCode() ^ modelNumber_.GetHashCode() ^
                neuronID_.GetHashCode() ^ minProxySPID_.GetHashCode() ^ maxProxySPID_.GetHashCode() ^ checksum_.GetHashCode() ^ isPresent_.GetHashCode() ^ databaseModuleID_.GetHashCode() ^
                hardwareRev_.GetHashCode() ^ softwareRev_.GetHashCode() ^ modelName_.GetHashCode());
        }

        #endregion

        /// <summary>
        /// Ordinal position in a stack follows NeuronID only, using string CompareTo, which is
        /// culture-sensitive.
        /// </summary>
        public int CompareTo(Module other) { return neuronID_.CompareTo(other.neuronID_); }

        public bool EqualsIgnoreModuleID(Module other)
        {
            // Return true if the fields match.
            if (other == null)
                return false;

            // Cheap scalar and count checks come first. Matching counts are what let the index
            // loop below read both lists without running past either one.
            if (!(domain_.Equals(other.domain_) &&
            subnet_.Equals(other.subnet_) &&
            node_.Equals(other.node_) &&
            modelNumber_.Equals(other.modelNumber_) &&
            neuronID_.Equals(other.neuronID_) &&
            minProxySPID_.Equals(other.minProxySPID_) &&
            maxProxySPID_.Equals(other.maxProxySPID_) &&
            checksum_.Equals(other.checksum_) &&
            hardwareRev_.Equals(other.hardwareRev_) &&
            softwareRev_.Equals(other.softwareRev_) &&
            modelName_.Equals(other.modelName_) &&
            isPresent_.Equals(other.isPresent_) &&
            sysProcs_.Count.Equals(other.sysProcs_.Count)))
                return false;

            // These are the modules' own lists, not copies, so sorting reorders both modules' sys
            // procs, and indexer positions can change after any equality check.
            List<SysProcBase> sorted1 = sysProcs_;
            List<SysProcBase> sorted2 = other.sysProcs_;
            sorted1.Sort(omegaSPIDCompare);
            sorted2.Sort(omegaSPIDCompare);

            // After sorting, the comparison ignores insertion order: sys procs with OmegaSPIDs 5,2
            // match 2,5 when the entries with the same SPID are equal.
            for (int i = 0; i != sorted1.Count; ++i)
            {
                if (!sorted1[i].Equals(sorted2[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same scalar checks and in-place sort as EqualsIgnoreModuleID, but each sys proc pair is
        /// compared with its own physical-versus-virtual comparison instead of Equals.
        /// </summary>
        public bool Equals_PhysicalVsVirtual(Module other)
        {
            // Return true if the fields match.
            if (other == null)
                return false;

            if (!(domain_.Equals(other.domain_) &&
            subnet_.Equals(other.subnet_) &&
            node_.Equals(other.node_) &&
            modelNumber_.Equals(other.modelNumber_) &&
            neuronID_.Equals(other.neuronID_) &&
            minProxySPID_.Equals(other.minProxySPID_) &&
            maxProxySPID_.Equals(other.maxProxySPID_) &&
            checksum_.Equals(other.checksum_) &&
            hardwareRev_.Equals(other.hardwareRev_) &&
            softwareRev_.Equals(other.softwareRev_) &&
            modelName_.Equals(other.modelName_) &&
            isPresent_.Equals(other.isPresent_) &&
            sysProcs_.Count.Equals(other.sysProcs_.Count)))
                return false;

            // In-place sort of both modules' lists, as in EqualsIgnoreModuleID.
            List<SysProcBase> sorted1 = sysProcs_;
            List<SysProcBase> sorted2 = other.sysProcs_;
            sorted1.Sort(omegaSPIDCompare);
            sorted2.Sort(omegaSPIDCompare);

            for (int i = 0; i != sorted1.Count; ++i)
            {
                if (!sorted1[i].Equals_PhysicalVsVirtual(sorted2[i]))
                    return false;
            }

            return true;
        }

        public override string ToString()
        {
            // Single-line dump of the scalar fields, followed by each sys proc in braces inside
            // parentheses; desired names and comm settings are not included.
            string str = "domain=" + domain_.ToString() + 
                "  subnet=" + subnet_.ToString() + 
                "  node=" + node_.ToString() +
                "  modelNumber='" + modelNumber_ + "'" +
                "  neuronID='" + neuronID_ + "'" +
                "  hardwareRev='" + hardwareRev_ + 
                "'  softwareRev='" + softwareRev_ + 
                "'  modelName='" + modelName_ + 
                "'  minProxySPID=" + minProxySPID_.ToString() +
                "  maxProxySPID=" + maxProxySPID_.ToString() +
                "  checksum=" + checksum_.ToString() + 
                "  isPresent=" + isPresent_.ToString() + 
                "  sysProcs_.Count=" + sysProcs_.Count.ToString() +
                " (";
            foreach (SysProcBase s in sysProcs_)
            {
                str += "{" + s + "}" + " ";
            }
            str += ")";

            return str;
        }

        #region FindSysProc Functions

        public SysProcBase FindSysProc(short omegaSPID)
        {
            foreach (SysProcBase s in sysProcs_)
            {
                if (s.OmegaSPID == omegaSPID)
                    return s;
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Ordered collection of modules; equality and validation look across all of them.
    /// </summary>
    public class ModuleStack: IEnumerable<Module>, IEquatable<ModuleStack>
    {

        private List<Module> modules_ = new List<Module>();

        public ModuleStack() {}

        /// <summary>
        /// Deep copy through Module.Clone, so each module and its sys procs are duplicated.
        /// </summary>
        public ModuleStack(ModuleStack m)
        {
            this.modules_ = new List<Module>();
            foreach(Module module in m.modules_)
            {
                this.modules_.Add(module.Clone());
            }
        }

        public ModuleStack Clone()
        {
            return new ModuleStack(this);
        }

        /// <summary>
        /// No duplicate or address check is made here; Validate does that later.
        /// </summary>
        public void Add(Module m)
        {
            modules_.Add(m);
        }

        public void Remove(Module m)
        {
            modules_.Remove(m);
        }

        public IEnumerator<Module> GetEnumerator()
        {
            // As with Module, Count is re-read on each step.
            for (int i = 0; i!=modules_.Count; ++i)
            {
                yield return modules_[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Module this[int index]
        {
            get
            {
                // Out-of-range indexes raise ArgumentException, not an out-of-range exception.
                if ((index >= 0) && (index < modules_.Count))
                {
                    return modules_[index];
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

        public int Count {get {return modules_.Count;}}

        /// <summary>
        /// Orders modules by NeuronID so two stacks can be compared position by position.
        /// </summary>
        private static int neuronIDCompare(Module m1, Module m2)
        {
            return m1.NeuronID.CompareTo(m2.NeuronID);
        }

        /// <summary>
        /// Order-insensitive: after checking the counts, both stacks' own lists are sorted in place
        /// by NeuronID and compared pair by pair with Module.Equals, which also sorts each module's
        /// sys procs.
        /// </summary>
        public bool Equals(ModuleStack other)
        {
            if (other == null)
                return false;

            if (this.modules_.Count != other.modules_.Count)
                return false;

            // These references are the stacks' own lists, so calling Equals reorders both stacks.
            List<Module> sorted1 = modules_;
            List<Module> sorted2 = other.modules_;
            sorted1.Sort(neuronIDCompare);
            sorted2.Sort(neuronIDCompare);

            for (int i = 0; i != sorted1.Count; ++i)
            {
                if (!sorted1[i].Equals(sorted2[i]))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            ModuleStack m = (obj as ModuleStack);
            return ((m != null) && Equals(m));
        }

        public static bool operator ==(ModuleStack a, ModuleStack b)
        {
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(ModuleStack a, ModuleStack b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Uses only the count, which equal stacks always share, so it agrees with Equals.
            return modules_.Count.GetHashCode();
        }

        public override string ToString()
        {
            string str = "";
            foreach (Module s in modules_)
            {
                str += "<"+s.ToString() + "> ";
            }
            return str;
        }

		/// <summary>
		/// Collects site names, module names and physical addresses into sets, then compares each
		/// set's size with the module count. Every module must resolve through its router sys proc
		/// for the names to be read.
		/// </summary>
		public void Validate()
		{
			Set<string> siteNames = new Set<string>();
			Set<string> moduleNames = new Set<string>();
            Set<SysProcAddress> physicalSPAs = new Set<SysProcAddress>();
			foreach(Module module in modules_)
			{
				siteNames.Add(module.SiteName);
                moduleNames.Add(module.ModuleName);
                // SPID is fixed at 0, so only domain, subnet and node decide whether two modules
                // share an address.
                physicalSPAs.Add(new SysProcAddress(module.Domain, module.Subnet, module.Node, 0));
			}
			
			// Every module must report the same site: sites "A", "A", "B" give a set of two, which
			// throws.
			if (siteNames.Count > 1)
				throw new TelnovexException(TelnovexExceptionCode.SITE_NAME_MULTIPLE_MATCH);

            // Module names must be unique: names X, X, Y over three modules give a set of two,
            // which is not 3, so it throws.
            if (moduleNames.Count != modules_.Count)
                throw new TelnovexException(TelnovexExceptionCode.MODULE_NAME_MULTIPLE_MATCH_ONE_SITE);
			
            // Two modules at the same domain/subnet/node collapse into one address, so the count
            // falls short and it throws.
            if (physicalSPAs.Count != modules_.Count)
                throw new TelnovexException(TelnovexExceptionCode.MODULE_PHYSICAL_SPA_DUPLICATED);
		}
    }
}
