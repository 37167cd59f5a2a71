/*
 * Parses a market data type message into two integers, the request id and then the type code,
 * which is kept as a raw int.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgMarketDataType
		: IncomingMessage
	{
		public MsgMarketDataType()
			: base((int)IB.IncomingMessageType.MarketDataType)
		{
		}


		public int ReqId
		{
			get;
			private set;
		}

		public int MarketDataType
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.ReqId = reader.ReadInt32();
			this.MarketDataType = reader.ReadInt32();
		}
	}
}
