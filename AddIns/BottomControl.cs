/*
 * Bottom toolbar for picking which quote list to show. Each pick raises OnBottomControlClick with
 * a CategoryEventArgs. Plain toolbar entries map straight to a category through
 * QuoteConst.InstrumentCategory. Entries marked with ▲ instead open one of three context menus
 * above the toolbar, and clicks in those menus raise the same event. Init fills the category and
 * plate menus, so it must be called before they have any items. The user-defined menu is rebuilt
 * every time it is opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.Client.Common;
using Office2007Renderer;
using BRITEZA.RENRILIN.AddIn;


namespace BRITEZA.RENRILIN.AddIns
{
    public class BottomControl : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 工具条
        /// </summary>
        private Toolbar toolbar;
        /// <summary>
        /// 分类点击事件处理
        /// </summary>
        public event EventHandler<CategoryEventArgs> OnBottomControlClick;
        private IAddInContainer addInContainer;
        #region 风格-单例类
        /// <summary>
        /// Default instance, replaced when a Style is injected through the Style property.
        /// </summary>
        Style style = new Style();
        #endregion

        #region 菜单

        private ContextMenuStrip cmCategory;
        private ContextMenuStrip cmDefine;
        private ContextMenuStrip cmPlate;
        /// <summary>
        /// Toolbar indexes from ItemEventArgs point into this array, so its order must match the
        /// toolbar buttons. Entries containing ▲ open menus, and every other entry must be a key of
        /// QuoteConst.InstrumentCategory.
        /// </summary>
        private string[] items = { "分类▲", "A股", "中小", "创业", "B股", "基金", "自选", "板块▲", "自定▲" };
        #endregion

        public BottomControl()
        {
            InitializeComponent();
            InitToolbarItem();

            // Both events go to one handler, so a change of the current item is handled exactly
            // like a click.
            toolbar.ItemClick += new EventHandler<ItemEventArgs>(toolbar_ItemClick);
            toolbar.ItemChanged += new EventHandler<ItemEventArgs>(toolbar_ItemClick);
        }

        #region 工具栏选择
        private void toolbar_ItemClick(object sender, ItemEventArgs e)
        {
            string item = items[e.Index];
            // Horizontal offset for the menu. It starts at 2 and adds, for each button before the
            // clicked one, its width plus i*2. For example, clicking index 2 with button widths 40
            // and 30 gives 2 + (40+0) + (30+2) = 74.
            float menuX = 2;
            if (item.Contains("▲"))
            {
                for (int i = 0; i < e.Index; i++)
                {
                    menuX += toolbar.Btns[i].Width + i * 2;
                }
                switch (item)
                {
                    case "分类▲":
                        // The point is relative to the toolbar, and the menu opens upward and to
                        // the right so it stays above the bottom bar.
                        cmCategory.Show(toolbar, new Point((int)(toolbar.Location.Y + menuX), toolbar.Location.X), ToolStripDropDownDirection.AboveRight);
                        break;
                    case "板块▲":
                        cmPlate.Show(toolbar, new Point((int)(toolbar.Location.Y + menuX), toolbar.Location.X), ToolStripDropDownDirection.AboveRight); break;
                    case "自定▲":
                        // Rebuilt before showing so that groups created since the last opening
                        // appear.
                        this.InitDefine();
                        cmDefine.Show(toolbar, new Point((int)(toolbar.Location.Y + menuX), toolbar.Location.X), ToolStripDropDownDirection.AboveRight);
                        break;
                }

            }
            else
            {
                if (null != OnBottomControlClick)
                {
                    // The entry's text is used directly as the category key.
                    OnBottomControlClick(this, new CategoryEventArgs(QuoteConst.InstrumentCategory[items[e.Index]]));
                }
            }
        }
        #endregion

        #region 依赖注入
        [Dependency]
        public IAddInContainer AddInContainer
        {
            set { addInContainer = value; }
        }
        /// <summary>
        /// 注入风格类
        /// </summary>
        [Dependency]
        public Style Style
        {
            set { style = value; }
        }
        #endregion

        /// <summary>
        /// Call after construction to fill the category and plate menus. Each builder clears its
        /// menu first, so calling Init again does not duplicate entries.
        /// </summary>
        public void Init()
        {
            InitCategoryContext();
            InitPlate();
        }

        /// <summary>
        /// Empty override that skips the base handler, so the control's KeyDown event is not
        /// raised.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }
        /// <summary>
        /// 设置当前
        /// </summary>
        /// <param name="index"></param>
        public void SetCurrentItem(int index)
        {
            // Moves the toolbar's highlighted entry without raising a category event from here.
            toolbar.Current = index;
        }
        /// <summary>
        /// 初始化ToolBar项
        /// </summary>
        private void InitToolbarItem()
        {
            toolbar.Items = this.items;
        }
        /// <summary>
        /// 初始化分类菜单
        /// </summary>
        private void InitCategoryContext()
        {
            cmCategory.Items.Clear();
            // Menu texts come from StockCategory's keys but are looked up in InstrumentCategory
            // when clicked, so each key must exist in both.
            foreach (string item in QuoteConst.StockCategory.Keys)
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(item);
                this.cmCategory.Items.Add(mi);

                mi.Click += new EventHandler((sender, e) =>
                {

                    // Unchecks every entry and then checks the clicked one, so at most one
                    // category shows as checked.
                    foreach (ToolStripMenuItem i in this.cmCategory.Items)
                    {
                        i.Checked = false;
                    }
                    mi.Checked = true;

                    if (null != OnBottomControlClick)
                    {
                        OnBottomControlClick(this, new CategoryEventArgs(QuoteConst.InstrumentCategory[mi.Text]));
                    }

                });
            }
        }

        /// <summary>
        /// Builds two fixed commands and a separator, followed by one entry per user-defined group
        /// name from UserDefineFactory.
        /// </summary>
        private void InitDefine()
        {
            cmDefine.Items.Clear();
            ToolStripMenuItem mi = new ToolStripMenuItem("新建自定义板块");
            mi.Click += new EventHandler((sender, e) =>
            {
                UserDefineFactory.GetInstance().CreateNewPlate();
            });
            cmDefine.Items.Add(mi);

            mi = new ToolStripMenuItem("管理自定义板块");
            mi.Click += new EventHandler((sender, e) =>
            {
                UserDefineFactory.GetInstance().InsertToPlate(null);
            });
            cmDefine.Items.Add(mi);

            cmDefine.Items.Add(new ToolStripSeparator());

            foreach (string item in UserDefineFactory.GetInstance().StockGroupNameList)
            {
                mi = new ToolStripMenuItem(item);
                mi.Click += new EventHandler(Define_Click);
                cmDefine.Items.Add(mi);
            }
        }
        /// <summary>
        /// Selects a user-defined group. The group id is looked up by the clicked item's text.
        /// QuoteTitleMessage is set only after the event handlers have run.
        /// </summary>
        private void Define_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            if (null != mi)
            {
                foreach (ToolStripMenuItem i in this.cmCategory.Items)
                {
                    i.Checked = false;
                }
                mi.Checked = true;

                if (null != OnBottomControlClick)
                {
                    OnBottomControlClick(this, new CategoryEventArgs(new Category(CategoryType.Define, UserDefineFactory.GetInstance().GetStockGroupId(mi.Text), 0)));
                }
                QuoteConst.QuoteTitleMessage = mi.Text;
            }
        }

        /// <summary>
        /// Loads the group tree from the Sys local database and builds the menu from the root
        /// level, where ParentId is 0.
        /// </summary>
        private void InitPlate()
        {
            cmPlate.Items.Clear();
            StockGroup sg = StockDA.Load<StockGroup>(LocalDBType.Sys);
            CreateListItems(0, sg.Items, cmPlate.Items);
        }

        /// <summary>
        /// Recursively adds the children of parentId to items, leaving out the group with ID 13.
        /// Names are edited in place on the shared list, so the removal of "大本赢" stays in effect
        /// for later passes.
        /// </summary>
        private void CreateListItems(int parentId, List<StockGroupItem> sgis, ToolStripItemCollection items)
        {
            List<StockGroupItem> list = sgis.FindAll(sg => sg.ParentId == parentId && sg.ID != 13);
            list.ForEach(sg =>
            {
                if(sg.Name.Contains("大本赢")) sg.Name = sg.Name.Replace("大本赢","");
            });
            foreach (StockGroupItem sgi in list)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem();
                tsmi.Click += new EventHandler((sender, e) =>
                {
                    ToolStripMenuItem smi = sender as ToolStripMenuItem;
                    // Only leaf entries raise the event. The plate menu's text is shortened to
                    // three characters plus "...", so "沪深300" becomes "沪深3...".
                    if (smi != null && smi.DropDownItems.Count == 0)
                    {
                             cmPlate.Text = smi.Text.Length > 3 ? string.Format("{0}...", smi.Text.Substring(0, 3)) : smi.Text;
                        cmPlate.Tag = smi.Tag;
                        if (null != OnBottomControlClick)
                        {
                            OnBottomControlClick(this, new CategoryEventArgs(new Category(CategoryType.StockGroup, Convert.ToInt32(smi.Tag), 0)));
                        }
                    }
                });
                // The name takes the form "parentId-id". The MouseEnter handler below uses it to
                // find the top-level item named "0-parentId".
                tsmi.Name = string.Format("{0}-{1}", sgi.ParentId, sgi.ID);
                tsmi.Text = sgi.Name;
                tsmi.Tag = sgi.ID;
                items.Add(tsmi);
                
                // Entries under groups 1 and 14 get a leading "<<name>>" item and a separator.
                // Because a click on an entry with sub-items raises nothing, this item is how the
                // entry's own group is selected.
                if (sgi.ParentId == 1 || sgi.ParentId == 14)
                {
                    ToolStripMenuItem smi = new ToolStripMenuItem();
                    smi.Click += new EventHandler((sender, e) =>
                    {
                        ToolStripMenuItem psmi = sender as ToolStripMenuItem;
                        if (null != psmi)
                        {
                                cmPlate.Text = psmi.Text.Length > 3 ? string.Format("{0}...", psmi.Text.Substring(0, 3)) : psmi.Text;
                            cmPlate.Tag = psmi.Tag;
                            if (null != OnBottomControlClick)
                            {
                                OnBottomControlClick(this, new CategoryEventArgs(new Category(CategoryType.StockGroup, Convert.ToInt32(psmi.Tag), 0)));
                            }
                        }
                    });
                    tsmi.MouseHover += new EventHandler((sender, e) => { (sender as ToolStripMenuItem).ShowDropDown(); });
                    tsmi.MouseEnter += new System.EventHandler((sender, e) =>
                    {
                        ToolStripMenuItem psmi = sender as ToolStripMenuItem;
                        // For a name such as "14-27", this finds "0-14" anywhere in the menu tree.
                        // It then closes all of that item's sub-drop-downs, so entering one child
                        // closes the submenus of its siblings.
                        ToolStripItem[] tsi=cmPlate.Items.Find(string.Format("0-{0}", psmi.Name.Substring(0, psmi.Name.IndexOf("-"))), true);
                        if (tsi != null && tsi.Length == 1)
                        {
                            foreach (ToolStripItem i in ((tsi[0] as ToolStripMenuItem).DropDownItems))
                            {
                                (i as ToolStripMenuItem).HideDropDown();
                            }
                        }
                    });
                    smi.Text = string.Format("<<{0}>>", tsmi.Text);
                    smi.Tag = sgi.ID;
                    tsmi.DropDownItems.Add(smi);
                    tsmi.DropDownItems.Add(new ToolStripSeparator());
                }
                // Children are built before the switch below, so ReplaceDropDown sees the finished
                // sub-items.
                CreateListItems(sgi.ID, sgis, tsmi.DropDownItems);
                // Only the top-level IDs 1, 14, 3, 5 and 12 open their submenu on hover. IDs 2, 4
                // and 13 keep the default behaviour.
                switch (sgi.ID)
                {
                    case 1:
                    case 14:
                        tsmi.MouseHover += new EventHandler((sender, e) => { (sender as ToolStripMenuItem).ShowDropDown(); });
                        tsmi.MouseEnter += new System.EventHandler((sender, e) =>
                        {
                            // Closes the drop-downs of every top-level entry from index 2 onward.
                            // The root level holds only menu items, so the cast succeeds.
                            for (int i = 2; i < cmPlate.Items.Count; i++)
                            {
                                (cmPlate.Items[i] as ToolStripMenuItem).HideDropDown();
                            }
                        });
                        break;
                    case 3:
                    case 5:
                    case 12:
                        tsmi.MouseHover += new EventHandler((sender, e) => { (sender as ToolStripMenuItem).ShowDropDown(); });
                        tsmi.MouseEnter += new System.EventHandler((sender, e) =>
                        {
                            for (int i = 2; i < cmPlate.Items.Count; i++)
                            {
                                (cmPlate.Items[i] as ToolStripMenuItem).HideDropDown();
                            }
                        });
                        // Lays out this group's children in two columns.
                        ReplaceDropDown(tsmi, 2);
                        break;
                    case 2:
                        break;
                    case 4:
                        break;
                    case 13:
                        break;
                }
            }
        }
        /// <summary>
        /// Replaces the item's drop-down with a table layout of columnCount columns and drops
        /// separators. Adding an item to the new drop-down removes it from the old collection,
        /// which is why the items are copied into an array first.
        /// </summary>
        private void ReplaceDropDown(ToolStripMenuItem mi, int columnCount)
        {
            ToolStripDropDown dropDown = new ToolStripDropDown();
            ToolStripItem[] items = new ToolStripItem[mi.DropDownItems.Count];
            mi.DropDownItems.CopyTo(items, 0);
            foreach (ToolStripItem item in items)
            {
                if (!(item is ToolStripSeparator))
                    dropDown.Items.Add(item);
            }
            // LayoutSettings only becomes a TableLayoutSettings once the layout style is Table, so
            // this line must come before the cast on the next line.
            dropDown.LayoutStyle = ToolStripLayoutStyle.Table;
            ((TableLayoutSettings)(dropDown.LayoutSettings)).ColumnCount = columnCount;
            dropDown.Renderer = new Office2007Renderer.Office2007Renderer();
            mi.DropDown = dropDown;
        }







        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BottomControl));
            this.toolbar = new Toolbar();
            this.cmCategory = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmDefine = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmPlate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // toolbar
            // 
            this.toolbar.Alignment = Orientation.Top;
            this.toolbar.BackColor = System.Drawing.Color.Black;
            this.toolbar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolbar.BackgroundImage")));
            this.toolbar.Current = -1;
            this.toolbar.Dock = DockStyle.Fill;
            this.toolbar.Items = new string[0];
            this.toolbar.Location = new System.Drawing.Point(0, 0);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(482, 19);
            this.toolbar.TabIndex = 0;
            this.toolbar.TextSpace = 5;
            // 
            // cmCategory
            // 
            
            this.cmCategory.Name = "contextMenuInstrument";
            this.cmCategory.Size = new System.Drawing.Size(61, 4);
            // 
            // cmDefine
            // 
            this.cmDefine.Name = "contextMenuStripDefine";
            this.cmDefine.Size = new System.Drawing.Size(61, 4);
            // 
            // cmPlate
            // 
            this.cmPlate.Name = "contextMenuStripDefine";
            this.cmPlate.Size = new System.Drawing.Size(61, 4);
            // 
            // BottomControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.Controls.Add(this.toolbar);
            this.Name = "BottomControl";
            this.Size = new System.Drawing.Size(482, 19);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
