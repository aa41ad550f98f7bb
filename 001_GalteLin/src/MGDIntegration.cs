// Telnovex.MGDIntegration's meter and connection types, as API.deviceFromMGDDeviceDef reads them
// from MGDDeviceDef. They belong to part 047 (MGDIntegration), which does not build yet: move
// them there when it does. Meter type codes as 057 SiteReport reads them (1 ADFM, 2 accQ, 3 HADFM).
namespace Telnovex.MGDIntegration
{
    public enum MGDMeterType
    {
        ADFM = 1,
        ACCQMIN = 2,
        HADFM = 3
    }

    public enum ConnectionType
    {
        SERIAL,
        PHONE
    }
}
