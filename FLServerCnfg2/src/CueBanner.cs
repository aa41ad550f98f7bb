/*
 * Shows and reads the grey hint text that appears in an empty TextBox or ComboBox by sending Win32
 * window messages through SendMessage. Each public overload only chooses the edit or combo box
 * message and passes it to one of two shared helpers. The helpers work on the control's window
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace FLServerCnfg2
{
    public static class CueBanner
    {
        /// <summary>
        /// Set/get message identifiers for edit controls and for combo boxes; the public overloads
        /// choose the pair that matches the control type.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;
        private const int EM_GETCUEBANNER = 0x1502;
        private const int CB_SETCUEBANNER = 0x1703;
        private const int CB_GETCUEBANNER = 0x1704;

        /// <summary>
        /// Both externs bind to the same SendMessage entry point, each with a signature that
        /// marshals its string argument.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern void SetCueBanner(IntPtr hWnd, int msg, [MarshalAs(UnmanagedType.Bool)]bool wParam, [MarshalAs(UnmanagedType.LPWStr)]string lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int GetCueBanner(IntPtr hWnd, int msg, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder lpString, int nMaxCount);

        public static string GetText(TextBox textBox)
        {
            return GetTextInternal(textBox, EM_GETCUEBANNER);
        }

        public static bool SetText(TextBox textBox, string text)
        {
            return SetTextInternal(textBox, EM_SETCUEBANNER, text, false);
        }

        public static bool SetText(TextBox textBox, string text, bool displayWhenFocused)
        {
            return SetTextInternal(textBox, EM_SETCUEBANNER, text, displayWhenFocused);
        }

        public static string GetText(ComboBox comboBox)
        {
            return GetTextInternal(comboBox, CB_GETCUEBANNER);
        }

        public static bool SetText(ComboBox comboBox, string text)
        {
            return SetTextInternal(comboBox, CB_SETCUEBANNER, text, false);
        }

        public static bool SetText(ComboBox comboBox, string text, bool displayWhenFocused)
        {
            return SetTextInternal(comboBox, CB_SETCUEBANNER, text, displayWhenFocused);
        }

        /// <summary>
        /// Reading Control.Handle creates the window if it does not exist yet. The bool goes in
        /// wParam, which for the edit message controls whether the hint stays visible while the
        /// control has focus. True only means the message was sent, because the SendMessage result
        /// is not checked.
        /// </summary>
        private static bool SetTextInternal(Control control, int msg, string text, bool displayWhenFocused)
        {
            if (control.Handle == IntPtr.Zero)
                return false;
            
            SetCueBanner(control.Handle, msg, displayWhenFocused, text);

            return true;
        }

        private static string GetTextInternal(Control control, int msg)
        {
            if (control.Handle == IntPtr.Zero)
                return String.Empty;

            // The native side copies at most this many characters into the buffer, so a longer
            // hint comes back cut short; when no hint is set the buffer stays empty and "" is
            // returned.
            const int length = 4096;
            StringBuilder sb = new StringBuilder(length);

            GetCueBanner(control.Handle, msg, sb, length);

            return sb.ToString();
        }
    }
}
