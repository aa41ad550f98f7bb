/*
 * Tracks the resolution state of each module in a stack as a list of immutable ResolutionState
 * entries. Every setter first removes the module's existing entry and then appends a new one, so a
 * module has at most one entry, and re-setting it moves it to the end. Lookups and the unresolved
 * list scan the list linearly.
 */
using System.Collections.Generic;
using ConfigManagementLib;

namespace ModuleResolutionLib
{
    public class StackResolutionState
    {
        private List<ResolutionState> states_ = new List<ResolutionState>();

        public StackResolutionState()
        {

        }

        /// <summary>
        /// Seeds every module of the stack as UNDETERMINED_MATCH; a module that appears twice still
        /// ends with one entry because UndeterminedMatch removes first.
        /// </summary>
        public StackResolutionState(
            ModuleStack ms)
        {
            foreach (Module m in ms)
            {
                UndeterminedMatch(m);
            }
        }

        private void RemoveEntry(
            Module me)
        {
            // Returning right after Remove is needed, because continuing the foreach over the
            // changed list would throw InvalidOperationException. Only the first match is removed,
            // and no match does nothing.
            foreach (ResolutionState s in states_)
            {
                if (s.IsThis(me))
                {
                    states_.Remove(s);
                    return;
                }
            }
        }

        //-----------------------------------------------------------------------------
        //    RemoveEntry
        //
        //  As before (RemoveEntry above), except takes a neuron ID as the parameter.
        public void RemoveEntry(
            string neuronID)
        {
            // Matches by NeuronID, so an entry is removed even when the caller holds a different
            // Module object with the same id.
            foreach (ResolutionState s in states_)
            {
                if (s.IsThis(neuronID))
                {
                    states_.Remove(s);
                    return;
                }
            }
        }

        public void UndeterminedMatch(
            Module me)
        {
            // Example: MatchedWith(a, b) then CloneFrom(a, c) leaves one entry for a, CLONE_FROM
            // with c; the same remove-then-add pattern holds for every setter below.
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.UNDETERMINED_MATCH));
        }

        public void MatchedWith(
            Module me,
            Module other)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.MATCHED_WITH, other));
        }

        public void Add(
            Module me)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.ADD));
        }

        public void NotPresent(
            Module me)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.NOT_PRESENT));
        }

        public void CloneFrom(
            Module me,
            Module other)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.CLONE_FROM, other));
        }

        public void CloneTo(
            Module me,
            Module other)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.CLONE_TO, other));
        }

        public void ConfigureLikeAnotherFrom(
            Module me,
            Module other)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM, other));
        }

        public void ConfigureLikeAnotherFromInsteadOfCloneFrom(
            Module me,
            Module other)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM, other));
        }

        public void ConfigureLikeAnotherTo(
            Module me,
            Module other)
        {
            RemoveEntry(me);
            states_.Add(new ResolutionState(me, EnumResolutionState.CONFIGURE_LIKE_ANOTHER_TO, other));
        }

        public ResolutionState this[Module m]
        {
            get
            {
                // Returns the first entry for m, or null when m is not tracked, so callers must
                // check for null.
                foreach (ResolutionState s in states_)
                {
                    if (s.IsThis(m))
                    {
                        return s;
                    }
                }

                return null;
            }
        }

        public List<Module> UnresolvedModules
        {
            get
            {
                // A new list is built on each call, in entry order; it is empty when nothing is
                // undetermined, and changing it does not affect the tracked states.
                List<Module> unresolved = new List<Module>();

                foreach (ResolutionState s in states_)
                {
                    if (s.State == EnumResolutionState.UNDETERMINED_MATCH)
                    {
                        unresolved.Add(s.ThisModule);
                    }
                }

                return unresolved;
            }
        }
    }
}
