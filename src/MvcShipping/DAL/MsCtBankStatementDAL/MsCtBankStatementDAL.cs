/*
 * Reads, imports, deletes and rebalances bank statement rows in ct_bank_statement. Every query is
 * scoped to the STARTGID returned by GetCtSTARTGID. The three list readers build one SELECT with
 * the same joined name columns and hand it to SetData, which maps each row to MsCtBankStatement.
 * Balances are derived rather than entered: onBLC seeds from the last earlier statement row or
 * from ct_initial_balance, then rewrites BLC and DC from a given day on, and Delete calls it for
 * the rows it touches. onINITIAL rolls rows flagged ISINITIAL into the ct_initial_balance totals,
 * and each write runs in its own connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCtBankStatement;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.EntityDA;
using System.Data.Common;
using System.Web;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsCtBankStatementDAL
{
    /// <summary>
    /// Every member is static and opens its own connection, so calls share nothing but the database
    /// rows.
    /// </summary>
    public class MsCtBankStatementDAL
    {
        /// <summary>
        /// Lists non-opening rows (ISINITIAL=0) of the current STARTGID. strCondition is appended
        /// verbatim after AND, so it must be a complete SQL predicate over ct_bank_statement
        /// columns.
        /// </summary>
        public static List<MsCtBankStatement> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            StringBuilder strSql = new StringBuilder();
            // The subqueries add display columns that SetData reads by name: user show names,
            // account name and settle mode name. ISCHECKING is '' when CHECKINGGID is empty, '*'
            // when it starts with auto and '**' otherwise. ISIMPORTNAME is '是' for imported rows.
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and ISINITIAL=0 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // When the sort helper yields nothing, rows fall back to date, then item number.
            string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                // ITEMNO goes through convert(decimal(10)) so the order is numeric: item 10
                // follows item 9.
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Unlike GetDataList, this does not filter ISINITIAL, so opening rows can be returned.
        /// There is no ORDER BY, so when several rows match, the first one the server returns wins.
        /// </summary>
        public static MsCtBankStatement GetData(string condition, string companyid)
        {
            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='"+ strSTARTGID + "'");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCtBankStatement> list = SetData(strSql);
            // Never returns null. When nothing matches, the result is a new, empty
            // MsCtBankStatement, so callers test a field such as GID to see whether anything was
            // found.
            if (list.Count > 0)
                return list[0];
            else
                return new MsCtBankStatement();

        }
        /// <summary>
        /// Runs the query once and maps every row. Any query passed here must select all the
        /// columns read below, including the computed name columns, because each is read by name.
        /// </summary>
        private static List<MsCtBankStatement> SetData(StringBuilder strSql)
        {
            List<MsCtBankStatement> list = new List<MsCtBankStatement>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws partway through; in
            // that case no list is returned.
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsCtBankStatement info = new MsCtBankStatement();
                    info.GID = rdr["GID"] == null ? "" : Convert.ToString(rdr["GID"]);
                    info.ACCGID = rdr["ACCGID"] == null ? "" : Convert.ToString(rdr["ACCGID"]);
                    info.FCYNO = rdr["FCYNO"] == null ? "" : Convert.ToString(rdr["FCYNO"]);
                    // A date is copied only when its text is non-empty and contains neither 0001
                    // nor 1900; otherwise the property keeps its default value. The same test
                    // guards CREATETIME and MODIFIEDTIME.
                    if (rdr["VOUDATE"] != null && rdr["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && rdr["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && rdr["VOUDATE"].ToString().Trim() != "")
                    {
                        info.VOUDATE = Convert.ToDateTime(rdr["VOUDATE"]);
                    }
                    info.ITEMNO = rdr["ITEMNO"] == null ? 0 : Convert.ToInt32(rdr["ITEMNO"]);
                    info.ACCDATE = rdr["ACCDATE"] == null ? "" : Convert.ToString(rdr["ACCDATE"]);
                    info.SETTLETYPE = rdr["SETTLETYPE"] == null ? 0 : Convert.ToInt32(rdr["SETTLETYPE"]);
                    info.BILLNO = rdr["BILLNO"] == null ? "" : Convert.ToString(rdr["BILLNO"]);
                    info.DC = rdr["DC"] == null ? "" : Convert.ToString(rdr["DC"]);
                    info.DR = rdr["DR"] == null ? 0 : Convert.ToDecimal(rdr["DR"]);
                    info.CR = rdr["CR"] == null ? 0 : Convert.ToDecimal(rdr["CR"]);
                    info.FCYEXRATE = rdr["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(rdr["FCYEXRATE"]);
                    info.BLC = rdr["BLC"] == null ? 0 : Convert.ToDecimal(rdr["BLC"]);
                    info.EXPLAN = rdr["EXPLAN"] == null ? "" : Convert.ToString(rdr["EXPLAN"]);
                    info.ENTERED = rdr["ENTERED"] == null ? "" : Convert.ToString(rdr["ENTERED"]);
                    info.ISINITIAL = rdr["ISINITIAL"] == null ? false : Convert.ToBoolean(rdr["ISINITIAL"]);
                    info.ISIMPORT = rdr["ISIMPORT"] == null ? false : Convert.ToBoolean(rdr["ISIMPORT"]);
                    info.CHECKINGGID = rdr["CHECKINGGID"] == null ? "" : Convert.ToString(rdr["CHECKINGGID"]);
                    info.STARTGID = rdr["STARTGID"] == null ? "" : Convert.ToString(rdr["STARTGID"]);
                    info.CORPID = rdr["CORPID"] == null ? "" : Convert.ToString(rdr["CORPID"]);
                    info.CREATEUSER = rdr["CREATEUSER"] == null ? "" : Convert.ToString(rdr["CREATEUSER"]);
                    if (rdr["CREATETIME"] != null && rdr["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && rdr["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && rdr["CREATETIME"].ToString().Trim() != "")
                    {
                        info.CREATETIME = Convert.ToDateTime(rdr["CREATETIME"]);
                    }
                    info.MODIFIEDUSER = rdr["MODIFIEDUSER"] == null ? "" : Convert.ToString(rdr["MODIFIEDUSER"]);
                    if (rdr["MODIFIEDTIME"] != null && rdr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && rdr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && rdr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        info.MODIFIEDTIME = Convert.ToDateTime(rdr["MODIFIEDTIME"]);
                    }
                    info.SETTLETYPENAME = rdr["SETTLETYPENAME"] == null ? "" : Convert.ToString(rdr["SETTLETYPENAME"]);
                    info.CREATEUSERNAME = rdr["CREATEUSERNAME"] == null ? "" : Convert.ToString(rdr["CREATEUSERNAME"]);
                    info.MODIFIEDUSERNAME = rdr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(rdr["MODIFIEDUSERNAME"]);
                    info.ACCNAME = rdr["ACCNAME"] == null ? "" : Convert.ToString(rdr["ACCNAME"]);
                    info.ISCHECKING = rdr["ISCHECKING"] == null ? "" : Convert.ToString(rdr["ISCHECKING"]);
                    info.ISIMPORTNAME = rdr["ISIMPORTNAME"] == null ? "" : Convert.ToString(rdr["ISIMPORTNAME"]);
                    list.Add(info);
                }
                rdr.Close();
            }
            return list;
        }
        /// <summary>
        /// Lists rows still open for matching, meaning CHECKINGGID is empty or null. When a
        /// carry-over day exists for this STARTGID, only rows dated after it are included.
        /// ISINITIAL is not filtered here.
        /// </summary>
        public static List<MsCtBankStatement> GetDetailList(string strCondition, string userid, string usercode, string companyid)
        {
            T_ALL_DA da = new T_ALL_DA();

            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            // Ordering by ACCDAY desc with top 1 picks the latest carry-over day.
            string sql = "select top 1 ACCDAY from ct_carry_over where STARTGID='" + strSTARTGID.Trim() + "' order by STARTGID,ACCDAY desc";
            string ACCDAY = da.GetStrSQL("ACCDAY", sql);
            // When the lookup gives an empty string, the extra filter stays empty and every
            // unmatched row is listed.
            if (ACCDAY != "")
            {
                // Reformatting drops any time part, so the filter compares VOUDATE with midnight
                // at the start of the carry-over day.
                ACCDAY = System.DateTime.Parse(ACCDAY).ToString("yyyy-MM-dd");
                ACCDAY = " and VOUDATE>'" + ACCDAY + "'";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and (CHECKINGGID='' or CHECKINGGID is null)" + ACCDAY);
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            return SetData(strSql);
        }

        /// <summary>
        /// 余额计算
        /// </summary>
        public static void onBLC(MsCtBankStatement headRow, string companyid, string userid)
        {
            // Recomputes running balances for one account (ACCGID) and currency (FCYNO) from
            // headRow's day onward. It first builds an opening seed row. One UPDATE then sets
            // signed BLC totals, and a second UPDATE turns the rows of that exact day into a DC
            // side plus a non-negative BLC. Only VOUDATE, ACCGID and FCYNO of headRow are used.
            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            DateTime dtVOUDATE = headRow.VOUDATE;
            string yyyy = dtVOUDATE.Year.ToString();
            string mm = dtVOUDATE.Month.ToString();
            string dd = dtVOUDATE.Day.ToString();
            // Month and day are zero-padded so the yyyy-mm-dd text matches
            // convert(varchar,VOUDATE,23). The filters below compare these as strings, which
            // orders correctly only at fixed width. Example: month 3 and day 7 become 03 and 07.
            if (mm.Length == 1)
            {
                mm = "0" + mm;
            }
            if (dd.Length == 1)
            {
                dd = "0" + dd;
            }

            T_ALL_DA da = new T_ALL_DA(); ;
            // The account's DC decides the sign convention of both updates below.
            string sqlDC = "select DC from cw_accitems_gl with(nolock) where GID='" + headRow.ACCGID.ToString() + "'";
            string DC = da.GetStrSQL("DC", sqlDC);

            // The seed is the latest non-opening row dated strictly before the day. Its BLC is
            // moved onto DR when its DC is '借' and onto CR when it is '贷'. VOUDATE2 carries the
            // target day and ACCDATE its year-month.
            string sql = @"select top 1 GID,ACCGID,FCYNO,VOUDATE,'" + yyyy + "-" + mm + "-" + dd + @"' as VOUDATE2,ITEMNO,'" + yyyy + "-" + mm + @"' as ACCDATE,SETTLETYPE,BILLNO,DC,DR=(case when DC='借' then BLC else 0 end),CR=(case when DC='贷' then BLC else 0 end),FCYEXRATE,BLC,EXPLAN,ENTERED,ISINITIAL,ISIMPORT,CHECKINGGID,STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME from ct_bank_statement with(nolock) where STARTGID='" + strSTARTGID + @"' and convert(varchar,VOUDATE,23)<'" + yyyy + "-" + mm + "-" + dd + @"' and ACCGID='" + headRow.ACCGID.ToString() + @"' and FCYNO='" + headRow.FCYNO.ToString() + @"' and ISINITIAL=0 order by VOUDATE desc";
            DataSet ds = da.GetAllSQL(sql);
            // With no earlier row, the seed comes from ct_initial_balance instead. A negative
            // QTYYEARBLC_B gives DC '借' and a DR equal to its magnitude, a positive one gives CR,
            // and zero gives '贷' with both amounts 0. Example: QTYYEARBLC_B of -200 seeds DR 200,
            // CR 0.
            if (ds == null)
            {
                sql = "select top 1 GID,ACCGID,CURRENCY as FCYNO,VOUDATE,'" + yyyy + "-" + mm + "-" + dd + "' as VOUDATE2,0 as ITEMNO," +
                    "'" + yyyy + "-" + mm + "' as ACCDATE,'' as SETTLETYPE,'' as BILLNO," +
                    "DC=(case when QTYYEARBLC_B<0 then '借' else '贷' end),DR=isnull((case when QTYYEARBLC_B<0 then -QTYYEARBLC_B else 0 end),0),CR=isnull((case when QTYYEARBLC_B>0 then QTYYEARBLC_B else 0 end),0)" +
                    ",1 as FCYEXRATE,BLC=0,'' as EXPLAN,'' as ENTERED,0 as ISINITIAL,0 as ISIMPORT,'' as CHECKINGGID," +
                    "STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME from ct_initial_balance WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and ACCGID='" + headRow.ACCGID.ToString() + "' and CURRENCY='" + headRow.FCYNO.ToString() + "'";
                ds = da.GetAllSQL(sql);
            }
            else
            {
                // An empty result from the first query takes the same fallback as a null one.
                if (ds.Tables[0].Rows.Count < 1)
                {
                    sql = "select top 1 GID,ACCGID,CURRENCY as FCYNO,VOUDATE,'" + yyyy + "-" + mm + "-" + dd + "' as VOUDATE2,0 as ITEMNO," +
                        "'" + yyyy + "-" + mm + "' as ACCDATE,'' as SETTLETYPE,'' as BILLNO," +
                        "DC=(case when QTYYEARBLC_B<0 then '借' else '贷' end),DR=isnull((case when QTYYEARBLC_B<0 then -QTYYEARBLC_B else 0 end),0),CR=isnull((case when QTYYEARBLC_B>0 then QTYYEARBLC_B else 0 end),0)" +
                        ",1 as FCYEXRATE,BLC=0,'' as EXPLAN,'' as ENTERED,0 as ISINITIAL,0 as ISIMPORT,'' as CHECKINGGID," +
                        "STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME from ct_initial_balance WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and ACCGID='" + headRow.ACCGID.ToString() + "' and CURRENCY='" + headRow.FCYNO.ToString() + "'";
                    ds = da.GetAllSQL(sql);
                }
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // For every non-opening row on or after the day, BLC becomes a cumulative sum
                    // over the seed plus all rows from that day on whose ITEMNO and VOUDATE are
                    // both no greater than the target row's. For an account whose DC is '借' the
                    // sum is CR minus DR; otherwise it is DR minus CR. Currencies other than RMB
                    // get 0. Example for a '借' account, seed CR 500 included: item 1 DR 100 gives
                    // 400, then item 2 CR 30 gives 430.
                    sql = @"update [ct_bank_statement] set BLC=(select (case when '" + headRow.FCYNO.ToString() + "'='RMB' then (case when '" + DC + @"'='借' then (isnull(sum(CR),0)-isnull(sum(DR),0)) else (isnull(sum(DR),0)-isnull(sum(CR),0)) end) else 0 end) FROM (select top 1 GID,'" + headRow.ACCGID.ToString() + @"' as ACCGID,'" + headRow.FCYNO.ToString() + @"' as CURRENCY,'" + ds.Tables[0].Rows[0]["VOUDATE2"].ToString() + @"' as VOUDATE,0 as ITEMNO,'" + ds.Tables[0].Rows[0]["ACCDATE"].ToString() + @"' as ACCDATE,'' as SETTLETYPE,'' as BILLNO,DC='" + ds.Tables[0].Rows[0]["DC"].ToString() + "',DR=" + ds.Tables[0].Rows[0]["DR"].ToString() + ",CR=" + ds.Tables[0].Rows[0]["CR"].ToString() + @",1 as FCYEXRATE,BLC=0,'' as EXPLAN,'' as ENTERED,0 as ISINITIAL,0 as ISIMPORT,'' as CHECKINGGID,STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME  from ct_initial_balance WITH(NOLOCK)  union select GID,ACCGID,FCYNO,VOUDATE,ITEMNO,ACCDATE,SETTLETYPE,BILLNO,DC,DR,CR,FCYEXRATE,BLC,EXPLAN,ENTERED,ISINITIAL,ISIMPORT,CHECKINGGID,STARTGID,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME from ct_bank_statement WITH(NOLOCK) where STARTGID='"+ strSTARTGID + @"' and convert(varchar,VOUDATE,23)>='" + yyyy + "-" + mm + "-" + dd + @"' and ACCGID='" + headRow.ACCGID.ToString() + @"' and FCYNO='" + headRow.FCYNO.ToString() + @"') as a where STARTGID='" + strSTARTGID + @"' and ACCGID='" + headRow.ACCGID.ToString() + @"' and FCYNO='" + headRow.FCYNO.ToString() + @"' and a.ITEMNO<=ct_bank_statement.ITEMNO and a.VOUDATE<=ct_bank_statement.VOUDATE) where STARTGID='" + strSTARTGID + @"' and convert(varchar,VOUDATE,23)>='" + yyyy + "-" + mm + "-" + dd + @"' and ACCGID='" + headRow.ACCGID.ToString() + @"' and FCYNO='" + headRow.FCYNO.ToString() + @"' and ISINITIAL=0";
                    DbCommand Command = db.GetSqlStringCommand(sql);
                    // Runs inside trans. On any exception the update is rolled back and control
                    // continues to the second pass.
                    db.ExecuteNonQuery(Command, trans);
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                }
                finally
                {
                }
            }
            // The second pass runs after the first has committed because it reads the BLC values
            // just written. Only rows dated exactly on the day change. For a '借' account, a BLC of
            // 0 or more gets DC '贷' and a negative one gets '借'; other accounts get the reverse,
            // and BLC becomes its absolute value. Example: BLC -50 on a '借' account becomes DC
            // '借', BLC 50.
            db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    sql = @"update [ct_bank_statement] set DC=(select (case when '" + DC + @"'='借' then (case when BLC>=0 then '贷' else '借' end) else (case when BLC>=0 then '借' else '贷' end) end) as DC FROM ct_bank_statement as a where a.GID=ct_bank_statement.GID),BLC=(select (case when BLC>=0 then BLC else -BLC end) as BLC FROM ct_bank_statement as b where b.GID=ct_bank_statement.GID) where STARTGID='" + strSTARTGID + @"' and convert(varchar,VOUDATE,23)='" + yyyy + "-" + mm + "-" + dd + @"' and ACCGID='" + headRow.ACCGID.ToString() + @"' and FCYNO='" + headRow.FCYNO.ToString() + @"' and ISINITIAL=0";
                    DbCommand Command = db.GetSqlStringCommand(sql);
                    db.ExecuteNonQuery(Command, trans);
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// 更新期初调节数和期初对账单余额
        /// </summary>
        public static void onINITIAL(MsCtBankStatement headRow, string companyid, string userid)
        {
            // Rolls the opening rows (ISINITIAL=1) of headRow's account and currency into
            // ct_initial_balance. Both updates share one transaction, and the second must follow
            // the first because it reads the totals just written.
            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            T_ALL_DA da = new T_ALL_DA();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The CR and DR sums of the opening rows go to QTYYEARCR_D and QTYYEARDR_D.
                    // isnull turns an empty set into 0, so the totals reset to 0 rather than
                    // becoming null.
                    string sql = "update [ct_initial_balance] set QTYYEARCR_D=(select isnull(sum(CR),0) as CR from ct_bank_statement where ISINITIAL=1 and STARTGID='" + strSTARTGID + "' and ACCGID='" + headRow.ACCGID.ToString().Trim() + "' and FCYNO='" + headRow.FCYNO.ToString().Trim() + "'),QTYYEARDR_D=(select isnull(sum(DR),0) as DR from ct_bank_statement where ISINITIAL=1 and STARTGID='" + strSTARTGID + "' and ACCGID='" + headRow.ACCGID.ToString().Trim() + "' and FCYNO='" + headRow.FCYNO.ToString().Trim() + "') where STARTGID='" + strSTARTGID + "' and ACCGID='" + headRow.ACCGID.ToString().Trim() + "' and CURRENCY='" + headRow.FCYNO.ToString().Trim() + "'";
                    DbCommand Command = db.GetSqlStringCommand(sql);
                    db.ExecuteNonQuery(Command, trans);

                    // The adjusted balance is the base plus credits minus debits. Example:
                    // QTYYEARBLC_D 1000 with opening CR 200 and DR 50 gives 1150. If any operand
                    // is null the sum is null, and isnull stores 0.
                    sql = "update [ct_initial_balance] set QTYYEARBLC_DH=isnull((QTYYEARBLC_D+QTYYEARCR_D-QTYYEARDR_D),0) where STARTGID='" + strSTARTGID + "' and ACCGID='" + headRow.ACCGID.ToString().Trim() + "' and CURRENCY='" + headRow.FCYNO.ToString().Trim() + "'";
                    Command = db.GetSqlStringCommand(sql);
                    db.ExecuteNonQuery(Command, trans);
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static DBResult Delete(string gids, string companyid, string userid)
        {
            // gids is a comma-separated list. Empty entries are dropped and each GID is handled on
            // its own, so a refusal or failed delete for one does not stop the rest.
            T_ALL_DA da = new T_ALL_DA();

            string strSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            DBResult result = new DBResult();
            string Message = "";
            string[] gid = gids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < gid.Length; i++)
            {
                // Single quotes are doubled so each GID stays a single SQL string literal.
                string strCondition = " and GID in ('" + gid[i].ToString().Replace("'", "''") + "')";
                string sql = "select count(*) as inum from ct_bank_statement where 1=1 and (CHECKINGGID<>'' and CHECKINGGID is not null)" + strCondition;
                int inum = int.Parse(da.GetStrSQL("inum", sql));
                // Matched rows (non-empty CHECKINGGID) are never deleted. Message is assigned
                // rather than appended, so the refusal text appears once however many GIDs were
                // skipped.
                if (inum > 0)
                {
                    Message = "已经对账的数据，不允许操作!";
                    continue;
                }
                Database db = DatabaseFactory.CreateDatabase();

                //表头的删除
                using (DbConnection conn = db.CreateConnection())
                {
                    conn.Open();
                    DbTransaction trans = conn.BeginTransaction();
                    DbCommand Command;
                    try
                    {
                        //删除表头
                        Command = db.GetSqlStringCommand("delete from ct_bank_statement where 1=1" + strCondition);
                        // The delete commits on its own before any rebalancing starts.
                        db.ExecuteNonQuery(Command, trans);
                        trans.Commit();
                    }
                    catch (Exception e)
                    {
                        // A failed delete is rolled back and the GID is skipped, so no balance
                        // update runs for it.
                        trans.Rollback();
                        continue;
                    }
                    finally
                    {
                    }
                }

                // Rows still carrying this GID and not yet matched are re-read, and onBLC
                // rebalances their account and currency from their day onward.
                List<MsCtBankStatement> headInfoList = new List<MsCtBankStatement>();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and (CHECKINGGID='' or CHECKINGGID is null)" + strCondition);
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
                headInfoList = SetData(strSql);
                foreach (MsCtBankStatement Orderhead in headInfoList)
                {
                    //更新余额
                    onBLC(Orderhead, companyid, userid);
                }
            }
            // Success is always true; refusals show only through the appended message.
            result.Success = true;
            result.Message = "操作完成！" + Message;
            return result;
        }
        /// <summary>
        /// 删除表体
        /// </summary>
        public static void DeleteDetail(MsCtBankStatement headRow, string companyid, string userid)
        {
            // Deletes exactly one row by GID through a bound parameter, in its own transaction.
            // Unlike Delete, it neither checks CHECKINGGID nor recomputes balances, so running
            // totals stay as they were until onBLC runs.
            DBResult result = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // 删除一条数据
                    DbCommand Command = db.GetSqlStringCommand("delete from ct_bank_statement where GID=@GID");
                    db.AddInParameter(Command, "@GID", DbType.String, headRow.GID.ToString());
                    db.ExecuteNonQuery(Command, trans);
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                }
                finally
                {
                }
            }

        }


        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="table">Excel文件中的数据</param>
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        /// <returns>是否成功</returns>
        public static bool ImportExcelData(string strACCGID, string strFCYNO, DataSet dsCtBankDeploy, DataTable table, out int InsertCount, out int UpdateCount, out string UnKnowenTruckNo, out int iheadList, string userid, string companyid)
        {
            // Maps each sheet row through the column names held in the first row of
            // dsCtBankDeploy, under keys VOUDATE, VOUTIME, EXPLAN, DR, CR and BLC. Rows with a
            // blank date are skipped; the rest become new statement rows for the given account and
            // currency, flagged as imported. iheadList counts every dated row, and save failures
            // are collected in UnKnowenTruckNo. The return value is Success of the last save, or
            // of the initial DBResult when no save ran.
            DBResult result = new DBResult();

            if (table == null)
                throw new ArgumentNullException("table");
            InsertCount = 0;
            UpdateCount = 0;
            UnKnowenTruckNo = "";
            iheadList = 0;

            T_ALL_DA da = new T_ALL_DA();
            string sqlACCGID = "select DC from cw_accitems_gl With(NoLock) where GID='" + (strACCGID ?? "").Replace("'", "''") + "'";
            // The account's DC is read once and decides the DC side of every inserted row.
            string strDC = da.GetStrSQL("DC", sqlACCGID);

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {

                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (DataRow row in table.Rows)
                    {
                        string VOUDATE = row[dsCtBankDeploy.Tables[0].Rows[0]["VOUDATE"].ToString()].ToString().Trim();
                        if (VOUDATE != "")
                        {
                            string strVOUDATE = row[dsCtBankDeploy.Tables[0].Rows[0]["VOUDATE"].ToString()].ToString();
                            // An 8-character date is split 4-2-2 as yyyyMMdd, so ABCDEFGH becomes
                            // ABCD-EF-GH before conversion.
                            if (strVOUDATE.Trim().Length == 8)
                            {
                                strVOUDATE = strVOUDATE.Substring(0, 4) + "-" + strVOUDATE.Substring(4, 2) + "-" + strVOUDATE.Substring(6, 2);
                            }
                            DateTime dtVOUDATE = Convert.ToDateTime(strVOUDATE);
                            string yyyy = dtVOUDATE.Year.ToString(), mm = dtVOUDATE.Month.ToString(), dd = dtVOUDATE.Day.ToString();
                            if (mm.Length == 1)
                            {
                                mm = "0" + mm;
                            }
                            if (dd.Length == 1)
                            {
                                dd = "0" + dd;
                            }
                            // The time column is optional: when its mapped name is blank, VOUDATE
                            // keeps midnight. A 6-character time such as 093015 becomes 09:30:15
                            // before it is joined to the date.
                            if (dsCtBankDeploy.Tables[0].Rows[0]["VOUTIME"].ToString().Trim() != "")
                            {
                                string strVOUTIME = row[dsCtBankDeploy.Tables[0].Rows[0]["VOUTIME"].ToString()].ToString();
                                if (strVOUTIME.Trim().Length == 6)
                                {
                                    strVOUTIME = strVOUTIME.Substring(0, 2) + ":" + strVOUTIME.Substring(2, 2) + ":" + strVOUTIME.Substring(4, 2);
                                }
                                dtVOUDATE = Convert.ToDateTime(strVOUDATE + " " + strVOUTIME);
                            }

                            string EXPLAN = row[dsCtBankDeploy.Tables[0].Rows[0]["EXPLAN"].ToString()].ToString();

                            // A cell of "--" becomes 0, and an empty cell also gives 0. Any other
                            // text must convert to decimal; otherwise the loop stops in the catch.
                            decimal DR = row[dsCtBankDeploy.Tables[0].Rows[0]["DR"].ToString()].ToString().Replace("--", "0") == "" ? 0 : Convert.ToDecimal(row[dsCtBankDeploy.Tables[0].Rows[0]["DR"].ToString()].ToString().Replace("--", "0"));
                            decimal CR = row[dsCtBankDeploy.Tables[0].Rows[0]["CR"].ToString()].ToString().Replace("--", "0") == "" ? 0 : Convert.ToDecimal(row[dsCtBankDeploy.Tables[0].Rows[0]["CR"].ToString()].ToString().Replace("--", "0"));
                            decimal BLC = row[dsCtBankDeploy.Tables[0].Rows[0]["BLC"].ToString()].ToString().Replace("--", "0") == "" ? 0 : Convert.ToDecimal(row[dsCtBankDeploy.Tables[0].Rows[0]["BLC"].ToString()].ToString().Replace("--", "0"));

                            string strCtSTARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
                            string ACCDATE = yyyy + "-" + mm;
                            // Duplicate check within this STARTGID, regardless of account. An
                            // existing row with the same timestamp, text, DR, CR, BLC and
                            // year-month means the sheet row is not inserted.
                            string sqlBankStatement = "select top 1 GID from ct_bank_statement With(NoLock) where VOUDATE='" + dtVOUDATE + "' and EXPLAN='" + EXPLAN.Replace("'", "''") + "' and DR='" + DR + "' and CR='" + CR + "' and BLC='" + BLC + "' and STARTGID='" + strCtSTARTGID + "' and ACCDATE='" + ACCDATE + "'";
                            string ctCarryOverGID = da.GetStrSQL("GID", sqlBankStatement);
                            if (ctCarryOverGID == "")
                            {
                                MsCtBankStatement info = new MsCtBankStatement();
                                info.GID = Guid.NewGuid().ToString();
                                info.ACCGID = strACCGID;
                                info.FCYNO = strFCYNO;
                                info.VOUDATE = dtVOUDATE;
                                // The new ITEMNO is one more than the highest ITEMNO dated on the
                                // same day anywhere in the table, not only in this account; a day
                                // with no rows starts at 1. Example: items 1 to 3 on that day give
                                // 4.
                                string sqlItemNo = "select isnull((select top 1 isnull(ITEMNO,0) as iITEMNO from ct_bank_statement where convert(varchar,VOUDATE,23)='" + yyyy + "-" + mm + "-" + dd + "' order by VOUDATE desc,convert(decimal(10),ITEMNO) desc),0) as iITEMNO";
                                int iITEMNO = int.Parse(da.GetStrSQL("iITEMNO", sqlItemNo));
                                info.ITEMNO = iITEMNO + 1;
                                info.ACCDATE = ACCDATE;
                                info.SETTLETYPE = 0;
                                info.BILLNO = "";
                                // DC rule: with a non-zero DR, a '借' account gets '借' and any
                                // other gets '贷'. With DR 0, a '借' account gets '贷' and any other
                                // keeps the account's own DC. Example for a '借' account: DR 100
                                // gives '借', while CR 100 with DR 0 gives '贷'.
                                if (DR != 0)
                                {
                                    if (strDC == "借")
                                    {
                                        info.DC = strDC;
                                    }
                                    else
                                    {
                                        info.DC = "贷";
                                    }
                                }
                                else
                                {
                                    if (strDC == "借")
                                    {
                                        info.DC = "贷";
                                    }
                                    else
                                    {
                                        info.DC = strDC;
                                    }
                                }
                                info.DR = DR;
                                info.CR = CR;
                                info.FCYEXRATE = 1;
                                info.BLC = BLC;
                                info.EXPLAN = EXPLAN;
                                info.ENTERED = "";
                                info.ISINITIAL = false;
                                info.ISIMPORT = true;
                                info.CHECKINGGID = "";
                                info.STARTGID = strCtSTARTGID;
                                info.CORPID = companyid;
                                info.CREATEUSER = userid;
                                info.CREATETIME = DateTime.Now;
                                info.MODIFIEDUSER = userid;
                                info.MODIFIEDTIME = DateTime.Now;

                                // Saved as a new record through ModelObjectDB. A failed save adds
                                // its message to UnKnowenTruckNo but still counts toward
                                // InsertCount.
                                info.DbOperationType = DbOperationType.Add;
                                HcUtility.Core.ModelObjectDB modelObjectDB = new HcUtility.Core.ModelObjectDB();
                                result = modelObjectDB.Save(info, "");
                                if (!result.Success)
                                {
                                    UnKnowenTruckNo += result.Message;
                                }
                                InsertCount++;
                            }
                            else
                            {
                                // Duplicates are only counted; the existing row is not modified.
                                UpdateCount++;
                            }
                            iheadList++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, such as a date or amount that fails to convert, ends the
                    // loop. Rows already handled keep their counts.
                    trans.Rollback();
                }
                finally
                {
                }
            }
            return result.Success;
        }
    }
}
