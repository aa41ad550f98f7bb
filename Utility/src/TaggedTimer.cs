/*
 * A System.Timers.Timer that can carry any caller-supplied object in Tag.
 */
using System.Timers;

namespace Utility
{
    public class TaggedTimer : System.Timers.Timer 
    {
        public TaggedTimer() : base() { }
        public TaggedTimer(double interval) : base(interval) { }

        public object Tag
        {
            get;
            set;
        }
    }
}
