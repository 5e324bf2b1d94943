/*
 * Serves the receipt-document pages and their JSON endpoints. The list actions read through the
 * DAL classes and all return the same payload of flag, msg, totalCount and dataList. SaveDoc turns
 * two posted JSON arrays into model objects and hands them to one repository save tied to a BSNO
 * value.
 */
using CalbeRo.Areas.Import.DAL;
using CalbeRo.Areas.Import.DAL.ReceiptDoc;
using CalbeRo.Areas.Import.DAL.GARTADOR;
using CalbeRo.Areas.Import.Models;
using CalbeRo.Areas.Import.Models.ImportTrade;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class ReceiptDocController : Controller
    {

        //
        // GET: /ReceiptDoc/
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
            // The full filtered result is loaded first, so totalCount counts every match. Skip and
            // Take then page in memory: start 20 with limit 10 returns items 21 to 30.
            var data = XXHDAL.GetDataList_ALL_single(condition);
            var dataList = data.Skip(start).Take(limit);
            var json = JsonConvert.Serialize(new { flag = true, msg = "查询成功", totalCount = data.Count, dataList = dataList.ToList() });
            return new ContentResult { Content = json };
        }



        public ContentResult GetDocList(string condition)
        {
            var data = ReceiptDocDAL.GetDocList(condition);
            // This list is not paged, so the whole result is returned and totalCount equals the
            // length of dataList.
            var json = JsonConvert.Serialize(new { flag = true, msg = "查询成功", totalCount = data.Count, dataList = data.ToList() });
            return new ContentResult { Content = json };
        }

        public ContentResult SaveDoc(string BSNO, string DocBody, string DocBodyDel)
        {
            // DocBody carries the rows to keep and DocBodyDel the rows to remove, both as JSON
            // arrays of ReceiptDocmb.
            List<ReceiptDocmb> docList = JsonConvert.Deserialize<List<ReceiptDocmb>>(DocBody);
            List<ReceiptDocmb> docListDel = JsonConvert.Deserialize<List<ReceiptDocmb>>(DocBodyDel);
            ModelObjectRepository mor = new ModelObjectRepository();
            // SaveComm receives the field name BSNO and its value together with both converted
            // lists. Its DBResult success flag and message go straight back to the client as a
            // JsonResponse.
            DBResult result = mor.SaveComm("BSNO", BSNO, ModelObjectConvert<ReceiptDocmb>.ToModelObjectList(docList), ModelObjectConvert<ReceiptDocmb>.ToModelObjectList(docListDel));
            JsonResponse res = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

        //获取公共链接库中的单证信息
        public ContentResult GetDocPubList(string condition)
        {
            var data = ReceiptDocDAL.GetDocPubList(condition);
            var json = JsonConvert.Serialize(new { flag = true, msg = "查询成功", totalCount = data.Count, dataList = data.ToList() });
            return new ContentResult { Content = json };
        }

    }
}
