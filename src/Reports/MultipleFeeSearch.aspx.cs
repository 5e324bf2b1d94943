/*
 * Page code-behind whose only handler, Page_Load, does nothing on load.
 */
using System;

namespace CalbeRo.Reports
{
    public partial class MultipleFeeSearch : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
