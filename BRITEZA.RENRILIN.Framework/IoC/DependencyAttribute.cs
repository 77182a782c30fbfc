using System;

namespace BRITEZA.RENRILIN.IoC
{
    /// <summary>
    /// 由容器注入的属性：容器创建对象后按属性类型设置已登记的服务。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyAttribute : Attribute
    {
    }
}
