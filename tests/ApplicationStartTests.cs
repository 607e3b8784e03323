/*
 * Checks the plug-in's reaction to the application start notification: on a site with the module
 * marked installed, an empty WriteOrderToFile setting is filled with "false", while a
 * FileExtension already set to "TXT" is kept as it is.
 */
using Dynamicweb.Notifications.Standard.Application;
using Xunit;

namespace C5Connector.Tests
{
    public class ApplicationStartTests
    {
        [Fact]
        public void ApplicationStartFillsEmptySettingsOnly()
        {
            Site site = new Site("/Globalsettings/Modules/eCom_C5Integration", "True", "/Globalsettings/Ecom/C5/WriteOrderToFile", "", "/Globalsettings/Ecom/C5/FileExtension", "TXT");
            site.Notify("DWN_STANDARD_APPLICATION_START", new StartArgs());
            Assert.Equal("false", Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/WriteOrderToFile"));
            Assert.Equal("TXT", Dynamicweb.Base.GetGs("/Globalsettings/Ecom/C5/FileExtension"));

            // This second site has no Installed setting, so the start notification must leave its
            // settings file byte for byte as it was, empty FileExtension included.
            site = new Site("/Globalsettings/Ecom/C5/FileExtension", "");
            string settings = site.Read("Files/GlobalSettings.xml");
            site.Notify("DWN_STANDARD_APPLICATION_START", new StartArgs());
            Assert.Equal(settings, site.Read("Files/GlobalSettings.xml"));
        }
    }
}
