/*
 * Code-behind for the SiteExcel master page; its Page_Load does nothing.
 */
using System;

namespace CalbeRo.Areas.TruckMng.Views.Shared
{
    public partial class SiteExcel : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
