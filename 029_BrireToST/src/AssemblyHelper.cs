using System;
using System.Reflection;

namespace BrireTo.ST {
    /// <summary>
    /// Reads the attributes of the program that hosts the provider.
    /// </summary>
    internal static class AssemblyHelper {
        /// <summary>
        /// The product name of the entry assembly, or null when there is no entry assembly or it
        /// names no product.
        /// </summary>
        public static String ProductName() {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
                return null;

            AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            return product != null ? product.Product : null;
        }
    }
}
