using FLResources;
using FLResourcesTypes;
using Xunit;

public class FLResourceManagerTests
{
    [Fact]
    public void LookupByNumericKey_WithoutItsResource_ReturnsNothingAndDoesNotStop()
    {
        // The strings are hidden on purpose: none ship, so every lookup finds nothing.
        var rm = new FLResourceManager();
        Assert.Null(rm.GetString("1_1_0_6151"));
        Assert.Empty(rm.GetStringsByAppID(APP.TELNOVEX));
        Assert.Empty(rm.GetStringsByAppIDEnglishOnly(APP.TELNOVEX));
        Assert.Empty(rm.GetAllStringsByResID(APP.TELNOVEX, RESOURCE_TYPE.STRING, 6151));
        Assert.Empty(rm.GetAllStringsByResID(APP.TELNOVEX, RESOURCE_TYPE.STRING, 6151)); // cached
    }
}
