/*
 * Adds a reporting period to a historical task. Init first stores the shared parameters and then
 * the period. It rejects any period missing from the subclass's AllowedPeriods with
 * UnsupportedPeriodException, and otherwise maps the period to the numeric DataPeriod code. Of the
 * periods, only Quarter adds a query parameter here.
 */
using System;
using System.Collections.Specialized;
using System.Linq;

namespace BrireTo.FIN
{
    abstract class HistoricalFundamentalTask : HistoricalDataTask
    {
        public Period Period { get; private set; }

        protected abstract Period[] AllowedPeriods { get; }

        public abstract byte FundamentalType { get; }

        public byte DataPeriod { get; private set; }

        protected override void OnAddRequestParameters(NameValueCollection parameters)
        {
            if (Period == Period.Quarter) parameters.Add("period", "quarter");
        }

        public void Init(HistoricalDataTaskParameters parameters, Period period)
        {
            Init(parameters);

            // The period is assigned before it is checked, so the exception built from this task
            // reports the rejected period.
            Period = period;

            if (!AllowedPeriods.Contains(Period))
            {
                throw new UnsupportedPeriodException(this);
            }

            switch (Period)
            {
                case Period.Annual:
                    DataPeriod = 1;
                    break;

                case Period.Quarter:
                    DataPeriod = 2;
                    break;

                case Period.Daily:
                    DataPeriod = 3;
                    break;

                case Period.Variable:
                    DataPeriod = 4;
                    break;

                default:
                    throw new UnsupportedPeriodException(this);
            }
        }
    }
}
