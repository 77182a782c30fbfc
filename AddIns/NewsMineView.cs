/*
 * Dialog that shows one security's news-mine entries in a read-only grid and echoes the selected
 * row's date and title in a text box below it. The constructor only builds the layout and wires
 * selection changes to the text box. Rows are filled in OnLoad, where the entry whose Guid matches
 * the ID passed in becomes the current cell; that raises the selection handler and fills the text
 * box.
 */
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 信息地雷对话框：列出一只证券当日的公告、新闻、点评(类型、日期、标题)，打开时选中 ID 对应的一条，
    /// 选中行的标题全文显示在列表下方。
    /// </summary>
    public class NewsMineView : FrmDialogBase
    {
        private DataGridView grid = new DataGridView();
        private TextBox detail = new TextBox();
        private ClassicNewsMineList list;
        private string currentID;
        private StockData sd;

        public NewsMineView(ClassicNewsMineList list, string ID, string stockId, StockData sd)
        {
            this.list = list;
            this.currentID = ID;
            this.sd = sd;
            Text = stockId + "-" + sd.Get<StockInfo>().Symbol + "<信息地雷>";
            ClientSize = new Size(643, 449);
            grid.SetBounds(3, CaptionHeight, 640, 300);
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.BackgroundColor = Color.White;
            grid.Columns.Add("Type", "类型");
            grid.Columns.Add("Date", "日期");
            grid.Columns.Add("Title", "标题");
            grid.Columns.Add("ID", "ID");
            // The title column takes most of the 640-pixel width, and the Guid column stays hidden
            // because it is used only to match the entry to preselect.
            grid.Columns[2].Width = 416;
            grid.Columns[3].Visible = false;
            detail.Multiline = true;
            detail.ReadOnly = true;
            // The text box runs from 3 pixels under the grid to 8 pixels above the bottom of the
            // client area.
            detail.SetBounds(3, grid.Bottom + 3, 640, ClientSize.Height - grid.Bottom - 8);
            grid.SelectionChanged += delegate
            {
                if (grid.SelectedRows.Count != 0)
                    detail.Text = grid.SelectedRows[0].Cells[1].Value + "  " + grid.SelectedRows[0].Cells[2].Value;
            };
            Controls.Add(grid);
            Controls.Add(detail);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            string[] types = { "公告", "新闻", "点评" };
            foreach (ClassicNewsMine mine in list.ClassicNewsMines)
            {
                // mine.Type is cast to an index into types, so it must be 0, 1 or 2, or the array
                // lookup throws.
                int row = grid.Rows.Add(types[(int)mine.Type], mine.PDateTime, mine.Title, mine.Guid);
                if (mine.Guid == currentID)
                    grid.CurrentCell = grid.Rows[row].Cells[1];
            }
        }
    }
}
