using BrireTo.Model.Entities;
using static System.String;

namespace BrireTo.Model.DataAccess
{
	/// <summary>
	/// Extensions to the <see cref="EntityWithEvents"/> interface.
	/// </summary>
	public static class EntityExtensions
	{
		/// <summary>
		/// Retrieves the actual <see cref="System.Type"/> of <paramref name="entity"/> and ensures
		/// that it's the one responsible for defining the entity and not a Castle lazy-loading proxy.
		/// </summary>
		public static System.Type GetActualEntityType(this EntityWithEvents entity)
		{
			var type = entity.GetType();

			// Only the type's namespace is checked. Any entity type placed in Castle.Proxies would
			// also be treated as a proxy.
			var isNHibernateProxyType = type.Namespace == "Castle.Proxies";

			return isNHibernateProxyType
				? type.BaseType // lazy-loading proxy types inherit from the actual type
				: type; // entity was not a proxy
		}
	}
}
