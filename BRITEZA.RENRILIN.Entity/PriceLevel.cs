namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 买卖盘的一档: 价格和数量
    /// </summary>
    public struct PriceLevel
    {
        public float Price;
        public int Size;
    }
}
