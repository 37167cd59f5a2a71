using System.Drawing;
using DevExpress.Utils.Svg;

namespace BrireTo.Shared.Properties
{
    /// <summary>
    /// The shell's images. No image file ships with the first commit, so each one is a blank
    /// placeholder: an empty 16x16 SVG image, or a blank bitmap for the splash picture.
    /// </summary>
    public class Resources
    {
        private const string BlankSvg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 16 16\"></svg>";

        private static SvgImage Blank()
        {
            return new SvgImage(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(BlankSvg)));
        }

        public static Bitmap Brireto_Splash3 => new Bitmap(550, 322);

        public static SvgImage briefcase_outline => Blank();
        public static SvgImage brireto => Blank();
        public static SvgImage chart_line => Blank();
        public static SvgImage chart_scatter => Blank();
        public static SvgImage console => Blank();
        public static SvgImage console_network_outline => Blank();
        public static SvgImage database_outline => Blank();
        public static SvgImage database_search_outline => Blank();
        public static SvgImage dots_horizontal => Blank();
        public static SvgImage exclamation_thick_yellow => Blank();
        public static SvgImage file_code => Blank();
        public static SvgImage file_tree_outline => Blank();
        public static SvgImage layers_outline => Blank();
        public static SvgImage pulse => Blank();
    }
}
