/*
 * Parses a price tick: after the base fields it reads a price, then a size from version 2 and an
 * auto-execute flag from version 3.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgTickPrice
		: MsgTickBase
	{
		public MsgTickPrice()
			: base((int)IB.IncomingMessageType.TickPrice)
		{
			this.Price = 0;
			this.Size = 0;
			this.CanAutoExecute = false;
		}


		public double Price
		{
			get;
			private set;
		}

		public int Size
		{
			get;
			private set;
		}

		public bool CanAutoExecute
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			base.OnReadData(reader, serverVersion);
			this.Price = reader.ReadDouble();
			// For older versions these fields are not read and are set to 0 or false.
			this.Size = (this.Version >= 2) ? reader.ReadInt32() : 0;
			this.CanAutoExecute = (this.Version >= 3) ? reader.ReadBoolean() : false;
		}
	}
}
