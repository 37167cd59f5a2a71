using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds a financial figure: the last value and four value/date pairs, plus unit, currency,
	/// stock and financial symbol.
	/// </summary>
	internal struct RspFinancial
	{
		public string Symbol;
		public DateTime? Date;
		public double? last, value1;
		public DateTime? date1;
		public double? value2;
		public DateTime? date2;
		public double? value3;
		public DateTime? date3;
		public double? value4;
		public DateTime? date4;
		public string unit, currency, stock, financialSymbol;
	}
}
