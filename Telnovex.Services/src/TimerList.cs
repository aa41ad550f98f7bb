using System;
using System.Collections.Generic;
using Utility;

namespace Telnovex.Services
{
	/// <summary>
	/// Args for the ItemStale event.
	/// </summary>
	/// <typeparam name="TValue">Type of the item.</typeparam>
	internal class ItemStaleEventArgs<TValue> : EventArgs
	{
		private TValue m_staleItem;

		/// <summary>
		/// Initialize the event args.
		/// </summary>
		/// <param name="staleItem">The stale item.</param>
		public ItemStaleEventArgs(TValue staleItem)
		{
			m_staleItem = staleItem;
		}

		/// <summary>
		/// The item that has expired.
		/// </summary>
		public TValue StaleItem
		{
			get {return m_staleItem;}
		}
	}

	/// <summary>
	/// A list based on a timer to notify when an item expire. When an item expire, an event is fired.
	/// Items may only be added or cleared while the timer is stopped.
	/// </summary>
	/// <typeparam name="TValue">The type of the items in the list.</typeparam>
	internal class TimerList<TValue>
	{
        private bool logEnabled_;

		/// <summary>
		/// Initializations.
		/// </summary>
        public TimerList()
		{
            m_timer = new System.Timers.Timer();
            m_timer.Elapsed += OnTimerElapsed;
            m_timer.AutoReset = false;
            m_timer.Enabled = false;
            logEnabled_ = Utility.Registry.GetLogEnabled("Schedule");
            if (logEnabled_)
            {
                Logger.LogDebug("TimerList.TimerList(): Schedule logging is enabled");
            }
            else
            {
                Logger.LogDebug("TimerList.TimerList(): Schedule logging is disabled");
            }
		}

		/// <summary>
		/// Fired when an item expire. Note: the item is removed before event is fired.
		/// </summary>
		public event EventHandler<ItemStaleEventArgs<TValue>> StaleItem;

        SortedList<DateTime,List<TValue>> m_itemList = new SortedList<DateTime,List<TValue>>();
		System.Timers.Timer m_timer = new System.Timers.Timer();

        private readonly object m_synchObject = new object();

        /// <summary> Returns how many items in the list. </summary>
		public int Count
		{
			get {return m_itemList.Count;}
		}

		/// <summary>
		/// Add an item. The item may only be added if the timer is stopped.
		/// </summary>
		/// <param name="expiration">Absolute date and time expiration.</param>
		/// <param name="item">The item to add.</param>
		public void Add(DateTime expiration, TValue item)
		{
			if (m_timer.Enabled)
			{
				throw new Exception("Timer must be stopped before adding an item.");
			}

			if ( m_itemList.ContainsKey(expiration) )
			{
				m_itemList[expiration].Add(item);
			}
			else
			{
				List<TValue> itemsWithSameExpiration;
				itemsWithSameExpiration = new List<TValue>();
				itemsWithSameExpiration.Add(item);
				m_itemList.Add(expiration, itemsWithSameExpiration);
			}
		}

		/// <summary>
		/// Clear the list. May only be called if the timer is stopped. Does not fire
		/// the StaleItem event.
		/// </summary>
		public void Clear()
		{
			if ( m_timer.Enabled )
			{
				throw new Exception("Timer must be stopped before clearing the list.");
			}
			m_itemList.Clear();
		}

		/// <summary>
		/// Start the timer.
		/// </summary>
		public void Start()
		{
			ResetTimer();
		}

		/// <summary>
		/// Stop the timer.
		/// </summary>
		public void Stop()
		{
			m_timer.Stop();
		}

		private void ResetTimer()
		{
                if (logEnabled_)
                {
                    string itemListText = "";
                    foreach (DateTime datetime in m_itemList.Keys)
                    {
                        string entries = "";
                        foreach (TValue item in m_itemList[datetime])
                        {
                            entries += item + " ";
                        }

                        itemListText += "[" + datetime + ": " + entries + "] ";
                    }
                    Logger.LogDebug("TimerList.ResetTimer(): m_itemList=" + itemListText);
                }

                bool loopfortimediff = false;

                do
                {
                    if (m_itemList.Count > 0)
                    {
                        DateTime nextExpirationTime = m_itemList.Keys[0];
                        TimeSpan span = nextExpirationTime - DateTime.Now;
                        if (logEnabled_)
                        {
                            Logger.LogDebug("TimerList.ResetTimer(): nextExpirationTime=" + nextExpirationTime
                                + ", span=" + span.ToString());
                        }
                        if (span <= TimeSpan.FromMilliseconds(0))
                        {
                            FireStaleItem(m_itemList.Values[0]);
                            m_itemList.RemoveAt(0);
                            loopfortimediff = true;
                        }
                        else
                        {
                            m_timer.Interval = Math.Min(span.TotalMilliseconds, int.MaxValue);
                            m_timer.Start();
                            loopfortimediff = false;

                        }
                    }
                    else
                    {
                        loopfortimediff = false;
                    }

                } while (loopfortimediff);
		}

		private void FireStaleItem(List<TValue> itemList)
		{
            foreach (TValue item in itemList)
            {
                if (StaleItem != null)
                {
                    try
                    {
                        if (logEnabled_)
                        {
                            Logger.LogDebug("TimerList.FireStaleItem():  fire event StaleItem with " + item);
                        }
                        StaleItem(this, new ItemStaleEventArgs<TValue>(item));
                    }
                    catch { }
                }
            }
		}

		private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			ResetTimer();
		}
	}
}
