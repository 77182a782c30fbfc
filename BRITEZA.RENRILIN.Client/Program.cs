/*
 * Starts the Windows Forms client. It installs a UI synchronization context and builds the
 * EventBroker on it. It then fills the DependencyContainer with the broker, a Style and the quote
 * and remoting services, constructs the Shell from the add-in assembly, optionally opens a
 * document named on the command line and runs the message loop.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using BRITEZA.RENRILIN.Remoting;

namespace BRITEZA.RENRILIN.Client
{
    static class Program
    {
        /// <summary>
        /// BRITEZA.RENRILIN.Client.exe [文档]，如 BRITEZA.RENRILIN.Client.exe "报价 0.Category=Instrument-CNAEquity-1"。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            WindowsFormsSynchronizationContext ui = new WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(ui);

            EventBroker broker = new EventBroker(ui);
            DependencyContainer container = new DependencyContainer();
            container.Register(broker);
            container.Register(new Style());
            RegisterServices(container);

            Shell shell = new Shell(container, broker, Assembly.Load("BRITEZA.RENRILIN.AddIns"));
            // Arguments are rejoined with spaces, so a document name and its parameters may arrive
            // as several separate arguments.
            if (args.Length > 0)
                shell.LoadDocument(string.Join(" ", args));
            Application.Run(shell);
        }

        /// <summary>
        /// 行情服务与远程服务：登记 Stubs.Servers 中的替身（有则登记，经容器创建，可注入 EventBroker），
        /// 然后连接、登录、载入基础数据。
        /// </summary>
        static void RegisterServices(DependencyContainer container)
        {
            Assembly servers = Assembly.Load("Stubs.Servers");
            Register<IStockQuote>(container, servers);
            Register<IRemoting>(container, servers);
            Stubs.Servers.FeedServer.Start();

            IStockQuote quote = container.Resolve<IStockQuote>();
            // The null check covers the case where no quote service was resolved; connecting,
            // login and loading base data are then all skipped.
            if (quote != null)
            {
                quote.Connect();
                quote.Login(ClientSettings.Get("UserName"), ClientSettings.Get("Password"));
                quote.LoadBaseData();
            }
        }

        static void Register<T>(DependencyContainer container, Assembly assembly)
        {
            // Takes the first concrete class assignable to T; when none exists nothing is
            // registered, and any further matches are ignored.
            Type type = Array.Find(assembly.GetTypes(), t => typeof(T).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
            if (type != null)
                container.Register<T>((T)container.Create(type));
        }
    }
}
