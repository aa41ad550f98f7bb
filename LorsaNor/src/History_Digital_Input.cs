using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class maps tokens to strings that are used by the History_Digital_Input_Saved and History_Case_Interrupt_Saved
    /// messages.
    /// </summary>
    public static class DDUString
    {
        /// <summary>
        /// Gets string corresponding to the token supplied.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <returns>The corresponding string.</returns>
        public static string Get(int id)
        {
            // Only tokens 72000 to 72023 have resource strings; any token outside that range gives
            // the unknown text instead of a lookup.
            if ((id >= 72000) && (id <= 72000 + 23))
                return FLStrings.ResourceManager.GetString("CM_DDUString_" + id, FLStrings.Culture);
            else
                return FLStrings.CM_Unknown;
        }

        /// <summary>
        /// Gets the string to indicate whether or not a condition is on or off.
        /// </summary>
        /// <param name="on">True: On.</param>
        /// <returns>A string reflecting whether a condition is on or off.</returns>
        public static string GetOnOff(bool on)
        {
            // Tokens 72010 and 72011 serve as the on and off words, so those resource entries must
            // stay as they are.
            return FLStrings.ResourceManager.GetString(on ? "CM_DDUString_72010" : "CM_DDUString_72011", FLStrings.Culture);
        }
    }

    /// <summary>
    /// This class tracks states of the digital inputs.
    /// </summary>
    public class History_Digital_Input_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the sysproc name.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }
        /// <summary>
        /// Gets the on string number.
        /// </summary>
        /// <value>The on string number.</value>
        public int OnStringNumber { get; private set; }
        /// <summary>
        /// Gets the off string number.
        /// </summary>
        /// <value>The off string number.</value>
        public int OffStringNumber { get; private set; }
        /// <summary>
        /// Gets the on time.
        /// </summary>
        /// <value>The on time.</value>
        public int OnTime { get; private set; }
        /// <summary>
        /// Gets the off time.
        /// </summary>
        /// <value>The off time.</value>
        public int OffTime { get; private set; }

        /// <summary>
        /// The on and off string numbers are tokens, resolved through DDUString only when the entry
        /// is printed.
        /// </summary>
        public History_Digital_Input_Saved(DateTime timeStamp, int onStringNumber, int offStringNumber, int onTime, int offTime,
            string sysprocName)
            : base(timeStamp)
        {
            OnStringNumber = onStringNumber;
            OffStringNumber = offStringNumber;
            OnTime = onTime;
            OffTime = offTime;
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            // A token outside the known range turns into the unknown text rather than throwing.
            return FLStrings.CM_DigitalInputSavedFormat(SysprocName, DDUString.Get(OnStringNumber),
                DDUString.Get(OffStringNumber), OnTime, OffTime);
        }
    }

    /// <summary>
    /// This class tracks the status of the power source, rain, and ContactInput.
    /// </summary>
    public class History_Case_Interrupt_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="LorsaNor.History_Case_Interrupt_Saved"/>
        /// power source change.
        /// </summary>
        /// <value><c>true</c> if power source change; otherwise, <c>false</c>.</value>
        public bool PowerSourceChange { get; private set; }
        /// <summary>
        /// Gets a value indicating whether or not there was a rain tip.
        /// </summary>
        /// <value><c>true</c> if there was a rain tip; otherwise, <c>false</c>.</value>
        public bool RainTip { get; private set; }
        /// <summary>
        /// This value indicates whether or not the Contact Input has been closed.
        /// </summary>
        /// <value><c>true</c> if the Contact Input was closed; otherwise, <c>false</c>.</value>
        public bool ContactInput { get; private set; }
        /// <summary>
        /// Gets the on string number.
        /// </summary>
        /// <value>The on string number.</value>
        public int OnStringNumber { get; private set; }
        /// <summary>
        /// Gets the off string number.
        /// </summary>
        /// <value>The off string number.</value>
        public int OffStringNumber { get; private set; }

        /// <summary>
        /// The on and off tokens matter only when the contact input is set, because only then are
        /// they printed.
        /// </summary>
        public History_Case_Interrupt_Saved(DateTime timeStamp, bool powerSourceChange, bool rainTip, bool contactInput, int onStringNumber, int offStringNumber)
            : base(timeStamp)
        {
            PowerSourceChange = powerSourceChange;
            RainTip = rainTip;
            ContactInput = contactInput;
            OnStringNumber = onStringNumber;
            OffStringNumber = offStringNumber;
        }

        public override string ToString()
        {
            // Each flag becomes the on or off word before it is passed to the format.
            string ret = FLStrings.CM_CaseInterruptSavedFormat(DDUString.GetOnOff(PowerSourceChange),
                DDUString.GetOnOff(RainTip), DDUString.GetOnOff(ContactInput));

            // The token pair is appended only when the contact input is true, for example " (text,
            // text)".
            if (ContactInput)
                ret += " (" + DDUString.Get(OnStringNumber) + ", " + DDUString.Get(OffStringNumber) + ")";

            return ret;
        }
    }
}
