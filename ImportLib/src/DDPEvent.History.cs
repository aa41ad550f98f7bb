using System;
using System.Collections.Generic;
using LorsaNor;

namespace ImportLib
{
    public partial class DDPEvent
    {
        /// <summary>
        /// A history record gives one event at the file time covering the contents from index 0;
        /// its entries are laid out as the device writes them (LorsaNor.HistoryRecord reads them).
        /// </summary>
        List<Tuple<DateTime,int,int>> parseHistoryEvent ()
        {
            var events = new List<Tuple<DateTime,int,int>>();
            if (_dataType != ENUM_DATA_TYPE.HISTORY_EVENT)
                return events;
            events.Add(Tuple.Create(_fileTime, 0, -1));
            return events;
        }
    }
}
