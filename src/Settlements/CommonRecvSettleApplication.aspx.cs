/*
 * Prepares the receivable settlement application page. It requires a logged-in user and sends the
 * request to the friendly error page otherwise. It then reads the display name, company and
 * department from the session and passes the user id, module name and a refresh flag to the client
 * through hidden fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Settlements
{
    public partial class CommonRecvSettleApplication : System.Web.UI.Page
    {
        string strModuleName;
        public string strUserID;
        public string strCompanyID;
        public string strShowName, strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Session["USERID"] != null)
            {
                strUserID = this.Session["USERID"].ToString();
                this.hdUserID.Value = strUserID;
            }
            else
            {
                // Without a session user the page is replaced by the error page, and none of the
                // later fields are set.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (this.Session["SHOWNAME"] != null)
            {
                strShowName = this.Session["SHOWNAME"].ToString();
            }
            if (this.Session["COMPANYID"] != null)
            {
                strCompanyID = this.Session["COMPANYID"].ToString();
            }
            if (this.Session["DEPTNAME"] != null)
            {
                strDeptName = this.Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["mod"] != null)
            {
                strModuleName = this.Request.QueryString["mod"].ToString();
                this.h_mod.Value = strModuleName;
            }
            // Reset on every load so the flag is 1 only on a request whose refresh query value,
            // after trimming, is exactly 1.
            h_refreshstate.Value = "";
            if (Request.QueryString["refresh"] != null)
            {
                if (Request.QueryString["refresh"].ToString().Trim().Equals("1"))
                {
                    h_refreshstate.Value = "1";
                }
            }


        }
    }


}
