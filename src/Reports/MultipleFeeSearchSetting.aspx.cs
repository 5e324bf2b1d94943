/*
 * Code-behind for a page whose Page_Load does nothing, so the page renders only its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.Reports
{
    public partial class MultipleFeeSearchSetting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
