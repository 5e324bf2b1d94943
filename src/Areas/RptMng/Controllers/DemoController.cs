/*
 * Serves a report page whose data comes from the stored procedure sp_Test. The procedure receives
 * one input parameter read from the JSON condition. Its result set, named Result_Set, is paged
 * into JSON by RptHelper.GetRptJsonResult.
 */
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;

namespace CalbeRo.Areas.RptMng.Controllers
{
    /// <summary>
    /// 功能：报表Demo
    /// </summary>
    [JsonRequestBehavior]
    public class DemoController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 报表查询，按条件
        /// 调用存储过程。
        /// 返回分页的json。
        /// </summary>
        /// <returns></returns>
        public ContentResult QryData(int start, int limit, string condition)
        {
            List<CustomDbParamter> prmS = new List<CustomDbParamter>();
            CustomDbParamter prm;

            prm = new CustomDbParamter();
            prm.ParameterName = "@PS_ORGCODE";
            prm.DbType = DbType.String;
            prm.Direction = ParameterDirection.Input;
            // PS_ORGCODE is read out of the JSON condition and converted with ToString before it
            // is sent to the procedure as a string.
            prm.Value = RptHelper.JsonGetValue(condition, "PS_ORGCODE").ToString();
            prmS.Add(prm);

            // The name "Result_Set" is given to the returned table here, and the same name is
            // passed below so the helper can find that table for paging.
            DBDataSetResult rs = PubSysDAL.GetMsSqlPrcDataSet("sp_Test", prmS, "Result_Set");

            string rStr = RptHelper.GetRptJsonResult(start, limit, rs, "Result_Set");

            return new ContentResult() { Content = rStr };
        }

    }
}
