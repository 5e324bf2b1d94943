/*
 * Handles the list, edit form, save and delete calls for MsLsPluAcc records, and answers each with
 * a JSON string. Reads go through MsLsPluAccDAL, always passing the session USERID and the user
 * and organization codes from cookies along with the client's condition. Writes go through
 * ModelObjectDB, and Save chooses the operation by setting DbOperationType from opstatus. After
 * the write, Save reads the record again by SerialNo so the client gets the stored row back.
 * GetOrgCodeList and GetCkCodeList feed dropdowns using the same success/message/rows envelope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.Models.MsLsPluAcc;
using CalbeRo.Areas.TruckMng.DAL.MsLsPluAcc;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm;
using HcUtility.Comm;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsLsPluAccController : Controller
    {
        #region index
        public ActionResult Index()
        {
            return View();
        }

        #endregion

        #region Edit 编辑页面
        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region GetDataList 取得列表

        /// <summary>
        /// The DAL returns all matching rows and paging happens here in memory. totalCount is the
        /// full count while rows holds only the page: 25 rows with start 20 and limit 10 give 5
        /// rows and a totalCount of 25.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<MsLsPluAcc> list =
                MsLsPluAccDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                    CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            IEnumerable<MsLsPluAcc> ienumberData = list.Skip(start).Take(limit);

            var retJson = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                rows = ienumberData.ToList()
            };

            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };

            return content;
        }

        #endregion

        #region GetData 设定单据(查询、新增、编辑)

        /// <summary>
        /// A handle of edit loads the first row matching condition. Any other handle, or an edit
        /// that matches nothing, returns a new empty MsLsPluAcc so the form opens blank.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsLsPluAcc msLsPluAcc = null;

            if (handle == "edit")
            {
                List<MsLsPluAcc> list =
                    MsLsPluAccDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                        CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                // When several rows match the condition, only the first in DAL order is used and
                // the rest are ignored.
                if (list.Count > 0) msLsPluAcc = list[0];
            }
            if (msLsPluAcc == null)
            {
                msLsPluAcc = new MsLsPluAcc();
            }

            var retJson = new
            {
                success = true,
                message = "查询成功",
                data = msLsPluAcc
            };
            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };
            return content;
        }

        #endregion

        #region Save 保存

        public ContentResult Save(string opstatus, string data)
        {
            MsLsPluAcc tabInfo = JsonConvert.Deserialize<MsLsPluAcc>(data);

            // Only add stamps OrgCode from the cookie, while edit keeps whatever OrgCode the
            // client sent. Any opstatus other than add or edit, null included, is saved as a
            // delete.
            if (opstatus == "add")
            {
                tabInfo.DbOperationType = DbOperationType.Add;
                tabInfo.OrgCode = CookieConfig.GetCookie_OrgCode(Request);//组织代码

            }
            else if (opstatus == "edit")
            {
                tabInfo.DbOperationType = DbOperationType.Edit;
            }
            else
            {
                tabInfo.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectDB db = new ModelObjectDB();
            DBResult dbResult = db.Save(tabInfo);
            JsonResponse retJson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = MsLsPluAccDAL.GetData("SerialNo=" + tabInfo.SerialNo, Convert.ToString(Session["USERID"]),
                   CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request)),
            };
            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };
            return content;
        }
        #endregion

        #region Delete 删除

        /// <summary>
        /// Deletes through ModelObjectDB.Delete directly without setting DbOperationType. It
        /// returns only success and message, with no data.
        /// </summary>
        public ContentResult Delete(string data)
        {
            MsLsPluAcc tabInfo = JsonConvert.Deserialize<MsLsPluAcc>(data);

            ModelObjectDB db = new ModelObjectDB();
            DBResult dbResult = db.Delete(tabInfo);
            JsonResponse retJson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };
            return content;
        }

        #endregion

        #region GetOrgCodeList 取得OrgCode列表
        public ContentResult GetOrgCodeList()
        {
            // Takes no condition and returns the full DAL list.
            List<MsLsPluAccRefMsTruckOrg> list = MsLsPluAccDAL.GetOrgCodeList();


            var retJson = new
            {
                success = true,
                message = "查询成功",
                rows = list.ToList()
            };

            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };

            return content;
        }
        #endregion

        #region GetCkCodeList 取得CkCode列表

        public ContentResult GetCkCodeList()
        {
            // Reuses the MsLsPluAccRefMsTruckOrg row type for its items and returns the full DAL
            // list in the same envelope as GetOrgCodeList.
            List<MsLsPluAccRefMsTruckOrg> list = MsLsPluAccDAL.GetCkCodeList();


            var retJson = new
            {
                success = true,
                message = "查询成功",
                rows = list.ToList()
            };

            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };

            return content;
        }
        #endregion

    }
}
