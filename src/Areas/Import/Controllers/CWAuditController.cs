/*
 * Serves the audit pages and the JSON endpoints behind them, all keyed to the user ID held in
 * session. Save turns posted JSON into fee records, stamps each with the current time and user,
 * and writes them in one batch through the repository. GetAuditDataList loads the user's full
 * result set, then pages it in memory. GetChFeeDo returns deduction details unpaged.
 */
using CalbeRo.Areas.Import.DAL.CW;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.TruckMng.DAL.Comm;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;

namespace CalbeRo.Areas.Import.Controllers
{
    /// <summary>
    /// 财务审核控制器类
    /// </summary>
    [JsonRequestBehavior]
    public class CWAuditController : Controller
    {
        /// <summary>
        /// 复核控
        /// </summary>
        /// <returns> </returns>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="chfeebody"> </param>
        /// <returns> </returns>
        public ContentResult Save(string chfeebody)
        {
            //反序列化返回数据
            List<MsChFee> chfee_list = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            // If the body deserializes to null the stamping loop is skipped, but the batch save
            // below still runs.
            if (chfee_list != null)
            {
                foreach (var node in chfee_list)
                {
                    node.MODIFIEDTIME = DateTime.Now.ToString();
                    // Indexing Session directly throws when USERID is absent, unlike the
                    // Convert.ToString read in GetAuditDataList, which yields an empty string.
                    node.MODIFIEDUSER = Session["USERID"].ToString();
                }
            }
            // The whole list goes to the repository in a single Save call, and only its overall
            // Success and Message are reported back.
            ModelObjectRepository repo = new ModelObjectRepository();
            //进行批量保存
            DBResult result = repo.Save(ModelObjectConvert<MsChFee>.ToModelObjectList(chfee_list));
            //返回保存状态
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 获取审核列表数据
        /// </summary>
        /// <param name="start"> 起始数 </param>
        /// <param name="limit"> 每页显示数 </param>
        /// <param name="sort"> 排序 </param>
        /// <param name="condition"> 查询条件 </param>
        /// <returns> </returns>
        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition)
        {
            string USERID = Convert.ToString(Session["USERID"]);
            List<XXHmb> list = CWAdvancePaymentDAL.GetAuditDataList(condition, sort, USERID);
            // Paging happens after the full query. For example, start=20 and limit=10 returns
            // items 21 to 30, while total stays the full count so the client can work out the page
            // count.
            List<XXHmb> new_list = list.Skip(start).Take(limit).ToList<XXHmb>();
            string strJsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, FileNodeList = new_list.ToList<XXHmb>() });
            return new ContentResult() { Content = strJsonData };
        }
        
        /// <summary>
        /// 获取服抵费用明细
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetChFeeDo(string condition)
        {
            //获取客户抵扣明细
            List<MsChFeeDo> data = MsChFeeDAL.GetChFeeDo(condition);
            // Here total is simply the row count, since this list is not paged.
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = data.Count, ChFeeDo = data.ToList() });
            return new ContentResult() { Content = str };
        }
    }
}
