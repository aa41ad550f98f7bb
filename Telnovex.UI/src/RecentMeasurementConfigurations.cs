/*
 * Builds one ConfigurationSelection tree from the database, then makes a copy of it for each saved
 * configuration definition and sets that copy's id, name, read-only flag and column sort. The
 * stored entries are then replayed, in list order, onto the copy whose id they name. The copy
 * constructor re-evaluates each source configuration's filter before copying it.
 * GetConfigurationEntryDefs joins the entries of the configurations in array order.
 */
using System.Collections.Generic;
using System.Collections;
using LorsaNor;

namespace Telnovex.UI
{
    public class RecentMeasurementConfigurations
    {
        uint m_selection;
        ConfigurationSelection[] m_configurations;

        public RecentMeasurementConfigurations(IDatabaseConnection conn, IDatabaseTransaction trans,
            List<RMSConfigDef> configDefs, List<RMSConfigEntryDef> selections)
        {
            // The database is read only here, and each configuration below starts as a copy of
            // this tree.
            ConfigurationSelection selAll = new ConfigurationSelection(conn, trans);

            // Clone the selAll the number of times that we have the configurations
            m_configurations = new ConfigurationSelection[configDefs.Count];
            m_selection = 0;
            
            Hashtable configTable = new Hashtable();

            for(int i=0; i<configDefs.Count; i++)
            {
                m_configurations[i] = new ConfigurationSelection(selAll);
                m_configurations[i].ConfigurationID = configDefs[i].id;
                m_configurations[i].ConfigurationName = configDefs[i].name;
                m_configurations[i].ReadOnly = configDefs[i].isPermanent;
                m_configurations[i].ColumnSort = configDefs[i].columnSort;
                // Hashtable.Add throws on a duplicate key, so two definitions with the same id
                // make this constructor throw.
                configTable.Add(m_configurations[i].ConfigurationID, m_configurations[i]);
            }

            foreach(RMSConfigEntryDef configEntryDef in selections)
            {
                // The Hashtable indexer returns null for a missing key, so entries that point at
                // an unknown configuration are skipped.
                ConfigurationSelection configSel = (ConfigurationSelection)configTable[configEntryDef.rmsConfigID];

                if(configSel != null)
                {
                    // Order matters: an entry that names a site and unit sets the state to
                    // UNFILTERED, and a later data-type-only entry then leaves the filter alone.
                    // For entries [dataset entry, data type entry], only the dataset gets boxed.
                    configSel.Configure(configEntryDef);
                }
            }
        }

        public RecentMeasurementConfigurations(RecentMeasurementConfigurations recentMeasure)
        {
            m_selection = recentMeasure.m_selection;
            m_configurations = new ConfigurationSelection[recentMeasure.m_configurations.Length];

            for(int i=0; i < recentMeasure.m_configurations.Length; i++)
            {
                ConfigurationSelection configSel = recentMeasure.m_configurations[i];
                // Resets the source to UNFILTERED if its filter no longer holds, so the copy takes
                // the current state.
                configSel.EvaluateFilter();
                m_configurations[i] = new ConfigurationSelection(configSel);
            }
        }

        public uint Selection
        {
            get
            {
                return m_selection;
            }
            set
            {
                // Out-of-range values are ignored: with 3 configurations, setting 3 leaves the
                // selection unchanged.
                if(value < m_configurations.Length)
                {
                    m_selection = value;
                }
            }
        }

        public ConfigurationSelection[] Configurations
        {
            get
            {
                return m_configurations;
            }
        }

        public List<RMSConfigEntryDef> GetConfigurationEntryDefs()
        {
            List<RMSConfigEntryDef> configurationEntryDefs = new List<RMSConfigEntryDef>();
            List<RMSConfigEntryDef> perConfigurationEntryDefs;

            for(int i=0; i < m_configurations.Length; i++)
            {
                // Each configuration gets its own fresh list, and its entries are then added to
                // the combined result.
                perConfigurationEntryDefs = new List<RMSConfigEntryDef>();
                m_configurations[i].GetConfigEntryDefs(perConfigurationEntryDefs);
                configurationEntryDefs.AddRange(perConfigurationEntryDefs);
            }

            return configurationEntryDefs;
        }            
    }
}
