/*
 * Serves the receipt IO screens as JSON, where each record is a header with a list of body rows.
 * The list and edit actions read records through ReceiptIODAL, filtered by the condition the
 * client sends and the session USERID. Save takes the header, new or changed rows and removed rows
 * from client JSON, stamps session and key fields, validates the rows, and persists them all in
 * one repository call. Only when that call succeeds do the follow-up DAL writes run for rows,
 * remarks and deletions. Delete removes the header first, then clears its body rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.ReceiptIO;
using CalbeRo.Areas.Import.Models.ReceiptIO;
using CalbeRo.Areas.OA.Models.Baoxiao;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using Newtonsoft.Json;
using JsonConvert = CalbeRo.TruckMng.Helper.JsonConvert;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class ReceiptIOController : Controller
    {
        // GET: /Import/ReceiptIO/
        public ActionResult Index()
        {


            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }


        /// <summary>
        /// 列表界面
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The whole filtered list is loaded and then paged in memory, so total is the full
            // count. For example, start=20 and limit=10 returns items 21 to 30.
            var dataSource = ReceiptIODAL.GetDataList(condition,Convert.ToString(Session["USERID"]));
            var pagedData = dataSource.Skip(start).Take(limit);

            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataSource.Count, rows = pagedData.ToList() });
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 编辑界面
        /// </summary>
        /// <param name="handle">edit 编辑时为 edit</param>
        /// <param name="condition">edit 编辑时为要查询的GID</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {


            ReceiptIOmb ReceiptIO = null;
            if (handle == "edit")
            {
                // In edit mode the condition string is reused as the filter, and only the first
                // matching row is used.
                var dataSource = ReceiptIODAL.GetDataList(condition,Convert.ToString(Session["USERID"]));
                if (dataSource.Count > 0)
                {
                    ReceiptIO = dataSource[0];
                }
            }
            //没有就新建一个
            if (ReceiptIO == null)
            {
                // A blank model is returned for add mode or when nothing matched, so the client
                // always receives a data object.
                ReceiptIO = new ReceiptIOmb();

            }
            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", data = ReceiptIO });
            return new ContentResult { Content = jsonStr };
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string Body, string DelBody)
        {   //将客户端传过来的json数据转为 对象
            // Body and DelBody are checked for null further down before their rows are used.
            var ReceiptIO = JsonConvert.Deserialize<ReceiptIOmb>(data);
            var ls = JsonConvert.Deserialize<List<ReceiptIOBodymb>>(Body);
            var DelLs = JsonConvert.Deserialize<List<ReceiptIOBodymb>>(DelBody);
            switch (opstatus)
            {
                case "add":
                    ReceiptIO.DbOperationType = DbOperationType.Add;
                    ReceiptIO.ModelUIStatus = "I";
                    // Add mode creates a new header key. CORPID comes from the session company,
                    // and DEPTGID is filled from the session USERID.
                    ReceiptIO.GID = PubSysDAL.getGuid();
                    ReceiptIO.CORPID = Convert.ToString(Session["COMPANYID"]);

                    ReceiptIO.DEPTGID = Convert.ToString(Session["USERID"]);

                    if (ls != null)
                    {
                        foreach (var item in ls)
                        {

                            // Only rows whose GID is exactly an empty string get a new key, so
                            // existing rows keep theirs.
                            if (item.GID == "")
                            {
                                item.GID = PubSysDAL.getGuid();
                            }
                        }
                    }
                    break;
                case "edit":
                    ReceiptIO.CORPID = Convert.ToString(Session["COMPANYID"]);
                    ReceiptIO.DEPTGID = Convert.ToString(Session["USERID"]);
                    if (ls !=null)
                    {
                        foreach (var item in ls)
                        {

                            //新增行号时   
                            if (item.GID == "")
                            {
                                 // Rows added while editing an existing header get keys the same
                                 // way as in add mode.
                                 item.GID = PubSysDAL.getGuid();
                            }
                        }
                    }

                    ReceiptIO.DbOperationType = DbOperationType.Update;
                    ReceiptIO.ModelUIStatus = "E";
                    break;
                default:
                    // Any other opstatus, including null, marks the header for deletion.
                    ReceiptIO.DbOperationType = DbOperationType.Delete;
                    break;
            }


            if (ls != null)
            {
                foreach (var item in ls)
                {
                    // The first row missing a document type or operation stops the whole save
                    // before anything is persisted. The error message names the row by
                    // CUSTNO/MBLNO.
                    if (item.ReceiptName == "" || item.NeedType =="")
                    {
                        var rp = new JsonResponse { Success = false, Message = item.CUSTNO + "/" + item.MBLNO + " 没有指定单据类型或单据操作 无法进行处理", Data = "" };
                        return new ContentResult { Content = JsonConvert.Serialize(rp) };
                    }
                   var  i =  ReceiptIODAL.SearchBody(item);
                
                }
            }
            // The header, the kept or new rows and the removed rows go to the repository in a
            // single Save call. Its result decides whether the DAL follow-ups run.
            var result = new ModelObjectRepository().Save(ReceiptIO, ModelObjectConvert<ReceiptIOBodymb>.ToModelObjectList(ls), ModelObjectConvert<ReceiptIOBodymb>.ToModelObjectList(DelLs));

            if (result.Success)
            {
                // In this step the user id is read from the request cookie, not from the session.
                var userId = CookieConfig.GetCookie_UserId(Request);
                var userName = CookieConfig.GetCookie_UserName(Request);
               
                // WriteBody runs only when rows were sent. InsertRemark runs after every
                // successful save, even when ls is null.
                if(ls!=null)
                ReceiptIODAL.WriteBody(ls, userId, ReceiptIO);
               
                ReceiptIODAL.InsertRemark(ls, ReceiptIO);
                if(DelLs!=null)
                ReceiptIODAL.DelBody(DelLs, userId, ReceiptIO);
            }
            // The header is read back by GID whether or not the save succeeded. Single quotes are
            // doubled for the SQL literal, so O'B becomes O''B, and a null GID becomes an empty
            // string.
            var json = new JsonResponse { Success = result.Success, Message = result.Message, Data = ReceiptIODAL.GetData(" GID='" + (ReceiptIO.GID ?? "").Replace("'", "''") + "'") };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public ContentResult Delete(string data, string USERID)
        {

            // Here the user id comes from the request parameter, not from the session or cookie.
            ReceiptIOmb modelObj = JsonConvert.Deserialize<ReceiptIOmb>(data);

            var CurrentKey = modelObj.GID;


            //删除操作公用方法
            ModelObjectDB mDB = new ModelObjectDB();

            var info = mDB.Delete(modelObj, USERID, true, new string[0]);
            int Cont = 0;

            if (info.Success)
            {
                // Body cleanup runs only after the header delete succeeds. DELBody clears rows by
                // key, then any rows still linked by IO_GID are passed to DelBody. Cont adds up
                // both counts, but the response reports only the header outcome.
                Cont = ReceiptIODAL.DELBody(CurrentKey);
                List<ReceiptIOBodymb> ps = ReceiptIODAL.GetBodyList(" IO_GID='" + (CurrentKey ?? "").Replace("'", "''") + "' ");
                var userId = CookieConfig.GetCookie_UserId(Request);
                var userName = CookieConfig.GetCookie_UserName(Request);
              
                Cont += ReceiptIODAL.DelBody(ps, userId, modelObj);
            }

            var josnResult = new JsonResponse { Success = info.Success, Message = info.Message };
            return new ContentResult { Content = JsonConvert.Serialize(josnResult) };
        }

        /// <summary>
        /// 获得收费项目
        /// </summary>
        /// <returns></returns>
        public ContentResult GetBodyList(string GID)
        {
            // The GID is quote-escaped, so a null GID gives IO_GID='' and matches only rows with
            // an empty link.
            var ls = ReceiptIODAL.GetBodyList(" IO_GID='" + (GID ?? "").Replace("'", "''") + "' ");
            var ps = ls;

            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = ls.Count, rows = ps.ToList() });
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 获得费账备注
        /// </summary>
        /// <returns></returns>
        public ContentResult GetRemark(string BSNO)
        {
            // BSNO is passed unchanged to the DAL, which does the remark lookup.
            var dataSource = ReceiptIODAL.GetRemark(BSNO);

            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataSource.Count, rows = dataSource.ToList() });
            return new ContentResult { Content = jsonStr };
        }
    }
}
