/*
 * Holds the skin and palette names that SkinManager stores as XML, plus the fallback defaults.
 */
using DevExpress.Skins;
using System;

namespace BrireTo.Skins
{
	[Serializable()]
	public class SkinManagerSettings
	{
		public string SkinName { get; set; }

		public string? PaletteName { get; set; }

		public void SetDefault()
		{
			this.SkinName = "brireto23";
			this.PaletteName = "Darkness";
		}
	}
}
