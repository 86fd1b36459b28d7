/*
 * Keeps a snapshot of mouse button states and pointer location: engine code sets buttons and
 * location, callers read buttons through the indexer, and Copy yields a separate snapshot.
 */
using System.Windows.Forms;
using System.Reflection;
using SharpDX;

namespace OpenGameEngine.Input
{
    public class MouseStateInfo
    {
        /// <summary>
        /// These names must match MouseButtons member names exactly, since the indexer finds fields
        /// by name.
        /// </summary>
        private bool None, Left, Right, Middle, XButton1, XButton2;

        public Vector2 MouseLocation { get; internal set; }

        public bool this[MouseButtons button]
        {
            get
            {
                // The enum value's name selects the field, so MouseButtons.Right reads the Right
                // field.
                FieldInfo field = this.GetType().GetField(button.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
                return (bool)field.GetValue(this);
            }
        }

        internal void SetButton(MouseButtons button, bool val)
        {
            switch (button)
            {
                case MouseButtons.Left:
                    Left = val;
                    break;
                case MouseButtons.Middle:
                    Middle = val;
                    break;
                case MouseButtons.None:
                    None = val;
                    break;
                case MouseButtons.Right:
                    Right = val;
                    break;
                case MouseButtons.XButton1:
                    XButton1 = val;
                    break;
                case MouseButtons.XButton2:
                    XButton2 = val;
                    break;
            }
        }

        internal void SetLocation(Vector2 val)
        {
            this.MouseLocation = val;
        }

        internal MouseStateInfo Copy()
        {
            // The bool fields and the Vector2 struct are copied by value, so later SetButton calls
            // leave the copy unchanged.
            return (MouseStateInfo)MemberwiseClone();
        }
    }
}
