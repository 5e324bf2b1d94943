/*
 * Handles repair bills, each made of a MsKfWxHead with two child lists, MsKfWxBody and MsKfWxPlu,
 * and also serves lookup lists for the edit form. The list, detail, save and truck-number actions
 * pass the session USERID and the user and org codes from cookies to MsKfWxDAL, so they expect a
 * session holding USERID. Save sends the head and both child lists, each split into rows to keep
 * and rows to delete, to ModelObjectRepository in one call and then reloads the head by BillNo.
 * Delete removes the head along with both child tables, keyed by the same BillNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.Models.MsKfWx;
using CalbeRo.Areas.TruckMng.DAL.MsKfWx;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// 车辆维修
    /// </summary>
    [JsonRequestBehavior]
    public class MsKfWxController : Controller
    {
        #region 视图
        /// <summary>
        /// 列表页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 填写页
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取维修信息List
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The sort string is passed through to the DAL here, but paging still happens in
            // memory, so TotalProperty is the full row count. Session["USERID"] must be set,
            // because calling ToString on a missing entry throws.
            var data = MsKfWxDAL.GetDataList(condition, Session["USERID"].ToString(), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request), sort);//查询数据

            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", TotalProperty = data.Count, Root = data.Skip(start).Take(limit).ToList() });//Json化
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// 获取维修详情
        /// </summary>
        /// <param name="handle">handle:add:新增，edit:编辑</param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsKfWxHead m = null;
            // Only 'edit' runs a query. For any other handle, or when nothing matches, a new head
            // is built with defaults.
            if (handle == "edit")
            {
                var data = MsKfWxDAL.GetDataList(condition, Session["USERID"].ToString(), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request));//查询数据
                if (data.Count > 0) m = data[0];//获取单条数据
            }
            if (m == null)//当没有POST进来值时
            {
                m = new MsKfWxHead();
                // The org comes from the cookie, and the day and amount fields start as the string
                // "0" rather than null.
                m.OrgCode = CookieConfig.GetCookie_OrgCode(this.Request);//机构
                m.REPAIRDAYS = "0";//维修天数
                m.REPAIRAMOUNT = "0";//维修预算费用
                m.MATERIALAMOUNT = "0";//自修材料费用
                m.WORKAMOUNT = "0";//修理人工费用
                m.TYREAMOUNT = "0";//维修轮胎费用
            }
            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", Data = m });//Json化
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// 保存（新增或编辑）
        /// </summary>
        /// <param name="opstatus">add：新增，edit：编辑，del：删除</param>
        /// <param name="data">主表数据</param>
        /// <param name="body">表体数据</param>
        /// <param name="delbody">表体要删除的数据</param>
        /// <param name="bodyplu">配件数据</param>
        /// <param name="delbodyplu">配件要删除的数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body, string delbody, string bodyplu, string delbodyplu)
        {
            #region 准备数据
            // All five payloads are deserialized up front. The two delete lists carry body and
            // parts rows to be removed.
            var m = JsonConvert.Deserialize<MsKfWxHead>(data);
            var mBody = JsonConvert.Deserialize<List<MsKfWxBody>>(body);
            var mDelBody = JsonConvert.Deserialize<List<MsKfWxBody>>(delbody);
            var mPlu = JsonConvert.Deserialize<List<MsKfWxPlu>>(bodyplu);
            var mDelPlu = JsonConvert.Deserialize<List<MsKfWxPlu>>(delbodyplu);
            if (opstatus == "add")
            {
                m.DbOperationType = DbOperationType.Add;
                // ModelUIStatus is "I" for add and "E" for edit; a delete leaves whatever value
                // the posted JSON had.
                m.ModelUIStatus = "I";
                // A new bill number is drawn only for adds. Edits and deletes rely on the BillNo
                // posted in the head, and the reload below depends on it.
                m.BillNo = PubSysDAL.GetBillNo("0101");
                m.UserCode = CookieConfig.GetCookie_UserCode(this.Request);
                m.UserName = CookieConfig.GetCookie_UserName(this.Request);
                m.OrgCode = CookieConfig.GetCookie_OrgCode(this.Request);
                m.OrgName = CookieConfig.GetCookie_OrgName(this.Request);
                m.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                m.DbOperationType = DbOperationType.Update;
                m.ModelUIStatus = "E";
            }
            else
            {
                // Any other opstatus, including null, deletes the head through the same Save call.
                m.DbOperationType = DbOperationType.Delete;
            }
            #endregion

            ModelObjectRepository r = new ModelObjectRepository();
            // The argument order is head, body rows to keep, body rows to delete, parts rows to
            // keep, then parts rows to delete, matching the Deserialize calls above.
            DBResult result = r.Save(m, ModelObjectConvert<MsKfWxBody>.ToModelObjectList(mBody), ModelObjectConvert<MsKfWxBody>.ToModelObjectList(mDelBody), ModelObjectConvert<MsKfWxPlu>.ToModelObjectList(mPlu), ModelObjectConvert<MsKfWxPlu>.ToModelObjectList(mDelPlu));
            // The reply carries the head reloaded by BillNo, so after an add the client receives
            // the generated number. The reload runs even if the save failed.
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsKfWxDAL.GetHeadDataByBillNo(m.BillNo, Session["USERID"].ToString(), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request))
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data">主表数据</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            var m = JsonConvert.Deserialize<MsKfWxHead>(data);
            // Single quotes are doubled, so a BillNo of A'1 becomes 'A''1' in both child deletes,
            // and a null BillNo matches rows whose BillNo is empty.
            string billNo = (m.BillNo ?? string.Empty).Replace("'", "''");
            ModelObjectDB db = new ModelObjectDB();
            // The two extra statements clear the tMsKfWxBody and tMsKfWxPlu rows that share the
            // head's BillNo, alongside the head delete.
            DBResult result =
                            db.Delete(m,
                                        "delete from tMsKfWxBody where BillNo='" + billNo + "'",
                                        "delete from tMsKfWxPlu where BillNo='" + billNo + "'");
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        
        /// <summary>
        /// 获取维修（引用页面）List
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetBodyList(string billno)
        {
            // The filter is built from the bill number alone. Results are not paged, so
            // TotalProperty equals the number of rows in Root.
            string condition = " BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "' ";
            var data = MsKfWxDAL.GetBodyList(condition);//查询数据

            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", TotalProperty = data.Count, Root = data.ToList() });//Json化
            return new ContentResult() { Content = result };
        }
        
        /// <summary>
        /// 获取维修配件（引用页面）List
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetWxPluList(string billno)
        {
            // Uses the same quote doubling and unpaged result as GetBodyList, but for the parts
            // rows of the bill.
            string condition = " BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "' ";
            var data = MsKfWxDAL.GetWxPluList(condition);//查询数据

            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", TotalProperty = data.Count, Root = data.ToList() });//Json化
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// 获取车头列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetTruckNoList(string condition)
        {
            // The truck list is scoped by the session user and by the user and org codes from
            // cookies.
            List<MsKfWxHeadRefValreRelTruck> m = MsKfWxDAL.GetTruckNoList(Session["USERID"].ToString(), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request));
            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", Root = m.ToList() });//Json化
            return new ContentResult() { Content = result };
        }
        
        /// <summary>
        /// 获取维修类型列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWxLxCodeList(string condition)
        {
            // Repair types are fetched without any user or org filter, so this action needs no
            // session.
            List<MsKfWxBodyRefMsKfBzWx> m = MsKfWxDAL.GetWxLxCodeList();
            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", Root = m.ToList() });//Json化
            return new ContentResult() { Content = result };
        }
        #endregion
    }
}
