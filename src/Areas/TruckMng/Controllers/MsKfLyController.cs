/*
 * MVC controller that serves pages and JSON for head records with body rows, split by PluType '0'
 * (plain actions) and PluType '1' (Tyre actions). List actions fetch the whole filtered list
 * through MsKfLyDAL and page it in memory. Single-record actions return the first match, or a new
 * head with defaults. Save and Delete take the head and its rows as JSON strings and write them
 * through the repository classes. Most queries are scoped by the session USERID and by the user
 * and org codes read from cookies.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.DAL.MsKfLy;
using CalbeRo.Areas.TruckMng.Models.MsKfLy;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class MsKfLyController : Controller
    {
        // GET: /TruckMng/MsKfLy/
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult HCIndex()
        {
            return View();
        }

        public ActionResult HCEdit()
        {
            return View();
        }
        public ActionResult IndexTyre()
        {
            return View();
        }

        public ActionResult EditTyre()
        {
            return View();
        }

        /// <summary>
        /// Lists PluType '0' heads. With 35 matching rows, start=20 and limit=10, data holds rows
        /// 20 to 29 and total reports 35.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            string _condition = null;
            if (string.IsNullOrEmpty(condition))
            {
                _condition = " PluType='0' ";
            }
            else
            {
                // The caller's condition goes through SqlCondition.Checked before the PluType
                // clause is joined with "and". A null or empty condition leaves only the PluType
                // filter.
                _condition = SqlCondition.Checked(condition) + " and PluType='0' ";
            }
            List<MsKfLyHead> resultList = MsKfLyDAL.GetDataList(_condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // Paging is done in memory after the full list is loaded. A start past the end gives
            // an empty page, not an error.
            var page = resultList.Skip(start).Take(limit);

            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = resultList.Count(),
                data = page.ToList()
            });
            return new ContentResult { Content = responseString };
        }

        /// <summary>
        /// Same as GetDataList, but restricted to PluType '1'.
        /// </summary>
        public ContentResult GetDataListTyre(int start, int limit, string sort, string condition)
        {
            string _condition = null;
            if (string.IsNullOrEmpty(condition))
            {
                _condition = " PluType='1' ";
            }
            else
            {
                _condition = SqlCondition.Checked(condition) + " and PluType='1' ";
            }
            List<MsKfLyHead> resultList = MsKfLyDAL.GetDataList(_condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            var page = resultList.Skip(start).Take(limit);

            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = resultList.Count(),
                data = page.ToList()
            });
            return new ContentResult { Content = responseString };
        }

        /// <summary>
        /// Only handle "edit" queries the database, and it adds no PluType filter to the checked
        /// condition. Any other handle, or a query with no match, returns a new head.
        /// </summary>
        public ContentResult GetDataTyre(string handle, string condition)
        {
            MsKfLyHead data = null;
            if (handle == "edit")
            {
                List<MsKfLyHead> resultList = MsKfLyDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                // If several rows match, only the first one in the DAL's order is returned.
                if (resultList.Count > 0)
                    data = resultList[0];
            }
            if (data == null)
            {
                // A new head gets PluType "1", the org code from the cookie and CkCode "*", so the
                // Tyre form opens on the second type.
                data = new MsKfLyHead();
                data.PluType = "1";
                data.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                data.CkCode = "*";
            }

            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = data
            });
            return new ContentResult { Content = responseString };
        }

        /// <summary>
        /// Same lookup as GetDataTyre. A new head here gets no PluType, only the org code and
        /// CkCode "*".
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsKfLyHead data = null;
            if (handle == "edit")
            {
                List<MsKfLyHead> resultList = MsKfLyDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                if (resultList.Count > 0)
                    data = resultList[0];
            }
            if (data == null)
            {
                data = new MsKfLyHead();
                data.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                data.CkCode = "*";
            }

            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = data
            });
            return new ContentResult { Content = responseString };
        }

        /// <summary>
        /// Saves a head together with its current body rows and the rows the client removed. The
        /// opstatus chooses the operation: "add" inserts, "edit" updates, and any other value, null
        /// included, deletes.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string body, string delbody)
        {
            MsKfLyHead head = JsonConvert.Deserialize<MsKfLyHead>(data);
            List<MsKfLyBody> bodyList = JsonConvert.Deserialize<List<MsKfLyBody>>(body);
            List<MsKfLyBody> delbodyList = JsonConvert.Deserialize<List<MsKfLyBody>>(delbody);

            if (opstatus == "add")
            {
                head.DbOperationType = DbOperationType.Insert;
                head.ModelUIStatus = "I";
                // A new bill number is issued only on insert. Edits keep the BillNo sent by the
                // client, and that number is used to re-read the head below.
                head.BillNo = PubSysDAL.GetBillNo("0107");
                // The creator's user, org and entry date are stamped only on insert. An edit keeps
                // whatever values the client sent back.
                head.UserCode = CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(Request);
                head.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = DbOperationType.Update;
                head.ModelUIStatus = "E";
            }
            else
            {
                head.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectRepository dataRepository = new ModelObjectRepository();
            // The head, the body list and the deleted-row list go to one Save call, so the
            // repository handles all three in one request.
            DBResult result = dataRepository.Save(head, ModelObjectConvert<MsKfLyBody>.ToModelObjectList(bodyList), ModelObjectConvert<MsKfLyBody>.ToModelObjectList(delbodyList));

            // The response carries the head re-read by BillNo, so the client gets stored values
            // such as the assigned bill number.
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsKfLyDAL.GetHeadDataByBillNo(head.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// Deletes a head and, through the extra statement passed to ModelObjectDB.Delete, every
        /// body row with the same BillNo.
        /// </summary>
        public ContentResult Delete(string data)
        {
            MsKfLyHead head = JsonConvert.Deserialize<MsKfLyHead>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            // Single quotes are doubled before the value goes into the SQL text, so O'Neil becomes
            // O''Neil. A null BillNo becomes an empty string.
            DBResult dbResult = modelObjectDB.Delete(head, new string[] { "delete from tMsKfLyBody where BillNo='" + (head.BillNo ?? "").Replace("'", "''") + "'" });

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult GetBodyList(string billno)
        {
            // The bill number is quote-doubled the same way as in Delete before it is built into
            // the condition.
            string condition = " BillNo='" + (billno ?? "").Replace("'", "''") + "' ";
            List<MsKfLyBody> resultList = MsKfLyDAL.GetBodyList(condition);

            // Body rows are not paged, so total always equals the number of rows in data.
            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = resultList.Count(),
                data = resultList.ToList()
            });
            return new ContentResult { Content = responseString };
        }

        public ContentResult GetTruckNoList(string condition)
        {
            // The truck list is scoped by the session user, the cookie user code and the cookie
            // org code.
            List<MsKfLyHeadRefValreRelTruck> list = MsKfLyDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = list.ToList()
            });
            return new ContentResult { Content = responseString };
        }

        public ContentResult GetPriceJxCountList(string PluCode)
        {
            // Looks up entries for the given PluCode within the cookie's org. This uses a
            // different DAL query from GetPrice below, although both return the same row type.
            List<MsKfLyPriceJxCount> list = MsKfLyDAL.GetPriceJxCountList(PluCode, CookieConfig.GetCookie_OrgCode(Request));
            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = list.ToList()
            });
            return new ContentResult { Content = responseString };
        }

        public ContentResult GetPrice(string PluCode)
        {
            // Uses the same PluCode and cookie org as GetPriceJxCountList, but goes through
            // MsKfLyDAL.GetPrice.
            List<MsKfLyPriceJxCount> list = MsKfLyDAL.GetPrice(PluCode, CookieConfig.GetCookie_OrgCode(Request));
            string responseString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = list.ToList()
            });
            return new ContentResult { Content = responseString };
        }

    }
}
