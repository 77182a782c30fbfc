// Stand-in for the vendor's BRITEZA.CoreManagement.IndexInfo: the description of one indicator
// (name, default parameters, comment, whether it has coordinate lines), as IndexPortionDiagram.cs
// reads it.
using System.Collections.Generic;

namespace BRITEZA.CoreManagement
{
    public class IndexInfo
    {
        public string Name { get; set; }
        /// <summary>
        /// 说明(指标名上的提示)
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 不画坐标线
        /// </summary>
        public bool NoCoordinateLine { get; set; }
        public List<IndexPara> ParasList { get; set; }
    }

    /// <summary>
    /// 指标参数
    /// </summary>
    public class IndexPara
    {
        public float DefaultValue { get; set; }
    }
}
