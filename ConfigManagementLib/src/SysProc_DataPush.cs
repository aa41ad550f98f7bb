using System ;
using Utility ;
using LorsaNor ;
using ConfigManagementSPALib ;
using ConfigManagementCommonCSLib ;

namespace ConfigManagementLib
{
public class SysProc_DataPush : SysProcBase
{
	/// <summary>
	/// Construct a new system process with default configuration.
	/// </summary>
	/// <param name="omegaSPID">The system process to create.</param>
	/// <param name="configFile">The system process's configuration file (part of the device configuration file).</param>
	/// <param name="calibFile">The system process's calibration file (part of the device configuration file).</param>
	/// <param name="auxDataFile">The system process's auxiliary data file (part of the device configuration file).</param>
	/// <exception cref="ConfigFileFormatException">Either system process's configuration file, calibration file, or auxiliary data file is malformed.</exception>
	public SysProc_DataPush(short omegaSPID, string configFile, string calibFile, string auxDataFile)
		:base(omegaSPID, ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO, ENUM_SUB_QUAL.PUSH_1XRTT, configFile, calibFile, auxDataFile)
	{
	}
	
	/// <summary>
	/// Construct a system process deep copy.
	/// </summary>
	/// <param name="s">The system process to replicate.</param>
	public SysProc_DataPush(SysProc_DataPush s)
		:base(s)
	{
	}
	
	public override string SysProcName
	{
		get
		{
			// Only the default English name is localized. A custom name is returned as it is.
			if (EnglishSysProcName != "Data Push")
			{
				return EnglishSysProcName;
			}
			
			string localName = (new FLResources.FLResourceManager()).GetString("1_1_0_15144");
			
			// if the resource is not found, it returns a null string
			if (String.IsNullOrEmpty(localName))
			{
				return EnglishSysProcName;
			} else {
				return localName;
			}
		}
	}
	
	protected override void ValidateConfigFile()
	{
		// (required) !Name
		// (optional but depend on push/modem) (!RealTimePushRate)EqualTo0 OR (!PushIP[IP, port, pr, sr]) XOR (!PushModem[[phone number, pr, sr]) 
		// (optional) !SynchronizeTime
		ValidateSysProcFile vspf = new ValidateSysProcFile(configFile_);
		vspf.Required(new string[]{"!SPN"});
		vspf.OneOfOptional(new string[]{"!PUSHIP", "!PUSHINET", "!PUSHMD"});
		vspf.Optional(new string[]{"!SYNCTIME"});
		vspf.End();
	}
	
	protected override void ValidateCalibFile()
	{
		// (optional) All NET data OR None
		// (optional) All APN data OR None
		// (optional) All USR data loaded OR None
		// (optional) All PWD data loaded OR None
		ValidateSysProcFile vspf = new ValidateSysProcFile(calibFile_);
		vspf.Optional(new string[]{"!NET", "!APN"});
		vspf.Optional(new string[]{"!USR", "!PWD"});
		vspf.End();
	}
	
	protected override void ValidateAuxDataFile()
	{
		//Validate Basic aux data
		ValidateSysProcFile vspf = new ValidateSysProcFile(auxDataFile_);
		vspf.Optional(new string[]{"!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!CKSUM"});
		vspf.End();
	}
	
	public override string DefaultConfigFile
	{ 
		get
		{
			return new SysProcSection_SPN("Data Push").ToString();
		}
	}
	
	public override string DefaultCalibFile
	{ 
		get
		{
			// The default calibration holds an unknown network type and an empty APN. It has no
			// USR or PWD, so no network login is set.
			return new SysProcSection_NET(EnumNetType.UNKNOWN).ToString() + new SysProcSection_APN_1("").ToString();
		}
	}
	
	public override SysProcBase Clone()
	{
		return new SysProc_DataPush(this);
	}

	/// <summary>
	/// This uses the base hash so that it agrees with the base equality used by ==.
	/// </summary>
	public override int GetHashCode() {
		return BaseHashCode();
	}

	public static bool operator ==(SysProc_DataPush a, SysProc_DataPush b)
	{
		return SysProcBase.BaseAreEqual(a,b);
	}

	public static bool operator !=(SysProc_DataPush a, SysProc_DataPush b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		// Null or any type other than SysProc_DataPush gives false before the base comparison.
		if (!(obj is SysProc_DataPush))
		{
			return false;
		}
		return (this == ((SysProc_DataPush)obj));
	}
	
	public override bool Equals_PhysicalVsVirtual(object obj)
	{
		if (!(obj is SysProc_DataPush))
		{
			return false;
		}
		return SysProcBase.BasesEqual_PhysicalVsVirtual(this, ((SysProc_DataPush)obj));
	}
	
	#region Config File Stuff  =======================================================
	
	private EnumDataPushType DataPushType
	{
		get {
			// !PUSHIP and !PUSHINET report IP. Any other config reports MODEM, including one that has
			// no push section at all.
			if (configFile_.ContainsKey("!PUSHIP") || configFile_.ContainsKey("!PUSHINET")) {
				return EnumDataPushType.IP;
			}
			return EnumDataPushType.MODEM;
		}
		set
		{
			// If we already are using the given type, then do not do anything
			if ((configFile_.ContainsKey("!PUSHIP") && value == EnumDataPushType.IP) ||
			    (configFile_.ContainsKey("!PUSHMD") && value == EnumDataPushType.MODEM))
			{
				// Nothing to do, return
				return;
			}
			
			// if wanting to use IP, remove PUSHMD if present
			if (value == EnumDataPushType.IP)
			{
				// The other section is removed before the new one is added, so validation never
				// sees both. The new section starts from its defaults, so earlier rates and
				// addresses are lost.
				configFile_.Remove("!PUSHMD");
				configFile_.Add ("!PUSHIP", new SysProcSection_PUSHIP());
				configIsModified_ = true;
				// The config is re-validated after the switch, because the allowed push sections
				// depend on which one is present.
				this.Validate ();
			} else {
				configFile_.Remove("!PUSHIP");
				configFile_.Add ("!PUSHMD", new SysProcSection_PUSHMD());
				configIsModified_ = true;
				this.Validate ();
			}
		}
	}
	
	private void ConfirmIP()
	{
		if (this.DataPushType != EnumDataPushType.IP)
		{
			throw new InvalidOperationException("A method only applicable to a PushType of IP was called when the PushType was set to MODEM");
		}
	}
	
	private void ConfirmModem()
	{
		if (this.DataPushType != EnumDataPushType.MODEM)
		{
			throw new InvalidOperationException("A method only applicable to a PushType of MODEM was called when the PushType was set to IP");
		}
	}

	/// <summary>
	/// Get or set the remote host IP address.
	/// </summary>
	/// <value>The IP address as a dotted-decimal string (e.g., "192.168.0.102"). A !PUSHINET section's host string is returned as it is.</value>
	/// <exception cref="ArgumentException">An invalid IP address format was passed.</exception>
	public string IPAddress
	{
		get
		{ ConfirmIP();
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				return this.GetConfigSection<SysProcSection_PUSHINET>(true).IPAddress;
			}
			byte [] bytes = this.GetConfigSection<SysProcSection_PUSHIP>(true).IPAddress;
			return bytes[0] + "." + bytes[1] + "." + bytes[2] + "." + bytes[3];
		}
	
		set
		{ ConfirmIP();
			string [] fields = value.Split('.');
			if (fields.Length != 4)
			{
				throw new ArgumentException("Malformed IP address: " + value);
			}

			byte [] bytes = new byte[4];
			
			try {
				for (int i = 0 ; i < 4 ; ++i)
				{
					bytes[i] = Convert.ToByte(fields[i]);
				}
			} catch (Exception ex) {
				throw new ArgumentException("Malformed IP address: " + value, ex);
			}

			if (configFile_.ContainsKey("!PUSHINET"))
			{
				this.GetConfigSection<SysProcSection_PUSHINET>(true).IPAddress = value;
				return;
			}
			this.GetConfigSection<SysProcSection_PUSHIP>(true).IPAddress = bytes;
		}
	}
	
	/// <summary>
	/// Get or set the remote host port.
	/// </summary>
	/// <value>The port number.</value>
	public int PortNumber
	{
		get { ConfirmIP();
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				return this.GetConfigSection<SysProcSection_PUSHINET>(true).PortNumber;
			}
			return this.GetConfigSection<SysProcSection_PUSHIP>(true).PortNumber;
		}
		
		set{ ConfirmIP();
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				this.GetConfigSection<SysProcSection_PUSHINET>(true).PortNumber = value;
				return;
			}
			this.GetConfigSection<SysProcSection_PUSHIP>(true).PortNumber = value;
		}
	}
	
	/// <summary>
	/// Get or set the primary transmit rate of the omega in seconds.
	/// </summary>
	/// <value>Transmit rate in seconds.</value>
	public int PrimaryTransmitRate
	{
		get {
			// Unlike the IP and phone properties, the rates work for either push type, and they
			// read whichever section is active.
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				return this.GetConfigSection<SysProcSection_PUSHINET>(true).PrimaryTransmitRate;
			} else if (DataPushType == EnumDataPushType.IP)
			{
				return this.GetConfigSection<SysProcSection_PUSHIP>(true).PrimaryTransmitRate;
			} else {
				return this.GetConfigSection<SysProcSection_PUSHMD>(true).PrimaryTransmitRate;
			}
		}

		set {
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				this.GetConfigSection<SysProcSection_PUSHINET>(true).PrimaryTransmitRate = value;
			} else if (DataPushType == EnumDataPushType.IP)
			{
				this.GetConfigSection<SysProcSection_PUSHIP>(true).PrimaryTransmitRate = value;
			} else {
				this.GetConfigSection<SysProcSection_PUSHMD>(true).PrimaryTransmitRate = value;
			}
		}
	}
	
	/// <summary>
	/// Get or set the secondary transmit rate of the omega in seconds.
	/// </summary>
	/// <value>Transmit rate in seconds.</value>
	public int SecondaryTransmitRate
	{
		get {
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				return this.GetConfigSection<SysProcSection_PUSHINET>(true).SecondaryTransmitRate;
			} else if (DataPushType == EnumDataPushType.IP)
			{
				return this.GetConfigSection<SysProcSection_PUSHIP>(true).SecondaryTransmitRate;
			} else {
				return this.GetConfigSection<SysProcSection_PUSHMD>(true).SecondaryTransmitRate;
			}
		}
		
		set {
			if (configFile_.ContainsKey("!PUSHINET"))
			{
				this.GetConfigSection<SysProcSection_PUSHINET>(true).SecondaryTransmitRate = value;
			} else if (DataPushType == EnumDataPushType.IP)
			{
				this.GetConfigSection<SysProcSection_PUSHIP>(true).SecondaryTransmitRate = value;
			} else {
				this.GetConfigSection<SysProcSection_PUSHMD>(true).SecondaryTransmitRate = value;
			}
		}
	}
	
	/// <summary>
	/// Get or set the remote host phone number.
	/// </summary>
	/// <value>The phone number in E.164 format.</value>
	public string PhoneNumber
	{
		get {
			// This throws InvalidOperationException while the push type is IP.
			ConfirmModem();
			return this.GetConfigSection<SysProcSection_PUSHMD>(true).PhoneNumber;
		}
		
		set {
			ConfirmModem();
			this.GetConfigSection<SysProcSection_PUSHMD>(true).PhoneNumber = value; 
		}
	}

	#endregion =======================================================================
	
	#region Calib File Stuff =========================================================
	/// <summary>
	/// Get or set the network type on which the modem should operate.
	/// </summary>
	public EnumNetType NetType
	{
		get {
			return this.GetCalibSection<SysProcSection_NET>(true).NetType;
		}
		
		set {
			this.GetCalibSection<SysProcSection_NET>(true).NetType = value;
		}
	}
	
	/// <summary>
	/// Get or set the network APN setting.
	/// </summary>
	/// <value>APN field string.</value>
	public string APNField
	{
		get {
			return this.GetCalibSection<SysProcSection_APN>(true).APNField;
		}
		
		set {
			this.GetCalibSection<SysProcSection_APN>(true).APNField = value;
		}
	}

	/// <summary>
	/// Get or set the USR Field for this system process to be inserted into the calib file as an encoded field.
	/// </summary>
	/// <value>USR field string.</value>
	public string USRField
	{
		get
		{
			return this.GetCalibSection<SysProcSection_USR>(true).USRField;
		} 
		set
		{
			this.GetCalibSection<SysProcSection_USR>(false).USRField = value;
		}
	}
	
	/// <summary>
	/// Get or set the PWD Field for this system process to be inserted into the calib file as an encoded field.
	/// </summary>
	/// <value>PWD field string.</value>
	public string PWDField
	{
		get
		{
			return this.GetCalibSection<SysProcSection_PWD>(true).PWDField;
		} 
		set
		{
			this.GetCalibSection<SysProcSection_PWD>(false).PWDField = value;
		}
	}
	#endregion
}
}
