using System;
using System.Collections.Generic;
using System.IO;
using Veldevik.Common;
using Veldevik.Common.Python;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Loads the module symbols of imported Python files and the text of source files.
    /// </summary>
    public static class PythonModuleLoader
    {
        /// <summary>
        /// Files being loaded on this thread, so that modules importing each other load once.
        /// </summary>
        [ThreadStatic]
        private static HashSet<string>? loading;

        /// <summary>
        /// Parses the file of the module ("a.b" is a/b.py or the package a/b/__init__.py), looked for in
        /// baseFolder and then the environment's code folders, and returns its module symbol.
        /// </summary>
        /// <param name="environment">Code environment.</param>
        /// <param name="moduleName">Dotted module name; leading dots (relative imports) are dropped.</param>
        /// <param name="baseFolder">Folder searched first, or null.</param>
        /// <returns>The module symbol, or null when no file is found.</returns>
        public static IPythonModuleSymbol? LoadModule(ICodeEnvironment? environment, string moduleName, string? baseFolder)
        {
            string fileName = FindModuleFile(environment, moduleName, baseFolder);
            if (fileName == null)
                return null;

            if (loading == null)
                loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (!loading.Add(fileName))
                return null;
            try
            {
                var parser = new PythonParser { FileName = fileName, CodeEnvironment = environment };
                parser.Strings.Text = LoadFile(fileName).Text;
                parser.ReparseText();
                IPythonModuleSymbol module = parser.Model.ModuleSymbol;
                module.Name = moduleName;
                return module;
            }
            finally
            {
                loading.Remove(fileName);
            }
        }

        /// <summary>
        /// Reads the lines of a source file; a missing file has none.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>Lines of the file.</returns>
        public static IStringList LoadFile(string fileName)
        {
            var strings = new StringList();
            if (File.Exists(fileName))
                strings.Text = File.ReadAllText(fileName);
            return strings;
        }

        private static string? FindModuleFile(ICodeEnvironment? environment, string moduleName, string? baseFolder)
        {
            string name = (moduleName ?? string.Empty).TrimStart('.');
            if (name.Length == 0)
                return null;

            var folders = new List<string>();
            if (!string.IsNullOrEmpty(baseFolder))
                folders.Add(baseFolder!);
            if (environment != null)
                folders.AddRange(environment.CodeFolders);

            string path = name.Replace('.', Path.DirectorySeparatorChar);
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder))
                    continue;
                string file = Path.Combine(folder, path + ".py");
                if (File.Exists(file))
                    return Path.GetFullPath(file);
                file = Path.Combine(folder, path, "__init__.py");
                if (File.Exists(file))
                    return Path.GetFullPath(file);
            }

            return null;
        }
    }
}
