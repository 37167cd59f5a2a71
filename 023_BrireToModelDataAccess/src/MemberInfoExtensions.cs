using System.Reflection;

namespace BrireTo.Model.DataAccess
{
	internal static class MemberInfoExtensions
	{
		/// <summary>
		/// Determines whether the specified member is a property which has a setter.
		/// </summary>
		/// <param name="member">The member to check.</param>
		/// <returns><c>true</c> if the specified member is a property with setter.</returns>
		internal static bool IsPropertyWithSetter(this MemberInfo member)
		{
			// Fields and other non-property members give false. nonPublic: true makes a private
			// setter count.
			return (member as PropertyInfo)?.GetSetMethod(nonPublic: true) != null;
		}
	}
}
