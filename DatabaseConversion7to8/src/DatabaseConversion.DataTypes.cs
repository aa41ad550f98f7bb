/*
 * Carries units and data types from the source database into the destination inside the caller's
 * transaction, and fills the ID maps that later conversion steps use. Generic quantities are
 * matched by description or by a shared unit abbreviation, and inserted when neither matches; data
 * units missing from the destination are inserted under the mapped generic quantity. Source data
 * types are grouped by Elnono quantity: a lone type maps by label, a larger group maps onto an
 * anchor type found in the destination, and five named types fold into Analog Percent. Elnono
 * quantities are then matched or inserted, mixed-unit groups get conversion details, and unmatched
 * types whose Elnono quantity maps are queued in m_DataTypesToIdentify. Each step reads maps
 * filled by the steps before it, so the steps must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Data;

using DataTypeLib;
using LorsaNor;

namespace DatabaseConversion7to8
{
    public partial class DatabaseConversion : IDisposable
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// it's becomes it''s. A null value comes back null, and string concatenation then inserts
        /// nothing between the quotes, so the query compares with an empty literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Either returns true or throws; no path in the method returns false. Any failure,
        /// including the inner ones whose messages name a table, ends up in the outer catch and is
        /// rethrown. Source commands run with a null transaction, while destination reads and
        /// writes pass tg.Trans, so later destination lookups inside the same transaction see rows
        /// this method inserted earlier.
        /// </summary>
        private bool ConvertDataTypes(TransGuard tg)
        {
            try
            {
                // Maps source generic quantity IDs 13 through 18 onto 17 through 22, each shifted
                // by four: 13 becomes 17 and 18 becomes 22. The map is applied only when the
                // source database type is SQLServer.
                Dictionary<GenericQuantityID, GenericQuantityID> gqKVPairs = new Dictionary<GenericQuantityID, GenericQuantityID>();
                for (int index = 13; index <= 18; ++index)
                    gqKVPairs.Add(new GenericQuantityID(index), new GenericQuantityID(index + 4));
                List<CGenericQuanDataEx> srcGenericQuanList = new List<CGenericQuanDataEx>();
                ISQLCommand genericQuantitiesCommand = this.source_database_.CreateSQLCommand("SELECT * FROM tblGenericQuantities");
                using (IDataReader dataReader = genericQuantitiesCommand.ExecuteReader(null))
                {
                    try
                    {
                        // Reading stops as soon as m_Cancel is set, and the method then carries on
                        // with only the rows read so far; the other read loops that test m_Cancel
                        // behave the same way.
                        while (dataReader.Read() && !this.m_Cancel)
                        {
                            CGenericQuanDataEx cgenericQuanDataEx = default(CGenericQuanDataEx);
                            cgenericQuanDataEx.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(dataReader["uilGenericQuantityID"]));
                            // The shifted ID replaces the one read, so it is the old key this
                            // quantity carries through every later step.
                            if (this.source_database_.DatabaseType == DatabaseType.SQLServer && gqKVPairs.ContainsKey(cgenericQuanDataEx.m_nGenericQuantityID))
                                cgenericQuanDataEx.m_nGenericQuantityID = gqKVPairs[cgenericQuanDataEx.m_nGenericQuantityID];
                            cgenericQuanDataEx.m_strDescription = Convert.ToString(dataReader["sDescription"]);
                            srcGenericQuanList.Add(cgenericQuanDataEx);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The underlying error goes only to the debug log; the caller sees this
                        // fixed message, which the outer catch prefixes again.
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading source tblGenericQuantities.");
                    }
                }
                // Source generic quantities with no destination row of the same description
                // collect here for the unit-abbreviation match that follows.
                List<CGenericQuanDataEx> unmatchedGenericQuanList = new List<CGenericQuanDataEx>();
                foreach (CGenericQuanDataEx srcGenericQuan in srcGenericQuanList)
                {
                    string str = srcGenericQuan.m_strDescription;
                    try
                    {
                        // A source description of ATU is looked up in the destination under NTU;
                        // the mapping recorded below still uses the source ID as its key.
                        if (str.CompareTo("ATU") == 0)
                            str = "NTU";
                        ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT * FROM tblGenericQuantities WHERE sDescription = '" + EscapeSqlLiteral(str) + "'");
                        using (IDataReader dataReader = isqlCommand.ExecuteReader(tg.Trans))
                        {
                            // Only the first destination row with this description is used.
                            // Dictionary.Add throws on a source ID that is already a key, and the
                            // catch below turns that into a failure reading destination
                            // tblGenericQuantities.
                            if (dataReader.Read())
                            {
                                CGenericQuanDataEx destGenericQuan = default(CGenericQuanDataEx);
                                destGenericQuan.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(dataReader["uilGenericQuantityID"]));
                                destGenericQuan.m_strDescription = str;
                                this.m_OldNewGenericQuantityIDPairs.Add(srcGenericQuan.m_nGenericQuantityID, destGenericQuan.m_nGenericQuantityID);
                            }
                            else
                                unmatchedGenericQuanList.Add(srcGenericQuan);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading destination tblGenericQuantities - " + str);
                    }
                }
                // Every source data unit is loaded into memory; the list serves both to find units
                // for unmatched generic quantities and to pick the units missing from the
                // destination.
                List<CDataUnitDataEx> srcDataUnitList = new List<CDataUnitDataEx>();
                string srcAbbrUnitsName;
                ISQLCommand dataUnitsCommand = this.source_database_.CreateSQLCommand("SELECT * FROM tblDataUnits");
                using (IDataReader dataReader = dataUnitsCommand.ExecuteReader(null))
                {
                    try
                    {
                        while (dataReader.Read() && !this.m_Cancel)
                        {
                            CDataUnitDataEx cdataUnitDataEx = default(CDataUnitDataEx);
                            cdataUnitDataEx.m_nDataUnitID = new DataUnitID(Convert.ToInt64(dataReader["uilDataUnitID"]));
                            cdataUnitDataEx.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(dataReader["uilGenericQuantityID"]));
                            cdataUnitDataEx.m_bStandard = Convert.ToBoolean(dataReader["bStandard"]);
                            cdataUnitDataEx.m_strUnitsName = Convert.ToString(dataReader["sUnitsName"]);
                            cdataUnitDataEx.m_strAbbrUnitsName = Convert.ToString(dataReader["sAbbrUnitsName"]);
                            cdataUnitDataEx.m_dStdUnitMultiplier = Convert.ToDouble(dataReader["dStdUnitMultiplier"]);
                            srcDataUnitList.Add(cdataUnitDataEx);
                        }
                    }
                    catch
                    {
                        // This catch rethrows without logging the underlying error, unlike the
                        // other catches in the method.
                        throw new Exception("Failure while reading source tblDataUnits");
                    }
                }
                // Collects the generic quantities that need a new destination row, keyed by source
                // ID with the source description to insert.
                Dictionary<GenericQuantityID, string> newGenericQuantities = new Dictionary<GenericQuantityID, string>();
                foreach (CGenericQuanDataEx cgenericQuanDataEx in unmatchedGenericQuanList)
                {
                    bool flag = false;
                    // Only the first source data unit tied to this generic quantity is used; both
                    // branches below end the inner loop with break after a single destination
                    // lookup.
                    foreach (CDataUnitDataEx cdataUnitDataEx in srcDataUnitList)
                    {
                        if (cdataUnitDataEx.m_nGenericQuantityID == cgenericQuanDataEx.m_nGenericQuantityID)
                        {
                            flag = true;
                            try
                            {
                                // Takes the abbreviation from the first source unit the query
                                // returns for this generic quantity, then looks for a destination
                                // unit with the same abbreviation. If one exists, that unit's
                                // generic quantity becomes the mapping target and no new generic
                                // quantity is created.
                                ISQLCommand cmd1 = this.source_database_.CreateSQLCommand("SELECT sAbbrUnitsName FROM tblDataUnits WHERE uilGenericQuantityID = " + cdataUnitDataEx.m_nGenericQuantityID);
                                srcAbbrUnitsName = Convert.ToString(cmd1.ExecuteScalar(null));
                                ISQLCommand cmd2 = this.destination_database_.CreateSQLCommand("SELECT uilGenericQuantityID FROM tblDataUnits WHERE sAbbrUnitsName = '" + EscapeSqlLiteral(srcAbbrUnitsName) + "'");
                                using (IDataReader dataReader = cmd2.ExecuteReader(tg.Trans))
                                {
                                    if (dataReader.Read())
                                    {
                                        GenericQuantityID genericQuantityId = new GenericQuantityID(Convert.ToInt64(dataReader["uilGenericQuantityID"]));
                                        this.m_OldNewGenericQuantityIDPairs.Add(cgenericQuanDataEx.m_nGenericQuantityID, genericQuantityId);
                                        break;
                                    }
                                    else
                                    {
                                        // No destination unit shares the abbreviation, so the
                                        // quantity is queued for insertion under its source
                                        // description.
                                        newGenericQuantities.Add(cgenericQuanDataEx.m_nGenericQuantityID, cgenericQuanDataEx.m_strDescription);
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogDebug(ex);
                                throw new Exception("Failure while reading destination tblDataUnits.  ID: " + cdataUnitDataEx.m_nGenericQuantityID);
                            }
                        }
                    }
                    // A generic quantity that no source data unit refers to is also queued for
                    // insertion.
                    if (!flag)
                        newGenericQuantities.Add(cgenericQuanDataEx.m_nGenericQuantityID, cgenericQuanDataEx.m_strDescription);
                }
                foreach (GenericQuantityID key in newGenericQuantities.Keys)
                {
                    try
                    {
                        // The identity command inserts the row and Execute returns the new key,
                        // which becomes the destination ID mapped from the source ID. After this
                        // loop each generic quantity read from the source has an entry in
                        // m_OldNewGenericQuantityIDPairs, either matched or newly inserted.
                        IIdentityCommand identityCommand = this.destination_database_.CreateIdentityCommand("INSERT INTO tblGenericQuantities (%uilGenericQuantityID%, sDescription) VALUES (%%, '" + EscapeSqlLiteral(newGenericQuantities[key]) + "')");
                        GenericQuantityID genericQuantityId = new GenericQuantityID(Convert.ToInt64(identityCommand.Execute(tg.Trans)));
                        this.m_OldNewGenericQuantityIDPairs.Add(key, genericQuantityId);
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while writing to destination tblGenericQuantities.");
                    }
                }
                // A source unit is queued only when no destination unit has its abbreviation;
                // units already present are neither inserted nor added to m_OldNewDataUnitIDPairs.
                List<CDataUnitDataEx> newDataUnitList = new List<CDataUnitDataEx>();
                foreach (CDataUnitDataEx cdataUnitDataEx in srcDataUnitList)
                {
                    try
                    {
                        ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT COUNT(*) FROM tblDataUnits WHERE sAbbrUnitsName = '" + EscapeSqlLiteral(cdataUnitDataEx.m_strAbbrUnitsName) + "'");
                        if (Convert.ToInt32(isqlCommand.ExecuteScalar(tg.Trans)) == 0)
                            newDataUnitList.Add(cdataUnitDataEx);
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading from destination tblDataUnits - " + cdataUnitDataEx.m_strAbbrUnitsName);
                    }
                }
                foreach (CDataUnitDataEx cdataUnitDataEx in newDataUnitList)
                {
                    try
                    {
                        // A queued unit whose generic quantity has no mapping is skipped without
                        // error, so it gets no destination row and no entry in
                        // m_OldNewDataUnitIDPairs.
                        if (this.m_OldNewGenericQuantityIDPairs.ContainsKey(cdataUnitDataEx.m_nGenericQuantityID))
                        {
                            GenericQuantityID newGenericQuantityId = this.m_OldNewGenericQuantityIDPairs[cdataUnitDataEx.m_nGenericQuantityID];
                            // m_dStdUnitOffset and m_bIsPermanent were never read from the source,
                            // so the values written are the ones default(CDataUnitDataEx) left in
                            // them. Booleans and doubles go through the destination's Format
                            // methods so the literal text suits that database type.
                            IIdentityCommand identityCommand = this.destination_database_.CreateIdentityCommand("INSERT INTO tblDataUnits (%uilDataUnitID%, uilGenericQuantityID, bStandard, sUnitsName, sAbbrUnitsName, dStdUnitMultiplier, dStdUnitOffset, IsPermanent) VALUES (%%, " + newGenericQuantityId + ", " + this.destination_database_.FormatBoolean(cdataUnitDataEx.m_bStandard) + ", '" + EscapeSqlLiteral(cdataUnitDataEx.m_strUnitsName) + "', '" + EscapeSqlLiteral(cdataUnitDataEx.m_strAbbrUnitsName) + "', " + this.destination_database_.FormatDouble(cdataUnitDataEx.m_dStdUnitMultiplier) + ", " + this.destination_database_.FormatDouble(cdataUnitDataEx.m_dStdUnitOffset) + ", " + this.destination_database_.FormatBoolean(cdataUnitDataEx.m_bIsPermanent) + ")");
                            DataUnitID dataUnitId = new DataUnitID(Convert.ToInt64(identityCommand.Execute(tg.Trans)));
                            this.m_OldNewDataUnitIDPairs.Add(cdataUnitDataEx.m_nDataUnitID, dataUnitId);
                            // The data unit cache is invalidated after each insert so cached reads
                            // of destination tblDataUnits include the row just added.
                            this.destination_database_.Cache.Invalidate_tblDataUnits();
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while writing to destination tblDataUnits.");
                    }
                }
                // Each lookup takes the first matching ID. If a query gives back null,
                // Convert.ToInt64 turns it into 0, and the greater-than-zero checks below then
                // skip that type.
                ISQLCommand percentCommand = this.source_database_.CreateSQLCommand("SELECT uiwDataTypeID FROM tblDataTypes WHERE sDataLabel = 'Percent'");
                DataTypeID percentTypeID = new DataTypeID(Convert.ToInt64(percentCommand.ExecuteScalar(null)));
                ISQLCommand wirelessSignalCommand = this.source_database_.CreateSQLCommand("SELECT uiwDataTypeID FROM tblDataTypes WHERE sDataLabel = 'Wireless Signal'");
                DataTypeID wirelessSignalTypeID = new DataTypeID(Convert.ToInt64(wirelessSignalCommand.ExecuteScalar(null)));
                ISQLCommand velocitySignalCommand = this.source_database_.CreateSQLCommand("SELECT uiwDataTypeID FROM tblDataTypes WHERE sDataLabel = 'Velocity Signal'");
                DataTypeID velocitySignalTypeID = new DataTypeID(Convert.ToInt64(velocitySignalCommand.ExecuteScalar(null)));
                ISQLCommand velocitySpectrumCommand = this.source_database_.CreateSQLCommand("SELECT uiwDataTypeID FROM tblDataTypes WHERE sDataLabel = 'Velocity Spectrum'");
                DataTypeID velocitySpectrumTypeID = new DataTypeID(Convert.ToInt64(velocitySpectrumCommand.ExecuteScalar(null)));
                ISQLCommand velSpectrumRatioCommand = this.source_database_.CreateSQLCommand("SELECT uiwDataTypeID FROM tblDataTypes WHERE sDataLabel = 'Vel Spectrum Ratio'");
                DataTypeID velSpectrumRatioTypeID = new DataTypeID(Convert.ToInt64(velSpectrumRatioCommand.ExecuteScalar(null)));
                // Analog Percent is read from the destination's DataTypes table, whose columns are
                // ID and DataLabel rather than the source's uiwDataTypeID and sDataLabel.
                ISQLCommand analogPercentCommand = this.destination_database_.CreateSQLCommand("SELECT ID FROM DataTypes WHERE DataLabel = 'Analog Percent'");
                DataTypeID analogPercentTypeID = new DataTypeID(Convert.ToInt64(analogPercentCommand.ExecuteScalar(tg.Trans)));
                ISQLCommand destinationPercentCommand = this.destination_database_.CreateSQLCommand("SELECT ID FROM DataTypes WHERE DataLabel = 'Percent'");
                new DataTypeID(Convert.ToInt64(destinationPercentCommand.ExecuteScalar(tg.Trans)));
                // Percent and Wireless Signal both map to Analog Percent through one shared
                // DataTypeConversionInfo object, so a change made through either key shows through
                // the other. If Analog Percent is missing, none of the five types handled here
                // gets an entry.
                if (analogPercentTypeID > 0L)
                {
                    DatabaseConversion.DataTypeConversionInfo typeConversionInfo = new DatabaseConversion.DataTypeConversionInfo();
                    typeConversionInfo.NewDataType = analogPercentTypeID;
                    if (percentTypeID > 0L)
                        this.m_DataTypeConsolidationMap.Add(percentTypeID, typeConversionInfo);
                    if (wirelessSignalTypeID > 0L)
                        this.m_DataTypeConsolidationMap.Add(wirelessSignalTypeID, typeConversionInfo);
                }
                if (analogPercentTypeID > 0L)
                {
                    // Velocity Signal, Velocity Spectrum and Vel Spectrum Ratio share a second
                    // info object, also targeting Analog Percent.
                    DatabaseConversion.DataTypeConversionInfo typeConversionInfo = new DatabaseConversion.DataTypeConversionInfo();
                    typeConversionInfo.NewDataType = analogPercentTypeID;
                    if (velocitySignalTypeID > 0L)
                        this.m_DataTypeConsolidationMap.Add(velocitySignalTypeID, typeConversionInfo);
                    if (velocitySpectrumTypeID > 0L)
                        this.m_DataTypeConsolidationMap.Add(velocitySpectrumTypeID, typeConversionInfo);
                    if (velSpectrumRatioTypeID > 0L)
                        this.m_DataTypeConsolidationMap.Add(velSpectrumRatioTypeID, typeConversionInfo);
                }
                // Holds source data types in groups, one list per Elnono quantity, in the order
                // each quantity first appears; later steps shrink this list to the groups that
                // still need work.
                List<List<DataTypeDef>> srcDataTypeListList = new List<List<DataTypeDef>>();
                ISQLCommand dataTypesCommand = this.source_database_.CreateSQLCommand("SELECT * FROM tblDataTypes");
                using (IDataReader dataReader = dataTypesCommand.ExecuteReader(null))
                {
                    try
                    {
                        while (dataReader.Read() && !this.m_Cancel)
                        {
                            DataTypeDef dataTypeDef = default(DataTypeDef);
                            dataTypeDef.id = new DataTypeID(Convert.ToInt64(dataReader["uiwDataTypeID"]));
                            // The five types handled above are left out of the grouping whether or
                            // not they received a map entry.
                            if (!(dataTypeDef.id == percentTypeID) && !(dataTypeDef.id == wirelessSignalTypeID) && (!(dataTypeDef.id == velocitySignalTypeID) && !(dataTypeDef.id == velocitySpectrumTypeID)) && !(dataTypeDef.id == velSpectrumRatioTypeID))
                            {
                                dataTypeDef.elnonoQuantityID_ = new ElnonoQuantityID(Convert.ToInt64(dataReader["uilElnonoQuantityID"]));
                                dataTypeDef.dataLabel = Convert.ToString(dataReader["sDataLabel"]);
                                dataTypeDef.unitsLabel = Convert.ToString(dataReader["sOriginalUnitsLabel"]);
                                dataTypeDef.type_ = DataTypeType.DATA;
                                bool flag = true;
                                // Groups source types by Elnono quantity. Each inner list is
                                // never empty, so index 0 is always safe to read.
                                for (int index = 0; index < srcDataTypeListList.Count; ++index)
                                {
                                    if (srcDataTypeListList[index][0].elnonoQuantityID_ == dataTypeDef.elnonoQuantityID_)
                                    {
                                        srcDataTypeListList[index].Add(dataTypeDef);
                                        flag = false;
                                        break;
                                    }
                                }
                                if (flag)
                                {
                                    List<DataTypeDef> dataTypeDefList = new List<DataTypeDef>();
                                    dataTypeDefList.Add(dataTypeDef);
                                    srcDataTypeListList.Add(dataTypeDefList);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading from source tblDataTypes.");
                    }
                }
                List<DataTypeDef> singleDataTypeDefs = new List<DataTypeDef>();
                for (int index = 0; index < srcDataTypeListList.Count; ++index)
                {
                    try
                    {
                        // A group with one member has no sibling to consolidate with, so its type
                        // maps straight to the destination type with the same label; if that
                        // lookup gives back null, the target ID becomes 0. The group is emptied so
                        // the next loop drops it, and its definition is kept in
                        // singleDataTypeDefs.
                        if (srcDataTypeListList[index].Count == 1)
                        {
                            DatabaseConversion.DataTypeConversionInfo typeConversionInfo = new DatabaseConversion.DataTypeConversionInfo();
                            ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT ID FROM DataTypes WHERE DataLabel = '" + EscapeSqlLiteral(srcDataTypeListList[index][0].dataLabel) + "'");
                            typeConversionInfo.NewDataType = new DataTypeID(Convert.ToInt64(isqlCommand.ExecuteScalar(tg.Trans)));
                            this.m_DataTypeConsolidationMap.Add(srcDataTypeListList[index][0].id, typeConversionInfo);
                            singleDataTypeDefs.Add(srcDataTypeListList[index][0]);
                            srcDataTypeListList[index].Clear();
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading from destination DataTypes - " + srcDataTypeListList[index][0].dataLabel);
                    }
                }
                // Walks backward so removing a list does not shift groups still to be visited.
                // Remove finds the list by reference equality, and afterwards only groups with two
                // or more members remain.
                for (int index = srcDataTypeListList.Count - 1; index >= 0; --index)
                {
                    try
                    {
                        if (srcDataTypeListList[index].Count == 0)
                            srcDataTypeListList.Remove(srcDataTypeListList[index]);
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while removing item from SrcDataTypeListList");
                    }
                }
                // Each remaining group shares one Elnono quantity. The first member whose label
                // exists in the destination becomes the anchor, and the other members are mapped
                // onto the anchor's destination type. Example: for members A, B and C where only
                // B's label is in the destination with ID 42, B maps to 42, and A and C map to 42
                // unless bSetConversionType returns false for them.
                foreach (List<DataTypeDef> dataTypeGroup in srcDataTypeListList)
                {
                    DataTypeID anchorNewTypeID = new DataTypeID(-1);
                    DataTypeID anchorOldTypeID = new DataTypeID(-1);
                    foreach (DataTypeDef dataTypeDef in dataTypeGroup)
                    {
                        try
                        {
                            ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT COUNT(*) FROM DataTypes WHERE DataLabel = '" + EscapeSqlLiteral(dataTypeDef.dataLabel) + "'");
                            if (Convert.ToInt64(isqlCommand.ExecuteScalar(tg.Trans)) > 0L)
                            {
                                ISQLCommand isqlCommand2 = this.destination_database_.CreateSQLCommand("SELECT ID FROM DataTypes WHERE DataLabel = '" + EscapeSqlLiteral(dataTypeDef.dataLabel) + "'");
                                DataTypeID destTypeID = new DataTypeID(Convert.ToInt64(isqlCommand2.ExecuteScalar(tg.Trans)));
                                if (destTypeID > 0L)
                                {
                                    anchorNewTypeID = destTypeID;
                                    anchorOldTypeID = dataTypeDef.id;
                                    DatabaseConversion.DataTypeConversionInfo typeConversionInfo = new DatabaseConversion.DataTypeConversionInfo();
                                    typeConversionInfo.NewDataType = anchorNewTypeID;
                                    this.m_DataTypeConsolidationMap.Add(dataTypeDef.id, typeConversionInfo);
                                }
                                // The search ends at the first member whose label is present; if
                                // the ID read back is not positive, no anchor is set and every
                                // member takes the no-anchor path below.
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Utility.Logger.LogDebug(ex);
                            throw new Exception("Failure while reading from destination DataTypes.");
                        }
                    }
                    // Stays empty when there is no anchor or when no standard unit is found for
                    // the anchor type.
                    string anchorAbbrUnitsName = "";
                    if (anchorNewTypeID > 0L)
                    {
                        try
                        {
                            CDataUnitDataEx dataUnitData=default(CDataUnitDataEx);
                            CLookUps clookUps = new CLookUps(this.destination_database_);
                            if (clookUps.FindStandardDataUnitOnDataTypeID(tg.Trans, anchorNewTypeID, ref dataUnitData))
                                anchorAbbrUnitsName = dataUnitData.m_strAbbrUnitsName;
                        }
                        catch (Exception ex)
                        {
                            Utility.Logger.LogDebug(ex);
                            throw new Exception("Failure from FindStandardDataUnitOnDataTypeID.");
                        }
                    }
                    foreach (DataTypeDef dataTypeDef1 in dataTypeGroup)
                    {
                        DataTypeDef dataTypeDef2 = dataTypeDef1;
                        try
                        {
                            DatabaseConversion.DataTypeConversionInfo typeConversionInfo = new DatabaseConversion.DataTypeConversionInfo();
                            // Without an anchor, each member is stored with an info object whose
                            // NewDataType is not set here.
                            if (anchorNewTypeID > 0L)
                            {
                                // The anchor already got its entry during the search; adding it
                                // again would throw on the duplicate key.
                                if (dataTypeDef2.id == anchorOldTypeID)
                                    continue;
                                string str = "";
                                // Finds the member's standard unit abbreviation in the source by
                                // joining its data type to its Elnono quantity, that quantity's
                                // generic quantity, and the generic quantity's data unit flagged
                                // bStandard.
                                ISQLCommand isqlCommand = this.source_database_.CreateSQLCommand("SELECT tblDataUnits.sAbbrUnitsName FROM tblDataTypes, tblElnonoQuantities, tblGenericQuantities,  tblDataUnits WHERE tblDataTypes.uiwDataTypeID = " + dataTypeDef2.id.value + " and tblDataTypes.uilElnonoQuantityID = tblElnonoQuantities.uilElnonoQuantityID and tblElnonoQuantities.uilGenericQuantityID = tblGenericQuantities.uilGenericQuantityID and tblGenericQuantities.uilGenericQuantityID = tblDataUnits.uilGenericQuantityID and tblDataUnits.bStandard = " + this.source_database_.FormatBoolean(true));
                                using (IDataReader dataReader = isqlCommand.ExecuteReader(null))
                                {
                                    // When problems are ignored and no row exists, the source unit
                                    // stays empty.
                                    if (!dataReader.Read())
                                    {
                                        // Without m_IgnoreProblems, a missing source unit aborts
                                        // the conversion; the catch below reports it as a failure
                                        // reading source tblDataUnits.
                                        if (!this.m_IgnoreProblems)
                                            throw new Exception("Source DataUnit not found");
                                    }
                                    else
                                        str = dataReader.GetString(0).Trim();
                                }
                                typeConversionInfo.NewDataType = anchorNewTypeID;
                                // Equal abbreviations need no extra call. When they differ,
                                // bSetConversionType is called with the anchor type and both
                                // abbreviations; if it returns false the member's target becomes
                                // -1, which keeps it out of the creation queue built at the end.
                                if (str != anchorAbbrUnitsName && !new MDataType(this.destination_database_).bSetConversionType(tg.Trans, anchorNewTypeID, str, anchorAbbrUnitsName, ""))
                                    typeConversionInfo.NewDataType = new DataTypeID(-1);
                            }
                            this.m_DataTypeConsolidationMap.Add(dataTypeDef2.id, typeConversionInfo);
                        }
                        catch (Exception ex)
                        {
                            Utility.Logger.LogDebug(ex);
                            throw new Exception("Failure while reading from source tblDataUnits.");
                        }
                    }
                }
                // Keeps only groups whose members do not all share one unitsLabel; those
                // mixed-unit groups are handled further down. Example: labels g and g drop the
                // group, g and kg keep it. An empty label never becomes the reference, so for
                // labels empty and g the reference becomes g and the group is dropped.
                for (int index = srcDataTypeListList.Count - 1; index >= 0; --index)
                {
                    try
                    {
                        bool flag = false;
                        string str = "";
                        foreach (DataTypeDef dataTypeDef in srcDataTypeListList[index])
                        {
                            if (str.CompareTo("") == 0)
                                str = dataTypeDef.unitsLabel;
                            else if (str.CompareTo(dataTypeDef.unitsLabel) != 0)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                            srcDataTypeListList.Remove(srcDataTypeListList[index]);
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while removing datatypes from SrcDataTypeListList.");
                    }
                }
                List<CElnonoQuanDataEx> srcElnonoQuanDataList = new List<CElnonoQuanDataEx>();
                foreach (DataTypeDef dataTypeDef1 in singleDataTypeDefs)
                {
                    try
                    {
                        ISQLCommand isqlCommand = this.source_database_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities where uilElnonoQuantityID = " + dataTypeDef1.elnonoQuantityID_);
                        using (IDataReader dataReader = isqlCommand.ExecuteReader(null))
                        {
                            while (dataReader.Read() && !this.m_Cancel)
                            {
                                CElnonoQuanDataEx elnonoQuanData = default(CElnonoQuanDataEx);
                                elnonoQuanData.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(dataReader["uilGenericQuantityID"]));
                                elnonoQuanData.m_nElnonoQuantityID = dataTypeDef1.elnonoQuantityID_;
                                elnonoQuanData.m_strAbbrDescription = Convert.ToString(dataReader["sAbbrDescription"]);
                                elnonoQuanData.m_strDescription = Convert.ToString(dataReader["sDescription"]);
                                srcElnonoQuanDataList.Add(elnonoQuanData);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while adding items to SrcElnonoQuanDataList.");
                    }
                }
                // Reads every source Elnono quantity, without checking m_Cancel; the filter below
                // decides which ones go forward.
                List<CElnonoQuanDataEx> unmatchedElnonoQuanList = new List<CElnonoQuanDataEx>();
                List<CElnonoQuanDataEx> mappedElnonoQuanList = new List<CElnonoQuanDataEx>();
                ISQLCommand elnonoQuantitiesCommand = this.source_database_.CreateSQLCommand("SELECT * FROM tblElnonoQuantities");
                using (IDataReader dataReader = elnonoQuantitiesCommand.ExecuteReader(null))
                {
                    try
                    {
                        while (dataReader.Read())
                        {
                            CElnonoQuanDataEx elnonoQuanData = default(CElnonoQuanDataEx);
                            elnonoQuanData.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(dataReader["uilGenericQuantityID"]));
                            // Only Elnono quantities whose generic quantity got a destination ID
                            // are carried over. The stored generic ID is already the destination
                            // ID, ready for the insert below.
                            if (this.m_OldNewGenericQuantityIDPairs.ContainsKey(elnonoQuanData.m_nGenericQuantityID))
                            {
                                elnonoQuanData.m_nGenericQuantityID = this.m_OldNewGenericQuantityIDPairs[elnonoQuanData.m_nGenericQuantityID];
                                elnonoQuanData.m_nElnonoQuantityID = new ElnonoQuantityID(Convert.ToInt64(dataReader["uilElnonoQuantityID"]));
                                elnonoQuanData.m_strDescription = Convert.ToString(dataReader["sDescription"]);
                                elnonoQuanData.m_strAbbrDescription = Convert.ToString(dataReader["sAbbrDescription"]);
                                mappedElnonoQuanList.Add(elnonoQuanData);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading from source tblElnonoQuantities.");
                    }
                }
                foreach (CElnonoQuanDataEx elnonoQuanData in mappedElnonoQuanList)
                {
                    try
                    {
                        // Matches Elnono quantities by description alone; a duplicate old ID
                        // would make the Add throw.
                        ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT uilElnonoQuantityID FROM tblElnonoQuantities WHERE sDescription = '" + EscapeSqlLiteral(elnonoQuanData.m_strDescription) + "'");
                        using (IDataReader dataReader = isqlCommand.ExecuteReader(tg.Trans))
                        {
                            if (dataReader.Read())
                                this.m_OldNewElnonoQuantityIDPairs.Add(elnonoQuanData.m_nElnonoQuantityID, new ElnonoQuantityID(Convert.ToInt64(dataReader["uilElnonoQuantityID"])));
                            else
                                unmatchedElnonoQuanList.Add(elnonoQuanData);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading from destination tblElnonoQuantities.");
                    }
                }
                // Each unmatched quantity is inserted under its destination generic quantity ID
                // with its source descriptions, and the new identity value becomes its mapping.
                // The Elnono quantity cache is invalidated before every insert.
                foreach (CElnonoQuanDataEx elnonoQuanData in unmatchedElnonoQuanList)
                {
                    try
                    {
                        this.destination_database_.Cache.Invalidate_tblElnonoQuantities();
                        IIdentityCommand identityCommand = this.destination_database_.CreateIdentityCommand("INSERT INTO tblElnonoQuantities (%uilElnonoQuantityID%, uilGenericQuantityID, sDescription, sAbbrDescription) VALUES (%%, " + elnonoQuanData.m_nGenericQuantityID + ", '" + EscapeSqlLiteral(elnonoQuanData.m_strDescription) + "', '" + EscapeSqlLiteral(elnonoQuanData.m_strAbbrDescription) + "')");
                        ElnonoQuantityID elnonoQuantityId = new ElnonoQuantityID(Convert.ToInt64(identityCommand.Execute(tg.Trans)));
                        this.m_OldNewElnonoQuantityIDPairs.Add(elnonoQuanData.m_nElnonoQuantityID, elnonoQuantityId);
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while writing to destination tblElnonoQuantities.");
                    }
                }
                // For each mixed-unit group, tries members in order: the destination type with the
                // same label gives a UnitsLabel, DataUnitNames gives that name's GroupID, and the
                // name marked PrimaryRepresentation in that group becomes the target unit. The
                // first member that yields a name ends the search. Example: if the first member's
                // label has no destination type, its unitsLabel stays empty and the second member
                // is tried.
                foreach (List<DataTypeDef> mixedUnitGroup in srcDataTypeListList)
                {
                    int unitGroupID = -1;
                    string str = "";
                    foreach (DataTypeDef dataTypeDef in mixedUnitGroup)
                    {
                        string unitsLabel = "";
                        try
                        {
                            ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT UnitsLabel FROM DataTypes WHERE DataLabel = '" + EscapeSqlLiteral(dataTypeDef.dataLabel) + "'");
                            using (IDataReader dataReader = isqlCommand.ExecuteReader(tg.Trans))
                            {
                                if (dataReader.Read())
                                    unitsLabel = Convert.ToString(dataReader["UnitsLabel"]);
                            }
                        }
                        catch (Exception ex)
                        {
                            Utility.Logger.LogDebug(ex);
                            throw new Exception("Failure while reading from destination DataTypes.");
                        }
                        // unitGroupID is reset for each member. After the loop it reflects only the
                        // member that broke the loop, or the last member tried.
                        unitGroupID = -1;
                        if (unitsLabel.CompareTo("") != 0)
                        {
                            try
                            {
                                ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT GroupID FROM DataUnitNames WHERE Name = '" + EscapeSqlLiteral(unitsLabel) + "'");
                                using (IDataReader dataReader = isqlCommand.ExecuteReader(tg.Trans))
                                {
                                    if (dataReader.Read())
                                        unitGroupID = Convert.ToInt32(dataReader["GroupID"]);
                                }
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogDebug(ex);
                                throw new Exception("Failure while reading from destination DataUnitNames.  UnitsLabel = " + unitsLabel);
                            }
                        }
                        if (unitGroupID >= 0)
                        {
                            try
                            {
                                ISQLCommand isqlCommand = this.destination_database_.CreateSQLCommand("SELECT Name FROM DataUnitNames WHERE GroupID = " + unitGroupID + " AND PrimaryRepresentation = " + this.destination_database_.FormatBoolean(true));
                                using (IDataReader dataReader = isqlCommand.ExecuteReader(tg.Trans))
                                {
                                    if (dataReader.Read())
                                        str = Convert.ToString(dataReader["Name"]);
                                }
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogDebug(ex);
                                throw new Exception("Failure while reading from destination DataUnitNames.  GroupID = " + unitGroupID);
                            }
                        }
                        if (str.CompareTo("") != 0)
                            break;
                    }
                    // Conversion details are filled in only when a group ID was found for the
                    // member that ended the search.
                    if (unitGroupID >= 0)
                    {
                        foreach (DataTypeDef dataTypeDef in mixedUnitGroup)
                        {
                            try
                            {
                                // Members already using the primary unit name need no conversion.
                                // For the others, an existing map entry gets the source database's
                                // generic quantity ID for the member's Elnono quantity plus the
                                // source and destination unit names; members with no entry are
                                // left alone.
                                if (dataTypeDef.unitsLabel.CompareTo(str) != 0)
                                {
                                    ISQLCommand isqlCommand = this.source_database_.CreateSQLCommand("SELECT uilGenericQuantityID FROM tblElnonoQuantities WHERE uilElnonoQuantityID = " + dataTypeDef.elnonoQuantityID_);
                                    if (this.m_DataTypeConsolidationMap.ContainsKey(dataTypeDef.id))
                                    {
                                        this.m_DataTypeConsolidationMap[dataTypeDef.id].GenericQuantityID = Convert.ToInt64(isqlCommand.ExecuteScalar(null));
                                        this.m_DataTypeConsolidationMap[dataTypeDef.id].SourceUnitAbbr = dataTypeDef.unitsLabel;
                                        this.m_DataTypeConsolidationMap[dataTypeDef.id].DestinationUnitsAbbr = str;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogDebug(ex);
                                throw new Exception("Failure while reading from source tblElnonoQuantities.  ID = " + dataTypeDef.elnonoQuantityID_);
                            }
                        }
                    }
                }
                new DataType(this.destination_database_);
                foreach (KeyValuePair<DataTypeID, DatabaseConversion.DataTypeConversionInfo> keyValuePair in this.m_DataTypeConsolidationMap)
                {
                    try
                    {
                        // NewDataType 0 marks types with no destination match. Those whose
                        // Elnono quantity has a destination ID are queued for creation with that
                        // new quantity ID. Entries set to -1 are not queued.
                        if (keyValuePair.Value.NewDataType == 0L)
                        {
                            bool flag = false;
                            DataTypeDef typeDef=default(DataTypeDef);
                            // Re-reads the source row for the type. The queued definition pairs
                            // the source type ID, label and original units label with the
                            // destination Elnono quantity ID, and typeDef is filled only on that
                            // path, so a type whose Elnono quantity has no mapping adds nothing.
                            ISQLCommand isqlCommand = this.source_database_.CreateSQLCommand("SELECT * FROM tblDataTypes WHERE uiwDataTypeID = " + keyValuePair.Key.ToString());
                            using (IDataReader dataReader = isqlCommand.ExecuteReader(null))
                            {
                                if (dataReader.Read())
                                {
                                    typeDef.elnonoQuantityID_ = new ElnonoQuantityID(Convert.ToInt64(dataReader["uilElnonoQuantityID"]));
                                    if (this.m_OldNewElnonoQuantityIDPairs.ContainsKey(typeDef.elnonoQuantityID_))
                                    {
                                        typeDef.elnonoQuantityID_ = this.m_OldNewElnonoQuantityIDPairs[typeDef.elnonoQuantityID_];
                                        typeDef.id = new DataTypeID(Convert.ToInt64(dataReader["uiwDataTypeID"]));
                                        typeDef.dataLabel = Convert.ToString(dataReader["sDataLabel"]);
                                        typeDef.unitsLabel = Convert.ToString(dataReader["sOriginalUnitsLabel"]);
                                        typeDef.type_ = DataTypeType.DATA;
                                        flag = true;
                                    }
                                }
                            }
                            if (flag)
                                this.m_DataTypesToIdentify.Add(typeDef);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogDebug(ex);
                        throw new Exception("Failure while reading from source tblDataTypes.  ID = " + keyValuePair.Key.ToString());
                    }
                }
                // Reaching here means every step finished; a cancel during a read loop also ends
                // here with true, after the remaining steps run on the rows already read.
                return true;
            }
            catch (Exception ex)
            {
                Utility.Logger.LogDebug(ex);
                throw new Exception("ConvertDataTypes - " + ex.Message);
            }
        }
    }
}
