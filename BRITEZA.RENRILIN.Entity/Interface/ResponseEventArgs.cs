/*
 * Wraps one reply payload of any type T for an event; Data is fixed at construction.
 */
using System;

namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// 应答事件参数
    /// </summary>
    public class ResponseEventArgs<T> : EventArgs
    {
        public ResponseEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
