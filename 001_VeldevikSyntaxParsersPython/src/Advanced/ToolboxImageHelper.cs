namespace Veldevik.Syntax.Parsers.Advanced.Python
{
    /// <summary>
    /// Anchors the toolbox image resources of the Python parser.
    /// </summary>
    internal class ToolboxImageHelper
    {
    }
}
