using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace OpenGameEngine.Drawing
{
    /// <summary>
    /// An image read into memory, 32 bits a pixel: blue, green, red and premultiplied alpha, row
    /// after row. DrawEventArgs.DrawImage hands these pixels to the render target.
    /// </summary>
    public class Bitmap
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        internal int[] Pixels { get; private set; }

        /// <summary>
        /// Reads an image, such as a PNG, from the stream.
        /// </summary>
        public static Bitmap LoadFromStream(Stream stream)
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(stream))
            {
                Bitmap bitmap = new Bitmap { Width = image.Width, Height = image.Height, Pixels = new int[image.Width * image.Height] };
                BitmapData data = image.LockBits(new System.Drawing.Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
                // At 32 bits a pixel a row's stride is its width in pixels.
                Marshal.Copy(data.Scan0, bitmap.Pixels, 0, bitmap.Pixels.Length);
                image.UnlockBits(data);
                return bitmap;
            }
        }
    }
}
