/*
 * Declares the list that builds fundamental tasks, together with the concrete fundamental tasks.
 * Each task fixes its endpoint path, API version, numeric type code, accepted periods and the
 * array type its response deserializes into, and reads a timestamp from each record. Most paths
 * end with the requested symbol. The calendar tasks instead send the date range as from and to
 * parameters and read a symbol or country from each record. The DCF task switches its path,
 * response type and record type on the period, and flattens nested history for annual and
 * quarterly data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BrireTo.FIN
{
    /// <summary>
    /// List of fundamental tasks that all share one parameters object, which is handed to each
    /// task's Init as the task is created through the Add overload below.
    /// </summary>
    class HistoricalFundamentalTaskList : List<HistoricalFundamentalTask>
    {
        HistoricalDataTaskParameters parameters;

        public HistoricalFundamentalTaskList(HistoricalDataTaskParameters parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// A null period means the task is not wanted, and nothing is created. Otherwise the type
        /// is created, with non-public constructors allowed by the true flag, and then initialized.
        /// Init throws UnsupportedPeriodException before the task is added if the period is not
        /// allowed. A type that is not a HistoricalFundamentalTask fails the cast.
        /// </summary>
        public void Add(Type taskType, Period? period)
        {
            if (period != null)
            {
                var tsk = (HistoricalFundamentalTask)Activator.CreateInstance(taskType, true);
                tsk.Init(parameters, period.Value);

                Add(tsk);
            }
        }
    }

        /// <summary>
        /// Commitment-of-traders analysis for the requested symbol. Only Variable is accepted, so
        /// Init sets DataPeriod to 4 and no period parameter is sent.
        /// </summary>
        class TaskCOTAnalysis : HistoricalFundamentalTask
        {
            public override byte FundamentalType => 52;

            public override string Title => "COTAnalysis";

            public override string APIVersion => "v4";

            public override string RequestUrn => "commitment_of_traders_report_analysis/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspCOTAnalysis[]);

            protected override Period[] AllowedPeriods => new Period[]{Period.Variable};

            /// <summary>
            /// Each record is expected to be an RspCOTAnalysis, the element type of ResponseType.
            /// GetSymbol is not overridden, so every record reports the requested symbol.
            /// </summary>
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspCOTAnalysis)obj).date;
            }
        }

        /// <summary>
        /// Same shape as the analysis task, but against the report path and with RspCOTReport
        /// records; Variable only.
        /// </summary>
        class TaskCOTReports : HistoricalFundamentalTask
        {
            public override byte FundamentalType => 53;
            public override string Title => "COTReports";
            public override string APIVersion => "v4";
            public override string RequestUrn => "commitment_of_traders_report/" + Parameters.Symbol;
            public override Type ResponseType => typeof(RspCOTReport[]);
            protected override Period[] AllowedPeriods => new Period[]{Period.Variable};
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspCOTReport)obj).date;
            }
        }

        /// <summary>
        /// Discounted cash flow task whose endpoint, response type and record type all depend on
        /// the period chosen at Init. Annual and Quarter share one path and differ only by the
        /// period=quarter parameter that the base class adds. Daily uses its own daily path.
        /// </summary>
        class TaskDCF : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "DCF";
                }
            }

            public override byte FundamentalType => 43;

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    // Any period other than these three, for example Variable, falls through to
                    // the throw after the switch.
                    switch (Period)
                    {
                        case Period.Annual:
                        case Period.Quarter: return "historical-discounted-cash-flow/" + Parameters.Symbol;
                        case Period.Daily: return "historical-daily-discounted-cash-flow/" + Parameters.Symbol;
                    }
                    throw new UnsupportedPeriodException(this);
                }
            }

            public override Type ResponseType
            {
                get
                {
                    // Must stay in step with GetDataArrayFromResponse, which casts the response to
                    // the same array type for each period.
                    switch (Period)
                    {
                        case Period.Annual:
                        case Period.Quarter: return typeof(RspDCF[]);
                        case Period.Daily: return typeof(RspDailyDCF[]);
                    }
                    throw new UnsupportedPeriodException(this);
                }
            }

            protected override Period[] AllowedPeriods
            {
                get
                {
                    return new Period[] { Period.Annual, Period.Quarter, Period.Daily };
                }
            }

            /// <summary>
            /// For Annual and Quarter, the records passed in are HistoricalDCF entries rather than
            /// RspDCF, because GetDataArrayFromResponse has already flattened the response. Passing
            /// an unflattened RspDCF here fails the cast.
            /// </summary>
            public override DateTime? GetTimestamp(object obj)
            {
                switch (Period)
                {
                    case Period.Annual:
                    case Period.Quarter: return  ((HistoricalDCF)obj).date;
                    case Period.Daily: return ((RspDailyDCF)obj).date;
                }
                throw new UnsupportedPeriodException(this);
            }

            public override Array GetDataArrayFromResponse(object response)
            {
                switch (Period)
                {
                    case Period.Annual:
                    // Joins the nested historicalDCF arrays of all RspDCF items into one array,
                    // treating a null array as empty. For example, two items holding three entries
                    // and null give an array of three HistoricalDCF records.
                    case Period.Quarter: return (from p in (RspDCF[])response from h in (p.historicalDCF ?? new HistoricalDCF[0]) select h).ToArray();
                    // Daily responses are already flat, so the array is returned as it is.
                    case Period.Daily: return (RspDailyDCF[])response;
                }
                throw new UnsupportedPeriodException(this);
            }
        }

        /// <summary>
        /// Dividend calendar over a date range. The path carries no symbol, so the range is sent in
        /// the query and each record supplies its own symbol.
        /// </summary>
        class TaskDividendCalendar : HistoricalFundamentalTask
        {
            public override byte FundamentalType => 56;

            public override string Title => "DividendCalendar";

            public override string APIVersion => "v3";

            public override string RequestUrn => "stock_dividend_calendar";
            
            /// <summary>
            /// Replaces the base parameters without calling them, so only the range is sent. Both
            /// bounds are formatted as a four-digit year, two-digit month and two-digit day, which
            /// drops any time of day on DateTime1 and DateTime2.
            /// </summary>
            protected override void OnAddRequestParameters(NameValueCollection parameters)
            {
                parameters.Add("from", $"{Parameters.DateTime1:yyyy-MM-dd}");
                parameters.Add("to", $"{Parameters.DateTime2:yyyy-MM-dd}");
            }

            public override Type ResponseType => typeof(RspDividendCalendar[]);

            protected override Period[] AllowedPeriods => new Period[]{Period.Variable};

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspDividendCalendar)obj).date;
            }

            /// <summary>
            /// The symbol is read from the record rather than from Parameters, because this request
            /// names no symbol.
            /// </summary>
            public override string GetSymbol(object obj)
            {
                return ((RspDividendCalendar)obj).symbol;
            }
        }

        /// <summary>
        /// Historical earnings calendar for one symbol. Unlike the date-range calendars, it sends
        /// no from and to parameters and keeps the requested symbol for every record.
        /// </summary>
        class TaskEarningsCalendar : HistoricalFundamentalTask
        {
            public override byte FundamentalType => 49;
            public override Type ResponseType => typeof(RspEarningsCalendar[]);
            public override string Title => "EarningsCalendar";
            public override string APIVersion => "v3";
            public override string RequestUrn => "historical/earning_calendar/" + Parameters.Symbol;
            protected override Period[] AllowedPeriods => new Period[]{Period.Variable};
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspEarningsCalendar)obj).date;
            }
        }

        /// <summary>
        /// Earnings surprises for the requested symbol; Variable period only, so no period
        /// parameter is sent.
        /// </summary>
        class TaskEarningsSurprises : HistoricalFundamentalTask
        {
            public override string Title => "EarningsSurprises";

            public override byte FundamentalType => 40;

            public override string APIVersion => "v3";

            public override string RequestUrn => "earnings-surpises/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspEarningsSurprise[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Variable
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspEarningsSurprise)obj).date;
            }
        }

        /// <summary>
        /// Economic calendar over the date range, sent as from and to in the same format as the
        /// other calendar tasks.
        /// </summary>
        class TaskEconomicCalendar : HistoricalFundamentalTask
        {
            public override byte FundamentalType => 57;

            public override string Title => "EconomicCalendar";

            public override string APIVersion => "v3";

            public override string RequestUrn => "economic_calendar";

            protected override void OnAddRequestParameters(NameValueCollection parameters)
            {
                parameters.Add("from", $"{Parameters.DateTime1:yyyy-MM-dd}");
                parameters.Add("to", $"{Parameters.DateTime2:yyyy-MM-dd}");
            }

            public override Type ResponseType => typeof(RspEconomicCalendar[]);

            protected override Period[] AllowedPeriods => new Period[] { Period.Variable };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspEconomicCalendar)obj).date;
            }

            /// <summary>
            /// Returns the record's country, so economic events are grouped by country wherever
            /// GetSymbol is used.
            /// </summary>
            public override string GetSymbol(object obj)
            {
                return ((RspEconomicCalendar)obj).country;
            }
        }

        /// <summary>
        /// Enterprise values for the symbol, annual or quarterly. Choosing Quarter adds
        /// period=quarter to the query and sets DataPeriod to 2.
        /// </summary>
        class TaskEnterpriseValues : HistoricalFundamentalTask
        {
            public override string Title => "EnterpriseValues";

            public override byte FundamentalType => 41;

            public override string APIVersion => "v3";

            public override string RequestUrn => "enterprise-values/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspEnterpriseValue[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual,
                Period.Quarter
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspEnterpriseValue)obj).date;
            }
        }

        /// <summary>
        /// Annual or quarterly financial growth figures for the symbol. It is written with full
        /// property bodies but behaves the same as the expression-bodied tasks.
        /// </summary>
        class TaskFinancialGrowth : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialGrowth";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 44;
                }
            }

            public override string APIVersion
            {
                get
                {
                    return "v3";
                }
            }

            public override string RequestUrn
            {
                get
                {
                    return "financial-growth/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType
            {
                get
                {
                    return typeof(RspFinancialGrowth[]);
                }
            }

            protected override Period[] AllowedPeriods
            {
                get
                {
                    return new Period[]
                    {
                Period.Annual,
                Period.Quarter
                    };
                }
            }

            /// <summary>
            /// The record's date field is the timestamp.
            /// </summary>
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialGrowth)obj).date;
            }
        }

        /// <summary>
        /// Financial ratios for the symbol, annual or quarterly, timestamped by each record's date.
        /// </summary>
        class TaskFinancialRatios : HistoricalFundamentalTask
        {
            public override string Title => "FinancialRatios";

            public override byte FundamentalType => 45;

            public override string APIVersion => "v3";

            public override string RequestUrn => "ratios/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspFinancialRatio[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual,
                Period.Quarter
            };
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialRatio)obj).date;
            }
        }

        /// <summary>
        /// As-reported balance sheet. The three as-reported tasks differ only in path, title, type
        /// code and record type, and each accepts Annual or Quarter.
        /// </summary>
        class TaskFinancialStatementsAsReportedBalanceSheet : HistoricalFundamentalTask
        {
            public override string Title => "FinancialStatements (as reported, balance sheet)";

            public override byte FundamentalType => 38;

            public override string APIVersion => "v3";

            public override string RequestUrn => "balance-sheet-statement-as-reported/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspFinancialStatementAsReportedBalanceSheet[]);

            protected override Period[] AllowedPeriods => new Period[] { Period.Annual, Period.Quarter };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementAsReportedBalanceSheet)obj).date;
            }
        }

        /// <summary>
        /// As-reported cash flow statement, annual or quarterly.
        /// </summary>
        class TaskFinancialStatementsAsReportedCashFlow : HistoricalFundamentalTask
        {
            public override string Title => "FinancialStatements (as reported, cash flow)";

            public override byte FundamentalType => 39;

            public override string APIVersion => "v3";

            public override string RequestUrn => "cash-flow-statement-as-reported/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspFinancialStatementAsReportedCashFlow[]);

            protected override Period[] AllowedPeriods => new Period[] { Period.Annual, Period.Quarter };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementAsReportedCashFlow)obj).date;
            }
        }

        /// <summary>
        /// As-reported income statement, annual or quarterly.
        /// </summary>
        class TaskFinancialStatementsAsReportedIncome : HistoricalFundamentalTask
        {
            public override string Title => "FinancialStatements (as reported, income)";

            public override byte FundamentalType => 37;

            public override string APIVersion => "v3";

            public override string RequestUrn => "income-statement-as-reported/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspFinancialStatementAsReportedIncome[]);

            protected override Period[] AllowedPeriods => new Period[] { Period.Annual, Period.Quarter };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementAsReportedIncome)obj).date;
            }
        }

        /// <summary>
        /// Standardized balance sheet, annual or quarterly. Unlike the as-reported tasks, it
        /// timestamps records by acceptedDate instead of date.
        /// </summary>
        class TaskFinancialStatementsBalanceSheet : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialStatements (balance sheet)";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 32;
                }
            }

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    return "balance-sheet-statement/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType => typeof(RspFinancialStatementBalanceSheet[]);

            protected override Period[] AllowedPeriods => new Period[]{ Period.Annual, Period.Quarter };

            /// <summary>
            /// acceptedDate is used here, as in the cash flow and income statement tasks below.
            /// </summary>
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementBalanceSheet)obj).acceptedDate;
            }
        }

        /// <summary>
        /// Standardized cash flow statement, annual or quarterly, timestamped by acceptedDate.
        /// </summary>
        class TaskFinancialStatementsCashFlow : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialStatements (cash flow)";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 33;
                }
            }

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    return "cash-flow-statement/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType => typeof(RspFinancialStatementCashFlow[]);

            protected override Period[] AllowedPeriods => new Period[] {Period.Annual, Period.Quarter };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementCashFlow)obj).acceptedDate;
            }
        }

        /// <summary>
        /// Growth of balance sheet items, annual only. Init rejects Quarter with
        /// UnsupportedPeriodException, and Annual sets DataPeriod to 1.
        /// </summary>
        class TaskFinancialStatementsGrowthBalanceSheet : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialStatements (growth, balance sheet)";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 35;
                }
            }

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    return "balance-sheet-statement-growth/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType => typeof(RspFinancialStatementGrowthBalanceSheet[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementGrowthBalanceSheet)obj).date;
            }
        }

        /// <summary>
        /// Growth of cash flow items, annual only, like the other growth statement tasks.
        /// </summary>
        class TaskFinancialStatementsGrowthCashFlow : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialStatements (growth, cash flow)";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 36;
                }
            }

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    return "cash-flow-statement-growth/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType => typeof(RspFinancialStatementGrowthCashFlow[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementGrowthCashFlow)obj).date;
            }
        }

        /// <summary>
        /// Growth of income statement items, annual only.
        /// </summary>
        class TaskFinancialStatementsGrowthIncome : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialStatements (growth, income)";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 34;
                }
            }

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    return "income-statement-growth/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType => typeof(RspFinancialStatementGrowthIncome[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementGrowthIncome)obj).date;
            }
        }

        /// <summary>
        /// Standardized income statement, annual or quarterly, timestamped by acceptedDate.
        /// </summary>
        class TaskFinancialStatementsIncome : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "FinancialStatements (income)";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 31;
                }
            }

            public override string APIVersion => "v3";

            public override string RequestUrn
            {
                get
                {
                    return "income-statement/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType => typeof(RspFinancialStatementIncome[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual,
                Period.Quarter
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspFinancialStatementIncome)obj).acceptedDate;
            }
        }

        /// <summary>
        /// Institutional holders of the symbol, Variable only. Records are timestamped by the date
        /// each holding was reported.
        /// </summary>
        class TaskInstitutionalHolders : HistoricalFundamentalTask
        {
            public override byte FundamentalType => 50;

            public override string Title => "InstitutionalHolders";

            public override string APIVersion => "v3";

            public override string RequestUrn => "institutional-holder/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspInstitutionalHolder[]);

            protected override Period[] AllowedPeriods => new Period[]{Period.Variable};

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspInstitutionalHolder)obj).dateReported;
            }
        }

    /// <summary>
    /// IPO calendar over the date range. Like the other calendar tasks, its path has no symbol, so
    /// each record supplies one.
    /// </summary>
    class TaskIPOCalendar : HistoricalFundamentalTask
    {
        public override byte FundamentalType => 54;

        public override string Title => "IPOCalendar";

        public override string APIVersion => "v3";
        public override string RequestUrn => "ipo_calendar";
        /// <summary>
        /// Same date-range query as the other calendar tasks. The base period parameter is not
        /// added because this override does not call it, and Variable would add none anyway.
        /// </summary>
        protected override void OnAddRequestParameters(NameValueCollection parameters)
        {
            parameters.Add("from", $"{Parameters.DateTime1:yyyy-MM-dd}");
            parameters.Add("to", $"{Parameters.DateTime2:yyyy-MM-dd}");
        }
        public override Type ResponseType => typeof(RspIPOCalendar[]);
        protected override Period[] AllowedPeriods => new Period[]{Period.Variable};
        public override DateTime? GetTimestamp(object obj)
        {
            return ((RspIPOCalendar)obj).date;
        }

        /// <summary>
        /// The symbol is read from each record instead of from the requested parameters.
        /// </summary>
        public override string GetSymbol(object obj)
        {
            return ((RspIPOCalendar)obj).symbol;
        }
    }

    /// <summary>
    /// Key metrics for the symbol, annual or quarterly.
    /// </summary>
    class TaskKeyMetrics : HistoricalFundamentalTask
        {
            public override string Title => "KeyMetrics";

            public override byte FundamentalType => 47;

            public override string APIVersion => "v3";

            public override string RequestUrn => "key-metrics/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspKeyMetrics[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Annual, Period.Quarter
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspKeyMetrics)obj).date;
            }
        }

        /// <summary>
        /// Market capitalization history, daily only. Init sets DataPeriod to 3 and rejects Annual,
        /// Quarter and Variable.
        /// </summary>
        class TaskMarketCapitalization : HistoricalFundamentalTask
        {
            public override string Title
            {
                get
                {
                    return "MarketCapitalization";
                }
            }

            public override byte FundamentalType
            {
                get
                {
                    return 42;
                }
            }

            public override string APIVersion
            {
                get
                {
                    return "v3";
                }
            }

            public override string RequestUrn
            {
                get
                {
                    return "historical-market-capitalization/" + Parameters.Symbol;
                }
            }

            public override Type ResponseType
            {
                get
                {
                    return typeof(RspMarketCapitalization[]);
                }
            }

            protected override Period[] AllowedPeriods
            {
                get
                {
                    return new Period[]
                    {
                Period.Daily
                    };
                }
            }
            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspMarketCapitalization)obj).date;
            }
        }

    /// <summary>
    /// Mutual fund holders of the symbol, Variable only, timestamped by the date each holding was
    /// reported.
    /// </summary>
    class TaskMutualFundHolders : HistoricalFundamentalTask
    {
        public override byte FundamentalType => 51;

        public override string Title => "MutualFundHolders";

        public override string APIVersion => "v3";

        public override string RequestUrn => "mutual-fund-holder/" + Parameters.Symbol;
        
        public override Type ResponseType => typeof(RspMutualFundHolder[]);
        protected override Period[] AllowedPeriods => new Period[]{Period.Variable};

        public override DateTime? GetTimestamp(object obj)
        {
            return ((RspMutualFundHolder)obj).dateReported;
        }
    }

    /// <summary>
    /// Rating history for the symbol, daily only, timestamped by each record's date.
    /// </summary>
    class TaskRating : HistoricalFundamentalTask
    {
            public override string Title => "Rating";

            public override byte FundamentalType => 46;

            public override string APIVersion => "v3";

            public override string RequestUrn => "historical-rating/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspRating[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Daily
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspRating)obj).date;
            }
        }

        /// <summary>
        /// Filings for the symbol, Variable only. Records are timestamped by acceptedDate rather
        /// than date.
        /// </summary>
        class TaskSECFilings : HistoricalFundamentalTask
        {
            public override string Title => "SECFilings";

            public override byte FundamentalType => 48;

            public override string APIVersion => "v3";

            public override string RequestUrn => "sec_filings/" + Parameters.Symbol;

            public override Type ResponseType => typeof(RspSECFiling[]);

            protected override Period[] AllowedPeriods => new Period[]
            {
                Period.Variable
            };

            public override DateTime? GetTimestamp(object obj)
            {
                return ((RspSECFiling)obj).acceptedDate;
            }
        }

    /// <summary>
    /// Stock split calendar over the date range, with the symbol taken from each record.
    /// </summary>
    class TaskStockSplitCalendar : HistoricalFundamentalTask
    {
        public override byte FundamentalType => 55;

        public override string Title => "StockSplitCalendar";

        public override string APIVersion => "v3";

        public override string RequestUrn => "stock_split_calendar";

        /// <summary>
        /// Sends only the from and to bounds, in the same year-month-day format as the other
        /// calendars.
        /// </summary>
        protected override void OnAddRequestParameters(NameValueCollection parameters)
        {
            parameters.Add("from", $"{Parameters.DateTime1:yyyy-MM-dd}");
            parameters.Add("to", $"{Parameters.DateTime2:yyyy-MM-dd}");
        }
        
        public override Type ResponseType => typeof(RspStockSplitCalendar[]);

        protected override Period[] AllowedPeriods => new Period[]{Period.Variable};

        public override DateTime? GetTimestamp(object obj)
        {
            return ((RspStockSplitCalendar)obj).date;
        }

        /// <summary>
        /// The request names no symbol, so each split reports the symbol stored in its own record.
        /// </summary>
        public override string GetSymbol(object obj)
        {
            return ((RspStockSplitCalendar)obj).symbol;
        }
    }
}
