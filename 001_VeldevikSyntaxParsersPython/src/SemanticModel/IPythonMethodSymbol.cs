namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Representing a class or struct method.
    /// </summary>
    public interface IPythonMethodSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the method return type.
        /// </summary>
        IPythonTypeSymbol ReturnType { get; set; }

        /// <summary>
        /// Gets or sets a parameter list.
        /// </summary>
        IList<IPythonParameterSymbol> Parameters
        {
            // A whole new list can be assigned. OptionalParameter indexes into this list, so the
            // two must be kept consistent.
            get;
            set;
        }

        /// <summary>
        /// Gets if this symbol is a constructor.
        /// </summary>
        bool IsConstructor
        {
            get;
        }

        /// <summary>
        /// Gets the index of the first optional parameter or -1
        /// if there is no optional parameters.
        /// </summary>
        int OptionalParameter
        {
            // -1 means no parameter is optional. Any other value is an index into Parameters; for
            // example, 1 means the second parameter onward is optional.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the open args.
        /// </summary>
        bool OpenArgs
        {
            // This flag is kept separately from Parameters, so a variable argument tail is not
            // shown as an extra list entry.
            get;
            set;
        }
    }
}
