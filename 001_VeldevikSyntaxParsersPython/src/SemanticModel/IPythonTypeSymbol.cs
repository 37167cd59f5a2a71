namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Represents a Python type: a class, a module or a built-in type.
    /// </summary>
    public interface IPythonTypeSymbol : IPythonSymbol
    {
    }
}
