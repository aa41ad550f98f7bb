/*
 * Holds one saved printer setup (the DEVMODE and DEVNAMES global-memory blocks used by the print
 * and page-setup dialogs, plus orientation and four margins) and moves it to and from a registry
 * key. LoadFromRegistry rebuilds the blocks from binary values through SafeGlobalHandle.FromBytes
 * and reads the rest as DWORDs. SaveToRegistry writes them back through SafeGlobalHandle.ToBytes.
 * Every property setter raises m_requiresSave, even for an unchanged value, and both Load and Save
 * clear it.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Utility.Win32;
using System.Runtime.ConstrainedExecution;

namespace Utility
{
    public class PrintSettings
    {
        /// <summary>
        /// Filled only by LoadFromRegistry from the DEVNAMES block; assigning DevNames afterwards
        /// leaves it unchanged.
        /// </summary>
        string m_printerName;

        // The device mode structure contains information
        // about the initialization and environment of a printer
        // device.  The structure is in a global, moveable block
        // of memory returned by the PageSetupDlg and PrintDlg
        // common dialog boxes.
        SafeGlobalHandle m_hDevMode;

        // The device names structure is a block of four strings that
        // identify the driver, printer and port name. The structure
        // is in a global, moveable block of memory returned by the
        // PageSetupDlg and PrintDlg common dialog boxes.
        SafeGlobalHandle m_hDevNames;

        bool m_isLandscape;

        bool m_requiresSave;

        /// <summary>
        /// Start at DEFAULT_MARGIN, and LoadFromRegistry resets each to it when the value is absent
        /// or cannot be converted.
        /// </summary>
        private int m_leftMargin = DEFAULT_MARGIN, m_rightMargin = DEFAULT_MARGIN, m_topMargin = DEFAULT_MARGIN, m_bottomMargin = DEFAULT_MARGIN;

        private const int DEFAULT_MARGIN = 100;

        public string PrinterName
        {
            get { return m_printerName; }
        }

        public SafeGlobalHandle DevNames
        {
            get { return m_hDevNames; }
            set
            {
                m_hDevNames = value;
                m_requiresSave = true;
            }
        }

        public SafeGlobalHandle DevMode
        {
            get { return m_hDevMode; }
            set
            {
                m_hDevMode = value;
                m_requiresSave = true;
            }
        }

        public bool IsLandscape
        {
            get { return m_isLandscape; }
            set
            {
                m_isLandscape = value;
                m_requiresSave = true;
            }
        }

        public int LeftMargin
        {
            get { return m_leftMargin; }
            set
            {
                m_leftMargin = value;
                m_requiresSave = true;
            }
        }

        public int RightMargin
        {
            get { return m_rightMargin; }
            set
            {
                m_rightMargin = value;
                m_requiresSave = true;
            }
        }

        public int TopMargin
        {
            get { return m_topMargin; }
            set
            {
                m_topMargin = value;
                m_requiresSave = true;
            }
        }

        public int BottomMargin
        {
            get { return m_bottomMargin; }
            set
            {
                m_bottomMargin = value;
                m_requiresSave = true;
            }
        }

        public bool RequiresSave
        {
            get { return m_requiresSave; }
        }

        public void LoadFromRegistry(RegistryKey printerSettingsKey)
        {
            m_hDevNames = GetGlobalBytes(printerSettingsKey, "PrinterDevNames");
            // DevNames is null when the value is absent or not binary (see GetGlobalBytes), so the
            // name is read only from a usable block; otherwise m_printerName keeps its previous
            // value.
            if (m_hDevNames != null && !m_hDevNames.IsInvalid)
            {
                m_printerName = GetName(m_hDevNames);
            }

            m_hDevMode = GetGlobalBytes(printerSettingsKey, "PrinterDevMode");
            // Stored as a DWORD, so Convert.ToBoolean maps any nonzero number to true; an absent
            // value falls back to false.
            m_isLandscape = Convert.ToBoolean(printerSettingsKey.GetValue("Landscape", false));

            m_leftMargin = GetIntValue(printerSettingsKey, "LeftMargin", DEFAULT_MARGIN);
            m_rightMargin = GetIntValue(printerSettingsKey, "RightMargin", DEFAULT_MARGIN);
            m_topMargin = GetIntValue(printerSettingsKey, "TopMargin", DEFAULT_MARGIN);
            m_bottomMargin = GetIntValue(printerSettingsKey, "BottomMargin", DEFAULT_MARGIN);

            m_requiresSave = false;
        }

        public void SaveToRegistry(RegistryKey printerSettingsKey)
        {
            SetGlobalBytes(printerSettingsKey, "PrinterDevNames", m_hDevNames);
            SetGlobalBytes(printerSettingsKey, "PrinterDevMode", m_hDevMode);
            printerSettingsKey.SetValue("Landscape", m_isLandscape, RegistryValueKind.DWord);

            printerSettingsKey.SetValue("LeftMargin", m_leftMargin, RegistryValueKind.DWord);
            printerSettingsKey.SetValue("RightMargin", m_rightMargin, RegistryValueKind.DWord);
            printerSettingsKey.SetValue("TopMargin", m_topMargin, RegistryValueKind.DWord);
            printerSettingsKey.SetValue("BottomMargin", m_bottomMargin, RegistryValueKind.DWord);

            m_requiresSave = false;
        }

        private int GetIntValue(Microsoft.Win32.RegistryKey key, string name, int defaultValue)
        {
            try
            {
                // The default covers an absent value through GetValue, and through the catch it
                // also covers stored data that cannot be converted to an int.
                return Convert.ToInt32(key.GetValue(name, defaultValue));
            }
            catch
            {
                return defaultValue;
            }
        }

        private SafeGlobalHandle GetGlobalBytes(RegistryKey key, string name)
        {
            try
            {
                // An absent value gives null, which FromBytes passes back as null; a value that is
                // not a byte array throws on the cast and also yields null.
                return SafeGlobalHandle.FromBytes((byte[])key.GetValue(name));
            }
            catch
            {
                return null;
            }
        }

        private void SetGlobalBytes(RegistryKey key, string name, SafeGlobalHandle value)
        {
            // A null or empty handle deletes the value, with no error if it is already gone, so a
            // later load returns null for it rather than old bytes.
            if(value != null && !value.IsInvalid)
            {
                key.SetValue(name, value.ToBytes(), RegistryValueKind.Binary);
            }
            else
            {
                key.DeleteValue(name, false);
            }
        }

        unsafe private string GetName(SafeGlobalHandle hDevNames)
        {
            // Locks the moveable block to get its address, reads the DEVNAMES header, then steps
            // wDeviceOffset characters from the start; an offset of 8 lands 16 bytes in, since
            // char is two bytes. The text there is read as UTF-16 up to its terminating NUL.
            IntPtr devNames = Kernel32.GlobalLock(hDevNames.Handle);
            DEVNAMES names = new DEVNAMES();
            Marshal.PtrToStructure(devNames, names);

            char* pName = (char*)devNames.ToPointer();

            pName += names.wDeviceOffset;

            string printer = new string(pName);

            Kernel32.GlobalUnlock(hDevNames.Handle);

            return printer;
        }

        /// <summary>
        /// Header of the DEVNAMES block: four 16-bit fields, 8 bytes in sequential order; the first
        /// three are character offsets from the block start to the driver, device and port strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class DEVNAMES
        {
            public short wDriverOffset;
            public short wDeviceOffset;
            public short wOutputOffset;
            public short wDefault;
        }
    }
}
