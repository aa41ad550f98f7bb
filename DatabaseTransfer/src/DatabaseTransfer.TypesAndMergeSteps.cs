/*
 * Holds the helper types and the merge steps that copy sites, units, datasets and samples from the
 * source database into the destination database. Merge checks the merge type and the source and
 * destination selections, then routes the work to AddUnitToSite, MergeDatasetToUnit or
 * MergeDatasetToDataset. Those methods reach MergeDataSampleToDataset or AddDatasetToUnit, and all
 * writes go through m_TransDest. User answers about overwriting are kept in shared fields
 * (m_ReplaceDuplicateData, m_ProcessFlowRateDataset) and reused across calls. Each step logs and
 * rethrows with its own name as a prefix. TelnovexCSVHeader builds a CSV header that describes a
 * set of columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorsaNor;
using Utility;

namespace DatabaseTransfer
{	
	public partial class DatabaseTransfer : IDisposable
	{
		protected struct DataSetInfo
		{
			public DataSetID DataSetID;
			public ElnonoQuantityID ElnonoQuantityID;
			public string Label;
			public string Units;
			public string Resolution;
			public string SignificantDigits;
			public DataTypeID DataTypeID;
			public SysProcID SysProcID;
		}

		public struct FDVSample
		{
			public DateTime AcquisitionTime;
			public double flowReading;
			public double levelReading;
			public double velocityReading;
		}

		protected class FDVSet
		{
			public SysProcID SysProcID;
			/// <summary>
			/// The IDs start at 0 rather than null, so a set that is never filled still holds
			/// comparable ID values.
			/// </summary>
			public SiteID SiteID = new LorsaNor.SiteID(0);
			public UnitID UnitID = new LorsaNor.UnitID(0);
			public DataSetID FlowRateDataSetID = new LorsaNor.DataSetID(0);
			public DataSetID LevelDataSetID = new LorsaNor.DataSetID(0);
			public DataSetID VelocityDataSetID = new LorsaNor.DataSetID(0);
		}

		protected enum DataWriteType
		{
			ADD,
			UPDATE,
			CHECK_IF_EXISTS
		}

		public class DataSetStruct
		{
			public CDataSetEx dataset;
			public bool newDataset;
		}

		/// <summary>
		/// Collects one HeaderColumn per data column and prints them transposed: each label becomes
		/// one header line, followed by that label's value for every column.
		/// </summary>
		protected class TelnovexCSVHeader
		{
			/// <summary>
			/// This comes from the current culture, so the header uses "," under en-US but ";"
			/// under many European cultures.
			/// </summary>
			public string PrimarySeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			public string SecondarySeparator = "|";
			List<string> m_HeaderLabels = new List<string>();
			public List<HeaderColumn> m_HeaderColumns = new List<HeaderColumn>();

            public struct HeaderColumn
            {
                public string SiteName;
                public string ElnonoQuantity;
                public string Label;
                public string Units;
                public string Resolution;
                public string SignificantDigits;
                public string DeviceName;
                public string SerialNumber;
                public string DataTypeID;

                //add FlowCon and FlowConDetails
                public string FlowCon;
                public string FlowConDetails;
            }

			/// <summary>
			/// The order of these labels must match the case numbers in print(). "Elnono Data Type
			/// ID" is added last here, at index 10, after FlowCon and FlowConDetails.
			/// </summary>
			public TelnovexCSVHeader()
			{
				m_HeaderLabels.Add("Site Name");
				m_HeaderLabels.Add("Elnono Quantity");
				m_HeaderLabels.Add("Label");
				m_HeaderLabels.Add("Units");
				m_HeaderLabels.Add("Resolution");
				m_HeaderLabels.Add("Significant Digits");
				m_HeaderLabels.Add("Device Name");
				m_HeaderLabels.Add("Device Serial Number");
                //Add flowcon and flowcon details to header
                m_HeaderLabels.Add("FlowCon");
                m_HeaderLabels.Add("FlowConDetails");
				m_HeaderLabels.Add("Elnono Data Type ID");
			}

			/// <summary>
			/// Builds one line per label. For example, with two columns for sites A and B, the
			/// first line is "Site Name" + sep + "A" + sep + "B" + "\n". With no columns, each line
			/// holds only the label.
			/// </summary>
			public string print()
			{
				string headerString = "";

				for(int headerLabelIterator = 0; headerLabelIterator < m_HeaderLabels.Count; ++headerLabelIterator)
				{
					headerString = headerString + m_HeaderLabels[headerLabelIterator];
					for(int i = 0; i < m_HeaderColumns.Count; ++i)
					{
						// The label index picks the field. A label added beyond index 10 without a
						// matching case would print with no values.
						switch(headerLabelIterator)
						{
							case 0:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].SiteName;
							break;
							case 1:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].ElnonoQuantity;
							break;
							case 2:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].Label;
							break;
							case 3:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].Units;
							break;
							case 4:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].Resolution;
							break;
							case 5:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].SignificantDigits;
							break;
							case 6:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].DeviceName;
							break;
							case 7:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].SerialNumber;
							break;
            
                            //Write flowcon and flowcon detail fields to be written
                             case 8:
                                 headerString = headerString + PrimarySeparator;
                                 headerString = headerString + m_HeaderColumns[i].FlowCon;
                             break;
                             case 9:
                                 headerString = headerString + PrimarySeparator;
                                 headerString = headerString + m_HeaderColumns[i].FlowConDetails;
                             break;
							case 10:
								headerString = headerString + PrimarySeparator;
								headerString = headerString + m_HeaderColumns[i].DataTypeID;
							break;
						}
					}
					headerString = headerString + "\n";
				}

				return headerString;
			}
		}

		protected class DataSetIDInfo
		{
			public LorsaNor.DataSetID dataSetID;
			public bool convert;
			public CDataUnitDataEx newDataUnit;
			public DataTypeID dataTypeID;
		}

		protected class UnitDataSets
		{
			public UnitID UnitID;
			public List<DataSetIDInfo> DataSetIDInfoList = new List<DataSetIDInfo>();
		}

		protected class SampleTimesList
		{
			public int Earliest;
			public List<DateTime> AcquisitionTimeList = new List<DateTime>();
		}

		protected class DataBlock
		{
			public UnitID UnitID;
			public DataSetID DataSetID;
			public DataTypeID dataTypeID;
			public Queue<TimeReadingPair> TimeReadingPairQueue;
			public bool convert;
			public CDataUnitDataEx newDataUnit;

			/// <summary>
			/// The queue is created here so that a new block can be filled without a null check.
			/// </summary>
			public DataBlock()
			{
				TimeReadingPairQueue = new Queue<TimeReadingPair>();
			}

		}
		protected class MergeSiteData
		{
			public SiteID SiteID;
			public List<MergeUnitData> UnitDataList;
			public MergeSiteData()
			{
				// The list is always created so that Merge can read Count and iterate without a
				// null check.
				UnitDataList = new List<MergeUnitData>();
			}
		}

		protected enum MergeType
		{
			Unknown,
			SiteToSite,
			SiteToUnit,
			SiteToDataset,
			UnitToSite,
			UnitToUnit,
			UnitToDataset,
			DatasetToSite,
			DatasetToUnit,
			DatasetToDataset
		}
		
		protected class MergeUnitData
		{
			public UnitDef Unit;
			public List<CDataSetEx> DatasetList;
			public MergeUnitData()
			{
				DatasetList = new List<CDataSetEx>();
			}
		}

		public struct TimeReadingPair
		{
			public DateTime AcquisitionTime;
			public double Reading;
		}

		public struct DateTimePair
		{
			public DateTime beg;
			public DateTime end;
		}

		protected delegate byte[] ExtendedInfoReadFunc(IDatabaseTransaction trans, ExtendedInfoID id);

		protected delegate ExtendedInfoID ExtendedInfoWriteFunc(IDatabaseTransaction trans, byte[] b, int refCount);

		/// <summary>
		/// Allowed combinations are as follows. Across different sites: SiteToSite, UnitToSite and
		/// DatasetToSite merge every source unit, while UnitToUnit, DatasetToUnit and
		/// DatasetToDataset need exactly one unit on each side. Within the same site, only the unit
		/// and dataset targets are allowed, and a unit or dataset may not merge into itself.
		/// </summary>
		protected void Merge(MergeType Type, MergeSiteData SiteDataSource, MergeSiteData SiteDataDestination)
		{
			try
			{
				// These three types are rejected for any sites.
				if(MergeType.SiteToUnit == Type || MergeType.SiteToDataset == Type || MergeType.UnitToDataset == Type)
				{
					throw new Exception("Invalid merge types.");
				}
				else if(SiteDataSource.SiteID != SiteDataDestination.SiteID)
				{
					if(MergeType.SiteToSite == Type || MergeType.UnitToSite == Type || MergeType.DatasetToSite == Type)
					{
						// Each source unit is matched to a destination unit of the same type and
						// short name. An unmatched unit is copied whole, and a matched one has
						// each of its datasets merged in.
						foreach(MergeUnitData uds in SiteDataSource.UnitDataList)
						{
							string shortUnitName = m_srcNodeTree.GetUnitName(SiteDataSource.SiteID, uds.Unit.unitPointer);
							// Units with an empty name cannot be matched by name, so they are
							// skipped.
							if(shortUnitName.Equals(""))
							{
								continue;
							}
							IUnitIDPointer DestUnitID = m_destNodeTree.GetUnitID(SiteDataDestination.SiteID, uds.Unit.unitPointer.UnitType, shortUnitName);
							if(DestUnitID == UnitIDPointer.Unknown)
							{
								AddUnitToSite(uds, SiteDataDestination.SiteID);
							}
							else
							{
								// The match is found by ID in the destination selection. If the
								// matched unit is not in SiteDataDestination.UnitDataList, nothing
								// is merged for it.
								foreach(MergeUnitData uddd in SiteDataDestination.UnitDataList)
								{
									if(uddd.Unit.unitPointer.IDValue == DestUnitID.IDValue)
									{
										int total = uds.DatasetList.Count;
										int DatasetCounter = 1;

										foreach(CDataSetEx ds in uds.DatasetList)
										{
											// The counter is 1-based, so progress reads "1 of N"
											// through "N of N".
											PostUIUpdate(new UIDataSetUpdateEventArgs(DatasetCounter++, total, ds.m_strDataSetName, UIDataSetUpdateEventArgs.Flags.None));
											MergeDatasetToUnit(ds, uddd);
										}
										break;
									}
								}
							}
						}
					}
					else
					{
						if(SiteDataSource.UnitDataList.Count != 1 || SiteDataDestination.UnitDataList.Count != 1)
						{
							throw new Exception("There should only be one source and one destination unit for UnitToUnit, DatasetToUnit or DatasetToDataset operations.");
						}
						else if(MergeType.UnitToUnit == Type)
						{
							int total = SiteDataSource.UnitDataList[0].DatasetList.Count;
							int DatasetCounter = 1;

							foreach(CDataSetEx ds in SiteDataSource.UnitDataList[0].DatasetList)
							{
								PostUIUpdate(new UIDataSetUpdateEventArgs(DatasetCounter++, total, ds.m_strDataSetName, UIDataSetUpdateEventArgs.Flags.None));
								MergeDatasetToUnit(ds, SiteDataDestination.UnitDataList[0]);
							}
						}
						else if(SiteDataSource.UnitDataList[0].DatasetList.Count != 1)
						{
							throw new Exception("There should be just one source dataset for DatasetToUnit or DatasetToDataset operations.");
						}
						else
						{
							PostUIUpdate(new UIDataSetUpdateEventArgs(1, 1, SiteDataSource.UnitDataList[0].DatasetList[0].m_strDataSetName, UIDataSetUpdateEventArgs.Flags.None));

							if(MergeType.DatasetToUnit == Type)
							{
								MergeDatasetToUnit(SiteDataSource.UnitDataList[0].DatasetList[0], SiteDataDestination.UnitDataList[0]);
							}
							//Type is MergeType.DatasetToDataset
							else
							{
								if(SiteDataDestination.UnitDataList[0].DatasetList.Count != 1)
								{
									throw new Exception("There should be just one destination dataset for the DatasetToDataset operation.");
								}
								MergeDatasetToDataset(SiteDataSource.UnitDataList[0].DatasetList[0], SiteDataDestination.UnitDataList[0].DatasetList[0], Type);
							}
						}
					}
				}
				//The source and destination SiteIDs match
				else
				{
					if(MergeType.SiteToSite == Type || MergeType.UnitToSite == Type || MergeType.DatasetToSite == Type)
					{
						throw new Exception("Only UnitToUnit, DatasetToUnit and DatasetToDataset operations allowed when merging to/from the same site.");
					}
					else if(SiteDataSource.UnitDataList.Count != 1 || SiteDataDestination.UnitDataList.Count != 1)
					{
						throw new Exception("There should only be one source and one destination unit when merging to/from the same site.");
					}
					else if(MergeType.UnitToUnit == Type || MergeType.DatasetToUnit == Type)
					{
						// Units are compared by their unit id. Merging a unit into itself within
						// the same site is refused.
						if(SiteDataSource.UnitDataList[0].Unit.id == SiteDataDestination.UnitDataList[0].Unit.id)
						{
							throw new Exception("Merging from/to the same unit for UnitToUnit and DatasetToUnit operations is not allowed.");
						}
						else if(MergeType.DatasetToUnit == Type && SiteDataSource.UnitDataList[0].DatasetList.Count != 1)
						{
							throw new Exception("There should only be one source dataset when DatasetToUnit operation is performed.");
						}
						else
						{
							int total = SiteDataSource.UnitDataList[0].DatasetList.Count;
							int DatasetCounter = 1;

							foreach(CDataSetEx ds in SiteDataSource.UnitDataList[0].DatasetList)
							{
								PostUIUpdate(new UIDataSetUpdateEventArgs(DatasetCounter++, total, ds.m_strDataSetName, UIDataSetUpdateEventArgs.Flags.None));
								MergeDatasetToUnit(ds, SiteDataDestination.UnitDataList[0]);
							}
						}
					}
					else if(SiteDataSource.UnitDataList[0].DatasetList.Count != 1 || SiteDataDestination.UnitDataList[0].DatasetList.Count != 1)
					{
						throw new Exception("There should only be one source and one destination dataset when DatasetToDataset operation is performed.");
					}
					else if(SiteDataSource.UnitDataList[0].DatasetList[0].m_nDataSetID == SiteDataDestination.UnitDataList[0].DatasetList[0].m_nDataSetID)
					{
						throw new Exception("Merging from/to the same dataset for DatasetToDataset operation is not allowed.");
					}
					else
					{
						PostUIUpdate(new UIDataSetUpdateEventArgs(1, 1, SiteDataSource.UnitDataList[0].DatasetList[0].m_strDataSetName, UIDataSetUpdateEventArgs.Flags.None));

						MergeDatasetToDataset(SiteDataSource.UnitDataList[0].DatasetList[0], SiteDataDestination.UnitDataList[0].DatasetList[0], Type);
					}
				}
			}
			catch(Exception e)
			{
				// Only the message is carried forward, prefixed here. Nested failures read like
				// "Merge - MergeDatasetToUnit - ...".
				Logger.LogError(e);
				throw new Exception("Merge - " + e.Message);
			}
		}

		/// <summary>
		/// Builds a display path. For example, site "North" with no module and dataset "Flow" gives
		/// "North\North\Flow", because the site name fills in for a missing module name.
		/// </summary>
		protected string DatasetToString(CDataSetEx ds)
		{
			// Dataset format is SiteName\ModuleName (if available)\DatasetName
			string strDataset = ds.m_strSiteName;
			strDataset += @"\";
			if (ds.m_strModuleName != null)
			{
				strDataset += ds.m_strModuleName;
			}
			else
				strDataset += ds.m_strSiteName;

			strDataset += @"\";
			strDataset += ds.m_strDataSetName;

			return strDataset;
		}

		//Need to exclude unit type of TelnoVex
		protected void AddUnitToSite(MergeUnitData UnitDataSource, SiteID SiteIDDestination)
		{
			try
			{
				// The new unit has the source unit's type but belongs to the destination site. Its
				// id and pointer are filled in per type below.
				UnitDef UnitDest = new UnitDef(UnitDataSource.Unit.unitPointer.UnitType, SiteIDDestination);
							
				if(UnitDest.unitPointer.UnitType == UNIT_TYPE.MODULE)
				{
					ModuleDef ModuleSource = this.GetSourceModule(UnitDataSource.Unit.id);
					// The order matters: the unit row is created first, the module row is tied to
					// its id, and only then can the units table get the module pointer.
					ModuleSource.m_UnitID = AddDestinationUnit(SiteIDDestination, UNIT_TYPE.MODULE);
					ModuleSource.m_nModuleID = AddDestinationModule(ModuleSource.m_UnitID);
					UnitDest.id = ModuleSource.m_UnitID;
					UnitDest.unitPointer = ModuleSource.m_nModuleID;
					UpdateDestinationUnitsTable(UnitDest);
					// The name comes from the source tree, so the destination module keeps the
					// source unit's display name.
					ModuleSource.m_strModuleName = m_srcNodeTree.GetUnitName(UnitDataSource.Unit.siteID, UnitDataSource.Unit.unitPointer);
					UpdateDestinationModule(ModuleSource);
					this.m_destNodeTree.AddModuleNode(ModuleSource, SiteIDDestination);
				}
				else if(UnitDest.unitPointer.UnitType == UNIT_TYPE.DEVICE)
				{
					DeviceDef DeviceSource = this.GetSourceDevice(UnitDataSource.Unit.id);
					DeviceSource.m_UnitID = AddDestinationUnit(SiteIDDestination, UNIT_TYPE.DEVICE);
					DeviceSource.m_nDeviceID = AddDestinationDevice(DeviceSource.m_UnitID);
					UpdateDestinationDevice(DeviceSource);
					UnitDest.id = DeviceSource.m_UnitID;
					UnitDest.unitPointer = DeviceSource.m_nDeviceID;
					UpdateDestinationUnitsTable(UnitDest);
					this.m_destNodeTree.AddDeviceNode(DeviceSource, UnitDataSource.Unit.siteID, SiteIDDestination);
				}
				else if(UnitDest.unitPointer.UnitType == UNIT_TYPE.MGD)
				{
					MGDDeviceDef MGDDeviceSource = this.GetSourceMGDDevice(UnitDataSource.Unit.id);
					MGDDeviceSource.m_UnitID = AddDestinationUnit(SiteIDDestination, UNIT_TYPE.MGD);
					MGDDeviceSource.m_nID = AddDestinationMGDDevice(MGDDeviceSource.m_UnitID);
					UnitDest.id = MGDDeviceSource.m_UnitID;
					UnitDest.unitPointer = MGDDeviceSource.m_nID;
					UpdateDestinationUnitsTable(UnitDest);

					QueryProperties qp = new QueryProperties();
					qp.Add(QueryProperty.ID, MGDDeviceSource.m_nID);
					List<MGDDeviceDef> mgdDeviceDefList = new MGDDevice(m_DBSrc.Connection).Read(null, qp);
					// If this lookup does not return exactly one device, the method returns here.
					// No dataset is copied, and no node is added for this unit.
					if(mgdDeviceDefList.Count != 1) return;
					MGDDeviceSource.m_szSerialNumber = mgdDeviceDefList[0].m_szSerialNumber;

					UpdateDestinationMGDDevice(MGDDeviceSource);
					this.m_destNodeTree.AddMGDDeviceNode(MGDDeviceSource, SiteIDDestination);
				}
				else if(UnitDest.unitPointer.UnitType == UNIT_TYPE.CMDEVICE)
				{
					// This unit type is left out: nothing is created and no datasets are copied.
					return;
				}
				
				// The finished unit is written, then each source dataset is copied into it as a
				// new dataset.
				Unit DestinationUnitWriter = new Unit(m_DBDest.Connection);
				DestinationUnitWriter.Update(m_TransDest, UnitDest);

				foreach(CDataSetEx ds in UnitDataSource.DatasetList)
				{
					AddDatasetToUnit(ds, UnitDest);
				}

			}
			catch(Exception e)
			{
				Logger.LogError(e);
				throw new Exception("AddUnitToSite - " + e.Message);
			}
		}

		/// <summary>
		/// Creates a new destination dataset that takes the source's type, significant digits,
		/// resolution and name. It then copies the original samples, then the edited samples, into
		/// it. If CreateDataSet returns false, nothing is copied and no error is raised.
		/// </summary>
		protected void AddDatasetToUnit(CDataSetEx ds, UnitDef ud)
		{
			try
			{
				CDataSetEx DestDataset = new CDataSetEx();
				DestDataset.m_UnitID = ud.id;
				DestDataset.m_nSiteID = ud.siteID;
				DestDataset.m_sDataTypeID = ds.m_sDataTypeID;
				DestDataset.m_sSignificantDigits = ds.m_sSignificantDigits;
				DestDataset.m_dResolution = ds.m_dResolution;
				DestDataset.m_strDataSetName = ds.m_strDataSetName;

				CDataSets DestinationDatasetWriter = new CDataSets(m_DBDest.Connection);
				if(DestinationDatasetWriter.CreateDataSet(m_TransDest, ref DestDataset, false))
				{
					// The total comes from the source row count. DataCounter is passed by ref to
					// both writes, so progress carries on from the first batch into the second.
					long TotalNumberOfData = new Data(m_DBSrc.Connection).CountData(null, ds.m_nDataSetID);
					int DataCounter = 1;

					//Copy "Data" data
					DataSample[] SourceData = GetSourceData(ds, DataSourceType.ORIGINAL);
					for(int i = 0; i < SourceData.GetLength(0); ++i)
					{
						// Each sample is pointed at the new unit and dataset before it is written.
						// Without this, rows would carry the source IDs.
						SourceData[i].unitID = ud.id;
						SourceData[i].dataSetID = DestDataset.m_nDataSetID;
					}
					WriteDestinationData(SourceData, false, (int)TotalNumberOfData, ref DataCounter, true);

					//Copy "Event" data
					SourceData = GetSourceData(ds, DataSourceType.EDITED);
					for(int i = 0; i < SourceData.GetLength(0); ++i)
					{
						SourceData[i].unitID = ud.id;
						SourceData[i].dataSetID = DestDataset.m_nDataSetID;
					}
					WriteDestinationData(SourceData, false, (int)TotalNumberOfData, ref DataCounter, true);

					// With move mode on, the source data is deleted only after both copies have
					// been written.
					if(m_MoveData)
					{
						DeleteOriginalData(ds);
					}
					// The caller's in-memory source dataset now reports the destination site.
					ds.m_nSiteID = ud.siteID;
					m_destNodeTree.AddDatasetNode(DestDataset, ud.unitPointer);
				}
			}
			catch(Exception e)
			{
				Logger.LogError(e);
				throw new Exception("AddDatasetToUnit - " + e.Message);
			}
		}

		protected void MergeDatasetToDataset(CDataSetEx SourceDataset, CDataSetEx DestinationDataset, MergeType Type)
		{
			try
			{
				// Datasets with different data type IDs are never merged.
				if(SourceDataset.m_sDataTypeID != DestinationDataset.m_sDataTypeID)
				{
					throw new Exception("Cannot merge datasets that are not the same type.");
				}
				// Data type 1 is treated specially only when the call came through a unit-level
				// merge (DatasetToUnit from MergeDatasetToUnit). The user is asked once, and the
				// answer stays in m_ProcessFlowRateDataset for every later dataset. Skip leaves
				// the dataset out, Add copies it as a separate dataset, and any other answer
				// merges it sample by sample.
				if(SourceDataset.m_sDataTypeID == 1 && MergeType.SiteToDataset != Type && MergeType.UnitToDataset != Type && MergeType.DatasetToDataset != Type)
				{
					if(m_ProcessFlowRateDataset == FlowRateDatasetOverwriteType.Undefined)
					{
                        m_ProcessFlowRateDataset = UpdateUI_MergeFlowRateDatasetOverwriteMessageBox("");
					}
					if(m_ProcessFlowRateDataset == FlowRateDatasetOverwriteType.Skip)
					{
						return;
					}
					else if(m_ProcessFlowRateDataset == FlowRateDatasetOverwriteType.Add)
					{
						// The destination unit's type and pointer are looked up, because
						// AddDatasetToUnit needs a full UnitDef.
						UNIT_TYPE destUnitType = new UnitOp(m_DBDest.Connection).GetUnitType(m_TransDest, DestinationDataset.m_UnitID);
						UnitDef ud = new UnitDef(destUnitType, DestinationDataset.m_nSiteID);
						ud.id = DestinationDataset.m_UnitID;
						ud.unitPointer = m_DBDest.Connection.Cache.GetUnitByUnitID(m_TransDest, ud.id).unitPointer;
						AddDatasetToUnit(SourceDataset, ud);
						return;
					}
				}
			
				string DestinationDatasetName = DatasetToString(DestinationDataset);
				this.UpdateUI_DestinationSiteName(DestinationDatasetName);
				
				//Copy "Data" data
				DataSample[] SourceData = GetSourceData(SourceDataset, DataSourceType.ORIGINAL);
				
				// Maps each source sample ID to the destination row ID, so that edited samples can
				// be re-parented below.
				Dictionary<DataID, DataID> OriginalSampleToParent = new Dictionary<DataID, DataID>();

				int TotalNumberOfData = SourceData.Length;
				for(int i = 0; i < SourceData.Length; ++i)
				{
					LorsaNor.DataID OriginalSampleID = SourceData[i].id;
					PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(i+1, TotalNumberOfData, SourceData[i].acquisitionTime), 20);
					this.MergeDataSampleToDataset(ref SourceData[i], DestinationDataset, DataSourceType.ORIGINAL);
					// MergeDataSampleToDataset sets SourceData[i].id to the destination row's id.
					// Add throws if a source id repeats.
					OriginalSampleToParent.Add(OriginalSampleID, SourceData[i].id);
				}

				//Copy "Event" data
				DataSample[] SourceEvent = GetSourceData(SourceDataset, DataSourceType.EDITED);
				
				TotalNumberOfData = SourceEvent.Length;
				for(int i = 0; i < SourceEvent.Length; ++i)
				{
					// Edited samples whose parent is not among the copied originals keep their
					// parentID unchanged.
					if(OriginalSampleToParent.ContainsKey(SourceEvent[i].parentID))
					{
						SourceEvent[i].parentID = OriginalSampleToParent[SourceEvent[i].parentID];
					}
					PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(i+1, TotalNumberOfData, SourceEvent[i].acquisitionTime), 20);
					this.MergeDataSampleToDataset(ref SourceEvent[i], DestinationDataset, DataSourceType.EDITED);
				}
			
				// With move mode on, source data is deleted only after all samples have been
				// merged.
				if(m_MoveData)
				{
					DeleteOriginalData(SourceDataset);
				}
			}
			catch(Exception e)
			{
				Logger.LogError(e);
				throw new Exception("MergeDatasetToDataset - " + e.Message);
			}
		}


		/// <summary>
		/// A duplicate is a destination row in the same dataset with the same source and
		/// acquisition time. Duplicates are updated or left alone depending on the user's answer,
		/// and other samples are inserted. In both paths Sample.id ends up as the destination row's
		/// id.
		/// </summary>
		protected void MergeDataSampleToDataset(ref DataSample Sample, CDataSetEx DestinationDataset, DataSourceType SourceType)
		{
			try
			{
				//Check for existence in destination
				Data MergeDestinationDataReader = new Data(m_DBDest.Connection);
				Data MergeSourceDataReader = new Data(m_DBSrc.Connection);
				DataSample[] DuplicateSamples = MergeDestinationDataReader.ReadDataSamples(m_TransDest, DestinationDataset.m_nDataSetID, Sample.source, Sample.acquisitionTime);
			
				
				if(DuplicateSamples.Length > 0)
				{
					// The existing row's id is taken even if the user declines, so the caller
					// still maps edited samples to it.
					Sample.id = DuplicateSamples[0].id;
					// No and Yes answer only this sample, so the user is asked again for the next
					// duplicate. Any other stored answer, such as YesToAll, is reused without
					// asking.
					if(m_ReplaceDuplicateData == DataOverwriteType.No || m_ReplaceDuplicateData == DataOverwriteType.Yes)
					{
						string message = "Overwrite " + DestinationDataset.m_strDataSetName + " data acquired on " + System.Convert.ToString(Sample.acquisitionTime) + " ?";
						m_ReplaceDuplicateData = this.UpdateUI_MergeDataOverwriteMessageBox(message);
					}
				
					if(m_ReplaceDuplicateData == DataOverwriteType.Yes || m_ReplaceDuplicateData == DataOverwriteType.YesToAll)
					{
						MergeDestinationDataReader.UpdateForMerge(m_TransDest, Sample, DestinationDataset.m_nDataSetID);

						// The overwritten row's reference moves from its old record to the
						// sample's record.
						if (Sample.extendedInfoID != new ExtendedInfoID(-1))
						{
							if (Sample.extendedInfoType == ExtendedDataInfoType.MGD)
							{
								this.m_DBDest.Connection.CreateSQLCommand("UPDATE ExtendedDataInfoMGD SET ReferenceCount = ReferenceCount + 1 WHERE ID = " + Sample.extendedInfoID.ToString()).ExecuteNonQuery(m_TransDest);
								this.m_DBDest.Connection.CreateSQLCommand("UPDATE ExtendedDataInfoMGD SET ReferenceCount = ReferenceCount - 1 WHERE ID = "+ DuplicateSamples[0].extendedInfoID.ToString()).ExecuteNonQuery(m_TransDest);
							}
							if (Sample.extendedInfoType == ExtendedDataInfoType.EVENT)
							{
								this.m_DBDest.Connection.CreateSQLCommand("UPDATE ExtendedEventInfo SET ReferenceCount = ReferenceCount + 1 WHERE ID = " + Sample.extendedInfoID.ToString()).ExecuteNonQuery(m_TransDest);
								this.m_DBDest.Connection.CreateSQLCommand("UPDATE ExtendedEventInfo SET ReferenceCount = ReferenceCount - 1 WHERE ID = "+ DuplicateSamples[0].extendedInfoID.ToString()).ExecuteNonQuery(m_TransDest);
							}
						}
					}
				}
				else
				{
					// A new row is placed in the destination unit and dataset. Originals are given
					// parentID -1, while edited samples keep the parent already remapped by the
					// caller.
					Sample.unitID = DestinationDataset.m_UnitID;
					Sample.dataSetID = DestinationDataset.m_nDataSetID;
					if(SourceType == DataSourceType.ORIGINAL)
					{
						Sample.parentID = new DataID(-1);
					}
					bool success;
					MergeDestinationDataReader.WriteDataSample(m_TransDest, ref Sample, InsertMode.ALWAYS_INSERT, out success, true);
				}
			}
			catch(Exception e)
			{
				Logger.LogError(e);
				throw new Exception("MergeDataSampleToDataset - " + e.Message);
			}
		}

		/// <summary>
		/// Chooses the target for one source dataset. If no destination dataset has the same data
		/// type, a new one is added. If one with the same type has the same name, the source is
		/// merged into it. Otherwise a new dataset is added. For example, a source "Flow" of type 1
		/// against destination type-1 datasets "Flow" and "Level" merges into "Flow".
		/// </summary>
		protected void MergeDatasetToUnit(CDataSetEx SourceDataset, MergeUnitData UnitDataDestination)
		{ 
			try
			{
				string strDataset = DatasetToString(SourceDataset);
				PostUIUpdate(new UIDataRangeUpdateEventArgs(strDataset, DateRangeType.AllData));
				List<CDataSetEx> MatchingDatasets = new List<CDataSetEx>();

				foreach(CDataSetEx current in UnitDataDestination.DatasetList)
				{
					if(current.m_sDataTypeID == SourceDataset.m_sDataTypeID)
					{
						MatchingDatasets.Add(current);
					}
				}
				if(MatchingDatasets.Count == 0)
				{
					UnitDef newUnit = new UnitDef(UnitDataDestination.Unit.unitPointer.UnitType, UnitDataDestination.Unit.siteID);
					newUnit.id = UnitDataDestination.Unit.id;
					newUnit.unitPointer = UnitDataDestination.Unit.unitPointer;
					AddDatasetToUnit(SourceDataset, newUnit);
					return;
				}
				foreach(CDataSetEx current in MatchingDatasets)
				{
					// The name comparison is case-sensitive, and the first match wins.
					if(SourceDataset.m_strDataSetName.Equals(current.m_strDataSetName))
					{
						MergeDatasetToDataset(SourceDataset, current, DatabaseTransfer.MergeType.DatasetToUnit);
						return;
					}
				}
				UnitDef newUnitf = new UnitDef(UnitDataDestination.Unit.unitPointer.UnitType, UnitDataDestination.Unit.siteID);
				newUnitf.id = UnitDataDestination.Unit.id;
				newUnitf.unitPointer = UnitDataDestination.Unit.unitPointer;
				AddDatasetToUnit(SourceDataset, newUnitf);
			}
			catch(Exception e)
			{
				// This catch rethrows with a prefix but does not log; logging is left to the
				// caller, such as Merge.
				throw new Exception("MergeDatasetToUnit - " + e.Message);
			}
		}
	}
}
