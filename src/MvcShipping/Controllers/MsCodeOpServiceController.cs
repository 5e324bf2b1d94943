/*
 * Serves JSON for one service-setting record that has a header and two detail lists, plus the
 * Index and Edit views. Each list action passes a condition string to the DAL and wraps the rows
 * in a success, message, total and data envelope. GetData fills the edit form with either a
 * matching record or a blank one. Save works in a fixed order: it saves the header first, then
 * both detail lists, then reloads the record by OS_ID so the client gets the stored state. Delete
 * works on the header alone.
 */
#region								<using>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.MsCodeOpServiceDAL;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using System.Web.Mvc;
using HcUtility;
using MsCodeOpService = CalbeRo.MvcShipping.Models.MsCodeOpService;
#endregion

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    //作业服务设定
    public class MsCodeOpServiceController : Controller
    {
        #region[View]
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(string condition)
        {
            List<MsCodeOpService.MsCodeOpService> list = MsCodeOpServiceDAL.GetDataList(condition);
            // No paging is applied, so total always equals the number of rows returned in data.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult GetDataCtnList(string condition)
        {
            List<MsCodeOpService.MsCodeOpService> list = MsCodeOpServiceDAL.GetDataCtnList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }

        public ContentResult GetData(string handle, string condition)
        {
            MsCodeOpService.MsCodeOpService data = null;
            #region[edit]
            // Only the "edit" handle queries the database. Any other value, including null, falls
            // through to a new empty object.
            if (handle == "edit")
            {
                List<MsCodeOpService.MsCodeOpService> list = MsCodeOpServiceDAL.GetDataList(condition);
                // If the condition matches several rows, only the first is used. No match leaves
                // data null for the fallback below.
                if (list.Count > 0)
                    data = list[0];
            }
            #endregion

            // This guarantees the response always carries an object, so the form has fields to
            // bind even for a new record.
            if (data == null)
            {
                data = new MsCodeOpService.MsCodeOpService();
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = json };

        }


        public ContentResult GetBodyList(string condition)
        {
            List<MsCodeOpService.MsCodeOpServiceDetail> list = MsCodeOpServiceDAL.GetBodyList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult GetWorkList(string condition)
        {
            List<MsCodeOpService.MsCodeOpServiceDetail> list = MsCodeOpServiceDAL.GetWorkList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }
        #endregion



        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body, string bodywork)
        {
            MsCodeOpService.MsCodeOpService head = JsonConvert.Deserialize<MsCodeOpService.MsCodeOpService>(data);
            List<MsCodeOpService.MsCodeOpServiceDetail> listBodyData = JsonConvert.Deserialize<List<MsCodeOpService.MsCodeOpServiceDetail>>(body);
            List<MsCodeOpService.MsCodeOpServiceDetail> listBodyWorkData = JsonConvert.Deserialize<List<MsCodeOpService.MsCodeOpServiceDetail>>(bodywork);

            // Any opstatus other than "add" or "edit", including null, makes the header save run
            // as a Delete.
            if (opstatus == "add")
            {
                head.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = DbOperationType.Update;
                // ModelUIStatus is set to "E" only on the edit path.
                head.ModelUIStatus = "E";
            }
            else
            {
                head.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectDB mdb = new ModelObjectDB();
            // The header is saved before the details. On failure the method returns early, so no
            // detail rows are written.
            DBResult headRes = mdb.Save(head);
            if (!headRes.Success)
                return new ContentResult { Content = JsonConvert.Serialize(new JsonResponse() { Success = false, Message = headRes.Message }) };

            // OS_ID is read after the header save and used only to reload the record for the
            // response.
            string OS_ID = head.OS_ID;

            // The saved header and both detail lists go to SaveDetail, whose result sets Success
            // and Message. The reload of Data below runs whether or not that save succeeded.
            DBResult res = MsCodeOpServiceDAL.SaveDetail(head, listBodyData, listBodyWorkData);
            JsonResponse jr = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message,
                Data=MsCodeOpServiceDAL.GetData("OS_ID='"+ (OS_ID ?? "").Replace("'", "''")+"'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            MsCodeOpService.MsCodeOpService ls_data = JsonConvert.Deserialize<MsCodeOpService.MsCodeOpService>(data);
            ModelObjectDB roDB = new ModelObjectDB();
            // Only the deserialized header object is passed to ModelObjectDB.Delete. This action
            // does nothing with detail rows.
            DBResult res = roDB.Delete(ls_data);
            JsonResponse jr = new JsonResponse() { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

    }
}
