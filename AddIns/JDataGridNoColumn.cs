using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 序号列: 表格最左边的行号列, 不在 Columns 中, Index 为 -1.
    /// </summary>
    public class JDataGridNoColumn : JDataGridColumnBase<JDataGridCell>
    {
        public JDataGridNoColumn(JDataGrid container)
            : base(container)
        {
        }
    }
}
