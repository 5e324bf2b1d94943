/*
 * Serves the import cargo-name screens with two views, two grid queries and one combined save.
 * Both queries load every matching row from CargoNameDAL for the given condition and then page the
 * list in memory, so totalCount reports the full match while rows holds only the requested slice.
 * Save takes four JSON arrays from the client: edits and deletions for factory settlement
 * companies and for cargo names. It hands all four to one repository call keyed on the client GID.
 */
using CalbeRo.Areas.Import.DAL.CargoName;
using CalbeRo.Areas.Import.Models.CargoName;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class CargoNameController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 修改视图
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 工厂结算公司
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFactoryNoList(int start, int limit, string sort, string condition)
        {
            List<Import_FactoryNo> list = CargoNameDAL.GetFactoryNoList(condition);

            // Paging happens after the full load. With 25 matches, start 20 and limit 10, Skip
            // leaves 5 rows and Take keeps them all. A start past the end gives an empty page, not
            // an error.
            var sublist = list.Skip(start).Take(limit).ToList();//分页

            // totalCount comes from the unpaged list, so the grid can work out how many pages
            // there are while rows carries only the current page.
            string res = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = sublist.ToList() });
            return new ContentResult { Content = res };
        }

        /// <summary>
        /// 品名列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetCargoNameList(int start, int limit, string sort, string condition)
        {
            List<Import_CargoName> list = CargoNameDAL.GetCargoNameList(condition);

            // This uses the same in-memory paging as the factory list, so the DAL query always
            // returns every match for the condition.
            var sublist = list.Skip(start).Take(limit).ToList();//分页

            string res = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = sublist.ToList() });
            return new ContentResult { Content = res };
        }

        /// <summary>
        /// 保存
        /// </summary>
        ///<param name="CLIENTGID">客户gid</param>
        /// <param name="FactoryNobody">工厂结算公司</param>
        /// <param name="FactoryNoDelbody">工厂结算公司删除列表</param>
        /// <param name="CargoNamebody">品名</param>
        /// <param name="CargoNameDelbody">品名删除列表</param>
        /// <returns></returns>
        public ContentResult Save(string CLIENTGID, string FactoryNobody, string FactoryNoDelbody, string CargoNamebody, string CargoNameDelbody)
        {
            // Each body must be a JSON array of the matching model. The two delete lists hold the
            // rows the client removed, and the other two hold the rows it kept or edited.
            List<Import_FactoryNo> FactoryNoList = JsonConvert.Deserialize<List<Import_FactoryNo>>(FactoryNobody);
            List<Import_FactoryNo> FactoryNoDelList = JsonConvert.Deserialize<List<Import_FactoryNo>>(FactoryNoDelbody);
            List<Import_CargoName> CargoNameList = JsonConvert.Deserialize<List<Import_CargoName>>(CargoNamebody);
            List<Import_CargoName> CargoNameDelList = JsonConvert.Deserialize<List<Import_CargoName>>(CargoNameDelbody);

            ModelObjectRepository repository = new ModelObjectRepository();

            // All four lists go to SaveComm in one call, together with the column name CLIENTGID
            // and its value. The repository receives them as ModelObject lists built by
            // ModelObjectConvert, not as the typed models.
            DBResult result = repository.SaveComm("CLIENTGID", CLIENTGID, ModelObjectConvert<Import_FactoryNo>.ToModelObjectList(FactoryNoList), ModelObjectConvert<Import_FactoryNo>.ToModelObjectList(FactoryNoDelList), ModelObjectConvert<Import_CargoName>.ToModelObjectList(CargoNameList), ModelObjectConvert<Import_CargoName>.ToModelObjectList(CargoNameDelList));

            // Only the success flag and message from DBResult reach the client, and no saved data
            // is returned.
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
    }
}
