/*
 * Code-behind whose load handler is empty, so no custom server code runs on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Users
{
    public partial class UserAttributes : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
