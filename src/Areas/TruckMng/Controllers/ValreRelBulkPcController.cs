/*
 * Serves the weigh-bill pages and the JSON endpoints behind them. The list actions add a bill-type
 * filter to the incoming condition. They then fetch every matching row from ValreRelBulkPcDAL,
 * scoped by the session USERID and the cookie user and org codes, and page the rows in memory.
 * Save takes a posted head, its body rows and the body rows to delete. It sets the operation from
 * opstatus, stamps new bills with numbers and creator details, and stores them through
 * ModelObjectRepository. It then re-reads the head by BillNo. The remaining actions return body
 * rows, picker lists for trucks, drivers and loading bills, and a fuel figure, each wrapped as
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBulkPc;
using CalbeRo.Areas.TruckMng.Models.ValreRelBulkPc;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    //磅单登记
    [JsonRequestBehavior]
    public class ValreRelBulkPcController : Controller
    {
        #region 主页页面

        /// <summary>
        /// Each view action only returns its view; the grids and forms load their data from the
        /// JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        //暂存磅单
        public ActionResult IndexChache()
        {
            return View();
        }
        //磅单查询
        public ActionResult IndexQuery()
        {
            return View();
        }

        public ActionResult EditChache()
        {
            return View();
        }

        #endregion

        #region 磅单登记单据

        /// <summary>
        /// Registered bills have type '1'. A caller condition X becomes "Checked(X) and
        /// PcBillType='1'", and an empty condition leaves only the type filter.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            if (!string.IsNullOrEmpty(condition))
                condition = SqlCondition.Checked(condition) + " and ";
            condition += " PcBillType='1'";

            List<ValreRelPcHead> list = ValreRelBulkPcDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            // Paging happens after the whole list is read. With start=20 and limit=10, rows 21 to
            // 30 are returned, while count is the full list size so the grid can size its pager.
            IEnumerable<ValreRelPcHead> item = list.Skip(start).Take(limit);
            //把读取的信息主体序列化为JASON格式
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", count = list.Count, data = item.ToList() });
            return new ContentResult { Content = rt };
        }

        /// <summary>
        /// The filter here names p.PcBillType rather than a bare column, so any caller condition is
        /// combined with a column qualified by the p alias.
        /// </summary>
        public ContentResult GetDataQueryList(int start, int limit, string sort, string condition)
        {
            if (!string.IsNullOrEmpty(condition))
                condition = SqlCondition.Checked(condition) + " and ";
            condition += " p.PcBillType='1'";

            List<ValreRelBulkQueryPound> list = ValreRelBulkPcDAL.GetDataQueryList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            IEnumerable<ValreRelBulkQueryPound> item = list.Skip(start).Take(limit);
            //把读取的信息主体序列化为JASON格式
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", count = list.Count, data = item.ToList() });
            return new ContentResult { Content = rt };
        }
        //暂存的磅单
        public ContentResult GetChacheDataList(int start, int limit, string sort, string condition)
        {
            // Type '3' is the same value Save assigns when a new bill is saved with chache set, so
            // this grid lists those temporarily stored bills.
            if (!string.IsNullOrEmpty(condition))
                condition = SqlCondition.Checked(condition) + " and ";
            condition += " PcBillType='3'";

            List<ValreRelPcHead> list = ValreRelBulkPcDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            IEnumerable<ValreRelPcHead> item = list.Skip(start).Take(limit);
            //把读取的信息主体序列化为JASON格式
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", count = list.Count, data = item.ToList() });
            return new ContentResult { Content = rt };
        }

        #region 获取Data

        /// <summary>
        /// Only handle "edit" triggers a lookup, and it keeps the first match. Any other handle, or
        /// no match, returns an empty ValreRelPcHead, so the form always receives a data object.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelPcHead model = null;
            if (handle == "edit")
            {
                // No PcBillType filter is added here, so one edit form can load both registered
                // and temporarily stored bills.
                var list = ValreRelBulkPcDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (list.Count > 0)
                    model = list[0];
            }
            if (model == null)
            {
                model = new ValreRelPcHead();
            }
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", data = model });
            return new ContentResult { Content = rt };
        }
        #endregion

        #region 保存单据

        public ContentResult Save(string opstatus, string data, string body, string delbody, bool chache=false)
        {
            ValreRelPcHead model = JsonConvert.Deserialize<ValreRelPcHead>(data);
            List<ValreRelBulkPound> bodyList = JsonConvert.Deserialize<List<ValreRelBulkPound>>(body);
            List<ValreRelBulkPound> delList = JsonConvert.Deserialize<List<ValreRelBulkPound>>(delbody);

            // DepartureDate keeps only its first 10 characters, e.g. "yyyy-MM-ddTHH:mm:ss" becomes
            // "yyyy-MM-dd". A non-empty value shorter than 10 characters makes Substring throw.
            if (bodyList != null)
            {
                foreach (ValreRelBulkPound item in bodyList)
                {
                    if (!string.IsNullOrEmpty(item.DepartureDate))
                    {
                        item.DepartureDate = item.DepartureDate.Substring(0, 10);
                    }
                }
            }
            // New bills draw two numbers from PubSysDAL under separate codes, one for the bill and
            // one for the oil ticket. They also record the creating user, org and entry time from
            // the cookies and clock.
            if (opstatus == "add")
            {
                model.BillNo = PubSysDAL.GetBillNo("0111");
                //油票单号
                model.OilticketNO = PubSysDAL.GetBillNo("0118");
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";
                
                model.UserCode = CookieConfig.GetCookie_UserCode(Request);
                model.UserName = CookieConfig.GetCookie_UserName(Request);
                model.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                model.OrgName = CookieConfig.GetCookie_OrgName(Request);
                model.LrDate = DateTime.Now;
                // chache only matters on add; for edits PcBillType stays as posted, so a stored
                // bill keeps its type unless the client changes it.
                if(chache)
                    model.PcBillType = "3"; //暂存
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit", including null, marks the head for
                // deletion.
                model.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository repository = new ModelObjectRepository();
            // The head, the new or changed body rows and the removed body rows go to the
            // repository in one call, and its DBResult drives Success and Message.
            DBResult dbresult = repository.Save(model, ModelObjectConvert<ValreRelBulkPound>.ToModelObjectList(bodyList), ModelObjectConvert<ValreRelBulkPound>.ToModelObjectList(delList));

            JsonResponse jr = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = ValreRelBulkPcDAL.GetHeadDataByBillNo(model.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
        #endregion

        #region 删除单据

        /// <summary>
        /// Deletion uses ModelObjectDBBill rather than the Save path's repository and passes an
        /// empty string array alongside the deserialized head.
        /// </summary>
        public ContentResult Delete(string data)
        {
            ValreRelPcHead model = JsonConvert.Deserialize<ValreRelPcHead>(data);

            ModelObjectDBBill repository = new ModelObjectDBBill();
            DBResult rt = repository.Delete(model, new string[0]);
            JsonResponse jr = new JsonResponse
            {
                Success = rt.Success,
                Message = rt.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
        #endregion

        #endregion

        #region 磅单登记表体

        public ContentResult GetBodyList(string billno)
        {
            // Single quotes are doubled before the value is embedded, e.g. A'B becomes 'A''B'. A
            // null billno matches BillNo=''.
            string condition = " BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "' ";

            List<ValreRelBulkPound> list = ValreRelBulkPcDAL.GetBodyList(condition);
            //把读取的信息主体序列化为JASON格式
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", count = list.Count, data = list.ToList() });
            return new ContentResult { Content = rt };
        }
        #endregion

        #region 选择界面

        //车辆
        public ContentResult GetTruckNoList(string condition)
        {
            // The truck picker list is scoped by the session user id and the cookie user and org
            // codes.
            List<ValreRelPcHeadRefValreRelTruck> list = ValreRelBulkPcDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", data = list.ToList() });
            return new ContentResult { Content = rt };
        }

        //司机
        public ContentResult GetDrvNameList(string condition)
        {
            List<ValreRelPcHeadRefValreRelDriver> list = ValreRelBulkPcDAL.GetDrvNameList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", data = list.ToList() });
            return new ContentResult { Content = rt };
        }

        //装卸货单
        public ContentResult GetBulkBillNoList(string condition)
        {
            // Loading bills offered for selection are scoped the same way as the truck and driver
            // lists.
            List<ValreRelBulkPoundRefValreRelBulkHead> list = ValreRelBulkPcDAL.GetBulkBillNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", data = list.ToList() });
            return new ContentResult { Content = rt };
        }

        //获取车辆油耗
        public ContentResult GetTruckFuel(string truckNo, decimal overmil, decimal ton, decimal mil, decimal unloadcount)
        {
            // All five figures pass straight to the DAL, and its decimal result is returned
            // unchanged as data.
            decimal fuel = ValreRelBulkPcDAL.GetTruckFuel(truckNo, overmil, ton, mil, unloadcount);
            string rt = JsonConvert.Serialize(new { success = true, caption = "查询成功", data = fuel });
            return new ContentResult { Content = rt };
        }
        #endregion
    }
}
