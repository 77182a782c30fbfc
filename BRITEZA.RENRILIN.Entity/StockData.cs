/*
 * Holds one security's data in two stores: one keyed by the type argument T, one by a string key
 * for historical days. Each call locks only the store it touches, so concurrent calls cannot
 * corrupt either dictionary.
 */
using System;
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 一只证券的全部数据, 按类型存放(StockInfo, QuoteInfo, MinuteDataItem[] ...);
    /// 历史日的数据按键(yyyyMMdd)另存为临时数据
    /// </summary>
    public class StockData
    {
        private readonly Dictionary<Type, object> data = new Dictionary<Type, object>();
        private readonly Dictionary<string, object> tempData = new Dictionary<string, object>();

        /// <summary>
        /// 取类型为T的数据, 没有时返回default(T)
        /// </summary>
        public T Get<T>()
        {
            object o;
            lock (data)
                return data.TryGetValue(typeof(T), out o) ? (T)o : default(T);
        }

        public void Set<T>(T value)
        {
            lock (data)
                data[typeof(T)] = value;
        }

        /// <summary>
        /// 取键为key、类型为T的临时数据, 没有时返回default(T)
        /// </summary>
        public T GetTempData<T>(string key)
        {
            object o;
            lock (tempData)
                return tempData.TryGetValue(key, out o) && o is T ? (T)o : default(T);
        }

        public void SetTempData<T>(string key, T value)
        {
            lock (tempData)
                tempData[key] = value;
        }
    }
}
