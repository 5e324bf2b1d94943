/*
 * Backs a user list page. Page_Load requires a session user and copies its id into a public field
 * and into the hdUserID hidden field. It also copies the show name, company and department into
 * public fields when the session has them. btDel_Click deletes the user whose id the client placed
 * in hid_id and passes the current user along.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

#region UsingList

using CalbeRo.EntityDA;

using CalbeRo.Models;
#endregion
namespace CalbeRo.Users
{
    public class UserList : System.Web.UI.Page
    {

        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected HtmlForm form1;
        protected HtmlGenericControl mygrid_container_user;
        protected HtmlInputHidden hid_id;
        protected HtmlInputHidden hdUserID;
        protected Button btDel;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // When the session lacks the show name, company or department, that field stays null
            // and nothing fails.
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

        }

        protected void btDel_Click(Object sender, EventArgs e)
        {
            // An empty hid_id does nothing. A non-empty result string from GetUserDel is shown in
            // an alert and the browser steps back, while an empty result writes nothing.
            if (hid_id.Value.Trim()!= "")
            {
                UserDA Usda = new UserDA();

                string strResult = Usda.GetUserDel(hid_id.Value.Trim(), strUserID.Trim());
                if (strResult != "")
                {

                    Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                }

            }

        }
    }
}
