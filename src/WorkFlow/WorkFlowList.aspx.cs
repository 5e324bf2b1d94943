/*
 * Page class for the workflow list page; its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.WorkFlow
{
    public partial class WorkFlowList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
