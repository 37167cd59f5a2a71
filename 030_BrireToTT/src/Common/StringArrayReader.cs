/*
 * Forward-only cursor over a string array; each read consumes one item, and reading past the end
 * throws.
 */
namespace BrireTo.TT.Common
{
	class StringArrayReader
	{
		private readonly string[] _items;
		private int _index;

		public StringArrayReader(string[] items)
		{
			_items = items;
			_index = 0;
		}

		public string ReadLine()
		{
			return _items[_index++];
		}

		public int ReadInt32()
		{
			return int.Parse(ReadLine());
		}
	}
}
