using System;
using DataTypeLib;
using LorsaNor;

namespace ReportLib
{
  public partial class FunctionEvaluator
  {
    /// <summary>
    /// Converts a value from the units its data type stores to the named units (a name or an
    /// abbreviation of the data type's quantity, e.g. "ft" for a level stored in meters).
    /// </summary>
    private double ConvertFromDBUnits(DataTypeID dataTypeID, double value, string units)
    {
      MDataType dataType = new MDataType(_conn);
      if (!dataType.bSetConversionType(null, dataTypeID, "", units, ""))
      {
        throw new Exception("Error: Cannot convert to '" + units + "'");
      }
      // Flag 1: converted only, not rounded to the display resolution.
      return dataType.dConvert(value, 1);
    }
  }
}
