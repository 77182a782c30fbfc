/*
 * Runs the shell and event broker with two small test parts, PartA and PartB. The first test posts
 * a topic from a worker thread and pumps the message loop until PartA's subscription has run on
 * the test thread. The second test links PartA's publication to PartB's subscription through
 * ClientSettings. The third test loads a two-part document whose string sets PartA's parameters.
 * ClientSettings entries must be set before a document is loaded.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Client;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    /// <summary>
    /// 外壳与事件广播中没有工作测试经真实部件走到的规则：投递到界面线程、部件间联动、多部件文档的参数(枚举、[Disable])。
    /// 测试部件是下面的小类。
    /// </summary>
    public class FrameworkTests
    {
        public class Code
        {
            public string Text;
            /// <summary>
            /// Parse wraps the text unchanged, so the document test can compare Code.Text with the
            /// string it passed in.
            /// </summary>
            public static Code Parse(string text) { return new Code { Text = text }; }
        }

        public enum Kind { A, B }

        [AddInPart("测试甲", "测试", "dev", "1.0", "")]
        public class PartA : UserControl
        {
            [AddInParameter] public Code Code { get; set; }
            [AddInParameter] public Kind Kind { get; set; }
            /// <summary>
            /// The document test sets 1.Locked=x and expects this [Disable] parameter to stay null.
            /// </summary>
            [AddInParameter, Disable] public Code Locked { get; set; }
            public string Update;
            public int UpdateThread;

            [LinkageEventPublication("切换证券代码")]
            public event EventHandler<DataEventArgs<Code>> CodeChanged;

            /// <summary>
            /// The event is raised with no null check. In the linkage test, a subscriber is
            /// expected to be attached by the time this runs.
            /// </summary>
            public void RaiseCodeChanged(Code c) { CodeChanged(this, new DataEventArgs<Code>(c)); }

            [EventSubscription("topic://Test/Update")]
            public void OnUpdate(object sender, DataEventArgs<string> e)
            {
                Update = e.Data;
                // The first test compares the recorded thread id with its own thread to check
                // where the broker delivered the call.
                UpdateThread = Thread.CurrentThread.ManagedThreadId;
            }
        }

        [AddInPart("测试乙", "测试", "dev", "1.0", "", "Test")]
        public class PartB : UserControl
        {
            public Code Linked;

            [LinkageEventSubscription("设置证券代码")]
            public void SetCode(object sender, DataEventArgs<Code> e) { Linked = e.Data; }
        }

        private static Shell CreateShell(EventBroker broker)
        {
            // The parts are loaded by their AddInPart names, such as "测试甲", from the types in this
            // test assembly.
            return new Shell(new DependencyContainer(), broker, typeof(FrameworkTests).Assembly);
        }

        [Fact]
        public void PublishedTopicReachesSubscriptionOnUiThread()
        {
            // WindowsFormsSynchronizationContext posts to the thread it was created on, which is
            // the test thread. Post runs on a pool thread, so the handler can only run once the
            // loop below pumps messages with Application.DoEvents, for at most 5 seconds.
            EventBroker broker = new EventBroker(new WindowsFormsSynchronizationContext());
            PartA a = new PartA();
            broker.Register(a);
            Task.Run(() => broker.Post("topic://Test/Update", this, new DataEventArgs<string>("quote"))).Wait();
            Stopwatch sw = Stopwatch.StartNew();
            while (a.Update == null && sw.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.Equal("quote", a.Update);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, a.UpdateThread);
        }

        [Fact]
        public void LinkedPublicationReachesOtherPartsSubscription()
        {
            // This setting maps PartA's publication "切换证券代码" to PartB's subscription "设置证券代码".
            ClientSettings.Set("Linkage.切换证券代码", "设置证券代码");
            using (Shell shell = CreateShell(new EventBroker(null)))
            {
                shell.LoadDocument("测试甲");
                PartA a = (PartA)shell.CurrentParts[0];
                shell.LoadDocument("测试乙");
                // After the second load, CurrentParts holds only PartB, yet the test expects the
                // earlier PartA's publication to reach it. With a broker built on a null context,
                // it expects the call to complete before Assert.Same runs.
                PartB b = (PartB)shell.CurrentParts[0];
                Code code = new Code();
                a.RaiseCodeChanged(code);
                Assert.Same(code, b.Linked);
            }
        }

        [Fact]
        public void LoadDocumentSetsParametersFromDocumentString()
        {
            // Document "测试页" lists PartB, then PartA. The "1." prefix in the load string addresses
            // index 1, which is PartA, so the test reads CurrentParts[1].
            ClientSettings.Set("Document.测试页", "测试乙,测试甲");
            using (Shell shell = CreateShell(new EventBroker(null)))
            {
                // The text after the document name holds index.parameter=value pairs separated by
                // semicolons. The enum value is given by its name, B.
                shell.LoadDocument("测试页 1.Code=StockGroup-3-0;1.Kind=B;1.Locked=x");
                PartA a = (PartA)shell.CurrentParts[1];
                Assert.Equal("StockGroup-3-0", a.Code.Text);
                Assert.Equal(Kind.B, a.Kind);
                Assert.Null(a.Locked);
            }
        }
    }
}
