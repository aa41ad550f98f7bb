/*
 * Drives an embedded web browser as the display for a connected device. Each browser navigation is
 * intercepted and turned into a navigate command on the controller's queue. The page is fetched
 * from the device through the controller, and the processed response is written into the browser
 * as document text. Navigate sends a GET, a form POST or a file post, then FinishNavigate lets the
 * controller process the response, arms a one-shot refresh timer when one is asked for, and shows
 * the result. The Navigating handler cancels every navigation except those opened by
 * SetHTMLContent through the _allowNavigate flag, which Navigated clears again. After a load,
 * DocumentCompleted injects the stored stylesheet, fetches device images into the local files the
 * page points at, and attaches a SubmitHandler whose selected button is appended to the next form
 * query.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;
using System.IO;

using NodeTalk2;
using LorsaNor;

using System.Runtime.InteropServices.ComTypes;

using Utility;
using ConfigManagementLib;

namespace CMLib
{
    /// <summary>
    /// Summary description for CMView.
    /// </summary>
    public partial class CMView : IDisposable
    {
        #region membervariables
        /// <summary >
        /// The Model is the hawk model
        /// </summary>
        private CMModel Model { get; set; }
        /// <summary >
        /// The controller is the main controller
        /// </summary>
        private CMController Controller { get; set; }

        /// <summary>
        /// determines whether the UI will display a list view or tab view
        /// </summary>
        public bool GraphicalView { get; set; }

        #region Hawk UI members
        /// <summary>
        /// Busy indicator animated by _progressBarTimer; the constructor sets its range to 0..10.
        /// </summary>
        ProgressBar _progressBar = null;

        /// <summary>
        /// Shows the device clock; SetDeviceTime turns it red when it is an hour or more off the
        /// local clock.
        /// </summary>
        Label _cmsDeviceTime = null;
        Label _cmsComputerTime = null;
        Button _cmsSychDeviceTimeButton = null;
        /// <summary>
        /// Enabled only while the controller is connected; see EnableControls.
        /// </summary>
        Button _cmpInterrogate = null;
        Button _cmpHome = null;
        Button _cmConnect = null;

        /// <summary>
        /// These reflect and gate the connection type: EnableControls checks one of them and
        /// enables either the COM port and baud rate boxes or the TCP address box.
        /// </summary>
        RadioButton _cmdRadioDirect = null;
        RadioButton _cmdRadioTCP = null;

        ComboBox _cmdComboBaudRate = null;
        ComboBox _cmdComboCOMPort = null;
        
        TextBox _cmdTextTCPAddress = null;

        /// <summary>
        /// Display surface for every page: SetHTMLContent writes into it, and it is the
        /// SynchronizingObject of the refresh timer.
        /// </summary>
        CMWebBrowser _webBrowser = null;

        Label _fileProgressLabel = null;
        Label _fileProgressPercent = null;
        /// <summary>
        /// Hidden at construction and shown by SetFileProgress only while a packet count is being
        /// reported.
        /// </summary>
        Label _packetCount = null;

        ProgressBar _fileProgressBar = null;


        /// <summary>
        /// Ticks every 250 ms once started. Because SynchronizingObject is null, Elapsed runs on a
        /// thread-pool thread, so ticks reach the bar through DoControlAction.
        /// </summary>
        System.Timers.Timer _progressBarTimer = new System.Timers.Timer();
        #endregion
        #region HMT Datalogger Members
        #endregion
        #region watchdog variables
        /// <summary>
        /// One-shot timer that re-fetches a page after the interval a response asked for.
        /// ProcessRefresh creates it. CancelRefresh, its own Elapsed handler or Dispose destroys
        /// it, each under _refreshTimerLock.
        /// </summary>
        TaggedTimer _refreshTimer = null;
        object _refreshTimerLock = new object();
        #endregion

        /// <summary>
        /// Recent navigations as (url, isForm, queryString); Navigate caps it at 11 entries and the
        /// TGZ branch reads back into it.
        /// </summary>
        public List<Tuple<string, bool, string>> History { get; private set; }
        #region navigation
        /// <summary>
        /// Last page handed to FinishNavigate, recorded before its response is processed.
        /// </summary>
        public string CurrentURL { get; private set; }
        public string CurrentQueryString { get; private set; }
        public bool CurrentIsForm { get; private set; }
        #endregion
        #endregion

        #region construction/destruction

        /// <summary>
        /// Stores the collaborators and controls and subscribes to no control events. Control
        /// arguments may be null, because the helpers below check a control for null before
        /// touching it.
        /// </summary>
        public CMView(
            CMModel model, 
            CMController controller, 
            CMWebBrowser webBrowser, 
            ProgressBar progressBar, 
            Label cmsDeviceTime, 
            Label cmsComputerTime, 
            Button cmsSychDeviceTimeButton,

            Button cmpInterrogate, 
            Button cmpHome, 
            Button cmConnect,

            RadioButton cmdRadioDirect,
            RadioButton cmdRadioTCP,

            ComboBox cmdComboBaudRate,
            ComboBox cmdComboCOMPort,
            
            TextBox cmdTextTCPAddress,

            Label fileProgressLabel,
            ProgressBar fileProgressBar,
            Label fileProgressPercent,
            Label packetCount)
        {
            Model = model;
            Controller = controller;
            GraphicalView = true;

            _webBrowser = webBrowser;
            _progressBar = progressBar;

            _cmsDeviceTime = cmsDeviceTime;
            _cmsComputerTime = cmsComputerTime;
            _cmsSychDeviceTimeButton = cmsSychDeviceTimeButton;

            _cmpInterrogate = cmpInterrogate;
            _cmpHome = cmpHome;
            _cmConnect = cmConnect;

            _cmdRadioDirect = cmdRadioDirect;
            _cmdRadioTCP = cmdRadioTCP;

            _cmdComboBaudRate = cmdComboBaudRate;
            _cmdComboCOMPort = cmdComboCOMPort;

            _cmdTextTCPAddress = cmdTextTCPAddress;

            _fileProgressLabel = fileProgressLabel;
            _fileProgressBar = fileProgressBar;
            _fileProgressPercent = fileProgressPercent;
            _packetCount = packetCount;

            if (progressBar != null)
            {
                // With Maximum 10, ProgressBarTick cycles Value through 0..9, one step per 250 ms
                // tick, so a full sweep takes 2.5 s.
                progressBar.Minimum = 0;
                progressBar.Maximum = 10;
            }

            if (_packetCount != null)
            {
                _packetCount.Visible = false;
            }

            History = new List<Tuple<string, bool, string>>();

            _progressBarTimer.Interval = 250;
            _progressBarTimer.Elapsed += ProgressBarTimerElapsed;
            _progressBarTimer.SynchronizingObject = null;

            CurrentIsForm = false;
            CurrentURL = "";
            CurrentQueryString = "";

            // No navigation is in progress until Navigate sets this; RefreshTimerElapsed checks it
            // before queuing a refresh.
            NavigateActive = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the timers and the submit handler only when called from Dispose(); the
        /// finalizer path, with disposing false, releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_progressBarTimer != null)
                {
                    _progressBarTimer.Stop();
                    _progressBarTimer.Dispose();
                    // Nulling the field lets ProgressBarTimerElapsed return quietly if a tick is
                    // still delivered after disposal.
                    _progressBarTimer = null;
                }

                // Leaves the bar empty after the timer stops; if this call is off the UI thread,
                // the reset runs later through BeginInvoke.
                ProgressBarReset();

                if (_submitHandler != null)
                {
                    _submitHandler.Dispose();
                    _submitHandler = null;
                }

                // Same lock as ProcessRefresh, CancelRefresh and the timer's own handler, so the
                // timer is not created or torn down concurrently with this.
                lock (_refreshTimerLock)
                {
                    if (_refreshTimer != null)
                    {
                        _refreshTimer.Stop();
                        _refreshTimer.Dispose();
                        _refreshTimer = null;
                    }
                }
            }
        }

        ~CMView()
        {
            Dispose(false);
        }
        #endregion
        #region hawk UI methods

        /// <summary>
        /// Runs a on the control's UI thread. From another thread it is queued with BeginInvoke and
        /// this returns before it runs, so callers cannot expect the change to be visible on
        /// return. A null control makes the call a no-op.
        /// </summary>
        private void DoControlAction(Control control, Action a)
        {
            if(control == null) { return; }
            if (control.InvokeRequired)
            {
                control.BeginInvoke((MethodInvoker)delegate() { a(); });
            }
            else
            {
                a();
            }
        }

        private void SetLabelText(Label label, string text)
        {
            DoControlAction(label, () => { if (label != null) { label.Text = text; } });
        }

        private void SetLabelColor(Label label, Color color)
        {
            DoControlAction(label, () => { if (label != null) { label.ForeColor = color; } });
        }
        
        private void EnableControl(Control control, bool enable)
        {
            DoControlAction(control, () => { if (control != null) { control.Enabled = enable; } });
        }

        private void CheckRadioButton(RadioButton control, bool enable)
        {
            DoControlAction(control, () => { if (control != null) { control.Checked = enable; } });
        }

        /// <summary>
        /// Advances the bar one step and wraps to 0 at Maximum: with Maximum 10, Value goes 8, 9,
        /// 0. DoEvents pumps pending messages so the repaint shows even while the UI thread is
        /// busy.
        /// </summary>
        private void ProgressBarTick()
        {
            if (_progressBar != null)
            {
                DoControlAction(_progressBar, () =>
                    {
                        _progressBar.Value = (_progressBar.Value + 1) % _progressBar.Maximum;
                        _progressBar.Refresh();
                        Application.DoEvents();
                    });
            }
        }

        /// <summary>
        /// Empties the bar; called when the last StopProgressBar balances the starts, and from
        /// Dispose.
        /// </summary>
        private void ProgressBarReset()
        {
            if (_progressBar != null)
            {
                DoControlAction(_progressBar, () =>
                    {
                        _progressBar.Value = 0;
                        _progressBar.Refresh();
                        Application.DoEvents();
                    });
            }
        }

        /// <summary>
        /// Thread-pool callback. The null check returns once Dispose has torn the timer down, and
        /// any exception from a tick is swallowed so it cannot escape the timer thread.
        /// </summary>
        private void ProgressBarTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (_progressBarTimer == null)
                {
                    return;
                }
                ProgressBarTick();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A packetCount of -1 hides the counter label. Any other value, zero included, shows it
        /// with that number, e.g. 42 shows "42".
        /// </summary>
        public void SetFileProgress(int packetCount)
        {
            if (packetCount == -1)
            {
                DoControlAction(_packetCount, () =>
                    {
                        if (_packetCount != null)
                        {
                            _packetCount.Visible = false;
                            Application.DoEvents();
                        }
                    });
            }
            else
            {
                DoControlAction(_packetCount, () =>
                    {
                        if (_packetCount != null)
                        {
                            _packetCount.Visible = true;
                            _packetCount.Text = packetCount.ToString();
                            Application.DoEvents();
                        }
                    });
            }
        }

        /// <summary>
        /// Empty: a tab change is not cancelled here.
        /// </summary>
        public void TabControlSelecting(TabControlCancelEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes each managed control's state from the controller and the two button flags, so
        /// it must run again whenever the connection, the login state or those flags change;
        /// EnableSynchDeviceTimeButton and EnableHomeButton call it.
        /// </summary>
        public void EnableControls()
        {
            EnableControl(_cmsSychDeviceTimeButton, _synchDeviceTimeButtonIsEnabled && Controller.IsLoggedIn);
            EnableControl(_cmpInterrogate, Controller.IsConnected);
            EnableControl(_cmpHome, _homeButtonIsEnabled && Controller.IsConnected);
            // Connect stays enabled in every state.
            EnableControl(_cmConnect, true);

            // A direct link enables the serial settings; any other port type is treated as TCP and
            // enables only the address box.
            if (Controller.Model.CommPortType == LorsaNor.ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT)
            {
                CheckRadioButton(_cmdRadioDirect, true);
                CheckRadioButton(_cmdRadioTCP, false);

                EnableControl(_cmdComboCOMPort, true);
                EnableControl(_cmdComboBaudRate, true);
                
                EnableControl(_cmdTextTCPAddress, false);
            }
            else
            {
                CheckRadioButton(_cmdRadioDirect, false);
                CheckRadioButton(_cmdRadioTCP, true);

                EnableControl(_cmdComboCOMPort, false);
                EnableControl(_cmdComboBaudRate, false);

                EnableControl(_cmdTextTCPAddress, true);
            }
        }

        /// <summary>
        /// Shows the device clock and flags drift: red when it differs from DateTime.Now by an hour
        /// or more in either direction. For example, 90 minutes ahead gives 1.5 hours and red, and
        /// 59 minutes gives black.
        /// </summary>
        public void SetDeviceTime(DateTime deviceTime)
        {
            SetLabelText(_cmsDeviceTime, deviceTime.ToString());
            SetLabelColor(_cmsDeviceTime, Math.Abs((deviceTime - DateTime.Now).TotalHours) >= 1 ? Color.Red : Color.Black);
        }

        /// <summary>
        /// Counts outstanding StartProgressBar calls so nested busy periods share one animation.
        /// </summary>
        private int _progressBarRefCount = 0;

        /// <summary>
        /// Only the 0 to 1 transition starts the timer. Start, Start, Stop leaves the count at 1
        /// and the bar running, and only the second Stop halts it.
        /// </summary>
        public void StartProgressBar()
        {
            if (_progressBarRefCount++ == 0)
            {
                _progressBarTimer.Start();
            }
        }

        /// <summary>
        /// Only the transition back to 0 stops the timer and resets the bar, so each Start must be
        /// paired with exactly one Stop.
        /// </summary>
        public void StopProgressBar()
        {
            if (--_progressBarRefCount == 0)
            {
                _progressBarTimer.Stop();
                ProgressBarReset();
            }
        }

        /// <summary>
        /// Caller-set gate, combined with the login state in EnableControls; setting it re-applies
        /// all control states at once.
        /// </summary>
        private bool _synchDeviceTimeButtonIsEnabled = true;
        public void EnableSynchDeviceTimeButton(bool enable)
        {
            _synchDeviceTimeButtonIsEnabled = enable;
            EnableControls();
        }

        /// <summary>
        /// Caller-set gate for the home button, combined with IsConnected in EnableControls.
        /// </summary>
        private bool _homeButtonIsEnabled = true;
        public void EnableHomeButton(bool enable)
        {
            _homeButtonIsEnabled = enable;
            EnableControls();
        }
        #endregion

        #region navigation handlers
        /// <summary>
        /// Runs when a refresh interval has passed, marshalled through the browser, which is the
        /// timer's SynchronizingObject. It queues a navigate to the stored page only when the
        /// command queue is empty and no Navigate is running. Otherwise the refresh is skipped.
        /// </summary>
        private void RefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The tag set in ProcessRefresh carries the page to re-fetch.
                RefreshTimerState state = ((TaggedTimer) sender).Tag as RefreshTimerState;

                // Stops without queuing when the controller or its command list is missing; the
                // finally block still tears the timer down.
                if (Controller == null) { return; }
                if (Controller.HTTPLogEnabled)
                {
                    Logger.LogDebug("CMView.RefreshTimerElapsed(): url=\"" + state.URL + "\"");
                }
                if (Controller.Commands == null) { return; }
                if (Controller.Commands.Count == 0)
                {
                    if (NavigateActive == false)
                    {
                        Controller.Commands.Add(new Command_Navigate(Model, this, Controller, state.URL, state.IsForm, state.QueryString));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMView.RefreshTimerElapsed(): " + ex);
            }
            finally
            {
                // The timer is one-shot, so it is destroyed here even when nothing was queued; the
                // next processed response arms a new one.
                lock (_refreshTimerLock)
                {
                    if (_refreshTimer != null)
                    {
                        if (Controller.HTTPLogEnabled)
                        {
                            Logger.LogError("CMView.RefreshTimerElapsed(): destroying the timer");
                        }

                        _refreshTimer.Stop();
                        _refreshTimer.Dispose();
                        _refreshTimer = null;
                    }
                }
            }
        }

        /// <summary>
        /// sets a time to fetch a new page after the refresh interval
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isForm"></param>
        /// <param name="queryString"></param>
        /// <param name="refreshInterval"></param>
        private void ProcessRefresh(string url, bool isForm, string queryString, int refreshInterval)
        {
            try
            {
                // No timer is armed while disconnected.
                if (Controller.IsConnected == false)
                {
                    return;
                }

                // A refresh always re-fetches with a plain GET and an empty query string, whatever
                // the original request was, so a refreshed form page is not posted again.
                isForm = false;
                queryString = "";

                if (Controller.HTTPLogEnabled)
                {
                    Logger.LogDebug("CMView.ProcessRefresh(): url=\"" + url + "\"  refreshInterval=" + refreshInterval.ToString());
                }

                // When the major revision is at most 1 and the minor at most 18, a refresh of the
                // sensor configuration page with a function parameter is dropped. For example,
                // 1.18 drops it, while 1.19 and 0.19 do not.
                if (Model.DeviceMajorSoftwareRev <= 1 && Model.DeviceMinorSoftwareRev <= 18)
                {
                    if (Model.DeviceMajorSoftwareRev < 10 && url.StartsWith("sensor_configuration.html?function=sensor_configuration&"))  
                    {
                        if (Controller.HTTPLogEnabled)
                        {
                            Logger.LogDebug("CMView.ProcessRefresh(): sensor configuration dropdown - ignoring refresh");
                        }
                        return; // ignore this refresh
                    }
                }

                // A negative interval means no refresh; FinishNavigate starts the value at -1
                // before the controller sets it.
                if (refreshInterval < 0)
                {
                    return;
                }

                lock (_refreshTimerLock)
                {
                    // Replaces the field with a fresh one-shot timer; with the browser as
                    // SynchronizingObject, Elapsed is delivered through the browser's thread.
                    _refreshTimer = new TaggedTimer();
                    _refreshTimer.Elapsed += RefreshTimerElapsed;
                    _refreshTimer.SynchronizingObject = _webBrowser;
                    _refreshTimer.AutoReset = false;
                    // Seconds become milliseconds plus half a second: an interval of 5 fires after
                    // 5500 ms, and 0 after 500 ms.
                    _refreshTimer.Interval = refreshInterval * 1000 + 500;

                    if (Controller.HTTPLogEnabled)
                    {
                        Logger.LogDebug("CMView.ProcessRefresh(): setting the timer for " + _refreshTimer.Interval.ToString() + " ms");
                    }

                    _refreshTimer.Tag = new RefreshTimerState(url, isForm, queryString);
                    _refreshTimer.Start();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("CMView.ProcessRefresh(): " + e);
            }
        }

        /// <summary>
        /// cancels a pending navigate if there is one
        /// </summary>
        public void CancelRefresh()
        {    
            // Called from the Navigating handler before a navigate is queued, so an armed refresh
            // cannot pull the browser back to the old page. When no timer exists it does nothing.
            try
            {
                lock (_refreshTimerLock)
                {
                    if (_refreshTimer != null)
                    {
                        if (Controller.HTTPLogEnabled)
                        {
                            Logger.LogDebug("CMView.CancelRefresh(): destroying the timer");
                        }

                        _refreshTimer.Stop();
                        _refreshTimer.Dispose();
                        _refreshTimer = null;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("CMView.CancelRefresh(): cannot destroy the timer: " + e);
            }
        }

        /// <summary>
        /// finish a navigate in response to user action or refresh timer expiration
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isForm"></param>
        /// <param name="queryString"></param>
        /// <remarks>
        /// reset responses are checked for a refresh redirect url, and if any added to the queue
        /// results from the page are interpreted next
        /// </remarks>
        public void FinishNavigate(string url, bool isForm, string queryString, ref string response, out string stylesheet, out int refreshInterval, out string refreshURL)
        {
            // Outputs get their defaults first, so every return path, early or by exception,
            // leaves them defined: no stylesheet, interval -1 for no refresh, no redirect.
            refreshURL = "";
            refreshInterval = -1;
            stylesheet = "";

            try
            {
                // If other commands are queued, this response is dropped: nothing is shown, no
                // refresh is armed, and the current page fields stay unchanged.
                if (Controller.Commands.Count != 0) { return; }

                if (Controller.HTTPLogEnabled)
                {
                    Logger.LogDebug("CMView.FinishNavigate(): url=\"" + url + "\"  isForm=" + isForm.ToString() + "  queryString=\"" + queryString + "\"");
                }

                // These are set before the response is processed, so they hold the new page even
                // if processing throws.
                CurrentURL = url;
                CurrentIsForm = isForm;
                CurrentQueryString = queryString;

                Controller.ProcessResponse(ref response, out stylesheet, out refreshInterval, out refreshURL);

                // A redirect URL from the response takes precedence for the refresh; a refreshURL
                // of status.html re-fetches status.html rather than url. The timer is armed before
                // the content is shown.
                ProcessRefresh((string.IsNullOrEmpty(refreshURL) == false) ? refreshURL : url, isForm, queryString, refreshInterval);

                SetHTMLContent(response, stylesheet);
            }
            catch (Exception e)
            {
                Logger.LogError("CMView.FinishNavigate(): " + e);
            }
        }
        #endregion
        #region navigation
        // Parses a query string into a dictionary where the left hand side of the '=' is the key and the right hand side is the value
        private Dictionary<string, string> ParseQueryString(string queryString)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            string[] split = queryString.Split(new char[] { '&' });
            foreach (string r in split)
            {
                // Pairs that do not split into exactly two parts are dropped: "flag" and "a=b=c"
                // are both ignored, and an empty query string yields an empty dictionary.
                string[] q = r.Split(new char[] { '=' });
                try
                {
                    if (q.Length == 2)
                    {
                        // Only lower-case %3a and %5c are decoded, so "path=C%3a%5clog" gives the
                        // value C:\log. A repeated key makes Add throw; that is logged and the
                        // first value is kept.
                        data.Add(q[0], q[1].Replace("%3a", ":").Replace("%5c", @"\"));
                    }
                }
                catch (Exception ee)
                {
                    Logger.LogError(ee);
                }
            }
            return data;
        }

        /// <summary>
        /// boolean lock between navigate and navigated
        /// </summary>
        private bool _allowNavigate = false;

        /// <summary>
        /// SetHTMLContent opens this gate so the browser's own navigation to generated content
        /// passes, and webBrowser_Navigated closes it.
        /// </summary>
        public bool AllowNavigate 
        { 
            get
            {
                return _allowNavigate;
            }
            set
            {
                _allowNavigate = value;
            }
        }
        /// <summary>
        /// True only for the duration of a Navigate call, early returns included, because the
        /// finally block clears it; RefreshTimerElapsed does not queue a refresh while it is set.
        /// </summary>
        public bool NavigateActive { get; private set; }
        /// <summary>
        /// conducts a navigate by doing a get or post request to the device
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isForm"></param>
        /// <param name="queryString"></param>
        /// <remarks>
        /// in doing a post request, an interpreted or reset response will involve a chained navigate
        /// to send the next post request
        /// </remarks>
        public string Navigate(string url, bool isForm, string queryString)
        {
            

            try
            {
                NavigateActive = true;
                // When disconnected, this returns before touching the history, and the finally
                // block still clears NavigateActive.
                if (Controller.IsConnected == false)
                {
                    return "";
                }

                // change the current URL
                if (History.Count > 10)
                {
                    // Drops the oldest entry before adding, so the list peaks at 11: with 11
                    // entries one is removed and the new one makes 11 again.
                    History.RemoveAt(0);
                }

                // Repeating the last url and query string pops that entry instead of adding a
                // duplicate, so a second consecutive click on the same page removes the entry the
                // first one added.
                if (History.Count > 0 && History[History.Count - 1].Item1 == url && History[History.Count - 1].Item3 == queryString) //Same page clicked multiple times
                {
                    History.RemoveAt(History.Count - 1);
                }
                else
                {
                    History.Add(new Tuple<string, bool, string>(url, isForm, queryString));
                }

                if (Controller.HTTPLogEnabled)
                {
                    Logger.LogDebug("CMView.Navigate(): from " + CallStack.Stack + ", url=\"" + url + "\"  isForm=" + isForm.ToString() + "  queryString=\"" + queryString + "\"");
                }
                
                string response;
                int refreshInterval;
                string refreshURL;

                // A form whose query string has a result field is sent as a file post of that
                // field's value. Other forms post the whole query string, and non-forms go through
                // the special handlers and then a GET.
                Dictionary<string, string> data = ParseQueryString(queryString);
                if (isForm && data.ContainsKey("result"))
                {
                    Controller.PostFile(url, data["result"], null, out response);
                    string stylesheet;
                    FinishNavigate(url, isForm, queryString, ref response, out stylesheet, out refreshInterval, out refreshURL);

                    return "";
                }
                else if (isForm)
                {
                    Controller.PostRequest(url, queryString, null, out response);
                    string stylesheet;
                    FinishNavigate(url, isForm, queryString, ref response, out stylesheet, out refreshInterval, out refreshURL);

                    return "";
                }
                else
                {
                    // if it is an interpreted DDZ or DDP, handle it
                    
                    try
                    {
                        // Each special handler returns true when it has shown its result itself,
                        // and no response is processed. The returned string then differs from the
                        // empty string of a normal navigate; here it is index.html.
                        if (Controller.ProcessDDPorDDZRequest(url))
                        {
                            return "index.html"; // already shown... no navigate
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                        return "";
                    }

                    try
                    {
                        if (Controller.ProcessCLNRequest(url))
                        {
                            return ""; // already shown... no navigate
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                        return "";
                    }

                    try
                    {
                        if (Controller.ProcessTGZRequest(url))
                        {
                            // Returns the url four entries back, e.g. History[2].Item1 with 6
                            // entries, or index.html when there are 3 or fewer.
                            return History.Count > 3 ? History[History.Count - 4].Item1 : "index.html"; // already shown... no navigate
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                        return "";
                    }

                    string stylesheet;
                    // Plain GET path: FinishNavigate processes and shows the device response, and
                    // the method returns the empty string like the form paths.
                    Controller.GetRequest(url, null, out response);

                    FinishNavigate(url, isForm, queryString, ref response, out stylesheet, out refreshInterval, out refreshURL);

                    return "";
                }
            }
            catch (Exception e)
            {
                Logger.LogError("CMView.Navigate(): " + e);
                return "";
            }
            finally
            {
                NavigateActive = false;
            }
        }

        /// <summary>
        /// Strips a leading about:blank or blank from a URL built against the generated document,
        /// e.g. "blankstatus.html" becomes "status.html"; any other URL is returned unchanged.
        /// </summary>
        private string FixURL(string url)
        {
            if (url.StartsWith("about:blank"))
            {
                return url.Remove(0, "about:blank".Length);
            }
            if (url.StartsWith("blank"))
            {
                return url.Remove(0, "blank".Length);
            }
            return url;
        }

        /// <summary>
        /// this method is involved a navigate between pages and resource
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// we disallow this navigation and generate an interpreted navigate so that a response
        /// can be interpreted as XML for display.  Generated content can also be displayed directly
        /// by this method, there is no need to go through periperhals for that.
        /// </remarks>
        public void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                string buttonPressed = "";
                // The submit handler belongs to the page being left. Its selected button is
                // captured for the query string, and the handler is disposed on every navigation,
                // allowed or not.
                if (_submitHandler != null)
                {
                    buttonPressed = _submitHandler.SelectedButton;
                    _submitHandler.Dispose();
                    _submitHandler = null;
                }

                if (Controller.HTTPLogEnabled)
                {
                    Logger.LogDebug(String.Format("CMView.webBrowser_Navigating: _allowNavigate={0} e.Url.AbsoluteUri=\"{1}\" e.Url.AbsolutePath=\"{2}\" e.Url.Query=\"{3}\" e.Url.PathAndQuery=\"{4}\" buttonPressed={5}", _allowNavigate, e.Url.AbsoluteUri, e.Url.AbsolutePath, e.Url.Query, e.Url.PathAndQuery, buttonPressed));
                }

                // Navigations opened by SetHTMLContent pass untouched. An about:blank that was not
                // allowed shows an empty page instead, and javascript: URLs run in the browser;
                // none of these three is cancelled.
                if (_allowNavigate)
                {
                    return; // navigate is allowed to continue...
                }
                else if (e.Url.AbsoluteUri.StartsWith("about:blank"))
                {
                    if (Controller.HTTPLogEnabled)
                    {
                        Logger.LogDebug("CMView.webBrowser_Navigating(): about:blank -> \"" + e.Url.AbsoluteUri + "\"");
                    }
                    SetHTMLContent("<html><body></body></html>", "");
                    return;
                }
                else if (e.Url.AbsoluteUri.StartsWith("javascript:"))
                {
                    if (Controller.HTTPLogEnabled)
                    {
                        Logger.LogDebug("CMView.webBrowser_Navigating(): javascript: -> \"" + e.Url.AbsoluteUri + "\"");
                    }
                    return;
                }

                // Everything else is cancelled in the browser and re-issued as a queued command,
                // so the request reaches the device through the controller and its response is
                // processed before display.
                e.Cancel = true;   

                if (Controller.Commands == null) 
                { 
                    return; 
                }
                else if (e.Url.AbsolutePath == "logout.html")
                {
                    // A logout link queues a logout command instead of a navigate.
                    Controller.Commands.Add(new Command_Logout(Model, this, Controller));
                }
                else
                {
                    // Cancelling first keeps an armed refresh from queuing the old page behind
                    // this navigate.
                    CancelRefresh();

                    string queryString;
                    // The query string comes from the current page's form fields, with the
                    // selected button appended as is. Both the path and the path-and-query given
                    // to the command have the blank prefix stripped.
                    bool isForm = BuildFormQueryString(FixURL(e.Url.AbsolutePath), out queryString);
                    Controller.Commands.Add(new Command_Navigate(Model, this, Controller, FixURL(e.Url.PathAndQuery), isForm, queryString + buttonPressed));
                }
            }
            catch (Exception ee)
            {
                Logger.LogError("CMView.webBrowser_Navigating(): " + ee);
            }
        }
        /// <summary>
        /// only allow navigate if webBrowser_Navigating has allowed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Closes the gate opened by SetHTMLContent once the browser finishes a navigation, so
            // the next link click is intercepted again.
            _allowNavigate = false;
        }

        /// <summary>
        /// Stylesheet of the last displayed content; webBrowser_DocumentCompleted injects it after
        /// the document loads.
        /// </summary>
        string _currentCSS = "";
        /// <summary>
        /// sets the generated content into the webBrowser for display.
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <remarks>
        /// this method generates a navigate in the code with string appended to the url
        /// </remarks>
        private void SetHTMLContent(string htmlContent, string stylesheet)
        {
            try
            {
                // The gate must open before DocumentText is assigned, because that assignment
                // starts a browser navigation that webBrowser_Navigating would otherwise cancel.
                _allowNavigate = true;

                _currentCSS = stylesheet;

                DoControlAction(_webBrowser, () => 
                {
                    try
                    {
                        if (_webBrowser != null)
                        {
                            _webBrowser.DocumentText = htmlContent;
                        }
                    }
                    catch (Exception ee)
                    {
                        Logger.LogError("_webBrowser.DocumentText = htmlContent anon method: " + ee);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Tracks the button chosen on the loaded page. It is created at the end of
        /// DocumentCompleted and is read and disposed by the next Navigating, or by Dispose.
        /// </summary>
        private SubmitHandler _submitHandler = null;

        /// <summary>
        /// signalled when the navigation of the the browser has completed
        /// </summary>
        /// <remarks>
        /// this handler is here to react to the error page generated on 401 and 403 responses
        /// when submitting data.  
        /// </remarks>
        public void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (_webBrowser == null)
            {
                return;
            }
            
            try
            {
                if (Controller.HTTPLogEnabled)
                {
                    Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): invoked");

                    if (_webBrowser.Document.Images != null)
                    {
                        Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): webBrowser.Document.Images.Count=" + _webBrowser.Document.Images.Count.ToString());
                    }
                }

                if (_webBrowser.Document == null)
                {
                    Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): _webBrowser.Document is null");
                    return;
                }

                mshtml.IHTMLDocument2 currentDocument = (mshtml.IHTMLDocument2)_webBrowser.Document.DomDocument;
                if (currentDocument == null)
                {
                    Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): currentDocument is null");
                    return;
                }

                if (currentDocument.styleSheets == null)
                {
                    Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): currentDocument.styleSheets is null");
                }
                else
                {
                    // The view's stylesheet is added as a new sheet after the existing ones, e.g.
                    // at index 3 when there are 2, and its text is set from _currentCSS.
                    int sheetCount = currentDocument.styleSheets.length;
                    mshtml.IHTMLStyleSheet ss = currentDocument.createStyleSheet("", sheetCount + 1);
                    ss.cssText = _currentCSS;
                }

                if (_webBrowser.Document.Images == null)
                {
                    Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): _webBrowser.Document.Images is null");
                    return;
                }
                bool reloadPage = false;
                // Each image whose size is unknown (empty or "-1"), or which has a non-empty
                // dynamic attribute, is fetched from the device and written to the local file its
                // href points at.
                foreach (HtmlElement el in _webBrowser.Document.Images)
                {
                    if(el.DomElement == null)
                    {
                        Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): el.DomElement is null");
                        continue;
                    }
                    mshtml.HTMLImgClass img = el.DomElement as mshtml.HTMLImgClass;

                    if (img == null)
                    {
                        Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): img is null");
                        continue;
                    }

                    // Starts true, so an image whose dynamic attribute cannot be read is still
                    // fetched.
                    bool alwaysLoad = true;
                    try
                    {
                        alwaysLoad = !String.IsNullOrEmpty(Convert.ToString(img.getAttribute("dynamic", 0)));
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("CMView.webBrowser_DocumentCompleted() (alwaysLoad): " + ex);
                    }

                    if(Controller.HTTPLogEnabled)
                    {
                        Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): image tag found in DOM: href=" + img.href + "  filesize=" + img.fileSize);
                    }

                    // if the fileSize is not set
                    if (String.IsNullOrEmpty(img.fileSize) || img.fileSize == "-1" || alwaysLoad)
                    {
                        if (img.href == null)
                        {
                            Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): img.href is null");
                            continue;
                        }

                        string filePath = Utility.URLEncode.Decode(img.href.Replace("file:///", ""));
                        string fileName = Path.GetFileName(filePath);

                        try
                        {
                            fileName = Convert.ToString(img.getAttribute("alt", 0));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("CMView.webBrowser_DocumentCompleted() (alt): " + ex);
                        }

                        // capture the image from the device
                        byte[] ba = null;

                        if (Controller.HTTPLogEnabled)
                        {
                            Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): requesting image: fileName=" + fileName + "  filePath=" + filePath);
                        }

                        if (Controller.GetRequest(fileName, null, out ba))
                        {
                            if (ba == null)
                            {
                                Logger.LogDebug("CMView.webBrowser_DocumentCompleted(): img.href is null");
                                continue;
                            }

                            // find the http header (terminated by "\n\n") in the response data
                            int headerTerminator = -1;
                            // Scans for the first pair of newline bytes. The loop stops one short
                            // of the end so ba[i + 1] stays in range, and an array under two bytes
                            // finds nothing.
                            for (int i = 0; i < ba.Length - 1; ++i)
                            {
                                if (ba[i] == '\n' && ba[i + 1] == '\n')
                                {
                                    headerTerminator = i;
                                    break;
                                }
                            }

                            // remove the http header
                            if (headerTerminator != -1)
                            {
                                // The body starts two bytes after the terminator: with 10 bytes
                                // and the pair at index 3, it is the 5 bytes from index 5. Without
                                // a terminator, the whole array is saved.
                                byte[] withoutHeader = new byte[ba.Length - headerTerminator - 2];
                                Array.Copy(ba, headerTerminator + 2, withoutHeader, 0, withoutHeader.Length);
                                ba = withoutHeader;
                            }

                            // Any saved image marks the page for the repaint below.
                            reloadPage = true;

                            // save the image
                            File.WriteAllBytes(filePath, ba);
                        }
                    }
                }
                // A new SubmitHandler is attached to the loaded document, so the next Navigating
                // can read which button was pressed.
                _submitHandler = new SubmitHandler(_webBrowser);
                if (reloadPage)
                {
                    // Invalidate asks the control to repaint; the document is not reloaded.
                    _webBrowser.Invalidate();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMView.webBrowser_DocumentCompleted(): " + ex);
            }
        }

        /// <summary>
        /// Walks an element tree depth first and appends its form values to queryString as
        /// '&amp;'-joined name=value pairs, each side passed through URLEncode.Encode. Named text,
        /// password, hidden and file inputs always count, radio buttons and checkboxes only when
        /// checked, and named selects add their value. Inputs and selects are leaves; any other
        /// element is descended into. Unnamed fields and null input values are skipped, and '&amp;'
        /// is added only when queryString already has content.
        /// </summary>
        private void ProcessHTMLElement(HtmlElement e, ref string queryString)
        {
            if (e.DomElement is mshtml.HTMLInputElement)
            {
                mshtml.HTMLInputElement i = e.DomElement as mshtml.HTMLInputElement;

                if (String.IsNullOrEmpty(i.name) == false)
                {
                    if (i.type == "text" || i.type == "password" || i.type == "hidden" || i.type == "file" || 
                        ((i.type == "radio" || i.type == "checkbox") && i.@checked == true))
                    {
                        if (i.value != null)
                        {
                            if (String.IsNullOrEmpty(queryString) == false)
                            {
                                queryString += "&";
                            }
                            queryString += Utility.URLEncode.Encode(i.name) + "=" + Utility.URLEncode.Encode(i.value);
                        }
                    }
                }
            }
            else if (e.DomElement is mshtml.HTMLSelectElement)
            {
                mshtml.HTMLSelectElement select = e.DomElement as mshtml.HTMLSelectElement;

                if (String.IsNullOrEmpty(select.name) == false)
                {
                    if (String.IsNullOrEmpty(queryString) == false)
                    {
                        queryString += "&";
                    }
                    queryString += Utility.URLEncode.Encode(select.name) + "=" + Utility.URLEncode.Encode(select.value);
                }
            }
            else
            {
                foreach (HtmlElement c in e.Children)
                {
                    ProcessHTMLElement(c, ref queryString);
                }
            }
        }



        /// <summary>
        /// Empty: browser progress is not reflected in the view's progress bar.
        /// </summary>
        public void webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {

        }

        public void ShowSplashScreen()
        {
            string splashPNG = "Signature_Splash_Screen.png";
            string dest = Path.Combine(Path.GetTempPath(), splashPNG);
            if (File.Exists(dest) == false)
            {
                File.Copy(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), splashPNG), dest);
            }
            string page = "<html><head><title>Splash Screen</title></head><body><img src=\"file:///" + Utility.URLEncode.Encode(dest) + "\"></body></html>";
            SetHTMLContent(page, "");
        }
        #endregion
        #region call web browser methods

        /// <summary>
        /// Both overloads return null when there is no browser or no loaded document; otherwise
        /// they return the result of the named script function.
        /// </summary>
        public object InvokeScript(string name, params object[] args)
        {
            if (_webBrowser == null) { return null; }
            if (_webBrowser.Document == null) { return null; }

            return _webBrowser.Document.InvokeScript(name, args);
        }

        public object InvokeScript(string name)
        {
            if (_webBrowser == null) { return null; }
            if(_webBrowser.Document == null) { return null; }

            return _webBrowser.Document.InvokeScript(name);
        }

        #endregion

        /// <summary>
        /// Stores the members of the list item for the watchdog, freeing them up from their
        /// own instance
        /// </summary>
        private class RefreshTimerState
        {
            /// <summary>
            /// Set from the arguments of ProcessRefresh when the timer is armed, and read back by
            /// RefreshTimerElapsed to build the navigate command.
            /// </summary>
            public string URL { get; set; }
            public bool IsForm { get; set; }
            public string QueryString { get; set; }

            public RefreshTimerState(string url, bool isForm, string queryString)
            {
                URL = url;
                IsForm = isForm;
                QueryString = queryString;
            }
        }
    }

    /// <summary>
    /// Carries the arguments of a message request; Handled and Result are the only properties
    /// settable after construction.
    /// </summary>
    public class ShowMessageEventArgs : EventArgs
    {
        public bool Handled { get; set; }
        public int Result { get; set; }
        public int Type { get; private set; }
        public int HelpContext { get; private set; }
        public string Text { get; private set; }
        public string Caption { get; private set; }
        public string HelpFile { get; private set; }



        public ShowMessageEventArgs(string text, string caption, int type, string helpFile, int helpContext)
        {
            Text = text;
            Caption = caption;
            Type = type;
            HelpFile = helpFile;
            HelpContext = helpContext;
        }
    }
}
