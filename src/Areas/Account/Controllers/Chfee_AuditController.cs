/*
 * Serves the fee-audit screens. Each action reads the caller's USERID, SHOWNAME, COMPANYID or
 * DEPTGID from session and passes them to Chfee_AuditDAL along with the request values. Those
 * values are often a JSON string turned into MsChFee or MsOpBill lists. The action then returns
 * the outcome as raw JSON content. Query actions wrap rows in a success/message/totalCount/data
 * envelope, while command actions serialize the DAL's DBResult as it comes back. The AuditAutoLock
 * system parameter is read on each request, and only the value "1" lets UpLock lock a bill after
 * auditing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using CalbeRo.TruckMng.Helper;
using CalbeRo.MvcShipping.DAL.Chfee_AuditDAL;
using CalbeRo.Areas.Account.Models.MsOpBill;
using CalbeRo.MvcShipping.Models.MsChFee;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;

namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class Chfee_AuditController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult PiLiangSubmit()
        {
            return View();
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(string bsno, int type, string optype, string isAll, string condition = "")
        {
            // Returns every matching fee with no paging, so totalCount always equals the length of
            // data; type, optype, isAll and condition are handed to the DAL untouched.
            List<MsChFee> list = Chfee_AuditDAL.GetDataList(bsno, type, optype, isAll, condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list.ToList()
            });

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        public ContentResult GetBLListData(int start, int limit, string sort, string condition)
        {
            //取所有满足条件的记录
            List<MsOpBill> list = Chfee_AuditDAL.GetBillDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, false);
            // Paging happens in memory after the full list is loaded. With 35 matches, start=20
            // and limit=10 return rows 21 to 30. A start past the end returns an empty data array,
            // but totalCount stays 35 in both cases.
            var result = list.Skip(start).Take(limit);


            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = result.ToList()
            });
            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        public ContentResult GetBLData(string condition)
        {
            MsOpBill item = null;
            // Unlike the list actions, this passes the user code from the request cookie instead
            // of the SHOWNAME session value, and uses the overload without sort and flag
            // arguments.
            List<MsOpBill> list = Chfee_AuditDAL.GetBillDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]));
            if (list.Count > 0)
                item = list[0];
            // When nothing matches, a blank MsOpBill is sent, so the client always receives an
            // object. It arrives under the key msg rather than data.
            if (item == null)
            {
                item = new MsOpBill();
            }

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                msg = item
            });
            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        public ContentResult Audit(string optype, string bill)
        {
            // bill reaches the DAL as the raw request string, and the DBResult is serialized as-is
            // rather than wrapped in the list envelope.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.Audit(optype, Convert.ToString(Session["USERID"]), bill);

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 审批退回
        /// </summary>
        /// <returns></returns>
        public ContentResult AuditBack(string optype, string bill, string reasean)
        {
            // bill must be a JSON array of MsChFee; the return reason travels with the whole list
            // in one DAL call.
            List<MsChFee> list = JsonConvert.Deserialize<List<MsChFee>>(bill);
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.AuditBack(optype, Convert.ToString(Session["USERID"]), list, reasean);

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 提交当选和批量提交
        /// </summary>
        /// <returns></returns>
        public ContentResult SubmitAudit(string GidStr, string optype)
        {
            // GidStr is passed through unparsed, so its format is whatever
            // Chfee_AuditDAL.SubmitAudit expects.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.SubmitAudit(optype, Convert.ToString(Session["USERID"]), GidStr);

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        public ContentResult SubmitAuditNew(string feebody, string optype)
        {
            // feebody must be a JSON array of MsChFee.
            List<MsChFee> list = JsonConvert.Deserialize<List<MsChFee>>(feebody);
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.SubmitAuditNew(optype, Convert.ToString(Session["USERID"]), list, false);
            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }


        public ContentResult SubmitAuditBL(string feebody, string optype)
        {
            List<MsChFee> list = JsonConvert.Deserialize<List<MsChFee>>(feebody);
            // Identical to SubmitAuditNew except for the final argument true, which is the only
            // thing that tells the DAL this submission comes from the bill-level screen.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.SubmitAuditNew(optype, Convert.ToString(Session["USERID"]), list, true);
            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        public ContentResult GetErrorFeeMbl(string bsnos, string optype, int feetype)
        {
            // bsnos and feetype are forwarded unchanged together with all three session
            // identifiers.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.GetErrorFeeMbl(optype, bsnos, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        public ContentResult PiliangSubmitAudit(string bsnos, string optype, int feetype)
        {
            // Here bsnos reaches the DAL exactly as sent. PiliangSubmitAuditlist instead wraps its
            // lists in a " BSNO IN (...)" clause before calling this same DAL method.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.piliangSubmitAudit(optype, bsnos, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        /// <summary>
        /// Splits a comma-separated list, trims spaces and any surrounding single quotes from each
        /// item, doubles quotes left inside it, and quotes it again. For example, "A1, 'B2',O'K"
        /// becomes 'A1','B2','O''K'.
        /// </summary>
        private static string QuoteBsnoList(string bsnos)
        {
            return string.Join(",", bsnos.Split(',').Select(s => "'" + s.Trim().Trim('\'').Replace("'", "''") + "'"));
        }

        public ContentResult PiliangSubmitAuditlist(string bsnos1, string bsnos2, string bsnos3, string bsnos4, string bsnos5, string optype, int feetype)
        {
            // Stays null if every group is empty, in which case the response body is the
            // serialization of null.
            HcUtility.Comm.DBResult result = null;
            //批量提交只提交常规账单的费用。拖车，船边，仓储，保险单据提交，需要在对应的单独界面发起，因为数据涉及到实际财务的提交。
            if (bsnos1 != "")
            {
                bsnos1 = " BSNO IN (" + QuoteBsnoList(bsnos1) + ")";
                result = Chfee_AuditDAL.piliangSubmitAudit(optype, bsnos1, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (bsnos2 != "")
            {
                bsnos2 = " BSNO IN (" + QuoteBsnoList(bsnos2) + ")";
                result = Chfee_AuditDAL.piliangSubmitAudit(optype, bsnos2, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (bsnos3 != "")
            {
                bsnos3 = " BSNO IN (" + QuoteBsnoList(bsnos3) + ")";
                result = Chfee_AuditDAL.piliangSubmitAudit(optype, bsnos3, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (bsnos4 != "")
            {
                bsnos4 = " BSNO IN (" + QuoteBsnoList(bsnos4) + ")";
                result = Chfee_AuditDAL.piliangSubmitAudit(optype, bsnos4, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (bsnos5 != "")
            {
                bsnos5 = " BSNO IN (" + QuoteBsnoList(bsnos5) + ")";
                result = Chfee_AuditDAL.piliangSubmitAudit(optype, bsnos5, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            }

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        /// <summary>
        /// 取消提交
        /// </summary>
        /// <returns></returns>
        public ContentResult CancelAudit(string GidStr, string optype)
        {
            // Reverses SubmitAudit using the same GidStr format and argument order.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.CancelAudit(optype, Convert.ToString(Session["USERID"]), GidStr);

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        //修改申领
        public ContentResult ShenModify(string data, string olddata, string optype)
        {
            // Both the edited and the original fee are deserialized, so the DAL receives before
            // and after values together with the caller's department id.
            MsChFee newdata = JsonConvert.Deserialize<MsChFee>(data);
            MsChFee olddatas = JsonConvert.Deserialize<MsChFee>(olddata);
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.ShenModify(newdata, olddatas, Convert.ToString(Session["USERID"]), optype, Convert.ToString(Session["DEPTGID"]));

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        //申领删除
        public ContentResult ShenDelete(string data, string optype)
        {
            // Only the fee being removed is sent, along with the department id from session.
            MsChFee olddatas = JsonConvert.Deserialize<MsChFee>(data);
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.ShenDelete(olddatas, Convert.ToString(Session["USERID"]), optype, Convert.ToString(Session["DEPTGID"]));

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        //审领取消
        public ContentResult CancelShen(string Feeid, string optype)
        {
            // Argument order differs from the neighbouring calls: the fee id comes first, then
            // optype, then the user id.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.CancelShen(Feeid, optype, Convert.ToString(Session["USERID"]));

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        //财务退回
        public ContentResult AuditBackShen(string optype, string bill,string reasean)
        {
            // Unlike AuditBack, bill is passed as the raw string rather than deserialized into
            // MsChFee rows.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.AuditBackShen(optype, Convert.ToString(Session["USERID"]), bill,reasean);

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        //审领审批
        public ContentResult AuditShen(string optype, string bill, int Feestatus, string bsno)
        {
            // Feestatus and bsno are passed beside the raw bill string, so the DAL gets the target
            // status and the business number directly.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.AuditShen(optype, Convert.ToString(Session["USERID"]), bill, Feestatus,bsno);

            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 结算审批
        /// </summary>
        /// <param name="optype"></param>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult AuditShenNew(string optype, string bill)
        {
            // bill must be a JSON array of MsChFee; all rows are approved in one DAL call.
            List<MsChFee> list = JsonConvert.Deserialize<List<MsChFee>>(bill);
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.AuditShenNew(optype, Convert.ToString(Session["USERID"]), list);
            string json = JsonConvert.Serialize(result);
           
            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 费用无需开票
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult NoIvoice(string bill)
        {

            // No session identifier is passed, so the DAL call depends only on the bill string.
            HcUtility.Comm.DBResult result = Chfee_AuditDAL.NoIvoice(bill);
            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        /// <summary>
        /// 提交时上锁
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="optype"></param>
        /// <returns></returns>
        public ContentResult UpLock(string bsno, string optype)
        {
            // Unless AuditAutoLock is "1", this returns Success=true without touching the bill, so
            // the client can call it after every submit. The two branches return different JSON
            // shapes: JsonResponse here, DBResult below.
            CalbeRo.MvcShipping.Models.MsSysParamSet.SysParamSet sys = MsSysParamSetDAL.GetData("PARAMNAME='AuditAutoLock'");
            if (sys.PARAMVALUE != "1")
            {
                JsonResponse result = new JsonResponse()
                {
                    Success = true
                };
                string json = JsonConvert.Serialize(result);
                return new ContentResult { Content = json };
            }
            HcUtility.Comm.DBResult res = Chfee_AuditDAL.UpLock(bsno, optype);
            string json3 = JsonConvert.Serialize(res);
            return new ContentResult { Content = json3 };
        }

        /// <summary>
        /// 取消费用无需开票
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult CancelNoIvoice(string bill)
        {


            HcUtility.Comm.DBResult result = Chfee_AuditDAL.CancelNoIvoice(bill);
            string json = JsonConvert.Serialize(result);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 选中审核
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SelAudit(string data)
        {
            // The lock parameter is read once, before the loop, and applies to every selected
            // bill.
            CalbeRo.MvcShipping.Models.MsSysParamSet.SysParamSet sys = MsSysParamSetDAL.GetData("PARAMNAME='AuditAutoLock'");
            List<MsOpBill> list = JsonConvert.Deserialize<List<MsOpBill>>(data);
            HcUtility.Comm.DBResult result = null;
            foreach (MsOpBill model in list)
            {
                // Each bill is audited with its own OPLB as optype. A bill is locked only when its
                // audit succeeded and the parameter is "1", and UpLock's result is not checked.
                // The response carries the last bill's result: if three bills are sent and only
                // the second fails, the reply still shows success.
                result = Chfee_AuditDAL.PiliangAudit(model.OPLB, model.BSNO, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
                if (result.Success)
                {
                    //审核上锁
                    if (sys.PARAMVALUE == "1")
                    {
                       Chfee_AuditDAL.UpLock(model.BSNO, model.OPLB);
                    }
                }
            }

            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 全选审核
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult AllAudit(string condition)
        {
            // Same loop as SelAudit, but the bills come from the server-side query with a null
            // sort and the flag true instead of the client's selection.
            CalbeRo.MvcShipping.Models.MsSysParamSet.SysParamSet sys = MsSysParamSetDAL.GetData("PARAMNAME='AuditAutoLock'");
            List<MsOpBill> list = Chfee_AuditDAL.GetBillDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, true);
            HcUtility.Comm.DBResult result = null;
            foreach (MsOpBill model in list)
            {
                result = Chfee_AuditDAL.PiliangAudit(model.OPLB, model.BSNO, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
                if (result.Success)
                {
                    //审核上锁
                    if (sys.PARAMVALUE == "1")
                    {
                        Chfee_AuditDAL.UpLock(model.BSNO, model.OPLB);
                    }
                }
            }
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }
    }
}
