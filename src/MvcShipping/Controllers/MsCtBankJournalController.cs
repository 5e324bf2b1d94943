/*
 * Serves the bank journal pages and JSON endpoints: paged and detail listings, single-row reads,
 * initial-data lookup, saving entries, deletion and Excel-import bookkeeping. SaveEdit is the core
 * path. For each posted row it numbers the entry per voucher date, trims the text fields and
 * computes amounts at the exchange rate. After a successful save it runs the DAL follow-up calls,
 * onINITIAL for opening rows and onBLC then onCtGenlegAccitems for the rest. Writes require the
 * same five non-empty session values, and every response is a JSON string in a ContentResult.
 */
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.DAL.MsCtBankJournalDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCtBankJournal;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 银行日记账
    /// </summary>
    [JsonRequestBehavior]
    public class MsCtBankJournalController : Controller
    {
        //
        // GET: /MsCtBankJournal/

        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            //调用数据访问层方法
            List<MsCtBankJournal> list = MsCtBankJournalDAL.GetDataList(condition,
                Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), 
                Convert.ToString(Session["COMPANYID"]), sort);

            // Paging is done in memory after the DAL returns the full sorted list. For example,
            // start 20 and limit 10 return rows 21 to 30, while Total still reports the full
            // count.
            IEnumerable<MsCtBankJournal> pagelist = list.Skip(start).Take(limit);


            string jsondata = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = list.Count, Data = pagelist.ToList() });
            return new ContentResult { Content = jsondata };

        }
        /// <summary>
        /// 获取编辑数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            // The handle argument is not used. The row is always read by condition within the
            // session company.
            MsCtBankJournal model = null;

            //调用数据访问层方法
            model = MsCtBankJournalDAL.GetData(condition,
                Convert.ToString(Session["COMPANYID"]));

            string jsondata = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = model });
            return new ContentResult { Content = jsondata };

        }
        /// <summary>
        /// 获取明细列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDetailList(string condition)
        {

            //调用数据访问层方法
            List<MsCtBankJournal> list= MsCtBankJournalDAL.GetDetailList(condition, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]),
                 Convert.ToString(Session["COMPANYID"]));

            // Detail rows come back unpaged, with Total equal to their count.
            string jsondata = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = list.Count, Data = list.ToList() });
            return new ContentResult { Content = jsondata };
        }
        /// <summary>
        /// 获取初始化数据
        /// </summary>
        /// <param name="isInitial"></param>
        /// <returns></returns>
        public ContentResult GetInitData(string isInitial)
        {
            string model = MsCtBankJournalDAL.GetInitData(isInitial,Convert.ToString(Session["COMPANYID"]));
            // The DAL returns "-1" when no cashier account set exists for the company. The caller
            // then gets a failure asking for that setup, and any other value is passed back as
            // Data.
            if (model.Trim() == "-1") //无效的出纳账套
            {
                string jsondata0 = JsonConvert.Serialize(new { Success = false, Message="请先设置对应的出纳账套信息！", Data = ""});
                return new ContentResult { Content = jsondata0 };
            }
            else
            {
                string jsondata = JsonConvert.Serialize(new { Success = true, Message = "操作成功！", Data = model });
                return new ContentResult { Content = jsondata };
            }

        } 
   

        public ContentResult SaveEdit(string body)
        {
            //检查用户的状态信息
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // A missing session entry converts to an empty string, so an expired login is
                // rejected here before anything is saved.
                JsonResponse jsonResult1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult1) };
            }
            else
            {
                // The accounting period and STARTGID are read once per request and shared by every
                // row in the batch.
                string sAcctDate = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtACCDATE();//帐期
                string sCt_ST_ID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
                T_ALL_DA Bdal = new  T_ALL_DA();
                // Removing "T00:00:00" turns midnight timestamps in the JSON into date-only text
                // before deserializing.
                List<MsCtBankJournal> list = JsonConvert.Deserialize<List<MsCtBankJournal>>(body.Replace("T00:00:00",""));
                bool isDo = true;
                string sMessage = "";
                string sVoudate = "";
                // Both values are overwritten per row. After the loop they hold the last row's
                // voucher date, and sVoudateDay then selects the rows returned in the response.
                string sVoudateDay = "";
                bool isAllSuccess = true;
                string sFailMessage = "";
                if (isDo)
                {
                    DBResult returnResult = new DBResult();
                    if (list != null)
                    {
                        foreach (MsCtBankJournal ct in list)
                        {
                            MsCtBankJournal model = new MsCtBankJournal();

                            model.ISINITIAL = ct.ISINITIAL;
                            model.ACCGID = ct.ACCGID == null ? "" : ct.ACCGID.ToString().Trim();
                            model.FCYNO = ct.FCYNO == null ? "" : ct.FCYNO.ToString().Trim();
                            model.VOUDATE = ct.VOUDATE;
                            sVoudate = model.VOUDATE.ToString();
                            // The invariant culture keeps this key in yyyy-MM-dd form regardless
                            // of the server's locale, matching the style-23 conversion in the
                            // final query.
                            sVoudateDay = model.VOUDATE.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            string sMonth = model.VOUDATE.Month.ToString();
                            if (sMonth.Length == 1) { sMonth = "0" + sMonth; }
                            // Finds the highest ITEMNO already stored for this voucher date, or 0
                            // if none exists, and adds 1. If the existing maximum is 9, the new
                            // row gets 10. The numeric conversion keeps "10" above "9", and
                            // because each row is saved before the next query, rows in one batch
                            // with the same date get consecutive numbers.
                            int iItemNo = int.Parse(Bdal.GetStrSQL("iITEMNO", "select isnull((select top 1 isnull(ITEMNO,0) as iITEMNO from ct_bank_journal where VOUDATE='" + sVoudate + "' order by VOUDATE desc,convert(decimal(10),ITEMNO) desc),0) as iITEMNO"));
                            model.ITEMNO = iItemNo + 1;
                            model.VGID = ct.VGID == null ? "" : ct.VGID.ToString().Trim();
                            model.VKNO = ct.VKNO == null ? "" : ct.VKNO.ToString().Trim();
                            model.VOUNO = ct.VOUNO == null ? "" : ct.VOUNO.ToString().Trim();
                            model.FENTRYID = ct.FENTRYID; //凭证模式
                            model.ACCDATE = ct.ACCDATE == null ? "" : ct.ACCDATE.ToString().Trim(); //帐期
                            // Opening-balance rows take their period from the voucher date instead
                            // of the posted value, so a voucher in month 3 gets period year plus
                            // "-03".
                            if (model.ISINITIAL)
                            {
                                model.ACCDATE = model.VOUDATE.Year + "-" + sMonth;
                            }
                            model.SETTLETYPE = ct.SETTLETYPE;
                            model.BILLNO = ct.BILLNO == null ? "" : ct.BILLNO.ToString().Trim();
                            model.SVOUDATE = ct.SVOUDATE; ;
                            model.DC = ct.DC == null ? "" : ct.DC.ToString().Trim();
                            model.DR = ct.DR;
                            model.CR = ct.CR;
                            model.FCYEXRATE = ct.FCYEXRATE;
                            // Converted amounts are rounded to two decimals with midpoints rounded
                            // away from zero, so a product of 0.125 is stored as 0.13.
                            model.QTYDR = Math.Round(model.DR * model.FCYEXRATE, 2, MidpointRounding.AwayFromZero);
                            model.QTYCR = Math.Round(model.CR * model.FCYEXRATE, 2, MidpointRounding.AwayFromZero);
                            // The balance is stored as 0. For non-opening rows, onBLC runs only
                            // after a successful save.
                            model.BLC = 0;
                            model.EXPLAN = ct.EXPLAN == null ? "" : ct.EXPLAN.ToString().Trim();
                            model.ENTERED = ct.ENTERED == null ? "" : ct.ENTERED.ToString().Trim();
                            model.CHECKINGGID = "";
                            model.STARTGID =sCt_ST_ID;
                            model.CORPID = Convert.ToString(Session["COMPANYID"]);
                            model.CREATEUSER = Convert.ToString(Session["USERID"]);
                            model.CREATETIME = DateTime.Now;
                            model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                            model.MODIFIEDTIME = DateTime.Now;

                            // As in the account configuration, a GID of "*" means insert with a
                            // fresh GUID, and any other GID updates that row with UI status "E".
                            if (ct.GID.ToString().Trim() == "*")
                            {
                                model.GID = Guid.NewGuid().ToString(); model.DbOperationType = DbOperationType.AddNew;
                            }
                            else
                            {
                                model.GID = ct.GID.ToString().Trim(); model.DbOperationType = DbOperationType.Update; model.ModelUIStatus = "E";
                            }

                            ModelObjectDB dal = new ModelObjectDB();
                            returnResult = dal.Save(model);
                            // A failure clears isAllSuccess and appends the message, but the loop
                            // continues with the next row.
                            if (!returnResult.Success) { isAllSuccess = false; sFailMessage += returnResult.Message; }

                            {
                                if (returnResult.Message.ToString().IndexOf("插入重复键") > (-1))
                                {
                                    sMessage += "重复数据不再重复插入！";
                                }
                            }

                            //导初始化数据时的初始化
                            if (returnResult.Success)
                            {
                                if (model.ISINITIAL)
                                {
                                    MsCtBankJournalDAL.onINITIAL(model, Convert.ToString(Session["COMPANYID"]),
                                        Convert.ToString(Session["USERID"]));
                                }
                                else
                                {
                                    MsCtBankJournalDAL.onBLC(model, Convert.ToString(Session["COMPANYID"]),
                                        Convert.ToString(Session["USERID"]));
                                     MsCtBankJournalDAL.onCtGenlegAccitems(model, Convert.ToString(Session["COMPANYID"]),
                                        Convert.ToString(Session["USERID"]));
                                }
                            }

                        }
                    }

                    //返回当前选中的数据
                    JsonResponse jsonResult = new JsonResponse { Success = returnResult.Success && isAllSuccess, Message = isAllSuccess ? returnResult.Message : sFailMessage, Data = MsCtBankJournalDAL.GetData("CONVERT(varchar(100), VOUDATE, 23)='"+ sVoudateDay  +"'",
                    Convert.ToString(Session["COMPANYID"])) };
                        
                    // Success requires both the last save and every earlier save to succeed. Data
                    // is GetData for the last row's voucher day in the session company.
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                 }
                else
                {
                    JsonResponse jsonResult = new JsonResponse { Success = false, Message = sMessage + "重复,不允许保存！" };
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                } 
            }


        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="gids"></param>
        /// <returns></returns>
        public ContentResult Delete(string gids)
        {
            //检查用户的状态信息
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonResult1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult1) }; 
            }
            else
            {
                //调用数据访问层方法
                DBResult returnResult = MsCtBankJournalDAL.Delete(gids,
                    Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));

                JsonResponse jsonResult = new JsonResponse { Success = returnResult.Success, Message = returnResult.Message };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }
        }
        /// <summary>
        /// 导入Excel数据保存
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult onImportExcelData(string condition)
        {
            //检查用户的状态信息
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonResult1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult1) }; 
            }
            else
            {
                //调用数据访问层方法
                DBResult returnResult = MsCtBankJournalDAL.onImportExcelData(condition, 
                    Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));

                JsonResponse jsonResult = new JsonResponse { Success = returnResult.Success, Message = returnResult.Message };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }
        }
        //判断当前行是否已导入
        public ContentResult isImportExcelGID(string gids)
        {
            //调用数据访问层方法
            DBResult returnResult = MsCtBankJournalDAL.isImportExcelGID(gids, Convert.ToString(Session["COMPANYID"]),
                Convert.ToString(Session["USERID"]));

            JsonResponse jsonResult = new JsonResponse { Success = returnResult.Success, Message = returnResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
        //修改导入状态
        public ContentResult onImportExcelGID(string gids, string sTYPE,string sCtGID)
        {
            //调用数据访问层方法
            DBResult returnResult = MsCtBankJournalDAL.onImportExcelGID(gids,sTYPE,sCtGID,
                Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));

            JsonResponse jsonResult = new JsonResponse { Success = returnResult.Success, Message = returnResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }
      
    }
}
