using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LibraryRevit
{
    class ImageUti
    {
        /// <summary>
        /// Converts a bitmap into a WPF image through a PNG stream.
        /// </summary>
        public static ImageSource GetImageSource(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // Rewind after saving, since the decoder reads from the current position.
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes everything in EndInit, so the image outlives the disposed stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }
    }
}
