/*
 * Serves a report's list and detail screens as JSON over the session. Every data action first
 * checks that five login values are in the session and answers with a timeout message if any is
 * blank. Otherwise it passes the request values, plus the user and company ids from the session,
 * to RptCwSofpDAL and wraps the DAL's answer as JSON. The main list is paged here in memory. The
 * detail actions add or delete one detail row. After a save, the detail list for the same link is
 * sent back so the page can redraw it without another call.
 */
using CalbeRo.MvcShipping.DAL.RptCwSofpDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models.RptCwSofpEntity;
namespace CalbeRo.MvcShipping.Controllers
{
     /// <summary>
     /// Each data action below repeats the same session check before it does any work, so a change
     /// to the login rule has to be made in all of them.
     /// </summary>
     [JsonRequestBehavior]
     public class RptCwSofpController : Controller
    {
        #region 视图及其他配置处理
        /// <summary>
        /// Returns the default view for the report list page; the data itself comes from the JSON
        /// actions.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// Returns the default view for the edit page, which loads and changes detail rows through
        /// GetDetailList, SaveEdit and DeleteDetail.
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region 增删改查处理
        /// <summary>
        /// 功能：获取数据列表
        /// 日期：2016-05-24
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">每页行数</param>
        /// <param name="sort">排序</param>
        /// <param name="TEMPLATE">模板</param>
        /// <param name="ACCDATE">会计期间</param>
        public ContentResult GetDataList(int start, int limit, string sort, string TEMPLATE, string ACCDATE)
        {
            // Convert.ToString turns a missing session key (null) into an empty string, so a
            // missing key and a blank value both count as a timed-out login. CODENAME and DEPTNAME
            // are checked here even though this action never reads them.
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
            System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // The timeout reply carries only Success and Message, so the client has to test
                // success before it reads totalCount or currPageList.
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            // The DAL returns every matching row, not one page. Only this list call also passes
            // the user id, the display name and the sort text.
            List<RptCwSofpEntity> entitys = RptCwSofpDAL.GetDataList(
            TEMPLATE
            , ACCDATE
            , System.Convert.ToString(Session["USERID"])
            , System.Convert.ToString(Session["SHOWNAME"])
            , System.Convert.ToString(Session["COMPANYID"])
            , sort
            );
            // Paging is done here on the full list: with 57 rows, start=20 and limit=10 return
            // rows 21 to 30, while totalCount stays 57.
            var entitysList = entitys.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = entitys.Count, currPageList = entitysList.ToList() });
            return new ContentResult
            {
                Content = result
            }; 
        }
        /// <summary>
        /// 功能：获取数据列表
        /// 日期：2016-05-24
        /// </summary>
        public ContentResult GetDataListStr(string TEMPLATE, string ACCDATE)
        {
            // Same login check as GetDataList; a blank or missing key returns the timeout message.
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
            System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            // Only TEMPLATE, ACCDATE and the session company id reach the DAL; its result is a
            // single string, not a list of rows.
            string s1 = RptCwSofpDAL.GetDataListStr(
                TEMPLATE
                , ACCDATE
                , System.Convert.ToString(Session["COMPANYID"])
                );
            // The totalCount field carries the DAL's string as it is, so the client reads that
            // field to get the result.
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = s1 });
            return new ContentResult
            {
                Content = result
            }; 
        }
        /// <summary>
        /// 功能：获取数据列表
        /// 日期：2016-05-24
        /// </summary>
        public ContentResult GetDataListSQL(string TEMPLATE, string ACCDATE)
        {
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
            System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            // Builds the same reply shape as GetDataListStr, but the string comes from the DAL's
            // GetDataListSQL.
            string s1 = RptCwSofpDAL.GetDataListSQL(
                TEMPLATE
                , ACCDATE
                , System.Convert.ToString(Session["COMPANYID"])
                );
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = s1 });
            return new ContentResult
            {
                Content = result
            }; 
        }
        /// <summary>
        /// Returns every detail row that matches ACCDATE and condition for the session company,
        /// with no paging.
        /// </summary>
        public ContentResult GetDetailList(string ACCDATE, string condition)
        {
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
            System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            // The condition text from the request goes to the DAL as received. SaveEdit builds the
            // same kind of text itself from LINKGID and LINKNUM.
            List<RptCwSofpDetailEntity> entitys = RptCwSofpDAL.GetDetailList(ACCDATE,condition, System.Convert.ToString(Session["COMPANYID"]));

            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = entitys.Count, currPageList = entitys.ToList() });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// 保存对象
        /// </summary>
        public ContentResult SaveEdit(string data,string LINKGID, string LINKNUM, string ACCDATE)
        {
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
          System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
          System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            else
            {
                // The posted JSON supplies the row's own fields; the lines below then overwrite
                // its key, link fields, balances and modifier.
                RptCwSofpDetailEntity entity = JsonConvert.Deserialize<RptCwSofpDetailEntity>(data);
                // Doubling each quote keeps the value inside the SQL literal: a LINKNUM of O'A
                // becomes 'O''A'. A null value becomes an empty literal.
                string condition = "LINKGID='" + (LINKGID ?? "").Replace("'", "''") + "' and LINKNUM='" + (LINKNUM ?? "").Replace("'", "''") + "'";
                bool exist = true;
                Guid g;
                // A new GUID is made on every call, so each save inserts a new row. Repeated rows
                // are caught only by the duplicate message that Save returns.
                g = Guid.NewGuid();
                entity.GID = g.ToString();
                entity.LINKGID = LINKGID;
                entity.LINKNUM = LINKNUM;
                entity.ACCGID = entity.ACCNAME.ToString();
                // Both quantity balances always start at zero for a newly added row, whatever
                // values the client sent.
                entity.QTYLASTBLC = 0;
                entity.QTYYEARBLC = 0;

                // Records the session user as the one who changed the row.
                entity.MODIFIEDUSER = System.Convert.ToString(Session["USERID"]);

                // Marks the entity for insert, so ModelObjectDB.Save adds a row and does not
                // update one.
                entity.DbOperationType = DbOperationType.Add;
                if (exist)
                {
                    ModelObjectDB box = new HcUtility.Core.ModelObjectDB();
                    DBResult result = box.Save(entity, "");
                    // A save message that contains 重复 (duplicate) is replaced by a fixed message
                    // and no list is sent back. Any other result, success or failure, goes on to
                    // the branch below.
                    if (result.Message.ToString().IndexOf("重复") > -1)
                    {
                        JsonResponse jsonResult = new JsonResponse()
                        {
                            Success = false,
                            Message = "抱歉，不允许保存重复数据！请重新录入"

                        };
                        return new ContentResult
                        {
                            Content = JsonConvert.Serialize(jsonResult)

                        };
                    }
                    else
                    {
                        // The detail list is read again for the same link and period, so the
                        // client gets its grid data back in the same reply, even when the save
                        // failed.
                        JsonResponse jsonResult = new JsonResponse()
                        {
                            Success = result.Success,
                            Message = result.Message,
                            Data = RptCwSofpDAL.GetDetailList(ACCDATE, condition, System.Convert.ToString(Session["COMPANYID"]))
                        };
                        return new ContentResult
                        {
                            Content = JsonConvert.Serialize(jsonResult)

                        };
                    }
                }
                else
                {
                    JsonResponse jsonResult = new JsonResponse()
                    {
                        Success = false,
                        Message = "重复,不允许保存！"

                    };
                    return new ContentResult
                    {
                        Content = JsonConvert.Serialize(jsonResult)

                    };
                }
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        public ContentResult DeleteDetail(string data)
        {
            // Deletes the detail row described by the posted JSON after the usual login check.
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
            System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            /*
            *前端向后台传对象
            *进行反序列化
            */
            var entity = JsonConvert.Deserialize<RptCwSofpDetailEntity>(data);
            /*
            *进行SQL操作
            *对象 
            */
            DBResult result = RptCwSofpDAL.DeleteDetail(entity);
            /*
            *对前端返回的对象
            */
            var jsonResult = new JsonResponse() { Success = result.Success, Message = result.Message };

            // The DAL's success flag and message are passed back unchanged, and no refreshed list
            // is sent with them.
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResult)

            };
        }
        #endregion
        /// <summary>
        /// 计算
        /// </summary>
        /// <returns></returns>
         public ContentResult GetRecount(string TEMPLATE, string ACCDATE)
        {
            // Recalculates the report for TEMPLATE and ACCDATE under the session user and company
            // after the usual login check.
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" ||
            System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
            System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse json = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
            else
            {
                // Nothing is read from this call, so the page must load the list again to see the
                // recalculated figures.
                RptCwSofpDAL.GetRecount(TEMPLATE, ACCDATE, System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["COMPANYID"]));
                // Success is reported whenever GetRecount returns without throwing; totalCount is
                // left empty.
                string result = JsonConvert.Serialize(new { success = true, message = "操作成功！", totalCount = "" });
                return new ContentResult
                {
                    Content = result
                };
            }
        }
    }
}
