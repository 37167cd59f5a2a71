using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("TorleTor")]
[assembly: AssemblyProduct("TorleTor")]
[assembly: AssemblyCompany("BrireTo")]
[assembly: AssemblyCopyright("Copyright © BrireTo")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("BrireTo.Tests")]
