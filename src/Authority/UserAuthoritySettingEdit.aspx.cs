/*
 * Code-behind whose load handler does nothing, so no server-side logic runs for this page beyond
 * the framework's own handling of its form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Authority
{
    public partial class UserAuthoritySettingEdit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
