/*
 * Registers every embedded resource under the compiled-skins prefix that ends in ".blob" as a
 * DevExpress skin. It then restores the last chosen skin and palette from an XML settings file.
 * The constructor's order matters: names must be loaded before the stored skin is applied, because
 * SetSkin ignores unknown names. Afterwards it listens for global style changes and saves them.
 * The isFreezed flag mutes that handler while SetSkin changes the style itself.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Skins.Info;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace BrireTo.Skins
{
	public class SkinManager
	{
		#region Variable declaration

		const string relativePath = "BrireTo.Skins.Compiled.";
		const string settingsFileName = "SkinManagerSettings.xml";
		List<string> names;
		SkinManagerSettings settings;
		/// <summary>
		/// Set only while SetSkin changes the global style, so Default_StyleChanged does not
		/// overwrite settings in the middle of that change.
		/// </summary>
		bool isFreezed;

		#endregion

		#region Properties

		/// <summary>
		/// Returns a copy of the list, and its indexes are the ones SetSkin(int) accepts.
		/// </summary>
		public string[] Names => names.ToArray();

		#endregion

		#region Constructors

		public SkinManager()
		{
			LoadSkins();
			LoadSettings();
			// isForced applies the stored skin even though settings already hold the same values;
			// if the stored name is not registered, nothing is applied.
			SetSkin(settings.SkinName, settings.PaletteName, true);
			UserLookAndFeel.Default.StyleChanged += Default_StyleChanged;
		}

		/// <summary>
		/// Records style changes made outside SetSkin into settings and writes them to disk.
		/// </summary>
		private void Default_StyleChanged(object? sender, EventArgs e)
		{
			if (isFreezed)
				return;

			settings.SkinName = UserLookAndFeel.Default.ActiveSkinName;

			// Blank palette names are stored as null, the same way SetSkin treats them.
			if (string.IsNullOrWhiteSpace(UserLookAndFeel.Default.ActiveSvgPaletteName) == false)
				settings.PaletteName = UserLookAndFeel.Default.ActiveSvgPaletteName;
			else
				settings.PaletteName = (string?)null;

			SaveSettings();
		}

		#endregion

		#region Load skins

		private void LoadSkins()
		{
			names = GetNames();

			foreach (string pName in names)
			{
				SkinBlobXmlCreator skinCreator = new SkinBlobXmlCreator(pName, relativePath, typeof(SkinManager).Assembly, (string?)null);
				DevExpress.Skins.SkinManager.Default.RegisterSkin(skinCreator);
			}
		}

		private List<string> GetNames()
		{
			string[] resources = this.GetType().Assembly.GetManifestResourceNames();
			List<string> result = new List<string>();

			foreach (string pResource in resources)
			{
				if (pResource.StartsWith(relativePath) &&
					pResource.EndsWith(".blob"))
				{
					// For example "BrireTo.Skins.Compiled.brireto23.blob" becomes "brireto23".
					string resultName = pResource.Replace(relativePath, string.Empty).Replace(".blob", string.Empty);
					result.Add(resultName);
				}
			}

			return result;
		}

		#endregion

		#region SetSkin

		public void SetSkin(int index)
		{
			// Out-of-range indexes are ignored without any error.
			if ((index < 0) || (index >= names.Count))
				return;

			string name = names[index];
			// Selecting a skin by index always clears the palette.
			SetSkin(name, null);
		}

		public void SetSkin(string skinName, string? paletteName = null, bool isForced = false)
		{
			if (names.Contains(skinName) == false)
				return;

			// Without isForced, repeating a call with the same skin and palette does nothing and
			// saves nothing.
			if ((settings.SkinName != skinName || settings.PaletteName != paletteName) | isForced)
			{
				isFreezed = true;

				if (string.IsNullOrWhiteSpace(paletteName))
					UserLookAndFeel.Default.SetSkinStyle(skinName);
				else
					UserLookAndFeel.Default.SetSkinStyle(skinName, paletteName);

				settings.SkinName = skinName;
				settings.PaletteName = paletteName;
				SaveSettings();

				isFreezed = false;
			}
		}

		#endregion

		#region Settings

		private string Path => Installation.AppDataFolders.Config.FullName + $@"\{settingsFileName}";

		private void LoadSettings()
		{
			string? settingsString;

			try
			{
				settingsString = File.ReadAllText(Path);
			}
			catch (Exception)
			{
				settingsString = null;
			}

			// A missing or unreadable file leaves null here and falls through to the defaults
			// branch.
			if (settingsString != null)
			{
				try
				{
					using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(settingsString)))
					{
						XmlSerializer serializer = new XmlSerializer(typeof(SkinManagerSettings));
						settings = (SkinManagerSettings)serializer.Deserialize(stream);
					}
				}
				catch (Exception)
				{
					// Malformed content falls back to the defaults as well.
					settings = new SkinManagerSettings();
					settings.SetDefault();
				}
			}
			else
			{
				settings = new SkinManagerSettings();
				settings.SetDefault();
			}
		}

		private void SaveSettings()
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(SkinManagerSettings));

				// the config folder is not there yet at the first start
				Directory.CreateDirectory(Installation.AppDataFolders.Config.FullName);
				StreamWriter writer = new StreamWriter(Path);
				serializer.Serialize(writer, settings);
				writer.Close();
			}
			catch (Exception e)
			{
				// Save failures are only logged; the in-memory settings keep the new values.
				Console.WriteLine("SkinManager:: Error saving settings: " + e);
			}
		}

		#endregion
	}
}
