/*
 * Backs a Web Forms master page, exposing its head, its form and two content placeholder controls
 * as protected fields; Page_Load does no work.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace CalbeRo.MvcShipping.Views.Shared
{
    public class SiteExcel : System.Web.UI.MasterPage
    {
        protected HtmlHead Head1;
        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected ContentPlaceHolder MainContent;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
