/*
 * Builds the bare fixed-size dialog window to which code-built forms add their controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 代码中搭建的小对话框的窗体
    /// </summary>
    internal static class Dialog
    {
        public static Form Create(string text, int width, int height)
        {
            Form form = new Form();
            form.Text = text;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
            // ClientSize sets the inner area, so width and height exclude the title bar and
            // borders.
            form.ClientSize = new Size(width, height);
            return form;
        }
    }
}
