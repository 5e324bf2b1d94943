/*
 * Serves the pages and JSON endpoints for exchange-unit records and their contacts, always
 * returning JSON text inside a ContentResult rather than a JsonResult. The list actions pass the
 * client's filter through SqlCondition.Checked, along with the session user, display name and
 * company, to MsExchangesUnitDAL, then page the full result in memory. Save and SaveContact turn
 * posted JSON into entities, mark each one for add, update or delete, and write it through
 * ModelObjectDB. They then re-read the stored rows so the client gets fresh data. Every action
 * that changes data first checks that five session values are present, and answers with a
 * login-timeout message otherwise.
 */
using CalbeRo.MvcShipping.DAL.MsExchangesUnitDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsExchangesUnit;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsExchangesUnitController : Controller
    {
        #region

        /// <summary>
        /// Each of these four actions only renders the view named after the action; the grids in
        /// those views get their data from the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult MsExchangesUnitAccountIndex()
        {
            return View();
        }

        public ActionResult MsExchangesUnitContactIndex()
        {
            return View();
        }

        //DataGrid取得查询结果
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row, and paging happens afterwards in memory.
            List<MsExchangesUnitEntity> data = MsExchangesUnitDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);//查询
            //增加分页处理
            List<MsExchangesUnitEntity> dataPage = data.Skip(start).Take(limit).ToList<MsExchangesUnitEntity>();
            // totalCount is the size of the whole result, not of the page, so the grid can work
            // out how many pages there are.
            var res = new { success = true, info = "查询成功",totalCount = data.Count, data = dataPage.ToList<MsExchangesUnitEntity>() };  //返回功能设计    
            string resStr = JsonConvert.Serialize(res);
            return new ContentResult { Content = resStr };
        }

        //DataGrid取得查询结果
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Unlike GetDataList there is no paging here; the DAL already returns the result as a
            // string, and it is placed in the data field as it is.
            string data = MsExchangesUnitDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);//查询
            var res = new { success = true, info = "查询成功", data = data };  //返回功能设计    
            string resStr = JsonConvert.Serialize(res);
            return new ContentResult { Content = resStr };
        }

        //编辑功能 ： 编辑取得单条数据 
        public ContentResult GetData(string handle, string condition)
        {
            MsExchangesUnitEntity resObj = null;
            // Only condition is used to find the record; the handle argument plays no part in the
            // lookup.
            resObj = MsExchangesUnitDAL.GetData(SqlCondition.Checked(condition));
            string resStr = JsonConvert.Serialize(new { success = true, info = "查询成功", data = resObj });
            return new ContentResult { Content = resStr };
        }

        public ContentResult Save(string opstatus, string data, string data2, string data3, string data4, string data5, string data6, string data7)
        {
            // Convert.ToString turns a missing session entry into an empty string, so an absent
            // key and an empty value both count as a timed-out login, and all five values must be
            // non-empty for the save to go ahead.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse resObj3 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj3) };
            }

            // The seven fragments are spliced into one JSON object: the first keeps its opening
            // brace, the last keeps its closing brace, and every other brace becomes a comma or is
            // removed. For example {"A":1}, {"B":2} and {"G":7} become {"A":1,"B":2,"G":7}.
            // Because every brace is replaced, each fragment must be a flat object with no nested
            // objects, and none of the seven may be null.
            var entity = JsonConvert.Deserialize<MsExchangesUnitEntity>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", "").Replace("}", ",") + data4.Replace("{", "").Replace("}", ",") + data5.Replace("{", "").Replace("}", ",") + data6.Replace("{", "").Replace("}", ",") + data7.Replace("{", "")); //Json反序列化成实体
            bool isSave = true;
            string errorInfo = "";
            //给通用属性赋值
            entity.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
            entity.MODIFIEDTIME = DateTime.Now;
            // Only "add" and "edit" are matched exactly; any other opstatus value, including null,
            // falls through to a delete.
            if (opstatus == "add")  //新增
            {
                entity.OPNAME = Convert.ToString(Session["SHOWNAME"]).ToString();
                // On add, a new GID is generated and any GID the client sent is dropped; the same
                // GID is used below to read the saved record back.
                entity.GID = Guid.NewGuid().ToString();
                entity.DbOperationType = DbOperationType.ADD;
            }
            else if (opstatus == "edit") //编辑
            {
                entity.DbOperationType = DbOperationType.UPDATE;
                // Updates also set ModelUIStatus to "E", the same pairing that SaveContact uses
                // for existing rows.
                entity.ModelUIStatus = "E";
            }
            else //删除
            {
                entity.DbOperationType = DbOperationType.DELETE;
            }

            if (isSave)
            {
                ModelObjectDB obj = new ModelObjectDB();
                DBResult dbResult = obj.Save(entity);//保存数据    
                // The response carries the record re-read by its GID, with single quotes doubled
                // inside the quoted literal, so the client sees what was actually stored.
                JsonResponse resObj = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message, Data = MsExchangesUnitDAL.GetData("GID='" + Convert.ToString(entity.GID).Replace("'", "''") + "'") };
                return new ContentResult { Content = JsonConvert.Serialize(resObj) };
            }
            else
            {
                JsonResponse resObj1 = new JsonResponse { Success = false, Message = errorInfo };
                return new ContentResult { Content = JsonConvert.Serialize(resObj1) };
            }
        }

        public ContentResult Delete(string GID,string SHORTNAME)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse resObj3 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj3) };
            }

            ModelObjectDB obj = new ModelObjectDB();
            // Deletion goes through the DAL by GID and SHORTNAME, not through ModelObjectDB.Save.
            DBResult dbResult = MsExchangesUnitDAL.Delete(GID, SHORTNAME);//删除数据   
            
            //加入日志
            if (dbResult.Success)
            {
                // The log entry is written only after a successful delete, and its result is not
                // checked; the response reports only the delete result.
                DBResult dbResult1 = MsExchangesUnitDAL.setLog(GID,SHORTNAME,Convert.ToString(Session["USERID"]),Convert.ToString(Session["SHOWNAME"]));
            }
            
            JsonResponse resObj = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resObj) };
        }

        #endregion
        #region
        //DataGrid取得查询结果
        public ContentResult GetDataListContact(int start, int limit, string sort, string condition)
        {
            // This works like GetDataList but for contacts: the whole result is fetched, one page
            // is cut out with Skip/Take, and the full count goes into totalCount.
            List<MsExchangesUnitContactEntity> data = MsExchangesUnitDAL.GetDataListContact(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);//查询
            //增加分页处理
            List<MsExchangesUnitContactEntity> dataPage = data.Skip(start).Take(limit).ToList<MsExchangesUnitContactEntity>();
            var res = new { success = true, info = "查询成功",totalCount = data.Count, data = dataPage.ToList<MsExchangesUnitContactEntity>() };  //返回功能设计    
            string resStr = JsonConvert.Serialize(res);
            return new ContentResult { Content = resStr };
        }

        

        /// <summary>
        /// body is a JSON array of contact rows, and all of them are tied to the one parent LINKID;
        /// rows are saved one by one, so earlier rows stay saved even if a later row fails.
        /// </summary>
        public ContentResult SaveContact(string body,string LINKID)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse resObj3 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj3) };
            }

            string strHandling = "";
            bool isSave = true;
            
            // A JSON null body deserializes to null, and the loop below is then skipped.
            List<MsExchangesUnitContactEntity> entitys = JsonConvert.Deserialize<List<MsExchangesUnitContactEntity>>(body);
            if (isSave)
            {
                ModelObjectDB obj = new ModelObjectDB();
                DBResult dbResult =null, failResult = null;
                if (entitys!=null)
                {
                    foreach (var v in entitys)
                    {
                        // Each row is copied into a new entity rather than saved directly, so that
                        // strings are trimmed and null strings become "", while LINKID, timestamps
                        // and ISDELETED=false are set on the server.
                        MsExchangesUnitContactEntity entity = new MsExchangesUnitContactEntity();

                        entity.GID = v.GID == null ? "" : v.GID.ToString().Trim();
                        // LINKID comes from the request argument, not from the row, so every row
                        // is attached to the same parent; it must not be null here.
                        entity.LINKID = LINKID.Trim();
                        entity.CODENAME = v.CODENAME == null ? "" : v.CODENAME.ToString().Trim();
                        entity.SHOWNAME = v.SHOWNAME == null ? "" : v.SHOWNAME.ToString().Trim();
                        entity.ADDR = v.ADDR == null ? "" : v.ADDR.ToString().Trim();
                        entity.EMAIL = v.EMAIL == null ? "" : v.EMAIL.ToString().Trim();
                        entity.TEL = v.TEL == null ? "" : v.TEL.ToString().Trim();
                        entity.FAX = v.FAX == null ? "" : v.FAX.ToString().Trim();
                        entity.MOBILE = v.MOBILE == null ? "" : v.MOBILE.ToString().Trim();
                        entity.ISFINANCIALSTAFF = v.ISFINANCIALSTAFF;
                        entity.ISOPERATOR = v.ISOPERATOR;
                        entity.ISSALEMAN = v.ISSALEMAN;
                        entity.ISOTHER = v.ISOTHER;
                        entity.CONTACTTYPE1 = v.CONTACTTYPE1;
                        entity.CONTACTTYPE2 = v.CONTACTTYPE2;
                        entity.CONTACTTYPE3 = v.CONTACTTYPE3;
                        entity.CONTACTTYPE4 = v.CONTACTTYPE4;
                        entity.CONTACTTYPE5 = v.CONTACTTYPE5;
                        entity.CONTACTTYPE6 = v.CONTACTTYPE6;
                        entity.CONTACTTYPE7 = v.CONTACTTYPE7;
                        // If the client sent no CREATEUSER or MODIFIEDUSER, the session user is
                        // used instead.
                        entity.CREATEUSER = v.CREATEUSER == null ? Convert.ToString(Session["USERID"]) : v.CREATEUSER.ToString().Trim();
                        entity.CREATETIME = DateTime.Now;
                        entity.MODIFIEDUSER = v.MODIFIEDUSER == null ? Convert.ToString(Session["USERID"]) : v.MODIFIEDUSER.ToString().Trim(); ;
                        entity.MODIFIEDTIME = DateTime.Now;
                        entity.ISSTOP = v.ISSTOP;
                        entity.ISDELETED = false;
                        entity.REMARK = v.REMARK==null ? "" : v.REMARK.ToString().Trim();
                        // The anniversary and birthday date fields are set to the current time on
                        // every save, whatever the client posted; the day and flag fields are
                        // copied from the row.
                        entity.ANNIVERSARY2 = DateTime.Now;
                        entity.AREMARK2 = v.AREMARK2 == null ? "" : v.AREMARK2.ToString().Trim();
                        entity.BIRTHDAY = DateTime.Now;
                        entity.ANNIVERSARY1 = DateTime.Now;
                        entity.AREMARK1 = v.AREMARK1 == null ? "" : v.AREMARK1.ToString().Trim();
                        entity.ISBIRTHDAY = v.ISBIRTHDAY;
                        entity.ISANNIVERSARY1 = v.ISANNIVERSARY1;
                        entity.ISANNIVERSARY2 = v.ISANNIVERSARY2;
                        entity.BIRTHDAYDAY = v.BIRTHDAYDAY;
                        entity.ANNIVERSARYDAY1 = v.ANNIVERSARYDAY1;
                        entity.ANNIVERSARYDAY2 = v.ANNIVERSARYDAY2;
                        entity.JOB = v.JOB == null ? "" : v.JOB.ToString().Trim();
                        entity.SEX = v.SEX == null ? "" : v.SEX.ToString().Trim();
                        entity.AGE = v.AGE == null ? "" : v.AGE.ToString().Trim();
                        entity.MARRY = v.MARRY == null ? "" : v.MARRY.ToString().Trim();
                        entity.CHILDREN = v.CHILDREN == null ? "" : v.CHILDREN.ToString().Trim();
                        entity.HOBBIES = v.HOBBIES == null ? "" : v.HOBBIES.ToString().Trim();
                        // A GID of "*" marks a new row, which gets a fresh Guid and an ADD; any
                        // other value updates the row with that trimmed GID.
                        if (v.GID.ToString().Trim() == "*")
                        {
                            entity.GID = Guid.NewGuid().ToString();
                            entity.DbOperationType = DbOperationType.ADD;
                        }
                        else
                        {
                            entity.GID = v.GID.ToString().Trim();
                            entity.DbOperationType = DbOperationType.UPDATE;
                            entity.ModelUIStatus = "E";
                        }
                        obj = new ModelObjectDB();
                        dbResult = obj.Save(entity);//保存数据   
                        // Only the first failure is kept, so a later success does not hide it. For
                        // example, if rows succeed, fail, succeed, the response reports the second
                        // row's failure.
                        if (!dbResult.Success && failResult == null) failResult = dbResult;

                        if (dbResult.Message.ToString().IndexOf("插入重复键") > -1)
                        {
                            strHandling += "重复数据不再重复插入！";
                        }
                    }
                }

                if (failResult != null) dbResult = failResult;
                // With an empty or null list dbResult stays null, so the response shows success
                // with an empty message. Data is always the fresh contact list for this LINKID
                // within the session company.
                JsonResponse resObj = new JsonResponse { Success = dbResult == null || dbResult.Success, Message = dbResult == null ? "" : dbResult.Message, Data = MsExchangesUnitDAL.GetDataContact("LINKID='" + Convert.ToString(LINKID).Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(resObj) };
            }
            else
            {
                JsonResponse resObj = new JsonResponse { Success = false, Message = strHandling + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj) };
            }
        }

        public ContentResult DeleteContact(string data,string LINKID)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse resObj3 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resObj3) };
            }

            ModelObjectDB obj = new ModelObjectDB();
            DBResult dbResult;
            // data holds a single contact as JSON, and the DAL deletes it using that entity
            // together with the parent LINKID.
            MsExchangesUnitContactEntity entity = JsonConvert.Deserialize<MsExchangesUnitContactEntity>(data);
            dbResult = MsExchangesUnitDAL.DeleteContact(entity, LINKID);//删除数据   
            
            JsonResponse resObj = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resObj) };
        }
        #endregion

    }

}
