/*
 * Returns a bill's fee rows and applies status changes, with every action answering in JSON text.
 * The three list actions build a BsNo filter and pass it to MsChFeeDAL.GetDataList with the sort
 * and the session user. They wrap the rows in a success/msg/totalCount/root envelope. Audit
 * deserializes the submitted fee rows, hands them to MsChFeeDAL.Audit and returns that result in
 * the same envelope. Every action reads USERID from Session, so a request without it throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web.Mvc;
using System.Data.SqlClient;




using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Controllers
{
    /// <summary>
    /// 费用代码
    /// </summary>
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class MsChFeeController : Controller
    {
        /// <summary>
        /// Returns every fee of the bill; success is always true and totalCount is the row count, 0
        /// when nothing matches.
        /// </summary>
        public ContentResult GetDataList(string billno, string sort)
        {

            // Doubling single quotes keeps billno inside the quoted literal; for example, O'K
            // becomes BsNo='O''K'. A null billno becomes BsNo=''.
            List<Areas.Import.Models.Comm.MsChFee> modelData = DAL.Comm.MsChFeeDAL.GetDataList("BsNo='" + (billno ?? "").Replace("'", "''") + "'", sort, Session["USERID"].ToString());

            string rtdata = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = modelData.Count,
                root = modelData.ToList()
            });

            // Only Content is set, so the response's content type is not chosen here.
            ContentResult result = new ContentResult
            {
                Content = rtdata
            };

            return result;
        }


        /// <summary>
        /// Same as GetDataList, except that rows with FeeStatus 1 or 6 are left out.
        /// </summary>
        public ContentResult GetAuditDataList(string billno, string sort)
        {

            List<Areas.Import.Models.Comm.MsChFee> modelData = DAL.Comm.MsChFeeDAL.GetDataList("BsNo='" + (billno ?? "").Replace("'", "''") + "' and (FeeStatus<>1 and FeeStatus<>6)", sort, Session["USERID"].ToString());

            string rtdata = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = modelData.Count,
                root = modelData.ToList()
            });

            ContentResult result = new ContentResult
            {
                Content = rtdata
            };

            return result;
        }

        /// <summary>
        /// Uses the same filter as GetDataList apart from a trailing space, so it returns every fee
        /// of the bill.
        /// </summary>
        public ContentResult GetAuditDataList_ALL(string billno, string sort)
        {

            List<Areas.Import.Models.Comm.MsChFee> modelData = DAL.Comm.MsChFeeDAL.GetDataList("BsNo='" + (billno ?? "").Replace("'", "''") + "' ", sort, Session["USERID"].ToString());

            string rtdata = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = modelData.Count,
                root = modelData.ToList()
            });

            ContentResult result = new ContentResult
            {
                Content = rtdata
            };

            return result;
        }

        /// <summary>
        /// The list argument must be a JSON array of MsChFee rows. The USERID argument is
        /// overwritten with the session value before use, and CanDo is passed through unchanged.
        /// </summary>
        public ContentResult Audit(int newStatus, string list, string USERID,string CanDo)
        {
          
            List<Areas.Import.Models.Comm.MsChFee> param = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<Areas.Import.Models.Comm.MsChFee>>(list);
            USERID = Session["USERID"].ToString();
            HcUtility.Comm.DBResult dbResult = DAL.Comm.MsChFeeDAL.Audit(newStatus, param, USERID, CanDo);
            List<Areas.Import.Models.Comm.NewStatusmb> dbobject = new List<Areas.Import.Models.Comm.NewStatusmb>();
            // Data must be a List<NewStatusmb>: any other type makes the cast throw, and null
            // makes the Count below throw.
            dbobject = ((List<Areas.Import.Models.Comm.NewStatusmb>)(dbResult.Data));


            // Unlike the list actions, success and msg come from the DAL result.
            string rtdata = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = dbResult.Success,
                msg = dbResult.Message,
                totalCount = dbobject.Count,
                root = (dbobject).ToList()
            });

            ContentResult result = new ContentResult
            {
                Content = rtdata
            };


            return result;
        }


    }
}
