using System;
using Telnovex.UI;

namespace BradeTra
{
    partial class CMControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CMLib.CMWebBrowser webBrowser;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMControl));
            this.webBrowser = new CMLib.CMWebBrowser();
            this.cmConnect = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.cmSiteInfoTab = new System.Windows.Forms.TabPage();
            this.cmsDateTimeGroupBox = new System.Windows.Forms.GroupBox();
            this.cmsDeviceTime = new System.Windows.Forms.Label();
            this.cmsTimezoneLabel = new System.Windows.Forms.Label();
            this.cmsComputerTime = new System.Windows.Forms.Label();
            this.cmsComputerTimeLabel = new System.Windows.Forms.Label();
            this.cmsDeviceTimeLabel = new System.Windows.Forms.Label();
            this.cmsTimezoneComboBox = new System.Windows.Forms.ComboBox();
            this.cmsSychDeviceTimeButton = new System.Windows.Forms.Button();
            this.cmsGPSInformationLabel = new System.Windows.Forms.GroupBox();
            this.cmsLongitudeText = new Telnovex.UI.NumericTextBox();
            this.cmsLongitudeLabel = new System.Windows.Forms.Label();
            this.cmsLatitudeText = new Telnovex.UI.NumericTextBox();
            this.cmsLatitudeLabel = new System.Windows.Forms.Label();
            this.cmsAltitudeText = new Telnovex.UI.NumericTextBox();
            this.cmsAltitudeLabel = new System.Windows.Forms.Label();
            this.cmsSiteCommentsText = new System.Windows.Forms.TextBox();
            this.cmsSiteCommentsLabel = new System.Windows.Forms.Label();
            this.cmsManholeNumberText = new System.Windows.Forms.TextBox();
            this.cmsManholeNumberLabel = new System.Windows.Forms.Label();
            this.cmsSiteAddressText = new System.Windows.Forms.TextBox();
            this.cmsSiteAddressLabel = new System.Windows.Forms.Label();
            this.cmsSiteNameText = new System.Windows.Forms.TextBox();
            this.cmsSiteNameLabel = new System.Windows.Forms.Label();
            this.cmDevicesTab = new System.Windows.Forms.TabPage();
            this.cmdConnectionInformation = new System.Windows.Forms.GroupBox();
            this.cmdTextTCPAddress = new System.Windows.Forms.TextBox();
            this.cmdComboBaudRate = new System.Windows.Forms.ComboBox();
            this.cmdComboCOMPort = new System.Windows.Forms.ComboBox();
            this.cmdTCPAddress = new System.Windows.Forms.Label();
            this.cmdBaudRate = new System.Windows.Forms.Label();
            this.cmdCOMPort = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdRadioTCP = new System.Windows.Forms.RadioButton();
            this.cmdRadioDirect = new System.Windows.Forms.RadioButton();
            this.cmdType = new System.Windows.Forms.Label();
            this.cmdBCVersionText = new System.Windows.Forms.Label();
            this.cmdBCVersionLabel = new System.Windows.Forms.Label();
            this.cmdSerialNumberText = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdHWVersionText = new System.Windows.Forms.Label();
            this.cmdHWVersionLabel = new System.Windows.Forms.Label();
            this.cmdSWVersionText = new System.Windows.Forms.Label();
            this.cmdSWVersionLabel = new System.Windows.Forms.Label();
            this.cmdModelNumberText = new System.Windows.Forms.Label();
            this.cmModelNumberLabel = new System.Windows.Forms.Label();
            this.cmdModelNameText = new System.Windows.Forms.Label();
            this.cmdModelNameLabel = new System.Windows.Forms.Label();
            this.cmdModuleNameText = new System.Windows.Forms.Label();
            this.cmdModuleNameLabel = new System.Windows.Forms.Label();
            this.cmdDeviceInformation = new System.Windows.Forms.GroupBox();
            this.cmProgramTab = new System.Windows.Forms.TabPage();
            this.fileProgressPercent = new System.Windows.Forms.Label();
            this.fileProgressLabel = new System.Windows.Forms.Label();
            this.fileProgressBar = new System.Windows.Forms.ProgressBar();
            this.cmpHome = new System.Windows.Forms.Button();
            this.cmpInterrogate = new System.Windows.Forms.Button();
            this.cmHelp = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusText = new System.Windows.Forms.Label();
            this.cmApply = new System.Windows.Forms.Button();
            this.cmTest = new System.Windows.Forms.Button();
            this.packetCount = new System.Windows.Forms.Label();
            this.tabControl.SuspendLayout();
            this.cmSiteInfoTab.SuspendLayout();
            this.cmsDateTimeGroupBox.SuspendLayout();
            this.cmsGPSInformationLabel.SuspendLayout();
            this.cmDevicesTab.SuspendLayout();
            this.cmdConnectionInformation.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.cmProgramTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            this.webBrowser.ProgressChanged += new System.Windows.Forms.WebBrowserProgressChangedEventHandler(this.webBrowser_ProgressChanged);
            // 
            // cmConnect
            // 
            resources.ApplyResources(this.cmConnect, "cmConnect");
            this.cmConnect.Name = "cmConnect";
            this.cmConnect.UseVisualStyleBackColor = true;
            this.cmConnect.Click += new System.EventHandler(this.bConnect_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.cmSiteInfoTab);
            this.tabControl.Controls.Add(this.cmDevicesTab);
            this.tabControl.Controls.Add(this.cmProgramTab);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // cmSiteInfoTab
            // 
            this.cmSiteInfoTab.Controls.Add(this.cmsDateTimeGroupBox);
            this.cmSiteInfoTab.Controls.Add(this.cmsGPSInformationLabel);
            this.cmSiteInfoTab.Controls.Add(this.cmsSiteCommentsText);
            this.cmSiteInfoTab.Controls.Add(this.cmsSiteCommentsLabel);
            this.cmSiteInfoTab.Controls.Add(this.cmsManholeNumberText);
            this.cmSiteInfoTab.Controls.Add(this.cmsManholeNumberLabel);
            this.cmSiteInfoTab.Controls.Add(this.cmsSiteAddressText);
            this.cmSiteInfoTab.Controls.Add(this.cmsSiteAddressLabel);
            this.cmSiteInfoTab.Controls.Add(this.cmsSiteNameText);
            this.cmSiteInfoTab.Controls.Add(this.cmsSiteNameLabel);
            resources.ApplyResources(this.cmSiteInfoTab, "cmSiteInfoTab");
            this.cmSiteInfoTab.Name = "cmSiteInfoTab";
            this.cmSiteInfoTab.UseVisualStyleBackColor = true;
            // 
            // cmsDateTimeGroupBox
            // 
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsDeviceTime);
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsTimezoneLabel);
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsComputerTime);
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsComputerTimeLabel);
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsDeviceTimeLabel);
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsTimezoneComboBox);
            this.cmsDateTimeGroupBox.Controls.Add(this.cmsSychDeviceTimeButton);
            resources.ApplyResources(this.cmsDateTimeGroupBox, "cmsDateTimeGroupBox");
            this.cmsDateTimeGroupBox.Name = "cmsDateTimeGroupBox";
            this.cmsDateTimeGroupBox.TabStop = false;
            // 
            // cmsDeviceTime
            // 
            resources.ApplyResources(this.cmsDeviceTime, "cmsDeviceTime");
            this.cmsDeviceTime.Name = "cmsDeviceTime";
            // 
            // cmsTimezoneLabel
            // 
            resources.ApplyResources(this.cmsTimezoneLabel, "cmsTimezoneLabel");
            this.cmsTimezoneLabel.Name = "cmsTimezoneLabel";
            // 
            // cmsComputerTime
            // 
            resources.ApplyResources(this.cmsComputerTime, "cmsComputerTime");
            this.cmsComputerTime.Name = "cmsComputerTime";
            // 
            // cmsComputerTimeLabel
            // 
            resources.ApplyResources(this.cmsComputerTimeLabel, "cmsComputerTimeLabel");
            this.cmsComputerTimeLabel.Name = "cmsComputerTimeLabel";
            // 
            // cmsDeviceTimeLabel
            // 
            resources.ApplyResources(this.cmsDeviceTimeLabel, "cmsDeviceTimeLabel");
            this.cmsDeviceTimeLabel.Name = "cmsDeviceTimeLabel";
            // 
            // cmsTimezoneComboBox
            // 
            this.cmsTimezoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmsTimezoneComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.cmsTimezoneComboBox, "cmsTimezoneComboBox");
            this.cmsTimezoneComboBox.Name = "cmsTimezoneComboBox";
            // 
            // cmsSychDeviceTimeButton
            // 
            resources.ApplyResources(this.cmsSychDeviceTimeButton, "cmsSychDeviceTimeButton");
            this.cmsSychDeviceTimeButton.Name = "cmsSychDeviceTimeButton";
            this.cmsSychDeviceTimeButton.UseVisualStyleBackColor = true;
            this.cmsSychDeviceTimeButton.Click += new System.EventHandler(this.cmsSychDeviceTimeButton_Click);
            // 
            // cmsGPSInformationLabel
            // 
            this.cmsGPSInformationLabel.Controls.Add(this.cmsLongitudeText);
            this.cmsGPSInformationLabel.Controls.Add(this.cmsLongitudeLabel);
            this.cmsGPSInformationLabel.Controls.Add(this.cmsLatitudeText);
            this.cmsGPSInformationLabel.Controls.Add(this.cmsLatitudeLabel);
            this.cmsGPSInformationLabel.Controls.Add(this.cmsAltitudeText);
            this.cmsGPSInformationLabel.Controls.Add(this.cmsAltitudeLabel);
            resources.ApplyResources(this.cmsGPSInformationLabel, "cmsGPSInformationLabel");
            this.cmsGPSInformationLabel.Name = "cmsGPSInformationLabel";
            this.cmsGPSInformationLabel.TabStop = false;
            // 
            // cmsLongitudeText
            // 
            this.cmsLongitudeText.AllowSpace = false;
            resources.ApplyResources(this.cmsLongitudeText, "cmsLongitudeText");
            this.cmsLongitudeText.Name = "cmsLongitudeText";
            this.cmsLongitudeText.TextChanged += new System.EventHandler(this.cmsLongitudeText_TextChanged);
            // 
            // cmsLongitudeLabel
            // 
            resources.ApplyResources(this.cmsLongitudeLabel, "cmsLongitudeLabel");
            this.cmsLongitudeLabel.Name = "cmsLongitudeLabel";
            // 
            // cmsLatitudeText
            // 
            this.cmsLatitudeText.AllowSpace = false;
            resources.ApplyResources(this.cmsLatitudeText, "cmsLatitudeText");
            this.cmsLatitudeText.Name = "cmsLatitudeText";
            this.cmsLatitudeText.TextChanged += new System.EventHandler(this.cmsLatitudeText_TextChanged);
            // 
            // cmsLatitudeLabel
            // 
            resources.ApplyResources(this.cmsLatitudeLabel, "cmsLatitudeLabel");
            this.cmsLatitudeLabel.Name = "cmsLatitudeLabel";
            // 
            // cmsAltitudeText
            // 
            this.cmsAltitudeText.AllowSpace = false;
            resources.ApplyResources(this.cmsAltitudeText, "cmsAltitudeText");
            this.cmsAltitudeText.Name = "cmsAltitudeText";
            this.cmsAltitudeText.TextChanged += new System.EventHandler(this.cmsAltitudeText_TextChanged);
            // 
            // cmsAltitudeLabel
            // 
            resources.ApplyResources(this.cmsAltitudeLabel, "cmsAltitudeLabel");
            this.cmsAltitudeLabel.Name = "cmsAltitudeLabel";
            // 
            // cmsSiteCommentsText
            // 
            resources.ApplyResources(this.cmsSiteCommentsText, "cmsSiteCommentsText");
            this.cmsSiteCommentsText.Name = "cmsSiteCommentsText";
            this.cmsSiteCommentsText.TextChanged += new System.EventHandler(this.cmsSiteCommentsText_TextChanged);
            // 
            // cmsSiteCommentsLabel
            // 
            resources.ApplyResources(this.cmsSiteCommentsLabel, "cmsSiteCommentsLabel");
            this.cmsSiteCommentsLabel.Name = "cmsSiteCommentsLabel";
            // 
            // cmsManholeNumberText
            // 
            resources.ApplyResources(this.cmsManholeNumberText, "cmsManholeNumberText");
            this.cmsManholeNumberText.Name = "cmsManholeNumberText";
            this.cmsManholeNumberText.TextChanged += new System.EventHandler(this.cmsManholeNumberText_TextChanged);
            // 
            // cmsManholeNumberLabel
            // 
            resources.ApplyResources(this.cmsManholeNumberLabel, "cmsManholeNumberLabel");
            this.cmsManholeNumberLabel.Name = "cmsManholeNumberLabel";
            // 
            // cmsSiteAddressText
            // 
            resources.ApplyResources(this.cmsSiteAddressText, "cmsSiteAddressText");
            this.cmsSiteAddressText.Name = "cmsSiteAddressText";
            this.cmsSiteAddressText.TextChanged += new System.EventHandler(this.cmsSiteAddressText_TextChanged);
            // 
            // cmsSiteAddressLabel
            // 
            resources.ApplyResources(this.cmsSiteAddressLabel, "cmsSiteAddressLabel");
            this.cmsSiteAddressLabel.Name = "cmsSiteAddressLabel";
            // 
            // cmsSiteNameText
            // 
            resources.ApplyResources(this.cmsSiteNameText, "cmsSiteNameText");
            this.cmsSiteNameText.Name = "cmsSiteNameText";
            this.cmsSiteNameText.TextChanged += new System.EventHandler(this.cmsSiteNameText_TextChanged);
            // 
            // cmsSiteNameLabel
            // 
            resources.ApplyResources(this.cmsSiteNameLabel, "cmsSiteNameLabel");
            this.cmsSiteNameLabel.Name = "cmsSiteNameLabel";
            // 
            // cmDevicesTab
            // 
            this.cmDevicesTab.Controls.Add(this.cmdConnectionInformation);
            this.cmDevicesTab.Controls.Add(this.cmdBCVersionText);
            this.cmDevicesTab.Controls.Add(this.cmdBCVersionLabel);
            this.cmDevicesTab.Controls.Add(this.cmdSerialNumberText);
            this.cmDevicesTab.Controls.Add(this.label1);
            this.cmDevicesTab.Controls.Add(this.cmdHWVersionText);
            this.cmDevicesTab.Controls.Add(this.cmdHWVersionLabel);
            this.cmDevicesTab.Controls.Add(this.cmdSWVersionText);
            this.cmDevicesTab.Controls.Add(this.cmdSWVersionLabel);
            this.cmDevicesTab.Controls.Add(this.cmdModelNumberText);
            this.cmDevicesTab.Controls.Add(this.cmModelNumberLabel);
            this.cmDevicesTab.Controls.Add(this.cmdModelNameText);
            this.cmDevicesTab.Controls.Add(this.cmdModelNameLabel);
            this.cmDevicesTab.Controls.Add(this.cmdModuleNameText);
            this.cmDevicesTab.Controls.Add(this.cmdModuleNameLabel);
            this.cmDevicesTab.Controls.Add(this.cmdDeviceInformation);
            resources.ApplyResources(this.cmDevicesTab, "cmDevicesTab");
            this.cmDevicesTab.Name = "cmDevicesTab";
            this.cmDevicesTab.UseVisualStyleBackColor = true;
            // 
            // cmdConnectionInformation
            // 
            this.cmdConnectionInformation.Controls.Add(this.cmdTextTCPAddress);
            this.cmdConnectionInformation.Controls.Add(this.cmdComboBaudRate);
            this.cmdConnectionInformation.Controls.Add(this.cmdComboCOMPort);
            this.cmdConnectionInformation.Controls.Add(this.cmdTCPAddress);
            this.cmdConnectionInformation.Controls.Add(this.cmdBaudRate);
            this.cmdConnectionInformation.Controls.Add(this.cmdCOMPort);
            this.cmdConnectionInformation.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.cmdConnectionInformation, "cmdConnectionInformation");
            this.cmdConnectionInformation.Name = "cmdConnectionInformation";
            this.cmdConnectionInformation.TabStop = false;
            // 
            // cmdTextTCPAddress
            // 
            resources.ApplyResources(this.cmdTextTCPAddress, "cmdTextTCPAddress");
            this.cmdTextTCPAddress.Name = "cmdTextTCPAddress";
            this.cmdTextTCPAddress.TextChanged += new System.EventHandler(this.cmdTextTCPAddress_TextChanged);
            // 
            // cmdComboBaudRate
            // 
            this.cmdComboBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdComboBaudRate.FormattingEnabled = true;
            resources.ApplyResources(this.cmdComboBaudRate, "cmdComboBaudRate");
            this.cmdComboBaudRate.Name = "cmdComboBaudRate";
            this.cmdComboBaudRate.SelectedIndexChanged += new System.EventHandler(this.cmdComboBaudRate_SelectedIndexChanged);
            // 
            // cmdComboCOMPort
            // 
            this.cmdComboCOMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdComboCOMPort.FormattingEnabled = true;
            resources.ApplyResources(this.cmdComboCOMPort, "cmdComboCOMPort");
            this.cmdComboCOMPort.Name = "cmdComboCOMPort";
            this.cmdComboCOMPort.SelectedIndexChanged += new System.EventHandler(this.cmdComboCOMPort_SelectedIndexChanged);
            // 
            // cmdTCPAddress
            // 
            resources.ApplyResources(this.cmdTCPAddress, "cmdTCPAddress");
            this.cmdTCPAddress.Name = "cmdTCPAddress";
            // 
            // cmdBaudRate
            // 
            resources.ApplyResources(this.cmdBaudRate, "cmdBaudRate");
            this.cmdBaudRate.Name = "cmdBaudRate";
            // 
            // cmdCOMPort
            // 
            resources.ApplyResources(this.cmdCOMPort, "cmdCOMPort");
            this.cmdCOMPort.Name = "cmdCOMPort";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdRadioTCP);
            this.groupBox2.Controls.Add(this.cmdRadioDirect);
            this.groupBox2.Controls.Add(this.cmdType);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cmdRadioTCP
            // 
            resources.ApplyResources(this.cmdRadioTCP, "cmdRadioTCP");
            this.cmdRadioTCP.Name = "cmdRadioTCP";
            this.cmdRadioTCP.TabStop = true;
            this.cmdRadioTCP.UseVisualStyleBackColor = true;
            this.cmdRadioTCP.CheckedChanged += new System.EventHandler(this.cmdRadioTCP_CheckedChanged);
            // 
            // cmdRadioDirect
            // 
            resources.ApplyResources(this.cmdRadioDirect, "cmdRadioDirect");
            this.cmdRadioDirect.Name = "cmdRadioDirect";
            this.cmdRadioDirect.TabStop = true;
            this.cmdRadioDirect.UseVisualStyleBackColor = true;
            this.cmdRadioDirect.CheckedChanged += new System.EventHandler(this.cmdRadioDirect_CheckedChanged);
            // 
            // cmdType
            // 
            resources.ApplyResources(this.cmdType, "cmdType");
            this.cmdType.Name = "cmdType";
            // 
            // cmdBCVersionText
            // 
            resources.ApplyResources(this.cmdBCVersionText, "cmdBCVersionText");
            this.cmdBCVersionText.Name = "cmdBCVersionText";
            // 
            // cmdBCVersionLabel
            // 
            resources.ApplyResources(this.cmdBCVersionLabel, "cmdBCVersionLabel");
            this.cmdBCVersionLabel.Name = "cmdBCVersionLabel";
            // 
            // cmdSerialNumberText
            // 
            resources.ApplyResources(this.cmdSerialNumberText, "cmdSerialNumberText");
            this.cmdSerialNumberText.Name = "cmdSerialNumberText";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmdHWVersionText
            // 
            resources.ApplyResources(this.cmdHWVersionText, "cmdHWVersionText");
            this.cmdHWVersionText.Name = "cmdHWVersionText";
            // 
            // cmdHWVersionLabel
            // 
            resources.ApplyResources(this.cmdHWVersionLabel, "cmdHWVersionLabel");
            this.cmdHWVersionLabel.Name = "cmdHWVersionLabel";
            // 
            // cmdSWVersionText
            // 
            resources.ApplyResources(this.cmdSWVersionText, "cmdSWVersionText");
            this.cmdSWVersionText.Name = "cmdSWVersionText";
            // 
            // cmdSWVersionLabel
            // 
            resources.ApplyResources(this.cmdSWVersionLabel, "cmdSWVersionLabel");
            this.cmdSWVersionLabel.Name = "cmdSWVersionLabel";
            // 
            // cmdModelNumberText
            // 
            resources.ApplyResources(this.cmdModelNumberText, "cmdModelNumberText");
            this.cmdModelNumberText.Name = "cmdModelNumberText";
            // 
            // cmModelNumberLabel
            // 
            resources.ApplyResources(this.cmModelNumberLabel, "cmModelNumberLabel");
            this.cmModelNumberLabel.Name = "cmModelNumberLabel";
            // 
            // cmdModelNameText
            // 
            resources.ApplyResources(this.cmdModelNameText, "cmdModelNameText");
            this.cmdModelNameText.Name = "cmdModelNameText";
            // 
            // cmdModelNameLabel
            // 
            resources.ApplyResources(this.cmdModelNameLabel, "cmdModelNameLabel");
            this.cmdModelNameLabel.Name = "cmdModelNameLabel";
            // 
            // cmdModuleNameText
            // 
            resources.ApplyResources(this.cmdModuleNameText, "cmdModuleNameText");
            this.cmdModuleNameText.Name = "cmdModuleNameText";
            // 
            // cmdModuleNameLabel
            // 
            resources.ApplyResources(this.cmdModuleNameLabel, "cmdModuleNameLabel");
            this.cmdModuleNameLabel.Name = "cmdModuleNameLabel";
            // 
            // cmdDeviceInformation
            // 
            resources.ApplyResources(this.cmdDeviceInformation, "cmdDeviceInformation");
            this.cmdDeviceInformation.Name = "cmdDeviceInformation";
            this.cmdDeviceInformation.TabStop = false;
            // 
            // cmProgramTab
            // 
            this.cmProgramTab.Controls.Add(this.fileProgressPercent);
            this.cmProgramTab.Controls.Add(this.fileProgressLabel);
            this.cmProgramTab.Controls.Add(this.fileProgressBar);
            this.cmProgramTab.Controls.Add(this.cmpHome);
            this.cmProgramTab.Controls.Add(this.cmpInterrogate);
            this.cmProgramTab.Controls.Add(this.webBrowser);
            resources.ApplyResources(this.cmProgramTab, "cmProgramTab");
            this.cmProgramTab.Name = "cmProgramTab";
            this.cmProgramTab.UseVisualStyleBackColor = true;
            // 
            // fileProgressPercent
            // 
            resources.ApplyResources(this.fileProgressPercent, "fileProgressPercent");
            this.fileProgressPercent.Name = "fileProgressPercent";
            // 
            // fileProgressLabel
            // 
            resources.ApplyResources(this.fileProgressLabel, "fileProgressLabel");
            this.fileProgressLabel.Name = "fileProgressLabel";
            // 
            // fileProgressBar
            // 
            resources.ApplyResources(this.fileProgressBar, "fileProgressBar");
            this.fileProgressBar.Name = "fileProgressBar";
            // 
            // cmpHome
            // 
            resources.ApplyResources(this.cmpHome, "cmpHome");
            this.cmpHome.Name = "cmpHome";
            this.cmpHome.UseVisualStyleBackColor = true;
            this.cmpHome.Click += new System.EventHandler(this.cmpHome_Click);
            // 
            // cmpInterrogate
            // 
            resources.ApplyResources(this.cmpInterrogate, "cmpInterrogate");
            this.cmpInterrogate.Name = "cmpInterrogate";
            this.cmpInterrogate.UseVisualStyleBackColor = true;
            this.cmpInterrogate.Click += new System.EventHandler(this.cmpInterrogate_Click);
            // 
            // cmHelp
            // 
            resources.ApplyResources(this.cmHelp, "cmHelp");
            this.cmHelp.Name = "cmHelp";
            this.cmHelp.UseVisualStyleBackColor = true;
            this.cmHelp.Click += new System.EventHandler(this.cmHelp_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // statusText
            // 
            resources.ApplyResources(this.statusText, "statusText");
            this.statusText.Name = "statusText";
            // 
            // cmApply
            // 
            resources.ApplyResources(this.cmApply, "cmApply");
            this.cmApply.Name = "cmApply";
            this.cmApply.UseVisualStyleBackColor = true;
            this.cmApply.Click += new System.EventHandler(this.cmApply_Click);
            // 
            // cmTest
            // 
            resources.ApplyResources(this.cmTest, "cmTest");
            this.cmTest.Name = "cmTest";
            this.cmTest.UseVisualStyleBackColor = true;
            this.cmTest.Click += new System.EventHandler(this.cmTest_Click);
            // 
            // packetCount
            // 
            resources.ApplyResources(this.packetCount, "packetCount");
            this.packetCount.Name = "packetCount";
            // 
            // CMControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.packetCount);
            this.Controls.Add(this.cmTest);
            this.Controls.Add(this.cmApply);
            this.Controls.Add(this.statusText);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cmHelp);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.cmConnect);
            this.Name = "CMControl";
            this.tabControl.ResumeLayout(false);
            this.cmSiteInfoTab.ResumeLayout(false);
            this.cmSiteInfoTab.PerformLayout();
            this.cmsDateTimeGroupBox.ResumeLayout(false);
            this.cmsDateTimeGroupBox.PerformLayout();
            this.cmsGPSInformationLabel.ResumeLayout(false);
            this.cmsGPSInformationLabel.PerformLayout();
            this.cmDevicesTab.ResumeLayout(false);
            this.cmdConnectionInformation.ResumeLayout(false);
            this.cmdConnectionInformation.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.cmProgramTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button cmConnect;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage cmSiteInfoTab;
        private System.Windows.Forms.TabPage cmDevicesTab;
        private System.Windows.Forms.TabPage cmProgramTab;
  
        private System.Windows.Forms.TextBox cmsSiteNameText;
        private System.Windows.Forms.Label cmsSiteNameLabel;
        private System.Windows.Forms.TextBox cmsSiteAddressText;
        private System.Windows.Forms.Label cmsSiteAddressLabel;

        private System.Windows.Forms.TextBox cmsManholeNumberText;
        private System.Windows.Forms.Label cmsManholeNumberLabel;
        private System.Windows.Forms.Label cmsSiteCommentsLabel;
        private System.Windows.Forms.TextBox cmsSiteCommentsText;
        private System.Windows.Forms.GroupBox cmsGPSInformationLabel;
        private NumericTextBox cmsLatitudeText;
        private System.Windows.Forms.Label cmsLatitudeLabel;
        private NumericTextBox cmsAltitudeText;
        private System.Windows.Forms.Label cmsAltitudeLabel;
        private NumericTextBox cmsLongitudeText;
        private System.Windows.Forms.Label cmsLongitudeLabel;
        private System.Windows.Forms.Label cmdModuleNameText;
        private System.Windows.Forms.Label cmdModuleNameLabel;
        private System.Windows.Forms.Label cmdModelNameText;
        private System.Windows.Forms.Label cmdModelNameLabel;
        private System.Windows.Forms.Label cmModelNumberLabel;
        private System.Windows.Forms.Label cmdModelNumberText;
        private System.Windows.Forms.Label cmdHWVersionText;
        private System.Windows.Forms.Label cmdHWVersionLabel;
        private System.Windows.Forms.Label cmdSWVersionText;
        private System.Windows.Forms.Label cmdSWVersionLabel;
        private System.Windows.Forms.GroupBox cmsDateTimeGroupBox;
        private System.Windows.Forms.Label cmsDeviceTime;
        private System.Windows.Forms.Label cmsTimezoneLabel;
        private System.Windows.Forms.Label cmsComputerTime;
        private System.Windows.Forms.Label cmsComputerTimeLabel;
        private System.Windows.Forms.Label cmsDeviceTimeLabel;
        private System.Windows.Forms.ComboBox cmsTimezoneComboBox;
        private System.Windows.Forms.Button cmsSychDeviceTimeButton;
        private System.Windows.Forms.Button cmpHome;
        private System.Windows.Forms.Button cmpInterrogate;
        private System.Windows.Forms.Label cmdSerialNumberText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label cmdBCVersionText;
        private System.Windows.Forms.Label cmdBCVersionLabel;
        private System.Windows.Forms.Button cmHelp;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label statusText;
        private System.Windows.Forms.Button cmApply;
        private System.Windows.Forms.GroupBox cmdConnectionInformation;
        private System.Windows.Forms.Label cmdTCPAddress;
        private System.Windows.Forms.Label cmdBaudRate;
        private System.Windows.Forms.Label cmdCOMPort;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton cmdRadioTCP;
        private System.Windows.Forms.RadioButton cmdRadioDirect;
        private System.Windows.Forms.Label cmdType;
        private System.Windows.Forms.GroupBox cmdDeviceInformation;
        private System.Windows.Forms.Button cmTest;
        private System.Windows.Forms.Label fileProgressLabel;
        private System.Windows.Forms.ProgressBar fileProgressBar;
        private System.Windows.Forms.Label fileProgressPercent;
        private System.Windows.Forms.Label packetCount;
        private System.Windows.Forms.ComboBox cmdComboBaudRate;
        private System.Windows.Forms.ComboBox cmdComboCOMPort;
        private System.Windows.Forms.TextBox cmdTextTCPAddress;
    }
}
