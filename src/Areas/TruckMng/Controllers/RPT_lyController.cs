/*
 * Loads, pages and deletes records for one grid-and-form page. Index only returns the view.
 * GetDataList and GetData both fetch records through RPT_lyDAL.GetDataList using a caller-supplied
 * condition string, then wrap the result in a success/message JSON envelope. Delete rebuilds a
 * model from posted JSON and removes it through ModelObjectDB, passing the database outcome
 * straight back as JSON.
 */
using HcUtility.Comm;
using HcUtility.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.DAL.RPT_ly;
using CalbeRo.Areas.TruckMng.Models.RPT_ly;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class RPT_lyController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
		/// <summary>
        ///获取留样记录列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The full matching set is loaded first and paged in memory afterwards, so sort is
            // never used here and totalCount always reflects every match.
            List<RPT_lymb> list = RPT_lyDAL.GetDataList(condition);

            // Example: with 25 matches, start 20 and limit 10 return items 20–24 with totalCount
            // 25; a start past the end gives an empty page.
            var page = list.Skip(start)
                        .Take(limit);

            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",

                totalCount = list.Count,
                myObject = page.ToList<RPT_lymb>(),
            });
            return new ContentResult { Content = result };
        }
		/// <summary>
        /// 根据传过来的handle，加载表单数据
        /// </summary>
        /// <param name="handle">add或者edit</param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            RPT_lymb md = null;
            //如果是编辑，这么由传过来的condition加载数据
            if (handle == "edit")
            {
                List<RPT_lymb> list = RPT_lyDAL.GetDataList(condition);
                // If the condition matches several records, only the first is returned; no match
                // leaves md null.
                if (list.Count > 0) md = list[0];
            }
            //如果没有数据，那么实例化一个对象，让前台加载默认数据
            if (md == null)
            {
                // Add mode, or an edit whose condition found nothing, returns a
                // default-constructed model so the form still receives an object to bind.
                md = new RPT_lymb();
            }

            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                myObject = md
            });

            return new ContentResult { Content = result };
        }
		/// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // The data parameter holds a single record as JSON, not a list.
            RPT_lymb md = JsonConvert.Deserialize<RPT_lymb>(data);

            ModelObjectDB mdDB = new ModelObjectDB();
            DBResult result = mdDB.Delete(md);

            // Only the Success and Message from DBResult reach the client.
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }
    }
}
