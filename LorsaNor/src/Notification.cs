/*
 * Stores notifications as rows of the Notifications table, keeping the time and group in columns
 * and the details dictionary as a UTF-8 JSON blob. Creating a notification takes two steps in the
 * caller's transaction: an insert yields the new ID, then Update writes every column including the
 * blob. Read runs a filtered SELECT ordered by ID and rebuilds each row, turning the blob back
 * into a dictionary whose nested arrays and objects come out as Json.NET types.
 */
using System.Collections.Generic;
using System.Data;
using Utility;
using System;
using System.Text;
using Newtonsoft.Json;

namespace LorsaNor
{
    public class Notification : CRUDBase
    {
        /// <summary>
        /// Only ID is listed as a filterable property for this table.
        /// </summary>
        protected override QueryAttr[] Attrs
        {
            get
            {
                return new QueryAttr[] { new QueryAttr(QueryProperty.ID, "ID", " = %"), };
            }
        }

        public Notification(IDatabaseConnection conn)
            : base(conn, "Notifications")
        {
        }

        public NotificationID Create(IDatabaseTransaction trans, DateTime date,
            NotificationGroupID notificationGroup, Dictionary<string, object> details)
        {
            // The insert leaves Details out; Update below writes it through a bound blob
            // parameter, so Create needs both steps inside the same transaction.
            IIdentityCommand cmd = conn.CreateIdentityCommand("INSERT INTO Notifications (%ID%, NotificationTime, " +
                "NotificationGroup) VALUES (%%, " + conn.FormatDate(date) + ", " +
                notificationGroup.ToString() + ")");
            NotificationDef d = new NotificationDef();
            d._id = new NotificationID(cmd.Execute(trans));
            d._date = date;
            d._details = details;
            d._notificationGroup = notificationGroup;
            Update(trans, d);
            return d._id;
        }
        public void Create(IDatabaseTransaction trans, ref NotificationDef nd)
        {
            // Stores the new ID into nd so the caller sees it.
            nd._id = Create(trans, nd._date, nd._notificationGroup, nd._details);
        }

        private NotificationDef Read(IDataReader r)
        {
            NotificationDef nd = new NotificationDef();
            nd._id = new NotificationID(Convert.ToInt64(r["ID"]));
            nd._date = conn.ParseDateTime(r, "NotificationTime");
            nd._notificationGroup = new NotificationGroupID(Convert.ToInt64(r["NotificationGroup"]));
            // Details is read as raw bytes, decoded as UTF-8 and parsed as JSON; arrays inside
            // come back as JArray, which is the form NotificationType_MIMEList.Deserialize casts
            // to.
            nd._details = JsonConvert.DeserializeObject<Dictionary<String, object>>(System.Text.Encoding.UTF8.GetString((byte[])r["Details"]));
            return nd;
        }

        public NotificationDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            Dictionary<string, string> fieldToParam = new Dictionary<string, string>();
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM Notifications " + GetWhere(qp, ref fieldToParam) +
                " ORDER BY ID");
            // Binds the values GetWhere collected for the WHERE clause.
            AddParameters(cmd, fieldToParam);

            using (IDataReader r = cmd.ExecuteReader(trans))
            {
                List<NotificationDef> l = new List<NotificationDef>();
                while (r.Read())
                {
                    l.Add(Read(r));
                }
                return l.ToArray();
            }
        }

        public void Update(IDatabaseTransaction trans, NotificationDef nd)
        {
            string sParamDetails = conn.FormatParameter("detailsParam");

            ISQLCommand upCmd = conn.CreateSQLCommand("UPDATE Notifications SET NotificationTime = " +
                conn.FormatDate(nd._date) + ", NotificationGroup = " + nd._notificationGroup.ToString() +
                ", Details = " +
                sParamDetails + " WHERE ID = " + nd._id.ToString());
            // This mirrors Read: the details dictionary is serialized to JSON and stored as UTF-8
            // bytes.
            upCmd.AddBlob(sParamDetails, System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(nd._details)));
            upCmd.ExecuteNonQuery(trans);
        }

        public override void Delete(IDatabaseTransaction trans, QueryProperties qp)
        {
            base.Delete(trans, qp);
        }
    }
}
