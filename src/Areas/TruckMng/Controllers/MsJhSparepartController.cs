/*
 * Serves list, detail, save and delete requests for MsJhSparepart records as JSON. Reads go
 * through MsJhSparepartDAL with a condition string supplied by the caller. Writes deserialize the
 * posted JSON into a model, set its DbOperationType and hand it to ModelObjectDB. Save then
 * reloads the record by PcNo, so the client gets the stored state back.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.Models.MsJhSparepart;
using CalbeRo.Areas.TruckMng.DAL.MsJhSparepart;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// 配件信息
    /// </summary>
    [JsonRequestBehavior]
    public class MsJhSparepartController : Controller
    {
        #region 视图
        /// <summary>
        /// 列表页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 填写页
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取配件信息List
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The whole matching list is fetched and paged in memory, and TotalProperty is the
            // full count before Skip and Take.
            var data = MsJhSparepartDAL.GetDataList(condition);//查询数据

            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", TotalProperty = data.Count, Root = data.Skip(start).Take(limit).ToList() });//Json化
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// 获取配件信息详情
        /// </summary>
        /// <param name="handle">handle:add:新增，edit:编辑</param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsJhSparepart m = null;
            // Only 'edit' runs a query. Any other handle, or an edit whose condition matches
            // nothing, falls through to a blank model, so the response always holds a Data object.
            if (handle == "edit")
            {
                var data = MsJhSparepartDAL.GetDataList(condition);//查询数据
                // When several rows match, the first one returned is used.
                if (data.Count > 0) m = data[0];//获取单条数据
            }
            if (m == null)//当没有POST进来值时
            {
                m = new MsJhSparepart();
            }
            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", Data = m });//Json化
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// 保存（新增或编辑）
        /// </summary>
        /// <param name="opstatus">add：新增，edit：编辑，del：删除</param>
        /// <param name="data">主表数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            #region 准备数据
            var m = JsonConvert.Deserialize<MsJhSparepart>(data);
            // Any opstatus other than 'add' or 'edit', including null, is treated as a delete.
            if (opstatus == "add")
            {
                m.DbOperationType = DbOperationType.Add;
                // OrgCode is taken from the request cookie only when adding; an edit keeps
                // whatever OrgCode the posted JSON carries.
                m.OrgCode = CookieConfig.GetCookie_OrgCode(this.Request);
            }
            else if (opstatus == "edit")
            {
                m.DbOperationType = DbOperationType.Update;
            }
            else
            {
                m.DbOperationType = DbOperationType.Delete;
            }
            #endregion

            ModelObjectDB db = new ModelObjectDB();
            // The second argument is empty, so no extra SQL runs with the save.
            DBResult result = db.Save(m, string.Empty);

            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsJhSparepartDAL.GetData("PcNo='" + (m.PcNo ?? string.Empty).Replace("'", "''") + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data">可以为主表，也可以是表体</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // The deleted record is identified by the values the model holds after
            // deserialization. The empty array means no extra statements run with the delete.
            var m = JsonConvert.Deserialize<MsJhSparepart>(data);
            ModelObjectDB db = new ModelObjectDB();
            DBResult result =
                            db.Delete(
                                m,
                                new string[] { });//可以加子级sql等等

            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        #endregion
    }
}
