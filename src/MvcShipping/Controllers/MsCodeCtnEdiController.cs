/*
 * Serves the container EDI code screens. Two actions return views, and the rest are AJAX endpoints
 * that answer with JSON text in a ContentResult. The list reads cover the main grid and its
 * customer, package, vessel, service and discharge-port detail grids. Each passes the raw
 * condition and sort strings to MsCodeCtnEdiDAL and wraps the rows with success, message, total
 * and data. One record is read by GetData and written by Save through ModelObjectDB, where
 * opstatus picks add, update or delete. Detail grids are saved as whole lists tagged with the
 * session company, and are removed one posted record per request.
 */
using CalbeRo.MvcShipping.DAL.MsCodeCtnEdi;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.CodeCtnEdi;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeCtnEdiController : Controller
    {
        /// <summary>
        /// Both view actions render their default view with no model, so the page gets its data
        /// only from the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 返回列表查询
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        public ContentResult GetDataList(String condition, String sort)
        {
            // Condition and sort are passed through unchanged, so all filtering and ordering is
            // decided by the DAL and the controller adds nothing.
            List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetDataList(condition, sort);
            // total is just the number of rows this one call returned; there is no separate count
            // query.
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 返回列表查询(客户DETAIL)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        public ContentResult GetCustList(String condition, String sort)
        {
            // Same response shape as GetDataList; only the DAL query differs, here for the
            // customer detail grid.
            List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetCustList(condition, sort);
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 返回列表查询(包号DETAIL)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        public ContentResult GetPkgsList(String condition, String sort)
        {
            // Package detail grid, built the same way as the other list reads.
            List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetPkgsList(condition, sort);
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 返回列表查询(运输方式DETAIL)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        public ContentResult GetVesselList(String condition, String sort)
        {
            // Vessel (transport mode) detail grid, built the same way.
            List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetVesselList(condition, sort);
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 返回列表查询(服务方式DETAIL)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        public ContentResult GetSERVICEList(String condition, String sort)
        {
            // Service mode detail grid, built the same way.
            List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetSERVICEList(condition, sort);
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 返回列表查询(港口DETAIL)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        public ContentResult GetPORTDISCHARGEList(String condition, String sort)
        {
            // Discharge-port detail grid, built the same way.
            List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetPORTDISCHARGEList(condition, sort);
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 获取单个对象
        /// </summary>
        /// <param name="handle">操作方式</param>
        /// <param name="condition">查询条件</param>
        public ContentResult GetData(string handle, string condition)
        {
            // Any handle other than "edit", for example "add", skips the lookup and falls through
            // to a blank model, so an add form starts empty.
            CodeCtnEdi model = null;
            if (handle == "edit")
            {
                // The overload without sort is used; when several rows match the condition, only
                // the first is returned.
                List<CodeCtnEdi> dataList = MsCodeCtnEdiDAL.GetDataList(condition);
                if (dataList.Count > 0)
                    model = dataList[0];
            }
            // Also reached when edit finds no rows, so the client always gets a data object and
            // success is true even when nothing matched.
            if (model == null)
            {
                model = new CodeCtnEdi();
            }
            string results = JsonConvert.Serialize(new { success = true, message = "查询成功", data = model });
            return new ContentResult { Content = results };
        }
        /// <summary>
        /// 保存对象
        /// </summary>
        public ContentResult Save(String opstatus, string data)
        {
            // data is the JSON of one CodeCtnEdi from the form; opstatus then decides what
            // ModelObjectDB does with it.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            if (opstatus == "add")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                // Only the edit branch also marks the model with UI status "E".
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit", including null, ends up here and makes
                // the save a delete.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            ModelObjectDB dal = new ModelObjectDB();
            // GID is read before saving so the same record can be reread afterwards using the key
            // exactly as posted.
            string gid = model.GID;
            DBResult result = dal.Save(model, "");
            // The reread filters on GID with single quotes doubled, so a key a'b becomes
            // GID='a''b', and a null GID becomes GID=''. Success and Message come from the save
            // itself.
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsCodeCtnEdiDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 保存列表
        /// </summary>
        public ContentResult SaveDetail(string body)
        {
            // body is a JSON array of grid rows; the whole list goes to the DAL in one call.
            List<CodeCtnEdi> dataList = JsonConvert.Deserialize<List<CodeCtnEdi>>(body);            
            // Convert.ToString turns a missing COMPANYID session value into an empty string rather
            // than null, so the DAL always receives a string.
            DBResult result = MsCodeCtnEdiDAL.SaveDetail(dataList, Convert.ToString(Session["COMPANYID"]));
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 保存列表(客户DETAIL)
        /// </summary>
        public ContentResult SaveCustDetail(string body)
        {
            // Customer detail rows, saved as one list with the session company, like SaveDetail.
            List<CodeCtnEdi> dataList = JsonConvert.Deserialize<List<CodeCtnEdi>>(body);
            DBResult result = MsCodeCtnEdiDAL.SaveCustDetail(dataList, Convert.ToString(Session["COMPANYID"]));
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 保存列表(包号DETAIL)
        /// </summary>
        public ContentResult SavePkgsDetail(string body)
        {
            // Package detail rows, saved the same way.
            List<CodeCtnEdi> dataList = JsonConvert.Deserialize<List<CodeCtnEdi>>(body);
            DBResult result = MsCodeCtnEdiDAL.SavePkgsDetail(dataList, Convert.ToString(Session["COMPANYID"]));
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 保存列表(服务方式DETAIL)
        /// </summary>
        public ContentResult SaveSERVICEDetail(string body)
        {
            // Service mode detail rows, saved the same way.
            List<CodeCtnEdi> dataList = JsonConvert.Deserialize<List<CodeCtnEdi>>(body);
            DBResult result = MsCodeCtnEdiDAL.SaveSERVICEDetail(dataList, Convert.ToString(Session["COMPANYID"]));
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 保存列表(港口DETAIL)
        /// </summary>
        public ContentResult SavePORTDISCHARGEDetail(string body)
        {
            List<CodeCtnEdi> dataList = JsonConvert.Deserialize<List<CodeCtnEdi>>(body);
            // Only the discharge-port save also passes the user id. A missing USERID session value
            // becomes an empty string before Trim, so Trim does not throw.
            DBResult result = MsCodeCtnEdiDAL.SavePORTDISCHARGEDetail(dataList, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]).Trim());
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 保存列表(运输方式DETAIL)
        /// </summary>
        public ContentResult SaveVesselDetail(string body)
        {
            // Vessel detail rows, saved the same way as the other detail lists.
            List<CodeCtnEdi> dataList = JsonConvert.Deserialize<List<CodeCtnEdi>>(body);
            DBResult result = MsCodeCtnEdiDAL.SaveVesselDetail(dataList, Convert.ToString(Session["COMPANYID"]));
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }        
        /// <summary>
        /// 一单删除
        /// </summary>
        public ContentResult Delete(string data)
        {
            // The main-record delete goes straight through ModelObjectDB with the posted model.
            // The detail deletes below each call their own DAL method instead.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = dal.Delete(model);
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 多单删除(客户DETAIL)
        /// </summary>
        public ContentResult DeleteCust(string data)
        {
            // Only one posted record is deserialized here and handed to the DAL per request.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = MsCodeCtnEdiDAL.DeleteCust(model);
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 多单删除(包号DETAIL)
        /// </summary>
        public ContentResult DeletePkgs(string data)
        {
            // Same flow as DeleteCust, for the package detail.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = MsCodeCtnEdiDAL.DeletePkgs(model);
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 多单删除(服务方式DETAIL)
        /// </summary>
        public ContentResult DeleteSERVICE(string data)
        {
            // Same flow, for the service mode detail.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = MsCodeCtnEdiDAL.DeleteSERVICE(model);
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 多单删除(港口DETAIL)
        /// </summary>
        public ContentResult DeletePORTDISCHARGE(string data)
        {
            // Same flow, for the discharge-port detail.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = MsCodeCtnEdiDAL.DeletePORTDISCHARGE(model);
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
        /// <summary>
        /// 多单删除(运输方式DETAIL)
        /// </summary>
        public ContentResult DeleteVessel(string data)
        {
            // Same flow, for the vessel detail. As with every delete, only success and message are
            // returned, with no data.
            CodeCtnEdi model = JsonConvert.Deserialize<CodeCtnEdi>(data);
            ModelObjectDB dal = new ModelObjectDB();
            DBResult result = MsCodeCtnEdiDAL.DeleteVessel(model);
            JsonResponse results = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(results) };
        }
    }
}
