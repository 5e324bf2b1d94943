/*
 * Page code-behind whose Page_Load is empty, so a request gets only the page's markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CalbeRo.Models;

namespace CalbeRo.Authority
{
    public partial class UserAuthorityRangeEdit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
