/*
 * Builds a selectable unit and the data sets beneath it. The unit can be a device, module, MGD or
 * CM device. The constructor resolves the unit's ID and name from the node's pointer type, then
 * scans all cached nodes for data-set children of that node. It loads their extended records in a
 * single batch call and wraps each one as a DataSetSelection, kept both in an array and in a
 * hashtable keyed by data-set ID that serves Find. The copy constructor copies every selection and
 * rebuilds the table around the copies. SetBoxed and IsUnitChecked write and read the check state
 * across all of the unit's data sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LorsaNor;
using Utility;

namespace Telnovex.UI
{
    public class UnitType
    {
	    //*************************************************************************
	    //*************************************************************************
	    private void GetUnitIDAndName(	IDatabaseConnection conn, 
										IDatabaseTransaction trans,
							            NodeDef unitNodeDef,
							            ref UnitID unitID, 
							            ref String unitName)
	    {
			// The node's pointer type decides which cache table is read and which field becomes
			// the name: model number, module name, site ID or module name. Unsupported types throw
			// ArgumentException.
			try
			{
			    switch (unitNodeDef.Pointer.NodeType)
			    {
			    case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
					    unitID		= conn.Cache.GetDeviceByDeviceID(trans,(DeviceID)unitNodeDef.Pointer).m_UnitID;
					    unitName	= conn.Cache.GetDeviceByDeviceID(trans,(DeviceID)unitNodeDef.Pointer).m_strModelNumber;
					    break;
			    case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
					    unitID		= conn.Cache.GetModuleByModuleID(trans,(ModuleID)unitNodeDef.Pointer).m_UnitID;
					    unitName	= conn.Cache.GetModuleByModuleID(trans,(ModuleID)unitNodeDef.Pointer).m_strModuleName;
					    break;
			    case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
					    unitID		= conn.Cache.GetMGDDeviceByMGDDeviceID(trans,(MGDDeviceID)unitNodeDef.Pointer).m_UnitID;
					    unitName	= conn.Cache.GetMGDDeviceByMGDDeviceID(trans,(MGDDeviceID)unitNodeDef.Pointer).m_szSiteID;
					    break;
			    case ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
					    unitID		= conn.Cache.GetCMDeviceByDeviceID(trans,(CMDeviceID)unitNodeDef.Pointer)._unitID;
					    unitName	= conn.Cache.GetCMDeviceByDeviceID(trans,(CMDeviceID)unitNodeDef.Pointer)._moduleName;
					    break;
				default:
					    throw (new ArgumentException("Cannot GetUnitIDAndName for node " + unitNodeDef.ID));
			    }
			}
			catch (Exception e)
			{
				Logger.LogError(e);
				// Any failure is logged and rethrown with its original stack trace, so the
				// constructor fails too.
				throw;
			}
	    }
	    //*************************************************************************
	    //*************************************************************************
        public UnitType(IDatabaseConnection conn, IDatabaseTransaction trans, NodeDef unitNodeDef)
        {
		    // The table is created first so that Find works, returning null, even when the unit
		    // has no data sets.
		    m_dataSetIDTable	= new Hashtable();
		    GetUnitIDAndName(	conn				,
								trans 				,
							    unitNodeDef 		,
							    ref m_unitID 		, 
							    ref m_unitName		);
		    // Stays null unless at least one selection is built, so DataSets returns null rather
		    // than an empty array.
		    m_dataSets	= null;
            List<NodeDef> dataNodeDefList = new List<NodeDef>();

            foreach (NodeDef theNodeDef in conn.Cache.GetAllNodes(trans))
            {
                // Only nodes whose pointer is a data set and whose parent is this unit node are
                // collected.
                if ((theNodeDef.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET) && (theNodeDef.ParentID == unitNodeDef.ID))
                {
                    try
                    {
                        dataNodeDefList.Add(theNodeDef);
                    }
                    catch
                    {
                        // Do nothing
				    }
                }
            }

            // With no data-set children, the batch query is skipped and m_dataSets stays null.
            if (dataNodeDefList.Count > 0)
            {
                List<DataSetID> dataIDs = new List<DataSetID>();

                foreach (NodeDef theNodeDef in dataNodeDefList)
                {
                    dataIDs.Add((DataSetID)theNodeDef.Pointer);
                }

                List<CDataSetEx> dataExList = (new CDataSets(conn)).GetDataSetsOnDataSetIDs(null, dataIDs);

                {
                    // Maps each returned ID to its record; when IDs repeat, the first record is
                    // kept.
                    Dictionary<DataSetID, CDataSetEx> htDataSetIDToDataSetEx = new Dictionary<DataSetID, CDataSetEx>();
				    foreach (CDataSetEx theDataSetEx in dataExList)
				    {
                        try
                        {
                            if (!htDataSetIDToDataSetEx.ContainsKey(theDataSetEx.m_nDataSetID))
                            {
                                htDataSetIDToDataSetEx.Add(theDataSetEx.m_nDataSetID, theDataSetEx);
                            }
                        }
                        catch(ArgumentException)
                        {
                            // Do nothing.
                        }
				    }

                    List<DataSetSelection> dataSetSelectionList = new List<DataSetSelection>(dataNodeDefList.Count);
				    for (int i=0; i<dataNodeDefList.Count; i++)
				    {
					    // If a child's ID is missing from the query results, the dictionary
					    // indexer throws outside any try block and the constructor fails.
					    DataSetSelection	theDataSet	= new DataSetSelection(conn,trans,dataNodeDefList[i],htDataSetIDToDataSetEx[(DataSetID)dataNodeDefList[i].Pointer]);
					    // Selections with a zero data-set ID are left out of both the array and
					    // the table.
					    if (theDataSet.DataSetID != 0)
					    {
                            try
						    {
							    dataSetSelectionList.Add(theDataSet);
							    // When two nodes share an ID, both go into the array, but the
							    // table keeps only the first.
							    if (!m_dataSetIDTable.ContainsKey(theDataSet.DataSetID))
							    {
								    m_dataSetIDTable.Add(theDataSet.DataSetID,theDataSet);
							    }
						    } catch {
                                // Do nothing
						    }
					    }
				    }
				    if (dataSetSelectionList.Count > 0)
				    {
					    m_dataSets	= dataSetSelectionList.ToArray();
				    }
                }
            }
        }

		//*********************************************************************
		//*********************************************************************
		public UnitType(UnitType unitType)
		{
			// A fresh table maps IDs to the copied selections, so changing Boxed on the copy
			// leaves the source unit unaffected.
			m_dataSetIDTable	= new Hashtable();
			m_unitID			= unitType.m_unitID;
			m_unitName			= unitType.m_unitName;
			if (unitType.m_dataSets != null)
			{
				m_dataSets = new DataSetSelection[unitType.m_dataSets.Length];
				for (int i=0; i<unitType.m_dataSets.Length; i++)
				{
					try {
						// If a copy fails, its slot stays null and is absent from the table.
						m_dataSets[i]	= new DataSetSelection(unitType.m_dataSets[i]);
						if (!m_dataSetIDTable.ContainsKey(m_dataSets[i].DataSetID))
						{
							m_dataSetIDTable.Add(m_dataSets[i].DataSetID,m_dataSets[i]);
						}
					}
					catch {}
				}
			} else {
				m_dataSets = null;
			}
		}

		//*********************************************************************
		//*********************************************************************
		public UnitID UnitID
		{
			get { return m_unitID; }
		}

        //*********************************************************************
        //*********************************************************************
        public string UnitName
        {
            get { return m_unitName; }
        }

		//*********************************************************************
		//*********************************************************************
		public IDataSetSelection[] DataSets
		{
			get {
				// Returns the internal array itself, or null when the unit has no data sets.
				return m_dataSets;
			}
		}

		//*********************************************************************
		//*********************************************************************
		public void SetBoxed(bool box)
		{
			// Going through the Boxed setter marks every selection dirty.
			if (m_dataSets != null)
			{
				for (int i=0; i<m_dataSets.Length; i++)
				{
					m_dataSets[i].Boxed = box;
				}
			}
		}

		//*********************************************************************
		//*********************************************************************
		public IDataSetSelection Find(DataSetID dataSetID)
		{
			// The Hashtable indexer returns null for an unknown ID, so Find returns null in that
			// case.
			return (IDataSetSelection)m_dataSetIDTable[dataSetID];
		}
	
		//*********************************************************************
		//*********************************************************************
		public bool IsUnitChecked()
		{
		// True as soon as any data set is boxed; false when none are boxed or the unit has no data
		// sets.
		bool	bChecked = false;
			if (m_dataSets != null)
			{
				for (int i=0; i<m_dataSets.Length; i++)
				{
			        if (m_dataSets[i].Boxed)
					{
						bChecked = true;
						break;
					}
				}
			}
			return bChecked;
		 }
		
		//*********************************************************************
		//*********************************************************************
		private UnitID				m_unitID;
        private string              m_unitName;
		/// <summary>
		/// Null when the unit has no usable data sets.
		/// </summary>
		private DataSetSelection[]	m_dataSets;
		/// <summary>
		/// Data-set ID to selection; for a duplicate ID, the first selection added is the one kept.
		/// </summary>
		private Hashtable			m_dataSetIDTable;

       
    }
}
