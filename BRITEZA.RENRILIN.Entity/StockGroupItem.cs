namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 板块; ParentId 为上级板块的 ID
    /// </summary>
    public class StockGroupItem
    {
        public int ID { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
    }
}
