using System;

namespace BrireTo.IQ
{
    class IntervalBarRequestProvider : IntervalBarRequestUser
    {
        public String Symbol
        {
            get;
            set;
        }

        public String RequestID
        {
            get;
            set;
        }

        public int InstrumentId
        {
            get;
            set;
        }

        public BarType BarType 
        { 
            get; 
            set; 
        }

        public IntervalBarRequestProvider(IntervalBarRequestUser requestUser)
        {
            // Each provider gets a fresh GUID, so two requests built from the same user request
            // still carry distinct ids.
            Guid newRequestID = Guid.NewGuid();

            this.RequestID = newRequestID.ToString();
            this.Interval = requestUser.Interval;
            this.IntervalType = requestUser.IntervalType;
            this.BeginFilterTime = requestUser.BeginFilterTime;
            this.EndFilterTime = requestUser.EndFilterTime;

            // A missing type falls back to seconds and any unrecognised letter, including m or M,
            // falls back to minutes, so BarType is always set.
            if (IntervalType == null || IntervalType == 's' || IntervalType == 'S')
                BarType = BarType.SECOND;
            else if (IntervalType == 'v' || IntervalType == 'V')
                BarType = BarType.TICKBAR;
            else if (IntervalType == 't' || IntervalType == 'T')
                BarType = BarType.TREND;
            else
                BarType = BarType.MINUTE;
        }

        /// <summary>
        /// Used to match RQHistory Response
        /// </summary>
        public override string ToString()
        {
            // The order is symbol, interval, type, begin, end, id; it must keep matching how
            // history responses are compared.
            return String.Format("{0},{1},{2},{3},{4},{5}", this.Symbol, this.Interval, this.IntervalType, this.BeginFilterTime
                , this.EndFilterTime, this.RequestID);
        }

        /// <summary>
        /// Used to make a subscription request.
        /// </summary>
        public String ToSubscribeCommand()
        {
            // [0] = BW
            // [1] = Ticker
            // [2] = interval in seconds
            // [3] = period start in #### format (field is optional) It's HHMM!
            // [4] = period end in #### format (field is optional)
            // [5] = number of days (acceptable values are in range 0 - 30; if no value is specified, the default value is 30 will be taken)
            // [6] = filter start integer: hhmmss
            // [7] = filter end integer: hhmmss
            // [8] = request ID
            // [9] = interval type
            // [10] = pattern
            // [11] = this is IQFeed 5 param. Smallest block of live data to be sent at one time, measured by the minimum interval. 
            //						For example, BF,@ESM13,  300,,,,,,,,,,10 specifies a 5 minute bar (300 seconds) block consisting of 
            //						10 bars ... in other words send a 50 minut block of 5 minute bars. If this field is not specified, a default block of 10 bars will be used. You normally won't specify this value. Ever in fact.
            // It's actually a LOT more complex than this as it's not HHMM but just any number on of digits.
            // 
            // date range format MMDDYYYY MMDDYYYY. If specified date range overrides period start/end if starting date is less than X days away from now.
            // ex: BW,@ESH13,3600,0930,1600,30,120000,150000,92833_2,,,AllMarket,O,V,v,50<CR><LF>
            return String.Format("BW,{0},{1},,,1,{2:hhmmss},{3:hhmmss},{4},{5},,,\r\n",
                                    this.Symbol, this.Interval, this.BeginFilterTime, this.EndFilterTime, this.RequestID, this.IntervalType);
        }

        /// <summary>
        /// Used to make a unsubscribe request. 
        /// </summary>
        public String ToUnsubscribeCommand()
        {
            // Unsubscribes by symbol and the same request id that the subscribe sent, so RequestID
            // must stay unchanged between the two calls.
            return String.Format("BR,{0},{1},\r\n", this.Symbol, this.RequestID);
        }

    }
}
