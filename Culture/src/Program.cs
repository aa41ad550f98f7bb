/*
 * Prints the process's current, UI and installed culture names and full date/time patterns, then
 * lists every culture whose satellite resource assembly for the core library loads, after a
 * leading "en".
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using System.IO;

namespace Culture
{
    class Culture
    {
        static List<String> EnumInstalledNetLanguages()
        {
            List<String> names = new List<String>();
            names.Add("en");
            // The core library, the assembly that defines Object, is the one whose satellites are
            // probed.
            Assembly asm = Assembly.GetAssembly(typeof(Object));
            foreach (CultureInfo info in CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.SpecificCultures))
            {
                try
                {
                    // The loaded assembly is discarded; only whether loading throws matters. A
                    // missing satellite throws FileNotFoundException and that culture is skipped,
                    // while any other exception propagates. An "en" satellite would list "en"
                    // twice.
                    asm.GetSatelliteAssembly(info);
                    names.Add(info.Name);
                }
                catch (FileNotFoundException) { }
            }
            return names;
        }

        static void Main(string[] args)
        {
            Console.WriteLine("Current culture: " + CultureInfo.CurrentCulture.Name);
            Console.WriteLine("Current UI culture: " + CultureInfo.CurrentUICulture.Name);
            Console.WriteLine("Installed UI culture: " + CultureInfo.InstalledUICulture.Name);

            Console.WriteLine("Current culture date/time pattern: " + CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
            Console.WriteLine("Current UI culture date/time pattern: " + CultureInfo.CurrentUICulture.DateTimeFormat.FullDateTimePattern);

            Console.Write("Installed .NET resources: ");
            foreach (var name in EnumInstalledNetLanguages())
            {
                // Each name is followed by a space, so the line ends with a trailing space.
                Console.Write(name + " ");
            }
            Console.WriteLine();
        }
    }
}
