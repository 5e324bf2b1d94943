/*
 * Copies request context into hidden fields for client script: the session user ID into h_uid, and
 * the oplb and searchcachename query values into h_oplb and h_searchcache.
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
using JsonHelper;

namespace CalbeRo.WMS
{
    public partial class VwWmsDetailList2 : System.Web.UI.Page
    {
        public string strUserID = "";
        string stroplb = "";
        private string strSearchCacheName;


        protected void Page_Load(object sender, EventArgs e)
        {
            // There is no error transfer without a session user: strUserID stays empty and h_uid
            // keeps its earlier value.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                h_uid.Value = strUserID;
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
                h_oplb.Value = stroplb;
            }

            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
                h_searchcache.Value = strSearchCacheName;
            }

        }

    }
}
