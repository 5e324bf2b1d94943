/*
 * Serves a monthly truck report: its grids and form, save and delete of a header with its truck
 * detail rows, rebuilding those rows, copying some fees from the prior accounting month, spreading
 * insurance cost over each truck's row, and moving headers through an approval status. Every
 * action answers with JSON text in a ContentResult built by JsonConvert. Queries are scoped by
 * Session values (USERID, SHOWNAME, COMPANYID) and by cookie user and org codes. A typical path is
 * MONTH_GetData for a new or stored header, then Save for header and detail changes, then ReMake,
 * which rebuilds details and then calls MakeBX. The workflow actions move BLSTATUS between 0, 1, 2
 * and 4 inside one database transaction per request. SQL text that embeds request values passes
 * them through SqlLiteral; the other statements use command parameters.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.DAL.ValreRelInsure;
using CalbeRo.Areas.TruckMng.DAL.TMSRPT;
using CalbeRo.Areas.TruckMng.Models.ValreRelInsure;
using CalbeRo.Areas.TruckMng.Models.TMSRPT;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class TMSRPTController : Controller
    {

        #region MONTH

        /// <summary>
        /// The three view actions only render their views; the grids and form fetch their data from
        /// the ContentResult actions below.
        /// </summary>
        public ActionResult MONTH_Index()
        {
            return View();
        }

        public ActionResult MONTH_Edit()
        {
            return View();
        }

        public ActionResult MONTH_View()
        {
            return View();
        }

        /// <summary>
        /// The DAL returns every row that matches the filter, and paging is then done in memory
        /// with Skip and Take. Total is the unpaged count, so the grid can show page numbers; for
        /// example, start=20 and limit=10 over 35 rows sends rows 21 to 30 with total 35. The sort
        /// text is passed to the DAL as given.
        /// </summary>
        public ContentResult MONTH_GetDataList(int start, int limit, string sort, string condition)
        {
            var list = TMSRPTDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            var listPage = list.Skip(start).Take(limit);
            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listPage.ToList() });
            return new ContentResult() { Content = jsonStr };
        }

        /// <summary>
        /// Only the handle "edit" queries the database, and it takes the first match. Any other
        /// handle, or an edit condition that matches nothing, returns a new default header that has
        /// not been saved yet.
        /// </summary>
        public ContentResult MONTH_GetData(string handle, string condition)
        {
            TMSRPT_MONTH data = null;
            if (handle == "edit")
            {
                var list = TMSRPTDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (list.Count > 0)
                    data = list[0];
            }
            //记录不存在则新建一条记录
            if (data == null)
            {
                // A new header gets a fresh GUID, the operator and company from the session, and
                // an accounting date that the DAL derives from the company. OPDATE is set as
                // yyyy-MM-dd and the fuel price as the string "0". These session reads call
                // ToString directly, so a missing session key throws here, where Convert.ToString
                // elsewhere would give an empty string.
                data = new TMSRPT_MONTH();
                data.GID = System.Guid.NewGuid().ToString();
                data.OP = Session["SHOWNAME"].ToString();
                data.COMPANYID = Session["COMPANYID"].ToString();
                data.ACCDATE = TMSRPTDAL.GetACCDATE(Session["COMPANYID"].ToString());
                data.OPDATE = DateTime.Now.ToString("yyyy-MM-dd");
                data.FUELPRICE = "0";

            }
            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = jsonStr };
        }

        public ContentResult Save(string opstatus, string data, string body, string delbody)
        {
            // data holds the header, body holds the added or changed detail rows, and delbody
            // holds the detail rows to remove; all three arrive as JSON strings from the client.
            var m = JsonConvert.Deserialize<TMSRPT_MONTH>(data);
            var details = JsonConvert.Deserialize<List<TMSRPT_MONTH_TRUCKDETAIL>>(body);
            var deldetails = JsonConvert.Deserialize<List<TMSRPT_MONTH_TRUCKDETAIL>>(delbody);
            #region DbOperationType and UIStatus

            // "add" maps to Insert, "edit" maps to Update, and any other opstatus value maps to
            // Delete, including a null value.
            if (opstatus == "add")
            {
                m.DbOperationType = DbOperationType.Insert;
                m.ModelUIStatus = "I"; //告诉UI层的，所有数据都是新增的状态
            }
            else if (opstatus == "edit")
            {
                m.DbOperationType = DbOperationType.Update;
                m.ModelUIStatus = "E";
                // An edit stamps the current operator and time on the header. The "G" format
                // depends on the server culture, while a new record uses yyyy-MM-dd.
                m.OP = Convert.ToString(Session["SHOWNAME"]);
                m.OPDATE = DateTime.Now.ToString("G");
            }
            else
            {
                m.DbOperationType = DbOperationType.Delete;
            }

            #endregion

            // The repository receives the header together with both detail lists in one call, so
            // the header and its details are written by the same save. The header is then read
            // back by GID so that the client gets the values as stored.
            var mro = new ModelObjectRepository();
            DBResult result = mro.Save(m, ModelObjectConvert<TMSRPT_MONTH_TRUCKDETAIL>.ToModelObjectList(details), ModelObjectConvert<TMSRPT_MONTH_TRUCKDETAIL>.ToModelObjectList(deldetails));
            //注意：如果修改成功一定要重新赋值给到客户端
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = TMSRPTDAL.GetData("GID='" + SqlLiteral(m.GID) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request)) };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        public ContentResult Delete(string data)
        {
            // The extra SQL passed to Delete removes every detail row linked to this header
            // through LINKGID. The GID is quoted with SqlLiteral because it is placed directly
            // into the statement text.
            var m = JsonConvert.Deserialize<TMSRPT_MONTH>(data);
            var mdb = new ModelObjectDB();
            DBResult result = mdb.Delete(m, Session["USERID"].ToString(), true, "delete from TMSRPT_MONTH_TRUCKDETAIL where LINKGID='" + SqlLiteral(m.GID) + "'");
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        public ContentResult GetBodyList(int start, int limit, string condition)
        {
            // Same paging scheme as MONTH_GetDataList. The condition is raw filter text for the
            // DAL, and MakeBX builds its own conditions in that form.
            var list = TMSRPTDAL.GetBodyList(condition);
            var listPage = list.Skip(start).Take(limit);
            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listPage.ToList() });
            return new ContentResult() { Content = jsonStr };
        }

        public ContentResult GetCompanyDetailList(int start, int limit, string condition)
        {
            // Paged exactly like GetBodyList, with the whole filtered list counted for total.
            var list = TMSRPTDAL.GetCompanyDetailList(condition);
            var listPage = list.Skip(start).Take(limit);
            var jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = listPage.ToList() });
            return new ContentResult() { Content = jsonStr };
        }

        public ContentResult ReMake(string data)
        {
            // Rebuilds all detail rows of one header in a single SQL batch. The batch first
            // deletes the existing rows, then inserts whatever proc_TMSRPT_MONTH returns for the
            // header's GID, company, fuel price, accounting date, an empty string and the expense
            // date range. With INSERT ... EXEC, the procedure's result columns must match the
            // listed column list in count and order.
            var m = JsonConvert.Deserialize<TMSRPT_MONTH>(data);
            var result = new DBResult();
            var db = DatabaseFactory.CreateDatabase();
            using (var connection = db.CreateConnection())
            {
                connection.Open();
                // The delete and the insert run in one transaction. Any exception rolls both back,
                // so the old detail rows survive a failed rebuild.
                var transaction = connection.BeginTransaction();
                try
                {
                    var sb = new System.Text.StringBuilder();
                    sb.Append(@" delete from TMSRPT_MONTH_TRUCKDETAIL where LINKGID=@GID ");
                    sb.Append(@" insert into TMSRPT_MONTH_TRUCKDETAIL(GID,LINKGID,COMPANYID,TRUCKNO,TEU,RATEDMIL,OVERLOADMIL,TONS,REALFUEL,RATEDFUEL,REMAINFUEL,AMOUNT,LQF,OTHERAMOUNT " +
                              " ,ZJF,BXF,FUELPRICE,FUELAMOUNT,REPAIRDAYS,REPAIRAMOUNT,TYREAMOUNT,TAX,TRUCKCOST,TRUCKPROFIT_M,CARDAYS,WORKDAYS,USABLEDAYS,USABLERATE,MILPERDAY,PcBillType) ");
                    sb.Append(@" exec [proc_TMSRPT_MONTH] @GID,@COMPANYID,@FUELPRICE,@ACCDATE,'',@EXPDATEBGN,@EXPDATEEND ");
                    System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sb.ToString());
                    dbCommand.Parameters.Clear();
                    db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, m.GID);
                    db.AddInParameter(dbCommand, "@COMPANYID", System.Data.DbType.String, m.COMPANYID);
                    db.AddInParameter(dbCommand, "@FUELPRICE", System.Data.DbType.String, m.FUELPRICE);
                    db.AddInParameter(dbCommand, "@ACCDATE", System.Data.DbType.String, m.ACCDATE);
                    db.AddInParameter(dbCommand, "@EXPDATEBGN", System.Data.DbType.String, m.EXPDATEBGN);
                    db.AddInParameter(dbCommand, "@EXPDATEEND", System.Data.DbType.String, m.EXPDATEEND);
                    db.ExecuteNonQuery(dbCommand, transaction);

                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }

            // Insurance is computed only after the commit and outside the transaction, so it reads
            // the freshly inserted rows. MakeBX's own JSON result is discarded, so the response
            // reflects only the rebuild.
            if (result.Success)
            {
                MakeBX(data);
            }
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        //自动带入上月数据
        public ContentResult LoadBeforeFee(string data)
        {
            // Fills ZJF, SBF and GJJ on each detail row of this header from the row with the same
            // TRUCKNO under the company's previous, non-deleted header. The previous accounting
            // date comes from GetBeforeACCDATE. When it returns an empty string, no SQL runs at
            // all.
            var m = JsonConvert.Deserialize<TMSRPT_MONTH>(data);
            var result = new DBResult();

            string beforeaccDate = TMSRPTDAL.GetBeforeACCDATE(m);
            if (beforeaccDate != "")
            {
                var db = DatabaseFactory.CreateDatabase();
                using (var connection = db.CreateConnection())
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    try
                    {
                        var sb = new System.Text.StringBuilder();
                        sb.Append(@" update TMSRPT_MONTH_TRUCKDETAIL set  ");
                        // Each column uses its own correlated subquery with TOP 1, both for the
                        // previous header and for the matching truck row. When a truck has no row
                        // in the previous month, the subquery yields no row, and the column
                        // becomes NULL; the inner isnull does not apply in that case.
                        sb.Append(@"  zjf=(select top 1 isnull(ZJF,0) from TMSRPT_MONTH_TRUCKDETAIL T where T.TRUCKNO=TMSRPT_MONTH_TRUCKDETAIL.TRUCKNO and T.LINKGID=(select top 1 gid from TMSRPT_MONTH where ACCDATE=@ACCDATE and COMPANYID=@COMPANYID and isnull(isdelete,0)=0)) ");
                        sb.Append(@" ,SBF=(select top 1 isnull(SBF,0) from TMSRPT_MONTH_TRUCKDETAIL T where T.TRUCKNO=TMSRPT_MONTH_TRUCKDETAIL.TRUCKNO and T.LINKGID=(select top 1 gid from TMSRPT_MONTH where ACCDATE=@ACCDATE and COMPANYID=@COMPANYID and isnull(isdelete,0)=0)) ");
                        sb.Append(@" ,GJJ=(select top 1 isnull(GJJ,0) from TMSRPT_MONTH_TRUCKDETAIL T where T.TRUCKNO=TMSRPT_MONTH_TRUCKDETAIL.TRUCKNO and T.LINKGID=(select top 1 gid from TMSRPT_MONTH where ACCDATE=@ACCDATE and COMPANYID=@COMPANYID and isnull(isdelete,0)=0)) ");
                        sb.Append(@" where LINKGID=@GID ");
                        System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sb.ToString());
                        dbCommand.Parameters.Clear();
                        db.AddInParameter(dbCommand, "@ACCDATE", System.Data.DbType.String, beforeaccDate);
                        db.AddInParameter(dbCommand, "@COMPANYID", System.Data.DbType.String, m.COMPANYID);
                        db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, m.GID);
                        db.ExecuteNonQuery(dbCommand, transaction);

                        result = new DBResult();
                        result.Success = true;
                        result.Message = "审核成功";
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        result.Success = false;
                        result.Message = "审核错误，请重试或联系系统管理员";
                    }
                }
            }
            var retValue = new JsonResponse() { Success = false, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        //保险生成
        public ContentResult MakeBX(string data)
        {
            // Works out each truck's insurance cost for the header's expense period. Policies are
            // looked up per truck, each policy's total is turned into a per-day rate, and that
            // rate is multiplied by the days the policy overlaps the period. The summed amount is
            // written to BXF. The result defaults to success with the "no insurance data" message,
            // which is what the client sees when no truck gets a positive amount.
            var m = JsonConvert.Deserialize<TMSRPT_MONTH>(data);
            var result = new DBResult();
            result.Success = true;
            result.Message = "没有保险数据";
            //保险生成
            var list = TMSRPTDAL.GetBodyList("LINKGID='" + SqlLiteral(m.GID) + "'");
            // The condition "1=2" matches nothing, so this gives an empty list of the right type.
            // It collects the rows that received an insurance amount.
            var listNew= TMSRPTDAL.GetBodyList("1=2");
            foreach (var body in list)
            {
                decimal decAmout = 0;//保险总费

                // Substring(0, 10) keeps the yyyy-MM-dd part of the period dates. A value shorter
                // than 10 characters, or null, throws here. The trimmed values are quoted because
                // they go straight into the SQL text.
                var bgnDate = SqlLiteral(m.EXPDATEBGN.Substring(0, 10));
                var endDate = SqlLiteral(m.EXPDATEEND.Substring(0, 10));
                // A policy is selected when its end or start falls inside the period, or when
                // either end of the period falls inside the policy, which together cover every
                // kind of overlap. Policies are also kept only when their body rows in
                // tValreRelInsureBody add up to a positive insuretotal. The dates are compared as
                // text inside SQL, so their format must be one the database can convert.
                var insureList = ValreRelInsureDAL.GetAllDataList("" +
                    " TRUCKNO='" + SqlLiteral(body.TRUCKNO) + "' and (InsureEndDate between '" + bgnDate + "' and '" + endDate + "'" +
                    " or InsureBgnDate between '" + bgnDate + "' and '" + endDate + "' " +
                    " or '" + bgnDate + "' between InsureBgnDate and InsureEndDate " +
                    " or '" + endDate + "' between InsureBgnDate and InsureEndDate )" +
                    " and isnull((select sum(isnull(insuretotal,0)) from tValreRelInsureBody b where b.BillNo=tValreRelInsurehead.BillNo),0)>0 ");

                DateTime dtMessBgnDate = Convert.ToDateTime(m.EXPDATEBGN.Substring(0, 10));
                DateTime dtMessEndDate = Convert.ToDateTime(m.EXPDATEEND.Substring(0, 10));

                if (insureList.Count == 0)
                {
                }
                else
                {
                    // Each branch computes the policy's days inclusively as Days + 1, and the
                    // daily rate as InsureTotal divided by those days. The branches differ only in
                    // which stretch of days is charged.
                    foreach (var insure in insureList)
                    {
                        DateTime Insure_RQBEGIN = Convert.ToDateTime(insure.InsureBgnDate);
                        DateTime Insure_RQEND = Convert.ToDateTime(insure.InsureEndDate);

                        //在时间内
                        if (Insure_RQBEGIN <= dtMessBgnDate && Insure_RQEND >= dtMessEndDate)
                        {
                            TimeSpan tsInsure = Insure_RQEND.Subtract(Insure_RQBEGIN);
                            decimal decInsureDays = Convert.ToDecimal(tsInsure.Days.ToString()) + 1;//保险总天数
                            decimal decInsureDayAmount = Convert.ToDecimal(insure.InsureTotal) / decInsureDays;//保险每天的费用
                            TimeSpan tsDay = dtMessEndDate.Subtract(dtMessBgnDate);
                            decimal decWorkDays = Convert.ToDecimal(tsDay.Days.ToString()) + 1;

                            decAmout += decWorkDays * decInsureDayAmount;
                        }
                        else if (Insure_RQBEGIN <= dtMessBgnDate && Insure_RQEND > dtMessBgnDate && Insure_RQEND < dtMessEndDate)
                        {
                            TimeSpan tsInsure = Insure_RQEND.Subtract(Insure_RQBEGIN);
                            decimal decInsureDays = Convert.ToDecimal(tsInsure.Days.ToString()) + 1;//保险总天数
                            decimal decInsureDayAmount = Convert.ToDecimal(insure.InsureTotal) / decInsureDays;//保险每天的费用
                            TimeSpan tsDay = Insure_RQEND.Subtract(dtMessBgnDate);
                            decimal decWorkDays = Convert.ToDecimal(tsDay.Days.ToString()) + 1;

                            decAmout += decWorkDays * decInsureDayAmount;
                        }
                        //月初进入保险到月末结束
                        else if (Insure_RQBEGIN > dtMessBgnDate && Insure_RQBEGIN <= dtMessEndDate && Insure_RQEND > dtMessEndDate)
                        {
                            TimeSpan tsInsure = Insure_RQEND.Subtract(Insure_RQBEGIN);
                            decimal decInsureDays = Convert.ToDecimal(tsInsure.Days.ToString()) + 1;//保险总天数
                            decimal decInsureDayAmount = Convert.ToDecimal(insure.InsureTotal) / decInsureDays;//保险每天的费用
                            TimeSpan tsDay = dtMessEndDate.Subtract(Insure_RQBEGIN);
                            decimal decWorkDays = Convert.ToDecimal(tsDay.Days.ToString()) + 1;

                            decAmout += decWorkDays * decInsureDayAmount;
                        }
                        else if (Insure_RQBEGIN >= dtMessBgnDate && Insure_RQEND <= dtMessEndDate)
                        {
                            TimeSpan tsInsure = Insure_RQEND.Subtract(Insure_RQBEGIN);
                            decimal decInsureDays = Convert.ToDecimal(tsInsure.Days.ToString()) + 1;//保险总天数
                            decimal decInsureDayAmount = Convert.ToDecimal(insure.InsureTotal) / decInsureDays;//保险每天的费用
                            TimeSpan tsDay = Insure_RQEND.Subtract(Insure_RQBEGIN);
                            decimal decWorkDays = Convert.ToDecimal(tsDay.Days.ToString()) + 1;

                            decAmout += decWorkDays * decInsureDayAmount;
                        }
                    }
                }
                // Trucks with no matching policy, or with a computed amount of zero, keep their
                // BXF unchanged and are not collected.
                if (decAmout > 0)
                {
                    // The sum is stored unrounded as decimal text, so a division such as 1000 /
                    // 365 can leave many fractional digits in BXF.
                    body.BXF = decAmout.ToString();
                    listNew.Add(body);
                }
            }
            // SaveComm runs only when at least one truck got an amount. It receives the converted
            // `list`, which holds every detail row of the header, with BXF changed on the rows
            // that were collected.
            if (listNew.Count > 0)
            {
                var mro = new ModelObjectRepository();
                result = mro.SaveComm(ModelObjectConvert<TMSRPT_MONTH_TRUCKDETAIL>.ToModelObjectList(list));
            }
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        private static string SqlLiteral(string value)
        {
            // Doubles each single quote, so the value can sit inside a quoted SQL string literal.
            // A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        #region WorkFlow

        /// <summary>
        /// Submits each GID in the comma-separated bill list for approval. For each bill, the
        /// workflow start is called first, and only when it succeeds is BLSTATUS set to 1, and only
        /// from 0 or 4. The workflow calls do not take this transaction, so a rollback undoes only
        /// the status updates.
        /// </summary>
        public ContentResult StartAudit(string USERID, string bill)
        {
            var result = new DBResult();
            var formname = "TMSRPT_MONTHAudit";
            var bills = bill.Split(',');
            var db = DatabaseFactory.CreateDatabase();

            using (var connection = db.CreateConnection())
            {
                connection.Open();
                var transaction = connection.BeginTransaction();

                try
                {
                    // A bill whose workflow call fails keeps its status, and the loop goes on with
                    // the next bill. Only an exception stops the loop and rolls the transaction
                    // back.
                    foreach (var tempBill in bills)
                    {
                        var actionresult = WorkFlowDAL.WorkFlowStart(formname, tempBill, USERID);
                        if (actionresult.Success)
                        {
                            var dbCommand = db.GetSqlStringCommand(@"update TMSRPT_MONTH set BLSTATUS=1 where GID=@GID and BLSTATUS in(0,4) ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, tempBill);
                            db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }

                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        /// <summary>
        /// Withdraws the listed bills from approval. After a successful workflow reset, BLSTATUS
        /// goes from 1 back to 0. num is reassigned by each update, so the success message depends
        /// on the rows affected by the last update that ran.
        /// </summary>
        public ContentResult ResetAudit(string USERID, string bill)
        {
            var result = new DBResult();
            var formname = "TMSRPT_MONTHAudit";
            var bills = bill.Split(',');
            int num = 0;

            var db = DatabaseFactory.CreateDatabase();

            using (var connection = db.CreateConnection())
            {
                connection.Open();
                var transaction = connection.BeginTransaction();
                try
                {
                    foreach (var tempBill in bills)
                    {
                        Resultmb actionresult = WorkFlowDAL.WorkFlowReset(formname, tempBill, USERID);
                        if (actionresult.Success)
                        {
                            var dbCommand = db.GetSqlStringCommand(@"update TMSRPT_MONTH set BLSTATUS=0 where GID=@GID and BLSTATUS=1 ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, tempBill);
                            num = db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }

                    result = new DBResult();
                    // When every workflow reset fails, no update runs and num stays 0, so the
                    // response is the withdraw-failure message even though the transaction still
                    // commits.
                    if (num > 0)
                    {
                        result.Success = true;
                        result.Message = "撤回成功";
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "撤回失败";
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "撤回失败，请重试或联系系统管理员";
                }
            }
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        /// <summary>
        /// Approves the listed bills. The workflow step is recorded through InsertWorkFlowDo, and
        /// BLSTATUS moves from 1 to 2 only for bills whose step succeeded. The status update fails
        /// to match when a bill is not currently at 1, so repeating the call leaves that bill
        /// unchanged.
        /// </summary>
        public ContentResult Audit(string USERID, string bill)
        {
            var result = new DBResult();
            var formname = "TMSRPT_MONTHAudit";
            var bills = bill.Split(',');

            var db = DatabaseFactory.CreateDatabase();

            using (var connection = db.CreateConnection())
            {
                connection.Open();
                var transaction = connection.BeginTransaction();

                try
                {
                    foreach (var tempBill in bills)
                    {
                        var actionresult = WorkFlowDAL.InsertWorkFlowDo(formname, tempBill, USERID);
                        if (actionresult.Success)
                        {
                            var dbCommand = db.GetSqlStringCommand(@"update TMSRPT_MONTH set BLSTATUS=2 where GID=@GID and BLSTATUS=1 ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, tempBill);
                            db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }

                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        /// <summary>
        /// Sends the listed bills back. After DeleteWorkFlowDo succeeds, BLSTATUS becomes 4 for
        /// bills that are at 1 or 2. StartAudit accepts status 4, so a bill sent back can be
        /// submitted again.
        /// </summary>
        public ContentResult AuditBack(string USERID, string bill)
        {
            var result = new DBResult();
            var formname = "TMSRPT_MONTHAudit";
            var bills = bill.Split(',');

            var db = DatabaseFactory.CreateDatabase();

            using (var connection = db.CreateConnection())
            {
                connection.Open();
                var transaction = connection.BeginTransaction();

                try
                {
                    foreach (var tempBill in bills)
                    {
                        var actionresult = WorkFlowDAL.DeleteWorkFlowDo(formname, tempBill, USERID, "");

                        if (actionresult.Success)
                        {
                            var dbCommand = db.GetSqlStringCommand(@"update TMSRPT_MONTH set BLSTATUS=4 where GID=@GID and BLSTATUS in(1,2) ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, tempBill);
                            db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }

                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }
            var retValue = new JsonResponse() { Success = result.Success, Message = result.Message, Data = null };
            var jsonStr = JsonConvert.Serialize(retValue);
            return new ContentResult() { Content = jsonStr };
        }

        #endregion


        #endregion




    }
}
