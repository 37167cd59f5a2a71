/*
 * A row type with the DataRowBuilder constructor that BaseDataTable needs; it carries an
 * OptimizationResult in a plain property beside its column values.
 */
using System.Data;

using BrireTo.Controls;


namespace BrireTo.Optimization
{
    class OptimizationResultViewItem : DataRow
    {
        public OptimizationResultViewItem(DataRowBuilder builder) : base(builder)
        {
        }

        public OptimizationResult OptimizationResult
        {
            get;
            set;
        }
    }
}
