using System.Diagnostics;

namespace OpenGameEngine.Base
{
    /// <summary>
    /// Stopwatch wrapper.
    /// </summary>
    public class GameTime
    {
        private Stopwatch _stopwatch;
        private double _lastUpdate;

        /// <summary>
        /// Constructs a new instance of stopwatch.
        /// </summary>
        public GameTime()
        {
            this._stopwatch = new Stopwatch();
        }

        /// <summary>
        /// Stopwatch start and resume method.
        /// </summary>
        public void Start()
        {
            // The reference point is kept, so the first Update after resuming returns the time
            // since the previous Update, the pause excluded.
            this._stopwatch.Start();
        }

        /// <summary>
        /// Stopwatch pausation method.
        /// </summary>
        public void Stop()
        {
            this._stopwatch.Stop();
        }

        /// <summary>
        /// Calculates elapsed time since last update call.
        /// </summary>
        /// <returns></returns>
        public double Update()
        {
            double elapse = this.ElapseTime;
            // Seconds since the previous Update; with readings of 1.250 and then 1.266 this
            // returns 0.016.
            double toRet = elapse - _lastUpdate;
            this._lastUpdate = elapse;
            return toRet;
        }

        /// <summary>
        /// Gets elapsed time in seconds.
        /// </summary>
        public double ElapseTime { get { return _stopwatch.ElapsedMilliseconds * 0.001; } }
    }
}
