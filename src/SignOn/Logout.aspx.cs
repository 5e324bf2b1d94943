/*
 * Signs the user out by removing the USERID and SHOWNAME session entries, then sends the browser
 * to the login page one folder up.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace CalbeRo.SignOn
{
    public class Logout : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                Session.Remove("USERID");
            }

            if (Session["SHOWNAME"] != null)
            {
                Session.Remove("SHOWNAME");
            }

            // Response.Redirect ends the response by default, so nothing placed after this call
            // runs.
            Response.Redirect("../Login.aspx");
        }
    }
}
