// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.LookAndFeel and DevExpress.Skins.
// Written from the callers in 026, 028 and 035, on plain Windows Forms: a skin is a name (and a
// palette name) that is remembered and announced; the controls keep their Windows Forms look.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    /// <summary>Names of the skins the callers ask for.</summary>
    public class SkinStyle
    {
        public SkinStyle(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;

        public static readonly SkinStyle WXI = new SkinStyle("WXI");
        public static readonly SkinStyle Basic = new SkinStyle("Basic");
        public static readonly SkinStyle Bezier = new SkinStyle("The Bezier");
    }

    /// <summary>The look of the application or of a control: the active skin and palette.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        string skinName = "WXI";
        string paletteName = "";

        public string SkinName { get => skinName; set => SetSkinStyle(value); }
        public string ActiveSkinName => skinName;
        public string ActiveSvgPaletteName => paletteName;
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;

        /// <summary>The look that applies: this one, or the default one when this follows the default.</summary>
        public UserLookAndFeel ActiveLookAndFeel => this != Default && UseDefaultLookAndFeel ? Default : this;

        public event EventHandler StyleChanged;

        public void SetSkinStyle(string skinName) => SetSkinStyle(skinName, "");

        public void SetSkinStyle(string skinName, string paletteName)
        {
            this.skinName = skinName ?? "";
            this.paletteName = paletteName ?? "";
            if (this != Default) UseDefaultLookAndFeel = false;
            if (this.paletteName != "") Skins.CommonSkins.AddPalette(this.paletteName);
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetSkinStyle(SkinStyle skin) => SetSkinStyle(skin?.Name, "");

        public void SetSkinStyle(SkinStyle skin, string paletteName) => SetSkinStyle(skin?.Name, paletteName);
    }
}

namespace DevExpress.Skins
{
    using DevExpress.LookAndFeel;
    using DevExpress.Utils.Svg;

    /// <summary>A skin: its name and its SVG palettes.</summary>
    public class Skin
    {
        public const string DefaultSkinPaletteName = "DefaultSkinPalette";

        public Skin(string name)
        {
            Name = name;
            var palette = new SvgPalette(DefaultSkinPaletteName);
            // The palette colours the callers read; the values are those of a dark theme.
            palette.SetSvgColor("Paint", Color.FromArgb(37, 37, 38));
            palette.SetSvgColor("Paint High", Color.FromArgb(45, 45, 48));
            palette.SetSvgColor("Paint Shadow", Color.FromArgb(30, 30, 30));
            palette.SetSvgColor("Brush", Color.FromArgb(241, 241, 241));
            palette.SetSvgColor("Brush Light", Color.FromArgb(153, 153, 153));
            palette.SetSvgColor("Brush Major", Color.FromArgb(255, 255, 255));
            palette.SetSvgColor("Brush Minor", Color.FromArgb(200, 200, 200));
            palette.SetSvgColor("Accent Paint", Color.FromArgb(0, 122, 204));
            palette.SetSvgColor("Accent Paint Light", Color.FromArgb(28, 151, 234));
            palette.SetSvgColor("Accent Brush", Color.White);
            palette.SetSvgColor("Red", Color.FromArgb(242, 76, 78));
            palette.SetSvgColor("Green", Color.FromArgb(24, 167, 155));
            palette.SetSvgColor("Blue", Color.FromArgb(0, 176, 240));
            palette.SetSvgColor("Yellow", Color.FromArgb(247, 138, 9));
            SvgPalettes[DefaultSkinPaletteName] = palette;
        }

        public string Name { get; }
        public SvgPaletteCollection SvgPalettes { get; } = new SvgPaletteCollection();

        public class SvgPaletteCollection : Dictionary<string, SvgPalette>
        {
            public SvgPaletteCollection() : base(StringComparer.OrdinalIgnoreCase) { }

            public new SvgPalette this[string name]
            {
                get => TryGetValue(name ?? "", out var p) ? p : (TryGetValue(DefaultSkinPaletteName, out p) ? p : null);
                set => base[name] = value;
            }
        }
    }

    /// <summary>Skins shared by all controls.</summary>
    public static class CommonSkins
    {
        static readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> palettes = new List<string>();

        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            string name = (lookAndFeel ?? UserLookAndFeel.Default).ActiveLookAndFeel.ActiveSkinName ?? "";
            lock (skins)
            {
                if (!skins.TryGetValue(name, out var skin))
                {
                    skins[name] = skin = new Skin(name);
                    palettes.ForEach(p => AddPalette(skin, p));
                }
                return skin;
            }
        }

        /// <summary>A palette asked for is one of every skin's palettes from then on (the palette picker lists it), coloured as the default one.</summary>
        internal static void AddPalette(string palette)
        {
            lock (skins)
            {
                if (!palettes.Contains(palette)) palettes.Add(palette);
                foreach (Skin skin in skins.Values) AddPalette(skin, palette);
            }
        }

        static void AddPalette(Skin skin, string palette)
        {
            if (!skin.SvgPalettes.ContainsKey(palette)) skin.SvgPalettes[palette] = skin.SvgPalettes[Skin.DefaultSkinPaletteName];
        }
    }

    /// <summary>The registered skins.</summary>
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        readonly List<Info.SkinBlobXmlCreator> creators = new List<Info.SkinBlobXmlCreator>();

        public IList<Info.SkinBlobXmlCreator> Skins => creators;

        public void RegisterSkin(Info.SkinBlobXmlCreator creator)
        {
            if (creator != null && !creators.Contains(creator)) creators.Add(creator);
        }
    }
}

namespace DevExpress.Skins.Info
{
    /// <summary>A skin held as an embedded resource of an assembly.</summary>
    public class SkinBlobXmlCreator
    {
        public SkinBlobXmlCreator(string skinName, string skinResourcePath, Assembly assembly, string baseSkinName)
        {
            SkinName = skinName;
            SkinResourcePath = skinResourcePath;
            Assembly = assembly;
            BaseSkinName = baseSkinName;
        }

        public string SkinName { get; }
        public string SkinResourcePath { get; }
        public Assembly Assembly { get; }
        public string BaseSkinName { get; }
    }
}
