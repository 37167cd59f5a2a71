/*
 * Three on-by-default switches for ETF and stock listing data, stored as JSON through the
 * DataFilter base.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN
{
	public class ETFListFilter : DataFilter
	{
		const bool DEFAULT_ETF_LIST = true;
		const bool DEFAULT_ETF_SYMBOLS = true;
		const bool DEFAULT_STOCK_SYMBOLS = true;

		/// <summary>
		/// Each DefaultValue matches its initializer, so a property grid sees the starting value as
		/// the default.
		/// </summary>
		[DefaultValue(DEFAULT_ETF_LIST)]
		public bool ETFList { get; set; } = DEFAULT_ETF_LIST;

		[DefaultValue(DEFAULT_ETF_SYMBOLS)]
		public bool ETFSymbols { get; set; } = DEFAULT_ETF_SYMBOLS;

		[DefaultValue(DEFAULT_STOCK_SYMBOLS)]
		public bool StockSymbols { get; set; } = DEFAULT_STOCK_SYMBOLS;

		internal ETFListFilter() : base() { }

		/// <summary>
		/// True when at least one switch is on; false only when all three are off.
		/// </summary>
		internal bool IsAny()
		{
			return ETFList | ETFSymbols | StockSymbols;
		}

		private protected override IDictionary<string, object> GetProperties()
		{
			return new Dictionary<string, object>()
			{
				{ "ETFList", ETFList },
				{ "ETFSymbols", ETFSymbols },
				{ "StockSymbols", StockSymbols }
			};
		}

		private protected override void SetProperties(IDictionary<string, object> properties)
		{
			// A missing key or a non-bool value throws here; DataFilter.FromJson catches it, and
			// later properties stay unchanged.
			ETFList = (bool)properties["ETFList"];
			ETFSymbols = (bool)properties["ETFSymbols"];
			StockSymbols = (bool)properties["StockSymbols"];
		}
	}
}
