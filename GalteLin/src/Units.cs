using System;
using LorsaNor;

////////////////////////////////////////////////////////////
namespace GalteLin
{
    /**
     * Resolves the database unit of a data type (its standard data unit's ID) and the name of a
     * database unit (the LorsaNor.Units item of that ID, else the database's own unit name)
     */
    internal class Units
    {
        private readonly IDatabaseTransaction _trans;
        private readonly Database _database;

        internal Units (IDatabaseTransaction trans, Database database)
        {
            _trans = trans;
            _database = database;
        }

        internal bool getDatabaseUnit (ENUM_DATA_TYPE dataType, out string dbUnit)
        {
            dbUnit = "";
            CDataUnitDataEx unit = new CDataUnitDataEx();
            if (!new CLookUps(_database.Connection).FindStandardDataUnitOnDataTypeID(_trans, new DataTypeID(dataType), ref unit)) {
                return false;
            }
            dbUnit = unit.m_nDataUnitID.ToString();
            return true;
        }

        internal bool getName (IDatabaseTransaction trans, string dbUnit, out string name)
        {
            name = "";
            long id;
            CDataUnitDataEx unit = new CDataUnitDataEx();
            if (!long.TryParse(dbUnit, out id) || !new CLookUps(_database.Connection).GetDataUnit(trans, new DataUnitID(id), ref unit)) {
                return false;
            }
            name = Enum.IsDefined(typeof(LorsaNor.Units), (int)id) ? ((LorsaNor.Units)id).ToString() : unit.m_strUnitsName;
            return true;
        }
    }
}
