/*
 * Exposes a data source's properties to Windows Forms bindings through custom property
 * descriptors. Properties that carry a DataTypeAttribute are shown in display units, and each also
 * gets a read-only "<Name>UnitsText" property. The bound item is an ItemView whose descriptors
 * come from GetItemProperties. Reads look first at pending edits, then at the source. Writes are
 * converted back to the source's default units, checked against the attribute's limits, held in
 * m_pending, and announced by BindingSourceDirty. ApplyChanges copies pending values into the
 * source by reflection, RevertChanges discards them, and both refresh the bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using LorsaNor;
using Telnovex.MGDIntegration;

namespace Telnovex.UI
{
    /// <summary>
    /// The binding source the MGD property pages bind to (its source is not in the suite; written
    /// from its callers). It shows each property of the data source that carries a
    /// DataTypeAttribute in the display units of UnitsMap, adds a "&lt;Name&gt;UnitsText" property
    /// with the display unit's abbreviation, checks the attribute's minimum and maximum, and holds
    /// every edit until ApplyChanges writes it to the data source (RevertChanges drops it).
    /// </summary>
    public class UnitConversionBindingSource : BindingSource
    {
        private const string UnitsTextSuffix = "UnitsText";

        private object m_dataSource;
        private DisplayUnitsMap m_unitsMap;
        // Pending edits by property name, in the data source's own (default) units.
        private Dictionary<string, object> m_pending = new Dictionary<string, object>();

        /// <summary>Raised on every edit that is held for ApplyChanges.</summary>
        public event EventHandler BindingSourceDirty;

        /// <summary>
        /// The object whose properties are bound. Null leaves the MGDConfiguration properties
        /// bindable while the pages wait for a configuration.
        /// </summary>
        public new object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                // Pending edits belong to the previous object, so they are dropped.
                m_pending.Clear();
                // The bound item shows the converted and units-text properties to the bindings.
                base.DataSource = (value == null) ? null : new ItemView(this);
            }
        }

        public DisplayUnitsMap UnitsMap
        {
            get { return m_unitsMap; }
            set
            {
                m_unitsMap = value;
                // Values are shown again in the new units. Pending values are kept in default
                // units, so the change does not affect them.
                ResetBindings(false);
            }
        }

        public bool IsModified
        {
            // True once any property has a held value, even one equal to the source's value.
            get { return m_pending.Count > 0; }
        }

        public void ApplyChanges()
        {
            if (m_dataSource != null)
            {
                foreach (KeyValuePair<string, object> edit in m_pending)
                {
                    // Pending values are already in default units and go in unconverted, looked up
                    // by property name.
                    m_dataSource.GetType().GetProperty(edit.Key).SetValue(m_dataSource, edit.Value, null);
                }
            }
            // Cleared even when there is no source, so edits held then are discarded.
            m_pending.Clear();
            ResetBindings(false);
        }

        public void RevertChanges()
        {
            m_pending.Clear();
            ResetBindings(false);
        }

        public void ResetBindings()
        {
            ResetBindings(false);
        }

        /// <summary>The value a control bound to the named property shows.</summary>
        public object GetPropertyValue(string name)
        {
            // Looked up among this source's own descriptors, so a "<Name>UnitsText" name works and
            // values come back in display units. The descriptors don't read the component
            // argument.
            PropertyDescriptor pd = GetItemProperties(null).Find(name, false);
            if (pd == null)
            {
                throw new PropertyNotFoundException(name);
            }
            return pd.GetValue(m_dataSource);
        }

        private class ItemView : CustomTypeDescriptor
        {
            private UnitConversionBindingSource m_owner;

            public ItemView(UnitConversionBindingSource owner)
            {
                m_owner = owner;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                // Both overloads ignore the attribute filter and return the full descriptor set.
                return m_owner.GetItemProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return m_owner.GetItemProperties(null);
            }
        }

        public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // With no source yet, the MGDConfiguration properties are offered so bindings made
            // early can still resolve.
            Type type = (m_dataSource != null) ? m_dataSource.GetType() : typeof(MGDConfiguration);
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers can't be bound as plain properties and are skipped.
                if (pi.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                DataTypeAttribute dta = (DataTypeAttribute)Attribute.GetCustomAttribute(pi, typeof(DataTypeAttribute));
                // Every property gets a value descriptor, but only attributed ones convert; for
                // example "RectWidth" also gets "RectWidthUnitsText".
                list.Add(new ValueDescriptor(this, pi, dta));
                if (dta != null)
                {
                    list.Add(new UnitsTextDescriptor(this, pi.Name + UnitsTextSuffix, dta));
                }
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }

        private IUnits DisplayUnits(DataTypeAttribute dta)
        {
            // With no map, values pass through unconverted and the units text is empty.
            return (m_unitsMap == null) ? null : m_unitsMap.GetDisplayUnits(dta.DataType).Units;
        }

        // Value in the source's default units -> value in display units.
        private double ToDisplay(DataTypeAttribute dta, double value)
        {
            IUnits display = DisplayUnits(dta);
            if (display == null)
            {
                return value;
            }
            // The default units go to standard units, then into display units; FromDisplay below
            // runs the chain in reverse.
            return display.ConvertFromStandardUnits(m_unitsMap.GetUnit(dta.DefaultUnits).ConvertToStandardUnits(value));
        }

        private double FromDisplay(DataTypeAttribute dta, double value)
        {
            IUnits display = DisplayUnits(dta);
            if (display == null)
            {
                return value;
            }
            return m_unitsMap.GetUnit(dta.DefaultUnits).ConvertFromStandardUnits(display.ConvertToStandardUnits(value));
        }

        private string UnitsText(DataTypeAttribute dta)
        {
            IUnits display = DisplayUnits(dta);
            return (display == null) ? "" : display.Abbreviation;
        }

        private object GetRaw(PropertyInfo pi, object component)
        {
            object value;
            // A held edit wins, so controls keep showing the unsaved value.
            if (m_pending.TryGetValue(pi.Name, out value))
            {
                return value;
            }
            return (m_dataSource == null) ? null : pi.GetValue(m_dataSource, null);
        }

        private void SetRaw(PropertyInfo pi, object value)
        {
            // A later edit to the same property replaces the earlier one, and the event fires on
            // each edit.
            m_pending[pi.Name] = value;
            if (BindingSourceDirty != null)
            {
                BindingSourceDirty(this, EventArgs.Empty);
            }
        }

        private class ValueDescriptor : PropertyDescriptor
        {
            private UnitConversionBindingSource m_owner;
            private PropertyInfo m_pi;
            private DataTypeAttribute m_dta;

            public ValueDescriptor(UnitConversionBindingSource owner, PropertyInfo pi, DataTypeAttribute dta)
                : base(pi.Name, null)
            {
                m_owner = owner;
                m_pi = pi;
                m_dta = dta;
            }

            public override Type ComponentType { get { return typeof(object); } }
            public override Type PropertyType { get { return m_pi.PropertyType; } }
            /// <summary>
            /// A property without a setter binds as read-only.
            /// </summary>
            public override bool IsReadOnly { get { return !m_pi.CanWrite; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                object raw = m_owner.GetRaw(m_pi, component);
                // Unattributed properties and null values are returned unconverted.
                if (m_dta == null || raw == null)
                {
                    return raw;
                }
                return m_owner.ToDisplay(m_dta, Convert.ToDouble(raw));
            }

            public override void SetValue(object component, object value)
            {
                if (m_dta == null)
                {
                    // Unattributed values are held as given, with no conversion or range check.
                    m_owner.SetRaw(m_pi, value);
                    return;
                }
                // Checked in default units, and NaN means no limit. If MinValue is 0.5 and the
                // entry converts to 0.3, the error shows the minimum converted back to display
                // units with "0.###" and the units text.
                double raw = m_owner.FromDisplay(m_dta, Convert.ToDouble(value));
                string units = m_owner.UnitsText(m_dta);
                if (!double.IsNaN(m_dta.MinValue) && raw < m_dta.MinValue)
                {
                    throw new UserShowableException(BradeTra.Properties.Resources.ValueLessThanMinimumErrorFormat(
                        m_owner.ToDisplay(m_dta, m_dta.MinValue).ToString("0.###"), units));
                }
                if (!double.IsNaN(m_dta.MaxValue) && raw > m_dta.MaxValue)
                {
                    throw new UserShowableException(BradeTra.Properties.Resources.ValueMoreThanMaximumErrorFormat(
                        m_owner.ToDisplay(m_dta, m_dta.MaxValue).ToString("0.###"), units));
                }
                // The held value is the converted double, not the property's own type.
                m_owner.SetRaw(m_pi, raw);
            }
        }

        private class UnitsTextDescriptor : PropertyDescriptor
        {
            private UnitConversionBindingSource m_owner;
            private DataTypeAttribute m_dta;

            public UnitsTextDescriptor(UnitConversionBindingSource owner, string name, DataTypeAttribute dta)
                : base(name, null)
            {
                m_owner = owner;
                m_dta = dta;
            }

            public override Type ComponentType { get { return typeof(object); } }
            public override Type PropertyType { get { return typeof(string); } }
            /// <summary>
            /// Read-only; any write is ignored.
            /// </summary>
            public override bool IsReadOnly { get { return true; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
            /// <summary>
            /// Recomputed on each read, so it follows a UnitsMap change once bindings reset.
            /// </summary>
            public override object GetValue(object component) { return m_owner.UnitsText(m_dta); }
            public override void SetValue(object component, object value) { }
        }
    }
}
