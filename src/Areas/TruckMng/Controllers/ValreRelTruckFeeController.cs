/*
 * Serves list, detail, create, edit and delete requests for truck fee records as JSON strings for
 * a client-side grid and form. Each read takes the user id, user code and org code from request
 * cookies and passes them with the condition string to the data-access layer, which applies the
 * permission filter. Writes deserialize the posted JSON into a ValreRelTruckFee, set its operation
 * type and UI status, and hand it to the model framework. Create and edit then re-read the stored
 * row by GID so the client gets back the persisted version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.TruckMng.DAL.ValreRelTruck;
using CalbeRo.Areas.TruckMng.Models.ValreRelTruck;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    public class ValreRelTruckFeeController : Controller
    {
        /// <summary>
        /// 首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表,Condition ： GID，TrackNo，FeeDate, '' AS ORDERBY, '' AS ORDERBYTYPE
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        { 
            // condition 传入： GID，TrackNo，FeeDate
            string strUserId = Convert.ToString(CookieConfig.GetCookie_UserId(this.Request));
            string strUserCode = Convert.ToString(CookieConfig.GetCookie_UserCode(this.Request));
            string strOrgCode = Convert.ToString(CookieConfig.GetCookie_OrgCode(this.Request));

            // The data layer returns every matching row and paging happens in memory afterwards,
            // so totalCount is the unpaged size: with 45 matches, start=20 and limit=20 return
            // rows 21 to 40 with totalCount 45.
            List<ValreRelTruckFee> lstValreRelTruckFee = ValreRelTruckDAL.GetTruckFeeList(SqlCondition.Checked(condition), strUserId, strUserCode, strOrgCode, sort);
            var query = lstValreRelTruckFee.Skip(start).Take(limit);

            string strContent = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = lstValreRelTruckFee.Count,data = query.ToList() });
            return new ContentResult { Content = strContent };
        }

        /// <summary>
        /// 获取数据，Condition : "TrackNo = '"+ TrackNo +"') And (FeeDate = '"+ FeeDate +"'"
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string condition)
        {
            // condition 传入：TrackNo，FeeDate
            ValreRelTruckFee oValreRelTruckFee = null;
            string strUserId = Convert.ToString(CookieConfig.GetCookie_UserId(this.Request));
            string strUserCode = Convert.ToString(CookieConfig.GetCookie_UserCode(this.Request));
            string strOrgCode = Convert.ToString(CookieConfig.GetCookie_OrgCode(this.Request));

            // Sort is passed as null because a single record is expected.
            oValreRelTruckFee = ValreRelTruckDAL.GetTruckFee(SqlCondition.Checked(condition), strUserId, strUserCode, strOrgCode, null);       // 带权限的条件查询

            // When nothing matches, an empty entity is sent with success true, so the form shows
            // blank fields instead of receiving null data.
            if (oValreRelTruckFee == null)
            {
                oValreRelTruckFee = new ValreRelTruckFee();
            }
            string strContent = JsonConvert.Serialize(new { success = true, message = "查询成功", data = oValreRelTruckFee });
            return new ContentResult { Content = strContent };
        }

        /// <summary>
        /// 保存：新增，编辑（传入Json参数）
        /// </summary>
        /// <returns></returns>
        public ContentResult CreateTruckFee(string data)
        {
            ValreRelTruckFee oValreRelTruckFee = JsonConvert.Deserialize<ValreRelTruckFee>(data);

            // Add mode with status "I" and a fresh GUID, so any GID in the posted JSON is replaced
            // and each call inserts a new row.
            oValreRelTruckFee.DbOperationType = DbOperationType.add;
            oValreRelTruckFee.ModelUIStatus = "I";
            oValreRelTruckFee.GID = Guid.NewGuid().ToString();
            if (!string.IsNullOrEmpty(oValreRelTruckFee.FeeDate))
            {
                // Keeps only the first ten characters, turning a value like "yyyy-MM-dd HH:mm:ss"
                // into "yyyy-MM-dd"; a non-empty value shorter than ten characters makes Substring
                // throw ArgumentOutOfRangeException.
                oValreRelTruckFee.FeeDate = oValreRelTruckFee.FeeDate.Substring(0, 10);
            }
            //保存框架对象
            ModelObjectRepository _repo = new ModelObjectRepository();
            DBResult result = _repo.Save(oValreRelTruckFee);

            // Cookie values are read only after saving, because they are needed just to re-read
            // the new row under the user's permissions.
            string strUserId = Convert.ToString(CookieConfig.GetCookie_UserId(this.Request));
            string strUserCode = Convert.ToString(CookieConfig.GetCookie_UserCode(this.Request));
            string strOrgCode = Convert.ToString(CookieConfig.GetCookie_OrgCode(this.Request));

            // Data is looked up by the newly generated GID whether or not the save succeeded, so
            // on failure it can come back empty while Message carries the error.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRelTruckDAL.GetTruckFee(" gid= '" +oValreRelTruckFee.GID +"'", strUserId, strUserCode, strOrgCode, "")
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除(传入Ture的数据)
        /// </summary>
        /// <returns></returns>
        public ContentResult DeleteTruckFee(string data)
        {
            ValreRelTruckFee oValreRelTruckFee = JsonConvert.Deserialize<ValreRelTruckFee>(data);

            oValreRelTruckFee.DbOperationType = DbOperationType.add;         // Add
            // Status "D" is what marks this object for deletion; the row is identified by the
            // fields in the posted JSON.
            oValreRelTruckFee.ModelUIStatus = "D";                    // Model: 表示操作框架对象是DELETE

            ModelObjectDB oValreRelTruckFeeDB = new ModelObjectDB();
            // Removal goes through ModelObjectDB.Delete, and Data stays null because there is no
            // row left to return.
            DBResult result = oValreRelTruckFeeDB.Delete(oValreRelTruckFee);             //删除数据

            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null 
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 修改(传入Ture的数据)
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveTruckFee(string data)
        {
            // The posted JSON must carry the GID of an existing row, since the edit and the
            // follow-up lookup both depend on it.
            ValreRelTruckFee oValreRelTruckFee = JsonConvert.Deserialize<ValreRelTruckFee>(data); ;

            // Edit mode with status "E" makes the repository update the row instead of inserting
            // one.
            oValreRelTruckFee.DbOperationType = DbOperationType.edit;         // Edit : 表示编辑状态
            oValreRelTruckFee.ModelUIStatus = "E";                            // Model: 表示操作框架对象是Edit
            if (!string.IsNullOrEmpty(oValreRelTruckFee.FeeDate))
            {
                oValreRelTruckFee.FeeDate = oValreRelTruckFee.FeeDate.Substring(0, 10);
            }
            //保存框架对象
            ModelObjectRepository _repo = new ModelObjectRepository();
            DBResult result = _repo.Save(oValreRelTruckFee);

            string strUserId = Convert.ToString(CookieConfig.GetCookie_UserId(this.Request));
            string strUserCode = Convert.ToString(CookieConfig.GetCookie_UserCode(this.Request));
            string strOrgCode = Convert.ToString(CookieConfig.GetCookie_OrgCode(this.Request));

            // The GID is defaulted to an empty string when null and its single quotes are doubled
            // before it is embedded in the condition text.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRelTruckDAL.GetTruckFee(" gid= '" + (oValreRelTruckFee.GID ?? "").Replace("'", "''") + "'", strUserId, strUserCode, strOrgCode, "")
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
    }
}
