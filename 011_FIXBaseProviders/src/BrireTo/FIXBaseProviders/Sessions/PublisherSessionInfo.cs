using System.ComponentModel;
using QuickFix;

namespace BrireTo.FIXBaseProviders.Sessions
{
	/// <summary>
	/// Defines the settings of a publisher session
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class PublisherSessionInfo : IPublisherSessionInfo
	{
		/// <summary>
		/// Default value indicating whether this session defines an enabled connection
		/// </summary>
		public const bool DefaultEnabled = true;

		/// <summary>
		/// Controls whether this session is used
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates whether the session is enabled")]
		[DefaultValue(DefaultEnabled)]
		public bool Enabled { get; set; }

		/// <summary>
		/// Name given to this session
		/// </summary>
		[Category("Appearance")]
		public string Description { get; set; }

		/// <summary>
		/// Identifies the assoicated FIX session
		/// </summary>
		[Browsable(false)]
		public SessionID SessionId { get; set; }

		/// <summary>
		/// Identification associating the sessions with an internal user
		/// </summary>
		[Category("Settings")]
		public int InternalUserId { get; set; }

		/// <summary>
		/// Single or comma delimited list of identifications associating the session with provider sources<br/>
		/// Empty or null indicates to associate with all source users
		/// </summary>
		[Category("Settings")]
		public string SourceUserIds { get; set; }

		/// <summary>
		/// Sessions start enabled with an empty description, and SourceUserIds stays null, which
		/// per its summary means all source users.
		/// </summary>
		protected PublisherSessionInfo()
		{
            Enabled = DefaultEnabled;
            Description = string.Empty;
		}

		/// <summary>
		/// The base class has no checks, so it returns an empty array; an empty result counts as
		/// valid.
		/// </summary>
		public virtual string[] VerifySettings()
		{
            return new string[0];
        }

		public override string ToString()
		{
            return $"{Description}" + (Enabled ? string.Empty : " (disabled)");
        }
	}
}
