using System;
using System.Drawing;
using System.Windows.Forms;

namespace DatabaseForm
{
    /// <summary>
    /// The combo box helper OpenDatabaseForm calls. Telnovex.UI.ComboBoxUtil (033) has the same
    /// method, but 033 builds on this assembly (ArchiveDatabaseForm), so it cannot be used here.
    /// </summary>
    public class ComboBoxUtil
    {
        // Widens the drop-down list so that every entry shows entirely, within the screen.
        public static void UpdateComboBoxDropDownWidth(ComboBox cb)
        {
            using (Graphics g = cb.CreateGraphics())
            {
                float textWidth = 0.0F;
                foreach (object o in cb.Items)
                {
                    textWidth = Math.Max(textWidth, g.MeasureString(o.ToString(), cb.Font).Width);
                }
                // 15 pixels for the vertical scroll bar
                int dropDownWidth = Math.Min((int)Math.Round(textWidth + 15.0F), Screen.GetWorkingArea(cb).Width);
                if (dropDownWidth > cb.DropDownWidth)
                {
                    cb.DropDownWidth = dropDownWidth;
                }
            }
        }
    }
}
