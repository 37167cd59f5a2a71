/*
 * String smart enum of data file kinds, each with a readable name and an upper-case value, e.g.
 * Orders maps to "ORDERS". It derives directly from Ardalis SmartEnum with a string value type.
 */
using Ardalis.SmartEnum;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Data
{
    public sealed class DataFileName : SmartEnum<DataFileName, string>
    {
        private DataFileName(string name, string value)
            : base(name, value)
        {
        }

        public static readonly DataFileName Orders = new DataFileName("Orders", "ORDERS");
        public static readonly DataFileName Portfolios = new DataFileName("Portfolios", "PORTFOLIOS");
        public static readonly DataFileName Instruments = new DataFileName("Instruments", "INSTRUMENTS");
        public static readonly DataFileName Data = new DataFileName("Data", "DATA");
    }
}
