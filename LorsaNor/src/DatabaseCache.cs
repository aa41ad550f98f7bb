/*
 * Keeps an in-memory, lazily rebuilt copy of many database tables and answers lookups either from
 * that copy or, when caching is switched off, straight from SQL. Each table section follows the
 * same pattern: a validity flag, one or more dictionaries, a Read method that maps a reader row to
 * a record, a Reload method that refills the dictionaries only while the flag is false, an
 * Invalidate method that clears the flag, and getters that branch on cacheEnabled_. Invalidation
 * cascades in a few places: units and system processes also invalidate data sets, and nodes also
 * invalidate modules, sites and data sets. Node records also pull their display names from those
 * cached sections. Every query runs inside the transaction the caller passes in.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using Utility;

using CElnonoQuanData = LorsaNor.CElnonoQuanDataEx;
using CDataUnitDataEx = LorsaNor.CDataUnitDataEx;
using CWebAlarmsData = LorsaNor.CWebAlarmsData;
using CWebGraphData = LorsaNor.CWebGraphData;
using CWebGroupData = LorsaNor.CWebGroupData;
using CWebUserData = LorsaNor.CWebUserData;
using CWebAlarms = LorsaNor.CWebAlarms;
using CWebGraphs = LorsaNor.CWebGraphs;
using CWebGraphTemplates = LorsaNor.CWebGraphTemplates;
using CWebGroups = LorsaNor.CWebGroups;
using CWebUsers = LorsaNor.CWebUsers;

namespace LorsaNor
{
	/// <summary>
	/// Each table section is independent apart from the stated cascades, so adding a table means
	/// adding a flag, its dictionaries, a Reload that returns early when valid, an Invalidate, a
	/// getter pair for each path, and a call in InvalidateAll.
	/// </summary>
	public class DatabaseCache
	{
		/// <summary>
		/// Every query, parameter placeholder and dialect check goes through this connection;
		/// SetNodeName also reaches cached records through its Cache property rather than through
		/// this object's own methods.
		/// </summary>
		protected IDatabaseConnection conn_;
		/// <summary>
		/// Changing this flag leaves every validity flag as it is, so turning caching back on
		/// serves whatever was loaded before until the matching Invalidate method is called.
		/// </summary>
		public bool CacheEnabled
		{
			get { return cacheEnabled_; }
			set { cacheEnabled_ = value; }
		}
		/// <summary>
		/// Caching is on by default; every getter reads this flag on each call to choose between
		/// the dictionary path and the direct SQL path.
		/// </summary>
		protected bool cacheEnabled_ = true;
		/// <summary>
		/// Read once in the constructor; it gates the counters and debug lines in CacheAccess and
		/// CacheReload, and the duplicate-key error in Reload_DataSets.
		/// </summary>
		protected bool enableCacheLog_;
		/// <summary>
		/// Gates the error logs for missing unit, site or data set names in Reload_DataSets and in
		/// the data set branch of SetNodeName; the other lookup failures are logged whatever this
		/// is.
		/// </summary>
		protected bool _showDatabaseCorruption;

		//Test instrumentation
		protected int cacheAccess_;
		/// <summary>
		/// Both counters are only incremented while cache logging is on, so with logging off they
		/// stay at zero.
		/// </summary>
		protected int cacheReload_;

		/// <summary>
		/// Event info has its own cache object, which GetEventInfo uses whatever cacheEnabled_ is;
		/// InvalidateAll and Invalidate_EventInfo clear it.
		/// </summary>
		protected EventInfoCache _eventInfoCache;

		/// <summary>
		/// Builds an empty cache: every section starts invalid with null dictionaries, so nothing
		/// is read from the database until the first cached lookup of each table.
		/// </summary>
		public DatabaseCache(IDatabaseConnection conn)
		{
			conn_ = conn;
			enableCacheLog_ = Utility.Registry.GetLogEnabled("Cache");
			_showDatabaseCorruption = Utility.Registry.GetLogEnabled("DatabaseCorruption");

			cacheAccess_ = 0;
			cacheReload_ = 0;

			_eventInfoCache = new EventInfoCache(conn, 20);
		}
		/// <summary>
		/// Counts one cached lookup and logs both counters; it returns at once when cache logging
		/// is off, so the count then stays at zero.
		/// </summary>
		private void CacheAccess()
		{
			if ( enableCacheLog_ == false )
				return;

			cacheAccess_++;
			Utility.Logger.LogDebug("Cache access:  access=" + cacheAccess_.ToString() + "  reload=" + cacheReload_.ToString());
		}
		/// <summary>
		/// Counts one full table reload and logs both counters; called by each Reload method only
		/// when that section was invalid and is actually being re-read.
		/// </summary>
		private void CacheReload()
		{
			if ( enableCacheLog_ == false )
				return;

			cacheReload_++;
			Utility.Logger.LogDebug("Cache reload:  access=" + cacheAccess_.ToString() + "  reload=" + cacheReload_.ToString());
		}
		//
		// Cache helper functions
		//
		private List<CElnonoQuanData> DuplicateList (List<CElnonoQuanData> x)
		{
			// Deep copies a cached list by copy-constructing every element, so callers can edit
			// the result without changing the cached records; an empty list gives an empty list,
			// and a null list throws from the foreach.
			List<CElnonoQuanData> y = new List<CElnonoQuanData>();
			foreach ( CElnonoQuanData r in x )
			{
				y.Add(new CElnonoQuanData(r));
			}

			return y;
		}
		/// <summary>
		/// Same element-wise copy for unit records, used when returning the units of a site.
		/// </summary>
		private List<UnitDef> DuplicateList(List<UnitDef> x)
		{
			List<UnitDef> y = new List<UnitDef>();
			foreach ( UnitDef d in x )
			{
				y.Add(new UnitDef(d));
			}

			return y;
		}
		/// <summary>
		/// Same element-wise copy for data set records, used when returning the data sets of a
		/// unit.
		/// </summary>
		private List<CDataSetEx> DuplicateList(List<CDataSetEx> x)
		{
			List<CDataSetEx> y = new List<CDataSetEx>();
			foreach ( CDataSetEx r in x )
			{
				y.Add(new CDataSetEx(r));
			}

			return y;
		}
		/// <summary>
		/// Same element-wise copy for data type records, used when returning the types that share a
		/// data label.
		/// </summary>
		private List<DataTypeDef> DuplicateList(List<DataTypeDef> x)
		{
			List<DataTypeDef> y = new List<DataTypeDef>();
			foreach ( DataTypeDef r in x )
			{
				y.Add(new DataTypeDef(r));
			}

			return y;
		}
		/// <summary>
		/// Same element-wise copy for node records, used by every node getter that returns a list
		/// from the cache.
		/// </summary>
		private List<NodeDef> DuplicateList(List<NodeDef> x)
		{
			List<NodeDef> y = new List<NodeDef>();
			foreach ( NodeDef r in x )
			{
				y.Add(new NodeDef(r));
			}

			return y;
		}
		/// <summary>
		/// Same element-wise copy for primary device records, used when returning the devices of a
		/// system process.
		/// </summary>
		private List<CPrimaryDeviceDataEx> DuplicateList(List<CPrimaryDeviceDataEx> x)
		{
			List<CPrimaryDeviceDataEx> y = new List<CPrimaryDeviceDataEx>();
			foreach ( CPrimaryDeviceDataEx r in x )
			{
				y.Add(new CPrimaryDeviceDataEx(r));
			}

			return y;
		}
		/// <summary>
		/// Same element-wise copy for system process records, used by GetSysProcsByUnitID after it
		/// has upgraded the unit's entries.
		/// </summary>
		private List<CSysProcDataEx> DuplicateList(List<CSysProcDataEx> x)
		{
			List<CSysProcDataEx> y = new List<CSysProcDataEx>();
			foreach ( CSysProcDataEx r in x )
			{
				y.Add(new CSysProcDataEx(r));
			}

			return y;
		}

		//
		// Invalidate The Database Cache
		//
		public void InvalidateAll()
		{
			// Only clears flags and empties the event info cache; nothing is read here, and each
			// table is reloaded on its own next cached lookup. Units, system processes and nodes
			// also invalidate dependent sections, which are cleared here anyway.
			Invalidate_DataUnitNames();
			Invalidate_tblDataUnits();
			Invalidate_tblElnonoQuantities();
			Invalidate_DataSets();
			Invalidate_Units();
			Invalidate_tblSysProcs();
			Invalidate_DataTypes();
			Invalidate_Modules();
			Invalidate_Devices();
			Invalidate_CMDevices();
			Invalidate_MGDDevices();
			Invalidate_Sites();
			Invalidate_Nodes();
			Invalidate_tblPrimaryDevices();
			Invalidate_EventInfo();
			Invalidate_tblWebAlarms();
			Invalidate_tblWebGraphs();
			Invalidate_tblWebGraphTemplates();
			Invalidate_tblWebGroups();
			Invalidate_tblWebUsers();
		}

		//
		// tblElnonoQuantities Table Cache
		//
		private bool isValid_tblElnonoQuantities_ = false;
		/// <summary>
		/// One record per quantity ID; a duplicate ID in the table makes Dictionary.Add throw
		/// ArgumentException, which aborts the reload and leaves the section invalid.
		/// </summary>
		private Dictionary<ElnonoQuantityID, CElnonoQuanData> cache_tblElnonoQuantities_byElnonoQuantityID_ = null;
		/// <summary>
		/// Groups records by trimmed description, since several quantities can share one
		/// description; each list holds at least one record because lists are created only when a
		/// record is added.
		/// </summary>
		private Dictionary<string, List<CElnonoQuanData>> cache_tblElnonoQuantities_byDescription_ = null;
		/// <summary>
		/// Groups records by generic quantity ID, so one generic quantity can map to several
		/// specific quantities.
		/// </summary>
		private Dictionary<GenericQuantityID, List<CElnonoQuanData>> cache_tblElnonoQuantities_byGenericQuantityID_ = null;

		/// <summary>
		/// Maps one row to a record; both descriptions are trimmed, so cache keys built from them
		/// have no padding. A NULL in an ID column makes Convert.ToInt64 throw, while a NULL
		/// description becomes an empty string.
		/// </summary>
		private CElnonoQuanData ReadElnonoQuantity(IDataReader r)
		{
			return new CElnonoQuanData()
			{
				m_nElnonoQuantityID = new ElnonoQuantityID(Convert.ToInt64(r["uilElnonoQuantityID"])),
				m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(r["uilGenericQuantityID"])),
				m_strDescription = Convert.ToString(r["sDescription"]).Trim(),
				m_strAbbrDescription = Convert.ToString(r["sAbbrDescription"]).Trim(),
				isPermanent_ = Convert.ToBoolean(r["IsPermanent"])
			};
		}
		/// <summary>
		/// Rebuilds all three dictionaries from a full table read when the section is invalid. New
		/// dictionaries are created first, so rows deleted from the table disappear from the cache;
		/// the flag is set only after the reader finishes, so a failure partway leaves the section
		/// invalid and the next lookup starts over.
		/// </summary>
		private void Reload_tblElnonoQuantities(IDatabaseTransaction trans)
		{
			if ( isValid_tblElnonoQuantities_ == true )
				return;

			CacheReload();

			cache_tblElnonoQuantities_byElnonoQuantityID_   = new Dictionary<ElnonoQuantityID,CElnonoQuanData>();
			cache_tblElnonoQuantities_byDescription_      = new Dictionary<string,List<CElnonoQuanData>>();
			cache_tblElnonoQuantities_byGenericQuantityID_= new Dictionary<GenericQuantityID,List<CElnonoQuanData>>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CElnonoQuanData datarec = ReadElnonoQuantity(r);

					cache_tblElnonoQuantities_byElnonoQuantityID_.Add(datarec.m_nElnonoQuantityID, datarec);

					// Adds the record to the list for its description, creating the list on first
					// use; the same pattern follows for the generic quantity ID.
					if ( cache_tblElnonoQuantities_byDescription_.ContainsKey(datarec.m_strDescription) == true )
					{
						cache_tblElnonoQuantities_byDescription_[datarec.m_strDescription].Add(datarec);
					}
					else
					{
						List<CElnonoQuanData> l = new List<CElnonoQuanData>();
						l.Add(datarec);
						cache_tblElnonoQuantities_byDescription_.Add(datarec.m_strDescription, l);
					}

					if ( cache_tblElnonoQuantities_byGenericQuantityID_.ContainsKey(datarec.m_nGenericQuantityID) == true )
					{
						cache_tblElnonoQuantities_byGenericQuantityID_[datarec.m_nGenericQuantityID].Add(datarec);
					}
					else
					{
						List<CElnonoQuanData> l = new List<CElnonoQuanData>();
						l.Add(datarec);
						cache_tblElnonoQuantities_byGenericQuantityID_.Add(datarec.m_nGenericQuantityID, l);
					}
				}
			}

			// Marks the section valid only after all rows have gone into all three dictionaries,
			// so a half-built cache is never treated as current.
			isValid_tblElnonoQuantities_ = true;
		}
		/// <summary>
		/// Only clears the flag; the old dictionaries stay in place until the next cached lookup
		/// replaces them.
		/// </summary>
		public void Invalidate_tblElnonoQuantities()
		{
			isValid_tblElnonoQuantities_ = false;
		}
		/// <summary>
		/// Cached path returns a copy of the stored record, and an unknown ID throws
		/// KeyNotFoundException from the dictionary indexer. The direct path embeds the ID's string
		/// form in the SQL and falls through to the same exception when no row comes back.
		/// </summary>
		public CElnonoQuanData GetElnonoQuantityByElnonoQuantityID(IDatabaseTransaction trans, ElnonoQuantityID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblElnonoQuantities(trans);

				return new CElnonoQuanData(cache_tblElnonoQuantities_byElnonoQuantityID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities WHERE uilElnonoQuantityID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadElnonoQuantity(r);
				}
			}

			// Reached only from the direct path when the query returned no row, so both paths
			// report a missing ID the same way.
			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached path looks up the trimmed-description key and throws KeyNotFoundException for an
		/// unknown description; the direct path returns an empty list instead and compares the
		/// column as stored.
		/// </summary>
		public List<CElnonoQuanData> GetElnonoQuantityByDescription(IDatabaseTransaction trans, string description)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblElnonoQuantities(trans);

				return DuplicateList(cache_tblElnonoQuantities_byDescription_[description]);
			}
			else
			{
				List<CElnonoQuanData> l = new List<CElnonoQuanData>();

				// The connection formats the placeholder name, and the same string is used both in
				// the SQL text and in AddString so they match.
				string paramName = conn_.FormatParameter("descParam");
				ISQLCommand cmd = conn_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities WHERE sDescription = " + paramName);
				cmd.AddString(paramName, description);

				using ( IDataReader r = cmd.ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadElnonoQuantity(r));
				}

				return l;
			}
		}
		/// <summary>
		/// Cached path returns a copied list and throws KeyNotFoundException for an unknown generic
		/// ID; the direct path returns an empty list when nothing matches.
		/// </summary>
		public List<CElnonoQuanData> GetElnonoQuantityByGenericQuantityID(IDatabaseTransaction trans, GenericQuantityID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblElnonoQuantities(trans);

				return DuplicateList(cache_tblElnonoQuantities_byGenericQuantityID_[id]);
			}
			else
			{
				List<CElnonoQuanData> l = new List<CElnonoQuanData>();

				using (IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities WHERE uilGenericQuantityID = " + id).ExecuteReader(trans))
				{
					while ( r.Read() )
						l.Add(ReadElnonoQuantity(r));
				}

				return l;
			}
		}
		/// <summary>
		/// Cached path copies the dictionary values into an array whose elements are the cached
		/// records themselves, not copies; Dictionary enumeration order is not defined, while the
		/// direct path sorts by quantity ID.
		/// </summary>
		public CElnonoQuanData[] GetAllElnonoQuantities(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblElnonoQuantities(trans);

				CElnonoQuanData[] quantities = new CElnonoQuanData[cache_tblElnonoQuantities_byElnonoQuantityID_.Values.Count];
				cache_tblElnonoQuantities_byElnonoQuantityID_.Values.CopyTo(quantities, 0);

				return quantities;
			}
			else
			{
				List<CElnonoQuanData> l = new List<CElnonoQuanData>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities ORDER BY uilElnonoQuantityID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadElnonoQuantity(r));
				}

				return l.ToArray();
			}
		}

		//
		// Data Units Table Cache
		//
		private bool isValid_tblDataUnits_ = false;
		/// <summary>
		/// One data unit per ID; a duplicate ID throws ArgumentException during reload and leaves
		/// the section invalid.
		/// </summary>
		private Dictionary<DataUnitID, CDataUnitDataEx> cache_tblDataUnits_byDataUnitID_ = null;

		/// <summary>
		/// Maps one row to a data unit; the two name columns are trimmed, and the multiplier and
		/// offset are read as doubles exactly as stored.
		/// </summary>
		private CDataUnitDataEx ReadDataUnit(IDataReader r)
		{
			return new CDataUnitDataEx()
			{
				m_nDataUnitID = new DataUnitID(Convert.ToInt64(r["uilDataUnitID"])),
				m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(r["uilGenericQuantityID"])),
				m_bStandard = Convert.ToBoolean(r["bStandard"]),
				m_strUnitsName = Convert.ToString(r["sUnitsName"]).Trim(),
				m_strAbbrUnitsName = Convert.ToString(r["sAbbrUnitsName"]).Trim(),
				m_dStdUnitMultiplier = Convert.ToDouble(r["dStdUnitMultiplier"]),
				m_dStdUnitOffset = Convert.ToDouble(r["dStdUnitOffset"]),
				m_bIsPermanent = Convert.ToBoolean(r["IsPermanent"])
			};
		}
		/// <summary>
		/// Same lazy rebuild as the other sections: return when valid, otherwise replace the
		/// dictionary, read every row, and set the flag only at the end.
		/// </summary>
		private void Reload_tblDataUnits(IDatabaseTransaction trans)
		{
			if ( isValid_tblDataUnits_ == true )
				return;

			CacheReload();

			this.cache_tblDataUnits_byDataUnitID_ = new Dictionary<DataUnitID,CDataUnitDataEx>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblDataUnits").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CDataUnitDataEx datarec = ReadDataUnit(r);

					cache_tblDataUnits_byDataUnitID_.Add(datarec.m_nDataUnitID, datarec);
				}
			}

			isValid_tblDataUnits_ = true;
		}
		public void Invalidate_tblDataUnits()
		{
			isValid_tblDataUnits_ = false;
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown ID, the
		/// cached one from the indexer and the direct one after an empty read.
		/// </summary>
		public CDataUnitDataEx GetDataUnitByDataUnitID(IDatabaseTransaction trans, DataUnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblDataUnits(trans);

				return new CDataUnitDataEx(cache_tblDataUnits_byDataUnitID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblDataUnits WHERE uilDataUnitID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadDataUnit(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached instances and come in dictionary order; the direct
		/// path returns fresh records sorted by ID.
		/// </summary>
		public CDataUnitDataEx[] GetAllDataUnits(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblDataUnits(trans);

				CDataUnitDataEx[] dataUnits = new CDataUnitDataEx[cache_tblDataUnits_byDataUnitID_.Values.Count];
				cache_tblDataUnits_byDataUnitID_.Values.CopyTo(dataUnits, 0);

				return dataUnits;
			}
			else
			{
				List<CDataUnitDataEx> l = new List<CDataUnitDataEx>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblDataUnits ORDER BY uilDataUnitID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadDataUnit(r));
				}

				return l.ToArray();
			}
		}

        //
        // Data Unit Names Cache
        //
        private bool isValid_DataUnitNames_ = false;
        /// <summary>
        /// Memo of synonym lists keyed by the exact unit string asked for; it is filled one entry
        /// per lookup rather than by a full table read.
        /// </summary>
        private Dictionary<string, List<string>> unitSynonyms_ = null;

        /// <summary>
        /// Clearing the flag makes the next cached GetUnitSynonyms call replace the memo with an
        /// empty dictionary, so all earlier answers are dropped.
        /// </summary>
        public void Invalidate_DataUnitNames()
        {
            isValid_DataUnitNames_ = false;
        }
        /// <summary>
        /// Finds every group that contains the given name and returns all names in those groups.
        /// For example, if A and B share a group, asking for A returns A and B, and a name in no
        /// group returns an empty list. The command is built before the branch but runs on the
        /// cached path only on a memo miss.
        /// </summary>
        public List<string> GetUnitSynonyms(IDatabaseTransaction trans, string unit)
        {
            List<string> synonyms = new List<string>();
            string paramName = conn_.FormatParameter("unitParam");
            ISQLCommand cmd = conn_.CreateSQLCommand("SELECT Name FROM DataUnitNames WHERE GroupID IN (SELECT GroupID FROM DataUnitNames WHERE Name = " + paramName + ")");
            cmd.AddString(paramName, unit);

            if (cacheEnabled_ == false)
            {
                using (IDataReader r = cmd.ExecuteReader(trans))
                {
                    while (r.Read())
                        synonyms.Add(Convert.ToString(r["Name"]));
                }

                return synonyms;
            }
            else
            {
                CacheAccess();

                // A fresh memo is started here instead of reading the whole table, so CacheReload
                // counts the reset, not a table read.
                if (isValid_DataUnitNames_ == false)
                {
                    CacheReload();
                    unitSynonyms_ = new Dictionary<string, List<string>>();
                    isValid_DataUnitNames_ = true;
                }

                // On a memo hit the stored list itself is returned, so a caller that changes it
                // changes what later callers see.
                if (unitSynonyms_.ContainsKey(unit))
                    return unitSynonyms_[unit];

                using (IDataReader r = cmd.ExecuteReader(trans))
                {
                    while (r.Read())
                        synonyms.Add(Convert.ToString(r["Name"]));
                }
                // Stores the result even when it is empty, so a name with no synonyms is not
                // queried again until the next invalidation.
                unitSynonyms_[unit] = synonyms;

                return unitSynonyms_[unit];
            }            
        }

		//
		// DataSets Table Cache
		//
		private bool isValid_DataSets_ = false;
		/// <summary>
		/// One data set per data set ID; a duplicate ID throws ArgumentException during reload.
		/// </summary>
		private Dictionary<DataSetID, CDataSetEx> cache_DataSets_byDataSetID_ = null;
		/// <summary>
		/// Keyed by system process ID with one data set each; when two data sets share a system
		/// process, the first one read is kept and the other is only logged.
		/// </summary>
		private Dictionary<SysProcID, CDataSetEx> cache_DataSets_bySysProcID_ = null;
		/// <summary>
		/// Groups data sets by the unit of their system process; lists are created only when a data
		/// set is added.
		/// </summary>
		private Dictionary<UnitID, List<CDataSetEx>> cache_DataSets_byUnitID_ = null;

		/// <summary>
		/// Maps one row of the units, system processes and data sets join, so it expects the column
		/// aliases used in that query; the data set name comes from the system process name, and
		/// module and site names are filled in by the callers.
		/// </summary>
		private CDataSetEx ReadDataSet(IDataReader r)
		{
			return new CDataSetEx()
			{
				m_UnitID = new UnitID(Convert.ToInt64(r["UnitID"])),
				m_nSiteID = new SiteID(Convert.ToInt64(r["SiteID"])),
				m_nSysProcID = new SysProcID(Convert.ToInt64(r["SysProcID"])),
				m_strDataSetName = Convert.ToString(r["SysProcName"]).Trim(),
				m_nDataSetID = new DataSetID(Convert.ToInt64(r["DataSetID"])),
				m_sDataTypeID = new DataTypeID(Convert.ToInt64(r["DataTypeID"])),
				m_dResolution = Convert.ToDouble(r["Resolution"]),
				m_sSignificantDigits = Convert.ToInt16(r["SignificantDigits"])
			};
		}
		/// <summary>
		/// Reads the join in two phases: first every row goes into a list and the reader is
		/// disposed, then each data set gets its unit and site names and, for names equal to
		/// "default", a node name. The follow-up queries therefore run after the join reader is
		/// closed. Invalidate_Units and Invalidate_tblSysProcs both clear this section because its
		/// rows carry fields from those tables.
		/// </summary>
		private void Reload_DataSets(IDatabaseTransaction trans)
		{
			if ( isValid_DataSets_ == true )
				return;

			CacheReload();

			cache_DataSets_byDataSetID_ = new Dictionary<DataSetID, CDataSetEx>();
			cache_DataSets_bySysProcID_ = new Dictionary<SysProcID, CDataSetEx>();
			cache_DataSets_byUnitID_ = new Dictionary<UnitID, List<CDataSetEx>>();

			// The join is written as WHERE conditions, so a data set whose system process or unit
			// has no matching row does not appear in the cache at all.
			ISQLCommand cmd = conn_.CreateSQLCommand(
				"SELECT U.ID AS UnitID, U.SiteID AS SiteID, SP.uilSysProcID AS SysProcID, SP.sSysProcName AS SysProcName, "
				+ "DS.uilDataSetID AS DataSetID, DS.uiwDataTypeID AS DataTypeID, DS.Resolution AS Resolution, DS.SignificantDigits AS SignificantDigits "
				+ "FROM Units U, tblSysProcs SP, tblDataSets DS "
				+ "WHERE DS.uilSysProcID = SP.uilSysProcID AND SP.UnitID = U.ID");

			List<CDataSetEx> sets = new List<CDataSetEx>();
			using ( IDataReader r = cmd.ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					sets.Add(ReadDataSet(r));
				}
			}

			// Unit and site name lookups go through UnitOp; a failure leaves the name at its
			// default and is logged only when corruption logging is enabled.
			UnitOp uop = new UnitOp(conn_);
			foreach ( CDataSetEx datarec in sets )
			{
				CDataSetEx dataSet = datarec;

				try { dataSet.m_strModuleName = uop.GetUnitName(trans, dataSet.m_UnitID);	}
				catch ( Exception e )	{ if ( this._showDatabaseCorruption ) Logger.LogError("Cannot read unit name: " + e); }

				try { dataSet.m_strSiteName = uop.GetSiteName(trans, dataSet.m_nSiteID);	}
				catch ( Exception e )	{	if ( this._showDatabaseCorruption ) Logger.LogError("Cannot read site name: " + e);	}

				// Handle default set names - look them up in the symbol table
				// Do this here because GetDataSetByDataSetID only returns a copy
				// which means m_strDataSetName would not be modified
				if ( dataSet.m_strDataSetName == "default" )
				{
					// Looks up the node that points at this data set and copies its raw stored
					// name, using ReadNode without SetNodeName. When no node matches, the name
					// stays "default".
					using ( IDataReader node_reader = conn_.CreateSQLCommand("SELECT * FROM Nodes WHERE Type = " + (int)ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET + " AND Pointer = " + dataSet.m_nDataSetID).ExecuteReader(trans) )
					{
						if ( node_reader.Read() )
						{
							NodeDef nodeRec = ReadNode(node_reader);
							dataSet.m_strDataSetName = nodeRec.Name;
						}
					}
					
					// Writes the resolved name back to the matching Nodes rows inside the caller's
					// transaction, so reloading this section can change the database; if no node
					// matched, the UPDATE touches no rows.
					string  nameParam = conn_.FormatParameter("param");
					ISQLCommand    cmd1 = conn_.CreateSQLCommand("UPDATE Nodes SET Name=" + nameParam + " WHERE Type = " + (int)ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET + " AND Pointer = " + dataSet.m_nDataSetID);
					cmd1.AddString(nameParam, dataSet.m_strDataSetName);
					cmd1.ExecuteNonQuery(trans);
				}

				// The lookup by data set ID is added without a guard, so only the system process
				// index tolerates duplicates.
				cache_DataSets_byDataSetID_.Add(dataSet.m_nDataSetID, dataSet);
				// A second data set with the same system process ID makes Add throw
				// ArgumentException; it is caught, logged only when cache logging is on, and the
				// first data set stays in this index.
				try	{ cache_DataSets_bySysProcID_.Add(dataSet.m_nSysProcID, dataSet);} 
				catch ( ArgumentException )
				{
					if ( enableCacheLog_)
					{
						Utility.Logger.LogError("Cannot add key of " + dataSet.m_nSysProcID + " for data set ID " + dataSet.m_nDataSetID + " to cache_DataSets_bySysProcID_ as it already exists");
					}
				}

				if ( cache_DataSets_byUnitID_.ContainsKey(dataSet.m_UnitID) == true )
				{
					cache_DataSets_byUnitID_[dataSet.m_UnitID].Add(dataSet);
				}
				else
				{
					List<CDataSetEx> l = new List<CDataSetEx>();
					l.Add(dataSet);
					cache_DataSets_byUnitID_.Add(dataSet.m_UnitID, l);
				}
			}

			isValid_DataSets_ = true;
		}
		/// <summary>
		/// Only clears the flag; the next cached lookup repeats the whole two-phase reload,
		/// including the node name write-back.
		/// </summary>
		public void Invalidate_DataSets()
		{
			isValid_DataSets_ = false;
		}
		/// <summary>
		/// Cached path returns a copy carrying module, site and resolved default names. The direct
		/// path runs the same join filtered by ID, fills module and site names and logs failures
		/// whatever the corruption setting, but does not resolve "default" names.
		/// </summary>
		public CDataSetEx GetDataSetByDataSetID(IDatabaseTransaction trans, DataSetID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataSets(trans);

				return new CDataSetEx(cache_DataSets_byDataSetID_[id]);
			}
			else
			{
				// This placeholder is always replaced by the read record or abandoned by the throw
				// when no row matches.
				CDataSetEx ds = new CDataSetEx();
				{
					using ( IDataReader r = conn_.CreateSQLCommand(
						"SELECT U.ID AS UnitID, U.SiteID AS SiteID, SP.uilSysProcID AS SysProcID, SP.sSysProcName AS SysProcName, "
						+ "DS.uilDataSetID AS DataSetID, DS.uiwDataTypeID AS DataTypeID, DS.Resolution AS Resolution, DS.SignificantDigits AS SignificantDigits "
						+ "FROM Units U, tblSysProcs SP, tblDataSets DS "
						+ "WHERE DS.uilSysProcID = SP.uilSysProcID AND SP.UnitID = U.ID AND DS.uilDataSetID = " + id).ExecuteReader(trans) )
					{
						if ( r.Read() )
							ds = ReadDataSet(r);
						else
							throw new KeyNotFoundException();
					}
				}

				UnitOp uop = new UnitOp(conn_);
				try		{ ds.m_strModuleName = uop.GetUnitName(trans, ds.m_UnitID);	}
				catch( Exception e ) { Logger.LogError("Cannot read unit name: " + e); }

				try		{ ds.m_strSiteName = uop.GetSiteName(trans, ds.m_nSiteID);	}
				catch(Exception e) {	Logger.LogError("Cannot read site name: " + e);	}

				return ds;
			}
		}
		/// <summary>
		/// Cached path returns a copy and throws KeyNotFoundException for an unknown system process
		/// ID. The direct path returns the first matching join row without module or site names.
		/// </summary>
		public CDataSetEx GetDataSetBySysProcID(IDatabaseTransaction trans, SysProcID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataSets(trans);

				return new CDataSetEx(cache_DataSets_bySysProcID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand(
					"SELECT U.ID AS UnitID, U.SiteID AS SiteID, SP.uilSysProcID AS SysProcID, SP.sSysProcName AS SysProcName, "
					+ "DS.uilDataSetID AS DataSetID, DS.uiwDataTypeID AS DataTypeID, DS.Resolution AS Resolution, DS.SignificantDigits AS SignificantDigits "
					+ "FROM Units U, tblSysProcs SP, tblDataSets DS "
					+ "WHERE DS.uilSysProcID = SP.uilSysProcID AND SP.UnitID = U.ID AND SP.uilSysProcID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadDataSet(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached path throws KeyNotFoundException for a unit with no data sets; the direct path
		/// returns an empty list, and its records carry no module or site names.
		/// </summary>
		public List<CDataSetEx> GetDataSetsByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataSets(trans);

				return DuplicateList(cache_DataSets_byUnitID_[id]);
			}
			else
			{
				List<CDataSetEx> l = new List<CDataSetEx>();

				using ( IDataReader r = conn_.CreateSQLCommand(
					"SELECT U.ID AS UnitID, U.SiteID AS SiteID, SP.uilSysProcID AS SysProcID, SP.sSysProcName AS SysProcName, "
					+ "DS.uilDataSetID AS DataSetID, DS.uiwDataTypeID AS DataTypeID, DS.Resolution AS Resolution, DS.SignificantDigits AS SignificantDigits "
					+ "FROM Units U, tblSysProcs SP, tblDataSets DS "
					+ "WHERE DS.uilSysProcID = SP.uilSysProcID AND SP.UnitID = U.ID AND U.ID = " + id).ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadDataSet(r));
				}

				return l;
			}
		}
		/// <summary>
		/// Cached array elements are the cached records in dictionary order; the direct path
		/// returns new records without module or site names, in whatever order the database
		/// returns.
		/// </summary>
		public CDataSetEx[] GetAllDataSets(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataSets(trans);

				CDataSetEx[] dataSets = new CDataSetEx[cache_DataSets_byDataSetID_.Values.Count];
				cache_DataSets_byDataSetID_.Values.CopyTo(dataSets, 0);

				return dataSets;
			}
			else
			{
				List<CDataSetEx> l = new List<CDataSetEx>();

				using ( IDataReader r = conn_.CreateSQLCommand(
					"SELECT U.ID AS UnitID, U.SiteID AS SiteID, SP.uilSysProcID AS SysProcID, SP.sSysProcName AS SysProcName, "
					+ "DS.uilDataSetID AS DataSetID, DS.uiwDataTypeID AS DataTypeID, DS.Resolution AS Resolution, DS.SignificantDigits AS SignificantDigits "
					+ "FROM Units U, tblSysProcs SP, tblDataSets DS "
					+ "WHERE DS.uilSysProcID = SP.uilSysProcID AND SP.UnitID = U.ID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadDataSet(r));
				}

				return l.ToArray();
			}
		}

		//
		// Data Types Cache
		//
		private bool isValid_DataTypes_ = false;
		/// <summary>
		/// One data type per ID; a duplicate ID throws ArgumentException during reload.
		/// </summary>
		private Dictionary<DataTypeID, DataTypeDef> cache_DataTypes_byDataTypeID_ = null;
		/// <summary>
		/// Groups data types by their label string as stored, untrimmed, so labels differing only
		/// in padding form separate keys.
		/// </summary>
		private Dictionary<string, List<DataTypeDef>> cache_DataTypes_byDataLabel_ = null;

		/// <summary>
		/// Maps one row to a data type; the Type column is read as a 16-bit integer and cast to the
		/// enum without a range check, and neither label is trimmed.
		/// </summary>
		private DataTypeDef ReadDataType(IDataReader r)
		{
			return new DataTypeDef()
			{
				id = new DataTypeID(Convert.ToInt64(r["ID"])),
				elnonoQuantityID_ = new ElnonoQuantityID(Convert.ToInt64(r["ElnonoQuantityID"])),
				dataLabel = Convert.ToString(r["DataLabel"]),
				unitsLabel = Convert.ToString(r["UnitsLabel"]),
				type_ = (DataTypeType)Convert.ToInt16(r["Type"]),
			};
		}
		/// <summary>
		/// Same lazy rebuild as the other sections: return when valid, otherwise replace both
		/// dictionaries, read every row, and set the flag only at the end.
		/// </summary>
		private void Reload_DataTypes(IDatabaseTransaction trans)
		{
			if ( isValid_DataTypes_ == true )
				return;

			CacheReload();

			cache_DataTypes_byDataTypeID_ = new Dictionary<DataTypeID, DataTypeDef>();
			cache_DataTypes_byDataLabel_ = new Dictionary<string, List<DataTypeDef>>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM DataTypes").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					DataTypeDef datarec = ReadDataType(r);

					cache_DataTypes_byDataTypeID_.Add(datarec.id, datarec);

					if ( cache_DataTypes_byDataLabel_.ContainsKey(datarec.dataLabel) == true )
					{
						cache_DataTypes_byDataLabel_[datarec.dataLabel].Add(datarec);
					}
					else
					{
						List<DataTypeDef> l = new List<DataTypeDef>();
						l.Add(datarec);
						cache_DataTypes_byDataLabel_.Add(datarec.dataLabel, l);
					}
				}
			}

			isValid_DataTypes_ = true;
		}
		public void Invalidate_DataTypes()
		{
			isValid_DataTypes_ = false;
		}
		/// <summary>
		/// Both paths throw KeyNotFoundException for an unknown ID; the cached one returns a copy
		/// of the stored record.
		/// </summary>
		public DataTypeDef GetDataTypeByDataTypeID(IDatabaseTransaction trans, DataTypeID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataTypes(trans);

				return new DataTypeDef(cache_DataTypes_byDataTypeID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM DataTypes WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadDataType(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached path returns a copied list and throws KeyNotFoundException for an unknown label;
		/// the direct path uses a parameter and returns an empty list when nothing matches.
		/// </summary>
		public List<DataTypeDef> GetDataTypesByDataLabel(IDatabaseTransaction trans, string dataLabel)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataTypes(trans);

				return DuplicateList(cache_DataTypes_byDataLabel_[dataLabel]);
			}
			else
			{
				List<DataTypeDef> l = new List<DataTypeDef>();

				string paramName = conn_.FormatParameter("labelParam");
				ISQLCommand cmd = conn_.CreateSQLCommand("SELECT * FROM DataTypes WHERE DataLabel = " + paramName);
				cmd.AddString(paramName, dataLabel);

				using ( IDataReader r = cmd.ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadDataType(r));
				}

				return l;
			}
		}
		/// <summary>
		/// Cached array elements are the cached records in dictionary order; the direct path sorts
		/// by ID.
		/// </summary>
		public DataTypeDef[] GetAllDataTypes(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataTypes(trans);

				DataTypeDef[] dataTypes = new DataTypeDef[cache_DataTypes_byDataTypeID_.Values.Count];
				cache_DataTypes_byDataTypeID_.Values.CopyTo(dataTypes, 0);

				return dataTypes;
			}
			else
			{
				List<DataTypeDef> l = new List<DataTypeDef>();

				using (IDataReader r = conn_.CreateSQLCommand("SELECT * FROM DataTypes ORDER BY ID").ExecuteReader(trans))
				{
					while ( r.Read() )
						l.Add(ReadDataType(r));
				}

				return l.ToArray();
			}
		}
		/// <summary>
		/// Cached path scans every ID starting from -1, so IDs 3, 7 and 5 give 7 and an empty table
		/// gives -1. The direct path uses MAX(ID), which is NULL on an empty table, and then
		/// returns 10000 instead.
		/// </summary>
		public DataTypeID GetMaxDataTypeID(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_DataTypes(trans);

				DataTypeID maxDataType = new DataTypeID(-1);
				// The cast only exposes the same Values collection through the interface; the scan
				// covers every cached data type.
				foreach ( DataTypeDef dt in ( cache_DataTypes_byDataTypeID_ as IDictionary<DataTypeID, DataTypeDef> ).Values )
				{
					if ( dt.id.value > maxDataType.value)
						maxDataType = dt.id;
				}
				return maxDataType;
			}
			else
			{
				DataTypeID maxDataType = new DataTypeID(10000);
				object obj = conn_.CreateSQLCommand("SELECT MAX(ID) FROM DataTypes").ExecuteScalar(trans);
				if ( obj != DBNull.Value )
				  maxDataType = new DataTypeID(Convert.ToInt64(obj));
				return maxDataType;
			}
		}

		//
		// Modules Cache
		//
		private bool isValid_Modules_ = false;
		/// <summary>
		/// One module per module ID; a duplicate ID throws ArgumentException during reload.
		/// </summary>
		private Dictionary<ModuleID, ModuleDef> cache_Modules_byModuleID_ = null;
		/// <summary>
		/// One module per unit; a second module on the same unit makes Add throw during reload,
		/// which aborts the reload and leaves the whole section invalid.
		/// </summary>
		private Dictionary<UnitID, ModuleDef> cache_Modules_byUnitID_ = null;

		/// <summary>
		/// Maps a Modules row; names are trimmed, the three binary columns are read by ordinal
		/// position, so they depend on the column order of SELECT * from Modules, and the phone
		/// number column is split into a phone number and an optional TCP address and port.
		/// </summary>
		public ModuleDef ReadModule(IDataReader r)
		{
			ModuleDef m = new ModuleDef();

			m.m_nModuleID		= new ModuleID(Convert.ToInt64(r["ID"]));
			m.m_UnitID			= new UnitID(Convert.ToInt64(r["UnitID"]));
			m.m_sDomain			= Convert.ToInt16(r["ModuleDomain"]);
			m.m_sSubnet			= Convert.ToInt16(r["Subnet"]);
			m.m_sNode			= Convert.ToInt16(r["Node"]);
			m.m_strNeuronID		= Convert.ToString(r["NeuronID"]).Trim();
			m.m_strModuleName	= Convert.ToString(r["ModuleName"]).Trim();
			m.m_strModelName	= Convert.ToString(r["ModelName"]).Trim();
			m.m_strModelNumber	= Convert.ToString(r["ModelNumber"]).Trim();
			m.m_strSoftwareVersion = Convert.ToString(r["SoftwareVersion"]).Trim();
			m.m_strHardwareVersion = Convert.ToString(r["HardwareVersion"]).Trim();

			// Ideally, we'd want to lock out LI, IR and FWS from cache contention (background processes like compression and clean will want exclusive access)
			// to ensure more accurate cache reads and since they are intended to run once per day - unlike random parsing or download threads which run many
			// times during the day.
			// FWS file is ~3-5 MB.  Sure, we could read it in mass increments, but reading one field at a time appears to be the only way so for now we'll
			// just store a copy in the cache until we come up with a more efficient way (since there isn't a way to load the data in at once).
			// That will help with a 0x21 download (and command line interface with multiple units).
			if ( !r.IsDBNull(11) ) // liFile
			{
                // Calling GetBytes with a null buffer returns the field length; the second call
                // then copies that many bytes into an array of exactly that size. A zero-length
                // field leaves the array unassigned.
                long readLength = r.GetBytes(11, 0, null, 0, Int32.MaxValue);
                if (readLength > 0)
                {
                    m.liFile = new byte[readLength];
                    r.GetBytes(11, 0, m.liFile, 0, m.liFile.Length);
                }
			}

			if ( !r.IsDBNull(12) ) // irFile
			{
                long readLength = r.GetBytes(12, 0, null, 0, Int32.MaxValue);
                if (readLength > 0)
                {
                    m.irFile = new byte[readLength];
                    r.GetBytes(12, 0, m.irFile, 0, m.irFile.Length);
                }
			}

			if ( !r.IsDBNull(13) ) // fwsFile
			{
                long readLength = r.GetBytes(13, 0, null, 0, Int32.MaxValue);
                if (readLength > 0)
                {
                    m.fwsFile = new byte[readLength];
                    r.GetBytes(13, 0, m.fwsFile, 0, m.fwsFile.Length);
                }
			}

			// Read after the binary columns; these remaining fields are fetched by name, so their
			// positions do not matter.
			m.m_bIsPresent = Convert.ToBoolean(r["IsPresent"]);

			m.m_strModemName		= Convert.ToString(r["ModemName"]);
			m.m_nCommPort			= Convert.ToInt32(r["CommPort"]);
			m.m_eCommPortType		= (ENUM_COMM_PORT_TYPE_EX)Convert.ToInt16(r["CommPortType"]);
			m.m_nBaudRate			= Convert.ToInt32(r["BaudRate"]);

			// Defaults for when the phone field carries no TCP part; the decode below overwrites
			// the phone number, and the TCP fields only when a port part is present.
			m.m_strTCPAddress		= "";
			m.m_strPhoneNumber		= "";
			m.m_TCPPort				= 0;

			string       decodedAddress;
			string       decodedPort;
			bool         decodedHasV1Format;
            // The decoder returns the phone or address part, an optional port part, and whether
            // the stored field used the older format, which is kept on the record.
            PhoneNumberFieldParser.Decode(Convert.ToString(r["PhoneNumber"]), out decodedAddress, out decodedPort, out decodedHasV1Format); 
			m.m_strPhoneNumber       = decodedAddress;
			m.m_oldStylePhoneNumberField = decodedHasV1Format;

			// Only a non-empty port part is parsed into a TCP address and port; otherwise the
			// empty address and zero port set above remain.
			if ( !string.IsNullOrEmpty(decodedPort) )
			{
				IPAddressParser.Decode(decodedPort, out m.m_strTCPAddress, out m.m_TCPPort);
			}

			return m;
		}
		/// <summary>
		/// Rebuilds both module indexes from one table read; because both use Add, a duplicate
		/// module ID or unit ID throws and the section stays invalid.
		/// </summary>
		private void Reload_Modules(IDatabaseTransaction trans)
		{
			if ( isValid_Modules_ == true )
				return;

			CacheReload();

			cache_Modules_byModuleID_ = new Dictionary<ModuleID, ModuleDef>();
			cache_Modules_byUnitID_ = new Dictionary<UnitID, ModuleDef>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Modules").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					ModuleDef datarec = ReadModule(r);

					cache_Modules_byModuleID_.Add(datarec.m_nModuleID, datarec);
					cache_Modules_byUnitID_.Add(datarec.m_UnitID, datarec);
				}
			}

			isValid_Modules_ = true;
		}
		public void Invalidate_Modules()
		{
			isValid_Modules_ = false;
		}
		/// <summary>
		/// Cached path returns a copy that includes the binary file arrays held in the cache; both
		/// paths throw KeyNotFoundException for an unknown ID.
		/// </summary>
		public ModuleDef GetModuleByModuleID(IDatabaseTransaction trans, ModuleID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Modules(trans);

				return new ModuleDef(cache_Modules_byModuleID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Modules WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadModule(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Looks a module up by the unit it belongs to; the direct path returns the first row if
		/// several share the unit.
		/// </summary>
		public ModuleDef GetModuleByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Modules(trans);

				return new ModuleDef(cache_Modules_byUnitID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Modules WHERE UnitID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadModule(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached records, file arrays included, in dictionary order;
		/// the direct path reads every row again sorted by ID.
		/// </summary>
		public ModuleDef[] GetAllModules(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Modules(trans);

				ModuleDef[] modules = new ModuleDef[cache_Modules_byModuleID_.Values.Count];
				cache_Modules_byModuleID_.Values.CopyTo(modules, 0);

				return modules;
			}
			else
			{
				List<ModuleDef> l = new List<ModuleDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Modules ORDER BY ID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadModule(r));
				}

				return l.ToArray();
			}
		}

		//
		// Devices Cache
		//
		private bool isValid_Devices_ = false;
		/// <summary>
		/// One device per device ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<DeviceID, DeviceDef> cache_Devices_byDeviceID_ = null;
		/// <summary>
		/// One device per unit, filled with Add, so two devices on one unit abort the reload.
		/// </summary>
		private Dictionary<UnitID, DeviceDef> cache_Devices_byUnitID_ = null;

		/// <summary>
		/// Maps a Devices row; like modules, the phone field is decoded into a phone number and
		/// optional TCP address and port, and the old-format flag is written straight into the
		/// record through the out argument.
		/// </summary>
		public DeviceDef ReadDevice(IDataReader r)
		{
			DeviceDef d = new DeviceDef();

			d.m_strSerialNumber			= Convert.ToString(r["SerialNumber"]);
			d.m_strModelNumber			= Convert.ToString(r["ModelNumber"]);
			d.m_nTotalMemory			= Convert.ToInt32(r["TotalMemory"]);
			d.m_nAvailableMemory		= Convert.ToInt32(r["AvailableMemory"]);
			d.m_sMajorSoftwareRev		= Convert.ToInt16(r["MajorSoftwareRevision"]);
			d.m_sMinorSoftwareRev		= Convert.ToInt16(r["MinorSoftwareRevision"]);
			d.m_sMicroSoftwareRev		= Convert.ToInt16(r["MicroSoftwareRevision"]);
			d.m_sNumberOfPartitions		= Convert.ToInt16(r["NumberOfPartitions"]);
			d.m_sMaxNumPartitions		= Convert.ToInt16(r["MaxNumPartitions"]);
			d.m_eDeviceStatus			= (ENUM_DEVSTAT_EX)Convert.ToInt16(r["DeviceStatus"]);
			d.m_eProbeType				= (ENUM_PROBE_TYPE_EX)Convert.ToInt16(r["ProbeType"]);
			d.m_nDevicePassword			= Convert.ToInt32(r["DevicePassword"]);
			d.m_nDeviceID				= new DeviceID(Convert.ToInt64(r["ID"]));

			d.m_strModemName			= Convert.ToString(r["ModemName"]);

			d.m_strTCPAddress			= "";
			d.m_strPhoneNumber			= "";
			d.m_TCPPort					= 0;

			string decodedAddress;
			string decodedPort;
			PhoneNumberFieldParser.Decode(Convert.ToString(r["PhoneNumber"]), out decodedAddress, out decodedPort, out d.m_oldStylePhoneNumberField); 
			d.m_strPhoneNumber			= decodedAddress;
			// The TCP address and port are only parsed when the decoded field had a port part;
			// otherwise they stay empty and zero.
			if ( !string.IsNullOrEmpty(decodedPort) )
			{
				IPAddressParser.Decode(decodedPort, out d.m_strTCPAddress, out d.m_TCPPort);
			}

			d.m_nCommPort			= Convert.ToInt32(r["Commport"]);
			d.m_eCommPortType		= (ENUM_COMM_PORT_TYPE_EX)Convert.ToInt16(r["CommPortType"]);
			d.m_nBaudRate			= Convert.ToInt32(r["BaudRate"]);

			d.m_UnitID			= new UnitID(Convert.ToInt64(r["UnitID"]));

			return d;
		}
		/// <summary>
		/// Same lazy rebuild as modules, with both indexes filled from a single read of the Devices
		/// table.
		/// </summary>
		private void Reload_Devices(IDatabaseTransaction trans)
		{
			if ( isValid_Devices_ == true )
				return;

			CacheReload();

			cache_Devices_byDeviceID_ = new Dictionary<DeviceID, DeviceDef>();
			cache_Devices_byUnitID_ = new Dictionary<UnitID, DeviceDef>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Devices").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					DeviceDef datarec = ReadDevice(r);

					cache_Devices_byDeviceID_.Add(datarec.m_nDeviceID, datarec);
					cache_Devices_byUnitID_.Add(datarec.m_UnitID, datarec);
				}
			}

			isValid_Devices_ = true;
		}
		public void Invalidate_Devices()
		{
			isValid_Devices_ = false;
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown ID.
		/// </summary>
		public DeviceDef GetDeviceByDeviceID(IDatabaseTransaction trans, DeviceID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Devices(trans);

				return new DeviceDef(cache_Devices_byDeviceID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Devices WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Direct path returns the first device row for the unit; the cached path has at most one
		/// per unit because duplicates stop the reload.
		/// </summary>
		public DeviceDef GetDeviceByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Devices(trans);

				return new DeviceDef(cache_Devices_byUnitID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Devices WHERE UnitID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached devices in dictionary order; the direct path sorts
		/// by ID.
		/// </summary>
		public DeviceDef[] GetAllDevices(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Devices(trans);

				DeviceDef[] devices = new DeviceDef[cache_Devices_byDeviceID_.Values.Count];
				cache_Devices_byDeviceID_.Values.CopyTo(devices, 0);

				return devices;
			}
			else
			{
				List<DeviceDef> l = new List<DeviceDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Devices ORDER BY ID").ExecuteReader(trans) )
				{
					while (r.Read())
						l.Add(ReadDevice(r));
				}

				return l.ToArray();
			}
		}

		//
		// CMDevices Cache
		//
		private bool isValid_CMDevices_ = false;
		/// <summary>
		/// One CM device per ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<CMDeviceID, CMDeviceDef> cache_CMDevices_byCMDeviceID_ = null;
		/// <summary>
		/// One CM device per unit, filled with Add, so two devices on the same unit abort the
		/// reload.
		/// </summary>
		private Dictionary<UnitID, CMDeviceDef> cache_CMDevices_byUnitID_ = null;

		/// <summary>
		/// Maps a CMDevices row; unlike modules and devices, the phone number, TCP address and TCP
		/// port are separate columns and are copied without decoding. The revision parts are
		/// narrowed to byte or ushort, so out-of-range stored values throw OverflowException.
		/// </summary>
		public CMDeviceDef ReadCMDevice(IDataReader r)
		{
			CMDeviceDef d = new CMDeviceDef();

			// This value is always replaced by the LastInterrogationTime column a few lines down;
			// a NULL there makes Convert.ToDateTime throw rather than keep this value.
			d._lastInterrogationTime	= new DateTime(2011, 1, 1);

			d._moduleName				= Convert.ToString(r["ModuleName"]);
			d._serialNumber				= Convert.ToString(r["SerialNumber"]);
			d._modelNumber				= Convert.ToString(r["ModelNumber"]);
			d._modelName				= Convert.ToString(r["ModelName"]);
			d._majorSoftwareRev			= Convert.ToByte(r["MajorSoftwareRevision"]);
			d._minorSoftwareRev			= Convert.ToByte(r["MinorSoftwareRevision"]);
			d._microSoftwareRev			= Convert.ToUInt16(r["MicroSoftwareRevision"]);	
			d._hardwareRev				= Convert.ToString(r["HardwareRev"]);
			d._lastInterrogationTime	= Convert.ToDateTime(r["LastInterrogationTime"]);
			d._majorBootCodeRev			= Convert.ToByte(r["MajorBootCodeRevision"]);
			d._minorBootCodeRev			= Convert.ToByte(r["MinorBootCodeRevision"]);
			d._microBootCodeRev			= Convert.ToUInt16(r["MicroBootCodeRevision"]);
			d._id						= new CMDeviceID(Convert.ToInt64(r["ID"]));
			d._modemName				= Convert.ToString(r["ModemName"]);
			d._tcpAddress				= Convert.ToString(r["TCPAddress"]);
			d._phoneNumber				= Convert.ToString(r["PhoneNumber"]);
			d._tcpPort					= Convert.ToUInt16(r["TCPPort"]);
			d._commPort					= Convert.ToInt32(r["Commport"]);
			d._commPortType				= (ENUM_COMM_PORT_TYPE_EX)Convert.ToInt16(r["CommPortType"]);
			d._baudRate					= Convert.ToInt32(r["BaudRate"]);
			d._unitID					= new UnitID(Convert.ToInt64(r["UnitID"]));

			return d;
		}
		/// <summary>
		/// Same lazy rebuild as the other device sections, filling both indexes from one read of
		/// CMDevices.
		/// </summary>
		private void Reload_CMDevices(IDatabaseTransaction trans)
		{
			if ( isValid_CMDevices_ == true )
				return;

			CacheReload();

			cache_CMDevices_byCMDeviceID_ = new Dictionary<CMDeviceID, CMDeviceDef>();
			cache_CMDevices_byUnitID_ = new Dictionary<UnitID, CMDeviceDef>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM CMDevices").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CMDeviceDef datarec = ReadCMDevice(r);

					cache_CMDevices_byCMDeviceID_.Add(datarec._id, datarec);
					cache_CMDevices_byUnitID_.Add(datarec._unitID, datarec);
				}
			}

			isValid_CMDevices_ = true;
		}
		public void Invalidate_CMDevices()
		{
			isValid_CMDevices_ = false;
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown ID.
		/// </summary>
		public CMDeviceDef GetCMDeviceByDeviceID(IDatabaseTransaction trans, CMDeviceID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_CMDevices(trans);

				return new CMDeviceDef(cache_CMDevices_byCMDeviceID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM CMDevices WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadCMDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Direct path returns the first CM device row for the unit; the cached index has at most
		/// one per unit.
		/// </summary>
		public CMDeviceDef GetCMDeviceByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_CMDevices(trans);

				return new CMDeviceDef(cache_CMDevices_byUnitID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM CMDevices WHERE UnitID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadCMDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached CM devices in dictionary order; the direct path
		/// sorts by ID.
		/// </summary>
		public CMDeviceDef[] GetAllCMDevices(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_CMDevices(trans);

				CMDeviceDef[] cmdevices = new CMDeviceDef[cache_CMDevices_byCMDeviceID_.Values.Count];
				cache_CMDevices_byCMDeviceID_.Values.CopyTo(cmdevices, 0);

				return cmdevices;
			}
			else
			{
				List<CMDeviceDef> l = new List<CMDeviceDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM CMDevices ORDER BY ID").ExecuteReader(trans) )
				{
					while (r.Read())
						l.Add(ReadCMDevice(r));
				}

				return l.ToArray();
			}
		}

		//
		// MGDDevices Cache
		//
		private bool isValid_MGDDevices_ = false;
		/// <summary>
		/// One MGD device per ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<MGDDeviceID, MGDDeviceDef> cache_MGDDevices_byMGDDeviceID_ = null;
		/// <summary>
		/// One MGD device per unit, filled with Add, so a second device on the same unit aborts the
		/// reload.
		/// </summary>
		private Dictionary<UnitID, MGDDeviceDef> cache_MGDDevices_byUnitID_ = null;

		/// <summary>
		/// Maps every MGDDevices column by name into one record; a missing column makes the reader
		/// indexer throw, and a NULL in any numeric or boolean column makes its Convert call throw,
		/// so one bad row stops the whole reload. The five unit fields are wrapped as data unit
		/// IDs.
		/// </summary>
		public MGDDeviceDef ReadMGDDevice(IDataReader r)
		{
			return new MGDDeviceDef()
			{
				m_nID = new MGDDeviceID(Convert.ToInt64(r["ID"])),
				m_UnitID = new UnitID(Convert.ToInt64(r["UnitID"])),
				m_szFirmwareRevision = Convert.ToString(r["FirmwareRevision"]),
				m_szSerialNumber = Convert.ToString(r["SerialNumber"]),
				m_nMeterType = Convert.ToByte(r["MeterType"]),
				m_szSiteID = Convert.ToString(r["SiteID"]),

				m_nConnectType = Convert.ToByte(r["ConnectType"]),
				m_nSerialPort = Convert.ToInt32(r["SerialPort"]),
				m_nSerialBaud = Convert.ToInt32(r["SerialBaud"]),
				m_nModemPort = Convert.ToInt32(r["ModemPort"]),
				m_nModemBaud = Convert.ToInt32(r["ModemBaud"]),
				m_szPhoneNumber = Convert.ToString(r["PhoneNumber"]),
				m_nExternalDevice = Convert.ToByte(r["ExternalDevice"]),
				m_szExternalAddress = Convert.ToString(r["ExternalAddress"]),
				m_bFixedBaud = Convert.ToBoolean(r["FixedBaud"]),
				m_bSoftBreak = Convert.ToBoolean(r["SoftBreak"]),

				m_nFlowRateUnits = new DataUnitID(Convert.ToInt64(r["FlowRateUnits"])),
				m_nVelocityUnits = new DataUnitID(Convert.ToInt64(r["VelocityUnits"])),
				m_nLevelUnits = new DataUnitID(Convert.ToInt64(r["LevelUnits"])),
				m_nTemperatureUnits = new DataUnitID(Convert.ToInt64(r["TemperatureUnits"])),
				m_nVolumeUnits = new DataUnitID(Convert.ToInt64(r["VolumeUnits"])),

				m_nDataFormat = Convert.ToByte(r["DataFormat"]),
				m_bDataQVD = Convert.ToBoolean(r["DataQVD"]),
				m_bDataVelocity = Convert.ToBoolean(r["DataVelocity"]),
				m_bDataCorrelation = Convert.ToBoolean(r["DataCorrelation"]),
				m_bDataAmplitude = Convert.ToBoolean(r["DataAmplitude"]),
				m_bDataPercentGood = Convert.ToBoolean(r["DataPercentGood"]),
				m_bDataHRW = Convert.ToBoolean(r["DataHRW"]),
				m_bDataShape = Convert.ToBoolean(r["DataShape"]),
				m_bRecordInternal = Convert.ToBoolean(r["RecordInternal"]),
				m_bOutputSerial = Convert.ToBoolean(r["OutputSerial"]),
				m_nReducedInterval = Convert.ToByte(r["ReducedInterval"]),
				m_nSampleInterval = Convert.ToInt16(r["SampleInterval"]),
				m_bMode12 = Convert.ToBoolean(r["Mode12"]),
				m_nLastDownload = Convert.ToByte(r["LastDownload"]),

				m_nForcedDepth = Convert.ToDouble(r["ForcedDepth"]),
				m_nPings = Convert.ToInt16(r["NPings"]),
				m_nMinDepth = Convert.ToDouble(r["MinDepth"]),
				m_nMaxVelocity = Convert.ToDouble(r["MaxVelocity"]),
				m_nBatteryType = Convert.ToByte(r["BatteryType"]),

				m_nSecSensor = Convert.ToByte(r["SecSensor"]),
				m_nSecSpan = Convert.ToDouble(r["SecSpan"]),
				m_nSecOffset = Convert.ToDouble(r["SecOffset"]),
				m_bModeShallow = Convert.ToBoolean(r["ModeShallow"]),
				m_bReverseInstall = Convert.ToBoolean(r["ReverseInstall"]),
				m_bFishScreen = Convert.ToBoolean(r["FishScreen"]),
				m_nFishMaxAmp = Convert.ToByte(r["FishMaxAmp"]),
				m_nFishMinAmp = Convert.ToByte(r["FishMinAmp"]),

				m_nQSampleAvg = Convert.ToInt32(r["QSampleAvg"]),
				m_bQDataGrid = Convert.ToBoolean(r["QDataGrid"]),
				m_bQDataConfig = Convert.ToBoolean(r["QDataConfig"]),
				m_nQFCPThickness = Convert.ToDouble(r["QFCPThickness"]),
				m_nQRecordMode = Convert.ToByte(r["QRecordMode"]),

				m_nHADFMInstallation = Convert.ToByte(r["HADFMInstallation"]),
				m_nHADFMFrequency = Convert.ToByte(r["HADFMFreq"]),
				m_nHADFMXOffset = Convert.ToDouble(r["HADFMOffset"]),
				m_nHADFMProfiling = Convert.ToByte(r["HADFMProfiling"]),
				m_nVelocityRangeStart = Convert.ToByte(r["VelocityRangeStart"]),
				m_nVelocityRangeStop = Convert.ToByte(r["VelocityRangeStop"]),
				m_nVelocityModelA = Convert.ToDouble(r["VelocityModelA"]),
				m_nVelocityModelB = Convert.ToDouble(r["VelocityModelB"]),
				m_nVelocityModelC = Convert.ToDouble(r["VelocityModelC"]),

				m_bBurstEnable = Convert.ToBoolean(r["BurstEnable"]),
				m_nBurstSampleAvg = Convert.ToInt16(r["BurstSampleAvg"]),
				m_nBurstSampleInterval = Convert.ToInt16(r["BurstSampleInterval"]),
				m_nBurstFlowEnter = Convert.ToDouble(r["BurstFlowEnter"]),
				m_nBurstFlowExit = Convert.ToDouble(r["BurstFlowExit"]),
				m_nBurstDepthEnter = Convert.ToDouble(r["BurstDepthEnter"]),
				m_nBurstDepthExit = Convert.ToDouble(r["BurstDepthExit"]),
				m_nBurstVelocityEnter = Convert.ToDouble(r["BurstVelocityEnter"]),
				m_nBurstVelocityExit = Convert.ToDouble(r["BurstVelocityExit"]),

				m_nChannelType = Convert.ToByte(r["ChannelType"]),
				m_nBedLevel = Convert.ToDouble(r["BedLevel"]),
				m_nZeroOffset = Convert.ToDouble(r["ZeroOffset"]),
				m_nCircDiameter = Convert.ToDouble(r["CircDiameter"]),
				m_nRectWidth = Convert.ToDouble(r["RectWidth"]),
				m_nRectHeight = Convert.ToDouble(r["RectHeight"]),
				m_nTrapW1 = Convert.ToDouble(r["TrapW1"]),
				m_nTrapW2 = Convert.ToDouble(r["TrapW2"]),
				m_nTrapH2 = Convert.ToDouble(r["TrapH2"]),
				m_nTrapW3 = Convert.ToDouble(r["TrapW3"]),
				m_nTrapH3 = Convert.ToDouble(r["TrapH3"]),
				m_nEllipseR1 = Convert.ToDouble(r["EllipseR1"]),
				m_nEllipseE1 = Convert.ToDouble(r["EllipseE1"]),
				m_nEllipseR2 = Convert.ToDouble(r["EllipseR2"]),
				m_nEllipseE2 = Convert.ToDouble(r["EllipseE2"]),
				m_nEllipseR3 = Convert.ToDouble(r["EllipseR3"]),
				m_nEllipseE3 = Convert.ToDouble(r["EllipseE3"]),
				m_pX1 = Convert.ToDouble(r["X1"]),
				m_pY1 = Convert.ToDouble(r["Y1"]),
				m_pX2 = Convert.ToDouble(r["X2"]),
				m_pY2 = Convert.ToDouble(r["Y2"]),
				m_pX3 = Convert.ToDouble(r["X3"]),
				m_pY3 = Convert.ToDouble(r["Y3"]),
				m_pX4 = Convert.ToDouble(r["X4"]),
				m_pY4 = Convert.ToDouble(r["Y4"]),
				m_pX5 = Convert.ToDouble(r["X5"]),
				m_pY5 = Convert.ToDouble(r["Y5"]),
				m_pX6 = Convert.ToDouble(r["X6"]),
				m_pY6 = Convert.ToDouble(r["Y6"]),
				m_pX7 = Convert.ToDouble(r["X7"]),
				m_pY7 = Convert.ToDouble(r["Y7"]),
				m_pX8 = Convert.ToDouble(r["X8"]),
				m_pY8 = Convert.ToDouble(r["Y8"]),
				m_pX9 = Convert.ToDouble(r["X9"]),
				m_pY9 = Convert.ToDouble(r["Y9"]),
				m_pX10 = Convert.ToDouble(r["X10"]),
				m_pY10 = Convert.ToDouble(r["Y10"]),
				m_pX11 = Convert.ToDouble(r["X11"]),
				m_pY11 = Convert.ToDouble(r["Y11"]),
				m_pX12 = Convert.ToDouble(r["X12"]),
				m_pY12 = Convert.ToDouble(r["Y12"]),
				m_pX13 = Convert.ToDouble(r["X13"]),
				m_pY13 = Convert.ToDouble(r["Y13"]),
				m_pX14 = Convert.ToDouble(r["X14"]),
				m_pY14 = Convert.ToDouble(r["Y14"]),
				m_pX15 = Convert.ToDouble(r["X15"]),
				m_pY15 = Convert.ToDouble(r["Y15"]),
				m_pX16 = Convert.ToDouble(r["X16"]),
				m_pY16 = Convert.ToDouble(r["Y16"]),
				m_pX17 = Convert.ToDouble(r["X17"]),
				m_pY17 = Convert.ToDouble(r["Y17"]),
				m_pX18 = Convert.ToDouble(r["X18"]),
				m_pY18 = Convert.ToDouble(r["Y18"]),
				m_pX19 = Convert.ToDouble(r["X19"]),
				m_pY19 = Convert.ToDouble(r["Y19"]),
				m_pX20 = Convert.ToDouble(r["X20"]),
				m_pY20 = Convert.ToDouble(r["Y20"]),
				m_nMultipoints = Convert.ToInt32(r["MultiPointCount"]),
				m_AdvancedCommands = Convert.ToString(r["AdvancedCommands"])
			};
		}
		/// <summary>
		/// Same lazy rebuild as the other device sections, filling both indexes from one read of
		/// MGDDevices.
		/// </summary>
		private void Reload_MGDDevices(IDatabaseTransaction trans)
		{
			if ( isValid_MGDDevices_ == true )
				return;

			CacheReload();

			cache_MGDDevices_byMGDDeviceID_ = new Dictionary<MGDDeviceID, MGDDeviceDef>();
			cache_MGDDevices_byUnitID_ = new Dictionary<UnitID, MGDDeviceDef>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM MGDDevices").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					MGDDeviceDef datarec = ReadMGDDevice(r);

					cache_MGDDevices_byMGDDeviceID_.Add(datarec.m_nID, datarec);
					cache_MGDDevices_byUnitID_.Add(datarec.m_UnitID, datarec);
				}
			}

			isValid_MGDDevices_ = true;
		}
		public void Invalidate_MGDDevices()
		{
			isValid_MGDDevices_ = false;
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown ID.
		/// </summary>
		public MGDDeviceDef GetMGDDeviceByMGDDeviceID(IDatabaseTransaction trans, MGDDeviceID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_MGDDevices(trans);

				return new MGDDeviceDef(cache_MGDDevices_byMGDDeviceID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM MGDDevices WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadMGDDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Direct path returns the first MGD device row for the unit; the cached index has at most
		/// one per unit.
		/// </summary>
		public MGDDeviceDef GetMGDDeviceByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_MGDDevices(trans);

				return new MGDDeviceDef(cache_MGDDevices_byUnitID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM MGDDevices WHERE UnitID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadMGDDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached MGD devices in dictionary order; the direct path
		/// sorts by ID.
		/// </summary>
		public MGDDeviceDef[] GetAllMGDDevices(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_MGDDevices(trans);

				MGDDeviceDef[] mgddevices = new MGDDeviceDef[cache_MGDDevices_byMGDDeviceID_.Values.Count];
				cache_MGDDevices_byMGDDeviceID_.Values.CopyTo(mgddevices, 0);

				return mgddevices;
			}
			else
			{
				List<MGDDeviceDef> l = new List<MGDDeviceDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM MGDDevices ORDER BY ID").ExecuteReader(trans) )
				{
					while (r.Read())
						l.Add(ReadMGDDevice(r));
				}

				return l.ToArray();
			}
		}

		//
		// Units Cache
		//
		private bool isValid_Units_ = false;
		/// <summary>
		/// One unit per unit ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<UnitID, UnitDef> cache_Units_byUnitID_ = null;
		/// <summary>
		/// Groups units by site; a site with no units has no key, so a cached lookup for it throws
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<SiteID, List<UnitDef>> cache_Units_bySiteID_ = null;

		/// <summary>
		/// Maps one row to a unit; the pointer is built by the factory from the UnitType column
		/// cast to the enum and the UnitPointer value.
		/// </summary>
		public UnitDef ReadUnit(IDataReader r)
		{
			return new UnitDef()
			{
				id = new UnitID(Convert.ToInt64(r["ID"])),
				unitPointer = UnitIDFactory.CreateUnitPointer((UNIT_TYPE)Convert.ToInt16(r["UnitType"]), Convert.ToInt64(r["UnitPointer"])),
				siteID = new SiteID(Convert.ToInt64(r["SiteID"]))
			};
		}
		/// <summary>
		/// Same lazy rebuild pattern: return when valid, otherwise replace both dictionaries, read
		/// every row, and set the flag at the end.
		/// </summary>
		private void Reload_Units(IDatabaseTransaction trans)
		{
			if ( isValid_Units_ == true )
				return;

			CacheReload();

			cache_Units_byUnitID_ = new Dictionary<UnitID, UnitDef>();
			cache_Units_bySiteID_ = new Dictionary<SiteID, List<UnitDef>>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Units").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					UnitDef datarec = ReadUnit(r);

					cache_Units_byUnitID_.Add(datarec.id, datarec);

					if ( cache_Units_bySiteID_.ContainsKey(datarec.siteID) == true )
					{
						cache_Units_bySiteID_[datarec.siteID].Add(datarec);
					}
					else
					{
						List<UnitDef> l = new List<UnitDef>();
						l.Add(datarec);
						cache_Units_bySiteID_.Add(datarec.siteID, l);
					}
				}
			}

			isValid_Units_ = true;
		}
		/// <summary>
		/// Also invalidates data sets, because each cached data set carries unit and site IDs and a
		/// module name taken from unit data.
		/// </summary>
		public void Invalidate_Units()
		{
			isValid_Units_ = false;
			Invalidate_DataSets();
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown unit
		/// ID.
		/// </summary>
		public UnitDef GetUnitByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Units(trans);

				return new UnitDef(cache_Units_byUnitID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Units WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadUnit(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Any failure is logged with the site ID and then rethrown; on the cached path a site with
		/// no units fails this way, while the direct path returns an empty list.
		/// </summary>
		public List<UnitDef> GetUnitsBySiteID(IDatabaseTransaction trans, SiteID id)
		{
			try
			{
				if ( cacheEnabled_ == true )
				{
					CacheAccess();
					Reload_Units(trans);

					return DuplicateList(cache_Units_bySiteID_[id]);
				}
				else
				{
					List<UnitDef> l = new List<UnitDef>();

					using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Units WHERE SiteID = " + id).ExecuteReader(trans) )
					{
						while ( r.Read() )
							l.Add(ReadUnit(r));
					}

					return l;
				}
			}
			catch ( Exception e )
			{
				Logger.LogError("GetUnitsBySiteID failed for site ID " + id + ": " + e);
				// A bare throw rethrows the original exception with its stack trace, so callers
				// see the same error type as without the log.
				throw;
			}
		}
		/// <summary>
		/// Cached array elements are the cached units in dictionary order; the direct path sorts by
		/// ID.
		/// </summary>
		public UnitDef[] GetAllUnits(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Units(trans);

				UnitDef[] units = new UnitDef[cache_Units_byUnitID_.Values.Count];
				cache_Units_byUnitID_.Values.CopyTo(units, 0);

				return units;
			}
			else
			{
				List<UnitDef> l = new List<UnitDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Units ORDER BY ID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadUnit(r));
				}

				return l.ToArray();
			}
		}

		//
		// Sites Cache
		//
		private bool isValid_Sites_ = false;
		/// <summary>
		/// One site per site ID; a duplicate ID throws ArgumentException during reload.
		/// </summary>
		private Dictionary<SiteID, SiteDef> cache_Sites_bySiteID_ = null;
		/// <summary>
		/// Description index with a case-insensitive comparer; when two sites share a description,
		/// the first one read wins.
		/// </summary>
		private Dictionary<string, SiteDef> cache_Sites_byDescription_ = null;

		/// <summary>
		/// Maps one row to a site; unlike several other sections, the string fields are not
		/// trimmed.
		/// </summary>
		public SiteDef ReadSite(IDataReader r)
		{
			return new SiteDef()
			{
				id = new SiteID(Convert.ToInt64(r["ID"])),
				description = Convert.ToString(r["Description"]),
				address = Convert.ToString(r["Address"]),
				latitude = Convert.ToDouble(r["Latitude"]),
				longitude = Convert.ToDouble(r["Longitude"]),
				altitude = Convert.ToDouble(r["Altitude"]),
				timezone = Convert.ToInt32(r["Timezone"]),
				manholeNumber = Convert.ToString(r["ManholeNumber"]),
				comments = Convert.ToString(r["Comments"])
			};
		}
		/// <summary>
		/// Fills both indexes from one read; a description clash is caught, logged at debug level
		/// and skipped, so the second site is still reachable by ID but not by description.
		/// </summary>
		private void Reload_Sites(IDatabaseTransaction trans)
		{
			if ( isValid_Sites_ == true )
				return;

			CacheReload();

			cache_Sites_bySiteID_ = new Dictionary<SiteID, SiteDef>();
			// OrdinalIgnoreCase means "North" and "NORTH" are the same key; the direct path in
			// GetSiteByDescription matches in the same way by uppercasing both sides.
			cache_Sites_byDescription_ = new Dictionary<string,SiteDef>(StringComparer.OrdinalIgnoreCase);

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Sites").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					SiteDef datarec = ReadSite(r);

					cache_Sites_bySiteID_.Add(datarec.id, datarec);
					try
					{
						cache_Sites_byDescription_.Add(datarec.description, datarec);
					}
					catch(ArgumentException)
					{
						Logger.LogDebug("Site " + datarec.description + " with id " + datarec.id + " has already been added - ignoring duplicate (bad database)");
					}
				}
			}

			isValid_Sites_ = true;
		}
		public void Invalidate_Sites()
		{
			isValid_Sites_ = false;
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown site
		/// ID.
		/// </summary>
		public SiteDef GetSiteBySiteID(IDatabaseTransaction trans, SiteID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Sites(trans);

				return new SiteDef(cache_Sites_bySiteID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Sites WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadSite(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Matching ignores case on both paths: through the dictionary comparer when cached, and by
		/// comparing uppercased column and argument in SQL otherwise. The direct path returns the
		/// first matching row, and a null description throws from ToUpper.
		/// </summary>
		public SiteDef GetSiteByDescription(IDatabaseTransaction trans, string desc)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Sites(trans);

				return new SiteDef(cache_Sites_byDescription_[desc]);
			}
			else
			{
				string paramName = conn_.FormatParameter("descParam");
				string sql = "SELECT * FROM Sites WHERE UPPER(Description) = " + paramName;
				// Access uses Ucase instead of UPPER, so the SQL text is switched on the
				// connection's database type.
				if ( conn_.DatabaseType == DatabaseType.Access )
				{
					sql = "SELECT * FROM Sites WHERE Ucase(Description) = " + paramName;
				}

				ISQLCommand cmd = conn_.CreateSQLCommand(sql);
				cmd.AddString(paramName, desc.ToUpper());
				using ( IDataReader r = cmd.ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadSite(r);
				}
			}
			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Does not call CacheAccess, so this lookup is not counted in the cache log; cached array
		/// elements are the cached sites themselves.
		/// </summary>
		public SiteDef[] GetAllSites(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				Reload_Sites(trans);

				SiteDef[] sites = new SiteDef[cache_Sites_bySiteID_.Values.Count];
				cache_Sites_bySiteID_.Values.CopyTo(sites, 0);

				return sites;
			}
			else
			{
				List<SiteDef> l = new List<SiteDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Sites ORDER BY ID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadSite(r));
				}

				return l.ToArray();
			}
		}

		//
		// Nodes Cache
		//
		private bool isValid_Nodes_ = false;
		/// <summary>
		/// All nodes in the order read, which is ParentID then Sequence, so GetAllNodes returns
		/// them in that order.
		/// </summary>
		private List<NodeDef> allNodes_ = null;
		/// <summary>
		/// One node per node ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<NodeID, NodeDef> cache_Nodes_byNodeID_ = null;
		/// <summary>
		/// Child lists per parent, kept in Sequence order because the reload query sorts by
		/// ParentID and Sequence; a key exists only when a parent has at least one child.
		/// </summary>
		private Dictionary<NodeID, List<NodeDef>> cache_Nodes_byParentID_ = null;
		/// <summary>
		/// Keyed by each node's name after SetNodeName, so data set, site and module nodes are
		/// indexed under the names of the records they point to.
		/// </summary>
		private Dictionary<string, List<NodeDef>> cache_Nodes_byName_ = null;
		/// <summary>
		/// Groups nodes by the type of their pointer; a type with no nodes has no key.
		/// </summary>
		private Dictionary<ENUM_NODE_TYPE_EX, List<NodeDef>> cache_Nodes_byType_ = null;

		//
		// We'll do the node name setting here since read could be extended to NodeDef.
		// I don't want to move this code there since it would mean modifying a 
		// commonly included file - probably not a good idea when dealing with RH and
		// other DLLs that require compiled binaries with the latest file changes.
		//
		private NodeDef ReadNode(IDataReader r)
		{
			// Builds the raw node from one row, keeping the stored Name; display names for data
			// set, site and module nodes are applied afterwards by SetNodeName.
			return new NodeDef()
			{
				ID = new NodeID(Convert.ToInt64(r["ID"])),
				Name = Convert.ToString(r["Name"]),
				NodeIsPermanent = Convert.ToBoolean(r["NodeIsPermanent"]),
				ParentID = new NodeID(Convert.ToInt64(r["ParentID"])),
				Pointer = NodeIDFactory.CreateNodePointer((ENUM_NODE_TYPE_EX)Convert.ToInt16(r["Type"]), Convert.ToInt64(r["Pointer"])),
				Sequence = Convert.ToInt16(r["Sequence"]),
			};
		}
		/// <summary>
		/// For data set, site and module nodes, replaces the node name with the name of the record
		/// the pointer refers to. For example, a site node pointing at site 5 takes site 5's
		/// description. A data set named "default" keeps the node's own name. A failed lookup is
		/// logged and the name left unchanged; other node types are not touched.
		/// </summary>
		private void SetNodeName(IDatabaseTransaction trans, ref NodeDef nd)
		{
			if ( nd.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET )
			{
				try
				{
					// Goes through the connection's Cache property, not this object's methods
					// directly, so which path runs depends on that cache's own settings.
					string s = conn_.Cache.GetDataSetByDataSetID(trans, new DataSetID(nd.Pointer.IDValue)).m_strDataSetName;
					if ( s != "default" ) nd.Name = s;
				}
				catch ( Exception e )
				{
					if ( this._showDatabaseCorruption ) Logger.LogError("Data set " + nd.Pointer + " not found: " + e);
				}
			}
			else if ( nd.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE )
			{
				try
				{
					nd.Name = conn_.Cache.GetSiteBySiteID(trans, new SiteID(nd.Pointer.IDValue)).description;
				}
				catch ( Exception e )
				{
					Logger.LogError("Site " + nd.Pointer + " not found: " + e);
				}
			}
			else if ( nd.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE )
			{
				try
				{
					nd.Name = conn_.Cache.GetModuleByModuleID(trans, new ModuleID(nd.Pointer.IDValue)).m_strModuleName;
				}
				catch ( Exception e )
				{
					Logger.LogError("Module " + nd.Pointer + " not found: " + e);
				}
			}
		}
		/// <summary>
		/// Copies each node before renaming it, so the input list is left as read; used by the
		/// direct-path node getters.
		/// </summary>
		private List<NodeDef> SetNodeNames(IDatabaseTransaction trans, List<NodeDef> ndl_raw)
		{
			List<NodeDef> l = new List<NodeDef>();
			foreach ( NodeDef nd_raw in ndl_raw )
			{
				NodeDef nd = new NodeDef(nd_raw);
				SetNodeName(trans, ref nd);
				l.Add(nd);
			}
			return l;
		}
		/// <summary>
		/// Forces data sets, sites and modules to be read again before the nodes, so names are
		/// resolved from current data; reloading data sets can itself write node names back to the
		/// database. The Nodes reader stays open while SetNodeName runs its lookups for each row.
		/// </summary>
		private void Reload_Nodes(IDatabaseTransaction trans)
		{
			if ( isValid_Nodes_ == true )
				return;

			CacheReload();

			cache_Nodes_byNodeID_ = new Dictionary<NodeID, NodeDef>();
			cache_Nodes_byParentID_ = new Dictionary<NodeID, List<NodeDef>>();
			cache_Nodes_byName_ = new Dictionary<string, List<NodeDef>>();

			// We must refresh the tblSysProcs cache and the tblDataSets caches here because we will reference it during Node construction
			cache_Nodes_byType_ = new Dictionary<ENUM_NODE_TYPE_EX, List<NodeDef>>();

			allNodes_ = new List<NodeDef>();

			// These must be initialized prior to the datasets.  Otherwise the module names
			// will be blank.
			Invalidate_Modules();
			Invalidate_Sites();
			Invalidate_DataSets();

			// Reloads run in this order, data sets first; all three sections were just
			// invalidated, so each does a full read here.
			Reload_DataSets(trans);
			Reload_Sites(trans);
			Reload_Modules(trans);

			// Sorting by ParentID and Sequence makes each child list come out in sequence order
			// without a separate sort.
			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Nodes ORDER BY ParentID, Sequence").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					NodeDef datarec = ReadNode(r);
					// The name is resolved before indexing, so the name index and every stored
					// node carry the display name rather than the raw column.
					SetNodeName(trans, ref datarec);

					allNodes_.Add(datarec);

					cache_Nodes_byNodeID_.Add(datarec.ID, datarec);

					if ( cache_Nodes_byParentID_.ContainsKey(datarec.ParentID) == true )
					{
						cache_Nodes_byParentID_[datarec.ParentID].Add(datarec);
					}
					else
					{
						List<NodeDef> l = new List<NodeDef>();
						l.Add(datarec);
						cache_Nodes_byParentID_.Add(datarec.ParentID, l);
					}

					if ( cache_Nodes_byName_.ContainsKey(datarec.Name) == true )
					{
						cache_Nodes_byName_[datarec.Name].Add(datarec);
					}
					else
					{
						List<NodeDef> l = new List<NodeDef>();
						l.Add(datarec);
						cache_Nodes_byName_.Add(datarec.Name, l);
					}

					if ( cache_Nodes_byType_.ContainsKey(datarec.Pointer.NodeType) == true )
					{
						cache_Nodes_byType_[datarec.Pointer.NodeType].Add(datarec);
					}
					else
					{
						List<NodeDef> l = new List<NodeDef>();
						l.Add(datarec);
						cache_Nodes_byType_.Add(datarec.Pointer.NodeType, l);
					}
				}
			}

			isValid_Nodes_ = true;
		}
		/// <summary>
		/// Also invalidates modules, sites and data sets so the next node reload resolves names
		/// from fresh data; invalidating only one of those sections leaves cached node names as
		/// they are until the nodes themselves are invalidated.
		/// </summary>
		public void Invalidate_Nodes()
		{
			isValid_Nodes_ = false;

			// These are required to maintain in-sync with respect to some fields
			Invalidate_Modules();
			Invalidate_Sites();
			Invalidate_DataSets();
		}
		/// <summary>
		/// Both paths throw KeyNotFoundException for an unknown ID; the direct path resolves the
		/// display name just as the reload does.
		/// </summary>
		public NodeDef GetNodeByNodeID(IDatabaseTransaction trans, NodeID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				return new NodeDef(cache_Nodes_byNodeID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Nodes WHERE ID = " + id).ExecuteReader(trans) )
				{
					if ( !r.Read() )
						throw new KeyNotFoundException();
					NodeDef datarec = ReadNode(r);
					SetNodeName(trans, ref datarec);
					return datarec;
				}
			}
		}
		/// <summary>
		/// The cached test is just key presence, which works because a parent's list is created
		/// only when its first child is added; the direct path counts children in SQL.
		/// </summary>
		public bool NodeHasChildren(IDatabaseTransaction trans, NodeID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				return cache_Nodes_byParentID_.ContainsKey(id);
			}
			else
			{
				return Convert.ToInt64(conn_.CreateSQLCommand("SELECT COUNT(*) FROM Nodes WHERE ParentID = " + id).ExecuteScalar(trans)) > 0;
			}
		}
		/// <summary>
		/// Cached path returns a copied child list, or an empty list when the parent has no
		/// children; any other failure is logged and also gives an empty list. The direct path
		/// sorts by Sequence and resolves names.
		/// </summary>
		public List<NodeDef> GetNodesByParentID(IDatabaseTransaction trans, NodeID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				try
				{
					return DuplicateList(cache_Nodes_byParentID_[id]);
				}
				catch ( KeyNotFoundException )
				{
					return new List<NodeDef>();
				}
				catch ( Exception e )
				{
					Logger.LogError("DatabaseCache.GetNodesByParentID(): " + e);
					return new List<NodeDef>();
				}
			}
			else
			{
				List<NodeDef> l = new List<NodeDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Nodes WHERE ParentID = " + id + " ORDER BY Sequence").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadNode(r));
				}

				return SetNodeNames(trans, l);
			}
		}
		/// <summary>
		/// Cached lookup matches the resolved display name; the direct path filters on the stored
		/// Name column and resolves names afterwards, so a node whose stored and resolved names
		/// differ can be found by one path and not the other.
		/// </summary>
		public List<NodeDef> GetNodesByName(IDatabaseTransaction trans, string name)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				if ( cache_Nodes_byName_.ContainsKey(name) )
				{
					return DuplicateList(cache_Nodes_byName_[name]);
				}
				else
				{
					return new List<NodeDef>();
				}
			}
			else
			{
				List<NodeDef> l = new List<NodeDef>();

				string paramName = conn_.FormatParameter("nameParam");
				ISQLCommand cmd = conn_.CreateSQLCommand("SELECT * FROM Nodes WHERE Name = " + paramName + " ORDER BY ParentID, Sequence");
				cmd.AddString(paramName, name);

				using ( IDataReader r = cmd.ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadNode(r));
				}

				return SetNodeNames(trans, l);
			}
		}
		/// <summary>
		/// Cached path throws KeyNotFoundException when no node has the type; the direct path
		/// returns an empty list.
		/// </summary>
		public List<NodeDef> GetNodesByType(IDatabaseTransaction trans, ENUM_NODE_TYPE_EX type)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				return DuplicateList(cache_Nodes_byType_[type]);
			}
			else
			{
				List<NodeDef> l = new List<NodeDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Nodes WHERE Type = " + Convert.ToInt16(type) + " ORDER BY ParentID, Sequence").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadNode(r));
				}

				return SetNodeNames(trans, l);
			}
		}
		/// <summary>
		/// Returns the ID of the first node named "ROOT" in ParentID and Sequence order; when there
		/// is none, indexing the empty list throws ArgumentOutOfRangeException. The reload before
		/// GetNodesByName does nothing extra because that call reloads again only when invalid.
		/// </summary>
		public NodeID GetRootNodeID(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				// These three statements could be combined, but it's too confusing to look at
				List<NodeDef> list_of_rootNodes = GetNodesByName(trans, "ROOT");
				NodeDef       rootNode          = list_of_rootNodes[0];
				NodeID        rootNodeID        = rootNode.ID;

				return rootNodeID;
			}
			else
			{
				return GetNodesByName(trans, "ROOT")[0].ID;
			}
		}
		/// <summary>
		/// Cached path returns copies of all nodes in ParentID and Sequence order; the direct path
		/// reads the same order and resolves names.
		/// </summary>
		public List<NodeDef> GetAllNodes(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_Nodes(trans);

				return DuplicateList(allNodes_);
			}
			else
			{
				List<NodeDef> l = new List<NodeDef>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM Nodes ORDER BY ParentID, Sequence").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadNode(r));
				}

				return SetNodeNames(trans, l);
			}
		}
		/// <summary>
		/// Scans the parent's children, which are copies from GetNodesByParentID, for an exact
		/// case-sensitive name match and returns the first; no match throws KeyNotFoundException.
		/// </summary>
		public NodeDef GetNodeByParentIDAndName(IDatabaseTransaction trans, NodeID parentID, string name)
		{
			foreach ( NodeDef nd in GetNodesByParentID(trans, parentID) )
			{
				if ( nd.Name == name )
				{
					return nd;
				}
			}
			throw new KeyNotFoundException();
		}

		//
		// tblPrimaryDevices Cache
		//
		private bool isValid_tblPrimaryDevices_ = false;
		/// <summary>
		/// One primary device per ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<PrimaryDeviceID, CPrimaryDeviceDataEx> cache_tblPrimaryDevices_byPrimaryDeviceID_ = null;
		/// <summary>
		/// Groups primary devices by system process; a process with none has no key, which
		/// GetPrimaryDeviceBySysProcID checks for.
		/// </summary>
		private Dictionary<SysProcID, List<CPrimaryDeviceDataEx>> cache_tblPrimaryDevices_bySysProcID_ = null;

		/// <summary>
		/// Maps one row to a primary device; every unit column is read as a 16-bit integer and cast
		/// to its enum without a range check.
		/// </summary>
		private CPrimaryDeviceDataEx ReadPrimaryDevice(IDataReader r)
		{
			return new CPrimaryDeviceDataEx()
			{
				m_dBottomWidth = Convert.ToDouble(r["dBottomWidth"]),
				m_dCoeff1 = Convert.ToDouble(r["dCoefficient1"]),
				m_dCoeff2 = Convert.ToDouble(r["dCoefficient2"]),
				m_dCrestLength = Convert.ToDouble(r["dCrestLength"]),
				m_dDiameter = Convert.ToDouble(r["dDiameter"]),
				m_dMaxFlowRate = Convert.ToDouble(r["dMaximumFlowCFS"]),
				m_dMaxLevel = Convert.ToDouble(r["dMaximumHead"]),
				m_dPercentRoughness = Convert.ToDouble(r["dPercentRoughness"]),
				m_dPercentSlope = Convert.ToDouble(r["dPercentSlope"]),
				m_dPower1 = Convert.ToDouble(r["dPower1"]),
				m_dPower2 = Convert.ToDouble(r["dPower2"]),
				m_dSiltLevel = Convert.ToDouble(r["dSiltLevel"]),
				m_dTopWidth = Convert.ToDouble(r["dTopWidth"]),
				m_dWidth = Convert.ToDouble(r["dWidth"]),
				m_eConductivityUnits = (ENUM_CONDUCTIVITY_UNITS_EX)Convert.ToInt16(r["eConductivityUnits"]),
				m_eDissolvedOxygenUnits = (ENUM_DISSOLVED_OXYGEN_UNITS_EX)Convert.ToInt16(r["eDissolvedOUnits"]),
				m_eFlowUnits = (ENUM_FLOW_UNITS_EX)Convert.ToInt16(r["eFlowUnits"]),
				m_eLevelUnits = (ENUM_LEVEL_UNITS_EX)Convert.ToInt16(r["eLevelUnits"]),
				m_ePrimaryDevice = (ENUM_PRIMARY_DEVICE_EX)Convert.ToInt16(r["ePrimaryDevice"]),
				m_eRainfallUnits = (ENUM_RAINFALL_UNITS_EX)Convert.ToInt16(r["eRainfallUnits"]),
				m_eTemperatureUnits = (ENUM_TEMPERATURE_UNITS_EX)Convert.ToInt16(r["eTemperatureUnits"]),
				m_eUserEqFlowUnits = (ENUM_FLOW_UNITS_EX)Convert.ToInt16(r["eUserEqFlowUnits"]),
				m_eUserEqLevelUnits = (ENUM_LEVEL_UNITS_EX)Convert.ToInt16(r["eUserEqLevelUnits"]),
				m_eVelocityUnits = (ENUM_VELOCITY_UNITS_EX)Convert.ToInt16(r["eVelocityUnits"]),
				m_eVolumeUnits = (ENUM_VOLUME_UNITS_EX)Convert.ToInt16(r["eVolumeUnits"]),
				m_nPrimaryDeviceID = new PrimaryDeviceID(Convert.ToInt64(r["uilPrimaryDeviceID"])),
				m_nPrimaryDeviceSize = Convert.ToInt32(r["ePrimaryDeviceSize"]),
				m_nPrimaryDeviceType = Convert.ToInt32(r["ePrimaryDeviceType"]),
				m_nSysProcID = new SysProcID(Convert.ToInt64(r["uilSysProcID"])),
				m_strPrimaryDeviceName = Convert.ToString(r["sPrimaryDeviceName"]),
				m_bDataPointSetFlag = Convert.ToBoolean(r["bDataPointSetFlag"]),
				m_sDataPointSetNumber = Convert.ToInt16(r["uiwDataPointSetNumber"])
			};
		}
		/// <summary>
		/// Same lazy rebuild pattern: return when valid, otherwise replace both dictionaries, read
		/// every row, and set the flag at the end.
		/// </summary>
		private void Reload_tblPrimaryDevices(IDatabaseTransaction trans)
		{
			if ( isValid_tblPrimaryDevices_ == true )
				return;

			CacheReload();

			cache_tblPrimaryDevices_byPrimaryDeviceID_ = new Dictionary<PrimaryDeviceID,CPrimaryDeviceDataEx>();
			cache_tblPrimaryDevices_bySysProcID_ = new Dictionary<SysProcID,List<CPrimaryDeviceDataEx>>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblPrimaryDevices").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CPrimaryDeviceDataEx datarec = ReadPrimaryDevice(r);

					cache_tblPrimaryDevices_byPrimaryDeviceID_.Add(datarec.m_nPrimaryDeviceID, datarec);

					if ( cache_tblPrimaryDevices_bySysProcID_.ContainsKey(datarec.m_nSysProcID) == true )
					{
						cache_tblPrimaryDevices_bySysProcID_[datarec.m_nSysProcID].Add(datarec);
					}
					else
					{
						List<CPrimaryDeviceDataEx> l = new List<CPrimaryDeviceDataEx>();
						l.Add(datarec);
						cache_tblPrimaryDevices_bySysProcID_.Add(datarec.m_nSysProcID, l);
					}
				}
			}

			isValid_tblPrimaryDevices_ = true;
		}
		public void Invalidate_tblPrimaryDevices()
		{
			isValid_tblPrimaryDevices_ = false;
		}
		/// <summary>
		/// Cached path returns a copy; both paths throw KeyNotFoundException for an unknown ID.
		/// </summary>
		public CPrimaryDeviceDataEx GetPrimaryDeviceByPrimaryDeviceID(IDatabaseTransaction trans, PrimaryDeviceID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblPrimaryDevices(trans);

				return new CPrimaryDeviceDataEx(cache_tblPrimaryDevices_byPrimaryDeviceID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblPrimaryDevices WHERE uilPrimaryDeviceID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadPrimaryDevice(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Both paths return an empty list for a system process with no primary devices; the cached
		/// one checks the key first instead of letting the indexer throw.
		/// </summary>
		public List<CPrimaryDeviceDataEx> GetPrimaryDeviceBySysProcID(IDatabaseTransaction trans, SysProcID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblPrimaryDevices(trans);

				if ( cache_tblPrimaryDevices_bySysProcID_.ContainsKey(id) )
				{
					return DuplicateList(cache_tblPrimaryDevices_bySysProcID_[id]);
				}
				else
				{ 
					return new List<CPrimaryDeviceDataEx>(); // return an empty list
				}
			}
			else
			{
				List<CPrimaryDeviceDataEx> l = new List<CPrimaryDeviceDataEx>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblPrimaryDevices WHERE uilSysProcID = " + id).ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadPrimaryDevice(r));
				}

				return l;
			}
		}
		/// <summary>
		/// Cached array elements are the cached records in dictionary order; the direct path sorts
		/// by primary device ID.
		/// </summary>
		public CPrimaryDeviceDataEx[] GetAllPrimaryDevices(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblPrimaryDevices(trans);

				CPrimaryDeviceDataEx[] primaryDevices = new CPrimaryDeviceDataEx[cache_tblPrimaryDevices_byPrimaryDeviceID_.Values.Count];
				cache_tblPrimaryDevices_byPrimaryDeviceID_.Values.CopyTo(primaryDevices, 0);

				return primaryDevices;
			}
			else
			{
				List<CPrimaryDeviceDataEx> l = new List<CPrimaryDeviceDataEx>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblPrimaryDevices ORDER BY uilPrimaryDeviceID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadPrimaryDevice(r));
				}

				return l.ToArray();
			}
		}

		//
		// tblSysProcs Table Cache
		//
		private bool isValid_tblSysProcs_ = false;
		/// <summary>
		/// Tracks, for each system process, whether its cached record was read with the three file
		/// columns; reload marks every entry false, and the getters switch it to true when they
		/// re-read the row.
		/// </summary>
		private Dictionary<SysProcID, bool> cache_tblSysProcs_filesLoaded_ = null;
		/// <summary>
		/// Holds the light record from reload until a getter replaces it with the full record read
		/// by ReadSysProc(trans, id).
		/// </summary>
		private Dictionary<SysProcID, CSysProcDataEx> cache_tblSysProcs_bySysProcID_ = null;
		/// <summary>
		/// Per-unit lists start out holding the light records; GetSysProcsByUnitID replaces a
		/// unit's list with the current entries from the ID index.
		/// </summary>
		private Dictionary<UnitID, List<CSysProcDataEx>> cache_tblSysProcs_byUnitID_ = null;

		/// <summary>
		/// Maps a tblSysProcs row, with the file columns only when loadFiles is true. PrimaryQual
		/// and SubQual may be absent or NULL, and both cases fall back to LAST. The three file
		/// columns are read by ordinal position, so they depend on the table's column order.
		/// </summary>
		public CSysProcDataEx ReadSysProc(IDataReader r, bool loadFiles)
		{
			CSysProcDataEx c = new CSysProcDataEx();

			c.m_nSysProcID			= new SysProcID(Convert.ToInt64(r["uilSysProcID"]));
			c.m_UnitID				= new UnitID(Convert.ToInt64(r["UnitID"]));
			c.m_sOmegaSPID			= Convert.ToInt16(r["uiwOmegaSPID"]);
			c.m_sOmegaSPQueueID		= Convert.ToInt16(r["uiwOmegaSPQueueID"]);
			c.m_strSysProcName		= Convert.ToString(r["sSysProcName"]).Trim();
			c.m_eSysProcType		= (ENUM_SYS_PROC_TYPE_EX)Convert.ToInt16(r["eSysProcType"]);
			
			try
			{
				// A missing column makes the indexer throw IndexOutOfRangeException, and a NULL
				// makes Convert.ToInt16 throw InvalidCastException; both are caught below and set
				// LAST.
				object val = r["PrimaryQual"];
				c.m_ePrimaryQualifier = (ENUM_PRIMARY_QUAL)Convert.ToInt16(val);
			}
			catch ( IndexOutOfRangeException ) { Logger.LogDebug("PrimaryQual field does not exist"); c.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.LAST; }
			catch ( InvalidCastException ) { Logger.LogDebug("PrimaryQual field is NULL"); c.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.LAST; }

			try
			{
				object val = r["SubQual"];
				c.m_eSubQualifier = (ENUM_SUB_QUAL)Convert.ToInt16(val);
			}
			catch ( IndexOutOfRangeException ) { Logger.LogDebug("SubQual field does not exist"); c.m_eSubQualifier = ENUM_SUB_QUAL.LAST; }
			catch ( InvalidCastException ) { Logger.LogDebug("SubQual field is NULL"); c.m_eSubQualifier = ENUM_SUB_QUAL.LAST; }


			if ( loadFiles == true )
			{
				//
				// Read the large binary fields. Since I know the types of fields, its sure to retrun some valid data
				//
				if ( !r.IsDBNull(6) )
				{
					// Calling GetBytes with a null buffer returns the field length, which sizes
					// the array for the copy that follows.
					long readLength = r.GetBytes(6, 0, null, 0, Int32.MaxValue);
					if ( readLength > 0 )
					{ 
						byte[] lBytes = new byte[readLength];
						r.GetBytes(6, 0, lBytes, 0, lBytes.Length);
						c.m_strConfigFile = Utility.StringConvert.ToString(lBytes);
						// A non-empty text made only of whitespace, such as three spaces, becomes
						// an empty string; other text is kept untrimmed.
						if(string.IsNullOrEmpty(c.m_strConfigFile)==false && string.IsNullOrEmpty(c.m_strConfigFile.Trim())==true)
							c.m_strConfigFile = "";
					}
				}

				if ( !r.IsDBNull(7) )
				{
					long readLength = r.GetBytes(7, 0, null, 0, Int32.MaxValue);
					if ( readLength > 0 )
					{
						byte[] lBytes = new byte[readLength];
						r.GetBytes(7, 0, lBytes, 0, lBytes.Length);
						c.m_strCalibFile = Utility.StringConvert.ToString(lBytes);
						if(string.IsNullOrEmpty(c.m_strCalibFile)==false && string.IsNullOrEmpty(c.m_strCalibFile.Trim())==true)
							c.m_strCalibFile = "";
					}
				}

				if ( !r.IsDBNull(8) )
				{
					long readLength = r.GetBytes(8, 0, null, 0, Int32.MaxValue);
					if ( readLength > 0 )
					{   
						byte[] lBytes = new byte[readLength];
						r.GetBytes(8, 0, lBytes, 0, lBytes.Length);
						c.m_strAuxDataFile = Utility.StringConvert.ToString(lBytes);
						if(string.IsNullOrEmpty(c.m_strAuxDataFile)==false && string.IsNullOrEmpty(c.m_strAuxDataFile.Trim())==true)
							c.m_strAuxDataFile = "";
					}
				}
			}

			c.m_bIsPresent = Convert.ToBoolean(r["bIsPresent"]);

			return c;
		}
		/// <summary>
		/// Re-reads one system process with its file columns; when no row matches it returns a new
		/// empty record instead of throwing.
		/// </summary>
		private CSysProcDataEx ReadSysProc(IDatabaseTransaction trans, SysProcID id)
		{
			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblSysProcs WHERE uilSysProcID = " + id + " ORDER BY uilSysProcID").ExecuteReader(trans) )
			{
				if ( r.Read() )
				{
					return ReadSysProc(r, true);
				}
			}

			return new CSysProcDataEx();
		}
		/// <summary>
		/// Loads every system process without the file columns to keep the full reload light, and
		/// records that choice as false in filesLoaded_.
		/// </summary>
		private void Reload_tblSysProcs(IDatabaseTransaction trans)
		{
			if ( isValid_tblSysProcs_ == true )
				return;

			CacheReload();

			cache_tblSysProcs_filesLoaded_ = new Dictionary<SysProcID,bool>();
			cache_tblSysProcs_bySysProcID_ = new Dictionary<SysProcID,CSysProcDataEx>();
			cache_tblSysProcs_byUnitID_ = new Dictionary<UnitID,List<CSysProcDataEx>>();

			using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblSysProcs ORDER BY uilSysProcID").ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CSysProcDataEx datarec = ReadSysProc(r, false);

					cache_tblSysProcs_filesLoaded_.Add(datarec.m_nSysProcID, false);
					cache_tblSysProcs_bySysProcID_.Add(datarec.m_nSysProcID, datarec);

					if ( cache_tblSysProcs_byUnitID_.ContainsKey(datarec.m_UnitID) == true )
					{
						cache_tblSysProcs_byUnitID_[datarec.m_UnitID].Add(datarec);
					}
					else
					{
						List<CSysProcDataEx> l = new List<CSysProcDataEx>();
						l.Add(datarec);
						cache_tblSysProcs_byUnitID_.Add(datarec.m_UnitID, l);
					}
				}
			}

			isValid_tblSysProcs_ = true;
		}
		/// <summary>
		/// Also invalidates data sets, because each data set takes its name and unit from the
		/// system process it belongs to.
		/// </summary>
		public void Invalidate_tblSysProcs()
		{
			isValid_tblSysProcs_ = false;
			Invalidate_DataSets();
		}
		/// <summary>
		/// An unknown ID throws KeyNotFoundException from the filesLoaded_ indexer. The first call
		/// for an ID replaces the light record with a full one read by ID, and later calls return
		/// copies of that full record.
		/// </summary>
		public CSysProcDataEx GetSysProcBySysProcID(IDatabaseTransaction trans, SysProcID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblSysProcs(trans);

				if ( cache_tblSysProcs_filesLoaded_[id] == false )
				{
					cache_tblSysProcs_bySysProcID_[id] = ReadSysProc(trans, id);
					cache_tblSysProcs_filesLoaded_[id] = true;
				}

				return new CSysProcDataEx(cache_tblSysProcs_bySysProcID_[id]);
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblSysProcs WHERE uilSysProcID = " + id + " ORDER BY uilSysProcID").ExecuteReader(trans) )
				{
					if ( r.Read() )
						return ReadSysProc(r, true);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Upgrades every light record of the unit to a full one, builds the list from the ID index
		/// so it holds the current instances, stores that list back, and returns copies. A unit
		/// with no system processes gives an empty list.
		/// </summary>
		public List<CSysProcDataEx> GetSysProcsByUnitID(IDatabaseTransaction trans, UnitID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblSysProcs(trans);

				if ( cache_tblSysProcs_byUnitID_.ContainsKey(id) == false )
				{
					return new List<CSysProcDataEx>();
				}
				else
				{
					List<CSysProcDataEx> l = cache_tblSysProcs_byUnitID_[id];
					List<CSysProcDataEx> r = new List<CSysProcDataEx>();

					foreach ( CSysProcDataEx elem in l )
					{
						if ( cache_tblSysProcs_filesLoaded_[elem.m_nSysProcID] == false )
						{
							cache_tblSysProcs_bySysProcID_[elem.m_nSysProcID] = ReadSysProc(trans, elem.m_nSysProcID);
							r.Add(cache_tblSysProcs_bySysProcID_[elem.m_nSysProcID]);
							
							cache_tblSysProcs_filesLoaded_[elem.m_nSysProcID] = true;
						}
						else
						{
							r.Add(cache_tblSysProcs_bySysProcID_[elem.m_nSysProcID]);
						}
					}

					// Replacing the stored list keeps the per-unit index pointing at the same
					// upgraded instances as the ID index.
					cache_tblSysProcs_byUnitID_[id] = r;

					return DuplicateList(cache_tblSysProcs_byUnitID_[id]);
				}
			}
			else
			{
				List<CSysProcDataEx> l = new List<CSysProcDataEx>();
                using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblSysProcs WHERE UnitID = " + id + " ORDER BY uilSysProcID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadSysProc(r, true));
				}

				return l;
			}
			
		}
		/// <summary>
		/// Cached array elements are the cached records as they are, so entries no getter has
		/// upgraded yet lack the file fields; the direct path reads every row with files.
		/// </summary>
		public CSysProcDataEx[] GetAllSysProcs(IDatabaseTransaction trans)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblSysProcs(trans);

				CSysProcDataEx[] sysProcs = new CSysProcDataEx[cache_tblSysProcs_bySysProcID_.Values.Count];
				cache_tblSysProcs_bySysProcID_.Values.CopyTo(sysProcs, 0);

				return sysProcs;
			}
			else
			{
				List<CSysProcDataEx> l = new List<CSysProcDataEx>();

				using ( IDataReader r = conn_.CreateSQLCommand("SELECT * FROM tblSysProcs ORDER BY uilSysProcID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(ReadSysProc(r, true));
				}

				return l.ToArray();
			}
		}
				
		//
		// WebAlarms Cache
		//
		private static string SelectAllWebAlarms = "SELECT * FROM web_Alarms";
		/// <summary>
		/// The shared SELECT text is reused by all three queries in this section, with WHERE or
		/// ORDER BY appended.
		/// </summary>
		private bool isValid_tblWebAlarms_ = false;
		/// <summary>
		/// One alarm per alarm ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<AlarmID, CWebAlarmsData> cache_tblWebAlarms_byAlarmID_ = null;

		/// <summary>
		/// Each row is turned into a record by CWebAlarms.LoadAlarm, which is also given the
		/// connection; the flag is set only after every row is stored.
		/// </summary>
		private void Reload_tblWebAlarms(IDatabaseTransaction trans)
		{
			if ( isValid_tblWebAlarms_ == true )
				return;

			CacheReload();

			cache_tblWebAlarms_byAlarmID_ = new Dictionary<AlarmID, CWebAlarmsData>();

			using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebAlarms).ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CWebAlarmsData datarec = CWebAlarms.LoadAlarm(conn_, r);

					cache_tblWebAlarms_byAlarmID_.Add(datarec.alarmID, datarec);
				}
			}

			isValid_tblWebAlarms_ = true;
		}
		public void Invalidate_tblWebAlarms()
		{
			isValid_tblWebAlarms_ = false;
		}
		/// <summary>
		/// Unlike the earlier sections, the cached path returns the stored record itself rather
		/// than a copy; both paths throw KeyNotFoundException for an unknown ID.
		/// </summary>
		public CWebAlarmsData GetWebAlarmByAlarmID(IDatabaseTransaction trans, AlarmID id)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebAlarms(trans);

				return cache_tblWebAlarms_byAlarmID_[id];
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebAlarms + " WHERE AlarmID = " + id).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return CWebAlarms.LoadAlarm(conn_, r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached alarms in dictionary order; the direct path sorts
		/// by AlarmID.
		/// </summary>
		public CWebAlarmsData[] GetAllWebAlarms(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebAlarms(trans);

				CWebAlarmsData[] webAlarms = new CWebAlarmsData[cache_tblWebAlarms_byAlarmID_.Values.Count];
				cache_tblWebAlarms_byAlarmID_.Values.CopyTo(webAlarms, 0);

				return webAlarms;
			}
			else
			{
				List<CWebAlarmsData> l = new List<CWebAlarmsData>();

				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebAlarms + " ORDER BY AlarmID").ExecuteReader(trans))
				{
					while ( r.Read() )
						l.Add(CWebAlarms.LoadAlarm(conn_, r));
				}

				return l.ToArray();
			}
		}

		//
		// tblWebGraphs Table Cache
		//
		private static string SelectAllWebGraphs = "SELECT * FROM web_Graphs";
		private bool isValid_tblWebGraphs_ = false;
		/// <summary>
		/// One graph per user ID; a second graph row for the same user throws ArgumentException and
		/// aborts the reload.
		/// </summary>
		private Dictionary<long, CWebGraphData> cache_tblWebGraphs_byUserID_ = null;

		/// <summary>
		/// Same lazy rebuild pattern, with rows mapped by CWebGraphs.LoadGraph and keyed by the
		/// record's user ID.
		/// </summary>
		private void Reload_tblWebGraphs(IDatabaseTransaction trans)
		{
			if ( isValid_tblWebGraphs_ == true )
				return;

			CacheReload();

			cache_tblWebGraphs_byUserID_	 = new Dictionary<long, CWebGraphData>();

			using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGraphs).ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CWebGraphData datarec = CWebGraphs.LoadGraph(r);

					cache_tblWebGraphs_byUserID_.Add(datarec.userID, datarec);
				}
			}

			isValid_tblWebGraphs_ = true;
		}
		public void Invalidate_tblWebGraphs()
		{
			isValid_tblWebGraphs_ = false;
		}
		/// <summary>
		/// Cached path returns the stored record itself; both paths throw KeyNotFoundException for
		/// a user with no graph row.
		/// </summary>
		public CWebGraphData GetWebGraphByUserID(IDatabaseTransaction trans, long userID)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebGraphs(trans);

				return cache_tblWebGraphs_byUserID_[userID];
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGraphs + " WHERE UserID = " + userID).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return CWebGraphs.LoadGraph(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached graphs in dictionary order; the direct path sorts
		/// by UserID.
		/// </summary>
		public CWebGraphData[] GetAllWebGraphs(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebGraphs(trans);

				CWebGraphData[] graphs = new CWebGraphData[cache_tblWebGraphs_byUserID_.Values.Count];
				cache_tblWebGraphs_byUserID_.Values.CopyTo(graphs, 0);

				return graphs;
			}
			else
			{
				List<CWebGraphData> l = new List<CWebGraphData>();

				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGraphs + " ORDER BY UserID").ExecuteReader(trans))
				{
					while ( r.Read() )
						l.Add(CWebGraphs.LoadGraph(r));
				}

				return l.ToArray();
			}
		}

		//
		// tblWebGraphTemplates Table Cache
		//
		private static string SelectAllWebGraphTemplates = "SELECT * FROM web_GraphTemplates";
		private bool isValid_tblWebGraphTemplates_ = false;
		/// <summary>
		/// One graph template per user ID; a duplicate throws ArgumentException during reload.
		/// </summary>
		private Dictionary<long, CWebGraphData> cache_tblWebGraphTemplates_byUserID_ = null;

		/// <summary>
		/// Same lazy rebuild pattern, with rows mapped by CWebGraphTemplates.LoadGraphTemplate into
		/// the same record type as graphs.
		/// </summary>
		private void Reload_tblWebGraphTemplates(IDatabaseTransaction trans)
		{
			if ( isValid_tblWebGraphTemplates_ == true )
				return;

			CacheReload();

			cache_tblWebGraphTemplates_byUserID_ = new Dictionary<long, CWebGraphData>();

			using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGraphTemplates).ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CWebGraphData datarec = CWebGraphTemplates.LoadGraphTemplate(r);

					cache_tblWebGraphTemplates_byUserID_.Add(datarec.userID, datarec);
				}
			}

			isValid_tblWebGraphTemplates_ = true;
		}
		public void Invalidate_tblWebGraphTemplates()
		{
			isValid_tblWebGraphTemplates_ = false;
		}
		/// <summary>
		/// Cached path returns the stored template itself; both paths throw KeyNotFoundException
		/// for a user with no template row.
		/// </summary>
		public CWebGraphData GetWebGraphTemplateByUserID(IDatabaseTransaction trans, long userID)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebGraphTemplates(trans);

				return cache_tblWebGraphTemplates_byUserID_[userID];
			}
			else
			{
				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGraphTemplates + " WHERE UserID = " + userID).ExecuteReader(trans) )
				{
					if ( r.Read() )
						return CWebGraphTemplates.LoadGraphTemplate(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached templates in dictionary order; the direct path
		/// sorts by UserID.
		/// </summary>
		public CWebGraphData[] GetAllWebGraphTemplates(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebGraphTemplates(trans);

				CWebGraphData[] graphTemplates = new CWebGraphData[cache_tblWebGraphTemplates_byUserID_.Values.Count];
				cache_tblWebGraphTemplates_byUserID_.Values.CopyTo(graphTemplates, 0);

				return graphTemplates;
			}
			else
			{
				List<CWebGraphData> l = new List<CWebGraphData>();

				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGraphTemplates + " ORDER BY UserID").ExecuteReader(trans) )
				{
					while ( r.Read() )
						l.Add(CWebGraphTemplates.LoadGraphTemplate(r));
				}

				return l.ToArray();
			}
		}

		
		//
		// Web Groups Cache
		//
		private static string SelectAllWebGroups = "SELECT * FROM web_Groups";
		private bool isValid_tblWebGroups_ = false;
		/// <summary>
		/// Groups are keyed by name with the default comparer, which is case-sensitive, while the
		/// direct path's match depends on the database collation.
		/// </summary>
		private Dictionary<string, CWebGroupData> cache_tblWebGroups_byName_ = null;

		/// <summary>
		/// Same lazy rebuild pattern, with rows mapped by CWebGroups.LoadGroup; a duplicate group
		/// name throws and leaves the section invalid.
		/// </summary>
		private void Reload_tblWebGroups(IDatabaseTransaction trans)
		{
			if ( isValid_tblWebGroups_ == true )
				return;

			CacheReload();

			cache_tblWebGroups_byName_ = new Dictionary<string, CWebGroupData>();

			using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGroups).ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CWebGroupData datarec = CWebGroups.LoadGroup(r);

					cache_tblWebGroups_byName_.Add(datarec.name, datarec);
				}
			}

			isValid_tblWebGroups_ = true;
		}
		public void Invalidate_tblWebGroups()
		{
			isValid_tblWebGroups_ = false;
		}
		/// <summary>
		/// Cached path returns the stored group itself; both paths throw KeyNotFoundException for
		/// an unknown name, and the direct path passes the name as a parameter.
		/// </summary>
		public CWebGroupData GetWebGroupByName(IDatabaseTransaction trans, string name)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebGroups(trans);

				return cache_tblWebGroups_byName_[name];
			}
			else
			{
				string paramName = conn_.FormatParameter("nameParam");
				ISQLCommand cmd = conn_.CreateSQLCommand(SelectAllWebGroups + " WHERE Name = " + paramName);
				cmd.AddString(paramName, name);

				using ( IDataReader r = cmd.ExecuteReader(trans) )
				{
					if ( r.Read() )
						return CWebGroups.LoadGroup(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached groups in dictionary order; the direct path sorts
		/// by Name.
		/// </summary>
		public CWebGroupData[] GetAllWebGroups(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebGroups(trans);

				CWebGroupData[] webGroups = new CWebGroupData[cache_tblWebGroups_byName_.Values.Count];
				cache_tblWebGroups_byName_.Values.CopyTo(webGroups, 0);

				return webGroups;
			}
			else
			{
				List<CWebGroupData> l = new List<CWebGroupData>();

				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebGroups + " ORDER BY Name").ExecuteReader(trans))
				{
					while ( r.Read() )
						l.Add(CWebGroups.LoadGroup(r));
				}

				return l.ToArray();
			}
		}

		//
		// Web Users Cache
		//
		private static string SelectAllWebUsers = "SELECT * FROM web_Users";
		private bool isValid_tblWebUsers_ = false;
		/// <summary>
		/// Users are keyed by name with the default case-sensitive comparer; a duplicate name
		/// throws during reload.
		/// </summary>
		private Dictionary<string, CWebUserData> cache_tblWebUsers_byName_ = null;

		/// <summary>
		/// Same lazy rebuild pattern, with rows mapped by CWebUsers.LoadUser.
		/// </summary>
		private void Reload_tblWebUsers(IDatabaseTransaction trans)
		{
			if ( isValid_tblWebUsers_ == true )
				return;

			CacheReload();

			cache_tblWebUsers_byName_ = new Dictionary<string, CWebUserData>();

			using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebUsers).ExecuteReader(trans) )
			{
				while ( r.Read() )
				{
					CWebUserData datarec = CWebUsers.LoadUser(r);

					cache_tblWebUsers_byName_.Add(datarec.name, datarec);
				}
			}

			isValid_tblWebUsers_ = true;
		}
		public void Invalidate_tblWebUsers()
		{
			isValid_tblWebUsers_ = false;
		}
		/// <summary>
		/// Cached path returns the stored user record itself; both paths throw KeyNotFoundException
		/// for an unknown name.
		/// </summary>
		public CWebUserData GetWebUserByName(IDatabaseTransaction trans, string name)
		{
			if ( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebUsers(trans);

				return cache_tblWebUsers_byName_[name];
			}
			else
			{
				string paramName = conn_.FormatParameter("nameParam");
				ISQLCommand cmd = conn_.CreateSQLCommand(SelectAllWebUsers + " WHERE Name = " + paramName);
				cmd.AddString(paramName, name);

				using ( IDataReader r = cmd.ExecuteReader(trans) )
				{
					if ( r.Read() )
						return CWebUsers.LoadUser(r);
				}
			}

			throw new KeyNotFoundException();
		}
		/// <summary>
		/// Cached array elements are the cached users in dictionary order; the direct path sorts by
		/// Name.
		/// </summary>
		public CWebUserData[] GetAllWebUsers(IDatabaseTransaction trans)
		{
			if( cacheEnabled_ == true )
			{
				CacheAccess();
				Reload_tblWebUsers(trans);

				CWebUserData[] webUsers = new CWebUserData[cache_tblWebUsers_byName_.Values.Count];
				cache_tblWebUsers_byName_.Values.CopyTo(webUsers, 0);

				return webUsers;
			}
			else
			{
				List<CWebUserData> l = new List<CWebUserData>();

				using ( IDataReader r = conn_.CreateSQLCommand(SelectAllWebUsers + " ORDER BY Name").ExecuteReader(trans))
				{
					while ( r.Read() )
						l.Add(CWebUsers.LoadUser(r));
				}

				return l.ToArray();
			}
		}

		//
		// EventInfo Table Cache
		//
		public ExtendedEventInfo GetEventInfo(IDatabaseTransaction trans, ExtendedInfoID id)
		{
			// Always delegates to the event info cache, whatever cacheEnabled_ is, and does not
			// update the access counters.
			return _eventInfoCache.Find(trans, id);
		}
		/// <summary>
		/// Empties the event info cache right away, unlike the other sections, which only clear a
		/// flag and reload later.
		/// </summary>
		public void Invalidate_EventInfo()
		{
			_eventInfoCache.Clear();
		}

	}
}
