/*
 * Holds rows of data as read-only records: CMTable owns one list, created empty in its
 * constructor, and each CMTableRow receives all its values at construction. The print document
 * reads each row's Date and Text, splitting Text on newlines.
 */
using System;
using LorsaNor;

namespace CMLib
{
    /// <summary>
    /// A class that contains data that should end up in a text file
    /// </summary>
    public class CMTable
    {
        /// <summary>
        /// The setter is private, so callers add or remove rows through the list itself rather than
        /// replacing it.
        /// </summary>
        public System.Collections.Generic.List<CMTableRow> Rows { get; private set; }

        public CMTable()
        {
            Rows = new System.Collections.Generic.List<CMTableRow>();
        }
    }
    
    public class CMTableRow
    {
        /// <summary>
        /// Tag defaults to null when omitted; every value is stored as given, without checks.
        /// </summary>
        public CMTableRow(DateTime date, DataTypeID dataType, UnitID unitID, DataSetID dataSetID, DataID dataID, ExtendedInfoID infoID, string text, bool authenticated, Object tag = null)
        {
            UnitID = unitID;
            DataSetID = dataSetID;
            ID = dataID;
            InfoID = infoID;
            DataType = dataType;
            Date = date;
            Text = text;
            Authenticated = authenticated;
            Tag = tag;
        }

        public UnitID UnitID { get; private set; }
        public DataSetID DataSetID { get; private set; }
        public DataID ID { get; private set; }
        public ExtendedInfoID InfoID { get; private set; }
        public DataTypeID DataType { get; private set; }

        //tag
        public Object Tag { get; private set; }

        //data
        public DateTime Date { get; private set; }
        public string Text { get; private set; }
        public bool Authenticated { get; private set; }
    }
}
