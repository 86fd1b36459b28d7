using System;
using System.Collections.Generic;
using System.Linq;

using OpenGameEngine.GameObjects;
using OpenGameEngine.Base;
using OpenGameEngine.Hud;

namespace OpenGameEngine.Scenes
{
    /// <summary>
    /// A GameScene that keeps track of all HudElements.
    /// Usually, a HudContainer.
    /// </summary>
    public abstract class GameScene : IDisposable
    {
        #region Props
        /// <summary>
        /// Scene's name. Default is the GUI.
        /// </summary>
        public string Name { get; protected set; }
        /// <summary>
        /// Used to remained in a load neutral state
        /// </summary>
        public bool IsLoaded { get; protected set; }
        /// <summary>
        /// Just an id generated with guid. Private cuz we need to use the name.
        /// </summary>
        private Guid Id { get; set; }
        /// <summary>
        /// Keeps track of all Hud Layers containing tons of hud elements.
        /// </summary>
        public List<HudLayer> HudLayer { get; set; }
        

        #endregion

        #region Methods
        /// <summary>
        /// Creates a nice GUID based name.
        /// </summary>
        public GameScene() 
        {
            // Each scene gets a unique GUID-based name until a subclass assigns its own. Id is set
            // only here.
            Id = Guid.NewGuid();
            Name = Id.ToString();
        }

        /// <summary>
        /// Loads all the hud layers and keep track of it's state
        /// </summary>
        /// <param name="e">So it can use Core.Load() stuff.</param>
        public virtual void Load(GameCoreEventArgs e) 
        {
            // This replaces HudLayer with an empty list, so any layers assigned before Load are
            // discarded. Overrides should add their layers after calling base.
            this.IsLoaded = true;
            HudLayer = new List<HudLayer>();
        }

        /// <summary>
        /// Being called by game core and draw all HudElements.
        /// </summary>
        /// <param name="e">RenderTarget is there..</param>
        public virtual void Draw(DrawEventArgs e) 
        {
            // Layers and their elements are drawn in list order. A hidden layer skips all of its
            // elements, whatever each element's own Visible is.
            foreach (HudLayer hudLayerElem in HudLayer) 
            {
                if (hudLayerElem.Visible) 
                {
                    foreach (GameObject childElem in hudLayerElem.GetElements()) 
                    {
                        if (childElem.Visible)
                            childElem.Draw(e);
                    }
                }
            }
        }
        /// <summary>
        /// Updates all the hud elements if needed.
        /// </summary>
        /// <param name="e">Core("NOT THE OPEN SOURCE")</param>
        public virtual void Update(GameCoreEventArgs e) 
        {
            // GameEngine always loads the current scene before calling this.
            if (!IsLoaded)
                throw new System.InvalidOperationException("The scene isn't loaded yet");

            foreach (HudLayer hudLayerElem in HudLayer)
            {
                if (hudLayerElem.Visible)
                {
                    foreach (GameObject childElem in hudLayerElem.GetElements())
                    {
                        // Every element in a visible layer is loaded, even if it is hidden or
                        // disabled. Elements in hidden layers stay unloaded until their layer
                        // becomes visible.
                        if (!childElem.IsLoaded)
                            childElem.Load(e);
                        // An element is updated only when it is both visible and enabled.
                        if (childElem.Visible && childElem.Enabled)
                            childElem.Update(e);
                    }
                }
            }
        }
        #endregion

        #region Destructors and Disposers
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        private Boolean _disposed = false;
        public void Dispose() 
        {
            // The flag keeps repeated Dispose calls from disposing the layers again.
            if (!_disposed) 
            {
                Dispose(true);                
                _disposed = true;
            }
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        // Dispose(Boolean disposeManagedResources) executes in two distinct scenarios.
        // If disposeManagedResources is true, then the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposeManagedResources is false, then the method has been called by the
        // runtime from inside the finalizer and you should not reference (access)
        // other managed objects, as they already have been garbage collected.
        // Only unmanaged resources can be disposed.
        public void Dispose(Boolean disposeManagedResources) 
        {
            if (disposeManagedResources) 
            {
                // After Dispose, Name is null, and Equals then compares null names.
                if (Name != null)
                    Name = null;
                if (HudLayer != null)
                {
                    // The layers are disposed but the list itself is kept.
                    foreach (HudLayer hudLayerElem in HudLayer) 
                    {
                        hudLayerElem.Dispose();
                    }
                }
            }
        }

        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~GameScene() 
        {
            if (!_disposed) 
            {
                // Do not re-create Dispose clean-up code here.
                // Calling Dispose(false) is optimal for readability and maintainability.
                Dispose(false);
                _disposed = true;
            }
        }
        #endregion Destructors and Disposers

        /// <summary>
        /// Making a none loaded scene loaded just by comparing name with id object
        /// as we don't have a way to identify object with the name NOT FOR EVER
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Non-scene objects and null fall back to reference equality, which gives false.
            bool b = base.Equals(obj);
            if (obj is GameScene) 
            {
                GameScene scene = (GameScene)obj;
                // Id is private and set only in the constructor, so in practice only the same
                // instance matches.
                if (scene.Name == this.Name && scene.Id == this.Id)
                    b = true;
                else
                    b = false;
            }
            return b;
        }
    }
}
