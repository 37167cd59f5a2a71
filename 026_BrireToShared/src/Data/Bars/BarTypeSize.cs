/*
 * Pairs a bar type with a bar size and formats them as text through the shared converter, without
 * the value equality that BarDataSource defines.
 */
using System;
using System.Text;
using BrireTo.Data;
using BrireTo.Controls.Data;

namespace BrireTo.Shared.Data.Bars
{
    class BarTypeSize
    {
        public BarTypeSize(BarType barType, long barSize)
        {
            BarType = barType;
            BarSize = barSize;
        }

        public BarType BarType { get; private set; }

        public long BarSize { get; private set; }

        public override string ToString()
        {
            return DataTypeConverter.Convert(DataType.Bar, BarType, BarSize);
        }
    }
}
