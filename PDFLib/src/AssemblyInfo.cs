using System.Reflection;
using System.Runtime.CompilerServices;
using AssemblyVersion;
using AutoVer;

[assembly: AssemblyCompany(Info.CompanyName)]
[assembly: AssemblyProduct(Info.ProductName)]
[assembly: AssemblyCopyright(Info.LegalCopyright)]
[assembly: AssemblyTrademark(Info.LegalTrademarks)]

[assembly: System.Reflection.AssemblyVersion(CUtilityAutoVer.AutoVer)]
