/*
 * Serves the general-ledger voucher report screens. Two actions return views, and the rest return
 * JSON strings built from RptCwVouchersGlDAL queries, wrapped in an anonymous object with Success,
 * Message and Data. The two detail list actions first require five session values to be non-blank,
 * and otherwise answer with a Success=false timeout message. The summary, settings and title
 * actions skip that check. The session's USERID and COMPANYID are passed to the DAL along with the
 * caller's condition, subject code and starting accounting month.
 */
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.RptCwVouchersGl;
using CalbeRo.MvcShipping.DAL.RptCwVouchersGlDAL;
using CalbeRo.MvcShipping.Helper;
using System.Linq;
using System;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCwVouchersGlController : Controller
    {
        /// <summary>
        /// 首页
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 获取首页数据
        /// </summary>
        /// <param name="start">起始行号</param>
        /// <param name="limit">限制行数</param>
        /// <param name="sort">排序（进行头部排序点击链接传回，非手动输入）</param>
        /// <param name="condition">查询字符串</param> 
        /// <param name="strCbZKM">科目编号</param> 
        /// <param name="VOUDATEbgn">会计年月开始</param> 
        /// <returns>Json数据</returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string strCbZKM, string VOUDATEbgn)
        {
            // Convert.ToString turns a missing session entry into an empty string, so Trim never
            // sees null. If any one of the five keys is blank, the request is treated as a lost
            // login.
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || System.Convert.ToString(Session["USERID"]).Trim() == ""
                || System.Convert.ToString(Session["CODENAME"]).Trim() == ""
                || System.Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || System.Convert.ToString(Session["DEPTNAME"]).Trim() == ""
                )
            {

                // The timeout reply is still an ordinary content result, so the client must read
                // Success rather than rely on the HTTP status.
                JsonResponse message = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };

                return new ContentResult() { Content = Helper.JsonConvert.Serialize(message) };
            }
            else
            {
                // The DAL receives the header-click sort and returns the full matching set, and
                // the paging is then done here in memory.
                var data = RptCwVouchersGlDAL.GetDataList(condition, strCbZKM, VOUDATEbgn, System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["COMPANYID"]),sort);
                // Example: start=50 and limit=25 yield rows 51 to 75, and a start past the last
                // row yields an empty page.
                var result = data.Skip(start).Take(limit);
                // Count reports the unpaged total so the grid can size its pager, while Data
                // carries only the current page.
                var json = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    Count = data.Count,
                    Data = result.ToList()
                });

                return new ContentResult { Content = json };
            }
        }
        /// <summary>
        /// 获取首页数据
        /// </summary>
        /// <param name="condition">查询字符串</param> 
        /// <param name="strCbZKM">科目编号</param> 
        /// <param name="VOUDATEbgn">会计年月开始</param> 
        /// <returns>Json数据</returns>
        public ContentResult GetDataListStr(string condition, string strCbZKM, string VOUDATEbgn)
        {
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || System.Convert.ToString(Session["USERID"]).Trim() == ""
                || System.Convert.ToString(Session["CODENAME"]).Trim() == ""
                || System.Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || System.Convert.ToString(Session["DEPTNAME"]).Trim() == ""
                )
            {

                JsonResponse message = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };

                return new ContentResult() { Content = Helper.JsonConvert.Serialize(message) };
            }
            else
            {
                // Uses the same filters as GetDataList but with no sort and no paging, and the DAL
                // result is serialized exactly as returned.
                var data = RptCwVouchersGlDAL.GetDataListStr(condition, strCbZKM, VOUDATEbgn, System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["COMPANYID"]));
                var json = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    Data = data
                });

                return new ContentResult { Content = json };
            }
        }
        /// <summary>
        /// 获取汇总数据
        /// </summary>
        public ContentResult GetDataSumList(string condition, string strCbZKM, string VOUDATEbgn)
        {

            // There is no session check here, so a missing USERID or COMPANYID reaches the DAL as
            // an empty string.
            var data = RptCwVouchersGlDAL.GetDataSumList(condition, strCbZKM, VOUDATEbgn, System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["COMPANYID"]));

            var json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = data.ToList()
            });

            return new ContentResult { Content = json };
           
        }

        /// <summary>
        /// 获取数据见参数设置
        /// </summary>
        /// <returns>Json数据</returns>
        public ContentResult GetData()
        {
            // Takes no filters, and the DAL's string is returned as Data under Success=true.
            string data = RptCwVouchersGlDAL.GetData();
            var json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "操作成功！",
                Data = data
            });

            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 获取左边lbTitle数据
        /// </summary>
        /// <returns>Json数据</returns>
        public ContentResult getlbTitle(string condition, string strCbZKM, string VOUDATEbgn)
        {
            // Only the three filters are passed here, without the session's user or company
            // values.
            string data = RptCwVouchersGlDAL.getlbTitle(condition, strCbZKM, VOUDATEbgn);
            var json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "操作成功！",
                Data = data
            });

            return new ContentResult { Content = json };
        }

    }
}
