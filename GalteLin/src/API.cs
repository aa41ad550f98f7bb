using LorsaNor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Utility;

namespace GalteLin
{
    using System.Text;
    using WebSocketSharp;
    using Logger = Utility.Logger;

    public class API
    {
        #region Public Members

        /// <summary>
        /// The status of open operations
        /// </summary>
        public enum OpenStatus
        {
            /// <summary>
            /// Successful (return code tells whether to proceed in data collection mode, or command mode)
            /// </summary>
            SUCCESS,

            /// <summary>
            /// Cannot authenticate connection with the auth service using the credentials provided
            /// </summary>
            AUTHENTICATION_FAILED,

            /// <summary>
            /// Cannot connect to the WebSocket service
            /// </summary>
            OPEN_FAILED
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="db">The database connection to be used when retrieving information not present in the 4300 database (null to assume the LorsaNor SQLite database)</param>
        /// <param name="trans">Database transaction to be used for all DB accesses (can be null, in which case a global transaction is used)</param>
        public API(IDatabaseConnection db, IDatabaseTransaction trans)
        {
            //
            // The ingestion API relies on a relational database.  If one wasn't provided in the constructor, then
            // we create a temporary in-memory one serving as a "cache".  This allows ingestion application develpers
            // to not worry about database cache-ing issues and just rely on SQL for fetching results.
            //
            if (db== null)
            {
                // The in-memory database is built with Populate.EMPTY, so its lookups begin with
                // no rows.
                db = new DatabaseManagement().CreateInMemorySQLiteDatabase(Populate.EMPTY);
            }
            _database = new Database(db);

            //
            // The class that handles unit-related queries.
            //
            _units = new Units(trans, _database);

            //
            // Should logging be enabled for this component?
            //
            _logEnabled = Utility.Registry.GetLogEnabled("FLICIngestion");

            //
            // Should the data used to perform the various actions be written to disk before being sent to the server?
            //
            WriteRequest = Utility.Registry.GetLogEnabled("FLICIngestionWrite");

            //
            // Should the JWT token retrieval be skipped?  This is necessary for integration testing because the
            // ingestion server does not currently implement JWT authentication.
            //
            SkipToken = false;
            // The random id tags every log line from this instance, so the activity of several API
            // objects can be told apart.
            _uuid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Should the JWT token retrieval be skipped?  This is necessary for integration testing because the
        /// ingestion server does not currently implement JWT authentication.
        /// </summary>
        public bool SkipToken { get; set; }

        /// <summary>
        /// Should the ingestion API write requests to disk for debugging purposes?
        /// </summary>
        public bool WriteRequest
        {
            get
            {
                return _writeRequest;
            }
            set
            {
                _writeRequest = value;

                if (_writeRequest)
                {
                    // The directory lives under the user's temp path and is created once, when the
                    // flag is turned on. Turning it off leaves the directory in place.
                    _tempPath = Path.Combine(Path.GetTempPath(), "FLICIngestion");

                    if (!Directory.Exists(_tempPath))
                    {
                        Directory.CreateDirectory(_tempPath);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the connection to the ingestion API server.
        /// </summary>
        /// <param name="authServerURL">The URL of the authentication server</param>
        /// <param name="authService">The name of the authentication service</param>
        /// <param name="username">The username used for authentication</param>
        /// <param name="password">The password used for authentication</param>
        /// <param name="wsServerURL">The URL of the WebSocket server</param>
        /// <param name="wsService">The name of the WebSocket service</param>
        /// <returns>Success if the database has been populated, other status codes otherwise</returns>
        public OpenStatus open(string authServerURL, string authService, string username, string password, string wsServerURL, string wsService)
        {
            // A second open() on the same object drops the earlier socket first. The ping thread
            // of that earlier socket is left running until startPingThread replaces it below.
            if (_ws != null)
            {
                _ws.Close();
                _ws = null;
            }

            //
            // First authenticate with the auth service
            //
            if (_logEnabled)
            {
                Logger.LogDebug("API.open(" + _uuid + "): authenticating " + authServerURL + " " + authService + " with " + username + "/******");
            }

            string token;
            if (!getAuthenticationToken(authServerURL, authService, username, password, out token))
            {
                if (_logEnabled)
                {
                    Logger.LogDebug("API.open(" + _uuid + "): authentication failed for " + authServerURL + " " + authService + " with " + username + "/******");
                }
                return OpenStatus.AUTHENTICATION_FAILED;
            }

            //
            // Next, open the WebSocket
            //
            string url = wsServerURL + wsService + "?token=" + token;
            try
            {
                if (_logEnabled)
                {
                    Logger.LogDebug("API.open(" + _uuid + "): opening WebSocket as " + wsServerURL + wsService);
                }
                _ws = new WebSocketSharp.WebSocket(url);
                // Connect is called before the OnMessage handler is attached. A message arriving
                // in between has no listener and is lost; this is harmless only while the server
                // speaks only in reply to requests.
                _ws.Connect();
                if (_ws.ReadyState != WebSocketState.Open)
                {
                    throw new InvalidOperationException("WebSocket connection was not established");
                }
                // A single dispatcher is attached per socket. sendRequest swaps the handlers
                // inside _wsHandlers instead of re-subscribing to the event.
                _ws.OnMessage += (sender, e) =>
                {
                    foreach (var handler in _wsHandlers)
                    {
                        handler(sender, e);
                    }
                };
                // The ping thread is started only after a successful Connect, so a failed open
                // leaves no thread running.
                startPingThread();
                return OpenStatus.SUCCESS;
            }
            catch (Exception e)
            {
                // This error is logged whether or not logging is enabled for the component, unlike
                // the debug messages.
                Logger.LogError("API.open(): Cannot connect to " + wsServerURL + wsService + ": " + e.ToString());
                return OpenStatus.OPEN_FAILED;
            }
        }

        /// <summary>
        /// Closes the connection to the ingestion API server.
        /// </summary>
        public void close()
        {
            if (_logEnabled)
            {
                Logger.LogDebug("API.close(" + _uuid + "): closing WebSocket");
            }
            // The ping thread is stopped before the socket is closed so that it cannot ping a
            // socket that is already closing.
            stopPingThread();
            if (_ws != null)
            {
                // _ws is left non-null after closing. sendRequest then reports NotConnected
                // through the IsAlive check, and a later open() closes it again.
                _ws.Close();
            }
        }

        /// <summary>
        /// Returns whether the result of the ingestion is a success (all create responses indicating a name collision are ignored)
        /// </summary>
        /// <param name="responses">The list of responses from the server</param>
        /// <returns>Whether the responses indicate success</returns>
        public bool isSuccess(List<Response> responses)
        {
            // An empty list counts as success. ResourceExistsError is tolerated so that resources
            // already created on the server can be re-sent without failing the batch.
            foreach (var response in responses)
            {
                if (response.responseType != ResponseType.Success && response.responseType != ResponseType.ResourceExistsError)
                {
                    return false;
                }
            }

            return true;
        }

        //
        // The methods applicable to a single resource
        //

        /// <summary>
        /// Create the resource.
        /// </summary>
        /// <param name="r">The resource</param>
        /// <returns>A response</returns>
        public Response create(IResource r)
        {
            if (_logEnabled)
            {
                Logger.LogDebug(string.Format("API.create({0}): creating {1}", _uuid, r));
            }
            // Only the first response is returned. If the server sent several, the rest are
            // discarded; if it sent none, sendRequest throws before this indexing happens.
            return sendRequest("[" + actionToRawJSON(ActionType.CREATE, r) + "]")[0];
        }

        /// <summary>
        /// Create a list of resources.
        /// </summary>
        /// <param name="rs">The list of resources</param>
        /// <returns>A list of responses</returns>
        public List<Response> create(List<IResource> rs)
        {
            // sb builds the comma-separated JSON actions. sb2 builds a readable list that is
            // filled only when logging is enabled.
            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();

            // An empty list sends "[]", and the result then depends entirely on what the server
            // replies.
            for (int i = 0; i < rs.Count; i++)
            {
                sb.Append(actionToRawJSON(ActionType.CREATE, rs[i]));
                if (i < rs.Count - 1)
                {
                    sb.Append(",");
                }
                if (_logEnabled)
                {
                    sb2.Append(string.Format("{0}", rs[i]));
                    if (i < rs.Count - 1)
                    {
                        sb2.Append(", ");
                    }
                }
            }
            if (_logEnabled)
            {
                Logger.LogDebug("API.create(" + _uuid + "): creating " + sb2.ToString());
            }
            // All resources go out in one WebSocket message, so the whole batch shares a single 60
            // second response window.
            return sendRequest("[" + sb.ToString() + "]");
        }

        /// <summary>
        /// Activate the resource.
        /// </summary>
        /// <param name="r">The resource</param>
        /// <returns>A response</returns>
        public Response activate(IResource r)
        {
            if (_logEnabled)
            {
                Logger.LogDebug("API.activate(" + _uuid + "): activating " + r.ToString());
            }
            return sendRequest("[" + actionToRawJSON(ActionType.ACTIVATE, r) + "]")[0];
        }

        /// <summary>
        /// Deactivate the resource.
        /// </summary>
        /// <param name="r">The resource</param>
        /// <returns>A response</returns>
        public Response deactivate(IResource r)
        {
            if (_logEnabled)
            {
                Logger.LogDebug(string.Format("API.deactivate({0}): deactivating {1}", _uuid, r.GetType()));
            }
            return sendRequest("[" + actionToRawJSON(ActionType.DEACTIVATE, r) + "]")[0];
        }

        /// <summary>
        /// Sends a raw JSON request for testing purposes.
        /// </summary>
        /// <param name="json">The raw JSON</param>
        /// <returns>A list of responses</returns>
        internal List<Response> rawRequest(string json)
        {
            if (_logEnabled)
            {
                Logger.LogDebug("API.rawRequest(" + _uuid + "): raw request " + json);
            }
            return sendRequest(json);
        }

        /// <summary>
        /// Constructs a Quantity object from a CDataSetEx.
        /// </summary>
        /// <param name="dataSet">The CDataSetEx</param>
        /// <returns>A Quantity object</returns>
        public Quantity quantityFromDataSet(IDatabaseTransaction trans, CDataSetEx dataSet)
        {
            //
            // Ignore events
            //
            if (dataSet.m_sDataTypeID.value >= Convert.ToInt64(ENUM_DATA_TYPE.LAST))
            {
                Logger.LogError("API.quantityFromDataSet(): DataTypeID of " + dataSet.m_sDataTypeID.value + " is out of range");
                return null;
            }
            ENUM_DATA_TYPE dataType = (ENUM_DATA_TYPE)dataSet.m_sDataTypeID.value;
            // Event types are not quantities, so null here means "not applicable" and is not
            // logged as an error.
            if (isEvent(new DataTypeID(dataType)))
            {
                return null;
            }

            //
            // Convert the data type ID into the name
            //
            string dataTypeName;
            if (!DataTypes.getName(dataType, out dataTypeName))
            {
                Logger.LogError("API.quantityFromDataSet(): Cannot obtain the data type name for data type " + dataType);
                return null;
            }

            //
            // Convert the database unit name
            //
            // Originally we were trying to use the Units enumeration type to get the database unit,
            // assuming it was the 4300's base unit, but this is not always the case.  Instead, we now
            // use the database unit ID to identify a particular Units data item.
            //
            string dbUnit;
            // The unit is looked up in two steps. The data type gives the database unit id, and
            // that id gives the unit's name for the server.
            if (!_units.getDatabaseUnit(dataType, out dbUnit))
            {
                Logger.LogError(string.Format("API.quantityFromDataSet(): Cannot obtain the database unit for data type {0}", dataType));
                return null;
            }

            //
            // Convert the unit ID into the name
            //
            string unitName;
            if (!_units.getName(trans, dbUnit, out unitName))
            {
                Logger.LogError("API.quantityFromDataSet(): Cannot obtain the unit name for unit " + dbUnit);
                return null;
            }

            return new Quantity
            {
                site = dataSet.m_strSiteName,
                device = dataSet.m_strModuleName,
                name = dataSet.m_strDataSetName,
                dataType = dataTypeName,
                unit = unitName
            };
        }

        /// <summary>
        /// Determines whether the data sample is an event.
        /// </summary>
        /// <param name="dataTypeID">The data type ID</param>
        /// <returns>Whether the data sample is an event</returns>
        internal static bool isEvent(DataTypeID dataTypeID)
        {
            // These five types are exactly the ones the eventFromDataSample dispatchers handle. A
            // type added here with no matching branch there would yield neither a quantity nor an
            // event.
            return dataTypeID == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT) ||
                   dataTypeID == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT) ||
                   dataTypeID == new DataTypeID(ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT) ||
                   dataTypeID == new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT) ||
                   dataTypeID == new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT);
        }

        /// <summary>
        /// Constructs a DataItem object out of a DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object</param>
        /// <returns>A DataItem object</returns>
        public static DataItem dataItemFromDataSample(DataSample dataSample)
        {
            if (isEvent(dataSample.dataType))
            {
                return null;
            }
            return new DataItem(dataSample.acquisitionTime, dataSample.reading, dataSample.errorCode);
        }

        /// <summary>
        /// Constructs a DataItem object out of a DataSample10 object.
        /// </summary>
        /// <param name="dataSample">The DataSample10 object</param>
        /// <returns>A DataItem object</returns>
        public static DataItem dataItemFromDataSample(DataSample10 dataSample)
        {
            if (isEvent(dataSample.dataType))
            {
                return null;
            }

            // The four branches pick the DataItem constructor that matches which edited values are
            // present. The original time and reading are always kept alongside any edits.
            if (!dataSample.editedAcquisitionTime.HasValue && !dataSample.editedReading.HasValue)
            {
                return new DataItem(dataSample.acquisitionTime, dataSample.reading, dataSample.errorCode);
            }

            if (dataSample.editedAcquisitionTime.HasValue && !dataSample.editedReading.HasValue)
            {
                return new DataItem(dataSample.acquisitionTime, dataSample.reading, dataSample.errorCode, dataSample.editedAcquisitionTime.Value);
            }

            if (!dataSample.editedAcquisitionTime.HasValue && dataSample.editedReading.HasValue)
            {
                return new DataItem(dataSample.acquisitionTime, dataSample.reading, dataSample.errorCode, dataSample.editedReading.Value);
            }

            return new DataItem(dataSample.acquisitionTime, dataSample.reading, dataSample.errorCode, dataSample.editedAcquisitionTime.Value, dataSample.editedReading.Value);
        }

        /// <summary>
        /// Returns the string to be used in JSON posting (currently passed through unchanged)
        /// </summary>
        /// <param name="raw">The raw string</param>
        /// <returns>The clean string</returns>
        internal string cleanString(string raw)
        {
            return raw;
        }

        /// <summary>
        /// Constructs an Event object out of a history event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a history event</param>
        /// <returns>An Event object</returns>
        internal Event historyEventFromDataSample(IDatabaseTransaction trans, DataSample dataSample)
        {
            //
            // Only process history events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT))
            {
                return null;
            }

            //
            // Get the history record index
            //
            int index = (int)dataSample.reading;
            // A reading of -1 marks a sample with no record index, and no event is produced for
            // it.
            if (index != -1)
            {
                UnitInfo unitInfo;
                if (!_database.getUnitInfo(trans, dataSample.unitID, out unitInfo))
                {
                    return null;
                }

                //
                // Get the corresponding model number and time stamp
                //
                HistoryRecord history = new HistoryRecord(_database.Connection, dataSample.extendedInfoID);
                HistoryRecord.EventType eventType = HistoryRecord.EventType.NO_EVENT;
                int status = 0;
                string detail;
                // The model number is passed in, presumably so the entry is decoded according to
                // the device model.
                var entry = history.GetEntryByOffset(trans, index, ref eventType, ref status, unitInfo.modelNumber, out detail);

                //
                // Construct the event
                //
                Event ret = new Event
                {
                    eventType = EventType.HISTORY
                };
                // unitInfo is already known to be set here because getUnitInfo returned true. If
                // no entry is found, the event is still returned, but it carries no message and no
                // times.
                ret.site = unitInfo?.siteName;
                ret.device = unitInfo?.deviceName;
                ret.details = cleanString(detail);

                if (entry != null)
                {
                    var data = entry.ToString();
                    ret.message = cleanString(data);
                    ret.startTime = entry.TimeStamp;
                    ret.endTime = entry.TimeStamp;
                }
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a history event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a history event</param>
        /// <returns>An Event object</returns>
        internal Event historyEventFromDataSample(string siteName, string deviceName, string modelNumber, DataSample dataSample, byte[] a)
        {
            //
            // Only process history events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT))
            {
                return null;
            }

            //
            // Get the history record index
            //
            int index = (int)dataSample.reading;
            if (index != -1)
            {
                //
                // Get the corresponding model number and time stamp
                //
                HistoryRecord history = new HistoryRecord(_database.Connection, a);
                HistoryRecord.EventType eventType = HistoryRecord.EventType.NO_EVENT;
                int status = 0;
                string detail;
                var entry = history.GetEntryByOffset(null, index, ref eventType, ref status, modelNumber, out detail);

                //
                // Construct the event
                //
                var data = entry != null ? entry.ToString() : "Unknown event";
                var timeStamp = entry != null ? entry.TimeStamp : new DateTime(1977, 1, 1);
                Event ret =  new Event
                {
                    site = siteName,
                    device = deviceName,
                    eventType = EventType.HISTORY,
                    message = cleanString(data),
                    details = cleanString(detail),
                    startTime = timeStamp,
                    endTime = timeStamp
                };
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a bottle sample event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a bottle sample event</param>
        /// <returns>An Event object</returns>
        internal Event bottleSampleEventFromDataSample(IDatabaseTransaction trans, DataSample dataSample)
        {
            //
            // Only process bottle sample events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT))
            {
                return null;
            }

            //
            // Get the bottle index from the extended info
            //
            int bottleIndex = 0;
            // An extended info id of -1 means the bottle number is held directly in the reading.
            if (dataSample.extendedInfoID == new ExtendedInfoID(-1))
            {
                bottleIndex = (int)dataSample.reading;
            }
            else
            {
                var ei = _database.Connection.Cache.GetEventInfo(trans, dataSample.extendedInfoID);
                if (ei.EventContents != null)
                {
                    // The bottle number is read little-endian from the first four bytes, for
                    // example bytes 05 01 00 00 give 5 + 256 = 261. The contents must be at least
                    // four bytes long.
                    bottleIndex = ei.EventContents[0] + (ei.EventContents[1] << 8) + (ei.EventContents[2] << 16) + (ei.EventContents[3] << 24);
                }
                else
                {
                    Logger.LogError(string.Format("API.bottleSampleEventFromDataSample(): data sample with id {0} has no associated bottle sample event info", dataSample.id));
                    // -1 marks an unknown bottle, and the event is still sent as "Bottle -1".
                    bottleIndex = -1;
                }
            }

            //
            // Get the site name and device name
            //
            UnitInfo unitInfo;
            if (!_database.getUnitInfo(trans, dataSample.unitID, out unitInfo))
            {
                return null;
            }

            //
            // Construct the event
            //
            Event ret = new Event
            {
                site = unitInfo.siteName,
                device = unitInfo.deviceName,
                eventType = EventType.BOTTLE_SAMPLE,
                message = "Bottle " + bottleIndex,
                startTime = dataSample.acquisitionTime,
                endTime = dataSample.acquisitionTime
            };
            return ret;
        }

        /// <summary>
        /// Constructs an Event object out of a bottle sample event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a bottle sample event</param>
        /// <returns>An Event object</returns>
        internal Event bottleSampleEventFromDataSample(string siteName, string deviceName, DataSample dataSample, byte[] a)
        {
            //
            // Only process bottle sample events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT))
            {
                return null;
            }

            //
            // Get the bottle index from the extended info
            //
            int bottleIndex = 0;
            if (dataSample.extendedInfoID == new ExtendedInfoID(-1))
            {
                bottleIndex = (int)dataSample.reading;
            }
            else
            {
                // In this overload the extended info comes from the bytes passed in rather than
                // from the database cache.
                var ei = Data.Read4300EventExtendedInfo(a);
                if (ei.EventContents != null)
                {
                    bottleIndex = ei.EventContents[0] + (ei.EventContents[1] << 8) + (ei.EventContents[2] << 16) + (ei.EventContents[3] << 24);
                }
                else
                {
                    Logger.LogError(string.Format("API.bottleSampleEventFromDataSample(): data sample with id {0} has no associated bottle sample event info", dataSample.id));
                    bottleIndex = -1;
                }
            }

            //
            // Construct the event
            //
            Event ret = new Event
            {
                site = siteName,
                device = deviceName,
                eventType = EventType.BOTTLE_SAMPLE,
                message = "Bottle " + bottleIndex,
                startTime = dataSample.acquisitionTime,
                endTime = dataSample.acquisitionTime
            };
            return ret;
        }

        /// <summary>
        /// Constructs an Event object out of a summary report event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a summary report event</param>
        /// <returns>An Event object</returns>
        internal Event summaryReportEventFromDataSample(IDatabaseTransaction trans, DataSample dataSample)
        {
            //
            // Only process summary report events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT))
            {
                return null;
            }

            //
            // Get the summary record index
            //
            int index = (int)dataSample.reading;
            if (index != -1)
            {
                //
                // Get the summary record
                //
                SummaryRecord summary = new SummaryRecord(_database.Connection, dataSample.extendedInfoID);

                //
                // Construct the event
                //
                UnitInfo unitInfo;
                if (!_database.getUnitInfo(trans, dataSample.unitID, out unitInfo))
                {
                    return null;
                }

                Event ret = new Event
                {
                    site = unitInfo.siteName,
                    device = unitInfo.deviceName,
                    eventType = EventType.SUMMARY,
                    message = cleanString(summary.GetEntry(trans, index).ToString()),
                    startTime = dataSample.acquisitionTime,
                    endTime = dataSample.acquisitionTime
                };
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a summary report event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a summary report event</param>
        /// <returns>An Event object</returns>
        internal Event summaryReportEventFromDataSample(string siteName, string deviceName, DataSample dataSample, byte[] a)
        {
            //
            // Only process summary report events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT))
            {
                return null;
            }

            //
            // Get the summary record index
            //
            int index = (int)dataSample.reading;
            if (index != -1)
            {
                //
                // Get the summary record
                //
                SummaryRecord summary = new SummaryRecord(_database.Connection, a);

                //
                // Construct the event
                //
                Event ret = new Event
                {
                    site = siteName,
                    device = deviceName,
                    eventType = EventType.SUMMARY,
                    message = cleanString(summary.GetEntry(null, index).ToString()),
                    startTime = dataSample.acquisitionTime,
                    endTime = dataSample.acquisitionTime
                };
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a program report event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a program report event</param>
        /// <returns>An Event object</returns>
        internal Event programReportEventFromDataSample(IDatabaseTransaction trans, DataSample dataSample)
        {
            //
            // Only process program report events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT))
            {
                return null;
            }

            //
            // Check the record index
            //
            int index = (int)dataSample.reading;
            if (index != -1)
            {
                //
                // Get the program information
                //
                ProgramRecord program = new ProgramRecord(_database.Connection, dataSample.extendedInfoID);

                //
                // Construct the event
                //
                UnitInfo unitInfo;
                if (!_database.getUnitInfo(trans, dataSample.unitID, out unitInfo))
                {
                    return null;
                }

                Event e = new Event {
                    site = unitInfo.siteName,
                    device = unitInfo.deviceName,
                    message = cleanString(program.GetEntry(trans)),
                    eventType = EventType.PROGRAM,
                    startTime = dataSample.acquisitionTime,
                    endTime = dataSample.acquisitionTime
                };
                return e;
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a program report event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a program report event</param>
        /// <returns>An Event object</returns>
        internal Event programReportEventFromDataSample(string siteName, string deviceName, DataSample dataSample, byte[] a)
        {
            //
            // Only process program report events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT))
            {
                return null;
            }

            //
            // Check the record index
            //
            int index = (int)dataSample.reading;
            if (index != -1)
            {
                //
                // Get the program information
                //
                ProgramRecord program = new ProgramRecord(_database.Connection, a);

                //
                // Construct the event
                //
                Event e = new Event
                {
                    site = siteName,
                    device = deviceName,
                    message = cleanString(program.GetEntry(null)),
                    eventType = EventType.PROGRAM,
                    startTime = dataSample.acquisitionTime,
                    endTime = dataSample.acquisitionTime
                };
                return e;
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a diagnostic event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a diagnostic event</param>
        /// <returns>An Event object</returns>
        internal Event diagnosticEventFromDataSample(IDatabaseTransaction trans, DataSample dataSample)
        {
            //
            // Only process diagnostic events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT))
            {
                return null;
            }

            //
            // Always create an event regardless whether extended info exists
            //
            DiagnosticRecord diag = new DiagnosticRecord(_database.Connection, dataSample.extendedInfoID);

            //
            // Construct the event
            //
            UnitInfo unitInfo;
            if (!_database.getUnitInfo(trans, dataSample.unitID, out unitInfo))
            {
                return null;
            }

            Event ret = new Event
            {
                site = unitInfo.siteName,
                device = unitInfo.deviceName,
                message = "Diagnostic",
                details = Convert.ToBase64String(diag.GetRawDiagnostics(trans)),
                eventType = EventType.DIAGNOSTIC,
                startTime = dataSample.acquisitionTime,
                endTime = dataSample.acquisitionTime
            };
            return ret;
        }

        /// <summary>
        /// Constructs an Event object out of a diagnostic event DataSample object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a diagnostic event</param>
        /// <returns>An Event object</returns>
        internal Event diagnosticEventFromDataSample(string siteName, string deviceName, DataSample dataSample, byte[] a)
        {
            //
            // Only process diagnostic events
            //
            if (dataSample.dataType != new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT))
            {
                return null;
            }

            //
            // Always create an event regardless whether extended info exists
            //
            DiagnosticRecord diag = new DiagnosticRecord(_database.Connection, a);

            //
            // Construct the event
            //
            Event ret = new Event
            {
                site = siteName,
                device = deviceName,
                message = "Diagnostic",
                details = Convert.ToBase64String(diag.GetRawDiagnostics(null)),
                eventType = EventType.DIAGNOSTIC,
                startTime = dataSample.acquisitionTime,
                endTime = dataSample.acquisitionTime
            };
            return ret;
        }

        /// <summary>
        /// Constructs an Event object out of a DataSample event object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a generic event</param>
        /// <returns>An Event object</returns>
        public Event eventFromDataSample(string siteName, string deviceName, string modelNumber, DataSample dataSample, byte[] a)
        {
            //
            // Only history, bottle sample, summary, program, and diagnostic events are handled
            //
            if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT))
            {
                return historyEventFromDataSample(siteName, deviceName, modelNumber, dataSample, a);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT))
            {
                return bottleSampleEventFromDataSample(siteName, deviceName, dataSample, a);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT))
            {
                return summaryReportEventFromDataSample(siteName, deviceName, dataSample, a);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT))
            {
                return programReportEventFromDataSample(siteName, deviceName, dataSample, a);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT))
            {
                return diagnosticEventFromDataSample(siteName, deviceName, dataSample, a);
            }
            return null;
        }

        /// <summary>
        /// Constructs an Event object out of a DataSample event object.
        /// </summary>
        /// <param name="dataSample">The DataSample object representing a generic event</param>
        /// <returns>An Event object</returns>
        public Event eventFromDataSample(IDatabaseTransaction trans, DataSample dataSample)
        {
            //
            // Only history, bottle sample, summary, program, and diagnostic events are handled
            //
            if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT))
            {
                return historyEventFromDataSample(trans, dataSample);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT))
            {
                return bottleSampleEventFromDataSample(trans, dataSample);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.SUMMARY_REPORT_EVENT))
            {
                return summaryReportEventFromDataSample(trans, dataSample);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT))
            {
                return programReportEventFromDataSample(trans, dataSample);
            }
            else if (dataSample.dataType == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT))
            {
                return diagnosticEventFromDataSample(trans, dataSample);
            }
            return null;
        }

        /// <summary>
        /// Constructs a Site object from a SiteDef object.
        /// </summary>
        /// <param name="site">The SiteDef object</param>
        /// <returns>A Site object</returns>
        public static Site siteFromSiteDef(SiteDef site)
        {
            // Empty optional strings become null so that toJSON leaves those fields out. The
            // site's description, not a separate name field, becomes the server-side name.
            return new Site
            {
                name = site.description,
                address = site.address.IsNullOrEmpty() ? null : site.address,
                longitude = site.longitude,
                latitude = site.latitude,
                altitude = site.altitude,
                comment = site.comments.IsNullOrEmpty() ? null : site.comments,
                manhole = site.manholeNumber.IsNullOrEmpty() ? null : site.manholeNumber
            };
        }

        /// <summary>
        /// Constructs a site name from a unit ID.
        /// </summary>
        /// <param name="unitID">The unit ID</param>
        /// <returns>A site name</returns>
        internal string siteNameFromUnitID(IDatabaseTransaction trans, UnitID unitID)
        {
            UnitInfo unitInfo;
            if (!_database.getUnitInfo(trans, unitID, out unitInfo))
            {
                Logger.LogError(string.Format("API.siteNameFromUnitID(): cannot get the site name for unit ID {0}", unitID));
                return null;
            }
            return unitInfo.siteName;
        }

        /// <summary>
        /// Formats the connection string for devices.
        /// </summary>
        /// <param name="type">The connection type</param>
        /// <param name="phoneNumber">The phone number (if applicable)</param>
        /// <param name="phoneBaudRate">The line speed of the modem (if applicable)</param>
        /// <param name="comPort">The serial comm port that the radio is attached to (if applicable)</param>
        /// <param name="comPortBaudRate">The communications baud rate for the serial port (if applicable)</param>
        /// <param name="tcpAddress">The IP address of the wireless connection (if applicable)</param>
        /// <param name="tcpPort">The port of the wireless connection (if applicable)</param>
        /// <returns>A string description of the connection, e.g., 974:19200 (phone), 192.168.1.5:1337 (wireless), COM42:19200</returns>
        private static string formatConnectionString(ENUM_COMM_PORT_TYPE_EX type, string phoneNumber, int phoneBaudRate, string comPort, int comPortBaudRate, string tcpAddress, int tcpPort)
        {
            switch (type)
            {
                case ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT:
                    // The RS232 and phone formats both give "value:baud", for example "COM3:9600";
                    // TCP/IP gives "address:port". Wireless has no detail string, and unknown
                    // types give null, which drops the field from the JSON.
                    return string.Format("{0}:{1}", comPort, comPortBaudRate);
                case ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_MODEM:
                    return string.Format("{0}:{1}", phoneNumber, phoneBaudRate);
                case ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP:
                    return string.Format("{0}:{1}", tcpAddress, tcpPort);
                case ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_WIRELESS:
                    return "Wireless";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Constructs a Device object from a DeviceDef object.
        /// </summary>
        /// <param name="device">The DeviceDef object</param>
        /// <returns>A Device object</returns>
        public Device deviceFromDeviceDef(IDatabaseTransaction trans, DeviceDef device, string siteName = null)
        {
            // A site name from the caller takes precedence. The unit lookup runs only when none
            // was supplied, and a device with no site name is rejected.
            if (siteName.IsNullOrEmpty())
            {
                siteName = siteNameFromUnitID(trans, device.m_UnitID);
            }
            if (siteName.IsNullOrEmpty())
            {
                Logger.LogError("API.deviceFromDeviceDef(): a site name is required for device " + device.m_strModelNumber);
                return null;
            }
            return new Device
            {
                site = siteName,
                name = device.m_strModelNumber,
                modelName = device.m_strModelNumber,
                modelNumber = device.m_strModelNumber,
                serialNumber = device.m_strSerialNumber,
                softwareVersion = string.Format("{0}.{1:D2}.{2:D3}", device.m_sMajorSoftwareRev, device.m_sMinorSoftwareRev, device.m_sMicroSoftwareRev),
                connectionString = formatConnectionString(device.m_eCommPortType, device.m_strPhoneNumber, device.m_nBaudRate, "COM" + device.m_nCommPort, device.m_nBaudRate, device.m_strTCPAddress, device.m_TCPPort)
            };
        }

        /// <summary>
        /// Constructs a Device object from a ModuleDef object.
        /// </summary>
        /// <param name="device">The ModuleDef object</param>
        /// <returns>A Device object</returns>
        public Device deviceFromModuleDef(IDatabaseTransaction trans, ModuleDef module, string siteName = null)
        {
            if (siteName.IsNullOrEmpty())
            {
                siteName = siteNameFromUnitID(trans, module.m_UnitID);
            }
            if (siteName.IsNullOrEmpty())
            {
                Logger.LogError("API.deviceFromModuleDef(): a site name is required for module " + module.m_strModuleName);
                return null;
            }
            return new Device
            {
                site = siteName,
                name = module.m_strModuleName,
                modelName = module.m_strModelName,
                modelNumber = module.m_strModelNumber,
                softwareVersion = module.m_strSoftwareVersion,
                hardwareVersion = module.m_strHardwareVersion,
                connectionString = formatConnectionString(module.m_eCommPortType, module.m_strPhoneNumber, module.m_nBaudRate, "COM" + module.m_nCommPort, module.m_nBaudRate, module.m_strTCPAddress, module.m_TCPPort)
            };
        }

        /// <summary>
        /// Constructs a Device object from a CMDeviceDef object.
        /// </summary>
        /// <param name="cmDevice">The CMDeviceDef object</param>
        /// <returns>A Device object</returns>
        public Device deviceFromCMDeviceDef(IDatabaseTransaction trans, CMDeviceDef cmDevice, string siteName = null)
        {
            if (siteName.IsNullOrEmpty())
            {
                siteName = siteNameFromUnitID(trans, cmDevice._unitID);
            }
            if (siteName.IsNullOrEmpty())
            {
                Logger.LogError("API.deviceFromCMDeviceDef(): a site name is required for Signature " + cmDevice._moduleName);
                return null;
            }
            return new Device
            {
                site = siteName,
                name = cmDevice._moduleName,
                modelName = cmDevice._modelName,
                modelNumber = cmDevice._modelNumber,
                serialNumber = cmDevice._serialNumber,
                softwareVersion = string.Format("{0}.{1:D2}.{2:D3}", cmDevice._majorSoftwareRev, cmDevice._minorSoftwareRev, cmDevice._microSoftwareRev),
                hardwareVersion = cmDevice._hardwareRev,
                bootCodeVersion = string.Format("{0}.{1:D2}.{2:D3}", cmDevice._majorBootCodeRev, cmDevice._minorBootCodeRev, cmDevice._microBootCodeRev),
                connectionString = formatConnectionString(cmDevice._commPortType, cmDevice._phoneNumber, cmDevice._baudRate, "COM" + cmDevice._commPort, cmDevice._baudRate, cmDevice._tcpAddress, cmDevice._tcpPort)
            };
        }

        /// <summary>
        /// Constructs a Device object from a MGDDeviceDef object.
        /// </summary>
        /// <param name="mgdDevice">The MGDDeviceDef object</param>
        /// <returns>A Device object</returns>
        public Device deviceFromMGDDeviceDef(IDatabaseTransaction trans, MGDDeviceDef mgdDevice, string siteName = null)
        {
            if (siteName.IsNullOrEmpty())
            {
                siteName = siteNameFromUnitID(trans, mgdDevice.m_UnitID);
            }
            if (siteName.IsNullOrEmpty())
            {
                Logger.LogError("API.deviceFromMGDDeviceDef(): a site name is required for pulse doppler device " + mgdDevice.m_szSiteID);
                return null;
            }

            var meterType = (Telnovex.MGDIntegration.MGDMeterType)mgdDevice.m_nMeterType;
            var connectType = (Telnovex.MGDIntegration.ConnectionType)mgdDevice.m_nConnectType;
            return new Device
            {
                site = siteName,
                name = mgdDevice.m_szSiteID,
                modelName = meterType == Telnovex.MGDIntegration.MGDMeterType.HADFM ? "HADFM" : meterType == Telnovex.MGDIntegration.MGDMeterType.ACCQMIN ? "ACCQMIN" : meterType == Telnovex.MGDIntegration.MGDMeterType.ADFM ? "ADFM" : "Pulse Doppler",
                serialNumber = mgdDevice.m_szSerialNumber,
                softwareVersion = mgdDevice.m_szFirmwareRevision,
                connectionString = formatConnectionString(connectType == Telnovex.MGDIntegration.ConnectionType.Modem ? ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_MODEM : connectType == Telnovex.MGDIntegration.ConnectionType.Direct ? ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT : ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP, mgdDevice.m_szPhoneNumber, mgdDevice.m_nModemBaud, "COM" + mgdDevice.m_nSerialPort, mgdDevice.m_nSerialBaud, mgdDevice.m_szExternalAddress, 23)
            };
        }

        /// <summary>
        /// Constructs an alarm from basic info as a convenience function
        /// </summary>
        /// <param name="time">The time stamp</param>
        /// <param name="siteName">site the alarm refers to</param>
        /// <param name="deviceName">device the alarm comes from</param>
        /// <param name="message">the error message string</param>
        /// <returns>An Alarm object</returns>
        public static Alarm alarmFromInfo(DateTime time, string siteName, string deviceName, string message)
        {
            return new Alarm()
            {
                site = siteName,
                device = deviceName,
                trigger = message,
                severity = AlarmSeverity.MODERATE,
                startTime = time,
                endTime = time
            };
        }
        #endregion

        #region Private Methods

        //
        // Used to get an authentication token and get the websocket
        //
        private class Credentials
        {
            public string username;
            public string password;

            public Credentials(string username, string password)
            {
                this.username = username;
                this.password = password;
            }
        }

        //
        // Actions enumeration
        //
        internal enum ActionType
        {
            CREATE,
            ACTIVATE,
            DEACTIVATE
        }

        /// <summary>
        /// Converts a value to JSON
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <returns>The JSON string</returns>
        internal static string toJSON(object value)
        {
            // Null members are omitted from the JSON, which lets the resource builders turn empty
            // strings into null to leave optional fields out. Dates keep up to seven digits of
            // fractional seconds with trailing zeros trimmed, and the K specifier adds the offset
            // only when the DateTime kind carries one.
            return Newtonsoft.Json.JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.None, new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                DateFormatString = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFK"
            });
        }

        /// <summary>
        /// Converts action to raw JSON
        /// </summary>
        /// <param name="actionType">The action type</param>
        /// <param name="theResource">The resource</param>
        /// <returns>A raw JSON string</returns>
        internal static string actionToRawJSON(ActionType actionType, IResource theResource)
        {
            Action action = new Action()
            {
                type = actionType == ActionType.ACTIVATE ? "Activate" : actionType == ActionType.DEACTIVATE ? "Deactivate" : actionType == ActionType.CREATE ? "Create" : "BadAction",
                resource = theResource
            };
            return API.toJSON(action);
        }

        /// <summary>
        /// Converts action to JSON
        /// </summary>
        /// <param name="actionType">The action type</param>
        /// <param name="theResource">The resource</param>
        /// <returns>A JSON string</returns>
        internal static string actionToJSON(ActionType actionType, IResource theResource)
        {
            // Schema validation here only logs problems. The JSON is returned whether or not it is
            // valid.
            string json = actionToRawJSON(actionType, theResource);
            IList<string> messages;
            bool isValid = Schema.actionIsValid(json, out messages);
            if (!isValid)
            {
                string message = "";
                foreach (string m in messages)
                {
                    message = message + m + " ";
                }
                Logger.LogError(string.Format("API.actionToJSON(): JSON '{0}' failed with error {1}", json, message));
            }
            return json;
        }

        //
        // Convenience representation of JSON responses.
        //
        internal class ResponseJSON
        {
            public string type;
            public string details;
        }

        /// <summary>
        /// Parses a response JSON
        /// </summary>
        /// <param name="responseJSON">The response JSON</param>
        /// <returns>A response structure</returns>
        internal static Response parseResponse(string responseJSON)
        {
            try
            {
                // A reply such as {"type":"Success","details":"..."} maps onto the fields of
                // ResponseJSON. A literal null reply deserialises to null, and the type check then
                // throws NullReferenceException.
                ResponseJSON output = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseJSON>(responseJSON);
                if (output.type == null) { throw new ArgumentException("Invalid JSON: " + responseJSON); }

                ResponseType type;
                if (output.type == "Success") { type = ResponseType.Success; }
                else if (output.type == "RequestError") { type = ResponseType.RequestError; }
                else if (output.type == "InternalServerError") { type = ResponseType.InternalServerError; }
                else if (output.type == "ResourceNotFoundError") { type = ResponseType.ResourceNotFoundError; }
                else if (output.type == "ResourceExistsError") { type = ResponseType.ResourceExistsError; }
                else if (output.type == "ResourceInactiveError") { type = ResponseType.ResourceInactiveError; }
                else { throw new ArgumentOutOfRangeException("Unexpected response type in: " + responseJSON); }

                return new Response(type, output.details);
            }
            catch (Newtonsoft.Json.JsonReaderException e)
            {
                // Only reader errors are wrapped here. The ArgumentException and
                // ArgumentOutOfRangeException thrown above propagate unchanged, so one bad reply
                // makes the whole sendRequest call throw.
                throw new ArgumentException("Invalid JSON: " + responseJSON, e);
            }
        }

        /// <summary>
        /// Uses the authentication server to get an authentication token.
        /// </summary>
        /// <param name="authServerURL">The URL of the authentication server</param>
        /// <param name="authService">The name of the authentication service</param>
        /// <param name="username">The username used for authentication</param>
        /// <param name="password">The password used for authentication</param>
        /// <param name="token">The authentication token retrieved</param>
        /// <returns>Whether the authentication token retrieval succeeded</returns>
        internal bool getAuthenticationToken(string authServerURL, string authService, string username, string password, out string token)
        {
            // A placeholder value is assigned first because the out parameter must be set on every
            // path. When SkipToken is true, that placeholder becomes the token in the WebSocket
            // URL.
            token = "fake token";

            if (SkipToken)
            {
                Logger.LogDebug("API.getAuthenticationToken(): Skipping token retrieval");
                return true;
            }

            try
            {
                //
                // Ask for a JWT
                //
                HttpResponseMessage response;
                using (HttpClient authClient = new HttpClient())
                {
                    authClient.BaseAddress = new Uri(authServerURL);
                    var content = new StringContent(API.toJSON(new Credentials(username, password)), Encoding.UTF8, "application/json");
                    try
                    {
                        // Blocking on .Result wraps failures in an AggregateException, which
                        // reaches the general catch rather than the HttpRequestException catch.
                        response = authClient.PostAsync(authService, content).Result;
                        // A non-2xx status throws HttpRequestException and is reported as an
                        // authentication failure.
                        response.EnsureSuccessStatusCode();
                    }
                    catch (HttpRequestException e)
                    {
                        Logger.LogError("API.getAuthenticationToken(): HttpRequestException: " + e.Message);
                        return false;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("API.getAuthenticationToken(): GeneralException: " + e.Message);
                        return false;
                    }

                    //
                    // Grab the auth token
                    //
                    var headers = response.Headers;
                    if (!headers.Contains("Authorization"))
                    {
                        Logger.LogError("API.getAuthenticationToken(): Authorization header not found");
                        return false;
                    }
                    IEnumerable<string> authValues;
                    if (headers.TryGetValues("Authorization", out authValues))
                    {
                        // The header is expected to hold exactly two space-separated parts, a
                        // scheme and a token, for example "Bearer abc", which yields the token
                        // "abc". Only the first header value is examined.
                        string[] authHeader = authValues.First().Split(' ');
                        if (authHeader.Length != 2)
                        {
                            // Formatting the array itself logs its type name, not its contents.
                            Logger.LogError(string.Format("API.getAuthenticationToken(): Authorization header is malformed: {0}", authHeader));
                            return false;
                        }
                        token = authHeader[1];
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("API.getAuthenticationToken(): Cannot get token: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts a thread that sends a ping every 10 seconds.
        /// </summary>
        private void startPingThread()
        {
            // Any earlier thread is stopped and joined first, so a reopen never leaves two ping
            // loops running for one instance.
            if (_pingThread != null)
            {
                stopPingThread();
            }
            _keepPinging = true;
            // The thread is a foreground thread, so it keeps the process alive until close() or
            // some other path clears _keepPinging.
            _pingThread = new Thread(() =>
            {
                pingThread(this);
            });
            _pingThread.Start();
        }

        /// <summary>
        /// Stops the current ping thread
        /// </summary>
        private void stopPingThread()
        {
            // This is safe to call when no thread was started, for example in close() after a
            // failed open().
            if (_pingThread == null)
            {
                return;
            }
            _keepPinging = false;
            // Join waits for the thread's current 9 second sleep to finish, so close() can block
            // for up to about 9 seconds.
            _pingThread.Join();
            _pingThread = null;
        }

        /// <summary>
        /// Send a ping if the time since we last sent anything is almost 10s.
        /// </summary>
        internal void sendPing()
        {   
            // The same lock guards sendRequest, so a ping can never interleave with a request.
            // While a request waits for its replies, which can take up to 60 seconds, pings are
            // held back.
            lock (_sendLock)
            {
                // A ping is sent only after 10 seconds with no traffic. Since the thread wakes
                // every 9 seconds, an idle connection is pinged roughly every 18 seconds: for
                // example, after a send at t=0, the checks at 9 s skip and the check at 18 s
                // sends.
                if (_lastSend.AddSeconds(10) < DateTime.Now)
                {
                    _ws.Ping("test");
                    _lastSend = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Handles a message received on the WebSocket.
        /// </summary>
        private delegate void WebSocketHandler(object sender, MessageEventArgs e);

        /// <summary>
        /// Runs a thread that sends periodically a ping to keep the connection from timing out.
        /// </summary>
        /// <param name="api">The API object</param>
        private static void pingThread(API api)
        {
            try
            {
                // _keepPinging belongs to each API instance, so stopping one instance's thread
                // leaves the loops of other instances running.
                while (api._keepPinging)
                {
                    api.sendPing();
                    // 9000 ms is shorter than the 10 second threshold in sendPing, so each check
                    // lands just before or after the threshold is crossed.
                    Thread.Sleep(9000);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("API.pingThread(): exception " + e.ToString());
            }
        }

        /// <summary>
        /// Sends a request
        /// </summary>
        /// <param name="request">The request to send</param>
        /// <returns>The result of sending the request</returns>
        internal List<Response> sendRequest(string request)
        {
            //
            // Sanity check
            //
            lock (_sendLock)
            {
                var ret = new List<Response>();
                // A missing or dead socket gives a single NotConnected response instead of an
                // exception, so the single-resource callers can still index [0].
                if (_ws == null || !_ws.IsAlive)
                {
                    if (_logEnabled)
                    {
                        Logger.LogDebug("API.sendRequest(" + _uuid + "): not connected");
                    }
                    ret.Add(new Response(ResponseType.NotConnected, "not connected"));
                    return ret;
                }

                //
                // Optionally write the request to disk
                //
                if (_logEnabled)
                {
                    Logger.LogDebug("API.sendRequest(" + _uuid + "): sending request " + request);
                }
                if (_writeRequest)
                {
                    DateTime now = DateTime.Now;
                    // The file name is built from the local time down to the millisecond, for
                    // example "20240102030405 0007"-style digits with a .json suffix. Two requests
                    // within the same millisecond overwrite each other.
                    string time = string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}{6:D4}.json", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond);
                    File.WriteAllText(Path.Combine(_tempPath, time), request);
                }

                //
                // Send the request and retrieve the response
                //
                var responses = new List<string>();
                bool loop = true;
                // Only one request is in flight at a time because the send lock is held, so the
                // previous request's collector is dropped and each new request gathers only its
                // own replies. Message events still arrive on the WebSocket's own thread while
                // this loop waits, and the list is not synchronised with them.
                _wsHandlers.Clear();
                // A frame may carry text, binary data or both, and one payload per frame is
                // collected. A frame holding "Ingestion Complete" ends the wait, and that marker
                // is dropped later if it is the last message collected.
                _wsHandlers.Add(delegate(object sender, MessageEventArgs e)
                {
                    if (e.Data != null)
                    {
                        responses.Add(e.Data);
                    }
                    else if (e.RawData != null)
                    {
                        responses.Add(Encoding.UTF8.GetString(e.RawData));
                    }
                    if (e.Data != null && e.Data.Contains("Ingestion Complete"))
                    {
                        loop = false;
                    }
                    if (e.RawData != null && Encoding.UTF8.GetString(e.RawData).Contains("Ingestion Complete"))
                    {
                        loop = false;
                    }
                    if (_logEnabled)
                    {
                        Logger.LogDebug("API.sendRequest(" + _uuid + "): response handler received " + e.Data);
                    }
                });
                // The request goes out as a binary frame holding UTF-8 bytes. _lastSend is updated
                // after it so the ping thread skips a ping while real traffic has gone out within
                // the last 10 seconds.
                _ws.Send(Encoding.UTF8.GetBytes(request));
                _lastSend = DateTime.Now;

                // The wait is capped at 60 seconds per request, whatever the number of resources
                // in the batch.
                DateTime endOfWait = DateTime.Now.AddSeconds(60);
                // This is a busy wait that yields the processor instead of blocking. It ends when
                // the completion marker arrives, when the socket drops, or when the 60 second
                // limit passes.
                while (loop && _ws.IsAlive && DateTime.Now < endOfWait)
                {
                    Thread.Yield();
                }
                if (_logEnabled)
                {
                    foreach (string r in responses)
                    {
                        Logger.LogDebug("API.sendRequest(" + _uuid + "): received response " + r);
                    }
                }
                // The timeout is checked before the socket state. If the deadline has passed, the
                // result is TimedOut even when some responses were collected; those partial
                // responses are only logged.
                if (DateTime.Now >= endOfWait)
                {
                    if (_logEnabled)
                    {
                        Logger.LogDebug("API.sendRequest(" + _uuid + "): Timed out waiting for WebSocket response");
                    }
                    ret.Add(new Response(ResponseType.TimedOut, "Timed out waiting for WebSocket response"));
                    return ret;
                }
                if (!_ws.IsAlive)
                {
                    if (_logEnabled)
                    {
                        Logger.LogDebug("API.sendRequest(" + _uuid + "): WebSocket disconnected before a response arrived");
                    }
                    ret.Add(new Response(ResponseType.NotConnected, "WebSocket disconnected before a response arrived"));
                    return ret;
                }

                //
                // Turn the responses into the list of response objects
                //
                int toSkip = responses[responses.Count - 1].Contains("Ingestion Complete") ? 1 : 0;
                // Responses are returned in arrival order, and the shown code does not pair each
                // one with a particular resource in the request.
                for (int i = 0; i < responses.Count - toSkip; i++)
                {   
                    ret.Add(parseResponse(responses[i]));
                }
		        return ret;
            }
        }

        private WebSocket _ws;
        private Database _database;
        private Units _units;
        private readonly bool _logEnabled;
        private List<WebSocketHandler> _wsHandlers = new List<WebSocketHandler>();
        private bool _writeRequest;
        private string _tempPath = "";
        private Thread _pingThread;
        private volatile bool _keepPinging;
        private string _uuid = "";
        private readonly object _sendLock = new object();
        private DateTime _lastSend = new DateTime(2000, 1, 1);
        #endregion
    }
}
