/*
 * Immutable market data entry: action and type as FIX chars, time, price, size, and a book
 * position that defaults to -1 when not given.
 */
using System;

namespace BrireTo.FIXBaseProviders.Items
{
	public class MdEntry
	{
		public readonly char Action;
		public readonly char Type;
		public readonly DateTime Time;
		public readonly decimal Price;
		public readonly decimal Size;
		public readonly int Position;

		public MdEntry(char action, char type, DateTime time, decimal price, decimal size, int position = -1)
		{
			Action = action;
			Type = type;
			Time = time;
			Price = price;
			Size = size;
			Position = position;
		}
	}
}
