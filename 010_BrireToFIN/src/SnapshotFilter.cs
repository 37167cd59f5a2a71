/*
 * Five off-by-default switches for company profile, executive, and ETF holder and weighting data,
 * stored as JSON through the DataFilter base.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.FIN
{
	public class SnapshotFilter : DataFilter
	{
		/// <summary>
		/// The properties have no initializers; their C# default of false matches these constants,
		/// so setting a constant to true would need an initializer too.
		/// </summary>
		private const bool DEFAULT_PROFILE = false;
		private const bool DEFAULT_KEY_EXECUTIVES = false;
		private const bool DEFAULT_ETF_HOLDERS = false;
		private const bool DEFAULT_ETF_SECTOR_WEIGHTINGS = false;
		private const bool DEFAULT_ETF_COUNTRY_WEIGHTINGS = false;

		internal SnapshotFilter() : base() { }

		[DefaultValue(DEFAULT_PROFILE)]
		public bool Profile { get; set; }

		[DefaultValue(DEFAULT_KEY_EXECUTIVES)]
		public bool KeyExecutives { get; set; }

		[DefaultValue(DEFAULT_ETF_HOLDERS)]
		public bool ETFHolders { get; set; }

		[DefaultValue(DEFAULT_ETF_SECTOR_WEIGHTINGS)]
		public bool ETFSectorWeightings { get; set; }

		[DefaultValue(DEFAULT_ETF_COUNTRY_WEIGHTINGS)]
		public bool ETFCountryWeightings { get; set; }

		private protected override IDictionary<string, object> GetProperties()
		{
			// Key names match the property names, and SetProperties reads the same keys back.
			return new Dictionary<string, object>()
			{
				{ "Profile", Profile },
				{ "KeyExecutives", KeyExecutives },
				{ "ETFHolders", ETFHolders },
				{ "ETFSectorWeightings", ETFSectorWeightings },
				{ "ETFCountryWeightings", ETFCountryWeightings }
			};
		}

		private protected override void SetProperties(IDictionary<string, object> properties)
		{
			// A missing key or a non-bool value throws; the base FromJson swallows it, so this and
			// later properties keep their values.
			Profile = (bool)properties["Profile"];
			KeyExecutives = (bool)properties["KeyExecutives"];
			ETFHolders = (bool)properties["ETFHolders"];
			ETFSectorWeightings = (bool)properties["ETFSectorWeightings"];
			ETFCountryWeightings = (bool)properties["ETFCountryWeightings"];
		}
	}
}
