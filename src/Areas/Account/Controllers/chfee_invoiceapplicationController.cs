/*
 * Serves the invoice application screens. View actions return pages, and the JSON actions list,
 * load, save and delete invoice applications and their bill rows, wrapping each DAL result in a
 * success, message and data envelope. Most queries pass session values (USERID, COMPANYID,
 * sometimes SHOWNAME) or the user-code cookie to the DAL, so results are scoped to the current
 * user and company. Paged lists are cut in memory: the whole list is fetched, totalCount is its
 * size, and Skip/Take picks the page. Every action that changes bill rows writes the rows first
 * and, only on success, writes the header or recomputes totals through p_update_Amount with the
 * bill number and GID that Save assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.DAL.Chfee_Invoiceapplication;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.Areas.Account.Models.Chfee_Invoiceapplication;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.Account.Controllers
{
    /// <summary>
    /// Every data action returns a ContentResult whose Content is serialized JSON text, so the
    /// client parses the body itself. No state is kept between requests except what Session and the
    /// request cookie carry.
    /// </summary>
    [JsonRequestBehavior]
    public class Chfee_invoiceapplicationController : Controller
    {

        #region 发票申请主界面显示与编辑

        /// <summary>
        /// 发票申请主界面显示
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // Returns only the page shell; the grid then loads its rows through GetDataList.
            return View();
        }
        /// <summary>
        /// 发票申请编辑界面显示
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            // Returns only the page shell; the record is then fetched through GetData with handle
            // "add" or "edit".
            return View();
        }

        public ActionResult BLEdit()
        {
            // Returns the view only; any data it shows comes from the JSON actions below.
            return View();
        }
        #endregion

        public ActionResult Audit()
        {
            // Returns the audit page shell; its grid is filled by GetAuditDataList.
            return View();
        }


        #region 发票申请数据相关操作
        /// <summary>
        /// 获取发票申请数据集合
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">获取行数</param>
        /// <param name="sort">排序字段及方式</param>
        /// <param name="condition">附加查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // The whole filtered list for this user and company comes back from the DAL, with
            // condition and sort passed through as given, before any paging.
            List<ChInvoiceapplication> dataList = ChinvoiceapplicationDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            // With start=20, limit=10 and 35 matching rows, rows 21 to 30 are sent while
            // totalCount stays 35, so the grid can still count its pages. A start past the end
            // yields an empty page with the true total.
            var result = dataList.Skip(start).Take(limit);

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = result.ToList(),
            });
            return new ContentResult { Content = json };
        }

        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition,string isaudit)
        {

            // Unlike GetDataList, the DAL gets the isaudit flag in place of the user-code cookie,
            // so the audit grid is filtered by audit state rather than by the caller's code.
            List<ChInvoiceapplication> dataList = ChinvoiceapplicationDAL.GetAuditDataList(condition, Convert.ToString(Session["USERID"]), isaudit, Convert.ToString(Session["COMPANYID"]), sort);

            var result = dataList.Skip(start).Take(limit);

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = result.ToList(),
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获得一条发票申请数据
        /// </summary>
        /// <param name="handle">操作方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {

            // Stays null unless an "edit" lookup finds a row, so every other handle ends up with a
            // blank record.
            ChInvoiceapplication chInv = null;

            if (handle == "edit")
            {
                // Only the first match is used. If condition matches several applications the rest
                // are ignored, and if none match the code falls through to a new empty record.
                List<ChInvoiceapplication> dataList = ChinvoiceapplicationDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]));
                if (dataList.Count > 0) chInv = dataList[0];
            }

            if (chInv == null)
            {
                chInv = new ChInvoiceapplication();
            }
            // Only "add" prefills the applicant from the session. An "edit" that found nothing
            // returns a blank record without an applicant.
            if (handle == "add")
            {
                chInv.APPLICANT = Convert.ToString(Session["USERID"]);
                chInv.APPLICANTNAME = Convert.ToString(Session["USERNAME"]);
            }
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = chInv,
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获得账单明细列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序条件</param>
        /// <returns></returns>
        public ContentResult GetDetailList(string condition,string sort)
        {
            // Not paged: totalCount always equals the number of rows in data.
            List<ChInvoiceDetail> dataList = ChinvoiceapplicationDAL.GetDetailList(condition,sort);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
            return new ContentResult { Content = json };
        }


        /// <summary>
        /// 获得账单组成明细列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序条件</param>
        /// <returns></returns>
        public ContentResult GetBillList(string condition, string sort)
        {
            // Returns the individual charges that make up the bills already attached to the
            // invoice; GetBillSum gives their totals.
            List<Chfee_do_detail> dataList = ChinvoiceapplicationDAL.GetBodyList(condition, sort);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
            return new ContentResult { Content = json };
        }


        /// <summary>
        /// 获得添加账单信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序条件</param>
        /// <returns></returns>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition)
        {
            // The DAL also receives the display name from the session. The full result is
            // serialized, so totalCount matches the rows sent.
            List<BillCustDetail> dataList = ChinvoiceapplicationDAL.GetAddBillList(condition,Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
            return new ContentResult { Content = json };
        }



        /// <summary>
        /// 获得添加账单数值
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序条件</param>
        /// <returns></returns>
        public ContentResult GetFeeDetailList(string sort, string condition)
        {
            // The sort argument comes first in this action's signature but is passed second to the
            // DAL, so callers must name the parameters.
            List<ChFeeDetail> dataList = ChinvoiceapplicationDAL.GetFeeDetailList(condition, sort);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
            return new ContentResult { Content = json };
        }


        /// <summary>
        /// 获得账单合计列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetBillSum(string condition)
        {
            // Summary rows for the attached charges, returned without paging; the list may hold
            // one row per grouping the DAL produces.
            List<Chfee_do_Sum> dataList = ChinvoiceapplicationDAL.GetBodySumList(condition);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获得账单费用明细
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序条件</param>
        /// <returns></returns>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetDataList: the total counts every matching charge, while
            // data holds only the requested slice.
            List<BillChfeeDetail> dataList = ChinvoiceapplicationDAL.GetFeeDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort); 
            var result = dataList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = result.ToList(),
            });
            return new ContentResult { Content = json };
        }



        /// <summary>
        /// 获得账单添加界面合计信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAddSum(string condition)
        {
            // Totals for the add-bill screen, computed by the DAL with the same user, name and
            // company scoping as GetFeeDataList.
            List<Chfee_do_Sum> dataList = ChinvoiceapplicationDAL.GetAddSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存发票申请数据
        /// </summary>
        /// <param name="opstatus">操作类型</param>
        /// <param name="data">主表数据</param>
        /// <param name="body">明细数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body)
        {
            //主数据
            ChInvoiceapplication chInv = JsonConvert.Deserialize<ChInvoiceapplication>(data);
            //账单信息数据
            List<ChInvoiceDetail> dataBodyList = JsonConvert.Deserialize<List<ChInvoiceDetail>>(body);

            // A new record gets a fresh GID, the session company and applicant, and the current
            // time before a bill number is drawn. GID is later the key that AddBill, AddDetail and
            // p_update_Amount use together with the number.
            if (opstatus == "add")   //添加
            {
                chInv.GID = System.Guid.NewGuid().ToString();
                chInv.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                chInv.APPLICANT = Convert.ToString(Session["USERID"]);
                chInv.ENTERTIME = DateTime.Now;
                chInv.DbOperationType = DbOperationType.Add;
                //单号
                SysBillNoSet snset = MsSysBillNoSetDAL.GetData("OPLBNAME='发票申请'", Convert.ToString(Session["COMPANYID"]), "");

                // When a numbering rule exists for this document type (non-empty BILLTYPE), the
                // number is built from it using the apply time and entry time as strings.
                // Otherwise a generic generator keyed by a fixed code supplies it.
                if (snset.BILLTYPE != "")
                    chInv.BILLNO = MsSysBillNoSetDAL.GetBillNo(snset, chInv.APPLYTIME.ToString().Trim(), chInv.ENTERTIME.ToString(), "", "");
                else
                    chInv.BILLNO = PubSysDAL.GetBillNo("0306");
            }
            else if (opstatus == "edit")  //编辑
            {
                // ModelUIStatus "E" marks the record as edited for the model layer; GID and BILLNO
                // must already be in the posted data.
                chInv.DbOperationType = DbOperationType.Update;
                chInv.ModelUIStatus = "E";
            }
            else //删除
            {
                // Any opstatus other than "add" or "edit", including null, is treated as a delete.
                chInv.DbOperationType = DbOperationType.Delete;

            }

            // Captured before saving so the response can reload the record by its number whatever
            // the save did.
            string bill = chInv.BILLNO;
            string guid = chInv.GID;

            // The header is written through ModelObjectDB, which takes the add, update or delete
            // from DbOperationType set above.
            ModelObjectDB db = new ModelObjectDB();
            //保存明细（账单）
            DBResult result = ChinvoiceapplicationDAL.SaveInvDetail(chInv.GID,dataBodyList);
            if (result.Success)
            {
                result = db.Save(chInv);
            }

            // Only a failed add needs cleanup; failed edits and deletes change no numbering.
            if (result.Success)
            {
            }
            else if (opstatus == "add")
            {
                // Releases the bill number drawn above so a failed add does not use it up.
                MsSysBillNoSetDAL.DeleteBsNo(chInv.BILLNO,"");
            }

            //返回操作结果消息
            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ChinvoiceapplicationDAL.GetData(" BILLNO='" + (bill ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"])),
            };
            // Data is the record reloaded by bill number, with single quotes doubled inside the
            // literal. After a delete or a failed add the lookup may return nothing.
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

        /// <summary>
        /// 添加账单托单费用
        /// </summary>
        /// <param name="data">收费代码列表</param>
        /// <param name="bill">发票单号</param>
        /// <param name="curr">币种</param>
        /// <returns></returns>
        public ContentResult AddDetail(string bill,string data,string curr,bool islist,string GID,bool custgroup=false)
        {
            //账单托单费用
            List<BillChfeeDetail> dataBodyList = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            // Rows are added to the invoice given by bill and GID, converted by the DAL with curr
            // and the session company.
            ModelObjectDB db = new ModelObjectDB();
            //保存明细（账单）
            DBResult result = ChinvoiceapplicationDAL.AddDetail(bill, dataBodyList, curr, Convert.ToString(Session["COMPANYID"]),islist,GID);
            if (result.Success)
            {
                // Header totals are recomputed only after a successful add. The response reports
                // only the AddDetail outcome, not the recompute.
                ChinvoiceapplicationDAL.p_update_Amount(bill, GID);
            }

            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }


        /// <summary>
        /// 添加账单
        /// </summary>
        /// <param name="billno">发票单号</param>
        /// <param name="billcust">发票客户</param>
        /// <param name="billcurr">发票币种</param>
        /// <param name="feesql">选中条件</param>
        /// <param name="storeCurrExrate">暂存的汇率数据(逗号隔开)</param>
        /// <returns></returns>
        public ContentResult AddBill(string billno,string billcust,string billcurr,string feesql,string storeCurrExrate,bool islist,string GID, bool custgroup = false)
        {

            // Works in two phases. With no stored rates, the exchange rates for the selected fees
            // are looked up first. If there are any, they are returned for the client to confirm
            // and nothing is saved. The client then posts them back in storeCurrExrate, and the
            // save goes ahead.
            List<ChFeeExrate> exrateList = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            bool isCustGroup = custgroup;
            // Example: a first call finds two rate rows and returns them with Success true. The
            // repeat call carries those two rows, skips this block and reaches AddBill. If the
            // lookup finds no rows, saving goes ahead at once with the empty list.
            if (exrateList == null || exrateList.Count == 0)
            {
                exrateList = ChinvoiceapplicationDAL.GetCurrExrateData(billcust, billcurr, feesql,custgroup);
                // Returning here ends the request before anything is written.
                if (exrateList.Count > 0)
                {
                    //返回操作结果消息
                    JsonResponse res = new JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = exrateList.ToList(),
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(res) };
                }
                isCustGroup = custgroup;
            }

            ModelObjectDB db = new ModelObjectDB();
            //保存明细（账单）
            DBResult result = ChinvoiceapplicationDAL.AddBill(billno, billcust, billcurr, feesql, exrateList, Convert.ToString(Session["COMPANYID"]),islist,GID,isCustGroup);
            if (result.Success)
            {
                // Recomputes the invoice totals from the rows just attached; the result is not
                // checked.
                ChinvoiceapplicationDAL.p_update_Amount(billno, GID);
            }

            JsonResponse res1 = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(res1) };
        }
        /// <summary>
        /// Removes the selected composition rows, then recomputes totals for the invoice given by
        /// billno and GID.
        /// </summary>
        public ContentResult DelBill(string data,string billno,string GID)
        {

            // The rows come from the client and are handed to the DAL as they are.
            List<Chfee_do_detail> delList = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            DBResult result = ChinvoiceapplicationDAL.DelFeeDo(delList);

            if (result.Success)
            {
                ChinvoiceapplicationDAL.p_update_Amount(billno, GID);
            }
                  
            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // Deletes in order: all composition rows of the bill, then the header, then the bill
            // number. If removing the rows fails, the header and number are left in place.
            ChInvoiceapplication chInv = JsonConvert.Deserialize<ChInvoiceapplication>(data);
            // The bill number is quoted with single quotes doubled, and a null number becomes an
            // empty literal.
            List<Chfee_do_detail> delList = ChinvoiceapplicationDAL.GetBodyList("BILLNO='" + (chInv.BILLNO ?? "").Replace("'", "''") + "'",null);
            DBResult result = ChinvoiceapplicationDAL.DelFeeDo(delList);
            if (result.Success)
            {
                ModelObjectDB db = new ModelObjectDB();
                // The response carries the outcome of DelFeeDo only, not of this header delete.
                db.Delete(chInv);

                // Returns the number to the numbering rule once the header is gone.
                MsSysBillNoSetDAL.DeleteBsNo(chInv.BILLNO, "");
            }
      
            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }



        /// <summary>
        /// Removes whole bills from the invoice, where DelBill removes single charges, then
        /// recomputes the same totals.
        /// </summary>
        public ContentResult DelInvDetail(string billno,string body,string GID)
        {
            //账单数据
            List<ChInvoiceDetail> dataBodyList = JsonConvert.Deserialize<List<ChInvoiceDetail>>(body);
            DBResult result = ChinvoiceapplicationDAL.DelInvDetail( dataBodyList);

            if (result.Success)
            {
                // Runs only when the rows were removed, so totals always reflect a completed
                // delete.
                ChinvoiceapplicationDAL.p_update_Amount(billno, GID);
            }

            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        #endregion


        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="bill">发票单号</param>
        /// <returns></returns>
        public ContentResult SubmitAudit(string bill)
        {
            // The fixed key "InvAudit" selects the audit flow, and the caller's user id is
            // recorded as submitter. The DBResult is serialized directly, so its field names reach
            // the client rather than the JsonResponse envelope.
            DBResult result = ChinvoiceapplicationDAL.SubmitAudit("InvAudit", Convert.ToString(Session["USERID"]), bill);
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 审核批准
        /// </summary>
        /// <param name="bill">发票单号</param>
        /// <returns></returns>
        public ContentResult SubmitAuditBack(string bill)
        {
            // Same flow key and user as SubmitAudit; the DAL performs the reverse step for the
            // given bill.
            DBResult result = ChinvoiceapplicationDAL.SubmitAuditBack("InvAudit", Convert.ToString(Session["USERID"]), bill);
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }

        public ContentResult SubmitAuditList(string bills)
        {
            // bills is one string passed untouched, so its separator format is whatever the DAL
            // parses.
            DBResult result = ChinvoiceapplicationDAL.SubmitAuditList("InvAudit", Convert.ToString(Session["USERID"]), bills);
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }

        public ContentResult SubmitAuditBackList(string bills)
        {
            // The list form of SubmitAuditBack, with the same string handling as SubmitAuditList.
            DBResult result = ChinvoiceapplicationDAL.SubmitAuditBackList("InvAudit", Convert.ToString(Session["USERID"]), bills);
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }

        #region 列表审核
        /// <summary>
        /// 状态审核
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public ContentResult AuditList(string data)
        {
            //数据
            List<ChInvoiceapplication> dataList = JsonConvert.Deserialize<List<ChInvoiceapplication>>(data);
            // Takes full application records from the grid rather than bill numbers and applies
            // the audit for the current user. Only success and message are returned.
            DBResult result = ChinvoiceapplicationDAL.AuditList(dataList, Convert.ToString(Session["USERID"]));

            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 审核批准
        /// </summary>
        public ContentResult AuditBackList(string data)
        {
            //数据
            List<ChInvoiceapplication> dataList = JsonConvert.Deserialize<List<ChInvoiceapplication>>(data);
            // Mirror of AuditList for the reverse step, with the same records and user id; no data
            // is echoed back.
            DBResult result = ChinvoiceapplicationDAL.AuditBackList(dataList, Convert.ToString(Session["USERID"]));

            JsonResponse res = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        #endregion


    }
}
