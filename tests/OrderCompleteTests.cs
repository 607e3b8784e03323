/*
 * Drives the order-complete notification through Site objects and checks what the plug-in
 * produces: the order text under Files/Filer/Integration/C5orders, the mails it sends, the copy it
 * keeps in the failover folder, and its log lines. TwoLineOrder builds one fixed order, and
 * ExportedText gets that order's file-route text on a separate site, so it can serve as the
 * expected content of mails and failover copies. The expected numbers such as "$1,000.00" hold
 * only because Site switches the thread to the en-US culture. Site also repoints the process-wide
 * application path each time it is built, so every check reads the site built last.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Dynamicweb.eCommerce.Orders;
using Xunit;

namespace C5Connector.Tests
{
    public class OrderCompleteTests
    {
        const string Installed = "/Globalsettings/Modules/eCom_C5Integration";
        const string WriteOrderToFile = "/Globalsettings/Ecom/C5/WriteOrderToFile";
        /// <summary>
        /// Relative to the site root; an order that could not be delivered is kept here as its ID
        /// plus ".xml".
        /// </summary>
        const string Failover = "Files/Filer/Integration/eCommerce/OrderFailover/C5/";
        static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Quantities 3 and 1.25 and unit prices 49.5 and 100 show the two-decimal formatting, e.g.
        /// "3.00" and "49.50", and the time 14:05:30 comes back as "OrderTime: 14:05:30".
        /// </summary>
        static Order TwoLineOrder(string id)
        {
            Order order = new Order { ID = id, Date = new DateTime(2026, 12, 13, 14, 5, 30), Modified = new DateTime(2026, 12, 13, 14, 5, 30), CustomerName = "Jens Hansen", CustomerCompany = "Hansen ApS" };
            order.Price.Price = 1000;
            order.OrderLines.Add(new OrderLine { Quantity = 3, ProductNumber = "PROD-1", ProductVariantText = "Red" });
            order.OrderLines[0].UnitPrice.Price = 49.5;
            order.OrderLines.Add(new OrderLine { Quantity = 1.25, ProductNumber = "PROD-2" });
            order.OrderLines[1].UnitPrice.Price = 100;
            return order;
        }

        /// <summary>
        /// The order's text, as the file route writes it on a site of its own.
        /// </summary>
        static string ExportedText(Order order)
        {
            // A fresh site of its own, so the expected text does not depend on the settings of the
            // calling test's site.
            Site site = new Site(Installed, "True", WriteOrderToFile, "true");
            site.CompleteOrder(order);
            return site.Read("Files/Filer/Integration/C5orders/" + order.ID + ".C5");
        }

        [Fact]
        public void CompletedOrderIsWrittenToFile()
        {
            // The value is upper case, so the test also requires the plug-in to read this setting
            // without regard to case.
            Site site = new Site(Installed, "True", WriteOrderToFile, "TRUE");

            string log = site.CompleteOrder(TwoLineOrder("1001"));

            string text = site.Read("Files/Filer/Integration/C5orders/1001.C5");
            Assert.StartsWith("*****ORDERHEAD*****" + NL + "OrderID: 1001" + NL + "OrderDate: ", text);
            Assert.Contains(NL + "OrderTime: 14:05:30" + NL, text);
            // The first value carries the currency symbol and the second does not; both come from
            // the order's Price of 1000.
            Assert.Contains(NL + "Price: $1,000.00" + NL + "Price.Price: 1,000.00" + NL, text);
            Assert.Contains(NL + NL + "*****CUSTOMERINFO*****" + NL + "Customer.AccessUserID: 0" + NL, text);
            Assert.Contains(NL + NL + "*****DELIVERYINFO*****" + NL + "Delivery.Name: " + NL, text);
            // Columns are left-aligned and padded to 16, 40, 12 and 40 characters: "Quantity" plus
            // 8 spaces, "Number" plus 34, "Price" plus 7, "Variant" plus 33.
            Assert.Contains(NL + "Quantity        Number" + new string(' ', 34) + "Price       Variant" + new string(' ', 33) + NL, text);
            // The order lines are the last block; an empty variant, as on PROD-2, still fills its
            // 40-character column with spaces.
            Assert.EndsWith(NL + "*****ORDERLINES*****" + NL
                + "3.00            PROD-1" + new string(' ', 34) + "49.50       Red" + new string(' ', 37) + NL
                + "1.25            PROD-2" + new string(' ', 34) + "100.00      " + new string(' ', 40) + NL
                + "*****ENDORDERLINES*****" + NL, text);
            // The log names the route taken, here the file.
            Assert.Contains("(saved to file) (OrderID: 1001)", log);
        }

        /// <summary>
        /// Also a mail that fails while no server runs: it is kept in the failover folder, and
        /// SendFailedOrders sends it once the server runs.
        /// </summary>
        [Fact]
        public void CompletedOrderIsMailedWhenNotWrittenToFile()
        {
            Order order = TwoLineOrder("1002");
            // The mail body and the failover copy must equal the file-route text exactly.
            string expected = ExportedText(order);
            // No WriteOrderToFile setting, so the plug-in takes the mail route to the server at
            // localhost.
            Site site = new Site(Installed, "True", "/Globalsettings/System/MailServer/Server", "localhost",
                "/Globalsettings/Ecom/C5/MailTo", "erp@shop.example", "/Globalsettings/Ecom/C5/MailFrom", "shop@shop.example",
                "/Globalsettings/Ecom/C5/MailFromName", "Hansen Shop", "/Globalsettings/Ecom/C5/MailSubject", "C5 order");
            string maildir = Path.Combine(site.Root, "maildir");
            // No SMTP server runs yet, so this first send fails and the text must land in the
            // failover folder.
            Assert.Contains("SendMail failed", site.CompleteOrder(order));
            Assert.Equal(expected, site.Read(Failover + "1002.xml"));
            string log;
            // A local aiosmtpd server on port 25 whose Mailbox handler stores every message it
            // receives in maildir.
            using (System.Diagnostics.Process smtp = System.Diagnostics.Process.Start("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox " + maildir))
            {
                try
                {
                    // Polls up to 100 times, 100 ms apart, until the maildir exists and the port
                    // accepts a connection.
                    for (int tries = 0; !Directory.Exists(maildir) || !Listening(); tries++)
                    {
                        Assert.True(tries < 100, "the SMTP server did not start");
                        System.Threading.Thread.Sleep(100);
                    }
                    // This second completion is sent directly, and SendFailedOrders then resends
                    // the copy kept from the first try, which makes two messages.
                    log = site.CompleteOrder(order);
                    Helpers.SendFailedOrders();
                }
                finally
                {
                    // In finally, so the server is stopped even when an assertion fails.
                    smtp.Kill();
                }
            }

            string[] messages = Directory.GetFiles(Path.Combine(maildir, "new"));
            Assert.Equal(2, messages.Length);
            foreach (string file in messages)
            {
                string message = File.ReadAllText(file);
                // Headers end at the first blank line; the added newlines at each end let every
                // header check match a whole line.
                int split = message.IndexOf("\n\n");
                string headers = "\n" + message.Substring(0, split) + "\n";
                // Undoes quoted-printable encoding: soft line breaks "=\n" are dropped and each
                // =XX becomes the character with that hex code.
                string body = Regex.Replace(message.Substring(split + 2).Replace("=\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
                Assert.Contains("\nTo: erp@shop.example\n", headers);
                Assert.Contains("\nSubject: C5 order\n", headers);
                // The display name may come with or without quotes.
                Assert.Matches("\nFrom: \"?Hansen Shop\"? <shop@shop.example>\n", headers);
                // The decoded body is read as UTF-7, so the test expects the plug-in to send the
                // order text in that encoding.
                Assert.Equal(expected, System.Text.Encoding.UTF7.GetString(System.Text.Encoding.ASCII.GetBytes(body)));
            }
            Assert.Contains("(sent by mail) (OrderID: 1002)", log);
            // A successful resend removes the failover copy.
            Assert.False(File.Exists(Path.Combine(site.Root, Failover + "1002.xml")));
        }

        /// <summary>
        /// True once a TCP connection to port 25 succeeds; a SocketException means nothing listens
        /// there yet.
        /// </summary>
        static bool Listening()
        {
            try
            {
                new System.Net.Sockets.TcpClient("127.0.0.1", 25).Close();
                return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void FailedDeliveryIsKeptInFailoverFolder()
        {
            Order order = TwoLineOrder("1003");
            string expected = ExportedText(order);

            // An invalid MailTo: no mail is tried.
            Site site = new Site(Installed, "True", "/Globalsettings/Ecom/C5/MailTo", "not-an-address");
            string log = site.CompleteOrder(order);
            Assert.Equal(expected, site.Read(Failover + "1003.xml"));
            Assert.DoesNotContain("Trying to send", log);
            Assert.DoesNotContain("(sent by mail)", log);

            // A file write that fails: a plain file stands where the order folder should be.
            site = new Site(Installed, "True", WriteOrderToFile, "true");
            // A plain file named C5orders takes the place of the order folder, so writing the
            // order file there fails.
            Directory.CreateDirectory(Path.Combine(site.Root, "Files/Filer/Integration"));
            File.WriteAllText(Path.Combine(site.Root, "Files/Filer/Integration/C5orders"), "");
            log = site.CompleteOrder(order);
            // The failover copy still holds the full order text.
            Assert.Equal(expected, site.Read(Failover + "1003.xml"));
            Assert.Contains("WriteOrderFile failed", log);
            Assert.DoesNotContain("(saved to file)", log);
        }

        [Fact]
        public void FieldBlockOnlyWithFieldValuesAndC5NameFallsBackToCustomerName()
        {
            Site site = new Site(Installed, "True", WriteOrderToFile, "true");
            // A blank company plus one custom field value; order 1005 keeps its company and has no
            // field values.
            Order withField = TwoLineOrder("1006");
            withField.CustomerCompany = "";
            withField.OrderFieldValues.Add(new OrderFieldValue { OrderField = new OrderField { ID = "F1", SystemName = "Reference" }, Value = "PO-77" });

            site.CompleteOrder(TwoLineOrder("1005"));
            site.CompleteOrder(withField);

            string withCompanyText = site.Read("Files/Filer/Integration/C5orders/1005.C5");
            // C5Name is the company when one is set, otherwise the customer's name.
            Assert.Contains(NL + "Customer.C5Name: Hansen ApS" + NL, withCompanyText);
            Assert.DoesNotContain("*****CUSTOMORDERFIELDS*****", withCompanyText);
            string withFieldText = site.Read("Files/Filer/Integration/C5orders/1006.C5");
            Assert.Contains(NL + "Customer.C5Name: Jens Hansen" + NL, withFieldText);
            string line = new string('-', 42) + NL;
            // The field block starts after a blank line, with a separator line of 42 dashes around
            // each FIELD heading.
            Assert.Contains(NL + NL + "*****CUSTOMORDERFIELDS*****" + NL + line + NL + "*****FIELD*****" + NL + line + "ID: F1" + NL, withFieldText);
            // TypeName and TypeID keep their defaults, "" and 0, because the field sets neither.
            Assert.Contains(NL + "SystemName: Reference" + NL + "TypeName: " + NL + "TypeID: 0" + NL + "Value: PO-77" + NL, withFieldText);
        }

        [Fact]
        public void NothingIsExportedWithoutTheModuleOrForOtherArguments()
        {
            // No Installed setting: the plug-in logs nothing and creates no Files/Filer folder.
            Site site = new Site(WriteOrderToFile, "true");
            Assert.Equal("", site.CompleteOrder(TwoLineOrder("1007")));
            Assert.False(Directory.Exists(Path.Combine(site.Root, "Files/Filer")));

            site = new Site(Installed, "True", WriteOrderToFile, "true");
            // Plain NotificationArgs instead of the order arguments: the log must end with a line
            // after "triggered" that starts with "C5: " and gives the message of a plain
            // InvalidCastException.
            string log = site.Notify("Ecom7CartCheckoutDoneOrderIsComplete", new Dynamicweb.Extensibility.NotificationArgs());
            Assert.EndsWith("triggered" + NL + "C5: " + new InvalidCastException().Message + NL, log);
            Assert.False(Directory.Exists(Path.Combine(site.Root, "Files/Filer")));
        }
    }
}
