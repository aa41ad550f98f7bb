/*
 * Event argument types that carry export data to event handlers: progress counts with a message, a
 * cancellation reason, and for each exported site, device, quantity or event the record together
 * with its response. Every value is a readonly field set once in the constructor, so a handler
 * cannot alter what it receives.
 */
using System;

namespace RESTDataExportLib
{
    public class ExportUpdateProgressEventArgs : EventArgs
    {
        public readonly Int32 Current;

        public readonly Int32 Total;

        public readonly String Info;

        /// <summary>
        /// Current and Total are stored as given, with no check that Current stays within Total.
        /// </summary>
        public ExportUpdateProgressEventArgs(Int32 current, Int32 total, String info)
        {
            this.Current = current;
            this.Total = total;
            this.Info = info;
        }
    }

    public class ExportCancelledEventArgs : EventArgs
    {
        public readonly String Reason;

        public ExportCancelledEventArgs(String reason)
        {
            this.Reason = reason;
        }
    }

    public class SiteExportEventArgs : EventArgs
    {
        public readonly GalteLin.Response Response;

        public readonly GalteLin.Site Site;

        /// <summary>
        /// Pairs the Response with the Site it belongs to, so a handler sees both in one argument.
        /// </summary>
        public SiteExportEventArgs(GalteLin.Response response, GalteLin.Site site)
        {
            this.Response = response;
            this.Site = site;
        }
    }

    public class DeviceExportEventArgs : EventArgs
    {
        public readonly GalteLin.Response Response;

        public readonly GalteLin.Device Device;

        public DeviceExportEventArgs(GalteLin.Response response, GalteLin.Device device)
        {
            this.Response = response;
            this.Device = device;
        }
    }

    public class QuantityExportEventArgs : EventArgs
    {
        public readonly GalteLin.Response Response;

        public readonly GalteLin.Quantity Quantity;

        public QuantityExportEventArgs(GalteLin.Response response, GalteLin.Quantity quantity)
        {
            this.Response = response;
            this.Quantity = quantity;
        }
    }

    public class EventExportEventArgs : EventArgs
    {
        public readonly GalteLin.Response Response;

        public readonly GalteLin.Event Event;

        /// <summary>
        /// The parameter is named event_ because event is a reserved word in C#.
        /// </summary>
        public EventExportEventArgs(GalteLin.Response response, GalteLin.Event event_)
        {
            this.Response = response;
            this.Event = event_;
        }
    }
}
