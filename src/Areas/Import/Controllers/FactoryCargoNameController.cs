/*
 * Serves the import factory-code screens: two views, paged JSON lists of factory-code headers and
 * cargo-name rows, a single-header lookup, and save and delete actions. Lists and lookups read
 * from FactoryCargoNameDAL, while writes go through ModelObjectRepository and ModelObjectDB. Every
 * response is serialized by hand into a ContentResult instead of a JsonResult.
 */
using CalbeRo.Areas.Import.DAL.FactoryCargoName;
using CalbeRo.Areas.Import.Models.CargoName;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace CalbeRo.Areas.Import.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class FactoryCargoNameController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取进口工厂编信息列表
        /// </summary>
        public ContentResult GetFactoryNoList(int start, int limit, string sort,string condition)
        {
            var list = FactoryCargoNameDAL.GetFactoryNoList2(condition);
            // Paging runs in memory over the full filtered list. For example, start=20 and
            // limit=10 return rows 21–30, while totalcount still reports the whole list's size.
            var beginRow = list.Skip(start);
            var pageData = beginRow.Take(limit);
            var result = JsonConvert.Serialize(new
            {
                success = true,                
                message = "查询成功",
                totalcount = list.Count,
                data = pageData.ToList()
            });
            return new ContentResult
            {
                Content = result
            };
        }


        /// <summary>
        /// Only handle values "edit" and "view" query the store, and they take the first match. Any
        /// other handle, or a condition matching nothing, yields a new empty Import_FactoryNo2, so
        /// the client always gets an object.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            Import_FactoryNo2 tempResult = null;
            if (handle == "edit" || handle == "view")
            {
                List<Import_FactoryNo2> list = FactoryCargoNameDAL.GetFactoryNoList2(condition);
                if (list.Count > 0)
                    tempResult = list[0];
            }
         
            if (tempResult == null)
            {
                tempResult = new Import_FactoryNo2();
            }
            var result = JsonConvert.Serialize(new
            {
                success = true,             
                message = "查询成功",
                data = tempResult
            });
            return new ContentResult
            {
                Content = result
            };
        }

        /// <summary>
        /// 获取进口品名工厂编码信息列表
        /// </summary>
        public ContentResult GetCargoNameList(int start, int limit, string sort, string condition)
        {
            var list = FactoryCargoNameDAL.GetCargoNameList2(condition);
            // This uses the same in-memory Skip/Take paging as GetFactoryNoList, with totalcount
            // taken from the unpaged cargo-name list.
            var beginRow = list.Skip(start);
            var pageData = beginRow.Take(limit);
            var result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = list.Count,
                data = pageData.ToList()
            });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// Deserializes one header and two cargo-name lists, marks the header's database operation
        /// from opstatus, and saves all three together in one repository call.
        /// </summary>
        public ContentResult Save(string opstatus, string data,string CargoNamebody,string CargoNameDelbody)
        {
            var orderTargetSite = (Import_FactoryNo2)JsonConvert.Deserialize<Import_FactoryNo2>(data);
            List<Import_CargoName2> a = JsonConvert.Deserialize<List<Import_CargoName2>>(CargoNamebody);
            List<Import_CargoName2> b = JsonConvert.Deserialize<List<Import_CargoName2>>(CargoNameDelbody);
          
            // "add" maps to Insert with UI status "I", and "edit" maps to Update with "E". Any
            // other value, including null, falls through to Delete and leaves ModelUIStatus
            // unchanged.
            switch (opstatus)
            {
                case "add":
                    orderTargetSite.DbOperationType = DbOperationType.Insert;
                    orderTargetSite.ModelUIStatus = "I";
                    // The GID is generated here for inserts, so the reload after saving can find
                    // the new row by this same key.
                    orderTargetSite.GID =Guid.NewGuid().ToString();
                    break;
                case "edit":
                    orderTargetSite.DbOperationType = DbOperationType.Update;
                    orderTargetSite.ModelUIStatus = "E";
                    break;
                default:
                    orderTargetSite.DbOperationType = DbOperationType.Delete;
                    break;
            }        

            var repository = new ModelObjectRepository();
           
            // The first list is built from CargoNamebody and the second from CargoNameDelbody,
            // each converted to model objects before saving.
            var result =
                repository.Save(orderTargetSite, ModelObjectConvert<Import_CargoName2>.ToModelObjectList(a), ModelObjectConvert<Import_CargoName2>.ToModelObjectList(b));
            // The saved header is re-read by GID after the save. Single quotes are doubled so the
            // value fits inside the quoted filter literal, and a null GID becomes an empty
            // literal.
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = FactoryCargoNameDAL.GetData("GID='" + (orderTargetSite.GID ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }

        /// <summary>
        /// Removes a single header through ModelObjectDB and returns only the success flag and
        /// message, with no data payload.
        /// </summary>
        public ContentResult Delete(string data)
        {   
            var orderTargetSite = (Import_FactoryNo2)CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<Import_FactoryNo2>(data);

            var repository = new ModelObjectDB();

            string user_id = CookieConfig.GetCookie_UserId(Request);
            var result = repository.Delete(orderTargetSite);
            string GID = orderTargetSite.GID;
            var response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message

            };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
    }
}
