/*
 * Registers the RptMng MVC area with one route, RptMng/{controller}/{action}/{id}, where action
 * defaults to Index and id is optional, e.g. RptMng/Report opens Report's Index.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.RptMng
{
    public class RptMngAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "RptMng";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "RptMng_default",
                "RptMng/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
