using System;
using System.IO;

namespace BrireTo.Shared.Options
{
    /// <summary>
    /// The options of the custom windows page: add-on assemblies are loaded by name, so they are
    /// copied to the program's folder (BaseDirectory) first.
    /// </summary>
    public class CustomWindowOptions
    {
        public DirectoryInfo BaseDirectory { get; } = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
    }
}
