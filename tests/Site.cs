using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace C5Connector.Tests
{
    /// <summary>
    /// A site folder of a test's own, set up as the host sets up a request: its settings in
    /// Files/GlobalSettings.xml and System.Web pointed at it. Notifications go through the host's
    /// NotificationManager, and what the plug-in logs is returned.
    /// </summary>
    class Site
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "c5site-" + Guid.NewGuid().ToString("N"));

        /// <param name="settings">Pairs of setting path and value.</param>
        public Site(params string[] settings)
        {
            Directory.CreateDirectory(Path.Combine(Root, "Files"));
            AppDomain.CurrentDomain.SetData(".appPath", Root + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("default.aspx", "", TextWriter.Null));
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            for (int i = 0; i < settings.Length; i += 2)
                Dynamicweb.Base.SetGs(settings[i], settings[i + 1]);
        }

        public string Notify(string notification, Dynamicweb.Extensibility.NotificationArgs args)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Dynamicweb.Extensibility.NotificationManager.Notify(notification, args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        public string CompleteOrder(Dynamicweb.eCommerce.Orders.Order order)
        {
            return Notify("Ecom7CartCheckoutDoneOrderIsComplete", new Dynamicweb.Notifications.eCommerce.Cart.CheckoutDoneOrderIsCompleteArgs(order));
        }

        public string Read(string path)
        {
            return File.ReadAllText(Path.Combine(Root, path));
        }
    }
}
