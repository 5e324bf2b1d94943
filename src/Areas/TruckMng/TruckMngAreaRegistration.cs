/*
 * Registers the TruckMng MVC area with one route. A path such as TruckMng/{controller}/List/7
 * reaches action List with id 7, the action defaults to Index, and the id may be left out.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.TruckMng
{
    public class TruckMngAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "TruckMng";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "TruckMng_default",
                "TruckMng/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
