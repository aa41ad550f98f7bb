/*
 * Wraps a GalteLin.API connection and turns import objects into FLIC records: sites, modules,
 * signature and pulse-Doppler devices, alarms, events and data sets. The constructor only stores
 * the database connection, and connect must succeed before any create call. Each create method
 * checks for a live API first. Without one, it logs an error and returns false, or null in the
 * case of createDataSet. SkipToken is copied into the API only at connect time. A failed create is
 * logged with the server's response and reported as false. Dispose closes and then disposes the
 * API.
 */
using System;
using System.Runtime.InteropServices;

using GalteLin;
using LorsaNor;
using Utility;

// alias some namespaces so they don't conflict with each other internally
using ModuleDef = LorsaNor.ModuleDef;
using Site = GalteLin.Site;
using Device = GalteLin.Device;

namespace ImportLib
{   
    public class FLICAPI : IDisposable
    {
        /// <summary>
        /// _api stays null until connect succeeds, and every create method uses that null as its
        /// not-connected test.
        /// </summary>
        private IDatabaseConnection _db;
        private GalteLin.API _api;
        /// <summary>
        /// Kept here so it can be set before connect, which copies it into the new API instance.
        /// </summary>
        private Boolean _skipToken;

        public FLICAPI(IDatabaseConnection db)
        {
            _db = db;
            _api = null;
            _skipToken = false;
        }

        private void disposeAPI()
        {
            // close ends the open session first. Dispose then runs only if the API type implements
            // IDisposable.
            GalteLin.API api = _api;
            if (api != null)
            {   
                api.close();
            }

           if (_api is IDisposable)
               (_api as IDisposable).Dispose();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool connect(string authServerURL, string authService, string username, string password, string wsServerURL, string wsService)
        {
            // Each call builds a new API object, so SkipToken has to be set beforehand to take
            // effect.
            _api = new GalteLin.API(_db, null);
            _api.SkipToken = _skipToken;
            API.OpenStatus openStatus = _api.open(authServerURL, authService, username, password, wsServerURL, wsService);
            // On any status other than SUCCESS, the half-opened API is disposed and _api is reset
            // to null. Later create calls then fail their connect check instead of using it.
            if (openStatus != API.OpenStatus.SUCCESS)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::connect(): cannot connect {0}/{1} due to {2}",
                    authServerURL + authService,
                    wsServerURL + wsService,
                    openStatus));
                if (_api is IDisposable)
                    (_api as IDisposable).Dispose();
                _api = null;
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createSite(string siteName)
        {
            if (_api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createSite(): A successful connect must occur before performing this operation");
                return false;
            }

            double? latitude = null;
            double? longitude = null;
            double? depth = null;
            // Only the name is sent; the coordinates, depth and other optional fields are all
            // null.
            Site site = new Site(siteName, null, latitude, longitude, depth, null, null);

            // Success is judged only by responseType, and the whole response object is logged on
            // failure.
            Response response = _api.create(site);
            if (response.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::createSite():  Cannot create site {0} due to {1}", siteName, response));
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createModule(IDatabaseTransaction trans, string siteName, ModuleDef def)
        {
            GalteLin.API api = _api;
            if (api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createModule(): A successful connect must occur before performing this operation");
                return false;
            }

            // This overload has the API build the device from a database module definition within
            // trans. The other overload builds the Device from plain strings.
            Device device =  api.deviceFromModuleDef(trans, def, siteName);
            Response response = _api.create(device);
            if (response.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::createModule():  Cannot create module {0} for site {1} due to {2}", 
                    def.m_strModuleName,
                    siteName, 
                    response));
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createModule(string siteName, 
                                string moduleName,
                                string modelName,
                                string modelNumber,
                                string configDetails)
        {
            if (_api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createModule(): A successful connect must occur before performing this operation");
                return false;
            }

            // Fields that are not parameters are null, and configDetails fills the last
            // constructor slot.
            Device module = new Device(siteName, moduleName, modelName, modelNumber, null, null, null, null, null, configDetails);
            Response response = _api.create(module);
            if (response.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::createModule():  Cannot create module {0} for site {1} due to {2}",
                    moduleName,
                    siteName,
                    response));
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createSignature(IDatabaseTransaction trans, string siteName, CMDeviceDef def)
        {
            GalteLin.API api = _api;
            if (api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createSignature(): A successful connect must occur before performing this operation");
                return false;
            }
            
            // The API converts the CMDeviceDef within trans, and the result is sent like any other
            // Device.
            Device device = api.deviceFromCMDeviceDef(trans, def, siteName);
            Response response = _api.create(device);
            if (response.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::createSignature():  Cannot create module {0} for site {1} due to {2}", 
                    def._moduleName,
                    siteName, 
                    response));
                return false;
            }

           return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createPulseDoppler(IDatabaseTransaction trans, string siteName, MGDDeviceDef def)
        {
            GalteLin.API api = _api;
            if (api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createPulseDoppler(): A successful connect must occur before performing this operation");
                return false;
            }

            // Same flow as the signature case, but it converts an MGDDeviceDef.
            Device device = api.deviceFromMGDDeviceDef(trans, def, siteName);
            Response response = _api.create(device);
            if (response.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::createPulseDoppler():  Cannot create module {0} for site {1} due to {2}",
                    def.m_szSiteID,
                    siteName,
                    response));
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createAlarm(string siteName, string deviceName, DateTime dateTime, string message)
        {
            if (_api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createAlarm(): A successful connect must occur before performing this operation");
                return false;
            }
            
            // alarmFromInfo is static, so building the alarm needs no connection; only the create
            // call below uses it.
            Alarm alarm = API.alarmFromInfo(dateTime, siteName, deviceName, message);
            Response response = _api.create(alarm);
            if (response.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICAPI::createAlarm():  Cannot create alarm for site {0} due to {1}",
                    siteName,
                    response));
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createEvent(string siteName, string deviceName, string modelNumber, DataSample dataSample, byte[] decodedValue)
        {
            GalteLin.API api = _api;
            if (api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createEvent(): A successful connect must occur before performing this operation");
                return false;
            }

            // A null event means the sample could not be turned into an event. That case returns
            // false without logging, unlike a failed create.
            Event event_ = api.eventFromDataSample(siteName, deviceName, modelNumber, dataSample, decodedValue);
            if (event_ != null)
            {
                Response response = _api.create(event_);
                if (response.responseType != ResponseType.Success)
                {
                    Logger.LogError(string.Format("ImportLib::FLICAPI::createEvent():  Cannot create an event due to {0}", response));
                    return false;
                }

                return true;
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool createEvent(IDatabaseTransaction trans, DataSample dataSample)
        {
            GalteLin.API api = _api;
            if (api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createEvent(): A successful connect must occur before performing this operation");
                return false;
            }

            // Same as the other overload, except the API builds the event from the sample and
            // trans alone, with no site, device or model arguments.
            Event event_ = api.eventFromDataSample(trans, dataSample);
            if (event_ != null)
            {
                Response response = _api.create(event_);
                if (response.responseType != ResponseType.Success)
                {
                    Logger.LogError(string.Format("ImportLib::FLICAPI::createEvent():  Cannot create an event due to {0}", response));
                    return false;
                }
                return true;

            }
            
            return false;
        }
        
        /// <summary>
        /// Returns null when not connected. Otherwise it returns a new FLICDataSet bound to the
        /// current API and to trans, which the caller keeps for adding samples.
        /// </summary>
        public FLICDataSet createDataSet(IDatabaseTransaction trans, CDataSetEx dataSet)
        {
            GalteLin.API api = _api;
            if (api == null)
            {
                Logger.LogError("ImportLib::FLICAPI::createDataSet(): A successful connect must occur before performing this operation");
                return null;
            }
            
            return new FLICDataSet(api, trans, dataSet);
        }

        /// <summary>
        /// Changing this after connect does not affect the API that is already open, because the
        /// value is copied only in connect.
        /// </summary>
        public bool SkipToken
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _skipToken; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { _skipToken = value; }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose(false) releases nothing; the API is closed only on the explicit Dispose
            // path.
            if (disposing)
            {
                disposeAPI();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
