using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Parameter info list.
    /// </summary>
    public class PythonParameterInfo : ParameterInfo
    {
        /// <summary>
        /// Creates list member for the parameter info list.
        /// </summary>
        /// <returns>New list member.</returns>
        public override IListMember CreateListMember()
        {
            return new PythonListMember(this);
        }

        /// <summary>
        /// Gets column text.
        /// </summary>
        /// <param name="index">Item index.</param>
        /// <param name="column">Column index.</param>
        /// <returns>Column text.</returns>
        public override string GetColumnText(int index, int column)
        {
            // Column 1 is blanked here in the same way as in PythonListMembers.
            if (column == 1)
            {
                return string.Empty;
            }

            return base.GetColumnText(index, column);
        }
    }
}
