using System;
using System.Collections.Generic;
using System.Reflection;

namespace BRITEZA.RENRILIN.IoC
{
    /// <summary>
    /// 服务按类型登记；Create/BuildUp 设置对象每个 [Dependency] 属性（类型未登记的保持不变）。
    /// </summary>
    public class DependencyContainer
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Register(Type type, object service)
        {
            services[type] = service;
        }

        public void Register<T>(T service)
        {
            Register(typeof(T), service);
        }

        public object Resolve(Type type)
        {
            object service;
            services.TryGetValue(type, out service);
            return service;
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Create(Type type)
        {
            object obj = Activator.CreateInstance(type);
            BuildUp(obj);
            return obj;
        }

        public T Create<T>()
        {
            return (T)Create(typeof(T));
        }

        public void BuildUp(object obj)
        {
            foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanWrite && p.GetSetMethod() != null && p.IsDefined(typeof(DependencyAttribute), true))
                {
                    object service = Resolve(p.PropertyType);
                    if (service != null)
                    {
                        p.SetValue(obj, service, null);
                    }
                }
            }
        }
    }
}
