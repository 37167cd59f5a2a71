using System;
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;

using BrireTo.SI.Design;

namespace BrireTo.SI
{
	/// <summary>
	/// Used to filter result sets for the realtime API
	/// </summary>
	public class InstrumentFilter
	{
        /// <summary>
        /// Empty by default, so the JSON sends an empty Countries list unless a caller assigns one.
        /// </summary>
        readonly static string[] DEFAULT_COUNTRIES =      { };

        /// <summary>
        /// Internal like the historical filter; the shared static empty array is assigned by
        /// reference.
        /// </summary>
        internal InstrumentFilter()
		{
			this.Countries = DEFAULT_COUNTRIES;
		}

		/// <summary>
		/// instrument countries.
		/// </summary>
		[Description("Wildcard (*) is supported")]
		[System.ComponentModel.TypeConverter(typeof(StringArrayTypeConverter))]
		public string[] Countries
		{
			get;
			set;
		}

		/// <summary>
		/// Generate the json of this filter
		/// </summary>
		/// <returns></returns>
		internal string ToJSON()
		{
			// Produces {"Countries":[]} by default, or {"Countries":null} if the property was set
			// to null.
			var obj = new Dictionary<string, object>()
			{
				{ nameof(Countries), this.Countries },
			};

			return JsonConvert.SerializeObject(obj);
		}

		/// <summary>
		/// Reads back what ToJSON wrote; a key the JSON lacks keeps its value.
		/// </summary>
		internal void FromJSON(string json)
		{
			JsonConvert.PopulateObject(json, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// Always empty, so logging this filter shows no country list.
			return string.Empty;
		}
	}
}
