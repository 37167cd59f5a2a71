using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace BrireTo.Model.DataAccess
{
	/// <summary>
	/// Enhanced <see cref="DefaultContractResolver"/> capable of writing to all properties
	/// with getter/setter, even private ones.
	/// </summary>
	public class PrivateSetterContractResolver : DefaultContractResolver
	{
		/// <summary>
		/// The default singleton instance of the <see cref="PrivateSetterContractResolver"/>
		/// class. It's faster to reuse cached property metadata than recalculate it each time.
		/// </summary>
		public static readonly PrivateSetterContractResolver Instance = new PrivateSetterContractResolver();

		/// <summary>
		/// Initializes a new instance of the <see cref="PrivateSetterContractResolver" /> class.
		/// </summary>
		/// <remarks>
		/// Use the singleton property <see cref="Instance"/> instead.
		/// </remarks>
		protected PrivateSetterContractResolver() { }

		/// <summary>
		/// Creates a <see cref="JsonProperty"/> for the given <see cref="MemberInfo"/>.
		/// </summary>
		/// <param name="member">The member to create a <see cref="JsonProperty"/> for.</param>
		/// <param name="memberSerialization">
		/// The member's parent <see cref="MemberSerialization"/>.
		/// </param>
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			// Properties the base resolver already allows writing are returned as they are.
			var property = base.CreateProperty(member, memberSerialization);
			if (property.Writable)
			{
				return property;
			}

			// This makes private or protected setters writable, so events and entities without
			// public setters can still be filled in on deserialization. Get-only properties and
			// fields stay as the base resolver set them.
			property.Writable = member.IsPropertyWithSetter();

			return property;
		}
	}
}
