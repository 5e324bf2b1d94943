/*
 * Code-behind for an express entry page: on every request, postbacks included, it registers a
 * startup script that calls initComboEXPRESS in the browser.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueCheckoutAdd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboEXPRESS();</script>");           
        }

    }
}
