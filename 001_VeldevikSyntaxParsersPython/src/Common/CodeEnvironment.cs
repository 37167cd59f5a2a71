using System.Collections.Generic;

namespace Veldevik.Common.Python
{
    /// <summary>
    /// The Python technology a code environment targets.
    /// </summary>
    public enum TechnologyEnvironment
    {
        CPython,
    }

    /// <summary>
    /// Where the user's Python code is found: the folders imported modules are loaded from.
    /// </summary>
    public interface ICodeEnvironment
    {
        /// <summary>
        /// Gets the folders searched for imported modules, in order.
        /// </summary>
        IList<string> CodeFolders { get; }
    }

    /// <summary>
    /// A code environment given by its folders.
    /// </summary>
    public class CodeEnvironment : ICodeEnvironment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CodeEnvironment"/> class.
        /// </summary>
        /// <param name="interpreterPath">Python interpreter, if any.</param>
        /// <param name="codeFolders">Folders of the user's modules.</param>
        /// <param name="libraryFolders">Folders of library modules, searched after the code folders.</param>
        /// <param name="modules">Names of modules loaded in advance.</param>
        /// <param name="technology">Python technology.</param>
        public CodeEnvironment(string interpreterPath, IList<string> codeFolders, IList<string> libraryFolders,
            IList<string> modules, TechnologyEnvironment technology)
        {
            var folders = new List<string>();
            if (codeFolders != null)
                folders.AddRange(codeFolders);
            if (libraryFolders != null)
                folders.AddRange(libraryFolders);
            CodeFolders = folders;
        }

        /// <inheritdoc/>
        public IList<string> CodeFolders { get; }
    }
}
