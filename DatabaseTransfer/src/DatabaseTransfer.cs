/*
 * Copies site data between two databases: it archives to a file or server database, restores back,
 * or exports each site to CSV or flow, rainfall and pulse Doppler files. Callers use either the
 * direct Archive and Restore calls or PrepareScheduledArchive followed by RunScheduledArchive.
 * Both paths fill the shared m_ fields and end in TransferDatabase. TransferDatabase opens
 * transactions, rebuilds the source-to-destination ID maps, and copies lookup tables before units,
 * sysprocs, partitions, descriptions, sites and primary devices, because each step reads maps that
 * earlier steps filled. Failures roll back m_TransDest and rethrow with a prefix, and
 * GetDateTimePairs splits a time range into second-aligned windows.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Collections.Concurrent;
using System.Data.Common;

using Utility;
using LorsaNor;


namespace DatabaseTransfer
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("5E3F71C1-7C61-438d-A621-B5BFBE1744EF")]
	[ProgId( "DatabaseTransfer.DatabaseTransfer" )]
	public partial class DatabaseTransfer : IDisposable
	{
		private bool m_TransferSiteInfo;
		private bool m_TransferData;
		private bool m_RestoreSiteInfo;
		/// <summary>
		/// Sites handled by the scheduled path; WakeActionData writes their count followed by each
		/// ID.
		/// </summary>
		private SiteID[] m_siteIDs;
		private bool m_Compress;
		private bool m_GenerateUniqueFilename;
		/// <summary>
		/// Set only when PrepareScheduledArchive completes, and cleared when either scheduled
		/// method fails, so RunScheduledArchive returns false until a fresh Prepare succeeds.
		/// </summary>
		private bool m_ReadyForScheduledArchive;
		private DatabaseType m_DatabaseType;
		private bool m_ArchiveTelnovexGlobalTables;
		private bool m_doLog;
		private Mode mode_;
		private Operation m_Operation;
		/// <summary>
		/// Filled by TransferDatabase from the version tables of the source and destination
		/// connections before any data moves.
		/// </summary>
		private short _srcDatabaseVersion;
		private short _destDatabaseVersion;
		/// <summary>
		/// Largest sample count one window from GetDateTimePairs is meant to cover; a larger count
		/// splits the range.
		/// </summary>
		public const int MAX_SAMPLES = 10000;
		private bool m_MoveData;
		private DateRangeType m_DateRange;
		private DateTime m_DateTimeBegin;
		private DateTime m_DateTimeEnd;
		private IDatabase m_DBSrc;
		private IDatabase m_DBDest;
		/// <summary>
		/// Destination transaction that destination reads and writes go through; the catch blocks
		/// roll it back and set it to null so a second rollback is not tried.
		/// </summary>
		private IDatabaseTransaction m_TransDest;
		/// <summary>
		/// Checked after each site, and at the end of TransferDatabase, where a set flag throws
		/// before CommitTransactions runs.
		/// </summary>
		private bool m_Cancel;
		/// <summary>
		/// Node trees rebuilt on every TransferDatabase call; the destination tree is bound to
		/// m_TransDest and the source tree reads without a transaction.
		/// </summary>
		private FLNodeTree m_srcNodeTree;
		private FLNodeTree m_destNodeTree;
		private ConcurrentQueue<UIUpdateEventArgs> m_uiUpdateQueue;
		public const int nullValue = -1;

		#region PrepareScheduledArchive, WakeActionData, RunScheduledArchive methods

		/// <summary>
		/// Copies the schedule settings into the fields and opens the databases the operation
		/// needs. For Archive, a missing SQLite or Access file is dropped, recreated fully
		/// populated, and then stamped with the source's version number. For Restore, the named
		/// file becomes the source and the caller's DB becomes the destination. TelnovexCSV only
		/// keeps the source. Any failure clears the ready flag and is rethrown with a prefix.
		/// </summary>
		public void PrepareScheduledArchive( ScheduledArchiveDataStruct ScheduledArchiveData )
		{
			try
			{
				this.ProgressDialogHandle = 0;
				m_siteIDs = ScheduledArchiveData.SiteIDArray;
				m_TransferSiteInfo = ScheduledArchiveData.TransferSiteInfo;
				m_TransferData = ScheduledArchiveData.TransferData;
				m_MoveData = ScheduledArchiveData.MoveData;
				this.m_Compress = ScheduledArchiveData.Compress;
				this.m_GenerateUniqueFilename = ScheduledArchiveData.GenerateUniqueFilename;
				this.m_DateRange = ScheduledArchiveData.DateRange;
				this.m_DateTimeBegin = ScheduledArchiveData.DateTimeBegin;
				this.m_DateTimeEnd = ScheduledArchiveData.DateTimeEnd;
				this.m_DatabaseName = ScheduledArchiveData.DatabaseName;
				this.m_DatabaseType = ScheduledArchiveData.DatabaseType;
				this.m_ArchiveTelnovexGlobalTables = ScheduledArchiveData.ArchiveTelnovexGlobalTables;
				this.m_Operation = ScheduledArchiveData.Op;

				if ( ScheduledArchiveData.Op == Operation.Archive )
				{
					string connectionString = "";
					this.m_DBSrc = ScheduledArchiveData.DB;
					
					Logger.LogDebug( "PrepareScheduledArchive: m_DatabaseType=" + m_DatabaseType.ToString() + "  m_DatabaseName='" + m_DatabaseName + "'" );

					// Stays 0 unless a new file database is created, so an existing file or a
					// server database keeps its own version number.
					short destVersion = 0;
					if ( m_DatabaseType == DatabaseType.SQLite || m_DatabaseType == DatabaseType.Access )
					{
						if ( !File.Exists( this.m_DatabaseName ) )
						{
							// create the DB
							CDatabases mgmt = new CDatabases( m_DBSrc.Connection );
							// The version is read from the source connection, so the new archive
							// file carries the same schema version as the database it copies.
							mgmt.GetVersionNumber( null, ref destVersion );

							try
							{
								DatabaseManagement mgr = new DatabaseManagement();
								switch ( m_DatabaseType )
								{
									case DatabaseType.SQLite:
										// The drop runs before create even though the file was
										// just found missing, so creation starts from nothing.
										mgr.DropSQLiteDatabase( this.m_DatabaseName );
										mgr.CreateSQLiteDatabase( this.m_DatabaseName, Populate.FULL );
										break;

									case DatabaseType.Access:
										mgr.DropAccessDatabase( this.m_DatabaseName );
										mgr.CreateAccessDatabase( this.m_DatabaseName, Populate.FULL );
										break;
								}

							}
							catch ( Exception e )
							{
								throw new Exception( "Failed to create archive database - " + e.Message );
							}
						}

						// connect to the created DB
						if ( m_DatabaseType == DatabaseType.SQLite )
						{
							connectionString = "Data Source=" + this.m_DatabaseName;
						}
						else
						{
							connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + this.m_DatabaseName;
						}
					}
					else
					{
						// For server types the database name is used directly as the full
						// connection string.
						connectionString = this.m_DatabaseName;
					}

					this.m_DBDest = new Database( connectionString, m_DatabaseType );
					m_DBDest.Open();

					// Writing the version is deferred until the new file is open through m_DBDest.
					if ( destVersion != 0 )
					{
						CDatabases mgmt = new CDatabases( m_DBDest.Connection );
						mgmt.SetVersionNumber( null, destVersion );
					}

				} // Archive
				else if ( ScheduledArchiveData.Op == Operation.Restore )
				{
					if ( !File.Exists( this.m_DatabaseName ) )
					{
						throw new Exception( "File to restore from does not exist" );
					}

					// The restore file name is passed to Database as the connection string, with
					// no "Data Source=" prefix built here.
					this.m_DBSrc = new Database( this.m_DatabaseName, m_DatabaseType );
					m_DBSrc.Open();

					this.m_DBDest = ScheduledArchiveData.DB;
				}
				else if ( ScheduledArchiveData.Op == Operation.TelnovexCSV )
				{
					//  DB is FDC we are converting to CSV.
                    this.m_DBSrc = ScheduledArchiveData.DB;
				}
				else
				{
					throw new Exception( "PrepareScheduledArchive - invalid operation" );
				}

				m_ReadyForScheduledArchive = true;
			}
			catch ( Exception e )
			{
				m_ReadyForScheduledArchive = false;
				Logger.LogError( e );
				throw new Exception( "PrepareScheduledArchive failed - " + e.Message );
			}
		}

		/// <summary>
		/// Builds a comma-separated string in this order: site count, each site ID, the five
		/// transfer flags as "True"/"False", the date range as a 16-bit number, the begin and end
		/// dates formatted by the source connection, the database name, and the database type. For
		/// two sites A and B it starts "2,A,B,True,". It needs m_DBSrc set, so
		/// PrepareScheduledArchive must run first.
		/// </summary>
		public string WakeActionData()
		{
			StringBuilder parms = new StringBuilder();

			parms.Append( this.m_siteIDs.Length.ToString() + "," );
			foreach ( SiteID siteID in this.m_siteIDs )
			{
				parms.Append( siteID.ToString() + "," );
			}
			parms.Append( this.m_TransferSiteInfo.ToString() + "," );
			parms.Append( this.m_TransferData.ToString() + "," );
			parms.Append( this.m_MoveData.ToString() + "," );
			parms.Append( this.m_Compress.ToString() + "," );
			parms.Append( this.m_GenerateUniqueFilename.ToString() + "," );
			parms.Append( Convert.ToInt16( this.m_DateRange ).ToString() + "," );
			parms.Append( this.m_DBSrc.Connection.FormatDate( this.m_DateTimeBegin ) + "," );
			parms.Append( this.m_DBSrc.Connection.FormatDate( this.m_DateTimeEnd ) + "," );
			parms.Append( this.m_DatabaseName + "," );
			parms.Append( this.m_DatabaseType );

			return parms.ToString();
		}

		/// <summary>
		/// Runs the prepared operation one site at a time and checks cancellation between sites.
		/// Each export case shares arrFlwHeader by ref across sites. Archive and Restore fall to
		/// the default case, so each site gets its own TransferDatabase call and its own commit.
		/// The value returned is the result of the last site processed.
		/// </summary>
		public bool RunScheduledArchive()
		{
			if ( !this.m_ReadyForScheduledArchive )
			{
				return false;
			}

			bool bRes = true;

			try
			{
				//***************************************************
				// NOTE NOTE NOTE 
				// the C# code that does the actual work commits the
				// transaction.  
				// BUT the old classic VB dll does NOT commit the transaction!
				// but it gets committed when the VB code closes the db connections
				//
				// So....(as the code is written now) m_TransDest will still be committed
				// *FOR NOW* for the telnovex and ELNONO archive.
				// *THIS MAY CHANGE IN THE FUTURE* 
				//***************************************************

				List<string> arrFlwHeader = new List<string>();
				foreach ( SiteID siteID in m_siteIDs )
				{
					// Posts the site name and date range to the UI queue before the site is
					// processed, so progress shows which site is running.
					PostUIUpdate( new UIDataRangeUpdateEventArgs( Utils.SiteNameFromSiteId( this.m_DBSrc, siteID ), m_DateTimeBegin, m_DateTimeEnd, m_DateRange ) );

					switch ( this.m_Operation )
					{
						case Operation.None:
							bRes = false;
							break;

						case Operation.TelnovexCSV:
							// A new CSVArchive is created and disposed for each site, so each
							// site's CSV output is finished before the next site starts.
							using (CSVArchive csvArchive = new CSVArchive(m_DBSrc,this.m_DatabaseName, siteID))
								bRes = ArchiveSiteToCSV(m_DBSrc, m_DateTimeBegin, m_DateTimeEnd, m_DateRange, csvArchive);
							break;

						case Operation.ExportFlowDepthVelocity:
							bRes = ExportSiteFDV(m_DBSrc, siteID, m_DateTimeBegin, m_DateTimeEnd, m_DateRange, this.m_DatabaseName, ref arrFlwHeader);
							break;

						case Operation.ExportRainfall:
							bRes = ExportSiteRainfall(m_DBSrc, siteID, m_DateTimeBegin, m_DateTimeEnd, m_DateRange, this.m_DatabaseName, ref arrFlwHeader);
							break;

						case Operation.ExportPulseDoppler:
							bRes = ExportSitePulseDoppler(m_DBSrc, siteID, m_DateTimeBegin, m_DateTimeEnd, m_DateRange, this.m_DatabaseName, ref arrFlwHeader);
							break;

						default:
							// One site is passed per call, so a failure on a later site leaves
							// earlier sites already committed by their own TransferDatabase call.
							bRes = TransferDatabase( new SiteID[] { siteID } );
							break;
					}

					if ( m_Cancel )
					{
						throw new Exception( "Cancelled by user" );
					}
				}

				return bRes;
			}
			catch ( Exception e )
			{
				// Clearing the flag forces a new PrepareScheduledArchive before another run.
				this.m_ReadyForScheduledArchive = false;

				Logger.LogError( e );

                if (null != this.m_TransDest)
                {
                    this.m_TransDest.Transaction.Rollback();
                    this.m_TransDest = null;
                }

				throw new Exception( "RunScheduledArchive failed - " + e.Message, e );


			}
			finally
			{
				// Only the archive destination is closed here, which is the database opened in
				// PrepareScheduledArchive; on Restore the destination belongs to the caller.
				if ( m_Operation == Operation.Archive )
				{
					if ( m_DBDest != null )
					{
						m_DBDest.Close();
					}
				}
			}

		}

		#endregion PrepareScheduledArchive., WakeActionData, RunScheduledArchive methods

		#region regular Archive, Restore methods

		/// <summary>
		/// Common Archive function
		/// </summary>
        public bool Archive(SiteID[] sites, bool TransferSiteInfo, bool TransferData, bool MoveData, bool ArchiveTelnovexGlobalTables,
			DateRangeType DateRange, DateTime DateTimeBegin, DateTime DateTimeEnd, IDatabase DBSrc, IDatabase DBDest)
		{
			try
			{
				//***************************************************
				// NOTE NOTE NOTE 
				// the C# code that does the actual work commits the
				// transaction.  
				// BUT the old classic VB dll does NOT commit the transaction!
				// but it gets committed when the VB code closes the db connections
				//
				// So....(as the code is written now) m_TransDest will still be committed
				// *FOR NOW* for the telnovex and ELNONO archive.
				// *THIS MAY CHANGE IN THE FUTURE* 
				//***************************************************

				m_TransferSiteInfo = TransferSiteInfo;
				// The flags and both databases are kept in fields because TransferDatabase and the
				// table helpers read them instead of taking parameters.
				m_MoveData = MoveData;
				m_TransferData = TransferData;
                m_ArchiveTelnovexGlobalTables = ArchiveTelnovexGlobalTables;
				m_DateRange = DateRange;
				m_DateTimeBegin = DateTimeBegin;
				m_DateTimeEnd = DateTimeEnd;
				m_DBSrc = DBSrc;
				m_DBDest = DBDest;

				// Sets the mode to ARCHIVE for the transfer below.
				mode_ = Mode.ARCHIVE;
				return TransferDatabase(sites);

			}
			catch ( InvalidOperationException e )
			{
				Logger.LogError( e );

				try
				{
					if ( this.m_TransDest != null )
					{
						this.m_TransDest.Transaction.Rollback();
						this.m_TransDest = null;
					}
				}
				catch ( Exception e2 )
				{
					Logger.LogError( e2 );
				}

				throw;
			}
			catch ( Exception e )
			{
				Logger.LogError( e );

				if ( this.m_TransDest != null )
				{
					this.m_TransDest.Transaction.Rollback();
					this.m_TransDest = null;
				}

				throw new Exception( "Archive failed - " + e.Message, e );
			}
		}

		/// <summary>
		/// Common Restore function
		/// </summary>
		public bool Restore(SiteID[] siteIDs, DateRangeType DateRange,
			DateTime DateTimeBegin, DateTime DateTimeEnd, IDatabase DBSrc, IDatabase DBDest, bool RestoreSiteInfo )
		{
			try
			{
				//***************************************************
				// NOTE NOTE NOTE 
				// the C# code that does the actual work commits the
				// transaction.  
				// BUT the old classic VB dll does NOT commit the transaction!
				// but it gets committed when the VB code closes the db connections
				//
				// So....(as the code is written now) m_TransDest will still be committed
				// *FOR NOW* for the telnovex and ELNONO archive.
				// *THIS MAY CHANGE IN THE FUTURE* 
				//***************************************************

				m_TransferData = true;
				m_ArchiveTelnovexGlobalTables = true;
				m_DateRange = DateRange;
				m_DateTimeBegin = DateTimeBegin;
				m_DateTimeEnd = DateTimeEnd;
				m_DBSrc = DBSrc;
				m_DBDest = DBDest;
				m_RestoreSiteInfo = RestoreSiteInfo;

				mode_ = Mode.RESTORE;
				return TransferDatabase( siteIDs );
			}
			catch ( InvalidOperationException e )
			{
				Logger.LogError( e );

				try
				{
					if ( this.m_TransDest != null )
					{
						this.m_TransDest.Transaction.Rollback();
						this.m_TransDest = null;
					}
				}
				catch ( Exception e2 )
				{
					Logger.LogError( e2 );
				}

				throw;
			}
			catch ( Exception e )
			{
				Logger.LogError( e );

				if ( this.m_TransDest != null )
				{
					this.m_TransDest.Transaction.Rollback();
					this.m_TransDest = null;
				}

				throw new Exception( "Restore failed - " + e.Message, e );
			}
		}

		#endregion regular Archive, Restore methods

		#region TransferDatabase, TransferPartitionsTable, TransferDescriptionsTable,
		//      TransferTypesTables, TransferGenericQuantitiesTable, TransferElnonoQuantitiesTable, 
		//      TransferDataTypesTable, TransferDataUnitsTable

		public bool TransferDatabase( SiteID[] siteIDs)
		{
			// Connection strings are logged only after HidePassword masks them.
			if ( m_doLog )
			{
				string siteIDString = "";
				foreach ( SiteID siteID in siteIDs )
				{
					siteIDString += siteID.ToString() + " ";
				}
				Logger.LogInfo( "TransferDatabase: m_SiteIDArray = " + siteIDString );
				Logger.LogInfo( "TransferDatabase: m_DateRange = " + m_DateRange.ToString() + "  "
					+ m_DateTimeBegin.ToString() + " => " + m_DateTimeEnd.ToString() );
                Logger.LogInfo("TransferDatabase: m_ArchiveTelnovexGlobalTables = " + m_ArchiveTelnovexGlobalTables.ToString());
				Logger.LogInfo( "TransferDatabase: m_DBSrc = " + HidePassword( this.m_DBSrc.Connection.ConnectString ) );
				Logger.LogInfo( "TransferDatabase: m_DBDest = " + HidePassword( this.m_DBDest.Connection.ConnectString ) );
			}

			short version = 0;
			bool showWarning = false;
			// The third version value and the warning flag are discarded; only the main version of
			// each side is kept.
			new CDatabases( this.m_DBSrc.Connection ).GetVersionNumbers( null, ref _srcDatabaseVersion, ref version, ref showWarning );
			new CDatabases( this.m_DBDest.Connection ).GetVersionNumbers( null, ref _destDatabaseVersion, ref version, ref showWarning );

			// From here on, destination work goes through m_TransDest, and an exception before
			// CommitTransactions leaves it for the caller's rollback.
			this.BeginTransactions();

			// Each transfer maps its own source IDs, so the maps of a former transfer are emptied.
			m_SrcDestGenericQuantitiesIDPairs.Clear();
			m_SrcDestElnonoQuantitiesIDPairs.Clear();
			m_SrcDestDataTypesIDPairs.Clear();
			m_SrcDestDataUnitsIDPairs.Clear();
			m_SrcDestUnitIDPairs.Clear();
			m_SrcDestSysProcIDPairs.Clear();
			m_SrcDestDataSetIDPairs.Clear();
			m_SrcDestGraphIDPairs.Clear();
			m_SrcDestGraphTemplateIDPairs.Clear();

			// The destination tree needs the transaction opened above, so these trees must be
			// built after BeginTransactions.
			m_srcNodeTree = new FLNodeTree( null, m_DBSrc.Connection );
			m_destNodeTree = new FLNodeTree( this.m_TransDest, this.m_DBDest.Connection );

			// Lookup tables go first because site and data copies translate quantity, data type
			// and unit IDs through the maps they fill.
			this.TransferTypesTables();

			// The site list is read and the sites table is copied before units are mapped, because
			// the unit mapping is done per site definition.
			List<SiteDef> arrSiteDefs = GetAllSourceSites( siteIDs );

			TransferSitesTable( arrSiteDefs );

			foreach ( SiteDef SiteDef in arrSiteDefs )
			{
				this.MapSrcDestUnitIDs( SiteDef );
			}

			// Sysproc pairs depend on the unit pairs from the loop above, and partitions and
			// descriptions only transfer rows whose unit was mapped.
			this.MapSrcDestSysProcIDs();

			TransferPartitionsTable();
			TransferDescriptionsTable();

			// Runs after the sysproc mapping and before TransferPrimaryDevicesTable, so dummy
			// sysprocs are both present and mapped when primary devices are copied.
			this.AddDummySysProcs();
			
			foreach ( SiteDef SiteDef in arrSiteDefs )
			{
				TransferSite( SiteDef );

				if ( m_Cancel )
				{
					// A cancel stops the site loop, but primary devices are still copied, and the
					// check further down then throws before the commit.
					break;
				}
			}

			TransferPrimaryDevicesTable();

            if (m_ArchiveTelnovexGlobalTables)
            {
                try
                {
                    // An InvalidOperationException from these global tables aborts the transfer;
                    // any other exception is ignored, and the remaining global tables in this
                    // block are then skipped.
                    TransferWebAdminTable();
                    TransferWebAlarmsTable();
                    TransferWebGraphsTable();
                    TransferWebGraphTemplatesTable();
                    TransferWebGroupsTable();
                    TransferWebLogTable();
                    TransferWebUsersTable();
                }
                catch (InvalidOperationException ime)
                {
                    Logger.LogError("DatabaseTransfer.TransferDatabase(): " + ime);
                    throw;
                }
                catch { }
            }
            
            if (m_Cancel)
            {
                throw new Exception("Cancelled by user");
            }

			this.CommitTransactions();

			return true;
		}

		/// <summary>
		/// Parses the string with DbConnectionStringBuilder, whose key matching ignores case, and
		/// replaces any of the three password keys with asterisks. The string is rebuilt in the
		/// builder's own format. A string the builder cannot parse throws ArgumentException and
		/// yields a fixed placeholder, so the log never holds the raw text.
		/// </summary>
		private static string HidePassword( string connectString )
		{
			try
			{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
				builder.ConnectionString = connectString;
				foreach ( string key in new string[] { "Password", "Pwd", "Jet OLEDB:Database Password" } )
				{
					if ( builder.ContainsKey( key ) )
					{
						builder[key] = "*****";
					}
				}
				return builder.ConnectionString;
			}
			catch ( ArgumentException )
			{
				return "(connection string hidden)";
			}
		}

		/// <summary>
		/// Copies only partitions whose device belongs to a mapped unit. The device ID is moved to
		/// the destination device of that unit. A partition is matched by device ID and name,
		/// created when missing, and then updated either way, so an existing partition takes the
		/// source values.
		/// </summary>
		private void TransferPartitionsTable()
		{
			try
			{
				CPartitions srcPartition = new CPartitions( m_DBSrc.Connection );
				List<PartitionDef> arrSrcPartitions = srcPartition.GetAllPartitions( null );

				CPartitions destPartition = new CPartitions( m_DBDest.Connection );
				UnitOp unitOp = new UnitOp( m_DBSrc.Connection );

				foreach ( PartitionDef srcPartitionDef in arrSrcPartitions )
				{
					// Assigning copies the struct only if PartitionDef is a value type; the
					// existence check below compares against the mapped device ID in
					// destPartitionDef.
					PartitionDef destPartitionDef = srcPartitionDef;

					// The source unit is found from the source device ID, because the partition
					// key in the destination is the device of the mapped unit.
					UnitID srcUnitID = unitOp.GetUnitIDFromDeviceID( null, destPartitionDef.m_nDeviceID );

					if ( m_SrcDestUnitIDPairs.ContainsKey( srcUnitID ) )
					{
						Device device = new Device( this.m_DBDest.Connection );
						destPartitionDef.m_nDeviceID = device.GetDeviceIDFromUnitID( m_TransDest, m_SrcDestUnitIDPairs[srcUnitID] );

						// The destination list is read again for every partition, so partitions
						// created earlier in this loop count as existing.
						List<PartitionDef> arrDestPartitions = destPartition.GetAllPartitions( m_TransDest );

						bool bPartitionExists = false;
						foreach ( PartitionDef partitionDef in arrDestPartitions )
						{
							if ( partitionDef.m_nDeviceID == destPartitionDef.m_nDeviceID &&
							    partitionDef.m_strPartitionName == srcPartitionDef.m_strPartitionName )
							{
								bPartitionExists = true;
							}
						}

						if ( !bPartitionExists )
						{
							destPartition.CreatePartition( m_TransDest, ref destPartitionDef );
						}
						destPartition.UpdatePartition( m_TransDest, destPartitionDef );
					}
				}
			}
			catch ( Exception ex )
			{
				// Every failure is rethrown as a plain Exception with this prefix, so an
				// InvalidOperationException loses its type here.
				throw new Exception( "TransferPartitionsTable - " + ex.Message );
			}
		}

		/// <summary>
		/// Copies each description whose device's unit was mapped, writing it to the destination
		/// device of that unit with SetDescription by description type.
		/// </summary>
		private void TransferDescriptionsTable()
		{
			try
			{
				CDescriptions srcDescriptions = new CDescriptions( m_DBSrc.Connection );
				List<DescriptionDef> arrSrcDescriptions = srcDescriptions.GetAllDescriptions( null );

				CDescriptions destDescriptions = new CDescriptions( m_DBDest.Connection );
				UnitOp unitOp = new UnitOp( m_DBSrc.Connection );

				foreach ( DescriptionDef srcDescriptionDef in arrSrcDescriptions )
				{
					UnitID srcUnitID = unitOp.GetUnitIDFromDeviceID( null, srcDescriptionDef.DeviceID );

					if ( m_SrcDestUnitIDPairs.ContainsKey( srcUnitID ) )
					{
						Device device = new Device( this.m_DBDest.Connection );
						DeviceID destDeviceID = device.GetDeviceIDFromUnitID( m_TransDest, m_SrcDestUnitIDPairs[srcUnitID] );

						destDescriptions.SetDescription( m_TransDest, destDeviceID, srcDescriptionDef.Type, srcDescriptionDef.Description );
					}
				}
			}
			catch ( Exception ex )
			{
				throw new Exception( "TransferDescriptionsTable - " + ex.Message );
			}
		}

		///<summary>for every source sysproc of type ingtervening sysproc adding a new one on the apropriate unitid if there isnt allready one</summary> 
		///<remarks>in a running demo database it looks like the Flow gage belonging to a dummy sysproc not part of the selected data range and therefore not included in m_SrcDestUnitsIDPairs is not present as a unit.
		///the mechanism of creating a primarydevice if the sysproc isnt present on the destinations is run later in TransferPrimaryDevices and then fails. this fix ensures that theres always a dummy.</remarks>  
		private void AddDummySysProcs()
		{
			try
			{
				// Reads all source sysprocs and keeps only the SYS_PROC_TYPE_FAKE_PRIMDEV ones.
				CSysProcs srcSysProcs = new CSysProcs( m_DBSrc.Connection );
				CSysProcDataEx[] arrSrcSysProcs = srcSysProcs.GetAllSysProcs( null );
				List<CSysProcDataEx> arrIntvSrcSysProcs = new List<CSysProcDataEx>();

				for ( int i = 0; i < arrSrcSysProcs.Length; ++i )
				{
					if ( arrSrcSysProcs[i].m_eSysProcType == ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FAKE_PRIMDEV )
					{
						arrIntvSrcSysProcs.Add( arrSrcSysProcs[i] );
					}
				}

				CSysProcs destSysProcs = new CSysProcs( m_DBDest.Connection );

				for ( int i = 0; i < arrIntvSrcSysProcs.Count; ++i )
				{
					if ( m_SrcDestUnitIDPairs.ContainsKey( arrIntvSrcSysProcs[i].m_UnitID ) )
					{
						UnitID destUnitID = m_SrcDestUnitIDPairs[arrIntvSrcSysProcs[i].m_UnitID];

						// check src (not m_SrcDestUnitIDPairs) for same sysproc on same dest unitid, new device would override the been-there "sensor node" and wind up all primary sysproc settings messed up
						bool bSysProcExistsSrc = false;
						// The comparison is between source unit IDs and the mapped destination
						// unit ID, as the comment above explains.
						foreach ( CSysProcDataEx v in arrIntvSrcSysProcs )
						{
							if ( v.m_UnitID == destUnitID )
							{
								bSysProcExistsSrc = true;
							}
						}

						if ( !bSysProcExistsSrc )
						{
							SysProcID newElnoNoSysProcID;

							// A new sysproc is created on the destination unit and then given the
							// source sysproc's settings with only the unit ID replaced.
							destSysProcs.CreateSysProcOnUnitID( m_TransDest, destUnitID, out newElnoNoSysProcID );

							CSysProcDataEx tempSysProcDataEx = arrIntvSrcSysProcs[i];
							tempSysProcDataEx.m_UnitID = destUnitID;
							destSysProcs.SetSysProc( m_TransDest, newElnoNoSysProcID, ref tempSysProcDataEx );

							// The pair is added only if this source sysproc is not already mapped,
							// so an earlier mapping from MapSrcDestSysProcIDs wins. The
							// destination ID is read from tempSysProcDataEx after SetSysProc,
							// which takes it by ref.
							if ( !m_SrcDestSysProcIDPairs.ContainsKey( arrIntvSrcSysProcs[i].m_nSysProcID ) )
							{ 
								m_SrcDestSysProcIDPairs.Add( arrIntvSrcSysProcs[i].m_nSysProcID, tempSysProcDataEx.m_nSysProcID );
							}
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw new Exception( "AddDummySysProcs - " + ex.Message );
			}
		}

		/// <summary>
		/// Returns at once when no sysproc pairs exist. Otherwise it gathers the source primary
		/// device of each mapped sysproc. A destination sysproc without a primary device gets a new
		/// one with the source's data point sets copied and re-pointed at the new ID. The source
		/// primary device settings are written only when that device already existed or its
		/// creation succeeded.
		/// </summary>
		private void TransferPrimaryDevicesTable()
		{
			if ( m_SrcDestSysProcIDPairs.Count == 0 )
			{
				return;
			}

			try
			{
				CPrimaryDevices srcPrimaryDevices = new CPrimaryDevices( m_DBSrc.Connection );
				CPrimaryDevices destPrimaryDevices = new CPrimaryDevices( m_DBDest.Connection );
				List<CPrimaryDeviceDataEx> srcSysProcPrimaryDevices = new List<CPrimaryDeviceDataEx>();

				CPrimaryDeviceDataEx srcPrimaryDevice = new CPrimaryDeviceDataEx();
				foreach ( KeyValuePair<SysProcID, SysProcID> srcDestSysProcIdPair in m_SrcDestSysProcIDPairs )
				{
					if ( srcPrimaryDevices.GetPrimaryDeviceOnSysProcID( null, srcDestSysProcIdPair.Key, ref srcPrimaryDevice, false ) )
					{
						srcSysProcPrimaryDevices.Add( srcPrimaryDevice );
					}
				}

				CPrimaryDeviceDataEx destPrimaryDevice = new CPrimaryDeviceDataEx();
				foreach ( CPrimaryDeviceDataEx srcPrimaryDeviceData in srcSysProcPrimaryDevices )
				{
                    bool result = true;
					// The lookup cannot miss, because every gathered device came from a sysproc
					// key of this same map.
					SysProcID destSysProcID = m_SrcDestSysProcIDPairs[srcPrimaryDeviceData.m_nSysProcID];

					if ( !destPrimaryDevices.GetPrimaryDeviceOnSysProcID( m_TransDest, destSysProcID, ref destPrimaryDevice, false ) )
					{
						PrimaryDeviceID destPrimaryDeviceID;

						result = destPrimaryDevices.CreatePrimaryDeviceOnSysProcID( m_TransDest, destSysProcID, out destPrimaryDeviceID );

                        // In order to prevent any confusion or misstep, we'll just copy the the data points sets exactly.
                        foreach (var srcDps in srcPrimaryDevices.GetAllDataPointsSets(null, srcPrimaryDeviceData.m_nPrimaryDeviceID))
                        {
                            // The copy is changed and written, not srcDps, because the foreach
                            // variable cannot be assigned.
                            var dps = srcDps;
                            dps.m_nPrimaryDeviceID = destPrimaryDeviceID;

                            destPrimaryDevices.SetDataPointsSet(m_TransDest, ref dps);
                        }
					}
					if ( result )
					{
						destPrimaryDevices.SetPrimaryDeviceOnSysProcID( m_TransDest, destSysProcID, srcPrimaryDeviceData );
					}					
				}
			}
			catch ( Exception ex )
			{
				throw new Exception( "TransferPrimaryDevicesTable - " + ex.Message );
			}
		}

		protected void TransferTypesTables()
		{
			// supply lookup needed by other tables.
			this.TransferGenericQuantitiesTable();
			// no lookups needed.
			this.TransferElnonoQuantitiesTable();
			this.TransferDataTypesTable(); // DataTypesTable depends on GenericQuantitiesTable
			this.TransferDataUnitsTable();  // DataUnitsTable depends on GenericQuantities.
		}

		/// <summary>
		/// Matches source generic quantities to destination ones by exact description and maps the
		/// IDs. Unmatched ones are created in the destination and mapped to the new ID. If creation
		/// returns false no pair is added, so later lookups of that source ID fail:
		/// TransferElnonoQuantitiesTable throws "GenericQuantityID lookup failed".
		/// </summary>
		protected void TransferGenericQuantitiesTable()
		{
			List<CGenericQuanDataEx> arrSrcGenericQuantityData =
				new CLookUps( this.m_DBSrc.Connection ).GetAllGenericQuantities( null );

			List<CGenericQuanDataEx> arrNewGenericQuantityData = new List<CGenericQuanDataEx>();

			CLookUps destLookUps = new CLookUps( this.m_DBDest.Connection );
			List<CGenericQuanDataEx> arrDestGenericQuantityData = destLookUps.GetAllGenericQuantities( m_TransDest );

			foreach ( CGenericQuanDataEx srcGenericQuantityDataEx in arrSrcGenericQuantityData )
			{
				bool bFound = false;
				foreach ( CGenericQuanDataEx destGenericQuantityDataEx in arrDestGenericQuantityData )
				{
					if ( destGenericQuantityDataEx.m_strDescription == srcGenericQuantityDataEx.m_strDescription )
					{
						this.m_SrcDestGenericQuantitiesIDPairs.Add(
							srcGenericQuantityDataEx.m_nGenericQuantityID,
							destGenericQuantityDataEx.m_nGenericQuantityID );
						bFound = true;
						break;
					}
				}

				if ( !bFound )
				{
					arrNewGenericQuantityData.Add( srcGenericQuantityDataEx );
				}
			}


			//Write the missing values to the destination data table.
			CGenericQuanDataEx newGenericQuantityData = new CGenericQuanDataEx();
			// One record is reused for every create; only the description is set before the call,
			// and the ID is read back after it.
			foreach ( CGenericQuanDataEx srcNewGenericQuantityDataEx in arrNewGenericQuantityData )
			{
				newGenericQuantityData.m_strDescription = srcNewGenericQuantityDataEx.m_strDescription;

				if ( destLookUps.CreateGenericQuantity( m_TransDest, ref newGenericQuantityData ) )
				{
					this.m_SrcDestGenericQuantitiesIDPairs.Add(
						srcNewGenericQuantityDataEx.m_nGenericQuantityID,
						newGenericQuantityData.m_nGenericQuantityID );
				}
			}
		}

		/// <summary>
		/// Maps Elnono quantities by description through the connection caches and creates missing
		/// ones with the generic quantity remapped. A lookup that throws, including an empty result
		/// where [0] fails, is taken to mean the quantity is missing.
		/// </summary>
		protected void TransferElnonoQuantitiesTable()
		{
			List<CElnonoQuanDataEx> arrSrcElnonoQuantityData = new List<CElnonoQuanDataEx>();

			foreach ( CElnonoQuanDataEx isdat in this.m_DBSrc.Connection.Cache.GetAllElnonoQuantities( null ) )
			{
				arrSrcElnonoQuantityData.Add( isdat );
			}

			List<CElnonoQuanDataEx> arrNewElnonoQuantityData = new List<CElnonoQuanDataEx>();

			//Add
			foreach ( CElnonoQuanDataEx srcElnonoQuantityData in arrSrcElnonoQuantityData )
			{
				try
				{
					CElnonoQuanDataEx destElnonoDat = this.m_DBDest.Connection.Cache.GetElnonoQuantityByDescription
						( m_TransDest, srcElnonoQuantityData.m_strDescription )[0];

					this.m_SrcDestElnonoQuantitiesIDPairs.Add(
						srcElnonoQuantityData.m_nElnonoQuantityID,
						destElnonoDat.m_nElnonoQuantityID );
				}
				catch ( Exception )
				{
					arrNewElnonoQuantityData.Add( srcElnonoQuantityData );
				}
			}

			//Write the missing values to the destination data table.
			foreach ( CElnonoQuanDataEx srcNewElnonoQuantityDataEx in arrNewElnonoQuantityData )
			{
				// New Elnono quantities need their generic quantity already mapped, which is why
				// TransferGenericQuantitiesTable must run first.
				if ( !this.m_SrcDestGenericQuantitiesIDPairs.ContainsKey( srcNewElnonoQuantityDataEx.m_nGenericQuantityID ) )
				{
					throw new Exception(
						"GenericQuantityID lookup failed - GenericQuantityID: " +
							Convert.ToString( srcNewElnonoQuantityDataEx.m_nGenericQuantityID ) );
				}

				// Despite the name, this holds the destination generic quantity ID from the map.
				GenericQuantityID srcGenericQuantityID = this.m_SrcDestGenericQuantitiesIDPairs[srcNewElnonoQuantityDataEx.m_nGenericQuantityID];
				CLookUps destLookUps =
					new CLookUps( this.m_DBDest.Connection );

				CElnonoQuanDataEx newElnonoQuantityData = new CElnonoQuanDataEx();
				newElnonoQuantityData.m_nGenericQuantityID = srcGenericQuantityID;
				newElnonoQuantityData.m_strDescription = srcNewElnonoQuantityDataEx.m_strDescription;
				newElnonoQuantityData.m_strAbbrDescription = srcNewElnonoQuantityDataEx.m_strAbbrDescription;
				
				destLookUps.CreateElnonoQuantity( m_TransDest, ref newElnonoQuantityData );
				ElnonoQuantityID newDestElnonoQuantityID = newElnonoQuantityData.m_nElnonoQuantityID;

				this.m_SrcDestElnonoQuantitiesIDPairs.Add(
					srcNewElnonoQuantityDataEx.m_nElnonoQuantityID,
					newDestElnonoQuantityID );
			}
		}

		/// <summary>
		/// Maps data types by data label: the first destination type with the same label is used,
		/// and if the lookup throws, including on an empty result, the source definition is created
		/// in the destination. The source ID is mapped either way.
		/// </summary>
		protected void TransferDataTypesTable()
		{
			DataType destDataType = new DataType( this.m_DBDest.Connection );

			foreach ( DataTypeDef srcDataTypeDef in this.m_DBSrc.Connection.Cache.GetAllDataTypes( null ) )
			{
				bool bCreated = false;
				// The zero ID is only a starting value; both branches overwrite it.
				DataTypeID destDataTypeID = new DataTypeID( 0L );

				//Copy if not found and add
				try
				{
					var destDataTypes = m_DBDest.Connection.Cache.GetDataTypesByDataLabel( m_TransDest, srcDataTypeDef.dataLabel );
					destDataTypeID = destDataTypes[0].id;
				}
				catch ( Exception )
				{
					DataTypeDef dataTypeDef = srcDataTypeDef;
					destDataTypeID = destDataType.Create( m_TransDest, ref dataTypeDef );

					bCreated = true;
				}

				if ( m_doLog )
				{
					Logger.LogInfo( "TransferDataTypesTable: map src " + srcDataTypeDef.id.ToString()
						+ " to dest " + destDataTypeID.ToString() + (bCreated?" [created]":"") );
				}

				this.m_SrcDestDataTypesIDPairs.Add( srcDataTypeDef.id, destDataTypeID );
			}
		}

		/// <summary>
		/// Maps data units by the destination generic quantity together with the unit name. A
		/// lookup that throws counts as not found. When no unit is found, the source unit is copied
		/// with its generic quantity remapped and created, and its new ID is then read from the
		/// record passed by ref.
		/// </summary>
		protected void TransferDataUnitsTable()
		{
			CLookUps destLookUps = new CLookUps( this.m_DBDest.Connection );

			foreach ( CDataUnitDataEx dataUnitDataEx in this.m_DBSrc.Connection.Cache.GetAllDataUnits( null ) )
			{
				bool bFound = false;
				bool bCreated = false;

				CDataUnitDataEx destDataUnitDataEx = new CDataUnitDataEx();
				DataUnitID destDataUnitID = new DataUnitID( 0L );
				try
				{
					bFound = destLookUps.FindDataUnit(
						this.m_TransDest,
						this.m_SrcDestGenericQuantitiesIDPairs[dataUnitDataEx.m_nGenericQuantityID],
						dataUnitDataEx.m_strUnitsName,
						ref destDataUnitDataEx );
				}
				catch ( Exception )
				{
					bFound = false;
				}

				if ( !bFound )
				{
					destDataUnitDataEx = new CDataUnitDataEx( dataUnitDataEx );
					destDataUnitDataEx.m_nGenericQuantityID = this.m_SrcDestGenericQuantitiesIDPairs[dataUnitDataEx.m_nGenericQuantityID];
					destLookUps.CreateDataUnit( m_TransDest, ref destDataUnitDataEx );
					bCreated = true;
				}

				// Read after both branches, so it holds the found unit's ID or the newly created
				// one.
				destDataUnitID = destDataUnitDataEx.m_nDataUnitID;

				if ( m_doLog )
				{
					Logger.LogInfo( "TransferDataUnitsTable: map src " + dataUnitDataEx.m_nDataUnitID.ToString()
						+ " to dest " + destDataUnitID.ToString() + (bCreated?" [created]":"") );
				}
				
				this.m_SrcDestDataUnitsIDPairs.Add(
					dataUnitDataEx.m_nDataUnitID, destDataUnitID );
			}
		}
		#endregion TransferDatabase, TransferPartitionsTable, TransferDescriptionsTable,
		//      TransferTypesTables, TransferGenericQuantitiesTable, TransferElnonoQuantitiesTable, 
		//      TransferDataTypesTable, TransferDataUnitsTable

		public DateTime TruncateToSecond( DateTime dt )
		{
			// Integer division drops the fraction of a second: 12:00:00.7 becomes 12:00:00. The
			// new DateTime has Unspecified kind.
			return new DateTime( dt.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond );
		}

		public DateTime RoundToSecond( DateTime dt )
		{
			// Adding half a second before truncating rounds to the nearest second, with halves
			// going up: 12:00:00.5 becomes 12:00:01 and 12:00:00.4 becomes 12:00:00.
			return new DateTime( ( dt.Ticks + TimeSpan.TicksPerSecond / 2 ) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond );
		}

		/// <summary>
		/// Up to MAX_SAMPLES samples gives one window from the truncated begin to the rounded end.
		/// More samples split the range into equal tick spans, one per started block of
		/// MAX_SAMPLES. For 25000 samples over 0 to 3000 s there are 3 windows: 0–1000, then 1000
		/// becomes 1001 to 2000, then 2000 becomes 2001 to 3000. Windows never overlap.
		/// </summary>
		public List<DateTimePair> GetDateTimePairs( long numSamples, DateTime dtBeg, DateTime dtEnd )
		{
			List<DateTimePair> list = new List<DateTimePair>();
			if ( numSamples > MAX_SAMPLES )
			{
				// Ceiling division: 25000 samples gives 2 full blocks plus 1 for the remainder, so
				// 3 windows.
				long numberOfSplits = numSamples / MAX_SAMPLES + ( numSamples % MAX_SAMPLES > 0 ? 1 : 0 );
				TimeSpan timeDifference = new TimeSpan( ( dtEnd.Ticks - dtBeg.Ticks ) / numberOfSplits );
				long ticksDifference = timeDifference.Ticks;

				DateTimePair pair = new DateTimePair();
				for ( int i = 0; i < numberOfSplits; i++ )
				{
					pair.beg = TruncateToSecond( dtBeg.AddTicks( i * ticksDifference ) );
					// The last window ends at the rounded dtEnd, so tick loss from the division
					// above is not dropped from the range.
					if ( i + 1 == numberOfSplits )
					{
						pair.end = RoundToSecond( dtEnd );
					}
					else
					{
						// The end lies one tick before the next window's nominal start and is
						// rounded to the second, so it can round up onto or past the next window's
						// truncated start; the check below then moves that start to one second
						// after the previous end.
						pair.end = RoundToSecond( pair.beg.AddTicks( ticksDifference - 1 ) );
					}

					if ( list.Count > 0 && pair.beg <= list[list.Count - 1].end )
					{
						pair.beg = list[list.Count - 1].end.AddSeconds( 1 );
					}

					list.Add( pair );
				}
			}
			else
			{
				DateTimePair pair = new DateTimePair();
				pair.beg = TruncateToSecond( dtBeg );
				pair.end = RoundToSecond( dtEnd );

				list.Add( pair );
			}

			return list;
		}
	}
}
