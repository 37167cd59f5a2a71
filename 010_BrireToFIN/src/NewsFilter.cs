/*
 * Two off-by-default switches for stock news and press releases, stored as JSON through the
 * DataFilter base.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN
{
	public class NewsFilter : DataFilter
	{
		const bool DEFAULT_STOCK_NEWS = false;
		const bool DEFAULT_STOCK_PRESS_RELEASES = false;

		internal NewsFilter() : base() { }

		/// <summary>
		/// The auto-properties start false, which matches these DefaultValue constants.
		/// </summary>
		[DefaultValue(DEFAULT_STOCK_NEWS)]
		public bool StockNews { get; set; }

		[DefaultValue(DEFAULT_STOCK_PRESS_RELEASES)]
		public bool StockPressReleases { get; set; }

		private protected override IDictionary<string, object> GetProperties()
		{
			return new Dictionary<string, object>()
			{
				{ "StockNews", StockNews },
				{ "StockPressReleases", StockPressReleases }
			};
		}

		private protected override void SetProperties(IDictionary<string, object> properties)
		{
			// A missing key throws; the base FromJson swallows it and stops loading.
			StockNews = (bool)properties["StockNews"];
			StockPressReleases = (bool)properties["StockPressReleases"];
		}
	}
}
