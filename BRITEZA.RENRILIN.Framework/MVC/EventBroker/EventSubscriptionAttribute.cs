using System;

namespace BRITEZA.RENRILIN.MVC.EventBroker
{
    /// <summary>
    /// 订阅主题：方法形如 (object sender, XxxEventArgs e)。
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        /// <summary>
        /// One attribute per topic; AllowMultiple lets a single handler subscribe to several
        /// topics.
        /// </summary>
        public EventSubscriptionAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; private set; }
    }
}
