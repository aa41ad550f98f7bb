/*
 * Export is the only entry point, and it runs in a fixed order: open the GalteLin client, make up
 * to two passes that create the data sets' sites and devices, then make one pass over the data
 * sets, then close the client. The stored URLs and credentials are used only by that open call.
 * The database connection and the open client are shared by every pass, and DeviceOf uses them to
 * build a device from the unit of a data set. The Skip flags and the event subscriptions must be
 * set before Export runs, because each create reply is raised together with the object it answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalteLin;
using LorsaNor;
using RESTDataExportLib;
using Utility;

namespace RESTDataExport
{
    /// <summary>
    /// Sends the chosen data sets to the ingestion server through GalteLin's client: their sites and
    /// devices (each once), then per data set its samples between two times as a quantity, or as
    /// events for an event data set. Each reply comes back as an event; a failed open cancels.
    /// </summary>
    public class ExportHandler
    {
        // The token and WebSocket services of the ingestion server, as FLServerCnfg2 forms them.
        private const string AuthService = "/services/authorization/requestToken";
        /// <summary>
        /// These paths are appended to the token URL and the data URL that the constructor
        /// receives, and are passed together to API.open.
        /// </summary>
        private const string DataService = "/iplistener";

        private readonly string _authUrl, _user, _password, _dataUrl;
        private readonly LorsaNor.Database _db;

        /// <summary>
        /// SkipSites and SkipDevices drop the site and device create passes. SkipData drops data
        /// sets that have a quantity, and SkipEvents drops data sets that do not.
        /// </summary>
        public bool SkipSites { get; set; }
        public bool SkipDevices { get; set; }
        public bool SkipData { get; set; }
        public bool SkipEvents { get; set; }

        /// <summary>
        /// Raised before each data set with its index, the total and a "site / module / data set"
        /// label, and once more at the end with total/total and an empty label.
        /// </summary>
        public event EventHandler<ExportUpdateProgressEventArgs> UpdateProgress;
        public event EventHandler<ExportCancelledEventArgs> ExportCancelled;
        public event EventHandler<SiteExportEventArgs> SiteExported;
        public event EventHandler<DeviceExportEventArgs> DeviceExported;
        public event EventHandler<QuantityExportEventArgs> QuantityExported;
        public event EventHandler<EventExportEventArgs> EventExported;

        public ExportHandler(string authUrl, string user, string password, string dataUrl, LorsaNor.Database db)
        {
            _authUrl = authUrl;
            _user = user;
            _password = password;
            _dataUrl = dataUrl;
            _db = db;
        }

        public void Export(HashSet<DataSetID> dataSetIDs, DateTime start, DateTime end)
        {
            IDatabaseConnection conn = _db.Connection;
            API api = new API(conn, null);
            // If this fails, ExportCancelled carries the status name and Export returns before the
            // try block, so close is not called.
            API.OpenStatus status = api.open(_authUrl, AuthService, _user, _password, _dataUrl, DataService);
            if (status != API.OpenStatus.SUCCESS)
            {
                ExportCancelled?.Invoke(this, new ExportCancelledEventArgs(status.ToString()));
                return;
            }

            // The finally block runs close even when a lookup or create throws, and the exception
            // still reaches the caller.
            try
            {
                // Data sets are resolved once and kept in a list, so the progress indexes follow
                // the HashSet's enumeration order.
                List<CDataSetEx> dataSets = dataSetIDs.Select(id => conn.Cache.GetDataSetByDataSetID(null, id)).ToList();
                if (!SkipSites)
                {
                    // Data sets on the same site map to equal GalteLin sites under
                    // SiteFieldsEqCompare, so for example three data sets on one site create that
                    // site once.
                    foreach (GalteLin.Site site in dataSets.Select(ds => API.siteFromSiteDef(conn.Cache.GetSiteBySiteID(null, ds.m_nSiteID))).Distinct(new SiteFieldsEqCompare()))
                        SiteExported?.Invoke(this, new SiteExportEventArgs(api.create(site), site));
                }
                if (!SkipDevices)
                {
                    // A null from DeviceOf, which means an unhandled unit type, is filtered out
                    // before Distinct, so no create is attempted for it.
                    foreach (GalteLin.Device device in dataSets.Select(ds => DeviceOf(api, conn, ds)).Where(d => d != null).Distinct(new DeviceFieldsEqCompare()))
                        DeviceExported?.Invoke(this, new DeviceExportEventArgs(api.create(device), device));
                }

                for (int i = 0; i < dataSets.Count; i++)
                {
                    CDataSetEx ds = dataSets[i];
                    UpdateProgress?.Invoke(this, new ExportUpdateProgressEventArgs(i, dataSets.Count, ds.m_strSiteName + " / " + ds.m_strModuleName + " / " + ds.m_strDataSetName));
                    List<DataSample> samples = new Data(conn).GetAllDataInAcquisitionTimeRange(null, ds.m_nDataSetID, start, end);
                    // Events have no quantity: their samples go out one event each.
                    Quantity quantity = api.quantityFromDataSet(null, ds);
                    if (quantity != null)
                    {
                        // A quantity data set with no samples in the time range raises no
                        // QuantityExported event.
                        if (SkipData || samples.Count == 0)
                            continue;
                        foreach (DataSample sample in samples)
                            quantity.addData(API.dataItemFromDataSample(sample));
                        // All samples of the data set go out in a single create of the quantity.
                        QuantityExported?.Invoke(this, new QuantityExportEventArgs(api.create(quantity), quantity));
                    }
                    else if (!SkipEvents)
                    {
                        foreach (DataSample sample in samples)
                        {
                            GalteLin.Event event_ = api.eventFromDataSample(null, sample);
                            // Samples that eventFromDataSample turns into null are skipped without
                            // any event.
                            if (event_ != null)
                                EventExported?.Invoke(this, new EventExportEventArgs(api.create(event_), event_));
                        }
                    }
                }
                UpdateProgress?.Invoke(this, new ExportUpdateProgressEventArgs(dataSets.Count, dataSets.Count, ""));
            }
            finally
            {
                api.close();
            }
        }

        // The device of the data set's unit, by the unit's type (as ExportLib's DataSetInfo finds it).
        private static GalteLin.Device DeviceOf(API api, IDatabaseConnection conn, CDataSetEx ds)
        {
            UnitDef unit = conn.Cache.GetUnitByUnitID(null, ds.m_UnitID);
            // Each handled unit type looks up its own cache record by the unit's id, and that
            // record is converted with the data set's site name.
            switch (unit.unitPointer.UnitType)
            {
                case UNIT_TYPE.DEVICE:
                    return api.deviceFromDeviceDef(null, conn.Cache.GetDeviceByUnitID(null, unit.id), ds.m_strSiteName);
                case UNIT_TYPE.MODULE:
                    return api.deviceFromModuleDef(null, conn.Cache.GetModuleByUnitID(null, unit.id), ds.m_strSiteName);
                case UNIT_TYPE.MGD:
                    return api.deviceFromMGDDeviceDef(null, conn.Cache.GetMGDDeviceByUnitID(null, unit.id), ds.m_strSiteName);
                case UNIT_TYPE.CMDEVICE:
                    return api.deviceFromCMDeviceDef(null, conn.Cache.GetCMDeviceByUnitID(null, unit.id), ds.m_strSiteName);
            }
            // Any other unit type is logged and gives no device.
            Logger.LogError("ExportHandler.DeviceOf(): no device for unit " + unit.id);
            return null;
        }
    }
}
