/*
 * Serves the invoice write-off (发票核销), posting-application (入账申请) and payment-application screens.
 * The view actions only return pages, and the pages then call the data actions. The data actions
 * read USERID, SHOWNAME and COMPANYID from the session, pass them with the client's condition and
 * sort strings to ChinvoicehexiaoDAL, and return JSON in a ContentResult. Writes follow one
 * pattern: deserialize the posted JSON, pick DbOperationType from opstatus, save through
 * ModelObjectDB, then recalculate totals with p_update_Amount or p_update_BalAmount on success, or
 * release a newly drawn bill number with DeleteBsNo when an add fails. A header must be saved, so
 * that its BILLNO exists, before detail rows are attached under that number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;  
using HcUtility.Comm;   
using HcUtility.Core;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.DAL.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.Chfee_Payapplication;
using CalbeRo.Areas.CommMng.DAL;
namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class Chfee_InvoicehexiaoController : Controller
    {
        //发票核销界面
        public ActionResult Index() 
        {
            // Returns the view with no model. Each page loads its own data through the
            // ContentResult actions further down.
            return View();
        }
        //发票核销编辑界面
        public ActionResult Edit()
        {
            return View();
        }
        //发票核销审核界面
        public ActionResult Audit()
        {
            return View();
        }
        //入账申请界面
        public ActionResult BalIndex()
        {
            return View();
        }
        //入账申请编辑界面
        public ActionResult BalEdit()
        {
            return View();
        }
        //付款申请编辑界面
        public ActionResult PayEdit()
        {
            return View();
        }

        #region 发票核销 
        /// <summary>
        /// 获取核销列表信息
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Loads every matching row for the session's user, name and company, then pages the
            // list in memory. For example, with 57 rows, start=20 and limit=10, rows 21 to 30 are
            // returned and totalCount is 57.
            List<ChInvoicehexiao> list = ChinvoicehexiaoDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Skip and Take do not throw when start is past the end. They return a shorter or
            // empty page, and the grid still receives the full count.
            var data = list.Skip(start).Take(limit);
            // totalCount is the size of the whole filtered list, not the page, so the client pager
            // can work out the number of pages.
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = data.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 获取核销审核信息
        /// </summary>
        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition, string isaudit)
        {
            // Uses the same in-memory paging as GetDataList. isaudit is passed to the DAL to
            // choose which audit state to list.
            List<ChInvoicehexiao> list = ChinvoicehexiaoDAL.GetAuditDataList(condition, Convert.ToString(Session["USERID"]), isaudit, Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var data = list.Skip(start).Take(limit);
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = data.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 获取核销数据
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            //发票核销数据
            ChInvoicehexiao Infolist = null;
            // Only "edit" reads the database. It uses the same query as the list, without a sort,
            // and takes the first row that matches the condition.
            if (handle == "edit")
            {
                List<ChInvoicehexiao> list = ChinvoicehexiaoDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
                if (list.Count > 0) 
                {
                    // Only the first match is used, so the condition is expected to single out one
                    // write-off record.
                    Infolist = list[0];   
                }
            }
            // If no row matched, or handle is not "edit", an empty model is returned. This way
            // Data is never null for the form.
            if (Infolist == null)
            {
                Infolist = new ChInvoicehexiao();
            } 
            // Only "add" pre-fills the operator. An "edit" that matched nothing returns an empty
            // model with OP unset.
            if (handle == "add")
            {//新增
                Infolist.OP = Convert.ToString(Session["SHOWNAME"]);
            }
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",                
                Data = Infolist
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 获取核销应付信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillList(string condition, string sort)
        {
            // Not paged, so totalCount always equals the number of rows returned. The sort string
            // goes straight to the DAL.
            List<CalbeRo.Areas.Account.Models.Chfee_do_detail.Chfee_do_detail> list = ChinvoicehexiaoDAL.GetBodyList(condition, sort);
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = list.ToList()
            });
            return new ContentResult { Content = sContent };
        }

        /// <summary>
        /// Returns the summary rows for the same kind of condition that GetBillList uses. There is
        /// no paging and no sort.
        /// </summary>
        public ContentResult GetBillSum(string condition)
        {
            List<CalbeRo.Areas.Account.Models.Chfee_do_Sum.Chfee_do_Sum> list = ChinvoicehexiaoDAL.GetBodySumList(condition);
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = list.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        ///  获取对冲数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <param name="duicondition"></param>
        /// <param name="isdebit"></param>
        /// <returns></returns>
        public ContentResult GetBLListData(int start, int limit, string sort, string condition, string duicondition, string isdebit)
        {
           // Pages in memory like GetDataList. isdebit and the session values go to GetFeeDataList
           // along with the condition and sort.
           var list = ChinvoicehexiaoDAL.GetFeeDataList( condition,isdebit, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
           var data = list.Skip(start).Take(limit);
           string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = data.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 获取费用数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeDetailList(string condition)
        {
            // Returns every fee-detail row that matches the condition, with no paging and no
            // session filter.
            List<CalbeRo.Areas.Account.Models.ChfeeDetail.ChFeeDetail> list = ChinvoicehexiaoDAL.GetFeeDetailList(condition);
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = list.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            // The whole header comes from the posted JSON. Only OP, OPDATE, BILLNO and the
            // operation flags are overwritten here.
            ChInvoicehexiao info = JsonConvert.Deserialize<ChInvoicehexiao>(data);
            if (opstatus == "add")
            {
                info.OP = Convert.ToString(Session["SHOWNAME"]);
                // OPDATE is stored as a "yyyy-MM-dd" string and is also passed to the bill-number
                // generator below.
                info.OPDATE = DateTime.Now.ToString("yyyy-MM-dd");
                //单号
                SysBillNoSet sys = MsSysBillNoSetDAL.GetData("OPLBNAME='发票核销'", Convert.ToString(Session["COMPANYID"]), "");
                // Looks up the company's numbering rule for 发票核销. When it has a BILLTYPE, the
                // number is built from INVDATE and OPDATE. Otherwise PubSysDAL.GetBillNo is called
                // with the fixed code "0302".
                if (sys.BILLTYPE != "")
                {
                    info.BILLNO = MsSysBillNoSetDAL.GetBillNo(sys, info.INVDATE.ToString().Trim(), info.OPDATE.ToString(), "", "");
                }
                else
                {
                    info.BILLNO = PubSysDAL.GetBillNo("0302");//原单号                        
                }
                // Marks the model for insert, so ModelObjectDB.Save adds a new row rather than
                // updating.
                info.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // Edit marks the model for update and sets ModelUIStatus to "E".
                info.DbOperationType = DbOperationType.Edit;
                info.ModelUIStatus = "E";
            }
            else
            {
                // Any other opstatus, including null or a misspelled value, is treated as a
                // delete.
                info.DbOperationType = DbOperationType.Del;
            }
            // Keeps the bill number so the saved record can be read back for the response.
            string bill = info.BILLNO;
            ModelObjectDB m = new ModelObjectDB();
            // On success with a nonzero TAXRATE, that rate is pushed into the fee rows under this
            // BILLNO. A zero rate leaves those fees as they are. When an add fails, the number
            // drawn above is released with DeleteBsNo so it is not used up. A failed edit or
            // delete releases nothing.
            DBResult res = m.Save(info);  //保存
            //保存成功后的操作
            if (res.Success) {
                //更新费用表中的税
                if (info.TAXRATE != 0) {
                     ChinvoicehexiaoDAL.updateFeeTax(info.BILLNO, info.TAXRATE);
                }
            } else if (opstatus == "add") {
                //保存不成功 回滚单号
                MsSysBillNoSetDAL.DeleteBsNo(info.BILLNO, "");
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message, Data = ChinvoicehexiaoDAL.GetData(" BILLNO='" + (bill ?? "").Replace("'", "''") + "'") };
            // The response's Data is the record read back by BILLNO. Single quotes are doubled so
            // they stay inside the SQL literal, and a null number becomes an empty string.
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }
        /// <summary>
        /// 新增核销明细
        /// </summary>
        public ContentResult AddDetail(string bill, string data, string curr, string mblno)
        {
            //核销明细
            List<CalbeRo.Areas.Account.Models.ChfeeDetail.ChFeeDetail> chfee_detail_list = JsonConvert.Deserialize<List<CalbeRo.Areas.Account.Models.ChfeeDetail.ChFeeDetail>>(data);
            ModelObjectDB m = new ModelObjectDB();
            // Adds the posted fee rows under bill, with the given currency, mblno and the session
            // company. When that succeeds, p_update_Amount recalculates the bill's amounts so the
            // header totals match its details.
            DBResult res = ChinvoicehexiaoDAL.AddDetail(bill, chfee_detail_list,curr, mblno, Convert.ToString(Session["COMPANYID"]));
            //保存成功后的操作
            if (res.Success)
            {
                //更新费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                ChinvoicehexiaoDAL.p_update_Amount(bill);
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            // Returns only Success and Message, so the client has to reload the detail and header
            // to see the new amounts.
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }

        /// <summary>
        /// 新增应付核销
        /// </summary>
        public ContentResult AddBill(string billno, string billcust,string billcurr,string feesql,string storeCurrExrate) 
        {
            // Works as a two-call handshake. When storeCurrExrate is empty, the exchange rates
            // needed for these fees are looked up. If any come back, they are returned and nothing
            // is saved. The client then calls again with those rates in storeCurrExrate, and that
            // call performs the add.
            List<ChFeeExrate> chfeeExrateList = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            // A null list and an empty list both count as "no rates supplied yet".
            if (chfeeExrateList == null || chfeeExrateList.Count == 0) {
                chfeeExrateList = ChinvoicehexiaoDAL.GetCurrExrateData(billno, billcust, billcurr, feesql);
                // When the lookup finds no rates are needed, the add goes ahead at once with the
                // empty list, and p_update_Amount runs if it succeeds.
                if (chfeeExrateList.Count == 0)
                {                
                    ModelObjectDB m = new ModelObjectDB();
                    DBResult res = ChinvoicehexiaoDAL.AddBill(billno, billcust, billcurr, feesql, chfeeExrateList, Convert.ToString(Session["COMPANYID"]));
                    //保存成功后的操作
                    if (res.Success)
                    {
                        //更新费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                        ChinvoicehexiaoDAL.p_update_Amount(billno);
                    }
                    //返回结果集
                    JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
                    return new ContentResult { Content = JsonConvert.Serialize(Json) };
                }
                else {
                    // This reply also has Success set to true, but nothing was written. The client
                    // can tell it apart from a completed add because Data holds the rate rows.
                    JsonResponse Json = new JsonResponse { Success = true, Message = "查询成功", Data = chfeeExrateList.ToList() };
                    return new ContentResult { Content = JsonConvert.Serialize(Json) };
                }
            } else {
                ModelObjectDB m = new ModelObjectDB();
                // Second call of the handshake: the client's rates are passed as they are to
                // AddBill, and totals are recalculated on success.
                DBResult res = ChinvoicehexiaoDAL.AddBill(billno, billcust, billcurr, feesql, chfeeExrateList, Convert.ToString(Session["COMPANYID"]));
                //保存成功后的操作
                if (res.Success)
                {
                    //更新费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                    ChinvoicehexiaoDAL.p_update_Amount(billno);
                }
                //返回结果集
                JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
                return new ContentResult { Content = JsonConvert.Serialize(Json) };
            }            
        }

        /// <summary>
        /// 删除账单
        /// </summary>
        public ContentResult DelBill(string data, string billno)
        {
            // Deletes exactly the rows the client sent. billno is used only for the recalculation
            // afterwards, so it must be the bill those rows belong to.
            List<CalbeRo.Areas.Account.Models.Chfee_do_detail.Chfee_do_detail> list = JsonConvert.Deserialize<List<CalbeRo.Areas.Account.Models.Chfee_do_detail.Chfee_do_detail>>(data);
            DBResult res = ChinvoicehexiaoDAL.DelFeeDo(list);
            //保存成功后的操作
            if (res.Success)
            {
                //更新费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                ChinvoicehexiaoDAL.p_update_Amount(billno);
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }
        /// <summary>
        /// 删除核销发票
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // The detail rows to remove are read from the database by BILLNO, not taken from the
            // client. This makes sure every row under the bill is deleted before the header.
            ChInvoicehexiao info = JsonConvert.Deserialize<ChInvoicehexiao>(data);
            List<CalbeRo.Areas.Account.Models.Chfee_do_detail.Chfee_do_detail> list = ChinvoicehexiaoDAL.GetBodyList("BILLNO='" + (info.BILLNO ?? "").Replace("'", "''") + "'",null);
            DBResult res = ChinvoicehexiaoDAL.DelFeeDo(list);
            // The header is deleted and its number released only after all details were removed.
            // The response's Success and Message come from the detail deletion.
            if (res.Success)
            {
                //删除主表
                ModelObjectDB m = new ModelObjectDB();
                m.Delete(info);
                //回滚单号
                MsSysBillNoSetDAL.DeleteBsNo(info.BILLNO, "");
            } 
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }
        /// <summary>
        /// 提交
        /// </summary>
        public ContentResult SubmitAudit(string bill)
        {
            // Sends one bill into the "PayInvAudit" workflow as the session user. The DBResult is
            // serialized directly, so the reply has DBResult's field names, not JsonResponse's.
            DBResult res = ChinvoicehexiaoDAL.SubmitAudit("PayInvAudit", Convert.ToString(Session["USERID"]), bill);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }

        /// <summary>
        /// 反提交
        /// </summary>
        public ContentResult SubmitAuditBack(string bill)
        {
            // Undoes SubmitAudit for one bill in the same "PayInvAudit" workflow.
            DBResult res = ChinvoicehexiaoDAL.SubmitAuditBack("PayInvAudit", Convert.ToString(Session["USERID"]), bill);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 批量提交
        /// </summary>
        public ContentResult SubmitAuditList(string bills)
        {
            // bills is passed to the DAL as a single string. Its format is whatever
            // SubmitAuditList parses.
            DBResult res = ChinvoicehexiaoDAL.SubmitAuditList("PayInvAudit", Convert.ToString(Session["USERID"]), bills);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 批量反提交
        /// </summary>
        public ContentResult SubmitAuditBackList(string bills)
        {
            // Batch version of SubmitAuditBack, with bills passed as one string just as in
            // SubmitAuditList.
            DBResult res = ChinvoicehexiaoDAL.SubmitAuditBackList("PayInvAudit", Convert.ToString(Session["USERID"]), bills);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 批量审核
        /// </summary>
        public ContentResult AuditList(string data)
        {
            // Unlike the submit actions, auditing receives full header objects, and the session
            // user id is passed to the DAL along with them.
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            DBResult res = ChinvoicehexiaoDAL.AuditList(list, Convert.ToString(Session["USERID"]));
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }

        /// <summary>
        /// 批量反审核
        /// </summary>
        public ContentResult AuditBackList(string data)
        {
            // Reverses AuditList for the posted headers as the session user.
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            DBResult res = ChinvoicehexiaoDAL.AuditBackList(list, Convert.ToString(Session["USERID"]));
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }
        #endregion
        #region 入账申请
        /// <summary>
        /// 获取入账申请列表
        /// </summary>
        public ContentResult GetBalPayList(int start, int limit, string sort, string condition)
        {
            // Pages posting applications in memory, the same way GetDataList pages write-off
            // records.
            List<ChBalapplication> list = ChinvoicehexiaoDAL.GetBalPayList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var data = list.Skip(start).Take(limit);
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = data.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 获取入账申请信息
        /// </summary>
        public ContentResult GetBalData(string handle, string condition)
        {
            //入账申请
            ChBalapplication Infolist = null;
            // Same load-first-match rule as GetData, using the posting-application list query.
            if (handle == "edit")
            {
                List<ChBalapplication> list = ChinvoicehexiaoDAL.GetBalPayList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
                if (list.Count > 0)
                {
                    Infolist = list[0];
                }
            }
            // Unlike GetData, the applicant id and name are pre-filled whenever no record was
            // found, including an "edit" that matched nothing.
            if (Infolist == null)
            {
                Infolist = new ChBalapplication();
                Infolist.APPLICANT = Convert.ToString(Session["USERID"]);
                Infolist.APPLICANTNAME = Convert.ToString(Session["SHOWNAME"]);
            }
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Data = Infolist
            });
            return new ContentResult { Content = sContent };
        }
        
        /// <summary>
        /// 保存入账申请信息
        /// </summary>
        public ContentResult SaveBal(string opstatus, string data)
        {
            // The application header is taken from the posted JSON. Identity, company, applicant
            // and times are set here only for a new record.
            ChBalapplication info = JsonConvert.Deserialize<ChBalapplication>(data);
            if (opstatus == "add")
            {
                // A new GID is generated on every add, so a GID posted by the client is ignored.
                info.GID = System.Guid.NewGuid().ToString();
                info.COMPANYID = Convert.ToString(Session["COMPANYID"]);                
                info.APPLICANT = Convert.ToString(Session["USERID"]);
                info.APPLYTIME = DateTime.Now.ToString("yyyy-MM-dd");
                // APPLYTIME is a date string, while ENTERTIME keeps the full DateTime of the save.
                info.ENTERTIME = DateTime.Now;
                //单号
                SysBillNoSet sys = MsSysBillNoSetDAL.GetData("OPLBNAME='入账申请'", Convert.ToString(Session["COMPANYID"]), "");
                // Both date arguments to the generator are APPLYTIME. If the rule has no BILLTYPE,
                // no number is assigned here and BILLNO keeps the posted value.
                if (sys.BILLTYPE != "")
                {
                    info.BILLNO = MsSysBillNoSetDAL.GetBillNo(sys, info.APPLYTIME.ToString().Trim(), info.APPLYTIME.ToString(), "", "");
                }
                info.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                info.DbOperationType = DbOperationType.Edit;
                info.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit" deletes the record.
                info.DbOperationType = DbOperationType.Del;
            }
            string bill = info.BILLNO;
            ModelObjectDB m = new ModelObjectDB();
            DBResult res = m.Save(info);  //保存
            // Only a failed add releases the bill number, because only an add drew one.
            if (!res.Success && opstatus == "add")
            {
                //保存不成功 回滚单号
                MsSysBillNoSetDAL.DeleteBsNo(info.BILLNO, "");
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message, Data = ChinvoicehexiaoDAL.GetBalPayData(" BILLNO='" + (bill ?? "").Replace("'", "''") + "'") };
            // Reads the saved application back by BILLNO, with quotes escaped, so the form shows
            // what was stored.
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }

        /// <summary>
        /// 删除入账主表及明细表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteBal(string data)
        {
            ChBalapplication info = JsonConvert.Deserialize<ChBalapplication>(data);
            // The detail rows under the bill are removed first. The header is deleted and its
            // number released only if that succeeds.
            DBResult res = ChinvoicehexiaoDAL.DeleteBalDetail(info.BILLNO);
            if (res.Success)
            {
                //删除主表
                ModelObjectDB m = new ModelObjectDB();
                m.Delete(info);
                //回滚单号
                MsSysBillNoSetDAL.DeleteBsNo(info.BILLNO, "");
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }

        /// <summary>
        /// 删除入账单账单
        /// </summary>
        public ContentResult DelBalBill(string data, string billno)
        {
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            // Removes rows by passing them to AddBalList with an empty bill number instead of a
            // target bill. billno is used only to recalculate that bill's totals afterwards.
            DBResult res = ChinvoicehexiaoDAL.AddBalList(list,"");
            //保存成功后的操作
            if (res.Success)
            {
                //更新入账费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                ChinvoicehexiaoDAL.p_update_BalAmount(billno);
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }

        /// <summary>
        /// 新增入账单账单
        /// </summary>
        public ContentResult AddBalList(string data,string billno)
        {
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            // Attaches the posted write-off records to billno, then recalculates that
            // application's amounts with p_update_BalAmount.
            DBResult res = ChinvoicehexiaoDAL.AddBalList(list,billno);
            //保存成功后的操作
            if (res.Success)
            {
                //更新入账费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                ChinvoicehexiaoDAL.p_update_BalAmount(billno);
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }
        /// <summary>
        ///新增入账申请
        /// </summary>
        public ContentResult CreateBal(string data)
        {
            ChBalapplication info = new ChBalapplication();
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            string customername="";
            // customername ends up as the last record's CUSTOMERNAME. For records for A, B and B
            // it is B, and for an empty list it stays "".
            foreach (var item in list)
            {
                customername = item.CUSTOMERNAME;
            }
            info.GID = System.Guid.NewGuid().ToString();
            info.COMPANYID = Convert.ToString(Session["COMPANYID"]);
            info.APPLICANT = Convert.ToString(Session["USERID"]);
            info.APPLYTIME = DateTime.Now.ToString("yyyy-MM-dd");
            info.ENTERTIME = DateTime.Now;
            info.CUSTOMERNAME = customername;
            //单号
            SysBillNoSet sys = MsSysBillNoSetDAL.GetData("OPLBNAME='入账申请'", Convert.ToString(Session["COMPANYID"]), "");
            if (sys.BILLTYPE != "")
            {
                // The number is drawn the same way as in SaveBal's add branch. If the rule has no
                // BILLTYPE, BILLNO stays unset.
                info.BILLNO = MsSysBillNoSetDAL.GetBillNo(sys, info.APPLYTIME.ToString().Trim(), info.APPLYTIME.ToString(), "", "");
            }
            info.DbOperationType = DbOperationType.Add;            
            string bill = info.BILLNO;
            ModelObjectDB m = new ModelObjectDB();
            // The header is saved first so the details can be attached under its number. If the
            // header save fails, the number is released. If attaching the details fails, the
            // header is kept and res carries the detail error.
            DBResult res = m.Save(info);  //保存
            //保存成功后的操作
            if (res.Success)
            {
                //新增明细表
                res = ChinvoicehexiaoDAL.AddBalList(list, bill);
                if (res.Success)
                {
                    //更新入账费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                    ChinvoicehexiaoDAL.p_update_BalAmount(bill);
                }               
            }
            else
            {
                //保存不成功 回滚单号
                MsSysBillNoSetDAL.DeleteBsNo(info.BILLNO, "");
            }
            //返回结果集
            JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message, Data = ChinvoicehexiaoDAL.GetBalPayData(" BILLNO='" + bill + "'") };
            // Reads back the application by its number so the client receives the saved header.
            return new ContentResult { Content = JsonConvert.Serialize(Json) };
        }

        /// <summary>
        /// 入账
        /// </summary>
        public ContentResult LockBalList(string bills)
        {
            // LockBalList with true posts the listed applications. The same DAL call with false
            // reverses the posting.
            DBResult res = ChinvoicehexiaoDAL.LockBalList(bills,true);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// 反入账
        /// </summary>
        public ContentResult UnLockBalList(string bills)
        {
            // Reverses LockBalList for the listed applications by passing false.
            DBResult res = ChinvoicehexiaoDAL.LockBalList(bills,false);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }
        #endregion
        #region 付款申请
        public ContentResult GetPayListData(string condition,string sort)
        {
            // Returns the whole filtered list of payment applications for the session user and
            // company, with no paging.
            List<ChPayapplication> list = ChinvoicehexiaoDAL.GetPayListData(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string sContent = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = list.Count,
                Data = list.ToList()
            });
            return new ContentResult { Content = sContent };
        }
        /// <summary>
        /// Uses the same two-call rate handshake as AddBill. Here the rates are looked up from the
        /// selected applications against billcurr, and any rates found are returned unsaved. Once
        /// the add succeeds, p_update_Amount recalculates billno just as it does for write-off
        /// bills.
        /// </summary>
        public ContentResult AddPayBill(string billno, string paylist, string billcurr,string storeCurrExrate) 
        {
            //取出已经查询好的本币汇率
            List<ChFeeExrate> chfeeExrateList = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            //取出已经选择的列表
            List<ChPayapplication> chPayapplicationsList = JsonConvert.Deserialize<List<ChPayapplication>>(paylist);
            if (chfeeExrateList == null || chfeeExrateList.Count == 0)
            {
               chfeeExrateList = ChinvoicehexiaoDAL.GetAppCurrExrateData(chPayapplicationsList, billcurr);
               if (chfeeExrateList.Count == 0)
               {
                   ModelObjectDB m = new ModelObjectDB();
                   DBResult res = ChinvoicehexiaoDAL.AddPayBill(billno, chPayapplicationsList, billcurr, chfeeExrateList, Convert.ToString(Session["COMPANYID"]));
                   //保存成功后的操作
                   if (res.Success)
                   {
                       //更新费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                       ChinvoicehexiaoDAL.p_update_Amount(billno);
                   }
                   //返回结果集
                   JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
                   return new ContentResult { Content = JsonConvert.Serialize(Json) };
               } else {
                   JsonResponse Json = new JsonResponse { Success = true, Message = "查询成功", Data = chfeeExrateList.ToList() };
                   return new ContentResult { Content = JsonConvert.Serialize(Json) };
               }
            }
            else {
                ModelObjectDB m = new ModelObjectDB();
                DBResult res = ChinvoicehexiaoDAL.AddPayBill(billno, chPayapplicationsList, billcurr, chfeeExrateList, Convert.ToString(Session["COMPANYID"]));
                //保存成功后的操作
                if (res.Success)
                {
                    //更新费用金额 更新账单表(核销发票做应付核销时是MsOpBill表)
                    ChinvoicehexiaoDAL.p_update_Amount(billno);
                }
                //返回结果集
                JsonResponse Json = new JsonResponse { Success = res.Success, Message = res.Message };
                return new ContentResult { Content = JsonConvert.Serialize(Json) };
            }
        }
        /// <summary>
        /// Passes bills and type straight to UpdateApp. What each type value does is decided in the
        /// DAL.
        /// </summary>
        public ContentResult UpdateApp(string bills, string type)
        {
            DBResult res = ChinvoicehexiaoDAL.UpdateApp(bills, type);
            string sContent = JsonConvert.Serialize(res);
            return new ContentResult { Content = sContent };
        }
        #endregion
    }
}
