using Veldevik.Syntax.CodeCompletion;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Display list.
    /// </summary>
    public class PythonListMembers : ListMembers
    {
        /// <summary>
        /// Creates list member for crating drop down list.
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
            // Column 1 is always blank, so only the other columns show text.
            if (column == 1)
            {
                return string.Empty;
            }

            return base.GetColumnText(index, column);
        }
    }
}
