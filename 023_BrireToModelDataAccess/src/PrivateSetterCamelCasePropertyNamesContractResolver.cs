using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace BrireTo.Model.DataAccess
{
	/// <summary>
	/// Enhaced <see cref="CamelCasePropertyNamesContractResolver"/> capable of writing
	/// to all properties with getter/setter, even private ones.
	/// </summary>
	public class PrivateSetterCamelCasePropertyNamesContractResolver : CamelCasePropertyNamesContractResolver
	{
		/// <summary>
		/// The default singleton instance of the <see cref="PrivateSetterCamelCasePropertyNamesContractResolver"/>
		/// class. It's faster to reuse cached property metadata than recalculate it each time.
		/// </summary>
		public static readonly PrivateSetterCamelCasePropertyNamesContractResolver Instance
			= new PrivateSetterCamelCasePropertyNamesContractResolver();

		/// <summary>
		/// Initializes a new instance of the <see cref="PrivateSetterCamelCasePropertyNamesContractResolver" /> class.
		/// </summary>
		/// <remarks>
		/// Use the singleton property <see cref="Instance"/> instead.
		/// </remarks>
		protected PrivateSetterCamelCasePropertyNamesContractResolver() { }

		/// <summary>
		/// Creates a <see cref="JsonProperty"/> for the given <see cref="MemberInfo"/>.
		/// </summary>
		/// <param name="member">The member to create a <see cref="JsonProperty" /> for.</param>
		/// <param name="memberSerialization">
		/// The member's parent <see cref="MemberSerialization"/>.
		/// </param>
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			// This resolver keeps the camel-case names from the base class and only changes
			// whether a property is writable.
			var property = base.CreateProperty(member, memberSerialization);
			if (property.Writable)
			{
				return property;
			}

			// Same rule as PrivateSetterContractResolver: any property with a setter of any access
			// becomes writable. Keep the two classes in step.
			property.Writable = member.IsPropertyWithSetter();

			return property;
		}
	}
}
