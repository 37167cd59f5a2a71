using System.Collections.Generic;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python method or function symbol.
    /// </summary>
    public class PythonMethodSymbol : PythonSymbol, IPythonMethodSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonMethodSymbol"/> class.
        /// </summary>
        /// <param name="name">Method name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        /// <param name="returnType">The type the method returns, or null when unknown.</param>
        public PythonMethodSymbol(string name, IPythonSymbol containingSymbol, IPythonTypeSymbol returnType)
            : base(name, containingSymbol)
        {
            SymbolKind = PythonSymbolKind.Method;
            ReturnType = returnType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonMethodSymbol"/> class with all parameters required.
        /// </summary>
        public PythonMethodSymbol(string name, IPythonSymbol containingSymbol, IPythonTypeSymbol returnType,
            string[] parameterNames, IPythonTypeSymbol[] parameterTypes)
            : this(name, containingSymbol, returnType, parameterNames, parameterTypes, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonMethodSymbol"/> class whose parameters from
        /// optionalParameter on are optional (-1: none).
        /// </summary>
        public PythonMethodSymbol(string name, IPythonSymbol containingSymbol, IPythonTypeSymbol returnType,
            string[] parameterNames, IPythonTypeSymbol[] parameterTypes, int optionalParameter)
            : this(name, containingSymbol, returnType, parameterNames, parameterTypes, optionalParameter, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonMethodSymbol"/> class that may take any
        /// number of further arguments (openArgs).
        /// </summary>
        public PythonMethodSymbol(string name, IPythonSymbol containingSymbol, IPythonTypeSymbol returnType,
            string[] parameterNames, IPythonTypeSymbol[] parameterTypes, int optionalParameter, bool openArgs)
            : this(name, containingSymbol, returnType)
        {
            OptionalParameter = optionalParameter;
            OpenArgs = openArgs;
            for (int i = 0; i < parameterNames.Length; i++)
            {
                Parameters.Add(new PythonParameterSymbol(parameterNames[i], this)
                {
                    ParameterType = i < parameterTypes.Length ? parameterTypes[i] : null,
                    IsOptional = optionalParameter >= 0 && i >= optionalParameter,
                });
            }
        }

        /// <inheritdoc/>
        public IPythonTypeSymbol ReturnType { get; set; }

        /// <inheritdoc/>
        public IList<IPythonParameterSymbol> Parameters { get; set; } = new List<IPythonParameterSymbol>();

        /// <inheritdoc/>
        public bool IsConstructor => Name == "__init__";

        /// <inheritdoc/>
        public int OptionalParameter { get; set; } = -1;

        /// <inheritdoc/>
        public bool OpenArgs { get; set; }

        /// <inheritdoc/>
        public override string GetDataType() => ReturnType?.Name ?? string.Empty;
    }
}
