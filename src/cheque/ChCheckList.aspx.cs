/*
 * Serves a page whose load handler is empty, so its code adds no server-side processing to a
 * request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using NPOI.HSSF.Util;
using System.Data.Common;

namespace CalbeRo.Cheque
{
    public partial class ChCheckList : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
