using System;
using System.Collections.Generic;

namespace Telnovex.Services
{
    /// <summary>
    /// Wraps a list in which the items have expiration times and may be removed. Note that the list
    /// has to be polled in order to the items to notice that it's deletion time has expired. Thus, this
    /// list is not suitable for a heavily loaded application. The list is polled every time it is searched
    /// using the 'Contains', 'Remove' or 'GetExpirationTime' methods.
    /// </summary>
    internal class TimedList<TValue>
    {
        private List<KeyValuePair<DateTime, TValue>> m_list = new List<KeyValuePair<DateTime, TValue>>();

        private DateTime m_timeNow;
        private TValue m_comparedValue;

        /// <summary>
        /// Add a value to the timed list.
        /// </summary>
        /// <param name="expirationTime">Time that the item will remain in the list.</param>
        public void Add(DateTime expirationTime, TValue item)
        {
            // Contains purges first, so an item whose earlier entry has expired can be added
            // again.
            if (Contains(item))
            {
                throw new ArgumentException("Item already in list");
            }
            m_list.Add(new KeyValuePair<DateTime, TValue>(expirationTime, item));
        }

        /// <summary>
        /// Indicates whether an item is included in the list.
        /// </summary>
        public bool Contains(TValue item)
        {
            KeyValuePair<DateTime, TValue> foundValue = FindValue(item);
            // Find yields the default pair when nothing matches. A surviving entry always expires
            // after now, so it never equals that default.
            return !foundValue.Equals(new KeyValuePair<DateTime, TValue>());
        }

        /// <summary>
        /// Remove an item from the list.
        /// </summary>
        public bool Remove(TValue item)
        {
            // Nothing is purged here, so an expired entry still counts as removed.
            m_comparedValue = item;
            return (m_list.RemoveAll(ValueEquals)) > 0;
        }

        /// <summary>
        /// Get the expiration time for an item.
        /// </summary>
        public DateTime GetExpirationTime(TValue item)
        {
            // An absent or expired item gives DateTime.MinValue.
            return FindValue(item).Key;
        }

        private KeyValuePair<DateTime, TValue> FindValue(TValue item)
        {
            PurgeList();
            // The item reaches ValueEquals through this field, so calls must not overlap across
            // threads.
            m_comparedValue = item;
            return m_list.Find(ValueEquals);
        }

        private void PurgeList()
        {
            // Expiration times are compared with local time, so they must be given in local time.
            m_timeNow = DateTime.Now;
            m_list.RemoveAll(IsExpired);
        }

        private bool IsExpired(KeyValuePair<DateTime, TValue> item)
        {
            // The comparison is strict, so an entry whose time equals now is kept.
            return m_timeNow > item.Key;
        }

        private bool ValueEquals(KeyValuePair<DateTime, TValue> item)
        {
            return item.Value.Equals(m_comparedValue);
        }
    }
}
