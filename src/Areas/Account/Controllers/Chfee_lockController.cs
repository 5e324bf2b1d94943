/*
 * Serves the pages and JSON endpoints that set and clear the BSSTATUS and FEESTATUS lock flags on
 * business bills and move their accounting month (ACCDATE). BsListData builds a query over
 * V_OP_BILL joined to the gain summary, narrows it with the visibility clause from GetRangDAStr
 * for the session user, and runs it through a stored procedure. Each lock, unlock or month action
 * takes its bills in one of three ways: as a JSON list of BSNO/OPLB pairs, as a single bsno and
 * oplb, or as a condition that GetFeeDataList turns into bills. It then updates, in one
 * transaction, the table named by OPLB and, for fee changes, OP_AMEND. A fee lock skips any bill
 * that still has ch_fee rows whose FEESTATUS is outside 0, 8 and 9. isAllUnLock and isSelUnLock
 * change nothing; they return Success=false, listing the affected bills, when any selected bill
 * has a ch_fee row with a voucher number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.ChMonthCloseDAL;
using CalbeRo.Areas.Account.Models.BSNOLB;
using CalbeRo.Areas.Account.Models.ChMonthClose;
using CalbeRo.Areas.Account.Models.MsOpBill;

namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class Chfee_lockController : Controller
    {
        //
        // GET: /Account/Chfee_lock/

        public ActionResult Index()
        {
            // Renders the default view with no model.
            return View();
        }

        /// <summary>
        /// 业务锁定
        /// </summary>
        /// <returns></returns>
        public ActionResult FeeLockIndex()
        {
            // Renders the default view with no model.
            return View();
        }

        /// <summary>
        /// 业务明细查看
        /// </summary>
        /// <returns></returns>
        public ActionResult Chfee_lockDetail()
        {
            // Renders the default view with no model.
            return View();
        }

        /// <summary>
        /// 获取业务数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <param name="type"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string type, string printstr)
        {
            // The visibility clause depends on the session user. A type of "BS" or "FEE" chooses
            // which authority entry GetRangDAStr reads. An empty result adds no restriction, while
            // "1=2" makes the list come back empty.
            string strRangDACondition = GetRangDAStr("index", type, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // The clause is joined to the caller's condition with AND, or stands alone when the
            // caller sent no condition.
            if (!string.IsNullOrEmpty(strRangDACondition)) {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + strRangDACondition;
                }
                else {
                    condition = strRangDACondition;
                }
            }
            StringBuilder strbsql = new StringBuilder();
            // B is the bill view and G the per-bill gain summary. Only the columns named here
            // reach the grid.
            strbsql.Append("SELECT B.BSNO, B.OPLB, B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS,B.FEESTATUS,B.SALE, B.OP, B.DOC");
            // A status of 1 gets the locked label. Any other value, including NULL, gets the
            // unlocked label, which gives the grid a text column next to the raw flag.
            strbsql.Append(",case B.BSSTATUS when 1 then '已锁定' else '未锁定' end as BSSTATUSREF");
            strbsql.Append(",case B.FEESTATUS when 1 then '已锁定' else '未锁定' end as FEESTATUSREF");
            // A date equal to exactly 1900-01-01 midnight is returned as an empty string. Any
            // other date is formatted with CONVERT style 23, which gives year-month-day text with
            // no time part.
            strbsql.Append(",case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            strbsql.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            strbsql.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            strbsql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strbsql.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,B.ISPRINTPR");
            strbsql.Append(",G.RMBDR,G.RMBCR,G.STLRMBDR,G.STLRMBCR,G.USDDR,G.USDCR,G.STLUSDDR,G.STLUSDCR,G.OTDR,G.OTCR,G.STLOTDR,G.STLOTCR,G.TTLDR,G.TTLCR,G.STLTTLDR,G.STLTTLCR");
            // Each profit column is that currency's DR total minus its CR total, so a bill with DR
            // 500 and CR 300 in one currency shows 200.
            strbsql.Append(",G.USDDR-G.USDCR AS USDPROFIT,G.RMBDR-G.RMBCR AS RMBPROFIT,G.OTDR-G.OTCR AS OTPROFIT,G.TTLDR-G.TTLCR AS TTLPROFIT ");
            // The rate is (TTLDR-TTLCR)/TTLCR*100, formatted by STR to 2 decimals and then
            // trimmed. For example, DR 1200 and CR 1000 give 200/1000*100 = 20, shown as "20.00%".
            // A zero TTLCR takes the fixed-text branch instead of dividing. When there is no gain
            // row, TTLCR is NULL, the WHEN test is not true, and the ELSE arm yields NULL.
            strbsql.Append(", (CASE WHEN (G.TTLCR)= 0 THEN '无法计算' ELSE ltrim(str((G.TTLDR-G.TTLCR) / (G.TTLCR) * 100, 10, 2)) + '%' END) AS PROFITRATE");
            // Picks the single most recent OP_STATUS row for the bill, ordered by COMPTIME and
            // then INPUTTIME, both newest first. The column is NULL when the bill has no status
            // rows.
            strbsql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            // Debit-side and credit-side fee status come from two database functions, each called
            // once per bill.
            strbsql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
            strbsql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS");
            strbsql.Append(" FROM V_OP_BILL B ");
            // The LEFT JOIN keeps bills that have no gain-summary row. All G columns, and the
            // values derived from them, are then NULL.
            strbsql.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is inserted as raw SQL text after WHERE, so the client must send a
                // valid predicate over the B and G aliases.
                strbsql.Append(" Where " + condition);
            }

            // DatasetSort turns the client's sort argument into an ORDER BY list. When it yields
            // nothing, the fixed ordering below is used.
            string strsort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strbsql.Append(" order by " + strsort);
            }
            else
            {
                // By default, rows are grouped by customer, then by OPLB, with the newest bills
                // first inside each group.
                strbsql.Append(" order by B.CUSTOMERNAME,B.OPLB,B.CREATETIME DESC");
            }

            // When printstr is exactly "true", no query runs. The finished SQL text is returned in
            // Data, with the same filter and order the grid would use.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse jsonobj = new JsonResponse() { Success = true, Message = "完成", Data = strbsql.ToString() };
                return new ContentResult() { Content = JsonConvert.Serialize(jsonobj) };
            }
            else
            {
                // The SQL text goes to the stored procedure as its single string parameter, @sSQL,
                // and is not executed directly here.
                List<CustomDbParamter> paramlist = new List<CustomDbParamter>();
                CustomDbParamter param = new CustomDbParamter();
                {
                    param.ParameterName = "@sSQL";
                    param.DbType = DbType.String;
                    param.Direction = ParameterDirection.Input;
                    param.Value = strbsql.ToString();
                }
                paramlist.Add(param);
                // The procedure's result is read as the data set table named "Result_Set", and the
                // next call looks that table up by the same name.
                DBDataSetResult dbds = Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramlist, "Result_Set");
                // The SQL carries no paging clause, so start and limit are handed to RptHelper
                // together with the full result set.
                string strJson = Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, dbds, "Result_Set", true, null, "");
                return new ContentResult() { Content = strJson };
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQuote(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal; for
            // example, a'b becomes a''b. A null input returns an empty string, so the literal
            // becomes ''.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 将表名作为SQL标识符引用
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string SqlTable(string name)
        {
            // Wraps the name in square brackets and doubles any closing bracket inside it; for
            // example, op]x becomes [op]]x]. A null name gives [], so the UPDATE that uses it
            // fails and the caller's catch rolls back.
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 数据权限
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="type">类型</param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string type, string userid, string usercode, string companyid)
        {
            // The caller gets the value held here at the end. An empty string means no restriction
            // is added.
            string strVISIBLERANGE = "";

            #region 读取OPERATERANGE

            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append(" VISIBLERANGE,OPERATERANGE ");
            sb.Append("  from VW_User_Authority ");
            // Only "BS" and "FEE" add a WHERE to the authority query. With any other type, the
            // query has no filter, and the first row the view returns decides the range.
            if (type == "BS")
            {
                sb.Append("  where [NAME]='modBlockBSSTATUS' and USERID='" + SqlQuote(userid) + "' and ISDELETE=0");
            }
            else if (type == "FEE")
            {
                sb.Append("  where [NAME]='modBlockFEESTATUS' and USERID='" + SqlQuote(userid) + "' and ISDELETE=0");
            }
            


            // These defaults apply when no authority row is found. "4" then leads to the
            // match-nothing clause below.
            string strVISIBLERANGE1 = "4";
            string strOPERATERANGE1 = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, sb.ToString()))
            {
                // Only the first row is used; the break stops reading once both values are taken.
                while (dr.Read())
                {
                    strVISIBLERANGE1 = Convert.ToString(dr["VISIBLERANGE"]);
                    strOPERATERANGE1 = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            #endregion

            // A visible range of "4", whether read or defaulted, yields "1=2", which no row
            // satisfies, so the user sees no bills.
            if (strVISIBLERANGE1 == "4")
            {
                strVISIBLERANGE = "1=2";
            }
            else
            {
                if (strVISIBLERANGE1 == "3")
                {
                    // With range "3", the user sees only bills where OP or SALE equals usercode,
                    // which the callers fill from the session SHOWNAME.
                    strVISIBLERANGE = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                }
                else if (strVISIBLERANGE1 == "2")
                {
                    // With range "2", a tb of "index" (the value every caller in this controller
                    // passes) widens the scope to the user's department. Any other tb falls back
                    // to a company filter.
                    if (tb == "index")
                    {
                        RangeDA rd = new RangeDA();
                        // The department name comes from RangeDA and is used as a literal in the
                        // member query below.
                        string deptname = rd.GetDEPTNAME(userid);

                        StringBuilder sbSql = new StringBuilder();
                        // Selects the SHOWNAME of every user who belongs to companyid and whose
                        // base info carries the same DEPTNAME. This set includes the current user
                        // when both conditions hold for them.
                        sbSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(deptname) + "')");
                        Database db1 = DatabaseFactory.CreateDatabase();
                        using (IDataReader dr = db1.ExecuteReader(CommandType.Text, sbSql.ToString()))
                        {
                            strVISIBLERANGE = "";
                            while (dr.Read())
                            {
                                // The first member opens the parenthesis and each later member is
                                // appended with OR. For members A and B, the result is " (B.OP='A'
                                // OR B.SALE='A' or B.OP='B' OR B.SALE='B')".
                                if (strVISIBLERANGE == "")
                                {
                                    strVISIBLERANGE = " (B.OP='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    strVISIBLERANGE = strVISIBLERANGE + " or B.OP='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                            }
                            // The closing parenthesis is added only when at least one member was
                            // found. An empty department yields "1=2", so nothing is visible.
                            strVISIBLERANGE = strVISIBLERANGE == "" ? "1=2" : strVISIBLERANGE + ")";
                            dr.Close();
                        }
                    }
                    else
                    {
                        // Compares the upper-cased Corpid with companyid exactly as passed in;
                        // companyid itself is not upper-cased.
                        strVISIBLERANGE = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                    }
                }
                else if (strVISIBLERANGE1 == "1")
                {
                    // Range "1" gives the same company-wide filter. Any value other than 1 to 4
                    // leaves the clause empty, so no restriction is added.
                    strVISIBLERANGE = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }
            return strVISIBLERANGE;
        }

        /// <summary>
        /// 提单锁定
        /// </summary>
        /// <param name="data"></param>
        /// <param name="type">类型1为费用，2为业务</param>
        /// <returns></returns>
        public ContentResult SelLock(string data, int type)
        {
            // Each item supplies BSNO, the key to update, and OPLB, the name of the table that
            // holds the bill.
            List<BSNOLB> list = JsonConvert.Deserialize<List<BSNOLB>>(data);
            // This starting result is replaced on both the success path and the failure path
            // below.
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            // All bills in the batch share one connection and one transaction, so either every
            // update is kept or none is.
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (BSNOLB item in list)
                    {
                        if (type == 2)
                        {
                            // Type 2 sets BSSTATUS to 1 with no precondition. The table name comes
                            // from the item's OPLB, and BSNO is bound as a parameter.
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET BSSTATUS=1 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            sucNum = sucNum + 1;
                        }
                        else if (type == 1)
                        {
                            // The count runs without trans, so it uses its own connection outside
                            // the batch transaction. It reads ch_fee, which this method never
                            // writes.
                            Object FeeCount = OPdatabase.ExecuteScalar(CommandType.Text, "SELECT COUNT(GID) as FeeCount from ch_fee where FEESTATUS NOT IN (0,8,9) and BSNO='" + SqlQuote(item.BSNO) + "'");
                            // Convert.ToInt16 throws on a count above 32767, which sends the whole
                            // batch to the rollback branch.
                            short feecount = Convert.ToInt16(FeeCount);
                            // A fee lock goes ahead only when the bill has no ch_fee row whose
                            // FEESTATUS is outside 0, 8 and 9. Bills with such rows are counted in
                            // errNum and left unchanged.
                            if (feecount == 0)
                            {
                                DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd, trans);

                                // The same FEESTATUS=1 is written to OP_AMEND rows with the same
                                // BSNO, inside the same transaction, so both tables move together.
                                DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd1.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd1, trans);

                                sucNum = sucNum + 1;
                            }
                            else
                            {
                                errNum = errNum + 1;
                            }
                        }
                    }
                    // A type other than 1 or 2 changes nothing, leaves the message empty, and
                    // still commits and reports Success=true.
                    string msg = "";
                    if (type == 2)
                    {
                        msg = "成功锁定" + sucNum.ToString() + "票业务！";
                    }
                    else if (type == 1)
                    {
                        // The message reports both counts. For example, three bills of which one
                        // has open fees gives 2 locked and 1 not locked.
                        msg = "成功锁定" + sucNum.ToString() + "票业务费用锁定," + errNum.ToString() + "票业务未锁定！";
                    }
                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception undoes every update already made in this batch and replaces
                    // the counts with a fixed failure message.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 费用锁定界面
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isAccDate"></param>
        /// <param name="AccDate"></param>
        /// <returns></returns>
        public ContentResult SelFeeLock(string data, string isAccDate, string AccDate)
        {
            // This is the same JSON list of BSNO/OPLB pairs used by SelLock, but here every item
            // is treated as a fee lock.
            List<BSNOLB> list = JsonConvert.Deserialize<List<BSNOLB>>(data);
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (BSNOLB item in list)
                    {
                        // Bills with ch_fee rows whose FEESTATUS is outside 0, 8 and 9 are skipped
                        // and counted. This count also runs outside the batch transaction.
                        Object FeeCount = OPdatabase.ExecuteScalar(CommandType.Text, "SELECT COUNT(GID) as FeeCount from ch_fee where FEESTATUS NOT IN (0,8,9) and BSNO='" + SqlQuote(item.BSNO) + "'");
                        short feecount = Convert.ToInt16(FeeCount);
                        if (feecount == 0)
                        {
                            // Only the exact string "1" also writes ACCDATE. Any other isAccDate
                            // value locks the bill and leaves its accounting month alone.
                            if (isAccDate == "1")
                            {
                                 DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=1,ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                                fcmd.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                                // AccDate is bound as a string without parsing, so the stored
                                // value is whatever the client sent.
                                OPdatabase.AddInParameter(fcmd, "@ACCDATE", DbType.String, AccDate);
                                OPdatabase.ExecuteNonQuery(fcmd, trans);

                                // OP_AMEND gets the same flag and the same ACCDATE as the bill
                                // table, so the two stay in step.
                                DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1,ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                                fcmd1.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.AddInParameter(fcmd1, "@ACCDATE", DbType.String, AccDate);
                                OPdatabase.ExecuteNonQuery(fcmd1, trans);
                            }
                            else
                            {
                                DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd, trans);

                                DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd1.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd1, trans);
                            }

                            // A bill counts as locked once both updates succeed, even if either
                            // UPDATE matched no rows.
                            sucNum = sucNum + 1;
                        }
                        else
                        {
                            errNum = errNum + 1;
                        }
                    }
                    string msg = "";

                    // The message reports locked and skipped counts for the batch, in the same
                    // form SelLock uses for type 1.
                    msg = "成功锁定" + sucNum.ToString() + "票业务费用锁定," + errNum.ToString() + "票业务未锁定！";

                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // A failure anywhere rolls back every bill in the batch and reports only the
                    // generic failure.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 批量修改业务月份
        /// </summary>
        /// <param name="data"></param>
        /// <param name="AccDate"></param>
        /// <returns></returns>
        public ContentResult SelDownMonth(string data, string AccDate)
        {
            // AccDate is expected as year-month text, and "-01" turns it into the first day of
            // that month. Text that does not parse throws here, before any connection opens and
            // outside the try block.
            DateTime dateNew = Convert.ToDateTime(AccDate + "-01");

            // Bills are moved to the month after AccDate, not to AccDate itself. Month 12 rolls
            // over to month 01 of the following year.
            DateTime date2 = dateNew.AddMonths(1);
            // The new month is written back in the same year-month format the input used.
            string AccDate2 = date2.ToString("yyyy-MM");

            List<BSNOLB> list = JsonConvert.Deserialize<List<BSNOLB>>(data);
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "修改成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (BSNOLB item in list)
                    {
                        // Only ACCDATE changes. BSSTATUS and FEESTATUS are neither checked nor
                        // changed, so locked bills are moved too.
                        DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                        fcmd.Parameters.Clear();
                        OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                        OPdatabase.AddInParameter(fcmd, "@ACCDATE", DbType.String, AccDate2);
                        OPdatabase.ExecuteNonQuery(fcmd, trans);

                        // OP_AMEND rows for the same BSNO get the same new month inside the same
                        // transaction.
                        DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                        fcmd1.Parameters.Clear();
                        OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                        OPdatabase.AddInParameter(fcmd1, "@ACCDATE", DbType.String, AccDate2);
                        OPdatabase.ExecuteNonQuery(fcmd1, trans);

                        // Every item is counted as changed once both updates run, including items
                        // whose BSNO matched no rows.
                        sucNum = sucNum + 1;
                    }
                    string msg = "";

                    msg = "成功修改" + sucNum.ToString() + "票业务！";

                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // A failure rolls back the month change for every bill in the batch.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 锁定选中单票提单
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="type"></param>
        /// <param name="oplb"></param>
        /// <returns></returns>
        public ContentResult SelLockBsNo(string bsno, int type, string oplb)
        {
            // Single-bill form of SelLock: bsno and oplb replace the JSON list, so the counts end
            // up as 0 or 1.
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (type == 2)
                    {
                        // Type 2 locks the business status of the one bill in the table named by
                        // oplb, with no fee check.
                        DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(oplb) + " SET BSSTATUS=1 WHERE BSNO=@BSNO ");
                        fcmd.Parameters.Clear();
                        OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, bsno);
                        OPdatabase.ExecuteNonQuery(fcmd, trans);

                        sucNum = sucNum + 1;
                    }
                    else if (type == 1)
                    {
                        // The same open-fee count as the batch lock decides whether this one bill
                        // may be fee-locked.
                        Object FeeCount = OPdatabase.ExecuteScalar(CommandType.Text, "SELECT COUNT(GID) as FeeCount from ch_fee where FEESTATUS NOT IN (0,8,9) and BSNO='" + SqlQuote(bsno) + "'");
                        short feecount = Convert.ToInt16(FeeCount);
                        if (feecount == 0)
                        {
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(oplb) + " SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, bsno);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            // OP_AMEND is flagged together with the bill table so both carry the
                            // fee lock.
                            DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                            fcmd1.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, bsno);
                            OPdatabase.ExecuteNonQuery(fcmd1, trans);

                            sucNum = sucNum + 1;
                        }
                        else
                        {
                            errNum = errNum + 1;
                        }
                    }
                    string msg = "";
                    // The message format matches SelLock. A type other than 1 or 2 commits nothing
                    // and returns an empty message.
                    if (type == 2)
                    {
                        msg = "成功锁定" + sucNum.ToString() + "票业务！";
                    }
                    else if (type == 1)
                    {
                        msg = "成功锁定" + sucNum.ToString() + "票业务费用锁定," + errNum.ToString() + "票业务未锁定！";
                    }
                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the single bill's updates are rolled back and the generic failure
                    // is returned.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 费用锁定选中单票提单
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="isAccDate"></param>
        /// <param name="AccDate"></param>
        /// <param name="oplb"></param>
        /// <returns></returns>
        public ContentResult SelFeeLockBsNo(string bsno, string isAccDate, string AccDate,string oplb)
        {
            // Single-bill form of SelFeeLock: the open-fee check and the optional ACCDATE update
            // apply to one bsno in the table named by oplb.
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // Any ch_fee row for this bill with FEESTATUS outside 0, 8 and 9 blocks the
                    // lock, and errNum becomes 1.
                    Object FeeCount = OPdatabase.ExecuteScalar(CommandType.Text, "SELECT COUNT(GID) as FeeCount from ch_fee where FEESTATUS NOT IN (0,8,9) and BSNO='" + SqlQuote(bsno) + "'");
                    short feecount = Convert.ToInt16(FeeCount);
                    if (feecount == 0)
                    {
                        // Only the exact string "1" also stamps AccDate onto the bill and its
                        // OP_AMEND rows.
                        if (isAccDate == "1")
                        {
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(oplb) + " SET FEESTATUS=1,ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, bsno);
                            OPdatabase.AddInParameter(fcmd, "@ACCDATE", DbType.String, AccDate);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1,ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                            fcmd1.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, bsno);
                            OPdatabase.AddInParameter(fcmd1, "@ACCDATE", DbType.String, AccDate);
                            OPdatabase.ExecuteNonQuery(fcmd1, trans);
                        }
                        else
                        {
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(oplb) + " SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, bsno);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                            fcmd1.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, bsno);
                            OPdatabase.ExecuteNonQuery(fcmd1, trans);
                        }
                        sucNum = sucNum + 1;
                    }
                    else
                    {
                        errNum = errNum + 1;
                    }
                    string msg = "";

                    // With one bill, the message reads either 1 locked and 0 skipped, or 0 locked
                    // and 1 skipped.
                    msg = "成功锁定" + sucNum.ToString() + "票业务费用锁定," + errNum.ToString() + "票业务未锁定！";

                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Rolls back both updates if either one failed.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 锁定全部提单
        /// </summary>
        /// <param name="billsql"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ContentResult AllLock(string billsql, int type)
        {
            // billsql is a condition, not a full query. GetFeeDataList adds the session user's
            // visibility clause from the FEE authority entry for both type values, then loads
            // every matching bill.
            List<MsOpBill> list = GetFeeDataList(billsql, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });
            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            string msg = "";
            // The whole result set is locked in one transaction, so a failure on any bill leaves
            // all of them unchanged.
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (MsOpBill item in list)
                    {
                        if (type == 2)
                        {

                            // Type 2 locks the business status of every selected bill
                            // unconditionally.
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET BSSTATUS=1 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            sucNum = sucNum + 1;
                        }
                        else if (type == 1)
                        {
                            // Type 1 applies the same per-bill open-fee check as SelLock before
                            // setting the fee lock.
                            Object FeeCount = OPdatabase.ExecuteScalar(CommandType.Text, "SELECT COUNT(GID) as FeeCount from ch_fee where FEESTATUS NOT IN (0,8,9) and BSNO='" + SqlQuote(item.BSNO) + "'");
                            short feecount = Convert.ToInt16(FeeCount);
                            if (feecount == 0)
                            {
                                DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd, trans);

                                DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd1.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd1, trans);

                                sucNum = sucNum + 1;
                            }
                            else
                            {
                                errNum = errNum + 1;
                            }
                        }
                    }

                    // The message format matches the selected-list actions for the same type.
                    if (type == 2)
                    {
                        msg = "成功锁定" + sucNum.ToString() + "票业务！";
                    }
                    else if (type == 1)
                    {
                        msg = "成功锁定" + sucNum.ToString() + "票业务费用锁定," + errNum.ToString() + "票业务未锁定！";
                    }
                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Rolls back every bill locked so far in this call.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 费用锁定锁定全部
        /// </summary>
        /// <param name="billsql"></param>
        /// <param name="isAccDate"></param>
        /// <param name="AccDate"></param>
        /// <returns></returns>
        public ContentResult onFeeLockAll(string billsql, string isAccDate, string AccDate)
        {
            // Selects bills the same way AllLock does, but every bill goes through the fee-lock
            // path.
            List<MsOpBill> list = GetFeeDataList(billsql, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });
            Database OPdatabase = DatabaseFactory.CreateDatabase();
            int sucNum = 0;
            int errNum = 0;
            string msg = "";
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (MsOpBill item in list)
                    {
                        // Each bill is checked for open fees on its own. The check does not see
                        // this transaction's uncommitted updates, but it reads only ch_fee, which
                        // this method does not write.
                        Object FeeCount = OPdatabase.ExecuteScalar(CommandType.Text, "SELECT COUNT(GID) as FeeCount from ch_fee where FEESTATUS NOT IN (0,8,9) and BSNO='" + SqlQuote(item.BSNO) + "'");
                        short feecount = Convert.ToInt16(FeeCount);
                        if (feecount == 0)
                        {
                            // Only the exact string "1" also writes AccDate, as given, to the bill
                            // table and OP_AMEND.
                            if (isAccDate == "1")
                            {
                                DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=1,ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                                fcmd.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.AddInParameter(fcmd, "@ACCDATE", DbType.String, AccDate);
                                OPdatabase.ExecuteNonQuery(fcmd, trans);

                                DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1,ACCDATE=@ACCDATE WHERE BSNO=@BSNO ");
                                fcmd1.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.AddInParameter(fcmd1, "@ACCDATE", DbType.String, AccDate);
                                OPdatabase.ExecuteNonQuery(fcmd1, trans);
                            }
                            else
                            {
                                DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd, trans);

                                DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=1 WHERE BSNO=@BSNO ");
                                fcmd1.Parameters.Clear();
                                OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                                OPdatabase.ExecuteNonQuery(fcmd1, trans);
                            }
                            sucNum = sucNum + 1;
                        }
                        else
                        {
                            errNum = errNum + 1;
                        }
                    }



                    // The final counts cover the whole selection: bills locked and bills skipped
                    // because of open fees.
                    msg = "成功锁定" + sucNum.ToString() + "票业务费用锁定," + errNum.ToString() + "票业务未锁定！";

                    jsonStr = JsonConvert.Serialize(new { Success = true, Message = msg });
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure undoes every update in the batch.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }


        /// <summary>
        /// 撤销锁定选中提单
        /// </summary>
        /// <param name="data"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ContentResult SelUnLock(string data, int type)
        {
            // Unlocking reverses SelLock for each listed bill. It runs no fee or voucher check of
            // its own; isSelUnLock is the separate check for voucher numbers.
            List<BSNOLB> list = JsonConvert.Deserialize<List<BSNOLB>>(data);
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "撤销锁定成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (BSNOLB item in list)
                    {
                        if (type == 2)
                        {
                            // Type 2 clears BSSTATUS to 0 in the table named by the item's OPLB.
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET BSSTATUS=0 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);
                        }
                        else if (type == 1)
                        {
                            // Type 1 clears FEESTATUS on the bill table and on OP_AMEND for the
                            // same BSNO, in the same transaction.
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=0 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=0 WHERE BSNO=@BSNO ");
                            fcmd1.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd1, trans);
                        }
                    }
                    // On success the starting message is returned unchanged, because no counts are
                    // kept here.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Rolls back every cleared flag and returns the unlock failure message.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "撤销锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };

        }

        /// <summary>
        /// 撤销锁定选中单票提单
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="type"></param>
        /// <param name="oplb"></param>
        /// <returns></returns>
        public ContentResult SelUnLockBsNo(string bsno, int type, string oplb)
        {
            // Single-bill form of SelUnLock, using bsno and oplb directly.
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "撤销锁定成功" });

            Database OPdatabase = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (type == 2)
                    {
                        // Type 2 clears only the business lock on this bill.
                        DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(oplb) + " SET BSSTATUS=0 WHERE BSNO=@BSNO ");
                        fcmd.Parameters.Clear();
                        OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, bsno);
                        OPdatabase.ExecuteNonQuery(fcmd, trans);
                    }
                    else if (type == 1)
                    {
                        // Type 1 clears the fee lock on both the bill table and OP_AMEND.
                        DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(oplb) + " SET FEESTATUS=0 WHERE BSNO=@BSNO ");
                        fcmd.Parameters.Clear();
                        OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, bsno);
                        OPdatabase.ExecuteNonQuery(fcmd, trans);

                        DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=0 WHERE BSNO=@BSNO ");
                        fcmd1.Parameters.Clear();
                        OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, bsno);
                        OPdatabase.ExecuteNonQuery(fcmd1, trans);
                    }
                    // A type other than 1 or 2 commits an empty transaction and still reports
                    // success.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Undoes both fee updates if either one failed.
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "撤销锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };


        }


        /// <summary>
        /// 撤销锁定全部提单
        /// </summary>
        /// <param name="billsql"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ContentResult AllUnLock(string billsql, int type)
        {

            // Reads the period record for the session company. Its PERIOD value sets the lower
            // bound on ACCDATE for the bills this call may unlock.
            Period period = ChMonthCloseDAL.GetData("1=1", Convert.ToString(Session["COMPANYID"]));
            
            // The period bound is appended to the caller's condition, or stands alone when there
            // is none. Bills with ACCDATE before PERIOD are left locked.
            if (!string.IsNullOrEmpty(billsql))
            {
                billsql = billsql + " and ACCDATE>='" + SqlQuote(period.PERIOD) + "'";
            }
            else
            {
                billsql = " ACCDATE>='" + SqlQuote(period.PERIOD) + "'";
            }

            // The combined condition then gets the FEE visibility clause in GetFeeDataList, so
            // only bills in the current or a later period that this user can see are unlocked.
            List<MsOpBill> list = GetFeeDataList(billsql, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });
            Database OPdatabase = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = OPdatabase.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Clears BSSTATUS for type 2, or FEESTATUS on the bill table and OP_AMEND for
                    // type 1, for every selected bill.
                    foreach (MsOpBill item in list)
                    {
                        if (type == 2)
                        {
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET BSSTATUS=0 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);
                        }
                        else if (type == 1)
                        {
                            DbCommand fcmd = OPdatabase.GetSqlStringCommand("UPDATE " + SqlTable(item.OPLB) + " SET FEESTATUS=0 WHERE BSNO=@BSNO ");
                            fcmd.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd, trans);

                            DbCommand fcmd1 = OPdatabase.GetSqlStringCommand("UPDATE OP_AMEND SET FEESTATUS=0 WHERE BSNO=@BSNO ");
                            fcmd1.Parameters.Clear();
                            OPdatabase.AddInParameter(fcmd1, "@BSNO", DbType.String, item.BSNO);
                            OPdatabase.ExecuteNonQuery(fcmd1, trans);
                        }
                    }
                    // One commit covers the whole selection. On failure the catch branch rolls
                    // everything back.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    jsonStr = JsonConvert.Serialize(new { Success = false, Message = "锁定失败" });
                }
            }
            return new ContentResult { Content = jsonStr };
        }


        /// <summary>
        /// 获取业务数据
        /// </summary>
        /// <returns></returns>
        public static List<MsOpBill> GetFeeDataList(string strCondition, string userid, string username, string companyid)
        {
            // The visibility clause always comes from the FEE authority entry, whichever lock type
            // the caller is working on.
            string strRangDACondition = GetRangDAStr("index", "FEE", userid, username, companyid);
            if (!string.IsNullOrEmpty(strRangDACondition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The clause is ANDed onto the condition, or stands alone when the condition
                    // is empty.
                    strCondition = strCondition + " and " + strRangDACondition;
                }
                else
                {
                    strCondition = strRangDACondition;
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            // Only the columns that SetFeeData maps onto MsOpBill are selected. The alias b lets
            // the visibility clause's B.OP, B.SALE and B.Corpid references resolve.
            sb.Append("BSNO,OPLB,OPLBNAME,ACCDATE,MBLNO,HBLNO,CUSTNO");
            sb.Append(",CUSTOMERNAME");
            sb.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            sb.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            sb.Append(",DOC,SALE,BSSTATUS,FEESTATUS");
            sb.Append(" from v_op_bill b ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" where " + strCondition);
            }

            // Bills are returned in BSNO order, so a batch update visits them in that order.
            sb.Append(" order by BsNo");

            // The finished query text is handed to SetFeeData, which executes it and builds the
            // list.
            return SetFeeData(sb);
        }

        /// <summary>
        /// 将业务数据封装至MODEL
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpBill> SetFeeData(StringBuilder strSql)
        {
            List<MsOpBill> list = new List<MsOpBill>();

            Database db = DatabaseFactory.CreateDatabase();
            // The reader is disposed by the using block even when a conversion below throws.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpBill item = new MsOpBill();
                    {
                        item.BSNO = Convert.ToString(dr["BSNO"]);
                        // ETD is assigned only when it is not NULL, so a NULL ETD leaves the
                        // model's default value in place.
                        if (dr["ETD"] != System.DBNull.Value)
                            item.ETD = Convert.ToString(dr["ETD"]);
                        // Convert.ToString turns a NULL column into an empty string, so these text
                        // fields are never null.
                        item.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                        item.OPLB = Convert.ToString(dr["OPLB"]);
                        item.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                        item.MBLNO = Convert.ToString(dr["MBLNO"]);
                        item.HBLNO = Convert.ToString(dr["HBLNO"]);
                        item.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                        item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                        item.VESSEL = Convert.ToString(dr["VESSEL"]);
                        item.VOYNO = Convert.ToString(dr["VOYNO"]);
                        item.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                        item.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                        item.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                        item.OP = Convert.ToString(dr["OP"]);
                        item.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                        item.DOC = Convert.ToString(dr["DOC"]);
                        item.SALE = Convert.ToString(dr["SALE"]);
                        // Convert.ToBoolean maps any non-zero flag to true. A NULL status throws
                        // InvalidCastException, which escapes to the calling action before it
                        // opens its transaction.
                        item.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                        item.FEESTATUS = Convert.ToBoolean(dr["FEESTATUS"]);
                        list.Add(item);
                    }
                }
                dr.Close();
            }

            return list;
        }

        public ContentResult isAllUnLock(string billsql, int type)
        {
            // Collects the names and numbers of blocking bills, each one preceded by a separator.
            string strOplbNo = "";
            T_ALL_DA daAll = new T_ALL_DA();
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "锁定成功" });

            // The same FEE visibility clause used by AllUnLock restricts which bills are checked.
            string strRangDACondition = GetRangDAStr("index", "FEE", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strRangDACondition))
            {
                if (!string.IsNullOrEmpty(billsql))
                {
                    // Every part starts with " and " because it is appended after the fixed WHERE
                    // clause of the query below. An empty billsql adds only the visibility clause.
                    billsql = " and " + billsql + " and " + strRangDACondition;
                }
                else
                {
                    billsql = " and " + strRangDACondition;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(billsql))
                {
                    billsql = " and " + billsql;
                }
            }
            // Selects visible bills that have at least one ch_fee row with a non-empty VOUALLNO.
            // GROUP BY makes each BSNO appear once in the subquery.
            string strSQL1 = "SELECT * from v_op_bill as b where bsno in (select bsno from ch_fee where VOUALLNO is not null and VOUALLNO<>'' group by bsno)" + billsql;

            // T_ALL_DA runs the query. A null data set is treated the same as no blocking bills.
            System.Data.DataSet ds1 = daAll.GetAllSQL(strSQL1);
            if (ds1 != null)
            {
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        // Each blocking bill contributes its trimmed OPLBNAME followed by its
                        // trimmed CUSTNO, with a separator in front.
                        strOplbNo = strOplbNo + "、" + ds1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() + ds1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                    }
                }
            }
            if (strOplbNo.Trim() != "")
            {
                // Drops the leading separator. For example, two bills give "、AX1、BY2", which
                // becomes "AX1、BY2".
                strOplbNo = strOplbNo.Substring(1);
                strOplbNo = "已经生成总账凭证的数据不允许解锁费用，委托编号：" + strOplbNo + "!";
                // Any blocking bill turns the result into Success=false with the list. Otherwise
                // the starting success message is returned. The check itself changes no data.
                jsonStr = JsonConvert.Serialize(new { Success = false, Message = strOplbNo });
            }

            return new ContentResult { Content = jsonStr };

        }

        public ContentResult isSelUnLock(string strGids)
        {
            string strOplbNo = "";
            T_ALL_DA daAll = new T_ALL_DA();
            // Check for a selected list, with the same response shape as isAllUnLock but no
            // visibility filter.
            string jsonStr = JsonConvert.Serialize(new { Success = true, Message = "撤销锁定成功" });

            if (!string.IsNullOrEmpty(strGids))
            {
                // strGids is a comma-separated list of BSNO values. Quotes are doubled first, then
                // each comma becomes "','"; for example, a,b becomes " and bsno in('a','b')". An
                // empty list adds no filter, so every bill with a voucher number is checked.
                strGids = " and bsno in('" + SqlQuote(strGids).Replace(",", "','") + "')";
            }
            // Uses the same voucher-number subquery as isAllUnLock, restricted here to the given
            // BSNO values.
            string strSQL1 = "SELECT * from v_op_bill as b where bsno in (select bsno from ch_fee where VOUALLNO is not null and VOUALLNO<>'' group by bsno)" + strGids;

            System.Data.DataSet ds1 = daAll.GetAllSQL(strSQL1);
            if (ds1 != null)
            {
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        // Builds the same separator-prefixed list of OPLBNAME plus CUSTNO for each
                        // blocking bill.
                        strOplbNo = strOplbNo + "、" + ds1.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim() + ds1.Tables[0].Rows[i]["CUSTNO"].ToString().Trim();
                    }
                }
            }
            if (strOplbNo.Trim() != "")
            {
                // Removes the leading separator before wrapping the list in the refusal message.
                strOplbNo = strOplbNo.Substring(1);
                strOplbNo = "已经生成总账凭证的数据不允许解锁费用，委托编号：" + strOplbNo + "!";
                jsonStr = JsonConvert.Serialize(new { Success = false, Message = strOplbNo });
            }
            // The result is Success=false with the bill list when any selected bill has a voucher
            // number. Otherwise it is the unlock success message, and no data is changed.
            return new ContentResult { Content = jsonStr };
        }
    }
}
