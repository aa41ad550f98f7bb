using System ;
using System.Collections.Generic ;
using Utility ;
using ConfigManagementCommonCSLib ;

namespace ConfigManagementLib
{
	
public class SysProc_DataStorage : SysProcBase
{
	/// <summary>
	/// Construct a new system process with default configuration.
	/// </summary>
	/// <param name="omegaSPID">The system process to create.</param>
	/// <param name="configFile">The system process's configuration file (part of the device configuration file).</param>
	/// <param name="calibFile">The system process's calibration file (part of the device configuration file).</param>
	/// <param name="auxDataFile">The system process's auxiliary data file (part of the device configuration file).</param>
	/// <exception cref="ConfigFileFormatException">Either system process's configuration file, calibration file, or auxiliary data file is malformed.</exception>
	public SysProc_DataStorage(short omegaSPID, string configFile, string calibFile, string auxDataFile)
		:base(omegaSPID, LorsaNor.ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO, LorsaNor.ENUM_SUB_QUAL.NODE_DATA_BASE, configFile, calibFile, auxDataFile)
	{
	}
	
	/// <summary>
	/// Construct a system process deep copy.
	/// </summary>
	/// <param name="s">The system process to replicate.</param>
	public SysProc_DataStorage(SysProc_DataStorage s)
		:base(s)
	{
	}
	
	public override string SysProcName
	{
		get
		{
			// Only the default English name is localized. A process that has been renamed returns
			// its own name.
			if (EnglishSysProcName != "Data Storage")
			{
				return EnglishSysProcName;
			}
			
			string localName = (new FLResources.FLResourceManager()).GetString("1_1_0_15122");
			
			// if the resource is not found, it returns a null string
			if (String.IsNullOrEmpty(localName))
			{
				return EnglishSysProcName;
			} else {
				return localName;
			}
		}
	}
	
	protected override void ValidateConfigFile ()
	{
		// (required) !Name
		// (optional) !DataBase
		ValidateSysProcFile vspf = new ValidateSysProcFile(configFile_);
		vspf.Required(new string[]{"!SPN"});
		vspf.Optional(new string[]{"!DB"});
		
		//VX_450 CLASS CHANGES START-->
		vspf.Optional(new string[]{"!DB_HIST", "!FLC"});
		//VX_450 CLASS CHANGES END-->
		
		vspf.End();
	}
	
	protected override void ValidateCalibFile ()
	{
		ValidateSysProcFile vspf = new ValidateSysProcFile(calibFile_);
		vspf.End();
	}
	
	protected override void ValidateAuxDataFile ()
	{
		//Validate Basic aux data
		ValidateSysProcFile vspf = new ValidateSysProcFile(auxDataFile_);
		vspf.Optional(new string[]{"!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!DSS", "!CKSUM"});
		vspf.End();
	}
	
	public override string DefaultConfigFile
	{ 
		get
		{
			// The default is a name section plus an empty !DB section, so a new process stores no
			// fields.
			return new SysProcSection_SPN("Data Storage").ToString() + new SysProcSection_DB().ToString();
		}
	}
	
	public override string DefaultCalibFile
	{ 
		get
		{
			return "";
		}
	}
	
	public override SysProcBase Clone()
	{
		return new SysProc_DataStorage(this);
	}
	
	/// <summary>
	/// This uses the base hash so that it agrees with the base equality used by ==.
	/// </summary>
	public override int GetHashCode() {
		return BaseHashCode();
	}

	public static bool operator ==(SysProc_DataStorage a, SysProc_DataStorage b)
	{
		return SysProcBase.BaseAreEqual(a,b);
	}
	
	public static bool operator !=(SysProc_DataStorage a, SysProc_DataStorage b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		// Null or any type other than SysProc_DataStorage gives false before the base comparison.
		if (!(obj is SysProc_DataStorage))
		{
			return false;
		}
		return (this == ((SysProc_DataStorage)obj));
	}
	
	public override bool Equals_PhysicalVsVirtual(object obj)
	{
		if (!(obj is SysProc_DataStorage))
		{
			return false;
		}
		return SysProcBase.BasesEqual_PhysicalVsVirtual(this, ((SysProc_DataStorage)obj));		
	}
	
	/// <summary>
	/// DatabaseEntries gets or sets the list of fields to store in the data storage system proc.
	/// </summary>
	/// <value>List of published fields to store</value>
	public ModifiedList<DatabaseEntry> DatabaseEntries
	{
		get
		{
			return this.GetConfigSection<SysProcSection_DB>(true).DatabaseEntries;
		}
		set
		{
			this.GetConfigSection<SysProcSection_DB>(true).DatabaseEntries = value;
		}
	}
	
	//VX_450 CLASS CHANGES START-->
	/// <summary>
	/// DatabaseHistEntries gets or sets the list of fields to store in the data storage system proc.
	/// </summary>
	/// <value>List of published fields to store</value>
	public ModifiedList<DatabaseHistEntry> DatabaseHistEntries
	{
		get
		{
			return this.GetConfigSection<SysProcSection_DB_HIST>(true).DatabaseHistEntries;
		}
		
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DBL_1 field should go to invalid state. 
			this.GetConfigSection<SysProcSection_DB_HIST>(false).DatabaseHistEntries = value;
		}
	}
	
	/// <summary>
	/// Get or set the list of Dependent TCD of the SysProc
	/// </summary>
	/// <value>
	/// The Time Calibration data.
	/// </value>
	public ModifiedList<TimeCalibrationData> TCD
	{
		get
		{
			return this.GetCalibSection<SysProcSection_TCD>(true).TCD;
		}
		set
		{
			this.GetCalibSection<SysProcSection_TCD>(true).TCD = value; 
		}		
	}
	
	/// <summary>
	/// Major is the major version of the database schema
	/// </summary>
	/// <value>
	/// The major.
	/// </value>
	public int Major
	{
		get
		{
			return this.GetConfigSection<SysProcSection_FLC>(true).Major;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetConfigSection<SysProcSection_FLC>(false).Major = value;
		}
	}
	
	/// <summary>
	/// Minor is the minor version for the database schema.
	/// </summary>
	/// <value>
	/// The minor.
	/// </value>
	public int Minor
	{
		get
		{
			return this.GetConfigSection<SysProcSection_FLC>(true).Minor;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetConfigSection<SysProcSection_FLC>(false).Minor = value;
		}
	}
	
	/// <summary>
	/// Micro is the micro version for the database schema
	/// </summary>
	/// <value>
	/// The micro.
	/// </value>
	public int Micro
	{
		get
		{
			return this.GetConfigSection<SysProcSection_FLC>(true).Micro;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetConfigSection<SysProcSection_FLC>(false).Micro = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the total memory of the Data Store in number of readings
	/// </summary>
	public int Aux_TotalMemory
	{
		// The Aux_ getters read the !DSS section of the aux data file.
		get
		{
			return this.GetAuxDataSection<SysProcSection_DSS>(true).TotalMemory;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetAuxDataSection<SysProcSection_DSS>(false).TotalMemory = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the Current Memory Utilization of the Data Store in number of readings
	/// </summary>
	public int Aux_Utilization
	{
		get
		{
			return this.GetAuxDataSection<SysProcSection_DSS>(true).Utilization;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetAuxDataSection<SysProcSection_DSS>(false).Utilization = value;
		}
	}

	/// <summary>
	/// Gets or sets  the time when Historian started the database dump
	/// </summary>
	public DateTime Aux_LastInterrogation
	{
		get
		{
			return this.GetAuxDataSection<SysProcSection_DSS>(true).LastInterrogation;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetAuxDataSection<SysProcSection_DSS>(false).LastInterrogation = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the time stamp for the oldest reading in the database
	/// </summary>
	public DateTime Aux_OldestReading
	{
		get
		{
			return this.GetAuxDataSection<SysProcSection_DSS>(true).OldestReading;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetAuxDataSection<SysProcSection_DSS>(false).OldestReading = value;
		}
	}
	
	public ModifiedList<DataStoreStatsEntries> Aux_DSSEntries
	{
		get
		{
			return this.GetAuxDataSection<SysProcSection_DSS>(true).DSSEntries;
		}
		set
		{
			//We came here for marking configurationValidatity_ = false because if any of the dependent fields are modified then the !DB_HIST should go to invalid state. 
			this.GetAuxDataSection<SysProcSection_DSS>(false).DSSEntries = value;
		}
	}

	
	//VX_450 CLASS CHANGES END-->
	
	public override void ChangeSPAIfMatch(ConfigManagementSPALib.SysProcAddress srcSPA, ConfigManagementSPALib.SysProcAddress destSPA, bool changeAuxData)
	{
		// Add in handling of !DB list
		base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
		
		// The section is checked first, so DatabaseEntries is only read when !DB exists.
		if (configFile_.ContainsKey("!DB"))
		{
			foreach (DatabaseEntry de in DatabaseEntries)
			{
				// A property can't be passed by ref, so the address is copied out, rewritten and
				// then assigned back.
				ConfigManagementSPALib.SysProcAddress spa = de.SourceSPA;
				
				ChangeSPAIfMatch(ref spa, srcSPA, destSPA);
				
				de.SourceSPA = spa;
			}
		}
		
		//VX_450 CLASS CHANGES START-->
		if (configFile_.ContainsKey("!DB_HIST"))
		{
			foreach (DatabaseHistEntry de in DatabaseHistEntries)
			{
				ConfigManagementSPALib.SysProcAddress spa = de.SourceSPA;
				
				ChangeSPAIfMatch(ref spa, srcSPA, destSPA);
				
				de.SourceSPA = spa;
			}
		}
		//VX_450 CLASS CHANGES END-->
	}
	
	/// <summary>
	/// Gets a reference to DatabaseEntry in !DB SysProcSection object.
	/// </summary>
	/// <param name="fieldID">FieldId for the DatabaseEntry section.</param>
	/// <returns>Returns a reference to DatabaseEntry object if a DatabaseEntry is found otherwise returns null </returns>
	public DatabaseEntry Get(int fieldID)
	{
		foreach (DatabaseEntry de in DatabaseEntries)
		{
			// This returns the first entry with the ID, or null when none has it.
			if (de.FieldID == fieldID)
			{
				return de;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Gets a pointer to DatabaseEntry in !DB SysProcSection object.
	/// </summary>
	/// <param name="spa">SysProcAddress object.</param>
	/// <returns>Returns a pointer to DatabaseEntry object if a DatabaseEntry is found otherwise returns null </returns>
	public DatabaseEntry Get(ConfigManagementSPALib.SysProcAddress spa)
	{
		foreach (DatabaseEntry de in DatabaseEntries)
		{
			// This uses SysProcAddress's == and returns the first match.
			if (de.SourceSPA == spa)
			{
				return de;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes DatabaseEntry if it matches with the spa.
	/// </summary>
	/// <param name="spa">SysProcAddress of the DatabaseEntry to remove</param>
	/// <returns>True if success otherwise false </returns>
	public bool Remove(ConfigManagementSPALib.SysProcAddress spa)
	{
		// Only the first entry whose address matches is removed.
		DatabaseEntry de = Get(spa);
		
		if (de == null)
		{
			return false;
		}
		
		DatabaseEntries.Remove(de);
		return true;
	}
	
	/// <summary>
	/// Copies the DatabaseEntry structure.
	/// </summary>
	/// <param name="dest">DatabaseEntry object pointer to copy</param>
	/// <param name="src">Original DatabaseEntry object </param>
	private void Copy(ref DatabaseEntry dest, DatabaseEntry src)
	{
		// Every listed field is copied except FieldID. The ref is never reassigned; the fields are
		// written through it.
		dest.SourceSPA = src.SourceSPA;
		dest.StartTime = src.StartTime;
		dest.SubQual = src.SubQual;
		dest.AuxString = src.AuxString;
		dest.DefaultValue = src.DefaultValue;
		dest.SiteName = src.SiteName;
		dest.NodeName = src.NodeName;
		dest.SPName = src.SPName;
	}
	
	/// <summary>
	/// Sets a DatabaseEntry in !DB SysProcSection object. If the DatabaseEntry with
	/// same SysProcAddress pre-exists, this method copies the given fields into it. Otherwise adds the database entry assigning
	/// unassigned field Id.
	/// </summary>
	/// <param name="de">DatabaseEntry object to be set. De.FieldID is ignored</param>
	/// <returns>True if success otherwise false</returns>
	public bool Set(DatabaseEntry de)
	{
		// Set adds the caller's object itself, not a copy, so later changes to de show up in the
		// list.
		DatabaseEntry existingde = null;
		
		//An entry with this sub qualifier always uses field 0
		if (de.SubQual == 8)
		{
			existingde = Get(0);
			
			//If it is not existing then Create New else modify it
			if (existingde == null)
			{
				de.FieldID = 0;
				DatabaseEntries.Add(de);
			}
			else
			{
				Copy(ref existingde, de);
			}
			return true;
		}
		
		existingde = Get(de.SourceSPA);
		
		if (existingde == null)
		{
			//Create New
			for (int i = 1; i <= 31; ++i)
			{
				//Check all fieldId to see if it is used
				bool fieldTaken = false;
				foreach (DatabaseEntry db in DatabaseEntries)
				{
					if (db.FieldID == i)
					{
						fieldTaken = true;
						break;
					}
				}
				
				if (fieldTaken)
				{
					continue;
				}
				
				//Assign Database entry fieldID to current fieldID
				de.FieldID = i;
				
				//Add to list
				DatabaseEntries.Add(de);
				
				//return true
				return true;
			}
			
			//If no free place found return false
			return false;
		}
		
		// Copy keeps existingde's FieldID, so an updated entry stays in its slot.
		Copy(ref existingde, de);
		return true;
	}
	
	/// <summary>
	/// Ensures that all sensors on the node are being saved in the data storage sysproc
	/// </summary>
	/// <param name="siteName">The site name</param>
	/// <param name="nodeName">The node name</param>
	/// <param name="domain">The omega's domain</param>
	/// <param name="subnet">The omega's subnet</param>
	/// <param name="node">The omega's node</param>
	/// <param name="sensors">The sensors</param>
	/// <returns>True if this method changed sys proc list</returns>
	public bool ensureSensorsAreInDataStorage(
		string siteName, string nodeName, short domain, short subnet, short node,
		List<SysProc_Sensor> sensors
		) 
	{
		// The log flag is read once per call and controls all of the debug lines below.
		bool DEBUG_ME = Utility.Registry.GetLogEnabled("Omega");
		if (DEBUG_ME)	Utility.Logger.LogDebug(@"SysProc_DataStorage.ensureSensorsAreInDataStorage(siteName='"+siteName+@"', nodeName='"+nodeName+"', " +
			"domain="+domain+", subnet="+subnet+", node="+node+")");
		
		
		// Before returning indicate if we made any mods so as to not bother rebuilding device config info if not.
		bool isModified = false;
		
		// go through all sensors on this node
		foreach (SysProc_Sensor s in sensors)
		{
			if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: checking "+s.SysProcName);
			
			// Only output 1 is checked. A sensor without it produces nothing to store.
			if (!s.HasOutput(1))
			{
				// if this sensor doesn't have an output, skip it
				if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - skipping, no output section");
				
				continue;
			}
			else if (s.GetPrimaryMeasurementRate(1) <= 0 || s.GetPrimaryMeasurementRate(1) <= 0)
			{
				// if this sensor isn't measuring, skip it
				if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - skipping, no measurement rates configured");
				
				continue;
			}
			else
			{
				// ok, now make sure that we are historizing this sensor.
				
				// first check every !DB field and compare it to every sensor.  See if we find a match.
				// make a match when we find "fully qualified" (domain subnet nodd spid) match or the site, node and
				// sensor names match
				
				bool foundSensor = false;
				// There are four ways to match, tried per entry in order: the full address, site
				// and node with the localized name, site and node with the English name, and
				// 0.0.0.SPID. String comparisons are ordinal and case-sensitive.
				foreach (DatabaseEntry db in this.DatabaseEntries)
				{
					if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: comparing "+s.SysProcName+" at "+domain+"."+subnet+"."+node+"."+s.OmegaSPID+" to "+db.SourceSPA.Domain+"."+db.SourceSPA.Subnet+"."+db.SourceSPA.Node+"."+db.SourceSPA.SPID);
					
					if (
						(db.SourceSPA.Domain == domain) &&
						(db.SourceSPA.Subnet == subnet) &&
						(db.SourceSPA.Node == node) &&
						(db.SourceSPA.SPID == s.OmegaSPID)
						)
					{
						if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - found sensor due to full address match");
						
						foundSensor = true;
						break;
					}

					if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: comparing "+s.SysProcName+" at "+db.SiteName+"/"+db.NodeName+"/"+db.SPName+" to "+siteName+"/"+nodeName+"/"+s.SysProcName+"["+s.EnglishSysProcName+"]");
					
					if (
						(db.SiteName == siteName) &&
						(db.NodeName == nodeName) &&
						(db.SPName == s.SysProcName)
						)
					{
						if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - found sensor due to local name match");
						
						foundSensor = true;
						break;
					}

					if (
						(db.SiteName == siteName) &&
						(db.NodeName == nodeName) &&
						(db.SPName == s.EnglishSysProcName)
						)
					{
						if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - found sensor due to English name match");
						
						foundSensor = true;
						break;
					}
					
					
					// Also accept a local port address (0.0.0.SPID).
					if (
						(db.SourceSPA.Domain == 0) &&
						(db.SourceSPA.Subnet == 0) &&
						(db.SourceSPA.Node == 0) &&
						(db.SourceSPA.SPID == s.OmegaSPID)
						)
					{
						if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - found sensor due to 0.0.0.SPID address match");
						
						foundSensor = true;
						break;
					}
				}
				
				if (foundSensor)
				{
					if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - skipping, found sensor already listed");
					continue;
				}
				else
				{
					// we didn't find this sensor so we have to ADD it.
					
					if (DEBUG_ME)	Utility.Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage: "+s.SysProcName+" - SENSOR MISSING, attempting to add");
					
					// This is set as soon as a sensor is found missing, before the slot search and
					// the parse. The method therefore returns true even when the entry could not
					// be added.
					isModified = true;
					
					// go through all !DB.X entries to find first one that is unused
					int fieldIndex = -1;
					// This takes the lowest free field ID from 1 to 31; field 0 is kept for the
					// special sub qualifier. For example, if IDs 0, 1 and 2 are used, the sensor gets 3.
					for (int checkField = 1; checkField <= 31; ++checkField)
					{
						// check every !DB.X entry to see if it has been taken or not
						bool fieldTaken = false;
						foreach (DatabaseEntry db in this.DatabaseEntries)
						{
							if (db.FieldID == checkField)
							{
								fieldTaken = true;
								break;
							}
						}
						
						// if field not taken, use it
						if (!fieldTaken)
						{
							fieldIndex = checkField;
							break;
						}
					}
					
					// if we didn't find any free space, punt
					if (fieldIndex == -1)
					{
						Logger.LogError("SysProc_DataStorage.ensureSensorsAreInDataStorage(): No more space in the data storage sysproc to add the missing parameter "+s.SysProcName);
						// This returns at once, so sensors later in the list are not checked.
						return isModified;
					}
					
					// ok, now need to figure out what should be the lower limit from the sensor's !LIMITS section
					// if we can't find, just punt
					bool isError = false;
					var parData = SysProcParser.Parse(s.ConfigFile, out isError, false);
					// On a parse error or a missing !LIMITS, the sensor is only logged and the
					// loop moves to the next sensor. isModified stays true.
					if (isError)
					{
						Logger.LogError("SysProc_DataStorage.ensureSensorsAreInDataStorage(): Cannot parse config file "+s.ConfigFile);
					}
					else if (!parData.ContainsKey("!LIMITS"))
					{
						Logger.LogError("SysProc_DataStorage.ensureSensorsAreInDataStorage(): !LIMITS not found in config file "+s.ConfigFile);						
					}
					else
					{
						// we have a good parse, extract the !LIMITS struct
						SysProcSection_LIMITS subSection = (SysProcSection_LIMITS)parData["!LIMITS"];

						// now add the !DB entry, set lower limit to subSection.LowerLimit;
						this.DatabaseEntries.Add(
							new DatabaseEntry(
								fieldIndex,	// field index
								new DateTime(1998,1,1,0,0,0),
								new ConfigManagementSPALib.SysProcAddress(domain, subnet, node, s.OmegaSPID),
								Convert.ToInt32(s.SubQual),
								"",
								subSection.LowerLimit,
								siteName, nodeName, s.SysProcName)
							);
						
						Logger.LogDebug("SysProc_DataStorage.ensureSensorsAreInDataStorage(): missing parameter "+s.SysProcName+" added to the data storage sysproc");
					}					
				}
			}
		}
		return isModified;
	}
	
	
}
}
