// Namespaces the files name in using directives; nothing this part calls lives in them.
namespace BrireTo.EL2.Package { }
namespace BrireTo.EL2.Time { }
namespace BrireTo.Query.Financial { }
