/*
 * Copies the session user id and the searchcachename query value into hidden fields on each load,
 * so client script on the list page can read them. A missing session or parameter leaves the
 * matching field at its markup default, and no redirect happens.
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

namespace CalbeRo.ZenmerioInfoLCL
{
     public partial class SeaImportLCLList : System.Web.UI.Page
    {
        public string strUserID;//当前操作员
        private string strSearchCacheName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                this.h_uid.Value = strUserID;
            }

            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
                h_searchcache.Value = strSearchCacheName;
            }
        }

    }
}
