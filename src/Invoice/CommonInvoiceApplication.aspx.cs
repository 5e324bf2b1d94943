/*
 * Code-behind with an empty Page_Load, so the server adds no processing to the page's markup and
 * controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace CalbeRo.Invoice
{
    public partial class CommonInvoiceApplication : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
