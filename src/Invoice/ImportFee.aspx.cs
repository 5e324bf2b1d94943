/*
 * Code-behind for the fee import page; Page_Load is empty, so the page renders only its markup and
 * declared controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace CalbeRo.Invoice
{
    public partial class ImportFee : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
