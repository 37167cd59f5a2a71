/*
 * Identifies a bar data source by its bar type and bar size, and gives it value equality so that
 * equal pairs match in hashed collections.
 */
using System;
using System.Text;
using BrireTo.Data.Compression;
using BrireTo.Controls.Data;
using BrireTo.Data;

namespace BrireTo.Shared.Data.Bars
{
    class BarDataSource : DataSource
    {
        private string key;

        public BarDataSource(BarType barType, long barSize) : base(InputType.Bar)
        {
            BarType = barType;
            BarSize = barSize;

            // Equals and GetHashCode both use this one string, so two sources with the same type
            // and size are equal and hash alike.
            key = string.Format("{0}|{1}", barType, barSize);
        }

        public BarType BarType { get; private set; }

        public long BarSize { get; private set; }

        public override string ToString()
        {
            return DataTypeConverter.Convert(DataType.Bar, BarType, BarSize);
        }

        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is BarDataSource)
            {
                return key.Equals(((BarDataSource)obj).key);
            }
            else
            {
                return base.Equals(obj);
            }
        }
    }
}
