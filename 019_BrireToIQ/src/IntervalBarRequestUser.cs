using System;
using System.ComponentModel;

namespace BrireTo.IQ
{
    /// <summary>
    /// Used when adding a pattern match request. Usually all you need to create a pattern
    /// match request is a valid symbol and a valid interval. You can also add a begin and
    /// end filter time to only watch for matches during those times.
    /// </summary>
    public class IntervalBarRequestUser
    {
        /// <summary>
        /// Gets or Sets the bar interval
        /// </summary>
        public int Interval
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the interval type. Valid values are: s or S for Seconds;
        /// v or V for TickBars; T or t for Trend bars; M or m for Minutes
        /// </summary>
        public char? IntervalType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets a time that the pattern matches have to occur after
        /// </summary>
        public TimeSpan? BeginFilterTime
        {
            get;
            set;
        }

        /// <summary>
        /// Exists only for XML, because the serializer cannot write a nullable TimeSpan; it is
        /// hidden from property editors.
        /// </summary>
        [Browsable(false)]
        public long BeginFilterTimeXml
        {
            get
            {
                // A null time is written as 0 ticks, for example so that an unset filter
                // round-trips as 0.
                if (BeginFilterTime.HasValue == false)
                    return 0;

                return BeginFilterTime.Value.Ticks;
            }
            set
            {
                // A value of 0 is never applied, so null is kept on load; a real midnight filter
                // (0 ticks) therefore also reads back as null.
                if (value != 0)
                    BeginFilterTime = TimeSpan.FromTicks(value);
            }
        }

        /// <summary>
        /// Gets or Sets a time that the pattern matches must stop occuring
        /// </summary>
        public TimeSpan? EndFilterTime
        {
            get;
            set;
        }

        [Browsable(false)]
        public long EndFilterTimeXml
        {
            get
            {
                if (EndFilterTime.HasValue == false)
                    return 0;

                return EndFilterTime.Value.Ticks;
            }

            set
            {
                // Same rule as the begin time: 0 ticks leaves EndFilterTime null, and midnight
                // cannot be restored from XML.
                if (value != 0)
                    EndFilterTime = TimeSpan.FromTicks(value);
            }
        }

        public override string ToString()
        {
            return String.Format("{0},{1},{2},{3}", this.Interval,
                    this.IntervalType, this.BeginFilterTime, this.EndFilterTime);
        }
    }
}
