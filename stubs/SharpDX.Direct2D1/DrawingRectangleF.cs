// Stand-in for SharpDX.DrawingRectangleF, from an older SharpDX that no registry serves here.
namespace SharpDX
{
    /// <summary>
    /// A rectangle given by its position and its size.
    /// </summary>
    public struct DrawingRectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public DrawingRectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public DrawingRectangleF(Vector2 position, Vector2 size)
            : this(position.X, position.Y, size.X, size.Y)
        {
        }

        public Vector2 Position
        {
            get { return new Vector2(X, Y); }
        }

        public static explicit operator RectangleF(DrawingRectangleF value)
        {
            return new RectangleF(value.X, value.Y, value.Width, value.Height);
        }
    }
}
