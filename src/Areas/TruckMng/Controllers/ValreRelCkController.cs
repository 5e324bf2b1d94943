/*
 * Serves the list and edit pages for ValreRelCk bills, each made of a head record plus body rows
 * linked by BillNo. GetDataList and GetData read heads through ValreRelCkDAL, and GetBodyList
 * reads the body rows of one bill. Save and Delete write through the model-object repository and
 * ModelObjectDB. Each data action answers with JSON text from JsonConvert that carries Success and
 * Message fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.Areas.TruckMng.Models.ValreRelCk;
using CalbeRo.Areas.TruckMng.DAL.ValreRelCk;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.TruckMng.Models;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelCkController : Controller
    {
        /// <summary>
        /// 单据列表
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 单据编辑
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #region 数据交互

        /// <summary>
        /// 获取单据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // All matching heads are loaded and then paged in memory, so totalCount is the full
            // match count, not the page size. For example, 45 matches with start 40 and limit 20
            // return 5 rows and totalCount 45.
            List<ValreRelCkHead> list = ValreRelCkDAL.GetDataList(SqlCondition.Checked(condition));

            var rentitys = list.Skip(start).Take(limit); 

            var jsonResult = new { Success = true, Message = "查询成功", totalCount = list.Count, Data = rentitys.ToList() };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResult)
            };
        }

        /// <summary>
        /// 获取单据数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelCkHead head = null;

            // Only handle edit loads a record; any other handle, or an edit with no match, returns
            // a new blank head for the form.
            if (handle == "edit")
            {
                List<ValreRelCkHead> list = ValreRelCkDAL.GetDataList(SqlCondition.Checked(condition));
                // With several matches, only the first is returned.
                if (list.Count > 0)
                    head = list[0];
            }

            if (head == null)
            {
                head = new ValreRelCkHead();
            }

            var jsonResult = new { Success = true, Message = "查询成功", Data = head };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };
        }


        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <param name="body"></param>
        /// <param name="delbody"></param>
        /// <returns></returns> 
        public ContentResult Save(string opstatus, string data, string body, string delbody)
        {
            // body holds the rows to insert or update and delbody the rows to remove; both go to
            // the repository with the head in one Save call.
            ValreRelCkHead head = JsonConvert.Deserialize<ValreRelCkHead>(data);
            List<ValreRelCkBody> bodylist = JsonConvert.Deserialize<List<ValreRelCkBody>>(body);
            List<ValreRelCkBody> bodydellist = JsonConvert.Deserialize<List<ValreRelCkBody>>(delbody);
            // add fills in the server-side fields: a new bill number from PubSysDAL.GetBillNo with
            // code 0103, the user and organisation from cookies, and the entry time.
            if (opstatus == "add")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                head.ModelUIStatus = "I";
                head.BillNo = PubSysDAL.GetBillNo("0103");
                head.UserCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgName(Request);
                head.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                // edit keeps the posted bill number and creator fields and only marks the head for
                // update.
                head.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                head.ModelUIStatus = "E";
            }
            else
            {
                // Any other opstatus marks the head for deletion.
                head.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repository = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            DBResult dbResult = repository.Save(head, ModelObjectConvert<ValreRelCkBody>.ToModelObjectList(bodylist), ModelObjectConvert<ValreRelCkBody>.ToModelObjectList(bodydellist));
            // The head is read back by BillNo, which after an add is the number generated above,
            // so the client receives the stored values.
            JsonResponse jsonResult = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = ValreRelCkDAL.GetHeadDataByBillNo(head.BillNo)
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };

        }


        /// <summary>
        /// 删除
        /// </summary> 
        public ContentResult Delete(string data)
        {
            ValreRelCkHead head = JsonConvert.Deserialize<ValreRelCkHead>(data);

            ModelObjectDB db = new ModelObjectDB();
            // The extra statement removes the bill's body rows together with the head. The bill
            // number has its quotes doubled because it is pasted into the literal.
            DBResult dbResult = db.Delete(head, new string[] { "delete from tValreRelCkBody where BillNo='" + (head.BillNo ?? "").Replace("'", "''") + "'" });
            JsonResponse jsonResult = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };

        }


        public ContentResult GetBodyList(string billno)
        {
            // The bill number is quoted the same way as in Delete. All body rows are returned
            // without paging, so totalCount equals the number of rows sent.
            string condition = " BillNo='" + (billno ?? "").Replace("'", "''") + "' ";
            List<ValreRelCkBody> list = ValreRelCkDAL.GetBodyList(condition);

            var jsonResult = new { Success = true, Message = "查询成功", totalCount = list.Count, Data = list.ToList() };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResult)
            };
        }

        #endregion
    }
}
