/*
 * Holds one notification's ID, date, group and details; both constructors deep-copy the details by
 * a JSON round trip, so later changes to the source dictionary do not reach the copy.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace LorsaNor
{
  public struct NotificationDef
  {
    public NotificationID _id;
    public DateTime _date;
    public NotificationGroupID _notificationGroup;
    public Dictionary<string, object> _details;

    public NotificationDef(NotificationID id, DateTime date, NotificationGroupID notificationGroup, Dictionary<string, object> details)
    {
      this._id = id;
      this._date = date;
      this._notificationGroup = notificationGroup;
      // After the round trip, nested objects come back as Json.NET JObject values and integers as
      // long.
      this._details = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(details));
    }

    public NotificationDef(NotificationDef d)
    {
      this._id = d._id;
      this._date = d._date;
      this._notificationGroup = d._notificationGroup;
      this._details = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(d._details));
    }
  }
}
