// Stand-in for the vendor's indicator engine, namespace BRITEZA.IndexCenterCore.Common (result
// set, output lines and the K-line series handed to the engine). Only what 001 calls
// (IndexPortionDiagram.cs, LineDiagram.cs, RTMinDiagram.cs).
using System.Collections.Generic;
using System.Drawing;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.IndexCenterCore.Common
{
    /// <summary>
    /// 输出值类型。单值即静态值，数组即动态值(逐根K线一个值)，两组名字是同一值：
    /// IndexPortionDiagram 以 Single/Array 区分，LineDiagram 以 Static/Dynamic 区分。
    /// </summary>
    public enum Value_Type
    {
        Single = 0,
        Static = Single,
        Array = 1,
        Dynamic = Array
    }

    public enum PaintingElementType
    {
        OutputLine
    }

    /// <summary>
    /// 线型(LineDiagram 的画法)
    /// </summary>
    public enum LineStyle
    {
        WidthLine,
        ROUND,
        STICK,
        DashLine,
        ComplexDash,
        ShortDash,
        LineStick,
        LineDot,
        ColumnStick,
        /// <summary>
        /// 以零轴为基准的红绿柱
        /// </summary>
        StockVolume
    }

    public interface IPaintingElement
    {
        PaintingElementType ElementType { get; }
        /// <summary>
        /// 把第 start 到 end 根K线上的值并入 [min, max]
        /// </summary>
        void GetRange(ref float min, ref float max, int start, int end);
    }

    /// <summary>
    /// 一条指标输出线。CurrentValues[i - Offset] 是第 i 根K线的值，NaN 为无值。
    /// </summary>
    public class OutputLines : IPaintingElement
    {
        public string Name { get; set; }
        public Color LineColor { get; set; }
        public LineStyle LineStyle { get; set; }
        public float Width { get; set; }
        public int Precision { get; set; }
        public int Offset { get; set; }
        public Value_Type ValueType { get; set; }
        public float CurrentValue { get; set; }
        public float[] CurrentValues { get; set; }

        public PaintingElementType ElementType
        {
            get { return PaintingElementType.OutputLine; }
        }

        public void GetRange(ref float min, ref float max, int start, int end)
        {
            if (ValueType == Value_Type.Single)
            {
                if (CurrentValue > max) max = CurrentValue;
                if (CurrentValue < min) min = CurrentValue;
                return;
            }
            if (CurrentValues == null)
                return;
            for (int i = System.Math.Max(start, Offset); i <= end && i - Offset < CurrentValues.Length; i++)
            {
                float v = CurrentValues[i - Offset];
                if (v > max) max = v;
                if (v < min) min = v;
            }
        }
    }

    /// <summary>
    /// 一次指标计算的结果：输出线、坐标线的值和固定的下限(NaN 为不固定)
    /// </summary>
    public class IndexResultSet
    {
        public IndexResultSet()
        {
            Axises = new List<float>();
            Lines = new List<OutputLines>();
            MinValue = float.NaN;
        }

        public List<float> Axises { get; private set; }
        public List<OutputLines> Lines { get; private set; }
        public IEnumerable<IPaintingElement> PaintingElements
        {
            get { return Lines; }
        }
        public float MinValue { get; set; }
    }

    /// <summary>
    /// 交给引擎的K线序列及其周期
    /// </summary>
    public class HistoryKData
    {
        public HistoryKData(KLineData[] datas, int period)
        {
            Datas = datas;
            Period = period;
        }

        public KLineData[] Datas { get; private set; }
        public int Period { get; private set; }
    }

    /// <summary>
    /// 证券(只作 IRealTimeDataMgr.GetSpecifiedQuoteData 的参数类型)
    /// </summary>
    public class StockInfo
    {
    }
}
