namespace DBAnalyzer8Lib
{
    using System;
    using System.Collections.Generic;
    using LorsaNor;

    /// <summary>
    /// class for common verify indices routines
    /// </summary>
    public abstract class Operation_VerifyIndices : OperationBase
    {
        /// <summary>
        /// method that takes an index pattern and performs the desired operation upon it
        /// </summary>
        protected abstract void OnMatchFailure(IDatabaseConnection conn, Logger log, List<IndexInfo> indices, bool clustered, string table, params string[] field_array);

        // constructor
        // ------------------------------------------------------------------------------
        public Operation_VerifyIndices(string abbreviation, string description) : base (abbreviation, description)
        {
        }

        // returns true if the index already exists
        // ------------------------------------------------------------------------------
        private bool Match(List<IndexInfo> indices, string table, params string[] field_array)
        {
            // build a list out of the field params
            List<string> index_fields = new List<string>();
            // Both sides are uppercased and sorted, so field order and case are ignored:
            // {"ID","ParentID"} matches an index stored as PARENTID, ID.
            foreach (string field in field_array)
            {
                index_fields.Add(field.ToUpper());
            }
            // now sort the fields for later comparison
            index_fields.Sort();

            // way less typing this way...
            table = table.ToUpper();

            // now determine if an index exists with the same pattern
            foreach (IndexInfo index in indices)
            {
                // this is case-sensitive, uppercase things!!
                if (index.Table == table && index.Fields.Count == index_fields.Count)
                {
                    // Comparison is plain ordinal string equality, which is why both sides must
                    // already be uppercased and sorted by the same rules.
                    bool match = true;

                    // Equal counts are checked first, so an index with extra fields never matches
                    // a shorter pattern, even as a prefix.
                    for (int i = 0; i < index.Fields.Count && match; i++)
                    {
                        if (index.Fields[i] != index_fields[i])
                        {
                            match = false;
                        }
                    }

                    if (match)
                    {
                        // Any one matching index is enough; the clustered flag is not compared, so
                        // a nonclustered index satisfies a clustered pattern.
                        return true;
                    }
                }
            }
            return false;
        }

        // ------------------------------------------------------------------------------
        private void MatchAndAct(IDatabaseConnection conn, Logger log, List<IndexInfo> indices, bool clustered, string table, params string[] field_array)
        {
            // The clustered flag only reaches OnMatchFailure; deciding what to do about the
            // missing index is left to the derived class.
            if (!Match(indices, table, field_array))
            {
                OnMatchFailure(conn, log, indices, clustered, table, field_array);
            }
        }

        // ------------------------------------------------------------------------------
        protected void MatchAndAct(IDatabaseConnection conn, Logger log)
        {
            // let's make sure the case is all the same first...everything should be upper
            List<IndexInfo> indices = new List<IndexInfo>();
            // Copies are built so the connection's own index list is left unmodified while names
            // and fields are normalised for Match.
            foreach (IndexInfo ii in conn.Indices)
            {
                // new index info to copy the data over...
                IndexInfo new_ii = new IndexInfo(ii.Table.ToUpper(), ii.Name.ToUpper(), ii.IsClustered);
                // need to copy the fields over...(and sort while we're at it...)
                List<string> ii_fields = new List<string>();
                foreach (string field in ii.Fields)
                {
                    ii_fields.Add(field.ToUpper());
                }
                // sort and copy...
                ii_fields.Sort();
                // Fields are added in sorted order because Match compares position by position
                // against its own sorted list.
                foreach (string field in ii_fields)
                {
                    new_ii.AddField(field);
                }
                indices.Add(new_ii);
            }

            // necessary pre-V10
            if (conn.Version < 10)
            {
                // The clustered ID index on Data is expected only before version 10 and only on
                // non-SQLite databases.
                if (conn.DatabaseType != DatabaseType.SQLite)
                {
            	    MatchAndAct(conn, log, indices, true,"Data",   new string[] {"ID"});
                }

                // these two were in it (and dropped)
                MatchAndAct(conn, log, indices, false, "Data",   new string[] {"AcquisitionTime", "DataSetID", "ParentID", "Source"});
                // The older Data patterns are checked only below version 10; from version 10 on
                // they are not required.
                MatchAndAct(conn, log, indices, false, "Data",   new string[] {"AcquisitionTime", "DataType", "UnitID", "DataSetID", "Source"});

                // this one was in it and dropped
                MatchAndAct(conn, log, indices, false, "Data",   new string[] {"DataSetID", "AcquisitionTime"});

                // this one was NOT in it and added
                MatchAndAct(conn, log, indices, false, "Data",   new string[] {"ParentID", "ID"});
            }

            // Access databases expect the wide Data index without ErrorCode and UnitID; every other
            // type expects all twelve fields.
            if (conn.DatabaseType == DatabaseType.Access)
            {
                MatchAndAct(conn, log, indices, false, "Data", new string[] { "AcquisitionTime", "CollectionTime", "DataSetID", "DataType", "ExtendedinfoID", "ExtendedinfoType", "ID", "ParentID", "Reading", "Source" });
            }
            else
            {
                MatchAndAct(conn, log, indices, false, "Data", new string[] { "AcquisitionTime", "CollectionTime", "DataSetID", "DataType", "ErrorCode", "ExtendedinfoID", "ExtendedinfoType", "ID", "ParentID", "Reading", "Source", "UnitID" });
            }
            MatchAndAct(conn, log, indices, false, "DataTypes", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "Sites", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "ExtendedDataInfoMGD", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "ExtendedEventInfo", new string[] { "ID" });
            // Patterns on the same table are checked independently, so Units needs both a
            // two-field index and a separate SiteID index.
            MatchAndAct(conn, log, indices, false, "Units", new string[] { "UnitPointer", "UnitType" });
            MatchAndAct(conn, log, indices, false, "Units", new string[] { "SiteID" });
            MatchAndAct(conn, log, indices, false, "MGDDevices", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "Modules", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "Devices", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "Nodes", new string[] { "ParentID" });
            MatchAndAct(conn, log, indices, false, "Graphs", new string[] { "ID" });
            MatchAndAct(conn, log, indices, false, "tblSchedules", new string[] { "uilScheduleID" });
            MatchAndAct(conn, log, indices, false, "tblPartitions", new string[] { "uilDeviceID" });
            MatchAndAct(conn, log, indices, false, "tblDataSets", new string[] { "uiwDataTypeID" });
            MatchAndAct(conn, log, indices, false, "tblDataSets", new string[] { "uilSysProcID" });
            MatchAndAct(conn, log, indices, false, "tblElnonoQuantities", new string[] { "uilGenericQuantityID" });
            MatchAndAct(conn, log, indices, false, "tblPrimaryDevices", new string[] { "uilSysProcID" });
            // The two-field and the single-field pattern are separate requirements, since an index
            // matches only when field counts are equal.
            MatchAndAct(conn, log, indices, false, "tblDataPointsSets", new string[] { "uilPrimaryDeviceID", "uiwDataPointsSetNumber" });
            MatchAndAct(conn, log, indices, false, "tblDataPointsSets", new string[] { "uilPrimaryDeviceID" });
            MatchAndAct(conn, log, indices, false, "tblDataPoints", new string[] { "uilDataPointsSetID" });
            MatchAndAct(conn, log, indices, false, "tblDataUnits", new string[] { "uilGenericQuantityID" });
            MatchAndAct(conn, log, indices, false, "tblSysProcs", new string[] { "uilSysProcID" });
            MatchAndAct(conn, log, indices, false, "CMDevices", new string[] { "ID" });
        }
    }
}
