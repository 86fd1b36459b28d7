// Stand-in for SharpDX.DirectWrite, which needs Windows: text is measured with System.Drawing.
using System;

namespace SharpDX.DirectWrite
{
    public class Factory : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A font family and a size in pixels.
    /// </summary>
    public class TextFormat : IDisposable
    {
        internal readonly System.Drawing.Font Font;

        public TextFormat(Factory factory, string fontFamilyName, float fontSize)
        {
            Font = new System.Drawing.Font(fontFamilyName, fontSize, System.Drawing.GraphicsUnit.Pixel);
        }

        public void Dispose()
        {
            Font.Dispose();
        }
    }

    public struct TextMetrics
    {
        public float Width;
        public float Height;
    }

    /// <summary>
    /// A text laid out in a format within a maximum size; Metrics holds the size it takes.
    /// </summary>
    public class TextLayout : IDisposable
    {
        public TextMetrics Metrics { get; private set; }

        public TextLayout(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
        {
            using (var image = new System.Drawing.Bitmap(1, 1))
            using (var graphics = System.Drawing.Graphics.FromImage(image))
            {
                var layoutArea = new System.Drawing.SizeF(Math.Min(maxWidth, int.MaxValue), Math.Min(maxHeight, int.MaxValue));
                System.Drawing.SizeF size = graphics.MeasureString(text, textFormat.Font, layoutArea);
                Metrics = new TextMetrics { Width = size.Width, Height = size.Height };
            }
        }

        /// <summary>
        /// Nothing is held once the text is measured.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
