using System;

namespace C5Connector.Example
{
    /// <summary>
    /// Does the host's part for the plug-in: sets up the site, raises the application start, then
    /// raises the order-complete notification for each order file.
    /// Usage: C5Connector.Example.exe SITE ORDER.xml...
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.SetData(".appPath", System.IO.Path.GetFullPath(args[0]));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("default.aspx", "", Console.Out));

            Dynamicweb.Extensibility.NotificationManager.Notify("DWN_STANDARD_APPLICATION_START", new Dynamicweb.Notifications.Standard.Application.StartArgs());

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Dynamicweb.eCommerce.Orders.Order));
            for (int i = 1; i < args.Length; i++)
            {
                using (System.IO.Stream stream = System.IO.File.OpenRead(args[i]))
                {
                    Dynamicweb.eCommerce.Orders.Order order = (Dynamicweb.eCommerce.Orders.Order)serializer.Deserialize(stream);
                    Dynamicweb.Extensibility.NotificationManager.Notify("Ecom7CartCheckoutDoneOrderIsComplete", new Dynamicweb.Notifications.eCommerce.Cart.CheckoutDoneOrderIsCompleteArgs(order));
                }
            }
        }
    }
}
