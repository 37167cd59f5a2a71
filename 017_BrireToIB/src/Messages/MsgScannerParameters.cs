/*
 * Parses the scanner parameters message, whose only payload is one string read into Xml without
 * parsing it.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgScannerParameters
		: IncomingMessage
	{
		public MsgScannerParameters()
			: base((int)IB.IncomingMessageType.ScannerParameters)
		{
		}


		public string Xml
		{
			get;
			private set;
		}

		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.Xml = reader.ReadString();
		}
	}
}
