/*
 * Records one module's resolution state, optionally paired with the module it relates to, such as
 * a match or clone partner. Values are set only by the constructors and read through getters, so a
 * state never changes after construction; StackResolutionState replaces the whole object instead.
 */
using ConfigManagementLib;

namespace ModuleResolutionLib
{
    public class ResolutionState
    {
        private Module thisModule_;
        private EnumResolutionState state_;
        private Module otherModule_;

        public ResolutionState(
            Module thisModule,
            EnumResolutionState state)
        {
            thisModule_ = thisModule;
            state_ = state;
            // States with no partner, such as ADD or NOT_PRESENT, leave the other module null.
            otherModule_ = null;
        }

        public ResolutionState(
            Module thisModule,
            EnumResolutionState state,
            Module otherModule)
        {
            thisModule_ = thisModule;
            state_ = state;
            otherModule_ = otherModule;
        }

        public bool IsThis(
            Module m)
        {
            return m == thisModule_;
        }

        //-----------------------------------------------------------------------------
        //    IsThis
        //
        //  As before (IsThis above), except takes a neuron ID as the parameter
        public bool IsThis(
            string neuronID)
        {
            // Reads NeuronID from the stored module, so this overload needs a non-null module; it
            // compares by id, not by object.
            return (neuronID == thisModule_.NeuronID);
        }

        public bool IsOther(
            Module m)
        {
            return m == otherModule_;
        }

        public Module ThisModule
        {
            get
            {
                return thisModule_;
            }
        }

        public Module OtherModule
        {
            get
            {
                return otherModule_;
            }
        }

        public EnumResolutionState State
        {
            get
            {
                return state_;
            }
        }
    }
}
