/*
 * Gathers the data channels found under a node tree into a list that the caller supplies, with an
 * optional filter on data type. DataSetUtil keeps the database connection it is given and uses it
 * for every lookup. EnumDataSetByNodeID reads the node; a data set node adds at most one
 * DataSetEnumItem, and any other node makes it recurse into its children. Items build up depth
 * first in one shared list.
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
		/// This field has no initializer, so it keeps its default value until EnumDataSetByNodeID
		/// assigns it.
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
			// Only nodes of this type produce entries; every other node is searched through its
			// children.
			if( node.Pointer.NodeType == ENUM_NODE_TYPE_EX.ENUM_NDT_DATASET )
			{
				// 指定ノードがデータチャンネルならばリストに追加
				CDataSetEx dataSetEx = new CDataSetEx();
				CDataSets datasetInfoObj = new CDataSets( conn_ );	// DataSetをオープンしてその時点で登録されているデータチャンネルの情報を取得する
				DataSetID dataSetID = new DataSetID( node.Pointer.IDValue );
				// When the lookup returns false, the node is skipped and nothing is added.
				if( datasetInfoObj.GetDataSetOnDataSetID( trans, dataSetID, ref dataSetEx ) )
				{
					// A filter equal to DataTypeID(0) accepts every data type; otherwise the type
					// must match exactly.
					if( dataSetEx.m_sDataTypeID == dataTypeID || dataTypeID == new DataTypeID( 0 ) )
					{
						DataSetEnumItem dataSetItem = new DataSetEnumItem();
						dataSetItem.siteID_ = dataSetEx.m_nSiteID;
						dataSetItem.unitID_ = dataSetEx.m_UnitID;
						dataSetItem.dataSetID_ = dataSetEx.m_nDataSetID;
						// Built from the same IDValue that formed dataSetID above.
						dataSetItem.dataSetNodeID_ = new NodeID( node.Pointer.IDValue );
						dataSetItem.dataTypeID_ = dataSetEx.m_sDataTypeID;
						{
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
					// Each child appends to the same list, so order follows GetChildren.
					EnumDataSetByNodeID( trans, childNodeID, dataTypeID, dataSetList );
				}
			}
		}
	}
}
