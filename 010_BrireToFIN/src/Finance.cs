/*
 * Holds response records. One is an error shape whose single property must be present; several are
 * dated, per-symbol records tagged with FundamentalField ids; and one DCF record carries a nested
 * array instead of ids.
 */
using BrireTo.EL2.Package;
using BrireTo.EL2.Time;

namespace BrireTo.FIN
{

	internal struct RspError
	{
		/// <summary>
		/// The JSON key contains a space, so the name is mapped explicitly. Required.Always makes
		/// Newtonsoft.Json throw while deserializing when this key is absent or null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty( "Error Message", Required =  Newtonsoft.Json.Required.Always )]
		public string ErrorMessage;
	}

	internal struct RspDailyDCF
	{
		[FundamentalField(103)]
		public string symbol;

		[FundamentalField(102)]
		public System.DateTime? date;

		[FundamentalField(455)]
		public decimal? dcf;

	}

	/// <summary>
	/// Unlike RspDailyDCF, no field here has a FundamentalField id; the per-date values sit in the
	/// historicalDCF array.
	/// </summary>
	internal struct RspDCF
	{
		public string symbol;
		public HistoricalDCF[] historicalDCF;
	}

	internal struct RspDividendCalendar
	{
        [FundamentalField(102)]
        public System.DateTime? date;

        [FundamentalField(756)]
        public string label;

        [FundamentalField(759)]
        public decimal? adjDividend;

        [FundamentalField(103)]
        public string symbol;

        [FundamentalField(760)]
        public decimal? dividend;

        [FundamentalField(761)]
        public System.DateTime? recordDate;

        [FundamentalField(762)]
        public System.DateTime? paymentDate;

        [FundamentalField(763)]
        public System.DateTime? declarationDate;

	}

	/// <summary>
	/// The components and the enterprise value are stored side by side; nothing in this record
	/// computes one from the others.
	/// </summary>
	internal struct RspEnterpriseValue
	{
        [FundamentalField(103)]
        public string symbol;

        [FundamentalField(102)]
        public System.DateTime? date;

        [FundamentalField(448)]
        public decimal? stockPrice;

        [FundamentalField(449)]
        public decimal? numberOfShares;

        [FundamentalField(450)]
        public decimal? marketCapitalization;

        [FundamentalField(451)]
        public decimal? minusCashAndCashEquivalents;

        [FundamentalField(452)]
        public decimal? addTotalDebt;

        [FundamentalField(453)]
        public decimal? enterpriseValue;

	}


}
