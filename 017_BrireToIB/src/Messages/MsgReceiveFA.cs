/*
 * Parses an FA data reply: OnReadData reads the integer data type, then the XML as one unparsed
 * string.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgReceiveFA
		: IncomingMessage
	{
		public MsgReceiveFA()
			: base((int)IB.IncomingMessageType.ReceiveFa)
		{
		}


		public int FaDataType
		{
			get;
			private set;
		}


		public string Xml
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.FaDataType = reader.ReadInt32();
			this.Xml = reader.ReadString();
		}
	}
}
