/*
 * Connects the shared FIX taker pipeline to a venue that sends book data as mass quotes and needs
 * credentials on logon. Outgoing logons get a username and password from the session info, and
 * market data requests lose two tags. Each quote set becomes MqEntry items that go to the record's
 * tracker. Order commands are checked and then built as FIX 4.4 messages. Quantities are divided
 * by an instrument multiplier on the way out and multiplied back when execution reports are
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo;
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.FIXBaseProviders.Process;
using QuickFix;
using QuickFix.Fields;
using MassQuote = QuickFix.FIX44.MassQuote;
using MarketDataRequest = QuickFix.FIX44.MarketDataRequest;

namespace BrireTo.PXM
{
  public class PrimeXMApplication : FixTakerApplication
  {
    protected override void OnOutLogon(Message message, IBaseSessionInfo sessionInfo)
    {
      base.OnOutLogon(message, sessionInfo);

      // The cast requires the session info to be PrimeXMSessionInfo; any other type throws
      // InvalidCastException here.
      var pSessionInfo = (PrimeXMSessionInfo) sessionInfo;
      message.SetField(new Username(pSessionInfo.Username));
      message.SetField(new Password(pSessionInfo.Password));
    }

    protected override Message GetMarketDataRequest(MdRecord mdRecord)
    {
      var message = base.GetMarketDataRequest(mdRecord);
      message?.RemoveField(Tags.MDUpdateType);
      message?.RemoveField(Tags.AggregatedBook);

      return message;
    }

    protected override char[] GetMDEntryTypes(MdRecord mdRecord)
    {
      return new char[] { };
    }

    protected override TakerMdRecord GetMdRecord(Instrument instrument, SessionID sessionId)
    {
      return new PrimeMdRecord(base.GetMdRecord(instrument, sessionId), Provider.Id);
    }

    protected override Event[] OnMarketDataSnapshotFullRefresh(QuickFix.Message message,
      SessionID sessionId)
    {
      // Full-refresh snapshots yield no events here; book changes arrive through ParseQuoteSet.
      return null;
    }

    protected override void ParseQuoteSet(QuickFix.Group quoteSetsGroup,
      TakerMdRecord mdRecord, DateTime time)
    {
      var qtyMult = GetQtyMult(mdRecord.Instrument);

      var entries = new List<MqEntry>();
      // QuickFix groups are 1-based, so the loop runs from 1 to the entry count inclusive.
      int n = quoteSetsGroup.GetInt(Tags.NoQuoteEntries);
      for (int i = 1; i <= n; i++)
      {
        var quoteEntriesGroup = new MassQuote.NoQuoteSetsGroup.NoQuoteEntriesGroup();
        quoteSetsGroup.GetGroup(i, quoteEntriesGroup);

        var id = quoteEntriesGroup.QuoteEntryID.Obj;
        // Size -1 passes through unscaled because the tracker treats it as a removal. Other sizes
        // are scaled, so 2 with a multiplier of 1000 becomes 2000. Absent fields stay null, so the
        // tracker leaves that value unchanged.
        decimal? bidSize = quoteEntriesGroup.IsSetBidSize()
          ? (quoteEntriesGroup.BidSize.Obj == -1m ? -1m : quoteEntriesGroup.BidSize.Obj * qtyMult) : (decimal?) null;
        decimal? offerSize = quoteEntriesGroup.IsSetOfferSize()
          ? (quoteEntriesGroup.OfferSize.Obj == -1m ? -1m : quoteEntriesGroup.OfferSize.Obj * qtyMult) : (decimal?) null;
        decimal? bidPrice = quoteEntriesGroup.IsSetBidSpotRate() ? quoteEntriesGroup.BidSpotRate.Obj : (decimal?) null;
        decimal? offerPrice = quoteEntriesGroup.IsSetOfferSpotRate() ? quoteEntriesGroup.OfferSpotRate.Obj : (decimal?) null;

        var entry = new MqEntry(id, bidSize, offerSize, bidPrice, offerPrice);
        entries.Add(entry);
      }

      mdRecord.Tracker.ProcessQuote(time, entries.ToArray());
    }

    protected override string VerifyExecutionRequest(ExecutionCommand command)
    {
      // Returns error text for a rejected command. Orders must be market, stop or limit, with GTC,
      // IOC or FOK and a resolvable account. Replaces are always rejected, and anything else that
      // passes goes on to the base checks.
      switch (command.Type)
      {
        case ExecutionCommandType.Order:
          switch (command.OrdType)
          {
            case OrderType.Market:
            case OrderType.Stop:
            case OrderType.Limit:
              break;
            
            default:
              return $"Unsupported OrdType - {command.OrdType}";
          }

          switch (command.TimeInForce)
          {
            case TimeInForce.GoodTillCancel:
            case TimeInForce.ImmediateOrCancel:
            case TimeInForce.FillOrKill:
              break;
            
            default:
              return $"Unsupported TimeInForce - {command.TimeInForce}";
          }

          if (!TryGetAccount(command, out var account))
            return "Account is not set";

          break;

        case ExecutionCommandType.ReplaceOrder:
          return $"Unsupported command type - {command.Type}";
      }

      return base.VerifyExecutionRequest(command);
    }

    protected override Message GetExecutionRequest(ExecutionCommand command, string clOrdId,
      string origClOrdId = null)
    {
      Message m;
      switch (command.Type)
      {
        case ExecutionCommandType.Order:
          m = GetMessage(QuickFix.FIX44.NewOrderSingle.MsgType);

          m.SetField(new ClOrdID(clOrdId));

          // The command's account wins over the provider's; with neither, building the order
          // throws.
          if (TryGetAccount(command, out var account))
            m.SetField(new QuickFix.Fields.Account(account)); // Account is required!
          else
            throw new ApplicationException(@"Account is not set");

          m.SetField(new Symbol(command.Instrument.GetSymbol(Provider.Id)));
          m.SetField(new Side(FixTypeConverter.Side.Convert(command.Side).Value));
          // Divided by the same multiplier that ParseExecutionReport applies, so 5000 with a
          // multiplier of 1000 goes out as 5.
          m.SetField(new OrderQty(command.Qty / GetQtyMult(command.Instrument)));
          m.SetField(new OrdType(FixTypeConverter.OrdType.Convert(command.OrdType).Value));
          // Market orders get no Price; a stop order sends its stop level in the Price field.
          switch (command.OrdType)
          {
            case OrderType.Stop:
              m.SetField(new Price((decimal) command.StopPx));
              break;

            case OrderType.Limit:
              m.SetField(new Price((decimal) command.Price));
              break;
          }

          m.SetField(new TransactTime(GetTransactTime(command)));
          m.SetField(new QuickFix.Fields.TimeInForce(FixTypeConverter.TimeInForce.Convert(command.TimeInForce).Value));
          break;

        case ExecutionCommandType.CancelOrder:
          m = GetMessage(QuickFix.FIX44.OrderCancelRequest.MsgType);
          // Only ClOrdID, taken from origClOrdId, is set on the cancel.
          m.SetField(new ClOrdID(origClOrdId));
          break;

        default:
          throw new ApplicationException($"Unsupported command type - {command.Type}");
      }

      return m;
    }

    protected override ExecutionReport ParseExecutionReport(Message message, Order order)
    {
      var qtyMult = GetQtyMult(order.Instrument);

      // Scales the four quantity fields back to framework units, undoing the division in
      // GetExecutionRequest.
      var reportOrigin = base.ParseExecutionReport(message, order);
      reportOrigin.OrdQty *= qtyMult;
      reportOrigin.CumQty *= qtyMult;
      reportOrigin.LeavesQty *= qtyMult;
      reportOrigin.LastQty *= qtyMult;

      return reportOrigin;
    }

    private bool TryGetAccount(ExecutionCommand command, out string account)
    {
      account = command.Account;
      if (!String.IsNullOrWhiteSpace(account))
        return true;

      account = ((PrimeXM) Provider).Account;
      if (!String.IsNullOrWhiteSpace(account))
        return true;

      return false;
    }

    private DateTime GetTransactTime(ExecutionCommand command)
    {
      // MinValue means no time was given, so the framework clock is used; the result is converted
      // to UTC.
      return (command.TransactTime == DateTime.MinValue ? Framework.Clock.DateTime :
        command.TransactTime).ToUniversalTime();
    }

    private decimal GetQtyMult(Instrument instrument)
    {
      // Reads a double from the instrument field whose number the provider names. A missing
      // setting, a non-double value, zero or a negative value each give 1, leaving quantities
      // unscaled.
      var numField = ((PrimeXM)Provider).QtyMultInstrFieldNum;
      if (numField != null)
      {
        var num = instrument.Fields[numField.Value] is double numD ? (decimal)numD : 0m;
        return num <= 0m ? 1m : num;
      }
      else
        return 1m;
    }
  }
}
