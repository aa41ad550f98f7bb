/*
 * Holds one site's unit types, built either from the database node cache or by copying another
 * SiteSelection. The database constructor finds the node for the site, collects the device,
 * module, MGD and CM-device nodes whose parent is that node, and keeps the unit types that have
 * datasets. AddToHashes then indexes each kept unit type by UnitID and each of its datasets by
 * "UnitName\DataSetName" for the two Find overloads. m_unitTypes stays null when no unit type
 * qualifies, and ConfigurationSelection leaves such sites out.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LorsaNor;
using System.Windows.Forms;
using Utility;

namespace Telnovex.UI
{
    /// <summary>
    /// Creates a tree of unit types
    /// </summary>
    public class SiteSelection
    {
        private SiteID m_siteID;
        private String m_siteName;
        private UnitType[] m_unitTypes;
        private Hashtable m_dataSetTable;
        private Hashtable m_unitIDTable;

        public SiteSelection(IDatabaseConnection conn, IDatabaseTransaction trans, SiteDef site)
        {
            m_dataSetTable = new Hashtable();
            m_unitIDTable = new Hashtable();
            
            m_siteID = site.id;
            m_siteName = (site.description != null ? site.description : String.Empty);

            // Gather all of the unit type nodes included in this site
            m_unitTypes = null;
            List<NodeDef> nodes = conn.Cache.GetAllNodes(trans);
            NodeID siteNode = new NodeID(0);
            foreach(NodeDef node in nodes)
            {
                if(node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE && node.Pointer.IDValue == site.id.IDValue)
                {
                    siteNode = node.ID;
                    // The first node that points at this site is taken.
                    break;
                }
            }

            List<NodeDef>unitNodes = new List<NodeDef>();
            foreach(NodeDef node in nodes)
            {
                if(node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE || 
                    node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE ||
                    node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MGD ||
                    node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE)
                {
                    // Only direct children of the site node are collected. Units that sit deeper
                    // in the tree are not.
                    if(node.ParentID == siteNode)
                    {
                        unitNodes.Add(node);
                    }
                }
            }

            if(unitNodes.Count > 0)
            {
                List<UnitType> filteredUnitTypes = new List<UnitType>(unitNodes.Count);
                for(int i=0; i<unitNodes.Count; i++)
                {
                    // A KeyNotFoundException from the UnitType constructor is logged and that node
                    // is skipped. Any other exception propagates.
                    try
                    {
                        UnitType unitType = new UnitType(conn, trans, unitNodes[i]);
                        // Unit types with no datasets are neither kept nor indexed.
                        if(unitType.DataSets != null)
                        {
                            filteredUnitTypes.Add(unitType);
                            AddToHashes(unitType);
                        }
                    }
                    catch(System.Collections.Generic.KeyNotFoundException)
                    {
                        Logger.LogError("Unit type not found for node " +
                            unitNodes[i].Name + " (ID " + unitNodes[i].ID.ToString() + ")");
                    }
                }

                // With no usable unit types, m_unitTypes stays null, and UnitTypes reports null to
                // callers.
                if(filteredUnitTypes.Count > 0)
                {
                    m_unitTypes = filteredUnitTypes.ToArray();
                }
            }            
        }

        public SiteSelection(SiteSelection site)
        {
            // The copy builds its own tables and indexes new UnitType objects, so lookups on the
            // copy return the copy's objects, not the source's.
            m_dataSetTable = new Hashtable();
            m_unitIDTable = new Hashtable();
            
            m_siteID = site.m_siteID;
            m_siteName = site.m_siteName;

            if(site.m_unitTypes != null)
            {
                m_unitTypes = new UnitType[site.m_unitTypes.Length];
                for(int i=0; i<site.m_unitTypes.Length; i++)
                {
                    m_unitTypes[i] = new UnitType(site.m_unitTypes[i]);
                    AddToHashes(m_unitTypes[i]);
                }
            }
            else
            {
                // A source without unit types gives a copy without unit types, so the null check
                // in ConfigurationSelection still applies.
                m_unitTypes = null;
            }
        }

        /// <summary>
        /// Returns the SiteID of this site
        /// </summary>
        public SiteID SiteID
        {
            get
            {
                return m_siteID;
            }
        }

        /// <summary>
        /// Returns the name of this site
        /// </summary>
        public String SiteName
        {
            get
            {
                return m_siteName;
            }
        }

        /// <summary>
        /// Returns the a list of UnitType that only include the UnitTypes in this site
        /// </summary>
        public UnitType[] UnitTypes
        {
            get
            {
                return m_unitTypes;
            }
        }

        /// <summary>
        /// Checks to see if either a UnitType checkmark or a DataSet checkmark has been checked
        /// for the given site
        /// </summary>
        /// <returns></returns>
        public bool IsSiteChecked()
        {
            bool unitChecked = false;
            // Needs a site with unit types, because a foreach over a null m_unitTypes throws.
            // Returns true as soon as one unit type reports itself checked.
            foreach(UnitType ut in m_unitTypes)
            {
                if(ut.IsUnitChecked())
                {
                    unitChecked = true;
                    break;
                }
            }

            return unitChecked;
        }

        /// <summary>
        /// Boxes or unboxes a data set
        /// </summary>
        /// <param name="box"></param>
        public void SetBoxed(bool box)
        {
            // Passes the flag to every unit type in turn. The same non-null precondition applies.
            foreach(UnitType ut in m_unitTypes)
            {
                ut.SetBoxed(box);
            }
        }

        public UnitType Find(UnitID unitID)
        {
            // Returns null when the unit id was never indexed.
            return (UnitType) m_unitIDTable[unitID];
        }

        public IDataSetSelection Find(string param)
        {
            // The key is the unit name and the dataset name joined by a backslash, for example
            // "Pump\Flow". Returns null when there is no match.
            return (IDataSetSelection)m_dataSetTable[param];
        }

        public string[] GetAllDataSets()
        {
            string[] returnVal = null;

            // Returns null rather than an empty array when the site has no datasets. Key order
            // follows the Hashtable and is not sorted.
            if(m_dataSetTable.Keys.Count > 0)
            {
                returnVal = new string[m_dataSetTable.Keys.Count];
                int idx = 0;

                System.Collections.IEnumerator imye = m_dataSetTable.Keys.GetEnumerator();

                while(imye.MoveNext())
                {
                    string key = (string)imye.Current;
                    returnVal[idx++] = key;
                }
            }

            return returnVal;
        }

        private void AddToHashes(UnitType unit)
        {
            // A duplicate UnitID makes Hashtable.Add throw here, outside the try block, and
            // neither constructor catches that exception.
            m_unitIDTable.Add(unit.UnitID, unit);

            foreach(IDataSetSelection ds in unit.DataSets)
            {
                try
                {
                    // For unit "Pump" with dataset "Flow", the key is "Pump\Flow". When two unit
                    // types share a name and a dataset name, the first one indexed keeps the key.
                    string key = unit.UnitName + "\\" + ds.DataSetName;
                    if(m_dataSetTable.ContainsKey(key) == false)
                    {
                        m_dataSetTable.Add(unit.UnitName + "\\" + ds.DataSetName, ds);
                    }
                }
                catch
                {}
            }
        }
    }
}
