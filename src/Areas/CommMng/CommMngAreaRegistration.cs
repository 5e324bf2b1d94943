/*
 * Registers the CommMng MVC area so URLs of the form CommMng/{controller}/{action}/{id} reach its
 * controllers, with action defaulting to Index and id optional.
 */
namespace CalbeRo.Areas.CommMng
{
    using System;
    using System.Web.Mvc;

    public class CommMngAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "CommMng";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute("CommMng_default", "CommMng/{controller}/{action}/{id}", new { action = "Index", id = UrlParameter.Optional });
        }
    }
}
