/*
 * Registers the Import area with ASP.NET MVC under the name Import and maps the single route its
 * controllers are reached by.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.Import
{
    public class ImportAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "Import";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // The route gives no default controller, so Import/Orders resolves to the Index action
            // of an Orders controller with no id, while a bare Import path does not match.
            context.MapRoute(
                "Import_default",
                "Import/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
