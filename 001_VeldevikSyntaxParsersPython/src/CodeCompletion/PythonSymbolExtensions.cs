using System;
using System.Drawing;
using Veldevik.Common;
using Veldevik.Common.Python;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.Python.SemanticModel;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Symbol extensions.
    /// </summary>
    public static class PythonSymbolExtensions
    {
        /// <summary>
        /// The html font text with color.
        /// </summary>
        internal const string HtmlColor = "<font color={0}>{1}</font>";

        /// <summary>
        /// Gets parameter text.
        /// </summary>
        /// <param name="symbol">Parameter symbol.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        /// <returns>Text.</returns>
        public static string GetParamText(this IPythonParameterSymbol symbol, bool useFormatting, Color[] colors)
        {
            if (!useFormatting)
            {
                // Unformatted text falls back to the symbol's own display name, so the type and
                // optional marker below apply only to HTML output.
                return symbol.GetDisplayName();
            }

            string type = symbol.ParameterType != null ?
                symbol.ParameterType.GetDisplayName() : string.Empty;

            string text = symbol.Name;

            if (!string.IsNullOrEmpty(type))
            {
                // Example: a parameter x of type int gives "x: <font color=#0000FF>int</font>"
                // when the types style is blue.
                text = text + ": " + GetDataType(type, useFormatting, colors);
            }

            if (symbol.IsOptional)
            {
                // The default value itself is never shown; "=..." marks only that the parameter is
                // optional.
                text += "=...";
            }

            return text;
        }

        /// <summary>
        /// Gets symbol data type string.
        /// </summary>
        /// <param name="symbol">Symbol.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        /// <returns>String.</returns>
        public static string GetDataType(this IPythonSymbol symbol, bool useFormatting, Color[] colors)
        {
            return GetDataType(symbol.GetDataType(), useFormatting, colors);
        }

        /// <summary>
        /// Gets display name of the method symbol with its parameters and return type.
        /// </summary>
        /// <param name="symbol">Method symbol.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        /// <returns>String.</returns>
        public static string GetDisplayName(this IPythonMethodSymbol symbol, bool useFormatting, Color[] colors)
        {
            string paramList = string.Empty;

            if (symbol.Parameters != null)
            {
                foreach (IPythonParameterSymbol paramSymbol in symbol.Parameters)
                {
                    // The cast selects the IPythonSymbol overload, so each parameter is shown as
                    // "name: type" and not treated as a method.
                    string param = GetDisplayName((IPythonSymbol)paramSymbol, useFormatting, colors);
                    paramList = string.IsNullOrEmpty(paramList) ? param : paramList + ", " + param;
                }
            }

            // Example: def f(a: int) -> str gives "f(a: int) -> str", with the type names wrapped
            // in font tags when formatted.
            string retType = symbol.ReturnType != null ? " -> " + GetDataType(symbol.ReturnType.Name, useFormatting, colors) :
                string.Empty;

            return symbol.Name + "(" + paramList + ")" + retType;
        }

        /// <summary>
        /// Gets display name of the symbol that will be displayed in the
        /// code completion drop-down list.
        /// </summary>
        /// <param name="symbol">Symbol.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        /// <returns>String.</returns>
        public static string GetDisplayName(this IPythonSymbol symbol, bool useFormatting, Color[] colors)
        {
            if (symbol is IPythonMethodSymbol method)
            {
                return GetDisplayName(method, useFormatting, colors);
            }

            string dataType = symbol.GetDataType();
            if (!string.IsNullOrEmpty(dataType))
            {
                return symbol.Name + ": " + GetDataType(dataType, useFormatting, colors);
            }

            return symbol.GetDisplayName();
        }

        /// <summary>
        /// Gets the data type of the member or its name.
        /// </summary>
        /// <param name="dataType">Data type.</param>
        /// <param name="useFormatting">Whether to use html formatting.</param>
        /// <param name="colors">Colors for scheme element foreground.</param>
        /// <returns>The data type of the member.</returns>
        private static string GetDataType(string dataType, bool useFormatting, Color[] colors)
        {
            // Null or empty types are returned as they are, so no empty font tag is produced.
            if (!useFormatting || string.IsNullOrEmpty(dataType))
            {
                return dataType;
            }

            // Teal is used when no colors are given or the type color is Empty.
            Color color = colors != null && colors.Length > 1 && colors[1] != Color.Empty ? colors[1] : Color.Teal;
            return string.Format(HtmlColor, ColorToHtml(color), dataType);
        }

        /// <summary>
        /// Converts the color to its html hex representation.
        /// </summary>
        /// <param name="color">Color.</param>
        /// <returns>Html color string.</returns>
        private static string ColorToHtml(Color color)
        {
            // Alpha is dropped; Color.Orange becomes "#FFA500".
            return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }
    }
}
