/*
 * Splits a duration in seconds into a whole count of the largest fitting calendar unit, paired
 * with the matching DevExpress DateTimeMeasureUnit. The constructor tests units from year down to
 * second, stores the truncated count in Size and the unit's length in seconds in Period. ToString
 * maps Period back to a unit name. Months count as 30 days and years as 365, and remainders are
 * dropped, so Duration can be less than the input.
 */
namespace BrireTo.Controls.PersistentChart
{
    #region Directives

    using System;
    using DevExpress.XtraCharts;

    #endregion

    /// <summary>
    /// An object to hold the Time Period
    /// </summary>
    internal class TimePeriod
    {
        /// <summary>
        /// Gets the size of the period
        /// </summary>
        public int Size
        {
            // Truncated count of units; stays 0 when the input is under one second.
            get;
            private set;
        }

        /// <summary>
        /// Gets the period in seconds
        /// </summary>
        public long Period
        {
            // One unit in seconds: 1, 60, 3600, 86400, 604800, 2592000 or 31536000, or 0 when no
            // unit was picked.
            get;
            private set;
        }

        /// <summary>
        /// Gets the duration in seconds
        /// </summary>
        public long Duration
        {
            get
            {
                // Built from the truncated Size, so 5400 s gives 1 hour and a Duration of 3600,
                // not 5400.
                return this.Size * this.Period;
            }
        }
        /// <summary>
        /// Gets the DateTimeMeasureUnit for the period
        /// </summary>
        public DateTimeMeasureUnit MeasureUnit
        {
            // Keeps the enum default when the input is under one second, since no branch sets it.
            get;
            private set;
        }

        /// <summary>
        /// Kept so ToString can fall back to the raw TimeSpan when Period matches no unit.
        /// </summary>
        private TimeSpan ts;

        /// <summary>
        /// Creates a new instance of a Time Period
        /// </summary>
        /// <param name="duration">The duration in seconds</param>
        public TimePeriod(long duration)
        {
            this.ts = System.TimeSpan.FromSeconds(duration);

            // The first threshold reached decides: 400 days gives Year with Size 1, while 364 days
            // gives Month with Size 12.
            if (this.ts.TotalDays >= 365)
            {
                this.Size = (int)Math.Truncate(ts.TotalDays / 365);
                this.Period = 365 * 24 * 3600;
                this.MeasureUnit = DateTimeMeasureUnit.Year;
            }

            else if (this.ts.TotalDays >= 30)
            {
                // 45 days gives Month with Size 1; the remaining 15 days are dropped.
                this.Size = (int)Math.Truncate(ts.TotalDays / 30);
                this.Period = 30 * 24 * 3600;
                this.MeasureUnit = DateTimeMeasureUnit.Month;
            }
            else
            {
                if (this.ts.TotalDays >= 7)
                {
                    this.Size = (int)Math.Truncate(this.ts.TotalDays / 7);
                    this.Period = 7 * 24 * 3600;
                    this.MeasureUnit = DateTimeMeasureUnit.Week;
                }
                else
                {
                    if (this.ts.TotalDays >= 1)
                    {
                        // Reached for 1 up to just under 7 days, so Size is 1 to 6.
                        this.Size = (int)Math.Truncate(this.ts.TotalDays);
                        this.Period = 24 * 3600;
                        this.MeasureUnit = DateTimeMeasureUnit.Day;
                    }
                    else
                    {
                        if (this.ts.TotalHours >= 1)
                        {
                            this.Size = (int)Math.Truncate(this.ts.TotalHours);
                            this.Period = 3600;
                            this.MeasureUnit = DateTimeMeasureUnit.Hour;
                        }
                        else
                        {
                            if (this.ts.TotalMinutes >= 1)
                            {
                                this.Size = (int)Math.Truncate(this.ts.TotalMinutes);
                                this.Period = 60;
                                this.MeasureUnit = DateTimeMeasureUnit.Minute;
                            }
                            else
                            {
                                // Input under one second, including zero or negative, sets
                                // nothing: Size and Period stay 0.
                                if (this.ts.TotalSeconds >= 1)
                                {
                                    this.Size = (int)Math.Truncate(this.ts.TotalSeconds);
                                    this.Period = 1;
                                    this.MeasureUnit = DateTimeMeasureUnit.Second;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the time period value as a string
        /// </summary>
        /// <returns>A string with the value of the time period</returns>
        public override string ToString()
        {
            string result = null;

            // Cases use the same products as the constructor, so every unit it picks has a name
            // here.
            switch (this.Period)
            {
                case 1:
                    result = "sec";
                    break;

                case 60:
                    result = "min";
                    break;

                case 3600:
                    result = "hour";
                    break;

                case 24 * 3600:
                    result = "day";
                    break;

                case 7 * 24 * 3600:
                    result = "week";
                    break;

                case 30 * 24 * 3600 :
                    result = "month";
                    break;

                case 365 * 24 * 3600:
                    result = "year";
                    break;

                default:
                    // Only hit when Period is 0; returns the TimeSpan text without a count, e.g.
                    // 0.5 s gives "00:00:00.5000000".
                    return this.ts.ToString();
            }

            // Plural only above 1: Size 3 with Period 604800 gives "3 weeks", Size 1 with Period
            // 86400 gives "1 day".
            if (this.Size > 1)
                result += "s";

            return string.Format("{0} {1}", this.Size, result);
        }
    }
}
