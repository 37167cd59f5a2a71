// Stand-in for the editor framework's image lists (Veldevik.Common) that 001's completion repository
// loads: icon strips cut from embedded PNG resources, and the pick between normal and high-DPI lists.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Veldevik.Common
{
    /// <summary>
    /// Icons with an alpha channel, cut from one strip of square images.
    /// </summary>
    public class AlphaImageList
    {
        public AlphaImageList(Size imageSize)
        {
            ImageSize = imageSize;
        }

        public Size ImageSize { get; }
        public IList<Image> Images { get; } = new List<Image>();
    }

    public static class ImageListHelper
    {
        /// <summary>
        /// Cuts the embedded strip (images as wide as it is high) into an image list.
        /// </summary>
        public static ImageList LoadImageListFromStrip(Type type, string resourceName)
        {
            using (Bitmap strip = LoadStrip(type.Assembly, resourceName))
            {
                var list = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(strip.Height, strip.Height) };
                list.Images.AddStrip(strip);
                return list;
            }
        }

        internal static Bitmap LoadStrip(Assembly assembly, string resourceName)
        {
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
                throw new ArgumentException("Resource not found: " + resourceName, nameof(resourceName));
            using (stream)
                return new Bitmap(stream);
        }
    }

    public static class AlphaImageListHelper
    {
        public static AlphaImageList LoadImageListFromStrip(Assembly assembly, string resourceName)
        {
            using (Bitmap strip = ImageListHelper.LoadStrip(assembly, resourceName))
            {
                int size = strip.Height;
                var list = new AlphaImageList(new Size(size, size));
                for (int x = 0; x + size <= strip.Width; x += size)
                    list.Images.Add(strip.Clone(new Rectangle(x, 0, size, size), strip.PixelFormat));
                return list;
            }
        }
    }

    /// <summary>
    /// Gives the high-DPI image list when the screen is scaled past 100% and there is one.
    /// </summary>
    public class DisplayScaledImages<T> where T : class
    {
        private readonly Func<T> images;
        private readonly Func<T> imagesHighDpi;

        public DisplayScaledImages(Func<T> images, Func<T> imagesHighDpi)
        {
            this.images = images;
            this.imagesHighDpi = imagesHighDpi;
        }

        public T Images => DisplayScale.IsHigh && imagesHighDpi() != null ? imagesHighDpi() : images();
    }

    public class DisplayScaledImages : DisplayScaledImages<ImageList>
    {
        public DisplayScaledImages(Func<ImageList> images, Func<ImageList> imagesHighDpi) : base(images, imagesHighDpi)
        {
        }
    }

    public class DisplayScaledImagesEx : DisplayScaledImages<AlphaImageList>
    {
        public DisplayScaledImagesEx(Func<AlphaImageList> images, Func<AlphaImageList> imagesHighDpi) : base(images, imagesHighDpi)
        {
        }
    }

    internal static class DisplayScale
    {
        public static bool IsHigh
        {
            get
            {
                try
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                        return g.DpiX > 96;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
