using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WakeupMonitor;
using Xunit;

public class TrayTests
{
    // The tray menu: with no service control manager the service reads as stopped, so only Start
    // is offered, and starting it is refused; Open shows the monitor (which finds no service to
    // talk to), Exit closes it.
    [Fact]
    public void TrayMenu_OpensTheMonitor_AndReportsAServiceItCannotStart()
    {
        using ServicePortTurn turn = new ServicePortTurn(); // no test's service runs meanwhile
        WakeApplicationContext context = new WakeApplicationContext();
        ContextMenuStrip menu = (ContextMenuStrip)typeof(WakeApplicationContext).GetField("m_wakeMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context);
        ToolStripItem[] items = menu.Items.Cast<ToolStripItem>().Where(i => i is ToolStripMenuItem).ToArray();
        Assert.Equal(new[] { "Open Wakeup Monitor", "Configure Scheduler Service", "Start Scheduler Service", "Stop Scheduler Service", "Exit Wakeup Monitor" }, items.Select(i => i.Text));
        Assert.True(items[2].Enabled);
        Assert.False(items[3].Enabled);

        Assert.Equal(new[] { "The TelnoVex Schedule Service could not be started." }, TestDatabase.ClosingMessageBoxes(() => items[2].PerformClick()));

        Assert.Equal(new[] { "Could not communicate with the TelnoVex Schedule Service." }, TestDatabase.ClosingMessageBoxes(() => items[0].PerformClick()));
        Assert.Single(Application.OpenForms.OfType<MainForm>());

        items[4].PerformClick();
        Assert.Empty(Application.OpenForms.OfType<MainForm>());
    }
}
