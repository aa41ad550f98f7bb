/*
 * Copies the node tree, user accounts and sites with their sessions from a source database into a
 * destination database, and replaces each old ID with the new ID that its insert returns.
 * Populate_Nodes reads the old-to-new ID maps filled by earlier conversion steps to rewrite node
 * pointers, and fills m_OldNewNodeIDPairs, which CorrectNodeTableGraphPointer later uses to find
 * the source node behind each graph node. ProcessSite inserts a site, records its new ID and moves
 * Units rows onto it. It then passes each session found by FindSessions through ProcessSession
 * into the dataset and event handlers. Each method rethrows any failure as a new exception whose
 * message is the inner message prefixed by the method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using LorsaNor;
using Utility;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        /// <summary>
        /// Reads every tblNodes row and puts the rows in order through OrderNodeList, starting from
        /// parent -1. Each node is then inserted into Nodes with its pointer and parent translated
        /// to destination IDs. The old-to-new node ID pair is recorded after each insert, so a
        /// child can find its parent's new ID only if its parent was inserted earlier in
        /// orderedNodes. If the parent was not inserted earlier, the old source parent ID is
        /// written unchanged.
        /// </summary>
        private void Populate_Nodes( TransGuard tg )
        {
            try
            {
                LogTraceMessage("Populate_Nodes");

                UpdateStatusCtrl("Processing nodes table");

                // Get the "Global" CNodeEx...
                ISQLCommand source_sql = source_database_.CreateSQLCommand( "SELECT uilNodeID FROM tblNodes" +
                    " WHERE uilParentID = 1 AND sNodeName = 'Graphs and Tables'" );
                // The source node named 'Graphs and Tables' directly under node 1. Its children
                // are re-parented below to the destination's global node instead of being mapped
                // by ID.
                NodeID nodeIDParent = new NodeID( Convert.ToInt32( source_sql.ExecuteScalar(null) ) );
                // The destination global node ID is looked up inside the same transaction that the
                // inserts below use.
                NodeID nodeIDGlobal = new COmegaNode( destination_database_ ).GetGlobalNodeID( tg.Trans );

                // The map must start empty because the Add call at the end of the loop throws on a
                // key that is already present.
                m_OldNewNodeIDPairs.Clear();

                List<CNodeEx> rawNodes = new List<CNodeEx>();
                {
                    source_sql = source_database_.CreateSQLCommand( "SELECT * FROM tblNodes ORDER BY uilParentID ASC" );
                    using( IDataReader reader = source_sql.ExecuteReader(null) )
                    {
                        while( reader.Read() )
                        {
                            // A cancel leaves rawNodes partial, and the insert loop below also
                            // checks m_Cancel on its first pass, so nothing is inserted.
                            if( m_Cancel ) break;

                            CNodeEx node = new CNodeEx();
                            node.m_strNodeName = Convert.ToString( reader["sNodeName"] );
                            node.m_sNodeSequence = Convert.ToInt16( reader["uiwNodeSequence"] );
                            node.m_bNodeIsPermanent = Convert.ToBoolean( reader["bNodeIsPermanent"] );
                            node.m_eNodeType = (ENUM_NODE_TYPE_EX)Convert.ToInt64( reader["eNodeType"] );
                            // The pointer is built from the node type. It is later cast to the ID
                            // type that matches that node type, such as SiteID or ModuleID, to
                            // look it up in the matching old-to-new map.
                            node.m_nNodePointer = NodeIDFactory.CreateNodePointer( node.m_eNodeType, Convert.ToInt32( reader["uilNodePointer"] ) );
                            node.m_nParentID = new NodeID( Convert.ToInt32( reader["uilParentID"] ) );
                            node.m_nNodeID = new NodeID( Convert.ToInt32( reader["uilNodeID"] ) );
                            rawNodes.Add( node );
                        }
                    }
                }

                List<CNodeEx> orderedNodes = new List<CNodeEx>();
                {
                    // -1 is the parent value the ordering starts from, and the insert loop treats
                    // it as the root marker.
                    NodeID nodeIDParentTest = new NodeID( (long)(-1) );
                    OrderNodeList( ref orderedNodes, rawNodes, nodeIDParentTest );
                }

                for( int i = 0; i < orderedNodes.Count; ++i )
                {
                    if( m_Cancel ) break;

                    CNodeEx node = orderedNodes[i];
                    // Nodes whose parent is -1 or 1 are never inserted. Node 1's children include
                    // the 'Graphs and Tables' node found above, whose own children are handled by
                    // the re-parenting rule further down.
                    if( node.m_nParentID == (long)(-1) || node.m_nParentID == (long)(1) ) continue;

                    string strNodeName = node.m_strNodeName;
                    short sNodeSequence = node.m_sNodeSequence;
                    bool bNodeIsPermanent = node.m_bNodeIsPermanent;
                    INodeIDPointer idPointer;
                    // Each typed branch swaps the source pointer for the new ID produced by an
                    // earlier conversion step. A missing entry logs a trace and skips the node, so
                    // no Nodes row or node mapping is created for it, and its children keep the
                    // old parent ID.
                    if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SITE )
                    {
                        if( !m_OldNewSiteIDPairs.ContainsKey( (SiteID)node.m_nNodePointer ) )
                        {
                            LogTraceMessage( "No SiteID found for Site-type tblNodes record" );
                            continue;
                        }

                        idPointer = m_OldNewSiteIDPairs[ (SiteID)node.m_nNodePointer ];
                    }
                    else if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE )
                    {
                        if( !m_OldNewModuleIDPairs.ContainsKey( (ModuleID)node.m_nNodePointer ) )
                        {
                            LogTraceMessage( "No ModuleID found for Module-type tblNodes record" );
                            continue;
                        }

                        idPointer = m_OldNewModuleIDPairs[ (ModuleID)node.m_nNodePointer ];
                    }
                    else if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE )
                    {
                        if( !m_OldNewDeviceIDPairs.ContainsKey( (DeviceID)node.m_nNodePointer ) )
                        {
                            LogTraceMessage( "No DeviceID found for Device-type tblNodes record" );
                            continue;
                        }

                        idPointer = m_OldNewDeviceIDPairs[ (DeviceID)node.m_nNodePointer ];
                    }
                    else if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH )
                    {
                        // For Access sources, a graph is matched by its node name in
                        // m_IGDFileNameGraphIDPairs rather than by its pointer. For other sources,
                        // the pointer is used as a GraphID key.
                        if( DatabaseType.Access == source_database_.DatabaseType )
                        {
                            if( !m_IGDFileNameGraphIDPairs.ContainsKey( node.m_strNodeName ) )
                            {
                                LogTraceMessage( "Graph node not converted: " + node.m_strNodeName );
                                continue;
                            }

                            idPointer = m_IGDFileNameGraphIDPairs[ node.m_strNodeName ];
                        }
                        else
                        {
                            if( !m_OldNewGraphIDPairs.ContainsKey( (GraphID)node.m_nNodePointer ) )
                            {
                                LogTraceMessage( "No GraphID found for Graph-type tblNodes record" );
                                continue;
                            }

                            idPointer = m_OldNewGraphIDPairs[ (GraphID)node.m_nNodePointer ];
                        }
                    }
                    else if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET )
                    {
                        if( !m_OldNewDataSetIDPairs.ContainsKey( (DataSetID)node.m_nNodePointer ) )
                        {
                            LogTraceMessage( "No DataSetID found for DataSet-type tblNodes record" );
                            continue;
                        }

                        idPointer = m_OldNewDataSetIDPairs[ (DataSetID)node.m_nNodePointer ];
                    }
                    else if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME )
                    {
                        if( !m_OldNewScheduledTimeIDPairs.ContainsKey( (ScheduleTimeID)node.m_nNodePointer ) )
                        {
                            LogTraceMessage( "No ScheduleTimeID found for ScheduleTime-type tblNodes record" );
                            continue;
                        }

                        idPointer = m_OldNewScheduledTimeIDPairs[ (ScheduleTimeID)node.m_nNodePointer ];
                    }
                    else if( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK )
                    {
                        if( !m_OldNewScheduledTaskIDPairs.ContainsKey( (ScheduleTaskID)node.m_nNodePointer ) )
                        {
                            LogTraceMessage( "No ScheduleTaskID found for ScheduleTask-type tblNodes record" );
                            continue;
                        }

                        idPointer = m_OldNewScheduledTaskIDPairs[ (ScheduleTaskID)node.m_nNodePointer ];
                    }
                    else
                    {
                        // Any other node type, such as folders and tables, keeps its source
                        // pointer unchanged.
                        idPointer = node.m_nNodePointer;
                    }

                    // The parent starts as the old source parent ID and is replaced only in the
                    // two cases below.
                    NodeID newParentID = node.m_nParentID;

                    // There are a couple of exceptions to consider when deciding on the new parent ID...
                    if( newParentID != (long)(-1) )
                    {
                        // A direct child of 'Graphs and Tables' moves under the destination global
                        // node when it is a graph, a table or a folder not named "Global". For
                        // example, a graph whose source parent is the 'Graphs and Tables' node
                        // gets ParentID = nodeIDGlobal. A "Global" folder or any other child type
                        // keeps the old parent ID.
                        if( newParentID == nodeIDParent )
                        {
                            if( ( node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER && node.m_strNodeName != "Global" )
                                || node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH
                                || node.m_eNodeType == ENUM_NODE_TYPE_EX.NODE_TYPE_TABLE )
                            {
                                newParentID = nodeIDGlobal;
                            }
                        }
                        else if( m_OldNewNodeIDPairs.ContainsKey( node.m_nParentID ) )
                        {
                            // Any other parent that was inserted earlier in this loop is replaced
                            // by its new ID.
                            newParentID = m_OldNewNodeIDPairs[ node.m_nParentID ];
                        }
                    }

                    UpdateStatusCtrl( "Populating Nodes - " + Convert.ToString( i + 1 ) + "/" + Convert.ToString( orderedNodes.Count ) );

                    // The row is inserted with a NULL name, and Execute returns the new row's ID.
                    // The name is set by the parameterized UPDATE that follows, so the free-text
                    // name is bound as a parameter and not concatenated into SQL.
                    IIdentityCommand dest_sql = destination_database_.CreateIdentityCommand( "INSERT INTO Nodes (%ID%, Name, Sequence," +
                        " NodeIsPermanent, Type, Pointer, ParentID)" +
                        " VALUES (%%, NULL, " + sNodeSequence + ", " + destination_database_.FormatBoolean( bNodeIsPermanent ) +
                        ", " + Convert.ToInt32( ( int )node.m_eNodeType ) + ", " + idPointer + ", " + newParentID + ")" );
                    // m_nID keeps the destination ID, and m_nNodeID still holds the source ID. The
                    // pair becomes the map entry below.
                    node.m_nID = new NodeID( Convert.ToInt32( dest_sql.Execute( tg.Trans ) ) );

                    // Now update the name...
                    string paramName = destination_database_.FormatParameter( "stringparam" );
                    ISQLCommand update_sql = destination_database_.CreateSQLCommand( "UPDATE Nodes SET Name = " + paramName + " WHERE ID =" + node.m_nID );
                    update_sql.AddString( paramName, strNodeName );
                    update_sql.ExecuteNonQuery( tg.Trans );

                    // No mapping is added when the new row's ID equals the global node ID. A
                    // source tblNodes ID that appears twice would make Add throw and abort the
                    // whole method.
                    if( newParentID != (long)(-1) && node.m_nID != nodeIDGlobal )
                    {
                        m_OldNewNodeIDPairs.Add( node.m_nNodeID, node.m_nID );
                    }
                }
            }
            catch( System.Exception e )
            {
                // Only the message survives, with "Populate_Nodes - " in front, so the caller sees
                // which step failed.
                throw ( new System.Exception( "Populate_Nodes - " + e.Message ) );
            }
        }

        // In eOmega 6.x, device names were kept in the Sites table.  Because of this, the device nodes
        // are buried one deep in the node table.  This is a stop-gap measure to expose these "Device"
        // nodes.  To accomplish this, we have to insert 'fake' Device nodes.  We then have to
        // re-parent each node that had one of these sites as the parent.
        private void AddDevicesToNodesTable( TransGuard tg )
        {
            // The loop below handles each converted device as follows. It finds the site that the
            // device's Units row belongs to, that site's description, and the Site node pointing
            // at it. It inserts a Device node named after the site under that Site node. It then
            // moves the Site node's other children under the new Device node.
            try
            {
                LogTraceMessage( "AddDevicesToNodesTable" );

                foreach( KeyValuePair<DeviceID, DeviceID> kvp in m_OldNewDeviceIDPairs )
                {
                    if( m_Cancel ) break;

                    DeviceID newDeviceID = kvp.Value;
                    // The lookup uses the new device ID, so the Units rows must already carry
                    // destination device IDs and site IDs.
                    int unitSiteID = Convert.ToInt32( destination_database_.CreateSQLCommand(
                        "SELECT SiteID FROM Units WHERE UnitPointer = " + newDeviceID +
                        " AND UnitType = " + Convert.ToInt32( UNIT_TYPE.DEVICE ) ).ExecuteScalar( tg.Trans ) );
                    string siteName = Convert.ToString( destination_database_.CreateSQLCommand(
                        "SELECT Description FROM Sites WHERE ID = " + unitSiteID ).ExecuteScalar( tg.Trans ) );
                    // The Site node must already be in the destination Nodes table, as
                    // Populate_Nodes inserts it. Its ID becomes the new device node's parent.
                    int parentID = Convert.ToInt32( destination_database_.CreateSQLCommand(
                        "SELECT ID FROM Nodes WHERE Type = " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_SITE ) +
                        " AND Pointer = " + unitSiteID ).ExecuteScalar( tg.Trans ) );

                    // Every inserted Device node gets Sequence 1 and is not permanent, and its
                    // pointer is the new device ID.
                    IIdentityCommand dest_sql = destination_database_.CreateIdentityCommand( "INSERT INTO Nodes (%ID%, Name, Sequence," +
                        " NodeIsPermanent, Type, Pointer, ParentID)" +
                        " VALUES (%%, NULL, " + 1 + ", " + destination_database_.FormatBoolean( false ) +
                        ", " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE ) + ", " + newDeviceID +
                        ", " + parentID + ")" );
                    int newDeviceNodeID = Convert.ToInt32( dest_sql.Execute( tg.Trans ) );

                    string nameParam = destination_database_.FormatParameter( "stringparam" );
                    ISQLCommand name_sql = destination_database_.CreateSQLCommand( "UPDATE Nodes SET Name = " + nameParam +
                        " WHERE ID = " + newDeviceNodeID );
                    name_sql.AddString( nameParam, siteName );
                    name_sql.ExecuteNonQuery( tg.Trans );

                    // IDs are collected first and updated only after the reader is disposed, so no
                    // UPDATE runs while the reader is open.
                    List<int> ids = new List<int>();
                    // Device and Module nodes stay under the site. For example, if site node 10
                    // has graph 11, dataset 12, module 13 and the new device node 20, nodes 11 and
                    // 12 move under 20. A second device on the same site finds no remaining
                    // children to move.
                    using( IDataReader reader = destination_database_.CreateSQLCommand(
                        "SELECT ID FROM Nodes WHERE Type <> " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE ) +
                        " AND Type <> " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE )
                        + " AND ParentID = " + parentID ).ExecuteReader( tg.Trans ) )
                    {
                        while( reader.Read() )
                        {
                            if( m_Cancel ) break;
                            ids.Add( Convert.ToInt32( reader["ID"] ) );
                        }
                    }

                    foreach( int id in ids )
                    {
                        if( m_Cancel ) break;
                        destination_database_.CreateSQLCommand( "UPDATE Nodes SET ParentID = "
                            + newDeviceNodeID + " WHERE ID = " + id ).ExecuteNonQuery( tg.Trans );
                    }
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "AddDevicesToNodesTable - " + e.Message ) );
            }
        }

        // It's possible that the graph id in the nodes table does not direct to a graphID.  The reason for this is that,
        // when processing the tblGraphDef table, if an igd or tbg file was missing from the folder containing the eOmega 6
        // database files, and error message was generated, but nothing else was done with that graph.  Consequently, there
        // is no Graphs entry, but there is a node entry.  Here, we fix this.  If we don't, the graph will not appear as a
        // selectable item from the graph explorer tree control.
        private void CorrectNodeTableGraphPointer( TransGuard tg )
        {
            // A Graph-type node whose pointer was copied unchanged gets its Pointer replaced with
            // the new graph ID, using the old node ID as the key into the graph map.
            try
            {
                // Access sources return at once, because Populate_Nodes resolved their graph
                // pointers through the file-name map.
                if( DatabaseType.Access == source_database_.DatabaseType ) return;

                LogTraceMessage( "CorrectNodeTableGraphPointer" );

                // The list holds destination node IDs wrapped in GraphID, not graph IDs.
                List<GraphID> graphNodeIDList = new List<GraphID>();
                using( IDataReader reader = destination_database_.CreateSQLCommand( "SELECT * FROM Nodes" ).ExecuteReader( tg.Trans ) )
                {
                    while( reader.Read() )
                    {
                        if( m_Cancel ) break;

                        if( Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH ) == Convert.ToInt32( reader["Type"] ) ) graphNodeIDList.Add( new GraphID( Convert.ToInt32( reader["id"] ) ) );
                    }
                }

                foreach( GraphID graphID in graphNodeIDList )
                {
                    // The inner loop finds the old source node ID that maps to this new node ID,
                    // then uses that old node ID as a GraphID key into m_OldNewGraphIDPairs. For
                    // example, if new node 57 came from old node 9 and the graph map holds 9 to
                    // 31, node 57's Pointer becomes 31. Both a missing key and a successful update
                    // end the scan for that node.
                    foreach( KeyValuePair<NodeID, NodeID> kvp in m_OldNewNodeIDPairs )
                    {
                        if( m_Cancel ) break;

                        if( kvp.Value.IDValue == graphID.IDValue )
                        {
                            if( !m_OldNewGraphIDPairs.ContainsKey( new GraphID( kvp.Key.IDValue ) ) ) break;

                            destination_database_.CreateSQLCommand( "UPDATE Nodes" +
                                " SET Pointer = " + m_OldNewGraphIDPairs[ new GraphID( kvp.Key.IDValue ) ] + " WHERE ID = " + graphID ).ExecuteNonQuery( tg.Trans );
                            break;
                        }
                    }
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "CorrectNodeTableGraphPointer - " + e.Message ) );
            }
        }

        /// <summary>
        /// Inserts a dataset node for each dataset in m_NewSampleEventDatasets under the Device
        /// node whose pointer is the dataset's unit ID. The new node takes the next sequence number
        /// after its dataset siblings. Unlike the other loops here, this one does not check
        /// m_Cancel.
        /// </summary>
        private void AddSampleEventDataSetNodes( TransGuard tg )
        {
            try
            {
                foreach( CDataSetEx datasetEx in m_NewSampleEventDatasets )
                {
                    int deviceNodeID = Convert.ToInt32( destination_database_.CreateSQLCommand(
                        "SELECT ID FROM Nodes WHERE Type = " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE ) +
                        " AND Pointer = " + datasetEx.m_UnitID.IDValue ).ExecuteScalar( tg.Trans ) );
                    // A result of 0 or less means no Device node points at this unit, so the
                    // dataset is logged and skipped.
                    if( 0 >= deviceNodeID )
                    {
                        LogErrorMessage( "AddSampleEventDataSetNodes - failed to get ID for NODE_TYPE_DEVICE with ParentID = "
                            + deviceNodeID );
                        continue;
                    }

                    string paramName = destination_database_.FormatParameter( "param" );
                    ISQLCommand dest_sql = destination_database_.CreateSQLCommand( "SELECT COUNT(*) FROM Nodes" +
                        " WHERE Type = " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET ) +
                        " AND Name = " + paramName );
                    dest_sql.AddString( paramName, datasetEx.m_strDataSetName );
                    // The duplicate check is by name across all dataset nodes, not only those
                    // under this device, so a name already used anywhere blocks the insert.
                    if( 0 < Convert.ToInt32( dest_sql.ExecuteScalar( tg.Trans ) ) ) continue;

                    // The highest Sequence among the device's existing dataset nodes is found
                    // here. For example, siblings with sequences 1 and 3 give a new node sequence
                    // 4.
                    int sequence = 0;
                    using( IDataReader reader = destination_database_.CreateSQLCommand( "SELECT * FROM Nodes" +
                        " WHERE Type = " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET ) +
                        " AND ParentID = " + deviceNodeID ).ExecuteReader( tg.Trans ) )
                    {
                        while( reader.Read() )
                        {
                            int tempSequence = Convert.ToInt32( reader["Sequence"] );
                            if( tempSequence > sequence ) sequence = tempSequence;
                        }
                    }

                    // A device with no dataset children, or only children whose Sequence is 0 or
                    // less, leaves sequence at 0. That dataset is logged and skipped.
                    if( 0 >= sequence )
                    {
                        LogErrorMessage( "AddSampleEventDataSetNodes - failed to get a valid sequence number" );
                        continue;
                    }

                    ++sequence;

                    // The node's pointer is the dataset ID, and the name is set afterwards through
                    // a bound parameter as in Populate_Nodes.
                    IIdentityCommand new_id_sql = destination_database_.CreateIdentityCommand(
                        "INSERT INTO Nodes (%ID%, Name, Sequence, NodeIsPermanent, Type, Pointer, ParentID)" +
                        " VALUES (%%, NULL, " + sequence + ", " + destination_database_.FormatBoolean( false ) +
                        ", " + Convert.ToInt32( ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET ) +
                        ", " + datasetEx.m_nDataSetID.IDValue + ", " + deviceNodeID + ")" );
                    int datasetNodeID = Convert.ToInt32( new_id_sql.Execute( tg.Trans ) );

                    string nameParam = destination_database_.FormatParameter( "stringparam" );
                    ISQLCommand name_sql = destination_database_.CreateSQLCommand( "UPDATE Nodes SET Name = " + nameParam +
                        " WHERE ID = " + datasetNodeID );
                    name_sql.AddString( nameParam, datasetEx.m_strDataSetName );
                    name_sql.ExecuteNonQuery( tg.Trans );
                }
            }
            catch( Exception e )
            {
                throw new Exception( "AddSampleEventDataSetNodes - " + e.Message );
            }
        }

        /// <summary>
        /// Runs only for SQL Server or PostgreSQL destinations and returns at once for any other
        /// type. All source users are read into memory first and then created one by one through
        /// CUsers.CreateUser in the transaction. A false return is logged, and the loop carries on
        /// with the next user.
        /// </summary>
        private void Populate_tblAuthorization( TransGuard tg )
        {
            try
            {
                if( DatabaseType.SQLServer != destination_database_.DatabaseType
                    && DatabaseType.PostgreSQL != destination_database_.DatabaseType ) return;

                LogTraceMessage( "Populate_tblAuthorization" );

                UpdateStatusCtrl( "Populating tblAuthorization" );

                List<CUserDataEx> rawUsers = new List<CUserDataEx>();
                // Source reads pass a null transaction, while destination writes use tg.Trans.
                using( IDataReader reader = source_database_.CreateSQLCommand( "SELECT * FROM tblAuthorization" ).ExecuteReader( null ) )
                {
                    while( reader.Read() )
                    {
                        if( m_Cancel ) break;

                        CUserDataEx rawUserData = new CUserDataEx();
                        rawUserData.m_strUserName = Convert.ToString( reader["sUserName"] );
                        rawUserData.m_strPassword = Convert.ToString( reader["sPassword"] );
                        rawUserData.m_strInitials = Convert.ToString( reader["sInitials"] );
                        rawUserData.m_strName = Convert.ToString( reader["sName"] );
                        rawUserData.m_strEmail = Convert.ToString( reader["sEmail"] );
                        rawUserData.m_strSMSText = Convert.ToString( reader["sSMSText"] );
                        // Language and role are read as 16-bit integers and cast to their enum
                        // types, so the stored values must fit in a short.
                        rawUserData.m_eLanguage = ( ENUM_LANGUAGE_EX )Convert.ToInt16( reader["eLanguage"] );
                        rawUserData.m_eRole = ( ENUM_ROLE_EX )Convert.ToInt16( reader["eRole"] );
                        rawUsers.Add( rawUserData );
                    }
                }

                // The counter is 1-based and used only for the progress text, for example "3/12".
                int i = 1;
                CUsers users = new CUsers( destination_database_ );
                foreach( CUserDataEx rawUser in rawUsers )
                {
                    if( m_Cancel ) break;

                    UpdateStatusCtrl( "Populating tblAuthorization - " + Convert.ToString( i++ ) + "/" + Convert.ToString( rawUsers.Count ) );

                    if( !users.CreateUser( tg.Trans, rawUser ) )
                    {
                        LogErrorMessage( "Populate_tblAuthorization - CreateUser failed.  User name: " + rawUser.m_strUserName );
                    }
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "Populate_tblAuthorization - " + e.Message ) );
            }
        }

        /// <summary>
        /// Inserts a destination site for one source site and records the old-to-new pair. It then
        /// moves Units rows onto the new ID and converts every session of the site. Only the new ID
        /// is returned, and any failure is rethrown with "ProcessSite - " in front.
        /// </summary>
        private SiteID ProcessSite( TransGuard tg, SiteID SiteID )
        {
            SiteID newSiteID = new SiteID( 0 );

            try
            {
                LogTraceMessage( "ProcessSite - SiteID: " + Convert.ToString( SiteID ) );

                string description = "";
                using( IDataReader reader = source_database_.CreateSQLCommand(
                    "SELECT * FROM tblSites WHERE uilSiteID = " + SiteID ).ExecuteReader( null ) )
                {
                    // A missing source site throws, and the error surfaces as "ProcessSite - Site
                    // N not found".
                    if( !reader.Read() ) throw ( new System.Exception( "Site " + SiteID + " not found" ) );
                    description = Convert.ToString( reader["sSiteDescription"] );
                }

                LogTraceMessage( "ProcessSite - Processing site: " + description );
                UpdateSiteNameCtrl( description );

                // Only the description comes from the source. Address, coordinates, time zone,
                // altitude, manhole number and comments start as empty strings or zeros.
                SiteDef siteDef = new SiteDef();
                siteDef.description = description;
                siteDef.address = "";
                siteDef.latitude = 0.0;
                siteDef.longitude = 0.0;
                siteDef.timezone = 0;
                siteDef.altitude = 0.0;
                siteDef.manholeNumber = "";
                siteDef.comments = "";

                // tg may be null, and then every destination command in this method runs without a
                // transaction.
                IDatabaseTransaction trans = tg == null ? null : tg.Trans;
                // The row is inserted with an empty description to get the new ID. The full
                // record, including the real description, is written by Site.Update further down.
                IIdentityCommand id_command = destination_database_.CreateIdentityCommand(
                    "INSERT INTO Sites (%ID%, Description) VALUES (%%, '')" );
                newSiteID = new SiteID( Convert.ToInt64( id_command.Execute( trans ) ) );
                // Add throws if the same source site ID is processed twice.
                m_OldNewSiteIDPairs.Add( SiteID, newSiteID );
                // The Units cache is invalidated because the next statement rewrites Units.SiteID.
                destination_database_.Cache.Invalidate_Units();
                // Units rows still holding the old source site ID are moved to the new site ID.
                destination_database_.CreateSQLCommand( "UPDATE Units SET SiteID = "
                    + newSiteID + " WHERE SiteID = " + SiteID ).ExecuteNonQuery( trans );

                siteDef.id = newSiteID;
                LogTraceMessage( "ProcessSite - New ID: " + Convert.ToString( newSiteID ) );
                string temp = "Old: " + Convert.ToString( SiteID ) + ", New: " + Convert.ToString( newSiteID );
                UpdateSiteIDCtrl( temp );

                new Site( destination_database_ ).Update( trans, siteDef );

                // Sessions are looked up in the source by the old site ID. An empty result is
                // logged as an error, but the site stays converted.
                List<CSessionDataEx> sessionData = FindSessions( SiteID );
                if( sessionData.Count == 0 )
                {
                    LogErrorMessage( "ProcessSite - FindSessions failed.  SiteID: " + Convert.ToString( SiteID ) );
                }

                for( int i = 0; i < sessionData.Count; ++i )
                {
                    if( m_Cancel ) break;
                    // Sessions are converted in ascending session ID order, as FindSessions
                    // returns them.
                    ProcessSession( tg, sessionData[i] );
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "ProcessSite - " + e.Message ) );
            }

            return newSiteID;
        }

        /// <summary>
        /// Joins tblModuleDevice to tblSessions on the module-device ID, keeping only sessions for
        /// this site in ascending session ID order. The archive name is trimmed. A cancel returns
        /// the rows read so far.
        /// </summary>
        private List<CSessionDataEx> FindSessions( SiteID SiteID )
        {
            try
            {
                LogTraceMessage( "FindSessions - SiteID: " + Convert.ToString( SiteID ) );

                List<CSessionDataEx> sessionData = new List<CSessionDataEx>();
                using( IDataReader reader = source_database_.CreateSQLCommand( "SELECT" +
                    " tblSessions.uilSessionID, tblSessions.uilModuleDeviceID, tblModuleDevice.uilSiteID," +
                    " tblSessions.bOnline, tblSessions.sArchiveName, tblSessions.dtSessionTime, tblSessions.dtDataStart, tblSessions.dtDataEnd" +
                    " FROM tblModuleDevice, tblSessions WHERE tblModuleDevice.uilModuleDeviceID = tblSessions.uilModuleDeviceID" +
                    " and tblModuleDevice.uilSiteID = " + SiteID + " ORDER BY uilSessionID ASC" ).ExecuteReader( null ) )
                {
                    while( reader.Read() )
                    {
                        if( m_Cancel ) break;

                        CSessionDataEx data = new CSessionDataEx();
                        data.m_nSessionID = Convert.ToInt32( reader["uilSessionID"] );
                        data.m_nModuleDeviceID = new UnitID( Convert.ToInt64( reader["uilModuleDeviceID"] ) );
                        data.m_nSiteID = SiteID;
                        data.m_bOnline = Convert.ToBoolean( reader["bOnline"] );
                        data.m_strArchiveName = Convert.ToString( reader["sArchiveName"] ).Trim();
                        data.m_DtSessionTime = Convert.ToDateTime( reader["dtSessionTime"] );
                        data.m_DtDataBegin = Convert.ToDateTime( reader["dtDataStart"] );
                        data.m_DtDataEnd = Convert.ToDateTime( reader["dtDataEnd"] );
                        sessionData.Add( data );
                    }

                    return sessionData;
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "FindSessions - " + e.Message ) );
            }
        }

        /// <summary>
        /// Both branches convert a session's datasets before its events. Access sources use the
        /// Access-specific handlers, and other sources use ProcessDataSets and ProcessEvents.
        /// </summary>
        private void ProcessSession( TransGuard tg, CSessionDataEx SessionData )
        {
            try
            {
                LogTraceMessage( "ProcessSession - SessionID: " + Convert.ToString( SessionData.m_nSessionID ) );
                UpdateSessionIDCtrl( Convert.ToString( SessionData.m_nSessionID ) );
                UpdateSessionTimeCtrl( Convert.ToString( SessionData.m_DtSessionTime ) );

                if( DatabaseType.Access == source_database_.DatabaseType )
                {
                    ProcessAccessDataSets( tg, SessionData );
                    ProcessAccessEvents( tg, SessionData );
                }
                else
                {
                    ProcessDataSets( tg, SessionData );
                    ProcessEvents( tg, SessionData );
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "ProcessSession - " + e.Message ) );
            }
        }

        /// <summary>
        /// Finds the session's datasets by session ID and module-device ID, and returns without
        /// work when there are none.
        /// </summary>
        private void ProcessDataSets( TransGuard tg, CSessionDataEx SessionData )
        {
            try
            {
                LogTraceMessage( "ProcessDataSets" );

                List<CDataSetEx> DataSetList = this.FindDataSets( SessionData.m_nSessionID, SessionData.m_nModuleDeviceID );
                if( !( DataSetList.Count > 0 ) ) return;

                ProcessDataSets( tg, DataSetList, SessionData );
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "ProcessDataSets - " + e.Message ) );
            }
        }

        /// <summary>
        /// Shows each dataset's module, IDs and data type in the status controls before converting
        /// it. Each dataset is converted through ProcessDataSet with its data type ID and its
        /// dataset ID.
        /// </summary>
        private void ProcessDataSets( TransGuard tg, List<CDataSetEx> DataSetList, CSessionDataEx SessionData )
        {
            try
            {
                LogTraceMessage( "ProcessDataSets" );

                for( int i = 0; i < DataSetList.Count; ++i )
                {
                    if( m_Cancel ) break;

                    LogTraceMessage( "ProcessDataSets - DataTypeID: " + Convert.ToString( DataSetList[i].m_sDataTypeID ) );

                    UpdateModuleNameCtrl( DataSetList[i].m_strModuleName );
                    UpdateModuleDeviceIDCtrl( Convert.ToString( SessionData.m_nModuleDeviceID ) );
                    UpdateSysprocNameCtrl( DataSetList[i].m_strDataSetName );
                    UpdateDatasetIDCtrl( Convert.ToString( DataSetList[i].m_nDataSetID ) );
                    UpdateSysprocIDCtrl( Convert.ToString( DataSetList[i].m_nSysProcID ) );
                    UpdateDataTypeIDCtrl( Convert.ToString( DataSetList[i].m_sDataTypeID ) );

                    DataTypeID dataTypeID = DataSetList[i].m_sDataTypeID;

                    ProcessDataSet( tg, dataTypeID, SessionData, DataSetList[i].m_nDataSetID );
                }
            }
            catch( System.Exception e )
            {
                throw ( new System.Exception( "ProcessDataSets - " + e.Message ) );
            }
        }
    }
}
