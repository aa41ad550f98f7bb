using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CMLib;
using LorsaNor;
using LorsaNor.Tests;
using Xunit;

public class CMControllerTests
{
    /// <summary>
    /// deviceTime is the only view part passed in, and the first test reads the synchronised clock
    /// from it; every other view argument is null.
    /// </summary>
    internal static CMController NewController(TempDatabase db, ushort port, Label deviceTime = null)
    {
        // Disconnect shows the splash screen from the temp folder, where the program puts it
        string splash = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Signature_Splash_Screen.png");
        // The file is copied only when absent, because File.Copy without overwrite throws if the
        // target exists, as it will after the first use.
        if (!System.IO.File.Exists(splash))
            System.IO.File.Copy("Signature_Splash_Screen.png", splash);
        var model = new CMModel();
        model.SetConnection(db.Conn);
        var controller = new CMController { Model = model };
        controller.View = new CMView(model, controller, null, null, deviceTime, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null);
        controller.View.GraphicalView = false;
        controller.ConfigureQuickConnect("127.0.0.1", port);
        return controller;
    }

    internal static void WaitFor(Func<bool> done)
    {
        // Polls at most 300 times, 100 ms apart, about 30 seconds; the assert checks once more, so
        // a condition still false at the end fails the test instead of returning quietly.
        for (int i = 0; i < 300 && !done(); i++) Thread.Sleep(100);
        Assert.True(done());
    }

    [Fact]
    public void Connect_ReadsTheDeviceIntoTheDatabase_ThenSetsAndReadsTheDeviceTime()
    {
        using (var db = new TempDatabase())
        using (var meter = new StandIn("CMMeter", "meter"))
        {
            var deviceTime = new Label();
            using (CMController controller = NewController(db, meter.Port, deviceTime))
            {
                string response;
                // On failure Connect returns false with the reason in response, as the
                // refusing-meter test shows.
                Assert.True(controller.Connect(out response, null, null));
                Assert.True(controller.IsConnected);
                Assert.Equal("SN4711", controller.Model.DeviceSerialNumber);
                Assert.Equal(new[] { 2, 7, 15 }, new int[] { controller.Model.DeviceMajorSoftwareRev, controller.Model.DeviceMinorSoftwareRev, controller.Model.DeviceMicroSoftwareRev });
                Assert.Equal(new[] { 1, 2, 3 }, new int[] { controller.Model.DeviceMajorBootCodeRev, controller.Model.DeviceMinorBootCodeRev, controller.Model.DeviceMicroBootCodeRev });
                Assert.Equal("Creek Road", db.Conn.Cache.GetSiteByDescription(null, "Creek Road").description);

                // the meter's clock runs with this machine's until it is set
                Assert.InRange((controller.GetDeviceTime() - DateTime.Now).TotalSeconds, -5, 5);

                // synchronise: the clock is set through the form to this minute, then read back into the label
                controller.SynchDeviceTime();
                // The label is filled asynchronously, so the test waits for any text before
                // parsing it.
                WaitFor(() => deviceTime.Text != "");
                DateTime set = DateTime.Parse(deviceTime.Text);
                // The clock is set to the start of the minute and read back shortly after, so
                // seconds fall in 0 to 4; if sync runs at 10:23:47, the read-back is about
                // 10:23:00 to 10:23:04, up to 47 seconds behind now, inside the -65 to 5 second
                // window.
                Assert.InRange(set.Second, 0, 4);
                Assert.InRange((set - DateTime.Now).TotalSeconds, -65, 5);
                Assert.True(meter.Took(r => r.StartsWith("POST /generic_save.html") && r.Contains("function=set_clock")));

                controller.DoLogout();
                Assert.True(meter.Took(r => r.StartsWith("GET /logout.html")));
                controller.Disconnect();
                Assert.False(controller.IsConnected);
            }
        }
    }

    // A device opened by its name comes with the connection stored for it.
    [Fact]
    public void OpenSite_ByDeviceName_LoadsTheDeviceAndItsConnection()
    {
        using (var db = new TempDatabase())
        {
            var stored = new CMModel();
            stored.SetConnection(db.Conn);
            stored.SiteDescription = "Creek Road";
            stored.DeviceModuleName = "Meter 1";
            stored.CommPortType = ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP;
            stored.TCPAddress = "10.0.0.7";
            stored.TCPPort = 2324;
            Assert.True(stored.UpdateSite(null));

            var model = new CMModel();
            model.SetConnection(db.Conn);
            Assert.True(model.OpenSite(null, db.Conn.Cache.GetSiteByDescription(null, "Creek Road").id, "Meter 1"));
            Assert.True(model.DeviceLoaded);
            Assert.Equal(ENUM_COMM_PORT_TYPE_EX.COMM_PORT_TYPE_TCP, model.CommPortType);
            Assert.Equal("10.0.0.7", model.TCPAddress);
            Assert.Equal(2324, model.TCPPort);
        }
    }

    [Fact]
    public void Connect_ToAMeterThatRefuses_ReportsOpenFailed()
    {
        // Port 0 lets the system pick a free port, and stopping the listener at once leaves
        // nothing listening there, so the connection is refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        ushort port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using (var db = new TempDatabase())
        using (CMController controller = NewController(db, port))
        {
            string response;
            Assert.False(controller.Connect(out response, null, null));
            // Matched as a substring, so any wording around "Open failed" passes.
            Assert.Contains("Open failed", response);
            Assert.False(controller.IsConnected);
        }
    }
}
