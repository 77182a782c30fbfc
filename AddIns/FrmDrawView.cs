/*
 * Dialog that lists every drawing object held by the TDrawCenter singleton, one row per object
 * with its security, mode, start point and end point, and deletes the selected ones on request.
 * Each row keeps its TDrawObj in Tag. The delete button removes every selected object from the
 * center, then Fill rebuilds the whole list from the center's current objects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.AddIn;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 分析师画线列表：列出画线中心的全部画线(证券、方式、起点、终点)，可删除选中的画线。
    /// </summary>
    public class FrmDrawView : Form
    {
        private ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };

        public FrmDrawView()
        {
            Text = "分析师画线列表";
            ClientSize = new Size(460, 260);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            foreach (string name in new[] { "证券", "方式", "起点", "终点" })
                list.Columns.Add(name, name == "证券" ? 80 : 120);
            Button delete = new Button { Text = "删除", Dock = DockStyle.Bottom };
            delete.Click += delegate
            {
                foreach (ListViewItem item in list.SelectedItems)
                    TDrawCenter.Instance.Remove((TDrawObj)item.Tag);
                Fill();
            };
            Controls.Add(list);
            Controls.Add(delete);
            Fill();
        }

        private void Fill()
        {
            list.Items.Clear();
            foreach (TDrawObj obj in TDrawCenter.Instance.Objects)
            {
                string[] modes = { "", "线段", "射线", "水平线", "线段" };
                // Mode text is looked up by the enum's integer value. The 0#:## format pads the
                // time to four digits with a colon, so 930 shows as 09:30.
                list.Items.Add(new ListViewItem(new[] { obj.Security.StockId, modes[(int)obj.Mode],
                    string.Format("{0} {1:0#:##} {2:F2}", obj.Date1, obj.Time1, obj.Price1),
                    string.Format("{0} {1:0#:##} {2:F2}", obj.Date2, obj.Time2, obj.Price2) }) { Tag = obj });
            }
        }
    }
}
