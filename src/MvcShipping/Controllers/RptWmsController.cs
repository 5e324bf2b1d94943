/*
 * Serves JSON endpoints for WMS settlement records: header lists, one header, detail and fee rows,
 * saving, deleting, and locking or unlocking. Each action reads the user and company from Session,
 * and some also read the user and organisation codes from cookies. It passes them, with the
 * client's condition and sort strings, to RptWmsSettlementListDAL, then wraps the result in a JSON
 * string returned as ContentResult. List actions fetch the full result from the DAL and page it in
 * memory. Write actions first require five Session values to be non-blank, and the save actions
 * re-query afterwards so the client gets a record back with the save outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.RptWmsSettlementListDAL;
using CalbeRo.MvcShipping.Comm;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Models.RptWmsSettlementListEntity;
using CalbeRo.MvcShipping.Models.RptWmsSettlementListViewEntity;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptWmsController : Controller
    {
          
        /// <summary>
        /// 进口跟单信息管理
        /// </summary>
        public ActionResult RptWmsSettlementListIndex()
        {
            return View();
        }

        /// <summary>
        /// 进口跟单信息管理
        /// </summary>
        public ActionResult RptWmsSettlementListEdit()
        {
            return View();
        }

        /// <summary>
        /// 动态查询--查询
        /// </summary> 
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL gets the raw condition and sort from the client, plus session user and
            // company and the cookie user and organisation codes, and returns every matching row;
            // paging happens below, not in the query.
            List<RptWmsSettlementListEntity> tblist = RptWmsSettlementListDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // Paging is done on the full list: start=20, limit=10 yields rows 20 to 29; a start
            // past the end yields an empty page without error.
            var Pagetblist = tblist.Skip(start).Take(limit);
            // totalCount is the size of the whole list, not of the page, so the grid can work out
            // how many pages exist.
            var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = Pagetblist.ToList() };
            string jsons = JsonConvert.Serialize(tbs);
            return new ContentResult { Content = jsons }; 
        }

        /// <summary>
        /// 根据交货号获取信息（edit使用的时候调用当前方法）
        /// </summary>
        public ContentResult GetData(string handle,string condition)
        {
            RptWmsSettlementListEntity tb = null;
            List<RptWmsSettlementListEntity> tblist;
            // Only handle "edit" loads data; any other value, including null, skips the query and
            // falls through to a blank entity.
            if (handle == "edit")
            {
                tblist = RptWmsSettlementListDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                // When the condition matches several rows, only the first in the DAL's order is
                // returned.
                if (tblist.Count > 0)
                    tb = tblist[0];
            }

            // An empty entity gives the form a record with default field values instead of a null
            // data member.
            if (tb == null)
            {
                tb = new RptWmsSettlementListEntity();
            }

            var tbs = new { success = true, message = "查询成功", data = tb };
            string jsons = JsonConvert.Serialize(tbs);
            return new ContentResult { Content = jsons };
        }

        /// <summary>
        /// 动态查询费用对账--查询
        /// </summary> 
        public ContentResult GetBLListData(int start, int limit, string sort, string condition, string condition2, string condition3, string condition4, string strSTARTBILLINGDATE, string strENDBILLINGDATE)
        {
            // Here condition doubles as a mode flag: "edit" loads detail rows already stored for a
            // settlement, selected by condition2, while any other value treats condition to
            // condition4 and the billing date range as filters for candidate fee rows.
            if (condition.Trim() == "edit")
            {
                // The edit branch passes only condition2, user, company and sort; cookie codes are
                // not sent.
                List<RptWmsSettlementDetailEntity> tblist = RptWmsSettlementListDAL.GetDataDetailListEdit(condition2, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), sort);
                var Pagetblist = tblist.Skip(start).Take(limit);
                var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = Pagetblist.ToList() };
                string jsons = JsonConvert.Serialize(tbs);
                return new ContentResult { Content = jsons };
            }
            else
            {
                // This branch also passes the session SHOWNAME and the cookie organisation code,
                // which the edit branch does not.
                List<RptWmsSettlementDetailEntity> tblist = RptWmsSettlementListDAL.GetFeeDataList(condition, condition2, condition3, condition4, strSTARTBILLINGDATE, strENDBILLINGDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), CookieConfig.GetCookie_OrgCode(Request), sort);
                var Pagetblist = tblist.Skip(start).Take(limit);
                var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = Pagetblist.ToList() };
                string jsons = JsonConvert.Serialize(tbs);
                return new ContentResult { Content = jsons };
            }
        }

        /// <summary>
        /// 动态查询运单号明细
        /// </summary> 
        public ContentResult GetMblnoDetailList(string condition, string condition2, string sort)
        {
            // In this action the mode flag is condition2, not condition; "edit" reads the stored
            // details and anything else reads through GetMblnoDetailList.
            if (condition2.Trim() == "edit")
            {
                List<RptWmsSettlementDetailEntity> tblist = RptWmsSettlementListDAL.GetMblnoDetailListEdit(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), sort);
                // No paging here: the whole list is returned, so totalCount always equals the
                // number of rows in data.
                var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = tblist.ToList() };
                string jsons = JsonConvert.Serialize(tbs);
                return new ContentResult { Content = jsons };
            }
            else
            {
                List<RptWmsSettlementDetailEntity> tblist = RptWmsSettlementListDAL.GetMblnoDetailList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), sort);
                var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = tblist.ToList() };
                string jsons = JsonConvert.Serialize(tbs);
                return new ContentResult { Content = jsons };
            }            
        }

        /// <summary>
        /// 动态查询费用明细
        /// </summary> 
        public ContentResult GetFeeDetailList(string condition)
        {
            // The condition string is the only argument; no session user, company or cookie value
            // is passed for this lookup.
            List<ChFeeDetail> tblist = RptWmsSettlementListDAL.GetFeeDetailList(condition);
            var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = tblist.ToList() };
            string jsons = JsonConvert.Serialize(tbs);
            return new ContentResult { Content = jsons };
        }

        /// <summary>
        /// 修改/保存数据
        /// </summary>
        public ContentResult Save(string condition, string opstatus, string data)
        {
            // Convert.ToString on a missing Session entry returns an empty string, so an absent
            // key fails this check just as a blank one does. All five keys must be set, although
            // only USERID and COMPANYID are passed to the DAL below.
            if(Convert.ToString(Session["COMPANYID"]).ToString().Trim()==""
                 || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                // The response has Success false and a message asking the user to log out and log
                // in again; nothing is written.
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = Helper.JsonConvert.Serialize(jr0) };
            }

            // The posted data string goes to the DAL unparsed, together with opstatus and
            // condition; the DAL decides how to read it.
            DBResult result = RptWmsSettlementListDAL.Save(opstatus, data, condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));//保存
                                                                                     
            RptWmsSettlementListEntity tb = null;
            // The re-query uses an empty condition, so Data is the first row the DAL lists for
            // this user and company. Nothing here ties that row to the record just saved.
            List<RptWmsSettlementListEntity> tblist = RptWmsSettlementListDAL.GetDataList(@"", Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), 
                                                                                CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
            if (tblist.Count > 0)
            {
                tb = tblist[0];
            }

            if (tb == null)
            {
                tb = new RptWmsSettlementListEntity();
            }

            // Success and Message come from the save result alone; a failed save still returns the
            // looked-up row or a blank entity as Data.
            JsonResponse jr = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data=tb
            };
            
            return new ContentResult { Content = Helper.JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 修改/保存数据
        /// </summary>
        public ContentResult Save2(string condition, string opstatus, string data)
        {
            // Same session check as Save: a missing or blank value in any of the five keys ends
            // the request before the data is parsed.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = Helper.JsonConvert.Serialize(jr0) };
            }

            // Unlike Save, the posted JSON is turned into an entity here, so the controller can
            // set keys and the operation type before handing it to the DAL.
            RptWmsSettlementListEntity dp = Helper.JsonConvert.Deserialize<RptWmsSettlementListEntity>(data);

            if (opstatus == "add")
            {
                // New records get a GID of "WMSD" followed by the 32 hex digits of a new Guid with
                // hyphens removed, 36 characters in all.
                dp.GID = "WMSD" + Guid.NewGuid().ToString().Replace("-", "");
                // The settlement number for a new record comes from PubSysDAL.GetBillNo using this
                // code; edit and delete keep the DUINO sent by the client.
                dp.DUINO = PubSysDAL.GetBillNo("0302");
                dp.CREATEUSER = Convert.ToString(Session["USERID"]);
                dp.CREATETIME = DateTime.Now;
                // Any opstatus other than "add" or "edit", including null or a misspelt value, is
                // treated as a delete.
                dp.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
                dp.DbOperationType = DbOperationType.Edit;
            else
                dp.DbOperationType = DbOperationType.Delete;

            HcUtility.Comm.DBResult result = RptWmsSettlementListDAL.Save(dp, condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            
            RptWmsSettlementListEntity tb = null;

            // The saved record is re-read by its DUINO, with each single quote doubled so that a
            // quote cannot end the SQL string literal: AB'1 becomes DUINO='AB''1'.
            List<RptWmsSettlementListEntity> tblist = RptWmsSettlementListDAL.GetDataList(" DUINO='"+dp.DUINO.ToString().Trim().Replace("'", "''")+"'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]),
                                                                                CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
            if (tblist.Count > 0)
            {
                tb = tblist[0];
            }

            if (tb == null)
            {
                tb = new RptWmsSettlementListEntity();
            }

            JsonResponse jr = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = tb
            };

            return new ContentResult { Content = Helper.JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 动态查询--查询
        /// </summary> 
        public ContentResult GetDataListSum(string condition, string opstatus,string hjname)
        {
            // The table name chosen here is passed to the DAL together with the hjname argument.
            string strtablename = "";
            
            if (opstatus=="add")
            {
                // During "add" the detail rows live in the temp table, which holds rows for
                // several users, so the filter below keeps only the current user's rows.
                strtablename = "wms_settlement_detail_temp";
                // With condition "DUIGID='x'" and user u01, this produces "DUIGID='x' AND
                // CREATEUSER='u01'"; quotes in the user id are doubled first.
                condition = condition + " AND CREATEUSER='" + Convert.ToString(Session["USERID"]).Replace("'", "''") + "'";
            }
            else
            {
                // Any other opstatus reads the permanent detail table with the client condition
                // unchanged.
                strtablename = "wms_settlement_detail";
            }
            
            List<RptWmsSettlementDetailEntity> tblist = RptWmsSettlementListDAL.GetDataListSum(strtablename, condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), hjname);
            var tbs = new { success = true, message = "查询成功", totalCount = tblist.Count, data = tblist.ToList() };
            string jsons = JsonConvert.Serialize(tbs);
            return new ContentResult { Content = jsons };
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public ContentResult Delete_Main(string gids)
        {
            // Same session check as Save. It runs before the gids string is handed unchanged to
            // the DAL for deletion.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = Helper.JsonConvert.Serialize(jr0) };
            }

            DBResult result = RptWmsSettlementListDAL.Delete_Main(gids, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            
            // Only Success and Message are returned; no data follows a delete.
            JsonResponse jr = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult { Content = Helper.JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 删除明细
        /// </summary>
        public ContentResult Delete_Detail(string DUIGID,string strBLNOs, string data)
        {
            // Same session check; a timed-out session returns Success false before the posted
            // detail JSON is parsed.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = Helper.JsonConvert.Serialize(jr0) };
            }

            // The posted JSON becomes a detail entity. The DAL receives it along with the
            // settlement's DUIGID, the BLNO list string and the user id; the company id is not
            // passed.
            RptWmsSettlementDetailEntity dp = Helper.JsonConvert.Deserialize<RptWmsSettlementDetailEntity>(data);
            
            HcUtility.Comm.DBResult result = RptWmsSettlementListDAL.Delete_Detail(dp, DUIGID, strBLNOs, Convert.ToString(Session["USERID"]));
            
            JsonResponse jr = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult { Content = Helper.JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 锁定
        /// </summary>
        public ContentResult setislock(string gids)
        {
            // Same session check as Save; DEPTNAME must be non-blank here, and it is also passed
            // on to the DAL.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = Helper.JsonConvert.Serialize(jr0) };
            }

            // The gids string is passed unchanged; the DAL receives the user, company and
            // department name along with it.
            DBResult result = RptWmsSettlementListDAL.setislock(gids, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["DEPTNAME"]));

            JsonResponse jr = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult { Content = Helper.JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 解锁
        /// </summary>
        public ContentResult setnotlock(string gids)
        {
            // Mirrors setislock, with the same session check, and calls setnotlock with the same
            // arguments.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["USERID"]).ToString().Trim() == ""
                 || Convert.ToString(Session["CODENAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                 || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr0 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = Helper.JsonConvert.Serialize(jr0) };
            }

            DBResult result = RptWmsSettlementListDAL.setnotlock(gids,Convert.ToString(Session["USERID"]),Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["DEPTNAME"]));

            // The client gets the DAL's Success and Message, so a refused unlock reports the DAL's
            // own message.
            JsonResponse jr = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult { Content = Helper.JsonConvert.Serialize(jr) };
        }
    }
}
