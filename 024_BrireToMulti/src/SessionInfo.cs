/*
 * Base settings for a session: an enabled flag, a description, a validation hook and display text.
 * The class appears as an expandable object in property grids.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.Multi
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SessionInfo
	{
		#region Constants

		public const string CATEGORY_APPEARANCE = "Appearance";
		public const string CATEGORY_BEHAVIOR = "Behavior";

		public const bool DEFAULT_ENABLED = true;

		#endregion

		public SessionInfo()
		{
			Enabled = true;
			Description = string.Empty;
		}

		[System.ComponentModel.Category(CATEGORY_BEHAVIOR)]
		[System.ComponentModel.Description("Indicates whether the session is enabled")]
		[DefaultValue(DEFAULT_ENABLED)]
		public bool Enabled { get; set; }

		[System.ComponentModel.Category(CATEGORY_APPEARANCE)]
		public string Description { get; set; }


		/// <summary>
		/// Returns error messages, and an empty list means the settings are valid. MultiProvider
		/// gathers these lists from enabled sessions before connecting.
		/// </summary>
		public virtual List<string> VerifySettings()
		{
			return new List<string>();
		}

		#region Overrides

		public override string ToString()
		{
			return ToString("Undefined");
		}

		protected virtual string ToString(string str)
		{
			// set description
			string desc = string.IsNullOrWhiteSpace(Description) ? str : Description;
			if (!Enabled)
				desc += " (disabled)";

			return desc;
		}

		#endregion

	} //class SessionInfo
} //namespace
