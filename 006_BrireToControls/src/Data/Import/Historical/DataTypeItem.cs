/*
 * Holds a byte data type code and an optional bar type, both fixed at construction, and turns them
 * into display text through DataTypeConverter.
 */
using System;
using System.Text;

namespace BrireTo.Controls.Data.Import.Historical
{
    class DataTypeItem
    {
        public DataTypeItem(byte dataType, BarType? barType)
        {
            DataType = dataType;
            BarType = barType;
        }

        /// <summary>
        /// Chains to the main constructor with a null bar type.
        /// </summary>
        public DataTypeItem(byte dataType) : this(dataType, null)
        {
        }

        public override string ToString()
        {
            return DataTypeConverter.Convert(DataType, BarType, null);
        }

        public byte DataType { get; private set; }
        public BarType? BarType { get; private set; }
    }
}
