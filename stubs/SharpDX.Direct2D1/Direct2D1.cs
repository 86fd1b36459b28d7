// Stand-in for SharpDX.Direct2D1, which needs Windows: the render target draws with System.Drawing
// into a back buffer that EndDraw copies onto the window.
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SharpDX.Direct2D1
{
    public class Factory : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class RenderTargetProperties
    {
    }

    public enum PresentOptions
    {
        None,
        Immediately
    }

    public class HwndRenderTargetProperties
    {
        public IntPtr Hwnd { get; set; }
        public Size2 PixelSize { get; set; }
        public PresentOptions PresentOptions { get; set; }
    }

    public enum BitmapInterpolationMode
    {
        NearestNeighbor,
        Linear
    }

    public abstract class RenderTarget : IDisposable
    {
        protected readonly System.Drawing.Bitmap BackBuffer;
        protected readonly System.Drawing.Graphics Graphics;

        protected RenderTarget(Size2 pixelSize)
        {
            BackBuffer = new System.Drawing.Bitmap(pixelSize.Width, pixelSize.Height, PixelFormat.Format32bppPArgb);
            Graphics = System.Drawing.Graphics.FromImage(BackBuffer);
        }

        /// <summary>
        /// This stub does nothing here, so drawing calls also work without BeginDraw. Direct2D
        /// expects every drawing call on a render target to come between BeginDraw and EndDraw.
        /// </summary>
        public void BeginDraw()
        {
        }

        public virtual void EndDraw()
        {
            Graphics.Flush();
        }

        public void Clear(Color4 clearColor)
        {
            Graphics.Clear(ToColor(clearColor));
        }

        public void FillRectangle(RectangleF rect, Brush brush)
        {
            using (var fill = new System.Drawing.SolidBrush(brush.DrawingColor))
                Graphics.FillRectangle(fill, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void DrawText(string text, DirectWrite.TextFormat textFormat, RectangleF layoutRect, Brush defaultForegroundBrush)
        {
            using (var fill = new System.Drawing.SolidBrush(defaultForegroundBrush.DrawingColor))
                Graphics.DrawString(text, textFormat.Font, fill, new System.Drawing.RectangleF(layoutRect.X, layoutRect.Y, layoutRect.Width, layoutRect.Height));
        }

        public void DrawBitmap(Bitmap bitmap, RectangleF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode)
        {
            Graphics.InterpolationMode = interpolationMode == BitmapInterpolationMode.Linear ? InterpolationMode.Bilinear : InterpolationMode.NearestNeighbor;
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = opacity });
                // This stub truncates the destination to whole pixels, while Direct2D draws into
                // the fractional rectangle as given.
                var destination = new System.Drawing.Rectangle((int)destinationRectangle.X, (int)destinationRectangle.Y, (int)destinationRectangle.Width, (int)destinationRectangle.Height);
                Graphics.DrawImage(bitmap.Image, destination, 0, 0, bitmap.Image.Width, bitmap.Image.Height, System.Drawing.GraphicsUnit.Pixel, attributes);
            }
        }

        internal static System.Drawing.Color ToColor(Color4 color)
        {
            return System.Drawing.Color.FromArgb(color.ToBgra());
        }

        public virtual void Dispose()
        {
            Graphics.Dispose();
            BackBuffer.Dispose();
        }
    }

    /// <summary>
    /// A render target on a window. With PresentOptions.None a frame is presented at the next
    /// sixtieth of a second, as a vertical blank would; with Immediately at once.
    /// </summary>
    public class WindowRenderTarget : RenderTarget
    {
        private readonly IntPtr _hwnd;
        private readonly bool _waitForVerticalBlank;
        private readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        private const int FrameMilliseconds = 1000 / 60;

        public WindowRenderTarget(Factory factory, RenderTargetProperties renderTargetProperties, HwndRenderTargetProperties hwndProperties)
            : base(hwndProperties.PixelSize)
        {
            _hwnd = hwndProperties.Hwnd;
            _waitForVerticalBlank = hwndProperties.PresentOptions != PresentOptions.Immediately;
        }

        public override void EndDraw()
        {
            base.EndDraw();
            if (_waitForVerticalBlank)
                System.Threading.Thread.Sleep(FrameMilliseconds - (int)(_clock.ElapsedMilliseconds % FrameMilliseconds));
            Control window = Control.FromHandle(_hwnd);
            if (window == null || window.IsDisposed)
                return;
            using (var graphics = window.CreateGraphics())
                graphics.DrawImageUnscaled(BackBuffer, 0, 0);
        }
    }

    public abstract class Brush : IDisposable
    {
        internal System.Drawing.Color DrawingColor;

        /// <summary>
        /// This stub releases nothing, while SharpDX's Dispose releases the native brush.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(RenderTarget renderTarget, Color4 color)
        {
            DrawingColor = RenderTarget.ToColor(color);
        }
    }

    /// <summary>
    /// Pixels held for a render target, 32 bits each, blue, green, red and premultiplied alpha.
    /// </summary>
    public class Bitmap : IDisposable
    {
        internal readonly System.Drawing.Bitmap Image;

        public Bitmap(RenderTarget renderTarget, Size2 size)
        {
            Image = new System.Drawing.Bitmap(size.Width, size.Height, PixelFormat.Format32bppPArgb);
        }

        public void CopyFromMemory(int[] memory, int pitch)
        {
            var bounds = new System.Drawing.Rectangle(0, 0, Image.Width, Image.Height);
            BitmapData data = Image.LockBits(bounds, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
            for (int y = 0; y < Image.Height; y++)
                Marshal.Copy(memory, y * pitch / 4, data.Scan0 + y * data.Stride, Image.Width);
            Image.UnlockBits(data);
        }

        public void Dispose()
        {
            Image.Dispose();
        }
    }
}
