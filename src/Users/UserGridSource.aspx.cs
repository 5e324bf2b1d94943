/*
 * Answers grid requests about users. Page_Load takes the logged-in user from session and the
 * handle, company, department and checked user from the query string, then dispatches on the
 * handle. list and userlist write a user grid payload, and deleteuser writes the result of a
 * delete update. Both list methods run SQL through UserDA and turn the first result table into the
 * same object-literal text.
 */
namespace CalbeRo.Users
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Web.SessionState;
    using System.Text;

    using CalbeRo.EntityDA;

    public class UserGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// 用户处理类型
        /// </summary>
        private string strHandle = null;
        /// <summary>
        /// 公司名称
        /// </summary>
        private string strCompanyName = null;
        /// <summary>
        /// 部门名称
        /// </summary>
        private string strDepartmentName = null;
        /// <summary>
        /// 选中用户ID
        /// </summary>
        private string strCheckUserID = null;
        /// <summary>
        /// 登录用户
        /// </summary>
        private string strUserID = null;


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["compname"] != null)
            {
                // Company and department names are trimmed and have escape sequences resolved by
                // UnicodeToGB; checkuser is used as sent.
                this.strCompanyName = this.UnicodeToGB(Request.QueryString["compname"].ToString());
            }
            if (Request.QueryString["deptname"] != null)
            {
                this.strDepartmentName = this.UnicodeToGB(Request.QueryString["deptname"].ToString());
            }
            if (Request.QueryString["checkuser"] != null)
            {
                this.strCheckUserID = Request.QueryString["checkuser"].ToString();
            }
            // Handles are compared exactly and case-sensitively. An unknown handle, or deleteuser
            // without checkuser, writes nothing.
            if (this.strHandle != null)
            {
                if (this.strHandle == "list")
                {
                    Response.Write(this.GetUserList());
                }
                if (this.strHandle == "userlist")
                {
                    Response.Write(this.GetUserListByCondition());
                }
                if (this.strHandle == "deleteuser")
                {
                    if (this.strCheckUserID != null)
                    {
                        Response.Write(this.DeleteUser(this.strCheckUserID));
                    }
                }
            }
        }

        /// <summary>
        /// 删除用户（伪删除）
        /// </summary>
        /// <param name="tempCheckUserID"></param>
        /// <returns></returns>
        private int DeleteUser(string tempCheckUserID)
        {
            // The acting user is the session user, which stays null when the session has no
            // USERID. Page_Load writes back the int from UpdateUserDelete.
            int result = 0;
            UserDA userDA = new UserDA();
            result = userDA.UpdateUserDelete(tempCheckUserID, this.strUserID);
            return result;
        }

        /// <summary>
        /// 按照条条件查询用户数据,返回dhtmlx.grid格式数据
        /// </summary>
        /// <returns></returns>
        private string GetUserListByCondition()
        {
            UserDA userDA = new UserDA();
            DataTable userList = null;
            /// <summary>
            /// sql条件
            /// </summary>
            string sqlString = "";
            // A filter is added only when its value is non-empty, and single quotes are doubled
            // for the SQL literal, so O'Neil becomes 'O''Neil'.
            if (this.strCompanyName != null)
            {
                if (this.strCompanyName != "")
                {
                    sqlString += string.Format(" AND B.COMPANYNAME = '{0}' ", this.strCompanyName.Replace("'", "''"));
                }
            }
            if (this.strDepartmentName != null)
            {
                if (this.strDepartmentName != "")
                {
                    sqlString += string.Format(" AND B.DEPTNAME = '{0}' ", this.strDepartmentName.Replace("'", "''"));
                }
            }
            // The LEFT JOIN keeps users with no user_baseinfo row; their B columns become empty
            // strings through DBNull.ToString. ISDELETED <> 1 also drops rows where ISDELETED is
            // NULL.
            string sql = string.Format(" SELECT A.GID,A.CODENAME,A.SHOWNAME,B.COMPANYNAME,B.DEPTNAME,B.OFFICEPHONE,B.FAX FROM [user] as A LEFT JOIN user_baseinfo as B  ON A.GID = B.USERID WHERE A.ISDELETED <> 1 {0} ORDER BY A.CODENAME,B.COMPANYNAME,B.DEPTNAME ASC ", sqlString);
            userList = userDA.GetExcuteSql(sql).Tables[0];
            // Output is {rows:[{id:"GID",data:["0",...]},...]}. Column 0 becomes the id, a fixed
            // "0" leads each data array and the other columns follow. The keys are unquoted, so
            // this is a JavaScript object literal, not strict JSON.
            StringBuilder sbXML = new StringBuilder();
            sbXML.Append("{");
            sbXML.Append("rows:[");
            for (int i = 0; i < userList.Rows.Count; i++)
            {
                sbXML.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(userList.Rows[i][0].ToString()) + "\",");
                sbXML.Append("data:[");
                sbXML.Append("\"0\",");
                // With seven selected columns, k runs from 1 to 6, so each data array holds seven
                // strings. The last one gets no trailing comma, and the row check below does the
                // same, giving {rows:[]} for an empty table.
                for (int k = 1; k < userList.Columns.Count; k++)
                {
                    if (k == userList.Columns.Count - 1)
                    {
                        sbXML.Append("\"" + HttpUtility.JavaScriptStringEncode(userList.Rows[i][k].ToString()) + "\"");
                    }
                    else
                    {
                        sbXML.Append("\"" + HttpUtility.JavaScriptStringEncode(userList.Rows[i][k].ToString()) + "\",");
                    }
                }
                if (i == userList.Rows.Count - 1)
                {
                    sbXML.Append("]}");
                }
                else
                {
                    sbXML.Append("]},");
                }
            }
            sbXML.Append("]");
            sbXML.Append("}");
            return sbXML.ToString();
        }

        /// <summary>
        /// 取得用户列表
        /// </summary>
        /// <returns></returns>
        public string GetUserList()
        {
            UserDA userDA = new UserDA();
            DataTable userList = null;
            // This query differs from GetUserListByCondition: the inner join and ISDELETED=0 leave
            // out users without base info or with NULL ISDELETED, and rows are ordered by company
            // only.
            string sql = "SELECT a.GID,a.CODENAME,a.SHOWNAME,b.COMPANYNAME,b.DEPTNAME,b.OFFICEPHONE,b.FAX FROM [user] as a, user_baseinfo b where a.GID=b.USERID and a.ISDELETED=0 ORDER BY b.COMPANYNAME";
            userList = userDA.GetExcuteSql(sql).Tables[0];
            StringBuilder sbXML = new StringBuilder();
            sbXML.Append("{");
            sbXML.Append("rows:[");
            // This is the same serialization as GetUserListByCondition, so any format change must
            // be made in both loops.
            for (int i = 0; i < userList.Rows.Count; i++)
            {
                sbXML.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(userList.Rows[i][0].ToString()) + "\",");
                sbXML.Append("data:[");
                sbXML.Append("\"0\",");
                for (int k = 1; k < userList.Columns.Count; k++)
                {
                    if (k == userList.Columns.Count - 1)
                    {
                        sbXML.Append("\"" + HttpUtility.JavaScriptStringEncode(userList.Rows[i][k].ToString()) + "\"");
                    }
                    else
                    {
                        sbXML.Append("\"" + HttpUtility.JavaScriptStringEncode(userList.Rows[i][k].ToString()) + "\",");
                    }
                }
                if (i == userList.Rows.Count - 1)
                {
                    sbXML.Append("]}");
                }
                else
                {
                    sbXML.Append("]},");
                }
            }
            sbXML.Append("]");
            sbXML.Append("}");
            return sbXML.ToString();
        }
        
        /// <summary>
        /// 把一个可能存在汉字的Unicode字符串，转成基于GB2312编码的字符串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB(string text)
        {
            System.Text.UnicodeEncoding Unicode = new System.Text.UnicodeEncoding();
            text = Unicode.GetString(Unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));
            return text;
        } // end UnicodeToGB 

        /// <summary>
        /// 把一个可能存在汉字的Unicode字符串，转成基于GB2312编码的字符串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text)
        {
            System.Text.RegularExpressions.MatchCollection m = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (m != null && m.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match ma in m)
                {
                    string v = ma.Value;
                    if (v.IndexOf("\\") < 0)
                    {
                        sb.Append(v);
                        continue;
                    }
                    string word = v.Substring(2);
                    byte[] codes = new byte[2];
                    int code = Convert.ToInt32(word.Substring(0, 2), 16);
                    int code2 = Convert.ToInt32(word.Substring(2), 16);
                    codes[0] = (byte)(code2);
                    codes[1] = (byte)(code);
                    sb.Append(System.Text.Encoding.Unicode.GetString(codes));
                }
                return sb.ToString();
            }
            else
            {
                return text;
            }
        } // end UnicodeToGB_Old

    }
}
