// A plain stand-in for the host platform's API: only the members that C5Connector calls.
using System;
using System.Xml;

namespace Dynamicweb
{
    /// <summary>
    /// The host's settings and helpers. Settings live in the site's Files/GlobalSettings.xml, where
    /// a setting's path is its element path, for example
    /// &lt;Globalsettings&gt;&lt;Ecom&gt;&lt;C5&gt;&lt;WriteOrderToFile&gt;.
    /// </summary>
    public static class Base
    {
        private static string SettingsFile
        {
            get { return System.IO.Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "Files", "GlobalSettings.xml"); }
        }

        /// <summary>
        /// Returns the setting at the path, or "" when it is absent.
        /// </summary>
        public static string GetGs(string path)
        {
            if (!System.IO.File.Exists(SettingsFile))
                return "";
            XmlDocument doc = new XmlDocument();
            doc.Load(SettingsFile);
            XmlNode node = doc.SelectSingleNode(path);
            return node == null ? "" : node.InnerText;
        }

        /// <summary>
        /// Stores the setting at the path, creating the file and elements as needed.
        /// </summary>
        public static void SetGs(string path, string value)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            if (System.IO.File.Exists(SettingsFile))
                doc.Load(SettingsFile);
            XmlNode node = doc;
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                node = node.SelectSingleNode(name) ?? node.AppendChild(doc.CreateElement(name));
            node.InnerText = value;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(SettingsFile));
            doc.Save(SettingsFile);
        }

        /// <summary>
        /// "" for null or DBNull, else the value's text.
        /// </summary>
        public static string ChkString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        /// <summary>
        /// True for one well-formed e-mail address.
        /// </summary>
        public static bool ValidateEmail(string email)
        {
            return email != null && System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s,;<>]+@[^@\s,;<>]+\.[^@\s,;<>.]+$");
        }

        /// <summary>
        /// True when the site's settings mark the module installed
        /// (/Globalsettings/Modules/&lt;systemName&gt; is True).
        /// </summary>
        public static bool IsModuleInstalled(string systemName, bool checkAccess)
        {
            return string.Equals(GetGs("/Globalsettings/Modules/" + systemName), "True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The SMTP host named by the setting /Globalsettings/System/MailServer/Server.
        /// </summary>
        public static string DefaultSmtpServer
        {
            get { return GetGs("/Globalsettings/System/MailServer/Server"); }
        }
    }
}

namespace Dynamicweb.Information
{
    /// <summary>
    /// The host's log: one line on standard output.
    /// </summary>
    public static class Logger
    {
        public static void LogGeneral(string category, string message)
        {
            Console.WriteLine(category + ": " + message);
        }
    }
}

namespace Dynamicweb.eCommerce.Integration.C5
{
    /// <summary>
    /// The C5 mail settings, read from /Globalsettings/Ecom/C5/&lt;name&gt;; "" when unset.
    /// </summary>
    public class Setting
    {
        public string MailTo { get { return Base.GetGs("/Globalsettings/Ecom/C5/MailTo"); } }
        public string MailFrom { get { return Base.GetGs("/Globalsettings/Ecom/C5/MailFrom"); } }
        public string MailFromName { get { return Base.GetGs("/Globalsettings/Ecom/C5/MailFromName"); } }
        public string MailSubject { get { return Base.GetGs("/Globalsettings/Ecom/C5/MailSubject"); } }
    }
}
