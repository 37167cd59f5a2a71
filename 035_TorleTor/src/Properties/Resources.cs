/*
 * Supplies the program's images and the new-solution template as static properties that build a
 * fresh object on every read. Vector images all come from one blank 16x16 SVG document, bitmaps
 * are new empty 16x16 bitmaps, and the unknown-project icon is a copy of the system application
 * icon. Nothing is cached, so two reads of the same property give two separate objects, and each
 * Bitmap or Icon read is the caller's to dispose.
 */
using System.Drawing;
using System.Text;
using DevExpress.Utils.Svg;

namespace TorleTor.Properties
{
    /// <summary>
    /// The program's resources. No image file ships with the first commit, so each image is a
    /// blank placeholder: an empty 16x16 SVG image, a blank bitmap, the system's application icon.
    /// EmptySolution is the solution file a new solution starts from.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// An SVG root with a size and a view box but no content, so it renders as nothing at
        /// 16x16.
        /// </summary>
        private const string BlankSvg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 16 16\"></svg>";

        /// <summary>
        /// Wraps the UTF-8 bytes of BlankSvg in a new MemoryStream for each image; every SvgImage
        /// property calls this, so no two of them share an instance.
        /// </summary>
        private static SvgImage Blank()
        {
            return new SvgImage(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(BlankSvg)));
        }

        /// <summary>
        /// Text of an empty Visual Studio solution: a leading blank line, the format header, and a
        /// Global section holding only the solution-properties block, with no project entries.
        /// Lines end in CRLF. A new array is built on each read, so a caller that changes the bytes
        /// does not affect the next read.
        /// </summary>
        public static byte[] EmptySolution => Encoding.UTF8.GetBytes(
            "\r\n" +
            "Microsoft Visual Studio Solution File, Format Version 12.00\r\n" +
            "# Visual Studio Version 17\r\n" +
            "VisualStudioVersion = 17.0.31903.59\r\n" +
            "MinimumVisualStudioVersion = 10.0.40219.1\r\n" +
            "Global\r\n" +
            "\tGlobalSection(SolutionProperties) = preSolution\r\n" +
            "\t\tHideSolutionNode = FALSE\r\n" +
            "\tEndGlobalSection\r\n" +
            "EndGlobal\r\n");

        /// <summary>
        /// Cloned because SystemIcons.Application is a shared instance; the copy can be disposed by
        /// its user without touching the system icon.
        /// </summary>
        public static Icon UnknownProject => (Icon)SystemIcons.Application.Clone();

        /// <summary>
        /// new Bitmap(16, 16) uses a 32-bit ARGB format with every pixel zero, so these bitmaps are
        /// fully transparent.
        /// </summary>
        public static Bitmap instrument_add => new Bitmap(16, 16);
        public static Bitmap instrument_delete => new Bitmap(16, 16);
        public static Bitmap project_cs => new Bitmap(16, 16);

        public static SvgImage account_network_outline => Blank();
        public static SvgImage account_outline => Blank();
        public static SvgImage application_cog => Blank();
        public static SvgImage briefcase_outline => Blank();
        public static SvgImage brireto => Blank();
        public static SvgImage chart_line => Blank();
        public static SvgImage chart_scatter => Blank();
        public static SvgImage close_box_multiple_outline => Blank();
        public static SvgImage cloud_alert => Blank();
        public static SvgImage cloud_check_green => Blank();
        public static SvgImage cloud_off_outline => Blank();
        public static SvgImage cloud_search_outline => Blank();
        public static SvgImage code_tags => Blank();
        public static SvgImage console => Blank();
        public static SvgImage console_network_outline => Blank();
        public static SvgImage content_copy => Blank();
        public static SvgImage content_cut => Blank();
        public static SvgImage content_paste => Blank();
        public static SvgImage cube => Blank();
        public static SvgImage database_search_outline => Blank();
        public static SvgImage delete_outline => Blank();
        public static SvgImage dots_horizontal => Blank();
        public static SvgImage exclamation_thick_yellow => Blank();
        public static SvgImage file_check_outline => Blank();
        public static SvgImage file_code => Blank();
        public static SvgImage file_code_outline_green => Blank();
        public static SvgImage file_code_outline_yellow => Blank();
        public static SvgImage file_cog_outline => Blank();
        public static SvgImage file_find_outline => Blank();
        public static SvgImage file_outline => Blank();
        public static SvgImage file_search_outline => Blank();
        public static SvgImage file_tree_outline => Blank();
        public static SvgImage find_replace => Blank();
        public static SvgImage folder_open_outline => Blank();
        public static SvgImage folder_outline => Blank();
        public static SvgImage import_outline => Blank();
        public static SvgImage language_csharp => Blank();
        public static SvgImage language_python => Blank();
        public static SvgImage pause => Blank();
        public static SvgImage play => Blank();
        public static SvgImage play_speed => Blank();
        public static SvgImage redo_variant => Blank();
        public static SvgImage source_repository => Blank();
        public static SvgImage stop1 => Blank();
        public static SvgImage tag_plus_outline => Blank();
        public static SvgImage undo_variant => Blank();
        public static SvgImage web => Blank();
        public static SvgImage xml => Blank();
    }
}
