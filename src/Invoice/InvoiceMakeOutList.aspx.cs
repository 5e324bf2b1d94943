/*
 * Code-behind whose Page_Load is empty, so the page renders its markup with no server-side logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace CalbeRo.Invoice
{
    public partial class InvoiceMakeOutList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        }
    }
}
