using System;

using SharpDX.Direct2D1;

namespace OpenGameEngine.Base
{
    /// <summary>
    /// Holds a reference to the current core and GameTime class. You can also get the
    /// latest frame time/status.
    /// </summary>
    public class GameCoreEventArgs : EventArgs
    {
        /// <summary>
        /// Reference to the core object
        /// </summary>
        public Game Core { get; protected set; }
        /// <summary>
        /// Provides intel about the GameTime object, latest time/status
        /// </summary>
        public GameTime Time { get; protected set; }
        /// <summary>
        /// just initializes the variables
        /// </summary>
        /// <param name="core">current reference of the core</param>
        /// <param name="time">game time core's reference</param>
        public GameCoreEventArgs(Game core, GameTime time)
            : base()
        {
            // Core is typed as the base Game, so handlers that need engine members must cast it.
            this.Core = core;
            this.Time = time;
        }
    }
    /// <summary>
    /// This adds the render target to the core arguments and is created only for the draw pass.
    /// </summary>
    public class DrawEventArgs : GameCoreEventArgs 
    {
        public RenderTarget Target { get; protected set; }
        public DrawEventArgs(Game core, GameTime time, RenderTarget target)
            : base(core, time)
        {
            this.Target = target;
        }

        /// <summary>
        /// Draws the image stretched over the rectangle.
        /// </summary>
        public void DrawImage(OpenGameEngine.Drawing.Bitmap image, SharpDX.RectangleF rectangle)
        {
            using (Bitmap bitmap = new Bitmap(Target, new SharpDX.Size2(image.Width, image.Height)))
            {
                bitmap.CopyFromMemory(image.Pixels, image.Width * 4);
                Target.DrawBitmap(bitmap, rectangle, 1.0f, BitmapInterpolationMode.Linear);
            }
        }
    }
}
