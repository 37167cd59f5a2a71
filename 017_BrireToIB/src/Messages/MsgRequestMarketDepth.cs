using System.Reflection;


namespace BrireTo.IB.Messages
{
	// Requests the contract's market depth (order book). Note this request must be direct-routed to an
	// exchange and not smart-routed. The number of simultaneous market depth requests allowed in an
	// account is calculated based on a formula that looks at an accounts equity, commissions, and quote
	// booster packs.

	[Obfuscation(Exclude = true)]
	internal class MsgRequestMarketDepth : OutgoingMessage
	{
            /// <summary>
            /// Contract is created once here and cannot be replaced, so OnWriteData reads its
            /// fields without a null check.
            /// </summary>
            public MsgRequestMarketDepth() : base(10, 3) { this.Contract = new Contract(); }

            // The request's unique identifier.

            public int TickerId { get; set; }

            // This structure contains a description of the contract for which market depth data is being
            // requested.

            [MessageField(IsGroup = true)]
            public Contract Contract { get; private set; }

            // Specifies the number of market depth rows to display.

            public int NumRows { get; set; }

            /// <summary>
            /// Unlike the market data request, no ConId or PrimaryExch is written here, and
            /// LocalSymbol goes out without a version check. The order of writes still defines the
            /// wire layout.
            /// </summary>
            protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
            {
                writer.Write(TickerId);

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
                writer.Write(Contract.Currency);
                writer.Write(Contract.LocalSymbol);
                if (serverVersion >= 19)
                {
                    // Servers below version 19 never receive NumRows, whatever value it holds.
                    writer.Write(NumRows);
                }
            }
	}
}
