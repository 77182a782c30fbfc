namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 横轴状态: 共 Count 个位置, 从 Offset 起的 N 个铺满宽度; 光标位置 Current 及鼠标坐标
    /// </summary>
    public class XYStatus
    {
        private int current;

        public XYStatus(int count, int n, int offset)
        {
            Count = count;
            N = n;
            Offset = offset;
            current = offset;
        }

        public int Count { get; set; }
        public int N { get; set; }
        public int Offset { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        /// <summary>
        /// 最后一个显示的位置
        /// </summary>
        public int End { get { return Offset + N - 1; } }

        /// <summary>
        /// 光标位置, 设置时限制在 Offset..End 之内
        /// </summary>
        public int Current
        {
            get { return current; }
            set { current = value < Offset ? Offset : value > End ? End : value; }
        }
    }
}
