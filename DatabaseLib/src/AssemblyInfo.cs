using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using AssemblyVersion;

#pragma warning disable 1699

[assembly: CLSCompliant(false)]
[assembly: ComVisible(false)]

[assembly: AssemblyTitle("Data Service Library")]
[assembly: AssemblyDescription("Library for TelnoVex data processing.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct(Info.ProductName)]
[assembly: AssemblyCompany(Info.CompanyName)]
[assembly: AssemblyCopyright(Info.LegalCopyright)]
[assembly: AssemblyTrademark(Info.LegalTrademarks)]
[assembly: AssemblyCulture("")]

[assembly: AssemblyVersion(AutoVer.CUtilityAutoVer.AutoVer)]
[assembly: AssemblyFileVersion(AutoVer.CUtilityAutoVer.AutoVer)]

#pragma warning restore 1699
