/*
 * Holds a data type code with an optional bar type and size, which are set only in the
 * constructor, and gets its display text from DataTypeConverter.
 */
using System;


namespace BrireTo.Controls.Data
{
	internal class DataTypeItem
	{
		public DataTypeItem(byte dataType, BarType? barType = null, long? barSize = null)
		{
			DataType = dataType;
			BarType = barType;
			BarSize = barSize;
		}

		public byte DataType { get; private set; }
		public BarType? BarType { get; private set; }
		public long? BarSize { get; private set; }

		public override string ToString() => DataTypeConverter.Convert(DataType, BarType, BarSize);
	}
}
