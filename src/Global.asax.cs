/*
 * Sets the default culture when the application starts. Only when the isly app setting is "1" does
 * it turn on MVC: all areas, the default route, and a single WebForm view engine that also
 * searches area folders at the site root. The remaining application and session events are empty.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace CalbeRo
{
    public partial class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // The regional settings of the server that the code was written for: Chinese, dates as
            // yyyy-M-d and times as H:mm:ss (the code reads dates as text, year first, split at '-').
            CultureInfo culture = (CultureInfo)CultureInfo.GetCultureInfo("zh-CN").Clone();
            culture.DateTimeFormat.DateSeparator = "-";
            culture.DateTimeFormat.ShortDatePattern = "yyyy-M-d";
            culture.DateTimeFormat.LongTimePattern = "H:mm:ss";
            // Default thread cultures apply to threads with no culture of their own, so those
            // threads format and parse dates with these patterns.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            // A missing isly key makes ToString throw at start-up; any value other than "1" leaves
            // MVC routes and view engines unregistered.
            string strisly = ConfigurationSettings.AppSettings["isly"].ToString();
            if (strisly == "1")
            {
                System.Web.Mvc.AreaRegistration.RegisterAllAreas();
                RegisterRoutes(System.Web.Routing.RouteTable.Routes);
                RegisterViewLocations(ViewEngines.Engines);
            }
        }

        public static void RegisterRoutes(System.Web.Routing.RouteCollection routes)
        {
            // Requests for .axd resources bypass routing and go straight to their handlers.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // No default controller is given, so a URL needs at least a controller segment;
            // "/Order" maps to Order.Index with no id.
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { action = "Index", id = UrlParameter.Optional });
        }

        /// <summary>
        /// The MvcShipping and MvcContainer areas stand at the site's root, not under Areas/, so
        /// their views are looked for in &lt;Area&gt;/Views as well.
        /// </summary>
        public static void RegisterViewLocations(ViewEngineCollection engines)
        {
            WebFormViewEngine engine = new WebFormViewEngine();
            engine.AreaViewLocationFormats = new[] {
                "~/Areas/{2}/Views/{1}/{0}.aspx", "~/Areas/{2}/Views/Shared/{0}.aspx",
                "~/{2}/Views/{1}/{0}.aspx", "~/{2}/Views/Shared/{0}.aspx" };
            engine.AreaMasterLocationFormats = new[] { "~/Areas/{2}/Views/{1}/{0}.master", "~/Areas/{2}/Views/Shared/{0}.master",
                "~/{2}/Views/{1}/{0}.master", "~/{2}/Views/Shared/{0}.master" };
            // Partial views are looked for in the same places as views, and only as .aspx files.
            engine.AreaPartialViewLocationFormats = engine.AreaViewLocationFormats;
            // Clearing first leaves this engine as the only one. For area MvcShipping, controller
            // Bill and view Index, the last two formats try ~/MvcShipping/Views/Bill/Index.aspx
            // and then ~/MvcShipping/Views/Shared/Index.aspx.
            engines.Clear();
            engines.Add(engine);
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
