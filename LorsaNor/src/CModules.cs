/*
 * Looks up and edits sites, units, devices, modules and data sets through the inherited
 * connection. It reads in three ways: table wrapper classes (Site, Unit, Module, Device) queried
 * with QueryProperties, lookups on conn.Cache, and raw SQL built by joining strings. Many public
 * methods catch exceptions, log them, store an ENUM_ERR_EX code in m_eError and return false, so
 * callers check the result and then call GetError. Others index the first read result and throw
 * when nothing matches. The site and module write paths also rename the site's tree node and
 * primary device names when a name changes, and the create paths add nodes under the "Sites" node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace LorsaNor
{
	public class CModules : DataAccessBase
	{
		/// <summary>
		/// Holds the code from the last failure that recorded one. No method clears it on success,
		/// so it is only meaningful right after a call that returned false.
		/// </summary>
		private ENUM_ERR_EX m_eError;

		//構築
		public CModules(IDatabaseConnection conn) : base(conn)
		{
		}

		//エラー取得
		public ENUM_ERR_EX GetError()
		{
			return m_eError;
		}

		//サイト存在チェック
		public bool IsSiteExists(IDatabaseTransaction trans, SiteID id)
		{
			// A count of one or more matching Site rows means the site exists.
			return (new Site(conn)).Count(trans, new QueryProperties(QueryProperty.ID, id)) > 0;
		}

		//サイト名・機器型式・機器シリアル取得
		public bool GetSiteDef(IDatabaseTransaction trans, SiteID nSiteID, ref CSiteDefEx cSiteDef)
		{
			bool bRetVal = false;
			try
			{
				// Joins Sites, Units and Devices on their IDs, splicing the ID's ToString text
				// into the SQL. A site with no unit, or a unit with no device, yields no row.
				using (IDataReader reader = conn.CreateSQLCommand("SELECT " +
					"Sites.Description, " +
					"Devices.ModelNumber, " +
					"Devices.SerialNumber " +
					"FROM Sites, Units, Devices " +
					"WHERE Sites.ID = " + nSiteID.ToString() + " " +
					"AND Sites.ID = Units.SiteID " +
					"AND Units.ID = Devices.UnitID").ExecuteReader(trans))
				{
					// Only the first joined row is read, so for a site with several units the
					// first device row returned wins.
					if (reader.Read())
					{
						cSiteDef.m_strSiteName = Convert.ToString(reader["Description"]);
						cSiteDef.m_strModelNumber = Convert.ToString(reader["ModelNumber"]);
						cSiteDef.m_strSerialNumber = Convert.ToString(reader["SerialNumber"]);
						bRetVal = true;
					}
					else
					{
						// No joined row is reported as a missing site, even when the site row
						// itself exists but has no unit or device.
						m_eError = ENUM_ERR_EX.ERR_DM_SITE_NOT_FOUND;
						Utility.Logger.LogError("ERR_DM_SITE_NOT_FOUND");
					}
				}
			}
			catch (System.Exception exc)
			{
				// Database errors get a different code from "not found", and cSiteDef keeps
				// whatever fields were not yet assigned.
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}
			return bRetVal;
		}

		// this function also sets the number of units of a site for a particular unit type
		private void SiteContents(IDatabaseTransaction trans, SiteID siteID, out int num_pre_omega, out int num_omega, out int num_field_wizard, out int num_mgd, out int num_cm, out int num_4800)
		{
			// The outputs are zeroed first because they are out parameters. If the cache throws
			// KeyNotFoundException part way through, the counts gathered so far are returned as
			// they are.
			num_pre_omega = 0;
			num_omega = 0;
			num_field_wizard = 0;
			num_mgd = 0;
			num_cm = 0;
			num_4800 = 0;

			try
			{
				foreach (UnitDef unitDef in conn.Cache.GetUnitsBySiteID(trans, siteID))
				{
					// A model name is only looked up for MODULE units; other units keep "" so the
					// model tests below never match them.
					string strModelName = "";
					if (unitDef.unitPointer.UnitType == UNIT_TYPE.MODULE)
					{
						strModelName = conn.Cache.GetModuleByModuleID(trans, (ModuleID)unitDef.unitPointer).m_strModelNumber;
					}

					if (unitDef.unitPointer.UnitType == UNIT_TYPE.DEVICE)
					{
						num_pre_omega++;
					}

					if (unitDef.unitPointer.UnitType == UNIT_TYPE.CMDEVICE)
					{
						num_cm++;
					}

					// The counts overlap and are not exclusive. With units DEVICE, MODULE "2101"
					// and MODULE "4800", the results are pre_omega 1, field_wizard 1, omega 1 and
					// 4800 1, because a 4800 module is also counted as omega.
					if (unitDef.unitPointer.UnitType == UNIT_TYPE.FIELD_WIZARD || strModelName == "2101")
					{
						num_field_wizard++;
					}

					if (unitDef.unitPointer.UnitType == UNIT_TYPE.MGD)
					{
						num_mgd++;
					}

					// have to make sure this is not a field wizard or 2101
					if (unitDef.unitPointer.UnitType == UNIT_TYPE.MODULE && strModelName != "2101")
					{
						num_omega++;
					}

					// have to make sure that this is a 4800 module
					if (unitDef.unitPointer.UnitType == UNIT_TYPE.MODULE && strModelName == "4800")
					{
						num_4800++;
					}
				}
			}
			catch (KeyNotFoundException)
			{
				
			}
		}
		
		//オメガサイト存在チェック
		public bool IsOmegaOrFieldSite(IDatabaseTransaction trans, int nType, SiteID nSiteID)
		{
			int num_pre_omega, num_omega, num_field_wizard, num_mgd, num_cm, num_4800;
            
			SiteContents(trans, nSiteID, out num_pre_omega, out num_omega,
				out num_field_wizard, out num_mgd, out  num_cm, out num_4800);
			// nType selects the count: 0 for pre-omega devices, 1 for omega modules, 2 for field
			// wizards (including model 2101 modules). Any other value returns false.
			if (nType == 0 && num_pre_omega > 0)
				return true;
			if (nType == 1 && num_omega > 0)
				return true;

			if ((nType == 2) && (num_field_wizard > 0))
				return true;

			return false;
		}

		//4800サイト存在チェック
		public bool Is4800Site(IDatabaseTransaction trans, SiteID nSiteID)
		{
			int num_pre_omega, num_omega, num_field_wizard, num_mgd, num_cm, num_4800;

			SiteContents(trans, nSiteID,
				out num_pre_omega, out num_omega,
				out num_field_wizard, out num_mgd, out num_cm, out num_4800);

			// True when at least one MODULE unit has model number "4800"; such a site also passes
			// the nType 1 omega check.
			return num_4800 > 0;
		}

		//MGDサイト存在チェック
		public bool IsMGDSite(IDatabaseTransaction trans, int nType, SiteID nSiteID)
		{
			int num_pre_omega, num_omega, num_field_wizard, num_mgd, num_cm, num_4800;

			SiteContents(trans, nSiteID, 
				out num_pre_omega, out num_omega, 
				out num_field_wizard, out num_mgd, out  num_cm, out num_4800);

			// True when the site has at least one MGD unit.
			return num_mgd > 0;
		}

		//CMサイト存在チェック
		public bool IsCMSite(IDatabaseTransaction trans, int nType, SiteID nSiteID)
		{
			int num_pre_omega, num_omega, num_field_wizard, num_mgd, num_cm, num_4800;

			SiteContents(trans, nSiteID, 
				out num_pre_omega, out num_omega, 
				out num_field_wizard, out num_mgd, out num_cm, out num_4800);

			// True when the site has at least one CMDEVICE unit.
			return num_cm > 0;
		}

		//オメガサイトの設定変更
		public bool SetOmegaSiteData(IDatabaseTransaction trans, SiteDef cSiteData, bool logError)
		{
			try
			{
				Site tblSite = new Site(conn);
				// The site row is re-read so the stored description can be compared with the new
				// one.
				SiteDef[] sites = tblSite.Read(trans, new QueryProperties(QueryProperty.ID, cSiteData.id));
				// Zero or several matches return false without setting m_eError or logging.
				if (sites.GetLength(0) != 1)
					return false;

				// The name test decides whether the node tree and primary device names are touched
				// at all; an unchanged description only updates the site row.
				bool bNameChanged = sites[0].description != cSiteData.description;
				
				if (bNameChanged)
				{
					Node node = new Node(conn);
					QueryProperties queryProperties = new QueryProperties();
					queryProperties.Add(QueryProperty.POINTER, cSiteData.id);
					queryProperties.Add(QueryProperty.TYPE, Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SITE));
					// Finds the site's tree node by its pointer and the site node type. Only the
					// first match is renamed, and a site without a node is still updated.
					NodeDef[] nodeDefs = node.Read(trans, queryProperties);
					if (nodeDefs.Length > 0)
					{
						NodeDef nodeDef = nodeDefs[0];
						nodeDef.Name = cSiteData.description;
						node.Update(trans, nodeDef);
					}
				}

				// The site row is written after the node rename and before the primary device
				// rename, all under the same trans.
				tblSite.Update(trans, cSiteData);

				if (bNameChanged)
				{
					CPrimaryDevices pDev = new CPrimaryDevices(conn);
					pDev.SetPrimaryDeviceNameOnSiteID(trans, cSiteData.id, cSiteData.description, logError);
				}

				return true;
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
				return false;
			}
		}

		//サイトIDからデバイスIDを取得
		public bool GetDeviceIDAndUnitIDOnSiteID(IDatabaseTransaction trans, SiteID nSiteID, ref DeviceID deviceID, ref UnitID unitID)
		{
			bool bRetVal = false;
			try
			{
				// Starts as -999 and stays there when Devices has no row for the unit but the sys
				// proc reports the device as present. Either way the result is not positive, so
				// the call fails.
				DeviceID OneDeviceID = new DeviceID(-999);
				// Only the first unit the cache returns for the site is used. No units gives
				// UnitID 0, and the method returns false without setting an error.
				List<UnitDef> units = conn.Cache.GetUnitsBySiteID(trans, nSiteID);
				if (units.Count > 0)
				{
					unitID = units[0].id;
				}
				else
				{
					unitID = new UnitID(0);
				}

				if (unitID.IDValue > 0)
				{
					// ExecuteScalar gives null when no Devices row matches, and
					// Convert.ToInt64(null) is 0, which sends control to the sys proc check below.
					DeviceID tempDeviceID = new DeviceID(Convert.ToInt64(conn.CreateSQLCommand("SELECT ID FROM Devices WHERE UnitID = " + unitID.ToString()).ExecuteScalar(trans)));
					if (tempDeviceID.IDValue > 0)
					{
						OneDeviceID = tempDeviceID;
					}
					else
					{
						// Convert.ToBoolean(null) is false, so a missing tblSysProcs row is
						// treated like an absent device and yields DeviceID 0.
						bool flag = Convert.ToBoolean(conn.CreateSQLCommand("SELECT bIsPresent FROM tblSysProcs WHERE UnitID = " + unitID.ToString()).ExecuteScalar(trans));

						if (!flag)
						{
							Utility.Logger.LogError("GetDeviceIDAndUnitIDOnSiteID: device not present");
							OneDeviceID = new DeviceID(0);
						}
					}

					// deviceID is written even on failure, so the caller may receive 0 or -999
					// alongside a false result.
					deviceID = OneDeviceID;
					if (deviceID.IDValue <= 0)
					{
						m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
						Utility.Logger.LogError("ERR_DM_CANT_GET_SITE");
					}
					else {
						bRetVal = true;
					}
				}
			}
			catch (System.Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}
			return bRetVal;
		}

		//サイトIDからUnit取得
		public bool GetUnitPointerOnSiteID(IDatabaseTransaction trans, SiteID nSiteID, ref IUnitIDPointer unitPointer)
		{
			bool bRetVal = false;
			try
			{
				// Only the first Units row for the site is used. UnitType is read as a short and
				// cast to UNIT_TYPE to choose the kind of pointer the factory builds.
				using (IDataReader reader = conn.CreateSQLCommand("SELECT UnitPointer, UnitType FROM Units WHERE SiteID = " + nSiteID.ToString()).ExecuteReader(trans))
					if (reader.Read())
					{
						// No row returns false without setting m_eError.
						unitPointer = UnitIDFactory.CreateUnitPointer((UNIT_TYPE)Convert.ToInt16(reader["UnitType"]), Convert.ToInt64(reader["UnitPointer"]));
						bRetVal = true;
					}
			}
			catch (System.Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}
			return bRetVal;
		}

		//モジュールから情報を取得
		public bool GetModuleOnModuleID(IDatabaseTransaction trans, ModuleID nModuleID, ref ModuleDef md)
		{
			try
			{
				// An unknown ID (KeyNotFoundException) returns false silently, while other errors
				// are logged. m_eError is left unchanged in both cases.
				md = conn.Cache.GetModuleByModuleID(trans, nModuleID);
				return true;
			}
			catch (KeyNotFoundException)
			{
				return false;
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				return false;
			}
		}

		//ユニットから情報を取得
		public bool GetModuleOnUnitID(IDatabaseTransaction trans, UnitID nUnitID, ref ModuleDef md)
		{
			try
			{
				// Same contract as GetModuleOnModuleID, keyed by the unit instead of the module.
				md = conn.Cache.GetModuleByUnitID(trans, nUnitID);
				return true;
			}
			catch (KeyNotFoundException)
			{
				return false;
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				return false;
			}
		}

		// by module id
		public bool SetModuleOnModuleID(IDatabaseTransaction trans, ModuleID nModuleID, ref ModuleDef cModuleData, bool logError)
		{
			// There is no catch here, so exceptions from SetModule reach the caller unlogged; the
			// unit ID variant logs and then rethrows.
			return SetModule(trans, nModuleID, ref cModuleData, logError);
		}

		// by unit id
		public bool SetModuleOnUnitID(IDatabaseTransaction trans, UnitID nUnitID, ref ModuleDef cModuleData, bool logError)
		{
			try
			{
				return SetModule(trans, nUnitID, ref cModuleData, logError);
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				throw;
			}
		}

		/// <summary>
		/// Loads the stored module, then copies its module ID into the caller's data so Update
		/// targets the existing row. The ref lets the caller see that ID. It returns true or
		/// throws.
		/// </summary>
		private bool SetModule(IDatabaseTransaction trans, ModuleID nModuleID, ref ModuleDef cModuleData, bool logError)
		{
			ModuleDef oldModuleDef = new ModuleDef();
			GetModuleOnModuleID(trans, nModuleID, ref oldModuleDef);
			// The change test compares module names, the name the primary device is renamed to.
			bool bNameChanged = oldModuleDef.m_strModuleName != cModuleData.m_strModuleName;
			// The GetModuleOnModuleID result is not checked. If the lookup fails, oldModuleDef is
			// a fresh ModuleDef and its ID is what gets copied.
			cModuleData.m_nModuleID = oldModuleDef.m_nModuleID;
			(new Module(conn)).Update(trans, cModuleData);

			if (bNameChanged)
			{
				CPrimaryDevices pDev = new CPrimaryDevices(conn);
				// The primary device is renamed by the stored module's unit ID, not by anything
				// the caller supplied.
				pDev.SetPrimaryDeviceNameOnUnitID(trans, oldModuleDef.m_UnitID, cModuleData.m_strModuleName, logError);
			}

			return true;
		}

		/// <summary>
		/// The UnitID parameter, named nModuleID, is rewrapped as a new UnitID with the same
		/// IDValue for the lookup. The rest mirrors the module ID overload.
		/// </summary>
		private bool SetModule(IDatabaseTransaction trans, UnitID nModuleID, ref ModuleDef cModuleData, bool logError)
		{
			ModuleDef oldModuleDef = new ModuleDef();
			GetModuleOnUnitID(trans, new UnitID(nModuleID.IDValue), ref oldModuleDef);
			bool bNameChanged = oldModuleDef.m_strModuleName != cModuleData.m_strModuleName;
			cModuleData.m_nModuleID = oldModuleDef.m_nModuleID;
			(new Module(conn)).Update(trans, cModuleData);

			
			if (bNameChanged)
			{
				CPrimaryDevices pDev = new CPrimaryDevices(conn);
				pDev.SetPrimaryDeviceNameOnUnitID(trans, oldModuleDef.m_UnitID, cModuleData.m_strModuleName, logError);
			}
			 

			return true;
		}

		//モジュール名取得
		public string GetModuleNameOnModuleID(IDatabaseTransaction trans, ModuleID id)
		{
			// Indexes the first result, so an unknown module ID throws instead of returning an
			// empty name.
			return (new Module(conn)).Read(trans, new QueryProperties(QueryProperty.ID, id.IDValue))[0].m_strModuleName;
		}

		//モジュール名取得
		public string GetModuleNameOnUnitID(IDatabaseTransaction trans, UnitID id)
		{
			// Same as above but matched on the module's unit ID; the first matching module's name
			// is returned.
			return (new Module(conn)).Read(trans, new QueryProperties(QueryProperty.UNITID, id))[0].m_strModuleName;
		}

		//サイトIDからモジュール群を取得
		public ModuleDef[] GetAllModules(IDatabaseTransaction trans, SiteID siteID)
		{
			// For each cached module, every unit of the site is checked. A module matching a site
			// unit is added once per match, in the cache's module order. A KeyNotFoundException
			// yields an empty array.
			List<ModuleDef> modules = new List<ModuleDef>();
			try
			{
				List<UnitDef> units = conn.Cache.GetUnitsBySiteID(trans, siteID);
				ModuleDef[] allModules = conn.Cache.GetAllModules(trans);
				foreach (ModuleDef module in allModules)
				{
					foreach (UnitDef unit in units)
					{
						if (module.m_UnitID == unit.id)
						{
							modules.Add(module);
						}
					}
				}
			}
			catch (KeyNotFoundException)
			{
				
			}

			return modules.ToArray();
		}

		//データストアとタイムの対応を取得
		public CSiteDataStoreTimeDataArray GetAllSiteDataStoreTimes(IDatabaseTransaction trans, ref bool bSuccess)
		{
			// Returns one row per present module's unit that has a present data-storage sys proc
			// and a present RTC, RTC master or RTC slave sys proc, ordered by site name. A unit
			// with two qualifying time sys procs gives two rows.
			CSiteDataStoreTimeDataArray siteDataStoreTimes = new CSiteDataStoreTimeDataArray();

			bSuccess = true;

			try
			{
				ArrayList siteDataStoreTimeArr = new ArrayList();
				using (IDataReader reader = conn.CreateSQLCommand("SELECT " +
					"Sites.Description, " +
					"tblDataStore.uilSysProcID, " + 
					"tblTimeSysProc.uilSysProcID " +
					"FROM tblSysProcs tblDataStore, Sites, tblSysProcs tblTimeSysProc, Units, Modules " +
					"WHERE Units.SiteID = Sites.ID " +
					"and Modules.UnitID = Units.ID " +
					"and Modules.IsPresent = " + conn.FormatBoolean(true) + " " +
					"and Units.ID = tblDataStore.UnitID " +
					"and Units.ID = tblTimeSysProc.UnitID " +
					"and tblDataStore.eSysProcType = " + Convert.ToInt16(ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_DATA_STORAGE).ToString() + " " +
					"and tblDataStore.bIsPresent = " + conn.FormatBoolean(true) + " " +
					"and tblTimeSysProc.eSysProcType IN (" + Convert.ToInt16(ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RTC).ToString() + ", " +
					Convert.ToInt16(ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RTC_MASTER).ToString() + ", " +
					Convert.ToInt16(ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RTC_SLAVE).ToString() + ") " +
					"and tblTimeSysProc.bIsPresent = " + conn.FormatBoolean(true) + " " +
					"ORDER BY Sites.Description").ExecuteReader(trans))
				{
					// bSuccessを成功にしておきます
					// 実行時エラー(SQLの間違い等)発生時はfalseになります
					if (bSuccess)
					{
						// この時点で以降のはfalse
						bSuccess = false;
						// bSuccess is cleared before the loop and set again by each row, so a
						// query with no rows reports failure. In that case m_nCount and the array
						// keep their defaults and m_eError is not set.
						while(reader.Read())
						{
							CSiteDataStoreTimeDataEx siteDataStoreTime = new CSiteDataStoreTimeDataEx();
							siteDataStoreTime.m_strSiteName = Convert.ToString(reader["Description"]);
							// Columns 1 and 2 are read by position because both selected sys proc
							// columns are named uilSysProcID.
							siteDataStoreTime.m_nDataStoreID = reader.GetInt32(1);
							siteDataStoreTime.m_nTimeID = reader.GetInt32(2);
							siteDataStoreTimeArr.Add(siteDataStoreTime);
							// ここに来たときはtrue
							bSuccess = true;
						}
					}
				}
				if (bSuccess)
				{
					// With three rows read, m_nCount becomes 3 and the rows are copied in query
					// order into a new three-element array.
					int iCount = siteDataStoreTimeArr.Count;
					siteDataStoreTimes.m_nCount = iCount;
					siteDataStoreTimes.m_cSiteDataStoreTimeData = new CSiteDataStoreTimeDataEx[iCount];
					siteDataStoreTimeArr.CopyTo(siteDataStoreTimes.m_cSiteDataStoreTimeData);
				}
			}
			catch (System.Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
				bSuccess = false;
			}
			return siteDataStoreTimes;
		}

		//型番、シリアル番号から機器IDを取得
		public DeviceID GetDeviceID(IDatabaseTransaction trans, string strModelNumber, string strSerialNumber)
		{
			// Both serial and model must match. The first match's ID is returned, and no match
			// throws.
			QueryProperties queryProperties = new QueryProperties();
			queryProperties.Add(QueryProperty.SERIAL, strSerialNumber);
			queryProperties.Add(QueryProperty.MODEL, strModelNumber);

			return (new Device(conn)).Read(trans, queryProperties)[0].m_nDeviceID;
		}

		//機器IDから機器情報を取得
		public DeviceDef GetDevice(IDatabaseTransaction trans, DeviceID nDeviceID)
		{
			// Throws when no device has this ID.
			return (new Device(conn)).Read(trans, new QueryProperties(QueryProperty.ID, nDeviceID))[0];
		}

		//デバイス更新
		public void SetDevice(IDatabaseTransaction trans, DeviceDef d)
		{
			(new Device(conn)).Update(trans, d);
		}

		//機器IDから機器パスワードを取得
		public bool GetDevicePassword(IDatabaseTransaction trans, DeviceID nDeviceID, ref int nPassword)
		{
			// No catch here: database errors propagate, and a missing device returns false with
			// nPassword unchanged.
			using (IDataReader reader = conn.CreateSQLCommand("SELECT DevicePassword FROM Devices WHERE ID = " + nDeviceID.ToString()).ExecuteReader(trans))
				if (reader.Read())
				{
					nPassword = Convert.ToInt32(reader["DevicePassword"]);
					return true;
				}

			return false;
		}

		//モジュールIDからユニットIDを取得
		public UnitID GetUnitIDFromModuleID(IDatabaseTransaction trans, ModuleID nModuleID)
		{
			// Errors from the cache lookup, such as an unknown module ID, propagate to the caller.
			return conn.Cache.GetModuleByModuleID(trans, nModuleID).m_UnitID;
		}

		//サイトIDからユニットIDを取得
		public UnitID GetFirstUnitIDFromSiteID(IDatabaseTransaction trans, SiteID nSiteID)
		{
			// The "first" unit is whatever the Unit table read returns first. A site with no units
			// throws.
			return (new Unit(conn)).Read(trans, new QueryProperties(QueryProperty.SITEID, nSiteID))[0].id;
		}

		//デバイス作成
		public void CreateDevice(IDatabaseTransaction trans, SiteID nSiteID, ref DeviceDef d)
		{
			(new FLDCCreate(conn)).CreateDevice(trans, nSiteID, ref d);
		}

		//サイト、デバイス確保
		public bool MakeSiteDevicePair(IDatabaseTransaction trans, ref SiteDef cSiteData, ref DeviceDef cDeviceData, ref SiteID nSiteID, ref DeviceID nDeviceID)
		{
			// An existing site with this name is reused along with its first unit's device.
			// Otherwise a new site, its node under "Sites" and its device are created. In both
			// cases cSiteData and cDeviceData are then reloaded from storage.
			bool bRetVal = true;
			try
			{
				COmegaNode cNode = new COmegaNode(conn);

				if (this.GetSiteIDFromSiteName(trans, cSiteData.description, ref nSiteID))	// 該当するサイト名を持つIDを取得(ここでtrueの場合はサイトが存在している)
				{
					UnitID unitID = new UnitID(0);
					// On failure this returns false without setting bRetVal. The error code comes
					// from GetDeviceIDAndUnitIDOnSiteID.
					if (this.GetDeviceIDAndUnitIDOnSiteID(trans, nSiteID, ref nDeviceID, ref unitID))
					{
						//既存のサイトを使う
					}
					else
					{
						// サイトの存在確認で落ちた場合
						return false;
					}
				}
				else
				{
					// 存在しない場合はサイト作成
					nSiteID = new Site(conn).Create(trans, cSiteData.description);		// 指定された名称ともに、サイトを作成
					NodeID parentID = cNode.GetNodeID(trans, "Sites");								// Sitesノード以下にサイトを作成する
					NodeDef siteNodeDef = new NodeDef();
					siteNodeDef.Name = cSiteData.description;										// Nodeとしてのサイト名
					siteNodeDef.Pointer = nSiteID;													// 新規作成サイトのIDを渡す
					cNode.AddNode(trans, parentID, ref siteNodeDef);							// ノードを追加(ここで、※紐づけが行われる)
					this.CreateDevice(trans, nSiteID, ref cDeviceData);	// ノードの作成が完了していれば、そのサイト用のユニット、サイト、機器、モジュールを作成
					nDeviceID = cDeviceData.m_nDeviceID;
				}

				// Reloading replaces the caller's input with the stored site and device, so the
				// caller sees generated IDs and values.
				cSiteData = new UnitOp(conn).GetSite(trans, nSiteID);
				cDeviceData = GetDevice(trans, nDeviceID);
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
				bRetVal = false;
			}
			return bRetVal;
		}

		//ハウス用インポートサイト作成
		public bool CreateImportSite(IDatabaseTransaction trans, ref string strSiteName, string strImportStamp, ref UnitID unitID, DeleteInfo deleteInfo, bool logError)
		{
			// Creates a site that holds imported data. The site gets a device whose model and
			// serial numbers are both strImportStamp, which is what IsImportSite checks.
			// strSiteName is ref, so the caller receives the name actually used.
			string strID = "";
			NodeID nodeID = new NodeID(0);
			SiteID nSiteID = new SiteID(0);
			bool bRetVal = true;
			try
			{
				COmegaNode cNode = new COmegaNode(conn);
                
				SiteDef cSiteData = new SiteDef();  // import site data

				// Starting at 10 with a pre-decrement gives nine attempts (sCounter 9 down to 1).
				// Each failure is swallowed and followed by a new unique name.
				short sCounter = 10;  // retry count
				bool bCreatedSite = false;
				while (--sCounter > 0)
				{
					try
					{
						nSiteID = new Site(conn).Create(trans, strSiteName);
						bCreatedSite = true;
						break;
					}
					catch (Exception)
					{
					}
					strSiteName = cNode.strGenerateUniqueName(trans, strSiteName);  // if failed to create site, it could be due to lack of unique name
				}
				if (!bCreatedSite)
				{
					// too many attempts to create unique site name
					return false;
				}

				// The new site's node goes under the node named "Sites"; siteNodeID is kept so the
				// device node can be added beneath it.
				strID = "Sites";
				nodeID = cNode.GetNodeID(trans, strID);
				String newSiteDescription = strSiteName;
				NodeDef cSiteNodeDef = new NodeDef();
				cSiteNodeDef.Name = strSiteName;
				cSiteNodeDef.Pointer = nSiteID;
				cNode.AddNode(trans, nodeID, ref cSiteNodeDef);
				NodeID siteNodeID = cSiteNodeDef.ID;			// Site ノード
				NodeID nodeSiteID = new NodeID(((SiteID)cSiteNodeDef.Pointer).IDValue);
				if(newSiteDescription.CompareTo(strSiteName) != 0 )
				{
					cSiteData = new UnitOp(conn).GetSite(trans, nSiteID);
				}
				cSiteData.description = strSiteName;
				cSiteData.id = nSiteID;
				// This writes the final name and ID, and also renames the site node and primary
				// devices if the stored description differs.
				if (!SetOmegaSiteData(trans, cSiteData, logError))
				{
					//トランザクション管理してないから手動で削除する
					new FLDCDelete(conn).DeleteSiteByID(trans, nSiteID, deleteInfo);
					return false;
				}

				DeviceDef cDeviceData = new DeviceDef();
				// CreateDevice fills cDeviceData, including its unit ID, before the import stamp
				// overwrites model and serial. SetDevice then stores the stamp.
				CreateDevice(trans, nSiteID, ref cDeviceData);
				unitID = cDeviceData.m_UnitID;
				cDeviceData.m_strModelNumber = strImportStamp;
				cDeviceData.m_strSerialNumber = strImportStamp;
				SetDevice(trans, cDeviceData);
				cSiteNodeDef = new NodeDef();
				cSiteNodeDef.Name = strSiteName;
				// A second node named after the site points at the device and sits under the site
				// node.
				cSiteNodeDef.Pointer = cDeviceData.m_nDeviceID;
				cNode.AddNode(trans, siteNodeID, ref cSiteNodeDef);
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				// Any failure deletes the site by nSiteID with a null transaction. If the failure
				// came before the site was created, nSiteID is still 0.
				new FLDCDelete(conn).DeleteSiteByID(null, nSiteID, deleteInfo);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
				bRetVal = false;
			}

			return bRetVal;
		}

		//インポートサイト判定
		public bool IsImportSite(IDatabaseTransaction trans, SiteID nSiteID, string strImportStamp)
		{
			// A site counts as an import site only if it has no omega module and no field wizard,
			// has a resolvable device, and that device's model and serial both equal
			// strImportStamp.
			bool bRetVal = false;
			DeviceID deviceID = new DeviceID(0);
			UnitID unitID = new UnitID(0);
			//omega check
			if(this.IsOmegaOrFieldSite(trans, 1, nSiteID)) return false;
			if(this.IsOmegaOrFieldSite(trans, 2, nSiteID)) return false;
			// Sites without a device fail here, before GetDevice could throw on a missing row.
			if(this.GetDeviceIDAndUnitIDOnSiteID(trans, nSiteID, ref deviceID, ref unitID) ==false ){ return false;}
			DeviceDef deviceDef = GetDevice(trans, deviceID );
			if(strImportStamp.CompareTo(deviceDef.m_strModelNumber) == 0 &&
			   strImportStamp.CompareTo(deviceDef.m_strSerialNumber) == 0 )
			{
				bRetVal = true;
			}
			
			return bRetVal;
		}

		//データラベルからID作成
		public bool MakeDataSetOnUnitID(IDatabaseTransaction trans, SiteID nSiteID, string strDataLabel, DataTypeID sDataTypeID, UnitID unitID, double resolution, short significantDigits, ref DataSetID dataSetID, bool isArchive)
		{
			// Returns the ID of an existing data set with this label and type under the unit's
			// node. Otherwise it creates one and links it into the node tree, passing isArchive
			// through to CreateDataSet.
			try
			{
				COmegaNode cNode = new COmegaNode(conn);
				CDataSets cDataSets = new CDataSets(conn);

				NodeID siteNodeID = cNode.FindSiteNodeID(trans, nSiteID);

				// The unit row must exist or this throws. Its pointer is cast to INodeIDPointer so
				// the unit's child node under the site node can be found by what it points to.
				IUnitIDPointer unit = (new Unit(conn)).Read(trans, new QueryProperties(QueryProperty.ID, unitID.IDValue))[0].unitPointer;
				NodeID nUnitNodeID = new NodeID();
				// When no unit node is found, the existence check is skipped and a new data set is
				// created. nUnitNodeID keeps its default value.
				if (cNode.FindChildNodeID(trans, siteNodeID, (INodeIDPointer)unit, ref nUnitNodeID))
				{
					if (cNode.DataSetExists(trans, nUnitNodeID, strDataLabel, sDataTypeID, ref dataSetID))
					{
						return true;
					}
				}

				// データセットを作成します
				CDataSetEx datasetObj = new CDataSetEx();
				datasetObj.m_strDataSetName = strDataLabel;
				datasetObj.m_sDataTypeID = sDataTypeID;
				datasetObj.m_nSiteID = nSiteID;
				datasetObj.m_UnitID = unitID;
				datasetObj.m_dResolution = resolution;
				datasetObj.m_sSignificantDigits = significantDigits;
				
				// 新規データセットを作成する
				if (!cDataSets.CreateDataSet(trans, ref datasetObj, isArchive))
				{
					// A failed create logs every field of the data set being created and returns
					// false without setting m_eError.
					Utility.Logger.LogError("CModules.MakeDataSetOnUnitID(): dataSets.CreateDataSet failed: " +
					                        "dataSetName='" + datasetObj.m_strDataSetName + "'  " +
					                        "dataTypeID=" + datasetObj.m_sDataTypeID + "  " +
					                        "siteID=" + datasetObj.m_nSiteID + "  " + 
					                        "unitID=" + datasetObj.m_UnitID + "  " +
					                        "resolution=" + datasetObj.m_dResolution + "  " + 
					                        "sigDig=" + datasetObj.m_sSignificantDigits);
					return false;
				}

				// ノード情報作りました
				NodeDef cNodeDef = new NodeDef();
				cNodeDef.Name = strDataLabel;

				// データセットのIDをそのまま使いましたよ
				cNodeDef.Pointer = datasetObj.m_nDataSetID;

				// ユニットノードの子にしといたよ
				cNodeDef.ParentID = nUnitNodeID;
				cNode.AddNode(trans, nUnitNodeID, ref cNodeDef);

				// データセット名が重複していたらデータセットのレコードを適切な名前に修正しといたよ
				if (strDataLabel != cNodeDef.Name)
				{
					datasetObj.m_strDataSetName = cNodeDef.Name;
					cDataSets.SetDataSet(trans, datasetObj.m_nDataSetID, ref datasetObj);
				}

				// 発行されたデータセットIDは？
				dataSetID = datasetObj.m_nDataSetID;

				// dataSetID now carries the newly issued ID, matching the node's pointer.
				return true;
			}
			catch (System.Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
				return false;
			}
		}

		//ユニットIDからサイトIDを取得
		public SiteID GetSiteIDFromUnitID(IDatabaseTransaction trans, UnitID unitID)
		{
			// Unlike most lookups here this throws ArgumentException, rather than returning false,
			// when the unit has no row.
			using (IDataReader reader = conn.CreateSQLCommand("SELECT SiteID FROM Units WHERE ID = " + unitID.ToString()).ExecuteReader(trans))
				if (reader.Read())
				{
					return new SiteID(reader.GetInt32(0));
				}
			
			throw new ArgumentException("Site ID not found");
		}

		/// <summary>
		/// Any exception from the cache, including an unknown name, returns false and leaves siteID
		/// unchanged. MakeSiteDevicePair and GetSiteMDModuleIDs rely on this as an existence test.
		/// </summary>
		public bool GetSiteIDFromSiteName(IDatabaseTransaction trans, string strSiteName, ref SiteID siteID)
		{
			try
			{
				SiteDef sd = conn.Cache.GetSiteByDescription(trans, strSiteName);
				siteID = sd.id;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		//サイト名編集
		public bool EditSiteName(IDatabaseTransaction trans, string strSiteDescription, SiteID nSiteID)
		{
			// Throws if no site has this ID; otherwise always returns true.
			SiteDef siteDef = new Site(conn).Read(trans, new QueryProperties(QueryProperty.ID, nSiteID))[0];
			siteDef.description = strSiteDescription;
			new Site(conn).Update(null, siteDef);
			return true;
		}

		//サイトIdからDevice数を取得
		public bool GetNumberOfUnits(IDatabaseTransaction trans, SiteID nSiteID, ref int nNoOfIDs)
		{
			// Counts Unit rows for the site. This always returns true, including for a count of
			// zero.
			nNoOfIDs = Convert.ToInt32((new Unit(conn)).Count(trans, new QueryProperties(QueryProperty.SITEID, nSiteID)));
			return true;
		}

		//サイトIDからユニットID群を取得
		public bool GetAllUnits(IDatabaseTransaction trans, SiteID nSiteID, ref List<UnitID> arrUnitIDs)
		{
			// Appends to the caller's list without clearing it first, so the result also reflects
			// entries already there. A list passed in with two IDs gives true even for a site with
			// no units.
			UnitDef[] unitDefs = (new Unit(conn)).Read(trans, new QueryProperties(QueryProperty.SITEID, nSiteID));
			foreach(UnitDef unitDef in unitDefs)
			{
				arrUnitIDs.Add(unitDef.id);
			}
			return arrUnitIDs.Count != 0;
		}

		//モジュール名からユニットIDを取得
		public UnitID GetUnitIDOnModuleName(IDatabaseTransaction trans, string strModuleName)
		{
			// The first module with this exact name supplies the unit ID. No match throws.
			return (new Module(conn)).Read(trans, new QueryProperties(QueryProperty.NAME, strModuleName))[0].m_UnitID;
		}

		//サイト名、モジュール名からIDを取得
		public bool GetSiteMDModuleIDs(IDatabaseTransaction trans, string strSiteName, string strModuleName, ref SiteID nSiteID, ref UnitID unitID, ref ModuleID nModuleID)
		{
			// All outputs are reset to 0 first, so an unknown site name returns false with all
			// three still 0.
			bool bRetVal = false;
			nSiteID = new SiteID(0);
			unitID = new UnitID(0);
			nModuleID = new ModuleID(0);
			if (!GetSiteIDFromSiteName(trans, strSiteName, ref nSiteID) )
			{
				return false;
			}
			List<UnitID> arrUnitIDs = new List<UnitID>();
			if (GetAllUnits(trans, nSiteID, ref arrUnitIDs))
			{
				// Units are tried in table order, and the first whose module name equals
				// strModuleName wins. Units with no module are skipped.
				foreach (UnitID id in arrUnitIDs)
				{
					unitID = id;
					ModuleDef md = new ModuleDef();
					if (GetModuleOnUnitID(trans, unitID, ref md))
					{
						if (strModuleName == md.m_strModuleName)
						{
							bRetVal = true;
							nModuleID = md.m_nModuleID;
							break;
						}
					}
				}
			}
			// unitID is left at the last unit tried when nothing matched, so it is reset to 0
			// here.
			if(!bRetVal)
				unitID = new UnitID(0);

			// A site ID of -1 is reported to the caller as 0.
			if(nSiteID.IDValue == -1)
				nSiteID = new SiteID(0);

			return bRetVal;
		}
	}
}
