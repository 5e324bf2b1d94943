/*
 * Currency maintenance page that binds a grid on first load and answers two query-string requests
 * with fragments. The shared strSql has no WHERE clause: GetInfo adds one for a single GID, while
 * the grid binds it unfiltered. getinfo writes an HTML detail table, refresh rebinds the grid, and
 * each ends the response with Response.End.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Text;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 描述情况：费用编码维护—币种维护页面
    /// </summary>
    public partial class CurrencyList : System.Web.UI.Page
    {
        //strSql : 缺少where 部分， 因为where 条件不定
        private const string strSql = " SELECT A.GID,A.CODENAME,A.NAME,A.DESCRIPTION,A.DEFAULTRATE,A.CREATEUSER,A.CREATETIME,A.MODIFIEDUSER,A.MODIFIEDTIME,B.USERNAME " +
                                        " FROM code_currency AS A INNER JOIN [user] AS B ON A.CREATEUSER = B.GID ";

        protected HtmlForm form1;
        protected wucGridView wucGridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a first GET with getinfo, the grid is bound before GetInfo runs; Response.End
            // then stops the page before it renders.
            if (!IsPostBack)
            {
                this.wucGridView1.gvBind(strSql);
            }
            if (Request.QueryString["getinfo"] != null)
            {
                //绑定右侧修改结果
               GetInfo(strSql);
               // Response.End stops the request, so a request carrying both getinfo and refresh
               // runs only this branch.
               Response.End();
            }
            if (Request.QueryString["refresh"] != null)
            {
                //绑定左侧查询结果
                this.wucGridView1.gvBind(strSql);
                Response.End();
            }
        }

        private void GetInfo(string sql)
        {
            int id = 0;
            // id must parse as an integer, or "error" is written.
            if (!int.TryParse(Request.QueryString["id"], out id))
            {
                Response.Write("error");
                return;
            }

            // id has already been parsed as an integer, so only its digits and sign reach the SQL
            // text. Because of the inner join with [user], a currency whose CREATEUSER matches no
            // user also returns no row and gives "error".
            DataTable dt = DB.GetTable(sql + " WHERE A.GID = '" + id + "'");
            if (dt.Rows.Count == 0)
            {
                Response.Write("error");
                return;
            }

            DataRow dr = dt.Rows[0];
            StringBuilder context = new StringBuilder();
            context.Append("<table>");
            context.AppendFormat("<tr><td>详细信息</td></tr>");
            context.AppendFormat("<tr><td>ID：</td><td>{0}</td></tr>", dr["GID"]);
            context.AppendFormat("<tr><td>报价单号：</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(dr["USERNAME"].ToString()));
            context.AppendFormat("<tr><td>客户名称：</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(dr["CODENAME"].ToString()));
            context.AppendFormat("<tr><td>录入人：</td><td>{0}</td></tr>", HttpUtility.HtmlEncode(dr["USERNAME"].ToString()));
            context.Append("</table>");

            Response.Write(context.ToString());
        }

    }
}
