using System;
using System.Collections.Generic;
using System.Collections;
using LorsaNor;

namespace Telnovex.UI
{
    /// <summary>
    /// Keeps a hierarchy of SITES, UNIT TYPES, and then DATASETS, so that we can display
    /// a tree
    /// </summary>
    public class ConfigurationSelection : IConfigurationSelection
    {
        /// <summary>
        /// 0 for the configuration built straight from the database; each saved view sets its own
        /// ID afterwards.
        /// </summary>
        private long m_configurationID;
        private string m_configurationName;
        private SiteSelection[] m_sites;
        private Hashtable m_siteIDTable;

        // These are only used when you're configuring a measurement
        private Hashtable m_dataSetFilterTable;
        private Hashtable m_dataTypeFilterTable;

        bool m_isReadOnly;

        /// <summary>
        /// UNKNOWN until the first entry is configured; Configure and ConfigureFilter use it to
        /// decide whether per-data-set entries or a data type filter owns this view.
        /// </summary>
        FilterStateEnum m_configuredFilterState;
        FilteredIdEnum m_filteredData;

        //String used to describe column/sort state of the database
        private String columnSort_;

        /// <summary>
        /// Gather the excisting sites/unittypes/data sets
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="trans"></param>
        public ConfigurationSelection(IDatabaseConnection conn, IDatabaseTransaction trans)
        {
            m_isReadOnly = false;
            m_configuredFilterState = FilterStateEnum.UNKNOWN;
            m_filteredData = FilteredIdEnum.NO_FILTER;

            m_configurationID = 0;
            m_sites = null;
            // AAAA => no sort
            // 35C  => sort by Unit Name
            // 41C35C   => Sort by User Defined then Unit Name
            columnSort_ = "AAAAA";

            // First gather the SITE nodes that exist in the database.
            // We could call GetAllNodesAttachedTo(...) to just get the all the nodes associated with the site,
            // but we can't pass in multiple "ENUM_NODE_TYPE_EX"s; we have to do a client-side pass
            // Once we have the SITE node, we scan for the unit types we care about
            // Finally, we look for the datasets under the unit types
            SiteDef[] sites = conn.Cache.GetAllSites(trans);
            List<SiteSelection> filteredSites = new List<SiteSelection>(sites.Length);

            for(int i=0; i < sites.Length; i++)
            {
                SiteSelection site = new SiteSelection(conn, trans, sites[i]);

                // We only add those sites that have unit types
                if(site.UnitTypes != null)
                {
                    filteredSites.Add(site);
                }
            }

            if(filteredSites.Count > 0)
            {
                m_sites = filteredSites.ToArray();
            }

            // Throws when no site qualified, so a database with no pump, blower or controller
            // units cannot build a selection.
            ConstructTables();
        }

        public ConfigurationSelection(ConfigurationSelection config)
        {
            m_isReadOnly = config.m_isReadOnly;
            m_configuredFilterState = config.m_configuredFilterState;
            m_filteredData = config.m_filteredData;

            m_configurationID = config.m_configurationID;
            m_configurationName = config.m_configurationName;
            // Sites are copied one by one so each saved view gets its own boxes and filters.
            m_sites = new SiteSelection[config.m_sites.Length];
            columnSort_ = config.columnSort_;

            for(int i=0; i<config.m_sites.Length; i++)
            {
                m_sites[i] = new SiteSelection(config.m_sites[i]);
            }

            // The tables must be rebuilt from the copied sites; otherwise filters would change the
            // source's data sets.
            ConstructTables();
        }

        /// <summary>
        /// Updates the current configuration to the database
        /// </summary>
        /// <param name="database"></param>
        public void Update(IDatabase database)
        {
            RMSConfig rmsConfig = new RMSConfig(database.Connection);
            RMSConfigDef configDef = new RMSConfigDef();
            configDef.columnSort = columnSort_;
            configDef.id = m_configurationID;
            configDef.isPermanent = m_isReadOnly;
            configDef.name = m_configurationName;
            // Only the header row is written here, with no transaction; the entries are saved
            // through GetConfigurationEntryDefs.
            rmsConfig.Update(null, configDef);
        }

        public long ConfigurationID
        {
            get
            {
                return m_configurationID;
            }
            set
            {
                m_configurationID = value;
            }
        }

        public String ConfigurationName
        {
            get
            {
                return m_configurationName;
            }
            set
            {
                m_configurationName = value;
            }
        }

        public String ColumnSort
        {
            get
            {
                return columnSort_;
            }
            set
            {
                columnSort_ = value;
            }
        }

        public SiteSelection[] Sites
        {
            get
            {
                return m_sites;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
            set
            {
                m_isReadOnly = value;
            }
        }

        public FilteredIdEnum FilteredData
        {
            get
            {
                // Reading this can reset the filter state, because EvaluateFilter clears it when a
                // data set has changed.
                EvaluateFilter();
                return m_filteredData;
            }            
        }

        public IDataSetSelection Find(SiteID siteID, UnitID unitID, DataSetID dataSetID)
        {
            IDataSetSelection dataSet = null;

            SiteSelection site = (SiteSelection)m_siteIDTable[siteID];

            if(site != null)
            {
                UnitType unit = site.Find(unitID);

                if(unit != null)
                {
                    dataSet = unit.Find(dataSetID);
                }
            }

            return dataSet;
        }

        public string[] GetFilteredData(FilteredIdEnum filter)
        {
            if(filter == FilteredIdEnum.NO_FILTER)
            {
                throw new Exception("Can only GetFilteredData based on Data Set and Data Type, not on no filter");
            }

            // The table is looked up again for the enumerator; both calls return the same
            // Hashtable, so the count matches the loop.
            string[] returnVal = new string[GetFilteredTable(filter).Values.Count];
            System.Collections.IEnumerator imye = GetFilteredTable(filter).Values.GetEnumerator();

            uint index = 0;
            while (imye.MoveNext())
            {
                List<DataSetSelection> DSList = (List<DataSetSelection>)imye.Current;
                // Every list in the table has at least one entry, since Add creates a list only
                // when adding to it, so the first entry gives the shared name.
                returnVal[index] = DSList[0].GetFilteredName(filter);
                ++index;
            }

            return returnVal;
        }

        /// <summary>
        /// Configures the selector to select the appropriate dataset or data type
        /// </summary>
        /// <param name="configEntryDef"></param>
        public void Configure(RMSConfigEntryDef configEntryDef)
        {
            // A site and unit of 0 marks a filter entry by data type rather than one specific data
            // set.
            if(configEntryDef.siteID == 0 && configEntryDef.unitID == 0)
            {
                ConfigureFilter(configEntryDef);
                return;
            }

            // One explicit data set entry makes the view unfiltered, and ConfigureFilter then
            // ignores later data type entries.
            m_configuredFilterState = FilterStateEnum.UNFILTERED;
            IDataSetSelection peteyD = Find(configEntryDef.siteID, configEntryDef.unitID, configEntryDef.dataSetID);
            
            if(peteyD != null)
            {
                peteyD.Boxed = true;
            }
        }

        /// <summary>
        /// Sets the filter box
        /// </summary>
        /// <param name="name">This can be the DataSetName, because it's not possible to configure more than one dataset by this dataset's name,
        ///                     but you can configure more than one datatype by this datatype's name</param>
        /// <param name="filter">Which filter we are using (either data set or data type)</param>
        /// <param name="boxed">Filtered box</param>
        public void SetFilterBoxed(string name, FilteredIdEnum filter, bool boxed)
        {
            if(filter == FilteredIdEnum.NO_FILTER)
            {
                throw new Exception("Can only SetFilter based on Data Set and Data Type, not on no filter");
            }

            // Switching filter kind, or finding the old filter invalid, clears every filter mark
            // before the new one is applied.
            if(EvaluateFilter() == false || filter != m_filteredData)
            {
                Clean();
                m_configuredFilterState = FilterStateEnum.FILTERED;
                m_filteredData = filter;                
            }

            Filter(name, boxed);
        }

        public bool GetFilterBoxed(string name, FilteredIdEnum filter)
        {
            // Throws if the name is unknown for this filter kind.
            List<DataSetSelection> DSList = GetFilteredDataSet(name, filter);
            return (EvaluateFilter() && (filter == m_filteredData) && (DSList[0].Boxed));
        }

        /// <summary>
        /// Stops the selector from filtering out datasets
        /// </summary>
        public void Clean()
        {
            System.Collections.IEnumerator imye = m_dataSetFilterTable.Values.GetEnumerator();

            while (imye.MoveNext())
            {
                List<DataSetSelection> DSList = (List<DataSetSelection>) imye.Current;
                foreach (DataSetSelection ds in DSList)
                {
                    ds.SetFilter(false);
                }
            }

            m_configuredFilterState = FilterStateEnum.UNFILTERED;
        }

        /// <summary>
        /// Returns a list of RMSConfigEntryDefs of the same selection
        /// </summary>
        /// <param name="singleConfigEntryDefs"></param>
        public void GetConfigEntryDefs(List<RMSConfigEntryDef> singleConfigEntryDefs)
        {
            // If there's a filter, then I need the pretend something special
            if(EvaluateFilter() && m_filteredData == FilteredIdEnum.FILTER_ON_DATA_TYPE)
            {
                System.Collections.IEnumerator imye = GetFilteredTable(m_filteredData).Values.GetEnumerator();
                while (imye.MoveNext())
                {
                    List<DataSetSelection> DSList = (List<DataSetSelection>) imye.Current; 
                    if(DSList != null)
                    {
                        IDataSetSelection dtSel = DSList[0];
                        if(dtSel.Boxed)
                        {
                            RMSConfigEntryDef configEntryDef = new RMSConfigEntryDef();
                            configEntryDef.id = 0;
                            configEntryDef.rmsConfigID = m_configurationID;
                            configEntryDef.siteID = new SiteID(0);
                            configEntryDef.siteName = "";
                            configEntryDef.unitID = new UnitID(0);
                            configEntryDef.unitName = "";
                            configEntryDef.dataSetID = new DataSetID(0);
                            configEntryDef.dataSetName = "";
                            configEntryDef.dataTypeID = dtSel.DataTypeID;
                            configEntryDef.dataTypeName = dtSel.DataTypeName;
                            singleConfigEntryDefs.Add(configEntryDef);
                        }
                    }

                }
                return;
            }

            // Otherwise...

            foreach(SiteSelection site in Sites)
            {
                foreach(UnitType unitType in site.UnitTypes)
                {
                    foreach(DataSetSelection dataSet in unitType.DataSets)
                    {
                        if(dataSet.Boxed)
                        {
                            RMSConfigEntryDef configEntryDef = new RMSConfigEntryDef();
                            configEntryDef.id = 0;
                            configEntryDef.rmsConfigID = m_configurationID;
                            configEntryDef.siteID = site.SiteID;
                            configEntryDef.siteName = site.SiteName;
                            configEntryDef.unitID = unitType.UnitID;
                            configEntryDef.unitName = unitType.UnitName;
                            configEntryDef.dataSetID = dataSet.DataSetID;
                            configEntryDef.dataSetName = dataSet.DataSetName;
                            configEntryDef.dataTypeID = new DataTypeID(0L);
                            configEntryDef.dataTypeName = "";
                            singleConfigEntryDefs.Add(configEntryDef);
                        }
                    }
                }
            }
        }

        public bool EvaluateFilter()
        {
            // Any state other than FILTERED, including UNKNOWN, is set back to unfiltered.
            if(m_configuredFilterState != FilterStateEnum.FILTERED)
            {
                m_configuredFilterState = FilterStateEnum.UNFILTERED;
                m_filteredData = FilteredIdEnum.NO_FILTER;
                return false;
            }


            // Only the data set table is scanned; it holds every data set, so one changed box
            // anywhere drops the filter.
            System.Collections.IEnumerator imye = GetFilteredTable(FilteredIdEnum.FILTER_ON_DATA_SET).Values.GetEnumerator();

            while (imye.MoveNext())
            {
                List<DataSetSelection> DSList = (List<DataSetSelection>)imye.Current;
                foreach (DataSetSelection ds in DSList)
                {
                    if (ds.IsDirty())
                    {
                        m_configuredFilterState = FilterStateEnum.UNFILTERED;
                        m_filteredData = FilteredIdEnum.NO_FILTER;
                        return false;
                    }
                }
            }

            return true;
        }

        private Hashtable GetFilteredTable(FilteredIdEnum filter)
        {
            Hashtable table = null;

            switch(filter)
            {
                case FilteredIdEnum.FILTER_ON_DATA_SET:
                    table = m_dataSetFilterTable;
                    break;

                case FilteredIdEnum.FILTER_ON_DATA_TYPE:
                    table = m_dataTypeFilterTable;
                    break;
            }

            // Returns null for NO_FILTER, and callers would then fail on a null table.
            return table;
        }

        private List<DataSetSelection> GetFilteredDataSet(string name, FilteredIdEnum filter)
        {
            List<DataSetSelection> DSList = (List<DataSetSelection>)GetFilteredTable(filter)[name];
            if(DSList == null)
            {
                throw new Exception("Attempting to filter on a name that doesn't correspond to any data sets under the selected database.  Name=" + name + " filter=" + m_filteredData.ToString());
            }

            return DSList;
        }

        /// <summary>
        /// Create the m_siteIDTable and the Hashtables under m_siteIDTable 
        /// </summary>
        private void ConstructTables()
        {
            if(m_sites == null)
            {
                throw new Exception("No sites are in the database");
            }

            m_siteIDTable = new Hashtable();

            foreach(SiteSelection site in m_sites)
            {
                // Throws on a duplicate SiteID.
                m_siteIDTable.Add(site.SiteID, site);
            }

            m_dataSetFilterTable = new Hashtable();
            m_dataTypeFilterTable = new Hashtable();

            foreach(SiteSelection site in Sites)
            {
                foreach(UnitType unitType in site.UnitTypes)
                {
                    foreach(IDataSetSelection dataSet in unitType.DataSets)
                    {
                        Add((DataSetSelection)dataSet, FilteredIdEnum.FILTER_ON_DATA_SET);
                        Add((DataSetSelection)dataSet, FilteredIdEnum.FILTER_ON_DATA_TYPE);
                    }
                }
            }

        }

        private void ConfigureFilter(RMSConfigEntryDef configEntryDef)
        {
            if(configEntryDef.dataSetID == 0 && configEntryDef.dataTypeID == 0)
            {
                return;     // Not filtering
            }

            // A dataSetID on the entry, or earlier explicit data set entries, mean a data type
            // filter is not used.
            if(m_configuredFilterState == FilterStateEnum.UNFILTERED || configEntryDef.dataSetID != 0)
            {
                return;     // A regular configuration has already claimed it's the one, so to heck with the filter
            }

            if(m_configuredFilterState == FilterStateEnum.UNKNOWN)
            {
                m_configuredFilterState = FilterStateEnum.FILTERED;
                m_filteredData = FilteredIdEnum.FILTER_ON_DATA_TYPE;
            }

            // Later data type entries add to the same filter without resetting it.
            Filter(configEntryDef.dataTypeName, true);
        }


        /// <summary>
        /// This function modifies what boxes are actually be displayed in the gui
        /// it modifies the datasets or data types, but they are covered by IDataSetSelection, so
        /// that way I can treat them the same
        /// </summary>
        /// <param name="name"></param>
        /// <param name="boxFilter"></param>
        private void Filter(string name, bool boxFilter)
        {
            // Unknown names are ignored here, so a stored data type that no longer exists does not
            // stop loading.
            try
            {
                List<DataSetSelection> DSList = GetFilteredDataSet(name, m_filteredData);

                foreach (DataSetSelection ds in DSList)
                {
                    ds.SetFilter(boxFilter);
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Table that keeps track of all the data sets
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="filter"></param>
        private void Add(DataSetSelection dataSet, FilteredIdEnum filter)
        {
            List<DataSetSelection> DSList = null;

            Hashtable table = GetFilteredTable(filter);
            // The key is the name that matches the filter kind, so data sets with the same name or
            // type share one list.
            string name = dataSet.GetFilteredName(filter);
            if (!table.ContainsKey(name))
            {
                DSList = new List<DataSetSelection>();
                table.Add(name, DSList);
            }
            else
            {
                DSList = (List<DataSetSelection>)table[name];
            }

            DSList.Add(dataSet);
        }
    }
}
