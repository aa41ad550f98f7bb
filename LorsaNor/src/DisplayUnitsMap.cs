/*
 * Keeps, per ENUM_DATA_TYPE, the unit chosen for display and the units a user may pick from, and
 * converts quantities to and from each unit's standard unit. The constructor loads the pickable
 * lists once into m_conversionsMap, while chosen units live in m_conversionMap, which starts
 * empty, so every type falls back to its standard unit, queried from the database on each read,
 * until a choice is stored. Choices go through DataTypeDisplayUnitsImpl views from
 * GetDisplayUnits, which either store a unit at once or hold it through a BeginEdit/EndEdit
 * session. Each set outside an edit, and each EndEdit that commits a value, raises UnitsChanged.
 */
using System.Collections.Generic;
using CMLib;
using System;
using Utility;
using System.ComponentModel;
using System.Collections;

namespace LorsaNor
{
    public class DisplayUnitsMap
    {
        /// <summary>
        /// Event that keeps track of changes in the data unit maps.
        /// </summary>
        public event EventHandler<UnitsChangedEventArgs> UnitsChanged;
        
        /// <summary>
        /// Indexer that returns the display units of a particular ENUM_DATA_TYPE.
        /// </summary>
        /// <param name="idx">the data type for the unit</param>
        /// <returns>a data unit corresponding to the specified data type. A standard unit if no unit has been specifically set for the data type</returns>
        public IUnits this[ENUM_DATA_TYPE idx]
        {
            get {
                // A type with no stored choice falls back to the standard unit, which is looked up
                // in the database on every such read.
                if (!m_conversionMap.ContainsKey(idx)) {
                    return GetStandardUnit(idx);
                }
                IUnits units = m_conversionMap[idx];
                // A null entry is treated the same as a missing one.
                if (units == null) {
                    return GetStandardUnit(idx);
                }
                return units;
            }
        }

        /// <summary>
        /// Retrieves the IDataTypeDisplayUnits interface which provides a view of the specified data type.
        /// </summary>
        /// <param name="dataType">an ENUM_DATA_TYPE</param>
        /// <returns>IDataTypeDisplayUnits - an interface to the specified data type</returns>
        public IDataTypeDisplayUnits GetDisplayUnits(ENUM_DATA_TYPE dataType)
        {
            // Each call builds a new view, so edit state and a pending unit belong to that view
            // object alone; two views of one type share only the committed choices in
            // m_conversionMap.
            return new DataTypeDisplayUnitsImpl(this, dataType);
        }

        /// <summary>
        /// Retrieves the standard unit for a data type.
        /// </summary>
        /// <param name="dataType">an ENUM_DATA_TYPE</param>
        /// <returns>standard IUnits for the given data type.</returns>
        public IUnits GetStandardUnit(ENUM_DATA_TYPE dataType)
        {
            // A fresh CLookUps is built per call and the query runs with a null transaction, so
            // nothing here is cached.
            CLookUps lookups = new CLookUps(m_conn);
            CDataUnitDataEx dataUnitEx = new CDataUnitDataEx();

            if (lookups.FindStandardDataUnitOnDataTypeID(null, new DataTypeID((int)dataType), ref dataUnitEx)) {
                return new UnitsImpl(dataUnitEx);
            }
            // Null means no standard unit was found, so the indexer and the view's Units getter
            // can hand null to their callers.
            return null;
        }

        /// <summary>
        /// Gets the IUnits object for a particular Units Enumeration.
        /// </summary>
        /// <param name="unit">a Units value</param>
        /// <returns>IUnits object</returns>
        public IUnits GetUnit(Units unit)
        {
            CLookUps lookups = new CLookUps(m_conn);
            CDataUnitDataEx dataUnitEx = new CDataUnitDataEx();

            // The Units value is cast straight to the DataUnitID number, so the enumeration's
            // values have to equal the database's data unit IDs.
            if (lookups.GetDataUnit(null, new DataUnitID((int)unit), ref dataUnitEx)) {
                return new UnitsImpl(dataUnitEx);
            }
            // Unlike GetStandardUnit, a missing unit throws instead of returning null.
            throw new ArgumentException("No unit could be found for the specified DataUnitID.");
        }

        /// <summary>
        /// Fills m_conversionsMap with the units available for every data type except LAST. A type
        /// whose lookup yields a null array, or whose list throws while being built, gets no entry,
        /// and UnitsListImpl then throws KeyNotFoundException when that type's list is read.
        /// </summary>
        private void Init(DatabaseTransaction trans, IDatabaseConnection conn)
        {
            CLookUps lookups = new CLookUps(conn);

            foreach (ENUM_DATA_TYPE edt in Enum.GetValues(typeof(ENUM_DATA_TYPE))) {
                if (edt != ENUM_DATA_TYPE.LAST) {
                    bool status = true;
                    CDataUnitArray unitArray = lookups.FindAvailableDataUnitsOnDataTypeID(trans, new DataTypeID((int)edt), ref status);

                    if (unitArray.m_cDataUnitData != null) {
                        try {
                            List<IUnits> list = new List<IUnits>(unitArray.m_cDataUnitData.Length);
                            foreach (CDataUnitDataEx dataUnitEx in unitArray.m_cDataUnitData) {
                                list.Add(new UnitsImpl(dataUnitEx));
                            }
                            // Indexer assignment replaces any list already held for the type
                            // instead of throwing on a duplicate key as Add would.
                            m_conversionsMap[edt] = list;
                        } catch (Exception e) {
                            // The failure is only logged at debug level; loading carries on with
                            // the remaining types.
                            Logger.LogDebug("Can't load data type " + edt + ": " + e.ToString());
                        }
                    }
                }
            }
        }

        private void FireUnitsChanged(UnitsChangedEventArgs eventArgs)
        {
            // Without subscribers the event is null, and this check keeps the raise from throwing
            // NullReferenceException.
            if (UnitsChanged != null) {
                UnitsChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Wraps one data unit record and converts using its offset and multiplier. To standard
        /// adds the offset and then multiplies; from standard divides and then subtracts, so the
        /// two undo each other apart from rounding.
        /// </summary>
        private class UnitsImpl: IUnits
        {
            private CDataUnitDataEx m_dataUnitEx;

            public UnitsImpl(CDataUnitDataEx dataUnitEx)
            {
                this.m_dataUnitEx = dataUnitEx;
            }

            public string Abbreviation {
                get {
                    return m_dataUnitEx.m_strAbbrUnitsName;
                }
            }

            public string Name {
                get {
                    return m_dataUnitEx.m_strUnitsName;
                }
            }

            public DataUnitID ID {
                get {
                    return m_dataUnitEx.m_nDataUnitID;
                }
            }

            public double ConvertToStandardUnits(double quantity)
            {
                // Example: offset 2 and multiplier 3 turn 4 into (4 + 2) * 3 = 18.
                return ((quantity + m_dataUnitEx.m_dStdUnitOffset) * this.m_dataUnitEx.m_dStdUnitMultiplier);
            }

            public double ConvertFromStandardUnits(double quantity)
            {
                // Reverses the example above: 18 / 3 - 2 = 4. A multiplier of zero yields infinity
                // or NaN here, since double division does not throw.
                return ((quantity / this.m_dataUnitEx.m_dStdUnitMultiplier) - m_dataUnitEx.m_dStdUnitOffset);
            }
        }

        /// <summary>
        /// A view of one data type's display unit inside the parent map. It implements
        /// IEditableObject so a binding can hold a pending choice in m_tempUnitsConversion until
        /// EndEdit stores it or CancelEdit drops it.
        /// </summary>
        private class DataTypeDisplayUnitsImpl : IDataTypeDisplayUnits, IEditableObject
        {
            private DisplayUnitsMap m_parent;
            private ENUM_DATA_TYPE m_dataType;
            private bool m_isEditing;
            private IUnits m_tempUnitsConversion;

            public DataTypeDisplayUnitsImpl(DisplayUnitsMap parent, ENUM_DATA_TYPE dataType)
            {
                this.m_parent = parent;
                this.m_dataType = dataType;
            }

            public ENUM_DATA_TYPE DataType {
                get { return m_dataType; }
            }

            public IUnits Units {
                get {
                    // During an edit the pending unit wins; with none pending, the getter reads
                    // just as it does outside an edit.
                    if (m_isEditing) {
                        if (m_tempUnitsConversion != null) {
                            return m_tempUnitsConversion;
                        } else if (m_parent.m_conversionMap.ContainsKey(m_dataType)) {
                            return m_parent.m_conversionMap[m_dataType];
                        } else {
                            return m_parent.GetStandardUnit(m_dataType);
                        }
                    } else {
                        // The stored entry needs no null check here, because the setter and
                        // EndEdit are the only writers of m_conversionMap and both store only
                        // non-null units.
                        if (m_parent.m_conversionMap.ContainsKey(m_dataType)) {
                            return m_parent.m_conversionMap[m_dataType];
                        } else {
                            return m_parent.GetStandardUnit(m_dataType);
                        }
                    }
                }
                set {
                    if (m_isEditing) {
                        // Setting null during an edit only clears the pending unit, so EndEdit
                        // then keeps the stored choice.
                        this.m_tempUnitsConversion = value;
                    } else {
                        // Outside an edit, a null value leaves the stored choice unchanged, yet
                        // the event below still fires with null as its units.
                        if (value != null) {
                            this.m_parent.m_conversionMap[this.m_dataType] = value;
                        }
                        this.m_parent.FireUnitsChanged(new UnitsChangedEventArgs(this.m_dataType, value));
                    }
                }
            }

            public IList AvailableUnits {
                // Returns a new live view over the parent's list for this type rather than a copy,
                // so it reflects whatever m_conversionsMap holds when it is read.
                get { return new UnitsListImpl(this.m_parent, this.m_dataType); }
            }

            public void BeginEdit() 
            {
                // Takes no snapshot and leaves any pending unit in place, so a second BeginEdit
                // keeps a value set earlier in the same session.
                this.m_isEditing = true;
            }

            /// <summary>
            /// Discards the temp value, so a later edit session starts from the stored choice.
            /// </summary>
            public void CancelEdit() 
            {
                this.m_tempUnitsConversion = null;
                this.m_isEditing = false;
            }

            /// <summary>
            /// With no temp value, the stored choice is kept, no event fires and editing is switched
            /// off.
            /// </summary>
            public void EndEdit()
            {
                // The pending value is cleared and editing is switched off before the event fires,
                // so a handler that reads Units through this view sees the committed unit.
                if (this.m_tempUnitsConversion != null) {
                    m_parent.m_conversionMap[m_dataType] = m_tempUnitsConversion;
                    IUnits temp = m_tempUnitsConversion;
                    m_tempUnitsConversion = null;
                    m_isEditing = false;
                    m_parent.FireUnitsChanged(new UnitsChangedEventArgs(m_dataType, temp));
                } else {
                    m_isEditing = false;
                }
            }
        }

        /// <summary>
        /// Connection kept for the on-demand lookups in GetStandardUnit and GetUnit.
        /// </summary>
        private IDatabaseConnection m_conn;
        /// <summary>
        /// Chosen display unit per data type, empty at construction and written only by the views.
        /// </summary>
        private Dictionary<ENUM_DATA_TYPE, IUnits> m_conversionMap = new Dictionary<ENUM_DATA_TYPE, IUnits>();
        /// <summary>
        /// Units a user may choose from per data type, filled once by Init.
        /// </summary>
        private Dictionary<ENUM_DATA_TYPE, List<IUnits>> m_conversionsMap = new Dictionary<ENUM_DATA_TYPE, List<IUnits>>();

        public DisplayUnitsMap(IDatabaseConnection conn)
        {
            this.m_conn = conn;
            // Init runs once with a null transaction and is not called again, so units added to
            // the database later never appear in AvailableUnits.
            this.Init(null, conn);
        }

        /// <summary>
        /// A read-only IList over one data type's available units, read from the parent's
        /// m_conversionsMap on every access. Add, Clear, Insert, Remove, RemoveAt and the indexer
        /// setter all throw NotSupportedException.
        /// </summary>
        private class UnitsListImpl : IList
        {
            private ENUM_DATA_TYPE m_dataType;
            private DisplayUnitsMap m_parent;
            private object m_syncRoot = new object();

            public UnitsListImpl(DisplayUnitsMap parent, ENUM_DATA_TYPE dataType)
            {
                this.m_parent = parent;
                this.m_dataType = dataType;
            }

            #region IList Members

            public int Add(object value)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(object value)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public int IndexOf(object value)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public void Insert(int index, object value)
            {
                throw new NotSupportedException();
            }

            public bool IsFixedSize {
                get { return true; }
            }

            public bool IsReadOnly {
                get { return true; }
            }

            public void Remove(object value)
            {
                throw new NotSupportedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            public object this[int index] {
                get {
                    // The underlying List checks the index and throws ArgumentOutOfRangeException
                    // outside 0 to Count - 1.
                    return m_parent.m_conversionsMap[m_dataType][index];
                }
                set {
                    throw new NotSupportedException();
                }
            }

            #endregion

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {
                // Goes through ToArray so the IUnits elements can be copied into any compatible
                // Array starting at the given offset.
                this.m_parent.m_conversionsMap[m_dataType].ToArray().CopyTo(array, index);
            }

            public int Count {
                get {
                    return this.m_parent.m_conversionsMap[m_dataType].Count;
                }
            }

            public bool IsSynchronized {
                get { return false; }
            }

            public object SyncRoot {
                // A private object returned for callers that lock the collection themselves;
                // nothing in this class locks on it.
                get { return this.m_syncRoot; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this.m_parent.m_conversionsMap[m_dataType].GetEnumerator();
            }

            #endregion
        }
    }
}
