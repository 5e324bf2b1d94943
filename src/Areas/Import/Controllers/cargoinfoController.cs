/*
 * Backs the cargo-information list and edit screens. Reads go through CargoinfoDAL and are paged
 * in memory. Save sets the header's operation from opstatus, stores it with its CIQ lines to
 * upsert and delete through ModelObjectRepository in one call, then reloads the header by its
 * code. Delete removes a header alone, and GetBodyList returns the CIQ lines of one cargo record
 * by its id.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.Import.DAL.Cargoinfo;
using CalbeRo.Areas.Import.Models.Cargoinfo;
using CalbeRo.Areas.Import.Models.Cargociq;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class cargoinfoController : Controller
    {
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
            // Every matching row is loaded and start/limit slice it here, so TotalCount is the
            // full match count.
            var datas = CargoinfoDAL.GetDataList(condition);
            var dataList = datas.Skip(start).Take(limit);
            var msObject = new { Success = true, Message = "查询成功", TotalCount = datas.Count, Data = dataList.ToList() };
            var json = JsonConvert.Serialize(msObject);
            return new ContentResult { Content = json };
        }

        public ContentResult GetData(string handle, string condition)
        {
            Import_Cargoinfo data = null;

            // Only handle "edit" looks up a record, taking the first match; otherwise a new empty
            // Import_Cargoinfo is returned for the add form.
            if (handle == "edit")
            {
                var dataList = CargoinfoDAL.GetDataList(condition);
                if (dataList.Count > 0)
                    data = dataList[0];
            }

            if (data == null)
            {
                data = new Import_Cargoinfo();                
            }

            var msObject = new { Success = true, Message = "查询成功", Data = data };
            var json = JsonConvert.Serialize(msObject);
            return new ContentResult { Content = json };

        }


        public ContentResult Save(string opstatus, string data, string CIQbody, string CIQDELbody)
        {

            Import_Cargoinfo msHead = JsonConvert.Deserialize<Import_Cargoinfo>(data);
            List<Import_Cargociq> msBody = JsonConvert.Deserialize<List<Import_Cargociq>>(CIQbody);
            List<Import_Cargociq> msBodyDel = JsonConvert.Deserialize<List<Import_Cargociq>>(CIQDELbody);

            // Unlike the contract save, no code is generated on add, so the header's Code must
            // arrive from the client for the reload below to find it.
            if (opstatus == "add")
            {
                msHead.DbOperationType = DbOperationType.Add;
                msHead.ModelUIStatus = "I";
                
            }
            else if (opstatus == "edit")
            {
                msHead.DbOperationType = DbOperationType.Edit;
                msHead.ModelUIStatus = "E";
                
            }
            else
            {
                // Any other opstatus, including null, is treated as a delete of the header.
                msHead.DbOperationType = DbOperationType.Delete;
                
            }

            ModelObjectRepository rep = new ModelObjectRepository();
            DBResult result = rep.Save(msHead, ModelObjectConvert<Import_Cargociq>.ToModelObjectList(msBody),
                ModelObjectConvert<Import_Cargociq>.ToModelObjectList(msBodyDel));

            // Convert.ToString turns a null Code into an empty string before quotes are doubled,
            // so the filter becomes code='' rather than throwing; the reload runs even when the
            // save failed.
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = CargoinfoDAL.GetHeadData(Convert.ToString(" code='" + Convert.ToString((object)msHead.Code).Replace("'", "''") + "' ")),
            };
           

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

       


        public ContentResult Delete(string data)
        {
            Import_Cargoinfo msHead = JsonConvert.Deserialize<Import_Cargoinfo>(data);

            ModelObjectDB s = new ModelObjectDB();
            // Deletes the header alone through ModelObjectDB; its CIQ lines are not passed here.
            DBResult result = s.Delete(msHead, new string[0]);

            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        public ContentResult GetBodyList(int cargoid)
        {
            // cargoid is an int, so the filter is always a plain number such as CargoinfoID=42.
            string condition = " CargoinfoID=" + cargoid;          
            var dataList =  CargoinfoDAL.GetBodyList(condition);

            var msObject = new { Success = true, Message = "查询成功", TotalCount = dataList.Count, Data = dataList.ToList() };
            var json = JsonConvert.Serialize(msObject);
            return new ContentResult { Content = json };
        }






    }
}
