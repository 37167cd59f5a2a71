/*
 * Declares two wide records of dated, per-symbol figures, one of growth rates and one of ratios,
 * with each field bound to a FundamentalField id. Ids 103 and 102 mark symbol and date, as in the
 * other response records. The figure ids rise by one per field in declaration order, 456 to 489
 * and then 490 to 543, with no gaps. Every figure is a nullable decimal, so a missing value stays
 * null rather than reading as zero.
 */
using System;
using Newtonsoft.Json;
using BrireTo.EL2.Package;
using BrireTo.Query.Financial;

namespace BrireTo.FIN
{
    /// <summary>
    /// Thirty-four growth figures with ids 456 to 489. A new field needs an id that collides with
    /// neither this run nor the ratio run that follows it.
    /// </summary>
    internal struct RspFinancialGrowth
    {
        /// <summary>
        /// Symbol and date are declared in the reverse order from RspEarningsCalendar, but their
        /// ids stay 103 and 102.
        /// </summary>
        [FundamentalField(103)]
        public string symbol;

        [FundamentalField(102)]
        public System.DateTime? date;

        [FundamentalField(456)]
        public decimal? revenueGrowth;

        [FundamentalField(457)]
        public decimal? grossProfitGrowth;

        [FundamentalField(458)]
        public decimal? ebitgrowth;

        [FundamentalField(459)]
        public decimal? operatingIncomeGrowth;

        [FundamentalField(460)]
        public decimal? netIncomeGrowth;

        [FundamentalField(461)]
        public decimal? epsgrowth;

        [FundamentalField(462)]
        public decimal? epsdilutedGrowth;

        [FundamentalField(463)]
        public decimal? weightedAverageSharesGrowth;

        [FundamentalField(464)]
        public decimal? weightedAverageSharesDilutedGrowth;

        [FundamentalField(465)]
        public decimal? dividendsperShareGrowth;

        [FundamentalField(466)]
        public decimal? operatingCashFlowGrowth;

        [FundamentalField(467)]
        public decimal? freeCashFlowGrowth;

        /// <summary>
        /// The multi-year per-share figures come in ten, five and three groupings, in that order,
        /// so each measure takes three consecutive ids. For example, revenue takes 468, 469 and
        /// 470.
        /// </summary>
        [FundamentalField(468)]
        public decimal? tenYRevenueGrowthPerShare;

        [FundamentalField(469)]
        public decimal? fiveYRevenueGrowthPerShare;

        [FundamentalField(470)]
        public decimal? threeYRevenueGrowthPerShare;

        /// <summary>
        /// Operating cash flow follows the same pattern at 471 to 473, then net income at 474 to
        /// 476.
        /// </summary>
        [FundamentalField(471)]
        public decimal? tenYOperatingCFGrowthPerShare;

        [FundamentalField(472)]
        public decimal? fiveYOperatingCFGrowthPerShare;

        [FundamentalField(473)]
        public decimal? threeYOperatingCFGrowthPerShare;

        [FundamentalField(474)]
        public decimal? tenYNetIncomeGrowthPerShare;

        [FundamentalField(475)]
        public decimal? fiveYNetIncomeGrowthPerShare;

        [FundamentalField(476)]
        public decimal? threeYNetIncomeGrowthPerShare;

        /// <summary>
        /// Shareholders equity takes 477 to 479 and dividend per share takes 480 to 482, which
        /// closes the grouped figures.
        /// </summary>
        [FundamentalField(477)]
        public decimal? tenYShareholdersEquityGrowthPerShare;

        [FundamentalField(478)]
        public decimal? fiveYShareholdersEquityGrowthPerShare;

        [FundamentalField(479)]
        public decimal? threeYShareholdersEquityGrowthPerShare;

        [FundamentalField(480)]
        public decimal? tenYDividendperShareGrowthPerShare;

        [FundamentalField(481)]
        public decimal? fiveYDividendperShareGrowthPerShare;

        [FundamentalField(482)]
        public decimal? threeYDividendperShareGrowthPerShare;

        /// <summary>
        /// From here each measure has a single id again, ending with sgaexpensesGrowth at 489.
        /// </summary>
        [FundamentalField(483)]
        public decimal? receivablesGrowth;

        [FundamentalField(484)]
        public decimal? inventoryGrowth;

        [FundamentalField(485)]
        public decimal? assetGrowth;

        [FundamentalField(486)]
        public decimal? bookValueperShareGrowth;

        [FundamentalField(487)]
        public decimal? debtGrowth;

        [FundamentalField(488)]
        public decimal? rdexpenseGrowth;

        [FundamentalField(489)]
        public decimal? sgaexpensesGrowth;

    }

    /// <summary>
    /// Fifty-four ratio figures with ids 490 to 543, starting directly after the growth run ends at
    /// 489.
    /// </summary>
    internal struct RspFinancialRatio
    {
        [FundamentalField(103)]
        public string symbol;

        [FundamentalField(102)]
        public System.DateTime? date;

        /// <summary>
        /// The first eight ids, 490 to 497, go to the current, quick and cash ratios and the
        /// day-count and cycle fields.
        /// </summary>
        [FundamentalField(490)]
        public decimal? currentRatio;

        [FundamentalField(491)]
        public decimal? quickRatio;

        [FundamentalField(492)]
        public decimal? cashRatio;

        [FundamentalField(493)]
        public decimal? daysOfSalesOutstanding;

        [FundamentalField(494)]
        public decimal? daysOfInventoryOutstanding;

        [FundamentalField(495)]
        public decimal? operatingCycle;

        [FundamentalField(496)]
        public decimal? daysOfPayablesOutstanding;

        [FundamentalField(497)]
        public decimal? cashConversionCycle;

        [FundamentalField(498)]
        public decimal? grossProfitMargin;

        [FundamentalField(499)]
        public decimal? operatingProfitMargin;

        [FundamentalField(500)]
        public decimal? pretaxProfitMargin;

        [FundamentalField(501)]
        public decimal? netProfitMargin;

        [FundamentalField(502)]
        public decimal? effectiveTaxRate;

        [FundamentalField(503)]
        public decimal? returnOnAssets;

        [FundamentalField(504)]
        public decimal? returnOnEquity;

        [FundamentalField(505)]
        public decimal? returnOnCapitalEmployed;

        [FundamentalField(506)]
        public decimal? netIncomePerEBT;

        [FundamentalField(507)]
        public decimal? ebtPerEbit;

        [FundamentalField(508)]
        public decimal? ebitPerRevenue;

        [FundamentalField(509)]
        public decimal? debtRatio;

        [FundamentalField(510)]
        public decimal? debtEquityRatio;

        [FundamentalField(511)]
        public decimal? longTermDebtToCapitalization;

        [FundamentalField(512)]
        public decimal? totalDebtToCapitalization;

        [FundamentalField(513)]
        public decimal? interestCoverage;

        [FundamentalField(514)]
        public decimal? cashFlowToDebtRatio;

        [FundamentalField(515)]
        public decimal? companyEquityMultiplier;

        /// <summary>
        /// The five turnover fields take 516 to 520 in a row.
        /// </summary>
        [FundamentalField(516)]
        public decimal? receivablesTurnover;

        [FundamentalField(517)]
        public decimal? payablesTurnover;

        [FundamentalField(518)]
        public decimal? inventoryTurnover;

        [FundamentalField(519)]
        public decimal? fixedAssetTurnover;

        [FundamentalField(520)]
        public decimal? assetTurnover;

        [FundamentalField(521)]
        public decimal? operatingCashFlowPerShare;

        [FundamentalField(522)]
        public decimal? freeCashFlowPerShare;

        [FundamentalField(523)]
        public decimal? cashPerShare;

        /// <summary>
        /// payoutRatio (524) and dividendPayoutRatio (531) are distinct fields with distinct ids.
        /// </summary>
        [FundamentalField(524)]
        public decimal? payoutRatio;

        [FundamentalField(525)]
        public decimal? operatingCashFlowSalesRatio;

        [FundamentalField(526)]
        public decimal? freeCashFlowOperatingCashFlowRatio;

        [FundamentalField(527)]
        public decimal? cashFlowCoverageRatios;

        [FundamentalField(528)]
        public decimal? shortTermCoverageRatios;

        [FundamentalField(529)]
        public decimal? capitalExpenditureCoverageRatio;

        [FundamentalField(530)]
        public decimal? dividendPaidAndCapexCoverageRatio;

        [FundamentalField(531)]
        public decimal? dividendPayoutRatio;

        /// <summary>
        /// priceBookValueRatio (532) and priceToBookRatio (533) are separate fields, as are
        /// priceSalesRatio (540) and priceToSalesRatio (534), so each one is filled and read
        /// independently.
        /// </summary>
        [FundamentalField(532)]
        public decimal? priceBookValueRatio;

        [FundamentalField(533)]
        public decimal? priceToBookRatio;

        [FundamentalField(534)]
        public decimal? priceToSalesRatio;

        [FundamentalField(535)]
        public decimal? priceEarningsRatio;

        [FundamentalField(536)]
        public decimal? priceToFreeCashFlowsRatio;

        [FundamentalField(537)]
        public decimal? priceToOperatingCashFlowsRatio;

        [FundamentalField(538)]
        public decimal? priceCashFlowRatio;

        [FundamentalField(539)]
        public decimal? priceEarningsToGrowthRatio;

        [FundamentalField(540)]
        public decimal? priceSalesRatio;

        [FundamentalField(541)]
        public decimal? dividendYield;

        [FundamentalField(542)]
        public decimal? enterpriseValueMultiple;

        /// <summary>
        /// priceFairValue ends the ratio run at 543.
        /// </summary>
        [FundamentalField(543)]
        public decimal? priceFairValue;
    }
}
