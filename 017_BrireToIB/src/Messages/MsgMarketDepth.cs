/*
 * Parses a market depth update into the six properties inherited from MsgMarketDepthBase, reading
 * ticker id, position, operation, side, price and size in that fixed order.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgMarketDepth
		: MsgMarketDepthBase
	{
		public MsgMarketDepth()
			: base((int)IB.IncomingMessageType.MarketDepth)
		{
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.TickerId = reader.ReadInt32();
			this.Position = reader.ReadInt32();
			this.Operation = reader.ReadInt32();
			this.Side = reader.ReadInt32();
			this.Price = reader.ReadDouble();
			this.Size = reader.ReadInt32();
		}
	}
}
