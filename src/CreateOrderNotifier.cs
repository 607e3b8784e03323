/*
 * Hooks two platform notifications. When checkout completes and the eCom_C5Integration module is
 * installed, Helpers.CreateMailContent renders the order to text. Depending on the
 * WriteOrderToFile global setting, that text is then written to a file or mailed, and success is
 * logged with the order ID. Any exception is logged and goes no further. On application start, the
 * other subscriber fills empty C5 global settings with defaults through
 * Helpers.CheckGlobalSettings.
 */
using System;
using Dynamicweb.eCommerce.Orders;
using Dynamicweb.Extensibility;
using Dynamicweb.Notifications.eCommerce.Cart;
using System.Web;
using Dynamicweb.eCommerce.Integration.C5;
using Dynamicweb.Information;



namespace C5Connector
{
    class CreateOrderNotifier
    {
        [SubscribeAttribute("Ecom7CartCheckoutDoneOrderIsComplete")]
        public class OrderComplete : NotificationSubscriber
        {
            public override void OnNotify(string notification, NotificationArgs args)
            {
                if (!Dynamicweb.Base.IsModuleInstalled("eCom_C5Integration", false))
                    return;

                Dynamicweb.Information.Logger.LogGeneral("C5", "Dynamicweb.Notifications.eCommerce.Cart.CheckoutDoneOrderIsComplete triggered");

                try
                {
                    // The cast throws if the notification carries another argument type; the catch
                    // below logs that like any other failure.
                    CheckoutDoneOrderIsCompleteArgs e = (CheckoutDoneOrderIsCompleteArgs)args;
                    Order order = e.Order;

                    string mailContent = Helpers.CreateMailContent(order);

                    // Only "true" in any letter case selects file output; an empty, missing or
                    // other value, such as "yes", sends mail.
                    if (Dynamicweb.Base.ChkString( Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/WriteOrderToFile") ).ToLower() == "true")
                    {
                        // A false result has already been logged and the text kept in the failover
                        // folder by Helpers, so only success is logged here.
                        if (Helpers.WriteOrderFile(mailContent, order.ID))
                            Dynamicweb.Information.Logger.LogGeneral("C5", "Dynamicweb.Notifications.eCommerce.Cart.CheckoutDoneOrderIsComplete (saved to file) (OrderID: " + order.ID + ")");
                    }
                    else
                    {
                        if (Helpers.SendMail(mailContent, order.ID))
                            Dynamicweb.Information.Logger.LogGeneral("C5", "Dynamicweb.Notifications.eCommerce.Cart.CheckoutDoneOrderIsComplete (sent by mail) (OrderID: " + order.ID + ")");
                    }

                }
                catch (Exception ex)
                {
                    Dynamicweb.Information.Logger.LogGeneral("C5", ex.Message);
                }
            }
        }
    }

   
    [SubscribeAttribute("DWN_STANDARD_APPLICATION_START")]
    public class ApplicationStartObserver : NotificationSubscriber
    {
        public override void OnNotify(string notification, NotificationArgs args)
        {

            // -- Checking the notification arguments -- //
            if (args == null) return;
            if (!(args is Dynamicweb.Notifications.Standard.Application.StartArgs))
                return;

            if (!Dynamicweb.Base.IsModuleInstalled("eCom_C5Integration", false))
                return;

            Helpers.CheckGlobalSettings();
        }
    }

}
