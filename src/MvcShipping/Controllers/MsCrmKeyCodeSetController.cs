/*
 * Serves the key-code settings screens as JSON endpoints, returning every result as a serialized
 * string inside a ContentResult. The read actions pass the client's condition, plus session
 * identity values, to the MsCrmKeyCodeSetDAL queries. Save and Delete first require five session
 * values to be non-blank, and otherwise answer with a login-timeout message. Save receives a JSON
 * array of records, saves each one through its own ModelObjectDB call, and returns the outcome
 * together with a freshly re-read record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsCrmKeyCodeSet;
using CalbeRo.MvcShipping.DAL.MsCrmKeyCodeSetDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.DAL;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Core;
using HcUtility.Comm;


namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCrmKeyCodeSetController : Controller
    {
        #region 列表界面相关事件
        public ActionResult Index()
        {
            return View();
        }

        //
        // GET: /MsCrmKeyCodeSet/Edit

        public ActionResult Edit()
        {

            return View();
        }

        public ContentResult GetDataList(string condition)
        {

            // Convert.ToString turns a missing session entry into an empty string, so the query
            // still runs and gets blank user and company values.
            List<MsCrmKeyCodeSet> model = DAL.MsCrmKeyCodeSetDAL.MsCrmKeyCodeSetDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
            // The count field is just the length of the returned list, because no paging happens
            // here.
            string result = JsonConvert.Serialize<JsonTableResult<bool, string, int, List<MsCrmKeyCodeSet>>>(
                    new JsonTableResult<bool, string, int, List<MsCrmKeyCodeSet>>(true, "查询成功", model.Count, model.ToList<MsCrmKeyCodeSet>())
                    );

            return new ContentResult { Content = result };
        }

        public ContentResult GetData(string condition)
        {
            MsCrmKeyCodeSet model = null;
            // The lookup is scoped to the company held in the session.
            model = DAL.MsCrmKeyCodeSetDAL.MsCrmKeyCodeSetDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
            string result = JsonConvert.Serialize<JsonDataResult<bool, string, MsCrmKeyCodeSet>>(
                    new JsonDataResult<bool, string, MsCrmKeyCodeSet>(true, "查询成功", model)
                    );

            return new ContentResult { Content = result };
        }


        public ContentResult Save(string body, string condition)
        {
            // Convert.ToString makes absent keys compare equal to "", so an expired session fails
            // this check instead of throwing; all five values must be present before anything is
            // written.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                   Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                   Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                   Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                   || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse ret = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(ret) };
            }
            string mess = "";
            bool ischeck = true;

            // The body must be a JSON array of records; a null result skips the save loop
            // entirely.
            List<MsCrmKeyCodeSet> mslist = JsonConvert.Deserialize<List<MsCrmKeyCodeSet>>(body);
            if (!ischeck)
            {
                JsonResponse ret1 = new JsonResponse { Success = false, Message = mess + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(ret1) };
            }
            ModelObjectDB _odb = new ModelObjectDB();
            DBResult _dbr = null, _fail = null;

            if (mslist != null)
            {
                foreach (MsCrmKeyCodeSet _info in mslist)
                {
                    MsCrmKeyCodeSet _mctn = new MsCrmKeyCodeSet();
                    // Null key type or value is stored as an empty string, and other values are
                    // trimmed.
                    _mctn.KEYTYPE = _info.KEYTYPE == null ? "" : _info.KEYTYPE.ToString().Trim();
                    _mctn.KEYVALUE = _info.KEYVALUE == null ? "" : _info.KEYVALUE.ToString().Trim();


                    // An ID of "*" marks a new row: it gets a fresh GUID and an Add operation. Any
                    // other ID, for example " k1 ", is trimmed to "k1" and updated with UI status
                    // "E". ID must be non-null here.
                    if (_info.ID.ToString().Trim() == "*")
                    {
                        _mctn.ID = System.Guid.NewGuid().ToString();
                        _mctn.DbOperationType = DbOperationType.Add;
                    }
                    else
                    {
                        _mctn.ID = _info.ID.ToString().Trim();
                        _mctn.DbOperationType = DbOperationType.Update;
                        _mctn.ModelUIStatus = "E";
                    }
                    // A new ModelObjectDB is created for each record, so every row is saved by its
                    // own call.
                    _odb = new ModelObjectDB();
                    _dbr = _odb.Save(_mctn, "");
                    // _fail keeps the most recent failed result, and a later success does not
                    // clear it.
                    if (!_dbr.Success) _fail = _dbr;
                    if (_dbr.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        mess += "重复数据不再重复插入！";
                    }

                }

            }
            // When any row failed, the response reports the last failure. Otherwise it reports the
            // last save's result, and with no rows _dbr stays null, giving success with an empty
            // message.
            if (_fail != null) _dbr = _fail;
            // Data carries the record re-read with the same condition, so the client sees stored
            // values rather than what it sent.
            JsonResponse ret2 = new JsonResponse { Success = _dbr == null || _dbr.Success, Message = _dbr == null ? "" : _dbr.Message, Data = DAL.MsCrmKeyCodeSetDAL.MsCrmKeyCodeSetDAL.GetData(condition, Convert.ToString(Session["COMPANYID"])) };

            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(ret2) };
        }

        /// <summary>
        ///  用于删除一条关键字设置
        /// </summary>
        /// <param name="data"></param>
        /// <returns>ContentResult</returns>
        public ContentResult Delete(string data)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                  Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                  Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                  Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == ""
                  || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse ret = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(ret) };
            }

            ModelObjectDB odb = new ModelObjectDB();
            // The deserialized object must identify the row to delete, and the empty array passes
            // no extra fields to Delete.
            MsCrmKeyCodeSet _ecld = JsonConvert.Deserialize<MsCrmKeyCodeSet>(data);
            DBResult dbr = odb.Delete(_ecld, new string[0]);

            JsonResponse _aip = new JsonResponse { Success = dbr.Success, Message = dbr.Message };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(_aip) };
        }
        #endregion
        #region 网点主界面相关事件
        public ContentResult GetCrmKeyCodeSet(string condition)
        {

            // Unlike the list actions, this query receives only the condition and no session
            // company or user values.
            List<MsCrmKeyCodeSet> model = DAL.MsCrmKeyCodeSetDAL.MsCrmKeyCodeSetDAL.GetCrmKeyCodeSet(condition);
            string result = JsonConvert.Serialize<JsonDataResult<bool, string, List<MsCrmKeyCodeSet>>>(
                    new JsonDataResult<bool, string, List<MsCrmKeyCodeSet>>(true, "查询成功", model.ToList<MsCrmKeyCodeSet>())
                    );

            return new ContentResult { Content = result };
        }
        #endregion
    }
}
