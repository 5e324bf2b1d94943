/*
 * Serves JSON for service-application records keyed by BsNo and OPField, for their detail rows and
 * for a joined view of them. The list actions load every matching row through the DAL and then
 * page the rows in memory, reporting the count of the full result. The single-record actions build
 * a SQL condition from request values, with quotes doubled by EscapeSql, and return a blank model
 * when nothing matches. Save writes the parent record first and writes its detail rows only if
 * that succeeds, then re-reads the record so the response holds the stored state. User identity
 * comes from the session, and GetData and Save also take an org code from a request cookie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using MsOpApplyService = CalbeRo.MvcShipping.Models.MsOpApplyService;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpApplyServiceController : Controller
    {
        // GET: /MsOpApplyService/
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL sorts and returns all matching rows, so paging happens here: with 45 rows,
            // start=20 and limit=10 return rows 21 to 30 while totalCount stays 45.
            List<MsOpApplyService.MsOpApplyService> result = DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpApplyService.MsOpApplyService> pageData = result.Skip(start).Take(limit);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = result.Count,
                list = pageData.ToList()
            });
            return new ContentResult() { Content = strResult };
        }


        public ContentResult GetData(string handle, string BsNo,string OPField)
        {
            MsOpApplyService.MsOpApplyService data = null;
            // Values are spliced into SQL text, so EscapeSql doubles each single quote; O'Neil
            // becomes O''Neil and the literal stays closed.
            string condition = " BsNo='" + EscapeSql(BsNo) + "' and OPField='" + EscapeSql(OPField) + "'";
            // Unlike GetDataList, the fourth argument here is the org code read from the request
            // cookie rather than session COMPANYID, and no sort is passed.
            List<MsOpApplyService.MsOpApplyService> result = DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request), null);
            // If several rows match, only the first one is used.
            if (result.Count > 0) data = result[0];
            if (data == null)
            {
                // When nothing matches, a new model carrying only the requested OPField is
                // returned, and success is still true.
                data = new MsOpApplyService.MsOpApplyService();
                data.OPFIELD = OPField;
                
            }
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = data
            });
            return new ContentResult() { Content = strResult };
        }
        public ContentResult GetServiceDetailList(string BsNo, string OPField, string sort)
        {
            // Detail rows are filtered by the same BsNo and OPField pair that identifies the
            // parent record.
            List<MsOpApplyService.MsOpApplyServiceDetail> result = DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.GetBodyList(" BsNo='" + EscapeSql(BsNo) + "' and OPField='" + EscapeSql(OPField) + "'", sort);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = result.Count,
                list = result.ToList()
            });
            return new ContentResult() { Content = strResult };
        }

        public ContentResult Save(string bsno,string data, string body)
        {
            
            MsOpApplyService.MsOpApplyService parent = JsonConvert.Deserialize<MsOpApplyService.MsOpApplyService>(data);
            List<MsOpApplyService.MsOpApplyServiceDetail> detail = JsonConvert.Deserialize<List<MsOpApplyService.MsOpApplyServiceDetail>>(body);
            // A BSNO of "*" marks a new record, which is inserted under the bsno argument; any
            // other value updates the existing record, with ModelUIStatus set to "E".
            if (parent.BSNO=="*"){
                parent.DbOperationType = HcUtility.Comm.DbOperationType.Insert;
            }else{
                parent.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                parent.ModelUIStatus = "E";
            }
            if (parent.BSNO == "*")
            {
                parent.BSNO = bsno;
            }
            HcUtility.Comm.DBResult parentresult = new HcUtility.Core.ModelObjectDB().Save(parent, "");
            // Detail rows are saved only when the parent save succeeded; otherwise the parent's
            // failure result is what gets reported.
            HcUtility.Comm.DBResult saveresult = parentresult.Success ? DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.SaveDetail(parent, detail) : parentresult;
            

            // The condition uses the parent's values after the "*" substitution, so a newly
            // inserted record is re-read under its real number. The data is fetched even when the
            // save failed.
            string condition = " BsNo='" + EscapeSql(parent.BSNO) + "' and OPField='" + EscapeSql(parent.OPFIELD) + "'";
            JsonResponse responseResult = new JsonResponse()
            {
                Success = saveresult.Success,
                Message = saveresult.Message,
                Data = DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.GetData(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult() { Content = JsonConvert.Serialize(responseResult) };
        }

        public ContentResult GetDataViewList(int start, int limit, string sort, string condition)
        {
            List<MsOpApplyService.MsOpApplyServiceView> result = DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.GetDataViewList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // This uses the same in-memory paging as GetDataList, but over view rows.
            IEnumerable<MsOpApplyService.MsOpApplyServiceView> pageData = result.Skip(start).Take(limit);
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = result.Count,
                list = pageData.ToList()
            });
            return new ContentResult() { Content = strResult };
        }


        public ContentResult GetViewData(string handle, string BsNo)
        {
            MsOpApplyService.MsOpApplyServiceView data = null;
            // This filter uses the "s." alias and BsNo only, without OPField, so it matches the
            // view query's table alias.
            string condition = " s.BsNo='" + EscapeSql(BsNo) + "'";
            List<MsOpApplyService.MsOpApplyServiceView> result = DAL.MsOpApplyServiceDAL.MsOpApplyServiceDAL.GetDataViewList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]),Convert.ToString(Session["COMPANYID"]), null);
            if (result.Count > 0) data = result[0];
            if (data == null)
            {
                // A blank view object is returned when nothing matches, and success is still
                // reported as true.
                data = new MsOpApplyService.MsOpApplyServiceView();
                   
            }
            string strResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = data
            });
            return new ContentResult() { Content = strResult };
        }


        public ContentResult Delete(string data)
        {
            MsOpApplyService.MsOpApplyService modelObject = JsonConvert.Deserialize<MsOpApplyService.MsOpApplyService>(data);
            HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
            // No extra field names are passed to Delete; the database result's success flag and
            // message are passed straight into the response.
            HcUtility.Comm.DBResult result = db.Delete(modelObject, new string[0]);
            JsonResponse responseResult = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(responseResult) };
        }

        private static string EscapeSql(string value)
        {
            // A null value stays null; otherwise each single quote becomes two, as SQL string
            // literals require.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
