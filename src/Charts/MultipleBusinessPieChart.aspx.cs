/*
 * Serves a page whose load handler does nothing, so no server-side work runs in its code when it
 * is requested.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using WebSqlHelper;
using System.Data.Common;

namespace CalbeRo.Charts
{
    public partial class MultipleBusinessPieChart : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
