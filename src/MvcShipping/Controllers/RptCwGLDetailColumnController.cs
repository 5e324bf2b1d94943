/*
 * Serves a general ledger detail report page and its lookup lists. The three list actions first
 * reject the request when the session lacks login fields, then pass the filter parameters, plus
 * the session's USERID, SHOWNAME and COMPANYID, to RptCwGLDetailColumnDAL. GetDataList runs the
 * SQL that the DAL builds through T_ALL_DA and pages it with RptHelper; GetDataListStr and
 * GetDataListSQL only wrap the DAL's return value. The lookup actions return the DAL lists as
 * JSON. Nothing is kept between requests except what Session holds.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.DAL.RptCwGLDetailColumnDAL;
using System.Linq.Expressions;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.RptCwGLDetailColumn;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;
using CalbeRo.Areas.RptMng.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCwGLDetailColumnController : Controller
    {
        // 列表
        // GET : /RptCwGLDetailColumn/Index
        public ActionResult Index()
        {
            return View();
        }
        // 新增/编辑
        // GET : /RptCwGLDetailColumn/Edit
        public ActionResult Edit()
        {
            return View();
        }
        // 列表
        // POST : /RptCwGLDetailColumn/GetDataList
        public ContentResult GetDataList(int start, int limit, String sort, String condition, string ACCDATEbgn,string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME,string strDeptName, string strSALE, string strITEMNAME,string strSubjectAccount, int acctype)
        {
            // Convert.ToString on a missing session key yields an empty string, so an absent key
            // and a blank key both lead to the timeout reply. CODENAME and DEPTNAME must be
            // present even though this action never passes them on.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var js1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(js1) };
            }

            T_ALL_DA allDA = new T_ALL_DA();
            // This is the only list action that forwards sort to the DAL. The session values are
            // appended after the report filters in the order the DAL signature expects.
            var listSql = RptCwGLDetailColumnDAL.GetDataList( condition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME,
                strDeptName, strSALE, strITEMNAME,strSubjectAccount, acctype, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // The DAL result is turned into SQL text with ToString and run as a whole. The query
            // never receives start or limit, so every matching row is loaded here.
            DataSet ds = allDA.GetAllSQL(listSql.ToString());
            // The page window is cut from the full DataSet only at this point, by passing start
            // and limit to RptHelper.
            String js = RptHelper.GetRptJsonResult(start, limit, ds, true);
            return new ContentResult { Content = js };
        }
        // 列表
        // POST : /RptCwGLDetailColumn/GetDataListStr
        public ContentResult GetDataListStr(String condition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME,
           string strDeptName, string strSALE, string strITEMNAME,string strSubjectAccount, int acctype)
        {
            // This is the same five-key login check as in GetDataList. The same timeout JSON is
            // returned, so the client can handle all three list actions alike.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var js1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(js1) };
            }
            // No database call is made in the controller. Whatever the DAL returns is placed
            // unchanged under datas, and success is always true once the login check passes.
            var listStr = RptCwGLDetailColumnDAL.GetDataListStr(condition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME,
                strDeptName, strSALE, strITEMNAME, strSubjectAccount, acctype, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            String js = JsonConvert.Serialize(new { success = true, message = "查询成功", datas = listStr });
            return new ContentResult { Content = js };
        }
        // 列表
        // POST : /RptCwGLDetailColumn/GetDataListSQL
        public ContentResult GetDataListSQL(String condition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME,
           string strDeptName, string strSALE, string strITEMNAME,string strSubjectAccount, int acctype)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var js1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(js1) };
            }
            // This action mirrors GetDataListStr but calls the DAL's GetDataListSQL. The client
            // receives that return value under datas exactly as the DAL produced it.
            var listStr = RptCwGLDetailColumnDAL.GetDataListSQL(condition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME,
                strDeptName, strSALE, strITEMNAME, strSubjectAccount, acctype, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            String js = JsonConvert.Serialize(new { success = true, message = "查询成功", datas = listStr });
            return new ContentResult { Content = js };
        }
        /// <summary>
        /// 币别下拉列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeCurrencyList()
        {
            var list = RptCwGLDetailColumnDAL.GetCodeCurrencyList();
            // When the list is empty, the reply carries one blank CodeCurrencyModel object instead
            // of an array. A caller must therefore handle both shapes under the CodeCurrency key.
            if (list.Count == 0)
            {
                return Json(new { success = true, CodeCurrency = new CodeCurrencyModel() });
            }
            else
            {
                return Json(new { success = true, CodeCurrency = list.ToList() });
            }
        }
        /// <summary>
        /// 科目下拉列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetSubjectAccount(String condition, string ACCDATEbgn)
        {
            var list = RptCwGLDetailColumnDAL.GetSubjectAccount( condition, ACCDATEbgn);
            // This action also returns its list under the CodeCurrency key, with a blank
            // SubjectAccountModel when the list is empty. Clients read the same key as for
            // currencies.
            if (list.Count == 0)
            {
                return Json(new { success = true, CodeCurrency = new SubjectAccountModel() });
            }
            else
            {
                return Json(new { success = true, CodeCurrency = list.ToList() });
            }
        }
        /// <summary>
        /// 找出所选月份是否已经开Subject表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetIsSubject(String condition, string ACCDATEbgn)
        {
            // The DAL decides both the flag and the text. Only Success and Message are copied into
            // the reply.
            var aResult = RptCwGLDetailColumnDAL.GetIsSubject(condition, ACCDATEbgn);
            var js = new JsonResponse { Success = aResult.Success, Message = aResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(js) };
        }
        /// <summary>
        /// 核算项目选择列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCwAccitemsGl(String condition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME,
           string strDeptName, string strSALE, string strITEMNAME)
        {
            // The session values are read without the login check the list actions use, so a blank
            // session simply passes empty strings to the DAL.
            var list = RptCwGLDetailColumnDAL.GetCwAccitemsGl(condition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME,
                strDeptName, strSALE, strITEMNAME, Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // An empty result gives success false with no list key at all. This differs from the
            // currency and subject-account lookups, which report success with a blank model.
            if (list.Count == 0)
            {
                return Json(new { success = false});
            }
            else
            {
                return Json(new { success = true, cwAccitemsGlModel = list.ToList() });
            }
        }
        /// <summary>
        /// 科目下拉列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetSubject(String condition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME,
           string strDeptName, string strSALE, string strITEMNAME,string strSubjectAccount)
        {
            // The selected strSubjectAccount is passed as well. An empty result again gives only
            // success false, and a non-empty one goes under subjectAccountModel.
            var list = RptCwGLDetailColumnDAL.GetSubject(condition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME,
                strDeptName, strSALE, strITEMNAME, strSubjectAccount, Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (list.Count == 0)
            {
                return Json(new { success = false });
            }
            else
            {
                return Json(new { success = true, subjectAccountModel = list.ToList() });
            }
        }
    }
}
