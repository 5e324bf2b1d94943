/*
 * Serves MsLsKc records to a browser front end as JSON text: a paged list, one record for an edit
 * form, add/edit/delete saving, deleting, and two lookup lists. Reads go through MsLsKcDAL, scoped
 * by the session USERID plus the user and org codes read from cookies, while writes go through
 * ModelObjectDB. Each data action returns an object with success, message and data, serialized
 * into a ContentResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.Models.MsLsKc;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsLsKcController : Controller
    {

        //
        // GET: /MsLsKc/

        public ActionResult Index()
        {
            return View();
        }

        #region 

        //
        // GET: /MsLsKc/

        public ActionResult Edit()
        {
            return View();
        }
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Loads the whole filtered and sorted list, so paging below happens in memory after
            // the query.
            List<MsLsKc> cmodList = DAL.MsLsKc.MsLsKcDAL.GetDataList(condition,
               Convert.ToString(Session["USERID"]), 
               CookieConfig.GetCookie_UserCode(Request),CookieConfig.GetCookie_OrgCode(Request),sort);

            // Paging example: start=20, limit=10 returns items 21 to 30, while total still reports
            // the unpaged count so the grid can work out its page count.
            IEnumerable<MsLsKc> entity = cmodList.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = cmodList.Count, data = entity.ToList() });
            return new ContentResult { Content = result };
        }

        #endregion

        //
        //功能：返回recordCode数据
        //
        #region
        public ContentResult GetData(string handle, string condition)
        {
            MsLsKc model = null;
            // Only the "edit" handle queries; any other handle, including null, falls through to
            // an empty model for an add form.
            if (handle == "edit")
            {
                List<MsLsKc> cmodList = DAL.MsLsKc.MsLsKcDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                // When the condition matches several rows, only the first is used.
                if (cmodList.Count > 0) model = cmodList[0];
            }

            // Also covers an edit that found nothing, so the client always receives a data object,
            // never null.
            if (model == null)
            {
                model = new MsLsKc();
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = model });
            return new ContentResult { Content = result };
        }
        #endregion

        //
        //功能：保存数据
        //
       
        #region 
        public ContentResult Save(string opstatus, string data)
        {
            MsLsKc model = JsonConvert.Deserialize<MsLsKc>(data);

            // Any opstatus other than "add" or "edit", including null, is saved as a delete.
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Add;
                // OrgCode comes from the cookie only on add; an edit keeps whatever OrgCode the
                // client sent.
                model.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Edit;
            }
            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }
            
            ModelObjectDB mdb = new ModelObjectDB();
            DBResult result = mdb.Save((ModelObjectBase)model, "");
            // After saving, the record is read back by SerialNo under the same user and org scope,
            // so Data holds the stored values.
            JsonResponse resp = new JsonResponse { Success = result.Success, Message = result.Message, Data = DAL.MsLsKc.MsLsKcDAL.GetData("SerialNo=" + model.SerialNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request)) };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult Delete(string data)
        {
            MsLsKc model = JsonConvert.Deserialize<MsLsKc>(data);

            ModelObjectDB mdb = new ModelObjectDB();
            // Unlike Save, this path returns no Data.
            DBResult result = mdb.Delete((ModelObjectBase)model, new string[0]);
            JsonResponse resp = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }

        public ContentResult GetOrgCodeList()
        {
            // Neither lookup list is filtered by the session user or cookies.
            List<MsLsKcRefMsTruckOrg> list = DAL.MsLsKc.MsLsKcDAL.GetOrgCodeList();
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list.ToList() });
            return new ContentResult { Content = result };
        }

        public ContentResult GetCkCodeList()
        {
            List<MsLsKcRefMsTruckOrg> list = DAL.MsLsKc.MsLsKcDAL.GetCkCodeList();
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list.ToList() });
            return new ContentResult { Content = result };
        }
        #endregion
    }
}
