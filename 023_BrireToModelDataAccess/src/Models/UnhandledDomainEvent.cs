using System;

namespace BrireTo.Model.DataAccess.Models
{
	/// <summary>
	/// Represents an unhandled domain event in the database.
	/// </summary>
	public class UnhandledDomainEvent
	{
		/// <summary>
		/// Gets or sets the unique ID of the event.
		/// </summary>
		public long Id { get; set; }

		/// <summary>
		/// Gets or sets the time the event got raised.
		/// </summary>
		public DateTime RaisedAt { get; set; }

		/// <summary>
		/// Gets or sets the name of the entity type that raised the event.
		/// </summary>
		public string EntityType { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier of the entity that raised the event.
		/// </summary>
		public string EntityId { get; set; }

		/// <summary>
		/// Gets or sets the JSON-serialized body of the event.
		/// </summary>
		public string EventJson { get; set; }

		/// <summary>
		/// Gets or sets the amount of retries made to handle the event.
		/// </summary>
		public int FailureCount { get; set; }

		/// <summary>
		/// Gets or sets the last error, if any, during event handling.
		/// </summary>
		public string LastError { get; set; }

		/// <summary>
		/// Gets or sets the next time to pick this event up and retry handling it
		/// after an error occurred.
		/// </summary>
		public DateTime? NextPickupTime { get; set; }
	}
}
