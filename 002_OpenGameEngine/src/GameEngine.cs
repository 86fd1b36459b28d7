using OpenGameEngine.Base;
using OpenGameEngine.Scenes;

using SharpDX;
using SharpDX.Direct2D1;

namespace OpenGameEngine
{
    #region GameEngine
    /// <summary>
    /// A game engine using the good standards and nice tricks with the nice SharpDX library (986 \o/)
    /// </summary>
    public class GameEngine : Game
    {
        #region Props
        /// <summary>
        /// keeps track of the current scene by its name
        /// </summary>
        private string _sceneName;

        /// <summary>
        /// keeps track of the current scene by a pointer to it
        /// </summary>
        private GameScene _currScene;

        /// <summary>
        /// keeps track of all scenes
        /// </summary>
        public GameSceneCollection Scenes { get; set; }

        /// <summary>
        /// Switches the scene by its name
        /// </summary>
        public string SceneName 
        {
            get 
            {
                return _sceneName;
            }
            set 
            {
                if (value != _sceneName) 
                {
                    _sceneName = value;
                    // _sceneName is set first, but the CurrentScene setter then overwrites it with
                    // the scene's own Name, so SceneName always ends up matching the active scene.
                    CurrentScene = Scenes[value];
                }
            }
        }
        /// <summary>
        /// Switches the current scene
        /// </summary>
        public GameScene CurrentScene 
        {
            get 
            {
                return _currScene;
            }
            set 
            {
                // This is a reference comparison. The Equals override on GameScene is not used
                // here.
                if (value != _currScene) 
                {
                    _currScene = value;
                    // This writes the backing field, not SceneName, so the two setters do not call
                    // each other in a loop. With no current scene there is no name either.
                    _sceneName = _currScene?.Name;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Simple core's initialize method
        /// </summary>
        /// <param name="config">the device's configuration object using System.Width and System.Height for buffer sizes</param>
        protected override void Initialize(GameConfiguration config) 
        {
            base.Initialize(config);
            // Scenes stays null until Initialize runs, so SceneName and SwitchScene can only be
            // used after this point.
            this.Scenes = new GameSceneCollection();
        }

        /// <summary>
        /// Called by the core
        /// </summary>
        /// <param name="time">to get the time between frames</param>
        protected override void Draw(GameTime time)
        {
            base.Draw(time);

            DrawEventArgs e = new DrawEventArgs(this, time, RenderTarget2D);

            // When no scene is selected, or it is not loaded until its first Update, the frame is
            // drawn with no scene content.
            if (CurrentScene != null && CurrentScene.IsLoaded)
                CurrentScene.Draw(e);
        }

        /// <summary>
        /// Updates all CurrentScene's hud elements
        /// </summary>
        /// <param name="time">to get the time between frames</param>
        protected override void Update(GameTime time)
        {
            base.Update(time);

            GameCoreEventArgs e = new GameCoreEventArgs(this, time);
            // When no scene is selected, scene loading and updating are both skipped.
            if (CurrentScene == null)
                return;
            // A scene is loaded lazily on its first Update after becoming current, not at the
            // moment it is switched to.
            if (!CurrentScene.IsLoaded)
                CurrentScene.Load(e);
            CurrentScene.Update(e);
        }

        /// <summary>
        /// just a alternative method of switching scenes by its name
        /// </summary>
        /// <param name="sceneName">the nice name</param>
        public void SwitchScene(string sceneName) 
        {
            // Switching to the name that is already current does nothing.
            SceneName = sceneName;
        }

        /// <summary>
        /// Called whenever the windows are minimized etc, and stops the update and draw
        /// </summary>
        protected override void GameDeactivated()
        {
            // This only forwards to the base implementation.
            base.GameDeactivated();
        }
        #endregion
    }
    #endregion
}
