/*
 * Returns, as plain text, the first bank account number set up for the signed-in user's company
 * under a given bank name and currency. Page_Load requires USERID in session and resolves the
 * company through GetCORPID. It reads BANKNAME and CURRENCY from the query string; a missing
 * parameter stays an empty string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;

namespace CalbeRo.FeeCodes
{
    public partial class PAYBANKACCOUNTAdapter : System.Web.UI.Page
    {
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        /// <summary>
        /// 操作员GID
        /// </summary>
        public string strUserID;
        private string strBANKNAME = "";
        private string strCURRENCY = "";
        private string strPortName = "";
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user, the request is transferred to the error page and nothing
                // below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["BANKNAME"] != null)
            {
                strBANKNAME = unicode.GetString(unicode.GetBytes(Request.QueryString["BANKNAME"].ToString()));
            }
            if (Request.QueryString["CURRENCY"] != null)
            {
                strCURRENCY = unicode.GetString(unicode.GetBytes(Request.QueryString["CURRENCY"].ToString()));
            }
            string strCORPID = T_ALL_DA.GetCORPID(strUserID);


            // Single quotes in the bank name and currency are doubled inside their literals; top 1
            // keeps one account when several rows match.
            strPortName = T_ALL_DA.GetStrSQL("ACCOUNT", "SELECT top 1 ACCOUNT FROM [sys_bank] where 1=1 and LINKID='" + strCORPID + "' and BANKNAME='" + strBANKNAME.Replace("'", "''") + "' and CURRENCY='" + strCURRENCY.Replace("'", "''") + "'");

            Response.Write(strPortName);
        }
    }
}
