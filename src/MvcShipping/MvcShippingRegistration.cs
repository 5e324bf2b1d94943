/*
 * Registers the MvcShipping area and its single route, MvcShipping/{controller}/{action}/{id},
 * with Index as the default action and id optional.
 */
using System.Web.Mvc;

namespace CalbeRo.MvcShipping
{
    public class MvcShippingRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "MvcShipping";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // There is no default controller, so a URL must name one.
            context.MapRoute(
                "MvcShipping_default",
                "MvcShipping/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
