// The dialog a row's info button shows: the connected module beside the database module.
using System.Drawing;
using System.Windows.Forms;

using ConfigManagementLib;
using ModuleResolutionGUILib.Properties;

namespace ModuleResolutionGUILib
{
    public class ModuleComparisonForm : Form
    {
        /// <summary>
        /// Either module may be null, in which case that column shows its heading over an empty
        /// box.
        /// </summary>
        public ModuleComparisonForm(Module physicalModule, Module virtualModule)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(620, 300);
            // Columns 295 wide at x 10 and x 315 leave a 10 px gap between them and end at 610, 10
            // px inside the 620-wide client.
            AddColumn(10, Resources.CONNECTED_MODULES, physicalModule);
            AddColumn(315, Resources.DATABASE_MODULES, virtualModule);
        }

        private void AddColumn(int x, string heading, Module module)
        {
            Label label = new Label();
            label.SetBounds(x, 10, 295, 15);
            label.Text = heading;
            Controls.Add(label);
            TextBox text = new TextBox();
            text.Multiline = true;
            text.ReadOnly = true;
            text.ScrollBars = ScrollBars.Vertical;
            text.SetBounds(x, 30, 295, 260);
            if (module != null)
            {
                // The header is three lines: site / module name, model name and number, then
                // Neuron ID with the domain.subnet.node address.
                text.Text = module.DesiredSiteName + " / " + module.DesiredModuleName + "\r\n" + module.ModelName + " " + module.ModelNumber +
                            "\r\n" + module.NeuronID + "  " + module.Domain + "." + module.Subnet + "." + module.Node + "\r\n";
                // Each item the module enumerates adds one line: its OmegaSPID, name and qualifier
                // pair.
                foreach (SysProcBase sysProc in module)
                    text.Text += sysProc.OmegaSPID + ": " + sysProc.SysProcName + " (" + sysProc.PrimaryQual + "/" + sysProc.SubQual + ")\r\n";
            }
            Controls.Add(text);
        }
    }
}
