/*
 * Exception for import failures that carries an ImportError code and builds its message from
 * FLStrings text. GetMessage is static because it runs in the base constructor call, before the
 * instance exists. It picks the text by code and, for the codes it formats, fills placeholders
 * from args. Callers read the code back through GetImportError to act on the failure without
 * parsing the message.
 */
using System;
using BrasaVia;

namespace ImportLib
{
    public class ImportException : Exception
    {
        /// <summary>
        /// The code passed to the constructor; it is not changed afterwards.
        /// </summary>
        private ImportError ie_;

        /// <summary>
        /// Passes null args, so use it only with codes whose text is returned unformatted, or with
        /// IE_INVALID_DATA_TYPE, which checks for null; String.Format throws ArgumentNullException
        /// on a null args array.
        /// </summary>
        public ImportException(ImportError ie) : this(ie, null)
        {
        }

        public ImportException(ImportError ie, object[] args) : base(GetMessage(ie, args))
        {
            ie_ = ie;
        }

        /// <summary>
        /// Codes fall into three kinds: text returned as is, text formatted with args, and
        /// IE_INVALID_DATA_TYPE, which is formatted only when args is given. When text is
        /// formatted, args must supply a value for every placeholder it contains, or String.Format
        /// throws FormatException.
        /// </summary>
        private static string GetMessage(ImportError ie, object[] args)
        {
            switch (ie)
            {
                case ImportError.IE_USER_CANCELLED:
                    return FLStrings.ImportErrorCancelledByUser;
                case ImportError.IE_CANNOT_CREATE_DATA_SET:
                    return String.Format(FLStrings.ImportErrorCreateDataSet, args);
                case ImportError.IE_FILE_NOT_FOUND:
                    return String.Format(FLStrings.ImportErrorFileOpen, args);
                case ImportError.IE_INVALID_DATA_TYPE:
                    string sFindDataType = FLStrings.ImportErrorFindDataType;
                    // Only this case tolerates null args, falling back to the unformatted text.
                    if (args != null)
                        return String.Format(sFindDataType, args);
                    return sFindDataType;
                case ImportError.IE_INVALID_TIME:
                    return String.Format(FLStrings.ImportErrorTimeConversion, args);
                case ImportError.IE_CSV_BAD_SEPARATOR_FORMAT:
                    return FLStrings.ImportErrorSeperator;
                case ImportError.IE_CSV_CANNOT_REGISTER_DATA_TYPE:
                    return String.Format(FLStrings.ImportErrorRegisterType, args);
                case ImportError.IE_CSV_CANNOT_FIND_STD_DATA_UNIT:
                    return String.Format(FLStrings.ImportErrorFindDataUnit, args);
                case ImportError.IE_CSV_BAD_CONVERSION:
                    return String.Format(FLStrings.ImportErrorConvertType, args);
                case ImportError.IE_CSV_NO_DATA_TYPES:
                    return FLStrings.ImportErrorOneDataType;
                case ImportError.IE_CSV_BAD_LABEL_COUNT:
                    return String.Format(FLStrings.ImportErrorLabelsTypesMismatch, args);
                case ImportError.IE_CSV_BAD_UNIT_COUNT:
                    return String.Format(FLStrings.ImportErrorUnitsTypesMismatch, args);
                case ImportError.IE_CSV_BAD_RESOLUTION_COUNT:
                    return String.Format(FLStrings.ImportErrorResolutionsTypesMismatch, args);
                case ImportError.IE_CSV_BAD_SIGDIG_COUNT:
                    return String.Format(FLStrings.ImportErrorDigitsTypesMismatch, args);
                case ImportError.IE_CSV_BAD_SITE_NAMES_COUNT:
                    return String.Format(FLStrings.ImportErrorSiteNamesTypesMismatch, args);
                case ImportError.IE_CSV_BAD_DEVICE_NAMES_COUNT:
                    return String.Format(FLStrings.ImportErrorDeviceNamesTypesMismatch, args);
                case ImportError.IE_CSV_BAD_DEVICE_SERIAL_COUNT:
                    return String.Format(FLStrings.ImportErrorSerialNumbersTypesMismatch, args);
                case ImportError.IE_DPP_CANNOT_READ_SITE_NAME:
                    return FLStrings.ImportErrorReadSiteName;
                case ImportError.IE_DPP_CANNOT_READ_MODULE_NAME:
                    return FLStrings.ImportErrorReadModuleName;
                case ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_COUNT:
                    return FLStrings.ImportErrorReadMeasurementCount;
                case ImportError.IE_DPP_CANNOT_READ_CHANNEL_NUMBER:
                    return FLStrings.ImportErrorReadChannelNumber;
                case ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_TYPE:
                    return FLStrings.ImportErrorReadMeasurementType;
                case ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_LABEL:
                    return FLStrings.ImportErrorReadMeasumementLabel;
                case ImportError.IE_DPP_CANNOT_READ_FIELD_INDICATOR:
                    return FLStrings.ImportErrorReadFieldIndicator;
                case ImportError.IE_DPP_EXPECTED_TIME_FIELD:
                    return String.Format(FLStrings.ImportErrorTimeTypeNotFound, args);
                case ImportError.IE_DPP_CANNOT_READ_DATA_READING_TIME:
                    return FLStrings.ImportErrorDataReadingType;
                case ImportError.IE_DPP_CANNOT_READ_DATA_READING:
                    return FLStrings.ImportErrorDataReading;
                case ImportError.IE_DPP_CANNOT_READ_FILE_TIME:
                    return FLStrings.ImportErrorFileTime;
                case ImportError.IE_DPP_CANNOT_READ_FILE_NAME:
                    return FLStrings.ImportErrorFileName;
                case ImportError.IE_DPP_CANNOT_READ_FILE_CONTENTS:
                    return FLStrings.ImportErrorFileContents;
                case ImportError.IE_DPP_CANNOT_READ_MODEL_NUMBER:
                    return FLStrings.ImportErrorModelNumber;
                case ImportError.IE_DPP_CANNOT_READ_MODEL_NAME:
                    return FLStrings.ImportErrorModelName;
                case ImportError.IE_DPP_CANNOT_READ_SERIAL_NUMBER:
                    return FLStrings.ImportErrorSerialNumber;
                case ImportError.IE_DPP_CANNOT_READ_FIRMWARE_REV_MAJOR:
                    return FLStrings.ImportErrorFirmwareRevMajor;
                case ImportError.IE_DPP_CANNOT_READ_FIRMWARE_REV_MINOR:
                    return FLStrings.ImportErrorFirmwareRevMinor;
                case ImportError.IE_DPP_CANNOT_READ_FIRMWARE_REV_MICRO:
                    return FLStrings.ImportErrorFirmwareRevMicro;
                case ImportError.IE_DPP_CANNOT_READ_HARDWARE_REV:
                    return FLStrings.ImportErrorHardwareRev;
                case ImportError.IE_DPP_CANNOT_READ_BOOTCODE_REV_MAJOR:
                    return FLStrings.ImportErrorBootcodeRevMajor;
                case ImportError.IE_DPP_CANNOT_READ_BOOTCODE_REV_MINOR:
                    return FLStrings.ImportErrorBootcodeRevMinor;
                case ImportError.IE_DPP_CANNOT_READ_BOOTCODE_REV_MICRO:
                    return FLStrings.ImportErrorBootcodeRevMicro;
                case ImportError.IE_DPP_UNEXPECTED_DATA_RECORD:
                    return FLStrings.ImportErrorUnexpectedDataRecord;
                case ImportError.IE_MGD_CANNOT_LOAD_DATA_FILE:
                    return String.Format(FLStrings.ImportErrorOpenDataFile, args);
                case ImportError.IE_MGD_CANNOT_LOAD_STATION_FILE:
                    return String.Format(FLStrings.ImportErrorOpenStationFile, args);
                // A code without its own case gets generic text formatted with its numeric value;
                // for example, an enum value of 42 is inserted as 42.
                default:
                    return String.Format(FLStrings.ImportErrorImportError, (int)ie);
            }
        }

        /// <summary>
        /// Returns the code given at construction, so handlers can react to specific failures such
        /// as IE_USER_CANCELLED.
        /// </summary>
        public ImportError GetImportError()
        {
            return ie_;
        }
    }
}
