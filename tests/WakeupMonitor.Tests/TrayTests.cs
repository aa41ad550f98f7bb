using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WakeupMonitor;
using Xunit;

// Windows and the in-process scheduler state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TrayTests
{
    // Runs the action while closing each message box it shows; returns their texts.
    private static List<string> ClosingMessageBoxes(Action action)
    {
        List<string> texts = new List<string>();
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            action();
        }
        return texts;
    }

    // The tray menu: with no service control manager the service reads as stopped, so only Start
    // is offered, and starting it is refused; Open shows the monitor (which finds no service to
    // talk to), Exit closes it.
    [Fact]
    public void TrayMenu_OpensTheMonitor_AndReportsAServiceItCannotStart()
    {
        WakeApplicationContext context = new WakeApplicationContext();
        ContextMenuStrip menu = (ContextMenuStrip)typeof(WakeApplicationContext).GetField("m_wakeMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context);
        ToolStripItem[] items = menu.Items.Cast<ToolStripItem>().Where(i => i is ToolStripMenuItem).ToArray();
        Assert.Equal(new[] { "Open Wakeup Monitor", "Configure Scheduler Service", "Start Scheduler Service", "Stop Scheduler Service", "Exit Wakeup Monitor" }, items.Select(i => i.Text));
        Assert.True(items[2].Enabled);
        Assert.False(items[3].Enabled);

        Assert.Equal(new[] { "The TelnoVex Schedule Service could not be started." }, ClosingMessageBoxes(() => items[2].PerformClick()));

        Assert.Equal(new[] { "Could not communicate with the TelnoVex Schedule Service." }, ClosingMessageBoxes(() => items[0].PerformClick()));
        Assert.Single(Application.OpenForms.OfType<MainForm>());

        items[4].PerformClick();
        Assert.Empty(Application.OpenForms.OfType<MainForm>());
    }
}
