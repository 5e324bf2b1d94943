/*
 * Serves the dispatch-sheet header grid: Index returns the page, GetDataList loads every matching
 * header row from MsRptPcHeadEditDAL and pages it in memory, and SaveList takes the edited rows
 * posted as JSON. SaveList normalizes each row's dates and organization code, and decides whether
 * the row is new or an edit. New rows get a generated bill number and GId. All rows are then
 * handed together to ModelObjectRepository.SaveHead.
 */
using CalbeRo.TruckMng.Helper;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using System.Linq;
using System.Data;
using HcUtility.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;
using CalbeRo.Areas.TruckMng.DAL.MsRptPcHeadEdit;
namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptPcHeadEditController : Controller
    {
        /// <summary>
        /// 车辆管理-》派车单
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取派车单表头数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ValreRelPcHead_ZALDERENEdit> list = MsRptPcHeadEditDAL.GetDataList(condition, sort);
            // Paging happens after the full query, so start=20, limit=10 returns rows 21 to 30,
            // while totalProperty reports the whole list count so the grid pager can show every
            // page.
            IEnumerable<ValreRelPcHead_ZALDERENEdit> Paginglist = list.Skip(start).Take(limit);

            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = list.Count, root = Paginglist.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 保存派车单
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveList(string data)
        {
            // The data parameter is expected to be a JSON array of header rows.
            List<ValreRelPcHead_ZALDERENEdit> list = JsonConvert.Deserialize<List<ValreRelPcHead_ZALDERENEdit>>(data);

            foreach (var model in list)
            {
                if (!string.IsNullOrEmpty(model.ExpDate))
                {
                    // Swaps the ISO date-time separator for a space so the value reads as date,
                    // space, time.
                    model.ExpDate = model.ExpDate.Replace("T", " ");
                }//派车日期
                if (!string.IsNullOrEmpty(model.EndPortDate))
                {
                    // Keeps only the first ten characters, the yyyy-MM-dd part of a date-time
                    // string.
                    model.EndPortDate = model.EndPortDate.Substring(0, 10);//出厂日期
                }
                if (string.IsNullOrEmpty(model.OrgCode))
                {
                    model.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                }
                // Only an empty string or "*" marks a row as new; a null BillNo falls through to
                // the modify branch.
                if (model.BillNo == "" || model.BillNo == "*")
                {
                    model.DbOperationType = DbOperationType.New;
                    model.ModelUIStatus = "I"; //当内码为空或者为*号时 自动生成内码
                    // The numbering rule is looked up by operation name and the session company
                    // id, and blank rule fields fall back to the defaults below.
                    SysBillNoSet s = MsSysBillNoSetDAL.GetData($"OPLBNAME='陆运派车'", Convert.ToString(System.Web.HttpContext.Current.Session["COMPANYID"]), "");
                    if (s.BILLTYPE == "") s.BILLTYPE = "0111";
                    if (s.RULEDATETYPE == "") s.RULEDATETYPE = "业务日期";
                   string awds = model.ExpDate;
                    // The bill number is dated from ExpDate, or from today when ExpDate is empty.
                    if (awds == "" || awds == null) awds = System.DateTime.Now.ToString("yyyy-MM-dd");
                    model.BillNo = MsSysBillNoSetDAL.GetBillNo(s, awds, System.DateTime.Now.ToString("yyyy-MM"), "", "");
                    // GId becomes "PC_" followed by 32 uppercase hex characters from a fresh GUID.
                    model.GId = "PC_" + Guid.NewGuid().ToString("N").ToUpper();
                }
                else
                {
                    model.DbOperationType = DbOperationType.Modify;
                    model.ModelUIStatus = "E";
                }
            }

            DBResult dbResult = new DBResult();
            // New and modified rows are converted together and saved in one SaveHead call, whose
            // success flag and message go back to the client.
            List<ModelObjectBase> listObject = ModelObjectConvert<ValreRelPcHead_ZALDERENEdit>.ToModelObjectList(list);
            ModelObjectRepository modelRep = new ModelObjectRepository();
            dbResult = modelRep.SaveHead(listObject);
            JsonResponse jsonResponse = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };

            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
    }
}
