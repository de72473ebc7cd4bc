using System.IO;
using System.Windows.Media.Imaging;

namespace CommonControl.UserClass
{
    /// <summary>
    /// System.Drawing.Bitmap → WPF BitmapSource
    /// </summary>
    public static class BConverterB
    {
        public static BitmapSource BitmapToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
