/*
 * Marks the end of the open order list; OnReadData reads nothing, so the message adds no fields of
 * its own.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgOpenOrderEnd
		: IncomingMessage
	{
		public MsgOpenOrderEnd()
			: base((int)IB.IncomingMessageType.OpenOrderEnd)
		{
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
		}
	}
}
