/*
 * Backs the shared site master page with protected fields for its head placeholder, form and main
 * content placeholder, while Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.MvcShipping.Views.Shared
{
    public class Site : System.Web.UI.MasterPage
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder head;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.ContentPlaceHolder MainContent;

        protected void Page_Load(object sender, EventArgs e)
        {
 
        } 
    }
}
