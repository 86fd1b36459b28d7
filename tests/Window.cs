/*
 * Reads the colour at a point in the game's first open window by copying that one pixel off the
 * screen.
 */
using System.Drawing;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OpenGameEngine.Tests
{
    /// <summary>
    /// What the running game's window shows, read off the screen.
    /// </summary>
    static class Window
    {
        public static Form Form
        {
            // Index 0 is the first form still open, so this throws when no form is open.
            get { return Application.OpenForms[0]; }
        }

        public static Color Pixel(float x, float y)
        {
            using (var pixel = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(pixel))
            {
                // Coordinates are cut to whole pixels and mapped from the form's client area to
                // the screen, so whatever lies on top of the window at that spot is what gets
                // read.
                graphics.CopyFromScreen(Form.PointToScreen(new Point((int)x, (int)y)), Point.Empty, new Size(1, 1));
                return pixel.GetPixel(0, 0);
            }
        }
    }
}
