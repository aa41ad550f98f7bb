/*
 * Runs the Culture program's non-public static Main by reflection while its console output is
 * captured. The first four lines are then checked against the current, UI and installed cultures
 * and the full date/time pattern.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace Culture.Tests
{
    /// <summary>Culture run through its Main, its console output captured.</summary>
    public class CultureTests
    {
        [Fact]
        public void PrintsCulturesPatternsAndInstalledLanguages()
        {
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                System.Reflection.Assembly.Load("Culture").GetType("Culture.Culture")
                    .GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restoring Console.Out in finally keeps a failing run from leaving the console
                // redirected into the StringWriter for later tests.
                Console.SetOut(old);
            }
            string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Current culture: " + CultureInfo.CurrentCulture.Name, lines[0]);
            Assert.Equal("Current UI culture: " + CultureInfo.CurrentUICulture.Name, lines[1]);
            Assert.Equal("Installed UI culture: " + CultureInfo.InstalledUICulture.Name, lines[2]);
            Assert.Equal("Current culture date/time pattern: " + CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern, lines[3]);
            // The sixth line lists installed resource languages and must begin with en; the fifth
            // line is not checked.
            Assert.StartsWith("Installed .NET resources: en ", lines[5]);
        }
    }
}
