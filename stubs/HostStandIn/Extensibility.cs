// A plain stand-in for the host platform's API: only the members that C5Connector calls.
using System;
using System.Linq;
using System.Reflection;

namespace Dynamicweb.Extensibility
{
    /// <summary>
    /// Names the notification that a NotificationSubscriber receives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SubscribeAttribute : Attribute
    {
        public SubscribeAttribute(string notification)
        {
            Notification = notification;
        }

        public string Notification { get; private set; }
    }

    /// <summary>
    /// The arguments of a notification.
    /// </summary>
    public class NotificationArgs
    {
    }

    /// <summary>
    /// A class that the host creates and calls for each notification its Subscribe attribute names.
    /// </summary>
    public abstract class NotificationSubscriber
    {
        public abstract void OnNotify(string notification, NotificationArgs args);
    }

    /// <summary>
    /// The host's dispatch of notifications to the add-ins in the application's folder.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>
        /// Creates every non-abstract NotificationSubscriber in the assemblies of the application's
        /// folder whose Subscribe attribute names the notification, and calls its OnNotify.
        /// </summary>
        public static void Notify(string notification, NotificationArgs args)
        {
            string hostName = typeof(NotificationSubscriber).Assembly.GetName().Name;
            foreach (string file in System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll").Concat(System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe")))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                if (!assembly.GetReferencedAssemblies().Any(name => name.Name == hostName))
                    continue;

                foreach (Type type in assembly.GetTypes())
                {
                    if (type.IsAbstract || !type.IsSubclassOf(typeof(NotificationSubscriber)))
                        continue;
                    if (type.GetCustomAttributes(typeof(SubscribeAttribute), false).Cast<SubscribeAttribute>().Any(a => a.Notification == notification))
                        ((NotificationSubscriber)Activator.CreateInstance(type, true)).OnNotify(notification, args);
                }
            }
        }
    }
}

namespace Dynamicweb.Notifications.eCommerce.Cart
{
    /// <summary>
    /// The arguments of Ecom7CartCheckoutDoneOrderIsComplete: the completed order.
    /// </summary>
    public class CheckoutDoneOrderIsCompleteArgs : Dynamicweb.Extensibility.NotificationArgs
    {
        public CheckoutDoneOrderIsCompleteArgs(Dynamicweb.eCommerce.Orders.Order order)
        {
            Order = order;
        }

        public Dynamicweb.eCommerce.Orders.Order Order { get; private set; }
    }
}

namespace Dynamicweb.Notifications.Standard.Application
{
    /// <summary>
    /// The arguments of DWN_STANDARD_APPLICATION_START.
    /// </summary>
    public class StartArgs : Dynamicweb.Extensibility.NotificationArgs
    {
    }
}
