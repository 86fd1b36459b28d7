using SharpDX;
using SharpDX.Direct2D1;

namespace OpenGameEngine.Base
{
    /// <summary>
    /// Draws through Direct2D: Initialize creates the factories and the render target on the
    /// window, each frame is cleared before Draw, and all of it is released after the loop.
    /// </summary>
    public class Game : GameBase
    {
        private Factory _factory2D;

        /// <summary>
        /// The DirectWrite factory that text is formatted and measured with.
        /// </summary>
        public SharpDX.DirectWrite.Factory FactoryWrite { get; private set; }

        /// <summary>
        /// The render target on the window, sized by the configuration.
        /// </summary>
        public RenderTarget RenderTarget2D { get; private set; }

        protected override void Initialize(GameConfiguration config)
        {
            _factory2D = new Factory();
            RenderTarget2D = new WindowRenderTarget(_factory2D, new RenderTargetProperties(), new HwndRenderTargetProperties
            {
                Hwnd = DisplayHandle,
                PixelSize = new Size2(config.Width, config.Height),
                // Without VSync frames are presented at once, not at the vertical blank.
                PresentOptions = config.VSync ? PresentOptions.None : PresentOptions.Immediately
            });
            FactoryWrite = new SharpDX.DirectWrite.Factory();
        }

        protected override void BeginDraw()
        {
            base.BeginDraw();
            RenderTarget2D.BeginDraw();
            RenderTarget2D.Clear(Color.Black);
        }

        protected override void EndDraw()
        {
            RenderTarget2D.EndDraw();
            base.EndDraw();
        }

        protected override void EndRun()
        {
            base.EndRun();
            FactoryWrite.Dispose();
            RenderTarget2D.Dispose();
            _factory2D.Dispose();
        }
    }
}
