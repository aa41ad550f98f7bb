using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LorsaNor;
using ConfigManagementSPALib;
using Utility;
using FLResources;

namespace ConfigManagementLib
{
	/// <summary>
	/// Represents a collection of System Process files.
	/// </summary>
	public class SysProc_DialOutAlarms : SysProcBase
	{
		/// <summary>
		/// Constructs an instance representing the system process for alarming.
		/// </summary>
		/// <param name="omegaSPID">	The Omega SPID for the System Process. </param>
		/// <param name="configFile">	The text for the configuration file, or null if not set (or for default). </param>
		/// <param name="calibFile">	The text for the calibration file, or null if not set (or for default). </param>
		/// <param name="auxDataFile">	The text for the auxiliary data file, or null if not set (or for default).</param>
		public SysProc_DialOutAlarms(short omegaSPID, string configFile, string calibFile, string auxDataFile)
			: base(omegaSPID, ENUM_PRIMARY_QUAL.ALARM_SYS_PRO, ENUM_SUB_QUAL.DIALOUT_ALARM,
				  configFile, calibFile, auxDataFile) { }


		/// <summary>
		///		COPY constructor
		/// </summary>
		/// <param name="src"> The source to copy.  </param>
		public SysProc_DialOutAlarms(SysProc_DialOutAlarms src) : base(src) { }

		/// <summary>
		/// Copy method to return a polymorphic clone of this instance.
		/// </summary>
		public override SysProcBase Clone()
		{
			// The copy constructor keeps the runtime type, so a caller holding a SysProcBase gets
			// back a SysProc_DialOutAlarms.
			return new SysProc_DialOutAlarms(this);
		}

		/// <summary>
		/// As required by the base class, must override Hashcode which
		/// is simply a wrapper around the base class function.
		/// </summary>
		public override int GetHashCode()
		{
			// Must stay in step with operator== and Equals, which also compare through the base
			// class, so that equal instances give equal hash codes.
			return BaseHashCode();
		}

		/// <summary>
		/// Equivalence operator.
		/// </summary>
		public static bool operator ==(SysProc_DialOutAlarms a, SysProc_DialOutAlarms b)
		{
			// Operators are chosen by static type, so comparing two instances through SysProcBase
			// references does not call this overload.
			return SysProcBase.BaseAreEqual(a, b);
		}

		/// <summary>
		/// Equivalence operator.
		/// </summary>
		public static bool operator !=(SysProc_DialOutAlarms a, SysProc_DialOutAlarms b)
		{
			// Defined as the negation of == so the two operators can never disagree.
			return !(a == b);
		}

		/// <summary>
		/// Equals method, as required when operator== is overridden.
		/// </summary>
		public override bool Equals(object obj)
		{
			// The is check is false for null and for any other SysProcBase subclass, so those
			// return false without reaching the base comparison.
			if (!(obj is SysProc_DialOutAlarms))
				return false;
			return (this == (SysProc_DialOutAlarms)obj);
		}

		/// <summary>
		/// Compares to determine equality between physical and virtual instances.
		/// </summary>
		/// <param name="obj"> The other instance to compare.  Assumed to be virtual (or test) instance. </param>
		public override bool Equals_PhysicalVsVirtual(object obj)
		{
			// Same type check as Equals: an instance of a different subclass never matches here,
			// whatever its files hold.
			if (!(obj is SysProc_DialOutAlarms))
				return false;
			return (SysProcBase.BasesEqual_PhysicalVsVirtual(this, (SysProc_DialOutAlarms)obj));
		}


		#region Config Section Accessors

		/// <summary>
		/// Get/Set the equation number for the event controlling dial out
		/// </summary>
		public int EQU_EquationNumber
		{
			// Every accessor follows one rule. The getter passes true, so reading from a missing
			// section is an error. The setter passes false, so writing does not fail on a missing
			// section.
			get { return GetConfigSection<SysProcSection_EQU>(true).EquationNumber; }
			set { GetConfigSection<SysProcSection_EQU>(false).EquationNumber = value; }
		}

		/// <summary>
		/// Get/Set the condition/trigger that controls dial out.
		/// </summary>
		public string EQU_ConditionID
		{
			get { return GetConfigSection<SysProcSection_EQU>(true).ConditionID; }
			set { GetConfigSection<SysProcSection_EQU>(false).ConditionID = value; }
		}

		/// <summary>
		/// Get/Set whether the dial out process is active.
		/// </summary>
		public string EQU_EvalActive
		{
			get { return GetConfigSection<SysProcSection_EQU>(true).EvalActive; }
			set { GetConfigSection<SysProcSection_EQU>(false).EvalActive = value; }
		}

		/// <summary>
		/// Get/Set how dialout should operate when Omega is restarted.
		/// </summary>
		public string EQU_EvalRestart
		{
			get { return GetConfigSection<SysProcSection_EQU>(true).EvalRestart; }
			set { GetConfigSection<SysProcSection_EQU>(false).EvalRestart = value; }
		}

		/// <summary>
		/// Checks whether this section is used.  Does not throw exception.
		/// </summary>
		public bool HasCND
		{
			// Reading any CND_ property on a config without !CND is an error, so callers and
			// ChangeSPAIfMatch test this first. The default config file does include !CND.
			get { return configFile_.ContainsKey("!CND"); }
		}

		/// <summary>
		/// Get/Set the id of the condition eq ("A" vs "B" vs "C" etc.)
		/// </summary>
		public string CND_ConditionID
		{
			get { return GetConfigSection<SysProcSection_CND>(true).ConditionID; }
			set { GetConfigSection<SysProcSection_CND>(false).ConditionID = value; }
		}

		/// <summary>
		/// Get/Set the operator of the condition
		/// </summary>
		public string CND_Operator
		{
			get { return GetConfigSection<SysProcSection_CND>(true).Operator; }
			set { GetConfigSection<SysProcSection_CND>(false).Operator = value; }
		}

		/// <summary>
		/// Get/Set the Level SPA
		/// </summary>
		public SysProcAddress CND_LevelSPA
		{
			get { return GetConfigSection<SysProcSection_CND>(true).LevelSPA; }
			set { GetConfigSection<SysProcSection_CND>(false).LevelSPA = value; }
		}

		/// <summary>
		/// Get/Set the AlarmLevel Data Size
		/// </summary>
		public int CND_AlarmLevelDataSize
		{
			get { return GetConfigSection<SysProcSection_CND>(true).AlarmLevelDataSize; }
			set { GetConfigSection<SysProcSection_CND>(false).AlarmLevelDataSize = value; }
		}

		/// <summary>
		/// Get/Set the AlarmLevel Data Value
		/// </summary>
		public double CND_AlarmLevelDataValue
		{
			get { return GetConfigSection<SysProcSection_CND>(true).AlarmLevelDataValue; }
			set { GetConfigSection<SysProcSection_CND>(false).AlarmLevelDataValue = value; }
		}

		/// <summary>
		/// Get/Set the Hysteresis Data Size
		/// </summary>
		public int CND_HysteresisDataSize
		{
			get { return GetConfigSection<SysProcSection_CND>(true).HysteresisDataSize; }
			set { GetConfigSection<SysProcSection_CND>(false).HysteresisDataSize = value; }
		}

		/// <summary>
		/// Get/Set the Hysteresis Data Value
		/// </summary>
		public double CND_HysteresisDataValue
		{
			get { return GetConfigSection<SysProcSection_CND>(true).HysteresisDataValue; }
			set { GetConfigSection<SysProcSection_CND>(false).HysteresisDataValue = value; }
		}

		/// <summary>
		/// Get/Set the amount of time to wait before verifying that the
		/// condition is still true to activate the dialout output. Units: secs
		/// </summary>
		public int CND_Timeout
		{
			get { return GetConfigSection<SysProcSection_CND>(true).Timeout; }
			set { GetConfigSection<SysProcSection_CND>(false).Timeout = value; }
		}

		/// <summary>
		/// Get/Set the identifier
		/// </summary>
		public int PGR_Identifier
		{
			get { return GetConfigSection<SysProcSection_PGR>(true).Identifier; }
			set { GetConfigSection<SysProcSection_PGR>(false).Identifier = value; }
		}

		/// <summary>
		/// Get/Set the label
		/// </summary>
		public string PGR_Label
		{
			get { return GetConfigSection<SysProcSection_PGR>(true).Label; }
			set { GetConfigSection<SysProcSection_PGR>(false).Label = value; }
		}

		/// <summary>
		/// Get/Set the retry time
		/// </summary>
		public int PGR_RetryTime
		{
			get { return GetConfigSection<SysProcSection_PGR>(true).RetryTime; }
			set { GetConfigSection<SysProcSection_PGR>(false).RetryTime = value; }
		}

		/// <summary>
		/// Get/Set the retry count
		/// </summary>
		public int PGR_RetryCount
		{
			get { return GetConfigSection<SysProcSection_PGR>(true).RetryCount; }
			set { GetConfigSection<SysProcSection_PGR>(false).RetryCount = value; }
		}

		/// <summary>
		/// Get/Set the entire list of pagers.
		/// </summary>
		public ModifiedList<Pager> PGR_Pagers
		{
			get { return GetConfigSection<SysProcSection_PGR>(true).Pagers; }
			set { GetConfigSection<SysProcSection_PGR>(false).Pagers = value; }
		}

		/// <summary>
		/// Get/Set the alarm equation number
		/// </summary>
		public int ALM_EquationID
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).EquationID; }
			set { GetConfigSection<SysProcSection_ALM>(false).EquationID = value; }
		}

		public string ALM_Label
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).Label; }
			set { GetConfigSection<SysProcSection_ALM>(false).Label = value; }
		}

		/// <summary>
		/// Get/Set the alarm
		/// </summary>
		public string ALM_AlarmType
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).AlarmType; }
			set { GetConfigSection<SysProcSection_ALM>(false).AlarmType = value; }
		}

		/// <summary>
		/// Get/Set the notify scope
		/// </summary>
		public string ALM_NotifyScope
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).NotifyScope; }
			set { GetConfigSection<SysProcSection_ALM>(false).NotifyScope = value; }
		}

		/// <summary>
		/// Get/Set the notify priority (G or L)
		/// </summary>
		public string ALM_NotifyPriority
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).NotifyPriority; }
			set { GetConfigSection<SysProcSection_ALM>(false).NotifyPriority = value; }
		}

		/// <summary>
		/// Get/Set the pager process number
		/// </summary>
		public int ALM_PagerProcNumber
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).PagerProcNumber; }
			set { GetConfigSection<SysProcSection_ALM>(false).PagerProcNumber = value; }
		}

		/// <summary>
		/// Get/Set the type
		/// </summary>
		public string ALM_Type
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).Type; }
			set { GetConfigSection<SysProcSection_ALM>(false).Type = value; }
		}
		
		/// <summary>
		/// Get/Set the message
		/// </summary>
		public string ALM_Message
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).Message; }
			set { GetConfigSection<SysProcSection_ALM>(false).Message = value; }
		}

		/// <summary>
		/// Get/Set the equation number
		/// </summary>
		public int ALM_EquationNumber
		{
			get { return GetConfigSection<SysProcSection_ALM>(true).EquationNumber; }
			set { GetConfigSection<SysProcSection_ALM>(false).EquationNumber = value; }
		}
		#endregion


		#region NTFY related functions

		/// <summary>
		/// Check that n is in the proper range for the config file index
		/// </summary>
		/// <param name="n"> index to check for range </param> 
		private void CheckNotifyRange(int n)
		{
			// The four allowed indexes match the !NTFY_1 to !NTFY_4 sections named in
			// ValidateConfigFile and the four NTFY section types used below.
			if (n < 1 || n > 4) throw new ArgumentOutOfRangeException("n", n, "The selected notify section must be between 1 and 4");
		}

		/// <summary>
		/// Remove the NTFY section at index n
		/// </summary>
		/// <param name="n">index to remove</param> 
		public void RemoveNotify(int n)
		{
			CheckNotifyRange(n);
			// The section key is built from the index, so n = 3 removes "!NTFY_3". The range check
			// runs first, so an index outside 1 to 4 throws instead of being ignored.
			configFile_.Remove("!NTFY_" + n);
		}

		/// <summary>
		/// Check if the section NTFY_n exists (does not throw exception).
		/// </summary>
		/// <param name="n">index to check</param> 
		/// <returns>whether the section exists</returns>
		public bool HasNotify(int n)
		{
			// Because the range check comes first, n outside 1 to 4 throws rather than returning
			// false.
			CheckNotifyRange(n);
			return configFile_.ContainsKey("!NTFY_" + n);
		}

		/// <summary>
		/// Return a SysProcSection_NTFY representing the item at index n.  Throws exception if it
		/// cannot find such an index; otherwise, the main NTFY accessors will throw exceptions as well.
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <returns>SysProcSection_NTFY representing section NTFY_n</returns>
		public SysProcSection_NTFY GetNotifySection(int n, bool missingIsError = true)
		{
			CheckNotifyRange(n);
			if(n == 1)
				return GetConfigSection<SysProcSection_NTFY_1>(missingIsError);
			if (n == 2)
				return GetConfigSection<SysProcSection_NTFY_2>(missingIsError);
			if (n == 3)
				return GetConfigSection<SysProcSection_NTFY_3>(missingIsError);
			// Only n = 4 reaches this line, since CheckNotifyRange has already rejected anything
			// outside 1 to 4.
			return GetConfigSection<SysProcSection_NTFY_4>(missingIsError);
		}

		/// <summary>
		/// Set the section NTFY_n to have information found in ntfy.  Throws exception if it
		/// cannot find such an index; otherwise, the main NTFY setters will throw exceptions as well.
		/// </summary>
		/// <param name="n">index of NTFY section to update.</param> 
		/// <param name="ntfy">object containing new information</param> 
		public void SetNotifySection(int n, SysProcSection_NTFY ntfy)
		{
			CheckNotifyRange(n);
			// Writing passes false, so a missing NTFY_n section is not an error here. The casts
			// give every branch of the conditional the common base type SysProcSection_NTFY.
			var section_n = (n == 1) ? GetConfigSection<SysProcSection_NTFY_1>(false) :
				(n == 2) ? (SysProcSection_NTFY)GetConfigSection<SysProcSection_NTFY_2>(false)
				: (n == 3) ? (SysProcSection_NTFY)GetConfigSection<SysProcSection_NTFY_3>(false)
				: (SysProcSection_NTFY)GetConfigSection<SysProcSection_NTFY_4>(false);
			// Only these six fields are copied. A field added to SysProcSection_NTFY must be added
			// here as well, or SetNotifySection leaves it at its old value in section n.
			section_n.NotifyMethod = ntfy.NotifyMethod;
			section_n.NotifyCtrl = ntfy.NotifyCtrl;
			section_n.TAPContacts = ntfy.TAPContacts;
			section_n.PGRContacts = ntfy.PGRContacts;
			section_n.SvrGroup = ntfy.SvrGroup;
			section_n.SMSContacts = ntfy.SMSContacts;
		}

		/// <summary>
		/// Get the notify control from the notification section of index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		public NotifyCtrl GetNotifyCtrl(int n)
		{
			// Getters pass true, so a missing section is an error. Setters pass false. This is the
			// same split as the section accessors above.
			return GetNotifySection(n, true).NotifyCtrl;
		}

		/// <summary>
		/// Set notifyCtrl in the notification section at index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <param name="notifyCtrl">new notifycontrol</param> 
		public void SetNotifyCtrl(int n, NotifyCtrl notifyCtrl)
		{
			GetNotifySection(n, false).NotifyCtrl = notifyCtrl;
		}

		/// <summary>
		/// Get the notify method from the notification section of index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		public string GetNotifyMethod(int n)
		{
			return GetNotifySection(n, true).NotifyMethod;
		}

		/// <summary>
		/// Set notifymethod in the notification section at index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <param name="notifyMethod">new notify method</param> 
		public void SetNotifyMethod(int n, string notifyMethod)
		{
			GetNotifySection(n, false).NotifyMethod = notifyMethod;
		}

		/// <summary>
		/// Get a list of TAP Contacts from the notification section of index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		public ModifiedList<TAPContact> GetTAPContacts(int n)
		{
			return GetNotifySection(n, true).TAPContacts;
		}

		/// <summary>
		/// Set tapContacts in the notification section at index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <param name="tapContacts">new tap contacts</param> 
		public void SetTAPContacts(int n, ModifiedList<TAPContact> tapContacts)
		{
			GetNotifySection(n, false).TAPContacts = tapContacts;
		}

		/// <summary>
		/// Get a list of PGR Contacts from the notification section of index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		public ModifiedList<PgrContact> GetPGRContacts(int n)
		{
			return GetNotifySection(n, true).PGRContacts;
		}

		/// <summary>
		/// Set pgrContacts in the notification section at index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <param name="pgrContacts">new pgr contacts</param> 
		public void SetPGRContacts(int n, ModifiedList<PgrContact> pgrContacts)
		{
			GetNotifySection(n, false).PGRContacts = pgrContacts;
		}

		/// <summary>
		/// Get the server group number from the notification section of index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		public int GetSvrGroup(int n)
		{
			return GetNotifySection(n, true).SvrGroup;
		}

		/// <summary>
		/// Set svrGroup in the notification section at index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <param name="svrGroup">new server group</param> 
		public void SetSvrGroup(int n, int svrGroup)
		{
			GetNotifySection(n, false).SvrGroup = svrGroup;
		}

		/// <summary>
		/// Get a list of SMS Contacts from the notification section of index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		public ModifiedList<string> GetSMSContacts(int n)
		{
			return GetNotifySection(n, true).SMSContacts;
		}

		/// <summary>
		/// Set smsContacts in the notification section at index n
		/// </summary>
		/// <param name="n">index of notification section</param> 
		/// <param name="smsContacts">new sms contacts</param> 
		public void SetSMSContacts(int n, ModifiedList<string> smsContacts)
		{
			GetNotifySection(n, false).SMSContacts = smsContacts;
		}

		#endregion NTFY related functions


		#region ALRM related functions

		/// <summary>
		/// Check that n is in the proper range for the config file index
		/// </summary>
		/// <param name="n">index to check for range</param> 
		private void CheckAlarmRange(int n)
		{
			// Same range as the notify sections. 1 to 4 matches !ALRM_1 to !ALRM_4 in
			// ValidateConfigFile.
			if (n < 1 || n > 4) throw new ArgumentOutOfRangeException("n", n, "The selected alarm section must be between 1 and 4");
		}

		/// <summary>
		/// Remove ALRM_n from the config file.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		public void RemoveAlarm(int n)
		{
			CheckAlarmRange(n);
			configFile_.Remove("!ALRM_" + n);
		}

		/// <summary>
		/// Check if ALRM_n is a section in the config file.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <returns>whether the section exists</returns>
		public bool HasAlarm(int n)
		{
			CheckAlarmRange(n);
			return configFile_.ContainsKey("!ALRM_" + n);
		}

		/// <summary>
		/// Return a SysProcSection_ALRM representing the item at index n.  Throws exception if it
		/// cannot find such an index; otherwise, the main alarm accessors will throw exceptions as well.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <returns>SysProcSection_ALRM representing section ALRM_n</returns>
		public SysProcSection_ALRM GetAlarmSection(int n, bool missingIsError = true)
		{
			CheckAlarmRange(n);
			if (n == 1)
				return GetConfigSection<SysProcSection_ALRM_1>(missingIsError);
			if (n == 2)
				return GetConfigSection<SysProcSection_ALRM_2>(missingIsError);
			if (n == 3)
				return GetConfigSection<SysProcSection_ALRM_3>(missingIsError);
			// Only n = 4 reaches here after CheckAlarmRange.
			return GetConfigSection<SysProcSection_ALRM_4>(missingIsError);
		}

		/// <summary>
		/// Set the section ALRM_n to have information found in alrm.  Throws exception if it
		/// cannot find such an index; otherwise, the main alarm setters will throw exceptions as well.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <param name="alrm">alarm containing new data</param> 
		public void SetAlarmSection(int n, SysProcSection_ALRM alrm)
		{
			CheckAlarmRange(n);
			// Same pattern as SetNotifySection. It passes false for a missing section and casts so
			// every branch has the type SysProcSection_ALRM.
			var section_n = (n == 1) ? GetConfigSection<SysProcSection_ALRM_1>(false) :
				(n == 2) ? (SysProcSection_ALRM)GetConfigSection<SysProcSection_ALRM_2>(false)
				: (n == 3) ? (SysProcSection_ALRM)GetConfigSection<SysProcSection_ALRM_3>(false)
				: (SysProcSection_ALRM)GetConfigSection<SysProcSection_ALRM_4>(false);
			// Only these four fields are copied. A field added to SysProcSection_ALRM must be
			// added here too, or SetAlarmSection will not carry it over.
			section_n.TriggerQualifier = alrm.TriggerQualifier;
			section_n.TrigID = alrm.TrigID;
			section_n.NotifyID = alrm.NotifyID;
			section_n.AlarmMsg = alrm.AlarmMsg;
		}

		/// <summary>
		/// Get the trigger qualifier from the Alarm section (ALRM_n)
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <returns> the trigger qualifier </returns>
		public SysProcAddress GetTriggerQualifier(int n)
		{
			return GetAlarmSection(n, true).TriggerQualifier;
		}

		/// <summary>
		/// Set triggerQualifier in the section ALRM_n.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <param name="triggerQualifier">new trigger qualifier</param> 
		public void SetTriggerQualifier(int n, SysProcAddress triggerQualifier)
		{
			GetAlarmSection(n, false).TriggerQualifier = triggerQualifier;
		}

		/// <summary>
		/// Get the trigger ID from the Alarm section (ALRM_n)
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <returns> the trigger id </returns>
		public int GetTrigID(int n)
		{
			return GetAlarmSection(n, true).TrigID;
		}

		/// <summary>
		/// Set trigId in the section ALRM_n.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <param name="trigID"> new trigger id </param> 
		public void SetTrigID(int n, int trigID)
		{
			GetAlarmSection(n, false).TrigID = trigID;
		}

		/// <summary>
		/// Get the notify id from the Alarm section (ALRM_n)
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <returns> the notify id </returns>
		public int GetNotifyID(int n)
		{
			return GetAlarmSection(n, true).NotifyID;
		}

		/// <summary>
		/// Set notify id in the section ALRM_n.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <param name="notifyID"> new notify id</param> 
		public void SetNotifyID(int n, int notifyID)
		{
			GetAlarmSection(n, false).NotifyID = notifyID;
		}

		/// <summary>
		/// Get the alarm message from the Alarm section (ALRM_n)
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <returns> the alarm message </returns>
		public string GetAlarmMsg(int n)
		{
			return GetAlarmSection(n, true).AlarmMsg;
		}

		/// <summary>
		/// Set alarm message in the section ALRM_n.
		/// </summary>
		/// <param name="n">index of alarm</param> 
		/// <param name="alarmMsg">new alarm message</param> 
		public void SetAlarmMsg(int n, string alarmMsg)
		{
			GetAlarmSection(n, false).AlarmMsg = alarmMsg;
		}
		#endregion ALRM related functions

		/// <summary>
		/// The base call retargets the addresses the base class knows about. The CND level address
		/// exists only in this type, so it is handled here. Without the HasCND guard, the
		/// CND_LevelSPA getter would look up a missing section with missingIsError set to true.
		/// </summary>
		public override void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA, bool changeAuxData)
		{
			base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
			if (HasCND)
			{
				SysProcAddress levelSPA = CND_LevelSPA;
				// A property cannot be passed by ref, so the address is copied into a local,
				// updated, and written back through the setter on the next line.
				ChangeSPAIfMatch(ref levelSPA, srcSPA, destSPA);
				CND_LevelSPA = levelSPA;
			}
		}

		/// <summary>
		/// Returns the localized name of the System Process type
		/// </summary>
		public override string SysProcName
		{
			// Only the default label "Alarm" set by DefaultConfigFile is translated. A label
			// changed in the SPN section is returned as it is.
			get
			{
				// Because the EnglishSysProcName is derived based on the SPN Label in the config file, it can't be localized
				// through FLResources project.  So here we check if the English and return the translated text.
				if (EnglishSysProcName != "Alarm")
					return EnglishSysProcName;

				FLResourceManager resMngr = new FLResourceManager();
				String sysProcNameTr = resMngr.GetString("0_1_0_15143");
				// A null or empty lookup result falls back to the English name, so a missing
				// translation never yields an empty name.
				return string.IsNullOrEmpty(sysProcNameTr) ? EnglishSysProcName : sysProcNameTr;
			}
		}

		/// <summary>
		/// Validate the config file.
		/// </summary>
		protected override void ValidateConfigFile()
		{
			ValidateSysProcFile val = new ValidateSysProcFile(configFile_);
			// SPN is the only required section. End is what rejects every section in the calib
			// file, where none are listed. So a section type added to this class must be named
			// here, or the config file will not validate.
			val.Required("!SPN");
			val.Optional("!PGR", "!CND", "!EQU", "!ALM", "!NTFY_1", "!NTFY_2", "!NTFY_3", "!NTFY_4", "!ALRM_1", "!ALRM_2", "!ALRM_3", "!ALRM_4");
			val.End();
		}

		/// <summary>
		/// Validate the calib file.
		/// </summary>
		protected override void ValidateCalibFile()
		{
			ValidateSysProcFile val = new ValidateSysProcFile(calibFile_);
			val.End();		// no sections allowed in calib file.
		}

		/// <summary>
		/// Validate the aux file.
		/// </summary>
		protected override void ValidateAuxDataFile()
		{
			ValidateSysProcFile val = new ValidateSysProcFile(auxDataFile_);
			// All four aux sections are optional, so an aux file with none of them passes.
			val.Optional("!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!CKSUM");
			val.End();
		}

		/// <summary>
		/// Get a default string for the configuration file.
		/// </summary>
		public override string DefaultConfigFile
		{
			get
			{
				// these are the bare minimal necessary settings and some attempt at providing mostly-oft-used values in its place.
				ModifiedList<Pager> defaultPagers = new ModifiedList<Pager>();
				defaultPagers.Add(new Pager("", "", "7E1", "", ""));
				defaultPagers.Add(new Pager("", "", "7E1", "", ""));
				defaultPagers.Add(new Pager("", "", "7E1", "", ""));
				defaultPagers.Add(new Pager("", "", "7E1", "", ""));
				defaultPagers.Add(new Pager("", "", "7E1", "", ""));
				// The default holds SPN, PGR, CND, EQU and ALM but no NTFY or ALRM sections, so
				// HasNotify and HasAlarm are false for every index on a default instance. The CND
				// timeout of 900 seconds means a 15 minute wait before the condition is checked
				// again.
				return new SysProcSection_SPN("Alarm").ToString() +
					new SysProcSection_PGR(0, "Pager List", 10, 5, defaultPagers).ToString() +
					new SysProcSection_CND("A", ">=", new SysProcAddress(), 8, 0.5, "Hyst", 8, 0.05, 900).ToString() +
					new SysProcSection_EQU(0, "A=", "Auto", "Auto").ToString() +
					new SysProcSection_ALM(0, "Alarm", "A", "G", "S", 0, "Txt", "", 0).ToString();
			}
		}

		/// <summary>
		/// Get a default string for the calibration file.
		/// </summary>
		public override string DefaultCalibFile
		{
			get
			{
				// An empty calib file matches ValidateCalibFile, which allows no sections.
				return "";
			}
		}
	}
}
