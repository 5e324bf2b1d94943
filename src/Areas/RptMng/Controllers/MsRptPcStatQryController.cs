/*
 * Serves a report page and two query endpoints that pass the same six filter values to different
 * stored procedures. Each query reads the organisation code, two date ranges and the truck number
 * from the JSON condition string and wraps each as a string input parameter. It then runs the
 * procedure and hands the dataset, together with start and limit, to RptHelper, which builds the
 * JSON returned to the client. QryData calls sMsRptPcStatQry and QryData_Day calls
 * sMsRptPcStatQry_Day. Apart from that name the two methods are identical, so a filter added to
 * one has to be added to the other as well.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.RptMng.Models;
using System.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.Areas.RptMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptPcStatQryController : Controller
    {
        /// <summary>
        /// Renders the default view and runs no query.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取查询结果
        /// </summary>
        public ContentResult QryData(int start, int limit, string condition)
        {
            List<CustomDbParamter> paramterlist = new List<CustomDbParamter>();
            CustomDbParamter TEMP_PS_ORGCODE = new CustomDbParamter();
            TEMP_PS_ORGCODE.ParameterName = "@PS_ORGCODE";
            TEMP_PS_ORGCODE.DbType = DbType.String;
            TEMP_PS_ORGCODE.Direction = ParameterDirection.Input;
            // Each filter value is read from the condition JSON by key and converted with
            // ToString, so the procedure always receives text.
            TEMP_PS_ORGCODE.Value = RptHelper.JsonGetValue(condition, "PS_ORGCODE").ToString();
            paramterlist.Add(TEMP_PS_ORGCODE);

            CustomDbParamter TEMP_PS_EXPDATEBGN = new CustomDbParamter();
            TEMP_PS_EXPDATEBGN.ParameterName = "@PS_EXPDATEBGN";
            // Dates also travel as DbType.String and are not parsed here, so the procedure has to
            // interpret whatever format the client sends.
            TEMP_PS_EXPDATEBGN.DbType = DbType.String;
            TEMP_PS_EXPDATEBGN.Direction = ParameterDirection.Input;
            TEMP_PS_EXPDATEBGN.Value = RptHelper.JsonGetValue(condition, "PS_EXPDATEBGN").ToString();
            paramterlist.Add(TEMP_PS_EXPDATEBGN);


            CustomDbParamter TEMP_PS_EXPDATEEND = new CustomDbParamter();
            TEMP_PS_EXPDATEEND.ParameterName = "@PS_EXPDATEEND";
            TEMP_PS_EXPDATEEND.DbType = DbType.String;
            TEMP_PS_EXPDATEEND.Direction = ParameterDirection.Input;
            TEMP_PS_EXPDATEEND.Value = RptHelper.JsonGetValue(condition, "PS_EXPDATEEND").ToString();
            paramterlist.Add(TEMP_PS_EXPDATEEND);



            CustomDbParamter TEMP_PS_RETURNDATEBGN = new CustomDbParamter();
            TEMP_PS_RETURNDATEBGN.ParameterName = "@PS_RETURNDATEBGN";
            TEMP_PS_RETURNDATEBGN.DbType = DbType.String;
            TEMP_PS_RETURNDATEBGN.Direction = ParameterDirection.Input;
            // The JSON key is PS_RETURNDATEBEGIN while the parameter is @PS_RETURNDATEBGN. The
            // client-side key and the procedure parameter each keep their own spelling, and a
            // rename on either side must be matched here.
            TEMP_PS_RETURNDATEBGN.Value = RptHelper.JsonGetValue(condition, "PS_RETURNDATEBEGIN").ToString();
            paramterlist.Add(TEMP_PS_RETURNDATEBGN);


            CustomDbParamter TEMP_PS_RETURNDATEEND = new CustomDbParamter();
            TEMP_PS_RETURNDATEEND.ParameterName = "@PS_RETURNDATEEND";
            TEMP_PS_RETURNDATEEND.DbType = DbType.String;
            TEMP_PS_RETURNDATEEND.Direction = ParameterDirection.Input;
            TEMP_PS_RETURNDATEEND.Value = RptHelper.JsonGetValue(condition, "PS_RETURNDATEEND").ToString();
            paramterlist.Add(TEMP_PS_RETURNDATEEND);

            CustomDbParamter TEMP_PS_TRUCKNO = new CustomDbParamter();
            TEMP_PS_TRUCKNO.ParameterName = "@PS_TRUCKNO";
            TEMP_PS_TRUCKNO.DbType = DbType.String;
            TEMP_PS_TRUCKNO.Direction = ParameterDirection.Input;
            TEMP_PS_TRUCKNO.Value = RptHelper.JsonGetValue(condition, "PS_TRUCKNO").ToString();
            paramterlist.Add(TEMP_PS_TRUCKNO);

            // The table name Result_Set given to the DAL must match the name passed to
            // GetRptJsonResult on the next line, which receives that name to locate the rows.
            DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsRptPcStatQry", paramterlist, "Result_Set");
            string strResult = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set", false, null);
            // The JSON string is returned as raw content, and no content type is set here.
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取查询结果
        /// </summary>
        public ContentResult QryData_Day(int start, int limit, string condition)
        {
            List<CustomDbParamter> paramterlist = new List<CustomDbParamter>();
            CustomDbParamter TEMP_PS_ORGCODE = new CustomDbParamter();
            TEMP_PS_ORGCODE.ParameterName = "@PS_ORGCODE";
            TEMP_PS_ORGCODE.DbType = DbType.String;
            TEMP_PS_ORGCODE.Direction = ParameterDirection.Input;
            TEMP_PS_ORGCODE.Value = RptHelper.JsonGetValue(condition, "PS_ORGCODE").ToString();
            paramterlist.Add(TEMP_PS_ORGCODE);

            CustomDbParamter TEMP_PS_EXPDATEBGN = new CustomDbParamter();
            TEMP_PS_EXPDATEBGN.ParameterName = "@PS_EXPDATEBGN";
            TEMP_PS_EXPDATEBGN.DbType = DbType.String;
            TEMP_PS_EXPDATEBGN.Direction = ParameterDirection.Input;
            TEMP_PS_EXPDATEBGN.Value = RptHelper.JsonGetValue(condition, "PS_EXPDATEBGN").ToString();
            paramterlist.Add(TEMP_PS_EXPDATEBGN);


            CustomDbParamter TEMP_PS_EXPDATEEND = new CustomDbParamter();
            TEMP_PS_EXPDATEEND.ParameterName = "@PS_EXPDATEEND";
            TEMP_PS_EXPDATEEND.DbType = DbType.String;
            TEMP_PS_EXPDATEEND.Direction = ParameterDirection.Input;
            TEMP_PS_EXPDATEEND.Value = RptHelper.JsonGetValue(condition, "PS_EXPDATEEND").ToString();
            paramterlist.Add(TEMP_PS_EXPDATEEND);



            CustomDbParamter TEMP_PS_RETURNDATEBGN = new CustomDbParamter();
            TEMP_PS_RETURNDATEBGN.ParameterName = "@PS_RETURNDATEBGN";
            TEMP_PS_RETURNDATEBGN.DbType = DbType.String;
            TEMP_PS_RETURNDATEBGN.Direction = ParameterDirection.Input;
            TEMP_PS_RETURNDATEBGN.Value = RptHelper.JsonGetValue(condition, "PS_RETURNDATEBEGIN").ToString();
            paramterlist.Add(TEMP_PS_RETURNDATEBGN);


            CustomDbParamter TEMP_PS_RETURNDATEEND = new CustomDbParamter();
            TEMP_PS_RETURNDATEEND.ParameterName = "@PS_RETURNDATEEND";
            TEMP_PS_RETURNDATEEND.DbType = DbType.String;
            TEMP_PS_RETURNDATEEND.Direction = ParameterDirection.Input;
            TEMP_PS_RETURNDATEEND.Value = RptHelper.JsonGetValue(condition, "PS_RETURNDATEEND").ToString();
            paramterlist.Add(TEMP_PS_RETURNDATEEND);

            CustomDbParamter TEMP_PS_TRUCKNO = new CustomDbParamter();
            TEMP_PS_TRUCKNO.ParameterName = "@PS_TRUCKNO";
            TEMP_PS_TRUCKNO.DbType = DbType.String;
            TEMP_PS_TRUCKNO.Direction = ParameterDirection.Input;
            TEMP_PS_TRUCKNO.Value = RptHelper.JsonGetValue(condition, "PS_TRUCKNO").ToString();
            paramterlist.Add(TEMP_PS_TRUCKNO);

            // Only the procedure name differs from QryData; the result set name and the paging
            // arguments are the same.
            DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsRptPcStatQry_Day", paramterlist, "Result_Set");
            string strResult = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set", false, null);
            return new ContentResult { Content = strResult };
        }
    }
}
