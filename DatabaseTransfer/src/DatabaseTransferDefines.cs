/*
 * Declares the shared data shapes of the transfer code: a source-to-destination mapping for
 * merges, a settings bundle for scheduled archives, enums naming transfer kinds, date filters,
 * overwrite answers and UI activity stages, and a COM-visible interface with a cancel call.
 */
using System;
using System.Runtime.InteropServices;
using LorsaNor;


namespace DatabaseTransfer
{
    /// <summary>
    /// Pairs a source site, unit and dataset with the destination triple they map onto, so all six
    /// IDs together describe one merge.
    /// </summary>
    public struct MergeDataStruct
    {
        public SiteID SiteIDSource;
        public UnitID UnitIDSource;
        public DataSetID DataSetIDSource;

        public SiteID SiteIDDestination;
        public UnitID UnitIDDestination;
        public DataSetID DataSetIDDestination;
    };

    public struct ScheduledArchiveDataStruct
    {
        public SiteID[] SiteIDArray;

        public bool TransferSiteInfo;
        public bool TransferData;
        public bool MoveData;
        public bool Compress;
        public bool GenerateUniqueFilename;
        public DateRangeType DateRange;
        public DateTime DateTimeBegin;
        public DateTime DateTimeEnd;
        public string DatabaseName;
        public DatabaseType DatabaseType;

        public IDatabase DB;

        public Operation Op;
        public bool ArchiveTelnovexGlobalTables;
    };

    public enum DataOverwriteType
    {
        Yes,
        No,
        YesToAll,
        NoToAll
    };

    public enum TransferType
    {
        NONE,
        ARCHIVE,
        RESTORE,
        MERGE,
        TELNOVEXCSV,
        FLOW_DEPTH_VELOCITY,
        RAINFALL,
        PULSE_DOPPLER
    };

    public enum DateRangeType
    {
        ByAcquisitionTime,
        ByCollectionTime,
        AllData
    };

    public enum FlowRateDatasetOverwriteType
    {
        Merge,
        Add,
        Skip,
        Undefined
    };

    public enum UIActivity
    {
        Verifying,
        Creating,
        Restoring,
        Reading,
        Writing,
        Initializing,
        Removing,
        Complete
    };

    public enum Operation
    {
        None,
        Archive,
        Restore,
        TelnovexCSV,
        ExportFlowDepthVelocity,
        ExportRainfall,
        ExportPulseDoppler
    }

    /// <summary>
    ///  Class to define the modes of operation for extracted data
    /// </summary>
    internal enum Mode
    {
        /// <summary>
        /// Covers only three of the TransferType kinds; the export kinds have no Mode value.
        /// </summary>
        ARCHIVE,
        RESTORE,
        MERGE
    };

    /// <summary>
    /// The fixed Guid gives the interface a stable COM identity, so it must not change once clients
    /// are built against it.
    /// </summary>
    [Guid("50B4FC6D-554C-48ca-A2F1-4C9F7FD2CE77")]
    public interface IDatabaseTransfer
    {
        void Cancel();
    }
}
