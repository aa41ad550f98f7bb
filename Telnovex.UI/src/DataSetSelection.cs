/*
 * Holds one data set's ID, display name, data type ID and resolved data type label, along with a
 * check state ("boxed") and a flag showing whether that state was set through the Boxed setter
 * since construction or the last SetFilter call. The main constructor reads the ID and name from a
 * node definition and looks up the type label through the connection cache, while the copy
 * constructor duplicates every field. GetFilteredName and GetFilteredId return either the data-set
 * value or the data-type value depending on a filter enum, so one object can be grouped under
 * either key.
 */
using System;

using LorsaNor;
using Utility;

namespace Telnovex.UI
{
    public class DataSetSelection : IDataSetSelection
    {
		private DataSetID	m_dataSetID;
		private string		m_dataSetName;
		private DataTypeID	m_dataTypeID;
		private string		m_dataTypeName;

		private bool m_boxed;
		private bool m_dirtyFilter;

        //*********************************************************************
        //*********************************************************************
        public DataSetSelection(	IDatabaseConnection conn, 
									IDatabaseTransaction trans,
									NodeDef dataNodeDef, 
									CDataSetEx dataSetEx)
        {
			m_dataSetID			= (DataSetID)dataNodeDef.Pointer;
			// A null node name is stored as an empty string, so DataSetName and GetFilteredName
			// never return null.
			m_dataSetName		= ((dataNodeDef.Name != null) ? dataNodeDef.Name : "");
			m_dataTypeID		= dataSetEx.m_sDataTypeID;
			// A failed type lookup is logged and replaced by a placeholder label built from the
			// ID, so construction still succeeds and the rest of the object stays usable.
			try	{
				m_dataTypeName	= conn.Cache.GetDataTypeByDataTypeID(trans,m_dataTypeID).dataLabel;
			} catch (Exception e) {
				Logger.LogError(e);
				m_dataTypeName	= "Unknown ID = "+m_dataTypeID;
			}

			// New selections start unchecked and not dirty.
			m_boxed				= false;
			m_dirtyFilter		= false;
        }
		//*********************************************************************
		//*********************************************************************
		public DataSetSelection(DataSetSelection dataSet)
		{
			// Copying also keeps the dirty flag, so the copy reports the same IsDirty result as
			// the source.
			m_dataSetID			= dataSet.m_dataSetID;
			m_dataSetName		= dataSet.m_dataSetName;
			m_dataTypeID		= dataSet.m_dataTypeID;
			m_dataTypeName		= dataSet.m_dataTypeName;
			m_boxed				= dataSet.m_boxed;
			m_dirtyFilter		= dataSet.m_dirtyFilter;
		}
        //*********************************************************************
        //*********************************************************************
        public DataSetID DataSetID
        {
            get { return m_dataSetID;  }
        }

        //*********************************************************************
        //*********************************************************************
        public string DataSetName
        {
            get { return m_dataSetName; }
        }

        //*********************************************************************
        //*********************************************************************
        public DataTypeID DataTypeID
        {
            get { return m_dataTypeID; }
        }

        //*********************************************************************
        //*********************************************************************
        public string DataTypeName
        {
            get { return m_dataTypeName;  }
        }

        //*********************************************************************
        //*********************************************************************
        public bool Boxed
        {
			get	{ return m_boxed; }
			// Any assignment marks the selection dirty, even when the value does not change:
			// setting true when Boxed is already true still makes IsDirty return true.
			set {
				m_dirtyFilter	= true;
				m_boxed	= value;
			}
        }

		//*********************************************************************
		//*********************************************************************
		public void SetFilter(bool value)
		{
			// Unlike the Boxed setter, this assigns the check state without recording it as a
			// change.
			m_dirtyFilter	= false;	// Turn off the dirty flag when resetting the filter
			m_boxed			= value;
		}
        //*********************************************************************
        //*********************************************************************
        public string GetFilteredName(FilteredIdEnum filter)
        {
            // Only these two enum values map to a name; any other value falls through to the
            // exception below.
            switch (filter)
			{
			case FilteredIdEnum.FILTER_ON_DATA_SET:
	            return m_dataSetName;
			case FilteredIdEnum.FILTER_ON_DATA_TYPE:
	            return m_dataTypeName;
			}
			throw new System.Exception("There is no unfiltered name");
        }

        //*********************************************************************
        //*********************************************************************
        public long GetFilteredId(FilteredIdEnum filter)
        {
            // Returns the raw long value of whichever ID the filter selects.
            switch (filter)
            {
			case FilteredIdEnum.FILTER_ON_DATA_SET:
	            return m_dataSetID.IDValue;
			case FilteredIdEnum.FILTER_ON_DATA_TYPE:
	            return m_dataTypeID.IDValue;
			}
			// Reached for any filter value other than the two handled cases.
			throw new System.Exception("There is no unfiltered name");
        }

		//*********************************************************************
		//*********************************************************************
		public bool IsDirty()
		{
			// True only after the Boxed setter has run since construction or the last SetFilter,
			// or when copied from a selection in that state.
			return m_dirtyFilter;
		}
	}
}
