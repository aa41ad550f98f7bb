using LorsaNor;

namespace ImportLib
{
    /// <summary>
    /// Error codes raised during an import. Members have no explicit values, so each one's number
    /// is its position; inserting or reordering entries shifts every later code.
    /// </summary>
    public enum ImportError
    {
        /// <summary>
        /// Being first, this is also the enum's default value, so an uninitialised ImportError
        /// reads as a general import error.
        /// </summary>
        IE_IMPORT_ERROR,
        IE_USER_CANCELLED,
        IE_CANNOT_CREATE_DATA_SET,
        IE_OUT_OF_MEMORY,
        IE_FILE_NOT_FOUND,
        IE_CANNOT_CREATE_SYSPROC,
        IE_CANNOT_SET_SYSPROC,
        IE_CANNOT_CREATE_DATA_TYPE,
        IE_INVALID_DATA_TYPE,
        IE_INVALID_TIME,
        IE_CSV_IMPORT_FILE,
        IE_CSV_IMPORT_LABEL,
        IE_CSV_IMPORT_UNITS,
        IE_CSV_IMPORT_RESOLUTIONS,
        IE_CSV_IMPORT_SIG_DIGITS,
        IE_CSV_IMPORT_CREATDB,                  // Error in CreateDBError virtual function call
        IE_CSV_IMPORT_COMTRIP,                  // Error in ComtripWarning virtual function call
        IE_CSV_IMPORT_NOBLANK,                  // Error in NoBlankError virtual function call
        IE_CSV_IMPORT_DT_REC,                   // Date/Time sample is recorded from a previous import
        IE_CSV_IMPORT_BADREC,                   // Error in BadRecordError virtual function call
        IE_CSV_IMPORT_NOT_IN_HEADER,
        IE_CSV_IMPORT_BAD_CONVERSION,           // Error in BadConversionError virtual function call
        IE_CSV_BAD_HEADER,                      // Error in trying to read the header line
        IE_CSV_BAD_SEPARATOR_FORMAT,            // Bad format in Windows ListSeparator format
        IE_CSV_CANNOT_REGISTER_DATA_TYPE,       // New data type cannot be added
        IE_CSV_CANNOT_FIND_STD_DATA_UNIT,       // No standard data unit have been found for a data type
        IE_CSV_BAD_CONVERSION,                  // Cannot convert the unit
        IE_CSV_NO_DATA_TYPES,                   // No data types are registered for the imported columns
        IE_CSV_BAD_LABEL_COUNT,                 // Wrong number of labels specified in the generated csv file
        IE_CSV_BAD_UNIT_COUNT,                  // Wrong number of units specified in the generated csv file
        IE_CSV_BAD_RESOLUTION_COUNT,            // Wrong number of resolutions specified in the generated csv file
        IE_CSV_BAD_SIGDIG_COUNT,                // Wrong number of Significant Digits specified in the generated csv file
        IE_CSV_BAD_SITE_NAMES_COUNT,            // Insufficient site names specified in the generated csv file
        IE_CSV_BAD_DEVICE_NAMES_COUNT,          // Insufficient device names specified in the generated csv file
        IE_CSV_BAD_DEVICE_SERIAL_COUNT,         // Insufficient device serial numbers specified in the generated csv file
        IE_DPP_CANNOT_READ_SITE_NAME,           // file is corrupted - unable to read site's name
        IE_DPP_CANNOT_READ_MODULE_NAME,         // file is corrupted - unable to read module's name
        IE_DPP_CANNOT_READ_MEASUREMENT_COUNT,   // file is corrupted - unable to read measurement count
        IE_DPP_CANNOT_READ_CHANNEL_NUMBER,      // file is corrupted - unable to read channel number
        IE_DPP_CANNOT_READ_MEASUREMENT_TYPE,    // file is corrupted - unable to read measurement type
        IE_DPP_CANNOT_READ_MEASUREMENT_LABEL,   // file is corrupted - unable to read measurement's label
        IE_DPP_CANNOT_READ_FIELD_INDICATOR,     // file is corrupted - field Indicator was expected
        IE_DPP_EXPECTED_TIME_FIELD,             // file is corrupted - Time field indicator was expected
        IE_DPP_CANNOT_READ_DATA_READING_TIME,   // file is corrupted - unable to read a data reading time
        IE_DPP_CANNOT_READ_DATA_READING,        // file is corrupted - unable to read a data reading
        IE_DPP_CANNOT_READ_FILE_TIME,           // file is corrupted - unable to read a file time
        IE_DPP_CANNOT_READ_FILE_NAME,           // file is corrupted - unable to read a file name
        IE_DPP_CANNOT_READ_FILE_CONTENTS,       // file is corrupted - unable to read a file's contents
        IE_DPP_CANNOT_READ_MODEL_NUMBER,        // file is corrupted - unable to read web site's model number
        IE_DPP_CANNOT_READ_MODEL_NAME,          // file is corrupted - unable to read web site's model name
        IE_DPP_CANNOT_READ_SERIAL_NUMBER,       // file is corrupted - unable to read web site's serial number
        IE_DPP_CANNOT_READ_FIRMWARE_REV_MAJOR,  // file is corrupted - unable to read web site's firmware major revision
        IE_DPP_CANNOT_READ_FIRMWARE_REV_MINOR,  // file is corrupted - unable to read web site's firmware minor revision
        IE_DPP_CANNOT_READ_FIRMWARE_REV_MICRO,  // file is corrupted - unable to read web site's firmware micro revision
        IE_DPP_CANNOT_READ_HARDWARE_REV,        // file is corrupted - unable to read web site's hardware revision
        IE_DPP_CANNOT_READ_BOOTCODE_REV_MAJOR,  // file is corrupted - unable to read web site's boot code major revision
        IE_DPP_CANNOT_READ_BOOTCODE_REV_MINOR,  // file is corrupted - unable to read web site's boot code minor revision
        IE_DPP_CANNOT_READ_BOOTCODE_REV_MICRO,  // file is corrupted - unable to read web site's boot code micro revision
        IE_DPP_UNEXPECTED_DATA_RECORD,          // file is corrupted - unexpected data record
        /// <summary>
        /// The two MGD codes are last, so they can be added to without renumbering the CSV and DPP
        /// codes.
        /// </summary>
        IE_MGD_CANNOT_LOAD_DATA_FILE,           // file is corrupted - load failed
        IE_MGD_CANNOT_LOAD_STATION_FILE         // file is corrupted - load failed
    }


    /// <summary>
    /// Reports the total amount of work once, giving the scale against which later positions are
    /// measured.
    /// </summary>
    public delegate void TotalSizeHandler(IDatabaseTransaction trans, int size);

    /// <summary>
    /// Reports progress as a position within the total given to TotalSizeHandler.
    /// </summary>
    public delegate void CurrentPositionHandler(IDatabaseTransaction trans, int pos);

    public delegate void CurrentFileHandler(IDatabaseTransaction trans, string fileName);

    /// <summary>
    /// Raised after a file is done, pairing with CurrentFileHandler for the same file name.
    /// </summary>
    public delegate void CurrentFileCompleteHandler(IDatabaseTransaction trans, string fileName);

    public delegate void SiteHandler(IDatabaseTransaction trans, string siteName);

    public delegate void DeviceHandler(IDatabaseTransaction trans, string deviceName);

    /// <summary>
    /// The sample is passed by ref, so a handler can change it and the caller sees the changed
    /// value.
    /// </summary>
    public delegate void DataSampleHandler(IDatabaseTransaction trans, ref DataSample sample);

    /// <summary>
    /// Reports a data set by name together with a count for that set.
    /// </summary>
    public delegate void DataSetHandler(IDatabaseTransaction trans, string dataSetName, int count);

    /// <summary>
    /// Internal variant of DataSampleHandler with an extra state object that carries caller context
    /// through to the write.
    /// </summary>
    internal delegate void DelegateWriteDataSampleCallback(IDatabaseTransaction trans, ref DataSample sample, object state);

    /// <summary>
    /// Callback interface for an import. Its members mirror the public delegates, so one object can
    /// receive every notification. Every call also carries the active transaction.
    /// </summary>
    public interface ImportCallback
    {
        void TotalSizeHandler(IDatabaseTransaction trans, int size);

        void CurrentPositionHandler(IDatabaseTransaction trans, int pos);

        void CurrentFileHandler(IDatabaseTransaction trans, string fileName);

        void CurrentFileCompleteHandler(IDatabaseTransaction trans, string fileName);

        void SiteHandler(IDatabaseTransaction trans, string siteName);

        void DeviceHandler(IDatabaseTransaction trans, string deviceName);

        /// <summary>
        /// Raised for each sample as it is read; the ref parameter lets the handler alter the
        /// sample before it goes on.
        /// </summary>
        void DataSampleReadHandler(IDatabaseTransaction trans, ref DataSample sample);

        /// <summary>
        /// Raised after a sample has been written, as the counterpart to DataSampleReadHandler; ref
        /// matches the read signature.
        /// </summary>
        void DataSampleWrittenHandler(IDatabaseTransaction trans, ref DataSample sample);

        void DataSetHandler(IDatabaseTransaction trans, string dataSetName, int count);
    }
}
