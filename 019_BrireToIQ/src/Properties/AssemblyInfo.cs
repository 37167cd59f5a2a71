using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BrireTo.Tests")]
