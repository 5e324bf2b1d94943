/*
 * Serves the signed-in user's own account record and its detail rows as JSON for the SysMng
 * user-info pages. Every query builds its filter from Session["USERID"] and doubles single quotes
 * in it, so the id stays inside the quoted literal; for example O'Neil becomes O''Neil. Reads go
 * through USERINFODAL, and JsonConvert serializes the results into ContentResult bodies. Save
 * checks the old password when a new one is given, then passes the header record and the added and
 * deleted detail rows to ModelObjectRepository in one call.
 */
using CalbeRo.Areas.SysMng.DAL.USERINFO;
using CalbeRo.Areas.SysMng.Models.USERINFO;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Configuration;

namespace CalbeRo.Areas.SysMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class USERINFOController : Controller
    {
        #region 明细界面
        //
        // GET: /USERINFO/
        /// <summary>
        /// 视图
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        #endregion

        #region 修改级明细界面
        //
        // GET: /USERINFO/Edit
        /// <summary>
        /// 修改级别的视图
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region 获取基础明细数据
        //
        // POST: /USERINFO/GetDataList
        /// <summary>
        /// 获取数据的接口。
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            //查询数据
            condition = " GID='" + Session["USERID"].ToString().Replace("'", "''") + "'";
            // The incoming condition was replaced on the line above with a filter on the session
            // user's GID, so any filter the client sends has no effect.
            List<USERmb> temp = USERINFODAL.GetDataList(condition);

            //分页读取
            var dataList = temp.Skip(start).Take(limit);

            // Paging happens in memory after the full list is loaded, and Total is the unpaged
            // count. For example, start=20 and limit=10 over 25 rows returns rows 21 to 25 with
            // Total 25.
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = temp.Count, Data = dataList.ToList() });

            ContentResult cc = new ContentResult();

            cc.Content = result;

            return cc;
        }
        #endregion

        #region 获取单一数据
        //
        // POST: /USERINFO/GetData
        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData()
        {
            USERmb temp = null;

            string userid = Session["USERID"].ToString();

            string condition = " GID='" + userid.Replace("'", "''") + "'";

            List<USERmb> tempList = USERINFODAL.GetDataList(condition);

            // When no row matches, an empty USERmb is returned instead, so Data is never null.
            if (tempList.Count > 0) temp = tempList[0];

            if (temp == null)
            {
                temp = new USERmb();
            }

            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = temp });

            ContentResult cc = new ContentResult();

            cc.Content = result;

            return cc;
        }
        #endregion

        #region 保存
        //
        // POST: /USERINFO/Save
        /// <summary>
        /// 保存数据的接口
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body, string Delbody)
        {
            // data holds the header record, body holds the detail rows to save, and Delbody holds
            // the detail rows to delete.
            USERmb model = JsonConvert.Deserialize<USERmb>(data);
            List<USERINFOmb> body_modellist = JsonConvert.Deserialize<List<USERINFOmb>>(body);
            List<USERINFOmb> Delbody_modellist = JsonConvert.Deserialize<List<USERINFOmb>>(Delbody);
          
            DBResult dbResult = new DBResult();
            string userid = Session["USERID"].ToString();

            string condition = " GID='" + userid.Replace("'", "''") + "'";
            USERmb tempmodel;

            // A non-empty PASSWORD means a password change, so the stored record is read first to
            // check OLDPASSWORD against it.
            if (!string.IsNullOrEmpty(model.PASSWORD))
            {
                tempmodel = USERINFODAL.GetData(condition);

                // On a mismatch the method returns before anything is saved.
                if (tempmodel.PASSWORD != model.OLDPASSWORD)
                {
                    JsonResponse response1 = new JsonResponse { Success = false, Message = "旧密码填写错误", Data = "" };
                    return new ContentResult { Content = JsonConvert.Serialize(response1) };
                }
                // GID is set to the session user, so the update targets that user's record
                // whatever GID the client sent.
                model.GID = userid;
            }
            else
            {
                // Without a password change, the client's header fields are discarded and the
                // stored record is saved back as it is, so only the detail lists change anything.
                model = USERINFODAL.GetData(condition);
            }

     
            // Both branches mark the header as a modification, so it is updated rather than
            // inserted.
            model.DbOperationType = DbOperationType.modify;

            model.ModelUIStatus = "E";
            //调用数据操作方法

            ModelObjectRepository repository = new ModelObjectRepository();
     
            // The repository's DBResult success flag and message go straight back to the client.
            dbResult = repository.Save(model, body_modellist.ToModelObjectList(), Delbody_modellist.ToModelObjectList());

            //判断返回结果
            JsonResponse response = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message, Data = "" };

            //返回保存结果
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion


        #region 获取用户信息明细
        //
        // POST: /USERINFO/GetUSERINFOBodyList
        /// <summary>
        /// 获取用户信息明细
        /// </summary>
        /// <returns></returns>
        public ContentResult GetUSERINFOBodyList()
        {
            //查询数据
            string userid = Session["USERID"].ToString();

            // Detail rows are matched on USERID, not on GID as the header is, and they are
            // returned unpaged, so Total equals the row count.
            string condition = " USERID='" + userid.Replace("'", "''") + "'";

            List<USERINFOmb> temp = USERINFODAL.GetUSERINFOList(condition);
            
            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = temp.Count, Data = temp.ToList() });

            ContentResult cc = new ContentResult();

            cc.Content = result;

            return cc;
        }
        #endregion

        #region 获取单一数据
        //
        // POST: /USERINFO/GetUSERINFOData
        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetUSERINFOData()
        {
            USERINFOmb temp = null;

            string userid = Session["USERID"].ToString();

            string condition = " USERID='" + userid.Replace("'", "''") + "'";

            List<USERINFOmb> tempList = USERINFODAL.GetUSERINFOList(condition);

            // This uses the same empty-object fallback as GetData, applied to the first detail
            // row.
            if (tempList.Count > 0) temp = tempList[0];

            if (temp == null)
            {
                temp = new USERINFOmb();
            }

            string result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = temp });

            ContentResult cc = new ContentResult();

            cc.Content = result;

            return cc;
        }
        #endregion
    }
}
