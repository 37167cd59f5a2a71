using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Newtonsoft.Json;

using BrireTo.SI.Design;

namespace BrireTo.SI
{
	/// <summary>
	/// Used to filter historical API result sets
	/// </summary>
	public class HistoricalDataFilter
	{
        /// <summary>
        /// Earnings and financials default to off, every other category to on; the DefaultValue
        /// attributes below reuse these constants, so changing one here changes both the
        /// constructor and the attribute.
        /// </summary>
        const bool DEFAULT_INDICATORS = true;
        const bool DEFAULT_RATINGS = true;
        const bool DEFAULT_EVENTS = true;
        const bool DEFAULT_WB_INDICATORS = true;
        const bool DEFAULT_COMTRADES = true;
        const bool DEFAULT_FED = true;
        const bool DEFAULT_EARNINGS = false;
        const bool DEFAULT_FINANCIALS = false;
        /// <summary>
        /// Static arrays are assigned by reference, so every new filter starts out sharing the same
        /// array instance; an element written through one filter shows up in all of them until its
        /// property is given a new array.
        /// </summary>
        readonly static string[] DEFAULT_INDICATOR_SYMBOLS = { "*" };
        readonly static string[] DEFAULT_WB_INDICATOR_SYMBOLS = { "*" };
        readonly static string[] DEFAULT_COMTRADE_SYMBOLS = { "*" };
        readonly static string[] DEFAULT_FED_SYMBOLS = { "*" };
        /// <summary>
        /// Earnings types are listed explicitly rather than with the wildcard used by the other
        /// symbol lists.
        /// </summary>
        readonly static string[] DEFAULT_EARNINGS_TYPES = { "earnings", "ipo", "dividends" };
        readonly static string[] DEFAULT_FINANCIAL_SYMBOLS = { "*" };

        /// <summary>
        /// Internal, so instances come from within this assembly; every property starts at its
        /// default so a filter that is never touched asks for all enabled categories with wildcard
        /// symbols.
        /// </summary>
        internal HistoricalDataFilter()
		{
			this.Indicators = DEFAULT_INDICATORS;
			this.IndicatorSymbols = DEFAULT_INDICATOR_SYMBOLS;
			this.Ratings = DEFAULT_RATINGS;
			this.Events = DEFAULT_EVENTS;

			this.WBIndicators = DEFAULT_WB_INDICATORS;
			this.WBIndicatorSymbols = DEFAULT_WB_INDICATOR_SYMBOLS;
			
			this.Comtrades = DEFAULT_COMTRADES;
			this.ComtradeSymbols = DEFAULT_COMTRADE_SYMBOLS;
			
			this.Fed = DEFAULT_FED;
			this.FedSymbols = DEFAULT_FED_SYMBOLS;
			
			this.Earnings = DEFAULT_EARNINGS;
			this.EarningsTypes = DEFAULT_EARNINGS_TYPES;
			
			this.Financials = DEFAULT_FINANCIALS;
			this.FinancialSymbols = DEFAULT_FINANCIAL_SYMBOLS;
		}

		/// <summary>
		/// Include indicators in the results. Indicators are included by default
		/// </summary>
		[DefaultValue(DEFAULT_INDICATORS)]
		public bool Indicators
		{
			get;
			set;
		}

		/// <summary>
		/// Indicator names. Wildcards are supported for results filtering only so no need to enumerate all
		/// </summary>
		[Description("Wildcard (*) is supported")]
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] IndicatorSymbols
		{
			get;
			set;
		}

		/// <summary>
		/// Include ratings
		/// </summary>
		[DefaultValue(DEFAULT_RATINGS)]
		public bool Ratings
		{
			get;
			set;
		}

		/// <summary>
		/// Include events
		/// </summary>
		[DefaultValue(DEFAULT_EVENTS)]
		public bool Events
		{
			get;
			set;
		}
		
		/// <summary>
		/// World Bank Indicators
		/// </summary>
		[DefaultValue(DEFAULT_WB_INDICATORS)]
		[Description("World Bank Indicators")]
		public bool WBIndicators
		{
			get;
			set;
		}

		/// <summary>
		/// WB Indicator names. Wildcards are supported for results filtering only so no need to enumerate all
		/// </summary>
		[Description("Wildcard (*) is supported")]
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] WBIndicatorSymbols
		{
			get;
			set;
		}
		
		/// <summary>
		/// Include comtrade data in the results
		/// </summary>
		[DefaultValue(DEFAULT_COMTRADES)]
		public bool Comtrades
		{
			get;
			set;
		}

		/// <summary>
		/// Comtrades names. Wildcards are supported for results filtering only so no need to enumerate all
		/// </summary>
		[Description("Wildcard (*) is supported")]
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] ComtradeSymbols
		{
			get;
			set;
		}
		
		/// <summary>
		/// Include FED data in the results
		/// </summary>
		[DefaultValue(DEFAULT_FED)]
		public bool Fed
		{
			get;
			set;
		}

		/// <summary>
		/// Data names. Wildcards are supported for results filtering only so no need to enumerate all
		/// </summary>
		[Description("Wildcard (*) is supported")]
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] FedSymbols
		{
			get;
			set;
		}
		
		/// <summary>
		/// Include earnings in the results
		/// </summary>
		[DefaultValue(DEFAULT_EARNINGS)]
		public bool Earnings
		{
			get;
			set;
		}

		/// <summary>
		/// Calendar event types.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] EarningsTypes
		{
			get;
			set;
		}
		
		/// <summary>
		/// Include financials in the results
		/// </summary>
		[DefaultValue(DEFAULT_FINANCIALS)]
		public bool Financials
		{
			get;
			set;
		}

		/// <summary>
		/// Data names. Wildcards are supported for results filtering only so no need to enumerate all
		/// </summary>
		[Description("Wildcard (*) is supported")]
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] FinancialSymbols
		{
			get;
			set;
		}
		
		/// <summary>
		/// genereate json out of the class
		/// </summary>
		/// <returns></returns>
		internal string ToJSON()
		{
			// Keys come from nameof, so renaming a property renames its JSON key too; null arrays
			// are written as JSON null because nothing here skips them.
			var obj = new Dictionary<string, object>()
			{
				{ nameof(Indicators), this.Indicators },
				{ nameof(IndicatorSymbols), this.IndicatorSymbols },
				{ nameof(Ratings), this.Ratings },
				{ nameof(Events), this.Events },
				{ nameof(WBIndicators), this.WBIndicators },
				{ nameof(WBIndicatorSymbols), this.WBIndicatorSymbols },
				{ nameof(Comtrades), this.Comtrades },
				{ nameof(ComtradeSymbols), this.ComtradeSymbols },
				{ nameof(Fed), this.Fed },
				{ nameof(FedSymbols), this.FedSymbols },
				{ nameof(Earnings), this.Earnings },
				{ nameof(EarningsTypes), this.EarningsTypes },
				{ nameof(Financials), this.Financials },
				{ nameof(FinancialSymbols), this.FinancialSymbols },
			};

			// Output looks like {"Indicators":true,"IndicatorSymbols":["*"],...}, with keys in the
			// order listed.
			return JsonConvert.SerializeObject(obj);
		}

		/// <summary>
		/// Reads back what ToJSON wrote; a key the JSON lacks keeps its value.
		/// </summary>
		internal void FromJSON(string json)
		{
			JsonConvert.PopulateObject(json, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// Only the include flags appear here; the symbol arrays are left out, e.g.
			// "Indicators=True,Ratings=True,...,Earnings=False,Financials=False".
			var results = new Dictionary<string, string>()
			{
				{ nameof(Indicators), $@"{this.Indicators}" },
				{ nameof(Ratings), $@"{this.Ratings}" },
				{ nameof(Events), $@"{this.Events}" },
				{ nameof(WBIndicators), $@"{this.WBIndicators}" },
				{ nameof(Comtrades), $@"{this.Comtrades}" },
				{ nameof(Fed), $@"{this.Fed}" },
				{ nameof(Earnings), $@"{this.Earnings}" },
				{ nameof(Financials), $@"{this.Financials}" },
			};

			return string.Join(",", results.Select(p => p.Key + "=" + p.Value));
		}
	}
}
