/*
 * Base for tick messages that reads ticker id then tick type; each subclass calls base.OnReadData
 * first so its own fields follow these two.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgTickBase
		: IncomingMessage
	{
		protected MsgTickBase(int id)
			: base(id)
		{
		}


		public int TickerId
		{
			get;
			private set;
		}

		public int TickType
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.TickerId = reader.ReadInt32();
			this.TickType = reader.ReadInt32();
		}
	}
}
