/*
 * Registers the MvcContainer MVC area with one default route, so URLs under MvcContainer/ resolve
 * to a controller and action, where the action defaults to Index and id is optional.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace CalbeRo.MvcContainer
{
    public class MvcShippingRegistration : AreaRegistration
    {

        public override string AreaName
        {
            get
            {
                return "MvcContainer";
            }
        }
        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "MvcContainer_default",
                "MvcContainer/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
                 );
        }
    }
}
