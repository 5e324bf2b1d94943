/*
 * Shows action-to-role permissions in a grid and answers two query-string requests on the same
 * page. The shared strSql joins each action to its module for the name and description, and to
 * every role linked through action_role, so an action appears once for each of its roles. A plain
 * first request binds the grid. A getinfo request writes an HTML fragment for one action, and a
 * refresh request rebinds the grid; both end the response before the page renders.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NPOI.HSSF.UserModel;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Authority
{
    public class AuthorityList : System.Web.UI.Page
    {
        /// <summary>
        /// The inner query is wrapped as D so GetInfo can narrow it by appending a WHERE clause on
        /// D.GID; a WHERE clause added inside this constant would clash with that appended one.
        /// </summary>
        const string strSql = @"SELECT D.GID,D.STATE,D.NAME,D.DESCRIPTION,E.NAME as ROLENAME,E.DESCRIPTION as ROLEDESCRIPTION FROM "
                                + @" (SELECT A.GID,A.STATE,B.NAME,B.DESCRIPTION,C.ROLEID from action as A "
                                + @" INNER JOIN sys_module as B ON A.MODULEID = B.GID "
                                + @" INNER JOIN action_role as C ON A.GID = C.ACTIONID) as D "
                                + @" INNER JOIN role as E ON D.ROLEID = E.GID ";

        protected HtmlForm form1;
        protected wucGridView wucGridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                wucGridView1.gvBind(strSql);
                GridView gv = (GridView)wucGridView1.Controls[0].FindControl("GridView1");
            }


            #region 获得订单详细信息悬浮窗
            if (Request.QueryString["getinfo"] != null)//获得订单详细信息 悬浮窗
            {
                GetInfo(strSql);
                // Response.End stops the request here, so the caller receives the fragment instead
                // of the full page markup.
                Response.End();
            }
            #endregion


            #region 刷新
            if (Request.QueryString["refresh"] != null)
            {
                wucGridView1.gvBind(strSql);
                Response.End();
            }
            #endregion

        }

        /// <summary>
        /// 获得公司详细信息 悬浮窗
        /// </summary>
        private void GetInfo(string sql)
        {
            int id = 0;

            // A missing or non-numeric id writes "error" without querying; for example id=15 looks
            // up D.GID '15'.
            if (!int.TryParse(Request.QueryString["id"], out id))
            {
                Response.Write("error");
            }
            else
            {
                DataTable dt = EntityDA.DB.GetTable(sql + " WHERE D.GID = '" + id + "'");
                if (dt.Rows.Count == 0)
                {
                    Response.Write("error");
                }
                else
                {
                    // Only the first row is shown, so for an action linked to several roles the
                    // popup lists just one role name.
                    DataRow dr = dt.Rows[0];

                    StringBuilder sb = new StringBuilder();
                    sb.Append("<table>");
                    sb.AppendFormat("<tr><td>详细信息</td></tr>");
                    sb.AppendFormat("<tr><td>ID：</td><td>{0}</td></tr>", dr["GID"]);
                    sb.AppendFormat("<tr><td>名称：</td><td>{0}</td></tr>", dr["NAME"]);
                    sb.AppendFormat("<tr><td>描述：</td><td>{0}</td></tr>", dr["DESCRIPTION"]);
                    sb.AppendFormat("<tr><td>角色名称：</td><td>{0}</td></tr>", dr["ROLENAME"]);
                    sb.Append("</table>");

                    Response.Write(sb.ToString());
                }
            }
        }


    }
}
