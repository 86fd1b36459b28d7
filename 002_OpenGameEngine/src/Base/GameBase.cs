using OpenGameEngine.Hud;
using OpenGameEngine.Input;
using SharpDX;
using SharpDX.Windows;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace OpenGameEngine.Base
{
    /// <summary>
    /// Owns the window and the loop. Run drives everything in order: form creation, Initialize,
    /// input wiring, LoadContent, the loop, then UnloadContent, EndRun and Dispose.
    /// </summary>
    public abstract class GameBase
    {
        private FormWindowState _currentWindowState;
        private bool _disposed;
        private System.Windows.Forms.Form _form;
        private float _frameAccumulator;
        private int _frameCount;
        private GameConfiguration _gameConfig;
        
        /// <summary>
        ///     The state info for the Mouse, this is a custom data structure. Please refer to MouseStateInfo class for data
        ///     access properties.
        /// </summary>
        public MouseStateInfo CurrentMouseStateInfo { get; private set; }

        /// <summary>
        ///     The previous state info for the Mouse, this is a custom data structure. Please refer to MouseStateInfo class for
        ///     data access properties.
        /// </summary>
        public MouseStateInfo PreviousMouseStateInfo { get; private set; }

        /// <summary>
        ///     The current state of the keboard. Please refer to KeyboardStateInfo class for data access
        ///     properties.
        /// </summary>
        public KeyboardStateInfo CurrentKeyboardStateInfo { get; private set; }

        /// <summary>
        ///     The previous state of the keyboard. Please refer to KeyboardStateInfo class for data
        ///     access properties.
        /// </summary>
        public KeyboardStateInfo PreviousKeyboardStateInfo { get; private set; }

        ~GameBase()
        {
            if (!_disposed)
            {
                Dispose(false);
                _disposed = true;
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                Dispose(true);
                _disposed = true;
            }
            System.GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
                if (_form != null) _form.Dispose();
            }
        }

        protected abstract void Initialize(GameConfiguration config);

        /// <summary>
        /// Only valid once Run has created the form.
        /// </summary>
        protected IntPtr DisplayHandle
        {
            get { return _form.Handle; }
        }

        /// <summary>
        ///     The configuration info of this current instance of the game engine.
        /// </summary>
        public GameConfiguration Config
        {
            get { return _gameConfig; }
        }

        /// <summary>
        ///     The time elapsed between the previous frame and this one.
        /// </summary>
        public float FrameDelta { get; private set; }

        /// <summary>
        ///     The number of frames that are being rendered per second, averaged over roughly each second of rendering.
        /// </summary>
        public float FramePerSecond { get; private set; }

        protected virtual Form CreateForm(GameConfiguration config)
        {
            return new RenderForm(config.Title){ClientSize = new Size(config.Width, config.Height)};
        }

        public void Run()
        {
            Run(new GameConfiguration());
        }

        public void Run(GameConfiguration config)
        {
            if (config == null) //  Use the default configuration
                config = new GameConfiguration();

            _gameConfig = config;

            _form = CreateForm(config);

            // Runs before the input state objects exist, so Initialize cannot read keyboard or
            // mouse state.
            Initialize(config);

            var isFormClosed = false;
            var isFormResizing = false;

            CurrentKeyboardStateInfo = new KeyboardStateInfo();
            PreviousKeyboardStateInfo = new KeyboardStateInfo();

            CurrentMouseStateInfo = new MouseStateInfo();
            PreviousMouseStateInfo = new MouseStateInfo();

            _form.MouseMove += HandleMouseMove;
            _form.MouseDown += HandleMouseDown;
            _form.MouseUp += HandleMouseUp;
            _form.KeyUp += HandleKeyUp;
            _form.KeyDown += HandleKeyDown;

            _form.Deactivate += HandleDeactivate;
            _form.Activated += HandleActivate;

            _form.Resize += (o, args) =>
            {
                // Only maximize, minimize and restore reach HandleResize here; drag resizes are
                // handled once, at ResizeEnd.
                if (_form.WindowState != _currentWindowState) //  handle maximize and minimize conditions
                    HandleResize(o, args);
                _currentWindowState = _form.WindowState;
            };

            // While a drag resize is in progress, the loop keeps updating but skips Render.
            _form.ResizeBegin += (o, args) => { isFormResizing = true; };

            _form.ResizeEnd += (o, args) =>
            {
                isFormResizing = false;
                HandleResize(o, args);
            };

            _form.Closed += (o, args) => { isFormClosed = true; };

            LoadContent();

            // The clock starts before BeginRun, so the first OnUpdate measures from this point.
            clock.Start();

            BeginRun();

            RenderLoop.Run(_form, () =>
            {
                // After the form closes, any remaining ticks do nothing.
                if (isFormClosed) return;
                OnUpdate();

                if (!isFormResizing) Render();
            });

            // Reached only after RenderLoop.Run returns, which follows the form closing.
            UnloadContent();

            EndRun();

            // The form is disposed here, so Run ends with the window gone.
            Dispose();
        }

        protected virtual void LoadContent()
        {
            //  Does nothing yet
        }

        protected virtual void UnloadContent()
        {
            //  Does nothing yet
        }

        protected virtual void Update(GameTime time)
        {
            //  Does nothing
        }

        protected virtual void Draw(GameTime time)
        {
        }

        /// <summary>
        /// One update before the loop, so FrameDelta and the input history are set before the first
        /// Render.
        /// </summary>
        protected virtual void BeginRun()
        {
            OnUpdate();
        }

        protected virtual void EndRun()
        {
        }

        protected virtual void BeginDraw()
        {
            // Begin and end must alternate; a nested begin or an unmatched end throws.
            if (_drawing) throw new CoreException("Cannot begin drawing while it is already drawing", "GameBase.BeginDraw()", null);

            _drawing = true;
        }

        protected virtual void EndDraw()
        {
            if (!_drawing) throw new CoreException("Cannot end the drawing if it never started", "GameBase.EndDraw()", null);

            _drawing = false;
        }

        protected virtual void GameDeactivated()
        {
        }

        protected virtual void GameActivated()
        {
        }

        /// <summary>
        ///     Causes the running game to be terminated.
        /// </summary>
        public void Exit()
        {
            // Closing the form sets isFormClosed in Run, which stops the loop.
            _form.Close();
        }

        protected void OnUpdate()
        {
            FrameDelta = (float)clock.Update();
            // Update is skipped until more than Config._secondsPerUpdate has passed since the
            // previous Update; the input history is rolled with each Update.
            if (clock.ElapseTime - _lastUpdateTime <= Config._secondsPerUpdate)
                return;
            _lastUpdateTime = clock.ElapseTime;
            Update(clock);

            PreviousKeyboardStateInfo = CurrentKeyboardStateInfo.Copy();
            PreviousMouseStateInfo = CurrentMouseStateInfo.Copy();
        }

        /// <summary>
        ///     Returns the current size of the rendering area for the game. This may be different than the size of the form.
        /// </summary>
        protected System.Drawing.Size RenderingSize
        {
            get { return _form.ClientSize; }
        }

        private void Render()
        {
            _frameAccumulator += FrameDelta;
            _frameCount++;

            // Averages over about one unit of accumulated FrameDelta. For example, 61 frames whose
            // deltas sum to 1.02 give about 59.8 FPS.
            if (_frameAccumulator >= 1.0f)
            {
                FramePerSecond = _frameCount / _frameAccumulator;
                // The window title doubles as the FPS display.
                _form.Text = string.Concat(_gameConfig.Title, " - FPS: ", FramePerSecond);

                _frameAccumulator = 0;
                _frameCount = 0;
            }

            BeginDraw();
            Draw(clock);
            EndDraw();
        }

        protected virtual void MouseMove(MouseEventArgs e)
        {
            CurrentMouseStateInfo.SetLocation(new Vector2(e.X,e.Y));
        }

        protected virtual void MouseUp(MouseEventArgs e)
        {
            CurrentMouseStateInfo.SetButton(e.Button, false);
        }

        protected virtual void MouseDown(MouseEventArgs e)
        {
            CurrentMouseStateInfo.SetButton(e.Button, true);
        }

        protected virtual void KeyDown(KeyEventArgs e)
        {
            CurrentKeyboardStateInfo.SetKey(e.KeyCode, true);

            // Escape always exits, unless a subclass overrides KeyDown without calling this base.
            if (e.KeyCode == Keys.Escape)
                Exit();
        }

        protected virtual void KeyUp(KeyEventArgs e)
        {
            CurrentKeyboardStateInfo.SetKey(e.KeyCode, false);
        }

        private bool _drawing = false;

        private readonly GameTime clock = new GameTime();

        private double _lastUpdateTime;

        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            MouseMove(e);
        }

        private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            MouseUp(e);
        }

        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            MouseDown(e);
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            KeyDown(e);
        }

        private void HandleKeyUp(object sender, KeyEventArgs e)
        {
            KeyUp(e);
        }

        private void HandleResize(object sender, EventArgs e)
        {
            if (_form.WindowState == FormWindowState.Minimized)
            {
            }
        }

        private void HandleDeactivate(object sender, EventArgs e)
        {
            GameDeactivated();
        }

        private void HandleActivate(object sender, EventArgs e)
        {
            GameActivated();
        }
    }
}
