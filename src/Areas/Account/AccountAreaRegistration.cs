/*
 * Registers the Account MVC area, mapping URLs shaped Account/{controller}/{action}/{id} to that
 * area's controllers, with action defaulting to Index and id optional.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.Account
{
    public class AccountAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "Account";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "Account_default",
                "Account/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
