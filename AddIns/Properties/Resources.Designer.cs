namespace BRITEZA.RENRILIN.AddIns.Properties {

    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BRITEZA.RENRILIN.AddIns.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 &lt;!DOCTYPE html PUBLIC &quot;-//W3C//DTD XHTML 1.0 Strict//EN&quot;
        ///&quot;http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd&quot;&gt;
        ///&lt;html xmlns=&quot;http://www.w3.org/1999/xhtml&quot; xml:lang=&quot;zh-cn&quot; lang=&quot;zh-cn&quot;&gt;
        ///&lt;meta http-equiv=&quot;Content-Type&quot; content=&quot;text/html;charset=UTF-8&quot;/&gt;
        ///&lt;meta name=&quot;httpEquiv.Content-Type&quot; content=&quot;text/html;charset=UTF-8&quot;&gt;
        ///&lt;meta name=&quot;httpEquiv.ImageToolbar&quot; content=&quot;no&quot;&gt;
        ///   ... (其余部分被截断)  的本地化字符串。
        /// </summary>
        internal static string Blank {
            get {
                return ResourceManager.GetString("Blank", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot;?&gt;
        ///&lt;xsl:stylesheet version=&quot;1.0&quot; xmlns:xsl=&quot;http://www.w3.org/1999/XSL/Transform&quot;&gt;
        ///	&lt;xsl:output method=&quot;html&quot; encoding=&quot;UTF-8&quot; indent=&quot;yes&quot;/&gt;
        ///	&lt;!--根标签--&gt;
        ///	&lt;xsl:template match=&quot;/&quot;&gt;
        ///		&lt;html lang=&quot;en&quot;&gt;
        ///			&lt;head&gt;
        ///				&lt;title&gt;Rss Feeder&lt;/title&gt;
        ///				&lt;xsl:apply-templates select=&quot;rss/channel&quot;/&gt;
        ///			&lt;/head&gt;
        ///			&lt;body&gt;
        ///				&lt;xsl:for-each select=&quot;rss/channel/item&quot;&gt;
        ///					&lt;marquee onmouseover=&quot;this.stop()&quot; [rest of string was truncated]&quot;; 的本地化字符串。
        /// </summary>
        internal static string MarqueeXslt {
            get {
                return ResourceManager.GetString("MarqueeXslt", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap 指数框_右侧 {
            get {
                object obj = ResourceManager.GetObject("指数框_右侧", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 指数框_左侧 {
            get {
                object obj = ResourceManager.GetObject("指数框_左侧", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 指数框_平铺 {
            get {
                object obj = ResourceManager.GetObject("指数框_平铺", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 指数框_平铺1 {
            get {
                object obj = ResourceManager.GetObject("指数框_平铺1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
