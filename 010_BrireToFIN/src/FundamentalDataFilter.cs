/*
 * Selects which fundamental datasets to request and at what period. Three StatementSet children
 * hold per-statement periods, each limited to its own allowed list. Every other property is a
 * nullable Period whose PeriodProperty attribute names the periods allowed for it, read through
 * GetAllowedPeriods in the base. Null means the dataset is not chosen. Serialization nests each
 * StatementSet as its own JSON string inside this filter's dictionary.
 */
using BrireTo.FIN.Design;
using BrireTo.FIN;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN
{
	public class FundamentalDataFilter : PeriodPropertyFilter
	{
		/// <summary>
		/// The set is created once and has a private setter, so loading fills it in place through
		/// its FromJson instead of replacing it.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public StatementSet FinancialStatements { get; private set; } = new StatementSet(Period.Annual, Period.Quarter);

		/// <summary>
		/// Growth statements allow only Annual, unlike the other two sets.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public StatementSet FinancialStatementsGrowth { get; private set; } = new StatementSet(Period.Annual);

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public StatementSet FinancialStatementsAsReported { get; private set; } = new StatementSet(Period.Annual, Period.Quarter);

		/// <summary>
		/// PeriodTypeConverter and PeriodProperty appear together on each Period property here; the
		/// attribute's list is what GetAllowedPeriods returns for this descriptor.
		/// </summary>
		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Annual, Period.Quarter)]
		public Nullable<Period> FinancialRatios { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Annual, Period.Quarter)]
		public Nullable<Period> EnterpriseValues { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Annual, Period.Quarter)]
		public Nullable<Period> KeyMetrics { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Annual, Period.Quarter)]
		public Nullable<Period> FinancialGrowth { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Daily)]
		public Nullable<Period> Rating { get; set; }

		/// <summary>
		/// DCF is the only property here that allows Annual, Quarter and Daily.
		/// </summary>
		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Annual, Period.Quarter, Period.Daily)]
		public Nullable<Period> DCF { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Daily)]
		public Nullable<Period> MarketCapitalization { get; set; }

		/// <summary>
		/// Every property from here down allows only Variable.
		/// </summary>
		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> EarningsSurprises { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> SECFilings { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> EarningsCalendar { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> InstitutionalHolders { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> MutualFundHolders { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> COTAnalysis { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> COTReports { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> IPOCalendar { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> StockSplitCalendar { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> DividendCalendar { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		[PeriodProperty(Period.Variable)]
		public Nullable<Period> EconomicCalendar { get; set; }

		internal FundamentalDataFilter() : base() { }

		/// <summary>
		/// StatementSet values are stored as their ToJson string, so the output holds JSON text
		/// inside JSON; a fresh set gives the string
		/// {"Income":null,"BalanceSheet":null,"CashFlow":null}.
		/// </summary>
		private protected override IDictionary<string, object> GetProperties()
		{
			return new Dictionary<string, object>()
			{
				{ "FinancialStatements", FinancialStatements.ToJson() },
				{ "FinancialStatementsGrowth", FinancialStatementsGrowth.ToJson() },
				{ "FinancialStatementsAsReported", FinancialStatementsAsReported.ToJson() },
				{ "FinancialRatios", FinancialRatios },
				{ "EnterpriseValues", EnterpriseValues },
				{ "KeyMetrics", KeyMetrics },
				{ "FinancialGrowth", FinancialGrowth },
				{ "Rating", Rating },
				{ "DCF", DCF },
				{ "MarketCapitalization", MarketCapitalization },
				{ "EarningsSurprises", EarningsSurprises },
				{ "SECFilings", SECFilings },
				{ "EarningsCalendar", EarningsCalendar },
				{ "InstitutionalHolders", InstitutionalHolders },
				{ "MutualFundHolders", MutualFundHolders },
				{ "COTAnalysis", COTAnalysis },
				{ "COTReports", COTReports },
				{ "IPOCalendar", IPOCalendar },
				{ "StockSplitCalendar", StockSplitCalendar },
				{ "DividendCalendar", DividendCalendar },
				{ "EconomicCalendar", EconomicCalendar }
			};
		}

		/// <summary>
		/// Keys are read in this order. A missing key or a wrong type throws, the base FromJson
		/// swallows it, and every property after that point keeps its old value. A bad nested
		/// string fails only inside that set's own FromJson, which also catches, so the rest still
		/// load.
		/// </summary>
		private protected override void SetProperties(IDictionary<string, object> properties)
		{
			// The string cast works because GetProperties wrote these as strings; a null here
			// reaches FromJson, whose catch absorbs any failure.
			FinancialStatements.FromJson((string)properties["FinancialStatements"]);
			FinancialStatementsGrowth.FromJson((string)properties["FinancialStatementsGrowth"]);
			FinancialStatementsAsReported.FromJson((string)properties["FinancialStatementsAsReported"]);
			// ConvertToPeriod maps a JSON null back to an unselected property and a number to its
			// Period.
			FinancialRatios = ConvertToPeriod(properties["FinancialRatios"]);
			EnterpriseValues = ConvertToPeriod(properties["EnterpriseValues"]);
			KeyMetrics = ConvertToPeriod(properties["KeyMetrics"]);
			FinancialGrowth = ConvertToPeriod(properties["FinancialGrowth"]);
			Rating = ConvertToPeriod(properties["Rating"]);
			DCF = ConvertToPeriod(properties["DCF"]);
			MarketCapitalization = ConvertToPeriod(properties["MarketCapitalization"]);
			EarningsSurprises = ConvertToPeriod(properties["EarningsSurprises"]);
			SECFilings = ConvertToPeriod(properties["SECFilings"]);
			EarningsCalendar = ConvertToPeriod(properties["EarningsCalendar"]);
			InstitutionalHolders = ConvertToPeriod(properties["InstitutionalHolders"]);
			MutualFundHolders = ConvertToPeriod(properties["MutualFundHolders"]);
			COTAnalysis = ConvertToPeriod(properties["COTAnalysis"]);
			COTReports = ConvertToPeriod(properties["COTReports"]);
			IPOCalendar = ConvertToPeriod(properties["IPOCalendar"]);
			StockSplitCalendar = ConvertToPeriod(properties["StockSplitCalendar"]);
			DividendCalendar = ConvertToPeriod(properties["DividendCalendar"]);
			EconomicCalendar = ConvertToPeriod(properties["EconomicCalendar"]);
		}
	}
}
