using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.Controls
{
    /// <summary>
    /// 无边框对话框：顶部 27 像素标题栏显示 Text 和关闭钮“×”，拖动标题栏移动窗体，Esc 关闭。
    /// 边框由子类画。
    /// </summary>
    public class FrmDialogBase : Form
    {
        protected const int CaptionHeight = 27;
        private Point dragStart;

        public FrmDialogBase()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            KeyPreview = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private Rectangle CloseBounds
        {
            get { return new Rectangle(ClientSize.Width - CaptionHeight, 0, CaptionHeight, CaptionHeight); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            using (Brush back = new SolidBrush(Color.FromArgb(0x99, 0x9e, 190)))
            {
                e.Graphics.FillRectangle(back, caption);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(8, 0, caption.Width - CaptionHeight - 8, CaptionHeight),
                Color.White, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(e.Graphics, "×", Font, CloseBounds, Color.White,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate(new Rectangle(0, 0, ClientSize.Width, CaptionHeight));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragStart = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && dragStart.Y < CaptionHeight && !CloseBounds.Contains(dragStart))
                Location = new Point(Left + e.X - dragStart.X, Top + e.Y - dragStart.Y);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && CloseBounds.Contains(e.Location))
                Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Close();
        }
    }
}
