/*
 * A HUD game object that adds only a dispose pattern: the finalizer and Dispose() each call
 * Dispose(bool) at most once between them, guarded by the _disposed flag.
 */
using OpenGameEngine.Base;

namespace OpenGameEngine.Hud
{
    public class HudImage : GameObjects.GameObject
    {
        private bool _disposed = false;

        ~HudImage()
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
            // Runs even when already disposed, so after an explicit Dispose the finalizer never
            // runs.
            System.GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
            }
        }
    
    }
}
