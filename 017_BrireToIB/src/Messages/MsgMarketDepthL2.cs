/*
 * Parses a level-2 market depth update: the same fields as MsgMarketDepth plus a market maker
 * string.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgMarketDepthL2
		: MsgMarketDepthBase
	{
		public MsgMarketDepthL2()
			: base((int)IB.IncomingMessageType.MarketDepthL2)
		{
		}


		public string MarketMaker
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.TickerId = reader.ReadInt32();
			this.Position = reader.ReadInt32();
			// MarketMaker sits between position and operation on the wire, so it must be read here
			// and not at the end.
			this.MarketMaker = reader.ReadString();
			this.Operation = reader.ReadInt32();
			this.Side = reader.ReadInt32();
			this.Price = reader.ReadDouble();
			this.Size = reader.ReadInt32();
		}
	}
}
