/*
 * Four on-by-default switches for stock list, stock symbol, Euronext and TSX data, stored as JSON
 * through the DataFilter base.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN
{
	public class StockListFilter : DataFilter
	{
		const bool DEFAULT_STOCK_LIST = true;
		const bool DEFAULT_STOCK_SYMBOLS = true;
		const bool DEFAULT_EURONEXT = true;
		const bool DEFAULT_TSX = true;

		/// <summary>
		/// The initializers and DefaultValue use the same constants, so both change together.
		/// </summary>
		[DefaultValue(DEFAULT_STOCK_LIST)]
		public bool StockList { get; set; } = DEFAULT_STOCK_LIST;

		[DefaultValue(DEFAULT_STOCK_SYMBOLS)]
		public bool StockSymbols { get; set; } = DEFAULT_STOCK_SYMBOLS;

		[DefaultValue(DEFAULT_EURONEXT)]
		public bool Euronext { get; set; } = DEFAULT_EURONEXT;

		[DefaultValue(DEFAULT_TSX)]
		public bool TSX { get; set; } = DEFAULT_TSX;

		internal StockListFilter() : base() { }

		/// <summary>
		/// Uses non-short-circuit |; all four are plain bools, so the result is the same as ||,
		/// false only when every switch is off.
		/// </summary>
		internal bool IsAny()
		{
			return StockList | StockSymbols | Euronext | TSX;
		}

		private protected override IDictionary<string, object> GetProperties()
		{
			return new Dictionary<string, object>()
			{
				{ "StockList", StockList },
				{ "StockSymbols", StockSymbols },
				{ "Euronext", Euronext },
				{ "TSX", TSX }
			};
		}

		private protected override void SetProperties(IDictionary<string, object> properties)
		{
			// Missing keys throw, and the base FromJson stops loading here.
			StockList = (bool)properties["StockList"];
			StockSymbols = (bool)properties["StockSymbols"];
			Euronext = (bool)properties["Euronext"];
			TSX = (bool)properties["TSX"];
		}
	}
}
