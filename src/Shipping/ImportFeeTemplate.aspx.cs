/*
 * Reads the handle and type query values on each load, keeps handle in a field, and copies the
 * parsed type into the h_type hidden field for the page.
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

namespace CalbeRo.Shipping
{
    /// <summary>
    /// 导入费用模板
    /// </summary>
    public partial class ImportFeeTemplate : System.Web.UI.Page
    {
        private int iFeeType;
        private string strHandle;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["type"] != null)
            {
                // Int32.Parse throws on a non-numeric type; when type is absent, h_type keeps its
                // markup value.
                iFeeType = Int32.Parse(Request.QueryString["type"].ToString());
                h_type.Value = iFeeType.ToString();
            }
        }

    }
}
