/*
 * Walks a node tree and records every data channel beneath the starting node, keeping only those
 * of the requested data type unless the filter is DataTypeID(0L). The connection stored by the
 * DataSetUtil constructor serves the node reads, the data set reads and the processing-type
 * lookup. All of these run under the caller's transaction. Leaf data set nodes become
 * DataSetEnumItem entries, and other nodes are expanded recursively into the caller's list.
 */
using System.Collections.Generic;
using LorsaNor;

namespace DataMgrLib
{
	// データチャンネル一覧情報を保持する
	public class DataSetEnumItem
	{
		public SiteID		siteID_		= new SiteID();	// Site識別子
		public UnitID		unitID_		= new UnitID();	// Unit識別コード
		public DataSetID	dataSetID_	= new DataSetID();	// データチャンネルID
		/// <summary>
		/// This field is left without an initializer and is filled only when an item is created
		/// during enumeration.
		/// </summary>
		public NodeID		dataSetNodeID_;	// データチャンネルのNodeID
		public DataTypeID	dataTypeID_ = new DataTypeID();	// データタイプ
		public SysProcID	sysProcID_ = new SysProcID();	// 処理種別

		public DataSetEnumItem()
		{
		}
	}

	// データチャンネル関係の処理を行うクラス
	public class DataSetUtil
	{
		// データチャンネル取得にはデータベース接続が必要
		protected LorsaNor.IDatabaseConnection	conn_;

		public DataSetUtil( LorsaNor.IDatabaseConnection conn )
		{
			conn_ = conn;
		}

		// 指定ノードツリーに登録されているデータチャンネルをリストアップ
		public void EnumDataSetByNodeID( IDatabaseTransaction trans, NodeID nodeID, DataTypeID dataTypeID, List<DataSetEnumItem> dataSetList )
		{
			COmegaNode omegaNode = new COmegaNode( conn_ );	// OmegaNodeクラス
			NodeDef node = new NodeDef( omegaNode.GetNodeInfo( trans, nodeID ) );	// 指定ノード
			// A node of this type is treated as a leaf, so its children are not examined.
			if( node.Pointer.NodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET )
			{
				// 指定ノードがデータチャンネルならばリストに追加
				CDataSetEx dataSetEx = new CDataSetEx();
				CDataSets datasetInfoObj = new CDataSets( conn_ );	// DataSetをオープンしてその時点で登録されているデータチャンネルの情報を取得する
				DataSetID dataSetID = new DataSetID( node.Pointer.IDValue );
				// A false result leaves dataSetEx unused, and this branch then adds nothing.
				if( datasetInfoObj.GetDataSetOnDataSetID( trans, dataSetID, ref dataSetEx ) )
				{
					// For example, a filter of DataTypeID(0L) passes any record, while any other
					// value passes only records whose m_sDataTypeID is equal to it.
					if( dataSetEx.m_sDataTypeID == dataTypeID || dataTypeID == new DataTypeID( 0L ) )
					{
						DataSetEnumItem dataSetItem = new DataSetEnumItem();
						dataSetItem.siteID_ = dataSetEx.m_nSiteID;
						dataSetItem.unitID_ = dataSetEx.m_UnitID;
						dataSetItem.dataSetID_ = dataSetEx.m_nDataSetID;
						dataSetItem.dataSetNodeID_ = new NodeID( node.Pointer.IDValue );
						dataSetItem.dataTypeID_ = dataSetEx.m_sDataTypeID;
						{
							// The processing type is fetched for each item that passes the filter.
							SysProcID sysProcID = CalcFlowUtil.GetSysProcID( conn_, trans, dataSetEx.m_nDataSetID );
							dataSetItem.sysProcID_ = sysProcID;
						}
						dataSetList.Add( dataSetItem );
					}
				}
			}
			else
			{
				// 指定ノードの配下のノードのリストを求める
				List<NodeDef> nodeDefList = omegaNode.GetChildren( trans, nodeID );
				foreach( NodeDef nodeDef in nodeDefList )
				{
					NodeID childNodeID = nodeDef.ID;
					// The same transaction, filter and list flow down, so results from all depths
					// collect together.
					EnumDataSetByNodeID( trans, childNodeID, dataTypeID, dataSetList );
				}
			}
		}
	}
}
