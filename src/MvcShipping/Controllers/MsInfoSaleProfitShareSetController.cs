/*
 * Manages sales profit-share plans and three kinds of rows tied to them: detail rows, Lx rows and
 * set rows. A plan is saved in steps: the header through ModelObjectDB, then its detail rows and
 * Lx rows through MsInfoSaleProfitShareSetDAL. Each step runs only if the one before it succeeded,
 * and all of them are linked by the GID sent in the plan JSON. List endpoints pass the condition
 * and sort through to the DAL and wrap the rows in PagerModel. Single child rows are deleted
 * directly through ModelObjectDB.Delete. The session company scopes every query except the Lx
 * list.
 */
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsInfoSaleProfitShareSet;
using System.Data;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.InfoSaleProfitShareSet;
using System.Collections.Generic;
using System.Linq;
using CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehaviorAttribute]
    public class MsInfoSaleProfitShareSetController : Controller
    {
        /// <summary>
        /// 主页
        /// </summary>
        /// <returns></returns>
         public ActionResult Index()
         {
             return View();
         }

         public ActionResult Edit()
         {
             return View();
         }
         /// <summary>
         /// 获取提成比利方案列表
         /// </summary>
         /// <param name="condition">自定义条件</param>
         /// <param name="sort">排序</param>
         /// <returns>返回提成比利方案列表</returns>
         public ContentResult GetDataList(string condition, string sort)
         {
             // The sort string is passed through unchanged, and the total given to PagerModel is
             // the count of rows returned.
             List<InfoSaleProfitSharePlan> list = MsInfoSaleProfitShareSetDAL.GetDataList(condition, System.Convert.ToString(Session["COMPANYID"]), sort);
             string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.PagerModel<bool, string, int, List<InfoSaleProfitSharePlan>>(true, "查询成功", list.Count, list.ToList()));
             return new ContentResult { Content = resultJson };
         }

         /// <summary>
         /// 获取单条数据
         /// </summary>
         /// <param name="handle">操作类型</param>
         /// <param name="condition">自定义条件</param>
         /// <returns>返回提成比利方案信息</returns>
         public ContentResult GetData(string handle, string condition)
         {
             InfoSaleProfitSharePlan info = null;
             if (handle == "edit")
             {
                 // The edit path reuses the list query with no sort and keeps the first match. A
                 // condition matching several plans therefore shows whichever row the DAL returns
                 // first, and no match falls through to a blank plan.
                 List<InfoSaleProfitSharePlan> list = MsInfoSaleProfitShareSetDAL.GetDataList(condition, System.Convert.ToString(Session["COMPANYID"]), null);
                 if (list.Count > 0)
                     info = list[0];
             }
             if (info == null)
             {
                 info = new InfoSaleProfitSharePlan();
                 // A new plan records the session's SHOWNAME as creator, not the USERID.
                 info.CREATEUSER = System.Convert.ToString(Session["SHOWNAME"]);
             }
             string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.ModelModel<bool, string, InfoSaleProfitSharePlan>(true, "查询成功", info));
             return new ContentResult { Content = resultJson };
         }

         /// <summary>
         /// 保存提成比利方案明细
         /// </summary>
         /// <param name="opstatus">操作状态(add新增,edit修改,其它删除)</param>
         /// <param name="data">数据模型</param>
         /// <param name="body">明细数据模型</param>
         /// <param name="bodywork">节点数据模型</param>
         /// <returns>返回执行结果</returns>
         public ContentResult Save(string opstatus, string data, string body, string bodywork)
         {
             InfoSaleProfitSharePlan info = JsonConvert.Deserialize<InfoSaleProfitSharePlan>(data);
             List<InfoSaleProfitShareDetail> detail = JsonConvert.Deserialize<List<InfoSaleProfitShareDetail>>(body);
             List<InfoSaleProfitShareLx> lx = JsonConvert.Deserialize<List<InfoSaleProfitShareLx>>(bodywork);
             // Only "add" and "edit" are recognized. Any other value, including a missing one,
             // marks the header for deletion.
             if (opstatus == "add")
             {
                 info.DbOperationType = DbOperationType.Add;
             }
             else if (opstatus == "edit")
             {
                 info.DbOperationType = DbOperationType.Edit;
                 info.ModelUIStatus = "E";
             }
             else
             {
                 info.DbOperationType = DbOperationType.Delete;
             }
             ModelObjectDB mdb = new ModelObjectDB();
             // The GID is read from the client JSON before the header is saved. This value links
             // the detail and Lx rows and drives the reload, so the client must send the plan's
             // GID.
             string infogid = info.GID;//提成比利方案表json的gid      
             // The company always comes from the session and overrides whatever the posted plan
             // held.
             info.COMPANYID = System.Convert.ToString(Session["COMPANYID"]);
             DBResult result = mdb.Save(info, "");//保存主表
             //保存主表后
             //保存明细表数据
             if (result.Success)
                 result = MsInfoSaleProfitShareSetDAL.SaveDetail(detail, infogid);
             // Lx rows are saved only after both the header and the details succeed. The response
             // carries the message of the first step that failed, or of the last step that ran.
             if (result.Success)
                 result = MsInfoSaleProfitShareSetDAL.SaveLxDetail(lx, infogid);
             //返回信息
             JsonResponse response = new JsonResponse
             {
                 Success = result.Success,
                 Message = result.Message,
                 Data = MsInfoSaleProfitShareSetDAL.GetData("GID='" + (infogid ?? "").Replace("'", "''") + "'", System.Convert.ToString(Session["COMPANYID"]))
             };
             // The returned Data reloads the plan with a GID='...' condition whose single quotes
             // are doubled, so a GID of a'b becomes 'a''b'. A null GID becomes an empty string.
             return new ContentResult { Content = JsonConvert.Serialize(response) };
         }

         /// <summary>
         /// 删除单条数据
         /// </summary>
         /// <param name="data">模型数据</param>
         /// <returns>返回执行结果</returns>
         public ContentResult Delete(string data)
         {
             InfoSaleProfitSharePlan info = JsonConvert.Deserialize<InfoSaleProfitSharePlan>(data);
             // Deleting a plan is handed whole to the DAL's DeleteDetail, and its result is
             // returned unchanged.
             DBResult result = MsInfoSaleProfitShareSetDAL.DeleteDetail(info);
             JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
             return new ContentResult { Content = JsonConvert.Serialize(response) };
         }

         /// <summary>
         /// 获取销售利润分享明细方案列表
         /// </summary>
         /// <param name="condition">自定义条件</param>
         /// <param name="sort">排序</param>
         /// <returns>返回明细信息列表</returns>
         public ContentResult GetSaleProfitDetailDataList(string condition, string sort)
         {
             List<InfoSaleProfitShareDetail> list = MsInfoSaleProfitShareSetDAL.GetSaleProfitDetailDataList(condition, System.Convert.ToString(Session["COMPANYID"]), sort);
             string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.PagerModel<bool, string, int, List<InfoSaleProfitShareDetail>>(true, "查询成功", list.Count, list.ToList()));
             return new ContentResult { Content = resultJson };
         }

         /// <summary>
         /// 删除明细数据
         /// </summary>
         /// <param name="data">数据</param>
         /// <returns>执行结果</returns>
         public ContentResult DeleteSaleProfitDetail(string data)
         {
             InfoSaleProfitShareDetail info = JsonConvert.Deserialize<InfoSaleProfitShareDetail>(data);
             ModelObjectDB mdb = new ModelObjectDB();
             // A single detail row is deleted directly through the generic ModelObjectDB, with no
             // session check and no company stamping.
             DBResult result = mdb.Delete(info);
             JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
             return new ContentResult { Content = JsonConvert.Serialize(response) };
         }

         /// <summary>
         /// 获取利润分享节点列表
         /// </summary>
         /// <param name="condition">自定义条件</param>
         /// <param name="sort">排序</param>
         /// <returns>返回节点信息列表</returns>
         public ContentResult GetSaleProfitLxDataList(string condition, string sort)
         {
             // Unlike the other list endpoints, no company id is passed here, so only the
             // condition limits which Lx rows come back.
             List<InfoSaleProfitShareLx> list = MsInfoSaleProfitShareSetDAL.GetSaleProfitLxDataList(condition, sort);
             string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.PagerModel<bool, string, int, List<InfoSaleProfitShareLx>>(true, "查询成功", list.Count, list.ToList()));
             return new ContentResult { Content = resultJson };
         }

         /// <summary>
         /// 删除节点数据
         /// </summary>
         /// <param name="data">数据</param>
         /// <returns>执行结果</returns>
         public ContentResult DeleteSaleProfitLx(string data)
         {
             InfoSaleProfitShareLx info = JsonConvert.Deserialize<InfoSaleProfitShareLx>(data);
             ModelObjectDB mdb = new ModelObjectDB();
             // Same pattern as detail deletion: the posted Lx row goes straight to
             // ModelObjectDB.Delete.
             DBResult result = mdb.Delete(info);
             JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
             return new ContentResult { Content = JsonConvert.Serialize(response) };
         }
         /// <summary>
         /// 获取利润分享设定列表
         /// </summary>
         /// <param name="condition">自定义条件</param>
         /// <param name="sort">排序</param>
         /// <returns>返回设定信息列表</returns>
         public ContentResult GetSaleProfitSetDataList(string condition, string sort)
         {
             // Set rows are listed for the session company, using the caller's sort.
             List<InfoSaleProfitShareSet> list = MsInfoSaleProfitShareSetDAL.GetSaleProfitSetDataList(condition, System.Convert.ToString(Session["COMPANYID"]), sort);
             string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.PagerModel<bool, string, int, List<InfoSaleProfitShareSet>>(true, "查询成功", list.Count, list.ToList()));
             return new ContentResult { Content = resultJson };
         }

         /// <summary>
         /// 删除利润分享设定数据
         /// </summary>
         /// <param name="data">数据</param>
         /// <returns>执行结果</returns>
         public ContentResult DeleteSaleProfitSet(string data)
         {
             InfoSaleProfitShareSet info = JsonConvert.Deserialize<InfoSaleProfitShareSet>(data);
             ModelObjectDB mdb = new ModelObjectDB();
             DBResult result = mdb.Delete(info);
             JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
             return new ContentResult { Content = JsonConvert.Serialize(response) };
         }

         /// <summary>
         /// 保存利润分享设置列表
         /// </summary>
         /// <param name="body">保存数据列表</param>
         /// <returns>返回执行结果</returns>
         public ContentResult SaveSaleProfitSet(string body)
         {
             List<InfoSaleProfitShareSet> info = JsonConvert.Deserialize<List<InfoSaleProfitShareSet>>(body);
             // The whole list is saved in one DAL call with the session company and user id, and
             // any per-row handling is left to the DAL.
             DBResult result = MsInfoSaleProfitShareSetDAL.SaveSaleProfitSet(info, System.Convert.ToString(Session["COMPANYID"]), System.Convert.ToString(Session["USERID"]));
             JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
             return new ContentResult { Content = JsonConvert.Serialize(response) };
         }
    }
}
