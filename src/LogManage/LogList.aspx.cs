/*
 * Page for a log list whose load handler does no work; ASP.NET binds its two protected fields to
 * markup controls with matching IDs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.LogManage
{
    public class LogList : System.Web.UI.Page
    {
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
