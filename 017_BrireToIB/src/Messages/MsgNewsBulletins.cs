/*
 * Parses a news bulletin into an integer id, an integer type, the message text and the originating
 * exchange string, read in that order; no field depends on the message version.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgNewsBulletins
		: IncomingMessage
	{
		public MsgNewsBulletins()
			: base((int)IB.IncomingMessageType.NewsBulletins)
		{
		}

		public int NewsMsgId
		{
			get;
			private set;
		}

		public int NewsMsgType
		{
			get;
			private set;
		}

		public string NewsMessage
		{
			get;
			private set;
		}

		public string OriginatingExch
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.NewsMsgId = reader.ReadInt32();
			this.NewsMsgType = reader.ReadInt32();
			this.NewsMessage = reader.ReadString();
			this.OriginatingExch = reader.ReadString();
		}
	}
}
