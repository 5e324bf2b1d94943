/*
 * Serves a grid-style web client with JSON for warehouse in-records (WMSmb), out-bills (WMSOUTmb)
 * with their detail rows, and rate rows, and handles saving, deleting, locking and auditing them.
 * List actions fetch the full result from WMSDAL, then page it in memory with Skip/Take while
 * reporting the unpaged count. Saving an out-bill follows a fixed order: add back the out
 * quantities already stored, save the bill, recompute two kinds of fee per detail in separate
 * transactions, write the fees back, then subtract the stored out quantities again. New document
 * numbers come from getCodeRule, which combines a code_rule row with the highest number already
 * stored in the target table.
 */
#region
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using CalbeRo.DataAccess;
using CalbeRo.EntityDA;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.DAL.WMS;
using CalbeRo.MvcShipping.Models.WMS;

#endregion
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// WMS入库
    /// </summary>
    [JsonRequestBehavior]
    public class WMSController : Controller
    {
        /// <summary>
        /// Returns the default view. The grids on that page load their data through the JSON
        /// actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }


         /// <summary>
         /// Returns the default edit view. The form loads its record through GetData or
         /// GetWMSOUTData.
         /// </summary>
         public ActionResult Edit()
        {
            return View();
        }


        /// <summary>
        /// WMS仓库
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row, and paging happens here, so each call loads the
            // whole filtered set no matter how small limit is. Example: start=20, limit=10 sends
            // rows 21–30, while totalCount is the size of the full list.
            var dataList = WMSDAL.GetDataList(condition, sort);
            // The list is viewed as a sequence so that Skip and Take can cut out the requested
            // page.
            IEnumerable<WMSmb> table = dataList as IEnumerable<WMSmb>;
            table = table.Skip((start)).Take(limit);

            // totalCount is taken from the unpaged list so the client can work out the page count.
            // ToList runs the deferred Skip/Take before serialisation.
            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, rows = table.ToList() });

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 获取出库记录数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWMSOUTList(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetDataList, applied to out-bill headers.
            var dataList = WMSDAL.GetWMSOUTList(condition, sort);
            IEnumerable<WMSOUTmb> table = dataList as IEnumerable<WMSOUTmb>;
            table = table.Skip((start)).Take(limit);

            // totalCount counts all matching out-bills, not only the page returned in rows.
            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, rows = table.ToList() });

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// Returns one in-record for the edit form. It never returns null data, so the client
        /// always receives an object to bind to.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
           
            WMSmb data = null;
            
           
            // Only the handle value "edit" loads from the database. Any other value, null
            // included, falls through to a blank record for adding.
            if (handle == "edit")
            {

                // If the condition matches several records, only the first one in DAL order is
                // used.
                var dataList = WMSDAL.GetDataList(condition, "");
                if (dataList.Count > 0)
                    data = dataList[0];

            }


            // Reached when adding, or when editing with a condition that matched nothing. In both
            // cases a blank WMSmb is returned instead of an error.
            if (data == null)
            {
                 //添加
                data = new WMSmb();  
            }


            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });

            return new ContentResult { Content = str };
        }


        /// <summary>
        /// Mirrors GetData for out-bill headers: the first match in edit mode, otherwise a blank
        /// WMSOUTmb.
        /// </summary>
        public ContentResult GetWMSOUTData(string handle, string condition)
        {

            WMSOUTmb data = null;


            if (handle == "edit")
            {
                var dataList = WMSDAL.GetWMSOUTList(condition, "");
                if (dataList.Count > 0)
                {
                    data = dataList[0];
                } 
            }


            if (data == null)
            {
                //添加
                data = new WMSOUTmb();
            }


            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 查询仓库数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        /// 
        public ContentResult GetWMSINList(int start, int limit, string sort, string condition)
        {
            // Pages in-detail rows in memory, the same way as the other list actions.
            var dataList = WMSDAL.GetWMSINList(condition, sort);
            IEnumerable<WMSINmb> table = dataList as IEnumerable<WMSINmb>;
            table = table.Skip((start)).Take(limit);

            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, rows = table.ToList() });

            return new ContentResult { Content = str };
        }


        /// <summary>
        /// Returns the first in-record matching condition, or a new blank WMSmb when none matches,
        /// so callers never receive null. SetHZWMS uses it to return the in-record it has just
        /// created.
        /// </summary>
        public WMSmb GetWMS(string condition)
        {

            WMSmb data = null;
            var dataList = WMSDAL.GetDataList(condition, "");
            if (dataList.Count > 0)
                data = dataList[0];

            if (data == null)
            {
                //添加
                data = new WMSmb();
            }


            return data;
        }




        /// <summary>
        /// 获取出库明细数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="WMSOUTBSNO">出库提单号</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetWMSOUTDetailList(int start, int limit, string sort, string WMSOUTBSNO,string ASSOCIATEDNO, string condition,string ONLYINWMSOUT)
        {
            // The session must hold USERID. A missing entry makes ToString throw before any query
            // runs.
            string USERID = Session["USERID"].ToString();
            // A null or empty ONLYINWMSOUT becomes "", so the DAL always receives a string.
            string strONLYINWMSOUT = "";
            if (!string.IsNullOrEmpty(ONLYINWMSOUT))
            {
                strONLYINWMSOUT = ONLYINWMSOUT;
            } 
            // WMSOUTBSNO, ASSOCIATEDNO and sort are trimmed without null checks, so the client
            // must send all three, even if empty.
            var dataList = WMSDAL.GetWMSOUTDetailList(USERID,WMSOUTBSNO.Trim(), ASSOCIATEDNO.Trim(), condition, sort.Trim(), strONLYINWMSOUT);
            IEnumerable<WMSOUTDetailmb> table = dataList as IEnumerable<WMSOUTDetailmb>;
            table = table.Skip((start)).Take(limit);

            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, rows = table.ToList() });

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 应收应付明细
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWMSRATE(int start, int limit, string sort, string condition)
        {
            // Loads every rate row for condition and pages in memory. totalCount reflects the full
            // set.
            var dataList = WMSDAL.GetWMSRATE(condition, sort);
            IEnumerable<WMSRATEmb> table = dataList as IEnumerable<WMSRATEmb>;
            table = table.Skip((start)).Take(limit);

            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, rows = table.ToList() });

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 应收应付明细
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWMSRATEDetailList(int start, int limit, string sort, string condition)
        {
            // Same paging pattern for rate detail rows.
            var dataList = WMSDAL.GetWMSRATEDetailList(condition, sort);
            IEnumerable<WMSRATEDetailmb> table = dataList as IEnumerable<WMSRATEDetailmb>;
            table = table.Skip((start)).Take(limit);

            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, rows = table.ToList() });

            return new ContentResult { Content = str };
        }




        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus">操作状态add/edit/delete</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string WMSINBody, string WMSINBodyDel, string WMSRATEBody, string WMSRATEBodyDel)
        {
            // data holds the header form as JSON. The four body strings are JSON arrays of rows to
            // upsert and rows to delete, for the in-detail grid and the rate grid.
            WMSmb model = Helper.JsonConvert.Deserialize<WMSmb>(data);
            List<WMSINmb> body = Helper.JsonConvert.Deserialize<List<WMSINmb>>(WMSINBody);
            List<WMSINmb> bodyDel = Helper.JsonConvert.Deserialize<List<WMSINmb>>(WMSINBodyDel);

            List<WMSRATEmb> bodyRATE = Helper.JsonConvert.Deserialize<List<WMSRATEmb>>(WMSRATEBody);
            List<WMSRATEmb> bodyDelRATE = Helper.JsonConvert.Deserialize<List<WMSRATEmb>>(WMSRATEBodyDel);


            // The opstatus value "add" creates a header with a fresh identifier, the operator's
            // name, a creation time and a generated WMSNO.
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";

                // The GID is "Wms" followed by the 32 hex digits of a new Guid without hyphens,
                // giving 35 characters.
                model.GID = "Wms" + Guid.NewGuid().ToString().Replace("-", "");
                model.WMSOP = CookieConfig.GetCookie_UserName(Request);
                model.CREATETIME = DateTime.Now.ToString();
                // WMSNO uses the WMSDATE of the record when the rule is date-based on the business
                // date. getCodeRule returns "" when the rule is missing or disabled, or when
                // WMSDATE is empty under that rule.
                model.WMSNO = getCodeRule("入库单号", "WMSNO", "WMS", model.WMSDATE);

                // An empty ASSOCIATEDNO is replaced by the record's own GID, so every new record
                // has a grouping key. SaveWMSOUT_OWN later looks in-records up by this key.
                if (model.ASSOCIATEDNO == "")
                {
                    model.ASSOCIATEDNO = model.GID;
                }
                
            }
            else if (opstatus == "edit")
            {
                // On edit, the modifier is recorded as the cookie user id. On add, WMSOP holds the
                // user name instead.
                model.DbOperationType = DbOperationType.Modify;
                model.ModelUIStatus = "E";

                model.MODIFIEDTIME = DateTime.Now.ToString();
                model.MODIFIEDUSER = CookieConfig.GetCookie_UserId(Request);
            }
            else
            {
                // Any opstatus other than "add" or "edit", null included, is treated as a delete.
                model.DbOperationType = DbOperationType.Delete;
            }



            ModelObjectRepository objOperator = new ModelObjectRepository();

            // Header, in-detail upserts and deletes, and rate upserts and deletes go to the
            // repository in one call.
            DBResult result = objOperator.Save(model, body.ToModelObjectList(), bodyDel.ToModelObjectList(), bodyRATE.ToModelObjectList(), bodyDelRATE.ToModelObjectList());

            // The record is reloaded by GID so the client receives the stored values, including
            // the generated GID and WMSNO. The GID is quoted through EscapeSql.
            JsonResponse r = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = WMSDAL.GetData(" GID='" + EscapeSql(model.GID) + "'"),
            };


            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }




         /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus">操作状态add/edit/delete</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveRate(string BSNONAME, string BSNO, string WMSRATEBody, string WMSRATEBodyDel)
        { 
            // Both rate lists arrive as JSON arrays. The rows are saved under the key column
            // BSNONAME with value BSNO.
            List<WMSRATEmb> bodyRATE = Helper.JsonConvert.Deserialize<List<WMSRATEmb>>(WMSRATEBody);
            List<WMSRATEmb> bodyDelRATE = Helper.JsonConvert.Deserialize<List<WMSRATEmb>>(WMSRATEBodyDel);

            // A null upsert list skips the stamping loop. Every row that is present gets the
            // current user name and time as its modifier.
            if (bodyRATE != null)
            {
                foreach (var rateitem in bodyRATE)
                {
                    rateitem.MODIFIEDUSER = CookieConfig.GetCookie_UserName(Request);
                    rateitem.MODIFIEDTIME = DateTime.Now.ToString();
                }
            }

            ModelObjectRepository objOperator = new ModelObjectRepository();
            // SaveComm takes the owning key column name and value plus the upsert and delete
            // lists.
            DBResult result = objOperator.SaveComm(BSNONAME, BSNO, bodyRATE.ToModelObjectList(), bodyDelRATE.ToModelObjectList());

            JsonResponse r = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
            };


            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }



        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="opstatus">操作状态add/edit/delete</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DelRate(string BSNONAME, string BSNO, string WMSRATEBodyDel)
        {    
            // Only the delete list is parsed. Passing null as the upsert list makes this call
            // remove rows only.
            List<WMSRATEmb> bodyDelRATE = Helper.JsonConvert.Deserialize<List<WMSRATEmb>>(WMSRATEBodyDel);

            ModelObjectRepository objOperator = new ModelObjectRepository();
            DBResult result = objOperator.SaveComm(BSNONAME, BSNO, null, bodyDelRATE.ToModelObjectList());

            JsonResponse r = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
            };

            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }



        /// <summary>
        /// 出库
        /// </summary>
        /// <param name="opstatus">操作状态add/edit/delete</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveWMSOUT(string opstatus, string data, string WMSOUTDetailBody, string WMSOUTDetailBodyDel)
        {
            // Parses the header and both detail lists, then hands them to SaveWMSOUT_OWN. That
            // method can also be called directly with objects that are already built.
            WMSOUTmb model = Helper.JsonConvert.Deserialize<WMSOUTmb>(data);
            List<WMSOUTDetailmb> body = Helper.JsonConvert.Deserialize<List<WMSOUTDetailmb>>(WMSOUTDetailBody);
            List<WMSOUTDetailmb> bodyDel = Helper.JsonConvert.Deserialize<List<WMSOUTDetailmb>>(WMSOUTDetailBodyDel);


           // Any deserialisation error surfaces here, before any database work starts.
           return SaveWMSOUT_OWN(opstatus, model, body, bodyDel);
             
        }

        /// <summary>
        /// 出库提单保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="head"></param>
        /// <param name="WMSOUTDetailBodyList"></param>
        /// <param name="WMSOUTDetailBodyDelList"></param>
        /// <returns></returns>
        public ContentResult SaveWMSOUT_OWN(string opstatus, WMSOUTmb head, List<WMSOUTDetailmb> WMSOUTDetailBodyList, List<WMSOUTDetailmb> WMSOUTDetailBodyDelList)
        {

            // The parameters are renamed so the body below can use the same names as the other
            // save actions.
            WMSOUTmb model = head;
            var body = WMSOUTDetailBodyList;
            var bodyDel = WMSOUTDetailBodyDelList;

            #region 互转出库相关

            // A non-empty INGIDNEW means this out-bill earlier produced a transfer in-record. If
            // that record is locked (count above 0) the whole save is refused before anything
            // changes. Otherwise the transfer in-record is removed.
            if (model.INGIDNEW != "")
            {
                int HZRKLockCount = WMSDAL.GetHZWMSLockCount(model.INGIDNEW);
                if (HZRKLockCount > 0)
                {
                    // 下属的货转入库已经入账，不能修改
                    JsonResponse r0 = new JsonResponse
                    {
                        Success = false,
                        Message = "下属的货转入库已经入账，不能修改"
                    };

                    var str0 = Helper.JsonConvert.Serialize(r0);

                    return new ContentResult { Content = str0 };
                }

                // The transfer in-record is deleted here and is not recreated by this method.
                // SetHZWMS is the action that inserts a new one.
                WMSDAL.DelHZWMS(model.INGIDNEW);
            }

            #endregion



            // Builds a quoted, comma-separated list of in-record GIDs taken from both the stored
            // details and the incoming details. Example: a stored INBSNO of A and an incoming one
            // of B give "'A','B'". Repeated GIDs are harmless inside an SQL IN list.
            string INGIDstr = "";
            // The details stored for this BSNO are read before the save. Their quantities are
            // needed to undo their effect on stock. For a new bill, this lookup uses the BSNO
            // exactly as the client sent it, before any number is generated below.
            var basedatalist = WMSDAL.GetWMSOUTDetailList_0(" OUTBSNO='" + EscapeSql(model.BSNO) + "'", "");
            foreach (var item in basedatalist)
            {
                WMSOUTDetailmb aitem = item;

                if (INGIDstr == "")
                    INGIDstr = "'" + EscapeSql(aitem.INBSNO) + "'";
                else
                    INGIDstr = INGIDstr + ",'" + EscapeSql(aitem.INBSNO) + "'";
            }
            // body must not be null: a foreach over a null list throws.
            foreach (var item in body)
            {
                WMSOUTDetailmb aitem = item;
                if (INGIDstr == "")
                    INGIDstr = "'" + EscapeSql(aitem.INBSNO) + "'";
                else
                    INGIDstr = INGIDstr + ",'" + EscapeSql(aitem.INBSNO) + "'";
            }
            var dataList = new List<WMSmb>();
            // When the bill has an ASSOCIATEDNO, the in-records to adjust are chosen by that key
            // and INGIDstr is ignored. When both are empty, dataList stays empty and no stock
            // changes.
            if (model.ASSOCIATEDNO != "")
            {
                dataList = WMSDAL.GetDataList(" ASSOCIATEDNO ='" + EscapeSql(model.ASSOCIATEDNO) + "'", "");
            }
            else
            {
                if (INGIDstr != "")
                {
                    dataList = WMSDAL.GetDataList(" GID in(" + INGIDstr + ")", "");
                }
            }
            // Adds each stored detail's quantities back to its in-record, undoing the bill's
            // previous effect on stock. Example: GOODSSTOCK "80" with a stored detail GOODSPFSL
            // "20" becomes 100. The new quantities are subtracted again after the save, so no
            // quantity is counted twice.
            foreach (var item in dataList)
            {
                WMSmb aitem = item;

                // The stock fields are strings and are parsed with float.Parse, so a non-numeric
                // value throws FormatException.
                float tmpGOODSSTOCK = float.Parse(aitem.GOODSSTOCK);
                float tmpGOODSPACKSTOCK = float.Parse(aitem.GOODSPACKSTOCK);

                foreach (var itemHistoryOut in basedatalist)
                {
                    WMSOUTDetailmb HAitem = itemHistoryOut;
                    // Only details pointing at this in-record's GID are counted. Details whose
                    // INBSNO is not in dataList leave stock untouched.
                    if (HAitem.INBSNO == aitem.GID)
                    {
                        tmpGOODSSTOCK += float.Parse(HAitem.GOODSPFSL);
                        tmpGOODSPACKSTOCK += float.Parse(HAitem.GOODSPACKPFSL);
                    }

                }

                // These changes are held in memory only. dataList is saved after the second
                // adjustment, further down.
                aitem.GOODSSTOCK = tmpGOODSSTOCK.ToString();
                aitem.GOODSPACKSTOCK = tmpGOODSPACKSTOCK.ToString();
            }


            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";

                // Out-bill GIDs start with "WO" and in-record GIDs with "Wms", so the two kinds of
                // GID can be told apart.
                model.GID = "WO" + Guid.NewGuid().ToString().Replace("-", "");
                model.WMSOP = CookieConfig.GetCookie_UserName(Request);
                model.CREATETIME = DateTime.Now.ToString();




                #region 经销商单据编码规则  

                // A number is generated only when BSNO is empty or "*". Any other value sent by
                // the client is kept as the bill number.
                if ((model.BSNO == "") || (model.BSNO == "*"))
                {
                    model.BSNO = getCodeRule("出库单号", "BSNO", "WMS_OUT", model.DODATE);
                }


                #endregion 经销商单据编码规则  
                
                // As in Save, an empty ASSOCIATEDNO falls back to the bill's own GID.
                if (model.ASSOCIATEDNO == "")
                {
                    model.ASSOCIATEDNO = model.GID;
                }
            }
            else if (opstatus == "edit")
            {
                
                // On edit, the generated numbers are left as they are, and only the modification
                // stamp is set.
                model.DbOperationType = DbOperationType.Modify;
                model.ModelUIStatus = "E";

                model.MODIFIEDTIME = DateTime.Now.ToString();
                model.MODIFIEDUSER = CookieConfig.GetCookie_UserId(Request);
            }
            else
            {
                // Any other opstatus marks the header for deletion. The fee and stock steps below
                // still run afterwards.
                model.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository objOperator = new ModelObjectRepository();
            // Saves the header together with the detail upserts and deletes. The details are then
            // reread from the database, so the fee pass works on stored rows.
            DBResult result = objOperator.Save(model, body.ToModelObjectList(), bodyDel.ToModelObjectList());


            #region  赋值出库的费用

            // Reloading by BSNO after the save means new details are included and deleted ones are
            // excluded. For a new bill, this uses the BSNO just generated.
            var basedataOUTlist = WMSDAL.GetWMSOUTDetailList_0(" OUTBSNO='" + EscapeSql(model.BSNO) + "'", "");

            // bodyoutfees totals the type-1 fees and GOODSOUTFEEAP totals the type-2 fees across
            // all details.
            double bodyoutfees = 0;
            double GOODSOUTFEEAP = 0;
            foreach (var ItemOUT in basedataOUTlist)
            {
                // Each detail gets its own transaction. If one fails, it is rolled back and the
                // exception is rethrown: details already processed keep their committed fees, and
                // later ones are not processed. The connection is closed in finally on every path.
                using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))

                {
                    try
                    {
                        // Fee type 1 is billed from STARTBILLINGDATE to ENDBILLINGDATE for the
                        // quantity GOODSPFSL. The returned day count and fee are copied onto the
                        // detail in memory and saved further down.
                        var result1 = WMSDAL.SetFee(tran, ItemOUT.STARTBILLINGDATE, ItemOUT.ENDBILLINGDATE, ItemOUT.INBSNO, ItemOUT.CUSTOMERNAME, decimal.Parse(ItemOUT.GOODSPFSL), ItemOUT.GID, 1, CookieConfig.GetCookie_UserId(Request), CookieConfig.GetCookie_UserName(Request), ItemOUT.OUTBSNO, true, false);
                        ItemOUT.FEEDAYS = result1.feedays;
                        ItemOUT.GOODSOUTFEE = result1.sumfee;
                        // sumfee comes back as a string and is parsed to add it to the total.
                        // Example: details costing "12.5" and "7.5" give 20.
                        bodyoutfees += float.Parse(result1.sumfee);
                        tran.Commit();
                    }
                    catch
                    {
                        tran.Rollback();
                        throw;
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                    }
                }
            }

            #region 计算结算应收

            // A second pass computes fee type 2 for each detail, billed up to ENDBILLINGDATEAP
            // instead, and stores the results in the AP fields. An exception thrown inside the
            // lambda leaves ForEach and ends the method.
            basedataOUTlist.ForEach((WOD) =>
                {

                    using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                    {
                        try
                        {
                            var result1 = WMSDAL.SetFee(tran, WOD.STARTBILLINGDATE, WOD.ENDBILLINGDATEAP, WOD.INBSNO, WOD.CUSTOMERNAME, decimal.Parse(WOD.GOODSPFSL), WOD.GID, 2, CookieConfig.GetCookie_UserId(Request), CookieConfig.GetCookie_UserName(Request), WOD.OUTBSNO, true, false);
                            WOD.FEEDAYSAP = result1.feedays;
                            WOD.GOODSOUTFEEAP = result1.sumfee;
                            GOODSOUTFEEAP += float.Parse(result1.sumfee);
                            tran.Commit();
                        }
                        catch
                        {
                            tran.Rollback();
                            throw;
                        }
                        finally
                        {
                            SqlHelper.CloseConnection();
                        }
                    }

                });


            #endregion

            // The header totals are the sums from the two passes, stored as strings.
            model.GOODSOUTFEE = bodyoutfees.ToString();
            model.GOODSOUTFEEAP = GOODSOUTFEEAP.ToString();

            ModelObjectRepository objOperator1 = new ModelObjectRepository();
            // Writes the fee fields of every detail whose OUTBSNO is this bill. Passing null as
            // the delete list means no rows are removed.
            DBResult result11 = objOperator1.SaveComm("OUTBSNO", model.BSNO, basedataOUTlist.ToModelObjectList(), null);
            #endregion

            #region 刷新库存
            // Subtracts the quantities of the now-stored details from the in-records that were
            // topped up earlier. Example: the restored 100 minus a new detail of 30 gives 70. The
            // net effect is old stock plus old out quantity minus new out quantity.
            foreach (var item in dataList)
            {
                WMSmb aitem = item;

                float tmpGOODSSTOCK = float.Parse(aitem.GOODSSTOCK);
                float tmpGOODSPACKSTOCK = float.Parse(aitem.GOODSPACKSTOCK);



                // This loop reads the post-save detail list, while the earlier loop read the
                // pre-save one. That difference is what lets an edited quantity change stock by
                // exactly the difference between old and new.
                foreach (var itemHistoryOut in basedataOUTlist)
                {
                    WMSOUTDetailmb HAitem = itemHistoryOut;
                    if (HAitem.INBSNO == aitem.GID)
                    {
                        tmpGOODSSTOCK -= float.Parse(HAitem.GOODSPFSL);
                        tmpGOODSPACKSTOCK -= float.Parse(HAitem.GOODSPACKPFSL);
                    }

                }

                aitem.GOODSSTOCK = tmpGOODSSTOCK.ToString();
                aitem.GOODSPACKSTOCK = tmpGOODSPACKSTOCK.ToString();

            }
            ModelObjectRepository objOperator3 = new ModelObjectRepository();
            // Saves the adjusted stock of every in-record in dataList in a single repository call.
            DBResult result3 = objOperator3.Save(dataList.ToModelObjectList());

            #endregion


            // Success and Message in the reply come from the fee write-back result. The header is
            // reloaded by GID so the client sees the stored values.
            JsonResponse r = new JsonResponse
            {
                Success = result11.Success,
                Message = result11.Message,
                Data = WMSDAL.GetWMSOUTData(" GID='" + EscapeSql(model.GID) + "'")
            };

            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        
        }


        /// <summary>
        /// 出库-修改入库日期
        /// </summary>
        /// <param name="WMSGID"></param>
        /// <param name="WMSDATE"></param>
        /// <param name="STARTBILLINGDATE"></param>
        /// <param name="STARTBILLINGDATEAP"></param>
        /// <returns></returns>
        public ContentResult SetNewWMSBillingDate(string WMSGID, string WMSDATE, string STARTBILLINGDATE, string STARTBILLINGDATEAP)
        { 
            // The DAL call updates the in-record's dates and returns a count. SetNewWMSFee then
            // recomputes the fees of every detail drawn from that in-record.
            int count = WMSDAL.SetNewWMSBillingDate(WMSGID,  WMSDATE, STARTBILLINGDATE, STARTBILLINGDATEAP, CookieConfig.GetCookie_UserId(Request),CookieConfig.GetCookie_UserName(Request));
            // The JSON returned by SetNewWMSFee is not passed on. The reply below depends only on
            // count.
            ContentResult result = SetNewWMSFee(WMSGID);
            JsonResponse r = new JsonResponse
            {
                Success = false,
                Message = count.ToString()
            };

            // Success is true only when count is 0. Message always carries the count. Example:
            // count 2 gives Success false and Message "2".
            if (count== 0)
            {
                r.Success=true;
            }
            
            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 出库-重新设置费用
        /// </summary>
        /// <param name="WMSGID"></param>
        /// <returns></returns>
        public ContentResult SetNewWMSFee(string WMSGID)
        {
            // Selects every out-detail drawn from the in-record WMSGID, across all out-bills, so
            // fees can be recomputed after its billing dates change.
            var dataList = WMSDAL.GetWMSOUTDetailList_0(" INBSNO='" + EscapeSql(WMSGID) + "'", "");
            foreach (var item in dataList)
            {
                // Same per-detail transaction pattern as in SaveWMSOUT_OWN. A failure rolls back
                // the current detail and rethrows, and fees already committed for earlier details
                // remain.
                using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))

                {
                    try
                    {
                        // Fee type 1 over STARTBILLINGDATE to ENDBILLINGDATE. The results stay in
                        // memory until the SaveComm call below.
                        var result = WMSDAL.SetFee(tran, item.STARTBILLINGDATE, item.ENDBILLINGDATE, item.INBSNO, item.CUSTOMERNAME, decimal.Parse(item.GOODSPFSL), item.GID, 1, CookieConfig.GetCookie_UserId(Request), CookieConfig.GetCookie_UserName(Request), item.OUTBSNO, true, false);
                        item.FEEDAYS = result.feedays;
                        item.GOODSOUTFEE = result.sumfee;
                        tran.Commit();
                    }
                    catch
                    {
                        tran.Rollback();
                        throw;
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                    }
                }
            }


            #region 计算结算应收
 
            // Fee type 2 uses ENDBILLINGDATEAP and fills the AP fields. No header totals are
            // updated here.
            dataList.ForEach((WOD) =>
                {
                    using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                    {
                        try
                        {
                            var result1 = WMSDAL.SetFee(tran, WOD.STARTBILLINGDATE, WOD.ENDBILLINGDATEAP, WOD.INBSNO, WOD.CUSTOMERNAME, decimal.Parse(WOD.GOODSPFSL), WOD.GID, 2, CookieConfig.GetCookie_UserId(Request), CookieConfig.GetCookie_UserName(Request), WOD.OUTBSNO, true, false);
                            WOD.FEEDAYSAP = result1.feedays;
                            WOD.GOODSOUTFEEAP = result1.sumfee;
                            tran.Commit();
                        }
                        catch
                        {
                            tran.Rollback();
                            throw;
                        }
                        finally
                        {
                            SqlHelper.CloseConnection();
                        }
                    }

                });


            ModelObjectRepository objOperator1 = new ModelObjectRepository();
            // Writes the fee fields back for every detail keyed by INBSNO equal to WMSGID. Passing
            // null means no rows are deleted.
            DBResult result11 = objOperator1.SaveComm("INBSNO", WMSGID, dataList.ToModelObjectList(), null);
            JsonResponse r = new JsonResponse
            {
                Success = result11.Success,
                Message = result11.Message
            };
            var str = Helper.JsonConvert.Serialize(r);

            ContentResult result2 = new ContentResult { Content = str };


            #endregion
            return result2;
        }

        /// <summary>
        /// 判断是否被锁定
        /// </summary>
        /// <param name="INGIDNEW"></param>
        /// <returns></returns>
        public int GetHZWMSLockCount(string INGIDNEW)
        {
            // Returns the DAL lock count. The actions in this controller treat any value above 0
            // as "the transfer in-record is locked".
            int HZRKLockCount = WMSDAL.GetHZWMSLockCount(INGIDNEW);
            return HZRKLockCount;
        }

        /// <summary>
        /// 货转入库
        /// </summary>
        /// <returns></returns>
        public ContentResult SetHZWMS(string OpStatus, string data)
        {

            // The out-bill arrives as JSON. Its INGIDNEW identifies any transfer in-record it
            // produced earlier.
            WMSOUTmb model = Helper.JsonConvert.Deserialize<WMSOUTmb>(data);
            // A locked earlier transfer stops the action with an error. An unlocked one is deleted
            // so that a new one can be inserted below.
            if (model.INGIDNEW != "")
            {
                int HZRKLockCount = WMSDAL.GetHZWMSLockCount(model.INGIDNEW);
                if (HZRKLockCount > 0)
                {
                    // 下属的货转入库已经入账，不能修改
                    JsonResponse re = new JsonResponse
                    {
                        Success = false,
                        Message = "下属的货转入库已经入账，不能修改"
                    };

                    var s = Helper.JsonConvert.Serialize(re);

                    return new ContentResult { Content = s };
                }

                WMSDAL.DelHZWMS(model.INGIDNEW);
            }

            //插入入库单数据
            string GID = "Wms" + Guid.NewGuid().ToString().Replace("-", "");
            // The in-record number follows the in-record rule, but uses the out-bill's DODATE as
            // the business date.
            string WMSNO = getCodeRule("入库单号", "WMSNO", "WMS", model.DODATE);
            // The DAL builds the in-record from the out-bill, the new GID and the new number, and
            // reports success in a Resultmb.
            Resultmb er = WMSDAL.InsertHZWMS(model, GID, WMSNO, CookieConfig.GetCookie_UserId(Request));


            // Data is the reloaded out-bill. DataBody is the new in-record found by its WMSNO, or
            // a blank WMSmb if none matches.
            JsonResponse r = new JsonResponse
            {
                Success = er.Success,
                Message = er.Message,
                Data = WMSDAL.GetWMSOUTData(" GID='" + EscapeSql(model.GID) + "'"),
                DataBody = GetWMS(" WMSNO='" + EscapeSql(WMSNO) + "'")
            };


            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public ContentResult Delete(string data, string USERID)
        {
            // Deletes an in-record. USERID comes from the request rather than from the session or
            // a cookie.
            WMSmb model = Helper.JsonConvert.Deserialize<WMSmb>(data);
            ModelObjectDB objOperator = new ModelObjectDB();
            DBResult result = objOperator.Delete(model, USERID, true);

            JsonResponse r = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 删除是出库级联引入的出库删除
        /// </summary>
        /// <param name="data"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>，
        /// 
        public ContentResult DeleteOUT(string data, string USERID)
        {
            // Undoes an out-bill: releases any transfer in-record, gives stock back, deletes the
            // header, then deletes the linked detail records. Each step is a separate call, and no
            // transaction spans them.
            WMSOUTmb model = Helper.JsonConvert.Deserialize<WMSOUTmb>(data);

            #region 是否是互转出库
            // ISCHANGE is compared with the exact string "True". Any other value, null included,
            // skips the transfer check.
            if (model.ISCHANGE == "True")
            {
                int HZRKLockCount = WMSDAL.GetHZWMSLockCount(model.INGIDNEW);
                if (HZRKLockCount > 0)
                {
                    // 下属的货转入库已经入账，不能修改
                    JsonResponse re = new JsonResponse
                    {
                        Success = false,
                        Message = "下属的货转入库已经入账，不能修改"
                    };

                    var s = Helper.JsonConvert.Serialize(re);

                    return new ContentResult { Content = s };
                }

                WMSDAL.DelHZWMS(model.INGIDNEW);
            }
            #endregion

            #region 刷新库存
            string INGIDstr = "";



            // The details are read before anything is deleted, because their quantities are needed
            // to restore stock.
            var basedatalist = WMSDAL.GetWMSOUTDetailList_0(" OUTBSNO='" + EscapeSql(model.BSNO) + "'", "");
            foreach (var item in basedatalist)
            {
                WMSOUTDetailmb aitem = item;

                if (INGIDstr == "")
                    INGIDstr = "'" + EscapeSql(aitem.INBSNO) + "'";
                else
                    INGIDstr = INGIDstr + ",'" + EscapeSql(aitem.INBSNO) + "'";

            }

            var dataList = new List<WMSmb>();

            // Here in-records are always chosen by the GIDs found in the details, never by
            // ASSOCIATEDNO as SaveWMSOUT_OWN can do. No details means no stock change.
            if (INGIDstr != "")
            {
                dataList = WMSDAL.GetDataList(" GID in (" + INGIDstr + ")", "");
            }
            // Each in-record gets back the full quantity this bill took from it. Example: 70 in
            // stock plus a detail of 30 gives 100.
            foreach (var item in dataList)
            {
                WMSmb aitem = item;

                float tmpGOODSSTOCK = float.Parse(aitem.GOODSSTOCK);
                float tmpGOODSPACKSTOCK = float.Parse(aitem.GOODSPACKSTOCK);

                foreach (var itemHistoryOut in basedatalist)
                {
                    WMSOUTDetailmb HAitem = itemHistoryOut;
                    if (HAitem.INBSNO == aitem.GID)
                    {
                        tmpGOODSSTOCK += float.Parse(HAitem.GOODSPFSL);
                        tmpGOODSPACKSTOCK += float.Parse(HAitem.GOODSPACKPFSL);
                    }

                }

                aitem.GOODSSTOCK = tmpGOODSSTOCK.ToString();
                aitem.GOODSPACKSTOCK = tmpGOODSPACKSTOCK.ToString();
            }

            ModelObjectRepository objOperator1 = new ModelObjectRepository();
            // The restored stock is saved before the header is deleted.
            DBResult result1 = objOperator1.Save(dataList.ToModelObjectList());

            #endregion


            ModelObjectDB objOperator = new ModelObjectDB();
            DBResult result = objOperator.Delete(model, USERID, true);

            #region 删除关联提单相应的出库记录
            // Deletes the stored out records linked to this BSNO after the header. The returned
            // count is not part of the reply.
            int count = WMSDAL.DeleteOut(model.BSNO);
            #endregion

            // The reply reflects only the header deletion.
            JsonResponse r = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 删除是出库级联引入的出库删除
        /// </summary>
        /// <param name="BSNO"></param>
        /// <returns></returns>，
        /// 
        public ContentResult DeleteOUTByBSNO(string BSNO)
        {
            // Deletes every out-bill carrying this BSNO, repeating the DeleteOUT steps for each
            // one.
            List<WMSOUTmb> data = new List<WMSOUTmb>();
            data = WMSDAL.GetWMSOUTList(" BSNO='" + EscapeSql(BSNO) + "'", "");

            ContentResult contentResult = new ContentResult();

            foreach (var item in data)
            {
                WMSOUTmb model = item;

                #region 是否是互转出库
                // A locked transfer returns at once. Bills earlier in the loop have already been
                // deleted by then, and later ones are left untouched.
                if (model.ISCHANGE == "True")
                {
                    int HZRKLockCount = WMSDAL.GetHZWMSLockCount(model.INGIDNEW);
                    if (HZRKLockCount > 0)
                    {
                        // 下属的货转入库已经入账，不能修改
                        JsonResponse re = new JsonResponse
                        {
                            Success = false,
                            Message = "下属的货转入库已经入账，不能修改"
                        };

                        var s = Helper.JsonConvert.Serialize(re);

                        return new ContentResult { Content = s };
                    }

                    WMSDAL.DelHZWMS(model.INGIDNEW);
                }
                #endregion

                #region 刷新库存
                string INGIDstr = "";



                var basedatalist = WMSDAL.GetWMSOUTDetailList_0(" OUTBSNO='" + EscapeSql(model.BSNO) + "'", "");
                foreach (var detailitem in basedatalist)
                {
                    WMSOUTDetailmb aitem = detailitem;

                    if (INGIDstr == "")
                        INGIDstr = "'" + EscapeSql(aitem.INBSNO) + "'";
                    else
                        INGIDstr = INGIDstr + ",'" + EscapeSql(aitem.INBSNO) + "'";

                }

                var dataList = new List<WMSmb>();

                // Unlike DeleteOUT, in-records are chosen by the bill's ASSOCIATEDNO. Stock is
                // given back only to in-records sharing that key.
                dataList = WMSDAL.GetDataList(" ASSOCIATEDNO ='" + EscapeSql(model.ASSOCIATEDNO) + "'", "");
                foreach (var inlistitem in dataList)
                {
                    WMSmb aitem = inlistitem;

                    float tmpGOODSSTOCK = float.Parse(aitem.GOODSSTOCK);
                    float tmpGOODSPACKSTOCK = float.Parse(aitem.GOODSPACKSTOCK);

                    foreach (var itemHistoryOut in basedatalist)
                    {
                        WMSOUTDetailmb HAitem = itemHistoryOut;
                        if (HAitem.INBSNO == aitem.GID)
                        {
                            tmpGOODSSTOCK += float.Parse(HAitem.GOODSPFSL);
                            tmpGOODSPACKSTOCK += float.Parse(HAitem.GOODSPACKPFSL);
                        }

                    }

                    aitem.GOODSSTOCK = tmpGOODSSTOCK.ToString();
                    aitem.GOODSPACKSTOCK = tmpGOODSPACKSTOCK.ToString();
                }

                ModelObjectRepository objOperator1 = new ModelObjectRepository();
                DBResult result1 = objOperator1.Save(dataList.ToModelObjectList());

                #endregion


                ModelObjectDB objOperator = new ModelObjectDB();
                // The deleting user comes from the session, which must hold USERID.
                DBResult result = objOperator.Delete(model, Session["USERID"].ToString(), true);

                #region 删除关联提单相应的出库记录
                int count = WMSDAL.DeleteOut(model.BSNO);
                #endregion

                JsonResponse r = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };

                var str = Helper.JsonConvert.Serialize(r);



                // Each pass replaces the result, so the reply describes the last bill processed.
                // With no matching bills, an empty ContentResult is returned.
                contentResult = new ContentResult { Content = str };
            }

            return contentResult;
        }



        /// <summary>
        /// 用于提交
        /// </summary>
        /// <param name="data"></param>
        /// <param name="LOCK"></param>
        /// <returns></returns>
        public ContentResult Lock(string data, string LOCK)
        {
            // Joins the GIDs of the posted in-records with commas. Example: GIDs A and B give
            // "A,B". An empty list gives "", which is passed on unchanged.
            var listdata = Helper.JsonConvert.Deserialize<List<WMSmb>>(data);
            string GID = "";

            for (int i = 0; i <= (listdata.Count() - 1); i++)
            {
                if (GID == "")
                {
                    GID = listdata[i].GID.ToString() + "";
                }
                else
                {
                    GID = GID + "," + listdata[i].GID.ToString();
                }
            }
            // The lock is recorded against the cookie user id.
            var USERID = CookieConfig.GetCookie_UserId(Request);
            return this.LockWMS(GID, USERID, LOCK);
        }
        
        public ContentResult LockWMSList(string WMSGIDList, string LOCK)
        {
            // Variant for clients that already send the comma-joined GID list.
            var USERID = CookieConfig.GetCookie_UserId(Request);
            return this.LockWMS(WMSGIDList, USERID, LOCK);
        }

        /// <summary>
        /// 用于提交
        /// </summary>
        /// <param name="WMSGID"></param>
        /// <param name="USERID"></param>
        /// <param name="LOCK"></param>
        /// <returns></returns>
        public ContentResult LockWMS(string WMSGID, string USERID, string LOCK)
        {
            // LOCK "1" locks the records and "0" unlocks them. Any other value performs no update
            // and leaves status at 0.
            WmsDA EDA = new WmsDA();
            int status = 0;
            Resultmb model = new Resultmb();
            if (LOCK == "1")
                status = EDA.setislock(WMSGID, USERID);
            else if (LOCK == "0")
            {
                // Turns the comma list into a quoted IN list after escaping. Example: "A,B"
                // becomes INBSNO in('A','B'). Any out-detail drawn from these in-records blocks
                // unlocking.
                var dataList = WMSDAL.GetWMSOUTDetailList_0("INBSNO in('" + EscapeSql(WMSGID).Replace(",", "','") + "')", "");
                if (dataList.Count > 0)
                {
                    model.Success = false;
                    model.Message = "已有出库操作，不能取消入账";
                    JsonResponse r1 = new JsonResponse
                    {
                        Success = model.Success,
                        Message = model.Message
                    };

                    var str1 = Helper.JsonConvert.Serialize(r1);

                    return new ContentResult { Content = str1 };

                }
                status = EDA.setnotlock(WMSGID, USERID);
            }
            // A status of 1 means success, and the message depends on the direction. -1 and -2
            // give a generic failure. Any other status keeps Success and Message as a new Resultmb
            // holds them.
            if (status == 1)
            {
                model.Success = true;
                if (LOCK == "0") model.Message = "已经取消费用入账";
                else model.Message = "已经费用入账";
            }
            else if (status == -1 || status == -2)
            {
                model.Success = false;
                model.Message = "操作失败";
            }

            JsonResponse r = new JsonResponse
            {
                Success = model.Success,
                Message = model.Message
            };

            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };

        }


        /// <summary>
        /// 用于提交
        /// </summary>
        /// <param name="data"></param>
        /// <param name="LOCK"></param> 
        /// <returns></returns>
        public ContentResult LockOut(string data, string LOCK)
        {
            // Same comma-joining as Lock, applied to out-bill GIDs.
            var listdata = Helper.JsonConvert.Deserialize<List<WMSOUTmb>>(data);
            string GID = "";

            for (int i = 0; i <= (listdata.Count() - 1); i++)
            {
                if (GID == "")
                {
                    GID = listdata[i].GID.ToString() + "";
                }
                else
                {
                    GID = GID + "," + listdata[i].GID.ToString();
                }
            }

            // Unlike LockWMS, unlocking an out-bill is not checked against other records before
            // the DAL call.
            WmsOutDA EDA = new WmsOutDA();
            int status = 0;
            if (LOCK == "1")
                status = EDA.setislock2(GID, CookieConfig.GetCookie_UserId(Request));
            else if (LOCK == "0")
                status = EDA.setnotlock2(GID, CookieConfig.GetCookie_UserId(Request));
            Resultmb model = new Resultmb();
            if (status == 1)
            {
                model.Success = true;
                if (LOCK == "0") model.Message = "已经取消费用入账";
                else model.Message = "已经费用入账";
            }
            else if (status == -1 || status == -2)
            {
                model.Success = false;
                model.Message = "操作失败";
            }

            JsonResponse r = new JsonResponse
            {
                Success = model.Success,
                Message = model.Message
            };

            var str = Helper.JsonConvert.Serialize(r);

            return new ContentResult { Content = str };

        }

        /// <summary>
        /// 设置费用
        /// </summary>
        /// <param name="strSTARTBILLINGDATE"></param>
        /// <param name="strOLDCUSTFEEDATE"></param>
        /// <param name="strINBSNO"></param>
        /// <param name="strCUSTOMERNAME"></param>
        /// <param name="outnums"></param>
        /// <returns></returns>
        public ContentResult SetWMSFee(string strSTARTBILLINGDATE, string strOLDCUSTFEEDATE, string strINBSNO, string strCUSTOMERNAME, decimal outnums, string strASSOCIATEDNO, int strFEETYPE,
            string strUserID, string strShowName, 
            string sBillno, bool ck_jsfee,bool isKuCun)
        {
            // Runs a single fee calculation in its own transaction and returns the DAL result as
            // data. The finally block closes the connection even though the success path returns
            // from inside the try.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))

            {
                try
                {
                    var result = WMSDAL.SetFee(tran, strSTARTBILLINGDATE, strOLDCUSTFEEDATE, strINBSNO, strCUSTOMERNAME, outnums, strASSOCIATEDNO, strFEETYPE,
            strUserID, strShowName, sBillno, ck_jsfee, isKuCun);
                    tran.Commit();

                    var str2 = Helper.JsonConvert.Serialize(new { success = true, message = "设置成功", data = result });

                    return new ContentResult { Content = str2 };
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    // The transaction is rolled back before the exception reaches the caller.
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }



        }

        /// <summary>
        /// 根据入库单号查询出库数量
        /// </summary>
        /// <param name="WMSGID"></param>
        /// <returns></returns>
        public ContentResult GetCargoOut(string WMSGID)
        {
            // Returns the integer from the DAL for this in-record GID. The client receives it as
            // data.
            int cargoOut = WMSDAL.GetCargoOut(WMSGID);

            var str = Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = cargoOut });

            return new ContentResult { Content = str };
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="WMSList"></param>
        /// <param name="optype"></param>
        /// <returns></returns>
        public ContentResult SubmitAudit(string WMSList, string optype)
        {
            // The posted records and the session user id go to the DAL. The DBResult is serialised
            // as it is, so these audit replies do not use the JsonResponse shape.
            List<WMSmb> infoList = Helper.JsonConvert.Deserialize<List<WMSmb>>(WMSList);
            // Convert.ToString yields "" for a missing session value, so a missing user id does
            // not throw here, unlike the ToString calls elsewhere.
            DBResult child_Result = WMSDAL.SubmitAudit(optype, Convert.ToString(Session["USERID"]), infoList);
            var child = Helper.JsonConvert.Serialize(child_Result);

            return new ContentResult { Content = child };
        }

        public ContentResult CancelAudit(string WMSList, string optype)
        {
            // Same pattern as SubmitAudit, calling the DAL's CancelAudit.
            List<WMSmb> infoList = Helper.JsonConvert.Deserialize<List<WMSmb>>(WMSList);
            DBResult child_Result = WMSDAL.CancelAudit(optype, Convert.ToString(Session["USERID"]), infoList);
            var child = Helper.JsonConvert.Serialize(child_Result);

            return new ContentResult { Content = child };

        }
        
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="WMSList"></param>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult Audit(string WMSList, string bill)
        {
            List<WMSmb> infoList = Helper.JsonConvert.Deserialize<List<WMSmb>>(WMSList);
            // The bill parameter is not passed to the DAL. Only the user id and the records are
            // sent.
            DBResult child_Result = WMSDAL.Audit(Convert.ToString(Session["USERID"]), infoList);
            var child = Helper.JsonConvert.Serialize(child_Result);

            return new ContentResult { Content = child };
        }

        /// <summary>
        /// 审核打回
        /// </summary>
        /// <param name="WMSList"></param>
        /// <param name="bill"></param>
        /// <param name="reasean"></param>
        /// <returns></returns>
        public ContentResult AuditBack(string WMSList,string bill,string reasean)
        {
            List<WMSmb> infoList = Helper.JsonConvert.Deserialize<List<WMSmb>>(WMSList);
            // The reason text goes to the DAL together with the records being sent back.
            DBResult child_Result = WMSDAL.AuditBack(Convert.ToString(Session["USERID"]),infoList,reasean);
            var child = Helper.JsonConvert.Serialize(child_Result);

            return new ContentResult { Content = child };
        }

        /// <summary>
        /// Builds the next document number from the code_rule row named strRULENAME with RULETYPE
        /// 3. The number is the organisation head, the rule text with company and department filled
        /// in, a date part, and a zero-padded sequence one higher than the largest existing value
        /// in tablename.strfield with that prefix. Returns "" when the rule is missing or not
        /// enabled.
        /// </summary>
        public string getCodeRule(string strRULENAME, string strfield, string tablename, string DODATE)
        {
            string strheadCode = "";//标头
            string strdateCode = "";//年月日
            string strcompanyCode = "";//公司代码
            string strdeptCode = "";//部门
            string strCode = "";//流水号
            int intCodeLength = 0;//流水号长度
            string strnum = "";//流水初始化数据值
            string _USERID = CookieConfig.GetCookie_UserId(Request);
            CalbeRo.EntityDA.T_ALL_DA EDA = new CalbeRo.EntityDA.T_ALL_DA();
            // The rule name is trimmed and escaped before it is placed in the query text. Only the
            // first matching row is used.
            System.Data.DataSet ds = EDA.GetAllSQL("select * from code_rule where RULENAME='" + EscapeSql(strRULENAME.Trim()) + "' and RULETYPE=3");
            /*检查该编码规则设置是否启用自动生成*/
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Numbers are generated only when ISSTARTUSING reads exactly "True". Otherwise
                    // the method falls through to return "".
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        //年月日判断：
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Under a rule keyed to the business date, an empty DODATE returns ""
                            // instead of falling back to today. A non-empty value must parse as a
                            // date or Convert throws.
                            if (DODATE == "")
                            {
                                return "";
                            }

                            DateTime t1_Date = Convert.ToDateTime(DODATE);

                            // ISCLEAREDINEARLY "True" adds the month to the year, so the prefix
                            // changes each month and the sequence starts again. RULEYEAR "4" or
                            // "2" chooses the year width, and any other value leaves the date part
                            // empty.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy") + t1_Date.ToString("MM");
                                }

                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy") + t1_Date.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy");
                                }

                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // Under the other date rule, the date comes from the database server's
                            // getdate() rather than from the web server's clock.
                            DateTime t1_Date = Convert.ToDateTime(EDA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy") + t1_Date.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy") + t1_Date.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy");
                                }

                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy");
                                }
                            }
                        }

                        //单位判断：
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The company code comes from the first company linked to the current
                            // user. It replaces the 《COMPANY》 placeholder in RULECONTENT.
                            strcompanyCode = EDA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + EscapeSql(_USERID) + "')");
                        }
                        //部门判断：
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            // The department number is found through the same first company link
                            // of the user. It replaces 《DEPT》.
                            strdeptCode = EDA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + EscapeSql(CookieConfig.GetCookie_UserId(Request)) + "')");
                        }
                        //标头判断
                        strheadCode = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strheadCode = strheadCode.Replace("《COMPANY》", strcompanyCode);
                        strheadCode = strheadCode.Replace("《DEPT》", strdeptCode);
                        //流水号
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            intCodeLength = 0;
                        }
                        else
                        {
                            // An empty RULENOLENGTH means no zero padding. Any other value must
                            // parse as an integer.
                            intCodeLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        strCode = strheadCode + strdateCode;

                        string strOrgCode = EDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE codename='" + EscapeSql(CookieConfig.GetCookie_OrgCode(Request)) + "'");
                        // The organisation's BANKSHEAD goes in front of everything else. The
                        // organisation is looked up by the org code held in the cookie.
                        strCode = strOrgCode + strCode;

                        // The column and table names are bracketed and their ] characters doubled,
                        // because they are placed in the query as identifiers rather than values.
                        string strFieldName = "[" + strfield.Replace("]", "]]") + "]";
                        // Fetches the largest existing number with this prefix among rows where
                        // ISDELETE is 0. The ordering is by text, so the sequence sorts correctly
                        // only when every stored number uses the same padded width.
                        strnum = EDA.GetStrSQL(strfield, "select top 1 " + strFieldName + " from [" + tablename.Replace("]", "]]") + "] where " + strFieldName + " like '" + EscapeSql(strCode.Trim()) + "%' and ISDELETE=0 order by " + strFieldName + " DESC");

                        // No earlier number with this prefix starts the sequence at 1.
                        if (strnum == "")
                        {
                            strnum = "1";
                        }
                        else
                        {
                            // Removes the prefix and increments the rest. Example: prefix "P" and
                            // stored "P0041" give "0041", then 41, then "42". A remainder that is
                            // not an integer makes int.Parse throw.
                            strnum = strnum.Replace(strCode.Trim(), "");
                            int aa = int.Parse(strnum.Trim());
                            aa = aa + 1;
                            strnum = aa.ToString();
                        }
                        // Left-pads with zeros up to RULENOLENGTH. Example: length 4 turns "42"
                        // into "0042" and the result "P0042". A sequence longer than the length is
                        // kept whole and is not cut.
                        int strwei = intCodeLength - strnum.Length;
                        for (int wei = 1; wei <= strwei; wei++)
                        {
                            strnum = "0" + strnum;
                        }
                        strCode = strCode + strnum;
                        return strCode;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 自动生成编码功能
        /// </summary>
        /// <param name="strfield">所需要查询的数据库列名</param>
        /// <param name="strRULENAME">编码规则名称</param>
        /// <returns></returns>
        public string getCodeRule(string _USERID, string ORGCODE, string strRULENAME, string strfield, string tablename, string DODATE)
        {
            string strheadCode = "";//标头
            string strdateCode = "";//年月日
            string strcompanyCode = "";//公司代码
            string strdeptCode = "";//部门
            string strCode = "";//流水号
            int intCodeLength = 0;//流水号长度
            string strnum = "";//流水初始化数据值
            CalbeRo.EntityDA.T_ALL_DA EDA = new CalbeRo.EntityDA.T_ALL_DA();
            System.Data.DataSet ds = EDA.GetAllSQL("select * from code_rule where RULENAME='" + EscapeSql(strRULENAME.Trim()) + "' and RULETYPE=3");
            /*检查该编码规则设置是否启用自动生成*/
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        //年月日判断：
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (DODATE == "")
                            {
                                return "";
                            }

                            DateTime t1_Date = Convert.ToDateTime(DODATE);

                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy") + t1_Date.ToString("MM");
                                }

                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy") + t1_Date.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy");
                                }

                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            DateTime t1_Date = Convert.ToDateTime(EDA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy") + t1_Date.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy") + t1_Date.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strdateCode = t1_Date.ToString("yyyy");
                                }

                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strdateCode = t1_Date.ToString("yy");
                                }
                            }
                        }

                        //单位判断：
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The company code is looked up for the _USERID passed in.
                            strcompanyCode = EDA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + EscapeSql(_USERID) + "')");
                        }
                        //部门判断：
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            // The department lookup also uses the _USERID passed in, so no cookie
                            // is read anywhere in this overload.
                            strdeptCode = EDA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + EscapeSql(_USERID) + "')");
                        }
                        //标头判断
                        strheadCode = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strheadCode = strheadCode.Replace("《COMPANY》", strcompanyCode);
                        strheadCode = strheadCode.Replace("《DEPT》", strdeptCode);
                        //流水号
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            intCodeLength = 0;
                        }
                        else
                        {
                            intCodeLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        strCode = strheadCode + strdateCode;

                        // The organisation head comes from the ORGCODE parameter rather than from
                        // the cookie.
                        string strOrgCode = EDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE codename='" + EscapeSql(ORGCODE) + "'");
                        strCode = strOrgCode + strCode;

                        string strFieldName = "[" + strfield.Replace("]", "]]") + "]";
                        // Same prefix search as the other overload, limited to rows where ISDELETE
                        // is 0, with the identifiers bracketed.
                        strnum = EDA.GetStrSQL(strfield, "select top 1 " + strFieldName + " from [" + tablename.Replace("]", "]]") + "] where " + strFieldName + " like '" + EscapeSql(strCode.Trim()) + "%' and ISDELETE=0 order by " + strFieldName + " DESC");

                        if (strnum == "")
                        {
                            strnum = "1";
                        }
                        else
                        {
                            // The prefix is removed and the rest is incremented. The remainder
                            // must parse as an integer.
                            strnum = strnum.Replace(strCode.Trim(), "");
                            int aa = int.Parse(strnum.Trim());
                            aa = aa + 1;
                            strnum = aa.ToString();
                        }
                        int strwei = intCodeLength - strnum.Length;
                        for (int wei = 1; wei <= strwei; wei++)
                        {
                            strnum = "0" + strnum;
                        }
                        strCode = strCode + strnum;
                        return strCode;
                    }
                }
            }
            return "";
        }


        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {
            CalbeRo.EntityDA.T_ALL_DA EDA = new CalbeRo.EntityDA.T_ALL_DA();
            System.Data.DataSet ds = EDA.GetAllSQL("select * from code_rule where RULENAME='" + EscapeSql(strRULENAME.Trim()) + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {

                        if (strfield == "BSNO")
                        {
                            if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {

                            }
                            else
                            {

                            }
                        }

                    }
                }
            }

        }

        /// <summary>
        /// NonAction keeps MVC from exposing this public method as a URL endpoint.
        /// </summary>
        [NonAction]
        public DataSet GetAllSQL(string strSQL)
        {
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            try
            {
                // A result with no rows is turned into null, so callers test for null instead of
                // counting rows.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    ds = null;
                }
            }
            catch
            {
                // Any error while reading Tables[0] also yields null, for example when no table or
                // no DataSet came back.
                ds = null;
            }

            return ds;
        }

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // A null value becomes "", so callers can concatenate the result without checking.
            if (value == null)
            {
                return "";
            }
            // Doubles each single quote so the value stays within one SQL string literal. Example:
            // a'b becomes a''b.
            return value.Replace("'", "''");
        }
    }
}
