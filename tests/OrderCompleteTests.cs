using System;
using System.IO;
using System.Linq;
using Dynamicweb.eCommerce.Orders;
using Xunit;

namespace C5Connector.Tests
{
    public class OrderCompleteTests
    {
        const string Installed = "/Globalsettings/Modules/eCom_C5Integration";
        const string WriteOrderToFile = "/Globalsettings/Ecom/C5/WriteOrderToFile";
        static readonly string NL = Environment.NewLine;

        static Order TwoLineOrder(string id)
        {
            Order order = new Order { ID = id, Date = new DateTime(2026, 12, 13, 14, 5, 30), Modified = new DateTime(2026, 12, 13, 14, 5, 30), CustomerName = "Jens Hansen", CustomerCompany = "Hansen ApS" };
            order.OrderLines.Add(new OrderLine { Quantity = 3, ProductNumber = "PROD-1", ProductVariantText = "Red" });
            order.OrderLines[0].UnitPrice.Price = 49.5;
            order.OrderLines.Add(new OrderLine { Quantity = 1.25, ProductNumber = "PROD-2" });
            order.OrderLines[1].UnitPrice.Price = 100;
            return order;
        }

        [Fact]
        public void CompletedOrderIsWrittenToFile()
        {
            Site site = new Site(Installed, "True", WriteOrderToFile, "TRUE");

            string log = site.CompleteOrder(TwoLineOrder("1001"));

            string text = site.Read("Files/Filer/Integration/C5orders/1001.C5");
            Assert.StartsWith("*****ORDERHEAD*****" + NL + "OrderID: 1001" + NL + "OrderDate: ", text);
            Assert.Contains(NL + "OrderTime: 14:05:30" + NL, text);
            Assert.Contains(NL + NL + "*****CUSTOMERINFO*****" + NL + "Customer.AccessUserID: 0" + NL, text);
            Assert.Contains(NL + NL + "*****DELIVERYINFO*****" + NL + "Delivery.Name: " + NL, text);
            Assert.Contains(NL + "Quantity        Number" + new string(' ', 34) + "Price       Variant" + new string(' ', 33) + NL, text);
            Assert.EndsWith(NL + "*****ORDERLINES*****" + NL
                + "3.00            PROD-1" + new string(' ', 34) + "49.50       Red" + new string(' ', 37) + NL
                + "1.25            PROD-2" + new string(' ', 34) + "100.00      " + new string(' ', 40) + NL
                + "*****ENDORDERLINES*****" + NL, text);
            Assert.Contains("(saved to file) (OrderID: 1001)", log);
        }
    }
}
