/*
 * When the hidden field h_post holds "1", reads the session user ID and the three posted password
 * fields, then loads the user through UserDA. It checks the original password and the
 * confirmation, stores the new password, and reports each outcome with a startup-script alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Accounts
{
    public partial class ChangePassWord : System.Web.UI.Page
    {
        /// <summary>
        /// Stays null when the session has no USERID, and the lookup then runs with null.
        /// </summary>
        string strUserID;
        
        protected void Page_Load(object sender, EventArgs e)       
        {
            if ((Session["USERID"] != null))
            {
                strUserID = Session["USERID"].ToString();
            }

            // Only "1" after trimming triggers the save; any other value just renders the page.
            if (h_post.Value.Trim().Equals("1"))
            {
                SavePasswordChange(strUserID);
            }
        }
        private void SavePasswordChange(String tempUserID)
        {
            String originalPassWord = Request.Form["txt_origpwd"].ToString().Trim();
            String newPassWord = Request.Form["txt_newpwd"].ToString().Trim();
            String ConfirmPassWord = Request.Form["txt_comfirm"].ToString().Trim();
            UserEntity tempUser=new UserEntity();
            UserDA temp=new UserDA();
            tempUser=temp.GetUserAllByID(strUserID);
            // A missing user or a null Gid ends without any alert.
            if(tempUser!=null){
                if(tempUser.Gid!=null){
                    // A null stored password counts as empty.
                    if (!(tempUser.PassWord ?? "").Trim().Equals(originalPassWord))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('原密码不正确');</script>");
                        return;
                    }
                    if (!newPassWord.Equals(ConfirmPassWord))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('两次输入的新密码不一致');</script>");
                        return;
                    }
                    int result = temp.UpdateUserPassWord(tempUserID, newPassWord);
                    // Only exactly one affected row counts as success; any other count shows the
                    // failure alert.
                    if (result == 1)
                    {
                      this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('密码更改成功');</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('密码更改失败');</script>");
                    }
                }
            }
        }
      
        
    }
}
