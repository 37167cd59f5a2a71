/*
 * Models the built-in Python string type as a class symbol whose members are a fixed table of
 * method symbols. Each method is created with this type as its containing symbol and a return type
 * symbol. Methods that take arguments also get parallel arrays of parameter names and parameter
 * type symbols. The constructor passes a null containing symbol, so the PythonSymbol constructor
 * leaves ContainingModule null, and CreateSymbolLocation then reports a null file name for this
 * type. The completion service reads these members through Members, both when it lists class
 * members and when it collects method overloads for signature help.
 */
namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Predefined Python string type.
    /// </summary>
    public class PythonStringTypeSymbol : PythonClassSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonStringTypeSymbol"/> class.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        public PythonStringTypeSymbol(string name) : base(name, null)
        {
        }

        /// <inheritdoc/>
        protected override void AddTypeMembers()
        {
            // Methods with no arguments are declared with only a name, this type and a return
            // type; the first group here all return the string type symbol.
            Members.Add(new PythonMethodSymbol("lower", this, PythonPrimitiveTypeSymbol.StringType));
            Members.Add(new PythonMethodSymbol("upper", this, PythonPrimitiveTypeSymbol.StringType));
            Members.Add(new PythonMethodSymbol("strip", this, PythonPrimitiveTypeSymbol.StringType));
            Members.Add(new PythonMethodSymbol("capitalize", this, PythonPrimitiveTypeSymbol.StringType));
            Members.Add(new PythonMethodSymbol("casefold", this, PythonPrimitiveTypeSymbol.StringType));
            // The is* predicates follow one pattern, taking no arguments and returning the bool
            // type symbol.
            Members.Add(new PythonMethodSymbol("isalnum", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isalpha", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isdecimal", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isdigit", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isidentifier", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("islower", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isnumeric", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isprintable", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isspace", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("istitle", this, PythonPrimitiveTypeSymbol.BoolType));
            Members.Add(new PythonMethodSymbol("isupper", this, PythonPrimitiveTypeSymbol.BoolType));
            // Parameter names and parameter types are paired by index, so the two arrays must keep
            // the same length and order; here the single iterable parameter of join is typed with
            // the iterable object type.
            Members.Add(new PythonMethodSymbol("join", this, PythonPrimitiveTypeSymbol.StringType, new[] { "iterable" },
                new[] { PythonObjectTypeSymbol.IterableType }));
            Members.Add(new PythonMethodSymbol("partition", this, PythonObjectTypeSymbol.TupleType, new[] { "value" },
                new[] { PythonPrimitiveTypeSymbol.StringType }));
            Members.Add(new PythonMethodSymbol("rpartition", this, PythonObjectTypeSymbol.TupleType, new[] { "value" },
                new[] { PythonPrimitiveTypeSymbol.StringType }));
            Members.Add(new PythonMethodSymbol("swapcase", this, PythonPrimitiveTypeSymbol.StringType));
            Members.Add(new PythonMethodSymbol("title", this, PythonPrimitiveTypeSymbol.StringType));
            Members.Add(new PythonMethodSymbol("translate", this, PythonPrimitiveTypeSymbol.StringType, new[] { "table" },
                new[] { PythonObjectTypeSymbol.DictType }));
            Members.Add(new PythonMethodSymbol("zfill", this, PythonPrimitiveTypeSymbol.StringType, new[] { "len" },
                new[] { PythonPrimitiveTypeSymbol.IntType }));
            // Some entries pass a trailing integer after the type arrays: replace passes 2 with
            // three parameters, split passes 0 with two, and center passes 1 with two. Its meaning
            // is defined by PythonMethodSymbol, so keep it in step with the parameter arrays when
            // editing or adding an entry.
            Members.Add(new PythonMethodSymbol("replace", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "oldvalue", "newvalue", "count" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.StringType,
                PythonPrimitiveTypeSymbol.IntType }, 2));
            Members.Add(new PythonMethodSymbol("split", this, PythonObjectTypeSymbol.ListType,
                new[] { "separator", "maxsplit" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType }, 0));
            Members.Add(new PythonMethodSymbol("center", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "length", "character" },
                new[] { PythonPrimitiveTypeSymbol.IntType, PythonPrimitiveTypeSymbol.StringType }, 1));
            Members.Add(new PythonMethodSymbol("count", this, PythonPrimitiveTypeSymbol.IntType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            Members.Add(new PythonMethodSymbol("encode", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "encoding", "errors" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.StringType }, 0));
            Members.Add(new PythonMethodSymbol("endswith", this, PythonPrimitiveTypeSymbol.BoolType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            Members.Add(new PythonMethodSymbol("expandtabs", this, PythonPrimitiveTypeSymbol.StringType, new[] { "tabsize" },
                new[] { PythonPrimitiveTypeSymbol.IntType }, 0));
            Members.Add(new PythonMethodSymbol("find", this, PythonPrimitiveTypeSymbol.IntType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            Members.Add(new PythonMethodSymbol("index", this, PythonPrimitiveTypeSymbol.IntType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            Members.Add(new PythonMethodSymbol("ljust", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "length", "character" },
                new[] { PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.StringType }, 1));
            Members.Add(new PythonMethodSymbol("lstrip", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "characters" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.StringType }, 0));
            // maketrans is registered twice under one name with different parameter lists. When
            // GetSignatureSymbols resolves one of them, it passes that symbol to AddMethodSymbols.
            // That method also adds every other method member of the containing class with the
            // same name, so both entries are offered as overloads.
            Members.Add(new PythonMethodSymbol("maketrans", this, PythonObjectTypeSymbol.DictType,
                new[] { "x" },
                new[] { PythonObjectTypeSymbol.DictType }));
            Members.Add(new PythonMethodSymbol("maketrans", this, PythonObjectTypeSymbol.DictType,
                new[] { "x", "y", "z" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.StringType,
                PythonPrimitiveTypeSymbol.StringType }));
            Members.Add(new PythonMethodSymbol("rfind", this, PythonPrimitiveTypeSymbol.IntType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            Members.Add(new PythonMethodSymbol("rindex", this, PythonPrimitiveTypeSymbol.IntType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            Members.Add(new PythonMethodSymbol("rjust", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "length", "character" },
                new[] { PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.StringType }, 1));
            Members.Add(new PythonMethodSymbol("rsplit", this, PythonObjectTypeSymbol.ListType,
                new[] { "separator", "maxsplit" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType }, 0));
            Members.Add(new PythonMethodSymbol("splitlines", this, PythonObjectTypeSymbol.ListType,
                new[] { "keeplinebreaks" },
                new[] { PythonPrimitiveTypeSymbol.BoolType }, 0));
            Members.Add(new PythonMethodSymbol("startswith", this, PythonPrimitiveTypeSymbol.BoolType,
                new[] { "value", "start", "end" },
                new[] { PythonPrimitiveTypeSymbol.StringType, PythonPrimitiveTypeSymbol.IntType,
                PythonPrimitiveTypeSymbol.IntType }, 1));
            // These two take a single *args parameter of the object type and pass two further
            // arguments, -1 and true, which no other entry in this table uses.
            Members.Add(new PythonMethodSymbol("format", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "*args" }, new[] { PythonObjectTypeSymbol.ObjectType }, -1, true));
            Members.Add(new PythonMethodSymbol("format_map", this, PythonPrimitiveTypeSymbol.StringType,
                new[] { "*args" }, new[] { PythonObjectTypeSymbol.ObjectType }, -1, true));
            // The base members are appended after the string methods, so the string-specific
            // entries come first in Members. AddSymbols walks Members in that order when it fills
            // a completion list.
            base.AddTypeMembers();
        }
    }
}
