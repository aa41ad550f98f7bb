/*
 * Checks both forms of Validate.CheckRange: a low-to-high range whose ends are both accepted, and
 * an allowed set given as loose values or as an array.
 */
using System;
using ConfigManagementValidateLib;
using Xunit;

namespace ConfigManagementValidateLib.Tests
{
    public class ValidateTests
    {
        [Fact]
        public void CheckRange_BoundsAreInclusive()
        {
            Validate.CheckRange(1, 1, 10);
            Validate.CheckRange(10, 1, 10);
            // The failure text, naming the value and both bounds, is carried in the exception's
            // ParamName.
            Assert.Equal("11 out of the allowed range of 1 to 10",
                Assert.Throws<ArgumentOutOfRangeException>(() => Validate.CheckRange(11, 1, 10)).ParamName);
        }

        [Fact]
        public void CheckRange_AllowedSet_TakesLooseValuesOrAnArray()
        {
            // The form ConfigManagementLib calls with: the allowed values one by one.
            Validate.CheckRange(9600, 19200, 9600, 4800, 2400, 1200);
            Validate.CheckRange('N', 'O', 'E', 'N');
            Validate.CheckRange("RTU", new[] { "ASCII", "RTU" });
            // The allowed set is listed in the order it was passed, separated by commas with no
            // spaces.
            Assert.Equal("3600 out of the allowed set of (19200,9600,4800,2400,1200)",
                Assert.Throws<ArgumentOutOfRangeException>(() => Validate.CheckRange(3600, 19200, 9600, 4800, 2400, 1200)).ParamName);
            Assert.Throws<ArgumentOutOfRangeException>(() => Validate.CheckRange("BIN", new[] { "ASCII", "RTU" }));
        }
    }
}
