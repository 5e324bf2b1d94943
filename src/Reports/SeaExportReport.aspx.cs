/*
 * Copies the bsno query-string value into the hidden h_bsno field so it is rendered with the page;
 * without the parameter both strBSNO and the field stay unchanged.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

namespace CalbeRo.Reports
{
    public partial class SeaExportReport : System.Web.UI.Page
    {
        private String strBSNO = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (null != Request.QueryString["bsno"])
            {
                strBSNO = Request.QueryString["bsno"].ToString();
                h_bsno.Value = strBSNO;
            }
            
        }

        
    }
}
