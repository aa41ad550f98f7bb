/*
 * Connects the application to a compliance meter over a serial or TCP link and exchanges
 * HTTP/1.x-style requests with it, acting as the controller between the model, the view and the
 * device. Connect builds the protocol object, wakes the device, reads device.txt into the model
 * and starts a command queue; Disconnect and OnInactivity tear all of that down again. GetRequest,
 * PostRequest and PostFile serialize device access through one lock and retry failed exchanges,
 * attaching cookies gathered by ProcessResponse. ProcessResponse rewrites returned HTML for local
 * display, and the Process*Request methods save downloaded files to the temp folder, importing
 * .ddp/.ddz data into the model.
 */
using LorsaNor;
using Utility;
using NodeTalk2;
using CMP2 = NodeTalk2.ComplianceMeterProtocol;
using DevTCP2 = NodeTalk2.CommunicationsDevice_TCP;
using DevSerial2 = NodeTalk2.CommunicationsDevice_Serial;
using ImportLib;
using ImportUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Core;

namespace CMLib
{
    /// <summary>
    /// Owns one protocol connection (_cmp) at a time; its presence is what IsConnected reports, and
    /// its disposal happens in Disconnect or Dispose.
    /// </summary>
    public class CMController : IDisposable
    {        
        /// <summary>
        /// Cookie name/value pairs captured from Set-Cookie lines in responses and replayed on
        /// every outgoing request; the "SessionId" entry drives SessionID and IsLoggedIn.
        /// </summary>
        private Dictionary<string, string> _cookies = new Dictionary<string, string>();
        /// <summary>
        /// Protocol object for the current link; null whenever there is no connection, and every
        /// send path checks it first.
        /// </summary>
        private CMP2 _cmp;
        /// <summary>
        /// Caches looked up by stylesheet file name in ProcessResponse; the looked-up text is
        /// concatenated into the stylesheet output.
        /// </summary>
        private FileCache _cssCache;
        /// <summary>
        /// Caches looked up by script file name in ProcessResponse so script tags can be replaced
        /// with inline script bodies.
        /// </summary>
        private FileCache _jsCache;
        /// <summary>
        /// True while Model.Import runs in ProcessDDPorDDZRequest; OnInactivity defers
        /// disconnecting while it is set.
        /// </summary>
        private bool _importInProgress;
        /// <summary>
        /// True while SendPostFile is streaming a file, reset in its finally block; also makes
        /// OnInactivity defer.
        /// </summary>
        private bool _uploadInProgress;
        /// <summary>
        /// Records that an inactivity event arrived while import or upload was busy, so the import
        /// path can run OnInactivity afterwards.
        /// </summary>
        private bool _inactivityTimeoutPending;
        /// <summary>
        /// Line terminator used for every request header line and for the blank line ending the
        /// headers.
        /// </summary>
        const string eol = "\r\n";
        /// <summary>
        /// Guards each full send/receive exchange so two threads cannot interleave requests and
        /// responses on the one link.
        /// </summary>
        private Object _deviceLock = new Object();
        /// <summary>
        /// Progress dialog handed to Model.Import; replaced on each import and left null when the
        /// view is not graphical.
        /// </summary>
        private ImportProgressDlg _ipd;
        
        /// <summary>
        /// Queue of pending commands; created fresh in Connect and destroyed on disconnect, so
        /// callers such as InterrogateAllData need a live connection.
        /// </summary>
        public CommandQueue Commands
        {
            get;
            private set;
        }

        public CMModel Model
        {
            get;
            set;
        }

        public CMView View
        {
            get;
            set;
        }
        
        /// <summary>
        /// Callback passed to ReceiveResponse while waiting for packets; set from the Connect
        /// argument.
        /// </summary>
        public CMP_WaitForPacket WaitForPacket
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with logging off, two retries (three attempts in all per request), no wait
        /// callback and no command queue until Connect runs.
        /// </summary>
        public CMController()
        {
            _cssCache = new FileCache(this);
            _jsCache = new FileCache(this);
            this.SerialLogEnabled = false;
            this.HTTPLogEnabled = false;
            MessageRetry = 2;
            WaitForPacket = null;
            Commands = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path releases the queue and the protocol object; the finalizer path
        /// calls this with false and releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Commands != null)
                    Commands.Dispose();
                if (_cmp != null)
                    _cmp.Dispose();
            }
        }

        ~CMController()
        {
            Dispose(false);
        }

        public bool IsConnected
        {
            get
            {
                return (_cmp != null);
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                // Logged in means connected plus a non-empty SessionId cookie; Logout and
                // Disconnect both clear cookies, ending the login.
                return (IsConnected && !String.IsNullOrEmpty(this.SessionID));
            }
        }

        public string SessionID
        {
            get
            {
                // Returns an empty string when no SessionId cookie has been captured, so callers
                // can use String.IsNullOrEmpty.
                if (_cookies.ContainsKey("SessionId"))
                    return _cookies["SessionId"];
                else
                    return "";
            }
        }

        public void ClearCookies()
        {
            _cookies.Clear();
        }

        public bool SerialLogEnabled { get; set; }

        public bool HTTPLogEnabled { get; set; }

        public int MessageRetry { get; set; }

        /// <summary>
        /// Wraps a message in a minimal HTML page stamped with the local time so failures can be
        /// shown in the browser view like any page.
        /// </summary>
        private string FormatError(string response)
        {
            return "<html><body>" + DateTime.Now.ToString() + ": " + response + "</body></html>";
        }

        public event RefreshNodeTreeHandler _refreshNodeTree;

        public event ConnectionStatusChangedHandler _connectionStatusChanged;

        /// <summary>
        /// Acts as a toggle: if already connected it refreshes the site name, then logs out and
        /// disconnects and returns that result. Otherwise it opens the link, checks the site name
        /// and loads device details into the model. It returns true only after the root page is
        /// fetched; response then holds that page or an HTML error.
        /// </summary>
        public bool Connect(out string response, CMP_WaitForPacket wfp, DifferentSiteThanExpected dste)
        {
            WaitForPacket = wfp;

            response = "<html><body></body></html>";

            string siteName, moduleName, serialNumber, modelNumber, modelName;
            string majorSoftwareRev, minorSoftwareRev, microSoftwareRev, hardwareRev;
            string majorBootCodeRev, minorBootCodeRev, microBootCodeRev;

            // Already connected: read device.txt once more so a site renamed on the device is
            // saved to the model before the connection is dropped.
            if (_cmp != null)
            {
                if (this.GetRequest("device.txt", null, out response))
                {
                    ParseDeviceTxt(response, out siteName, out moduleName, out serialNumber, out modelNumber, out modelName,
                        out majorSoftwareRev, out minorSoftwareRev, out microSoftwareRev,
                        out hardwareRev, out majorBootCodeRev, out minorBootCodeRev, out microBootCodeRev);
                    if (siteName != this.Model.SiteDescription)
                    {
                        this.Model.SiteDescription = siteName;
                        this.Model.UpdateSite(null);
                        this.RefreshNodeTree();
                    }
                }
                // already connected, so disconnect
                this.DestroyCommandQueue();
                this.Logout();
                return this.Disconnect();
            }
            
            // Any queue left from an earlier session is stopped and replaced, so each connection
            // starts with an empty, running queue.
            if (Commands != null)
            {
                Commands.Stop();
                Commands.Dispose();
                Commands = null;
            }
            Commands = new CommandQueue();
            Commands.Run();

            // Picks the transport from the model; an unrecognised port type leaves _cmp null and
            // the check below fails the connect.
            switch (this.Model.CommPortType)
            {
                case ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT:
                    DevSerial2 devSer2 = new DevSerial2();
                    // The model stores only the port number, so 3 becomes "COM3".
                    devSer2.Port = String.Format("COM{0}", this.Model.SerialPort);
                    devSer2.BaudRate = (uint)this.Model.BaudRate;
                    devSer2.DTRControl = true;
                    devSer2.RTSControl = true;
                    devSer2.EnableThrottling = true;
                    _cmp = new CMP2(devSer2);
                    break;
                case ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP:
                    DevTCP2 devTcp2 = new DevTCP2();
                    devTcp2.Address = this.Model.TCPAddress;
                    devTcp2.Port = this.Model.TCPPort;
                    devTcp2.EnableThrottling = true;
                    _cmp = new CMP2(devTcp2);
                    break;
            }

            response = "";
            if (_cmp == null)
            {
                Logger.LogError("CMController.Connect():  Protocol not configured");
                return false;
            }
            _cmp.SerialLogEnabled = this.SerialLogEnabled;
            // The inactivity event lets the protocol layer trigger logout and disconnect through
            // OnInactivity after the link goes idle.
            _cmp.OnInactivity += new CMP2.InactivityHandlerDelegate(OnInactivity);
            if (!_cmp.Open())
            {
                Logger.LogError("CMController.Connect():  Open failed");
                response = FormatError("Open failed");
                Disconnect();
                return false;
            }
            // Open only prepares the transport; Wakeup must then succeed with the wait callback
            // before any request is sent.
            if (!_cmp.Wakeup(wfp))
            {
                Logger.LogError("CMController.Connect():  Wakeup failed");
                response = FormatError("Wakeup failed");
                Disconnect();
                return false;
            }

            // device.txt is the first request; every failure path from here calls Disconnect so
            // _cmp and the queue are released.
            if (!this.GetRequest("device.txt", null, out response))
            {
                Disconnect();
                return false;
            }
            ParseDeviceTxt(response, out siteName, out moduleName, out serialNumber, out modelNumber, out modelName,
                out majorSoftwareRev, out minorSoftwareRev, out microSoftwareRev,
                out hardwareRev, out majorBootCodeRev, out minorBootCodeRev, out microBootCodeRev);

            // A site already loaded with a different name blocks the connection; dste lets the
            // caller report both names before disconnecting.
            if (this.Model.SiteLoaded && this.Model.SiteDescription != siteName)
            {
                if (dste != null)
                    dste(this.Model.SiteDescription, siteName);
                Logger.LogDebug("CMController.Connnect(): The site in Telnovex has a site name of " +
                    this.Model.SiteDescription + ", but the device's site name is " +
                    siteName + " - disallowing the connection");
                Disconnect();
                return false;
            }

            // LoadSite runs with the device's names before the device fields below are copied into
            // the model.
            Model.LoadSite(null, siteName, moduleName);
            
            Model.SiteDescription = siteName;
            Model.DeviceModuleName = moduleName;
            Model.DeviceSerialNumber = serialNumber;
            Model.DeviceModelNumber = modelNumber;
            Model.DeviceModelName = modelName;
            try
            {
                // Each revision is zeroed first, so a failed conversion leaves later parts at 0;
                // for example "5.2" gives major 5 and minor 2, while the empty micro part throws
                // FormatException and micro stays 0.
                Model.DeviceMajorSoftwareRev = 0;
                Model.DeviceMinorSoftwareRev = 0;
                Model.DeviceMicroSoftwareRev = 0;
                Model.DeviceMajorSoftwareRev = Convert.ToByte(majorSoftwareRev);
                Model.DeviceMinorSoftwareRev = Convert.ToByte(minorSoftwareRev);
                Model.DeviceMicroSoftwareRev = Convert.ToUInt16(microSoftwareRev);
            }
            catch (FormatException) { }
            Model.DeviceHardwareRev = hardwareRev;
            try
            {
                Model.DeviceMajorBootCodeRev = 0;
                Model.DeviceMinorBootCodeRev = 0;
                Model.DeviceMicroBootCodeRev = 0;
                Model.DeviceMajorBootCodeRev = Convert.ToByte(majorBootCodeRev);
                Model.DeviceMinorBootCodeRev = Convert.ToByte(minorBootCodeRev);
                // The boot micro revision is checked for empty explicitly, so "3.1" sets it to 0
                // without an exception.
                Model.DeviceMicroBootCodeRev = String.IsNullOrEmpty(microBootCodeRev) ? (UInt16)0 : Convert.ToUInt16(microBootCodeRev);
            }
            catch (FormatException) { }

            // The wait callback runs before and after UpdateSite, around the model update.
            if (wfp != null)
                wfp();
            Model.UpdateSite(null);
            if (wfp != null)
                wfp();
            RefreshNodeTree();

            // Fetching the root page confirms the session works; only then are listeners told the
            // connection status changed.
            if (!this.GetRequest("/", null, out response))
            {
                Disconnect();
                return false;
            }
            ConnectionStatusChanged();
            return true;
        }

        /// <summary>
        /// Raises the tree-refresh event only when a handler is attached.
        /// </summary>
        public void RefreshNodeTree()
        {
            if (_refreshNodeTree != null)
                _refreshNodeTree();
        }

        public void ConnectionStatusChanged()
        {
            if (_connectionStatusChanged != null)
                _connectionStatusChanged();
        }

        private void ParseDeviceTxt(string response, out string siteName, out string moduleName, out string serialNumber, out string modelNumber, out string modelName,
            out string majorSoftwareRev, out string minorSoftwareRev, out string microSoftwareRev,
            out string hardwareRev, out string majorBootCodeRev, out string minorBootCodeRev, out string microBootCodeRev)
        {
            string[] lines = response.Split(new char[] { '\n' });
            siteName = "";
            moduleName = "";
            serialNumber = "";
            modelNumber = "";
            modelName = "";
            majorSoftwareRev = "";
            minorSoftwareRev = "";
            microSoftwareRev = "";
            majorBootCodeRev = "";
            minorBootCodeRev = "";
            microBootCodeRev = "";
            hardwareRev = "";
            if (lines.Length >= 2)
                siteName = lines[1];
            else
                return;
            if (lines.Length >= 3)
                moduleName = lines[2];
            else
                return;
            if (lines.Length >= 4)
                serialNumber = lines[3];
            else
                return;
            if (lines.Length >= 5)
                modelNumber = lines[4];
            else
                return;
            if (lines.Length >= 6)
                modelName = lines[5];
            else
                return;
            string[] numbers;
            string softwareRev;
            if (lines.Length >= 7)
                softwareRev = lines[6];
            else
                return;
            // Dotted revisions are split and each part is re-rendered through int.Parse, so
            // "05.02.017" gives "5", "2" and "17"; missing parts stay empty.
            numbers = softwareRev.Split(new char[] { '.' });
            if (numbers.Length >= 1)
                majorSoftwareRev = int.Parse(numbers[0]).ToString();
            if (numbers.Length >= 2)
                minorSoftwareRev = int.Parse(numbers[1]).ToString();
            if (numbers.Length >= 3)
                microSoftwareRev = int.Parse(numbers[2]).ToString();
            if (lines.Length >= 8)
                hardwareRev = lines[7];
            else
                return;
            string bootCodeRev;
            if (lines.Length >= 9)
                bootCodeRev = lines[8];
            else
                return;
            numbers = bootCodeRev.Split(new char[] { '.' });
            if (numbers.Length >= 1)
                majorBootCodeRev = int.Parse(numbers[0]).ToString();
            if (numbers.Length >= 2)
                minorBootCodeRev = int.Parse(numbers[1]).ToString();
            if (numbers.Length >= 3)
                microBootCodeRev = int.Parse(numbers[2]).ToString();
        }

        /// <summary>
        /// Sends the logout page without reading its response, then clears cookies whether or not a
        /// link exists.
        /// </summary>
        public void Logout()
        {
            if (this.IsConnected)
            {
                this.SendGetRequest("logout.html?redirect_timeout=0");
            }
            this.ClearCookies();
        }

        /// <summary>
        /// Errors while stopping or disposing the queue are logged and swallowed so disconnect can
        /// go on.
        /// </summary>
        private void DestroyCommandQueue()
        {
            try
            {
                // We're done with the command queue, so eliminate it
                if (Commands != null)
                {
                    Commands.Stop();
                    Commands.Dispose();
                    Commands = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMController.DestroyCommandQueue(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Shows the splash screen and clears cookies first. With no link it only raises the status
        /// event and returns true. Otherwise it destroys the queue, closes and disposes the
        /// protocol and returns Close's result; any exception is logged and gives false.
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                if (this.HTTPLogEnabled)
                    Logger.LogDebug("CMController.Disconnect(): invoked from " + CallStack.Stack);
                this.View.ShowSplashScreen();
                this.ClearCookies();
                if (_cmp == null)
                {
                    ConnectionStatusChanged();
                    return true;
                }
                DestroyCommandQueue();

                bool ret = _cmp.Close();
                _cmp.Dispose();
                _cmp = null;
                ConnectionStatusChanged();
                return ret;
            }
            catch (Exception ex)
            {
                Logger.LogError("CMController.Disconnect(): " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Text form of GetRequest: decodes the bytes as UTF-8, or on failure returns an HTML error
        /// page in response.
        /// </summary>
        public bool GetRequest(string request, ResponseProgressHandler rph, out string response)
        {
            byte[] bytes;

            // The lock is taken here and again inside the byte overload; C# locks are re-entrant
            // on the same thread, so the nested lock does not block.
            lock(_deviceLock)
            {
                if (!GetRequest(request, rph, out bytes))
                {
                    response = FormatError("Response for " + request + " failed");
                    return false;
                }
            }
            response = Encoding.UTF8.GetString(bytes);
            if (this.HTTPLogEnabled)
                Logger.LogDebug("CMController.GetRequest(): response is " + response);
            return true;
        }

        /// <summary>
        /// Sends a GET and waits for the raw response, retrying on send failure or a missing
        /// response. The loop makes MessageRetry + 1 attempts: with 2, the checks see 2, 1 and 0,
        /// giving three tries. The link is cleared after each failure so stale bytes do not corrupt
        /// the next attempt.
        /// </summary>
        public bool GetRequest(string request, ResponseProgressHandler rph, out byte[] response)
        {
            response = null;
            
            if (_cmp == null)
                return false;

            int retryCount = this.MessageRetry;

            string badStuff;
            lock (_deviceLock)
            {
                do
                {
                    if (!SendGetRequest(request))
                    {
                        badStuff = FormatError("Request for " + request + " failed to send");
                        Logger.LogError("CMController.GetRequest():  " + badStuff);
                        _cmp.Clear();
                    }
                    else
                    {
                        response = _cmp.ReceiveResponse(WaitForPacket, rph);
                        if (response == null)
                        {
                            badStuff = FormatError("Response for " + request + " not received");
                            Logger.LogError("CMController.GetRequest():  " + badStuff);
                            _cmp.Clear();
                        }
                        else
                        {
                            return true;
                        }
                    }
                } while (retryCount-- > 0);
            }
            badStuff = FormatError("Response for " + request + " not received after " + this.MessageRetry.ToString() + " retries");
            Logger.LogError("CMController.GetRequest():  " + badStuff);
            return false;
        }
        
        /// <summary>
        /// POSTs form data with the same retry loop as GetRequest, returning the UTF-8 response
        /// text or an HTML error page.
        /// </summary>
        public bool PostRequest(string request, string queryString, ResponseProgressHandler rph, out string response)
        {
            response = "";

            if (_cmp == null)
                return false;

            int retryCount = this.MessageRetry;

            // Any query part of the resource is dropped because the data travels in queryString as
            // the request body; "save.html?x=1" becomes "save.html".
            int ix = request.IndexOf('?');
            if (ix != -1)
                request = request.Substring(0, ix);
            lock (_deviceLock)
            {
                do
                {
                    if (!SendPostRequest(request, queryString))
                    {
                        response = FormatError("Request for " + request + " failed to send");
                        Logger.LogError("CMController.PostRequest(): " + response);
                        _cmp.Clear();
                    }
                    else
                    {
                        byte[] bytes = _cmp.ReceiveResponse(WaitForPacket, rph);
                        if (bytes == null)
                        {
                            response = FormatError("Response for " + request + " not received");
                            Logger.LogError("CMController.PostRequest(): " + response);
                            _cmp.Clear();
                        }
                        else
                        {
                            response = Encoding.UTF8.GetString(bytes);
                            if (this.HTTPLogEnabled)
                                Logger.LogDebug("CMController.PostRequest(): response is " + response);
                            return true;
                        }
                    }
                } while (retryCount-- > 0);
            }
            response = FormatError("Response for " + request + " not received after " + this.MessageRetry.ToString() + " retries");
            Logger.LogError("CMController.PostRequest():  response is " + response);
            return false;
        }

        /// <summary>
        /// Uploads a file as multipart form data with the same retry loop; each retry rebuilds and
        /// resends the whole file through SendPostFile.
        /// </summary>
        public bool PostFile(string request, string filename, ResponseProgressHandler rph, out string response)
        {
            response = "";

            if (_cmp == null)
                return false;

            int retryCount = this.MessageRetry;

            int ix = request.IndexOf('?');
            if (ix != -1)
                request = request.Substring(0, ix);
            lock (_deviceLock)
            {
                do
                {
                    if (!SendPostFile(request, filename))
                    {
                        response = FormatError("File POST for " + request + " failed to send");
                        Logger.LogError("CMController.PostFile(): " + response);
                        _cmp.Clear();
                    }
                    else
                    {
                        byte[] bytes = _cmp.ReceiveResponse(WaitForPacket, rph);
                        if (bytes == null)
                        {
                            response = FormatError("Response for " + request + " not received");
                            Logger.LogError("CMController.PostFile(): " + response);
                            _cmp.Clear();
                        }
                        else
                        {
                            response = Encoding.UTF8.GetString(bytes);
                            if (this.HTTPLogEnabled)
                                Logger.LogDebug("CMController.PostFile(): response is " + response);                    
                            return true;
                        }
                    }
                } while (retryCount-- > 0);
            }
            response = FormatError("Response for " + request + " not received after " + this.MessageRetry.ToString() + " retries");
            Logger.LogError("CMController.PostFile():  response is " + response);
            return false;
        }

        /// <summary>
        /// Appends one Cookie header holding every stored pair joined by semicolons; for a=1 and
        /// b=2 it adds "Cookie: a=1;b=2\r\n", and with no cookies it adds nothing.
        /// </summary>
        private void AddCookiesToRequest(ref string request)
        {
            string cookies = "";
            if (_cookies.Count > 0)
                cookies += "Cookie: ";
            bool first = true;
            foreach (string key in _cookies.Keys)
            {
                if (!first)
                    cookies += ";";
                first = false;
                cookies += key + "=" + _cookies[key];
            }
            if (_cookies.Count > 0)
                cookies += eol;
            request += cookies;
        }

        /// <summary>
        /// Builds an HTTP/1.0 GET with a user agent that includes the protocol type, adds cookies
        /// and the blank line, then sends it as UTF-8.
        /// </summary>
        private bool SendGetRequest(string resource)
        {
            if (_cmp == null)
            {
                Logger.LogError("CMController.SendGetRequest():  Protocol not configured");
                return false;
            }
            // Resources are made absolute, so "device.txt" is requested as "/device.txt".
            if (!resource.StartsWith("/"))
                resource = "/" + resource;
            string request = "GET " + resource + " HTTP/1.0\r\nUser-Agent: MSIE 6.0; Telnovex; " + _cmp.Type() + eol;
            AddCookiesToRequest(ref request);
            request += eol;
            if (this.HTTPLogEnabled)
                Logger.LogDebug("CMController.SendGetRequest(): from " + CallStack.Stack + ", request is " + request);
            return _cmp.Send(Encoding.UTF8.GetBytes(request));
        }

        private bool SendPostRequest(string resource, string queryString)
        {
            if (_cmp == null)
            {
                Logger.LogError("CMController.SendPostRequest():  Protocol not configured");
                return false;
            }
            if (!resource.StartsWith("/"))
                resource = "/" + resource;
            // Content-Length is the character count of queryString, which equals the sent byte
            // count only while the body is ASCII, as URL-encoded form data is.
            string request = "POST " + resource + " HTTP/1.0\r\n" +
                "User-Agent: MSIE 6.0; Telnovex; " + _cmp.Type() + "\r\n" +
                "Content-Type: application/x-www-form-urlencoded\r\n" +
                "Content-Length: " + queryString.Length.ToString() + eol;
            AddCookiesToRequest(ref request);
            request += eol;
            request += queryString;
            if (this.HTTPLogEnabled)
                Logger.LogDebug("CMController.SendPostRequest(): from " + CallStack.Stack + ", request is " + request);
            return _cmp.Send(Encoding.UTF8.GetBytes(request));
        }

        /// <summary>
        /// Concatenates byte arrays in argument order into one new array sized to their total
        /// length.
        /// </summary>
        private byte[] Combine(params byte[][] arrays)
        {
            byte[] ret = new byte[arrays.Sum(a => a.Length)];
            int offset = 0;
            foreach (byte[] data in arrays)
            {
                Buffer.BlockCopy(data, 0, ret, offset, data.Length);
                offset += data.Length;
            }
            return ret;
        }

        /// <summary>
        /// Builds a multipart/form-data POST around the whole file read into memory and sends it in
        /// 1024-byte pieces. Content-Length covers the part header, file bytes and closing
        /// boundary, not the request headers. _uploadInProgress stays set for the whole send,
        /// including early returns.
        /// </summary>
        private bool SendPostFile(string resource, string filename)
        {
            try
            {
                _uploadInProgress = true;
                if (_cmp == null)
                {
                    Logger.LogError("CMController.SendPostFile():  Protocol not configured");
                    return false;
                }
                if (!resource.StartsWith("/"))
                    resource = "/" + resource;

                string formDataBoundary = "---------------------------7dec7111d027e";

                // Part header for the single form field "result", carrying only the file's name,
                // not its folder.
                string header1 = formDataBoundary + "\r\n" +
                    "Content-Disposition: form-data; name=\"result\"; filename=\"" +
                    Path.GetFileName(filename) +
                    "\"\r\n" +
                    "Content-Type: application/octet-stream\r\n" +
                    "\r\n";
                byte[] b1 = Encoding.UTF8.GetBytes(header1);
                byte[] b2 = File.ReadAllBytes(filename);
                byte[] b3 = Encoding.UTF8.GetBytes(eol + formDataBoundary + "--\r\n");

                string header2 = "POST " + resource + " HTTP/1.1\r\n" +
                    "User-Agent: MSIE 6.0; Telnovex; " + _cmp.Type() + "\r\n" +
                    "Content-Type: multipart/form-data; boundary=" + formDataBoundary + "\r\n" +
                    "Content-Length: " + (b1.Length + b2.Length + b3.Length).ToString() + eol;
                AddCookiesToRequest(ref header2);
                header2 += eol;
                byte[] b0 = Encoding.UTF8.GetBytes(header2);
                byte[] b = Combine(b0, b1, b2, b3);
                if (this.HTTPLogEnabled)
                    Logger.LogDebug("CMController.SendPostRequest(): from " + CallStack.Stack + ", request is " + header2 + header1);

                // Sends in 1024-byte chunks; the buffer is shrunk for the last partial chunk so no
                // stale bytes go out. For 2500 bytes it sends 1024, 1024 and then 452.
                byte[] bufferOut = new byte[1024];
                int ix = 0;
                while (ix < b.Length)
                {
                    int count = ((b.Length - ix) > 1024) ? 1024 : (b.Length - ix);
                    if (count < 1024)
                        Array.Resize(ref bufferOut, count);
                    Array.Copy(b, ix, bufferOut, 0, count);
                    if (!_cmp.Send(bufferOut))
                        return false;
                    ix += count;
                    if (this.HTTPLogEnabled)
                        Logger.LogDebug("CMController.SendPostRequest(): sent " + ix.ToString() + " of " + b.Length.ToString());
                }
            }
            finally
            {
                _uploadInProgress = false;
            }
            return true;
        }

        /// <summary>
        /// Rewrites a device page for local display and pulls out side data. Stylesheets named in
        /// link tags come from the CSS cache, cookies from Set-Cookie lines, and script tags get
        /// their cached script inlined. Image references are pointed at the temp folder, and meta
        /// refresh tags are removed but reported through refreshInterval, -1 when none, and
        /// refreshURL.
        /// </summary>
        public void ProcessResponse(ref string response, out string stylesheet, out int refreshInterval, out string refreshURL)
        {
            stylesheet = "";
            refreshInterval = -1;
            refreshURL = "";

            // Text from every matching stylesheet is appended to stylesheet in page order; the
            // link tags themselves are left in the page.
            foreach (Match m in Regex.Matches(response, "<link\\s*href=\\s*(\"?)(?'css'(\\w+\\.css))(\"?)\\s*rel=\"stylesheet\"", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                    stylesheet += _cssCache[m.Groups["css"].Value];
            }
            // Cookies are read before the HTTP header is stripped at the end, since Set-Cookie
            // lines live in that header; a repeated key keeps the last value.
            foreach (Match m in Regex.Matches(response, "Set-Cookie:(\\s*)(?'key'\\w+)\\s*=\\s*(?'value'[\\(\\)\\w]+)"))
            {
                if (m.Success)
                    _cookies[m.Groups["key"].Value] = m.Groups["value"].Value;
            }
            // Two patterns cover both attribute orders of a script tag; the tag is replaced by an
            // inline opening tag followed by the cached script, and is left unchanged when the
            // cache returns nothing.
            foreach (Match m in
                Regex.Matches(response, 
                    "<script\\s*src=\\s*(\"?)(?'js'(\\w+\\.js))(\"?)\\s*type=\"text/javascript\"\\s*>", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    string jscript = _jsCache[m.Groups["js"].Value];
                    if (!String.IsNullOrEmpty(jscript))
                        response = response.Replace(m.Groups[0].Value, "<script type=\"text/javascript\">" + jscript);
                }
            }
            foreach (Match m in
                Regex.Matches(response,
                    "<script\\s*type=\"text/javascript\"\\s*src=\\s*(\"?)(?'js'(\\w+\\.js))(\"?)\\s*>", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    string jscript = _jsCache[m.Groups["js"].Value];
                    if (!String.IsNullOrEmpty(jscript))
                    {
                        response = response.Replace(m.Groups[0].Value, "<script type=\"text/javascript\">" + jscript);
                        if (this.HTTPLogEnabled)
                            Logger.LogDebug("CMController.ProcessResponse(): JavaScript inlined, response now: " + response);
                    }
                }
            }
            // Local images are expected as files of the same name in the temp folder; dynamic="1"
            // swaps in a fresh name derived from a new temp file, while alt keeps the original
            // name.
            foreach (Match m in
                Regex.Matches(response,
                    "<img\\s*src=\\s*(\"?)(?'png'(\\w+\\.png))(\"?)\\s*(dynamic=\"(?'dynamic'\\d)\")?", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    string png = m.Groups["png"].Value;
                    if (!String.IsNullOrEmpty(m.Groups["dynamic"].Value) && m.Groups["dynamic"].Value == "1")
                        png = Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".png";
                    response = response.Replace(m.Groups[0].Value, "<img alt=\"" + m.Groups["png"].Value + "\" src=\"file:///" + Utility.URLEncode.Encode(Path.GetTempPath()) + png + "\"");
                    if (this.HTTPLogEnabled)
                        Logger.LogDebug("CMController.ProcessResponse(): PNG image path replaced, response now: " + response);
                }
            }
            // Matches the image tag built inside page script with the '+id+' and '+percentage+'
            // concatenations, keeping those pieces while pointing src at the temp folder.
            foreach (Match m in
                Regex.Matches(response,
                    "<img\\s*id=\"'\\+id\\+'\"\\s*src=\\s*\"(?'png'(\\w+\\.png))\"\\s*alt=\"'\\+percentage\\+'%\"", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    string png = m.Groups["png"].Value;
                    response = response.Replace(m.Groups[0].Value, "<img id=\"'+id+'\" alt=\"" + m.Groups["png"].Value + "\" src=\"file:///" + Utility.URLEncode.Encode(Path.GetTempPath()) + png + "\"");
                    if (this.HTTPLogEnabled)
                        Logger.LogDebug("CMController.ProcessResponse(): PNG image path replaced, response now: " + response);
                }
            }
            // CSS url(...) references to PNG files are redirected to the temp folder in the same
            // way.
            foreach (Match m in
                Regex.Matches(response,
                    "url\\((?'png'(\\w+\\.png))\\)", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    string png = m.Groups["png"].Value;
                    response = response.Replace(m.Groups[0].Value, "url(file:///" + Utility.URLEncode.Encode(Path.GetTempPath()) + png + ")");
                    if (this.HTTPLogEnabled)
                        Logger.LogDebug("CMController.ProcessResponse(): PNG image path replaced, response now: " + response);
                }
            }
            // Two patterns cover both attribute orders of a meta refresh; "10;url=status.html"
            // gives 10 and "status.html", and the tag is neutralised so the view alone decides
            // when to refresh.
            foreach (Match m in
                Regex.Matches(response,
                    "<meta\\s+content=\"(?'time'(\\d+))(;url=(?'url'([^\\\"]+)))?\"\\s+http-equiv=\"refresh\"", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    refreshInterval = Convert.ToInt32(m.Groups["time"].Value);
                    refreshURL = m.Groups["url"].Value;
                    response = response.Replace(m.Groups[0].Value, "<meta content=\"\" name=\"ignore\"");
                }
            }
            foreach (Match m in
                Regex.Matches(response,
                    "<meta\\s+http-equiv=\"refresh\"\\s+content=\"(?'time'(\\d+))(;url=(?'url'([^\\\"]+)))?\"", RegexOptions.IgnoreCase))
            {
                if (m.Success)
                {
                    refreshInterval = Convert.ToInt32(m.Groups["time"].Value);
                    refreshURL = m.Groups["url"].Value;
                    response = response.Replace(m.Groups[0].Value, "<meta content=\"\" name=\"ignore\"");
                }
            }
            // A history.go(-1) link is replaced with an explicit jump to the previous view history
            // entry, adding its stored query string when one exists; at least two entries are
            // needed.
            if (response.Contains("javascript:history.go(-1)") && View.History.Count > 1)
            {
                string url = "javascript:window.location='" + View.History[View.History.Count - 2].Item1;
                if (!String.IsNullOrEmpty(View.History[View.History.Count - 2].Item3))
                    url += "?" + View.History[View.History.Count - 2].Item3;
                url += "'";
                response = response.Replace("javascript:history.go(-1)", url);
            }
            // A raw response still carrying its HTTP header has everything up to the first blank
            // line, written as "\n\n", removed.
            if (response.StartsWith("HTTP"))
            {
                int ix = response.IndexOf("\n\n");
                response = response.Remove(0, ix + 2);
            }
        }

        public void OpenSite(SiteID siteID, string deviceName)
        {
            Model.OpenSite(null, siteID, deviceName);
        }       

        public void ConfigureQuickConnect(int serialPort, int baudRate)
        {
            Model.ConfigureQuickConnect(serialPort, baudRate);
        }

        public void ConfigureQuickConnect(string tcpAddress, ushort port)
        {
            Model.ConfigureQuickConnect(tcpAddress, port);
        }

        public void Close()
        {
            this.Logout();
            Model.Close(null);
        }

        /// <summary>
        /// Used as the response progress handler for file downloads, passing the packet count to
        /// the view.
        /// </summary>
        public void DDPProgress(int packeCount)
        {
            View.SetFileProgress(packeCount);
        }

        /// <summary>
        /// Handles URLs under /file ending in .ddp or .ddz; any other URL returns false untouched.
        /// It downloads the file, drops the header and saves it in the temp folder, gunzipping a
        /// .ddz into a .ddp of the same base name. It then imports the .ddp into the model and
        /// returns true, or false when nothing was received.
        /// </summary>
        public bool ProcessDDPorDDZRequest(string url)
        {
            Match m = Regex.Match(url, "/file(\\S*)/(?'ddp'(\\w+\\.ddp))", RegexOptions.IgnoreCase);
            Match m2 = Regex.Match(url, "/file(\\S*)/(?'ddz'(\\w+\\.ddz))", RegexOptions.IgnoreCase);
            if (!m.Success && !m2.Success)
                return false;
            byte[] response = null;
            // Timing logs are controlled by the "SigMessageTiming" setting and report download and
            // import durations in milliseconds.
            bool timing = Registry.GetLogEnabled("SigMessageTiming");
            if (timing)
                Logger.LogDebug(String.Format("CMController.ProcessDDPorDDZRequest(): {0} requested",
                    m.Success ? m.Groups["ddp"].Value : m2.Groups["ddz"].Value));
            DateTime d1 = DateTime.Now;
            GetRequest(url, new ResponseProgressHandler(DDPProgress), out response);
            if (timing)
            {
                DateTime d2 = DateTime.Now;
                Logger.LogDebug(String.Format("CMController.ProcessDDPorDDZRequest(): {0} received in {1} ms",
                    m.Success ? m.Groups["ddp"].Value : m2.Groups["ddz"].Value,
                    (d2 - d1).TotalMilliseconds));
            }
            if (response == null)
                return false;
            // Drops the response header by cutting after the first "\n\n"; when no blank line is
            // found the whole response is kept.
            int i;
            for (i = 0; i < response.Length - 1; i++)
            {
                if (response[i] == '\n' && response[i + 1] == '\n')
                {
                    byte[] bx = new byte[response.Length - i - 2];
                    Array.Copy(response, i + 2, bx, 0, bx.Length);
                    response = bx;
                    break;
                }
            }
            View.SetFileProgress(-1);
            string ddp;
            if (m.Success)
            {
                ddp = Path.Combine(Path.GetTempPath(), m.Groups["ddp"].Value);
                File.WriteAllBytes(ddp, response);
            }
            else
            {
                string ddz = Path.Combine(Path.GetTempPath(), m2.Groups["ddz"].Value);
                File.WriteAllBytes(ddz, response);
                ddp = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(ddz) + ".ddp");
                byte[] data = new byte[4096];
                using (Stream inStream = new MemoryStream(response))
                using (GZipInputStream gzipData = new GZipInputStream(inStream))
                using (FileStream ddpFile = File.Create(ddp))
                {
                    StreamUtils.Copy(gzipData, ddpFile, data);
                }
            }
            try
            {
                // While this flag is set, inactivity timeouts are deferred; the finally block
                // clears it and runs any deferred timeout so the link still closes after a long
                // import.
                _importInProgress = true;
                if (_ipd != null)
                    _ipd.Dispose();
                _ipd = View.GraphicalView ? new ImportProgressDlg() : null;
                DateTime dt;
                DateTime t1, t2;
                t1 = DateTime.Now;
                Model.Import(ddp, _ipd, out dt);
                t2 = DateTime.Now;
                if (timing)
                    Logger.LogDebug(String.Format("CMController.ProcessDDPorDDZRequest(): {0} imported in {1} ms",
                        m.Success ? m.Groups["ddp"].Value : m2.Groups["ddz"].Value,
                        (t2 - t1).TotalMilliseconds));
                // Import returns DateTime(0) when it reports no interrogation time; otherwise that
                // time is saved on the model and the site is updated.
                if (dt != new DateTime(0))
                {
                    Model.DeviceLastInterrogationTime = dt;
                    Model.UpdateSite(null);
                }
            }
            finally
            {
                _importInProgress = false;
                if (_inactivityTimeoutPending)
                    OnInactivity();
            }
            return true;
        }

        /// <summary>
        /// Handles /file:NAME.cln URLs: downloads the file, drops the header and saves it by name
        /// in the temp folder, showing progress while it downloads.
        /// </summary>
        public bool ProcessCLNRequest(string url)
        {
            Match m = Regex.Match(url, "/file:(?'cln'(\\w+\\.cln))", RegexOptions.IgnoreCase);
            if (!m.Success)
                return false;
            byte[] response = null;
            GetRequest(url, new ResponseProgressHandler(DDPProgress), out response);
            View.SetFileProgress(-1);
            if (response == null)
                return false;
            int i;
            for (i = 0; i < response.Length - 1; i++)
            {
                if (response[i] == '\n' && response[i + 1] == '\n')
                {
                    byte[] bx = new byte[response.Length - i - 2];
                    Array.Copy(response, i + 2, bx, 0, bx.Length);
                    response = bx;
                    break;
                }
            }
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), m.Groups["cln"].Value), response);
            return true;
        }

        /// <summary>
        /// Handles /file:N:/NAME.tgz URLs with a single attempt: MessageRetry is set to 0 for the
        /// download and restored in finally, even if the request throws.
        /// </summary>
        public bool ProcessTGZRequest(string url)
        {
            Match m = Regex.Match(url, "/file:\\d+:/(?'tgz'(\\w+\\.tgz))", RegexOptions.IgnoreCase);
            if (!m.Success)
                return false;
            byte[] response = null;
            int mr = this.MessageRetry;
            try
            {
                this.MessageRetry = 0;
                GetRequest(url, new ResponseProgressHandler(DDPProgress), out response);
            }
            finally
            {
                this.MessageRetry = mr;
                View.SetFileProgress(-1);
            }
            if (response == null)
                return false;
            int i;
            for (i = 0; i < response.Length - 1; i++)
            {
                if (response[i] == '\n' && response[i + 1] == '\n')
                {
                    byte[] bx = new byte[response.Length - i - 2];
                    Array.Copy(response, i + 2, bx, 0, bx.Length);
                    response = bx;
                    break;
                }
            }
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), m.Groups["tgz"].Value), response);
            return true;
        }

        /// <summary>
        /// Reads time.html, whose body holds a count of seconds, and adds it to the fixed base date
        /// coded here. DateTime.MinValue means not connected or failed, including a body with no
        /// digits, where the empty match fails to convert.
        /// </summary>
        public DateTime GetDeviceTime()
        {
            if (_cmp == null)
                return DateTime.MinValue;
            try
            {
                string response;
                if (!GetRequest("time.html", null, out response))
                    return DateTime.MinValue;
                Match m = Regex.Match(response, "<body>(?'time'(\\d+))</body>", RegexOptions.IgnoreCase);
                return new DateTime(1977, 1, 1).AddSeconds(Convert.ToInt64(m.Groups["time"].Value));
            }
            catch (Exception ex)
            {
                Logger.LogError("CMController.GetDeviceTime(): " + ex.ToString());
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Fired by the protocol's inactivity event. During an import or upload it only records a
        /// pending timeout; otherwise it clears the flags, logs out and disconnects.
        /// </summary>
        private void OnInactivity()
        {
            if (_importInProgress || _uploadInProgress)
            {
                if (this.HTTPLogEnabled)
                    Logger.LogDebug("CMController.OnInactivity(): invoked - ignored due to import or firmware update in progress");
                _inactivityTimeoutPending = true;
                return;
            }
            if (this.HTTPLogEnabled)
                Logger.LogDebug("CMController.OnInactivity(): invoked");
            _uploadInProgress = false;
            _inactivityTimeoutPending = false;
            this.Logout();
            this.Disconnect();
        }

        /// <summary>
        /// Queues two commands instead of calling the device directly: a form save that sets the
        /// device clock from the local year, month, day, hour and minute, then a read of the device
        /// time. The button is disabled first.
        /// </summary>
        public void SynchDeviceTime()
        {
            try
            {
                this.View.EnableSynchDeviceTimeButton(false);
                DateTime dt = DateTime.Now;
                string reqString = "YR=" + dt.Year.ToString() +
                    "&MO=" + dt.Month.ToString() +
                    "&DY=" + dt.Day.ToString() +
                    "&HR=" + dt.Hour.ToString() +
                    "&MI=" + dt.Minute.ToString() +
                    "&title=Set+Clock&function=set_clock&next_url=site_setup.html";
                this.Commands.Add(new Command_Navigate(this.Model, this.View, this, "generic_save.html", true, reqString));
                this.Commands.Add(new Command_GetDeviceTime(this.Model, this.View, this));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Each interrogation clears pending commands and stops page refresh before queuing, so the
        /// new interrogation is the only queued work.
        /// </summary>
        public void InterrogateAllData()
        {
            this.Commands.Clear();
            this.View.CancelRefresh();
            this.Commands.Add(new Command_InterrogateAllData(this.Model, this.View, this, null));
        }

        public void InterrogateDateRange(DateTime startDate, DateTime endDate)
        {
            this.Commands.Clear();
            this.View.CancelRefresh();
            this.Commands.Add(new Command_InterrogateDateRange(this.Model, this.View, this, startDate, endDate, null));
        }

        public void InterrogateSinceDate(DateTime startDate)
        {
            this.Commands.Clear();
            this.View.CancelRefresh();
            this.Commands.Add(new Command_InterrogateSinceDate(this.Model, this.View, this, startDate, null));
        }

        public void InterrogateSinceLast(string password)
        {
            this.Commands.Clear();
            this.View.CancelRefresh();
            this.Commands.Add(new Command_InterrogateSinceLast(this.Model, this.View, this, password));
        }

        /// <summary>
        /// The queue is not cleared here, so logout runs after any commands already queued.
        /// </summary>
        public void DoLogout()
        {
            this.View.CancelRefresh();
            this.Commands.Add(new Command_Logout(this.Model, this.View, this));
        }

        /// <summary>
        /// Like the interrogation methods, drops queued work and stops refresh before queuing the
        /// SD card retrieval.
        /// </summary>
        public void RetrieveSDCard()
        {
            this.Commands.Clear();
            this.View.CancelRefresh();
            this.Commands.Add(new Command_RetrieveSDCard(this.Model, this.View, this));
        }
    }
}
