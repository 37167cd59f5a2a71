/*
 * Holds periods for the income, balance sheet and cash flow statements, all three sharing one
 * allowed-period list fixed when the set is built.
 */
using BrireTo.FIN.Design;
using BrireTo.FIN;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN
{
	public class StatementSet : PeriodPropertyFilter
	{
		private Period[] allowedPeriods;

		[TypeConverter(typeof(PeriodTypeConverter))]
		public Nullable<Period> Income { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		public Nullable<Period> BalanceSheet { get; set; }

		[TypeConverter(typeof(PeriodTypeConverter))]
		public Nullable<Period> CashFlow { get; set; }

		/// <summary>
		/// An explicit null array becomes empty; calling with no arguments already gives an empty
		/// array.
		/// </summary>
		internal StatementSet(params Period[] allowedPeriods)
			: base()
		{
			this.allowedPeriods = allowedPeriods ?? new Period[0];
		}

		private protected override IDictionary<string, object> GetProperties()
		{
			return new Dictionary<string, object>()
			{
				{ "Income", Income },
				{ "BalanceSheet", BalanceSheet },
				{ "CashFlow", CashFlow }
			};
		}

		private protected override void SetProperties(IDictionary<string, object> properties)
		{
			Income = ConvertToPeriod(properties["Income"]);
			BalanceSheet = ConvertToPeriod(properties["BalanceSheet"]);
			CashFlow = ConvertToPeriod(properties["CashFlow"]);
		}

		/// <summary>
		/// Ignores the descriptor: every property here gets the constructor's list, so the growth
		/// set in FundamentalDataFilter returns only Annual.
		/// </summary>
		private protected override Period[] OnGetAllowedPeriods(PropertyDescriptor descriptor)
		{
			return allowedPeriods;
		}
	}
}
