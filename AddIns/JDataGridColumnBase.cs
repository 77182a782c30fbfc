/*
 * Models a JDataGrid column as a bounds-based diagram that owns a header cell and a typed cell
 * collection. Each draw recomputes the column's bounds from its left edge, the grid's top and the
 * grid's row count. It then paints the header and cells only when the column is visible and its
 * left edge lies inside the grid horizontally. JDataGridColumn takes its index and left edge from
 * its place in the grid's Columns list, and adds sort, colour and comparison settings.
 */
using System;
using System.Drawing;

namespace BRITEZA.RENRILIN.AddIns {
    using Entity;

    public abstract class JDataGridColumnBase<T> : JElement<JDataGrid> where T : JDataGridCellBase, new() {
        /// <summary>
        /// 列名
        /// </summary>
        string name;
        /// <summary>
        /// 列标题
        /// </summary>
        string label;
        /// <summary>
        /// 列头风格
        /// </summary>
        JDataGridHeaderCell headerCell = new JDataGridHeaderCell();
        /// <summary>
        /// 列单元格
        /// </summary>
        JDataGridCellCollection<T> cells = null;
        /// <summary>
        /// 是否可见
        /// </summary>
        bool visible = true;
        float colWidth = 50f;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="container"></param>
        public JDataGridColumnBase(JDataGrid container)
            : base(container) {
            // The drawn width starts at ColWidth; its setter copies a new value into Bounds.
            this.SetBounds(this.Bounds.X, this.Bounds.Y, this.colWidth, this.Bounds.Height);
        }
        /// <summary>
        /// The cell collection is created here, with this column as owner, each time a container is
        /// assigned. The parameterless JDataGridColumn constructor passes null, which leaves the
        /// header's Grid null.
        /// </summary>
        public override void InitContainer(JDataGrid container) {
            base.InitContainer(container);
            this.cells = new JDataGridCellCollection<T>(this);
            this.headerCell.Grid = container;
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 标签
        /// </summary>
        public string Label {
            get { return label; }
            set { label = value; }
        }
        /// <summary>
        /// 可视性
        /// </summary>
        public bool Visible {
            // This is the column's own flag, separate from BoundsDiagram.Visible, and it is the
            // one OnDraw tests.
            get { return visible; }
            set { visible = value; }
        }
        /// <summary>
        /// 列头单元格
        /// </summary>
        public JDataGridHeaderCell HeaderCell {
            // Each read resets the header to row 0 and this column's index, and sizes it to the
            // column's X, Y and width with one header-style row height, so it tracks the current
            // bounds.
            get {
                this.headerCell.RowIndex = 0;
                this.headerCell.ColumnIndex = this.Index;
                this.headerCell.SetBounds(Bounds.X, Bounds.Y, Bounds.Width, this.headerCell.Style.RowHeight);
                return this.headerCell;
            }
        }
        public JDataGridCellCollection<T> Cells {
            get { return this.cells; }
        }
        public float ColWidth {
            get {
                return this.colWidth;
            }
            set {
                this.colWidth = value;
                this.SetBounds(this.Bounds.X, this.Bounds.Y, this.colWidth, this.Bounds.Height);
            }
        }
        /// <summary>
        /// 在表格中的序号
        /// </summary>
        public virtual int Index { get { return -1; } }
        /// <summary>
        /// Height is RowCount plus two rows of header-style height, so RowHeight 20 and RowCount 10
        /// give 240. Only the left edge is tested against the grid, so a column starting just
        /// inside the right border is still drawn. Cells must hold at least RecordCount entries.
        /// </summary>
        protected override void OnDraw(Graphics g) {
            float x = this.GetX();
            this.SetBounds(x, this.Container.Bounds.Y, this.Bounds.Width, this.headerCell.Style.RowHeight * (this.Container.RowCount + 2));
            if (this.Visible && x >= this.Container.Bounds.X && x < this.Container.Bounds.Right) {
                this.HeaderCell.Draw(g);
                for (int i = 0; i < this.Container.RecordCount; i++)
                {
                    this.Cells[i].Draw(g);
                }
            }
        }
        /// <summary>
        /// 当前的位置坐标
        /// </summary>
        /// <returns></returns>
        protected virtual float GetX() {
            return this.Bounds.X;
        }
    }
    /// <summary>
    /// 字符串列
    /// </summary>
    public class JDataGridColumn : JDataGridColumnBase<JDataGridCell> {
        /// <summary>
        /// 初始化
        /// </summary>
        public JDataGridColumn()
            : base(null) {
        }
        public JDataGridColumn(JDataGrid contain)
            : base(contain) {
        }
        JDataGridColumnDataType dataType = JDataGridColumnDataType.String;
        JDataGridColumnTextColorType colorType = JDataGridColumnTextColorType.Default;
        bool frozen = false;
        bool allowSort = true;
        string beCompareColumn = string.Empty;
        string toCompareColumn = string.Empty;
        PriceGroup pg = PriceGroup.Market;
        /// <summary>
        /// Requires a container; a column that is not in Columns gets -1.
        /// </summary>
        public override int Index {
            get { return this.Container.Columns.IndexOf(this); }
        }
        /// <summary>
        /// The left edge is NoColumn's right edge plus the widths of the visible columns ahead of
        /// this one. With NoColumn ending at 40 and visible widths 50 and 60 before it, the result
        /// is 150; hidden columns add nothing.
        /// </summary>
        protected override float GetX() {
            int index = this.Index;
            float x = this.Container.NoColumn.Bounds.Right;
            for (int i = 0; i < index; i++) {
                JDataGridColumn column = this.Container.Columns[i];
                if (column.Visible) {
                    x += column.Bounds.Width;
                }
            }
            return x;
        }
        public JDataGridColumnTextColorType ColorType {
            get { return colorType; }
            set { colorType = value; }
        }
        public bool Frozen {
            get { return this.frozen; }
            set { this.frozen = value; }
        }
        public bool AllowSort {
            get { return this.allowSort; }
            set { this.allowSort = value; }
        }
        /// <summary>
        /// 数据类型
        /// </summary>
        public JDataGridColumnDataType DataType {
            get { return this.dataType; }
            set { this.dataType = value; }
        }
        /// <summary>
        /// 被比较的列
        /// </summary>
        public string BeCompareColumn {
            get { return this.beCompareColumn; }
            set { this.beCompareColumn = value; }
        }
        /// <summary>
        /// 用于比较的列
        /// </summary>
        public string ToCompareColumn {
            get { return this.toCompareColumn; }
            set { this.toCompareColumn = value; }
        }
        public PriceGroup PG {
            get { return this.pg; }
            set { this.pg = value; }
        }
    }
}
