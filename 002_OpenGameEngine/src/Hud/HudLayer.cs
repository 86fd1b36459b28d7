using System;
using System.Collections.Generic;
using System.Linq;
using OpenGameEngine.GameObjects;

namespace OpenGameEngine.Hud
{
    /// <summary>
    /// HudLayer class for separating game content.
    /// </summary>
    public class HudLayer
    {
        /// <summary>
        /// Gets and sets visibility of this layer.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets and sets a collection of labels located on this layer.
        /// </summary>
        public List<HudLabel> Labels { get; set; }

        /// <summary>
        /// Gets and sets a collection of images located on this layer.
        /// </summary>
        public List<HudImage> Images { get; set; }

        /// <summary>
        /// Constructs a new instance of HudLayer object.
        /// </summary>
        public HudLayer()
        {
            Visible = true;
            Labels = new List<HudLabel>();
            Images = new List<HudImage>();
        }

        public void Dispose()
        {
            // The flag makes repeated calls release labels and images only once.
            if (!_disposed)
            {
                this.Dispose(true);
                _disposed = true;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so labels and images are left untouched during finalization.
        /// </summary>
        ~HudLayer()
        {
            if (!_disposed)
            {
                this.Dispose(false);
                _disposed = true;
            }
        }

        private bool _disposed = false;

        public void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
                if (Labels != null)
                {
                    foreach (HudLabel l in Labels)
                        l.Dispose();
                    // Labels is nulled after disposal, so GetElements throws on a disposed layer.
                    Labels = null;
                }
                if (Images != null)
                {
                    foreach (HudImage i in Images)
                        i.Dispose();
                    Images = null;
                }
            }
        }

        /// <summary>
        /// Gets a cast of all game objects hud layer contains.
        /// </summary>
        /// <returns>An array of game object instances.</returns>
        public GameObject[] GetElements()
        {
            List<GameObject> result = new List<GameObject>();
            // Labels come before images in the result, so callers see that order.
            result.AddRange(this.Labels.ToArray());
            result.AddRange(this.Images.ToArray());
            return result.ToArray();
        }
    }
}
