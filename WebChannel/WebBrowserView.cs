using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 网页窗口：跑马灯点击标题或新窗口链接时，由插件经反射从 AddIns\WebChannel.dll 创建，非模态显示。
    /// 标题栏文字为 title（空时为网址）。调用方取的 Show(Control) 即 Form.Show(IWin32Window)，Activate 即 Form.Activate。
    /// Mono 下 WebBrowser 不显示网页，窗口为空白。
    /// </summary>
    public class WebBrowserView : Form
    {
        private readonly WebBrowser webBrowser = new WebBrowser();

        public WebBrowserView(string url, Size size, string title)
        {
            Text = string.IsNullOrEmpty(title) ? url : title;
            // ClientSize rather than Size: the docked browser fills the client area, so size is
            // the page area without borders.
            ClientSize = size;
            StartPosition = FormStartPosition.CenterScreen;
            webBrowser.Dock = DockStyle.Fill;
            Controls.Add(webBrowser);
            // With no url nothing is navigated and the page stays blank.
            if (!string.IsNullOrEmpty(url))
                webBrowser.Navigate(url);
        }

        public WebBrowser WebBrowser
        {
            get { return webBrowser; }
        }
    }
}
