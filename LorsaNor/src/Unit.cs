/*
 * Stores and loads rows of the Units table, each linking a unit ID to a site and to a typed
 * pointer built from a unit type and a number. UnitDef carries one row, and Unit turns UnitDefs
 * into INSERT, SELECT, UPDATE and DELETE statements on top of CRUDBase. Every write first
 * invalidates the connection's unit cache, so later cached lookups see the change.
 */
using System;
using System.Collections.Generic;
using CMLib;
using System.Data;

namespace LorsaNor
{
    public struct UnitDef
    {
        public UnitID id;
        public IUnitIDPointer unitPointer;
        public SiteID siteID;

        public UnitDef(UnitID id, IUnitIDPointer unitPointer, SiteID siteID)
        {
            this.id = id;
            this.unitPointer = unitPointer;
            this.siteID = siteID;
        }

        /// <summary>
        /// Builds a unit that is not stored yet: ID 0 and a pointer of the given type with value 0,
        /// ready for Create(ref UnitDef) to fill in the ID.
        /// </summary>
        public UnitDef(UNIT_TYPE unitType, SiteID siteID) :
            this(new UnitID(0), UnitIDFactory.CreateUnitPointer(unitType, 0), siteID)
        { }

        /// <summary>
        /// Copies the three fields; unitPointer is an interface reference, so both UnitDefs share
        /// one pointer object.
        /// </summary>
        public UnitDef(UnitDef d)
        {
            id = d.id;
            unitPointer = d.unitPointer;
            siteID = d.siteID;
        }
    }

    public class Unit : CRUDBase
    {
        /// <summary>
        /// Pairs each QueryProperty with its Units column and a " = %" comparison template; a new
        /// array is built on every read.
        /// </summary>
        protected override QueryAttr[] Attrs
        {
            get
            {
                return new QueryAttr[] {
                    new QueryAttr(QueryProperty.ID,"ID" ," = %"),
                    new QueryAttr(QueryProperty.UNITPOINTER, "UnitPointer", " = %"),
                    new QueryAttr(QueryProperty.SITEID, "SiteID", " = %"), 
                    new QueryAttr(QueryProperty.UNITTYPE, "UnitType", " = % ")
                };
            }
        }

        public Unit(IDatabaseConnection conn)
            :
            base(conn, "Units")
        { }

        public UnitID Create(IDatabaseTransaction trans, IUnitIDPointer pointer, SiteID siteID)
        {
            // The cache is dropped before the insert, so the next cached unit lookup reloads the
            // table with the new row.
            conn.Cache.Invalidate_Units();
            // The identity returned by Execute becomes the UnitID; the pointer's string form goes
            // into UnitPointer and its type into UnitType as a 16-bit number.
            return new UnitID(conn.CreateIdentityCommand(
                "INSERT INTO Units (%ID%, UnitPointer, UnitType, SiteID) VALUES (%%, " + pointer + ", " +
                Convert.ToInt16(pointer.UnitType) + ", " + siteID + ")").Execute(trans));
        }

        public void Create(IDatabaseTransaction trans, ref UnitDef ud)
        {
            // Writes the new ID back into the caller's UnitDef through ref.
            ud.id = this.Create(trans, ud.unitPointer, ud.siteID);
        }

        public UnitDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            Dictionary<string, string> pv = new Dictionary<string, string>();

            // Rows come back in ascending ID order; the filter from GetWhere and the values it
            // puts into pv are bound by AddParameters below before the query runs.
            ISQLCommand sqlCmd = conn.CreateSQLCommand(
                "SELECT * FROM Units" + GetWhere(qp, ref pv) + " ORDER BY ID");

            AddParameters(sqlCmd, pv);

            using (IDataReader r = sqlCmd.ExecuteReader(trans))
            {
                List<UnitDef> l = new List<UnitDef>();
                while (r.Read())
                {
                    UnitDef u = new UnitDef();

                    u.id = new UnitID(Convert.ToInt64(r["ID"]));
                    // The pointer is rebuilt from both the UnitType and UnitPointer columns,
                    // mirroring how Create stores them.
                    u.unitPointer = UnitIDFactory.CreateUnitPointer(
                        (UNIT_TYPE)Convert.ToInt16(r["UnitType"]), Convert.ToInt64(r["UnitPointer"]));
                    u.siteID = new SiteID(Convert.ToInt64(r["SiteID"]));

                    l.Add(u);
                }

                // No matching rows give an empty array.
                return l.ToArray();
            }
        }

        public void Update(IDatabaseTransaction trans, UnitDef u)
        {
            // Rewrites pointer, type and site of the row with u.id, invalidating the cache first
            // as Create does.
            conn.Cache.Invalidate_Units();
            conn.CreateSQLCommand(
                "UPDATE Units SET UnitPointer = " + u.unitPointer +
                ", UnitType = " + Convert.ToInt16(u.unitPointer.UnitType) +
                ", SiteID = " + u.siteID +
                " WHERE ID = " + u.id).ExecuteNonQuery(trans);
        }

        public override void Delete(IDatabaseTransaction trans, QueryProperties qp)
        {
            // The cache is invalidated before the base class deletes the matching rows.
            conn.Cache.Invalidate_Units();
            base.Delete(trans, qp);
        }
    }
}
