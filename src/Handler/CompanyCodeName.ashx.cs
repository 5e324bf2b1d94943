/*
 * Returns, as JSON text, the company rows whose CODENAME equals the posted ce value, or a
 * one-element placeholder array when nothing matches.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;
using System;
using System.Data;
using System.Text;
using System.Web.SessionState;

namespace CalbeRo.Handler
{
    public class CompanyCodeName : System.Web.IHttpHandler
    {
        public void ProcessRequest(System.Web.HttpContext context)
        {
            // A missing ce form field makes ToString throw. Quotes are doubled, and the fragment
            // begins with "and" as GetCompanySQL receives it.
            string wherestr = "and CODENAME='" + context.Request.Form["ce"].ToString().Trim().Replace("'", "''") + "'";
            //获取查寻条件
            CompanyDA comdal = new CompanyDA();
            DataSet ds = new DataSet();
            ds = comdal.GetCompanySQL(wherestr);
            DataTable tablenew = new DataTable();
            // A null DataSet leaves tablenew as an empty table, so it is answered the same as no
            // match.
            if (ds != null)
            {
                tablenew = ds.Tables[0];
            }
            StringBuilder strBuilder = new StringBuilder();
            if (tablenew.Rows.Count == 0)
            {
                // With no rows, the client still receives an array holding one object whose id is
                // empty.
                strBuilder.Append("[{\"id\":\"\"}]");
            }
            else
            {
                strBuilder.Append(JsonHelper.JsonClass.DataTable2Json(tablenew));
            }

            context.Response.ContentType = "text/plain";
            context.Response.Write(strBuilder.ToString());
            context.Response.End();

        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
