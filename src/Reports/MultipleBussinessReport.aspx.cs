/*
 * Passes the session user ID and the searchcachename query value into the hidden fields h_uid and
 * h_searchcache so they are rendered with the page; each field is left unset when its source is
 * absent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using NPOI.HSSF.UserModel;
namespace CalbeRo.Reports
{
    public partial class MultipleBussinessReport : System.Web.UI.Page
    {
        private string strUserID;
        private string strSearchCacheName;

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                h_uid.Value = strUserID;
            }
            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
                h_searchcache.Value = strSearchCacheName;
            }

        }
        #endregion
    }
}
