/*
 * Checks SysProcAddress formatting, copy equality, change tracking and range checks. ToString
 * prints the second to fifth constructor values, and setting Node to its current value leaves
 * IsModified false. A Node of 128, or 64 as the first of four values, throws.
 */
using System;
using ConfigManagementSPALib;
using Xunit;

namespace ConfigManagementSPALib.Tests
{
    public class SysProcAddressTests
    {
        [Fact]
        public void Address_IsCheckedFormattedAndCompared()
        {
            SysProcAddress a = new SysProcAddress(1, 2, 3, 4, 5, 1, 6, 0);
            Assert.Equal("2.3.4.5", a.ToString());
            Assert.Equal("2.3.4.5[1.t.6.g.m.0.1]", a.format(true));
            Assert.True(a == new SysProcAddress(a));
            Assert.False(a.IsModified);
            a.Node = 4;
            Assert.False(a.IsModified);
            a.Node = 127;
            Assert.True(a.IsModified);
            Assert.Throws<ArgumentOutOfRangeException>(() => a.Node = 128);
            Assert.Throws<ArgumentOutOfRangeException>(() => new SysProcAddress(64, 0, 0, 0));
        }
    }
}
