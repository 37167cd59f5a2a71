using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Shared.Data.Import.CSV
{
    /// <summary>
    /// A context menu strip for columns
    /// </summary>
    [ToolboxBitmap(typeof(ContextMenuStrip))]
    class ColumnContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ColumnContextMenuStrip()
        { }

        /// <summary>
        /// Gets/sets the column index
        /// </summary>
        public int Column
        {
            // Any int is accepted. The strip itself never reads it, so callers both set it and use
            // it.
            set { column = value; }
            get { return column; }
        }

        /// <summary>
        /// Index of the column
        /// </summary>
        private int column;
    }
}
