// Stand-in for SharpDX.Windows (RenderForm, RenderLoop), whose package no registry serves here.
using System.Windows.Forms;

namespace SharpDX.Windows
{
    /// <summary>
    /// The game window: a plain form with the given title.
    /// </summary>
    public class RenderForm : Form
    {
        public RenderForm(string text)
        {
            Text = text;
        }
    }

    public static class RenderLoop
    {
        public delegate void RenderCallback();

        /// <summary>
        /// Shows the form, then pumps its events and calls renderCallback until the form is closed
        /// and disposed.
        /// </summary>
        public static void Run(Control form, RenderCallback renderCallback)
        {
            form.Show();
            while (!form.IsDisposed)
            {
                Application.DoEvents();
                renderCallback();
            }
        }
    }
}
