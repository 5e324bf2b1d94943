/*
 * Serves the fee group template pages: two plain views plus JSON endpoints that list groups, load
 * one group for editing, list currency totals, save a group with its detail rows, and delete. Each
 * data endpoint passes the client's condition through SqlCondition.Checked before calling
 * MsCodeFeeGroupTempldateDAL, then serializes an anonymous success object into a ContentResult.
 * Save writes the header through ModelObjectDB, then the detail lists through SaveDetail, and
 * finally reloads the header by its DM_ID.
 */
using System;
using System.Linq;
using CalbeRo.MvcShipping.Models.CodeFeeGroupTemplate;
using CalbeRo.MvcShipping.Helper;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsCodeFeeGroupTemplate;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.MsCodeDuiTemplate;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 费用组模板
    /// </summary>
    [JsonRequestBehavior]
    public class MsCodeFeeGroupTemplateController : Controller
    {
        // GET: /MsCodeFeeGroupTemplate/
        /// <summary>
        /// 费用组详细模板首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 费用组详细模板编辑页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #region 费用组模板

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // start and limit are not used, so the whole filtered, sorted list is returned and
            // totalCount equals its length.
            var lst = MsCodeFeeGroupTempldateDAL.GetDataList(SqlCondition.Checked(condition), sort);
            var strbody = JsonConvert.Serialize(new {success = true, msg = "查询成功", totalCount = lst.Count, data = lst.ToList()});
            return new ContentResult {Content = strbody};
        }

        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeFeeGroup model = null;
            // Only handle "edit" queries the database. Any other handle, or an edit whose
            // condition matches nothing, returns a new empty CodeFeeGroup as blank form defaults.
            // If several rows match, the first is used.
            if (handle == "edit")
            {
                var lst = MsCodeFeeGroupTempldateDAL.GetDataList(SqlCondition.Checked(condition), null);
                if (lst.Count > 0)
                    model = lst[0];
            }
            if (model == null)
            {
                model = new CodeFeeGroup();
            }
            var strbody = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                data = model
            });
            return new ContentResult { Content = strbody };
        }

        /// <summary>
        /// 获取费用组明细汇总列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetTotalCurrList(string condition)
        {
            // Same response shape as GetDataList, but without a sort argument.
            var lst = MsCodeFeeGroupTempldateDAL.GetTotalCurrList(SqlCondition.Checked(condition));
            var strbody = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalCount = lst.Count, data = lst.ToList() });
            return new ContentResult { Content = strbody };
        }


        public ContentResult Save(string opstatus, string data, string drbody, string crbody, string bodytotal)
        {
            // All four JSON strings are parsed before the branch. drbody and crbody both become
            // CodeDuiTemplateFee lists and are passed to SaveDetail separately.
            var model = JsonConvert.Deserialize<CodeFeeGroup>(data);
            var drmodellist = JsonConvert.Deserialize<List<CodeDuiTemplateFee>>(drbody);
            var crmodellist = JsonConvert.Deserialize<List<CodeDuiTemplateFee>>(crbody);
            var totallist = JsonConvert.Deserialize<List<CodeFeeGroupTotal>>(bodytotal);
            // opstatus selects the operation. "add" stamps INPUTBY from the session's SHOWNAME,
            // and "edit" marks an update with ModelUIStatus "E". Any other value, including null,
            // deletes.
            if (opstatus == "add")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                model.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            var db = new HcUtility.Core.ModelObjectDB();
            // The header is saved before the details, so the DM_ID read next is whatever the model
            // holds after this save.
            db.Save(model, "");
            var handle = model.DM_ID;
            // Success and Message in the response come only from SaveDetail.
            var result = MsCodeFeeGroupTempldateDAL.SaveDetail(model, drmodellist, crmodellist, totallist);
            var response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsCodeFeeGroupTempldateDAL.GetData("DM_ID='" + (handle ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult Delete(string data)
        {
            // The payload is parsed as a CodeDuiTemplate, not a CodeFeeGroup, and the response
            // carries no data, only the result flags.
            var tempmodel = JsonConvert.Deserialize<CodeDuiTemplate>(data);
            var result = MsCodeFeeGroupTempldateDAL.DeleteDetail(tempmodel);
            var response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        #endregion
    }
}
