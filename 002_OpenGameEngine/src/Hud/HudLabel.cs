using OpenGameEngine.Base;
using SharpDX;
using SharpDX.DirectWrite;
using Vector2 = SharpDX.Vector2;
using Size = System.Drawing.Size;

namespace OpenGameEngine.Hud
{
    /// <summary>
    /// Text label placed either relative to the window centre or at Position. Update must run
    /// before Draw, because Draw and the collider read ActualBounds, which only Update sets.
    /// </summary>
    public class HudLabel : GameObjects.GameObject
    {
        private string _text;

        private string _fontFamily;
        private float _fontSize;

        private Color _textColor;
        private Color _backColor;

        /// <summary>
        /// Kept apart from the base UniqueID; the constructor gives it its own Guid.
        /// </summary>
        private System.Guid _uniqueId;

        private SharpDX.DrawingRectangleF _actualBounds;

        private bool _useCenterPositioning;

        private bool _disposed = false;

        /// <summary>
        /// The _disposed flag makes Dispose(bool) run at most once, whether it is reached from
        /// Dispose or from the finalizer.
        /// </summary>
        ~HudLabel()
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
            }
        }
    
        public HudLabel()
        {
            UniqueId = System.Guid.NewGuid();
            // Defaults the text to the Guid so a fresh label has something to measure and draw.
            Text = UniqueId.ToString();
            BackColor = Color.Transparent;
            TextColor = Color.White;
            FontSize = 12;
            FontFamily = "Comic Sans MS";
            Visible = true;
            Enabled = true;
            AutoSize = true;
            UseCenterPositioning = true;
        }

        #region Properties

        /// <summary>
        /// The text that will be drawn
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// The font that will be used to display as a string.
        /// </summary>
        public string FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; }
        }

        /// <summary>
        /// The size of the font that will be used, represented as a float.
        /// </summary>
        public float FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        /// <summary>
        /// The color of the displayed text.
        /// </summary>
        public Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        /// <summary>
        /// The color of the background fill that will be displayed behind the text.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// The unique ID of this label, this should never change and remain unique.
        /// </summary>
        public System.Guid UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        /// <summary>
        /// The abosolute rectangle bounds determined by the drawing process.
        /// </summary>
        public SharpDX.DrawingRectangleF ActualBounds
        {
            get { return _actualBounds; }
            private set { _actualBounds = value; }
        }

        public System.Drawing.SizeF ActualSize
        {
            get { return new System.Drawing.SizeF(ActualBounds.Width, ActualBounds.Height); }
        }

        public Vector2 ActualPosition
        {
            get { return ActualBounds.Position; }
        }

        public bool UseCenterPositioning
        {
            get { return _useCenterPositioning; }
            set { _useCenterPositioning = value; }
        }

        /// <summary>
        /// Chooses, in Update, between the measured text size and ProposedSize.
        /// </summary>
        public bool AutoSize;

        public System.Drawing.SizeF ProposedSize { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the HudLable and attempts to refresh proper sizes and draw locations.
        /// </summary>
        public override void Update(GameCoreEventArgs e)
        {
            base.Update(e);

            if (!string.IsNullOrEmpty(Text))
            {
                //  We need a factory to build text instances
                Factory factory = e.Core.FactoryWrite;

                // We build them using a text format and default settings for size
                TextFormat format = new TextFormat(factory, FontFamily, FontSize);

                // We create a text layout to measure the size of the text
                TextLayout layout = new TextLayout(factory, Text, format, float.MaxValue, float.MaxValue);

                //  Create some working variables
                System.Drawing.SizeF size;

                if (AutoSize)
                {
                    size = new System.Drawing.SizeF(layout.Metrics.Width, layout.Metrics.Height);
                }
                else
                {
                    size = ProposedSize;
                }
                layout.Dispose();
                format.Dispose();

                // Here Position is an offset from the window centre. With an 800x600 window, a
                // 100x20 text and Position (0,0), the label's top-left corner lands at (350, 290).
                if (UseCenterPositioning)
                {
                    GameConfiguration config = e.Core.Config;
                
                    ActualBounds = new SharpDX.DrawingRectangleF(
                        config.Width / 2 - size.Width / 2f + Position.X,
                        config.Height / 2 - size.Height / 2f + Position.Y,
                        size.Width, 
                        size.Height);
                }
                else
                {
                    ActualBounds = new SharpDX.DrawingRectangleF(Position, new Vector2(size.Width, size.Height));
                }
            }
            else
            {
                // Null or empty text gives zero-sized bounds at Position, and Draw then skips the
                // label.
                ActualBounds = new SharpDX.DrawingRectangleF(Position, Vector2.Zero);
            }
        }

        /// <summary>
        /// Draws this Hud Label from all the appropriate and current Properties in this instane of the HudLabel class.
        /// </summary>
        public override void Draw(DrawEventArgs e)
        {
            base.Draw(e);

            if (!string.IsNullOrEmpty(Text))
            {
                //  We need a factory to build text instances
                Factory factory = e.Core.FactoryWrite;

                // We build them using a text format and default settings for size
                TextFormat format = new TextFormat(factory, FontFamily, FontSize);
                SharpDX.Direct2D1.Brush backBrush = new SharpDX.Direct2D1.SolidColorBrush(e.Target, (Color4)BackColor);
                SharpDX.Direct2D1.Brush textBrush = new SharpDX.Direct2D1.SolidColorBrush(e.Target, (Color4)TextColor);

                TextLayout layout = new SharpDX.DirectWrite.TextLayout(factory, Text, format, float.MaxValue,
                    float.MaxValue);

                // The text rectangle always uses the measured size. The background fills
                // ActualBounds, which is ProposedSize when AutoSize is off.
                SharpDX.RectangleF textRectangle = (SharpDX.RectangleF)new SharpDX.DrawingRectangleF(ActualPosition,
                    new Vector2(layout.Metrics.Width, layout.Metrics.Height));

                e.Target.FillRectangle((SharpDX.RectangleF)ActualBounds, backBrush);
                e.Target.DrawText(Text, format, textRectangle, textBrush);

                // Brushes, the format and the layout are created on every draw and released here.
                textBrush.Dispose();
                backBrush.Dispose();
                layout.Dispose();
                format.Dispose();
            }
        }

        /// <summary>
        /// Collisions use the drawn bounds, not the CollisionRadius padding of the base class.
        /// </summary>
        public override SharpDX.RectangleF GetRectangleCollider()
        {
            return (SharpDX.RectangleF)ActualBounds;
        }
        #endregion
    }
}
