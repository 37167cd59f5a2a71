/*
 * Keeps a full order book for one instrument, built from mass-quote entries keyed by quote entry
 * ID. PrimeMdRecord copies depth from an existing taker record, marks it full-refresh and attaches
 * a PrimeMdTracker. Each ProcessQuote call applies a batch of entries to copies of the bid and ask
 * maps, then builds a new sorted snapshot. It records a tick for each side whose best level
 * changed and then swaps the copies in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QuickFix;
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Interfaces;

namespace BrireTo.PXM
{
  internal class PrimeMdRecord : TakerMdRecord
  {
    public PrimeMdRecord(TakerMdRecord record, int providerId) : 
      base(record.Id, providerId, record.Instrument)
    {
      MarketDepth = record.MarketDepth;
      MarketDataUpdate = MarketDataUpdateType.FullRefresh;

      Tracker = new PrimeMdTracker(providerId, record.Instrument.Id);
    }
  }

  internal class PrimeMdTracker : IMdTracker
  {
    private readonly int providerId;
    private readonly int instrumentId;

    private Dictionary<string, Tick> bids;
    private Dictionary<string, Tick> asks;
    private Level2Snapshot snapshot;
    private readonly List<Tick> ticks;

    public PrimeMdTracker(int providerId, int instrumentId)
    {
      this.providerId = providerId;
      this.instrumentId = instrumentId;

      bids = new Dictionary<string, Tick>();
      asks = new Dictionary<string, Tick>();

      // Starts with an empty book, so the first ProcessQuote has empty arrays to compare against
      // and records any incoming best level as a tick.
      snapshot = new Level2Snapshot(DateTime.Now, DateTime.Now, providerId,
        instrumentId, new Bid[0], new Ask[0]);

      ticks = new List<Tick>();
    }

    public Level2Snapshot Snapshot => snapshot;
    public Level2Update Update => throw new NotImplementedException();
    public Tick[] Ticks => ticks.ToArray();
    public int MarketDepth { get; set; }

    public void ProcessQuote(DateTime time, MqEntry[] entries)
    {
      var now = DateTime.Now;
      // Entries go into copies, so the live maps stay as they were until the whole batch has been
      // applied.
      var bidsNew = new Dictionary<string, Tick>(bids);
      var asksNew = new Dictionary<string, Tick>(asks);
      Array.ForEach(entries, entry =>
      {
        Process(bidsNew, entry.QuoteEntryID, entry.BidSpotRate, entry.BidSize);
        Process(asksNew, entry.QuoteEntryID, entry.OfferSpotRate, entry.OfferSize);
      });

      // Bids are sorted highest price first and asks lowest first, so index 0 on each side is the
      // best level that DetectTrade compares.
      var snapshotNew = new Level2Snapshot(now, time, providerId, instrumentId,
        bidsNew.Values.OrderByDescending(p => p.Price).Select(p => new Bid(p)).ToArray(),
        asksNew.Values.OrderBy(p => p.Price).Select(p => new Ask(p)).ToArray());
      
      // The tick list holds only this call's results, and it must be filled before snapshot is
      // replaced, because DetectTrade reads the previous snapshot.
      ticks.Clear();
      DetectTrade(snapshot.Bids, snapshotNew.Bids);
      DetectTrade(snapshot.Asks, snapshotNew.Asks);
      
      bids = bidsNew;
      asks = asksNew;
      snapshot = snapshotNew;

      // The ticks parameter here is the bid or ask map and hides the tick list field; DetectTrade
      // below uses the field.
      void Process(Dictionary<string, Tick> ticks, string id, decimal? price, decimal? size)
      {
        // A known ID takes partial updates. A null price or size leaves that value alone, size -1
        // removes the entry, and the times are stamped only if something was applied.
        if (ticks.TryGetValue(id, out var tck))
        {
          var updated = false;
          if (price != null)
          {
            tck.Price = (double) price;
            updated = true;
          }

          if (size != null)
          {
            if (size == -1)
              ticks.Remove(id);
            else
            {
              tck.Size = size.Value;
              updated = true;
            }
          }

          if (updated)
          {
            tck.DateTime = now;
            tck.ExchangeDateTime = time;
          }
        }
        else if (price != null && size != null)
        {
          var newTick = new Tick(now, time, providerId, instrumentId, (double) price, size.Value);
          ticks.Add(id, newTick);
        }
      }

      void DetectTrade(Tick[] ticksOld, Tick[] ticksNew)
      {
        // With no previous level, a default Tick stands in. Example: the old best bid is 1.1000 x
        // 5 and the new best is 1.1000 x 3; the size differs, so the new best is added.
        var t1 = ticksOld.Length > 0 ? ticksOld[0] : new Tick();
        if (ticksNew.Length == 0)
          // All entries has been removed. No information about the trade
          return;

        var t2 = ticksNew[0];
        if (t2.Price != t1.Price || t2.Size != t1.Size)
          ticks.Add(t2);
      }
    }

    public void ProcessSnapshot(DateTime time, MdEntry[] entries)
    {
      throw new NotImplementedException();
    }

    public void ProcessUpdate(DateTime time, MdEntry[] entries)
    {
      throw new NotImplementedException();
    }
  }

  public class PrimeXM : FixTakerProvider<PrimeXMApplication, PrimeXMSessionInfo>, IDataProvider, IProvider, IExecutionProvider
  {
    [Category("Execution")]
    public string Account { get; set; } = string.Empty;

    [Category("Behavior")]
    public int? QtyMultInstrFieldNum { get; set; } = null;

    public PrimeXM(Framework framework) :
      base(framework, new PrimeXMApplication(), FixConnectionType.Initiator)
    {
      this.id = 75;
      this.name = "PrimeXM";
      this.description = "PrimeXM FIX API";
      this.url = "http://www.primexm.com";
      this.ConfigFile = @"FIX\FIX44_PXM.cfg";
      this.DataDictionary = @"FIX\FIX44_PXM.xml";
      this.LogMessageFilter = "W,i,b";
    }
  }
}
