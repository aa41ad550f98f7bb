using LorsaNor;
using System;

namespace DatabaseTransfer
{
    public class DefaultDataUnit
    {
        /// <summary>
        /// Mapping between iscoquantities and data units
        /// </summary>
        private System.Collections.Generic.Dictionary<ElnonoQuantityID, CDataUnitDataEx> elnonoQuantity_dataUnit_map_;

        /// <summary>
        /// mapping between datatypes and iscoquantities
        /// </summary>
        private System.Collections.Generic.Dictionary<DataTypeID, ElnonoQuantityID> dataType_elnonoQuantity_map_;

        public DefaultDataUnit( IDatabaseConnection conn, IDatabaseTransaction trans )
        {
            elnonoQuantity_dataUnit_map_ = new System.Collections.Generic.Dictionary<ElnonoQuantityID, CDataUnitDataEx>();
            dataType_elnonoQuantity_map_ = new System.Collections.Generic.Dictionary<DataTypeID, ElnonoQuantityID>();

            // go through all the datatypes and see if there are any iscoquantities in them
            foreach (DataTypeDef datatype in conn.Cache.GetAllDataTypes(trans))
            {
                // A later entry with the same data type ID replaces an earlier one rather than
                // throwing.
                dataType_elnonoQuantity_map_[datatype.id] = datatype.elnonoQuantityID_;
            }

            // load up all the iscoquantities and load up corresponding data units
            foreach (CElnonoQuanDataEx quantity in conn.Cache.GetAllElnonoQuantities(trans))
            {
                try
                {
                    CDataUnitDataEx dataUnit = new CDataUnitDataEx();
                    // A registry setting per quantity description overrides the standard unit; an
                    // empty or missing setting falls back to it.
                    string keyName = "DefaultUnitsFor" + quantity.m_strDescription;
                    string dUnit = Utility.Registry.GetSettingsString(keyName, "");
                    if (string.IsNullOrEmpty(dUnit))
                    {

                        // Quantities with no standard unit found are left out of the map.
                        if ( new CLookUps(conn).FindStandardDataUnitOnElnonoQuantityID(trans, quantity.m_nElnonoQuantityID, ref dataUnit))
                        {
                            elnonoQuantity_dataUnit_map_.Add(quantity.m_nElnonoQuantityID, dataUnit);
                        }
                    }
                    else
                    {
                        // The setting is looked up as a unit name under the quantity's generic
                        // quantity.
                        if (new CLookUps(conn).FindDataUnit(trans, quantity.m_nGenericQuantityID, dUnit, ref dataUnit))
                        {
                            elnonoQuantity_dataUnit_map_.Add(quantity.m_nElnonoQuantityID, dataUnit);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one quantity is logged and skipped, so the others still load.
                    Utility.Logger.LogDebug( ex );
                }
                
            }
        }

        /// <summary>
        /// GetDataUnit based on ElnonoQuantityID
        /// </summary>
        /// <param name="id">Elnono Quantity ID</param>
        /// <returns>Data Unit</returns>
        public bool GetDataUnit(ElnonoQuantityID id, out CDataUnitDataEx dataUnit)
        {
            // Assigned first because an out parameter must be set on every path, including a miss.
            dataUnit = new CDataUnitDataEx();

            // if the map contains the iscoquantity object, return the corresponding data unit object
            if (elnonoQuantity_dataUnit_map_.ContainsKey(id))
            {
                dataUnit = elnonoQuantity_dataUnit_map_[id];
                return true;
            }

            return false;
        }

        /// <summary>
        /// GetDataUnit based on DataTypeId
        /// </summary>
        /// <param name="id">Datatype ID</param>
        /// <returns>Data Unit</returns>
        public bool GetDataUnit(DataTypeID id, out CDataUnitDataEx dataUnit)
        {
            dataUnit = new CDataUnitDataEx();
            // False when the data type has no quantity or that quantity has no unit.
            return dataType_elnonoQuantity_map_.ContainsKey(id) && GetDataUnit(dataType_elnonoQuantity_map_[id], out dataUnit);
        }
    }
}
