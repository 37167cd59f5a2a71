/*
 * Converts level 2 market depth objects into CSV data under an eight-column header. A single
 * Level2 becomes one row of separate fields. An update or snapshot becomes one string holding
 * several lines already joined, one per entry, followed by an end marker line, so a reader can
 * tell where each batch stops.
 */
using System;
using System.Text;
using BrireTo.Data;

namespace BrireTo.Shared.Data.Export.CSV
{
    class Level2Exporter : DataExporter
    {
        public override string[] GetHeader()
        {
            return new string[] { "DateTime", "Type", "Provider", "Side", "Position", "Price", "Size", 
                "Action"};
        }

        public override string[] DataObjectToString(DataObject obj)
        {
            // This stays null for any other data type, so the caller gets null rather than a row.
            string[] result = null;
            switch(obj.TypeId)
            {
                case DataType.Level2:
                    Level2 l2 = (Level2)obj;
                    result = new string[] { DateTimeToString(obj.DateTime, false), Level2Type.Level2, l2.ProviderId.ToString(), 
                        l2.Side.ToString(), l2.Position.ToString(), DoubleToString(l2.Price), 
                        l2.Size.ToString(), l2.Action.ToString()};
                    break;

                case DataType.Level2Update:
                    Level2Update l2u = (Level2Update)obj;

                    // Entries are joined here with commas and CRLF instead of being returned as
                    // separate fields, so the whole update comes back as one element.
                    StringBuilder data = new StringBuilder();
                    for(int i= 0; i< l2u.Entries.Length; i++)
                    {
                        Level2 l2ue = l2u.Entries[i];
                        data.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7}\r\n",
                        DateTimeToString(obj.DateTime, false), 
                        Level2Type.Level2Update, 
                        l2u.ProviderId,
                        l2ue.Side,
                        l2ue.Position,
                        DoubleToString(l2ue.Price),
                        l2ue.Size,
                        l2ue.Action);
                    }

                    // Level 2 Update - End
                    data.AppendFormat("{0},{1},{2},,,,,", DateTimeToString(obj.DateTime, false),
                            Level2Type.Level2UpdateEnd,
                            l2u.ProviderId);

                    // Two entries give three lines: two data rows and the end row, whose five
                    // trailing commas pad it to the eight header columns.
                    result = new string[] { data.ToString() };
                    break;

                case DataType.Level2Snapshot:
                    Level2Snapshot l2s = (Level2Snapshot)obj;
                    StringBuilder sdata = new StringBuilder();
                    // Asks are written first, with Position as the index within the ask side; the
                    // trailing comma leaves the Action column empty.
                    for (int i = 0; i < l2s.Asks.Length; i++)
                    {
                        Ask a = l2s.Asks[i];
                        sdata.AppendFormat("{0},{1},{2},{3},{4},{5},{6},\r\n",
                        DateTimeToString(obj.DateTime, false),
                        Level2Type.Level2Snapshot,
                        l2s.ProviderId,
                        Level2Side.Ask,
                        i,
                        DoubleToString(a.Price),
                        a.Size);
                    }

                    // Bids follow the asks, and their positions are counted again from 0.
                    for (int i = 0; i < l2s.Bids.Length; i++)
                    {
                        Bid b = l2s.Bids[i];
                        sdata.AppendFormat("{0},{1},{2},{3},{4},{5},{6},\r\n",
                        DateTimeToString(obj.DateTime, false),
                        Level2Type.Level2Snapshot,
                        l2s.ProviderId,
                        Level2Side.Bid,
                        i,
                        DoubleToString(b.Price),
                        b.Size);
                    }
					
			// Level 2 Snapshot - End
                    sdata.AppendFormat("{0},{1},{2},,,,,", DateTimeToString(obj.DateTime, false),
                        Level2Type.Level2SnapshotEnd,
                        l2s.ProviderId);

                    // Three asks and two bids give six lines: five levels plus the end row.
                    result = new string[] { sdata.ToString() };
                    break;
            }
            return result;
        }
    }
}
