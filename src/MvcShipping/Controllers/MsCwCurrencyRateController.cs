/*
 * Serves the currency exchange-rate settings pages. Index and Edit return views. GetDataList and
 * GetData read a currency's rate rows through MsCwCurrencyRateDAL, scoped by values from the login
 * session. Save writes the edited rows back and then re-reads the currency, so the client can
 * refresh from the returned Data. Every data action answers with a JSON string wrapped in a
 * ContentResult, and Save refuses to run unless the session still holds the company, user, code
 * name, display name and department.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsCwCurrencyRate;
using CalbeRo.MvcShipping.DAL.MsCwCurrencyRateDAL;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.Controllers
{


    /// <summary>
    /// 币种汇率设置
    /// </summary>
    [JsonRequestBehavior]
    public class MsCwCurrencyRateController : Controller
    {
        //
        // GET: /msCwCurrencyRate/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 查询所选币种的汇率设置列表
        /// </summary>
        /// <param name="currency">币种</param>
        /// <returns></returns>
        public ContentResult GetDataList(string currency)
        {
            // The list is scoped by the session's user id, display name and company. A missing
            // session value becomes an empty string through Convert.ToString. total equals the row
            // count, so the grid receives every row at once with no paging.
            var currencyRates = MsCwCurrencyRateDAL.GetDataList(currency, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
            var str = JsonConvert.Serialize(new { success = true, Message = "查询成功", total = currencyRates.Count, rows = currencyRates.ToList() });
            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 查询所选种的汇率设置数据
        /// </summary>
        /// <param name="currency">币种</param>
        /// <returns></returns>
        public ContentResult GetData(string currency)
        {
            MsCwCurrencyRate MsCwCurrencyRate = null;
            // Only the session company scopes this single-record lookup, unlike the list query,
            // which also passes the user.
            MsCwCurrencyRate = MsCwCurrencyRateDAL.GetData(currency, Convert.ToString(Session["COMPANYID"]));
            var str = JsonConvert.Serialize(new { success = true, Message = "查询成功", data = MsCwCurrencyRate });
            return new ContentResult { Content = str };
        }

        public ContentResult Save(string body, string currency)
        {
            // If any of these five session values is empty or whitespace, the login is treated as
            // expired and Success false is returned before any database work.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var ss = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(ss) };
            }
            T_ALL_DA data = new T_ALL_DA();
            // Looks up the currency's gid by CODENAME, doubling single quotes so the name stays
            // inside its literal; a null currency becomes empty. This gid becomes LINKGID on every
            // saved row.
            string strGid = data.GetStrSQL("GID", "select top 1 gid from code_currency where CODENAME='" + (currency ?? "").Replace("'", "''") + "'");
            string strmsg = "";

            bool bcheck = true;  
            if (bcheck)
            {
                // body is a JSON array of rate rows. If it deserializes to null, dbResult stays
                // null and the reply carries the nothing-to-save message.
                var MsCwCurrencyRates = JsonConvert.Deserialize<List<MsCwCurrencyRate>>(body);
                ModelObjectDB modelObjDB = new ModelObjectDB();
                DBResult dbResult = null, failResult = null;
                if (MsCwCurrencyRates != null)
                {
                    foreach (var item in MsCwCurrencyRates)
                    {
                        MsCwCurrencyRate model = new MsCwCurrencyRate();
                        model.GID = item.GID.ToString().Trim();
                        model.LINKGID = strGid.Trim();
                        model.ACCDATE = (item.ACCDATE).ToString().Trim();
                        model.BEGRATE = item.BEGRATE;
                        model.ENDRATE = item.ENDRATE;
                        model.CORPID = Convert.ToString(Session["COMPANYID"]);
                        model.CREATEUSER = Convert.ToString(Session["USERID"]);
                        model.CREATETIME = System.DateTime.Now;
                        model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                        model.MODIFIEDTIME = System.DateTime.Now;
                        model.ISDELETE = false;
                        model.DELETEUSER = Convert.ToString(Session["USERID"]);
                        model.DELETETIME = System.DateTime.Now;
                        // Every row is sent as an update keyed by the client's GID with UI status
                        // E. The create and delete stamps are filled with the current user and
                        // time along with the modify stamps.
                        model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                        model.ModelUIStatus = "E";
                        modelObjDB = new ModelObjectDB();
                        dbResult = modelObjDB.Save(model, "");
                        // Only the first failure is kept, and later rows are still saved. For
                        // example, if row 1 succeeds, row 2 fails and row 3 succeeds, all three
                        // are attempted and the reply carries row 2's message.
                        if (!dbResult.Success && failResult == null) failResult = dbResult;
                    }
                }
                if (failResult != null) dbResult = failResult;
                // Success is false when no rows were given. The fresh GetData result lets the
                // client redisplay what is now stored.
                var ss = new JsonResponse { Success = dbResult != null && dbResult.Success, Message = dbResult != null ? dbResult.Message : "没有需要保存的数据" ,Data = MsCwCurrencyRateDAL.GetData(currency, Convert.ToString(Session["COMPANYID"]))};
                return new ContentResult { Content = JsonConvert.Serialize(ss) };
            }
            else
            {
                var ss = new JsonResponse { Success = false, Message = strmsg + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(ss) };
            }
        }

        /// <summary>
        /// 获取服务器日期
        /// </summary>
        /// <returns></returns>
        public ContentResult GetACCDATE()
        {
            // The date comes from BasicDataRefDAL and is returned as a plain string in data.
            string ACCDATE = BasicDataRefDAL.GetACCDATE();
            var str = JsonConvert.Serialize(new { success = true, Message = "查询成功", data = ACCDATE });
            return new ContentResult { Content = str };
        }

    }
    
}
