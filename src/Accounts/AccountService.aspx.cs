/*
 * Answers query-string requests about the user held in the session: handle "getbaseinfo" writes
 * that user's contact details as a JSON-like string, and "validatepwd" writes a numeric result of
 * comparing a supplied password with the stored one. Page_Load reads the session user ID, the
 * handle and the password, then dispatches. Nothing is written when the session has no user or the
 * handle matches neither case. Both helpers reach the data through UserDA.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;

namespace CalbeRo.Accounts
{
    public class AccountService : System.Web.UI.Page
    {
        /// <summary>
        /// Set only in Page_Load; each stays null when its source is missing, and the dispatch
        /// checks rely on that.
        /// </summary>
        private string strHandle;
        private string strUserID;        
        private string strPassWord;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                // Lowercased so that, for example, "GetBaseInfo" still matches "getbaseinfo".
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["pwd"] != null)
            {
                // Only trimmed, not lowercased, so letter case counts in the comparison.
                strPassWord = Request.QueryString["pwd"].ToString().Trim();
            }
            if (strHandle != null)
            {
                if (strHandle == "getbaseinfo" && strUserID != null )//查看基本信息
                {
                    Response.Write(GetUserBaseInfo(strUserID));
                }
                if (strHandle == "validatepwd" && strUserID != null && strPassWord != null)//验证密码
                {
                    Response.Write(ValidatePassWord(strUserID, strPassWord));
                }
            }

        }
        /// <summary>
        /// 验证密码
        /// </summary>
        private int ValidatePassWord(string tempUserID, string tempPassWord)
        {
            // Stays 0 when no user is found or its Gid is null; 1 means a match and -1 a mismatch.
            int iResultCode = 0;
            UserDA userDA = new UserDA();
            Models.UserEntity userEntity=new Models.UserEntity();
            userEntity = userDA.GetUserSignByID(tempUserID);
            if (userEntity != null)
            {
                if (userEntity.Gid!=null)
                {
                    // The stored value is trimmed before an exact, case-sensitive comparison, so
                    // stored "abc " against supplied "abc" gives 1.
                    if (userEntity.PassWord.Trim().Equals(tempPassWord))
                    {
                        iResultCode = 1;
                    }
                    else
                    {
                        iResultCode = -1;
                    }
                }
            }
            return iResultCode;
        }
        /// <summary>
        /// 返回账户的基本信息包括Email,电话等。
        /// </summary>
        private string GetUserBaseInfo(string tempUserID)
        {
            UserDA userDA = new UserDA();
            // Single quotes in the ID are doubled so the value stays inside the quoted literal.
            string sqlString = string.Format(" SELECT USERNAME,FAX,OFFICEPHONE,MOBILE,EMAIL1,EMAIL2,MSN,QQ FROM [user] as A INNER JOIN user_baseinfo as B ON A.GID = B.USERID WHERE A.GID = '{0}'", tempUserID.Replace("'", "''"));
            System.Data.DataTable dt = userDA.GetExcuteSql(sqlString).Tables[0];
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("{");
            sb.Append("base:[");

            // Each row becomes one object in the base array; with no rows the result is
            // "{base:[]}".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{uname:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("\"fax\":\"" + dt.Rows[i][1].ToString() + "\",");
                sb.Append("\"office\":\"" + dt.Rows[i][2].ToString() + "\",");
                sb.Append("\"mobile\":\"" + dt.Rows[i][3].ToString() + "\",");
                sb.Append("\"em1\":\"" + dt.Rows[i][4].ToString() + "\",");
                sb.Append("\"em2\":\"" + dt.Rows[i][5].ToString() + "\",");
                sb.Append("\"msn\":\"" + dt.Rows[i][6].ToString() + "\",");              
                sb.Append("\"qq\":\"" + dt.Rows[i][7].ToString() + "\"}");
            }

            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }
    }
}
