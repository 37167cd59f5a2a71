/*
 * Parses a portfolio update into a Contract, created in the constructor, plus position, price,
 * value, cost, profit and account properties. OnReadData reads the contract fields first and then
 * the position figures, gating each optional field on the message Version.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgPortfolioValue
		: IncomingMessage
	{
		public MsgPortfolioValue()
			: base((int)IB.IncomingMessageType.PortfolioValue)
		{
			this.Contract = new Contract();
		}


		public Contract Contract
		{
			get;
			private set;
		}

		public int Position
		{
			get;
			private set;
		}

		public double MarketPrice
		{
			get;
			private set;
		}

		public double MarketValue
		{
			get;
			private set;
		}

		public double AverageCost
		{
			get;
			private set;
		}

		public double UnrealizedPNL
		{
			get;
			private set;
		}

		public double RealizedPNL
		{
			get;
			private set;
		}

		public string AccountName
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			// ConId comes first only from version 6.
			if (this.Version >= 6)
			{
				this.Contract.ConId = reader.ReadInt32();
			}

			this.Contract.Symbol = reader.ReadString();
			this.Contract.SecType = reader.ReadString();
			this.Contract.Expiry = reader.ReadString();
			this.Contract.Strike = reader.ReadDouble();
			this.Contract.Right = reader.ReadString();

			// From version 7, Multiplier and PrimaryExch sit between Right and Currency.
			if (this.Version >= 7)
			{
				this.Contract.Multiplier = reader.ReadString();
				this.Contract.PrimaryExch = reader.ReadString();
			}

			this.Contract.Currency = reader.ReadString();

			if (this.Version >= 2)
			{
				this.Contract.LocalSymbol = reader.ReadString();
			}

			this.Position = reader.ReadInt32();
			this.MarketPrice = reader.ReadDouble();
			this.MarketValue = reader.ReadDouble();
			// Below version 3 the cost and both PNL values are not read and stay 0.
			if (this.Version >= 3)
			{
				this.AverageCost = reader.ReadDouble();
				this.UnrealizedPNL = reader.ReadDouble();
				this.RealizedPNL = reader.ReadDouble();
			}
			if (this.Version >= 4)
			{
				this.AccountName = reader.ReadString();
			}

			// Only for message version 6 from server version 39, PrimaryExch arrives at the end
			// instead and is read here after AccountName.
			if (this.Version == 6 && serverVersion == 39)
			{
				this.Contract.PrimaryExch = reader.ReadString();
			}
		}
	}
}
