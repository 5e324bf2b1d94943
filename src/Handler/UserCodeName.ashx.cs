/*
 * Looks up user tips for the posted ce and ue form fields through UserDA.GetUserTipInfo and writes
 * the rows back as JSON text.
 */
using System.Data;
using System.Web;
using System.Web.Services;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
using JsonHelper;

namespace CalbeRo.Handler
{
    public class UserCodeName : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            // A missing ce or ue field makes ToString throw.
            string corp = context.Request.Form["ce"].ToString();
            string usercode = context.Request.Form["ue"].ToString();

            DataTable dt = UserDA.GetUserTipInfo(corp,usercode);
            StringBuilder strRows = new StringBuilder();
            // With no rows it writes [{"id":""}], so the client always gets a non-empty array.
            if (dt.Rows.Count == 0)
            {
                strRows.Append("[{\"id\":\"\"}]");
            }
            else
            {
                strRows.Append(JsonHelper.JsonClass.DataTable2Json(dt));
            }
            context.Response.ContentType = "text/plain";
            context.Response.Write(strRows.ToString());
            context.Response.End();

        }
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
