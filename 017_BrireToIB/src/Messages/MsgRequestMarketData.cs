/*
 * Outgoing request for market data on one contract, which serialises its fields for the connected
 * server version. The caller sets TickerId, GenericTickList, Snapshot and the fields of the
 * Contract created in the constructor. OnWriteData then writes them in a fixed order and leaves
 * out each field that the server version is too low to expect.
 */
using System.Reflection;


namespace BrireTo.IB.Messages
{
	// Call this function to request market data. The market data will be returned by the tickPrice and
	// tickSize messages.

	[Obfuscation(Exclude = true)]
	internal class MsgRequestMarketData : OutgoingMessage
	{
            public MsgRequestMarketData() : base(1, 9) 
            {
                // Created here because the setter is private, so Contract is never null and
                // OnWriteData reads its fields directly.
                this.Contract = new Contract();
            }

            public int TickerId { get; set; }

            /// <summary>
            /// IsGroup makes the logger write the contract's own properties nested inside a
            /// &lt;Contract&gt; element.
            /// </summary>
            [MessageField(IsGroup = true)]
            public Contract Contract { get; private set; }

            public string GenericTickList { get; set; }

            public bool Snapshot { get; set; }

            /// <summary>
            /// The write order must match the order the server reads. Example: at serverVersion 30
            /// this sends TickerId, Symbol through Right, then Multiplier, Exchange, PrimaryExch,
            /// Currency, LocalSymbol and, for BAG, the combo legs. It sends no ConId (needs 47), no
            /// UnderComp flag (40), no GenericTickList (31) and no Snapshot (35).
            /// </summary>
            protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
            {
                writer.Write(TickerId);

                // send contract fields
                if (serverVersion >= 47)
                {
                    writer.Write(Contract.ConId);
                }
                writer.Write(Contract.Symbol);
                writer.Write(Contract.SecType);
                writer.Write(Contract.Expiry);
                writer.Write(Contract.Strike);
                writer.Write(Contract.Right);
                if (serverVersion >= 15)
                {
                    writer.Write(Contract.Multiplier);
                }
                writer.Write(Contract.Exchange);
                if (serverVersion >= 14)
                {
                    writer.Write(Contract.PrimaryExch);
                }
                writer.Write(Contract.Currency);
                if (serverVersion >= 2)
                {
                    writer.Write(Contract.LocalSymbol);
                }
                // Combo legs go only for the BAG security type: a count, then four fields per leg.
                if (serverVersion >= 8 && Contract.SecType == "BAG")
                {
                    writer.Write(Contract.ComboLegs.Count);
                    foreach (ComboLeg comboLeg in Contract.ComboLegs)
                    {
                        writer.Write(comboLeg.ConId);
                        writer.Write(comboLeg.Ratio);
                        writer.Write(comboLeg.Action);
                        writer.Write(comboLeg.Exchange);
                    }
                }

                if (serverVersion >= 40)
                {
                    // A boolean flag tells the reader whether the three UnderComp fields follow.
                    if (Contract.UnderComp != null)
                    {
                        writer.Write(true);
                        writer.Write(Contract.UnderComp.ConId);
                        writer.Write(Contract.UnderComp.Delta);
                        writer.Write(Contract.UnderComp.Price);
                    }
                    else
                    {
                        writer.Write(false);
                    }
                }

                if (serverVersion >= 31)
                {
                    writer.Write(GenericTickList);
                }

                if (serverVersion >= 35)
                {
                    writer.Write(Snapshot);
                }
            }
	}
}
