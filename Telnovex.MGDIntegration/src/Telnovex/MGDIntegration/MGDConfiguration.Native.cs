using System;
using System.Collections.Generic;

namespace Telnovex.MGDIntegration
{
    // The members of MGDConfiguration its callers use (MGDUtilLib.FLConversions, 024, 033) and the
    // decompiled class lacks (native code not in the suite): the constructors, the text settings
    // and the advanced commands. The text settings are CStrings of the native record, so null reads
    // back as "".
    public partial class MGDConfiguration
    {
        public MGDConfiguration(MGDMeterType meterType)
        {
            unsafe
            {
                m_spConfiguration = new ConfigurationPointer(Module1.NewConfiguration());
            }
            MeterType = meterType;
        }

        /// <summary>A new record assigned from the other one (the native operator=).</summary>
        public MGDConfiguration(MGDConfiguration configuration)
        {
            unsafe
            {
                m_spConfiguration = new ConfigurationPointer(Module1.NewConfiguration());
                Module1.CopyConfiguration(m_spConfiguration.Ptr(), (CMGDConfiguration*)configuration.NativePointer.ToPointer());
            }
        }

        public string FirmwareRevision
        {
            get { unsafe { return Module1.ReadCString(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szFirmwareRevision); } }
            set { unsafe { Module1.SetCString(&ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szFirmwareRevision, value); } }
        }

        public string SerialNumber
        {
            get { unsafe { return Module1.ReadCString(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szSerialNumber); } }
            set { unsafe { Module1.SetCString(&ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szSerialNumber, value); } }
        }

        public string SiteID
        {
            get { unsafe { return Module1.ReadCString(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szSiteID); } }
            set { unsafe { Module1.SetCString(&ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szSiteID, value); } }
        }

        public string PhoneNumber
        {
            get { unsafe { return Module1.ReadCString(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szPhoneNumber); } }
            set { unsafe { Module1.SetCString(&ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szPhoneNumber, value); } }
        }

        public string ExternalAddress
        {
            get { unsafe { return Module1.ReadCString(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szExternalAddress); } }
            set { unsafe { Module1.SetCString(&ConfigurationPointer.op_MemberSelection(m_spConfiguration)->szExternalAddress, value); } }
        }

        /// <summary>The advanced commands, one a line.</summary>
        public string GetAdvancedCommandsAsString()
        {
            var commands = new List<string>();
            unsafe
            {
                for (int i = 0; i < AdvancedCommandCount; i++)
                    commands.Add(Module1.GetExtraString(ConfigurationPointer.op_MemberSelection(m_spConfiguration), i));
            }
            return string.Join("\r\n", commands);
        }

        /// <summary>Adds each non-empty line of the text as an advanced command.</summary>
        public void SetAdvancedCommandsAsString(string commands)
        {
            if (commands == null)
                return;
            foreach (string command in commands.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                unsafe
                {
                    Module1.AddExtraString(ConfigurationPointer.op_MemberSelection(m_spConfiguration), command);
                }
            }
        }
    }
}
