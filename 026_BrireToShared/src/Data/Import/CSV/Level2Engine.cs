/*
 * Rebuilds order-book messages from rows tagged by a Level2Type column. Update rows accumulate
 * until a Level2UpdateEnd row packs them into one Level2Update. Snapshot rows fill separate bid
 * and ask lists until a Level2SnapshotEnd row packs them into a Level2Snapshot. All other rows
 * return null, so only end markers produce an object. The buffers persist across calls, so rows
 * must arrive in order and each group must be closed by its end marker.
 */
using System;
using System.Collections.Generic;

using BrireTo.Shared.Extensions;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class Level2Engine : Engine
    {
        private string lastLevel2type;
        /// <summary>
        /// Buffers shared by every call to Process and emptied together by Clear after each end
        /// marker.
        /// </summary>
        private List<Bid> bids;
        private List<Ask> asks;
        private List<Level2> level2records;

        public Level2Engine()
        {
            this.bids = new List<Bid>();
            this.asks = new List<Ask>();
            this.level2records = new List<Level2>();
        }

        protected override DataObject Process()
        {
            DateTime timestamp = GetDateTime();
            string type = GetStringValue(ColumnType.Level2Type);
            int provider;
            int position;
            double price;
            int size;
            Level2Side side;
            Level2UpdateAction action;

            switch (type)
            {
                case "Level2Update":
                    provider = GetInt32Value(ColumnType.Provider);
                    position = GetInt32Value(ColumnType.Position);
                    price = GetDoubleValue(ColumnType.Price);
                    size = GetInt32Value(ColumnType.Size);
                    // Any side text other than exactly "Bid" becomes Ask here, unlike snapshot
                    // rows, which drop unknown sides.
                    side = GetStringValue(ColumnType.Side) == "Bid" ? Level2Side.Bid : Level2Side.Ask;
                    string actionx = GetStringValue(ColumnType.Action);
                    // Action text that matches none of the four names falls back to New.
                    action = Level2UpdateAction.New;

                    if (actionx == "New")
                        action=Level2UpdateAction.New;
                    else if (actionx == "Change")
                        action=Level2UpdateAction.Change;
                    else if (actionx == "Delete")
                        action=Level2UpdateAction.Delete;
                    else if (actionx == "Reset")
                        action =Level2UpdateAction.Reset;

                    Level2 record = new Level2(timestamp, provider, 0, price, size, side, action, position);
                    // Add level2 update to list
                    level2records.Add(record);
                    break;
                case "Level2UpdateEnd":
                    // The provider comes from the end row itself, not from the buffered update
                    // rows.
                    provider = GetInt32Value(ColumnType.Provider);
                    // Create Level2 update and send off
                    Level2Update update = new Level2Update(timestamp, provider, 0, level2records.ToArray());
                    // ToArray has already copied the buffer, so clearing is safe. Clear also
                    // empties the bid and ask lists, which discards any snapshot rows not yet
                    // closed.
                    Clear();
                    return update;
                case "Level2Snapshot":
                    provider = GetInt32Value(ColumnType.Provider);
                    // Get side
                    string sideText = GetStringValue(ColumnType.Side);
                    // Only exact "Bid" or "Ask" text stores a level. For any other text the
                    // columns are still read, but the row is dropped.
                    side = Level2Side.Bid;
                    if (sideText == "Ask")
                        side = Level2Side.Ask;
                    position = GetInt32Value(ColumnType.Position);
                    price = GetDoubleValue(ColumnType.Price);
                    size = GetInt32Value(ColumnType.Size);
                    if (sideText == "Bid")
                    {
                        Bid bid = new Bid(timestamp, provider, 0, price, size);
                        bids.Add(bid);
                    }
                    else if (sideText == "Ask")
                    {
                        Ask ask = new Ask(timestamp, provider, 0, price, size);
                        asks.Add(ask);
                    }
                    break;
                case "Level2SnapshotEnd":
                    provider = GetInt32Value(ColumnType.Provider);
                    // The snapshot keeps bids and asks in the order their rows were read.
                    Level2Snapshot snapshot = new Level2Snapshot(timestamp, provider, 0, bids.ToArray(), asks.ToArray());
                    Clear();
                    return snapshot;
                // Plain Level2 rows and unknown types are ignored and yield null.
                case "Level2":
                default:
                    break;
            }

            return null;
        }

        private void Clear()
        {
            bids.Clear();
            asks.Clear();
            level2records.Clear();
        }
    }
}
