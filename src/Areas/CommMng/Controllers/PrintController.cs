/*
 * Stores the print queries sent by the caller for the current session user and report type, then
 * tells the print client which stored record to load. GetPrintInfo reads the user and company IDs
 * from session and looks up the user's existing record for that type. It overwrites the six caller
 * queries and two lookup queries built from the session IDs. It then updates the record if one was
 * found or inserts a new one. Only when that write reports 1 does it return success JSON carrying
 * the record GID and the session IDs.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.TruckMng.Helper;
using WebSqlHelper;
namespace CalbeRo.Areas.CommMng.Controllers
{
    [JsonRequestBehavior]
    public class PrintController : Controller
    {
        // GET: /CommMng/Print/
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取数据库Sql报表打印公共入口 .
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sql1"></param>
        /// <param name="sql2"></param>
        /// <param name="sql3"></param>
        /// <param name="sql4"></param>
        /// <param name="sql5"></param>
        /// <param name="sql6"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetPrintInfo(string type, string sql1, string sql2, string sql3, string sql4, string sql5, string sql6, string billno="")
        {
            int result = 0;
            string gid1 = Convert.ToString(Session["USERID"]);//用户编码
            string gid2 = Convert.ToString(Session["COMPANYID"]);//公司编码
            // Single quotes are doubled so each ID stays inside the quoted literal of the SQL text
            // built below; for example O'Neil becomes O''Neil.
            string safeGid1 = gid1.Replace("'", "''");
            string safeGid2 = gid2.Replace("'", "''");

            ReportDBSourceDA ra = new ReportDBSourceDA();
            ReportDBSourceEntity model = new ReportDBSourceEntity();  

            // The returned entity is reused for both branches below, so the caller's queries and
            // billno are copied onto it before deciding whether to update or insert.
            model = ra.GetReportDBSourceByUserIDAndType(gid1, type);
            model.SqlString_1 = sql1;
            model.SqlString_2 = sql2;
            model.SqlString_3 = sql3;
            model.SqlString_4 = sql4;
            model.SqlString_5 = sql5;
            model.SqlString_6 = sql6;
            model.Description = billno;


            // A non-null GID means a record already exists for this user and type, so the existing
            // row is updated in place instead of a new row being added on every print.
            if (model.GID != null)//有记录就更新（解决删除问题）
            {
                model.SqlString_7 = @"SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + safeGid1 + "'";
                model.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + safeGid2 + "'";
                result = ra.UpdateReportSql(model);
            }
            else
            {
                // A new record takes a fresh GUID as its key, and the session user is written as
                // both creator and owner so the lookup by user and type finds it next time.
                model.GID = System.Guid.NewGuid().ToString();
                model.ReportID = "";
                model.Name = "";
                model.Description = billno;
                model.Type = type;
                model.CreateUser = gid1;
                model.UserID = gid1;
                model.SqlString_7 = @"SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + safeGid1 + "'";
                model.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + safeGid2 + "'";
                result = ra.InsertReportDBSource(model);
            }

            // Only a result of exactly 1 counts as success; 0 or any other value returns the
            // failure JSON.
            if (result == 1)
            {
                string ConString = SqlHelper.ConnectionStringLocalTransaction;//服务器连接字符串
                string RemoteServer = "";//当前网站URL
                try
                {
                    // If the RemoteServer key is missing, ToString on the null value throws; the
                    // empty catch swallows it and RemoteServer stays empty.
                    RemoteServer = System.Web.Configuration.WebConfigurationManager.AppSettings["RemoteServer"].ToString();//地址
                }
                catch
                {
                }
                // This default is always replaced in one of the two branches below.
                string retjson = JsonConvert.Serialize(new { success = false, Msg = "取得打印数据失败" });
                // With no RemoteServer configured, the response carries only the company ID, the
                // record GID and the user ID as Param3 to Param5.
                if (RemoteServer == "")
                {
                    retjson = JsonConvert.Serialize(new { success = true, Msg = "查询成功", Param3 = gid2, Param4 = model.GID, Param5 = gid1 });
                }
                else
                {
                    retjson = JsonConvert.Serialize(new { success = true, Msg = "查询成功", Param3 = gid2, Param4 = model.GID, Param5 = gid1, Param6 = RemoteServer, Param7 = ConString });
                }
                return new ContentResult { Content = retjson };
            }
            else
            {
                string retjson = JsonConvert.Serialize(new { success = false, Msg = "取得打印数据失败" });
                return new ContentResult { Content = retjson };
            }
        }
    }
}
