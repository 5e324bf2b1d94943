/*
 * Backs the bill-number setting screens and a second set of endpoints for bill types, each
 * answering with JSON text in a ContentResult. Reads pass the posted condition through
 * SqlCondition.Checked and the session COMPANYID to MsSysBillNoSetDAL. Single saves map opstatus
 * to an add, update or delete on the deserialized entity and run it through ModelObjectDB. They
 * then re-read the row by the GID it carried. Bulk saves hand a whole deserialized list with the
 * company id to the DAL, and DeleteBsNo passes only its custno argument on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using HcUtility.Comm;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 单号设置
    /// </summary>
    [JsonRequestBehavior]
    public class MsSysBillNoSetController : Controller
    {
        #region  视图
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        /// <summary>
        /// 获取单号设置【列表】
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // totalRow is the count of rows already fetched, so it always equals the length of
            // data.
            List<SysBillNoSet> entitys = MsSysBillNoSetDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), sort, "");
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalRow = entitys.Count,
                data = entitys.ToList()
            });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 获取单号设置【实体】
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            SysBillNoSet entity = null;
            // Only handle "edit" loads, taking the first row that matches the condition with no
            // sort. Otherwise, or when nothing matches, a blank SysBillNoSet is returned so the
            // edit form can still bind to it.
            if (handle == "edit")
            {
                List<SysBillNoSet> entitys = MsSysBillNoSetDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), null, "");
                if (entitys.Count > 0)
                    entity = entitys[0];
            }
            if (null == entity)
            {
                entity = new SysBillNoSet();
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = entity });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 保存单号设置
        /// </summary>
        /// <param name="opstatus">保存参数</param>
        /// <param name="data">字段json字符串</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            SysBillNoSet entity = JsonConvert.Deserialize<SysBillNoSet>(data);
            // Any opstatus other than "add" or "edit", null included, marks the entity for
            // deletion, and ModelUIStatus "E" is set only with an update. No user or time fields
            // are stamped here.
            if (opstatus == "add")
            {
                entity.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                entity.DbOperationType = DbOperationType.Update;
                entity.ModelUIStatus = "E";
            }
            else
            {
                entity.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectDB dao = new ModelObjectDB();
            // GID is captured before Save and used afterwards to fetch the stored row into the
            // response Data. A null GID becomes '' and a GID like ab'c is sent as GID='ab''c'.
            string guid = entity.GID;
            DBResult result = dao.Save(entity, "");
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            jsonResponse.Data = MsSysBillNoSetDAL.GetData("GID='" + (guid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]), "");
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        /// 删除单号设置
        /// </summary>
        /// <param name="data">字段json字符串</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            SysBillNoSet entity = JsonConvert.Deserialize<SysBillNoSet>(data);
            ModelObjectDB dao = new ModelObjectDB();
            // Returns only success and message; nothing is re-read after deletion.
            DBResult result = dao.Delete(entity, new string[0]);
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        ///保存列表【序列设置】
        /// </summary>
        /// <param name="body">实体集合</param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body)
        {
            // The whole list goes to the DAL in one call together with the session company id.
            // This method only relays the resulting DBResult, with no per-row opstatus handling.
            List<SysBillNoSet> details = JsonConvert.Deserialize<List<SysBillNoSet>>(body);
            DBResult result = MsSysBillNoSetDAL.SaveBillSetDetail(details, Convert.ToString(Session["COMPANYID"]));
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// 获取单据设置【列表】
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetBillTypeDataList(string condition, string sort)
        {
            // Bill types use their own model and a three-argument DAL query, filtered by the
            // session company just as the bill-number list is. totalRow equals the number of rows
            // returned.
            List<CalbeRo.MvcShipping.Models.SysBillType.BillType> entitys = MsSysBillNoSetDAL.GetBillTypeDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), sort);
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalRow = entitys.Count,
                data = entitys.ToList()
            });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 获取账单设置【实体】
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillTypeData(string handle, string condition)
        {
            CalbeRo.MvcShipping.Models.SysBillType.BillType entity = null;
            // Same rule as GetData: a handle other than "edit", or an empty result, gives a new
            // BillType rather than null.
            if (handle == "edit")
            {
                List<CalbeRo.MvcShipping.Models.SysBillType.BillType> entitys = MsSysBillNoSetDAL.GetBillTypeDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), null);
                if (entitys.Count > 0)
                    entity = entitys[0];
            }
            if (null == entity)
            {
                entity = new CalbeRo.MvcShipping.Models.SysBillType.BillType();
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = entity });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 保存账单设置
        /// </summary>
        /// <param name="opstatus">保存参数</param>
        /// <param name="data">字段json字符串</param>
        /// <returns></returns>
        public ContentResult SaveBillType(string opstatus, string data)
        {
            CalbeRo.MvcShipping.Models.SysBillType.BillType entity = JsonConvert.Deserialize<CalbeRo.MvcShipping.Models.SysBillType.BillType>(data);
            // Mirrors Save for bill types: add, edit with ModelUIStatus "E", or delete for any
            // other opstatus.
            if (opstatus == "add")
            {
                entity.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                entity.DbOperationType = DbOperationType.Update;
                entity.ModelUIStatus = "E";
            }
            else
            {
                entity.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectDB dao = new ModelObjectDB();
            string guid = entity.GID;
            DBResult result = dao.Save(entity, "");
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            // The saved row is re-read with GetBillTypeData by the GID captured before Save,
            // quoted the same way as in Save.
            jsonResponse.Data = MsSysBillNoSetDAL.GetBillTypeData("GID='" + (guid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        /// 删除账单设置
        /// </summary>
        /// <param name="data">字段json字符串</param>
        /// <returns></returns>
        public ContentResult DeleteBillType(string data)
        {
            // Deletes directly through ModelObjectDB with an empty string array, not through the
            // Save path. Only success and message are returned, with no data.
            CalbeRo.MvcShipping.Models.SysBillType.BillType entity = JsonConvert.Deserialize<CalbeRo.MvcShipping.Models.SysBillType.BillType>(data);
            ModelObjectDB dao = new ModelObjectDB();
            DBResult result = dao.Delete(entity, new string[0]);
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        ///保存列表【账单设置】
        /// </summary>
        /// <param name="body">实体集合</param>
        /// <returns></returns>
        public ContentResult SaveBillTypeDetail(string body)
        {
            // Bulk counterpart of SaveBillType, relaying the DAL result for the list and the
            // session company id.
            List<CalbeRo.MvcShipping.Models.SysBillType.BillType> details = JsonConvert.Deserialize<List<CalbeRo.MvcShipping.Models.SysBillType.BillType>>(body);
            DBResult result = MsSysBillNoSetDAL.SaveBillTypeDetail(details, Convert.ToString(Session["COMPANYID"]));
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }


        /// <summary>
        /// 删除 营销单号设置
        /// </summary>
        /// <param name="custno"></param>
        /// <returns></returns>
        public ContentResult DeleteBsNo(string custno)
        {
            // Unlike the other endpoints, no session company id is passed; the DAL receives custno
            // and an empty string.
            DBResult result = MsSysBillNoSetDAL.DeleteBsNo(custno, "");
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
    }
}
