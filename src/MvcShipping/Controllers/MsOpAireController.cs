/*
 * Serves the pages and JSON endpoints for air-export operation records (MsOpAire), their house
 * bills (MsOpAireBill) and the booking applications (MsOpApply) generated from them. The view
 * actions only return pages. The ContentResult actions read request strings, call the DAL classes
 * with the user's Session values (USERID, SHOWNAME, COMPANYID) as scope, and write a JSON string
 * back. Saving an operation record runs in a fixed order: it settles the customer number, counts
 * duplicates of several numbers within the company, fills defaults, writes through ModelObjectDB,
 * and then reloads the stored row for the reply. A customer number is passed to DeleteBsNo when a
 * save fails or a delete succeeds, and every value placed in hand-built WHERE text goes through
 * SqlQuote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Data;
using System.Web.Routing;
using System.Web;
using CalbeRo.MvcShipping.DAL.MsOpAireDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpAire;
using CalbeRo.MvcShipping.Models.MsOpAireBill;
using CalbeRo.MvcShipping.Models.MsOpApply;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsOpApplyDAL;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpAireController : Controller
    {
        /// <summary>
        /// Index through EditView only render their views with no model; every grid and form fills
        /// itself from the JSON actions further down.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult SaleEdit()
        {
            return View();
        }
     
        public ActionResult SaleIndex()
        {
            return View();
        }
        public ActionResult FeeEdit()
        {
            return View();
        }
        public ActionResult FenList()
        {
            return View();
        }
        public ActionResult SeaeFeeView()
        {
            return View();
        }
        public ActionResult FeeAmendEdit()//应收费用修改金额
        {
            return View();
        }
        public ActionResult ReceiptEdit()//实收费设
        {
            return View();
        }
        public ActionResult BillEdit()
        {
            return View();
        }
        public ActionResult FenEdit()
        {
            return View();
        }
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }
        public ActionResult HistryFeeIndex()
        {
            return View();
        }
        public ActionResult HistryBillIndex()
        {
            return View();
        }
        public ActionResult FenBillList()
        {
            return View();
        }
        public ActionResult PiLiangFenFee()
        {
            return View();
        }
        public ActionResult PiLiangOpBill()
        {
            return View();
        }
        public ActionResult EditView()
        {
            return View();
        }
        /// <summary>
        /// 获取表数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition,string load)
        {  
            // The DAL returns every matching row and paging happens here in memory: with 35 rows,
            // start=20 and limit=10 return rows 21 to 30, while totalCount stays 35 so the grid
            // can draw its pager.
            List<MsOpAire> jsonData = MsOpAireDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort,load);
            var am = jsonData.Skip(start).Take(limit);
             string str = JsonConvert.Serialize(new { success = true, strInfo = "查询成功", totalCount = jsonData.Count, data = am.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetSaleDataList(int start, int limit, string sort, string condition, string load)
        {
            // Same in-memory paging as GetDataList, but the rows are scoped only by the user's
            // SHOWNAME, not by user id or company.
            List<MsOpAire> jsonData = MsOpAireDAL.GetSaleDataList(condition, Convert.ToString(Session["SHOWNAME"]), sort, load);
            var am = jsonData.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, strInfo = "查询成功", totalCount = jsonData.Count, data = am.ToList() });
            return new ContentResult { Content = str };
        }

        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Returns one string from the DAL for the same scope as GetDataList, with no paging
            // and no totalCount.
            string num = MsOpAireDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort);
            string str = JsonConvert.Serialize(new { success = true, strInfo = "查询成功", data = num });
            return new ContentResult { Content = str };
        }
        public ContentResult GetFenList(int start, int limit, string sort, string condition)
        {  
            // Same in-memory paging and session scope as GetDataList.
            List<MsOpAire> jsonData = MsOpAireDAL.GetFenList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort);
            var am = jsonData.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, strInfo = "查询成功", totalCount = jsonData.Count, data = am.ToList() });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="handle">parpam:add/edit</param>
        /// <param name="condition">parpam:edit get condition</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {  
            MsOpAire jsonData = null;
            // Only "edit" loads a record. "add", any other handle, and an edit whose condition
            // matches nothing all fall through to a blank record.
            if (handle == "edit")
            {  
                jsonData = MsOpAireDAL.GetData(condition);
            }
            if (jsonData == null)
            {
                // The blank record starts with the current user's SHOWNAME as operator, input
                // person and customer-service person.
                jsonData = new MsOpAire { };
                jsonData.OP = Convert.ToString(Session["SHOWNAME"]);
                jsonData.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                jsonData.CUSTSERVICE = Convert.ToString(Session["SHOWNAME"]);
            }
            string str= JsonConvert.Serialize(new { success = true, strInfo = "查询成功", data = jsonData });
			return new ContentResult { Content = str };
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        /// 
        public ContentResult Save(string opstatus,string data,string data2)
        {
            // Joins two JSON objects into one text by turning the closing brace of data into a
            // comma and dropping the opening brace of data2: {"A":1} and {"B":2} become
            // {"A":1,"B":2}.
            string strall = data.Replace("}", ",") + data2.Replace("{", "");
            MsOpAire jsonData = JsonConvert.Deserialize<MsOpAire>(strall);
            bool success = true;
            string message = "";
            // useCustNo means the company has an active numbering rule for this business.
            // useCustNoEnd records that a number was drawn from that rule during this call, so the
            // number can be released if validation later fails.
            bool useCustNo = false;
            bool useCustNoEnd = false;
            // The rule is looked up by OPLBNAME in the user's company; a non-empty BILLTYPE is
            // taken to mean the rule is in use.
            SysBillNoSet billNoSet = MsSysBillNoSetDAL.GetData("OPLBNAME='空运出口'", Convert.ToString(Session["COMPANYID"]), "");
            if (billNoSet.BILLTYPE != "") useCustNo = true;
            // An empty CUSTNO asks for a number to be assigned. A supplied CUSTNO is checked for
            // uniqueness instead.
            if (jsonData.CUSTNO == "")
            {
                if (useCustNo)
                {
                    SysParamSet paramSet = MsSysParamSetDAL.GetData("PARAMNAME='FENCUSTNOE'");//控制分票启用委托编号规则
                    // A house bill is one whose MASTERNO is set and differs from its own BSNO.
                    // When FENCUSTNOE is "1", a house bill takes a number derived from its master.
                    // Every other record draws a fresh number from the rule, using ETD and
                    // ACCDATE.
                    if (paramSet.PARAMVALUE=="1"&&string.IsNullOrEmpty(jsonData.MASTERNO)==false&& jsonData.BSNO!= jsonData.MASTERNO)
                    {
                        jsonData.CUSTNO = MsSysBillNoSetDAL.GetFenCustNo(jsonData.MASTERNO, "op_aire");
                    }
                    else
                    {
                        jsonData.CUSTNO = MsSysBillNoSetDAL.GetBillNo(billNoSet, jsonData.ETD.ToString().Trim(), jsonData.ACCDATE.ToString().Trim(), "", "");
                        // Only a freshly drawn number is flagged, because a master-derived number
                        // is not released when validation fails.
                        useCustNoEnd = true;
                    }
                }
            }
            else
            {//改
                // Counts other records (different BSNO) in the same company that already carry
                // this CUSTNO; any hit blocks the save.
                int count = MsOpAireDAL.GetRdCount("BSNO<>'" + SqlQuote(jsonData.BSNO) + "' AND CUSTNO='" + SqlQuote(jsonData.CUSTNO) + "' and CORPID='" + SqlQuote(Convert.ToString(Session["COMPANYID"])) + "'");
                if (count != 0)
                {
                    success = false;
                    message = "委托编号";
                }
            }
            // CORPID falls back to the user's company when the client sends none.
            if (jsonData.CORPID == ""||jsonData.CORPID==null) { 
                  jsonData.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            //如果主单号不为空且是分票则排除分票主单号对比
            if (jsonData.MBLNO != "" && jsonData.MBLNO != null&&jsonData.BLTYPE!= "拼箱分票")
            {
                // Excludes every record whose MASTERNO equals this BSNO, so the record itself and
                // the house bills filed under it may share the master bill number. The checks run
                // one after another and each failure overwrites message, so when several numbers
                // clash the reply names only the last one.
                int count = MsOpAireDAL.GetRdCount("MASTERNO<>'" + SqlQuote(jsonData.BSNO) + "' AND MBLNO='" + SqlQuote(jsonData.MBLNO) + "' and CORPID='" + SqlQuote(Convert.ToString(Session["COMPANYID"])) + "'");
                if (count != 0)
                {
                    success = false;
                    message = "主提单号";
                }
            }
            if (jsonData.HBLNO != "" && jsonData.HBLNO != null)
            {
                // House bill and booking numbers are checked the same way as CUSTNO: unique per
                // company, ignoring the record's own BSNO.
                int count = MsOpAireDAL.GetRdCount("BSNO<>'" + SqlQuote(jsonData.BSNO) + "' AND HBLNO='" + SqlQuote(jsonData.HBLNO) + "' and CORPID='" + SqlQuote(Convert.ToString(Session["COMPANYID"])) + "'");
                if (count != 0)
                {
                    success = false;
                    message = "分提单号";
                }
            }
            if (jsonData.ORDERNO != "" && jsonData.ORDERNO != null)
            {
                int count = MsOpAireDAL.GetRdCount("BSNO<>'" + SqlQuote(jsonData.BSNO) + "' AND ORDERNO='" + SqlQuote(jsonData.ORDERNO) + "' and CORPID='" + SqlQuote(Convert.ToString(Session["COMPANYID"])) + "'");
                if (count != 0)
                {
                    success = false;
                    message = "订舱编号";
                }

            }
            // "add" stamps the input person and business date and sets both status flags to false.
            // "edit" marks an update with UI status E. Any other opstatus value, null included,
            // turns the call into a delete of the posted record.
            if (opstatus == "add")
            {
                jsonData.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                jsonData.BSDATE = DateTime.Now;
                jsonData.BSSTATUS = false;
                jsonData.FEESTATUS = false;
                jsonData.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                jsonData.DbOperationType = DbOperationType.Update;
                jsonData.ModelUIStatus = "E";
            }
            else
            {
                jsonData.DbOperationType = DbOperationType.Delete;
            }
            if (jsonData.MASTERNO == null || jsonData.MASTERNO == "")//如果主单号为空 则保存为操作号
            {
                // A record without a master becomes its own master. That is how the house-bill
                // test in the numbering branch recognises a record that is not a house bill.
                jsonData.MASTERNO = jsonData.BSNO;
            }
            //日期暂时转换操作
            if (jsonData.ETA == "") jsonData.ETA = null;
            // Only empty strings are cleared; a date that arrives as null already stays null.
            if (jsonData.ETD == "") jsonData.ETD = null;
            if (jsonData.STLDATE == "") jsonData.STLDATE = null;
            if (jsonData.INSPECTIONDATE == "") jsonData.INSPECTIONDATE = null;
            if (jsonData.CUSTOMDATE == "") jsonData.CUSTOMDATE = null;
            //去除港口中括号
            jsonData.PORTLOAD = MsBaseInfoDAL.DelPortCn(jsonData.PORTLOAD);
            // Both port names pass through DelPortCn after the duplicate checks, so those checks
            // compared the names as posted.
            jsonData.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(jsonData.PORTDISCHARGE);
            //设置空间字段默认值为0
            if (jsonData.KGS == "") jsonData.KGS = "0";
            // Numeric fields travel as strings. Empty ones become "0" so the save has a number,
            // while null values are left as they are.
            if (jsonData.PKGS == "") jsonData.PKGS = "0";
            if (jsonData.CBM == "") jsonData.CBM = "0";
            if (jsonData.FEEKGS == "") jsonData.FEEKGS = "0";
            if (jsonData.PRICE == "") jsonData.PRICE = "0";
            if (jsonData.TTLFREIGHT == "") jsonData.TTLFREIGHT = "0";
            if (jsonData.OTFEE1AMOUNT == "") jsonData.OTFEE1AMOUNT = "0";
            if (jsonData.OTFEE2AMOUNT == "") jsonData.OTFEE2AMOUNT = "0";
            if (jsonData.OTFEE3AMOUNT == "") jsonData.OTFEE3AMOUNT = "0";
            if (jsonData.OTFEE4AMOUNT == "") jsonData.OTFEE4AMOUNT = "0";
            if (jsonData.OTFEE5AMOUNT == "") jsonData.OTFEE5AMOUNT = "0";
            if (jsonData.OTFEE6AMOUNT == "") jsonData.OTFEE6AMOUNT = "0";
            if (jsonData.OTFEE7AMOUNT == "") jsonData.OTFEE7AMOUNT = "0";
            if (jsonData.OTFEE8AMOUNT == "") jsonData.OTFEE8AMOUNT = "0";
            // BSNO is kept before saving so the reply can reload the stored row by its key.
            string BSNO = jsonData.BSNO;
            if (success)
            {
                ModelObjectDB modelObject = new ModelObjectDB();
                DBResult result = modelObject.Save(jsonData);

                if (result.Success)
                {
                  
                }
                else
                {
                    // A failed write passes CUSTNO to DeleteBsNo so the number is not left
                    // reserved for a record that does not exist.
                    MsSysBillNoSetDAL.DeleteBsNo(jsonData.CUSTNO, "");
                }
                // Data is the row read back from the database, so the client sees the stored
                // values rather than what it posted.
                JsonResponse jsonResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpAireDAL.GetData("BSNO='" + SqlQuote(BSNO) + "'") };
                string str = JsonConvert.Serialize(jsonResponse);
                return new ContentResult { Content = str };
            }
            else
            {
                // Only a number drawn in this call is released; a client-supplied or
                // master-derived CUSTNO is left alone.
                if (useCustNoEnd) MsSysBillNoSetDAL.DeleteBsNo(jsonData.CUSTNO, "");
                // The message is the clashing field's name followed by the refusal text.
                JsonResponse jsonResponse = new JsonResponse { Success = false, Message = message + "重复,不允许保存！" };
                string str = JsonConvert.Serialize(jsonResponse);
                return new ContentResult { Content = str };
            }            
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
             MsOpAire jsonData = JsonConvert.Deserialize<MsOpAire>(data);
            // When GetFeeCount returns true, fees exist for this BSNO and the delete is refused
            // before anything is written.
            bool bl = MsOpAireDAL.GetFeeCount(jsonData.BSNO);
            if (bl == true)
             {
                  JsonResponse json = new JsonResponse { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！"};
                  string str0 = JsonConvert.Serialize(json);
                 return new ContentResult { Content = str0 };
             }
             ModelObjectDB modelObject = new ModelObjectDB();
             DBResult result = modelObject.Delete(jsonData);
                // Once the delete succeeds, the record's customer number is passed to DeleteBsNo.
                if (result.Success)
                {
                   MsSysBillNoSetDAL.DeleteBsNo(jsonData.CUSTNO, "");
                }
                JsonResponse jsonResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = null };
                string str = JsonConvert.Serialize(jsonResponse);
                return new ContentResult { Content = str };
            }
        /// <summary>
        /// 获取分提单列表数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillList(int start, int limit, string sort, string condition)
        {  
            // Same in-memory paging as GetDataList, but house-bill rows are filtered only by
            // condition, with no session scope.
            List<MsOpAireBill> jsonData = MsOpAireDAL.GetBillList(condition, sort);
            var am = jsonData.Skip(start).Take(limit);
             string str = JsonConvert.Serialize(new { success = true, strInfo = "查询成功", totalCount = jsonData.Count, data = am.ToList() });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取分提单单条数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillData(string handle, string condition)
        {
            MsOpAireBill jsonData = null;
            // As in GetData, a non-edit handle or a missing row yields a blank house bill with the
            // current user as input person.
            if (handle == "edit")
            {
                jsonData = MsOpAireDAL.GetBillData(condition);
            }
            if (jsonData == null)
            {
                jsonData = new MsOpAireBill { };
                jsonData.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            string str = JsonConvert.Serialize(new { success = true, strInfo = "查询成功", data = jsonData });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 分提单保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult BillSave(string opstatus, string data,string body)
        {
            // Unlike Save, the house bill arrives as one JSON object and is saved with no
            // duplicate checks and no number assignment.
            MsOpAireBill jsonData = JsonConvert.Deserialize<MsOpAireBill>(data);
            if (opstatus == "add")
            {
                jsonData.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                // A new house bill gets its AS_ID key from a fresh GUID here. The same key is used
                // to reload the bill after saving.
                jsonData.AS_ID = Guid.NewGuid().ToString();
                jsonData.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                jsonData.DbOperationType = DbOperationType.Update;
                jsonData.ModelUIStatus = "E";
            }
            else
            {
                jsonData.DbOperationType = DbOperationType.Delete;
            }
            //日期暂时转换操作
            if (jsonData.ETA == "") jsonData.ETA = null;
            // Same empty-to-null date cleaning as Save, with ISSUEDATE added.
            if (jsonData.ETD == "") jsonData.ETD = null;
            if (jsonData.ISSUEDATE == "") jsonData.ISSUEDATE = null;
            //设置空间字段默认值为0
            if (jsonData.KGS == "") jsonData.KGS = "0";
            // Same empty-to-"0" defaults as Save, with TOTALAMOUNT added.
            if (jsonData.PKGS == "") jsonData.PKGS = "0";
            if (jsonData.CBM == "") jsonData.CBM = "0";
            if (jsonData.FEEKGS == "") jsonData.FEEKGS = "0";
            if (jsonData.PRICE == "") jsonData.PRICE = "0";
            if (jsonData.TTLFREIGHT == "") jsonData.TTLFREIGHT = "0";
            if (jsonData.TOTALAMOUNT == "") jsonData.TOTALAMOUNT = "0";
            if (jsonData.OTFEE1AMOUNT == "") jsonData.OTFEE1AMOUNT = "0";
            if (jsonData.OTFEE2AMOUNT == "") jsonData.OTFEE2AMOUNT = "0";
            if (jsonData.OTFEE3AMOUNT == "") jsonData.OTFEE3AMOUNT = "0";
            if (jsonData.OTFEE4AMOUNT == "") jsonData.OTFEE4AMOUNT = "0";
            if (jsonData.OTFEE5AMOUNT == "") jsonData.OTFEE5AMOUNT = "0";
            if (jsonData.OTFEE6AMOUNT == "") jsonData.OTFEE6AMOUNT = "0";
            if (jsonData.OTFEE7AMOUNT == "") jsonData.OTFEE7AMOUNT = "0";
            if (jsonData.OTFEE8AMOUNT == "") jsonData.OTFEE8AMOUNT = "0";
            ModelObjectDB modelObject = new ModelObjectDB();
            string ID = jsonData.AS_ID;
            DBResult result = modelObject.Save(jsonData);
            // The reply carries the house bill reloaded by AS_ID; on edit the key is the one the
            // client posted.
            JsonResponse jsonResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpAireDAL.GetBillData("AS_ID='" + SqlQuote(ID) + "'") };
            string str = JsonConvert.Serialize(jsonResponse);
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 分提单删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult BillDelete(string data)
        {
            MsOpAireBill jsonData = JsonConvert.Deserialize<MsOpAireBill>(data);
            ModelObjectDB modelObject = new ModelObjectDB();
            // House bills are deleted with no fee check and no number release, unlike Delete.
            DBResult result = modelObject.Delete(jsonData);
            JsonResponse jsonResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            string str = JsonConvert.Serialize(jsonResponse);
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 代订舱生成业务
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public ContentResult SaveBG(string data,string data2)
        {
            // Merges data and data2 the same way Save does. It then copies selected fields into a
            // new booking application and does not save the air record itself.
            string strall = data.Replace("}", ",") + data2.Replace("{", "");
            MsOpAire jsonData = JsonConvert.Deserialize<MsOpAire>(strall);
            MsOpApply apply = new MsOpApply();
            // GetRuleUse decides whether the 委托编号 rule applies for type "4". If it does, the
            // number comes from getCodeRule with the user's id and company.
            bool useCustNo = MsBaseInfoDAL.GetRuleUse("委托编号", "4");
            if(useCustNo)
            { 
                apply.CUSTNO = MsOpApplyDAL.getCodeRule("委托编号", "CUSTNO", apply.BSDATE.ToString().Trim(), apply.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (apply.CORPID == "" || apply.CORPID == null)
            {
                apply.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // MASTERNO links the new application back to the air record through its BSNO.
            apply.MASTERNO = jsonData.BSNO;
            apply.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            apply.BSDATE = DateTime.Now;
            apply.DbOperationType = DbOperationType.Add;
            apply.CUSTOMERNAME = jsonData.CUSTOMERNAME;
            apply.MBLNO = jsonData.MBLNO;
            apply.VESSEL = jsonData.VESSEL;
            apply.BSSOURCE = jsonData.BSSOURCE;
            apply.BSSOURCEDETAIL = jsonData.BSSOURCEDETAIL;
            apply.ETD = jsonData.ETD;
            apply.ETA = jsonData.ETA;
            // Empty counts become 0. Any other text goes through Convert, which throws on text
            // that is not a number and turns null into 0.
            if (jsonData.PKGS == "") apply.PKGS = 0; else apply.PKGS = Convert.ToInt32(jsonData.PKGS);
            if (jsonData.KGS == "") apply.KGS = 0; else apply.KGS = Convert.ToDecimal(jsonData.KGS);
            if (jsonData.CBM == "") apply.CBM = 0; else apply.CBM = Convert.ToDecimal(jsonData.CBM);
            apply.PORTLOAD = jsonData.PORTLOAD;
            apply.PORTDISCHARGE = jsonData.PORTDISCHARGE;
            apply.SALE = jsonData.SALE;
            apply.SALEDEPT = jsonData.SALEDEPT;
            apply.BSTYPE = "3";//代订舱
            apply.CUSTOMNO = jsonData.CUSTOMNO;
            apply.CUSTOMDATE = jsonData.CUSTOMDATE;
            apply.INSPECTIONNO = jsonData.INSPECTIONNO;
            apply.INSPECTIONDATE = jsonData.INSPECTIONDATE;
            apply.ENTERP = jsonData.ENTERP;
            apply.ENTERPID = jsonData.ENTERPID;
            ModelObjectDB modelObject = new ModelObjectDB();
            DBResult result = modelObject.Save(apply);
            // The database message is replaced by a fixed success or failure text, so the caller
            // sees only whether generation worked.
            if (result.Success)
            {
                result.Success = true;
                result.Message = "生成成功";
            }
            else
            {
                result.Success = false;
                result.Message = "生成过程发生错误";
            }
            JsonResponse jsonResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            string str = JsonConvert.Serialize(jsonResponse);
            return new ContentResult { Content = str };
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: a'b becomes a''b.
        /// null stays null, which concatenates as empty text.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
