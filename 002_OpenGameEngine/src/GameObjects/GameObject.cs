using OpenGameEngine.Base;
using SharpDX;

namespace OpenGameEngine.GameObjects
{
    /// <summary>
    /// Base for engine objects. Load must run before use: it sets Scale, Position and Name, which
    /// the constructor leaves at their defaults.
    /// </summary>
    public abstract class GameObject
    {
        private float _collisionRadius = 10;

        private RectangleF CollisionPadding;

        /// <summary>
        ///     The unique ID of this object. This is accessible internally.
        /// </summary>
        protected internal System.Guid UniqueID { get; private set; }

        /// <summary>
        /// The two dimmensional location of the gameObject in it's World.
        /// </summary>
        public virtual Vector2 Position { get; set; }

        /// <summary>
        ///     The overal scale of the Sprite, this will affect both horizontally and vertically
        /// </summary>
        public float Scale { get; set; }

        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public bool IsLoaded { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Whether the game hands this object its keys and mouse buttons.
        /// </summary>
        public bool AcceptsKeyboardInput { get; set; }
        public bool AcceptsMouseInput { get; set; }

        public float CollisionRadius
        {
            get
            {
                return _collisionRadius;
            }
            set
            {
                // Also copies the radius into every side of CollisionPadding, which
                // GetRectangleCollider reads.
                _collisionRadius = value;
                CollisionPadding.Bottom = value;
                CollisionPadding.Left = value;
                CollisionPadding.Right = value;
                CollisionPadding.Top = value;

            }
        }

        public GameObject()
        {
            //  Assign this object a unique ID
            UniqueID = System.Guid.NewGuid();
        }

        public virtual void Load(GameCoreEventArgs e)
        {
            //  Initialize some values
            Scale = 1.0f;
            Position = Vector2.Zero;
            // Resets the padding, so a CollisionRadius assigned before Load has to be assigned
            // again afterwards to reach the collider.
            CollisionPadding = new RectangleF();
            Name = UniqueID.ToString();
            IsLoaded = true;
        }

        public virtual void Draw(DrawEventArgs e)
        {
        }

        public virtual void Update(GameCoreEventArgs e)
        {
        }

        public virtual void Input()
        {
        }

        public virtual void MouseDown(GameCoreEventArgs e, System.Windows.Forms.MouseButtons button)
        {
        }

        public virtual void MouseUp(GameCoreEventArgs e, System.Windows.Forms.MouseButtons button)
        {
        }

        public virtual void KeyDown(GameCoreEventArgs e, System.Windows.Forms.Keys key)
        {
        }

        public virtual void KeyUp(GameCoreEventArgs e, System.Windows.Forms.Keys key)
        {
        }

        public virtual RectangleF GetRectangleCollider()
        {
            return new RectangleF(Position.X - CollisionPadding.Left, Position.Y - CollisionPadding.Top,
                CollisionPadding.Left + CollisionPadding.Right, CollisionPadding.Top + CollisionPadding.Bottom);
        }
    }
}
