using System.Drawing;
using DevExpress.Utils.Svg;

namespace BrireTo.Controls.Properties
{
    /// <summary>
    /// The controls' images. The images themselves are not part of the sources, so each is a
    /// blank placeholder of its usual size (16x16 bitmaps, empty SVG images).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap server_connected => Blank();
        internal static Bitmap server_disconnected => Blank();
        internal static Bitmap properties => Blank();
        internal static Bitmap import_start => Blank();
        internal static Bitmap instrument => Blank();
        internal static Bitmap solution => Blank();
        internal static Bitmap project => Blank();
        internal static Bitmap folder_closed => Blank();
        internal static Bitmap barFactoryNode => Blank();
        internal static Bitmap clock => Blank();
        internal static Bitmap Calendar_schedule => Blank();
        internal static Bitmap collapsed => Blank();
        internal static Bitmap expanded => Blank();
        internal static Bitmap empty => Blank();

        internal static SvgImage delete_outline => new SvgImage();
        internal static SvgImage play => new SvgImage();
        internal static SvgImage pause => new SvgImage();
        internal static SvgImage dots_horizontal => new SvgImage();
    }
}
