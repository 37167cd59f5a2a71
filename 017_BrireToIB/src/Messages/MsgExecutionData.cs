/*
 * Parses an execution report into a Contract and an Execution, both created in the constructor and
 * filled field by field in OnReadData. Each optional field is read only when the message Version
 * reaches the level gated around it. The reads must stay in this order because each one consumes
 * the next field from the stream, and a misplaced read shifts every later field.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgExecutionData
		: IncomingMessage
	{
		public MsgExecutionData()
			: base((int)IB.IncomingMessageType.ExecutionData)
		{
			this.Contract = new Contract();
			this.Execution = new Execution();
		}


		public int ReqId
		{
			get;
			private set;
		}

		public int OrderId
		{
			get;
			private set;
		}

		[MessageFieldAttribute(IsGroup = true)]
		public Contract Contract
		{
			get;
			private set;
		}

		[MessageFieldAttribute(IsGroup = true)]
		public Execution Execution
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			// ReqId exists only from version 7; below that it stays 0 and the order id comes
			// first.
			if (this.Version >= 7)
			{
				this.ReqId = reader.ReadInt32();
			}

			this.OrderId = reader.ReadInt32();

			// contract fields
			if (this.Version >= 5)
			{
				this.Contract.ConId = reader.ReadInt32();
			}
			this.Contract.Symbol = reader.ReadString();
			this.Contract.SecType = reader.ReadString();
			this.Contract.Expiry = reader.ReadString();
			this.Contract.Strike = reader.ReadDouble();
			this.Contract.Right = reader.ReadString();
			// From version 9, Multiplier sits between Right and Exchange, so this gate must keep
			// its position.
			if (this.Version >= 9)
			{
				this.Contract.Multiplier = reader.ReadString();
			}
			this.Contract.Exchange = reader.ReadString();
			this.Contract.Currency = reader.ReadString();
			this.Contract.LocalSymbol = reader.ReadString();

			// read execution
			this.Execution.OrderId = this.OrderId;
			this.Execution.ExecId = reader.ReadString();
			this.Execution.Time = reader.ReadString();
			this.Execution.AcctNumber = reader.ReadString();
			this.Execution.Exchange = reader.ReadString();
			this.Execution.Side = reader.ReadString();
			this.Execution.Shares = reader.ReadInt32();
			this.Execution.Price = reader.ReadDouble();
			if (this.Version >= 2)
			{
				this.Execution.PermId = reader.ReadInt32();
			}
			if (this.Version >= 3)
			{
				this.Execution.ClientId = reader.ReadInt32();
			}
			if (this.Version >= 4)
			{
				this.Execution.Liquidation = reader.ReadInt32();
			}
			// Version 6 adds the cumulative quantity and average price as a pair; below that
			// neither is read.
			if (this.Version >= 6)
			{
				this.Execution.CumQty = reader.ReadInt32();
				this.Execution.AvgPrice = reader.ReadDouble();
			}
			if (this.Version >= 8)
			{
				this.Execution.OrderRef = reader.ReadString();
			}
			// Version 9 gates both this pair and the contract Multiplier read earlier.
			if (this.Version >= 9)
			{
				this.Execution.EvRule = reader.ReadString();
				this.Execution.EvMultiplier = reader.ReadDouble();
			}
		}
	}
}
