/*
 * Serves JSON endpoints for CodeBltype records. List and single-record reads go through
 * MsCodeBltypeDAL, while Save and Delete pass a deserialized entity to ModelObjectDB and wrap its
 * DBResult in a JsonResponse. Index and Edit only return views. The client posts JSON strings that
 * each action deserializes, and every action replies with serialized JSON text in a ContentResult.
 */
using CalbeRo.MvcShipping.DAL.MsBltype;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.CodeBltype;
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
    public class MsCodeBltypeController : Controller
    {

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit() {
            return View();
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        public ContentResult GetDataList(string condition, string sort)
        {
            
                // The condition and sort strings go to the DAL unchanged, and total repeats the
                // row count, so 3 rows give total 3.
                List<CodeBltype> rows = MsCodeBltypeDAL.GetDataList(condition, sort);
                var tmpData = new { success = true, message = "查询成功", total = rows.Count, rows = rows.ToList<CodeBltype>() };
                string json = JsonConvert.Serialize(tmpData);
                return new ContentResult() { Content = json };
           

        }

        public ContentResult GetData(string handle, string condition) {
            CodeBltype data = null;
            // Only the "edit" handle queries the DAL. Any other handle, or a condition that
            // matches nothing, falls through to a blank CodeBltype below. If several rows match,
            // the first one is used.
            if (handle == "edit")
            {
                List<CodeBltype> rows = MsCodeBltypeDAL.GetDataList(condition);
                if (rows.Count > 0)
                    data = rows[0];
            }

            if (data == null)
            {
               
                   data= new CodeBltype();
                
            }
            var tmpData = new {success=true,message="查询成功",data=data };
            string json = JsonConvert.Serialize(tmpData);
            return new ContentResult() { Content = json};
        }

        public ContentResult Save(string opstatus, string data)
        {
            CodeBltype entity = JsonConvert.Deserialize<CodeBltype>(data);
           

            // Any opstatus other than "add" or "edit", including null, is treated as a delete.
            if (opstatus=="add")
            {
                entity.DbOperationType = DbOperationType.OP_ADD;
            }
            else if (opstatus=="edit")
            {
                entity.DbOperationType = DbOperationType.OP_EDIT;
                // Edits also set ModelUIStatus to "E", while adds and deletes leave it as
                // deserialized.
                entity.ModelUIStatus = "E";
            }
            else
            {
                entity.DbOperationType = DbOperationType.OP_DELETE;
            }

           
            // The GID is read before the save so the record can be reloaded afterwards. Single
            // quotes are doubled, so a'b becomes GID='a''b', and a null GID yields GID=''.
            string gid = entity.GID;
            ModelObjectDB db1 = new ModelObjectDB();
            DBResult m_DBResult = db1.Save(entity, "");
            JsonResponse response = new JsonResponse()
            {
                Success = m_DBResult.Success,
                Message = m_DBResult.Message,
                Data = MsCodeBltypeDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult() { Content =JsonConvert.Serialize(response)};
        }

        public ContentResult Delete(string data)
        {
            CodeBltype entity = JsonConvert.Deserialize<CodeBltype>(data);

            ModelObjectDB db1 = new ModelObjectDB();
            // The reply carries only success and message, with no reloaded data, unlike Save.
            DBResult m_DBResult = db1.Delete(entity, new string[0]);

            JsonResponse response = new JsonResponse()
            {
                Success = m_DBResult.Success,
                Message = m_DBResult.Message
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult SaveDetail(string body)
        {
            // The whole posted list goes to the DAL in one call, which returns one combined
            // DBResult.
            List<CodeBltype> entitys = JsonConvert.Deserialize<List<CodeBltype>>(body);
            DBResult m_DBResult = MsCodeBltypeDAL.SaveDetail(entitys);
            JsonResponse response = new JsonResponse()
            {
                Success = m_DBResult.Success,
                Message = m_DBResult.Message
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }
    }
}
