/*
 * Registers the OA MVC area and maps its default route, so URLs of the form
 * OA/controller/action/id reach that area's controllers.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.OA
{
	public class AccountAreaRegistration : AreaRegistration
	{
		public override string AreaName
		{
			get
			{
				return "OA";
			}
		}

		public override void RegisterArea(AreaRegistrationContext context)
		{
			// With no controller default, a bare "OA/" URL doesn't match. An omitted action
			// becomes Index.
			context.MapRoute(
				"OA_default",
				"OA/{controller}/{action}/{id}",
				new { action = "Index", id = UrlParameter.Optional }
			);
		}
	}


}
