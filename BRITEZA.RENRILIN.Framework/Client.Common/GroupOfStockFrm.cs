/*
 * Shows the conceptual groups that contain one security and lets the user open one of them. The
 * owner calls Init to fill the list from StockDA's conceptual group mapping and group library,
 * then shows the form. A double-click or the view button raises OnShowStockOfGroup with the chosen
 * StockGroupItem and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 所属板块:列出包含该证券的板块(概念板块库),选中一个时触发 OnShowStockOfGroup
    /// </summary>
    public class GroupOfStockFrm : Form
    {
        private readonly ListBox lstGroup = new ListBox();

        public event EventHandler<GroupOfStockEventArgs> OnShowStockOfGroup;

        public GroupOfStockFrm()
        {
            Text = "所属板块";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(220, 280);
            lstGroup.SetBounds(10, 10, 200, 224);
            // The list holds StockGroupItem objects and shows their Name property.
            lstGroup.DisplayMember = "Name";
            Button ok = new Button { Text = "查看" }, close = new Button { Text = "关闭" };
            ok.SetBounds(54, 244, 75, 25);
            close.SetBounds(135, 244, 75, 25);
            Controls.AddRange(new Control[] { lstGroup, ok, close });
            CancelButton = close;
            lstGroup.DoubleClick += (sender, e) => ShowGroup();
            ok.Click += (sender, e) => ShowGroup();
            close.Click += (sender, e) => Close();
        }

        /// <summary>
        /// 填入 stockCode 所属的板块;owner 为所有者窗体
        /// </summary>
        public void Init(StockCode stockCode, Form owner)
        {
            Owner = owner;
            StockData data = StockDA.Get(stockCode);
            Text = string.Format("所属板块 - {0} {1}", stockCode.StockId, data == null ? null : data.Get<StockInfo>().Symbol);
            StockGroup group = StockDA.Load<StockGroup>(LocalDBType.Conceptual);
            lstGroup.Items.Clear();
            // Every mapping entry is scanned, since a security may appear in several entries. When
            // no conceptual mapping was stored, Load gives an empty one and the list stays empty.
            foreach (StockGroupMappingItem item in StockDA.Load<StockGroupMapping>(LocalDBType.Conceptual).Items)
            {
                if (!item.StockCode.Equals(stockCode))
                    continue;
                foreach (int id in item.GroupIDs)
                {
                    StockGroupItem groupItem = group.FindStockGroupItem(id);
                    // Group ids that have no group in the library are skipped. Contains keeps each
                    // group listed once, even if several ids or entries lead to it.
                    if (groupItem != null && !lstGroup.Items.Contains(groupItem))
                        lstGroup.Items.Add(groupItem);
                }
            }
        }

        private void ShowGroup()
        {
            StockGroupItem item = lstGroup.SelectedItem as StockGroupItem;
            // With nothing selected, the form stays open and no event is raised.
            if (item == null)
                return;
            if (OnShowStockOfGroup != null)
                OnShowStockOfGroup(this, new GroupOfStockEventArgs(item));
            Close();
        }
    }

    public class GroupOfStockEventArgs : EventArgs
    {
        public GroupOfStockEventArgs(StockGroupItem item)
        {
            Item = item;
        }

        /// <summary>
        /// 选中的板块
        /// </summary>
        public StockGroupItem Item { get; private set; }
    }
}
