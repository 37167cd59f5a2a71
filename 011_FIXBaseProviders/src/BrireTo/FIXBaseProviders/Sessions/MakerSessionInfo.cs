using System.ComponentModel;
using QuickFix;

namespace BrireTo.FIXBaseProviders.Sessions
{
	/// <summary>
	/// Defines the settings of a maker session
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class MakerSessionInfo : IMakerSessionInfo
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
		/// Identification associating the session with an provider
		/// </summary>
		[Category("Settings")]
		public int ProviderId { get; set; }

		/// <summary>
		/// Sessions start enabled with an empty description, and SessionId stays null until a FIX
		/// session is attached.
		/// </summary>
		protected MakerSessionInfo()
		{
            Enabled = DefaultEnabled;
            Description = string.Empty;
		}

		/// <summary>
		/// The base class has no checks, so it returns an empty array, meaning valid; subclasses
		/// add their own checks.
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
