/*
 * Code-behind for the settlement page, built on PageBase. Its load handler only reads the request
 * URL into a local; the page's controls are declared in the designer partial.
 */
using CalbeRo.EntityDA;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using JsonHelper;
using System.Web.SessionState;
namespace CalbeRo.Settlements
{
    public partial class Settlement : PageBase
    {      
        protected void Page_Load(object sender, EventArgs e)
        {
            String str = Request.Url.ToString();
        }
    }
}
