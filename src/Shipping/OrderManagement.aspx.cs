/*
 * Binds a fixed op_seae query to the page's grid on first load and answers two query-string
 * requests on the same URL. With getinfo it looks up one row by its numeric id and writes a small
 * HTML table of that row's fields. With refresh it rebinds the grid. Both requests end the
 * response after writing, so the rest of the page is not rendered for them.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class OrderManagement : System.Web.UI.Page
    {
        /// <summary>
        /// Each row also gets a constant OpenHandle link prefix. GetInfo appends a WHERE clause to
        /// this text, so the text must not gain its own WHERE or ORDER BY.
        /// </summary>
        private const string strSql = @" SELECT BSNO,*,'../shipping/edit.aspx?handle=edit&id=' as OpenHandle  FROM  op_seae";
    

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
            //刷新
            if (Request.QueryString["refresh"] != null)
            {
                wucGridView1.gvBind(strSql);
                Response.End();
            }
        }

        private void GetInfo(string sql)
        {
            int iId = 0;
            // A missing or non-numeric id writes "error". Parsing into an int means only a whole
            // number is joined into the SQL text.
            if (!int.TryParse(Request.QueryString["id"], out iId))
            {

                Response.Write("error");
            }
            else
            {
                System.Data.DataTable dt = DB.GetTable(sql + " WHERE GID = " + iId);
                if (dt.Rows.Count == 0)
                {
                    Response.Write("error");
                }
                else
                {
                    System.Data.DataRow dr = dt.Rows[0];
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<table>");
                    sb.AppendFormat("<tr><td>详细信息</td></tr>");
                    sb.AppendFormat("<tr><td>ID：</td><td>{0}</td></tr>", dr["GID"]);
                    sb.AppendFormat("<tr><td>报价单号：</td><td>{0}</td></tr>", dr["USERNAME"]);
                    sb.AppendFormat("<tr><td>客户名称：</td><td>{0}</td></tr>", dr["CODENAME"]);
                    sb.AppendFormat("<tr><td>录入人：</td><td>{0}</td></tr>", "******");
                    sb.Append("</table>");

                    Response.Write(sb.ToString());
                }
            }
        }

    }
}
