// The dialog GUIUserStrategy.CloneAddAbort shows: one ModuleEntry row per connected module, where the user
// chooses to add the module to the database or clone it from a database module. OK is enabled once every
// row has an action.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ConfigManagementLib;
using ConfigManagementNetLib;
using ModuleResolutionLib;
using ModuleResolutionGUILib.Properties;
using Utility;

namespace ModuleResolutionGUILib
{
    public class CloneAddAbortForm : Form
    {
        private readonly List<ModuleEntry> entries_ = new List<ModuleEntry>();
        private readonly Button ok_;

        public CloneAddAbortForm(IOmegaNetwork omegaNetwork, ref ModuleStack physicalStack, ref StackResolutionState physicalStackState,
                                 ref ModuleStack virtualStack, ref StackResolutionState virtualStackState)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            // column headings over the rows ModuleEntry lays out
            Rectangle extent = new Rectangle(10, 15, 0, 0);
            foreach (KeyValuePair<int, string> heading in new Dictionary<int, string> {
                { 45, Resources.CONNECTED_MODULES }, { 255, Resources.ACTION }, { 435, Resources.DATABASE_MODULES } })
            {
                Label label = new Label();
                label.SetBounds(heading.Key, 15, 180, 15);
                label.Text = heading.Value;
                Controls.Add(label);
            }
            for (int i = 0; i < physicalStack.Count; ++i)
            {
                ModuleEntry entry = new ModuleEntry(omegaNetwork, Controls, ref physicalStack, ref physicalStackState, ref virtualStack, ref virtualStackState, i);
                entry.ActionChanged += (sender, e) => UpdateOK();
                extent = SizeUtil.Expand(extent, entry.Create());
                entries_.Add(entry);
            }
            ClientSize = new Size(extent.Right + 10, extent.Bottom + 45);
            ok_ = DialogButtons.Add(this, extent.Bottom + 12);
            UpdateOK();
        }

        private void UpdateOK()
        {
            ok_.Enabled = entries_.TrueForAll(entry => entry.ValidSelection);
        }
    }
}
