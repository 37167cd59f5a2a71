using System;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Defines type checker for type conversions.
    /// </summary>
    public class PythonTypeChecker
    {
        /// <summary>
        /// Returns value indicating that type (type1) is convertable by default to type (type2).
        /// </summary>
        /// <param name="type1">Type which is compatible.</param>
        /// <param name="type2">Type to which compatible.</param>
        /// <returns>Returns <see langword="true" /> if type1 can be converted to type2, otherwise <see langword="false" />.</returns>
        public static bool IsTypeCompatible(IPythonTypeSymbol type1, IPythonTypeSymbol type2)
        {
            // The check is one-way: float accepts int, but int does not accept float. Object
            // accepts everything in both directions.
            if (type1 == type2)
                return true;

            // assign object to any type - cast must be implicitly declared!
            if (type1 == PythonObjectTypeSymbol.ObjectType || type2 == PythonObjectTypeSymbol.ObjectType)
            {
                return true;
            }

            //int->float
            if (type1 == PythonPrimitiveTypeSymbol.IntType && type2 == PythonPrimitiveTypeSymbol.FloatType)
            {
                return true;
            }

            return false;
        }
    }
}
