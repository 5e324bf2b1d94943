/*
 * Serves the JSON endpoints behind the Index and Edit pages for these bills. GetDataList and
 * GetJieKuan2Body read headers and detail lines through Jiekuan2DAL, and GetData fills the edit
 * form. Save merges the two form halves into one header, persists it with its added and deleted
 * detail lines through ModelObjectRepository, then re-reads the saved header. Delete,
 * SubmitAuditNew, Audit and AuditBack pass deserialized records to the data layer, and the audit
 * calls act as the user ID held in Session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using CalbeRo.Areas.OA.Models.Jiekuan;
using CalbeRo.Areas.OA.DAL.Jiekuan2;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Core;

namespace CalbeRo.Areas.OA.Controllers
{
    [JsonRequestBehavior]
    public class Jiekuan2Controller : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<Jiekuan2mb> datas = Jiekuan2DAL.GetDataList(condition);
            // Paging happens in memory after the full query, so totalCount reports every match,
            // not just the page: with 45 rows, start=20 and limit=10 return rows 21 to 30 with
            // totalCount 45.
            var data = datas.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = datas.Count, root = data.ToList() });
            ContentResult content = new ContentResult() { Content = json };
            return content;
        }



        public ContentResult GetJieKuan2Body(string condition)
        {
            List<Jiekuan2Bodymb> datas = Jiekuan2DAL.GetJieKuan2Body(condition);

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = datas.Count, root = datas.ToList() });
            ContentResult content = new ContentResult() { Content = json };
            return content;

        }



        public ContentResult GetData(string handle, string condition)
        {
            Jiekuan2mb model = null;
            // Only "edit" loads an existing record, taking the first match; any other handle, or
            // an edit that finds nothing, returns a blank model for a new form.
            if (handle == "edit")
            {
                List<Jiekuan2mb> model2 = Jiekuan2DAL.GetDataList(condition);
                if (model2.Count > 0) model = model2[0];
            }

            if (model == null)
            {
                model = new Jiekuan2mb();
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = model });
            ContentResult content = new ContentResult() { Content = json };
            return content;
        }

        public ContentResult Save(string opstatus, string data, string data2, string Jiekuan2Body, string Jiekuan2DelBody)
        {
            // Joins two JSON objects into one by turning the first closing brace into a comma and
            // dropping the second opening brace: {"A":1} and {"B":2} become {"A":1,"B":2}.
            Jiekuan2mb model = JsonConvert.Deserialize<Jiekuan2mb>(data.Replace("}", ",") + data2.Replace("{", ""));
            // The header amount is always saved as "0", whatever the form sent.
            model.AMOUNT = "0";
            var detail = JsonConvert.Deserialize<List<Jiekuan2Bodymb>>(Jiekuan2Body);
            var delDetail = JsonConvert.Deserialize<List<Jiekuan2Bodymb>>(Jiekuan2DelBody);
            if (Jiekuan2Body != "")
            {
                foreach (var item in detail)
                {
                    // Each detail line's UNITPRICE takes the value of its own AMOUNT before
                    // saving.
                    item.UNITPRICE = item.AMOUNT;
                }
            }
            // Any opstatus other than "add" or "edit" is treated as a delete.
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert;
                model.ModelUIStatus = "I";
                // New bills take their GID from PubSysDAL.GetBillNo("0402"), and BILLNO copies it.
                string no = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetBillNo("0402");
                model.GID = no;
                model.BILLNO = model.GID;
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
                model.BILLNO = model.GID;
            }
            else
                model.DbOperationType = DbOperationType.Delete;

            ModelObjectRepository csource = new ModelObjectRepository();
            // Added or changed lines and deleted lines go to the repository as two separate lists
            // in the same Save call as the header.
            var result = csource.Save(model, ModelObjectConvert<Jiekuan2Bodymb>.ToModelObjectList(detail), ModelObjectConvert<Jiekuan2Bodymb>.ToModelObjectList(delDetail));
            // Doubling single quotes keeps the GID inside the SQL string literal, and a null GID
            // becomes an empty string.
            JsonResponse resp = new JsonResponse { Success = result.Success, Message = result.Message, Data = Jiekuan2DAL.GetData("jk.GID='" + (model.GID ?? "").Replace("'", "''") + "'") };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult Delete(string data, string USERID)
        {
            // The payload is read as Jiekuanmb, not Jiekuan2mb, and the USERID comes from the
            // request rather than from Session.
            Jiekuanmb d = JsonConvert.Deserialize<Jiekuanmb>(data);
            ModelObjectDB dbs = new ModelObjectDB();
            DBResult re = dbs.Delete(d, USERID);
            JsonResponse resp = new JsonResponse { Success = re.Success, Message = re.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }


        public ContentResult SubmitAuditNew(string JieKuan2List)
        {
            var JieKuan2 = JsonConvert.Deserialize<List<Jiekuan2mb>>(JieKuan2List);
            // Convert.ToString turns a missing session USERID into an empty string rather than
            // null.
            var result = Jiekuan2DAL.SubmitAuditNew(Convert.ToString(Session["USERID"]), JieKuan2);
            string json = JsonConvert.Serialize(result);
            return new ContentResult() { Content = json };
        }

        public ContentResult Audit(string JieKuan2List)
        {
            var JieKuan2 = JsonConvert.Deserialize<List<Jiekuan2mb>>(JieKuan2List);
            var result = Jiekuan2DAL.Audit(Convert.ToString(Session["USERID"]), JieKuan2);
            string json = JsonConvert.Serialize(result);
            return new ContentResult() { Content = json };
        }
        public ContentResult AuditBack(string JieKuan2List, string reasean)
        {
            var JieKuan2 = JsonConvert.Deserialize<List<Jiekuan2mb>>(JieKuan2List);
            // The return reason is passed to the data layer unchanged with the records being sent
            // back.
            var result = Jiekuan2DAL.AuditBack(Convert.ToString(Session["USERID"]), JieKuan2, reasean);
            string json = JsonConvert.Serialize(result);
            return new ContentResult() { Content = json };
        }



    }
}
