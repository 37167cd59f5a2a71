using System;
using System.Reflection;

namespace BrireTo
{
    /// <summary>
    /// OdbcConnection.GetSchema reads the ODBC metadata XML embedded in the assembly that holds the ODBC classes.
    /// Mono's System.Data lacks that resource (mono/mono#20352) and then asks AppDomain.ResourceResolve; this
    /// answers with the System.Data.Odbc assembly beside the program (the NuGet package's), which carries it.
    /// Where the resource is present the handler is never asked.
    /// </summary>
    static class OdbcMetaDataResource
    {
        const string Name = "System.Data.Odbc.OdbcMetaData.xml";
        static bool registered;

        public static void Register()
        {
            lock (typeof(OdbcMetaDataResource))
            {
                if (registered)
                    return;
                registered = true;
                AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
                {
                    if (args.Name != Name)
                        return null;
                    try
                    {
                        var assembly = Assembly.Load(new AssemblyName("System.Data.Odbc"));
                        return assembly != args.RequestingAssembly && assembly.GetManifestResourceInfo(Name) != null ? assembly : null;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                };
            }
        }
    }
}
