/*
 * Lets the user pick grid columns. Init loads every column for a Price and fills the available
 * list with all columns outside PriceGroup.All. It fills the chosen list with the columns of the
 * group named by the checked radio's Tag. The arrow buttons change the chosen list in place, on
 * the same List object that SelectColumns returns, and Rebind then makes the binding manager
 * reread it and restores the selection. A radio change binds a fresh filtered list, so edits made
 * to the previous chosen list are no longer shown. One owner-draw handler paints both lists by
 * column Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Column chooser. listBoxUn holds the available columns and listBox the chosen ones. The two
    /// radio buttons switch the chosen list between the Market and Finance groups. Their Tag
    /// strings are parsed as PriceGroup names, so they must match enum member names.
    /// </summary>
    public class ColumnControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnControl));
            this.lblScope = new System.Windows.Forms.Label();
            this.lblUnScope = new System.Windows.Forms.Label();
            this.btnAllRight = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnAllLeft = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.listBox = new System.Windows.Forms.ListBox();
            this.listBoxUn = new System.Windows.Forms.ListBox();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.rbtMarket = new System.Windows.Forms.RadioButton();
            this.rbtFinance = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblScope
            // 
            this.lblScope.AutoSize = true;
            this.lblScope.Location = new System.Drawing.Point(238, 1);
            this.lblScope.Name = "lblScope";
            this.lblScope.Size = new System.Drawing.Size(41, 12);
            this.lblScope.TabIndex = 51;
            this.lblScope.Text = "已选列";
            // 
            // lblUnScope
            // 
            this.lblUnScope.AutoSize = true;
            this.lblUnScope.Location = new System.Drawing.Point(3, 1);
            this.lblUnScope.Name = "lblUnScope";
            this.lblUnScope.Size = new System.Drawing.Size(41, 12);
            this.lblUnScope.TabIndex = 50;
            this.lblUnScope.Text = "可选列";
            // 
            // btnAllRight
            // 
            this.btnAllRight.Location = new System.Drawing.Point(196, 114);
            this.btnAllRight.Name = "btnAllRight";
            this.btnAllRight.Size = new System.Drawing.Size(39, 23);
            this.btnAllRight.TabIndex = 49;
            this.btnAllRight.Text = "》";
            this.btnAllRight.UseVisualStyleBackColor = true;
            this.btnAllRight.Click += new System.EventHandler(this.btnAllRight_Click);
            // 
            // btnRight
            // 
            this.btnRight.Location = new System.Drawing.Point(196, 86);
            this.btnRight.Margin = new System.Windows.Forms.Padding(0);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(39, 23);
            this.btnRight.TabIndex = 48;
            this.btnRight.Text = "〉";
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // btnAllLeft
            // 
            this.btnAllLeft.Location = new System.Drawing.Point(197, 170);
            this.btnAllLeft.Name = "btnAllLeft";
            this.btnAllLeft.Size = new System.Drawing.Size(40, 23);
            this.btnAllLeft.TabIndex = 47;
            this.btnAllLeft.Text = "《";
            this.btnAllLeft.UseVisualStyleBackColor = true;
            this.btnAllLeft.Click += new System.EventHandler(this.btnAllLeft_Click);
            // 
            // btnLeft
            // 
            this.btnLeft.Location = new System.Drawing.Point(197, 141);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(39, 23);
            this.btnLeft.TabIndex = 46;
            this.btnLeft.Text = "〈";
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // listBox
            // 
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox.FormattingEnabled = true;
            this.listBox.ItemHeight = 12;
            this.listBox.Location = new System.Drawing.Point(240, 19);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(196, 256);
            this.listBox.TabIndex = 45;
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
            // 
            // listBoxUn
            // 
            this.listBoxUn.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxUn.FormattingEnabled = true;
            this.listBoxUn.ItemHeight = 12;
            this.listBoxUn.Location = new System.Drawing.Point(5, 19);
            this.listBoxUn.Name = "listBoxUn";
            this.listBoxUn.Size = new System.Drawing.Size(185, 256);
            this.listBoxUn.TabIndex = 44;
            this.listBoxUn.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
            // 
            // btnDown
            // 
            this.btnDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDown.BackgroundImage")));
            this.btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDown.Location = new System.Drawing.Point(439, 140);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(24, 23);
            this.btnDown.TabIndex = 53;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUp.BackgroundImage")));
            this.btnUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnUp.Location = new System.Drawing.Point(439, 112);
            this.btnUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(24, 23);
            this.btnUp.TabIndex = 52;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // rbtMarket
            // 
            this.rbtMarket.AutoSize = true;
            this.rbtMarket.Checked = true;
            this.rbtMarket.Location = new System.Drawing.Point(336, 1);
            this.rbtMarket.Margin = new System.Windows.Forms.Padding(0);
            this.rbtMarket.Name = "rbtMarket";
            this.rbtMarket.Size = new System.Drawing.Size(47, 16);
            this.rbtMarket.TabIndex = 54;
            this.rbtMarket.TabStop = true;
            this.rbtMarket.Tag = "Market";
            this.rbtMarket.Text = "行情";
            this.rbtMarket.UseVisualStyleBackColor = true;
            this.rbtMarket.CheckedChanged += new System.EventHandler(this.rbt_CheckedChanged);
            // 
            // rbtFinance
            // 
            this.rbtFinance.AutoSize = true;
            this.rbtFinance.Location = new System.Drawing.Point(389, 0);
            this.rbtFinance.Margin = new System.Windows.Forms.Padding(0);
            this.rbtFinance.Name = "rbtFinance";
            this.rbtFinance.Size = new System.Drawing.Size(47, 16);
            this.rbtFinance.TabIndex = 55;
            this.rbtFinance.Tag = "Finance";
            this.rbtFinance.Text = "财务";
            this.rbtFinance.UseVisualStyleBackColor = true;
            this.rbtFinance.CheckedChanged += new System.EventHandler(this.rbt_CheckedChanged);
            // 
            // ColumnControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbtFinance);
            this.Controls.Add(this.rbtMarket);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.lblScope);
            this.Controls.Add(this.lblUnScope);
            this.Controls.Add(this.btnAllRight);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnAllLeft);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.listBoxUn);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ColumnControl";
            this.Size = new System.Drawing.Size(467, 279);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private Label lblScope;
        private Label lblUnScope;
        private Button btnAllRight;
        private Button btnRight;
        private Button btnAllLeft;
        private Button btnLeft;
        private ListBox listBox;
        private ListBox listBoxUn;
        private Button btnDown;
        private Button btnUp;
        private RadioButton rbtMarket;
        private RadioButton rbtFinance;

        public ColumnControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="p">行情行情还是财务</param>
        public void Init(Price p)
        {
            // allColumns stays null until Init runs. A radio change before then would call FindAll
            // on null.
            this.allColumns = ColumnManager.GenerateColumns(p);


            // Columns in PriceGroup.All are never offered in the available list.
            this.listBoxUn.DataSource = this.allColumns.FindAll(c => c.PG != PriceGroup.All);
            // The designer checks rbtMarket first, so on a first Init pg is "Market".
            string pg = rbtMarket.Checked ? rbtMarket.Tag.ToString():rbtFinance.Tag.ToString();
            // Enum.Parse runs once per column inside the lambda, and it throws if the Tag is not a
            // PriceGroup member name.
            this.listBox.DataSource=this.allColumns.FindAll(c => c.PG == (PriceGroup)Enum.Parse(typeof(PriceGroup),pg));

        }

        /// <summary>
        /// Because the buttons change this list directly, a caller holding the returned list sees
        /// later edits.
        /// </summary>
        public List<JDataGridColumn> SelectColumns
        {
            get
            {
                // Returns the chosen list's current data source, which is null before Init.
                return this.listBox.DataSource as List<JDataGridColumn>;
            }
        }

       //已选列
        private void btnRight_Click(object sender, EventArgs e)
        {
            // 可选列中选中的一列加到已选列末尾(已在其中的不重复加)
            JDataGridColumn c = this.listBoxUn.SelectedItem as JDataGridColumn;
            List<JDataGridColumn> selected = this.SelectColumns;
            // Nothing happens when no available column is selected or Init has not run yet.
            if (null != c && null != selected && !selected.Contains(c))
            {
                selected.Add(c);
                // The appended column becomes the selection; with 4 chosen columns after the add,
                // index 3 is selected.
                Rebind(selected, selected.Count - 1);
            }
        }
        private void btnAllRight_Click(object sender, EventArgs e)
        {
            List<JDataGridColumn> selected = this.SelectColumns;
            if (null != selected)
            {
                // Available columns are appended in their displayed order, and ones already chosen
                // are skipped, so the list never holds duplicates.
                foreach (JDataGridColumn c in this.listBoxUn.Items)
                {
                    if (!selected.Contains(c)) selected.Add(c);
                }
                Rebind(selected, selected.Count - 1);
            }
        }
        private void btnLeft_Click(object sender, EventArgs e)
        {
            List<JDataGridColumn> selected = this.SelectColumns;
            int index = this.listBox.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, which this check rejects.
            if (null != selected && index >= 0 && index < selected.Count)
            {
                selected.RemoveAt(index);
                // The selection stays at the same position, or moves to the new last entry.
                // Removing index 4 of 5 leaves 4 items and selects index 3. Emptying the list
                // gives -1, which Rebind skips.
                Rebind(selected, Math.Min(index, selected.Count - 1));
            }
        }
        private void btnAllLeft_Click(object sender, EventArgs e)
        {
            List<JDataGridColumn> selected = this.SelectColumns;
            if (null != selected)
            {
                selected.Clear();
                // The list is empty after Clear, so no index is selected.
                Rebind(selected, -1);
            }
        }
        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }
        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }
        /// <summary>
        /// 已选列中选中的一列上移(-1)或下移(1)一位
        /// </summary>
        private void MoveSelected(int step)
        {
            List<JDataGridColumn> selected = this.SelectColumns;
            int index = this.listBox.SelectedIndex;
            // A move is done only when the target stays inside the list; index 0 with step -1
            // gives -1 and is ignored.
            if (null != selected && index >= 0 && index + step >= 0 && index + step < selected.Count)
            {
                JDataGridColumn c = selected[index];
                selected.RemoveAt(index);
                // Inserting after the removal lands exactly one place away. Moving index 2 down in
                // [a,b,c,d] removes c to give [a,b,d], then inserts it at 3, giving [a,b,d,c].
                selected.Insert(index + step, c);
                Rebind(selected, index + step);
            }
        }
        private void Rebind(List<JDataGridColumn> selected, int index)
        {
            // 列表不发变更通知, 由绑定管理器重读
            ((CurrencyManager)this.listBox.BindingContext[selected]).Refresh();
            // A negative index leaves the selection as the refresh left it.
            if (index >= 0) this.listBox.SelectedIndex = index;
        }
        /// <summary>
        /// Holds the full column set from the last Init. Init and the radio handler both filter it.
        /// </summary>
        List<JDataGridColumn> allColumns = null;
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {

            if (e.Index >= 0)
            {
                // The comparison is exact, so only a state of Selected alone gets the highlight
                // fill. Combinations with other flags, such as Focus, go to DrawBackground.
                if (e.State == DrawItemState.Selected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);

                }
                else
                {
                    e.DrawBackground();
                }
                // Both lists share this handler, and sender decides whose item is drawn. The index
                // bound check skips indexes that are out of range for the current items.
                if (sender == this.listBox && this.listBox.Items.Count > 0 && e.Index < this.listBox.Items.Count)
                {
                    JDataGridColumn jg = (JDataGridColumn)this.listBox.Items[e.Index];
                    if (null != jg)
                    {
                        // The text uses ControlText on both the highlight and the normal
                        // background.
                        e.Graphics.DrawString(jg.Name, SystemFonts.DefaultFont, SystemBrushes.ControlText, e.Bounds);
                    }

                }
                if (sender == this.listBoxUn && this.listBoxUn.Items.Count > 0 && e.Index < this.listBoxUn.Items.Count)
                {
                    JDataGridColumn jg = (JDataGridColumn)this.listBoxUn.Items[e.Index];
                    if (null != jg)
                    {
                        e.Graphics.DrawString(jg.Name, SystemFonts.DefaultFont, SystemBrushes.ControlText, e.Bounds);
                    }
                }
            }
        }
        private void rbt_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios raise this on a switch. Each call reads the current Checked state, so
            // the chosen list always ends up matching the checked radio.
            string pg = rbtMarket.Checked ? rbtMarket.Tag.ToString() : rbtFinance.Tag.ToString();
            if (this.rbtMarket.Checked)
            {
                // pg already names the checked group, so whichever branch runs applies the same
                // filter.
                this.listBox.DataSource = this.allColumns.FindAll(c => c.PG == (PriceGroup)Enum.Parse(typeof(PriceGroup), pg));

            }
            if (this.rbtFinance.Checked)
            {
                this.listBox.DataSource = this.allColumns.FindAll(c => c.PG == (PriceGroup)Enum.Parse(typeof(PriceGroup), pg));
            }
        }
    }
}
