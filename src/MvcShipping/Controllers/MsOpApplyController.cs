/*
 * Serves the customs-declaration business pages: parameterless actions render views, and the other
 * actions return JSON text built from MsOpApplyDAL results and the session's USERID, SHOWNAME and
 * COMPANYID. Save and Delete are the write paths. Save merges two JSON parts into one model and
 * fills in a CUSTNO when it is empty. It then rejects duplicate bill and declaration numbers,
 * saves the header and, only if that succeeds, the detail rows. Delete is refused while fees
 * exist. Otherwise it removes the header, then releases the CUSTNO and deletes the details.
 * EscapeSql is applied to client values before they are spliced into condition strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsOpApplyDAL;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpApply;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL;

namespace CalbeRo.MvcShipping.Controllers
{
    //报关业务
    [JsonRequestBehavior]
    public class MsOpApplyController : Controller
    {
        /// <summary>
        /// Actions that only return View() render the page of the same name; the data for those
        /// pages comes from the ContentResult actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        //
        // GET: /历史费用报表

        public ActionResult HistryFeeIndex()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult FeeEdit()
        {
            return View();
        }
        public ActionResult ApplyFeeView()
        {
            return View();
        }
        public ActionResult FeeAmendEdit()
        {
            return View();
        }

        //应收确认
        public ActionResult ReceiptEdit()
        {
            return View();
        }

        //批量生成应收
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }
        //批量调整费用
        public ActionResult PiLiangServiceFeeEdit()
        {
            return View();
        }
        //基本信息
        public ActionResult LSEdit()
        {
            return View();
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">传递排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns the full result list, and paging is done in memory afterwards.
            var response = MsOpApplyDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Example: start=20, limit=10 skips 20 rows and takes rows 21 to 30, while total still
            // reports the count of the whole list so the grid can show page numbers.
            var response1 = response.Skip(start).Take(limit);
            string serializedEmails = JsonConvert.Serialize(new { success = true, message = "查询成功", total = response.Count, data = response1.ToList() });
            return new ContentResult() { Content = serializedEmails };
        }
        //提单编码只查询编码
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Returns one string of bill codes instead of rows, so there is no paging or total
            // here.
            string Bills = MsOpApplyDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string serializedEmails = JsonConvert.Serialize(new { success = true, message = "查询成功", data = Bills });
            return new ContentResult() { Content = serializedEmails };
        }
        /// <summary>
        /// 查询数据(汇总)
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">传递排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataListSum(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetDataList, applied to the summary rows.
            var response = MsOpApplyDAL.GetDataListSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var response1 = response.Skip(start).Take(limit);
            string serializedEmails = JsonConvert.Serialize(new { success = true, message = "查询成功", total = response.Count, data = response1.ToList() });
            return new ContentResult() { Content = serializedEmails };
        }

        /// <summary>
        /// 查询单条数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {

            MsOpApply response = null;
            // Only handle "edit" loads a stored record; any other handle, or an edit whose record
            // is not found, falls through to a blank model.
            if (handle == "edit")
            {
                response = MsOpApplyDAL.GetData(condition);
            }


            if (response == null)
            {
                // A new record is pre-filled with the logged-in user's display name as OP and
                // BSTYPE "2".
                response = new MsOpApply();
                response.OP = Convert.ToString(Session["SHOWNAME"]);
                response.BSTYPE = "2";
            }
            string serializedEmails = JsonConvert.Serialize(new { success = true, message = "查询成功", data = response });
            return new ContentResult() { Content = serializedEmails };
        }
        /// <summary>
        /// 查询明细数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetBodyList(string BsNo)
        {
            // BsNo is quote-escaped because it is embedded directly in the condition string.
            var response = MsOpApplyDAL.GetBodyList(" BsNo='" + EscapeSql(BsNo) + "'");
            string serializedEmails = JsonConvert.Serialize(new { success = true, message = "查询成功", total = response.Count, data = response.ToList() });
            return new ContentResult() { Content = serializedEmails };
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data">主表的Json</param>
        /// <param name="data2">主表的扩展类Json</param>
        /// <param name="body">明细Json</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string data2, string body)
        {

            // Joins two JSON objects by turning the first closing brace into a comma and dropping
            // the second opening brace. Example: {"A":1} and {"B":2} become {"A":1,"B":2}, so
            // fields from both parts land on one MsOpApply.
            MsOpApply model = JsonConvert.Deserialize<MsOpApply>(data.Replace("}", ",") + data2.Replace("{", ""));
            List<MsOpApplyDetail> bodyList = JsonConvert.Deserialize<List<MsOpApplyDetail>>(body);
            // chongF becomes false when any duplicate check finds another record, and chongName
            // holds the label of the field that clashed.
            bool chongF = true;
            string chongName = "";
            // bZdBSNO records that CUSTNO came from the bill-number settings, so that number can
            // be released if the save is rejected.
            bool bZdBSNO = false;
            if (model.CUSTNO == "")
            {
                bool bZd = false;
                // When the company has a bill-number setting for this business type, that setting
                // supplies the number. Otherwise the code-rule flag decides whether a number is
                // generated at all.
                SysBillNoSet modelSYS = MsSysBillNoSetDAL.GetData("OPLBNAME='报关业务'", Convert.ToString(Session["COMPANYID"]), "");
                if (modelSYS.BILLTYPE != "")
                    bZd = true;
                else
                    bZd = MsBaseInfoDAL.GetRuleUse("委托编号", "4");

                if (bZd)
                {
                    // With a setting, the number is built from CUSTOMDATE and ACCDATE. Without
                    // one, it is built from BSDATE, ACCDATE, the user and the company.
                    if (modelSYS.BILLTYPE != "")
                    {
                        model.CUSTNO = MsSysBillNoSetDAL.GetBillNo(modelSYS, model.CUSTOMDATE, model.ACCDATE.ToString().Trim(), "", "");
                        bZdBSNO = true;
                    }
                    else
                        model.CUSTNO = MsOpApplyDAL.getCodeRule("委托编号", "CUSTNO", model.BSDATE.ToString().Trim(), model.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
            }
            // A missing company on the model is taken from the session.
            if (model.CORPID == "" || model.CORPID == null)
            {
                model.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            if (model.MBLNO != "" && model.MBLNO != null)
            {
                // Counts records in the same company with the same MBLNO but a different BSNO, so
                // the record being edited does not count as its own duplicate.
                int iCount = MsOpApplyDAL.GetRdCount("BSNO<>'" + EscapeSql(model.BSNO) + "' AND MBLNO='" + EscapeSql(model.MBLNO) + "' and CORPID='" + Convert.ToString(Session["COMPANYID"]) + "'");
                if (iCount != 0)
                {
                    chongF = false;
                    chongName = "主提单号";
                }
            }
            // The checks run in order MBLNO, CUSTOMNO, HBLNO, and each one overwrites chongName.
            // When several fields clash, the message names the last one, such as 分提单号 over 主提单号.
            if (model.CUSTOMNO != "" && model.CUSTOMNO != null)
            {
                int iCount = MsOpApplyDAL.GetRdCount("BSNO<>'" + EscapeSql(model.BSNO) + "' AND CUSTOMNO='" + EscapeSql(model.CUSTOMNO) + "' and CORPID='" + Convert.ToString(Session["COMPANYID"]) + "'");
                if (iCount != 0)
                {
                    chongF = false;
                    chongName = "报关单号";
                }
            }
            if (model.HBLNO != "" && model.HBLNO != null)
            {
                int iCount = MsOpApplyDAL.GetRdCount("BSNO<>'" + EscapeSql(model.BSNO) + "' AND HBLNO='" + EscapeSql(model.HBLNO) + "' and CORPID='" + Convert.ToString(Session["COMPANYID"]) + "'");
                if (iCount != 0)
                {
                    chongF = false;
                    chongName = "分提单号";
                }
            }
            // A new record gets its input user and BSDATE from the server, replacing any values
            // the client sent.
            if (opstatus == "add")
            {
                model.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                model.BSDATE = DateTime.Now;
                model.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }
            // A record without a master number becomes its own master.
            if (model.MASTERNO == null)
            {
                model.MASTERNO = model.BSNO;
            }
            // Empty date strings are turned into null so the date fields are not saved as empty
            // text.
            if (model.CUSTOMDATE == "")
                model.CUSTOMDATE = null;
            if (model.CLEARCUSTOMDATE == "")
                model.CLEARCUSTOMDATE = null;
            if (chongF)
            {
                ModelObjectDB ModelDB = new ModelObjectDB();
                DBResult result = ModelDB.Save(model);
                // BSNO is read after ModelDB.Save so the reload below uses the value the model
                // holds once saved.
                string bsNo = model.BSNO;
                // Detail rows are saved only after the header saved, and their result replaces the
                // header result in the response.
                if (result.Success)
                {
                    //保存明细表
                    result = MsOpApplyDAL.SaveDetail(model, bodyList, Convert.ToString(Session["USERID"]));
                }
                else
                {
                    // If the header save fails, the CUSTNO is released whichever way it was
                    // obtained.
                    MsSysBillNoSetDAL.DeleteBsNo(model.CUSTNO, "");
                }
                JsonResponse response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message,
                    Data = MsOpApplyDAL.GetData("BSNO='" + EscapeSql(bsNo) + "'")
                };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                // On a duplicate, only a number drawn from the bill-number settings is released; a
                // CUSTNO typed in by the user is kept.
                if (bZdBSNO)
                    MsSysBillNoSetDAL.DeleteBsNo(model.CUSTNO, "");
                JsonResponse response = new JsonResponse()
                {
                    Success = false,
                    Message = chongName + "重复,不允许保存！"
                };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data">业务数据</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            MsOpApply model = JsonConvert.Deserialize<MsOpApply>(data);
            //此票业务存在费用，不允许删除
            bool bFee = MsOpApplyDAL.GetFeeCount(model.BSNO);
            if (bFee)       //存在费用 
            {
                JsonResponse response = new JsonResponse()
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"

                };

                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
            string strBsNo = model.BSNO;
            //删除主表
            ModelObjectDB ModelDB = new ModelObjectDB();
            // The header is deleted first. The CUSTNO release and the detail deletion both run
            // only if it succeeded.
            DBResult result = ModelDB.Delete(model);

            if (result.Success)
            {   //释放委托编号
                MsSysBillNoSetDAL.DeleteBsNo(model.CUSTNO, "");
            }

            if (result.Success)
            {   //删明细
                MsOpApplyDAL.DeleteDetail(model);
            }


            // The response reports the header deletion's result; the detail deletion's outcome is
            // not included.
            JsonResponse response1 = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response1) };
        }
        /// <summary>
        /// 获取客户
        /// </summary>
        /// <returns></returns>
        public ContentResult GetENTERPLIST()
        {
            // Returns the whole list with its count and no paging.
            var response = MsOpApplyDAL.GetENTERPLIST();
            string serializedEmails = JsonConvert.Serialize(new { success = true, message = "查询成功", total = response.Count, data = response.ToList() });
            return new ContentResult() { Content = serializedEmails };
        }

        /// <summary>
        /// 批量费用
        /// </summary>
        /// <param name="bill">提单号字符串</param>
        /// <param name="fee">费用方案</param>
        /// <returns></returns>
        public ContentResult PiliangServiceFee(string bill, string fee)
        {
            // Each posted bill and each fee-template row is deserialized into a list, and both
            // lists are applied together in one DAL call together with the current user id.
            List<MsOpApply> billL = JsonConvert.Deserialize<List<MsOpApply>>(bill);
            List<CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate.MsCodeServiceFeeTemplateDetail> feeL = JsonConvert.Deserialize<List<CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate.MsCodeServiceFeeTemplateDetail>>(fee);
            DBResult result = MsOpApplyDAL.PiliangServiceFee(billL, feeL, Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 获取报文状态列表
        /// </summary>
        /// <returns></returns>
        public ContentResult Get56CDCSTATUSList(string mblno, string bsno)
        {
            DBResult result = new DBResult();
            result = MsOpApplyDAL.Get56CDCSTATUSList(mblno, bsno);
            // total is always sent as 10, whatever the number of rows in result.Data.
            string serializedEmails = JsonConvert.Serialize(new { success = result.Success, message = result.Message, total = 10, data = result.Data });
            return new ContentResult() { Content = serializedEmails };
        }


        /// <summary>
        /// 刷新报文
        /// </summary>
        /// <returns></returns>
        public ContentResult Refresh56CDCSTATUSList(string data)
        {
            List<MsOpApply> dList = JsonConvert.Deserialize<List<MsOpApply>>(data);
            DBResult result = new DBResult();
            // When the posted list deserializes to null, no refresh runs and the freshly
            // constructed DBResult is reported as is.
            if (dList != null)
            {
                result = MsOpApplyDAL.RefreshManifestStatus(dList);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, and turns null
        /// into an empty string. Example: O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
