/*
 * Runs the stored procedure sMsRptTruckMaterial with an organization code, truck number and month
 * taken from a JSON filter string, and returns its result as JSON. Index only renders the page.
 * QryData builds three string input parameters and asks PubSysDAL for a data set whose table is
 * named Result_Set. It then passes that table name and the paging values to RptHelper, which
 * shapes the response.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using System.Data;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.RptMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptTruckMaterialController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 经营统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult QryData(int start, int limit, string condition)
        {
            // Each parameter name must match one the procedure declares. Its value is the
            // same-named key from the condition JSON, turned into a string.
            List<CustomDbParamter> list = new List<CustomDbParamter>();
            CustomDbParamter para1 = new CustomDbParamter();
            para1.ParameterName = "@PS_ORGCODE";
            para1.DbType = DbType.String;
            para1.Direction = ParameterDirection.Input;
            para1.Value = RptHelper.JsonGetValue(condition, "PS_ORGCODE").ToString();
            list.Add(para1);

            CustomDbParamter para2 = new CustomDbParamter();
            para2.ParameterName = "@PS_TRUCKNO";
            para2.DbType = DbType.String;
            para2.Direction = ParameterDirection.Input;
            para2.Value = RptHelper.JsonGetValue(condition, "PS_TRUCKNO").ToString();
            list.Add(para2);

            CustomDbParamter para3 = new CustomDbParamter();
            para3.ParameterName = "@PS_MONTH";
            para3.DbType = DbType.String;
            para3.Direction = ParameterDirection.Input;
            para3.Value = RptHelper.JsonGetValue(condition, "PS_MONTH").ToString();
            list.Add(para3);

            // 返回数据集
            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsRptTruckMaterial", list, "Result_Set");
            // The table name here must equal the one given to the procedure call, because
            // RptHelper finds the rows by that name. start and limit are passed through for
            // paging.
            string jsonResult = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", false, null, "");
            return new ContentResult { Content = jsonResult };
        }
    }
}
