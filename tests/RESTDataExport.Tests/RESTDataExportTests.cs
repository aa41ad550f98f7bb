using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

/// <summary>The window's export to the ingestion server, played on 127.0.0.1 by the test.</summary>
public class RESTDataExportTests
{
    /// <summary>
    /// The ingestion server's place: an HttpListener giving the token and a WebSocket service at the
    /// data path answering each action with Success, then "Ingestion Complete". The program's
    /// AuthUrl / WebSockerUrl settings point at it while it lives.
    /// </summary>
    private sealed class Peer : IDisposable
    {
        public int AuthStatus = 200;
        public string AuthBody, TokenSeen;
        public readonly List<JObject> Actions = new List<JObject>();
        private readonly HttpListener _http = new HttpListener();
        private readonly WebSocketServer _ws;

        public Peer()
        {
            string authUrl = "http://127.0.0.1:" + FreePort() + "/";
            _http.Prefixes.Add(authUrl);
            _http.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = _http.GetContext();
                        using (var r = new System.IO.StreamReader(c.Request.InputStream)) AuthBody = r.ReadToEnd();
                        c.Response.StatusCode = AuthStatus;
                        c.Response.AddHeader("Authorization", "Bearer tok-9");
                        c.Response.Close();
                    }
                }
                catch (Exception) { } // listener stopped
            }) { IsBackground = true }.Start();
            int wsPort = FreePort();
            _ws = new WebSocketServer(IPAddress.Loopback, wsPort);
            _ws.AddWebSocketService<Ingest>("/iplistener", b => b.Peer = this);
            _ws.Start();
            Utility.Registry.SetUserString("RESTDataExport", null, "AuthUrl", authUrl);
            Utility.Registry.SetUserString("RESTDataExport", null, "WebSockerUrl", "ws://127.0.0.1:" + wsPort);
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private class Ingest : WebSocketBehavior
        {
            public Peer Peer;
            protected override void OnOpen() { Peer.TokenSeen = Context.QueryString["token"]; }
            protected override void OnMessage(MessageEventArgs e)
            {
                foreach (JObject action in JArray.Parse(Encoding.UTF8.GetString(e.RawData)))
                {
                    lock (Peer.Actions) Peer.Actions.Add(action);
                    Send(Encoding.UTF8.GetBytes("{\"type\":\"Success\"}"));
                }
                Send(Encoding.UTF8.GetBytes("Ingestion Complete"));
            }
        }

        public string[] Sent() { lock (Actions) return Actions.Select(a => a["type"] + " " + a["resource"]["type"]).ToArray(); }

        public void Dispose()
        {
            Utility.Registry.UserHive("RESTDataExport", null).DeleteValue("AuthUrl", false);
            Utility.Registry.UserHive("RESTDataExport", null).DeleteValue("WebSockerUrl", false);
            _ws.Stop();
            _http.Close();
        }
    }

    // Opens the database in the window, adds Site A (its module and level data set) and sets the
    // data range around the samples, the server's user and password and every emit option.
    private static RESTDataExport.MainForm OpenForm(TestDatabase t)
    {
        var form = new RESTDataExport.MainForm();
        form.Show();
        TestDatabase.Call(TestDatabase.Get<DatabaseForm.OpenDatabaseForm>(form, "_odf"), "AddFileDatabase", t.Path_);
        TestDatabase.Get<Button>(form, "bOpenDatabase").PerformClick();
        TestDatabase.Get<TabControl>(form, "tabControl").SelectedIndex = 2;
        TreeView nodeTree = TestDatabase.Get<TreeView>(form, "nodeTree");
        nodeTree.SelectedNode = nodeTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Site A");
        TestDatabase.Get<Button>(form, "bAddData").PerformClick();
        TestDatabase.Get<DateTimePicker>(form, "dateDataStart").Value = TestDatabase.T0.Date;
        TestDatabase.Get<DateTimePicker>(form, "timeDataStart").Value = TestDatabase.T0.AddHours(-1);
        TestDatabase.Get<DateTimePicker>(form, "dateDataEnd").Value = TestDatabase.T0.Date;
        TestDatabase.Get<DateTimePicker>(form, "timeDataEnd").Value = TestDatabase.T0.AddHours(1);
        TestDatabase.Get<TextBox>(form, "authUrlText").Text = "127.0.0.1";
        TestDatabase.Get<TextBox>(form, "authUnameText").Text = "meter";
        TestDatabase.Get<TextBox>(form, "authPassText").Text = "secret";
        // The emit options come back from the registry, where an earlier window left them.
        foreach (string emit in new[] { "emitSiteInfo", "emitDeviceInfo", "emitDataInfo", "emitEventInfo" })
            TestDatabase.Get<CheckBox>(form, emit).Checked = true;
        return form;
    }

    [Fact]
    public void Export_SendsTheSiteItsDeviceAndTheDataInRange_EmitOptionsLeaveSomeOut()
    {
        using (Peer peer = new Peer())
        using (TestDatabase t = new TestDatabase("Site A"))
        using (RESTDataExport.MainForm form = OpenForm(t))
        {
            Button export = TestDatabase.Get<Button>(form, "bExport");
            Assert.True(export.Enabled);
            Assert.Empty(TestDatabase.ClosingMessageBoxes(() => export.PerformClick()));

            JObject credentials = JObject.Parse(peer.AuthBody);
            Assert.Equal("meter", (string)credentials["username"]);
            Assert.Equal("secret", (string)credentials["password"]);
            Assert.Equal("tok-9", peer.TokenSeen);
            Assert.Equal(new[] { "Create Site", "Create Device", "Create Quantity" }, peer.Sent());
            Assert.Equal("Site A", (string)peer.Actions[0]["resource"]["name"]);
            Assert.Equal("Site A module", (string)peer.Actions[1]["resource"]["name"]);
            Assert.Equal("Site A", (string)peer.Actions[1]["resource"]["site"]);
            JObject quantity = (JObject)peer.Actions[2]["resource"];
            Assert.Equal("Level", (string)quantity["name"]);
            Assert.Equal("Site A module", (string)quantity["device"]);
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, quantity["data"].Select(d => (double)d["value"][0]));

            // Without site and device info only the data goes.
            peer.Actions.Clear();
            TestDatabase.Get<CheckBox>(form, "emitSiteInfo").Checked = false;
            TestDatabase.Get<CheckBox>(form, "emitDeviceInfo").Checked = false;
            Assert.Empty(TestDatabase.ClosingMessageBoxes(() => export.PerformClick()));
            Assert.Equal(new[] { "Create Quantity" }, peer.Sent());
            form.Close();
        }
    }

    [Fact]
    public void Export_RefusedToken_IsReportedAndNothingIsSent()
    {
        using (Peer peer = new Peer { AuthStatus = 401 })
        using (TestDatabase t = new TestDatabase("Site A"))
        using (RESTDataExport.MainForm form = OpenForm(t))
        {
            Assert.Equal(new[] { "AUTHENTICATION_FAILED" }, TestDatabase.ClosingMessageBoxes(() => TestDatabase.Get<Button>(form, "bExport").PerformClick()));
            Assert.Null(peer.TokenSeen);
            Assert.Empty(peer.Sent());
            form.Close();
        }
    }

    [Fact]
    public void ScheduledExport_RunsTheExportEveryIntervalWithinTheRunWindow()
    {
        using (Peer peer = new Peer())
        using (TestDatabase t = new TestDatabase("Site A"))
        using (RESTDataExport.MainForm form = OpenForm(t))
        {
            // Run window: from yesterday to tomorrow, 00:00 to 23:59 each day; first interval (3 ticks).
            TestDatabase.Get<DateTimePicker>(form, "dateStartExport").Value = DateTime.Today.AddDays(-1);
            TestDatabase.Get<DateTimePicker>(form, "dateStopExport").Value = DateTime.Today.AddDays(1);
            TestDatabase.Get<DateTimePicker>(form, "timeStartExport").Value = DateTime.Today;
            TestDatabase.Get<DateTimePicker>(form, "timeStopExport").Value = DateTime.Today.AddHours(23).AddMinutes(59);
            TestDatabase.Get<CheckBox>(form, "checkBox1").Checked = true;
            var timer = (System.Timers.Timer)typeof(RESTDataExport.MainForm).GetField("aTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(timer.Enabled);

            // Each tick is one pass: the export runs on the third.
            Assert.Empty(TestDatabase.ClosingMessageBoxes(() =>
            {
                RESTDataExport.MainForm.OnTimedEvent(timer, null);
                RESTDataExport.MainForm.OnTimedEvent(timer, null);
                Assert.Empty(peer.Sent());
                RESTDataExport.MainForm.OnTimedEvent(timer, null);
            }));
            Assert.Equal(new[] { "Create Site", "Create Device", "Create Quantity" }, peer.Sent());

            // Outside the day's window no export runs.
            peer.Actions.Clear();
            TestDatabase.Get<DateTimePicker>(form, "timeStopExport").Value = DateTime.Today;
            for (int i = 0; i < 3; i++)
                RESTDataExport.MainForm.OnTimedEvent(timer, null);
            Assert.Empty(peer.Sent());

            TestDatabase.Get<CheckBox>(form, "checkBox1").Checked = false;
            Assert.False(timer.Enabled);
            form.Close();
        }
    }
}
