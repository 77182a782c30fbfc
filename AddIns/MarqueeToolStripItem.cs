/*
 * Hosts a MarqueeWebView in a tool strip and stretches it over the width that the strip's other
 * items leave free. The constructor turns AutoSize off so that the Size getter sets the width, and
 * GetPreferredSize returns that same value.
 */
using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.IoC;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddIns {
    [AddInToolStripItem("跑马灯")]
    public class MarqueeToolStripItem : ToolStripControlHost {
        public MarqueeToolStripItem()
            : base(new MarqueeWebView()) {
                this.AutoSize = false;
            }

        /// <summary>
        /// Write-only: the container is stored on the hosted MarqueeWebView rather than on this
        /// item.
        /// </summary>
        [Dependency]
        public IAddInContainer AddInContainer {
            set {
                (Control as MarqueeWebView).AddInContainer = value;
            }
        }
        /// <summary>
        /// Width is the owner's width minus 13 minus every other item's width, and the height is
        /// kept. For example, an 800 px owner with items of 200 and 100 gives 800 − 313 = 487. The
        /// getter reads Owner, so the item must sit in a ToolStrip, and it also writes base.Size.
        /// </summary>
        public override System.Drawing.Size Size {
            get {
                int w = 13;
                ToolStripItem it;
                foreach (var i in Owner.Items) {
                    it = (ToolStripItem)i;
                    if (!it.Equals(this)) {
                        w = w + it.Width; //保证所有 项目可见
                    }
                }
                // Before the owner has a width, the item's own Bounds.Size from Owner.Items is
                // used; if the item isn't listed, base.Size stays as it was.
                if (Owner.Width <= 0) {
                    foreach (var i in Owner.Items) {
                        it = (ToolStripItem)i;
                        if (it.Equals(this)) {
                            base.Size = it.Bounds.Size;
                            break;
                        }
                    }
                } else {
                    base.Size = new System.Drawing.Size(Owner.Width - w, base.Size.Height);
                }

                return base.Size;
            }
            set {
                base.Size = value;
            }
        }

        /// <summary>
        /// Mono lays out every item by GetPreferredSize, so the width comes from Size there too.
        /// </summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize) {
            return Size;
        }
    }
}
