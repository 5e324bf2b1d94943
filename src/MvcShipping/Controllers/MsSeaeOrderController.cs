/*
 * Serves the sea-export booking order screens and the web booking review screens as JSON
 * endpoints. List and single-record actions pass the client's condition and sort through to
 * MsSeaeOrderDAL and page the full result in memory. Save, submit and audit actions deserialize
 * the posted JSON into order models, stamp them with values from the session, and persist them
 * through ModelObjectDB before the detail rows are written. Audit actions copy an order into a new
 * operations record, or update an existing one, sharing the order's BSNO so the two stay linked.
 * Most writes run in a fixed order where each step goes ahead only if the one before it succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsSeaeOrder;
using CalbeRo.MvcShipping.DAL.MsSeaeOrderDAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models.MsOpZenmerio;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Every action reads the current user from Session keys USERID, SHOWNAME and COMPANYID.
    /// Convert.ToString turns a missing key into an empty string rather than null. Replies are JSON
    /// text built with JsonConvert.Serialize and wrapped in a ContentResult, not a JsonResult.
    /// </summary>
    [JsonRequestBehavior]
    public class MsSeaeOrderController : Controller
    {
        //
        // GET: /MsSeaeOrder/
        public ActionResult Index()
        {
            // Each of these six page actions only renders the view with the same name. The data
            // for those pages is fetched afterwards through the JSON actions below.
            return View();
        }
        // GET: /MsSeaeOrder/
        public ActionResult Edit()
        {
            return View();
        }

        // GET: /MsSeaeOrder/
        public ActionResult Audit()
        {
            return View();
        }
        // GET: /MsSeaeOrder/
        public ActionResult WebAudit()
        {
            return View();
        }
        // GET: /MsSeaeOrder/
        public ActionResult WebEdit()
        {
            return View();
        }
        // GET: /MsSeaeOrder/
        public ActionResult WebBillEdit()
        {
            return View();
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal that is
        /// built by concatenation. For example, O'Neil becomes O''Neil, and null becomes an empty
        /// string. It is used wherever this controller splices a model value into a condition
        /// string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 获取主表列表信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The condition string goes to the DAL unchanged, together with the session user id,
            // display name and company id. The whole matching list is loaded before any paging is
            // applied.
            List<Models.MsSeaeOrder.MsSeaeOrder> li = MsSeaeOrderDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Paging runs on the in-memory list. With start 20 and limit 10, rows 21 to 30 are
            // returned, and a start past the end yields an empty page.
            IEnumerable<Models.MsSeaeOrder.MsSeaeOrder> pli = li.Skip(start).Take(limit);//分页实现
            // totalCount is the size of the full list, not of the page, so the grid can work out
            // how many pages there are.
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = li.Count, rows = pli.ToList() });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 获取单条主表列表信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            // Only the handle "edit" triggers a lookup. Any other handle, or an edit whose
            // condition matches nothing, falls through to a blank order.
            Models.MsSeaeOrder.MsSeaeOrder li = null;
            if (handle == "edit")
            {
                li = MsSeaeOrderDAL.GetData(condition);
            }
            if (li == null)
            {
                li = new Models.MsSeaeOrder.MsSeaeOrder();
                // A blank order starts with the current user's display name in all five staff
                // fields, so a new record is attributed to whoever opened it.
                li.OP = Convert.ToString(Session["SHOWNAME"]);
                li.DOC = Convert.ToString(Session["SHOWNAME"]);
                li.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                li.CUSTSERVICE = Convert.ToString(Session["SHOWNAME"]);
                li.SALE = Convert.ToString(Session["SHOWNAME"]);

            }
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", data = li });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 获取从表列表信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetBodyList(string condition)
        {
            // Returns the container rows that match the condition. There is no paging here, so
            // totalCount always equals the number of rows returned.
            List<MsSeaeOrderCtn> li = MsSeaeOrderDAL.GetBodyList(condition);
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = li.Count, rows = li.ToList() });
            return new ContentResult { Content = laJson };
        }


        /// <summary>
        /// Covers add, edit and delete of an order header plus its container rows in one call,
        /// chosen by opstatus. It first checks that MBLNO is unique, then saves the header, and
        /// writes the rows only after the header save succeeds.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string data2, string body)
        {
            // The form posts its header in two JSON objects, which are merged into one by turning
            // data's closing brace into a comma and dropping data2's opening brace. For example,
            // {"BSNO":"A1"} and {"VESSEL":"V1"} become {"BSNO":"A1","VESSEL":"V1"}. Every brace in
            // those strings is rewritten, so both parts must be flat objects with no braces inside
            // their values.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            // body carries the full list of container rows, which SaveDetail receives together
            // with the header.
            List<MsSeaeOrderCtn> models = JsonConvert.Deserialize<List<MsSeaeOrderCtn>>(body);
            bool isSave = true;
            string str = "";
            // A blank or null MBLNO skips the uniqueness check. Several orders may therefore share
            // an empty master bill number.
            if (model.MBLNO != "" && model.MBLNO != null)
            {
                // BSNO<> leaves the order's own row out of the count, so re-saving an unchanged
                // order does not count as a duplicate. A count of one or more blocks the save.
                int iCount = MsSeaeOrderDAL.GetRdCount("BSNO<>'" + SqlValue(model.BSNO) + "' AND MBLNO='" + SqlValue(model.MBLNO) + "'");
                if (iCount != 0)
                {
                    isSave = false;
                    str = "主提单号";
                }
            }
            if (opstatus == "add")
            {
                // Only a new order gets an ORDNO from PubSysDAL.GetBillNo. It is also stamped with
                // the current user and time, and given ORSTATUS "9", the same value
                // SubmitAuditBack later restores.
                model.ORDNO = PubSysDAL.GetBillNo("0309");
                model.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                model.BSDATE = DateTime.Now;
                model.ORSTATUS = "9";
                model.ORSTATUSREF = "录入状态";
                model.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // Edit keeps whatever ORDNO and ORSTATUS the client sent and marks the model for
                // update.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than add or edit, including null, is treated as a delete.
                // That delete still runs the MBLNO check and the SaveDetail step below.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            // Empty date strings from the form become null, so the header save does not receive an
            // empty string as a date value.
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            // The number is read after the add branch may have assigned it. This lets the reply
            // re-read a newly numbered order by its fresh ORDNO.
            string strordno = model.ORDNO;
            // The vessel and place names are passed through MsBaseInfoDAL.DelPortCn before they
            // are stored.
            model.VESSEL = MsBaseInfoDAL.DelPortCn(model.VESSEL);
            model.PORTLOAD = MsBaseInfoDAL.DelPortCn(model.PORTLOAD);
            model.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(model.PORTDISCHARGE);
            model.PlACERECEIPT = MsBaseInfoDAL.DelPortCn(model.PlACERECEIPT);
            model.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(model.PORTDISCHARGE);
            model.DESTINATION = MsBaseInfoDAL.DelPortCn(model.DESTINATION);
            if (isSave)
            {
                ModelObjectDB mod = new ModelObjectDB();
                // The header is saved first. SaveDetail, which receives the session user id, runs
                // only when that save reports success, so a rejected header leaves the stored rows
                // as they were.
                HcUtility.Comm.DBResult drSave = mod.Save(model);
                if (drSave.Success)
                {
                    drSave = MsSeaeOrderDAL.SaveDetail(model, models, Convert.ToString(Session["USERID"]));
                }
                // Data is re-read from the database by ORDNO, so the client sees the stored state,
                // including any generated number, whether or not the save succeeded.
                var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = MsSeaeOrderDAL.GetData("ORDNO='" + SqlValue(strordno) + "'") };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
            else
            {
                // str holds the label of the field that failed the check, and the fixed text after
                // it tells the user that saving a duplicate is not allowed.
                var laJson = new JsonResponse() { Success = false, Message = str + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
        }

        public ContentResult DeleteDetail(string data)
        {
            // Removes a single container row through DeleteDetail2. The header is not touched.
            MsSeaeOrderCtn model = JsonConvert.Deserialize<MsSeaeOrderCtn>(data);
            HcUtility.Comm.DBResult drDel = MsSeaeOrderDAL.DeleteDetail2(model);
            var laJson = new JsonResponse() { Success = drDel.Success, Message = drDel.Message };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            
        }

        public ContentResult Delete(string data)
        {
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);
            // GetFeeCount returns true when fee records exist for this BSNO. In that case the
            // delete is refused with a message asking the user to remove the fees first.
            bool iCount=MsSeaeOrderDAL.GetFeeCount(model.BSNO);
            if (iCount)
            {
                var laJsons = new JsonResponse() { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！" };
                return new ContentResult { Content = JsonConvert.Serialize(laJsons) };
            }
            else
            {
                ModelObjectDB mod = new ModelObjectDB();
                // The header is deleted first and the container rows only after that succeeds. The
                // reply reports only the header delete's result.
                HcUtility.Comm.DBResult drDel = mod.Delete(model);
                if (drDel.Success)
                {
                    MsSeaeOrderDAL.DeleteDetail(model);
                }
                var laJson = new JsonResponse() { Success = drDel.Success, Message = drDel.Message };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
        }


        /// <summary>
        /// 订舱确认
        /// </summary>
        /// <returns></returns>
        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition)
        {
            // Same paging scheme as GetDataList, but the rows come from GetAuditDataList for the
            // audit screen.
            List<Models.MsSeaeOrder.MsSeaeOrder> li = MsSeaeOrderDAL.GetAuditDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<Models.MsSeaeOrder.MsSeaeOrder> pli = li.Skip(start).Take(limit);//分页实现
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = li.Count, rows = pli.ToList() });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 订舱确认提交
        /// </summary>
        /// <returns></returns>
        public ContentResult AuditOrder(string data, string accdate,string op,string custservice)
        {
            // Confirms a booking. It builds a new operations record from the order, saves it,
            // updates the order, and finally copies the order's rows across with AddOrderDetail.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);

            Models.MsOpSeae.MsOpSeae modSi1 = new Models.MsOpSeae.MsOpSeae();
            // The audit date is stored as a short date string in the server's current culture, not
            // as a DateTime.
            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            // This confirmation sets ORSTATUS "0". Elsewhere in this controller, rejection sets
            // "2", submitting sets "1", and withdrawal or creation sets "9".
            model.ORSTATUS = "0";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            //生成委托单庶号
            bool bret = MsBaseInfoDAL.GetRuleUse("委托编号", "1");
            if (bret)
            {
                modSi1.CUSTNO = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", modSi1.BSDATE.ToString().Trim(), modSi1.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }

            // The company and inputting user come from the session. BSSTATUS and FEESTATUS start
            // false on every new operations record.
            modSi1.CORPID = Convert.ToString(Session["COMPANYID"]);
            modSi1.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            modSi1.BSDATE = DateTime.Now;
            modSi1.BSSTATUS = false;
            modSi1.FEESTATUS = false;
            modSi1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            // The operations record takes the order's BSNO. That shared key is what AddOrderDetail
            // and later lookups use to tie the two together.
            modSi1.BSNO = model.BSNO;
            modSi1.MBLNO = model.MBLNO;
            modSi1.CUSTOMERNAME = model.CUSTOMERNAME;
            // ORDERTYPE is a fixed label that separates these sales-booking records from the
            // web-booking ones created further down.
            modSi1.ORDERTYPE = "销售订舱";
            modSi1.SHIPPERID = model.SHIPPERID;
            modSi1.CONSIGNEEID = model.CONSIGNEEID;
            modSi1.NOTIFYPARTYID = model.NOTIFYPARTYID;
            modSi1.SHIPPER = model.SHIPPER;
            modSi1.CONSIGNEE = model.CONSIGNEE;
            modSi1.NOTIFYPARTY = model.NOTIFYPARTY;
            modSi1.VESSEL = model.VESSEL;
            modSi1.VOYNO = model.VOYNO;
            modSi1.ETD = model.ETD;
            modSi1.PORTLOADID = model.PORTLOADID;
            modSi1.PORTLOAD = model.PORTLOAD;
            modSi1.PORTDISCHARGEID = model.PORTDISCHARGEID;
            modSi1.PORTDISCHARGE = model.PORTDISCHARGE;
            modSi1.PLACERECEIPT = model.PlACERECEIPT;
            modSi1.PLACEDELIVERYID = model.PLACEDELIVERYID;
            modSi1.PLACEDELIVERY = model.PLACEDELIVERY;
            modSi1.DESTINATIONID = model.DESTINATIONID;
            modSi1.DESTINATION = model.DESTINATION;
            modSi1.NOBILL = model.NOBILL;
            modSi1.ISSUETYPE = model.ISSUETYPE;
            modSi1.ISSUEDATE = model.ISSUEDATE;
            modSi1.ISSUEPLACE = model.ISSUEPLACE;
            modSi1.BLFRT = model.BLFRT;
            modSi1.PREPARDAT = model.PREPARDAT;
            modSi1.PAYABLEAT = model.PAYABLEAT;
            modSi1.SERVICE = model.SERVICE;
            modSi1.MARKS = model.MARKS;
            modSi1.NOPKGS = model.NOPKGS;
            modSi1.DESCRIPTION = model.DESCRIPTION;
            modSi1.GOODSNAME = model.GOODSNAME;
            modSi1.GROSSWEIGHT = model.GROSSWEIGHT;
            modSi1.MEASUREMENT = model.MEASUREMENT;
            modSi1.PKGS = model.PKGS;
            modSi1.KINDPKGS = model.KINDPKGS;
            modSi1.KGS = model.KGS;
            modSi1.CBM = model.CBM;
            modSi1.TOTALNO = model.TOTALNO;
            modSi1.CNTRTOTAL = model.CNTRTOTAL;
            modSi1.HSCODE = model.HSCODE;
            modSi1.CARGOID = model.CARGOID;
            modSi1.DCLASS = model.DCLASS;
            modSi1.DPAGE = model.DPAGE;
            modSi1.DUNNO = model.DUNNO;
            modSi1.DLABEL = model.DLABEL;
            modSi1.LINKMAN = model.LINKMAN;
            modSi1.REEFERF = model.REEFERF;
            modSi1.TEMPID = model.TEMPID;
            modSi1.TEMPSET = model.TEMPSET;
            modSi1.TEMPMAX = model.TEMPMAX;
            modSi1.TEMPMIN = model.TEMPMIN;
            modSi1.CUSTOMSNUM = model.CUSTOMSNUM;
            modSi1.REMARK = model.REMARK;
            modSi1.STATUS1 = model.STATUS1;
            modSi1.STATUS2 = model.STATUS2;
            modSi1.STATUS3 = model.STATUS3;
            modSi1.STATUS4 = model.STATUS4;
            modSi1.STATUS5 = model.STATUS5;
            modSi1.ISFUMIGATION = model.ISFUMIGATION;
            modSi1.ISSTORAGE = model.ISSTORAGE;
            modSi1.ISLAND = model.ISLAND;
            modSi1.ISCUSTOMS = model.ISCUSTOMS;
            modSi1.ISINSPECTION = model.ISINSPECTION;
            modSi1.ISBOOKING = model.ISBOOKING;
            modSi1.ISAGENT = model.ISAGENT;
            modSi1.ISHBLNO = model.ISHBLNO;
            modSi1.SERVICE9 = model.SERVICE9;
            modSi1.SERVICE10 = model.SERVICE10;
            modSi1.STLNAME = model.STLNAME;
            modSi1.STLDATE = model.STLDATE;
            modSi1.SALE = model.SALE;
            modSi1.PACKINGTYPE = model.PACKINGTYPE;
            modSi1.BLTYPE = model.BLTYPE;
            // OP and CUSTSERVICE come from the request parameters chosen on the audit dialog, not
            // from the order, while DOC is copied from the order.
            modSi1.OP = op;
            modSi1.CUSTSERVICE = custservice;
            modSi1.DOC = model.DOC;

            // A record with no MASTERNO uses its own BSNO as its master number.
            if (modSi1.MASTERNO == null || modSi1.MASTERNO == "")
            {
                modSi1.MASTERNO = modSi1.BSNO;
            }
            // ETA and CLOSINGDATE are never copied from the order, but they are cleared along with
            // the copied dates so no empty string reaches the save.
            if (modSi1.ETA == "") modSi1.ETA = null;
            if (modSi1.ETD == "") modSi1.ETD = null;
            if (modSi1.STLDATE == "") modSi1.STLDATE = null;
            if (modSi1.ISSUEDATE == "") modSi1.ISSUEDATE = null;
            if (modSi1.CLOSINGDATE == "") modSi1.CLOSINGDATE = null;
            ModelObjectDB mod = new ModelObjectDB();
            // The operations record is saved first. The order's status update and AddOrderDetail
            // each run only if every step before them succeeded, and the reply carries the result
            // of the last step that ran.
            HcUtility.Comm.DBResult drSave = mod.Save(modSi1);
            if (drSave.Success)
            {
                drSave = mod.Save(model);
                if (drSave.Success) drSave = MsSeaeOrderDAL.AddOrderDetail(model.BSNO,model.ORDNO);

            }
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        public ContentResult AuditOrderForm(string data, string data2, string accdate, string op, string custservice)
        {
            // Same flow as AuditOrder, but the order arrives as two merged JSON parts, and accdate
            // is passed to the booking-number rule.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));

            Models.MsOpSeae.MsOpSeae modSi1 = new Models.MsOpSeae.MsOpSeae();
            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORSTATUS = "0";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            //生成委托单庶号
            bool bret = MsBaseInfoDAL.GetRuleUse("委托编号", "1");
            if (bret)
            {
                // Here the rule receives the accdate parameter as its accounting-date argument.
                modSi1.CUSTNO = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", modSi1.BSDATE.ToString().Trim(), accdate, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }

            modSi1.CORPID = Convert.ToString(Session["COMPANYID"]);
            modSi1.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            modSi1.BSDATE = DateTime.Now;
            modSi1.BSSTATUS = false;
            modSi1.FEESTATUS = false;
            modSi1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            modSi1.BSNO = model.BSNO;
            modSi1.MBLNO = model.MBLNO;
            modSi1.CUSTOMERNAME = model.CUSTOMERNAME;
            modSi1.ORDERTYPE = "销售订舱";
            modSi1.SHIPPERID = model.SHIPPERID;
            modSi1.CONSIGNEEID = model.CONSIGNEEID;
            modSi1.NOTIFYPARTYID = model.NOTIFYPARTYID;
            modSi1.SHIPPER = model.SHIPPER;
            modSi1.CONSIGNEE = model.CONSIGNEE;
            modSi1.NOTIFYPARTY = model.NOTIFYPARTY;
            modSi1.VESSEL = model.VESSEL;
            modSi1.VOYNO = model.VOYNO;
            modSi1.ETD = model.ETD;
            modSi1.PORTLOADID = model.PORTLOADID;
            modSi1.PORTLOAD = model.PORTLOAD;
            modSi1.PORTDISCHARGEID = model.PORTDISCHARGEID;
            modSi1.PORTDISCHARGE = model.PORTDISCHARGE;
            modSi1.PLACERECEIPT = model.PlACERECEIPT;
            modSi1.PLACEDELIVERYID = model.PLACEDELIVERYID;
            modSi1.PLACEDELIVERY = model.PLACEDELIVERY;
            modSi1.DESTINATIONID = model.DESTINATIONID;
            modSi1.DESTINATION = model.DESTINATION;
            modSi1.NOBILL = model.NOBILL;
            modSi1.ISSUETYPE = model.ISSUETYPE;
            modSi1.ISSUEDATE = model.ISSUEDATE;
            modSi1.ISSUEPLACE = model.ISSUEPLACE;
            modSi1.BLFRT = model.BLFRT;
            modSi1.PREPARDAT = model.PREPARDAT;
            modSi1.PAYABLEAT = model.PAYABLEAT;
            modSi1.SERVICE = model.SERVICE;
            modSi1.MARKS = model.MARKS;
            modSi1.NOPKGS = model.NOPKGS;
            modSi1.DESCRIPTION = model.DESCRIPTION;
            modSi1.GOODSNAME = model.GOODSNAME;
            modSi1.GROSSWEIGHT = model.GROSSWEIGHT;
            modSi1.MEASUREMENT = model.MEASUREMENT;
            modSi1.PKGS = model.PKGS;
            modSi1.KINDPKGS = model.KINDPKGS;
            modSi1.KGS = model.KGS;
            modSi1.CBM = model.CBM;
            modSi1.TOTALNO = model.TOTALNO;
            modSi1.CNTRTOTAL = model.CNTRTOTAL;
            modSi1.HSCODE = model.HSCODE;
            modSi1.CARGOID = model.CARGOID;
            modSi1.DCLASS = model.DCLASS;
            modSi1.DPAGE = model.DPAGE;
            modSi1.DUNNO = model.DUNNO;
            modSi1.DLABEL = model.DLABEL;
            modSi1.LINKMAN = model.LINKMAN;
            modSi1.REEFERF = model.REEFERF;
            modSi1.TEMPID = model.TEMPID;
            modSi1.TEMPSET = model.TEMPSET;
            modSi1.TEMPMAX = model.TEMPMAX;
            modSi1.TEMPMIN = model.TEMPMIN;
            modSi1.CUSTOMSNUM = model.CUSTOMSNUM;
            modSi1.REMARK = model.REMARK;
            modSi1.STATUS1 = model.STATUS1;
            modSi1.STATUS2 = model.STATUS2;
            modSi1.STATUS3 = model.STATUS3;
            modSi1.STATUS4 = model.STATUS4;
            modSi1.STATUS5 = model.STATUS5;
            modSi1.ISFUMIGATION = model.ISFUMIGATION;
            modSi1.ISSTORAGE = model.ISSTORAGE;
            modSi1.ISLAND = model.ISLAND;
            modSi1.ISCUSTOMS = model.ISCUSTOMS;
            modSi1.ISINSPECTION = model.ISINSPECTION;
            modSi1.ISBOOKING = model.ISBOOKING;
            modSi1.ISAGENT = model.ISAGENT;
            modSi1.ISHBLNO = model.ISHBLNO;
            modSi1.SERVICE9 = model.SERVICE9;
            modSi1.SERVICE10 = model.SERVICE10;
            modSi1.STLNAME = model.STLNAME;
            modSi1.STLDATE = model.STLDATE;
            modSi1.SALE = model.SALE;
            modSi1.PACKINGTYPE = model.PACKINGTYPE;
            modSi1.BLTYPE = model.BLTYPE;
            modSi1.OP = op;
            modSi1.CUSTSERVICE = custservice;
            modSi1.DOC = model.DOC;

            if (modSi1.MASTERNO == null || modSi1.MASTERNO == "")
            {
                modSi1.MASTERNO = modSi1.BSNO;
            }
            if (modSi1.ETA == "") modSi1.ETA = null;
            if (modSi1.ETD == "") modSi1.ETD = null;
            if (modSi1.STLDATE == "") modSi1.STLDATE = null;
            if (modSi1.ISSUEDATE == "") modSi1.ISSUEDATE = null;
            if (modSi1.CLOSINGDATE == "") modSi1.CLOSINGDATE = null;
            // The save order matches AuditOrder: operations record, then order update, then
            // AddOrderDetail, each gated on the previous success.
            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(modSi1);
            if (drSave.Success)
            {
                drSave = mod.Save(model);
                if (drSave.Success) drSave = MsSeaeOrderDAL.AddOrderDetail(model.BSNO, model.ORDNO);

            }
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }

        public ContentResult AuditBackOrder(string data,string orreason)
        {
            // Rejects a booking. The reason and ORSTATUS "2" are stored on the order itself, and
            // no operations record is created.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);
            
            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORREASON = orreason;
            model.ORSTATUS = "2";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;

            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(model);

            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        public ContentResult AuditBackOrderForm(string data, string data2, string orreason)
        {
            // Same rejection as AuditBackOrder, with the order assembled from two merged JSON
            // parts.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            
            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORREASON = orreason;
            model.ORSTATUS = "2";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;

            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(model);

            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }

        /// <summary>
        /// Submits a booking for audit by setting ORSTATUS "1". The container rows from body are
        /// saved only after the header update succeeds.
        /// </summary>
        public ContentResult SubmitAuditForm(string data,string data2, string body)
        {
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            List<MsSeaeOrderCtn> models = JsonConvert.Deserialize<List<MsSeaeOrderCtn>>(body);

            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORSTATUS = "1";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;

            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(model);
            if (drSave.Success)
            {
                drSave = MsSeaeOrderDAL.SaveDetail(model, models, Convert.ToString(Session["USERID"]));
            }
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        /// <summary>
        /// Withdraws a submission by setting ORSTATUS back to "9", the value Save gives a new
        /// order, and also saves the posted container rows.
        /// </summary>
        public ContentResult SubmitAuditBackForm(string data, string data2, string body)
        {
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            List<MsSeaeOrderCtn> models = JsonConvert.Deserialize<List<MsSeaeOrderCtn>>(body);

            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORSTATUS = "9";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;

            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(model);
            if (drSave.Success)
            {
                drSave = MsSeaeOrderDAL.SaveDetail(model, models, Convert.ToString(Session["USERID"]));
            }

            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }

        /// <summary>
        /// 订舱确认提交
        /// </summary>
        /// <returns></returns>
        public ContentResult SubmitAudit(string data)
        {
            // Header-only version of SubmitAuditForm. It sets ORSTATUS "1" and leaves the
            // container rows alone.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);
                        
            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORSTATUS = "1";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;
            
            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(model);
            
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        
        public ContentResult SubmitAuditBack(string data)
        {
            // Header-only withdrawal that puts ORSTATUS back to "9".
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);

            model.AUDITOPERATOR = Convert.ToString(Session["SHOWNAME"]);
            model.AUDITDATE = DateTime.Now.ToShortDateString();
            model.ORSTATUS = "9";
            model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            model.ModelUIStatus = "E";
            if (model.ETD == "") model.ETD = null;
            if (model.STLDATE == "") model.STLDATE = null;
            if (model.ISSUEDATE == "") model.ISSUEDATE = null;

            ModelObjectDB mod = new ModelObjectDB();
            HcUtility.Comm.DBResult drSave = mod.Save(model);
            
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        

        /// <summary>
        /// 获取网上订舱主表列表信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetWebDataList(int start, int limit, string sort, string condition)
        {
            // Web bookings are listed only by condition and sort. No session user or company is
            // passed, unlike GetDataList.
            List<Models.MsSeaeOrder.MsSeaeOrder> li = MsSeaeOrderDAL.GetWebDataList(condition, sort);
            IEnumerable<Models.MsSeaeOrder.MsSeaeOrder> pli = li.Skip(start).Take(limit);//分页实现
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = li.Count, rows = pli.ToList() });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 获取网上订舱单条主表列表信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetWebData(string condition)
        {
            Models.MsSeaeOrder.MsSeaeOrder li = null;
            // Returns the first match, or data null when nothing matches. A null sort leaves the
            // order of rows to the DAL.
            List<Models.MsSeaeOrder.MsSeaeOrder> lis = MsSeaeOrderDAL.GetWebDataList(condition, null);
            if (lis.Count > 0)
                li = lis[0];

            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", data = li });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 获取网上订舱明细IPHONE接口
        /// </summary>
        /// <returns></returns>
        public ContentResult GetWebBodyList(string condition)
        {
            // Returns the container rows of a web booking in the web row model, without paging.
            List<MsOpSeaeWebOrderCtn> li = MsSeaeOrderDAL.GetWebBodyList(condition);
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = li.Count, rows = li.ToList() });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 获取网上订舱状态菜单
        /// </summary>
        /// <returns></returns>
        public ContentResult GetOrderStatus(string condition)
        {
            // Returns the status entries that match the condition, unpaged.
            List<MsSeaeOrderStatus> li = MsSeaeOrderDAL.GetOrderStatus(condition);
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = li.Count, rows = li.ToList() });
            return new ContentResult { Content = laJson };
        }

        /// <summary>
        /// 订舱确认提交
        /// </summary>
        /// <returns></returns>
        public ContentResult AuditWebOrder(string data, string accdate, string op, string custservice)
        {
            // Accepts a web booking by creating an operations record from it. The container rows
            // are read from the database by BSNO rather than taken from the request.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);
            List<MsOpSeaeWebOrderCtn> models = MsSeaeOrderDAL.GetWebBodyList("BSNO='" + SqlValue(model.BSNO) + "'");

            Models.MsOpSeae.MsOpSeae modSi1 = new Models.MsOpSeae.MsOpSeae();

            modSi1.CORPID = Convert.ToString(Session["COMPANYID"]);
            modSi1.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            modSi1.BSDATE = DateTime.Now;
            modSi1.BSSTATUS = false;
            modSi1.FEESTATUS = false;
            modSi1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            modSi1.BSNO = model.BSNO;
            modSi1.MBLNO = model.MBLNO;
            modSi1.CUSTOMERNAME = model.CUSTOMERNAME;
            // Web bookings get their own ORDERTYPE label, and BLTYPE is fixed further down instead
            // of copied.
            modSi1.ORDERTYPE = "网上订舱";
            modSi1.SHIPPERID = model.SHIPPERID;
            modSi1.CONSIGNEEID = model.CONSIGNEEID;
            modSi1.NOTIFYPARTYID = model.NOTIFYPARTYID;
            modSi1.SHIPPER = model.SHIPPER;
            modSi1.CONSIGNEE = model.CONSIGNEE;
            modSi1.NOTIFYPARTY = model.NOTIFYPARTY;
            modSi1.VESSEL = model.VESSEL;
            modSi1.VOYNO = model.VOYNO;
            modSi1.ETD = model.ETD;
            modSi1.PORTLOADID = model.PORTLOADID;
            modSi1.PORTLOAD = model.PORTLOAD;
            modSi1.PORTDISCHARGEID = model.PORTDISCHARGEID;
            modSi1.PORTDISCHARGE = model.PORTDISCHARGE;
            modSi1.PLACERECEIPT = model.PlACERECEIPT;
            modSi1.PLACEDELIVERYID = model.PLACEDELIVERYID;
            modSi1.PLACEDELIVERY = model.PLACEDELIVERY;
            modSi1.DESTINATIONID = model.DESTINATIONID;
            modSi1.DESTINATION = model.DESTINATION;
            modSi1.NOBILL = model.NOBILL;
            modSi1.ISSUETYPE = model.ISSUETYPE;
            modSi1.ISSUEDATE = model.ISSUEDATE;
            modSi1.ISSUEPLACE = model.ISSUEPLACE;
            modSi1.BLFRT = model.BLFRT;
            modSi1.PREPARDAT = model.PREPARDAT;
            modSi1.PAYABLEAT = model.PAYABLEAT;
            modSi1.SERVICE = model.SERVICE;
            modSi1.MARKS = model.MARKS;
            modSi1.NOPKGS = model.NOPKGS;
            modSi1.DESCRIPTION = model.DESCRIPTION;
            modSi1.GOODSNAME = model.GOODSNAME;
            modSi1.GROSSWEIGHT = model.GROSSWEIGHT;
            modSi1.MEASUREMENT = model.MEASUREMENT;
            modSi1.PKGS = model.PKGS;
            modSi1.KINDPKGS = model.KINDPKGS;
            modSi1.KGS = model.KGS;
            modSi1.CBM = model.CBM;
            modSi1.TOTALNO = model.TOTALNO;
            modSi1.CNTRTOTAL = model.CNTRTOTAL;
            modSi1.CARGOID = model.CARGOID;
            modSi1.HSCODE = model.HSCODE;
            modSi1.DCLASS = model.DCLASS;
            modSi1.DPAGE = model.DPAGE;
            modSi1.DUNNO = model.DUNNO;
            modSi1.DLABEL = model.DLABEL;
            modSi1.LINKMAN = model.LINKMAN;
            modSi1.REEFERF = model.REEFERF;
            modSi1.TEMPID = model.TEMPID;
            modSi1.TEMPSET = model.TEMPSET;
            modSi1.TEMPMAX = model.TEMPMAX;
            modSi1.TEMPMIN = model.TEMPMIN;
            modSi1.CUSTOMSNUM = model.CUSTOMSNUM;
            modSi1.REMARK = model.REMARK;
            modSi1.STATUS1 = model.STATUS1;
            modSi1.STATUS2 = model.STATUS2;
            modSi1.STATUS3 = model.STATUS3;
            modSi1.STATUS4 = model.STATUS4;
            modSi1.STATUS5 = model.STATUS5;
            modSi1.ISFUMIGATION = model.ISFUMIGATION;
            modSi1.ISSTORAGE = model.ISSTORAGE;
            modSi1.ISLAND = model.ISLAND;
            modSi1.ISCUSTOMS = model.ISCUSTOMS;
            modSi1.ISINSPECTION = model.ISINSPECTION;
            modSi1.ISBOOKING = model.ISBOOKING;
            modSi1.ISAGENT = model.ISAGENT;
            modSi1.ISHBLNO = model.ISHBLNO;
            modSi1.SERVICE9 = model.SERVICE9;
            modSi1.SERVICE10 = model.SERVICE10;
            modSi1.STLNAME = model.STLNAME;
            modSi1.STLDATE = model.STLDATE;
            modSi1.SALE = model.SALE;
            modSi1.PACKINGTYPE = model.PACKINGTYPE;
            modSi1.BLTYPE = "整箱";
            modSi1.OP = op;
            modSi1.CUSTSERVICE = custservice;
            modSi1.DOC = model.DOC;

            if (modSi1.MASTERNO == null || modSi1.MASTERNO == "")
            {
                modSi1.MASTERNO = modSi1.BSNO;
            }
            if (modSi1.ETA == "") modSi1.ETA = null;
            if (modSi1.ETD == "") modSi1.ETD = null;
            if (modSi1.STLDATE == "") modSi1.STLDATE = null;
            if (modSi1.ISSUEDATE == "") modSi1.ISSUEDATE = null;
            if (modSi1.CLOSINGDATE == "") modSi1.CLOSINGDATE = null;
            
            // Looks up the company's bill-number setting for the sea-export business type and uses
            // it to decide how CUSTNO is made.
            SysBillNoSet modes = MsSysBillNoSetDAL.GetData("OPLBNAME='海运出口'", Convert.ToString(Session["COMPANYID"]), "");
            // A non-empty BILLTYPE means the setting drives the number, built from the trimmed ETD
            // (an empty string when ETD is null) and accdate. Otherwise the generic code rule is
            // used, with no on/off check as in AuditOrder.
            if (modes.BILLTYPE != "")
            {
                modSi1.CUSTNO = MsSysBillNoSetDAL.GetBillNo(modes, (modSi1.ETD ?? "").ToString().Trim(), accdate, "", "");
            }
            else
            {
                modSi1.CUSTNO = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", modSi1.BSDATE.ToString().Trim(), accdate, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }
            // ACCDATE is stored on the record as the same accdate value that was passed into
            // number generation.
            modSi1.ACCDATE = accdate;
            ModelObjectDB mod = new ModelObjectDB();
            // WebAddOrderDetail and AuditWebOrder run only after the record is saved. The reply
            // carries whatever the last of these calls returned.
            HcUtility.Comm.DBResult drSave = mod.Save(modSi1);
            if (drSave.Success)
            {
                drSave = MsSeaeOrderDAL.WebAddOrderDetail(model.BSNO, models);
                drSave = MsSeaeOrderDAL.AuditWebOrder(model.BSNO, model.MBLNO, model.VESSEL, model.VOYNO);
            }
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        public ContentResult AuditWebOrderForm(string data, string data2, string body, string accdate, string op, string custservice, string type)
        {
            // For a type other than the two handled below nothing is written, and the reply is
            // built from this freshly constructed result with an empty BSNO.
            HcUtility.Comm.DBResult drSave = new HcUtility.Comm.DBResult();
            string strbsno = "";
            // The type decides which operations model the booking becomes. Export creates
            // MsOpSeae, and import creates MsOpZenmerio with its own numbering setting.
            if (type == "海运出口")
            {
                Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
                List<MsOpSeaeWebOrderCtn> models = JsonConvert.Deserialize<List<MsOpSeaeWebOrderCtn>>(body);
                Models.MsOpSeae.MsOpSeae modSi1 = new Models.MsOpSeae.MsOpSeae();
                modSi1.CORPID = Convert.ToString(Session["COMPANYID"]);
                modSi1.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                modSi1.BSDATE = DateTime.Now;
                modSi1.BSSTATUS = false;
                modSi1.FEESTATUS = false;
                modSi1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                modSi1.BSNO = model.BSNO;
                modSi1.MBLNO = model.MBLNO;
                modSi1.CUSTOMERNAME = model.CUSTOMERNAME;
                modSi1.ORDERTYPE = "网上订舱";
                modSi1.SHIPPERID = model.SHIPPERID;
                modSi1.CONSIGNEEID = model.CONSIGNEEID;
                modSi1.NOTIFYPARTYID = model.NOTIFYPARTYID;
                modSi1.SHIPPER = model.SHIPPER;
                modSi1.CONSIGNEE = model.CONSIGNEE;
                modSi1.NOTIFYPARTY = model.NOTIFYPARTY;
                modSi1.VESSEL = model.VESSEL;
                modSi1.VOYNO = model.VOYNO;
                modSi1.ETD = model.ETD;
                modSi1.PORTLOADID = model.PORTLOADID;
                modSi1.PORTLOAD = model.PORTLOAD;
                modSi1.PORTDISCHARGEID = model.PORTDISCHARGEID;
                modSi1.PORTDISCHARGE = model.PORTDISCHARGE;
                modSi1.PLACERECEIPT = model.PlACERECEIPT;
                modSi1.PLACEDELIVERYID = model.PLACEDELIVERYID;
                modSi1.PLACEDELIVERY = model.PLACEDELIVERY;
                modSi1.DESTINATIONID = model.DESTINATIONID;
                modSi1.DESTINATION = model.DESTINATION;
                modSi1.NOBILL = model.NOBILL;
                modSi1.ISSUETYPE = model.ISSUETYPE;
                modSi1.ISSUEDATE = model.ISSUEDATE;
                modSi1.ISSUEPLACE = model.ISSUEPLACE;
                modSi1.BLFRT = model.BLFRT;
                modSi1.PREPARDAT = model.PREPARDAT;
                modSi1.PAYABLEAT = model.PAYABLEAT;
                modSi1.SERVICE = model.SERVICE;
                modSi1.MARKS = model.MARKS;
                modSi1.NOPKGS = model.NOPKGS;
                modSi1.DESCRIPTION = model.DESCRIPTION;
                modSi1.GOODSNAME = model.GOODSNAME;
                modSi1.GROSSWEIGHT = model.GROSSWEIGHT;
                modSi1.MEASUREMENT = model.MEASUREMENT;
                modSi1.PKGS = model.PKGS;
                modSi1.KINDPKGS = model.KINDPKGS;
                modSi1.KGS = model.KGS;
                modSi1.CBM = model.CBM;
                modSi1.TOTALNO = model.TOTALNO;
                modSi1.CNTRTOTAL = model.CNTRTOTAL;
                // Unlike AuditOrder, this path also copies CARRIER and, below, CONTRACTNO.
                modSi1.CARRIER = model.CARRIER;
                modSi1.CARGOID = model.CARGOID;
                modSi1.HSCODE = model.HSCODE;
                modSi1.DCLASS = model.DCLASS;
                modSi1.DPAGE = model.DPAGE;
                modSi1.DUNNO = model.DUNNO;
                modSi1.DLABEL = model.DLABEL;
                modSi1.LINKMAN = model.LINKMAN;
                modSi1.REEFERF = model.REEFERF;
                modSi1.TEMPID = model.TEMPID;
                modSi1.TEMPSET = model.TEMPSET;
                modSi1.TEMPMAX = model.TEMPMAX;
                modSi1.TEMPMIN = model.TEMPMIN;
                modSi1.CUSTOMSNUM = model.CUSTOMSNUM;
                modSi1.REMARK = model.REMARK;
                modSi1.STATUS1 = model.STATUS1;
                modSi1.STATUS2 = model.STATUS2;
                modSi1.STATUS3 = model.STATUS3;
                modSi1.STATUS4 = model.STATUS4;
                modSi1.STATUS5 = model.STATUS5;
                modSi1.ISFUMIGATION = model.ISFUMIGATION;
                modSi1.ISSTORAGE = model.ISSTORAGE;
                modSi1.ISLAND = model.ISLAND;
                modSi1.ISCUSTOMS = model.ISCUSTOMS;
                modSi1.ISINSPECTION = model.ISINSPECTION;
                modSi1.ISBOOKING = model.ISBOOKING;
                modSi1.ISAGENT = model.ISAGENT;
                modSi1.ISHBLNO = model.ISHBLNO;
                modSi1.SERVICE9 = model.SERVICE9;
                modSi1.SERVICE10 = model.SERVICE10;
                modSi1.STLNAME = model.STLNAME;
                modSi1.STLDATE = model.STLDATE;
                modSi1.PACKINGTYPE = model.PACKINGTYPE;
                modSi1.BLTYPE = "整箱";
                modSi1.OP = op;
                modSi1.CUSTSERVICE = custservice;
                modSi1.DOC = model.DOC;
                modSi1.CONTRACTNO = model.ContractNo;
                if (modSi1.MASTERNO == null || modSi1.MASTERNO == "")
                {
                    modSi1.MASTERNO = modSi1.BSNO;
                }
                if (modSi1.ETA == "") modSi1.ETA = null;
                if (modSi1.ETD == "") modSi1.ETD = null;
                if (modSi1.STLDATE == "") modSi1.STLDATE = null;
                if (modSi1.ISSUEDATE == "") modSi1.ISSUEDATE = null;
                if (modSi1.CLOSINGDATE == "") modSi1.CLOSINGDATE = null;
                SysBillNoSet modes = MsSysBillNoSetDAL.GetData("OPLBNAME='海运出口'", Convert.ToString(Session["COMPANYID"]), "");
                if (modes.BILLTYPE != "")
                {
                    modSi1.CUSTNO = MsSysBillNoSetDAL.GetBillNo(modes, (modSi1.ETD ?? "").ToString().Trim(), accdate, "", "");
                }
                else
                {
                    modSi1.CUSTNO = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", modSi1.BSDATE.ToString().Trim(), accdate, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
                modSi1.ACCDATE = accdate;
                ModelObjectDB mod = new ModelObjectDB();
                drSave = mod.Save(modSi1);
                // The BSNO is kept so that a successful run can re-read the web booking for the
                // reply.
                strbsno = modSi1.BSNO;
                if (drSave.Success)
                {
                    // After the export record is saved, a companion AMS record is added under the
                    // same BSNO, keyed by a newly generated GUID. It holds the AMS shipper,
                    // consignee and notify party text.
                    Models.MsOpSeae.MsOpSeaeAms modSo1 = new Models.MsOpSeae.MsOpSeaeAms();
                    modSo1.BSNO = modSi1.BSNO;
                    modSo1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    modSo1.AMSNO = Guid.NewGuid().ToString();
                    modSo1.AMSSHIPPER = model.AMSShipper;
                    modSo1.AMSCONSIGNEE = model.AMSConsignee;
                    modSo1.AMSNOTIFYPARTY = model.AMSNotifyparty;
                    drSave = mod.Save(modSo1);

                    // The container rows and the booking's accepted state are written after the
                    // AMS record, keyed by the order's BSNO.
                    drSave = MsSeaeOrderDAL.WebAddOrderDetail(model.BSNO, models);
                    drSave = MsSeaeOrderDAL.AuditWebOrder(model.BSNO, model.MBLNO, model.VESSEL, model.VOYNO);
                }
            }
            else if (type == "海运进口")
            {
                Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
                List<MsOpSeaeWebOrderCtn> models = JsonConvert.Deserialize<List<MsOpSeaeWebOrderCtn>>(body);
                // The import record stores BSDATE as a string produced from the current time,
                // whereas the export record stores a DateTime.
                Models.MsOpZenmerio.MsOpZenmerio modSi1 = new Models.MsOpZenmerio.MsOpZenmerio();

                modSi1.CORPID = Convert.ToString(Session["COMPANYID"]);
                modSi1.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                modSi1.BSDATE = DateTime.Now.ToString();
                modSi1.BSSTATUS = false;
                modSi1.FEESTATUS = false;
                modSi1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                modSi1.BSNO = model.BSNO;
                modSi1.MBLNO = model.MBLNO;
                modSi1.CUSTOMERNAME = model.CUSTOMERNAME;
                modSi1.ORDERTYPE = "网上订舱";
                modSi1.SHIPPERID = model.SHIPPERID;
                modSi1.CONSIGNEEID = model.CONSIGNEEID;
                modSi1.NOTIFYPARTYID = model.NOTIFYPARTYID;
                modSi1.SHIPPER = model.SHIPPER;
                modSi1.CONSIGNEE = model.CONSIGNEE;
                modSi1.NOTIFYPARTY = model.NOTIFYPARTY;
                modSi1.VESSEL = model.VESSEL;
                modSi1.VOYNO = model.VOYNO;
                modSi1.ETD = model.ETD;
                modSi1.PORTLOADID = model.PORTLOADID;
                modSi1.PORTLOAD = model.PORTLOAD;
                modSi1.PORTDISCHARGEID = model.PORTDISCHARGEID;
                modSi1.PORTDISCHARGE = model.PORTDISCHARGE;
                modSi1.PLACEDELIVERYID = model.PLACEDELIVERYID;
                modSi1.PLACEDELIVERY = model.PLACEDELIVERY;
                modSi1.DESTINATIONID = model.DESTINATIONID;
                modSi1.DESTINATION = model.DESTINATION;
                modSi1.NOBILL = model.NOBILL;
                modSi1.ISSUETYPE = model.ISSUETYPE;
                modSi1.ISSUEDATE = model.ISSUEDATE;
                modSi1.ISSUEPLACE = model.ISSUEPLACE;
                modSi1.BLFRT = model.BLFRT;
                modSi1.PREPARDAT = model.PREPARDAT;
                modSi1.PAYABLEAT = model.PAYABLEAT;
                modSi1.SERVICE = model.SERVICE;
                modSi1.MARKS = model.MARKS;
                modSi1.NOPKGS = model.NOPKGS;
                modSi1.DESCRIPTION = model.DESCRIPTION;
                modSi1.GOODSNAME = model.GOODSNAME;
                modSi1.GROSSWEIGHT = model.GROSSWEIGHT;
                modSi1.MEASUREMENT = model.MEASUREMENT;
                modSi1.PKGS = model.PKGS;
                modSi1.KINDPKGS = model.KINDPKGS;
                modSi1.KGS = model.KGS;
                modSi1.CBM = model.CBM;
                modSi1.TOTALNO = model.TOTALNO;
                modSi1.CNTRTOTAL = model.CNTRTOTAL;
                modSi1.CARRIER = model.CARRIER;
                modSi1.CARGOID = model.CARGOID;
                modSi1.DCLASS = model.DCLASS;
                modSi1.DPAGE = model.DPAGE;
                modSi1.DUNNO = model.DUNNO;
                modSi1.DLABEL = model.DLABEL;
                modSi1.LINKMAN = model.LINKMAN;
                modSi1.REEFERF = model.REEFERF;
                modSi1.TEMPID = model.TEMPID;
                modSi1.TEMPSET = model.TEMPSET;
                modSi1.TEMPMAX = model.TEMPMAX;
                modSi1.TEMPMIN = model.TEMPMIN;
                modSi1.CUSTOMSNUM = model.CUSTOMSNUM;
                modSi1.REMARK = model.REMARK;
                modSi1.STATUS1 = model.STATUS1;
                modSi1.STATUS2 = model.STATUS2;
                modSi1.STATUS3 = model.STATUS3;
                modSi1.STATUS4 = model.STATUS4;
                modSi1.STATUS5 = model.STATUS5;
                modSi1.ISFUMIGATION = model.ISFUMIGATION;
                modSi1.ISSTORAGE = model.ISSTORAGE;
                modSi1.ISLAND = model.ISLAND;
                modSi1.ISCUSTOMS = model.ISCUSTOMS;
                modSi1.ISINSPECTION = model.ISINSPECTION;
                modSi1.ISBOOKING = model.ISBOOKING;
                modSi1.ISAGENT = model.ISAGENT;
                modSi1.ISHBLNO = model.ISHBLNO;
                modSi1.SERVICE9 = model.SERVICE9;
                modSi1.SERVICE10 = model.SERVICE10;
                modSi1.STLNAME = model.STLNAME;
                modSi1.STLDATE = model.STLDATE;
                modSi1.PACKINGTYPE = model.PACKINGTYPE;
                modSi1.BLTYPE = "整箱";
                modSi1.OP = op;
                modSi1.CUSTSERVICE = custservice;
                modSi1.DOC = model.DOC;
                modSi1.CONTRACTNO = model.ContractNo;
                if (modSi1.MASTERNO == null || modSi1.MASTERNO == "")
                {
                    modSi1.MASTERNO = modSi1.BSNO;
                }
                if (modSi1.ETA == "") modSi1.ETA = null;
                if (modSi1.ETD == "") modSi1.ETD = null;
                if (modSi1.STLDATE == "") modSi1.STLDATE = null;
                if (modSi1.ISSUEDATE == "") modSi1.ISSUEDATE = null;
                if (modSi1.CLOSINGDATE == "") modSi1.CLOSINGDATE = null;
                // Import numbering reads the sea-import bill-number setting for the company and
                // falls back to the code rule in the same way as export.
                SysBillNoSet modes = MsSysBillNoSetDAL.GetData("OPLBNAME='海运进口'", Convert.ToString(Session["COMPANYID"]), "");
                if (modes.BILLTYPE != "")
                {
                    modSi1.CUSTNO = MsSysBillNoSetDAL.GetBillNo(modes, (modSi1.ETD ?? "").ToString().Trim(), accdate, "", "");
                }
                else
                {
                    modSi1.CUSTNO = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", modSi1.BSDATE.ToString().Trim(), accdate, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
                modSi1.ACCDATE = accdate;
                
                ModelObjectDB mod = new ModelObjectDB();
                drSave = mod.Save(modSi1);
                strbsno = modSi1.BSNO;
                if (drSave.Success)
                {
                    drSave = MsSeaeOrderDAL.WebAddOrderDetail(model.BSNO, models);
                    drSave = MsSeaeOrderDAL.AuditWebOrder(model.BSNO, model.MBLNO, model.VESSEL, model.VOYNO);
                }
            }
            // On success the reply carries the web booking re-read by BSNO. On failure Data is an
            // empty string.
            if (drSave.Success)
            {
                var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = MsSeaeOrderDAL.GetWebData("BSNO='" + SqlValue(strbsno) + "'") };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
            else
            {
                var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
        }

        public ContentResult AuditBackWebOrder(string data,string orreason)
        {
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);
            // Rejection is recorded by the DAL from BSNO and reason alone. The notification mail
            // goes out only after that succeeds, and its outcome does not affect the reply.
            HcUtility.Comm.DBResult drSave = MsSeaeOrderDAL.AuditBackWebOrder(model.BSNO, orreason);
            if (drSave.Success)
            {
                MsSeaeOrderDAL.SendMailLocalhost("拒绝订舱",model, orreason);
            }
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }

        public ContentResult AuditBackWebOrderForm(string data, string data2, string orreason)
        {
            // Form variant of the rejection. The reply always includes the web booking re-read by
            // BSNO, even when the rejection failed.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data.Replace("}", ",") + data2.Replace("{", ""));
            HcUtility.Comm.DBResult drSave = MsSeaeOrderDAL.AuditBackWebOrder(model.BSNO, orreason);
            string strbsno = model.BSNO;
            if (drSave.Success)
            {
                MsSeaeOrderDAL.SendMailLocalhost("拒绝订舱", model, orreason);
            }
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = MsSeaeOrderDAL.GetWebData("BSNO='" + SqlValue(strbsno) + "'") };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
        /// <summary>
        /// 获取网上订舱主表列表信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetWebBillData(string condition)
        {
            // Unlike GetWebData, the DAL returns the single bill record directly, and data is
            // whatever it returns.
            MsSeaeOrderBill li=MsSeaeOrderDAL.GetWebBillData(condition,null);
            string laJson = JsonConvert.Serialize(new { success = true, message = "查询成功", data = li });
            return new ContentResult { Content = laJson };
        }
        public ContentResult AuditWebOrderBillForm(string data, string data2, string body, string accdate, string op, string custservice)
        {
            // Confirms bill changes for a web booking. The operations record that already exists
            // for the BSNO is loaded and updated, not created.
            MsSeaeOrderBill model = JsonConvert.Deserialize<MsSeaeOrderBill>(data.Replace("}", ",") + data2.Replace("{", ""));
            List<MsOpSeaeWebOrderCtn> models = JsonConvert.Deserialize<List<MsOpSeaeWebOrderCtn>>(body);
            Models.MsOpSeae.MsOpSeae modSi1 = MsOpSeaeDAL.GetData("BSNO='" + SqlValue(model.BSNO) + "'");

            modSi1.CORPID = Convert.ToString(Session["COMPANYID"]);
            modSi1.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            // Each UP flag selects whether its field is taken from the request. For example, if
            // only UPVESSEL and UPVOYNO are true, the update changes vessel and voyage and leaves
            // every other stored value as loaded.
            if (model.UPSHIPPER) modSi1.SHIPPER = model.SHIPPER;
            if (model.UPCONSIGNEE) modSi1.CONSIGNEE = model.CONSIGNEE;
            if (model.UPNOTIFYPARTY) modSi1.NOTIFYPARTY = model.NOTIFYPARTY;
            if (model.UPVESSEL) modSi1.VESSEL = model.VESSEL;
            if (model.UPVOYNO) modSi1.VOYNO = model.VOYNO;
            if (model.UPPORTLOAD) modSi1.PORTLOAD = model.PORTLOAD;
            if (model.UPPORTDISCHARGE) modSi1.PORTDISCHARGE = model.PORTDISCHARGE;
            if (model.UPPLACEDELIVERY) modSi1.PLACEDELIVERY = model.PLACEDELIVERY;
            if (model.UPDESTINATION) modSi1.DESTINATION = model.DESTINATION;
            if (model.UPISSUETYPE) modSi1.ISSUETYPE = model.ISSUETYPE;

            if (model.UPISSUEDATE) modSi1.ISSUEDATE = model.ISSUEDATE;
            if (model.UPISSUEPLACE) modSi1.ISSUEPLACE = model.ISSUEPLACE;
            if (model.UPBLFRT) modSi1.BLFRT = model.BLFRT;
            if (model.UPPREPARDAT) modSi1.PREPARDAT = model.PREPARDAT;
            if (model.UPPAYABLEAT) modSi1.PAYABLEAT = model.PAYABLEAT;
            if (model.UPSERVICE) modSi1.SERVICE = model.SERVICE;
            if (model.UPMARKS) modSi1.MARKS = model.MARKS;
            // Some flags move two related fields together: the package count with its text, weight
            // with gross weight text, and volume with measurement text.
            if (model.UPPKGS)
            {
                modSi1.NOPKGS = model.NOPKGS;
                modSi1.PKGS = model.PKGS;
            }
            if (model.UPKGS)
            {
                modSi1.KGS = model.KGS;
                modSi1.GROSSWEIGHT = model.GROSSWEIGHT;
            }
            if (model.UPCBM)
            {
                modSi1.CBM = model.CBM;
                modSi1.MEASUREMENT = model.MEASUREMENT;
            }
            if (model.UPDESCRIPTION) modSi1.DESCRIPTION = model.DESCRIPTION;
            if (model.UPTOTALNO) modSi1.TOTALNO = model.TOTALNO;
            if (model.UPCARGOID) modSi1.CARGOID = model.CARGOID;
            if (model.UPHSCODE) modSi1.HSCODE = model.HSCODE;
            if (model.UPDCLASS) modSi1.DCLASS = model.DCLASS;
            if (model.UPDPAGE) modSi1.DPAGE = model.DPAGE;
            if (model.UPDUNNO) modSi1.DUNNO = model.DUNNO;
            if (model.UPDLABEL) modSi1.DLABEL = model.DLABEL;

            if (model.UPLINKMAN) modSi1.LINKMAN = model.LINKMAN;
            if (model.UPREEFERF) modSi1.REEFERF = model.REEFERF;
            if (model.UPTEMPID) modSi1.TEMPID = model.TEMPID;
            if (model.UPTEMPSET) modSi1.TEMPSET = model.TEMPSET;
            if (model.UPTEMPMAX) modSi1.TEMPMAX = model.TEMPMAX;
            if (model.UPTEMPMIN) modSi1.TEMPMIN = model.TEMPMIN;

            // The stored record may hold empty date strings, so they are cleared again before it
            // is saved back.
            if (modSi1.ETA == "") modSi1.ETA = null;
            if (modSi1.ETD == "") modSi1.ETD = null;
            if (modSi1.STLDATE == "") modSi1.STLDATE = null;
            if (modSi1.ISSUEDATE == "") modSi1.ISSUEDATE = null;
            if (modSi1.CLOSINGDATE == "") modSi1.CLOSINGDATE = null;
            
            ModelObjectDB mod = new ModelObjectDB();
            // The updated record is saved first. After that succeeds, the bill rows are written
            // and AuditWebOrderBill marks the bill confirmed, and the reply is based on that last
            // result.
            HcUtility.Comm.DBResult drSave = mod.Save(modSi1);
            string strbsno = modSi1.BSNO;
            if (drSave.Success)
            {
                MsSeaeOrderDAL.WebAddOrderBillDetail(model.BSNO, models);
                drSave = MsSeaeOrderDAL.AuditWebOrderBill(model.BSNO, model.MBLNO);
            }
            if (drSave.Success)
            {
                // A successful confirmation returns the bill record re-read by BSNO, so the screen
                // shows the stored values.
                var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = MsSeaeOrderDAL.GetWebBillData("BSNO='" + SqlValue(strbsno) + "'", null) };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
            else
            {
                var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = "" };
                return new ContentResult { Content = JsonConvert.Serialize(laJson) };
            }
        }
        public ContentResult AuditBackWebOrderBill(string data, string orreason)
        {
            // Rejects a bill confirmation by BSNO and reason, sending the notification mail only
            // when the DAL call succeeds.
            Models.MsSeaeOrder.MsSeaeOrder model = JsonConvert.Deserialize<Models.MsSeaeOrder.MsSeaeOrder>(data);
            string strbsno = model.BSNO;
            HcUtility.Comm.DBResult drSave = MsSeaeOrderDAL.AuditBackWebOrderBill(model.BSNO, orreason);
            if (drSave.Success)
            {
                MsSeaeOrderDAL.SendMailLocalhost("拒绝提单确认", model, orreason);
            }
            // The reply always carries the bill record re-read by BSNO, whether the rejection
            // succeeded or not.
            var laJson = new JsonResponse() { Success = drSave.Success, Message = drSave.Message, Data = MsSeaeOrderDAL.GetWebBillData("BSNO='" + SqlValue(strbsno) + "'", null) };
            return new ContentResult { Content = JsonConvert.Serialize(laJson) };
        }
    }
}
