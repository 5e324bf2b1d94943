/*
 * Serves a report's pages and its JSON endpoints. Each data action first checks that five session
 * keys are non-blank, then calls a static method on RptCwPLDAL with the request arguments plus
 * session values, and serializes the result into a ContentResult. GetDataList pages the full
 * result in memory, while GetDataListStr and GetDataListSQL return a single string from the data
 * layer. GetDetailList, SaveEdit and DeleteDetail work on detail rows, and SaveEdit inserts one
 * row and then reloads the rows that share its LINKGID. GetRecount runs a recount for a template
 * and date and reports success.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.RptCwPLEntity;
using CalbeRo.MvcShipping.DAL.RptCwPLDAL;
using System.Linq;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCwPLController : Controller
    {
        /// <summary>
        /// Returns the default view; data reaches the page through the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        
        /// <summary>
        /// Returns the edit view, whose rows are loaded and changed through GetDetailList, SaveEdit
        /// and DeleteDetail.
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }

        #region 列表查询

        /// <summary>
        /// 获取所有模板
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, String TEMPLATE, String ACCDATE)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Convert.ToString turns a missing session key into an empty string. So an absent
                // or whitespace-only COMPANYID, USERID, CODENAME, SHOWNAME or DEPTNAME lands here,
                // and the client gets Success=false with the timeout message instead of data. The
                // same guard opens every JSON action in this controller.
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // The data layer returns the whole filtered and sorted list; paging is done here, not
            // in the query.
            List<RptCwPLEntity> list = RptCwPLDAL.GetDataList(TEMPLATE, ACCDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Example: with 45 rows, start=20 and limit=20 give rows 20 to 39, and start=40 gives
            // the last 5. A start beyond the end gives an empty page without error.
            var listPage = list.Skip(start).Take(limit);
            // total is the count before paging, so the grid can size its pager.
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = listPage.ToList()
            });
            return new ContentResult()
            {
                Content = json
            };
        }

        /// <summary>
        /// 获取所有模板
        /// </summary>
        public ContentResult GetDataListStr(String TEMPLATE, String ACCDATE)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // Only COMPANYID from the session is passed here, unlike GetDataList, which also
            // passes the user id and display name.
            string dtlist = RptCwPLDAL.GetDataListStr(TEMPLATE, ACCDATE, Convert.ToString(Session["COMPANYID"]));
            // The string from the data layer goes into data as it is, so the client receives it as
            // a single JSON string value.
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = dtlist
            });
            return new ContentResult()
            {
                Content = json
            };
        }

        /// <summary>
        /// 获取所有模板
        /// </summary>
        public ContentResult GetDataListSQL(String TEMPLATE, String ACCDATE)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // Same shape as GetDataListStr, but through the data layer's GetDataListSQL; the
            // returned string is carried in data.
            string dtlist = RptCwPLDAL.GetDataListSQL(TEMPLATE, ACCDATE, Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = dtlist
            });
            return new ContentResult()
            {
                Content = json
            };
        }

        /// <summary>
        /// 获取会计科目
        /// </summary>
        public ContentResult GetDetailList(String ACCDATE, String condition)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // The raw condition text passes through SqlCondition.Checked before the data layer
            // uses it, with ACCDATE and the session company also narrowing the rows.
            List<RptCwPLDetailEntity> list = RptCwPLDAL.GetDetailList(ACCDATE, SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]));
            // No paging here: every matching detail row is returned, and total equals the row
            // count.
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = list.ToList()
            });
            return new ContentResult()
            {
                Content = json
            };
        }
        #endregion

        #region 保存/删除
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveEdit(String data, String LINKGID, String ACCDATE)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // data holds one detail row as JSON, posted from the edit form.
            RptCwPLDetailEntity jsonRpyCwPl = JsonConvert.Deserialize<RptCwPLDetailEntity>(data);
            // Single quotes are doubled so the value can sit inside a quoted SQL literal, and a
            // null LINKGID becomes LINKGID=''. Example: a'b becomes LINKGID='a''b'.
            String strWhere = "LINKGID='" + (LINKGID ?? "").Replace("'", "''") + "'";

            // A fresh GID on every call means each save inserts a new row; nothing here updates an
            // existing one.
            jsonRpyCwPl.GID = Guid.NewGuid().ToString();
            jsonRpyCwPl.LINKGID = LINKGID;
            // ACCGID is copied from the text in ACCNAME, so the posted ACCNAME must be non-null.
            jsonRpyCwPl.ACCGID = jsonRpyCwPl.ACCNAME.ToString();
            // Both quantity balances start at zero for a new row.
            jsonRpyCwPl.QTYLASTBLC = 0;
            jsonRpyCwPl.QTYBLC = 0;
            jsonRpyCwPl.MODIFIEDUSER = Convert.ToString(Session["USERID"]);

            // Forces an insert, whatever operation type the posted JSON carried.
            jsonRpyCwPl.DbOperationType = DbOperationType.DbCreate;
            ModelObjectDB dbFunction = new ModelObjectDB();
            DBResult dbresult = dbFunction.Save(jsonRpyCwPl);
            // A duplicate is recognized only by the word 重复 appearing in the save message. Any
            // such message returns the fixed duplicate-data reply and skips the reload.
            if (dbresult.Message.ToString().IndexOf("重复")>-1)
            {
                JsonResponse jsonExist = new JsonResponse()
                {
                    Success = false,
                    Message = "抱歉，不允许保存重复数据！请重新录入"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonExist)
                };
            }

            // On any other outcome, the save result is passed on and the detail rows with the same
            // LINKGID are reloaded. The client therefore receives the current rows even when the
            // save reported failure.
            JsonResponse json = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = RptCwPLDAL.GetDetailList(ACCDATE, strWhere, Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(json)
            };
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <returns></returns>
        public ContentResult DeleteDetail(String data)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // The whole posted row goes to the data layer, which decides which fields identify the
            // record to delete.
            RptCwPLDetailEntity jsonRpyCwPl = JsonConvert.Deserialize<RptCwPLDetailEntity>(data);
            
            DBResult dbresult = RptCwPLDAL.DeleteDetail(jsonRpyCwPl);
            JsonResponse json = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(json)
            };
        }
        #endregion

        #region 其它处理/方法
        /// <summary>
        /// 重算
        /// </summary>
        /// <returns></returns>
        public ContentResult GetRecount(String TEMPLATE, String ACCDATE)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }

            // The data layer's return value is not read, so the reply below reports success with
            // an empty data field whenever this call returns without throwing.
            RptCwPLDAL.GetRecount(TEMPLATE, ACCDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "操作成功！",
                data = ""
            });
            return new ContentResult()
            {
                Content = json
            };
        }
        #endregion

    }
}
