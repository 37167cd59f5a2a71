/*
 * Parses the execution-data end message, whose only payload is one integer request id read into
 * ReqId.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgExecutionDataEnd
		: IncomingMessage
	{
		public MsgExecutionDataEnd()
			: base((int)IB.IncomingMessageType.ExecutionDataEnd)
		{
		}


		public int ReqId
		{
			get;
			private set;
		}

		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.ReqId = reader.ReadInt32();
		}
	}
}
