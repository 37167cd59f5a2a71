namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Representing a class, interface, record, struct, or module.
    /// </summary>
    public interface IPythonClassSymbol : IPythonTypeSymbol
    {
        /// <summary>
        /// Gets a base type of this class.
        /// </summary>
        IPythonClassSymbol BaseType
        {
            // The base type is settable, so it can be assigned or replaced after the class symbol
            // is created. Members is documented to include inherited members, so it may change
            // when BaseType changes.
            get;
            set;
        }

        /// <summary>
        /// Gets all members for this class as list. List include all inherited class members.
        /// Can be used in foreach loop.
        /// </summary>
        IList<IPythonSymbol> Members { get; }

        /// <summary>
        /// Gets the constructor for this class.
        /// </summary>
        IPythonSymbol Constructor { get; }

        /// <summary>
        /// Adds a field with the given field name.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        void AddField(string fieldName);

        /// <summary>
        /// Looks for a public or protected non-static member with the given name and
        /// returns found symbol or null.
        /// </summary>
        /// <param name="name">Name of the class member to look for.</param>
        /// <returns>
        /// Class member symbol or null.
        /// </returns>
        IPythonSymbol FindMember(string name);
    }
}
