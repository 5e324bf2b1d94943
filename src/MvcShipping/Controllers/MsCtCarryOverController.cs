/*
 * Serves the period carry-over screens: two views, a grid query, a single-record loader, and three
 * JSON actions that close a period, reopen it, and run a check keyed by record id, voucher date
 * and table name. Each action reads the company and user from Session and hands them, with the
 * request values, to MsCtCarryOverDAL. The outcome is serialized into a JSON ContentResult. The
 * close and reopen actions first refuse to run unless every login field in Session is non-blank.
 */
using CalbeRo.MvcShipping.DAL.MsCtCarryOverDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCtCarryOver;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCtCarryOverController : Controller
    {
        #region 系统结转

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        //DataGrid取得查询结果
        public ContentResult GetDataList(string condition)
        {
            // The grid gets the whole result set unpaged, so totalCount always equals the number
            // of rows sent; null is passed as the DAL's last argument.
            List<MsCtCarryOver> data = MsCtCarryOverDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);//查询
            var res = new { success = true, info = "查询成功", totalCount = data.Count, data = data.ToList<MsCtCarryOver>() };  //返回功能设计    
            string resStr = JsonConvert.Serialize(res);
            return new ContentResult { Content = resStr };
        }

        //编辑功能 ： 编辑取得单条数据 
        public ContentResult GetData(string handle, string condition)
        {
            MsCtCarryOver resObj = null;
            // Only the edit handle loads an existing row, looked up by the raw condition within
            // the session company, and stamps it with the current user and time so the form shows
            // who is editing.
            if (handle == "edit")
            {
                resObj = MsCtCarryOverDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));

                resObj.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                resObj.MODIFIEDTIME = DateTime.Now;
            }
            // Any other handle, such as add, gets a blank record preset to the session company and
            // user, so a new row always starts owned by the logged-in company.
            if (resObj == null)
            {
                resObj = new MsCtCarryOver();
                resObj.CORPID = Convert.ToString(Session["COMPANYID"]);
                resObj.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                resObj.MODIFIEDTIME = DateTime.Now;
            }
            string resStr = JsonConvert.Serialize(new { success = true, info = "查询成功", data = resObj });
            return new ContentResult { Content = resStr };
        }

        // 结转当前账号期间
        public ContentResult onCARRYClick(string ACCDAY,string ISCARRY)
        {
            // Convert.ToString turns a missing session key into an empty string, so an expired
            // session makes one of these five checks blank and the action returns the
            // login-timeout message without touching the database.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse resObj3 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj3) };
            }

            ModelObjectDB obj = new ModelObjectDB();
            // ISCARRY is passed through as received along with ACCDAY; the DAL's DBResult success
            // flag and message are copied unchanged into the JSON reply.
            DBResult dbResult = MsCtCarryOverDAL.onCARRYClick(ACCDAY, ISCARRY, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));//执行结转程序
            JsonResponse resObj = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resObj) };
        }

        // 取消结转当前账号期间
        public ContentResult onRETURNClick(string ACCDAY)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse resObj3 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj3) };
            }

            ModelObjectDB obj = new ModelObjectDB();
            // Reopening takes only the period day, the session company and the session user; the
            // same timeout guard is repeated above so a reopen never runs without a full login.
            DBResult dbResult = MsCtCarryOverDAL.onRETURNClick(ACCDAY, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));//执行取消结转程序
            JsonResponse resObj = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resObj) };
        }

        // 凭证是否结转
        public ContentResult onIsCARRY(string gid, string voudate,string tablename)
        {
            ModelObjectDB obj = new ModelObjectDB();
            // Unlike the close and reopen actions, this check has no login guard, so a blank
            // company or user from Session is passed straight to the DAL.
            DBResult dbResult = MsCtCarryOverDAL.onIsCARRY(gid, voudate, tablename, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));//执行
            JsonResponse resObj = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resObj) };
        }


        #endregion
    }
}
