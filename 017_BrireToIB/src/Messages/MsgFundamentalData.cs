/*
 * Parses a fundamental data reply: OnReadData reads an integer request id, then the whole payload
 * as one string into Data, without interpreting it.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgFundamentalData
		: IncomingMessage
	{
		public MsgFundamentalData()
			: base((int)IB.IncomingMessageType.FundamentalData)
		{
		}


		public int ReqId
		{
			get;
			private set;
		}

		public string Data
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.ReqId = reader.ReadInt32();
			this.Data = reader.ReadString();
		}
	}
}
