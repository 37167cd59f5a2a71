using System;
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgTickOptionComputation
		: MsgTickBase
	{
		public MsgTickOptionComputation()
			: base((int)IB.IncomingMessageType.TickOptionComputation)
		{
		}


		public double ImpliedVol
		{
			get;
			private set;
		}

		public double Delta
		{
			get;
			private set;
		}

		public double OptPrice
		{
			get;
			private set;
		}

		public double PvDividend
		{
			get;
			private set;
		}

		public double Gamma
		{
			get;
			private set;
		}

		public double Vega
		{
			get;
			private set;
		}

		public double Theta
		{
			get;
			private set;
		}

		public double UndPrice
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			// A value outside the valid range is replaced with double.MaxValue, which stands for
			// "not computed" to callers.
			base.OnReadData(reader, serverVersion);

			this.ImpliedVol = reader.ReadDouble();
			if (this.ImpliedVol < 0.0)
			{ // -1 is the "not computed" indicator
				this.ImpliedVol = double.MaxValue;
			}
			this.Delta = reader.ReadDouble();
			// Any delta with an absolute value above 1 is treated as not computed, not just -2.
			if (Math.Abs(this.Delta) > 1)
			{ // -2 is the "not computed" indicator
				this.Delta = double.MaxValue;
			}

			// Below version 6, option price and dividend are sent only for model option ticks.
			if (this.Version >= 6 || this.TickType == (int)IB.TickType.ModelOption)
			{
				// introduced in version == 5
				this.OptPrice = reader.ReadDouble();
				if (this.OptPrice < 0.0)
				{ // -1 is the "not computed" indicator
					this.OptPrice = double.MaxValue;
				}

				this.PvDividend = reader.ReadDouble();
				if (this.PvDividend < 0.0)
				{ // -1 is the "not computed" indicator
					this.PvDividend = double.MaxValue;
				}
			}

			if (this.Version >= 6)
			{
				this.Gamma = reader.ReadDouble();
				// Gamma, vega and theta use the same test: any absolute value above 1 becomes
				// double.MaxValue.
				if (Math.Abs(this.Gamma) > 1)
				{ // -2 is the "not yet computed" indicator
					this.Gamma = double.MaxValue;
				}
				this.Vega = reader.ReadDouble();
				if (Math.Abs(this.Vega) > 1)
				{ // -2 is the "not yet computed" indicator
					this.Vega = double.MaxValue;
				}
				this.Theta = reader.ReadDouble();
				if (Math.Abs(this.Theta) > 1)
				{ // -2 is the "not yet computed" indicator
					this.Theta = double.MaxValue;
				}
				this.UndPrice = reader.ReadDouble();
				if (this.UndPrice < 0.0)
				{ // -1 is the "not computed" indicator
					this.UndPrice = double.MaxValue;
				}
			}
		}
	}
}
