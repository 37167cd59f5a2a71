/*
 * Decodes one order status message from the socket stream. The constructor tags the message with
 * the OrderStatus type through the IncomingMessage base, and OnReadData fills properties that only
 * this class can set. Fields beyond the message's Version are not read and keep their defaults of
 * 0 or null.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgOrderStatus
		: IncomingMessage
	{
		public MsgOrderStatus()
			: base((int)IB.IncomingMessageType.OrderStatus)
		{
		}


		public int OrderId { get; private set; }

		public string Status { get; private set; }

		public int Filled { get; private set; }

		public int Remaining { get; private set; }

		public double AvgFillPrice { get; private set; }

		public int PermId { get; private set; }

		public int ParentId { get; private set; }

		public double LastFillPrice { get; private set; }

		public int ClientId { get; private set; }

		public string WhyHeld { get; private set; }


		/// <summary>
		/// Each later message version appends one field, so the reads follow the version order.
		/// </summary>
		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.OrderId = reader.ReadInt32();
			this.Status = reader.ReadString();
			this.Filled = reader.ReadInt32();
			this.Remaining = reader.ReadInt32();
			this.AvgFillPrice = reader.ReadDouble();
			// Example: a Version 4 message reads PermId, ParentId and LastFillPrice and then
			// stops, leaving ClientId at 0 and WhyHeld null.
			if (this.Version >= 2)
				this.PermId = reader.ReadInt32();
			if (this.Version >= 3)
				this.ParentId = reader.ReadInt32();
			if (this.Version >= 4)
				this.LastFillPrice = reader.ReadDouble();
			if (this.Version >= 5)
				this.ClientId = reader.ReadInt32();
			if (this.Version >= 6)
				this.WhyHeld = reader.ReadString();
		}
	}
}
