using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 网页窗口：跑马灯点击标题或新窗口链接时，由插件经反射从 AddIns\WebChannel.dll 创建，非模态显示。
    /// 标题栏文字即 title；Mono 下 WebBrowser 不显示网页，窗口为空白。
    /// </summary>
    public class WebBrowserView : Form
    {
        private readonly WebBrowser webBrowser = new WebBrowser();

        public WebBrowserView(string url, Size size, string title)
        {
            Text = title;
            ClientSize = size;
            StartPosition = FormStartPosition.CenterScreen;
            webBrowser.Dock = DockStyle.Fill;
            Controls.Add(webBrowser);
            if (!string.IsNullOrEmpty(url))
                webBrowser.Navigate(url);
        }

        public WebBrowser WebBrowser
        {
            get { return webBrowser; }
        }

        /// <summary>以 owner 所在窗体为所有者显示（owner 为 null 时无所有者）。</summary>
        public void Show(Control owner)
        {
            base.Show(owner);
        }
    }
}
