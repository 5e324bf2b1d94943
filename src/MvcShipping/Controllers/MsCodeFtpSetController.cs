/*
 * Serves the FTP-setting screens. Index and Edit return views, and the other actions answer with
 * JSON wrapped in a ContentResult. Reads pass the client's condition together with the session's
 * COMPANYID to MsCodeFtpSetDAL, so lists and lookups stay within the logged-in company. Save turns
 * an opstatus string into a DbOperationType for ModelObjectDB, then reads the row back by GID so
 * the page receives the stored record.
 */
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.FtpSet;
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
    public class MsCodeFtpSetController : Controller
    {
        //
        // GET: /CodeFtpSet/
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }


        /// <summary>
        /// 查询GetDataList
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // Convert.ToString turns a missing session value into an empty string, not null.
            // totalCount is just the size of this unpaged list.
            List<CodeFtpSet> dbmodeList = MsCodeFtpSetDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), sort);

            var jsonresult = new
            {
                success = true,
                message = "查询成功",
                totalCount = dbmodeList.Count(),
                data = dbmodeList.ToList()
            };

            string strjson = JsonConvert.Serialize(jsonresult);

            return new ContentResult()
            {
                Content = strjson
            };
        }

        /// <summary>
        /// 查询单行数据GetData
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeFtpSet dbmode = null;
            
            // Only the "edit" handle loads a record, and when several rows match, the first one
            // wins. Any other handle, or an edit whose condition matches nothing, falls through to
            // a blank CodeFtpSet, so the form always receives a data object.
            if (handle == "edit")
            {
                List<CodeFtpSet> dbmodeList = MsCodeFtpSetDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]));
                if (dbmodeList.Count > 0)
                    dbmode = dbmodeList[0];
            }

            if (dbmode == null)
            {
                dbmode = new CodeFtpSet();
            }

            var jsonresult = new
            {
                success = true,
                message = "查询成功",
                data = dbmode
            };

            string strjson = JsonConvert.Serialize(jsonresult);

            return new ContentResult()
            {
                Content = strjson
            };
        }

        /// <summary>
        /// 保存Save
        /// </summary>
        /// <param name="data">保存提交数据</param>
        public ContentResult Save(string opstatus, string data)
        {
            CodeFtpSet seCodeFtpSet = JsonConvert.Deserialize<CodeFtpSet>(data);

            // "add" stamps CORPID from the session so the new row belongs to the current company,
            // and "edit" marks an update. Any other value, including null, becomes a delete.
            if (opstatus == "add")
            {
                seCodeFtpSet.DbOperationType = DbOperationType.DB_SAVE_ADD;
                seCodeFtpSet.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            else if (opstatus == "edit")
            {
                seCodeFtpSet.DbOperationType = DbOperationType.DB_SAVE_UPDATE;
                seCodeFtpSet.ModelUIStatus = "E";
            }
            else
            {
                seCodeFtpSet.DbOperationType = DbOperationType.DB_SAVE_DELETE;
            }

            ModelObjectDB modelObjectDB = new ModelObjectDB();
            // GID is captured before Save so the saved row can be read again afterwards. When GID
            // goes into the filter, its single quotes are doubled and a null becomes an empty
            // string.
            string gid = seCodeFtpSet.GID;
            DBResult dbResult = modelObjectDB.Save(seCodeFtpSet, "");

            JsonResponse jsonResponse = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message,
                Data = MsCodeFtpSetDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'",Convert.ToString(Session["COMPANYID"]))
            };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }


        /// <summary>
        /// 删除Delete
        /// </summary>
        public ContentResult Delete(string data)
        {
            // Posts straight to ModelObjectDB.Delete without setting DbOperationType or CORPID,
            // and returns only success and message.
            CodeFtpSet seCodeFtpSet = JsonConvert.Deserialize<CodeFtpSet>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            DBResult dbResult = modelObjectDB.Delete(seCodeFtpSet);

            JsonResponse jsonResponse = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }

    }
}
