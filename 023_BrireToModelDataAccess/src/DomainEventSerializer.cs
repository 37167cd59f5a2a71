using BrireTo.Model.Entities;
using Newtonsoft.Json;

namespace BrireTo.Model.DataAccess
{
	/// <summary>
	/// Serializer used for storing <see cref="DomainEvent"/>s in, and loading them from, the database.
	/// </summary>
	public sealed class DomainEventSerializer
	{
		/// <summary>
		/// One shared settings object for every event. TypeNameHandling.All writes the CLR type
		/// into the JSON, so stored events can be read back as their concrete subtype.
		/// PreserveReferencesHandling adds $id/$ref, so shared or cyclic references survive the
		/// round trip.
		/// </summary>
		private static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings()
		{
			TypeNameHandling = TypeNameHandling.All,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ContractResolver = PrivateSetterContractResolver.Instance,
			ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
			PreserveReferencesHandling = PreserveReferencesHandling.Objects,
		};

		/// <summary>
		/// Serializes the <paramref name="domainEvent"/> into a JSON string.
		/// </summary>
		/// <param name="domainEvent">Event to serialize to JSON.</param>
		public static string SerializeToJson(DomainEvent domainEvent)
		{
			return JsonConvert.SerializeObject(domainEvent, JsonSerializerSettings);
		}

		/// <summary>
		/// Deserializes a <paramref name="domainEventJson"/> into a <see cref="DomainEvent"/>.
		/// </summary>
		/// <param name="domainEventJson">Event JSON to deserialize from.</param>
		public static TDomainEvent DeserializeFromJson<TDomainEvent>(string domainEventJson)
			where TDomainEvent : DomainEvent
		{
			// The JSON must be produced with the same settings. The $type it carries decides the
			// concrete type, and that type must be assignable to TDomainEvent.
			return JsonConvert.DeserializeObject<TDomainEvent>(domainEventJson, JsonSerializerSettings);
		}
	}
}
