/*
 * Defines the numeric codes the framework uses for provider and request states, orders,
 * executions, instruments, market and account data, modes and user types. It also holds
 * byte-constant classes for news, snapshot and fundamental types, and integer keys for fundamental
 * fields. Most enums give one value several names so that every spelling in use maps to the same
 * number, and comparing, switching and storing all work on that number. TypeNames turns the byte
 * constants of a class into a value-to-name dictionary for the GetTypeNames methods.
 */
using System;

namespace BrireTo
{
    // The parts spell some members differently; each spelling is an alias of one value.
    // Enums stored by OdbcOrderServer are byte-based, as it unboxes them to byte.
    // A value's name (ToString) is found, under Mono, by a binary search over the values in
    // ascending order: the names of a value stand together, values ascending, and the name to
    // show stands where that search lands, which is not always first (EnumNameTests).

    public enum ProviderStatus : byte
    {
        /// <summary>
        /// A member may take a later member as its value and the compiler resolves it, so
        /// DISCONNECTED, LoggedOut and CONNECTING_FAILED all equal 0 and compare equal to
        /// Disconnected.
        /// </summary>
        DISCONNECTED = Disconnected,
        LoggedOut = Disconnected,
        Disconnected = 0,
        CONNECTING_FAILED = Disconnected,

        CONNECTING = Connecting,
        LoggingIn = Connecting,
        Connecting = 1,

        /// <summary>
        /// Because aliases share a value, a switch may hold only one case label per value: case
        /// Connected and case Active together do not compile.
        /// </summary>
        CONNECTED = Connected,
        LoggedIn = Connected,
        Active = Connected,
        Connected = 2,

        DISCONNECTING = Disconnecting,
        Disconnecting = 3,
        LoggingOut = Disconnecting,
    }

    public enum RequestResult : byte
    {
        /// <summary>
        /// Every outcome that is neither success nor a cancel folds into Rejected (2), so this
        /// value alone does not tell a server error from an invalid request.
        /// </summary>
        Success = Completed,
        Succeeded = Completed,
        Successful = Completed,
        Completed = 0,
        Ok = Completed,
        OK = Completed,
        NormalCompletion = Completed,

        Canceled = Cancelled,
        Cancelled = 1,

        Failed = Rejected,
        Failure = Rejected,
        Fail = Rejected,
        FAILED = Rejected,
        Rejected = 2,
        Error = Rejected,
        Negative = Rejected,
        InvalidRequest = Rejected,
        ServerError = Rejected,
    }

    /// <summary>
    /// Ids of the providers the program names.
    /// </summary>
    public enum ProviderId
    {
        /// <summary>
        /// Not byte-based like the others, so a boxed value of it cannot be unboxed to byte.
        /// </summary>
        Brireto = 47,
    }

    public enum OrderSide : byte
    {
        /// <summary>
        /// A byte-based enum holds values from 0 to 255; a member above 255 would not compile.
        /// </summary>
        Buy = 0,
        Sell = 1,
    }

    public enum OrderType : byte
    {
        Market = 0,
        Limit = 1,
        Stop = 2,
        StopLimit = 3,
        /// <summary>
        /// Close is MarketOnClose (4), not a separate order type.
        /// </summary>
        Close = MarketOnClose,
        MarketOnClose = 4,
        MarketWithLeftOverAsLimit = 5,
        Peg = Pegged,
        Pegged = 6,
        TrailingStop = 7,
        AtTheLowBid = 8,
        AtTheHigherOffer = 9,
    }

    public enum TimeInForce : byte
    {
        Day = 0,
        GoodTillCancel = 1,
        /// <summary>
        /// GTC and Gtc both equal GoodTillCancel (1), and Enum.Parse with ignoreCase gives 1 for
        /// any of these spellings.
        /// </summary>
        GTC = GoodTillCancel,
        Gtc = GoodTillCancel,
        AtTheOpening = 2,
        IOC = ImmediateOrCancel,
        Ioc = ImmediateOrCancel,
        ImmediateOrCancel = 3,
        FOK = FillOrKill,
        Fok = FillOrKill,
        FillOrKill = 4,
        GTD = GoodTillDate,
        GoodTillDate = 5,
        Gtd = GoodTillDate,
        AtClose = AtTheClose,
        AtTheClose = 6,
        GoodTillTime = 7,
        Gtt = GoodTillTime,
        GoodClose = 8,
        Po = 9,
        /// <summary>
        /// Unknow (10) is the highest value. Changing an existing number would change what an
        /// already stored value reads back as.
        /// </summary>
        Unknow = 10,
    }

    public enum OrderStatus : byte
    {
        PendingNew = 0,
        New = 1,
        Accepted = New,
        PartiallyFilled = 2,
        PartialFilled = PartiallyFilled,
        Filled = 3,
        PendingCancel = 4,
        Cancelled = 5,
        Canceled = Cancelled,
        Expired = 6,
        PendingReplace = 7,
        Replaced = 8,
        Rejected = 9,
        Unknow = 10,

        // the order states the stream server reports (StreamOrderInfo)
        Pending = PendingNew,
        /// <summary>
        /// These stream-server states reuse the base numbers where they match, so Sent reads as New
        /// (1) and Executed as Filled (3). States with no match take 11 to 16.
        /// </summary>
        Sent = New,
        PartialExecution = PartiallyFilled,
        Executed = Filled,
        ApplicationAssigned = 11,
        Assigning = 12,
        OnHold = 13,
        OpenPending = 14,
        PartialAndCancelled = 15,
        ClosePending = 16,
    }

    /// <summary>
    /// What a sell or a buy does beyond its side.
    /// </summary>
    public enum SubSide : byte
    {
        /// <summary>
        /// Undefined is 0, the default, so an order with no sub-side set reads as Undefined.
        /// </summary>
        Undefined = 0,
        SellShort = 1,
        SellShortExempt = 2,
        BuyToCover = 3,
    }

    public enum ExecType : byte
    {
        ExecNew = New,
        New = 0,
        PendingNew = 1,
        Trade = 2,
        /// <summary>
        /// Fill and Trade are both 2, so ExecType.Fill == ExecType.Trade is true.
        /// </summary>
        Fill = Trade,
        PendingCancel = 3,
        Canceled = Cancelled,
        Cancelled = 4,
        PendingReplace = 5,
        Replaced = 6,
        ExecReplace = Replaced,
        Rejected = 7,
        ExecRejected = Rejected,
        /// <summary>
        /// Five names map to CancelReject (8), and five more to ReplaceReject (9).
        /// </summary>
        CancelRejected = CancelReject,
        Cancel_Rejected = CancelReject,
        CancelReject = 8,
        ExecCancelReject = CancelReject,
        OrderCancelReject = CancelReject,
        ReplaceRejected = ReplaceReject,
        ReplaceReject = 9,
        Replace_Rejected = ReplaceReject,
        ExecReplaceReject = ReplaceReject,
        OrderReplaceReject = ReplaceReject,
        Expired = 10,
        ExpiredExecType = Expired,
        OrderStatus = 11,
        CancelStatus = 12,
        PartialCancelled = 13,
        Restated = 14,
        Undefined = 15,
        /// <summary>
        /// Unknown is Undefined (15), the last value.
        /// </summary>
        Unknown = Undefined,
    }

    public enum ExecutionCommandType : byte
    {
        /// <summary>
        /// Every command is one of three values: 0 sends, 1 cancels and 2 replaces.
        /// </summary>
        NewOrder = Send,
        NewOrderSingle = Send,
        OrderNew = Send,
        Send = 0,
        OrderSend = Send,
        SendOrder = Send,
        Order = Send,
        Regular = Send,

        Cancel = 1,
        CancelOrder = Cancel,
        OrderCancel = Cancel,
        CancelOrderRequest = Cancel,

        ReplaceOrder = Replace,
        Replace = 2,
        OrderReplace = Replace,
        OrderModify = Replace,
        ChangeOrder = Replace,
        ReplaceOrderRequest = Replace,
    }

    public enum InstrumentType : byte
    {
        // the upper-case names are the stream server's instrument types
        CommonStock = Stock,
        Equity = Stock,
        Stock = 0,
        EQUITY = Stock,
        FUTURE = Future,
        Future = 1,
        Option = 2,
        OPTION = Option,
        FutureOption = 3,
        FixedIncome = Bond,
        FixedInc = Bond,
        FIXEDINCOME = Bond,
        Bond = 4,
        /// <summary>
        /// Currency is FX (5) while CURRENCY is Cash (15), so the two spellings give different
        /// values and parsing must keep case.
        /// </summary>
        Currency = FX,
        CurrencyForex = FX,
        CurrencySpot = FX,
        CurrencyPair = FX,
        FXSpot = FX,
        FX = 5,
        Spot = FX,
        FOREX = FX,
        Index = 6,
        INDEX = Index,
        ETF = 7,
        COMBO = MultiLeg,
        MultiLeg = 8,
        /// <summary>
        /// Spread and COMBO both mean MultiLeg (8), while COMPOSITE means Synthetic (9).
        /// </summary>
        Spread = MultiLeg,
        COMPOSITE = Synthetic,
        Synthetic = 9,
        Commodity = 10,
        COMMODITY = Commodity,
        CFD = 11,
        Crypto = 12,
        CryptoCurrency = Crypto,
        Fund = 13,
        MutualFund = Fund,
        Forward = 14,
        CURRENCY = Cash,
        Cash = 15,
        Country = 16,
        Other = 17,
        Digital = 18,
        FUTUREROLL = FutureRoll,
        FutureRoll = 19,
        SINGLEFUTURE = SingleFuture,
        SingleFuture = 20,
        Warrant = 21,
        WARRANT = Warrant,
        InflationLinked = 22,
        INFLATIONLINKED = InflationLinked,
        Zero = 23,
        ZERO = Zero,
    }

    public enum PutCall : byte
    {
        Put = 0,
        Call = 1,
    }

    public enum PositionSide : byte
    {
        Long = 0,
        Short = 1,
    }

    public enum Level2Side : byte
    {
        Bid = 0,
        /// <summary>
        /// Buy is the same side as Bid (0), and Sell and Offer are the same as Ask (1).
        /// </summary>
        Buy = Bid,
        Ask = 1,
        Offer = Ask,
        Sell = Ask,
    }

    public enum Level2UpdateAction : byte
    {
        Insert = New,
        New = 0,
        Change = 1,
        Update = Change,
        Delete = 2,
        Remove = Delete,
        Reset = 3,
        DeleteThru = 4,
        DeleteFrom = 5,
        ChangeBestPrice = 6,
    }

    public enum BarType : byte
    {
        Time1Min = Time,
        /// <summary>
        /// No member is 0, so default(BarType) has no name and ToString gives "0". Time1Min and
        /// Minute are only other names for Time.
        /// </summary>
        Time = 1,
        Minute = Time,
        Tick = 2,
        Volume = 3,
        Range = 4,
        Session = 5,
    }

    public enum BarInput : byte
    {
        Trade = 0,
        Bid = 1,
        Ask = 2,
        Middle = 3,
        Tick = 4,
        BarData = 5,
    }

    public enum MarketDataType : byte
    {
        Trade = 0,
        Quote = 1,
        Bar = 2,
    }

    // The values are the data type numbers 010 switches on (Bar 6, Fundamental 22, News 23, Snapshot 36).
    public enum HistoricalDataType : byte
    {
        Trade = 4,
        Quote = 5,
        Bar = 6,
        Fundamental = 22,
        News = 23,
        Snapshot = 36,
    }

    public enum AccountDataType : byte
    {
        AccountValue = 0,
        Account = AccountValue,
        AccountPosition = 1,
        Position = AccountPosition,
        Order = AccountOrder,
        AccountOrder = 2,
        Cash = 3,
        State = 4,
        Currency = 5,
        FieldList = 6,
        Reset = 7,
    }

    public enum ProviderErrorType : byte
    {
        Error = 0,
        Warning = 1,
        Message = 2,
        System = 3,
        ApplicationError = 4,
        DataProvider = 5,
        Subscription = 6,
    }

    public enum FrameworkMode : byte
    {
        /// <summary>
        /// Live, Online and REALTIME all read as Normal (0); only Simulation differs.
        /// </summary>
        Live = Normal,
        Online = Normal,
        Normal = 0,
        REALTIME = Normal,
        Simulation = 1,
    }

    public enum StrategyMode : byte
    {
        Real = 0,
        BackTesting = 1,
        Optimization = 2,
        Trade = 3,
    }

    public enum ClockMode : byte
    {
        Realtime = 0,
        Simulation = 1,
    }

    public enum EventManagerStatus : byte
    {
        Stopped = 0,
        /// <summary>
        /// NoErrors equals Running (1), so a status of NoErrors tests as Running.
        /// </summary>
        NoErrors = Running,
        Running = 1,
        Paused = 2,
        Stopping = 3,
    }

    /// <summary>
    /// Account transaction types; Withdraw and Withdrawal name one value.
    /// </summary>
    public enum TxType : byte
    {
        Deposit = 0,
        Withdrawal = Withdraw,
        Withdraw = 1,
        Fee = 2,
        Transfer = 3,
    }

    public enum UserType : byte
    {
        Standard = 0,
        Fiat = 1,
        FiatWallet = 2,
        Crypto = 3,
        CryptoWallet = 4,
        Yield = 5,
        Card = 6,
        Margin = 7,
        IM = 8,
        Investment = 9,
    }

    [Flags]
    public enum GetUserOptions
    {
        /// <summary>
        /// The flags combine with |: IncludeAccessGroups | IncludeRoles is 3, and None (0) asks for
        /// neither.
        /// </summary>
        None = 0,
        IncludeAccessGroups = 1,
        IncludeRoles = 2,
    }

    public static class NewsType
    {
        /// <summary>
        /// A plain byte constant rather than an enum member; GENERAL (0) is the only news type
        /// named.
        /// </summary>
        public const byte GENERAL = 0;
    }

    public static class SnapshotType
    {
        public const byte Market = 0;

        /// <summary>
        /// Builds a new dictionary by reflection on every call; for SnapshotType it holds only 0
        /// for Market.
        /// </summary>
        public static System.Collections.Generic.Dictionary<byte, string> GetTypeNames()
        {
            return TypeNames.Get(typeof(SnapshotType));
        }
    }

    public static class FundamentalType
    {
        public const byte Indicator = 0;
        public const byte IndicatorWB = 1;
        public const byte Comtrade = 2;
        public const byte Fed = 3;
        public const byte Rating = 4;
        public const byte Event = 5;
        public const byte Earning = 6;
        public const byte Financial = 7;

        /// <summary>
        /// For FundamentalType the dictionary maps 0 to Indicator and so on up to 7 for Financial.
        /// </summary>
        public static System.Collections.Generic.Dictionary<byte, string> GetTypeNames()
        {
            return TypeNames.Get(typeof(FundamentalType));
        }
    }

    /// <summary>
    /// Shared helper behind both GetTypeNames methods.
    /// </summary>
    internal static class TypeNames
    {
        /// <summary>
        /// Names of the byte constants of a static class, keyed by value.
        /// </summary>
        public static System.Collections.Generic.Dictionary<byte, string> Get(Type type)
        {
            var names = new System.Collections.Generic.Dictionary<byte, string>();
            // Only public static fields are read, so private constants are left out.
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                // IsLiteral keeps const fields and drops static readonly ones. The byte check
                // drops constants of other types, so the cast below always unboxes a byte.
                if (field.IsLiteral && field.FieldType == typeof(byte))
                    names[(byte)field.GetRawConstantValue()] = field.Name;
            }
            // If two constants share a value, the field read later overwrites the earlier name,
            // and the order in which GetFields returns fields is not fixed.
            return names;
        }
    }

    /// <summary>
    /// Field keys of a Fundamental (used as its indexer).
    /// </summary>
    public static class FundamentalDataField
    {
        /// <summary>
        /// Keys run from 1 to 44 with no gaps and none is 0, and the names stand in alphabetical
        /// order.
        /// </summary>
        public const int Actual = 1;
        public const int Adjustment = 2;
        public const int Agency = 3;
        public const int CalendarID = 4;
        public const int CalendarReference = 5;
        public const int Category = 6;
        public const int CategoryGroup = 7;
        public const int ComtradeType = 8;
        public const int Country = 9;
        public const int Country1 = 10;
        public const int Country2 = 11;
        public const int Currency = 12;
        public const int DateSpan = 13;
        public const int Description = 14;
        public const int EarningType = 15;
        public const int Event = 16;
        public const int FinancialSymbol = 17;
        public const int FiscalReference = 18;
        public const int FiscalTag = 19;
        public const int Forecast = 20;
        public const int HistoricalDataSymbol = 21;
        public const int Importance = 22;
        public const int IndicatorCreationDate = 23;
        public const int Interval = 24;
        public const int LastUpdate = 25;
        public const int OCategory = 26;
        public const int OCountry = 27;
        public const int Outlook = 28;
        public const int Popularity = 29;
        public const int Previous = 30;
        public const int Rating = 31;
        public const int Reference = 32;
        public const int ReportDate = 33;
        public const int Revised = 34;
        public const int Session = 35;
        public const int Source = 36;
        public const int Start = 37;
        public const int Symbol = 38;
        public const int TEForecast = 39;
        public const int Ticker = 40;
        public const int Title = 41;
        public const int URL = 42;
        public const int Unit = 43;
        public const int Value = 44;
    }
}
