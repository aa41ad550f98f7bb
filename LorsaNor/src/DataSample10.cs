using System;

namespace LorsaNor
{
    /// <summary>
    /// A sample of data
    /// </summary>
    public struct DataSample10
    {
        /// <summary>
        /// Data ID field
        /// </summary>
        public DataID id;

        /// <summary>
        /// Time when sample was collected
        /// </summary>
        public DateTime acquisitionTime;

        /// <summary>
        /// Time data was returned from collection
        /// </summary>
        public DateTime collectionTime;

        /// <summary>
        /// Reading
        /// </summary>
        public double reading;

        /// <summary>
        /// Data type. Determines which processing routines are called 
        /// </summary>
        public DataTypeID dataType;

        /// <summary>
        /// ID of the reading unit. Initially set to the entity unit ID
        /// </summary>
        public UnitID unitID;

        /// <summary>
        /// ID of the collected data set to which this sample belongs
        /// </summary>
        public DataSetID dataSetID;

        /// <summary>
        /// Type of extra information held by the data sample. This determines which
        /// call is made to retrieve the data.
        /// </summary>
        public ExtendedDataInfoType extendedInfoType;

        /// <summary>
        /// Identifies the extra information, alongside extendedInfoType, which selects how that
        /// information is retrieved.
        /// </summary>
        public ExtendedInfoID extendedInfoID;

        public int errorCode;

        /// <summary>
        /// Source of data
        /// </summary>
        public DataSourceType source;

        /// <summary>
        /// overridden AcquisitionTime
        /// </summary>
        public DateTime? editedAcquisitionTime;
        /// <summary>
        /// Paired with editedAcquisitionTime. The two are nullable, so an unedited sample leaves
        /// them null.
        /// </summary>
        public DateTime? editedAcquisitionTimeCTime;

        /// <summary>
        /// overridden Reading
        /// </summary>
        public double? editedReading;
        /// <summary>
        /// Paired with editedReading. Null values print as empty text in ToString.
        /// </summary>
        public DateTime? editedReadingCTime;
        /// <summary>
        /// Lists every field for logging. The edited values, when null, appear with nothing after
        /// the "=" sign.
        /// </summary>
        public override string ToString()
        {
            return "[ id=" + id + ",  acquisitionTime=" + acquisitionTime +
                ",  collectionTime=" + collectionTime +
                ",  reading=" + reading +
                ",  dataType=" + dataType +
                ",  unitID=" + unitID +
                ",  dataSetID=" + dataSetID +
                ",  extendedInfoType=" + extendedInfoType +
                ",  extendedInfoID=" + extendedInfoID +
                ",  errorCode=" + errorCode +
                ",  source=" + source +
                ",  editedAcquisitionTme=" + editedAcquisitionTime +
                ",  editedAcquisitionTimeCTime=" + editedAcquisitionTimeCTime + ", editedReadingCTime=" + editedReadingCTime +
                ",  editedReading=" + editedReading + " ]";
        }

    }
}
