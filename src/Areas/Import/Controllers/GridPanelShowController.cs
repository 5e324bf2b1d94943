/*
 * Stores and returns per-user grid settings for a form: GetDataList and Save key everything on
 * USERID and FORMNAME, Save passes the detail rows to GridPanelShowDAL and echoes the stored list
 * back, and Delete removes one record.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.Import.DAL.GridPanelShowDAL;
using CalbeRo.Areas.Import.Models.GridPanelShow;
using CalbeRo.TruckMng.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class GridPanelShowController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }


        public ContentResult GetDataList(string USERID, string FORMNAME)
        {
            var datas = GridPanelShowDAL.GetDataList(USERID, FORMNAME);
            // Returns at most the first 500 rows with no paging parameters, while TotalCount still
            // counts every row.
            var dataList = datas.Skip(0).Take(500);
            var msObject = new { Success = true, Message = "查询成功", TotalCount = datas.Count, Data = dataList.ToList() };
            var json = JsonConvert.Serialize(msObject);
            return new ContentResult { Content = json };
        }


        public ContentResult Save(string GridPanelBody,string USERID,string FORMNAME)
        {
            List<GridPanelShowmb> msDetail = JsonConvert.Deserialize<List<GridPanelShowmb>>(GridPanelBody);

            DBResult result = GridPanelShowDAL.SaveDetail(msDetail,USERID,FORMNAME);

            // The list is reloaded after saving whether or not the save succeeded, so the client
            // sees the stored state.
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = GridPanelShowDAL.GetDataList(USERID, FORMNAME) 
            };


            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult Delete(string data)
        {
            GridPanelShowmb msHead = JsonConvert.Deserialize<GridPanelShowmb>(data);

            ModelObjectDB s = new ModelObjectDB();
            // Deletes only the one deserialized record through ModelObjectDB; no line lists are
            // passed, unlike the repository saves.
            DBResult result = s.Delete(msHead, new string[0]);

            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
    }
}
