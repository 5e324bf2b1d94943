/*
 * Registers the SysMng MVC area so that SysMng-prefixed URLs reach its controllers.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.SysMng
{
    public class SysMngAreaRegistration : AreaRegistration 
    {
        public override string AreaName
        {
            get
            {
                return "SysMng";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // The route has no controller default. For example, SysMng/User maps to User.Index,
            // while a bare SysMng does not match.
            context.MapRoute(
                "SysMng_default",
                "SysMng/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
