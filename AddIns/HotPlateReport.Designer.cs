using BRITEZA.RENRILIN.Controls;

namespace BRITEZA.RENRILIN.AddIns
{
    partial class HotPlateReport
    {
        private System.ComponentModel.IContainer components = null;

        private JdgReport jdgReport;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label jLabelPoint;
        private System.Windows.Forms.Label jLabelTitleMessage;
        private System.Windows.Forms.Panel pnlBottom;
        private DevExpress.XtraEditors.VScrollBar jvScrollBar;
        private DevExpress.XtraEditors.HScrollBar jhScrollBar;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.jLabelTitleMessage = new System.Windows.Forms.Label();
            this.jLabelPoint = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.jhScrollBar = new DevExpress.XtraEditors.HScrollBar();
            this.jvScrollBar = new DevExpress.XtraEditors.VScrollBar();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.jdgReport = new JdgReport();
            this.panelTitle.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.Transparent;
            this.panelTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelTitle.Controls.Add(this.jLabelTitleMessage);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Margin = new System.Windows.Forms.Padding(0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(765, 25);
            this.panelTitle.TabIndex = 1;
            // 
            // jLabelTitleMessage
            // 
            this.jLabelTitleMessage.AutoSize = true;
            this.jLabelTitleMessage.BackColor = System.Drawing.Color.Transparent;
            this.jLabelTitleMessage.ForeColor = System.Drawing.Color.Red;
            this.jLabelTitleMessage.Location = new System.Drawing.Point(4, 4);
            this.jLabelTitleMessage.Margin = new System.Windows.Forms.Padding(0);
            this.jLabelTitleMessage.Name = "jLabelTitleMessage";
            this.jLabelTitleMessage.Size = new System.Drawing.Size(149, 12);
            this.jLabelTitleMessage.TabIndex = 1;
            this.jLabelTitleMessage.Text = "热门板块报价表—概念板块";
            // 
            // jLabelPoint
            // 
            this.jLabelPoint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.jLabelPoint.BackColor = System.Drawing.Color.Transparent;
            this.jLabelPoint.ForeColor = System.Drawing.Color.Red;
            this.jLabelPoint.Location = new System.Drawing.Point(398, 3);
            this.jLabelPoint.Margin = new System.Windows.Forms.Padding(0);
            this.jLabelPoint.Name = "jLabelPoint";
            this.jLabelPoint.Size = new System.Drawing.Size(364, 12);
            this.jLabelPoint.TabIndex = 1;
            this.jLabelPoint.Text = "(排序: 涨跌幅￬) 列移动: ←→ 键; 翻页: PageUp PageDown 键";
            this.jLabelPoint.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Controls.Add(this.jhScrollBar);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 532);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(750, 20);
            this.pnlBottom.TabIndex = 3;
            // 
            // jhScrollBar
            // 
            this.jhScrollBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jhScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.jhScrollBar.LargeChange = 1;
            this.jhScrollBar.Location = new System.Drawing.Point(0, 5);
            this.jhScrollBar.Maximum = 1;
            this.jhScrollBar.Minimum = 1;
            this.jhScrollBar.Name = "jhScrollBar";
            this.jhScrollBar.Size = new System.Drawing.Size(750, 15);
            this.jhScrollBar.TabIndex = 5;
            this.jhScrollBar.Value = 1;
            this.jhScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.jhScrollBar_Scroll);
            // 
            // jvScrollBar
            // 
            this.jvScrollBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jvScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.jvScrollBar.LargeChange = 1;
            this.jvScrollBar.Location = new System.Drawing.Point(750, 25);
            this.jvScrollBar.Maximum = 1;
            this.jvScrollBar.Minimum = 1;
            this.jvScrollBar.Name = "jvScrollBar";
            this.jvScrollBar.Size = new System.Drawing.Size(15, 527);
            this.jvScrollBar.TabIndex = 4;
            this.jvScrollBar.Value = 1;
            this.jvScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.jvScrollBar_Scroll);
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = "Black";
            // 
            // jdgReport
            // 
            this.jdgReport.BackColor = System.Drawing.Color.Transparent;
            this.jdgReport.Columns = new JDataGridColumn[0];
            this.jdgReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jdgReport.Line = false;
            this.jdgReport.Location = new System.Drawing.Point(0, 25);
            this.jdgReport.Name = "jdgReport";
            this.jdgReport.Size = new System.Drawing.Size(750, 507);
            this.jdgReport.TabIndex = 0;
            // 
            // HotPlateReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.jdgReport);
            this.Controls.Add(this.jLabelPoint);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.jvScrollBar);
            this.Controls.Add(this.panelTitle);
            this.Name = "HotPlateReport";
            this.Size = new System.Drawing.Size(765, 552);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
