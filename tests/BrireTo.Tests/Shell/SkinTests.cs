/*
 * Starts the skin manager against the shared default look and feel and checks which skin and
 * palette it applies, with and without a settings file in the config folder. Each test begins from
 * WXI with the Darkness palette and no settings file, and any settings file found beforehand is
 * put back at the end. Start hands back an action that detaches the manager's handler from the
 * static StyleChanged event, so a manager from one test stops reacting during the next.
 */
using System;
using System.IO;
using System.Linq;
using BrireTo.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using Xunit;

namespace BrireTo.Tests.Shell
{
    /// <summary>
    /// The skin manager (028) the program creates at start: its default skin, the palette chosen
    /// from the ribbon's palette item saved to SkinManagerSettings.xml and applied at the next start.
    /// </summary>
    [Collection("Shell")]
    public class SkinTests : IDisposable
    {
        private readonly string file = Path.Combine(BrireTo.Installation.AppDataFolders.Config.FullName, "SkinManagerSettings.xml");
        private readonly string saved;

        public SkinTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Any existing settings file is kept in memory and removed, so the manager starts with
            // no saved settings. Dispose writes it back, or deletes the file the test wrote.
            saved = File.Exists(file) ? File.ReadAllText(file) : null;
            File.Delete(file);
            UserLookAndFeel.Default.SetSkinStyle(SkinStyle.WXI, "Darkness");
        }

        public void Dispose()
        {
            if (saved != null)
                File.WriteAllText(file, saved);
            else
                File.Delete(file);
        }

        /// <summary>
        /// Starts a manager as the program does and returns what ends it with the program: it stops
        /// following the skin.
        /// </summary>
        private static Action Start()
        {
            var manager = new SkinManager();
            // A delegate for the same instance and method compares equal to the one the manager
            // subscribed, so removing it detaches that subscription.
            var handler = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), manager, "Default_StyleChanged");
            return () => UserLookAndFeel.Default.StyleChanged -= handler;
        }

        [Fact]
        public void ThePaletteChosenIsSavedAndAppliedAtTheNextStart()
        {
            Action end = Start();
            // With no settings file, the manager switches to its own skin but keeps the Darkness
            // palette already set.
            Assert.Equal("brireto23", UserLookAndFeel.Default.ActiveSkinName);
            Assert.Equal("Darkness", UserLookAndFeel.Default.ActiveSvgPaletteName);

            var palette = new SkinPaletteDropDownButtonItem();
            // what opening the menu does
            void Open() => ((EventHandler)typeof(BarSubItem).GetField("GetItemData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(palette))(palette, EventArgs.Empty);
            Open();
            Assert.True(palette.ItemLinks.Single(p => p.Caption == "Darkness").Item is BarCheckItem darkness && darkness.Checked);
            palette.ItemLinks.Single(p => p.Caption == DevExpress.Skins.Skin.DefaultSkinPaletteName).Item.PerformClick();
            // Clicking a palette item saves the choice to the file at once.
            Assert.Contains("<PaletteName>DefaultSkinPalette</PaletteName>", File.ReadAllText(file));
            end();

            UserLookAndFeel.Default.SetSkinStyle(SkinStyle.WXI, "Darkness");
            end = Start();
            Assert.Equal("brireto23", UserLookAndFeel.Default.ActiveSkinName);
            // On the next start, the saved palette replaces Darkness.
            Assert.Equal(DevExpress.Skins.Skin.DefaultSkinPaletteName, UserLookAndFeel.Default.ActiveSvgPaletteName);
            Open();
            Assert.Contains(palette.ItemLinks, p => p.Caption == "Darkness");
            end();
        }

        [Fact]
        public void ASkinNoLongerThereLeavesTheSkinSetBeforeIt()
        {
            File.WriteAllText(file, "<?xml version=\"1.0\"?><SkinManagerSettings><SkinName>gone</SkinName><PaletteName>Dark</PaletteName></SkinManagerSettings>");
            Action end = Start();
            // A saved skin that is not registered is ignored together with its palette, and WXI
            // with Darkness stays.
            Assert.Equal("WXI", UserLookAndFeel.Default.ActiveSkinName);
            Assert.Equal("Darkness", UserLookAndFeel.Default.ActiveSvgPaletteName);
            end();
        }
    }
}
