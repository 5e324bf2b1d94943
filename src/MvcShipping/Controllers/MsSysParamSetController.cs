/*
 * Backs the system-parameter screens. Index and Edit return views, while the other actions read or
 * write SysParamSet and SysParamValue records through MsSysParamSetDAL and the shared save
 * helpers. Every answer is a JSON ContentResult carrying success and message. Reads hand the
 * client's condition to the DAL unchanged. Save accepts a whole list in one request and commits it
 * through ModelObjectRepository.SaveComm, whereas Delete removes a single posted record with
 * ModelObjectDB.
 */
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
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
    public class MsSysParamSetController : Controller
    {
        //
        // GET: /MsSysParamSet/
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
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // totalCount is the length of the full list returned for the condition, and every row
            // goes out in one payload.
            List<SysParamSet> dbmodeList = MsSysParamSetDAL.GetDataList(condition);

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
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string condition)
        {
            SysParamSet dbmode = null;

            // The first matching row is returned. With no match, a new empty SysParamSet is sent
            // instead, so the client never receives a null data field.
            List<SysParamSet> dbmodeList = MsSysParamSetDAL.GetDataList(condition);
            if (dbmodeList.Count > 0)
                dbmode = dbmodeList[0];

            if (dbmode == null)
            {
                dbmode = new SysParamSet();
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
        /// <param name="body">保存提交数据</param>
        public ContentResult Save(string body)
        {
            // The body is a JSON array, so several parameters are saved together.
            // ModelObjectConvert turns the typed list into the model objects SaveComm expects, and
            // a single DBResult reports the outcome for the whole batch.
            var paramSetList = JsonConvert.Deserialize<List<SysParamSet>>(body);


            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository modelObjectRepository =
                                new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            DBResult dbResult = modelObjectRepository.SaveComm(ModelObjectConvert<SysParamSet>.ToModelObjectList(paramSetList));

            JsonResponse jsonResponse = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };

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
            // Removes one record per call, so the posted JSON here is an object rather than the
            // array that Save takes.
            SysParamSet SysParamSetModel = JsonConvert.Deserialize<SysParamSet>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            DBResult dbResult = modelObjectDB.Delete(SysParamSetModel);

            JsonResponse jsonResponse = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }


        /// <summary>
        /// 查询参数值列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetParamValueList(int start, int limit, string sort, string condition)
        {
            // Unlike GetDataList, this passes the sort string on to the DAL along with the
            // condition.
            List<SysParamValue> dbmodeList = MsSysParamSetDAL.GetParamValueList(condition, sort);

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
    }
}
