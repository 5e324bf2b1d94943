/*
 * Code-behind for the user management list page. It only copies the session user, company, display
 * name and department into public fields, and sends requests without a session user to the error
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace CalbeRo.Users
{
    public partial class UserManageList : System.Web.UI.Page
    {
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        
        protected void Page_Load(object sender, EventArgs e)
        {


            if (Session["USERID"] != null)
            {
                
                strUserID = Session["USERID"].ToString();
                // The user id is also copied into the hdUserID hidden input, so the page's client
                // side can read it.
                hdUserID.Value = strUserID; 
            }
            else
            {

                Server.Transfer("~/Error/FriendError.aspx");
                return;

            }
            if (Session["SHOWNAME"] != null)
            {
                
                strShowName = Session["SHOWNAME"].ToString();

            }
            if (Session["COMPANYID"] != null)
            {

                strCompanyID = Session["COMPANYID"].ToString();

            }
            if (Session["DEPTNAME"] != null)
            {

                strDeptName = Session["DEPTNAME"].ToString();

            }

            if (!Page.IsPostBack)
            {
                

            }
        }


    }
}
