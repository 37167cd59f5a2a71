using System.Collections.Generic;

namespace BrireTo.Shared.Data.Import.CSV
{
    /// <summary>
    /// Contains a list of active columns
    /// </summary>
    class ColumnCollection : List<Column>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ColumnCollection()
            : base()
        { }
    }
}
