/*
 * A WinForms user control for one device site. It lets the user view and edit the site's details,
 * choose a direct serial or TCP connection, and see the device's identity and firmware versions.
 * It also hosts a browser that shows the device's pages. The host calls Init with a controller,
 * then OpenSite and Connect. LoadControls copies the controller's model into the fields, and
 * SaveControls copies the fields back and persists them. The CMView built in Init receives the
 * browser events and decides which buttons are enabled. A one-second timer runs only while the
 * first tab is selected; it shows the computer clock and queues requests for the device's time.
 * Nearly every method catches and logs its exceptions through Logger instead of throwing them.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

using Telnovex.Shared;
using Telnovex.UI;
using CMLib;
using Utility;
using BrasaVia;
using FLResources;
using LorsaNor;
using System.Timers;

namespace BradeTra
{
    public partial class CMControl : UserControl
    {
        /// <summary>
        /// Carries the site description sent to SiteNameChanged subscribers. It is raised after a
        /// site is opened, after a successful connect, and whenever the connection status changes
        /// to connected.
        /// </summary>
        public class SiteNameChangedEventArgs : EventArgs
        {
            public string SiteName { get; private set; }
            public SiteNameChangedEventArgs(string siteName)
            {
                this.SiteName = siteName;
            }
        }
        public delegate void SiteNameChangedHandler(object sender, SiteNameChangedEventArgs e);
        public event EventHandler<SiteNameChangedEventArgs> SiteNameChanged;
        /// <summary>
        /// Raises SiteNameChanged if anyone has subscribed. An exception thrown by a subscriber is
        /// logged here, so it never reaches OpenSite, Connect or the status handler that raised the
        /// event.
        /// </summary>
        protected virtual void OnSiteNameChanged(SiteNameChangedEventArgs e)
        {
            try
            {
                if (SiteNameChanged != null)
                {
                    SiteNameChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.OnSiteNameChanged(): " + ex);
            }
        }

        /// <summary>
        /// Callback supplied through Init. The Interrogate button invokes it, with no arguments,
        /// instead of interrogating directly when the model reports a first interrogation. It stays
        /// null until Init runs.
        /// </summary>
        private RetrieveOptionsHandler _roh = null;

        /// <summary>
        /// Builds the fixed parts of the UI before any controller exists. Until Init runs,
        /// Controller and View are null, so SetStatus shows the disconnected style and the buttons
        /// that need a site stay disabled.
        /// </summary>
        public CMControl()
        {
            try
            {
                InitializeComponent();

                webBrowser.ShowMessage += delegate (object sender, ShowMessageEventArgs e)
                {
                    e.Result = 0; // ignore the messages from the device
                    e.Handled = false;
                };

                // _tzConverter is a field initializer, so it is already built when the constructor
                // body runs. The combo's item index therefore matches the converter's index, and
                // LoadControls relies on that.
                for (int i = 0; i < _tzConverter.Count; i++)
                {
                    this.cmsTimezoneComboBox.Items.Add(_tzConverter[i]);
                }

                // Both combos start with a value-0 entry that carries this resource label. Every
                // real baud rate and COM port is shifted one index down; for example, 9600 sits at
                // index 1.
                String none = new FLResourceManager().GetString("1_1_0_6151");
                cmdComboBaudRate.Items.Add(new ListItem<int>(0, none));
                cmdComboBaudRate.Items.Add(new ListItem<int>(9600, "9600"));
                cmdComboBaudRate.Items.Add(new ListItem<int>(19200, "19200"));
                cmdComboBaudRate.Items.Add(new ListItem<int>(38400, "38400"));
                cmdComboBaudRate.Items.Add(new ListItem<int>(57600, "57600"));
                cmdComboBaudRate.Items.Add(new ListItem<int>(115200, "115200"));
                cmdComboBaudRate.SelectedIndex = 0;

                // One entry is added per port that ComPorts reports, with the port number as both
                // the value and the text. The list is built once, so ports that appear later are
                // not offered until the control is created again.
                System.Collections.Generic.List<COMPortInfo> commPorts = ComPorts.Get();
                cmdComboCOMPort.Items.Add(new ListItem<int>(0, none));
                for (int i = 0; i < commPorts.Count; i++)
                {
                    cmdComboCOMPort.Items.Add(new ListItem<int>(commPorts[i].Number, commPorts[i].Number.ToString()));
                }
                cmdComboCOMPort.SelectedIndex = 0;

                // These stay disabled until OpenSite enables Connect, or until the View's
                // EnableControls updates them after a status change.
                cmpInterrogate.Enabled = false;
                cmpHome.Enabled = false;
                cmsSychDeviceTimeButton.Enabled = false;
                cmConnect.Enabled = false;
                cmpHome.Enabled = false;

                // "?" marks fields with no data yet. SaveControls skips UpdateSite while the site
                // name is still "?".
                cmsSiteNameText.Text = "?";
                cmdModelNameText.Text = "?";
                cmdModelNumberText.Text = "?";
                cmdModuleNameText.Text = "?";
                cmdSerialNumberText.Text = "?";
                cmdSWVersionText.Text = "?";
                cmdHWVersionText.Text = "?";
                cmdBCVersionText.Text = "?";

                fileProgressBar.Visible = false;
                fileProgressLabel.Visible = false;
                fileProgressPercent.Visible = false;

                SetStatus();

                this.cmApply.Visible = true;
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.CMControl(): " + ex);
            }
        }

        /// <summary>
        /// Set by Init and used by almost every handler afterwards. If one of those handlers runs
        /// before Init, it dereferences null, and that exception is caught and logged.
        /// </summary>
        public CMController Controller { get; private set; }
        private CMView View { get; set; }

        private TimezoneConverter _tzConverter = new TimezoneConverter();
        /// <summary>
        /// Index of the computer's current time zone within _tzConverter. It is refreshed on each
        /// LoadControls and is selected when the site stores time zone 0.
        /// </summary>
        private int _localTZ = 0;

        private System.Timers.Timer _timeTimer = new System.Timers.Timer();
        /// <summary>
        /// Tracks whether TimeTimerElapsed is attached and the timer started. Start and Stop use it
        /// so the Elapsed handler is added once and removed once.
        /// </summary>
        private bool _timeTimerRunning = false;

        /// <summary>
        /// Wires this control to a controller and must come before OpenSite or Connect. The View
        /// receives the browser and the controls it manages directly. The controller is given that
        /// same View, so the controller's commands and this control update one shared set of
        /// widgets.
        /// </summary>
        public void Init(CMController controller, RetrieveOptionsHandler roh)
        {
            try
            {
                this.Controller = controller;
                this._roh = roh;
                Controller._connectionStatusChanged += new ConnectionStatusChangedHandler(OnConnectionStatusChanged);
                this.View = new CMView(Controller.Model, Controller, webBrowser,
                    progressBar, cmsDeviceTime, cmsComputerTime,
                    cmsSychDeviceTimeButton, cmpInterrogate, cmpHome, cmConnect,
                    cmdRadioDirect, cmdRadioTCP, cmdComboBaudRate, cmdComboCOMPort, cmdTextTCPAddress,
                    fileProgressLabel, fileProgressBar, fileProgressPercent, packetCount);
                this.Controller.View = View;
                this.View.ShowSplashScreen();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.Init(): " + ex);
            }
        }

        /// <summary>
        /// Runs an action on the UI thread of the given control. When called from another thread,
        /// BeginInvoke queues the action and returns at once, so the try here only covers the
        /// dispatch, not the action itself.
        /// </summary>
        void DoControlAction(Control control, Action a)
        {
            try
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(new System.Windows.Forms.MethodInvoker(a));
                }
                else
                {
                    a();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.DoControlAction(): " + ex);
            }
        }

        /// <summary>
        /// Handler for the controller's connection-status event, which may arrive on another
        /// thread; that is why the button text goes through DoControlAction. It refreshes the
        /// button text, the enabled states and the status label, and raises SiteNameChanged only
        /// when the controller is now connected.
        /// </summary>
        public void OnConnectionStatusChanged()
        {
            try
            {
                DoControlAction(cmConnect, delegate()
                {
                    cmConnect.Text = Controller.IsConnected ? BradeTra.Properties.Resources.Disconnect4300 : BradeTra.Properties.Resources.Connect4300;
                });
                if (View != null)
                {
                    View.EnableControls();
                }
                SetStatus();
                if (Controller.IsConnected)
                {
                    OnSiteNameChanged(new SiteNameChangedEventArgs(Controller.Model.SiteDescription));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.OnConnectionStatusChanged(): " + ex);
            }
        }

        /// <summary>
        /// Reads the connection state once, before dispatching. Each of the three queued updates
        /// therefore uses the same value, even if the state changes before they run.
        /// </summary>
        private void SetStatus()
        {
            try
            {
                bool connected = Controller == null ? false : Controller.IsConnected;

                DoControlAction(this.statusText, delegate()
                {
                    statusText.Text = (connected ? BradeTra.Properties.Resources.ConnectedStatus : BradeTra.Properties.Resources.DisconnectedStatus);
                });

                DoControlAction(this.statusText, delegate()
                {
                    statusText.ForeColor = (connected ? Color.Green : Color.Gray);
                });

                DoControlAction(this.statusText, delegate()
                {
                    statusText.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
                });
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.SetStatus(): " + ex);
            }
        }

        /// <summary>
        /// Opens the site in the controller first, because LoadControls returns early unless the
        /// model reports a loaded site. Only after that are Connect enabled and the site name
        /// announced.
        /// </summary>
        public void OpenSite(LorsaNor.SiteID siteID, string deviceName)
        {
            try
            {
                Controller.OpenSite(siteID, deviceName);
                cmConnect.Enabled = true;
                LoadControls();
                OnSiteNameChanged(new SiteNameChangedEventArgs(Controller.Model.SiteDescription));
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.OpenSite(): " + ex);
            }
        }

        /// <summary>
        /// Overloads that pass quick-connect settings straight to the controller: one for a serial
        /// port and baud rate, one for a TCP address and port.
        /// </summary>
        public void ConfigureQuickConnect(int serialPort, int baudRate)
        {
            try
            {
                Controller.ConfigureQuickConnect(serialPort, baudRate);
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.ConfigureQuickConnect(): " + ex);
            }
        }

        public void ConfigureQuickConnect(string tcpAddress, ushort tcpPort)
        {
            try
            {
                Controller.ConfigureQuickConnect(tcpAddress, tcpPort);
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.ConfigureQuickConnect(): " + ex);
            }
        }

        /// <summary>
        /// Shutdown order matters. The clock timer stops first, then the controller's command
        /// queue, then the View. After that SaveControls copies the fields into the model and
        /// persists them, and only then is the controller closed and disposed.
        /// </summary>
        public void Close()
        {
            try
            {
                StopTimeTimer();  // Stop this first so that the timer thread can't call any of the following objects that we are about to close.
                if (Controller.Commands != null)
                {
                    Controller.Commands.Stop();
                }
                View.Dispose(); // Do this first so that the timers are stoped and can't get in the middle of our auto registry save 
                SaveControls();
                Controller.Close();
                Controller.Dispose();
                _timeTimer.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.Close(): " + ex);
            }
        }

        /// <summary>
        /// The four browser handlers forward to the View once Init has created it. Browser events
        /// that arrive earlier are ignored.
        /// </summary>
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                if (View != null)
                {
                    View.webBrowser_Navigating(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.webBrowser_Navigating(): " + ex);
            }
        }
        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            try
            {
                if (View != null)
                {
                    View.webBrowser_Navigated(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.webBrowser_Navigated(): " + ex);
            }
        }
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                if (View != null)
                {
                    View.webBrowser_DocumentCompleted(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.webBrowser_DocumentCompleted(): " + ex);
            }
        }
        private void webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            try
            {
                if (View != null)
                {
                    View.webBrowser_ProgressChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.webBrowser_ProgressChanged(): " + ex);
            }
        }

        private void bConnect_Click(object sender, System.EventArgs e)
        {
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.bConnect_Click(): " + ex);
            }
        }

       /// <summary>
       /// Connects synchronously on the UI thread. The first callback pumps the message loop
       /// through Application.DoEvents, so the UI stays responsive while the controller connects.
       /// The second callback reports a site-name mismatch between the device and the stored site.
       /// After a successful connect, the View navigates to the device root, and the fields are
       /// reloaded.
       /// </summary>
       public void Connect()
       {
           try
           {
               cmConnect.Enabled = false; // The command Phase_Connecting enables this while the connection is in progress. This covers aborting the connection.
               View.CancelRefresh();
               View.StartProgressBar();

               string flashMessage = "";

               Controller.SerialLogEnabled = Utility.Registry.GetLogEnabled("Serial");
               Controller.HTTPLogEnabled = Utility.Registry.GetLogEnabled("HTTP");

               bool success = true;
               try
               {
                   // success is false if Controller.Connect returns false or throws. It can also
                   // be true while IsConnected is false; that case only stops the clock timer and
                   // shows no message.
                   success = Controller.Connect(out flashMessage, delegate()
                       {
                           Application.DoEvents();
                           return true;
                       }, delegate(string telnovexSiteName, string deviceSiteName)
                       {
                           string message = FLStrings.SiteNameMismatch4300Format(deviceSiteName, telnovexSiteName);
                           Logger.LogError("Telnovex.UI.CMControl.Connect(): " + message);
                           MessageBox.Show(message);
                       });
               }
               catch (Exception ex)
               {
                   success = false;
                   Logger.LogError("Telnovex.UI.CMControl.Connect(): " + ex);
               }

               View.StopProgressBar();

               if (success)
               {
                   if (Controller.IsConnected)
                   {
                       string url;
                       int substate;
                       string substateMessage;
                       View.FinishNavigate("/", false, "", ref flashMessage, out url, out substate, out substateMessage);
                       LoadControls();

                       // The clock timer only runs while the Site Info tab, index 0, is showing.
                       // If another tab is selected, tabControl_Selected starts the timer when the
                       // user returns to the first tab.
                       if (tabControl.SelectedIndex == 0)
                       {
                           StartTimeTimer();
                       }
                       OnSiteNameChanged(new SiteNameChangedEventArgs(Controller.Model.SiteDescription));
                   }
                   else
                   {
                       StopTimeTimer();
                   }
               }
               else
               {
                   StopTimeTimer();
                   MessageBox.Show(FLStrings.ConnectionFailed4300);
               }
               // Runs on every path, including failure, so the buttons always reflect the final
               // connection state.
               View.EnableControls();
           }
           catch (Exception ex)
           {
               Logger.LogError("CMControl.Connect(): " + ex);
           }
       }
        
        private void EnableControls(bool enabled)
        {
            cmsSiteNameText.Enabled = enabled;
            cmsSiteAddressText.Enabled = enabled;
            cmsManholeNumberText.Enabled = enabled;
            cmsSiteCommentsText.Enabled = enabled;
            cmsLatitudeText.Enabled = enabled;
            cmsAltitudeText.Enabled = enabled;
            cmsLongitudeText.Enabled = enabled;
        }

        /// <summary>
        /// Copies the model into the controls in two stages. Site and connection fields need
        /// SiteLoaded, and device identity fields also need DeviceLoaded. When the device is not
        /// loaded, those labels keep their previous text, which is "?" after construction.
        /// </summary>
        private void LoadControls()
        {
            try
            {
                if (!Controller.Model.SiteLoaded)
                {
                    return;
                }

                _localTZ = _tzConverter.Current;
                // A stored time zone N other than zero selects combo index N-1. For example, a
                // stored 3 selects index 2.
                if (Controller.Model.SiteTimeZone == 0)
                {
                    cmsTimezoneComboBox.SelectedIndex = _localTZ; // light meter
                }
                else
                {
                    cmsTimezoneComboBox.SelectedIndex = Controller.Model.SiteTimeZone - 1;  // logger
                }

                cmsSiteNameText.Text = Controller.Model.SiteDescription;
                cmsSiteAddressText.Text = Controller.Model.SiteAddress;
                cmsManholeNumberText.Text = Controller.Model.SiteManholeNumber;
                cmsSiteCommentsText.Text = Controller.Model.SiteComments;
                cmsLatitudeText.Text = Controller.Model.SiteLatitude.ToString();
                cmsAltitudeText.Text = Controller.Model.SiteAltitude.ToString();
                cmsLongitudeText.Text = Controller.Model.SiteLongitude.ToString();

                if (Controller.Model.CommPortType == ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT)
                {
                    cmdRadioDirect.Checked = true;
                    cmdRadioTCP.Checked = false;
                }
                else
                {
                    cmdRadioDirect.Checked = false;
                    cmdRadioTCP.Checked = true;
                }

                // The loop selects the last item whose value matches the model. For example, 38400
                // selects index 3. If nothing matches, the previous selection stays in place.
                for (int i = 0; i < cmdComboBaudRate.Items.Count; i++)
                {
                    if (((ListItem<int>)cmdComboBaudRate.Items[i]).Value == Controller.Model.BaudRate)
                    {
                        cmdComboBaudRate.SelectedIndex = i;
                    }
                }

                // Matched by port number, not by position. A port the model stores that is no
                // longer present leaves the previous selection, which is the value-0 entry after
                // construction.
                for (int i = 0; i < cmdComboCOMPort.Items.Count; i++)
                {
                    if (((ListItem<int>)cmdComboCOMPort.Items[i]).Value == Controller.Model.SerialPort)
                    {
                        cmdComboCOMPort.SelectedIndex = i;
                    }
                }
                // Combines the model's TCP address and port into one text field. SaveControls
                // splits it again with IPAddressParser.Decode.
                cmdTextTCPAddress.Text = LorsaNor.IPAddressParser.Encode(Controller.Model.TCPAddress, Controller.Model.TCPPort);

                if (!Controller.Model.DeviceLoaded)
                {
                    return;
                }

                cmdModelNameText.Text = Controller.Model.DeviceModelName;
                cmdModelNumberText.Text = Controller.Model.DeviceModelNumber;
                cmdModuleNameText.Text = Controller.Model.DeviceModuleName;
                cmdSerialNumberText.Text = Controller.Model.DeviceSerialNumber;
                // With major 2, minor 5 and micro 7, the text is "2.05.007". With micro 0, the
                // micro part is dropped and the text is "2.05".
                if (Controller.Model.DeviceMicroSoftwareRev > 0)
                {
                    cmdSWVersionText.Text = string.Format("{0}.{1:D2}.{2:D3}", Controller.Model.DeviceMajorSoftwareRev, Controller.Model.DeviceMinorSoftwareRev, Controller.Model.DeviceMicroSoftwareRev);
                }
                else
                {
                    cmdSWVersionText.Text = string.Format("{0}.{1:D2}", Controller.Model.DeviceMajorSoftwareRev, Controller.Model.DeviceMinorSoftwareRev);
                }
                cmdHWVersionText.Text = Controller.Model.DeviceHardwareRev;
                // Boot code pads the minor part only when there is no micro part. Major 1, minor 5
                // and micro 12 give "1.5.012", while micro 0 gives "1.05".
                if (Controller.Model.DeviceMicroBootCodeRev > 0)
                {
                    cmdBCVersionText.Text = string.Format("{0}.{1}.{2:D3}", Controller.Model.DeviceMajorBootCodeRev, Controller.Model.DeviceMinorBootCodeRev, Controller.Model.DeviceMicroBootCodeRev);
                }
                else
                {
                    cmdBCVersionText.Text = string.Format("{0}.{1:D2}", Controller.Model.DeviceMajorBootCodeRev, Controller.Model.DeviceMinorBootCodeRev);
                }
             }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.LoadControls(): " + ex);
            }
        }

        /// <summary>
        /// Writes every site and connection field from the controls into the model, and persists
        /// through UpdateSite when a real site name is present. Fields are assigned one by one, so
        /// an exception partway leaves the earlier fields already changed in the model.
        /// </summary>
        private void SaveControls()
        {
            try
            {
                if (!Controller.Model.SiteLoaded)
                {
                    return;
                }

                Controller.Model.SiteDescription = cmsSiteNameText.Text;
                Controller.Model.SiteAddress = cmsSiteAddressText.Text;
                Controller.Model.SiteManholeNumber = cmsManholeNumberText.Text;
                Controller.Model.SiteComments = cmsSiteCommentsText.Text;

                // DoubleValue is taken from the NumericTextBox itself, unlike EnableApply, which
                // parses the Text property.
                Controller.Model.SiteLatitude = cmsLatitudeText.DoubleValue;
                Controller.Model.SiteAltitude = cmsAltitudeText.DoubleValue;
                Controller.Model.SiteLongitude = cmsLongitudeText.DoubleValue;

                if (cmdRadioDirect.Checked)
                {
                    Controller.Model.CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT;
                }
                else
                {
                    Controller.Model.CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP;
                }
                // Assumes each combo has a selection. The constructor sets index 0, so the value-0
                // entry is stored when nothing else was chosen.
                Controller.Model.BaudRate = ((ListItem<int>)cmdComboBaudRate.Items[cmdComboBaudRate.SelectedIndex]).Value;
                Controller.Model.SerialPort = ((ListItem<int>)cmdComboCOMPort.Items[cmdComboCOMPort.SelectedIndex]).Value;
                string address;
                ushort port;
                LorsaNor.IPAddressParser.Decode(cmdTextTCPAddress.Text, out address, out port);
                if (port < 0 || port > 65535)
                {
                    // This is already checked when it is entered and that edit is blocked if it is out of range. This is
                    // just an extra sanity check.
                    MessageBox.Show(FLStrings.BadTCPPort);
                }
                else
                {
                    Controller.Model.TCPAddress = address;
                    Controller.Model.TCPPort = port;
                }

                // No UpdateSite call happens while the name is empty or still the "?" placeholder,
                // so an unidentified site is not persisted.
                if (!string.IsNullOrEmpty(Controller.Model.SiteDescription) && Controller.Model.SiteDescription != "?")
                {
                    Controller.Model.UpdateSite(null);
                }
            }
            catch(Exception ex)
            {
                Logger.LogError("CMControl.SaveControls(): " + ex);
            }
        }
        
        private void cmsSychDeviceTimeButton_Click(object sender, EventArgs e)
        {
            try
            {
                Controller.SynchDeviceTime();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmsSychDeviceTimeButton_Click(): " + ex);
            }
        }

        private void cmpHome_Click(object sender, EventArgs e)
        {
            try
            {
                Controller.DoLogout();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmpHome_Click(): " + ex);
            }
        }

        /// <summary>
        /// On the first interrogation the host's callback takes over, if one was supplied.
        /// Otherwise data is requested from the device's last interrogation time onward.
        /// </summary>
        private void cmpInterrogate_Click(object sender, EventArgs e)
        {
            try
            {
                if (Controller.Model.FirstInterrogation)
                {
                    if (_roh != null)
                    {
                        _roh();
                    }
                }
                else
                {
                    InterrogateSinceDate(Controller.Model.DeviceLastInterrogationTime);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmpInterrogate_Click(): " + ex);
            }
        }

        /// <summary>
        /// This method and the interrogation and SD-card methods below forward to the controller
        /// and only log failures; nothing is reported back to the caller.
        /// </summary>
        public void InterrogateAllData()
        {
            try
            {
                Controller.InterrogateAllData();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.InterrogateAllData(): " + ex);
            }
        }

        public void InterrogateDateRange(DateTime startDate, DateTime endDate)
        {
            try
            {
                Controller.InterrogateDateRange(startDate, endDate);
            }
            catch(Exception ex)
            {
                Logger.LogError("CMControl.InterrogateDateRange(): " + ex);
            }
        }

        public void InterrogateSinceDate(DateTime startDate)
        {
            try
            {
                Controller.InterrogateSinceDate(startDate);
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.InterrogateSinceDate(): " + ex);
            }
        }

        public void InterrogateSinceLast(string password)
        {
            try
            {
                Controller.InterrogateSinceLast(password);
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.InterrogateSinceLast(): " + ex);
            }
        }

        public void RetrieveSDCard()
        {
            try
            {
                Controller.RetrieveSDCard();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.RetrieveSDCard(): " + ex);
            }
        }

        /// <summary>
        /// Always reports the key as not handled.
        /// </summary>
        public bool KeyPressed(Keys keyCode, bool shift, bool ctrl, bool alt)
        {
            return false;
        }

        private void cmHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Help.ShowHelp(this, Utility.TelnovexHelpFile.GetName(), "4300_Series.htm");
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmHelp_Click(): " + ex);
            }
        }

        /// <summary>
        /// Every site field's TextChanged handler re-evaluates whether Apply should be enabled.
        /// </summary>
        private void cmsSiteNameText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        /// <summary>
        /// Sends the edited site name to the device. It does nothing before Init or while the
        /// controller is not logged in. The model is updated first, then a navigation command posts
        /// the form data to the device's save page. The name is URL-encoded, so "Main St" is sent
        /// as "Main+St".
        /// </summary>
        private void SetSiteNameInDevice()
        {
            try
            {
                if (Controller == null)
                {
                    return;
                }
                if (!Controller.IsLoggedIn)
                {
                    return;
                }

                Controller.Model.SiteDescription = cmsSiteNameText.Text;

                string data = "SID=" + System.Net.WebUtility.UrlEncode(cmsSiteNameText.Text) + "&title=Set+Site+Name&function=set_sitename&next_url=site_setup.html";
                Controller.Commands.Add(new Command_Navigate(Controller.Model, View, Controller, "generic_save.html", true, data));
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.SetSiteNameInDevice(): " + ex);
            }
        }

        /// <summary>
        /// Elapsed is attached only when the timer is not already running, and StopTimeTimer
        /// detaches it. This keeps exactly one subscription across repeated tab switches.
        /// </summary>
        private void StartTimeTimer()
        {
            try
            {
                if (_timeTimerRunning)
                {
                    return; // already running
                }
                _timeTimer.Interval = 1000;
                _timeTimer.Elapsed += new ElapsedEventHandler(TimeTimerElapsed);
                _timeTimer.SynchronizingObject = this; // Sychronize with the main UI thread
                _timeTimer.Start();
                _timeTimerRunning = true;
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.StartTimeTimer(): " + ex);
            }
        }

        private void StopTimeTimer()
        {
            try
            {
                if (!_timeTimerRunning)
                {
                    return; // not running.
                }
                _timeTimer.Stop();
                _timeTimer.Elapsed -= new ElapsedEventHandler(TimeTimerElapsed);
                _timeTimerRunning = false;
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.StopTimeTimer(): " + ex);
            }
        }

        /// <summary>
        /// Any selection other than the first tab stops the clock and hides Apply, because Apply
        /// only saves the Site Info fields.
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (e.Action == TabControlAction.Selected && e.TabPageIndex == 0)
                {
                    StartTimeTimer();
                    cmApply.Visible = true;
                }
                else
                {
                    StopTimeTimer();
                    cmApply.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.tabControl_Selected(): " + ex);
            }
        }

        // This 1 second timer shows the computer time and, every 5 seconds, queues a command to the
        // controller that requests the current time from the device.
        private void TimeTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                DateTime now = DateTime.Now;

                // Ticks fire once a second, but only those landing on a second divisible by 5
                // queue a device-time request. For example, 10:15:20 queues one, while 10:15:21
                // only updates the computer clock.
                if ((now.Second % 5) == 0)  // every 5 seconds
                {
                    if (Controller.IsConnected)
                    {
                        if (Controller.HTTPLogEnabled)
                        {
                            Logger.LogDebug("CMControl.TimeTimerElapsed(): new Command_GetDeviceTime");
                        }
                        Controller.Commands.Add(new Command_GetDeviceTime(Controller.Model, View, Controller));
                    }
                }

                cmsComputerTime.Text = now.ToString();
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.TimeTimerElapsed(): " + ex);
            }
        }

        /// <summary>
        /// Saving runs before the device write. SetSiteNameInDevice reassigns the model's site
        /// name, which is the same text SaveControls has already stored.
        /// </summary>
        private void cmApply_Click(object sender, EventArgs e)
        {
            try
            {
                SaveControls(); // Write the site info back into the database.
                SetSiteNameInDevice(); // Write the site name into the device
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmApply_Click(): " + ex);
            }
        }

        /// <summary>
        /// The View can cancel the tab change through the event arguments.
        /// </summary>
        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                View.TabControlSelecting(e);
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.tabControl_Selecting(): " + ex);
            }
        }

        /// <summary>
        /// Re-entrancy guard. While View.EnableControls runs from one radio handler, radio events
        /// it triggers still set the comm type but do not call EnableControls again.
        /// </summary>
        private bool _changingRadioButton = false;

        /// <summary>
        /// Each radio handler stores its own comm type in the model as soon as its event fires, so
        /// the model follows the radio buttons without waiting for SaveControls.
        /// </summary>
        private void cmdRadioDirect_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Controller.Model.CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_DIRECT;
                if (!_changingRadioButton)
                {
                    _changingRadioButton = true;
                    View.EnableControls();
                    _changingRadioButton = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmdRadioDirect_CheckedChanged(): " + ex);
            }
        }

        private void cmdRadioTCP_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Controller.Model.CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP;
                if (!_changingRadioButton)
                {
                    _changingRadioButton = true;
                    View.EnableControls();
                    _changingRadioButton = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.cmdRadioTCP_CheckedChanged(): " + ex);
            }
        }

        private void cmdComboCOMPort_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmdComboBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmdTextTCPAddress_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Queues a navigation to the device's clone page without posting data.
        /// </summary>
        private void cmTest_Click(object sender, EventArgs e)
        {
            Controller.Commands.Add(new Command_Navigate(Controller.Model, View, Controller, "clone.html", false, ""));
        }


        private void cmsSiteAddressText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void cmsManholeNumberText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void cmsSiteCommentsText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void cmsAltitudeText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void cmsLatitudeText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void cmsLongitudeText_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void EnableApply()
        {
            try
            {
                if (Controller == null || Controller.Model == null || !Controller.Model.SiteLoaded)
                {
                    cmApply.Enabled = false;
                    return;
                }

                double alt = string.IsNullOrEmpty(cmsAltitudeText.Text) ? 0 : Convert.ToDouble(cmsAltitudeText.Text);
                double lat = string.IsNullOrEmpty(cmsLatitudeText.Text) ? 0 : Convert.ToDouble(cmsLatitudeText.Text);
                double lon = string.IsNullOrEmpty(cmsLongitudeText.Text) ? 0 : Convert.ToDouble(cmsLongitudeText.Text);

                cmApply.Enabled = (
                    (cmsSiteNameText.Text != Controller.Model.SiteDescription) ||
                    (cmsSiteAddressText.Text != Controller.Model.SiteAddress) ||
                    (cmsManholeNumberText.Text != Controller.Model.SiteManholeNumber) ||
                    (cmsSiteCommentsText.Text != Controller.Model.SiteComments) ||
                    (alt != Controller.Model.SiteAltitude) ||
                    (lat != Controller.Model.SiteLatitude) ||
                    (lon != Controller.Model.SiteLongitude)
                    );
            }
            catch (Exception ex)
            {
                Logger.LogError("CMControl.EnableApply(): " + ex);
            }
        }
    }
}
