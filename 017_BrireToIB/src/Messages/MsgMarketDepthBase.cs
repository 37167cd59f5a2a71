/*
 * Abstract base for the fields shared by both depth messages; setters are protected so
 * MsgMarketDepth and MsgMarketDepthL2 each fill them from their own OnReadData.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	abstract class MsgMarketDepthBase
		: IncomingMessage
	{
		protected MsgMarketDepthBase(int id)
			: base(id)
		{
		}


		public int TickerId
		{
			get;
			protected set;
		}

		public int Position
		{
			get;
			protected set;
		}

		public int Operation
		{
			get;
			protected set;
		}

		public int Side
		{
			get;
			protected set;
		}

		public double Price
		{
			get;
			protected set;
		}

		public int Size
		{
			get;
			protected set;
		}
	}
}
