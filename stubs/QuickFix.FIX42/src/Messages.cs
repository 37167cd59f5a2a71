// Stands in for the typed FIX 4.2 and 4.3 messages of QuickFIX/n (no package serves them): the message and
// group classes, with the fields their callers use, that FIX42 and FIX43 (the same file, FIX43 defined) make.
using QuickFix.Fields;

#if FIX43
namespace QuickFix.FIX43
#else
namespace QuickFix.FIX42
#endif
{
    public class Logon : TypedMessage
    {
        public Logon() : base("A") { }
    }

    public class TradingSessionStatus : TypedMessage
    {
        public TradingSessionStatus() : base("h") { }
        public TradSesStatus TradSesStatus { get => this.Int(new TradSesStatus()); set => SetField(value); }
        public bool IsSetTradSesStatus() => IsSetField(Tags.TradSesStatus);
        public Text Text { get => this.Str(new Text()); set => SetField(value); }
        public bool IsSetText() => IsSetField(Tags.Text);
    }

    public class MarketDataRequest : TypedMessage
    {
        public MarketDataRequest() : base("V") { }
        public MDReqID MDReqID { get => this.Str(new MDReqID()); set => SetField(value); }
        public bool IsSetMDReqID() => IsSetField(Tags.MDReqID);
        public SubscriptionRequestType SubscriptionRequestType { get => this.Chr(new SubscriptionRequestType()); set => SetField(value); }
        public bool IsSetSubscriptionRequestType() => IsSetField(Tags.SubscriptionRequestType);
        public MarketDepth MarketDepth { get => this.Int(new MarketDepth()); set => SetField(value); }
        public bool IsSetMarketDepth() => IsSetField(Tags.MarketDepth);
        public MDUpdateType MDUpdateType { get => this.Int(new MDUpdateType()); set => SetField(value); }
        public bool IsSetMDUpdateType() => IsSetField(Tags.MDUpdateType);
        public AggregatedBook AggregatedBook { get => this.Bool(new AggregatedBook()); set => SetField(value); }
        public bool IsSetAggregatedBook() => IsSetField(Tags.AggregatedBook);

        public class NoMDEntryTypesGroup : Group
        {
            public NoMDEntryTypesGroup() : base(Tags.NoMDEntryTypes, Tags.MDEntryType, new[] { Tags.MDEntryType }) { }
            public override Group Clone() { var clone = new NoMDEntryTypesGroup(); clone.CopyStateFrom(this); return clone; }
            public MDEntryType MDEntryType { get => this.Chr(new MDEntryType()); set => SetField(value); }
            public bool IsSetMDEntryType() => IsSetField(Tags.MDEntryType);
        }

        public class NoRelatedSymGroup : Group
        {
            public NoRelatedSymGroup() : base(Tags.NoRelatedSym, Tags.Symbol, new[] { Tags.Symbol }) { }
            public override Group Clone() { var clone = new NoRelatedSymGroup(); clone.CopyStateFrom(this); return clone; }
            public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
            public bool IsSetSymbol() => IsSetField(Tags.Symbol);
#if FIX43
            public Product Product { get => this.Int(new Product()); set => SetField(value); }
            public bool IsSetProduct() => IsSetField(Tags.Product);
#endif
        }
    }

    public class MarketDataRequestReject : TypedMessage
    {
        public MarketDataRequestReject() : base("Y") { }
        public MDReqID MDReqID { get => this.Str(new MDReqID()); set => SetField(value); }
        public bool IsSetMDReqID() => IsSetField(Tags.MDReqID);
        public MDReqRejReason MDReqRejReason { get => this.Chr(new MDReqRejReason()); set => SetField(value); }
        public bool IsSetMDReqRejReason() => IsSetField(Tags.MDReqRejReason);
        public Text Text { get => this.Str(new Text()); set => SetField(value); }
        public bool IsSetText() => IsSetField(Tags.Text);
    }

    public class MarketDataSnapshotFullRefresh : TypedMessage
    {
        public MarketDataSnapshotFullRefresh() : base("W") { }
        public MDReqID MDReqID { get => this.Str(new MDReqID()); set => SetField(value); }
        public bool IsSetMDReqID() => IsSetField(Tags.MDReqID);
        public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
        public bool IsSetSymbol() => IsSetField(Tags.Symbol);
        public NoMDEntries NoMDEntries { get => this.Int(new NoMDEntries()); set => SetField(value); }
        public bool IsSetNoMDEntries() => IsSetField(Tags.NoMDEntries);

        public class NoMDEntriesGroup : Group
        {
            public NoMDEntriesGroup() : base(Tags.NoMDEntries, Tags.MDEntryType, new[] { Tags.MDEntryType, Tags.MDEntryPx, Tags.MDEntrySize, Tags.TickDirection, Tags.QuoteCondition, Tags.MDEntryID, Tags.MDEntryTime, Tags.MDEntryPositionNo }) { }
            public override Group Clone() { var clone = new NoMDEntriesGroup(); clone.CopyStateFrom(this); return clone; }
            public MDEntryType MDEntryType { get => this.Chr(new MDEntryType()); set => SetField(value); }
            public bool IsSetMDEntryType() => IsSetField(Tags.MDEntryType);
            public MDEntryPx MDEntryPx { get => this.Dec(new MDEntryPx()); set => SetField(value); }
            public bool IsSetMDEntryPx() => IsSetField(Tags.MDEntryPx);
            public MDEntrySize MDEntrySize { get => this.Dec(new MDEntrySize()); set => SetField(value); }
            public bool IsSetMDEntrySize() => IsSetField(Tags.MDEntrySize);
            public TickDirection TickDirection { get => this.Chr(new TickDirection()); set => SetField(value); }
            public bool IsSetTickDirection() => IsSetField(Tags.TickDirection);
            public QuoteCondition QuoteCondition { get => this.Str(new QuoteCondition()); set => SetField(value); }
            public bool IsSetQuoteCondition() => IsSetField(Tags.QuoteCondition);
            public MDEntryID MDEntryID { get => this.Str(new MDEntryID()); set => SetField(value); }
            public bool IsSetMDEntryID() => IsSetField(Tags.MDEntryID);
            public MDEntryTime MDEntryTime { get => this.Time(new MDEntryTime()); set => SetField(value); }
            public bool IsSetMDEntryTime() => IsSetField(Tags.MDEntryTime);
            public MDEntryPositionNo MDEntryPositionNo { get => this.Int(new MDEntryPositionNo()); set => SetField(value); }
            public bool IsSetMDEntryPositionNo() => IsSetField(Tags.MDEntryPositionNo);
        }
    }

    public class MarketDataIncrementalRefresh : TypedMessage
    {
        public MarketDataIncrementalRefresh() : base("X") { }
        public MDReqID MDReqID { get => this.Str(new MDReqID()); set => SetField(value); }
        public bool IsSetMDReqID() => IsSetField(Tags.MDReqID);
        public NoMDEntries NoMDEntries { get => this.Int(new NoMDEntries()); set => SetField(value); }
        public bool IsSetNoMDEntries() => IsSetField(Tags.NoMDEntries);

        public class NoMDEntriesGroup : Group
        {
            public NoMDEntriesGroup() : base(Tags.NoMDEntries, Tags.MDUpdateAction, new[] { Tags.MDUpdateAction, Tags.MDEntryType, Tags.MDEntryID, Tags.Symbol, Tags.MDEntryPx, Tags.MDEntrySize }) { }
            public override Group Clone() { var clone = new NoMDEntriesGroup(); clone.CopyStateFrom(this); return clone; }
            public MDUpdateAction MDUpdateAction { get => this.Chr(new MDUpdateAction()); set => SetField(value); }
            public bool IsSetMDUpdateAction() => IsSetField(Tags.MDUpdateAction);
            public MDEntryType MDEntryType { get => this.Chr(new MDEntryType()); set => SetField(value); }
            public bool IsSetMDEntryType() => IsSetField(Tags.MDEntryType);
            public MDEntryID MDEntryID { get => this.Str(new MDEntryID()); set => SetField(value); }
            public bool IsSetMDEntryID() => IsSetField(Tags.MDEntryID);
            public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
            public bool IsSetSymbol() => IsSetField(Tags.Symbol);
            public MDEntryPx MDEntryPx { get => this.Dec(new MDEntryPx()); set => SetField(value); }
            public bool IsSetMDEntryPx() => IsSetField(Tags.MDEntryPx);
            public MDEntrySize MDEntrySize { get => this.Dec(new MDEntrySize()); set => SetField(value); }
            public bool IsSetMDEntrySize() => IsSetField(Tags.MDEntrySize);
        }
    }

    public class NewOrderSingle : TypedMessage
    {
        public NewOrderSingle() : base("D") { }
        public ClOrdID ClOrdID { get => this.Str(new ClOrdID()); set => SetField(value); }
        public bool IsSetClOrdID() => IsSetField(Tags.ClOrdID);
#if !FIX43
        public ClientID ClientID { get => this.Str(new ClientID()); set => SetField(value); }
        public bool IsSetClientID() => IsSetField(Tags.ClientID);
#endif
        public Account Account { get => this.Str(new Account()); set => SetField(value); }
        public bool IsSetAccount() => IsSetField(Tags.Account);
        public HandlInst HandlInst { get => this.Chr(new HandlInst()); set => SetField(value); }
        public bool IsSetHandlInst() => IsSetField(Tags.HandlInst);
        public ExecInst ExecInst { get => this.Str(new ExecInst()); set => SetField(value); }
        public bool IsSetExecInst() => IsSetField(Tags.ExecInst);
        public MinQty MinQty { get => this.Dec(new MinQty()); set => SetField(value); }
        public bool IsSetMinQty() => IsSetField(Tags.MinQty);
        public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
        public bool IsSetSymbol() => IsSetField(Tags.Symbol);
#if FIX43
        public SecurityType SecurityType { get => this.Str(new SecurityType()); set => SetField(value); }
        public bool IsSetSecurityType() => IsSetField(Tags.SecurityType);
#endif
#if FIX43
        public Product Product { get => this.Int(new Product()); set => SetField(value); }
        public bool IsSetProduct() => IsSetField(Tags.Product);
#endif
        public Side Side { get => this.Chr(new Side()); set => SetField(value); }
        public bool IsSetSide() => IsSetField(Tags.Side);
        public TransactTime TransactTime { get => this.Time(new TransactTime()); set => SetField(value); }
        public bool IsSetTransactTime() => IsSetField(Tags.TransactTime);
        public OrderQty OrderQty { get => this.Dec(new OrderQty()); set => SetField(value); }
        public bool IsSetOrderQty() => IsSetField(Tags.OrderQty);
        public OrdType OrdType { get => this.Chr(new OrdType()); set => SetField(value); }
        public bool IsSetOrdType() => IsSetField(Tags.OrdType);
        public Price Price { get => this.Dec(new Price()); set => SetField(value); }
        public bool IsSetPrice() => IsSetField(Tags.Price);
        public StopPx StopPx { get => this.Dec(new StopPx()); set => SetField(value); }
        public bool IsSetStopPx() => IsSetField(Tags.StopPx);
        public Currency Currency { get => this.Str(new Currency()); set => SetField(value); }
        public bool IsSetCurrency() => IsSetField(Tags.Currency);
        public TimeInForce TimeInForce { get => this.Chr(new TimeInForce()); set => SetField(value); }
        public bool IsSetTimeInForce() => IsSetField(Tags.TimeInForce);
        public ExpireTime ExpireTime { get => this.Time(new ExpireTime()); set => SetField(value); }
        public bool IsSetExpireTime() => IsSetField(Tags.ExpireTime);
        public PegDifference PegDifference { get => this.Dec(new PegDifference()); set => SetField(value); }
        public bool IsSetPegDifference() => IsSetField(Tags.PegDifference);
    }

    public class OrderCancelRequest : TypedMessage
    {
        public OrderCancelRequest() : base("F") { }
        public OrigClOrdID OrigClOrdID { get => this.Str(new OrigClOrdID()); set => SetField(value); }
        public bool IsSetOrigClOrdID() => IsSetField(Tags.OrigClOrdID);
        public ClOrdID ClOrdID { get => this.Str(new ClOrdID()); set => SetField(value); }
        public bool IsSetClOrdID() => IsSetField(Tags.ClOrdID);
        public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
        public bool IsSetSymbol() => IsSetField(Tags.Symbol);
#if FIX43
        public Product Product { get => this.Int(new Product()); set => SetField(value); }
        public bool IsSetProduct() => IsSetField(Tags.Product);
#endif
        public Side Side { get => this.Chr(new Side()); set => SetField(value); }
        public bool IsSetSide() => IsSetField(Tags.Side);
        public TransactTime TransactTime { get => this.Time(new TransactTime()); set => SetField(value); }
        public bool IsSetTransactTime() => IsSetField(Tags.TransactTime);
    }

    public class OrderCancelReplaceRequest : TypedMessage
    {
        public OrderCancelReplaceRequest() : base("G") { }
        public OrigClOrdID OrigClOrdID { get => this.Str(new OrigClOrdID()); set => SetField(value); }
        public bool IsSetOrigClOrdID() => IsSetField(Tags.OrigClOrdID);
        public ClOrdID ClOrdID { get => this.Str(new ClOrdID()); set => SetField(value); }
        public bool IsSetClOrdID() => IsSetField(Tags.ClOrdID);
        public HandlInst HandlInst { get => this.Chr(new HandlInst()); set => SetField(value); }
        public bool IsSetHandlInst() => IsSetField(Tags.HandlInst);
        public ExecInst ExecInst { get => this.Str(new ExecInst()); set => SetField(value); }
        public bool IsSetExecInst() => IsSetField(Tags.ExecInst);
        public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
        public bool IsSetSymbol() => IsSetField(Tags.Symbol);
#if FIX43
        public Product Product { get => this.Int(new Product()); set => SetField(value); }
        public bool IsSetProduct() => IsSetField(Tags.Product);
#endif
        public Side Side { get => this.Chr(new Side()); set => SetField(value); }
        public bool IsSetSide() => IsSetField(Tags.Side);
        public TransactTime TransactTime { get => this.Time(new TransactTime()); set => SetField(value); }
        public bool IsSetTransactTime() => IsSetField(Tags.TransactTime);
        public OrderQty OrderQty { get => this.Dec(new OrderQty()); set => SetField(value); }
        public bool IsSetOrderQty() => IsSetField(Tags.OrderQty);
        public OrdType OrdType { get => this.Chr(new OrdType()); set => SetField(value); }
        public bool IsSetOrdType() => IsSetField(Tags.OrdType);
        public Price Price { get => this.Dec(new Price()); set => SetField(value); }
        public bool IsSetPrice() => IsSetField(Tags.Price);
        public StopPx StopPx { get => this.Dec(new StopPx()); set => SetField(value); }
        public bool IsSetStopPx() => IsSetField(Tags.StopPx);
        public Currency Currency { get => this.Str(new Currency()); set => SetField(value); }
        public bool IsSetCurrency() => IsSetField(Tags.Currency);
        public TimeInForce TimeInForce { get => this.Chr(new TimeInForce()); set => SetField(value); }
        public bool IsSetTimeInForce() => IsSetField(Tags.TimeInForce);
        public ExpireTime ExpireTime { get => this.Time(new ExpireTime()); set => SetField(value); }
        public bool IsSetExpireTime() => IsSetField(Tags.ExpireTime);
    }

    public class ExecutionReport : TypedMessage
    {
        public ExecutionReport() : base("8") { }
        public OrderID OrderID { get => this.Str(new OrderID()); set => SetField(value); }
        public bool IsSetOrderID() => IsSetField(Tags.OrderID);
        public ClOrdID ClOrdID { get => this.Str(new ClOrdID()); set => SetField(value); }
        public bool IsSetClOrdID() => IsSetField(Tags.ClOrdID);
        public OrigClOrdID OrigClOrdID { get => this.Str(new OrigClOrdID()); set => SetField(value); }
        public bool IsSetOrigClOrdID() => IsSetField(Tags.OrigClOrdID);
        public ExecID ExecID { get => this.Str(new ExecID()); set => SetField(value); }
        public bool IsSetExecID() => IsSetField(Tags.ExecID);
        public ExecType ExecType { get => this.Chr(new ExecType()); set => SetField(value); }
        public bool IsSetExecType() => IsSetField(Tags.ExecType);
        public OrdStatus OrdStatus { get => this.Chr(new OrdStatus()); set => SetField(value); }
        public bool IsSetOrdStatus() => IsSetField(Tags.OrdStatus);
        public Symbol Symbol { get => this.Str(new Symbol()); set => SetField(value); }
        public bool IsSetSymbol() => IsSetField(Tags.Symbol);
        public Side Side { get => this.Chr(new Side()); set => SetField(value); }
        public bool IsSetSide() => IsSetField(Tags.Side);
        public OrderQty OrderQty { get => this.Dec(new OrderQty()); set => SetField(value); }
        public bool IsSetOrderQty() => IsSetField(Tags.OrderQty);
        public OrdType OrdType { get => this.Chr(new OrdType()); set => SetField(value); }
        public bool IsSetOrdType() => IsSetField(Tags.OrdType);
        public Price Price { get => this.Dec(new Price()); set => SetField(value); }
        public bool IsSetPrice() => IsSetField(Tags.Price);
        public StopPx StopPx { get => this.Dec(new StopPx()); set => SetField(value); }
        public bool IsSetStopPx() => IsSetField(Tags.StopPx);
        public TimeInForce TimeInForce { get => this.Chr(new TimeInForce()); set => SetField(value); }
        public bool IsSetTimeInForce() => IsSetField(Tags.TimeInForce);
#if !FIX43
        public LastShares LastShares { get => this.Dec(new LastShares()); set => SetField(value); }
        public bool IsSetLastShares() => IsSetField(Tags.LastShares);
#endif
#if FIX43
        public LastQty LastQty { get => this.Dec(new LastQty()); set => SetField(value); }
        public bool IsSetLastQty() => IsSetField(Tags.LastQty);
#endif
        public LastPx LastPx { get => this.Dec(new LastPx()); set => SetField(value); }
        public bool IsSetLastPx() => IsSetField(Tags.LastPx);
        public LeavesQty LeavesQty { get => this.Dec(new LeavesQty()); set => SetField(value); }
        public bool IsSetLeavesQty() => IsSetField(Tags.LeavesQty);
        public CumQty CumQty { get => this.Dec(new CumQty()); set => SetField(value); }
        public bool IsSetCumQty() => IsSetField(Tags.CumQty);
        public AvgPx AvgPx { get => this.Dec(new AvgPx()); set => SetField(value); }
        public bool IsSetAvgPx() => IsSetField(Tags.AvgPx);
        public Text Text { get => this.Str(new Text()); set => SetField(value); }
        public bool IsSetText() => IsSetField(Tags.Text);
    }

    public class OrderCancelReject : TypedMessage
    {
        public OrderCancelReject() : base("9") { }
        public OrderID OrderID { get => this.Str(new OrderID()); set => SetField(value); }
        public bool IsSetOrderID() => IsSetField(Tags.OrderID);
        public ClOrdID ClOrdID { get => this.Str(new ClOrdID()); set => SetField(value); }
        public bool IsSetClOrdID() => IsSetField(Tags.ClOrdID);
        public OrigClOrdID OrigClOrdID { get => this.Str(new OrigClOrdID()); set => SetField(value); }
        public bool IsSetOrigClOrdID() => IsSetField(Tags.OrigClOrdID);
        public OrdStatus OrdStatus { get => this.Chr(new OrdStatus()); set => SetField(value); }
        public bool IsSetOrdStatus() => IsSetField(Tags.OrdStatus);
        public CxlRejResponseTo CxlRejResponseTo { get => this.Chr(new CxlRejResponseTo()); set => SetField(value); }
        public bool IsSetCxlRejResponseTo() => IsSetField(Tags.CxlRejResponseTo);
        public Text Text { get => this.Str(new Text()); set => SetField(value); }
        public bool IsSetText() => IsSetField(Tags.Text);
    }
}
