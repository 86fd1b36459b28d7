using System;
using System.Runtime.CompilerServices;
namespace OpenGameEngine.Base
{
    /// <summary>
    /// Defines game execution specifications.
    /// </summary>
    public class GameConfiguration
    {
        /// <summary>
        /// Gets nad sets game title.
        /// </summary>
        public String Title { get; set; }

        /// <summary>
        /// Gets nad sets game window width.
        /// </summary>
        public Int32 Width { get; set; }

        /// <summary>
        /// Gets nad sets game window height.
        /// </summary>
        public Int32 Height { get; set; }

        /// <summary>
        /// Gets nad sets vertical synchronization.
        /// </summary>
        public Boolean VSync { get; set; }

        /// <summary>
        /// Constructs a new instance of game settings with default values.
        /// </summary>
        public GameConfiguration()
            : this("Example Title")
        { }

        /// <summary>
        /// Constructs a new instance of game settings.
        /// </summary>
        public GameConfiguration(String title)
            : this(title, 800, 600, 60)
        { }

        /// <summary>
        /// Seconds per update, kept in step with UpdatesPerSecond; at 60 updates this is about
        /// 0.0167.
        /// </summary>
        internal double _secondsPerUpdate = 1.0 / 60;

        private int _ups = 60;

        /// <summary>
        /// Constructs a new instance of game settings.
        /// </summary>
        /// <param name="height">Game window height.</param>
        /// <param name="width">Game window width.</param>
        /// <param name="title">Game window title.</param>
        /// <param name="ups">Updates per second</param>
        public GameConfiguration(String title, Int32 width, Int32 height, int ups)
        {
            this.Title = title;
            this.Width = width;
            this.Height = height;
            this.VSync = false;
            // Goes through the property so the per-update interval is computed along with the
            // count.
            this.UpdatesPerSecond = ups;
        }

        /// <summary>
        /// Game updates per second.
        /// </summary>
        public int UpdatesPerSecond
        {
            get
            {
                return _ups;
            }
            set
            {
                this._ups = value;
                // Floating-point division, so zero yields infinity instead of throwing; 30 gives
                // about 0.0333 seconds.
                this._secondsPerUpdate = 1.0 / this._ups;
            }
        }
    }
}
