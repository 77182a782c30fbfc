/*
 * Declares the attributes a plug-in uses to describe itself to the host. Class-level markers cover
 * parts and toolbar items, property markers cover parameters, and paired event and method markers
 * use matching Name values to link publishers to subscribers. Every value is set in a constructor
 * behind a private setter, so it is fixed once the attribute is applied.
 */
using System;

namespace BRITEZA.RENRILIN.AddIn
{
    /// <summary>
    /// 插件部件：外壳按名称列出并打开。参数依次为名称、类别、作者、版本、说明（或日期），可选分组。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AddInPartAttribute : Attribute
    {
        /// <summary>
        /// The five-argument form sets Group to an empty string rather than null.
        /// </summary>
        public AddInPartAttribute(string name, string category, string author, string version, string description)
            : this(name, category, author, version, description, string.Empty)
        {
        }

        public AddInPartAttribute(string name, string category, string author, string version, string description, string group)
        {
            Name = name;
            Category = category;
            Author = author;
            Version = version;
            Description = description;
            Group = group;
        }

        public string Name { get; private set; }
        public string Category { get; private set; }
        public string Author { get; private set; }
        public string Version { get; private set; }
        public string Description { get; private set; }
        public string Group { get; private set; }
    }

    /// <summary>
    /// 工具栏项：外壳启动时创建并放到工具栏上。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AddInToolStripItemAttribute : Attribute
    {
        /// <summary>
        /// With Inherited = false on this attribute and on AddInPart, a subclass of a marked class
        /// is not itself marked.
        /// </summary>
        public AddInToolStripItemAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// 插件参数：由文档字符串（0.名称=值）或 IAddInContainer.SetValue 设置。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AddInParameterAttribute : Attribute
    {
    }

    /// <summary>
    /// 禁用的参数：容器不设置它。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisableAttribute : Attribute
    {
    }

    /// <summary>
    /// 联动发布：事件经联动表转给其他已打开部件的同名订阅。
    /// </summary>
    [AttributeUsage(AttributeTargets.Event)]
    public class LinkageEventPublicationAttribute : Attribute
    {
        public LinkageEventPublicationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// 联动订阅：方法形如 (object sender, XxxEventArgs e)。
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class LinkageEventSubscriptionAttribute : Attribute
    {
        /// <summary>
        /// This attribute enforces nothing about the method's parameters; the (sender, args) shape
        /// is a convention only.
        /// </summary>
        public LinkageEventSubscriptionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
