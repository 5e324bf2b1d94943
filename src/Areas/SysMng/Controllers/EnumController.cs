/*
 * Maintains enum types and their values. Index and Edit only render views. The query actions
 * filter through EnumDAL with a caller-supplied condition. Save writes one SysEnumType header
 * together with its changed and deleted SysEnumValue rows through ModelObjectRepository, then
 * reloads the header by EnumTypeID for the reply. Delete removes a header through ModelObjectDB,
 * and GetBodyList loads one type's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.SysMng.Models.Enum;
using CalbeRo.Areas.SysMng.DAL.Enum;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;

namespace CalbeRo.Areas.SysMng.Controllers
{
    [JsonRequestBehavior]
    public class EnumController : Controller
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
            List<SysEnumType> list = EnumDAL.GetDataList(condition);
            // Paging is done in memory after loading all matches; totalCount is the full count,
            // not the page size.
            var result = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = result.ToList()
            });

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        public ContentResult GetData(string handle, string condition)
        {
            SysEnumType item = null;

            // Only the handle value "edit" queries the database. Any other value, or an edit with
            // no match, returns a blank SysEnumType for the form to fill.
            if (handle == "edit")
            {
                List<SysEnumType> list = EnumDAL.GetDataList(condition);
                if (list.Count > 0)
                    item = list[0];
            }

            if (item == null)
            {
                item = new SysEnumType();
            }

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = item
            });
            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        /// <summary>
        /// 保存一条数据
        /// </summary>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body, string Delbody)
        {
            SysEnumType model = JsonConvert.Deserialize<SysEnumType>(data);
            List<SysEnumValue> bodylist = JsonConvert.Deserialize<List<SysEnumValue>>(body);
            List<SysEnumValue> Delbodylist = JsonConvert.Deserialize<List<SysEnumValue>>(Delbody);

            // Any opstatus other than "add" is saved as an update with UI status "E".
            if (opstatus == "add")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.DbotIns;
                model.ModelUIStatus = "I";
            }
            else
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.DbotUpd;
                model.ModelUIStatus = "E";
            }

            ModelObjectRepository headBiz = new ModelObjectRepository();
            // Added or edited values and removed values go in as two separate lists, so the
            // repository can apply both in the same save as the header.
            HcUtility.Comm.DBResult result = headBiz.Save(model, ModelObjectConvert<SysEnumValue>.ToModelObjectList(bodylist), ModelObjectConvert<SysEnumValue>.ToModelObjectList(Delbodylist));

            // Data is reloaded from the database by EnumTypeID, so the client sees the stored
            // header rather than what it sent.
            JsonResponse ret = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = EnumDAL.GetHeadDataByBillNo(Convert.ToString(model.EnumTypeID))
            };
            string json = JsonConvert.Serialize(ret);

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;

        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            SysEnumType model = JsonConvert.Deserialize<SysEnumType>(data);

            // Only the header model is passed; nothing here deletes the SysEnumValue rows
            // explicitly.
            ModelObjectDB headBiz = new ModelObjectDB();
            HcUtility.Comm.DBResult result = headBiz.Delete(model);

            JsonResponse ret = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            string json = JsonConvert.Serialize(ret);
            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        public ContentResult GetBodyList(string billno)
        {
            // The id is appended as text, so billno "12" produces the condition " EnumTypeID=12".
            string condition = " EnumTypeID=" + billno;
            List<SysEnumValue> list = EnumDAL.GetBodyList(condition);

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list.ToList()
            });
            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

    }
}
