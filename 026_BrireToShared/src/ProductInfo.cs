using System;
using System.Reflection;

namespace BrireTo.Shared
{
    /// <summary>
    /// Name, company, copyright and version of the product, read from an assembly's attributes.
    /// </summary>
    public class ProductInfo
    {
        /// <param name="entryAssembly">read the program's assembly (true) or this library's
        /// (false); without an entry assembly (a host such as a test runner) this library's</param>
        public ProductInfo(bool entryAssembly)
        {
            Assembly assembly = (entryAssembly ? Assembly.GetEntryAssembly() : null) ?? typeof(ProductInfo).Assembly;
            AssemblyName name = assembly.GetName();

            Name = GetAttribute<AssemblyProductAttribute>(assembly)?.Product ?? name.Name;
            Company = GetAttribute<AssemblyCompanyAttribute>(assembly)?.Company ?? Name;
            Copyright = GetAttribute<AssemblyCopyrightAttribute>(assembly)?.Copyright ?? string.Empty;
            Version = name.Version ?? new Version(1, 0);
            Platform = Environment.Is64BitProcess ? "x64" : "x86";
        }

        public string Name { get; private set; }
        public string Company { get; private set; }
        public string Copyright { get; private set; }
        public Version Version { get; private set; }
        public string Platform { get; private set; }

        private static T GetAttribute<T>(Assembly assembly) where T : Attribute
        {
            T attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            // an empty attribute counts as none
            if (attribute is AssemblyProductAttribute product && string.IsNullOrEmpty(product.Product)) return null;
            if (attribute is AssemblyCompanyAttribute company && string.IsNullOrEmpty(company.Company)) return null;
            return attribute;
        }
    }
}
