// The dialog a row's help button shows: the connected module, the action chosen for it and the database
// module it uses.
using System.Drawing;
using System.Windows.Forms;

using ConfigManagementLib;
using ModuleResolutionLib;
using ModuleResolutionGUILib.Properties;

namespace ModuleResolutionGUILib
{
    public class HelpForm : Form
    {
        public HelpForm(Module physicalModule, EnumResolutionState state, Module virtualModule)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(400, 75);
            // Any state the switch does not list keeps this "none" text.
            string action = Resources.NONE;
            switch (state)
            {
                case EnumResolutionState.MATCHED_WITH: action = Resources.MATCHED_WITH; break;
                case EnumResolutionState.ADD: action = Resources.ADD_TO_DATABASE; break;
                case EnumResolutionState.CLONE_FROM: action = Resources.CLONE_FROM_DATABASE; break;
                case EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM:
                // Both configure-like states get the same label, so this dialog does not tell them
                // apart.
                case EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM: action = Resources.CONFIGURE_TO_DATABASE; break;
            }
            Label text = new Label();
            text.SetBounds(10, 10, 380, 30);
            // physicalModule is dereferenced here, so it must not be null. With no database module
            // the text ends after the action, for example "A: none" instead of "A: matched with
            // B".
            text.Text = physicalModule.DesiredModuleName + ": " + action + (virtualModule == null ? "" : " " + virtualModule.DesiredModuleName);
            Controls.Add(text);
            Button ok = new Button();
            ok.Text = "OK";
            // At x 315 and width 75 the button ends at 390, which leaves a 10 px margin in the
            // 400-wide client. Its bottom at 65 leaves the same margin below.
            ok.SetBounds(315, 42, 75, 23);
            ok.DialogResult = DialogResult.OK;
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
