/*
 * Parses an error message whose layout depends on the message Version.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgError
		: IncomingMessage
	{
		public MsgError()
			: base((int)IB.IncomingMessageType.Error)
		{
		}


		public int Id
		{
			get;
			private set;
		}

		public int Code
		{
			get;
			private set;
		}

		public string Message
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			// Version 2 and later carry an id and a code before the text; version 1 carries only
			// the text, so Id and Code stay 0.
			if (this.Version >= 2)
			{
				this.Id = reader.ReadInt32();
				this.Code = reader.ReadInt32();
				this.Message = reader.ReadString();
			}
			else
			{
				this.Message = reader.ReadString();
			}
		}
	}
}
