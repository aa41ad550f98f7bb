using System;

namespace LorsaNor
{
    /// <summary>
    /// Each unit converts to and from one standard unit per quantity. For level, that is meters:
    /// feet is multiplied by 0.3048 to give meters.
    /// </summary>
    public interface IUnits
    {
        string Abbreviation { get; }
        string Name { get; }
        double ConvertToStandardUnits(double quantity); // Convert to meters for Level quantities
        double ConvertFromStandardUnits(double deviceQuantity); // Convert from meters for Level quantities
        DataUnitID ID { get; }
    }
}
