/*
 * Backs the truck maintenance pages. List and single-record reads go through ValreRelTruckDAL,
 * scoped by the session user id and by the user and organization codes read from request cookies.
 * Save takes the truck header plus three pairs of JSON child lists (fuel, card and monthly rows,
 * each split into rows to keep and rows to delete). It marks the header's operation from opstatus,
 * writes everything in one ModelObjectRepository.Save call, then reads the truck back. Delete
 * removes a header through ModelObjectDB, and the remaining actions feed the child grids and the
 * driver lookup.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.Models;
using CalbeRo.Areas.TruckMng.Models.ValreRelTruck;
using CalbeRo.TruckMng.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.TruckMng.DAL.ValreRelTruck;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.TruckMng.Models.Card;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelTruckController : Controller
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

            // Convert.ToString gives an empty string when the session has no USERID, so the DAL
            // receives an empty id rather than null.
            List<ValreRelTruck> dList = ValreRelTruckDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // The full list is fetched and then paged in memory. totalCount is the unpaged count
            // the grid needs to work out its page numbers.
            IEnumerable<ValreRelTruck> limitdList = dList.Skip(start).Take(limit);
            var jsonResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dList.Count, data = limitdList.ToList() });

            return new ContentResult { Content = jsonResult };

        }

        public ContentResult GetData(string handle,string condition)
        {
            ValreRelTruck modelData = null;
            // Only the edit handle loads a record. Any other handle value goes straight to a blank
            // model.
            if (handle == "edit")
            {
                List<ValreRelTruck> dList = ValreRelTruckDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                // When the condition matches several trucks, only the first row the DAL returns is
                // used, and no sort is passed.
                if (dList.Count > 0)
                    modelData = dList[0];
            }
           
            // A missing record falls back to a new empty model, so the response always carries
            // data and always reports success.
            if (modelData == null)
            {
                modelData = new ValreRelTruck();
            }
            var jsonResult = JsonConvert.Serialize(new { success = true, message = "查询成功", data = modelData });

            return new ContentResult { Content = jsonResult };
        }

        public ContentResult Save(string opstatus, string data, string body, string delbody, string Cardbody, string Carddelbody, string TruckMonthbody, string TruckMonthdelbody)
        {
            CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck modelData = JsonConvert.Deserialize<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck>(data);
            // Each child list arrives as its own JSON string. body holds the fuel rows to insert
            // or update and delbody the fuel rows to remove. The card and monthly pairs follow the
            // same pattern.
            List<ValreRelTruckFuel> fuleDataList = JsonConvert.Deserialize<List<ValreRelTruckFuel>>(body);
            List<ValreRelTruckFuel> toDelFuelData = JsonConvert.Deserialize<List<ValreRelTruckFuel>>(delbody);

            //新加的表体
            List<CardHeadmb> mBody = JsonConvert.Deserialize<List<CardHeadmb>>(Cardbody);
            List<CardHeadmb> toDelmBody = JsonConvert.Deserialize<List<CardHeadmb>>(Carddelbody);

            //新加的表体
            List<TruckMonthmb> mBodys = JsonConvert.Deserialize<List<TruckMonthmb>>(TruckMonthbody);
            List<TruckMonthmb> toDelmBodys = JsonConvert.Deserialize<List<TruckMonthmb>>(TruckMonthdelbody);

           

            // New records take their OrgCode from the cookie rather than from the posted data.
            // Edits keep whatever OrgCode the client sent.
            if (opstatus == "add")
            {
                modelData.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                modelData.ModelUIStatus = "I";
                modelData.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            }
            else if (opstatus == "edit")
            {
                modelData.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                modelData.ModelUIStatus = "E";
            }
            else
            {
                modelData.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository modelService = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // The argument order is fixed: the header, then the fuel save and delete lists, the
            // card save and delete lists, and the monthly save and delete lists.
            DBResult dbResult = modelService.Save(modelData, ModelObjectConvert<ValreRelTruckFuel>.ToModelObjectList(fuleDataList),
                                                    ModelObjectConvert<ValreRelTruckFuel>.ToModelObjectList(toDelFuelData),
                                                    ModelObjectConvert<CardHeadmb>.ToModelObjectList(mBody),
                                                    ModelObjectConvert<CardHeadmb>.ToModelObjectList(toDelmBody),
                                                    ModelObjectConvert<TruckMonthmb>.ToModelObjectList(mBodys),
                                                    ModelObjectConvert<TruckMonthmb>.ToModelObjectList(toDelmBodys)
                                                    );

            // The truck is read again by TruckNo whatever the save outcome, so the client gets its
            // current stored state. Quotes are doubled to stay inside the SQL string literal, so
            // O'B becomes O''B. A null TruckNo is matched as an empty string.
            JsonResponse res = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message, Data = ValreRelTruckDAL.GetData("TruckNo='" + (modelData.TruckNo ?? string.Empty).Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request)) };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

        public ContentResult Delete(string data)
        {

            CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck modelData = JsonConvert.Deserialize<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck>(data);
            ModelObjectDB modelService = new ModelObjectDB();
            DBResult dbResult = modelService.Delete(modelData, new string[0]);
            JsonResponse res = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            
            return new ContentResult { Content = JsonConvert.Serialize(res) };

        }

        public ContentResult GetBodyList(string billno)
        {
            // The billno argument is compared against the TruckNo column, with the same quote
            // doubling used in Save.
            string strCondition = " TruckNo='" + (billno ?? string.Empty).Replace("'", "''") + "' ";
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel> dList = ValreRelTruckDAL.GetBodyList(strCondition);
            var jsonResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dList.Count, data = dList.ToList() });

            return new ContentResult { Content = jsonResult };

        }
        public ContentResult GetDrvCodeList()
        {
            List<ValreRelTruckRefValreRelDriver> dList = ValreRelTruckDAL.GetDrvCodeList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            var jsonResult = JsonConvert.Serialize(new { success = true, message = "查询成功", data = dList.ToList() });
            return new ContentResult { Content = jsonResult };
        }

        /// <summary>
        /// 获取卡月历史记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetTruckMonthList(string condition)
        {
            // The condition string is handed to the DAL unchanged, and no session or cookie values
            // are passed with it.
            List<TruckMonthmb> dList = ValreRelTruckDAL.GetTruckMonthList(condition);
            var jsonResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dList.Count, data = dList.ToList() });

            return new ContentResult { Content = jsonResult };

        }
    }
}
