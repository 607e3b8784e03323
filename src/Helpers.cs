/*
 * Turns a completed order into a fixed-layout plain-text document and delivers it either as a file
 * or by SMTP mail, with a failover folder for deliveries that fail. CreateMailContent builds the
 * text and calls PriceInfoNodes for each price block. WriteOrderFile and SendMail deliver it; when
 * a write or send fails, or the recipient is invalid, they hand the same text to C5Log, which
 * stores it under the order ID in the failover folder. SendFailedOrders later retries that folder
 * by mail. CheckGlobalSettings seeds the settings whose defaults WriteOrderFile also falls back
 * to.
 */
using System;
using System.Text;
using Dynamicweb.eCommerce.Integration.C5;
using Dynamicweb.Information;


namespace C5Connector
{
    class Helpers
    {
        /// <summary>
        /// Read once, when the type is first used. If the setting changes after that, this process
        /// does not see it.
        /// </summary>
        private static string filePath = Dynamicweb.Base.ChkString(Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/OrderFilePath"));
        
        /// <summary>
        /// Builds the text in labelled sections (order head, customer, delivery, optional custom
        /// fields) followed by the order-line table, one "Label: value" per line. Values are
        /// AppendFormat arguments, so braces inside them print as is, null values print as empty
        /// text, and dates and numbers use the current culture.
        /// </summary>
        internal static string CreateMailContent(Dynamicweb.eCommerce.Orders.Order order)
        {
            StringBuilder mailContent = new StringBuilder();
            mailContent.Append("*****ORDERHEAD*****" + Environment.NewLine);
            mailContent.AppendFormat("OrderID: {0}" + Environment.NewLine, order.ID);
            mailContent.AppendFormat("OrderDate: {0}" + Environment.NewLine, order.Date.ToShortDateString());
            // TimeOfDay is a TimeSpan, so it prints as hours:minutes:seconds, with a seven-digit
            // fraction when there are sub-second parts, for example 14:05:30 or 14:05:30.2500000.
            mailContent.AppendFormat("OrderTime: {0}" + Environment.NewLine, order.Date.TimeOfDay);
            mailContent.AppendFormat("Comment: {0}" + Environment.NewLine, order.Comment);
            mailContent.AppendFormat("CurrencyCode: {0}" + Environment.NewLine, order.CurrencyCode);
            mailContent.AppendFormat("CurrencyName: {0}" + Environment.NewLine, order.CurrencyName);
            mailContent.AppendFormat("CurrencyRate: {0}" + Environment.NewLine, order.CurrencyRate.ToString());
            mailContent.AppendFormat("GatewayResult: {0}" + Environment.NewLine, order.GatewayResult);
            mailContent.AppendFormat("IP: {0}" + Environment.NewLine, order.IP);
            mailContent.AppendFormat("LanguageID: {0}" + Environment.NewLine, order.LanguageID);
            mailContent.AppendFormat("Modified: {0}" + Environment.NewLine, order.Modified.ToString());
            // Each PriceInfoNodes call appends twelve lines for one price, from PaymentFee through
            // PaymentFee.VATPercentFormatted, and returns the same builder.
            mailContent = PriceInfoNodes(mailContent, "PaymentFee", order.PaymentFee);
            mailContent.AppendFormat("PaymentMethod: {0}" + Environment.NewLine, order.PaymentMethod);
            mailContent.AppendFormat("PaymentMethodID: {0}" + Environment.NewLine, order.PaymentMethodID);
            mailContent.AppendFormat("PaymentMethodDescription: {0}" + Environment.NewLine, order.PaymentMethodDescription);
            mailContent = PriceInfoNodes(mailContent, "Price", order.Price);
            mailContent = PriceInfoNodes(mailContent, "PriceBeforeFees", order.PriceBeforeFees);
            mailContent.AppendFormat("Referrer: {0}" + Environment.NewLine, order.Referrer);
            mailContent = PriceInfoNodes(mailContent, "ShippingFee", order.ShippingFee);
            mailContent.AppendFormat("ShippingMethod: {0}" + Environment.NewLine, order.ShippingMethod);
            mailContent.AppendFormat("ShippingMethodID: {0}" + Environment.NewLine, order.ShippingMethodID);
            mailContent.AppendFormat("ShippingMethodDescription: {0}" + Environment.NewLine, order.ShippingMethodDescription);
            mailContent.AppendFormat("ShopID: {0}" + Environment.NewLine, order.ShopID);
            mailContent.AppendFormat("StateID: {0}" + Environment.NewLine, order.StateID);
            mailContent.AppendFormat("TotalPrice: {0}" + Environment.NewLine, order.TotalPrice.ToString());
            mailContent.AppendFormat("TotalPriceFormatted: {0}" + Environment.NewLine, order.TotalPriceFormatted);
            mailContent.AppendFormat("TrackTraceNumber: {0}" + Environment.NewLine, order.TrackTraceNumber);
            mailContent.AppendFormat("TransactionNumber: {0}" + Environment.NewLine, order.TransactionNumber);
            mailContent.AppendFormat("Volume: {0}" + Environment.NewLine, order.Volume.ToString());
            mailContent.AppendFormat("Weight: {0}" + Environment.NewLine, order.Weight.ToString());

            mailContent.Append(Environment.NewLine + "*****CUSTOMERINFO*****" + Environment.NewLine);
            mailContent.AppendFormat("Customer.AccessUserID: {0}" + Environment.NewLine, order.CustomerAccessUserID.ToString());
            mailContent.AppendFormat("Customer.AccessUserUserName: {0}" + Environment.NewLine, order.CustomerAccessUserUserName);
            mailContent.AppendFormat("Customer.Number: {0}" + Environment.NewLine, order.CustomerNumber);
            mailContent.AppendFormat("Customer.Name: {0}" + Environment.NewLine, order.CustomerName);
            mailContent.AppendFormat("Customer.Company: {0}" + Environment.NewLine, order.CustomerCompany);

            // The C5Name line carries the company when it is filled in and otherwise the
            // customer's name, so for a customer with an empty company field it repeats
            // Customer.Name.
            string companyOrName = "";
            if (order.CustomerCompany != "")
            {
                 companyOrName = order.CustomerCompany;
            }
            else
            {
                companyOrName = order.CustomerName;
            }
            mailContent.AppendFormat("Customer.C5Name: {0}" + Environment.NewLine, companyOrName);
            mailContent.AppendFormat("Customer.Address: {0}" + Environment.NewLine, order.CustomerAddress);
            mailContent.AppendFormat("Customer.Address2: {0}" + Environment.NewLine, order.CustomerAddress2);
            mailContent.AppendFormat("Customer.Zip: {0}" + Environment.NewLine, order.CustomerZip);
            mailContent.AppendFormat("Customer.City: {0}" + Environment.NewLine, order.CustomerCity);
            mailContent.AppendFormat("Customer.Country: {0}" + Environment.NewLine, order.CustomerCountry);
            mailContent.AppendFormat("Customer.CountryCode: {0}" + Environment.NewLine, order.CustomerCountryCode);
            mailContent.AppendFormat("Customer.Email: {0}" + Environment.NewLine, order.CustomerEmail);
            mailContent.AppendFormat("Customer.Fax: {0}" + Environment.NewLine, order.CustomerFax);
            mailContent.AppendFormat("Customer.Phone: {0}" + Environment.NewLine, order.CustomerPhone);
            mailContent.AppendFormat("Customer.Cell: {0}" + Environment.NewLine, order.CustomerCell);
            mailContent.AppendFormat("Customer.EAN: {0}" + Environment.NewLine, order.CustomerEAN);
            mailContent.AppendFormat("Customer.RefID: {0}" + Environment.NewLine, order.CustomerRefID);
            mailContent.AppendFormat("Customer.VatRegNumber: {0}" + Environment.NewLine, order.CustomerVatRegNumber);
            mailContent.AppendFormat("Customer.Comment: {0}" + Environment.NewLine, order.CustomerComment);

            mailContent.Append(Environment.NewLine + "*****DELIVERYINFO*****" + Environment.NewLine);
            mailContent.AppendFormat("Delivery.Name: {0}" + Environment.NewLine, order.DeliveryName);
            mailContent.AppendFormat("Delivery.Company: {0}" + Environment.NewLine, order.DeliveryCompany);
            mailContent.AppendFormat("Delivery.Address: {0}" + Environment.NewLine, order.DeliveryAddress);
            mailContent.AppendFormat("Delivery.Address2: {0}" + Environment.NewLine, order.DeliveryAddress2);
            mailContent.AppendFormat("Delivery.Zip: {0}" + Environment.NewLine, order.DeliveryZip);
            mailContent.AppendFormat("Delivery.City: {0}" + Environment.NewLine, order.DeliveryCity);
            mailContent.AppendFormat("Delivery.Country: {0}" + Environment.NewLine, order.DeliveryCountry);
            mailContent.AppendFormat("Delivery.CountryCode: {0}" + Environment.NewLine, order.DeliveryCountryCode);
            mailContent.AppendFormat("Delivery.Email: {0}" + Environment.NewLine, order.DeliveryEmail);
            mailContent.AppendFormat("Delivery.Fax: {0}" + Environment.NewLine, order.DeliveryFax);
            mailContent.AppendFormat("Delivery.Phone: {0}" + Environment.NewLine, order.DeliveryPhone);
            mailContent.AppendFormat("Delivery.Cell: {0}" + Environment.NewLine, order.DeliveryCell);

            // The custom-field section, heading included, is written only when the order has at
            // least one field value; otherwise the text goes straight from delivery info to the
            // order-line table.
            if (order.OrderFieldValues.Count > 0)
            {
                mailContent.Append(Environment.NewLine + "*****CUSTOMORDERFIELDS*****" + Environment.NewLine);
                mailContent.Append("------------------------------------------" + Environment.NewLine);

                foreach (Dynamicweb.eCommerce.Orders.OrderFieldValue value in order.OrderFieldValues)
                {
                    mailContent.Append(Environment.NewLine + "*****FIELD*****" + Environment.NewLine);
                    mailContent.Append("------------------------------------------" + Environment.NewLine);
                    mailContent.AppendFormat("ID: {0}" + Environment.NewLine, value.OrderField.ID);
                    mailContent.AppendFormat("Name: {0}" + Environment.NewLine, value.OrderField.Name);
                    mailContent.AppendFormat("TemplateName: {0}" + Environment.NewLine, value.OrderField.TemplateName);
                    mailContent.AppendFormat("SystemName: {0}" + Environment.NewLine, value.OrderField.SystemName);
                    mailContent.AppendFormat("TypeName: {0}" + Environment.NewLine, value.OrderField.TypeName);
                    mailContent.AppendFormat("TypeID: {0}" + Environment.NewLine, value.OrderField.TypeID.ToString());
                    string strvalue = "";
                    // Value can hold any object; if turning it into text throws, for example on a
                    // null value, the field is still listed with an empty Value, so one bad field
                    // does not stop the whole document.
                    try
                    {
                        strvalue = value.Value.ToString();
                    }
                    catch (Exception)
                    {
                        strvalue = "";
                    }
                    mailContent.AppendFormat("Value: {0}" + Environment.NewLine, strvalue);
                }
            }

            // The column header row sits above the *****ORDERLINES***** marker, so the lines
            // between that marker and *****ENDORDERLINES***** are data rows only.
            mailContent.Append(Environment.NewLine + "--------------------------------------------------------------------------------" + Environment.NewLine);
            // The widths 16, 40, 12 and 40 must match the PadRight widths used for each order line
            // below; changing one without the other misaligns the columns.
            mailContent.Append("Quantity".PadRight(16) + "Number".PadRight(40) + "Price".PadRight(12) + "Variant".PadRight(40) + Environment.NewLine);
            mailContent.Append("--------------------------------------------------------------------------------" + Environment.NewLine);

            mailContent.Append(Environment.NewLine + "*****ORDERLINES*****" + Environment.NewLine);

            foreach (Dynamicweb.eCommerce.Orders.OrderLine orderLine in order.OrderLines)
            {
                // Quantity and unit price use the invariant culture with two decimals, so 3
                // becomes "3.00" and 1234.5 becomes "1234.50" whatever the display culture, unlike
                // the head-section prices. PadRight only pads: a value longer than its column is
                // kept whole and shifts the following columns right.
                mailContent.Append(orderLine.Quantity.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadRight(16));
                mailContent.Append(orderLine.ProductNumber.PadRight(40));
                mailContent.Append(orderLine.UnitPrice.Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadRight(12));
                mailContent.Append(orderLine.ProductVariantText.PadRight(40) + Environment.NewLine);
            }
            mailContent.Append("*****ENDORDERLINES*****" + Environment.NewLine);

            return mailContent.ToString();
        }

        /// <summary>
        /// Appends the twelve fields of one price, each line starting with the label, and returns
        /// the builder it was given. The prefix is joined into the format string itself, so it must
        /// not contain { or }, which would make AppendFormat throw a FormatException; the callers
        /// pass plain words. Apart from PricePIP and VATPercent, which go through ToString, the
        /// values are the price object's own formatted strings.
        /// </summary>
        internal static StringBuilder PriceInfoNodes(StringBuilder sb, string prefix, Dynamicweb.eCommerce.Prices.PriceInfo p)
        {
            sb.AppendFormat( prefix + ": {0}" + Environment.NewLine, p.PriceFormatted);
            // Removes a trailing ",00" only, for example "1.234,00" becomes "1.234". The result
            // depends on the display culture, because ",00" only matches comma-decimal formatting.
            sb.AppendFormat( prefix + ".Price: {0}" + Environment.NewLine, System.Text.RegularExpressions.Regex.Replace(p.PriceFormattedNoSymbol, ",00$", ""));
            sb.AppendFormat( prefix + ".PricePIP: {0}" + Environment.NewLine, p.PricePIP.ToString());
            sb.AppendFormat( prefix + ".PriceFormatted: {0}" + Environment.NewLine, p.PriceFormatted);
            sb.AppendFormat( prefix + ".PriceWithVAT: {0}" + Environment.NewLine, p.PriceWithVATFormattedNoSymbol);
            sb.AppendFormat( prefix + ".PriceWithVATFormatted: {0}" + Environment.NewLine, p.PriceWithVATFormatted);
            sb.AppendFormat( prefix + ".PriceWithoutVAT: {0}" + Environment.NewLine, p.PriceWithoutVATFormattedNoSymbol);
            sb.AppendFormat( prefix + ".PriceWithoutVATFormatted: {0}" + Environment.NewLine, p.PriceWithoutVATFormatted);
            sb.AppendFormat( prefix + ".VAT: {0}" + Environment.NewLine, p.VATFormattedNoSymbol);
            sb.AppendFormat( prefix + ".VATFormatted: {0}" + Environment.NewLine, p.VATFormatted);
            sb.AppendFormat( prefix + ".VATPercent: {0}" + Environment.NewLine, p.VATPercent.ToString());
            sb.AppendFormat( prefix + ".VATPercentFormatted: {0}" + Environment.NewLine, p.VATPercentFormatted);
            return sb;
        }

        /// <summary>
        /// Writes a default only for a setting that reads as empty, so values already set are kept.
        /// The defaults match the ones WriteOrderFile falls back to, and WriteOrderToFile defaults
        /// to "false", which sends orders by mail.
        /// </summary>
        internal static void CheckGlobalSettings()
        {
            if (Dynamicweb.Base.ChkString(Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/WriteOrderToFile")) == string.Empty)
                Dynamicweb.Base.SetGs("/Globalsettings/Ecom/C5/WriteOrderToFile", "false");
            if (Dynamicweb.Base.ChkString(Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/OrderFilePath")) == string.Empty)
                Dynamicweb.Base.SetGs("/Globalsettings/Ecom/C5/OrderFilePath", "/Files/Filer/Integration/C5orders");
            if (Dynamicweb.Base.ChkString(Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/FileExtension")) == string.Empty)
                Dynamicweb.Base.SetGs("/Globalsettings/Ecom/C5/FileExtension", "C5");
        }

        /// <summary>
        /// Writes the order text to the mapped folder as OrderID.extension and returns true. When
        /// creating the folder or writing fails, it saves the text through C5Log and returns false.
        /// With the defaults and order ID 1234, the target is the mapped
        /// /Files/Filer/Integration/C5orders/1234.C5, and an existing file of that name is
        /// replaced. The folder comes from the static field, while the extension is read from the
        /// settings on every call.
        /// </summary>
        internal static bool WriteOrderFile(string mailContent, string OrderID)
        {
            //Check if global settings has values...
            if (filePath == string.Empty)
            {
                // An empty cached path is replaced in memory and also stored in the global
                // settings, so later calls and later reads of the setting agree on the folder.
                filePath = "/Files/Filer/Integration/C5orders";
                Dynamicweb.Base.SetGs("/Globalsettings/Ecom/C5/OrderFilePath", filePath);
            }

            string fileExtension = Dynamicweb.Base.ChkString(Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/FileExtension"));
            if (fileExtension == string.Empty)
            {
                fileExtension = "C5";
                Dynamicweb.Base.SetGs("/Globalsettings/Ecom/C5/FileExtension", fileExtension);
            }
            
            string FilePathAndFileName = System.Web.HttpContext.Current.Server.MapPath(filePath) + "/" + OrderID + "." + fileExtension;

            try
            {
                // The folder is created on first use; CreateDirectory also creates any missing
                // parent folders.
                if (!System.IO.Directory.Exists(System.Web.HttpContext.Current.Server.MapPath(filePath)))
                    System.IO.Directory.CreateDirectory(System.Web.HttpContext.Current.Server.MapPath(filePath));

                // Passing Encoding.UTF8 makes WriteAllText start the file with a UTF-8 byte-order
                // mark.
                System.IO.File.WriteAllText(FilePathAndFileName, mailContent, System.Text.Encoding.UTF8);
            }
            catch (System.Exception ex)
            {
                Dynamicweb.Information.Logger.LogGeneral("C5", "WriteOrderFile failed: " + ex.Message);
                // The text is kept in the failover folder, where SendFailedOrders can later retry
                // it by mail whatever output mode is set.
                C5Log(mailContent, ex.Message, OrderID);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mails the text as a plain-text message to the configured recipient and returns true when
        /// the SMTP send completes. It returns false after saving the text through C5Log when the
        /// recipient does not validate or the send throws; in the first case no SMTP connection is
        /// attempted. Identifier only names the failover file.
        /// </summary>
        internal static bool SendMail(string mailContent, string Identifier)
        {
            Setting setting = new Setting();
            bool Success = true;

            bool mailConfigOK = false;

            //Content
            string mailBody = mailContent;

            //To
            string mailTo = setting.MailTo;

            //From
            string mailFrom = setting.MailFrom;
            // The sender falls back twice, first to the common information e-mail in global
            // settings and then to a fixed address, each step taken only when the previous value
            // fails ValidateEmail.
            if (!Dynamicweb.Base.ValidateEmail(mailFrom))
            {
                mailFrom = Dynamicweb.Base.ChkString(Dynamicweb.Base.GetGs("/Globalsettings/Settings/CommonInformation/Email"));
                if (!Dynamicweb.Base.ValidateEmail(mailFrom))
                {
                    mailFrom = "server@shop.example"; // set some default from address
                }
            }

            //From Name
            string mailFromName = setting.MailFromName;
            // An empty sender name falls back to the solution title, which can itself be empty;
            // MailAddress accepts an empty display name.
            if (mailFromName == "")
                mailFromName = Dynamicweb.Base.ChkString( Dynamicweb.Base.GetGs("/Globalsettings/Settings/CommonInformation/SolutionTitle") );

            //Subject
            string mailSubject = setting.MailSubject;
            if (mailSubject == "")
            {
                mailSubject = "Dynamicweb C5 eRekvisition import";
            }

            // Only the recipient decides whether mail is sent, since sender, name and subject all
            // have fallbacks above.
            if (Dynamicweb.Base.ValidateEmail(mailTo))
            {
                mailConfigOK = true;
            }

            if (mailConfigOK)
            {
                System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
                msg.HeadersEncoding = System.Text.Encoding.UTF7;
                msg.BodyEncoding = System.Text.Encoding.UTF7;
                msg.IsBodyHtml = false;

                msg.To.Add(mailTo);
                msg.From = new System.Net.Mail.MailAddress(mailFrom, mailFromName);
                msg.Subject = mailSubject;
                msg.Body = mailBody;

                // The host is the platform's default SMTP server setting; port and credentials are
                // left to SmtpClient's own defaults.
                System.Net.Mail.SmtpClient SMTPClient = new System.Net.Mail.SmtpClient(Dynamicweb.Base.ChkString(Dynamicweb.Base.DefaultSmtpServer));
                Dynamicweb.Information.Logger.LogGeneral("C5", "Trying to send e-mail from " +  mailFromName + " to " + mailTo + " using " + Dynamicweb.Base.DefaultSmtpServer);
                try
                {
                    SMTPClient.Send(msg);
                    Dynamicweb.Information.Logger.LogGeneral("C5", "E-mail send success");
                }
                catch (Exception ex)
                {
                    Dynamicweb.Information.Logger.LogGeneral("C5", "SendMail failed: " + ex.Message);
                    C5Log(mailContent, ex.Message, Identifier);
                    Success = false;
                }
                finally
                {
                    // Disposing in finally releases the message and the SMTP client whether the
                    // send succeeded or threw.
                    msg.Dispose();
                    SMTPClient.Dispose();
                }

            }
            else
            {
                // With no valid recipient the text is saved for SendFailedOrders, whose retries
                // also return false until a valid recipient is configured.
                C5Log(mailContent, mailTo, Identifier);
                Success = false;
            }
            return Success;

        }

        /// <summary>
        /// Retries every file in the failover folder by mail and deletes a file only after SendMail
        /// reports success. The file name without extension is the identifier, so for 1234.xml a
        /// failed retry makes C5Log rewrite the same 1234.xml rather than add a file. All work runs
        /// in one try: an exception on one file ends the pass, and files not reached stay for the
        /// next call. A missing folder means nothing is retried.
        /// </summary>
        internal static void SendFailedOrders()
        {
            try
            {
                string failedOrdersPath = System.Web.HttpContext.Current.Server.MapPath("/Files/Filer/Integration/eCommerce/OrderFailover/C5");
                if (System.IO.Directory.Exists(failedOrdersPath))
                {
                    string[] files = System.IO.Directory.GetFiles(failedOrdersPath);
                    foreach (string file in files)
                    {
                        // The reader is closed before sending, so the file is no longer held open
                        // when it is deleted or rewritten.
                        System.IO.TextReader tr = new System.IO.StreamReader(file);
                        string fileContent = tr.ReadToEnd();
                        tr.Close();

                        string fileName = System.IO.Path.GetFileNameWithoutExtension(file);

                        bool sendSuccess = SendMail(fileContent, fileName);
                        if(sendSuccess)
                        {
                            System.IO.File.Delete(file);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dynamicweb.Information.Logger.LogGeneral("C5", "SendFailedOrders failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Overwrites &lt;orderId&gt;.xml in the failover folder. A failed write is logged and not
        /// rethrown, so a caller cannot tell whether the text was kept.
        /// </summary>
        internal static void C5Log(string fileContent, string errmsg, string orderId)
        {
           // The path is mapped before the try, so a failure to map it is not caught here and
           // reaches the caller.
           string failedOrdersPath = System.Web.HttpContext.Current.Server.MapPath("/Files/Filer/Integration/eCommerce/OrderFailover/C5");        

            try
            {
                if (!System.IO.Directory.Exists(failedOrdersPath))
                {
                    System.IO.Directory.CreateDirectory(failedOrdersPath);
                }

                // With no encoding given, StreamWriter writes UTF-8 without a byte-order mark,
                // unlike the file WriteOrderFile produces; the .xml name is used whatever the
                // content is.
                System.IO.TextWriter tw = new System.IO.StreamWriter(failedOrdersPath + "/" + orderId + ".xml", false);
                tw.Write(fileContent);
                tw.Dispose();
                tw.Close();
            }
            catch (Exception ex)
            {
                Dynamicweb.Information.Logger.LogGeneral("C5", "C5Log failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the setting reads exactly "true" in lowercase; any other value,
        /// including "True", gives false.
        /// </summary>
        internal static bool ShopsDifferentiated()
        {
            if (Dynamicweb.Base.GetGs("") == "true")
                return true;
            else
                return false;
        }
    }
}
