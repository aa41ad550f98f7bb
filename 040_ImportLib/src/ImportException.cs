using System;
using BrasaVia;

namespace ImportLib
{
    public class ImportException : Exception
    {
        private ImportError ie_;

        /// <summary>
        /// Maps an error code to its localized message; codes whose message takes no arguments
        /// ignore args, and unknown codes fall back to a generic message showing the numeric code.
        /// </summary>
        private static string GetMessage(ImportError ie, object[] args)
        {
            switch (ie)
            {
                case ImportError.IE_CANCELLED_BY_USER:
                    return FLStrings.ImportErrorCancelledByUser;
                case ImportError.IE_CREATE_DATA_SET:
                    return String.Format(FLStrings.ImportErrorCreateDataSet, args);
                case ImportError.IE_FILE_OPEN:
                    return String.Format(FLStrings.ImportErrorFileOpen, args);
                case ImportError.IE_FIND_DATA_TYPE:
                    // This message is formatted only when arguments are supplied, so it can be
                    // raised with or without them.
                    string sFindDataType = FLStrings.ImportErrorFindDataType;
                    if (args != null)
                        return String.Format(sFindDataType, args);
                    return sFindDataType;
                case ImportError.IE_TIME_CONVERSION:
                    return String.Format(FLStrings.ImportErrorTimeConversion, args);
                case ImportError.IE_SEPERATOR:
                    return FLStrings.ImportErrorSeperator;
                case ImportError.IE_REGISTER_TYPE:
                    return String.Format(FLStrings.ImportErrorRegisterType, args);
                case ImportError.IE_FIND_DATA_UNIT:
                    return String.Format(FLStrings.ImportErrorFindDataUnit, args);
                case ImportError.IE_CONVERT_TYPE:
                    return String.Format(FLStrings.ImportErrorConvertType, args);
                case ImportError.IE_ONE_DATA_TYPE:
                    return FLStrings.ImportErrorOneDataType;
                case ImportError.IE_CSV_LABELS_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorLabelsTypesMismatch, args);
                case ImportError.IE_CSV_UNITS_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorUnitsTypesMismatch, args);
                case ImportError.IE_CSV_RESOLUTIONS_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorResolutionsTypesMismatch, args);
                case ImportError.IE_CSV_DIGITS_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorDigitsTypesMismatch, args);
                case ImportError.IE_CSV_SITENAMES_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorSiteNamesTypesMismatch, args);
                case ImportError.IE_CSV_DEVICENAMES_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorDeviceNamesTypesMismatch, args);
                case ImportError.IE_CSV_SERIALNUMBERS_TYPES_MISMATCH:
                    return String.Format(FLStrings.ImportErrorSerialNumbersTypesMismatch, args);
                case ImportError.IE_READ_SITE_NAME:
                    return FLStrings.ImportErrorReadSiteName;
                case ImportError.IE_READ_MODULE_NAME:
                    return FLStrings.ImportErrorReadModuleName;
                case ImportError.IE_READ_MEASUREMENT_COUNT:
                    return FLStrings.ImportErrorReadMeasurementCount;
                case ImportError.IE_READ_CHANNEL_NUMBER:
                    return FLStrings.ImportErrorReadChannelNumber;
                case ImportError.IE_READ_MEASUREMENT_TYPE:
                    return FLStrings.ImportErrorReadMeasurementType;
                case ImportError.IE_READ_MEASUREMENT_LABEL:
                    return FLStrings.ImportErrorReadMeasumementLabel;
                case ImportError.IE_READ_FIELD_INDICATOR:
                    return FLStrings.ImportErrorReadFieldIndicator;
                case ImportError.IE_TIME_TYPE_NOT_FOUND:
                    return String.Format(FLStrings.ImportErrorTimeTypeNotFound, args);
                case ImportError.IE_DDP_DATA_READING_TYPE:
                    return FLStrings.ImportErrorDataReadingType;
                case ImportError.IE_DDP_DATA_READING:
                    return FLStrings.ImportErrorDataReading;
                case ImportError.IE_DDP_FILE_TIME:
                    return FLStrings.ImportErrorFileTime;
                case ImportError.IE_DDP_FILE_NAME:
                    return FLStrings.ImportErrorFileName;
                case ImportError.IE_DDP_FILE_CONTENTS:
                    return FLStrings.ImportErrorFileContents;
                case ImportError.IE_DDP_MODEL_NUMBER:
                    return FLStrings.ImportErrorModelNumber;
                case ImportError.IE_DDP_MODEL_NAME:
                    return FLStrings.ImportErrorModelName;
                case ImportError.IE_DDP_SERIAL_NUMBER:
                    return FLStrings.ImportErrorSerialNumber;
                case ImportError.IE_DDP_FIRMWARE_REV_MAJOR:
                    return FLStrings.ImportErrorFirmwareRevMajor;
                case ImportError.IE_DDP_FIRMWARE_REV_MINOR:
                    return FLStrings.ImportErrorFirmwareRevMinor;
                case ImportError.IE_DDP_FIRMWARE_REV_MICRO:
                    return FLStrings.ImportErrorFirmwareRevMicro;
                case ImportError.IE_DDP_HARDWARE_REV:
                    return FLStrings.ImportErrorHardwareRev;
                case ImportError.IE_DDP_BOOTCODE_REV_MAJOR:
                    return FLStrings.ImportErrorBootcodeRevMajor;
                case ImportError.IE_DDP_BOOTCODE_REV_MINOR:
                    return FLStrings.ImportErrorBootcodeRevMinor;
                case ImportError.IE_DDP_BOOTCODE_REV_MICRO:
                    return FLStrings.ImportErrorBootcodeRevMicro;
                case ImportError.IE_DDP_UNEXPECTED_DATA_RECORD:
                    return FLStrings.ImportErrorUnexpectedDataRecord;
                case ImportError.IE_OPEN_DATA_FILE:
                    return String.Format(FLStrings.ImportErrorOpenDataFile, args);
                case ImportError.IE_OPEN_STATION_FILE:
                    return String.Format(FLStrings.ImportErrorOpenStationFile, args);
                default:
                    return String.Format(FLStrings.ImportErrorImportError, (int)ie);
            }
        }

        public ImportError GetImportError()
        {
            return ie_;
        }
    }
}
