/*
 * Backs the insurance company maintenance pages: Index and Edit return views, and the other
 * actions exchange JSON with them. Lists and single records come from
 * ValreRelInsureLtdDAL.GetDataList using the caller's condition. Writes go through ModelObjectDB,
 * with the operation chosen by DbOperationType. After a save, the record is read back by Code so
 * the page receives the stored state along with the success flag and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.Models.ValreRelInsureLtd;
using CalbeRo.Areas.TruckMng.DAL.ValreRelInsureLtd;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelInsureLtdController : Controller
    {

        #region 数据查询和数据保存
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 保险公司信息
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Every matching row is loaded, and paging happens in memory with Skip and Take.
            // totalCount is the full match count, so 45 matches with start 40 and limit 20 return
            // 5 rows and totalCount 45.
            List<ValreRelInsureLtd> lstValreRelInsureLtd = ValreRelInsureLtdDAL.GetDataList(condition);
            var query = lstValreRelInsureLtd.Skip(start).Take(limit);
            string strContent = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = lstValreRelInsureLtd.Count, data = query.ToList() });
            return new ContentResult { Content = strContent };
        }

        /// <summary>
        ///获取模型对象 
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            //参数	
            // handle = "edit":数据编辑操作；handle<>"edit":数据新增操作 
            // condition输入 "Code"
            ValreRelInsureLtd oValreRelInsureLtd = null;
            // Only handle "edit" looks up a record, and it takes the first match when the
            // condition hits several rows. Otherwise, or when nothing matches, an empty object is
            // returned so the form opens with defaults.
            if (handle == "edit")
            {
                List<ValreRelInsureLtd> lstValreRelInsureLtd = ValreRelInsureLtdDAL.GetDataList(condition);
                if (lstValreRelInsureLtd.Count > 0)
                    oValreRelInsureLtd = lstValreRelInsureLtd[0];
            }
            if (oValreRelInsureLtd == null)
            {
                oValreRelInsureLtd = new ValreRelInsureLtd();
            }
            string strContent = JsonConvert.Serialize(new { success = true, message = "查询成功", data = oValreRelInsureLtd });
            return new ContentResult { Content = strContent };
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        /// <param name="data">保险公司数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            ValreRelInsureLtd oValreRelInsureLtd = JsonConvert.Deserialize<ValreRelInsureLtd>(data);

            // Any opstatus other than add or edit, including null, marks the object for deletion.
            if (opstatus == "add")
            {
                oValreRelInsureLtd.DbOperationType = DbOperationType.add;
            }
            else if (opstatus == "edit")
            {
                oValreRelInsureLtd.DbOperationType = DbOperationType.edit;
            }
            else
            {
                oValreRelInsureLtd.DbOperationType = DbOperationType.delete;
            }

            ModelObjectDB oValreRelInsureLtdDB = new ModelObjectDB();
            DBResult result = oValreRelInsureLtdDB.Save(oValreRelInsureLtd);

            // The read-back uses Code with single quotes doubled, and a null Code becomes an empty
            // string. It runs even when the save failed, so Data holds whatever the DAL returns
            // for that Code.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRelInsureLtdDAL.GetData("Code='" + (oValreRelInsureLtd.Code ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除保险公司
        /// </summary>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            ValreRelInsureLtd oValreRelInsureLtd = JsonConvert.Deserialize<ValreRelInsureLtd>(data);

            ModelObjectDB oFmModelTypeDB = new ModelObjectDB();
            // Deletes directly through ModelObjectDB.Delete without setting DbOperationType, and
            // returns only the result flag and message.
            DBResult result = oFmModelTypeDB.Delete(oValreRelInsureLtd);          //删除数据

            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion
    }
}
