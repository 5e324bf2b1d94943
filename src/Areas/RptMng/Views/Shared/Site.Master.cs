/*
 * Master page code-behind declaring the form and the head and MainContent placeholders; Page_Load
 * does nothing.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CalbeRo.Areas.RptMng.Views.Shared
{
    public partial class Site : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected ContentPlaceHolder MainContent;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
