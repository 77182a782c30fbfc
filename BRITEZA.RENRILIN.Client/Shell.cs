/*
 * Main window that finds add-in types by attribute, builds them through the DependencyContainer
 * and arranges them as named documents. The constructor scans the assemblies once, filling the
 * part-name table and the category menu, and creates the tool strip items. LoadDocument resolves a
 * name to part names, creates and caches the parts and their view on first use, applies parameters
 * and shows the view. Events marked as linkage publications are routed through Publish to
 * subscription methods on the other created parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;

namespace BRITEZA.RENRILIN.Client
{
    /// <summary>
    /// 外壳窗体，即 IAddInContainer：在插件程序集中找 [AddInPart] 与 [AddInToolStripItem] 类；
    /// 菜单“插件”按名称打开部件，工具栏放工具栏项。部件都经容器创建（注入 [Dependency]）、登记到
    /// 事件广播，并按联动表连接 [LinkageEventPublication] 与其他部件的 [LinkageEventSubscription]。
    /// 打开过的文档保留（隐藏），再次打开时显示。
    /// </summary>
    public class Shell : Form, IAddInContainer
    {
        private readonly DependencyContainer container;
        private readonly EventBroker broker;
        private readonly Dictionary<string, Type> partTypes = new Dictionary<string, Type>();
        /// <summary>
        /// Document name to its created parts; kept so reopening a document reuses the same
        /// controls and their state.
        /// </summary>
        private readonly Dictionary<string, List<Control>> documents = new Dictionary<string, List<Control>>();
        /// <summary>
        /// Document name to the control placed in the content panel: the single part itself, or a
        /// table holding all of them.
        /// </summary>
        private readonly Dictionary<string, Control> documentViews = new Dictionary<string, Control>();
        /// <summary>
        /// Every part and tool strip item created here, in creation order; Publish searches it for
        /// subscribers.
        /// </summary>
        private readonly List<object> parts = new List<object>();
        private readonly MenuStrip menu = new MenuStrip();
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly Panel content = new Panel();
        private List<Control> current;

        public Shell(DependencyContainer container, EventBroker broker, params Assembly[] addInAssemblies)
        {
            this.container = container;
            this.broker = broker;
            container.Register<IAddInContainer>(this);

            Text = "BRITEZA.RENRILIN";
            Size = new System.Drawing.Size(1024, 720);
            StartPosition = FormStartPosition.CenterScreen;
            content.Dock = DockStyle.Fill;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            Controls.Add(content);
            Controls.Add(toolStrip);
            Controls.Add(menu);
            MainMenuStrip = menu;

            ToolStripMenuItem partMenu = new ToolStripMenuItem("插件(&A)");
            menu.Items.Add(partMenu);
            List<Type> toolItems = new List<Type>();
            foreach (Assembly assembly in addInAssemblies)
            {
                foreach (Type t in GetTypes(assembly))
                {
                    if (t.IsAbstract)
                        continue;
                    AddInPartAttribute part = (AddInPartAttribute)Attribute.GetCustomAttribute(t, typeof(AddInPartAttribute), false);
                    if (part != null)
                    {
                        // 同名部件（如两个“跑马灯”）以 名称[类名] 区分
                        string name = partTypes.ContainsKey(part.Name) ? part.Name + "[" + t.Name + "]" : part.Name;
                        partTypes[name] = t;
                        // name is a fresh local in each iteration, so each menu item's handler
                        // opens its own part.
                        GetCategoryMenu(partMenu, part.Category).DropDownItems.Add(name, null, (s, e) => LoadDocument(name));
                    }
                    if (t.IsDefined(typeof(AddInToolStripItemAttribute), false))
                        toolItems.Add(t);
                }
            }
            // Tool strip items are created only after all assemblies are scanned; each type must
            // derive from ToolStripItem or the cast throws.
            foreach (Type t in toolItems)
            {
                toolStrip.Items.Add((ToolStripItem)CreatePart(t));
            }
        }

        /// <summary>当前文档的部件。</summary>
        public IList<Control> CurrentParts
        {
            get { return current; }
        }

        /// <summary>
        /// Text up to the first space is the document name and the rest is the parameter string;
        /// for "A 0.X=1" the name is "A" and the parameters are "0.X=1".
        /// </summary>
        public void LoadDocument(string document)
        {
            string text = document.Trim();
            int space = text.IndexOf(' ');
            string name = space < 0 ? text : text.Substring(0, space);
            List<Control> doc;
            if (!documents.TryGetValue(name, out doc))
            {
                string[] names = GetDocumentParts(name);
                // If any listed part name is unknown, or the name is neither a document nor a
                // part, nothing is created and the screen is left unchanged.
                if (names == null || !Array.TrueForAll(names, n => partTypes.ContainsKey(n.Trim())))
                    return;
                doc = new List<Control>();
                foreach (string partName in names)
                {
                    doc.Add((Control)CreatePart(partTypes[partName.Trim()]));
                }
                documents[name] = doc;
                documentViews[name] = CreateView(doc);
            }
            // Parameters are applied on every load, including loads of an already cached document.
            if (space > 0)
                SetParameters(doc, text.Substring(space + 1));
            ShowDocument(name, doc);
        }

        /// <summary>
        /// Assigns value to each settable parameter property of the shown parts whose type accepts
        /// it, so one value can reach several parts; does nothing before a document is shown or
        /// when value is null.
        /// </summary>
        public void SetValue(object value)
        {
            if (current == null || value == null)
                return;
            foreach (Control part in current)
            {
                foreach (PropertyInfo p in GetParameters(part.GetType()))
                {
                    if (p.PropertyType.IsInstanceOfType(value))
                        p.SetValue(part, value, null);
                }
            }
        }

        /// <summary>
        /// 文档表（设置 "Document.名称"）给出部件名；名称本身是部件名时打开该部件；否则 null（不打开）。
        /// </summary>
        private string[] GetDocumentParts(string name)
        {
            // A Document.<name> setting takes precedence over a part of the same name; its entries
            // are trimmed where they are used, not here.
            string list = ClientSettings.Get("Document." + name);
            if (list != null)
                return list.Split(',');
            return partTypes.ContainsKey(name) ? new string[] { name } : null;
        }

        /// <summary>
        /// "0.Category=StockGroup-3-0;0.ItemFunctionId=分时"：序号为文档中第几个部件。
        /// </summary>
        private void SetParameters(List<Control> doc, string parameters)
        {
            // Example: "1.Count=5" gives a dot at index 1 and '=' at index 7, so part index 1,
            // property "Count" and value text "5".
            foreach (string item in parameters.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = item.IndexOf('=');
                int dot = item.IndexOf('.');
                int index;
                // Items with no '=', no '.' before it, a non-numeric prefix or an index past the
                // last part are skipped silently.
                if (eq < 0 || dot < 0 || dot > eq || !int.TryParse(item.Substring(0, dot).Trim(), out index) || index >= doc.Count)
                    continue;
                string name = item.Substring(dot + 1, eq - dot - 1).Trim();
                PropertyInfo p = GetParameters(doc[index].GetType()).Find(x => x.Name == name);
                // Unknown or non-settable property names are ignored; a value that fails to parse
                // throws out of Parse.
                if (p != null)
                    p.SetValue(doc[index], Parse(p.PropertyType, item.Substring(eq + 1)), null);
            }
        }

        /// <summary>
        /// 文本转参数值：字符串原样，枚举按名称，有静态 Parse(string) 的类型（Category、int …）用它，其余 Convert。
        /// </summary>
        private static object Parse(Type type, string text)
        {
            if (type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
            // The return-type check skips a static Parse that yields some other type; int, for
            // example, matches int.Parse.
            if (parse != null && parse.ReturnType == type)
                return parse.Invoke(null, new object[] { text });
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 可设置的 [AddInParameter] 属性（同名时取最派生类的声明；只读或 [Disable] 的不设置）。
        /// </summary>
        private static List<PropertyInfo> GetParameters(Type type)
        {
            List<PropertyInfo> result = new List<PropertyInfo>();
            List<string> seen = new List<string>();
            // Walks from the most derived type to its bases; DeclaredOnly lists each level's own
            // properties, and the first name seen wins, so a derived redeclaration hides the base
            // one.
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (seen.Contains(p.Name) || !p.IsDefined(typeof(AddInParameterAttribute), true))
                        continue;
                    // A name is recorded even when the property is then excluded, so a read-only
                    // or [Disable] redeclaration also hides a settable base property; properties
                    // without [AddInParameter] are not recorded and hide nothing.
                    seen.Add(p.Name);
                    if (p.GetSetMethod() != null && !p.IsDefined(typeof(DisableAttribute), true))
                        result.Add(p);
                }
            }
            return result;
        }

        private object CreatePart(Type type)
        {
            object part = container.Create(type);
            broker.Register(part);
            // Each publication event gets its own Linkage object carrying the publication name;
            // the event's delegate type must bind to Raise(object, EventArgs), or CreateDelegate
            // throws.
            foreach (EventInfo ev in type.GetEvents())
            {
                LinkageEventPublicationAttribute pub = (LinkageEventPublicationAttribute)Attribute.GetCustomAttribute(ev, typeof(LinkageEventPublicationAttribute));
                if (pub != null)
                {
                    Linkage link = new Linkage(this, pub.Name);
                    ev.AddEventHandler(part, Delegate.CreateDelegate(ev.EventHandlerType, link, typeof(Linkage).GetMethod("Raise")));
                }
            }
            parts.Add(part);
            return part;
        }

        /// <summary>
        /// 发布 publication 时，联动表（设置 "Linkage.发布名"）中对应的订阅名下其他部件的方法被调用。
        /// </summary>
        private void Publish(string publication, object sender, EventArgs e)
        {
            // The subscription name is read from settings on each publish; with no Linkage.<name>
            // entry the event goes nowhere.
            string subscription = ClientSettings.Get("Linkage." + publication);
            if (subscription == null)
                return;
            // Iterates a snapshot so parts created by a handler do not disturb the loop.
            foreach (object part in parts.ToArray())
            {
                if (part == sender)
                    continue;
                foreach (MethodInfo m in part.GetType().GetMethods())
                {
                    LinkageEventSubscriptionAttribute sub = (LinkageEventSubscriptionAttribute)Attribute.GetCustomAttribute(m, typeof(LinkageEventSubscriptionAttribute));
                    // A method is invoked only if it has exactly two parameters and the second
                    // accepts e's actual type; every matching method on every other part is
                    // called.
                    if (sub != null && sub.Name == subscription && m.GetParameters().Length == 2
                        && m.GetParameters()[1].ParameterType.IsInstanceOfType(e))
                        m.Invoke(part, new object[] { sender, e });
                }
            }
        }

        /// <summary>
        /// Adapter bound to one part's event; it supplies the publication name, which the event
        /// arguments do not carry.
        /// </summary>
        private class Linkage
        {
            private readonly Shell shell;
            private readonly string name;

            public Linkage(Shell shell, string name)
            {
                this.shell = shell;
                this.name = name;
            }

            public void Raise(object sender, EventArgs e)
            {
                shell.Publish(name, sender, e);
            }
        }

        /// <summary>
        /// 单个部件占满；多个部件上下等分。
        /// </summary>
        private Control CreateView(List<Control> doc)
        {
            if (doc.Count == 1)
                return doc[0];
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 1, RowCount = doc.Count };
            foreach (Control part in doc)
            {
                // Each row gets an equal share; three parts, for example, get 33.3 percent each.
                table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / doc.Count));
                part.Dock = DockStyle.Fill;
                table.Controls.Add(part);
            }
            return table;
        }

        private void ShowDocument(string name, List<Control> doc)
        {
            Control view = documentViews[name];
            // Other views are hidden rather than removed, so their parts keep their state until
            // the next LoadDocument shows them again.
            foreach (Control c in content.Controls)
            {
                if (c != view)
                    c.Visible = false;
            }
            view.Dock = DockStyle.Fill;
            if (view.Parent != content)
                content.Controls.Add(view);
            view.Visible = true;
            current = doc;
            Text = "BRITEZA.RENRILIN - " + name;
        }

        private static ToolStripMenuItem GetCategoryMenu(ToolStripMenuItem root, string category)
        {
            foreach (ToolStripItem item in root.DropDownItems)
            {
                if (item.Text == category)
                    return (ToolStripMenuItem)item;
            }
            ToolStripMenuItem sub = new ToolStripMenuItem(category);
            root.DropDownItems.Add(sub);
            return sub;
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the loadable ones in ex.Types are used and the
                // null entries dropped, so one bad type does not hide the rest.
                return Array.FindAll(ex.Types, t => t != null);
            }
        }
    }
}
