/*
 * Serves the pages and JSON endpoints for MsKfJh bills, which have a head and body rows. Four
 * pairs of view actions render list and edit pages, and the ContentResult actions read, save and
 * delete records through MsKfJhDAL and the model repositories. List actions fetch every matching
 * head row for the session user id and the cookie user and organization codes, page it in memory,
 * and serialize a success/message/totalCount/data object with JsonConvert. Edit actions load one
 * head by condition or build a blank default. Save writes the head with two lists of body rows in
 * one repository call, and body rows are read by bill number or by a free condition.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.TruckMng.DAL.MsKfJh;
using CalbeRo.Areas.TruckMng.Models.MsKfJh;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Comm.Cookie;

using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.TruckMng.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsKfJhController : Controller
    {
        // GET: /TruckMng/MsKfJh/

        #region "通用匹配卡方案"
        public ActionResult Index()
        {
            // Renders the view matching the action name; no model is passed, so the page gets its
            // data through separate requests.
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region "钩车匹配卡方案"
        public ActionResult HCIndex()
        {
            return View();
        }

        public ActionResult HCEdit()
        {
            return View();
        }
        #endregion

        #region "轮胎匹配卡方案"
        public ActionResult IndexTyre()
        {
            return View();
        }

        public ActionResult EditTyre()
        {
            return View();
        }
        #endregion

        #region "轮胎钩车匹配卡方案"
        public ActionResult IndexTyreGd()
        {
            return View();
        }

        public ActionResult EditTyreGd()
        {
            return View();
        }
        #endregion

        //获取仓库单代表视图列表
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            string sqlWhere = null;

            // An empty or null condition yields only the PluType filter. Otherwise the client
            // condition first goes through SqlCondition.Checked and the PluType filter is ANDed
            // on, so this action only returns PluType '0' rows.
            if (string.IsNullOrEmpty(condition))
            {
                sqlWhere = " PluType='0' ";
            }
            else
            {
                sqlWhere = SqlCondition.Checked(condition) + " and PluType='0' ";
            }

            // Fetches the full list using the session user id, the cookie user and organization
            // codes, and the client sort string.
            List<MsKfJhHead> list = MsKfJhDAL.GetDataList(sqlWhere, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // Paging happens in memory after the full fetch. With start=20, limit=10 and 25 rows,
            // rows 20–24 are returned while totalCount stays 25.
            var tempStr = list.Skip(start).Take(limit);
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = tempStr.ToList()
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        //轮胎获取仓库单代表视图列表
        public ContentResult GetDataListTyre(int start, int limit, string sort, string condition)
        {
            string sqlWhere = null;

            // Same flow as GetDataList, but fixed to PluType '1'.
            if (string.IsNullOrEmpty(condition))
            {
                sqlWhere = " PluType='1' ";
            }
            else
            {
                sqlWhere = SqlCondition.Checked(condition) + " and PluType='1' ";
            }

            List<MsKfJhHead> list = MsKfJhDAL.GetDataList(sqlWhere, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            var tempStr = list.Skip(start).Take(limit);
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = tempStr.ToList()
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        //轮胎钩车
        public ContentResult GetDataListTyreGd(int start, int limit, string sort, string condition)
        {
            string sqlWhere = null;

            // Same filter scheme, fixed to PluType '2'.
            if (string.IsNullOrEmpty(condition))
            {
                sqlWhere = " PluType='2' ";
            }
            else
            {
                sqlWhere = SqlCondition.Checked(condition) + " and PluType='2' ";
            }

            // Passes null instead of the sort argument, so the client sort value is not forwarded
            // to the DAL here.
            List<MsKfJhHead> list = MsKfJhDAL.GetDataList(sqlWhere, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
            var tempStr = list.Skip(start).Take(limit);
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = tempStr.ToList()
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult GetDataTyre(string handle, string condition)
        {
            MsKfJhHead info = null;
            // Only handle "edit" queries the DAL. The first matching row is used and any further
            // matches are ignored.
            if (handle == "edit")
            {
                List<MsKfJhHead> list = MsKfJhDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                if (list.Count > 0)
                    info = list[0];
            }
            // When not editing, or when the condition matched nothing, a new head is returned
            // prefilled with PluType '1', the cookie organization and CkCode "*".
            if (info == null)
            {
                info = new MsKfJhHead();
                info.PluType = "1";
                info.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                info.CkCode = "*";
            }
            object json = new
            {
                success = true,
                message = "查询成功",
                data = info
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult GetDataTyreGd(string handle, string condition)
        {
            MsKfJhHead info = null;
            if (handle == "edit")
            {
                List<MsKfJhHead> list = MsKfJhDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                if (list.Count > 0)
                    info = list[0];
            }
            // Same fallback as GetDataTyre, except that PluType is set to '2'.
            if (info == null)
            {
                info = new MsKfJhHead();
                info.PluType = "2";
                info.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                info.CkCode = "*";
            }
            object json = new
            {
                success = true,
                message = "查询成功",
                data = info
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult GetData(string handle, string condition)
        {
            MsKfJhHead info = null;
            if (handle == "edit")
            {
                List<MsKfJhHead> list = MsKfJhDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                if (list.Count > 0)
                    info = list[0];
            }
            // Unlike the tyre variants, the fallback head here gets no PluType, organization or
            // CkCode defaults.
            if (info == null)
            {
                info = new MsKfJhHead();
            }
            object json = new
            {
                success = true,
                message = "查询成功",
                data = info
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult Save(string opstatus, string data, string body, string delbody)
        {
            // data holds the head, and body and delbody each hold a list of body rows. All three
            // are JSON strings, and both lists are handed to the repository Save below.
            var head = JsonConvert.Deserialize<MsKfJhHead>(data);
            var ork = JsonConvert.Deserialize<List<MsKfJhBody>>(body);
            var dek = JsonConvert.Deserialize<List<MsKfJhBody>>(delbody);
            // Only "add" assigns a new bill number from PubSysDAL with the fixed code "0106". It
            // also stamps the creating user, the organization and the entry time from cookies and
            // the clock, while "edit" keeps the posted values.
            if (opstatus == "add")
            {
                head.DbOperationType = DbOperationType.Insert;
                head.ModelUIStatus = "I";
                head.BillNo = PubSysDAL.GetBillNo("0106");
                head.UserCode = CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(Request);
                head.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = DbOperationType.Update;
                head.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit", including null, marks the head for
                // deletion.
                head.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository respository = new ModelObjectRepository();
            // Converts both body lists to model-object lists and passes them with the head in a
            // single Save call.
            DBResult sr = respository.Save(head, ModelObjectConvert<MsKfJhBody>.ToModelObjectList(ork), ModelObjectConvert<MsKfJhBody>.ToModelObjectList(dek));
            var json = new JsonResponse()
            {
                Success = sr.Success,
                Message = sr.Message,
                Data = MsKfJhDAL.GetHeadDataByBillNo(head.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult Delete(string data)
        {
            var head = JsonConvert.Deserialize<MsKfJhHead>(data);
            ModelObjectDB mo = new ModelObjectDB();
            // Deletes the head through ModelObjectDB and passes a raw SQL statement that removes
            // its body rows. Single quotes in BillNo are doubled so the value stays one quoted
            // literal, and a null BillNo becomes an empty string.
            DBResult sr = mo.Delete(head, new string[] { "delete from tMsKfJhBody where BillNo='" + (head.BillNo ?? "").Replace("'", "''") + "'" });
            var json = new JsonResponse()
            {
                Success = sr.Success,
                Message = sr.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        //获取单据子明细
        public ContentResult GetBodyList(string billno)
        {
            // Builds the condition from the bill number the same way: single quotes are doubled
            // and null is treated as empty. No paging is applied, so totalCount equals the number
            // of rows returned.
            string condition = " BillNo='" + (billno ?? "").Replace("'", "''") + "' ";
            var list = MsKfJhDAL.GetBodyList(condition);
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list.ToList()
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        //获取单据子明细  choice
        public ContentResult GetBodyInfoList(string condition)
        {
            // Takes a free client condition through SqlCondition.Checked instead of a bill number,
            // and returns every matching body row unpaged.
            var list = MsKfJhDAL.GetBodyList(SqlCondition.Checked(condition));
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list.ToList()
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }
    }
}
