using System.Runtime.CompilerServices;

// The program's windows host the import rows and the strategy logs (internal here), as 026's do.
[assembly: InternalsVisibleTo("TorleTor")]
[assembly: InternalsVisibleTo("BrireTo.Tests")]
