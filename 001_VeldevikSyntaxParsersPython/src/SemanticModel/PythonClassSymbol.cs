using System.Collections.Generic;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python class symbol: its members and its base class.
    /// </summary>
    public class PythonClassSymbol : PythonTypeSymbol, IPythonClassSymbol
    {
        /// <summary>
        /// Filled on first read: a built-in type's members name other built-in types, which must
        /// exist by then.
        /// </summary>
        private IList<IPythonSymbol>? members;

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonClassSymbol"/> class.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        public PythonClassSymbol(string name, IPythonSymbol containingSymbol)
            : base(name, containingSymbol)
        {
            SymbolKind = PythonSymbolKind.Class;
        }

        /// <inheritdoc/>
        public IPythonClassSymbol BaseType { get; set; }

        /// <inheritdoc/>
        public IList<IPythonSymbol> Members
        {
            get
            {
                if (members == null)
                {
                    members = new List<IPythonSymbol>();
                    AddTypeMembers();
                }

                return members;
            }
        }

        /// <inheritdoc/>
        public IPythonSymbol Constructor => FindMember("__init__");

        /// <inheritdoc/>
        public void AddField(string fieldName)
        {
            if (FindMember(fieldName) == null)
                Members.Add(new PythonFieldSymbol(fieldName, this));
        }

        /// <inheritdoc/>
        public IPythonSymbol FindMember(string name)
        {
            foreach (var member in Members)
            {
                if (member.Name == name)
                    return member;
            }

            return BaseType != null && BaseType != this ? BaseType.FindMember(name) : null;
        }

        /// <inheritdoc/>
        public override string GetDataType() => Name;

        /// <summary>
        /// Adds the members the type has before any code declares them; a plain class has none.
        /// </summary>
        protected virtual void AddTypeMembers()
        {
        }
    }
}
