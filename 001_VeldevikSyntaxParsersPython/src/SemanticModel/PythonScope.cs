namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System;

    /// <summary>
    /// The Python symbol scopes.
    /// Corresponded to several synataxes.
    /// </summary>
    [Flags]
    public enum PythonScope
    {
        /// <summary>
        /// None scope.
        /// </summary>
        None = 0,

        /// <summary>
        /// Instance scope, for instance Array.Length.
        /// </summary>
        Instance = 1,

        /// <summary>
        /// Static scope, for instance Array.Empty{T}.
        /// </summary>
        Static = 2
    }
}
