/*
 * Parses the next-valid-id message, whose only payload is one integer stored in NextValidId; the
 * value is not checked.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgNextValidId
		: IncomingMessage
	{
		public MsgNextValidId()
			: base((int)IB.IncomingMessageType.NextValidId)
		{
		}

		public int NextValidId
		{
			get;
			private set;
		}

		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.NextValidId = reader.ReadInt32();
		}
	}
}
