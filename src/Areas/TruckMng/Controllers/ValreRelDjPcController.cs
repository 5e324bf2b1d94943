/*
 * Backs the list and edit screens for dispatch heads of PcBillType '2'. Reads cover the head list,
 * a single head, pound and fixed-fee body rows by BillNo, and lookup lists for trucks, drivers and
 * container pound bills, plus a fuel cost. The list, single-head and lookup reads pass the session
 * user id and the cookie user and org codes to ValreRelDjPcDAL. Save sends the head and six body
 * lists to ModelObjectRepository in one call, and Delete removes the head together with its child
 * rows. Every action answers with JSON text in a ContentResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.DAL.ValreRelDjPc;
using CalbeRo.Areas.TruckMng.Models.ValreRelDjPc;
using CalbeRo.Areas.TruckMng.Models.Comm;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;
using System.Web.Routing;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.CommMng.DAL;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelDjPcController : Controller
    {
        //
        // GET: /TruckMng/ValreRelDjPc/
        public ActionResult Index()
        {
            return View();
        }

        //
        // GET: /TruckMng/ValreRelDjPc/Edit
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表（Head）
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // For condition "BillNo='X'" the result is "BillNo='X' and  PcBillType='2'". With an
            // empty condition only the PcBillType test remains.
            string strCondition = SqlCondition.Checked(condition);
            if (!string.IsNullOrEmpty(condition)) strCondition += " and ";
            strCondition += " PcBillType='2'";
            List<ValreRelPcHead> recordList = ValreRelDjPcDAL.GetDataList(strCondition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request)); //获得列表数据
            // The whole filtered list is loaded and paged in memory. total is the count before
            // paging, so the grid can show all pages.
            var pagedAndSorted = recordList.Skip(start).Take(limit); //分页                

            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                total = recordList.Count,
                data = pagedAndSorted.ToList()
            });

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }

        /// <summary>
        /// 获取数据About ByGid
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelPcHead model = null;
            // Only "edit" loads a record. Any other handle, or an edit with no match, returns a
            // new empty head so the form starts from defaults.
            if (handle == "edit")
            {
                List<ValreRelPcHead> list = ValreRelDjPcDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                // Only the first match is used when the condition hits several heads.
                if (list.Count > 0) model = list[0];
            }
            if (model == null)
            {
                model = new ValreRelPcHead();
            }
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                data = model
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取数据列表（Body）
        /// </summary>
        public ContentResult GetBodyList(string billno)
        {
            // billno is quote-escaped before it is placed in the literal.
            string condition = " BillNo='" + SqlStr(billno) + "' ";
            List<ValreRelDjPound> recordList = ValreRelDjPcDAL.GetBodyList(condition); //获得列表数据
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                total = recordList.Count,
                data = recordList.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取数据列表（BodyFix）
        /// </summary>
        public ContentResult GetFeeFixBodyList(string billno)
        {
            string condition = " BillNo='" + SqlStr(billno) + "'";
            List<ValreRelPcFixed> recordList = ValreRelDjPcDAL.GetFixBodyList(condition); //获得列表数据
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                total = recordList.Count,
                data = recordList.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ContentResult Save(string opstatus, string data, string poundbody, string pounddelbody, string fixbody, string fixdelbody, string chfeebody, string chfeedelbody)
        {
            // All seven JSON arguments are deserialized before any branch runs.
            ValreRelPcHead mstPcHeadData = JsonConvert.Deserialize<ValreRelPcHead>(data);
            List<ValreRelDjPound> mstPoundInsertData = JsonConvert.Deserialize<List<ValreRelDjPound>>(poundbody);
            List<ValreRelDjPound> mstPoundDelData = JsonConvert.Deserialize<List<ValreRelDjPound>>(pounddelbody);
            List<ValreRelPcFixed> mstFixInsertData = JsonConvert.Deserialize<List<ValreRelPcFixed>>(fixbody);
            List<ValreRelPcFixed> mstFixDelData = JsonConvert.Deserialize<List<ValreRelPcFixed>>(fixdelbody);
            List<MsChFee> mstFeeInsertListData = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFee> mstFeeDelListData = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);

            // TotalMil is always recomputed on the server, overriding any client value. For
            // example, NoLoadMil 12 plus OverLoadMil 30 gives 42.
            mstPcHeadData.TotalMil = mstPcHeadData.NoLoadMil + mstPcHeadData.OverLoadMil;
            // "add" draws a new bill number, stamps the owner and org from cookies, and sets the
            // entry time to now. "edit" only sets the status flags, so owner fields keep the
            // values the client sent. Any other opstatus marks the head for deletion.
            if (opstatus == "add")
            {
                mstPcHeadData.BillNo = PubSysDAL.GetBillNo("0111");
                mstPcHeadData.DbOperationType = DbOperationType.Add;
                mstPcHeadData.ModelUIStatus = "I";
                mstPcHeadData.UserCode = CookieConfig.GetCookie_UserCode(Request);
                mstPcHeadData.UserName = CookieConfig.GetCookie_UserName(Request);
                mstPcHeadData.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                mstPcHeadData.OrgName = CookieConfig.GetCookie_OrgName(Request);
                mstPcHeadData.LrDate = System.DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                mstPcHeadData.DbOperationType = DbOperationType.Update;
                mstPcHeadData.ModelUIStatus = "E";
            }
            else
            {
                mstPcHeadData.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository repo = new ModelObjectRepository();
            // Argument order matters: pound inserts and deletes, then fixed inserts and deletes,
            // then fee inserts and deletes.
            DBResult result = repo.Save(mstPcHeadData, ModelObjectConvert<ValreRelDjPound>.ToModelObjectList(mstPoundInsertData), ModelObjectConvert<ValreRelDjPound>.ToModelObjectList(mstPoundDelData), ModelObjectConvert<ValreRelPcFixed>.ToModelObjectList(mstFixInsertData), ModelObjectConvert<ValreRelPcFixed>.ToModelObjectList(mstFixDelData), ModelObjectConvert<MsChFee>.ToModelObjectList(mstFeeInsertListData), ModelObjectConvert<MsChFee>.ToModelObjectList(mstFeeDelListData));
            // The head is re-read by BillNo after the save, whatever the result, so the client
            // gets the stored state back alongside Success and Message.
            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message, Data = ValreRelDjPcDAL.GetHeadDataByBillNo(mstPcHeadData.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request)) };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        
        /// <summary>
        /// 删除
        /// </summary>
        public ContentResult Delete(string data)
        {
            ValreRelPcHead mstPcHeadData = JsonConvert.Deserialize<ValreRelPcHead>(data);
            ModelObjectDBBill dbBill = new ModelObjectDBBill();
            // The three child statements clear pound rows and tValreRelBsFixed rows by BillNo, and
            // ch_fee rows by BsNo. BsNo is matched against the head's GId rather than its BillNo.
            DBResult result = dbBill.Delete(mstPcHeadData, "delete from tValreRelDjPound where BillNo='" + SqlStr(mstPcHeadData.BillNo) + "'", "delete from tValreRelBsFixed where BillNo='" + SqlStr(mstPcHeadData.BillNo) + "'", "delete from ch_fee where BsNo='" + SqlStr(Convert.ToString(mstPcHeadData.GId)) + "'");
            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        /// <summary>
        /// 获得车号列表
        /// </summary>
        public ContentResult GetTruckNoList(string condition)
        {
            // The list is scoped only by session and cookie identity.
            List<ValreRelPcHeadRefValreRelTruck> truckNoList = ValreRelDjPcDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                data = truckNoList.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获得司机列表
        /// </summary>
        public ContentResult GetDrvNameList(string condition)
        {
            List<ValreRelPcHeadRefValreRelDriver> drvNameList = ValreRelDjPcDAL.GetDrvNameList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                data = drvNameList.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获得集装箱磅码单号列表
        /// </summary>
        public ContentResult GetDjBillNoList(string condition)
        {
            List<ValreRelDjPoundRefValreRelDjHead> djBillNoList = ValreRelDjPcDAL.GetDjBillNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                data = djBillNoList.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获得设置的车队加油价
        /// </summary>
        public ContentResult GetTruckFuel(string truckNo, string loadType, decimal ton, decimal mil)
        {
            // The DAL derives the cost from truck, load type, tonnage and mileage; the action just
            // wraps the decimal as data.
            decimal fuelCost = ValreRelDjPcDAL.GetTruckFuel(truckNo, loadType, ton, mil);
            string json = JsonConvert.Serialize(new
            {
                IsSuccess = true,
                Message = "查询成功",
                data = fuelCost
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Same quote-doubling helper: "a'b" becomes "a''b", and null stays null.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
