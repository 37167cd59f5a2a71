/*
 * Parses the current-time message: OnReadData reads one 64-bit integer from the stream into Time,
 * which has a private setter.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgCurrentTime
		: IncomingMessage
	{
		public MsgCurrentTime()
			: base((int)IB.IncomingMessageType.CurrentTime)
		{
		}


		public long Time
		{
			get;
			private set;
		}

		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.Time = reader.ReadInt64();
		}
	}
}
