/*
 * Serves the web pages and JSON endpoints for container release applications, which move through
 * sales entry, goods-suitability audit, cost entry and cost audit, general-manager audit, and
 * finally container assignment, where each assigned container becomes a container card. Page
 * actions only return views. Data actions read request fields, take company and user identity from
 * Session (COMPANYID, USERID, SHOWNAME), call MsOpCtnApplyDAL or ModelObjectDB, and answer with
 * JSON text in a ContentResult. Stage changes are made by setting AUDITSTATUS, COSTAUDITSTATUS,
 * MNGAUDITSTATUS and BSSTATUS on the deserialized model before the matching DAL call. In the
 * combined save actions the header is written first, and its item list is written only when that
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcContainer.Models.MsOpCtnApply;
using CalbeRo.MvcContainer.DAL.MsOpCtnApply;
using CalbeRo.MvcShipping.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using HcUtility.Core;
using HcUtility.Comm;
using System.Text;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using System.Web.Script.Serialization;
using CalbeRo.Areas.RptMng.Comm;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Data;
using ICSharpCode.SharpZipLib.Zip;
using CalbeRo.MvcContainer.Models.MsOpCtnBsCard;
using CalbeRo.MvcContainer.DAL.MsOpCtnBsCard;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcContainer.Controllers
{
    [JsonRequestBehavior]
    
    public class MsOpCtnApplyController : Controller
    {
        #region 页面
        #region 销售申请
        /// <summary>
        /// Each page action below returns only its view; the grids and forms on those views load
        /// and save through the ContentResult actions further down.
        /// </summary>
        public ActionResult SalesIndex()
        {
            return View();
        }
        public ActionResult SalesEdit()
        {
            return View();
        }
        #endregion
        #region 适货审核
        public ActionResult GoodsAudit()
        {
            return View();
        }
        public ActionResult GoodsAuditEdit()
        {
            return View();
        }
        #endregion
        #region 集装箱费用录入
        public ActionResult CostIndex()
        {
            return View();
        }
        public ActionResult CostEdit()
        {
            return View();
        }
        #endregion
        #region 成本审核
        public ActionResult CostAudit()
        {
            return View();
        }
        public ActionResult CostAuditEdit()
        {
            return View();
        }
        #endregion
        #region 配箱生成费用
        public ActionResult AddCtn()
        {
            return View();
        }
        public ActionResult AddCtnEdit()
        {
            return View();
        }
        #endregion
        #endregion

        #region 获取数据源
        /// <summary>
        /// 获取集装箱放箱申请列表
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string pricetype)
        {
            // The DAL returns every matching row and paging is done here in memory, so totalCount
            // is the full match count while data holds only one page. With start 20 and limit 10,
            // rows 21 to 30 are returned. The condition goes through SqlCondition.Checked before
            // reaching the DAL, and the session company, user id and display name are passed along
            // with pricetype and sort.
            List<OpCtnApply> list = MsOpCtnApplyDAL.GetDataList(SqlCondition.Checked(condition), pricetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), sort);
            var demo = list.Skip(start).Take(limit);
            string j = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = demo.ToList() });
            return new ContentResult { Content = j };
        }
        public ContentResult GetDataListStr(string sort, string condition, string pricetype)
        {
            // Takes the same query inputs as GetDataList, but the DAL returns a single string,
            // which is sent unchanged as data with no paging or count.
            string list = MsOpCtnApplyDAL.GetDataListStr(SqlCondition.Checked(condition), pricetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), sort);
            string j = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            return new ContentResult { Content = j };
        }

        #region 得到单个数据
        /// <summary>
        /// 得到单个数据
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            OpCtnApply list = null;
            // Only the handle "edit" loads a stored record. Any other handle, or an edit whose
            // condition matches nothing, falls through to the blank record below.
            if (handle == "edit")
            {
                list = MsOpCtnApplyDAL.GetData(SqlCondition.Checked(condition), Convert.ToString(Session["SHOWNAME"]));
            }
            
            if (list == null)
            {
                // A new record is prefilled from the session: SALE, OP and INPUTBYREF all take the
                // display name SHOWNAME, INPUTBY takes the user id, and COMPANYID takes the
                // company.
                list = new OpCtnApply();
                list.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                list.SALE = Convert.ToString(Session["SHOWNAME"]);
                list.OP = Convert.ToString(Session["SHOWNAME"]);
                list.INPUTBYREF = Convert.ToString(Session["SHOWNAME"]);
                list.INPUTBY = Convert.ToString(Session["USERID"]);
            }
            string j = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            return new ContentResult { Content = j };
        }
        #endregion

        #region 保存数据
        /// <summary>
        /// opstatus selects the database operation: "add" inserts, "edit" updates, and every other
        /// value, including null, deletes. data is the header as JSON and body is the list of sale
        /// items as a JSON array.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string body)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data);
            List<OpCtnApplySaleitems> model2 = JsonConvert.Deserialize<List<OpCtnApplySaleitems>>(body);
            String ms = "";
            Boolean b = true;
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Add;
                model.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                model.INPUTBY = Convert.ToString(Session["USERID"]);
                model.INPUTTIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                model.BSDATE = DateTime.Now.ToString("yyyy-MM-dd");

                // A new application needs a bill number from the numbering rule whose OPLBNAME is
                // 放箱审批 for the session company. The business date, set to today just above, is
                // passed as both date arguments of GetBillNo.
                SysBillNoSet bm1 = MsSysBillNoSetDAL.GetData("OPLBNAME='放箱审批'", Convert.ToString(Session["COMPANYID"]), "");
                // An empty BILLTYPE means no rule is set up. In that case b becomes false, nothing
                // is written, and the message below is returned with Success false.
                if (bm1.BILLTYPE != "")
                    model.BSNO = MsSysBillNoSetDAL.GetBillNo(bm1, model.BSDATE.ToString().Trim(), model.BSDATE.ToString().Trim(), "", "");
                else
                {
                    ms = "放箱审批的申请编号规则未设置，请先设置编号生成规则！";
                    b = false;
                }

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
            // An empty planned container date is turned into null so it is stored as null rather
            // than as an empty string; a date that is already null is left as is.
            if (model.PLANCTNDATE == "")
            {
                model.PLANCTNDATE = null;
            }


            // GID is read from the posted model before saving, so the sale items and the reloaded
            // record are tied to the same key.
            string GID = model.GID;

            #region 保存
            if (b)
            {
                ModelObjectDB db = new ModelObjectDB();
                DBResult result = db.Save(model);
                if (result.Success)
                {
                    // Sale items are written only after the header save succeeds, and the result
                    // of this item save is not part of the response.
                    MsOpCtnApplyDAL.SaveCtnApplySaleItems(model2, GID, Convert.ToString(Session["USERID"]));  
                }

                // The reply carries the record reloaded by GID, with single quotes doubled so the
                // key can sit inside a quoted SQL literal; a null GID becomes an empty key.
                JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpCtnApplyDAL.GetData("GID='" + (GID ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(response) };

            }
            else
            {
                JsonResponse response = new JsonResponse { Success = false, Message = ms };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            #endregion
        }
        #endregion

        #region 删除数据
        /// <summary>
        /// data is a JSON array of applications. The whole list is passed to the DAL in one call,
        /// and only its success flag and message are returned.
        /// </summary>
        public ContentResult Delete(string data)
        {
            List<OpCtnApply> list = JsonConvert.Deserialize<List<OpCtnApply>>(data);
            DBResult result = MsOpCtnApplyDAL.DeleteOpCtnApply(list);
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 提交
        /// <summary>
        /// bill identifies the application. The DAL result is serialized as is, so the client
        /// receives DBResult's own fields rather than a JsonResponse.
        /// </summary>
        public ContentResult SubmitGoodsAudit(string bill)
        {
            DBResult result = MsOpCtnApplyDAL.SubmitGoodsAudit(bill);
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        #endregion

        #region 撤销
        /// <summary>
        /// Reverses SubmitGoodsAudit for the given bill and, like it, returns the raw DBResult.
        /// </summary>
        public ContentResult SubmitGoodsAuditBack(string bill)
        {
            DBResult result = MsOpCtnApplyDAL.SubmitGoodsAuditBack(bill);

            string j = JsonConvert.Serialize(result);

            return new ContentResult { Content = j };

        }
        #endregion


        #region 保存数据--审核
        /// <summary>
        /// The audit form posts the record as two JSON objects. Replacing the closing brace of the
        /// first with a comma and dropping the opening brace of the second joins them, so {"A":1}
        /// and {"B":2} become {"A":1,"B":2}. This works when each part is one flat object with no
        /// braces inside its values. This save leaves AUDITSTATUS and BSSTATUS as the client sent
        /// them.
        /// </summary>
        public ContentResult SaveAuditGoods(string data, string data2)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", ""));
            DBResult result = MsOpCtnApplyDAL.AuditGoods(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        public ContentResult AuditGoodsPass(string data, string data2)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", ""));
            // Approval sets the audit status to 审核通过 and the business status to 适货审核通过. It uses
            // the same AuditGoods call as a plain save, so only these two fields differ.
            model.AUDITSTATUS = "审核通过";
            model.BSSTATUS = "适货审核通过";
            DBResult result = MsOpCtnApplyDAL.AuditGoods(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }

        public ContentResult AuditGoodsBack(string data, string data2)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", ""));
            // Rejection mirrors AuditGoodsPass, setting 驳回提交 and 适货审核驳回 instead.
            model.AUDITSTATUS = "驳回提交";
            model.BSSTATUS = "适货审核驳回";
            DBResult result = MsOpCtnApplyDAL.AuditGoods(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        #endregion

        #region 保存数据
        public ContentResult SaveCost(string data, string data2, string data3, string body)
        {
            // The cost form posts three JSON objects, merged the same way. The middle object loses
            // both of its braces, so {"A":1}, {"B":2} and {"C":3} become {"A":1,"B":2,"C":3}. body
            // is the cost item list.
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            List<OpCtnApplyCostitems> model2 = JsonConvert.Deserialize<List<OpCtnApplyCostitems>>(body);
            String ms = "";
            Boolean b = true;

            string GID = model.GID;

            #region 保存
            if (b)
            {
                ModelObjectDB db = new ModelObjectDB();
                // The header goes through MsOpCtnApplyDAL.SaveCost rather than ModelObjectDB.Save.
                // Cost items are saved only when the header write succeeds, and their result is
                // not reported.
                DBResult result = MsOpCtnApplyDAL.SaveCost(model);
                if (result.Success)
                {
                    MsOpCtnApplyDAL.SaveCtnApplyCostItems(model2, GID, Convert.ToString(Session["USERID"]));  
                }

                JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpCtnApplyDAL.GetData("GID='" + (GID ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(response) };

            }
            else
            {
                JsonResponse response = new JsonResponse { Success = false, Message = ms };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            #endregion
        }
        #endregion

        #region 提交
        /// <summary>
        /// Saves the cost form like SaveCost, but first sets the cost audit stage. Audit true moves
        /// it to 提交审核 with business status 提交成本审核. Audit false sets only COSTAUDITSTATUS to 未提交 and
        /// leaves BSSTATUS as sent.
        /// </summary>
        public ContentResult SubmitCostAudit(string data, string data2, string data3, string body, bool Audit)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            List<OpCtnApplyCostitems> model2 = JsonConvert.Deserialize<List<OpCtnApplyCostitems>>(body);
            String ms = "";
            Boolean b = true;

            string GID = model.GID;
            if (Audit)
            {
                model.COSTAUDITSTATUS = "提交审核";
                model.BSSTATUS = "提交成本审核";
            }
            else
                model.COSTAUDITSTATUS = "未提交";

            #region 保存
            if (b)
            {
                ModelObjectDB db = new ModelObjectDB();
                DBResult result = MsOpCtnApplyDAL.SaveCost(model);
                if (result.Success)
                {
                    MsOpCtnApplyDAL.SaveCtnApplyCostItems(model2, GID, Convert.ToString(Session["USERID"]));    
                }

                // As in Save, the reply holds the record reloaded by its GID after both writes.
                JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpCtnApplyDAL.GetData("GID='" + (GID ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(response) };

            }
            else
            {
                JsonResponse response = new JsonResponse { Success = false, Message = ms };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            #endregion

        }
        #endregion

        #region 撤销
        public ContentResult SubmitCostAuditBack(string bill)
        {
            // Withdraws a submitted cost audit for the given bill and returns the raw DBResult.
            DBResult result = MsOpCtnApplyDAL.SubmitCostAuditBack(bill);

            string j = JsonConvert.Serialize(result);

            return new ContentResult { Content = j };
        }
        #endregion


        #region 保存数据--审核
        public ContentResult SaveAuditCost(string data, string data2, string data3)
        {
            // Uses the three-part merge from SaveCost. The status fields are saved as the client
            // sent them.
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            DBResult result = MsOpCtnApplyDAL.AuditCost(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        public ContentResult AuditCostPass(string data, string data2, string data3)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            // Cost approval also opens the next stage: MNGAUDITSTATUS becomes 提交审核, so the record
            // moves on to the general manager.
            model.COSTAUDITSTATUS = "审核通过";
            model.BSSTATUS = "成本审核通过";
            model.MNGAUDITSTATUS = "提交审核";
            DBResult result = MsOpCtnApplyDAL.AuditCost(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };

        }

        public ContentResult AuditCostBack(string data, string data2, string data3)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            // Cost rejection also resets the manager stage to 未提交, so the manager stage no longer
            // shows as submitted.
            model.COSTAUDITSTATUS = "驳回提交";
            model.BSSTATUS = "成本审核驳回";
            model.MNGAUDITSTATUS = "未提交";
            DBResult result = MsOpCtnApplyDAL.AuditCost(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }

        public ContentResult MNGAuditPass(string data, string data2, string data3)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            // The general-manager decision goes through MNGAudit rather than AuditCost. Approval
            // sets BSSTATUS to 总经理审核通过, the same status that SubmitBackAddCtn later restores.
            model.MNGAUDITSTATUS = "审核通过";
            model.BSSTATUS = "总经理审核通过";
            DBResult result = MsOpCtnApplyDAL.MNGAudit(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        public ContentResult MNGAuditBack(string data, string data2, string data3)
        {
            OpCtnApply model = JsonConvert.Deserialize<OpCtnApply>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            // Rejection sets MNGAUDITSTATUS to 驳回提交; COSTAUDITSTATUS is left as the client sent
            // it.
            model.BSSTATUS = "总经理审核驳回";
            model.MNGAUDITSTATUS = "驳回提交";
            DBResult result = MsOpCtnApplyDAL.MNGAudit(model, Convert.ToString(Session["USERID"]));
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        #endregion

        #region 提交
        public ContentResult SubmitAddCtn(string bill)
        {
            // Marks container assignment as done by passing the status 配箱完成 to the DAL for the
            // given bill.
            DBResult result = MsOpCtnApplyDAL.SubmitAddCtn(bill,"配箱完成");
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };
        }
        #endregion

        #region 撤销
        public ContentResult SubmitBackAddCtn(string bill)
        {
            // The undo reuses SubmitAddCtn with 总经理审核通过, the status MNGAuditPass sets, which puts
            // the bill back at its pre-assignment status.
            DBResult result = MsOpCtnApplyDAL.SubmitAddCtn(bill,"总经理审核通过");
            string j = JsonConvert.Serialize(result);
            return new ContentResult { Content = j };

        }
        #endregion

        #region 获取货物明细数据源
        /// <summary>
        /// 获取货物明细数据源
        /// </summary>
        public ContentResult GetCtnApplySaleItemsList(string condition, string sort)
        {

            // Returns every matching sale item with no paging, so totalCount equals the number of
            // rows in data.
            List<OpCtnApplySaleitems> list = MsOpCtnApplyDAL.GetCtnApplySaleItemsList(SqlCondition.Checked(condition), sort);
            string j = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = list.ToList() });
            return new ContentResult { Content = j };
        }
        #endregion

        #region 获取费用明细数据源
        /// <summary>
        /// 获取费用明细数据源
        /// </summary>
        public ContentResult GetCtnApplyCostItemsList(string condition, string sort)
        {

            List<OpCtnApplyCostitems> list = MsOpCtnApplyDAL.GetCtnApplyCostItemsList(SqlCondition.Checked(condition), sort);
            string j = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = list.ToList() });
            return new ContentResult { Content = j };
        }

        /// <summary>
        /// 费用合计
        /// </summary>
        public ContentResult GetCtnApplyCostSum(string condition, string sort, string printstr = "false")
        {
            // Totals cost item amounts per currency: rows USD 100, USD 50 and CNY 300 give USD 150
            // and CNY 300. With an empty condition, every cost item in the table is summed.
            StringBuilder strSql = new StringBuilder();

            #region Sql语句
            strSql.Append("select CURRENCY,sum(AMOUNT) AMOUNT from op_ctnapplycostitems");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + SqlCondition.Checked(condition));
            }
            strSql.Append(" group by CURRENCY");
            #endregion
            // DatasetSort turns the client's sort description into an ORDER BY list; an empty
            // result adds no ordering.
            string strSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }

            // Only the exact value "true" returns the built SQL text instead of running it. Any
            // other value, including null, runs the query.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse response = new JsonResponse { Success = true, Message = "完成", Data = strSql.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                #region 创建参数数组
                // The whole statement is handed to the stored procedure sMsExesqlQry as its single
                // @sSQL input. The result set is named Result_Set so that RptHelper can find it.
                List<CustomDbParamter> parameterlist = new List<CustomDbParamter>();
                CustomDbParamter pem1 = new CustomDbParamter();
                pem1.ParameterName = "@sSQL";
                pem1.DbType = DbType.String;
                pem1.Direction = ParameterDirection.Input;
                pem1.Value = strSql.ToString();
                parameterlist.Add(pem1);
                #endregion
                var ds = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterlist, "Result_Set");
                // RptHelper formats the Result_Set table as report JSON, called with the arguments
                // 0 and 100.
                var j = RptHelper.GetRptJsonResult(0, 100, ds, "Result_Set", true);
                return new ContentResult { Content = j };
            }

            
        }
        #endregion

        #region 获取集装箱明细数据源
        /// <summary>
        /// 获取集装箱明细数据源
        /// </summary>
        public ContentResult GetCtnApplyCtnItemsList(string condition, string sort)
        {

            // Returns every matching container item without paging.
            List<OpCtnApplyCtnitems> list = MsOpCtnApplyDAL.GetCtnApplyCtnItemsList(SqlCondition.Checked(condition), sort);
            string j = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = list.ToList() });
            return new ContentResult { Content = j };
        }
        #endregion

        #region 保存费用明细
        /// <summary>
        /// Saves cost items for application PID on their own, without touching the header. Only the
        /// success flag and message are returned.
        /// </summary>
        public ContentResult SaveCtnApplyCostItems(string body, string PID)
        {
            List<OpCtnApplyCostitems> model = JsonConvert.Deserialize<List<OpCtnApplyCostitems>>(body);
            DBResult result = MsOpCtnApplyDAL.SaveCtnApplyCostItems(model, PID, Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 保存集装箱明细
        /// <summary>
        /// Saves container items for application PID without touching the header, returning only
        /// the success flag and message.
        /// </summary>
        public ContentResult SaveCtnApplyCtnItems(string body, string PID)
        {
            List<OpCtnApplyCtnitems> model = JsonConvert.Deserialize<List<OpCtnApplyCtnitems>>(body);
            DBResult result = MsOpCtnApplyDAL.SaveCtnApplyCtnItems(model, PID, Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        #endregion

        #region 删除数据
        /// <summary>
        /// Each of the three delete actions takes a JSON array of its item type and passes the
        /// whole list to its DAL method in one call.
        /// </summary>
        public ContentResult DeleteOpCtnApplySaleItems(string data)
        {
            List<OpCtnApplySaleitems> list = JsonConvert.Deserialize<List<OpCtnApplySaleitems>>(data);
            DBResult result = MsOpCtnApplyDAL.DeleteOpCtnApplySaleItems(list);
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 删除数据
        public ContentResult DeleteOpCtnApplyCostItems(string data)
        {
            List<OpCtnApplyCostitems> list = JsonConvert.Deserialize<List<OpCtnApplyCostitems>>(data);
            DBResult result = MsOpCtnApplyDAL.DeleteOpCtnApplyCostItems(list);
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 删除数据
        public ContentResult DeleteOpCtnApplyCtnItems(string data)
        {
            List<OpCtnApplyCtnitems> list = JsonConvert.Deserialize<List<OpCtnApplyCtnitems>>(data);
            DBResult result = MsOpCtnApplyDAL.DeleteOpCtnApplyCtnItems(list);
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 货柜开单
        /// <summary>
        /// Creates one container card for each container item posted in data, all under the
        /// application whose GID is PID. The application header, its sale items and its cost items
        /// are read from the database rather than the request, so they reflect the last save.
        /// </summary>
        public ContentResult CtnCreateBill(string data, string PID)
        {
            // PID is trimmed and its single quotes doubled once, and that value is reused in every
            // SQL condition below; a null PID becomes an empty key.
            string safePID = (PID ?? "").Trim().Replace("'", "''");
            OpCtnApply list = MsOpCtnApplyDAL.GetData("GID='" + safePID + "'", Convert.ToString(Session["USERID"]));
            List<OpCtnApplyCtnitems> list2 = JsonConvert.Deserialize<List<OpCtnApplyCtnitems>>(data);
            List<OpCtnApplySaleitems> list3 = MsOpCtnApplyDAL.GetCtnApplySaleItemsList("LINKGID='" + safePID + "'", null);
            T_ALL_DA thd = new T_ALL_DA();
            // The destination station for all cards comes from the first cost item of this
            // application with PRICETYPE '4', read once before the loop.
            string AGENTROUTENAME = thd.GetStrSQL("CUSTOMERNAME", "select top 1  CUSTOMERNAME from op_ctnapplycostitems where PRICETYPE='4' and LINKGID='" + safePID + "'");
            
            Boolean b = true;
            // If the application is not found or data does not parse to a list, no card is
            // created. The method still reports success, because b stays true.
            if (list != null && list2 != null)
            {
                foreach (OpCtnApplyCtnitems model in list2)
                {
                    OpCtnBsCard modelBill = new OpCtnBsCard();
                    // The new GUID is kept in guid so the sale, fee and cost rows created after
                    // the save can point to this card.
                    string guid = Guid.NewGuid().ToString();
                    modelBill.GID = guid;
                    modelBill.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                    modelBill.OP = list.OP;
                    modelBill.INPUTBYREF = Convert.ToString(Session["SHOWNAME"]);
                    modelBill.INPUTBY = Convert.ToString(Session["USERID"]);
                    modelBill.CTNNO = model.CTNNO;
                    modelBill.CTNPROP = model.CTNPROP;
                    modelBill.GOODSNAME = list.GOODSNAME;
                    modelBill.PREGOODSNAME = list.PREGOODSNAME;
                    modelBill.PORTLOAD = list.PORTLOAD;
                    modelBill.DESTPORT = list.PORTDISCHARGE;
                    modelBill.INPUTTIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    modelBill.CUSTOMERNAME = list.CUSTOMERNAME;
                    modelBill.AGENTNAME = list.AGENTNAME;
                    modelBill.LOADFACTORY = list.FACTORYNAME;
                    modelBill.PRE_CNT_TIME = list.PLANCTNDATE;

                    //根据箱号得到起运港站点
                    string strsql1 = "SELECT TOP 1 VDESTPORT_STATOIN FROM v_top_opctnbscard WHERE CTNNO='" + (model.CTNNO ?? "").Replace("'", "''") + "'  ";
                    // The load-port station is looked up by container number in v_top_opctnbscard,
                    // taking its VDESTPORT_STATOIN. When no row matches, PORTLOAD_STATOIN is left
                    // unset.
                    DataSet dsdata = thd.GetAllSQL(strsql1);
                    if (dsdata != null)
                    {
                        if (dsdata.Tables[0].Rows.Count > 0)
                        {
                            modelBill.PORTLOAD_STATOIN = dsdata.Tables[0].Rows[0]["VDESTPORT_STATOIN"].ToString();
                        }
                    }

                    modelBill.DESTPORT_STATOIN = AGENTROUTENAME;
                    modelBill.APPLYNO = list.BSNO;
                    // Card numbers are built from the application number and the container count.
                    // For example, BSNO A001 with CTNNUM 3 passes the prefix A001-3- to
                    // GetBillBsNo.
                    modelBill.BSNO = MsOpCtnApplyDAL.GetBillBsNo(list.BSNO + "-" + list.CTNNUM + "-");
                    modelBill.DbOperationType = DbOperationType.Add;
                    modelBill.PORTLOAD_FREE_DAYS = list.LOAD_FREE_USECTNE_DAY;
                    modelBill.PORTLOAD_OVER_DAYS_FEE = list.LOAD_OVER_USECTNE_RATE;
                    modelBill.DESTPORT_FREE_DAYS = list.DEST_FREE_USECTNE_DAY;
                    modelBill.DESTPORT_OVER_DAYS_FEE = list.DEST_OVER_USECTNE_RATE;
                    // Empty date strings are turned into null so the cards store null instead of
                    // an empty value. Of these fields, PRE_CNT_TIME is the one copied from the
                    // application's planned date.
                    if (modelBill.ETD == "")
                    {
                        modelBill.ETD = null;
                    }
                    if (modelBill.ETA == "")
                    {
                        modelBill.ETA = null;
                    }
                    if (modelBill.I_ETD == "")
                    {
                        modelBill.I_ETD = null;
                    }
                    if (modelBill.I_ETA == "")
                    {
                        modelBill.I_ETA = null;
                    }
                    if (modelBill.I_ARRIVALDATE == "")
                    {
                        modelBill.I_ARRIVALDATE = null;
                    }
                    if (modelBill.I_DEST_CNT_TIME == "")
                    {
                        modelBill.I_DEST_CNT_TIME = null;
                    }
                    if (modelBill.I_DEST_RTCNT_TIME == "")
                    {
                        modelBill.I_DEST_RTCNT_TIME = null;
                    }
                    if (modelBill.I_PORTLOAD_CNT_TIME == "")
                    {
                        modelBill.I_PORTLOAD_CNT_TIME = null;
                    }
                    if (modelBill.PORTLOAD_CNT_TIME == "")
                    {
                        modelBill.PORTLOAD_CNT_TIME = null;
                    }
                    if (modelBill.ARRIVALDATE == "")
                    {
                        modelBill.ARRIVALDATE = null;
                    }
                    if (modelBill.DEST_CNT_TIME == "")
                    {
                        modelBill.DEST_CNT_TIME = null;
                    }
                    if (modelBill.DEST_RTCNT_TIME == "")
                    {
                        modelBill.DEST_RTCNT_TIME = null;
                    }
                    if (modelBill.PRE_CNT_TIME == "")
                    {
                        modelBill.PRE_CNT_TIME = null;
                    }

                    #region 保存
                    ModelObjectDB db = new ModelObjectDB();
                    // Each card is saved on its own. A failure leaves cards saved earlier in the
                    // loop in place, and the loop goes on with the next container.
                    DBResult result = db.Save(modelBill);
                    if (result.Success)
                    {
                        // After a card is saved, the application's sale items are copied to it and
                        // the container item is updated through its own GID.
                        MsOpCtnApplyDAL.SaveSaleToOpCtnRepair(list3, guid, Convert.ToString(Session["USERID"])); 

                        MsOpCtnApplyDAL.UpOpCtnApplyCtnItems(model.GID, Convert.ToString(Session["USERID"]));

                        // Cost items are reread for every card. Both fee calls take CTNNUM
                        // converted to a 16-bit integer, which throws if the value is not a number
                        // in that range. SaveFeeDR gets the container price and SaveFee the cost
                        // items, both tied to the card through guid.
                        List<OpCtnApplyCostitems> listCostItem = MsOpCtnApplyDAL.GetCtnApplyCostItemsList("LINKGID='" + safePID + "'", null);

                        MsOpCtnApplyDAL.SaveFeeDR(list.CTN_PRICE, guid, Convert.ToString(Session["USERID"]), Convert.ToInt16(list.CTNNUM));
                        MsOpCtnApplyDAL.SaveFee(listCostItem, guid, Convert.ToString(Session["USERID"]), Convert.ToInt16(list.CTNNUM));
                    }
                    else
                        b = false;
                    #endregion
                }
            }

            // One failed card save is enough to report an error, while the cards saved before and
            // after it stay in place.
            if (b)
            {
                JsonResponse response2 = new JsonResponse { Success = true, Message = "生成成功！" };
                return new ContentResult { Content = JsonConvert.Serialize(response2) };
            }
            else
            {
                JsonResponse response2 = new JsonResponse { Success = false, Message = "生成过程中出现错误！" };
                return new ContentResult { Content = JsonConvert.Serialize(response2) };
            }
            

        }

        #endregion
        #endregion
    }

}
