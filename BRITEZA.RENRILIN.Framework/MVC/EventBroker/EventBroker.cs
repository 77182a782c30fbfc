using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace BRITEZA.RENRILIN.MVC.EventBroker
{
    /// <summary>
    /// 主题广播：Register 登记对象的全部 [EventSubscription] 方法；发布一个主题即在界面线程上调用
    /// 该主题的每个订阅方法（参数类型不符的跳过）。uiContext 为 null 时在发布线程上直接调用。
    /// </summary>
    public class EventBroker
    {
        private readonly SynchronizationContext uiContext;
        private readonly int uiThreadId;
        private readonly List<KeyValuePair<object, MethodInfo>> subscriptions = new List<KeyValuePair<object, MethodInfo>>();
        private readonly Dictionary<MethodInfo, string[]> topics = new Dictionary<MethodInfo, string[]>();

        public EventBroker(SynchronizationContext uiContext)
        {
            this.uiContext = uiContext;
            this.uiThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public void Register(object subscriber)
        {
            lock (subscriptions)
            {
                foreach (MethodInfo m in subscriber.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    object[] attrs = m.GetCustomAttributes(typeof(EventSubscriptionAttribute), true);
                    if (attrs.Length == 0 || m.GetParameters().Length != 2)
                        continue;
                    topics[m] = Array.ConvertAll(attrs, a => ((EventSubscriptionAttribute)a).Topic);
                    subscriptions.Add(new KeyValuePair<object, MethodInfo>(subscriber, m));
                }
            }
        }

        public void Unregister(object subscriber)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Key == subscriber);
            }
        }

        /// <summary>
        /// 立即送达：在界面线程上直接调用，其他线程上等界面线程调用完毕再返回。
        /// </summary>
        public void Publish(string topic, object sender, EventArgs e)
        {
            if (uiContext == null || Thread.CurrentThread.ManagedThreadId == uiThreadId)
                Deliver(topic, sender, e);
            else
                uiContext.Send(_ => Deliver(topic, sender, e), null);
        }

        /// <summary>
        /// 排入界面线程的消息队列，当前调用返回后再送达（如网络应答）。
        /// </summary>
        public void Post(string topic, object sender, EventArgs e)
        {
            if (uiContext == null)
                Deliver(topic, sender, e);
            else
                uiContext.Post(_ => Deliver(topic, sender, e), null);
        }

        private void Deliver(string topic, object sender, EventArgs e)
        {
            List<KeyValuePair<object, MethodInfo>> targets;
            lock (subscriptions)
            {
                targets = subscriptions.FindAll(s => Array.IndexOf(topics[s.Value], topic) >= 0);
            }
            foreach (KeyValuePair<object, MethodInfo> s in targets)
            {
                if (e != null && !s.Value.GetParameters()[1].ParameterType.IsInstanceOfType(e))
                    continue;
                try
                {
                    s.Value.Invoke(s.Key, new object[] { sender, e });
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }
    }
}
