/*
 * Lists users in wucGridView1 from one fixed query and answers two query-string requests. getinfo
 * returns an HTML table for one user, and refresh rebinds the grid; both end the response. On a
 * first load, the grid is bound before either check runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Data;
using System.Text;

namespace CalbeRo.Users
{
    public partial class usergrid : System.Web.UI.Page
    {

        /// <summary>
        /// The inner joins keep only users that have a company link and an existing creator. A user
        /// linked to several companies appears once per company. OpenHandle is a constant link
        /// prefix added to every row.
        /// </summary>
        const string strSql = " SELECT A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,"
         + "D.USERNAME as CREATEUSER,C.NAME as COMPANYNAME,'../users/edit.aspx?handle=edit&id=' as OpenHandle "
         + " FROM [user] as A INNER JOIN user_company as B ON A.GID = B.USERID INNER JOIN company as C ON B.COMPANYID = C.GID "
         + "INNER JOIN [user] as D ON A.CREATEUSER = D.GID ";

        protected HtmlForm form1;
        protected wucGridView wucGridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                wucGridView1.gvBind(strSql);
            }
            if (Request.QueryString["getinfo"] != null)
            {
                GetInfo(strSql);
                Response.End();
            }
            if (Request.QueryString["refresh"] != null)
            {
                wucGridView1.gvBind(strSql);
                Response.End();
            }
        }
        private void GetInfo(string sql)
        {
            int id = 0;
            // A missing or non-integer id writes error. Because id is an int, the text appended to
            // the WHERE clause can only be digits with an optional minus sign.
            if (!int.TryParse(Request.QueryString["id"], out id))
            {
                Response.Write("error");
                return;
            }
            DataTable dt = DB.GetTable(sql + " WHERE A.GID = '" + id + "'");
            if (dt.Rows.Count == 0)
            {
                Response.Write("error");
                return;
            }
            // Only the first row is shown. The text fields are HTML-encoded, while GID is written
            // as stored.
            DataRow row = dt.Rows[0];
            StringBuilder s = new StringBuilder();
            s.Append("<table>");
            s.AppendFormat("<tr><td>详细信息</td></tr>");
            s.AppendFormat("<tr><td>ID：</td><td>{0}</td></tr>", row["GID"]);
            s.AppendFormat("<tr><td>报价单号：</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(row["USERNAME"].ToString()));
            s.AppendFormat("<tr><td>客户名称：</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(row["CODENAME"].ToString()));
            s.AppendFormat("<tr><td>录入人：</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(row["CREATEUSER"].ToString()));
            s.Append("</table>");
            Response.Write(s.ToString());
        }
    }
}
