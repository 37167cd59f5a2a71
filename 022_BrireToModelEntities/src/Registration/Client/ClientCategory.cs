/*
 * Defines a closed set of client categories as SmartEnum instances, each pairing its field name
 * with an integer value; the private constructor keeps the fields below the only instances.
 */
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration.Client
{
	/// <summary>
	/// Client Category
	/// </summary>
	public sealed class ClientCategory : SmartEnum<ClientCategory>
	{
		/// <summary>
		/// Value 0 is for no category; the other categories run 1 to 4 in declaration order.
		/// </summary>
		public static readonly ClientCategory None = new ClientCategory(nameof(None), 0);
		public static readonly ClientCategory ECP = new ClientCategory(nameof(ECP), 1);
		public static readonly ClientCategory Professional = new ClientCategory(nameof(Professional), 2);
		public static readonly ClientCategory Retail = new ClientCategory(nameof(Retail), 3);
		public static readonly ClientCategory RetailESMA = new ClientCategory(nameof(RetailESMA), 4);

		/// <summary>
		/// ClientCategory
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		private ClientCategory(string name, int value) : base(name, value)
		{
		}
	}
}
