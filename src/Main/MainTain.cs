/*
 * Code-behind for a page whose load handler does nothing, so only the page markup renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.Main
{
    public partial class MainTain : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
                      
        }
    }
}
