using System;

using BrasaVia;

namespace LorsaNor
{
    #region Sampler
    /// <summary>
    /// This class tracks whether the sampler was enabled or disabled.
    /// </summary>
    public class History_Sampler_Enable_Saved : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines possible sampler actions.
        /// </summary>
        public enum Act
        {
            /// <summary>
            /// This value represents never enabling the sampler.
            /// </summary>
            Never,
            /// <summary>
            /// This value represents always enabling the sampler.
            /// </summary>
            Always,
            /// <summary>
            /// This represents enabling the sampler based on the state of the selected bit.
            /// </summary>
            State,
            /// <summary>
            /// This represents enabling the sampler based on the state of the latched bit.
            /// </summary>
            Latched
        };

        /// <summary>
        /// Gets the action of the sampler.
        /// </summary>
        /// <value>The action.</value>
        public Act Action { get; private set; }
        /// <summary>
        /// If the sampler is enabled by the state or latch of a bit it will return the name of
        /// the bit.
        /// </summary>
        /// <value>The name of the trigger bit.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Builds an entry for one sampler enable change; the name is kept for every action but
        /// shown only for State and Latched.
        /// </summary>
        public History_Sampler_Enable_Saved(DateTime timeStamp, Act action, string name)
            : base(timeStamp)
        {
            Action = action;
            Name = name;
        }

        public override string ToString()
        {
            // Only State and Latched depend on a trigger bit, so only they pass the bit name;
            // Never and Always use a format without it.
            if (Action == Act.State || Action == Act.Latched) {
                return FLStrings.CM_SamplerEnableSavedActionFormat(Action, Name);
            }
            else {
                return FLStrings.CM_SamplerEnableSavedFormat(Action);
            }
        }
    }

    /// <summary>
    /// This class tracks changes to the sampler when on a flow pace.
    /// </summary>
    public class History_Sampler_Pace_Flow_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Defines whether the sampler was paced by a flow input.
        /// </summary>
        public enum Pace
        {
            /// <summary>
            /// No flow input is pacing the sampler.
            /// </summary>
            None,
            /// <summary>
            /// Flow pace is enabled.
            /// </summary>
            Flow
        };

        /// <summary>
        /// Gets the pace of the sampler.
        /// </summary>
        /// <value>The sampler pace.</value>
        public Pace SamplerPace { get; private set; }
        /// <summary>
        /// Gets the sampler address.
        /// </summary>
        /// <value>The sampler address.</value>
        public string SamplerAddress { get; private set; }

        /// <summary>
        /// Builds an entry for a flow pace change on the sampler at the given address.
        /// </summary>
        public History_Sampler_Pace_Flow_Saved(DateTime timeStamp, Pace pace, string address)
            : base(timeStamp)
        {
            SamplerPace = pace;
            SamplerAddress = address;
        }

        public override string ToString()
        {
            // The address comes first and the pace second, matching the argument order of the
            // format.
            return FLStrings.CM_SamplerPaceFlowSavedFormat(SamplerAddress, SamplerPace);
        }
    }

    /// <summary>
    /// This class tracks changes to the sampler when on a fixed rate or not paced.
    /// </summary>
    public class History_Sampler_Pace_Pulse_Saved : HistoryEntryBase
    {
        private readonly string IntervalUnits;

        /// <summary>
        /// Gets the value under which the sample will be retrieved.
        /// </summary>
        /// <value>The pace on value.</value>
        public double PaceOnValue { get; private set; }
        /// <summary>
        /// Gets the value over which the sampler will start over waiting
        /// for the following sample.
        /// </summary>
        /// <value>The pace off value.</value>
        public double PaceOffValue { get; private set; }
        /// <summary>
        /// Gets the interval.
        /// </summary>
        /// <value>The interval.</value>
        public double Interval { get; private set; }
        /// <summary>
        /// Gets the sampler address.
        /// </summary>
        /// <value>The sampler address.</value>
        public string SamplerAddress { get; private set; }

        /// <summary>
        /// The units array must hold at least three items; only the third is kept, as the unit of
        /// the interval.
        /// </summary>
        public History_Sampler_Pace_Pulse_Saved(DateTime timeStamp, double paceOnValue, double paceOffValue, double interval, string address, string[] units)
            : base(timeStamp)
        {
            PaceOnValue = paceOnValue;
            PaceOffValue = paceOffValue;
            Interval = interval;
            // Index 2 is read with no length check, so an array of fewer than three units throws
            // IndexOutOfRangeException here.
            IntervalUnits = units[2];
            SamplerAddress = address;
        }

        public override string ToString()
        {
            // The pace values are passed with no unit; only the interval is paired with a unit.
            return FLStrings.CM_SamplerPacePulseSavedFormat(PaceOnValue, PaceOffValue, Interval, SamplerAddress, IntervalUnits);
        }
    }
    #endregion
}
