/*
 * Reads and writes exchange-rate rows for one company in two tables, currency_exchange (with a
 * separate CRVALUE rate) and currency_exchange_inv (without it), and pushes a chosen pair of rates
 * into the fee table ch_fee. Each list query builds raw SQL text, and a private reader method maps
 * every row into a CurrencyExchange model with dates reformatted as strings; the single-row
 * getters simply take the first list entry. Every write opens its own connection and transaction,
 * so each call commits all of its statements or none. On failure it returns a DBResult with
 * Success false instead of throwing.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.CurrencyExchange;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.MsCurrencyExchange
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls; each method
    /// asks DatabaseFactory for the default database itself.
    /// </summary>
    public class MsCurrencyExchangeDAL
    {
        #region Detail

        /// <summary>
        /// Builds the SELECT for currency_exchange, scoped to one company, and hands it to SetData.
        /// strCondition is appended verbatim after "and", so it must be a complete SQL predicate
        /// written against currency_exchange's columns.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> GetDataList(string strCondition, string companyid, String sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,CURRENCYID,VALUE,[TYPE],CRVALUE,[STARTTIME],[ENDTIME],[CREATEUSER]");
            strSql.Append(",[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[COMPANYID]");
            strSql.Append(",(select ShowName from [user] where GID=currency_exchange.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select CODENAME from [code_currency] where GID=currency_exchange.CURRENCYID) as CURRENCY");
            // Single quotes in companyid are doubled so the value stays inside one SQL string
            // literal, and a null companyid is treated as an empty string instead of throwing.
            strSql.Append(" from currency_exchange where COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'");
            // An empty or null condition adds nothing, so every row of the company is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Whatever Getsortstring returns for the sort argument replaces the default ordering
            // when it is non-empty.
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // The default order groups rows by currency and then by period start, so each
                // currency's periods come out in sequence.
                strSql.Append(" order by CURRENCYID,STARTTIME");
            }
            // Sorting and filtering happen entirely in the SQL text; SetData only maps the rows it
            // is given.
            return SetData(strSql);
        }

        /// <summary>
        /// get单票
        /// </summary>
        /// <param name="condition">where条件</param>
        /// <param name="companyid">companyid</param>
        /// <returns></returns>
        public static CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange GetData(string condition, string companyid)
        {
            // Always returns an object and never null. When no row matches, the caller gets a
            // fresh, empty CurrencyExchange and has to check its fields, for example GID, to tell
            // that nothing was found.
            CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange detdata = null;
            List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> datalist = GetDataList(condition, companyid);
            // If several rows match, only the first one in the default CURRENCYID,STARTTIME order
            // (or the caller's sort) is kept.
            if (datalist.Count > 0) detdata = datalist[0];
            if (detdata == null)
            {
                detdata = new CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange();
            }
            return detdata;
        }

        /// <summary>
        /// 数据提取SQL
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> SetData(StringBuilder strSql)
        {
            // Stays empty, never null, when the query returns no rows.
            List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> InstructionList = new List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange>();
            Database database = DatabaseFactory.CreateDatabase();
            // The reader is disposed by the using block even if mapping a row throws, so the
            // exception reaches the caller without leaving the reader open.
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange cdOper = new CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange();
                    // Convert.ToString turns a DBNull column into an empty string, so unguarded
                    // text fields such as GID, TYPE or CREATEUSERREF come back as "" rather than
                    // null.
                    cdOper.GID = Convert.ToString(reader["GID"]);
                    cdOper.CURRENCYID = Convert.ToString(reader["CURRENCYID"]);
                    cdOper.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    // VALUE and CRVALUE are only assigned when not NULL, so a NULL rate leaves the
                    // model property at its default rather than "".
                    if (reader["VALUE"] != DBNull.Value) cdOper.VALUE = Convert.ToString(reader["VALUE"]);
                    if (reader["CRVALUE"] != DBNull.Value) cdOper.CRVALUE = Convert.ToString(reader["CRVALUE"]);
                    cdOper.TYPE = Convert.ToString(reader["TYPE"]);
                    // Dates are cut to day precision as "yyyy-MM-dd", and any time of day stored
                    // in STARTTIME or ENDTIME is dropped from what callers see.
                    if (reader["STARTTIME"] != DBNull.Value) cdOper.STARTTIME = Convert.ToDateTime(reader["STARTTIME"]).ToString("yyyy-MM-dd");
                    if (reader["ENDTIME"] != DBNull.Value) cdOper.ENDTIME = Convert.ToDateTime(reader["ENDTIME"]).ToString("yyyy-MM-dd");
                    cdOper.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    cdOper.CREATEUSERREF = Convert.ToString(reader["CREATEUSERREF"]);
                    // CREATETIME keeps seconds ("yyyy-MM-dd HH:mm:ss"), unlike the period bounds
                    // above.
                    if (reader["CREATETIME"] != DBNull.Value) cdOper.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    cdOper.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    InstructionList.Add(cdOper);
                }
                reader.Close();
            }
            return InstructionList;
        }


        #endregion

        #region 统一修改

        /// <summary>
        /// 保存明细
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SaveDetail(List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> bodyList, String companyid, String userid)
        {
            //statusResult=true表示保存成功
            DBResult statusResult = new DBResult();
            // Inserts new rows and updates existing ones from bodyList inside a single
            // transaction. If any row fails, none of the rows are saved.
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = database.CreateConnection())
            {
                // Open and BeginTransaction run outside the try, so a connection failure
                // propagates to the caller as an exception instead of becoming a DBResult.
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // Both commands are created once and reused for every row; only their
                    // parameters change per iteration.
                    DbCommand InsertCommand = database.GetSqlStringCommand(@"insert into currency_exchange (GID,CURRENCYID,VALUE,CRVALUE,TYPE,STARTTIME,ENDTIME,COMPANYID,CREATEUSER,CREATETIME) 
                                   values (@GID,@CURRENCYID,@VALUE,@CRVALUE,@TYPE,@STARTTIME,@ENDTIME,@COMPANYID,@CREATEUSER,@CREATETIME) ");
                    DbCommand ModifyCommand = database.GetSqlStringCommand(@"update currency_exchange set CURRENCYID=@CURRENCYID,VALUE=@VALUE,CRVALUE=@CRVALUE,TYPE=@TYPE,STARTTIME=@STARTTIME,ENDTIME=@ENDTIME,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=@MODIFIEDTIME where GID=@GID  ");
                    // A null list writes nothing but still commits and reports success.
                    if (bodyList != null)
                    {
                        foreach (CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange oCdOper in bodyList)
                        {
                            // The incoming objects are changed in place: after this loop the
                            // caller's list holds the normalised "yyyy-MM-dd" dates or null. An
                            // empty string becomes null, which is sent as the parameter value for
                            // a blank period bound. A null STARTTIME or ENDTIME is not caught here
                            // and throws on Replace, which rolls back the whole batch.
                            if (oCdOper.STARTTIME == "") oCdOper.STARTTIME = null;
                            else
                            {
                                // The literal suffix "GMT+0800 (中国标准时间)" is removed first so that
                                // Convert.ToDateTime can parse the remaining text. A value it
                                // still cannot parse throws and triggers the rollback.
                                oCdOper.STARTTIME = Convert.ToDateTime(oCdOper.STARTTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            if (oCdOper.ENDTIME == "") oCdOper.ENDTIME = null; else
                            {
                                oCdOper.ENDTIME = Convert.ToDateTime(oCdOper.ENDTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            // A GID of "*" or "" marks a new row and gets a freshly generated
                            // Guid. Any other GID is treated as an existing key and updated.
                            if (oCdOper.GID== "*" || oCdOper.GID == "")
                            {
                                // Clearing is required because the same command object is reused.
                                // Without it the previous row's parameters would still be attached
                                // and the next AddInParameter calls would add duplicates.
                                InsertCommand.Parameters.Clear();
                                database.AddInParameter(InsertCommand, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(InsertCommand, "@CURRENCYID", System.Data.DbType.String, oCdOper.CURRENCYID);
                                database.AddInParameter(InsertCommand, "@VALUE", System.Data.DbType.String, oCdOper.VALUE);
                                database.AddInParameter(InsertCommand, "@CRVALUE", System.Data.DbType.String, oCdOper.CRVALUE);
                                database.AddInParameter(InsertCommand, "@TYPE", System.Data.DbType.String, oCdOper.TYPE);
                                database.AddInParameter(InsertCommand, "@STARTTIME", System.Data.DbType.String, oCdOper.STARTTIME);
                                database.AddInParameter(InsertCommand, "@ENDTIME", System.Data.DbType.String, oCdOper.ENDTIME);
                                // Timestamps are sent as formatted strings from the web server's
                                // local clock, not the database clock.
                                database.AddInParameter(InsertCommand, "@CREATETIME", System.Data.DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(InsertCommand, "@CREATEUSER", System.Data.DbType.String, userid);
                                database.AddInParameter(InsertCommand, "@COMPANYID", System.Data.DbType.String, companyid);
                                // 插入数据
                                database.ExecuteNonQuery(InsertCommand, dbTransaction);
                            }
                            else
                            {
                                // Updates never touch COMPANYID, CREATEUSER or CREATETIME, so
                                // those stay as first inserted. The companyid argument is only
                                // used for inserts.
                                ModifyCommand.Parameters.Clear();
                                database.AddInParameter(ModifyCommand, "@CURRENCYID", System.Data.DbType.String, oCdOper.CURRENCYID);
                                database.AddInParameter(ModifyCommand, "@VALUE", System.Data.DbType.String, oCdOper.VALUE);
                                database.AddInParameter(ModifyCommand, "@CRVALUE", System.Data.DbType.String, oCdOper.CRVALUE);
                                database.AddInParameter(ModifyCommand, "@TYPE", System.Data.DbType.String, oCdOper.TYPE);
                                database.AddInParameter(ModifyCommand, "@STARTTIME", System.Data.DbType.String, oCdOper.STARTTIME);
                                database.AddInParameter(ModifyCommand, "@ENDTIME", System.Data.DbType.String, oCdOper.ENDTIME);
                                database.AddInParameter(ModifyCommand, "@MODIFIEDTIME", System.Data.DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(ModifyCommand, "@MODIFIEDUSER", System.Data.DbType.String, userid);
                                // The row is located by GID alone. A GID that matches no row
                                // updates nothing and raises no error.
                                database.AddInParameter(ModifyCommand, "@GID", System.Data.DbType.String, oCdOper.GID);
                                database.ExecuteNonQuery(ModifyCommand, dbTransaction);
                            }

                        }


                    }

                    // Committing once after the loop is what makes the batch all-or-nothing.
                    dbTransaction.Commit();

                }
                catch (Exception e)
                {
                    // Any exception, from date parsing or from SQL, undoes every insert and update
                    // already run in this call. The error detail is discarded and only a fixed
                    // message is returned.
                    dbTransaction.Rollback();
                    statusResult.Success = false;
                    statusResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return statusResult;
                }
            }

            // Success is reported only when the commit has completed.
            statusResult.Success = true;
            statusResult.Message = "保存成功" + statusResult.Message;

            return statusResult;
        }

        #region 更新费用汇率
        /// <summary>
        /// 统一修改
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="type"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult UpBsExchange(CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange bodyList, String type, String userid)
        {
            // Writes one receivable rate and one payable rate into existing ch_fee rows for a
            // single currency across a range of bills, and logs the change in sys_log, all in one
            // transaction.
            DBResult statusResult = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // Every branch below overwrites this, so the range actually used always comes
                    // from the type argument.
                    string where = " 1=2 ";
                    string wherestar;
                    string whereend;
                    // For "业务日期" the bills are filtered by ETD between the two days, both bounds
                    // inclusive, compared as "yyyy-MM-dd" strings.
                    if (type == "业务日期")
                    {
                        wherestar = Convert.ToDateTime(bodyList.STARTTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                        whereend = Convert.ToDateTime(bodyList.ENDTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                        where = @" ETD>='" + wherestar + @"' AND ETD<='" + whereend + "'";
                    }
                    else if (type == "更改单建单日期")
                    {
                        wherestar = Convert.ToDateTime(bodyList.STARTTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                        // For "更改单建单日期" the end day is moved one day forward and compared with
                        // "<". This keeps every CREATETIME during the chosen end day, including
                        // those later than midnight, which an inclusive comparison with the bare
                        // date would drop.
                        whereend = Convert.ToDateTime(bodyList.ENDTIME.Replace("GMT+0800 (中国标准时间)", "")).AddDays(1).ToString("yyyy-MM-dd");
                        where = @" CREATETIME>='" + wherestar + @"' AND CREATETIME<'" + whereend + "'";
                    }
                    else
                    {
                        // Any other type, including "更改单", filters on ACCDATE by month. Both
                        // bounds are formatted as "yyyy-MM", so the start and end months are
                        // inclusive and the day part of the inputs is ignored.
                        wherestar = Convert.ToDateTime(bodyList.STARTTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM");
                        whereend = Convert.ToDateTime(bodyList.ENDTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM");
                        where = @" ACCDATE>='" + wherestar + @"' AND ACCDATE<='" + whereend + "'";
                    }
                    // Two statements share one filter. feetype=1 rows receive the first rate and
                    // feetype=2 rows receive the second, and only fees whose BSNO belongs to a
                    // bill of the matching OPTYPE in V_OP_BILL are touched. CURRENCY and the rate
                    // are bound as parameters, while the date range is spliced into the text.
                    DbCommand UpdateRSqlStringCommand = database.GetSqlStringCommand("update ch_fee set EXCHANGERATE=@EXCHANGERATE where CURRENCY=@CURRENCY and feetype=1 and BSNO IN (SELECT BSNO FROM V_OP_BILL WHERE OPTYPE='普通货' and " + where + ")");
                    DbCommand UpdateCSqlStringCommand = database.GetSqlStringCommand("update ch_fee set EXCHANGERATE=@EXCHANGERATE where CURRENCY=@CURRENCY and feetype=2 and BSNO IN (SELECT BSNO FROM V_OP_BILL WHERE OPTYPE='普通货' and " + where + ")");
                    // "更改单" and "更改单建单日期" swap in the same statements restricted to OPTYPE '更改单'.
                    // Every other type keeps the '普通货' versions built above.
                    if (type == "更改单")
                    {
                        UpdateRSqlStringCommand = database.GetSqlStringCommand("update ch_fee set EXCHANGERATE=@EXCHANGERATE where CURRENCY=@CURRENCY and feetype=1 and BSNO IN (SELECT BSNO FROM V_OP_BILL WHERE OPTYPE='更改单' and " + where + ")");
                        UpdateCSqlStringCommand = database.GetSqlStringCommand("update ch_fee set EXCHANGERATE=@EXCHANGERATE where CURRENCY=@CURRENCY and feetype=2 and BSNO IN (SELECT BSNO FROM V_OP_BILL WHERE OPTYPE='更改单' and " + where + ")");
                    }
                    else if (type == "更改单建单日期")
                    {
                        UpdateRSqlStringCommand = database.GetSqlStringCommand("update ch_fee set EXCHANGERATE=@EXCHANGERATE where CURRENCY=@CURRENCY and feetype=1 and BSNO IN (SELECT BSNO FROM V_OP_BILL WHERE OPTYPE='更改单' and " + where + ")");
                        UpdateCSqlStringCommand = database.GetSqlStringCommand("update ch_fee set EXCHANGERATE=@EXCHANGERATE where CURRENCY=@CURRENCY and feetype=2 and BSNO IN (SELECT BSNO FROM V_OP_BILL WHERE OPTYPE='更改单' and " + where + ")");
                    }
                    DbCommand InsertSqlStringCommand = database.GetSqlStringCommand(@"insert into sys_log (GID,NAME,LOGTYPE,LOGTIME,LOGCONTENT,CREATEUSER) 
                                   values (@GID,@NAME,@LOGTYPE,@LOGTIME,@LOGCONTENT,@CREATEUSER) ");

                    // Clearing is required only for consistency with the other methods; these
                    // commands are fresh and run once.
                    UpdateRSqlStringCommand.Parameters.Clear();
                    database.AddInParameter(UpdateRSqlStringCommand, "@CURRENCY", System.Data.DbType.String, bodyList.CURRENCY);
                    // Receivable fees (feetype=1) get VALUE. A null STARTTIME or ENDTIME would
                    // already have thrown above and rolled back before any update ran.
                    database.AddInParameter(UpdateRSqlStringCommand, "@EXCHANGERATE", System.Data.DbType.String, bodyList.VALUE);
                    database.ExecuteNonQuery(UpdateRSqlStringCommand, dbTransaction);

                    UpdateCSqlStringCommand.Parameters.Clear();
                    database.AddInParameter(UpdateCSqlStringCommand, "@CURRENCY", System.Data.DbType.String, bodyList.CURRENCY);
                    // Payable fees (feetype=2) get CRVALUE, so the two sides can carry different
                    // rates for the same currency and range.
                    database.AddInParameter(UpdateCSqlStringCommand, "@EXCHANGERATE", System.Data.DbType.String, bodyList.CRVALUE);
                    database.ExecuteNonQuery(UpdateCSqlStringCommand, dbTransaction);

                    // The log row is written in the same transaction, so it exists only if both
                    // updates commit.
                    InsertSqlStringCommand.Parameters.Clear();
                    database.AddInParameter(InsertSqlStringCommand, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                    database.AddInParameter(InsertSqlStringCommand, "@NAME", System.Data.DbType.String, "同步本期汇率");
                    database.AddInParameter(InsertSqlStringCommand, "@LOGTYPE", System.Data.DbType.String, "UPDATE 更新操作");
                    database.AddInParameter(InsertSqlStringCommand, "@LOGTIME", System.Data.DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // The log text records the type, the exact filter text and both rates. A null
                    // VALUE or CRVALUE throws on ToString here, which rolls back the two updates
                    // already executed.
                    database.AddInParameter(InsertSqlStringCommand, "@LOGCONTENT", System.Data.DbType.String, "按照" + type + "更新费用汇率,更新条件:" + where + ";应收汇率更新为:" + bodyList.VALUE.ToString() + ";应付汇率更新为：" + bodyList.CRVALUE.ToString());
                    database.AddInParameter(InsertSqlStringCommand, "@CREATEUSER", System.Data.DbType.String, userid);
                    // 插入数据
                    database.ExecuteNonQuery(InsertSqlStringCommand, dbTransaction);

                    // Both fee updates and the log entry become visible together at this commit.
                    dbTransaction.Commit();

                }
                catch (Exception e)
                {
                    // Rolling back here undoes both ch_fee updates and the log insert, so a failed
                    // run leaves fee rates unchanged.
                    dbTransaction.Rollback();
                    statusResult.Success = false;
                    statusResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return statusResult;
                }
            }

            statusResult.Success = true;
            statusResult.Message = "保存成功" + statusResult.Message;

            return statusResult;
        }
        #endregion
        #endregion

        #region Inv统一修改

        /// <summary>
        /// Same query shape as GetDataList but against currency_exchange_inv, which has no CRVALUE
        /// column, so only one rate per period is selected.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> GetDataInvList(string strCondition, string companyid, String sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,CURRENCYID,VALUE,[TYPE],[STARTTIME],[ENDTIME],[CREATEUSER]");
            strSql.Append(",[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[COMPANYID]");
            strSql.Append(",(select ShowName from [user] where GID=currency_exchange_inv.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select CODENAME from [code_currency] where GID=currency_exchange_inv.CURRENCYID) as CURRENCY");
            // Same quote doubling and null handling of companyid as in GetDataList, here on the
            // currency_exchange_inv literal.
            strSql.Append(" from currency_exchange_inv where COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                strSql.Append(" order by CURRENCYID,STARTTIME");
            }
            // Must go through SetInvData rather than SetData, because SetData reads a CRVALUE
            // column that this SELECT does not return.
            return SetInvData(strSql);
        }

        /// <summary>
        /// get单票
        /// </summary>
        /// <param name="condition">where条件</param>
        /// <param name="companyid">companyid</param>
        /// <returns></returns>
        public static CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange GetInvData(string condition, string companyid)
        {
            // Like GetData, never returns null: no match yields an empty CurrencyExchange, and
            // several matches yield only the first in sort order.
            CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange detdata = null;
            List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> datalist = GetDataInvList(condition, companyid);
            if (datalist.Count > 0) detdata = datalist[0];
            if (detdata == null)
            {
                detdata = new CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange();
            }
            return detdata;
        }

        /// <summary>
        /// 数据提取SQL
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> SetInvData(StringBuilder strSql)
        {
            // The same mapping as SetData except that CRVALUE is never read, so it keeps the
            // model's default for every row.
            List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> ExchangeList = new List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange cdOper = new CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange();
                    cdOper.GID = Convert.ToString(reader["GID"]);
                    cdOper.CURRENCYID = Convert.ToString(reader["CURRENCYID"]);
                    cdOper.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    if (reader["VALUE"] != DBNull.Value) cdOper.VALUE = Convert.ToString(reader["VALUE"]);
                    // TYPE is unguarded and comes back as "" when NULL.
                    cdOper.TYPE = Convert.ToString(reader["TYPE"]);
                    if (reader["STARTTIME"] != DBNull.Value) cdOper.STARTTIME = Convert.ToDateTime(reader["STARTTIME"]).ToString("yyyy-MM-dd");
                    if (reader["ENDTIME"] != DBNull.Value) cdOper.ENDTIME = Convert.ToDateTime(reader["ENDTIME"]).ToString("yyyy-MM-dd");
                    cdOper.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    cdOper.CREATEUSERREF = Convert.ToString(reader["CREATEUSERREF"]);
                    if (reader["CREATETIME"] != DBNull.Value) cdOper.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    cdOper.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    ExchangeList.Add(cdOper);
                }
                reader.Close();
            }
            return ExchangeList;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="headdata"></param>
        /// <returns></returns>
        public static DBResult DeleteInv(CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange headdata)
        {
            // Deletes one currency_exchange_inv row identified only by headdata.GID.
            DBResult statusResult = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();

            using (DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {

                    // The delete is keyed only by GID, with no company check. A GID that matches
                    // nothing deletes zero rows and still reports success.
                    DbCommand MDbCommand = database.GetSqlStringCommand("delete from currency_exchange_inv where GID=@GID ");
                    MDbCommand.Parameters.Clear();
                    database.AddInParameter(MDbCommand, "@GID", System.Data.DbType.String, headdata.GID);
                    database.ExecuteNonQuery(MDbCommand, dbTransaction);

                    // The transaction wraps a single statement, so committing here has the same
                    // effect as auto-commit, but it keeps the error handling identical to the save
                    // methods.
                    dbTransaction.Commit();

                }
                catch (Exception e)
                {
                    // A failed delete returns Success false with a fixed message, and the
                    // exception itself is not passed on.
                    dbTransaction.Rollback();
                    statusResult.Success = false;
                    statusResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return statusResult;
                }
            }

            statusResult.Success = true;
            statusResult.Message = "删除成功" + statusResult.Message;

            return statusResult;
        }

        /// <summary>
        /// 保存明细
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SaveInvDetail(List<CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange> bodyList, String companyid, String userid)
        {
            //statusResult=true表示保存成功
            DBResult statusResult = new DBResult();
            // Mirrors SaveDetail for currency_exchange_inv. It follows the same all-or-nothing
            // transaction, the same in-place date normalisation and the same "*"/"" new-row rule,
            // but writes no CRVALUE.
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // Both statements leave out CRVALUE, so any CRVALUE set on the incoming
                    // objects is ignored.
                    DbCommand InsertCommand = database.GetSqlStringCommand(@"insert into currency_exchange_inv (GID,CURRENCYID,VALUE,TYPE,STARTTIME,ENDTIME,COMPANYID,CREATEUSER,CREATETIME) 
                                   values (@GID,@CURRENCYID,@VALUE,@TYPE,@STARTTIME,@ENDTIME,@COMPANYID,@CREATEUSER,@CREATETIME) ");
                    DbCommand ModifyCommand = database.GetSqlStringCommand(@"update currency_exchange_inv set CURRENCYID=@CURRENCYID,VALUE=@VALUE,TYPE=@TYPE,STARTTIME=@STARTTIME,ENDTIME=@ENDTIME,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=@MODIFIEDTIME where GID=@GID  ");
                    if (bodyList != null)
                    {
                        foreach (CalbeRo.MvcShipping.Models.CurrencyExchange.CurrencyExchange oCdOper in bodyList)
                        {
                            // As in SaveDetail, "" becomes null and a null date throws and rolls
                            // back the batch. Afterwards the caller's objects hold the reformatted
                            // dates.
                            if (oCdOper.STARTTIME == "") oCdOper.STARTTIME = null;
                            else
                            {
                                oCdOper.STARTTIME = Convert.ToDateTime(oCdOper.STARTTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            if (oCdOper.ENDTIME == "") oCdOper.ENDTIME = null; else
                            {
                                oCdOper.ENDTIME = Convert.ToDateTime(oCdOper.ENDTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            // New rows get a generated Guid and the given companyid. Existing rows
                            // are matched by GID alone and keep their original company and
                            // creator.
                            if (oCdOper.GID == "*" || oCdOper.GID == "")
                            {
                                InsertCommand.Parameters.Clear();
                                database.AddInParameter(InsertCommand, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(InsertCommand, "@CURRENCYID", System.Data.DbType.String, oCdOper.CURRENCYID);
                                database.AddInParameter(InsertCommand, "@VALUE", System.Data.DbType.String, oCdOper.VALUE);
                                database.AddInParameter(InsertCommand, "@TYPE", System.Data.DbType.String, oCdOper.TYPE);
                                database.AddInParameter(InsertCommand, "@STARTTIME", System.Data.DbType.String, oCdOper.STARTTIME);
                                database.AddInParameter(InsertCommand, "@ENDTIME", System.Data.DbType.String, oCdOper.ENDTIME);
                                database.AddInParameter(InsertCommand, "@CREATETIME", System.Data.DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(InsertCommand, "@CREATEUSER", System.Data.DbType.String, userid);
                                database.AddInParameter(InsertCommand, "@COMPANYID", System.Data.DbType.String, companyid);
                                // 插入数据
                                database.ExecuteNonQuery(InsertCommand, dbTransaction);
                            }
                            else
                            {
                                ModifyCommand.Parameters.Clear();
                                database.AddInParameter(ModifyCommand, "@CURRENCYID", System.Data.DbType.String, oCdOper.CURRENCYID);
                                database.AddInParameter(ModifyCommand, "@VALUE", System.Data.DbType.String, oCdOper.VALUE);
                                database.AddInParameter(ModifyCommand, "@TYPE", System.Data.DbType.String, oCdOper.TYPE);
                                database.AddInParameter(ModifyCommand, "@STARTTIME", System.Data.DbType.String, oCdOper.STARTTIME);
                                database.AddInParameter(ModifyCommand, "@ENDTIME", System.Data.DbType.String, oCdOper.ENDTIME);
                                database.AddInParameter(ModifyCommand, "@MODIFIEDTIME", System.Data.DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(ModifyCommand, "@MODIFIEDUSER", System.Data.DbType.String, userid);
                                database.AddInParameter(ModifyCommand, "@GID", System.Data.DbType.String, oCdOper.GID);
                                database.ExecuteNonQuery(ModifyCommand, dbTransaction);
                            }

                        }


                    }
                    // Nothing is stored until every row in the list has been written without an
                    // exception.
                    dbTransaction.Commit();
                }
                catch (Exception e)
                {
                    // Any failure discards all rows saved so far in this call and returns the
                    // generic save-error message.
                    dbTransaction.Rollback();
                    statusResult.Success = false;
                    statusResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return statusResult;
                }
            }

            statusResult.Success = true;
            statusResult.Message = "保存成功" + statusResult.Message;

            return statusResult;
        }

        #endregion
    }
}
