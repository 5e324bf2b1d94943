/*
 * Answers every load of this page with a script that clears the window's opener reference and
 * closes the browser window, then ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace CalbeRo.SignOn
{
    public partial class Close : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write("<script>javascript:window.opener='null';window.close();</script>");
            Response.End();
        }
    }
}
