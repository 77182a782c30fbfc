/*
 * Value-type security key pairing an exchange with a code. The constructor trims trailing '\0', so
 * codes read from padded reply fields equal typed ones. Equality and hashing both use the exchange
 * and the code, which keeps dictionary lookups consistent.
 */
using System;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券代码(交易所 + 代码), 按值比较, 可作字典键; default(StockCode) 为空代码(IsEmpty)
    /// </summary>
    public struct StockCode : IEquatable<StockCode>
    {
        private readonly ExchangeType exchange;
        private readonly string stockId;

        /// <summary>
        /// 代码多取自12字节UTF-16字段, 末尾的'\0'填充不计入代码
        /// </summary>
        public StockCode(ExchangeType exchange, string stockId)
        {
            this.exchange = exchange;
            this.stockId = stockId == null ? null : stockId.TrimEnd('\0');
        }

        public ExchangeType Exchange { get { return exchange; } }
        public string StockId { get { return stockId; } }

        /// <summary>
        /// 没有代码(如 List.Find 找不到时返回的默认值)
        /// </summary>
        public bool IsEmpty { get { return string.IsNullOrEmpty(stockId); } }

        /// <summary>
        /// 交易所的主指数代码(上证指数 000001, 深证成指 399001); 其它交易所为空代码
        /// </summary>
        public static StockCode IndexStockCode(ExchangeType exchange)
        {
            switch (exchange)
            {
                case ExchangeType.SHSE: return new StockCode(exchange, "000001");
                case ExchangeType.SZSE: return new StockCode(exchange, "399001");
                default: return default(StockCode);
            }
        }

        /// <summary>
        /// 文档参数(如 "0.StockCode=600000")：可带前缀 SH/SZ/HK；不带时 5、6、9 开头为上海，其余为深圳
        /// </summary>
        public static StockCode Parse(string text)
        {
            text = text.Trim();
            // A prefix is looked for only when the text is longer than two characters and is
            // matched case-insensitively, so "sh600000" gives SHSE with code "600000".
            string prefix = text.Length > 2 ? text.Substring(0, 2).ToUpperInvariant() : "";
            if (prefix == "SH" || prefix == "SZ" || prefix == "HK")
                return new StockCode(prefix == "SH" ? ExchangeType.SHSE : prefix == "SZ" ? ExchangeType.SZSE : ExchangeType.HK, text.Substring(2));
            // Without a prefix the first character decides: "600000" goes to SHSE and "000001" to
            // SZSE.
            return new StockCode("569".IndexOf(text[0]) >= 0 ? ExchangeType.SHSE : ExchangeType.SZSE, text);
        }

        /// <summary>
        /// 与应答中的交易所和代码比较
        /// </summary>
        public bool Equals(ExchangeType exchange, string stockId)
        {
            return Equals(new StockCode(exchange, stockId));
        }

        public bool Equals(StockCode other)
        {
            // String == is ordinal, so codes that differ only in case are different keys.
            return exchange == other.exchange && stockId == other.stockId;
        }

        public override bool Equals(object obj)
        {
            return obj is StockCode && Equals((StockCode)obj);
        }

        public override int GetHashCode()
        {
            // The exchange is shifted into the high bits and XORed with the code's hash, so equal
            // values always give equal hashes.
            return ((int)exchange << 24) ^ (stockId == null ? 0 : stockId.GetHashCode());
        }

        public override string ToString()
        {
            // Only the code is returned, so the same code on two exchanges prints identically.
            return stockId;
        }
    }
}
