/*
 * Serves quotation records and their detail rows to the browser as JSON. Lists and single records
 * are read through CRM_QUOTATIONDAL, and the session's USERID, SHOWNAME and COMPANYID scope the
 * queries and fill in defaults. Save hands the header, the changed detail rows and the removed
 * detail rows to ModelObjectRepository in one call, then re-reads the header by GID. SaveChild
 * first records a CRM_QUOTATION_LINK row between a parent quotation and this one, then delegates
 * to Save. Delete refuses when fees exist, and otherwise removes the record through ModelObjectDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION_DETAIL;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION_CARRIER;
using CRM_QUOTATIONDAL = CalbeRo.MvcShipping.DAL.CRM_QUOTATIONDAL;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using System.Data;
using HcUtility.Core;

using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class CRM_QUOTATION_CARRIERController : Controller
    {
        //
        // GET: /CRM_QUOTATION_CARRIER/
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 业务新增详细页面转向
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        #region 查询业务资料
        /// <summary>
        /// 查询业务资料
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <param name="load"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string load)
        {
            // The whole filtered list is loaded with the session user, display name and company,
            // and is then paged in memory, so total is the unpaged count the grid needs to work
            // out the page count.
            var list = CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.GetDataList(condition, Convert.ToString(HttpContext.Session["USERID"]), Convert.ToString(HttpContext.Session["SHOWNAME"]), Convert.ToString(HttpContext.Session["COMPANYID"]), sort, load);
            // For example, start 20 and limit 10 return rows 21 to 30; a start past the end gives
            // an empty page while total still reports every row.
            var limitlist = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, error = "查询成功", total = list.Count, list = limitlist.ToList() });
            return new ContentResult
            {
                Content = result,
            };
        } 
        #endregion


        public ContentResult GetData(string handle, string condition,string BLTYPE)
        {
            CRM_QUOTATIONmb mb = null;
            // Only "edit" reads from the database; any other handle, or an edit whose condition
            // matches nothing, sends back an empty CRM_QUOTATIONmb, so the form never receives
            // null data.
            if (handle == "edit")
            {
                mb = CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.GetData(condition);
            }
            if (mb == null)
            {
                mb = new CRM_QUOTATIONmb();
            }
            string result = JsonConvert.Serialize(new { success = true, error = "查询成功", data = mb  });
            return new ContentResult
            {
                Content = result,
            };
        }
        /// <summary>
        /// 保存主表和明细表
        /// </summary>
        /// <param name="opstatus">add：增加，edit修改</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string DetailBody,string DetailDelBody)
        {
            string msg = "";
            // data holds the header, DetailBody the detail rows to insert or update, and
            // DetailDelBody the detail rows to remove.
            CRM_QUOTATIONmb mb = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            List<CRM_QUOTATION_DETAILmb> mblist = JsonConvert.Deserialize<List<CRM_QUOTATION_DETAILmb>>(DetailBody);
            List<CRM_QUOTATION_DETAILmb> mbdellist = JsonConvert.Deserialize<List<CRM_QUOTATION_DETAILmb>>(DetailDelBody);
            // A bill number becomes the new GID only when adding with an empty GID, so a GID
            // already supplied by the client is kept.
            if (opstatus == "add" && mb.GID == "")
            {
                mb.GID = PubSysDAL.GetBillNo("0403");  //用GID来关联comm_fee

            }
            bool bsave = true;
            string strGID = "";
            bool oldmergeRows = false;
            bool oldsplitRows = false;
            // A null or empty CORPID falls back to the company stored in the session.
            if (mb.CORPID == "" || mb.CORPID == null)
            {
                mb.CORPID = Convert.ToString(Session["COMPANYID"]);

            }
            // opstatus picks the operation: "add" marks a create with UI status I, "edit" marks an
            // edit with UI status E, and any other value is treated as a delete.
            if (opstatus == "add")
            {
                mb.CREATETIME = System.DateTime.Now.ToString();
                mb.DbOperationType = DbOperationType.Create;
                mb.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                mb.DbOperationType = DbOperationType.Edit;
                mb.ModelUIStatus = "E";
            }
            else //delete
            {
                mb.DbOperationType = DbOperationType.Delete;
            }
            #region 判断是否允许保存

            // Empty date strings from the form become null, so no blank string is passed on as an
            // ETA or ETD value.
            if (mb.ETA == "") mb.ETA = null;
            if (mb.ETD == "") mb.ETD = null;

            #endregion
            if (bsave == true)
            {
                ModelObjectRepository rep = new ModelObjectRepository();
                // The header and both detail lists go to the repository together, and the Success
                // and Message of its result are passed straight back to the client.
                var result = rep.Save(mb, ModelObjectConvert<CRM_QUOTATION_DETAILmb>.ToModelObjectList(mblist), ModelObjectConvert<CRM_QUOTATION_DETAILmb>.ToModelObjectList(mbdellist));    //保存子表的明细
                mb.MODIFIEDUSER = Convert.ToString(Session["SHOWNAME"]);
                mb.MODIFIEDTIME = System.DateTime.Now.ToString();

                var response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message,
                    Data = CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.GetData("GID='" + SqlEscape(mb.GID) + "'")
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };


            }
            else
            {
                var response = new JsonResponse()
                {
                    Success = false,
                    Message = msg + "重复,不允许保存！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };

            }

        }
        
        /// <summary>
        /// 保存主表和明细表
        /// </summary>
        /// <param name="opstatus">add：增加，edit修改</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveChild(string opstatus, string data,string parentgid, string DetailBody, string DetailDelBody)
        {
            CRM_QUOTATIONmb mb = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            if (opstatus == "add" && mb.GID == "")
            {
                mb.GID = PubSysDAL.GetBillNo("0403");  //用GID来关联comm_fee

            }    
            // Deleting before inserting keeps a single link row for each parent and carrier pair,
            // even when SaveChild runs more than once for the same records; newid() makes the
            // link's own GID on the database side.
            CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.ExecSql(" delete from CRM_QUOTATION_LINK where CUSTCQGID='" + SqlEscape(parentgid) + "' and CARRIERCQGID='"+ SqlEscape(mb.GID)+"'");
            CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.ExecSql(" insert into CRM_QUOTATION_LINK (GID,CUSTCQGID,CARRIERCQGID) values(newid(), '" + SqlEscape(parentgid) + "','" + SqlEscape(mb.GID) + "') ");
            // The header is serialized again so the GID drawn above reaches Save, and since it is
            // no longer empty, Save does not draw a second number.
            return Save(opstatus,JsonConvert.Serialize(mb),DetailBody,DetailDelBody);
        }

        /// <summary>
        /// 删除主表和明细表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {

            CRM_QUOTATIONmb mb = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            #region 判断此票是否存在费用 存在则不允许删除

            // GetFeeCount returns true when fees are attached to this GID, and in that case the
            // delete stops here with an explanatory message.
            bool isexist = CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.GetFeeCount(mb.GID);

            if (isexist == true)
            {
                var response = new JsonResponse()
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            #endregion
            string connstr = mb.GID;
            ModelObjectDB dbobj = new ModelObjectDB();
            DBResult result = dbobj.Delete(mb);
            var response1 = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };


            return new ContentResult { Content = JsonConvert.Serialize(response1) };
        }



        /// <summary>
        /// 取得CRM_QUOTATION的明细表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDetailList(string condition)
        {
            // Unlike GetDataList there is no paging here, so every detail row matching the
            // condition is returned, with total equal to the list length.
            var list = CRM_QUOTATIONDAL.CRM_QUOTATIONDAL.GetDetailList(condition);
            string result = JsonConvert.Serialize(new { success = true, error = "查询成功", total = list.Count, list = list.ToList() });
            return new ContentResult
            {
                Content = result,
            };
        }

        private static string SqlEscape(string value)
        {
            // Doubling single quotes lets the value sit inside a quoted SQL literal, so O'Neil
            // becomes O''Neil. A null input stays null, and string concatenation turns it into an
            // empty literal such as GID=''.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
