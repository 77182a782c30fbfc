/*
 * Dialog that lists topics from a LatestMessages object in a grid, with date, title and a hidden
 * ID column, and shows the selected topic's forum page in an embedded browser below the grid.
 * OnLoad builds a DataTable whose column names match the grid headers, then binds it. When binding
 * completes, the handler selects a row: the first row, or the row whose ID matches the one passed
 * to the constructor. Each selection change builds a forum URL and navigates the browser to it.
 */
namespace BRITEZA.RENRILIN.AddIns
{
    using BRITEZA.RENRILIN.Controls;
    using BRITEZA.RENRILIN.Entity;
    using BRITEZA.RENRILIN.Remoting;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Windows.Forms;

    public class DefineNewsMineView : FrmDialogBase
    {
        private IContainer components = null;
        private DataGridView dataGridView1;
        /// <summary>
        /// Topic ID to preselect after binding; empty means select the first row.
        /// </summary>
        private string currentID = string.Empty;
        private DataTable dt;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column6;
        private DefineNewsMineList defineNewsMines = new DefineNewsMineList();
        private LatestMessages latestMessages;
        private IRemoting remoting;
        private string securityID = string.Empty;
        private StockData sd;
        private EWebBrowserComponent webBrowser1;

        public DefineNewsMineView(LatestMessages latestMessages, string ID, string securityID, StockData sd, IRemoting remoting)
        {
            this.InitializeComponent();
            // Applied after InitializeComponent: the form is widened by 5, the grid is fitted to
            // the new width, and the browser is moved up and shortened by 3 pixels so it meets the
            // grid.
            base.Width += 5;
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.dataGridView1.Left = 3;
            this.dataGridView1.Width = base.Width - 5;
            this.webBrowser1.Left = 3;
            this.webBrowser1.Location = new Point(this.webBrowser1.Location.X, this.webBrowser1.Location.Y - 3);
            this.webBrowser1.Height = this.webBrowser1.Height - 3;
            this.webBrowser1.Width = base.Width - 6;
            this.latestMessages = latestMessages;
            this.securityID = securityID;
            this.sd = sd;
            this.currentID = ID;
            this.remoting = remoting;
        }

        private void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (this.currentID == string.Empty)
            {
                if (this.dataGridView1.Rows.Count > 0)
                {
                    this.dataGridView1.Rows[0].Selected = true;
                }
            }
            else
            {
                for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
                {
                    // Cells[2] is the hidden ID column, filled from message.ID in OnLoad.
                    if (this.dataGridView1.Rows[i].Cells[2].Value.ToString() == this.currentID)
                    {
                        // In full-row select mode, setting CurrentCell selects the row and fires
                        // SelectionChanged, which loads that topic. The scroll line below brings
                        // the row into view.
                        this.dataGridView1.CurrentCell = this.dataGridView1.Rows[i].Cells[0];
                        this.dataGridView1.FirstDisplayedScrollingRowIndex = i;
                        return;
                    }
                }
            }
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            if (this.dataGridView1.SelectedRows.Count != 0)
            {
                string url = null;
                // Index stocks use the fixed forum ID "dpzw"; other stocks use the security ID
                // passed to the constructor.
                if (this.sd.Get<StockInfo>().IsIndex)
                {
                    // The ForumBase setting is used when present; otherwise the fixed address is
                    // the fallback base.
                    url = (Client.ClientSettings.Get("ForumBase") ?? "http://203.0.113.10:8080") + "/briteza.freeversion/mine.shtml?topic.userid=" + this.remoting.Identity.UserID + "&topic.forumid=dpzw&topic.id=" + this.dataGridView1.SelectedRows[0].Cells[2].Value.ToString();
                }
                else
                {
                    url = (Client.ClientSettings.Get("ForumBase") ?? "http://203.0.113.10:8080") + "/briteza.freeversion/mine.shtml?topic.userid=" + this.remoting.Identity.UserID + "&topic.forumid=" + this.securityID + "&topic.id=" + this.dataGridView1.SelectedRows[0].Cells[2].Value.ToString();
                }
                this.webBrowser1.Navigate(url);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column6 = new DataGridViewTextBoxColumn();
            this.webBrowser1 = new EWebBrowserComponent();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            base.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = Color.White;
            style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = style;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Column1, this.Column2, this.Column6 });
            this.dataGridView1.Location = new Point(0, 27);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(643, 140);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dataGridView1_DataBindingComplete);
            this.dataGridView1.SelectionChanged += new EventHandler(this.dataGridView1_SelectionChanged);
            style2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Column1.DefaultCellStyle = style2;
            this.Column1.HeaderText = "日期";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 150;
            this.Column2.HeaderText = "标题";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 472;
            this.Column6.HeaderText = "ID";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            this.Column6.Visible = false;
            this.webBrowser1.Location = new Point(0, 167);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(643, 282);
            this.webBrowser1.TabIndex = 1;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.ClientSize = new Size(643, 449);
            base.Controls.Add(this.webBrowser1);
            base.Controls.Add(this.dataGridView1);
            base.Name = "DefineNewsMineView";
            base.Controls.SetChildIndex(this.dataGridView1, 0);
            base.Controls.SetChildIndex(this.webBrowser1, 0);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            base.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The title joins the security ID, the stock symbol and a fixed source label.
            this.Text = this.securityID + "-" + this.sd.Get<StockInfo>().Symbol + "<信息来自示例论坛>";
            this.dt = new DataTable();
            foreach (DataGridViewColumn column in this.dataGridView1.Columns)
            {
                this.dt.Columns.Add(column.HeaderText);
                // Setting DataPropertyName to the header text makes each grid column bind to the
                // DataTable column of the same name.
                column.DataPropertyName = column.HeaderText;
            }
            foreach (LatestMessage message in this.latestMessages.Topics)
            {
                DataRow row = this.dt.NewRow();
                // Values are written by index 0–2, matching the grid's column order: date, title,
                // hidden ID.
                row[0] = message.PDateTime;
                row[1] = message.TitleName;
                row[2] = message.ID;
                this.dt.Rows.Add(row);
            }
            // Assigning the data source raises DataBindingComplete, which performs the initial row
            // selection.
            this.dataGridView1.DataSource = this.dt;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(153, 158, 190)))
            {
                using (Pen pen = new Pen(brush, 4f))
                {
                    // The 4-pixel pen is centred on a rectangle inset by 1 pixel, so part of the
                    // border is clipped at the form's edges.
                    Rectangle rect = new Rectangle(1, 1, base.Width - 2, base.Height - 2);
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
        }

        public DefineNewsMineList DefineNewsMines
        {
            get
            {
                return this.defineNewsMines;
            }
            set
            {
                this.defineNewsMines = value;
            }
        }
    }
}
