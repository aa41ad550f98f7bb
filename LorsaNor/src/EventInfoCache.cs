/*
 * Keeps extended event info by ID in a size-limited most-recently-used cache; on a miss, Lookup
 * reads the entry from the database through a new Data object inside the given transaction.
 */
using System.Linq;

#pragma warning disable 1591 // XML documentation

namespace LorsaNor
{ 
    public class EventInfoCache : MRUCache<ExtendedInfoID, ExtendedEventInfo>
    {
        IDatabaseConnection _conn;

        public EventInfoCache(IDatabaseConnection conn, int limit) : base(limit)
        {
            _conn = conn;
        }

        protected override ExtendedEventInfo Lookup(IDatabaseTransaction trans, ExtendedInfoID k)
        {
            Data d = new Data(_conn);
            return d.Read4300EventExtendedInfo(trans, k);
        }
    }
}

#pragma warning restore 1591
