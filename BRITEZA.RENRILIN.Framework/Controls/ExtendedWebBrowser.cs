using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.Controls
{
    /// <summary>
    /// WebBrowser 的扩展：打开新窗口前发出 BeforeNewWindow（带目标地址），Cancel 为 true 则不开新窗口。
    /// 目标地址取自当前焦点元素（被点击的链接）的 href，没有时取状态栏文字（悬停链接的地址）。
    /// Mono 下 WebBrowser 可构造运行，但未必显示网页。
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        public event EventHandler<WebBrowserExtendedNavigatingEventArgs> BeforeNewWindow;

        protected override void OnNewWindow(CancelEventArgs e)
        {
            base.OnNewWindow(e);
            if (BeforeNewWindow == null)
                return;
            string url = null;
            try
            {
                if (Document != null && Document.ActiveElement != null)
                    url = Document.ActiveElement.GetAttribute("href");
            }
            catch (NotSupportedException)
            {
            }
            if (string.IsNullOrEmpty(url))
                url = StatusText;
            WebBrowserExtendedNavigatingEventArgs args = new WebBrowserExtendedNavigatingEventArgs(url, null);
            BeforeNewWindow(this, args);
            e.Cancel = e.Cancel || args.Cancel;
        }
    }

    public class WebBrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        public WebBrowserExtendedNavigatingEventArgs(string url, string frame)
        {
            Url = url;
            Frame = frame;
        }

        public string Url { get; private set; }
        public string Frame { get; private set; }
    }

    /// <summary>
    /// 对话框中使用的浏览器控件。
    /// </summary>
    public class EWebBrowserComponent : ExtendedWebBrowser
    {
    }
}
