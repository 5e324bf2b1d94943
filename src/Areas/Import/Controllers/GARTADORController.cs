/*
 * Serves the import contract screens as MVC actions that return JSON text. List actions fetch a
 * full result from XXHDAL and page it in memory. Single-record actions fall back to an empty model
 * when nothing matches. Save and SaveList push edited heads and detail grids through
 * ModelObjectRepository. Filters arrive as SQL where fragments, either passed through from the
 * client or built here around a contract number. Session and cookie values supply the company,
 * department, user and organisation code that several actions add to queries or stamp onto
 * records.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.Import.DAL.GARTADOR;
using CalbeRo.Areas.Import.Models.Comm;
using CalbeRo.Areas.Import.DAL.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsOpReceipt;
using CalbeRo.Areas.Import.Models.ImportTrade;
using CalbeRo.TruckMng.Comm.Cookie;
namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class GARTADORController : Controller
    {
        #region 生成界面
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
              
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through as null, which concatenates as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 获取数据
        /// <summary>
        /// 获取数据集合
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row, and paging is done here: with 45 rows, start 20
            // and limit 20, rows 21 to 40 are sent while total stays 45 so the grid can size its
            // pager.
            List<XXHmb> list = XXHDAL.GetDataList(condition, sort);

            IEnumerable<XXHmb> listnew = list.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listnew.ToList() });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        public ContentResult GetDataList_ALL(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetDataList, but over the wider GARTADOR_ALLmb projection.
            List<GARTADOR_ALLmb> list = XXHDAL.GetDataList_ALL(condition, sort);
            IEnumerable<GARTADOR_ALLmb> listnew = list.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listnew.ToList() });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// JSONP variant of GetDataList_ALL, for callers that load the result through a script tag
        /// and name a callback function.
        /// </summary>
        public ContentResult GetDataList_ALL_OUT(int start, int limit, string sort, string condition, string callback)
        {
            List<GARTADOR_ALLmb> list = XXHDAL.GetDataList_ALL(condition, sort);

            IEnumerable<GARTADOR_ALLmb> listnew = list.Skip(start).Take(limit);
            // The callback name keeps only word characters, dots and dollar signs, so "cb<x>"
            // becomes "cbx"; a null callback yields "(...)" with no function name.
            string str = Regex.Replace(callback ?? "", @"[^\w\.\$]", "") + "(" + JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listnew.ToList() }) + ")";

            return new ContentResult { Content = str };
        }
        public ContentResult GetEditList_ALL(int start, int limit, string sort, string condition)
        {
            // Same paging as the other list actions, but rows come from the DAL's edit query
            // rather than the plain listing.
            List<GARTADOR_ALLmb> list = XXHDAL.GetEditList_ALL(condition, sort);
            IEnumerable<GARTADOR_ALLmb> listnew = list.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listnew.ToList() });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        public ContentResult GetDataList_ALL_single(int start, int limit, string sort, string condition)
        {
            List<GARTADOR_ALLmb> list = XXHDAL.GetDataList_ALL_single(condition);
            IEnumerable<GARTADOR_ALLmb> listnew = list.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listnew.ToList() });
            return new ContentResult { Content = str };
        }        
        /// <summary>
        /// 获取一票合同数据集合
        /// </summary>
        public ContentResult GetDataList_HT(int start, int limit, string sort, string condition)
        {
            // Contract rows are paged the same way; the total counts every row the condition
            // matches.
            List<HTmb> list = XXHDAL.GetDataList_HT(condition);
            IEnumerable<HTmb> listnew = list.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listnew.ToList() });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 一票合同数据
        /// </summary>
        public ContentResult GetData_HT(string handle, string condition)
        {
            // Only the first matching contract is returned; with no match an empty HTmb is sent,
            // so the client always gets a data object and never null.
            HTmb obj = null;
            List<HTmb> listModel = XXHDAL.GetDataList_HT(condition);
            if (listModel.Count > 0) obj = listModel[0];
            if (obj == null)
            {
                obj = new HTmb { };
            }
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取最近一次存仓明细数据集合
        /// </summary>
        public ContentResult GetLastCZ(string handle, string condition, string id, string cargo_id)
        {
            CZmb obj = null;
            // The organisation code is read from the request cookie rather than the session, and
            // passed with the cargo id to narrow the last storage record.
            string orgcode = CookieConfig.GetCookie_OrgCode(Request);
            List<CZmb> listModel = XXHDAL.GetLastCZ(condition, id, orgcode, cargo_id);
            if (listModel.Count > 0) obj = listModel[0];
            if (obj == null)
            {
                obj = new CZmb { };
            }
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取码料数据集合
        /// </summary>
        public ContentResult GetML(string contractno)
        {
            MLmb obj = null;
            // Looks up by contract number and keeps only the first row, falling back to an empty
            // MLmb.
            List<MLmb> listModel = XXHDAL.GetML(contractno);
            if (listModel.Count > 0) obj = listModel[0];
            if (obj == null)
            {
                obj = new MLmb { };
            }
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取一条记录
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            XXHmb obj = null;
            // Only "edit" and "view" load from the database; any other handle, such as a new
            // record, gets an empty XXHmb to fill in.
            if (handle == "edit" || handle == "view")
            {
                string sort = "";
                List<XXHmb> listModel = XXHDAL.GetDataList(condition, sort);
                if (listModel.Count > 0) obj = listModel[0];
            }
            if (obj == null)
            {
                obj = new XXHmb { };
            }
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = str };
        }
        #endregion
        #region 保存标准
        /// <summary>
        /// 保存
        /// </summary>
        public ContentResult Save(string opstatus, string data, string Receiptbody, string Receiptdelbody, string CargoBody, string CargoDelBody, string KCBody, string KCDelBody, string chfeebody, string chfeedelbody)
        {
            // Each grid arrives as its own JSON string, split into edited rows and deleted rows,
            // and all are saved together in one repository call.
            XXHmb model = JsonConvert.Deserialize<XXHmb>(data);
            var receiptedit = JsonConvert.Deserialize<List<MsOpReceiptEntity>>(Receiptbody);
            var receiptdel = JsonConvert.Deserialize<List<MsOpReceiptEntity>>(Receiptdelbody);

            var cargoedit = JsonConvert.Deserialize<List<Cargomb>>(CargoBody);
            var cargodel = JsonConvert.Deserialize<List<Cargomb>>(CargoDelBody);
            var KCedit = JsonConvert.Deserialize<List<KCmb>>(KCBody);
            var KCdel = JsonConvert.Deserialize<List<KCmb>>(KCDelBody);
            var chfeeedit = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            var chfeedel = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);
            // Fee rows being saved are stamped with the current time as a string and the session
            // user; a missing USERID session entry makes the ToString call throw before anything
            // is saved.
            if (chfeeedit != null)
            {
                foreach (MsChFee item in chfeeedit)
                {
                    item.MODIFIEDTIME = System.DateTime.Now.ToString();
                    item.MODIFIEDUSER = Session["USERID"].ToString();
                }
            }
            // "add" inserts and takes a fresh contract number from PubSysDAL before saving, so the
            // reload at the end can find the row by that number; "edit" updates the existing
            // number.
            if (opstatus == "add")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Insert;
                model.ModelUIStatus = "I";
                //设置单据编号
                model.ContractNo = PubSysDAL.GetBillNo("0201");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit" marks the head for deletion, and
                // ModelUIStatus is left as it came in.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            ModelObjectRepository OPRep = new ModelObjectRepository();
            // The head is passed first, followed by pairs of edited and deleted lists for
            // receipts, cargo, storage and fees, in that order.
            var keyResult = OPRep.Save(
                                             model,
                                             ModelObjectConvert<MsOpReceiptEntity>.ToModelObjectList(receiptedit),
                                             ModelObjectConvert< MsOpReceiptEntity>.ToModelObjectList(receiptdel),
                                             ModelObjectConvert< Cargomb>.ToModelObjectList(cargoedit),
                                             ModelObjectConvert< Cargomb>.ToModelObjectList(cargodel),
                                             ModelObjectConvert< KCmb>.ToModelObjectList(KCedit),
                                             ModelObjectConvert< KCmb>.ToModelObjectList(KCdel),
                                             ModelObjectConvert< MsChFee>.ToModelObjectList(chfeeedit),
                                             ModelObjectConvert< MsChFee>.ToModelObjectList(chfeedel)
                                             );
            // The reply carries the repository's success flag and message, plus the head re-read
            // by ContractNo, so a newly generated number or values set in the database reach the
            // client.
            var jsonReturnResult = new JsonResponse
            {
                Success = keyResult.Success,
                Message = keyResult.Message,
                Data = XXHDAL.GetData("M.ContractNo='" + EscapeSql(model.ContractNo) + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonReturnResult) };
        }

        /// <summary>
        /// 返回修改
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveList(string data)
        {
            // Saves several edited rows at once as bill heads, with no detail lists, and replies
            // only with success and message.
            var list = JsonConvert.Deserialize<List<GARTADOR_ALLEditmb>>(data);
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            
            List<HcUtility.Core.ModelObjectBillHead> headlist = ModelHeadConvert<GARTADOR_ALLEditmb>.ToModelObjectList(list);

            ModelObjectRepository OPRep = new ModelObjectRepository();
            dbResult = OPRep.SaveHeadList(headlist);
            var jsonReturnResult = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
            };

            return new ContentResult { Content = JsonConvert.Serialize(jsonReturnResult) };
        }

        #endregion
        #region 删除
        public ContentResult Delete(string data,string USERID)
        {
            XXHmb model = JsonConvert.Deserialize<XXHmb>(data);
            
            ModelObjectDB OP = new ModelObjectDB();
            // The repository delete gets the user id and an extra statement that removes the
            // contract's Import_appstate rows alongside the head.
            DBResult dbResult = OP.Delete(model, USERID, true,
                "delete from Import_appstate where contractno='"+EscapeSql(model.ContractNo)+"'"
                );
            // The number is kept so the follow-up DAL calls can clean up linked data after the
            // delete.
            string contractno = model.ContractNo;
            var jsonReturnResult = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
            };
            int i =0;
            // These two cleanups run whatever dbResult reports, and their counts are not included
            // in the reply.
            i= XXHDAL.DELUseApp(contractno);
            i += XXHDAL.ClearHTH(contractno);
            return new ContentResult { Content = JsonConvert.Serialize(jsonReturnResult) };
        }
        #endregion

        public ContentResult GetReceiptList(string condition)
        {
            // The whole condition is treated as one contract number and quoted into an exact-match
            // filter.
            string strwhere = " ContractNo='" + EscapeSql(condition) + "' ";
            List<Receiptmb> list = XXHDAL.GetReceiptList(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetCargoList(string condition)
        {
            // The filter uses alias c, so the DAL query must expose the cargo table under that
            // alias.
            string strwhere = " c.ContractNo = '" + EscapeSql(condition) + "' ";
            List<Cargomb> list = XXHDAL.GetCargoList(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetCargoList2(string condition)
        {
            string strwhere = " c.ContractNo = '" + EscapeSql(condition) + "' ";
            List<Cargomb2> list = XXHDAL.GetCargoList2(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetCargoList_Audit(string condition)
        {
            string strwhere = " c.ContractNo = '" + EscapeSql(condition) + "' ";
            List<Cargomb> list = XXHDAL.GetCargoList_Audit(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetAppstate(string condition)
        {
            // Application-state rows are filtered by contract number through alias at.
            string strwhere = " at.ContractNo = '" + EscapeSql(condition) + "' ";
            List<Appstatemb> list = XXHDAL.GetAppstate(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetKC(string condition)
        {
            // The condition is used as a complete where fragment and the rows are sorted by
            // storage date, so the caller must not add its own order by.
            string strwhere = condition + " order by k.czdate";
            List<KCmb> list = XXHDAL.GetKC(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public int KCStart(string cargo_id)
        {
            #region
            int state = 0;
            // Organisation and user come from cookies, and the DAL's integer result is returned to
            // the client as plain text.
            string orgcode = CookieConfig.GetCookie_OrgCode(Request);
            string userid = CookieConfig.GetCookie_UserId(Request);
            state = XXHDAL.KCStart(cargo_id, orgcode, userid);
            #endregion
            return state;
        }
        public int CWStart(string ContractNo)
        {
            
            int state=0;
            // Returns the DAL's integer result directly, with no JSON wrapper.
            state = XXHDAL.CWStart(ContractNo);
            return state;
        }
        public int SetStatus(string ContractNo, string NewMainstate)
        {           
            int state = 0;
            // Writes NewMainstate to the contract and returns the DAL's integer result.
            state = XXHDAL.SetStatus(ContractNo, NewMainstate);
            return state;
        }

        public ContentResult GetFeeList(string billno, string Feetype, string sort)
        {
            // Session values are read with Convert.ToString, so missing entries become empty
            // strings instead of throwing.
            string CompanyId = Convert.ToString(Session["COMPANYID"]);
            string UserId = Convert.ToString(Session["USERID"]);
            string DeptId = Convert.ToString(Session["DEPTGID"]);
            string VISIBLERANGE = "";
            string ModuleCode = "modImport_Fee";
            // The visibility range for the fee module comes from the user's authority row; with no
            // row, level "3" applies, limiting results to the user's own entries.
            List<AuthorityRangemb> ARModel = BasicDataRefDAL.GetAR(ModuleCode, UserId);
            AuthorityRangemb model = null;
            if (ARModel.Count > 0) model = ARModel[0];
            //不存在默认为个人的权限级别
            if (model == null)
            {
                model = new AuthorityRangemb
                {
                };
                VISIBLERANGE = "3";
            }
            else
            {
                VISIBLERANGE = model.VISIBLERANGE;
            }
            // Base filter: fees of the given bill number and fee type, with both values
            // quote-escaped.
            string strwhere = "BsNo='" + EscapeSql(billno) + "' and feetype='" + EscapeSql(Feetype) + "'";
            // Level "1" widens to fees entered by any user linked to the session company.
            if (VISIBLERANGE == "1")
            {
                strwhere = strwhere + " and enteroperator in(select userid from user_company where companyid='" + CompanyId + "')";
            }
            if (VISIBLERANGE == "2")
            {
                // Level "2" limits to users whose company name and department name match the
                // session company and department; the second line closes the subquery opened here.
                strwhere = strwhere + " and enteroperator in(select userid from user_baseinfo where companyname=(select name from company where gid='" + CompanyId + "') ";
                strwhere = strwhere + " and deptname=(select deptname from sys_dept where gid='" + DeptId + "')) ";
            }
            // Level "3" limits to fees entered by the session user; any other range value adds no
            // operator filter.
            if (VISIBLERANGE == "3")
            {
                strwhere = strwhere + " and enteroperator ='" + UserId + "'";
            }
            List<MsChFee> list = MsChFeeDAL.GetDataList(strwhere,sort, UserId);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetField(string tablename, string fieldid, string fieldvalue)
        {
            // Passes the table name, field id and value straight to the DAL and returns every row,
            // unpaged.
            List<Fieldmb> list = XXHDAL.GetField(tablename, fieldid, fieldvalue);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetChfee(string handle, string condition)
        {
            HTmb obj = null;
            // Returns the first fee summary row for the condition, or an empty HTmb.
            List<HTmb> listModel = XXHDAL.GetChfee(condition);
            if (listModel.Count > 0) obj = listModel[0];
            if (obj == null)
            {
                obj = new HTmb { };
            }
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取前面费用和保底合计
        /// </summary>
        public ContentResult GetChfeeAndSaleDetail(string sql1,string sql2)
        {
            HTmb obj = null;
            // The first query's row is used only when the second returns nothing: if GetSales
            // finds a row it replaces the fee row, and with neither an empty HTmb is sent.
            List<HTmb> listModel =XXHDAL.GetChfee(sql1);
            if (listModel.Count > 0) obj = listModel[0];
             listModel = XXHDAL.GetSales(sql2);
            if (listModel.Count > 0) obj = listModel[0];
            if (obj == null)
            {
                obj = new HTmb { };
            }
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = str };
        }
        /// <summary>
        /// 获取匹配的申请状态数据集合
        /// </summary>
        public ContentResult GetApp(string condition)
        {
            //货主，品名，存放国家和确认中的海关码和附注一样?
            string strwhere = " ap.cargoinfo_id in(select cargoinfo_id from import_cargo where contractno='" + EscapeSql(condition) + "') ";
            strwhere = strwhere + " and ap.cargociq_id in(select cargociq_id from import_cargo where contractno='" + EscapeSql(condition) + "') ";
            strwhere = strwhere + " and ap.countryid in(select countryid from import_main where contractno='" + EscapeSql(condition) + "')";
            strwhere = strwhere + " and ap.sljg in(select port sljg from import_main where contractno='" + EscapeSql(condition) + "')";
            // Null specifications on both sides are compared as empty strings, so a missing value
            // matches a missing value.
            strwhere = strwhere + " and isnull(ap.SPECIFICATIONS,'') in(select isnull(SPECIFICATIONS,'') from import_Cargo where contractno='" + EscapeSql(condition) + "')";
            // Deleted applications are excluded, and only those still valid after the contract was
            // created, or with an empty valid date, are kept.
            strwhere = strwhere + " and ap.isdeleted=0 and (validdate>(select creattime from import_main where contractno='" + EscapeSql(condition) + "') or validdate='')";            
            List<Appstatemb> list = XXHDAL.GetApp(strwhere);
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public ContentResult GetCountry(string condition)
        {
            // The condition is ignored; every country row is returned unpaged.
            List<XXHcountryDAL> list = XXHDAL.GetCountry();
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = str };
        }
        public string KCEnterDate(string contractno, string OutDate)
        {
            string str = "";
            return str;

        }
        /// <summary>
        /// 费用导入
        /// </summary>
        /// <param name="idList"></param>
        /// <returns></returns>
        public int UploadFee(string idList)
        {
            int state = 0;

            // The id list is passed unchanged to the DAL, and its integer result is returned as
            // the response.
            state = XXHDAL.UploadFee(idList);

            return state;

         }         
        /// <summary>
        /// 基本信息导入
        /// </summary>
        /// <param name="idList"></param>
        /// <returns></returns>
        public int UploadInfo(string idList)
        {
            int state = 0;

            // Same pattern as UploadFee, but for basic information.
            state = XXHDAL.UploadInfo(idList);
            return state;
        }
        public ContentResult SendXML(string condition)
        {

            DBResult dbResult = new DBResult();
            //筛选公司
            string CompanyId = Convert.ToString(Session["COMPANYID"]);
            // The company name is taken from the first row matching the session company id; an
            // empty result makes the index throw.
            List<companyModel> companylist = BasicDataRefDAL.GetcompanyList(" GID='" + CompanyId + "'");
            string companyname = companylist[0].name;
            // Four DAL calls run in turn for the same company and condition, each replacing
            // dbResult.
            dbResult = XXHDAL.GetDoc(companyname, condition);
            dbResult = XXHDAL.GetFee(companyname, condition);
            dbResult = XXHDAL.GetCargo(companyname, condition);
            dbResult = XXHDAL.GetImport(companyname, condition);
            
            // The reply always reports success and carries the Data of the last call, GetImport.
            string str = JsonConvert.Serialize(new { success = true, message = "查询成功", data = (object)dbResult.Data });
            return new ContentResult { Content = str };

        }
    }
}
