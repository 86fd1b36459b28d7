using System.Windows.Forms;
using OpenGameEngine;
using OpenGameEngine.Base;

namespace ChopperGame
{
    /// <summary>
    /// The game: one chopper, loaded on the first update, then updated and drawn every frame and
    /// handed the window's mouse buttons and keys while it accepts them.
    /// </summary>
    public class HelicopterGame : GameEngine
    {
        protected readonly Chopper Player = new Chopper();

        /// <summary>
        /// The arguments of the latest update, which input is handed on with.
        /// </summary>
        private GameCoreEventArgs _coreArgs;

        protected override void Update(GameTime time)
        {
            base.Update(time);
            _coreArgs = new GameCoreEventArgs(this, time);
            if (!Player.IsLoaded)
                Player.Load(_coreArgs);
            Player.Update(_coreArgs);
        }

        protected override void Draw(GameTime time)
        {
            base.Draw(time);
            if (Player.IsLoaded)
                Player.Draw(new DrawEventArgs(this, time, RenderTarget2D));
        }

        protected override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);
            if (Player.AcceptsMouseInput)
                Player.MouseDown(_coreArgs, e.Button);
        }

        protected override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);
            if (Player.AcceptsMouseInput)
                Player.MouseUp(_coreArgs, e.Button);
        }

        protected override void KeyDown(KeyEventArgs e)
        {
            base.KeyDown(e);
            if (Player.AcceptsKeyboardInput)
                Player.KeyDown(_coreArgs, e.KeyCode);
        }

        protected override void KeyUp(KeyEventArgs e)
        {
            base.KeyUp(e);
            if (Player.AcceptsKeyboardInput)
                Player.KeyUp(_coreArgs, e.KeyCode);
        }
    }

    public static class Program
    {
        [System.STAThread]
        public static void Main()
        {
            new HelicopterGame().Run(new GameConfiguration("Chopper"));
        }
    }
}
