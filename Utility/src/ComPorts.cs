using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.IO.Ports;

namespace Utility
{
    /// <summary>
    /// A representation of a COM port.
    /// </summary>
    public class COMPortInfo
    {
        /// <summary>
        /// Gets the port number.
        /// </summary>
        public Int32 Number
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the port name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the COM port description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Initializes a new instance of the COMPortInfo class.
        /// </summary>
        /// <param name="number">The port number.</param>
        /// <param name="name">The port name.</param>
        /// <param name="description">The COM port description.</param>
        public COMPortInfo(Int32 number, string name, string description)
        {
            Number = number;
            Name = name;
            Description = description;
        }

        /// <summary>
        /// Gets a string representing the COM port.
        /// </summary>
        /// <returns>The name of the COM port followed by the description of
        /// the port if a description is provided.</returns>
        public override string ToString()
        {
            // A null Description is not equal to string.Empty, so it yields "Name - ".
            return Name + (Description == string.Empty ? "" : " - " + Description);
        }
    }

    /// <summary>
    /// Gets the serial COM ports of a computer.
    /// </summary>
    public class ComPorts
    {
        /// <summary>
        /// Gets the serial COM ports of a computer.
        /// </summary>
        /// <returns>List of COM port information objects.</returns>
        public static List<COMPortInfo> Get()
        {
            List<COMPortInfo> ret = new List<COMPortInfo>();
            try
            {
                // Port names from SerialPort are matched to Plug and Play captions that contain
                // "(COMn)", which supplies a readable description.
                string[] ports = SerialPort.GetPortNames();
                ManagementObjectCollection objCol;
                // The query runs through WMI and enumerates every Plug and Play device, so it can
                // be slow.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity"))
                {
                    objCol = searcher.Get();
                }
                foreach (ManagementBaseObject pnpEntity in objCol)
                {
                    foreach (var port in ports)
                    {
                        if (pnpEntity["Caption"] != null)
                        {
                            var desc = pnpEntity["Caption"].ToString();
                            // Port "COM1" also appears inside "(COM1)" only, not "(COM10)",
                            // because the parentheses are part of the search text.
                            if (desc.Contains("(" + port + ")"))
                            {
                                // Names that do not match COMn, such as virtual port names, are
                                // left out, because Number must be parsed from them.
                                MatchCollection potentialComport = Regex.Matches(port, @"COM([0-9]+)", RegexOptions.IgnorePatternWhitespace);
                                if (potentialComport.Count > 0)
                                {
                                    // For the caption "USB Serial Port (COM3)", the port number is
                                    // 3 and the description is "USB Serial Port".
                                    string fDesc = desc.Replace("(" + port + ")", "").Trim();
                                    ret.Add(new COMPortInfo(Convert.ToInt32(potentialComport[0].Groups[1].Value), port, fDesc));
                                }
                            }
                        }
                    }
                }
                // Add an base port, this should never happen but if it does it is better than returning a NULL port list
                foreach (var port in ports)
                {
                    // A port matched by several devices is added once for each of them, and this
                    // pass adds only ports that no device matched.
                    bool found = false;
                    foreach (var p in ret)
                    {
                        if (p.Name == port) found = true;
                    }
                    if (found == false)
                    {
                        MatchCollection potentialComport1 = Regex.Matches(port, @"COM([0-9]+)", RegexOptions.IgnorePatternWhitespace);
                        if (potentialComport1.Count > 0)
                        {
                            ret.Add(new COMPortInfo(Convert.ToInt32(potentialComport1[0].Groups[1].Value), port, String.Empty));
                        }
                    }
                }

                // Remove "STMicroelectronics" from COM port name
                for (int i = 0; i < ret.Count; i++)
                {
                    // Only an exact caption match is renamed.
                    if (ret[i].Description == "STMicroelectronics Virtual COM Port")
                    {
                        ret[i].Description = "Zenritro DuraTracker Virtual COM Port";
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure the ports found so far are still returned, so the list may be
                // partial but is never null.
                Logger.LogError(e);
            }
            return ret;
        }
    }


}
