/*
 * Declares two value-type records for earnings data, each field tied to a numeric FundamentalField
 * id. Both reuse 102 for the date and 103 for the symbol, and every value is nullable, so an
 * absent one stays null.
 */
using BrireTo.EL2.Package;
using BrireTo.EL2.Time;

namespace BrireTo.FIN
{

	internal struct RspEarningsSurprise
	{
        [FundamentalField(102)]
        public System.DateTime? date;

        [FundamentalField(103)]
        public string symbol;

        [FundamentalField(446)]
        public decimal? actualEarningResult;

        [FundamentalField(447)]
        public decimal? estimatedEarning;

	}

	internal struct RspEarningsCalendar
	{
        [FundamentalField(102)]
        public System.DateTime? date;

        [FundamentalField(103)]
        public string symbol;

        [FundamentalField(130)]
        public decimal? eps;

        [FundamentalField(605)]
        public decimal? epsEstimated;

        /// <summary>
        /// time is kept as text and is not parsed.
        /// </summary>
        [FundamentalField(606)]
        public string time;

        [FundamentalField(108)]
        public decimal? revenue;

        [FundamentalField(607)]
        public decimal? revenueEstimated;

	}

}
