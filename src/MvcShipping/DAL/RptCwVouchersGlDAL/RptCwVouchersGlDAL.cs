/*
 * Builds a per-user, per-company general-ledger summary in the cw_vouitems_gl_rpt_temp work table
 * and reads it back as RptCwVouchersGl rows. GetDataListSQL does the work: it clears the caller's
 * rows, inserts debit/credit sums per account from checked, undeleted voucher lines, walks each
 * parent code up the account tree adding ancestor rows, then adds a total row in a second
 * transaction, and returns a SELECT over the table. GetDataList and GetDataListStr call it and so
 * rebuild the table each time, while GetDataSumList only reads what an earlier build left. SetData
 * turns any of these SELECTs into objects; getlbTitle and GetData supply header text.
 */
namespace CalbeRo.MvcShipping.DAL.RptCwVouchersGlDAL
{
    using CalbeRo.Areas.CommMng.DAL;
    using CalbeRo.Areas.CommMng.Models;
    using CalbeRo.DataAccess;
    using CalbeRo.EntityDA;
    using CalbeRo.MvcShipping.Models.RptCwVouchersGl;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;

    public class RptCwVouchersGlDAL
    {
        /// <summary>
        /// Rebuilds the work table through GetDataListSQL, which runs and commits its inserts
        /// before returning the SELECT, then runs that SELECT with the requested order.
        /// </summary>
        public static List<RptCwVouchersGl> GetDataList(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid, string sort = null)
        {
            StringBuilder cmdText = new StringBuilder();
            string str = GetDataListSQL(strCondition, strCbZKM, VOUDATEbgn, userid, companyid);
            cmdText.Append(str);
            // An empty result from the sort helper falls back to ordering by account code, then
            // name.
            string sortString = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortString))
            {
                cmdText.Append(" order by " + sortString);
            }
            else
            {
                cmdText.Append(" order by ACCID,ACCNAME");
            }
            return SetData(cmdText);
        }

        /// <summary>
        /// Only reads the work table and does not rebuild it, so its figures reflect the last
        /// GetDataListSQL run for the same user and company. The sum covers rows whose PACCGID is
        /// one of the six codes; the total row written by GetDataListSQL has an empty PACCGID and
        /// is therefore not counted twice.
        /// </summary>
        public static List<RptCwVouchersGl> GetDataSumList(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid)
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("select '合计：' as [GID],'' as [ACCID],'' as [ACCNAME],'' as [ACCGID],'' as [PACCGID],isnull(sum(DR),0) as [DR],isnull(sum(CR),0) as [CR],'' as CREATEUSER, '' as CORPID from [cw_vouitems_gl_rpt_temp] where CREATEUSER='" + SqlQuote(userid) + "' and CORPID='" + SqlQuote(companyid) + "' and (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY')");
            return SetData(cmdText);
        }

        /// <summary>
        /// Runs any SELECT that yields the columns GID, ACCID, ACCNAME, DR and CR and maps each row
        /// to one object; other columns such as ACCGID and PACCGID are read by the query but not
        /// copied. The reader is disposed by the using block once all rows are read.
        /// </summary>
        private static List<RptCwVouchersGl> SetData(StringBuilder strSql)
        {
            List<RptCwVouchersGl> list = new List<RptCwVouchersGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    RptCwVouchersGl item = new RptCwVouchersGl {
                        GID = (reader["GID"] == null) ? "" : Convert.ToString(reader["GID"]),
                        ACCID = (reader["ACCID"] == null) ? "" : Convert.ToString(reader["ACCID"]),
                        ACCNAME = (reader["ACCNAME"] == null) ? "" : Convert.ToString(reader["ACCNAME"]),
                        DR = (reader["DR"] == null) ? 0M : Convert.ToDecimal(reader["DR"]),
                        CR = (reader["CR"] == null) ? 0M : Convert.ToDecimal(reader["CR"])
                    };
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// Same rebuild as GetDataList, but returns the SQL text with the fixed account order
        /// instead of running it, leaving execution to the caller.
        /// </summary>
        public static string GetDataListStr(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid)
        {
            StringBuilder builder = new StringBuilder();
            string str = GetDataListSQL(strCondition, strCbZKM, VOUDATEbgn, userid, companyid);
            builder.Append(str);
            builder.Append(" order by ACCID,ACCNAME");
            return builder.ToString();
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value == null) ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a new array on each call because a SqlParameter can belong to only one command's
        /// parameter collection, and each statement below gets its own command.
        /// </summary>
        private static SqlParameter[] UserParms(string userid, string companyid)
        {
            return new SqlParameter[] { new SqlParameter("@userid", userid ?? ""), new SqlParameter("@companyid", companyid ?? "") };
        }

        /// <summary>
        /// Returns a SELECT string, but first rewrites the caller's rows in the work table, so
        /// calling it has side effects even if the string is never run. strCondition is appended
        /// raw to the voucher-line WHERE clause and must be a valid SQL predicate without a leading
        /// and.
        /// </summary>
        public static string GetDataListSQL(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid)
        {
            SqlTransaction transaction;
            T_ALL_DA da = new T_ALL_DA();
            // DateTime.Parse throws a FormatException if VOUDATEbgn is not a date, before any
            // table is touched. Only the year is used for account lookups, so any day in a year
            // selects that year's chart of accounts.
            string yearMonth = DateTime.Parse(VOUDATEbgn).ToString("yyyy-MM");
            int year = DateTime.Parse(VOUDATEbgn).Year;
            string yearText = year.ToString();
            int rowsAffected = 0;
            int resultCode = 0;
            // The " and " prefix lets the condition be appended straight after ISCHECKED=1 in
            // every statement below; an empty condition adds nothing.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = " and " + strCondition;
            }
            using (transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Clears only this user's rows for this company, so other users' reports in
                    // the same table stay untouched.
                    string cmdText = "delete from [cw_vouitems_gl_rpt_temp] where CREATEUSER=@userid and CORPID=@companyid";
                    rowsAffected = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, cmdText, UserParms(userid, companyid));
                    if (rowsAffected < 0)
                    {
                        resultCode = -3;
                        transaction.Rollback();
                    }
                    // Inserts one row per account found on the lines. A line's DR is its local
                    // amount AMTDR unless that is null or zero, in which case it is FCYDR times
                    // FCYEXRATE rounded to two places; e.g. AMTDR 0, FCYDR 100, FCYEXRATE 6.8
                    // gives 680.00. ACCGID and PACCGID come from the account row of the same year.
                    string[] sqlParts = new string[] { "insert into [cw_vouitems_gl_rpt_temp]([GID],[ACCID],[ACCNAME],[ACCGID],[PACCGID],[DR],[CR],[CREATEUSER],[CORPID]) select newid() as GID,ACCID,ACCNAME,ACCGID,PACCGID,ISNULL(SUM(DR),0) as DR,ISNULL(SUM(CR),0) as CR, @userid as CREATEUSER, @companyid as CORPID from (select ACCID,ACCNAME,ACCGID=(select top 1 gid from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", yearText, "'),PACCGID=(select top 1 PACCGID from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", yearText, "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1", strCondition, ") as a GROUP BY ACCID,ACCNAME,ACCGID,PACCGID" };
                    cmdText = string.Concat(sqlParts);
                    rowsAffected = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, cmdText, UserParms(userid, companyid));
                    if (rowsAffected < 0)
                    {
                        resultCode = -4;
                        transaction.Rollback();
                    }
                    // Lists each distinct parent code among the same lines; each becomes the
                    // starting point of one walk up the account tree below.
                    sqlParts = new string[] { "select PACCGID from (select ACCID,ACCNAME,ACCGID=(select top 1 gid from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", yearText, "'),PACCGID=(select top 1 PACCGID from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", yearText, "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1", strCondition, ") as a GROUP BY PACCGID" };
                    cmdText = string.Concat(sqlParts);
                    DataSet parentRows = da.GetAllSQL(cmdText);
                    if (parentRows != null)
                    {
                        if (parentRows.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < parentRows.Tables[0].Rows.Count; i++)
                            {
                                // The value "0" and the six listed codes end the walk; any other
                                // value is taken as the GID of a parent account.
                                string parentGid = parentRows.Tables[0].Rows[i]["PACCGID"].ToString().Trim();
                                if (((parentGid != "0") && (parentGid != "ZC")) && (((parentGid != "FZ") && (parentGid != "GT")) && ((parentGid != "QY") && (parentGid != "CB"))))
                                {
                                    if (parentGid != "SY")
                                    {
                                        // Loads every account of the report year with its GID and
                                        // PACCGID, which the walk below searches linearly; it is
                                        // reloaded for each starting code.
                                        string sql = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID,ACCATTRIBUTE,ISENABLE,ACCTYPE,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR from [cw_accitems_gl] WITH(NOLOCK) where [YEAR]=SUBSTRING('" + yearMonth + "',1,4) order by [YEAR],ACCID";
                                        DataSet accountRows = da.GetAllSQL(sql);
                                        if (accountRows != null)
                                        {
                                            // A year with no accounts leaves nothing to walk, so
                                            // the loop moves to the next parent code.
                                            if (accountRows.Tables[0].Rows.Count <= 0)
                                            {
                                                continue;
                                            }
                                            // Each pass finds the account whose GID equals
                                            // parentGid, inserts a row for it and moves parentGid
                                            // to that account's own parent, until a stop code or
                                            // an unknown GID empties it. An ancestor reached from
                                            // several starting codes gets one row per walk.
                                            while ((parentGid.Trim() != ""))
                                            {
                                                int rowIndex = 0;
                                                while (rowIndex < accountRows.Tables[0].Rows.Count)
                                                {
                                                    if (accountRows.Tables[0].Rows[rowIndex]["GID"].ToString().Trim() != parentGid)
                                                    {
                                                        rowIndex++;                                                        
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // The new row takes the ancestor's code, name and
                                                        // IDs from parameters, and its sums come only from
                                                        // lines whose account's PACCGID equals the current
                                                        // parentGid, i.e. lines posted to that account's
                                                        // direct children. An ancestor with no such lines
                                                        // still gets a row with DR and CR of 0 because of
                                                        // ISNULL(SUM(...),0).
                                                        sqlParts = new string[] { "insert into [cw_vouitems_gl_rpt_temp]([GID],[ACCID],[ACCNAME],[ACCGID],[PACCGID],[DR],[CR],[CREATEUSER],[CORPID]) select newid() as GID,@ACCID as ACCID,@ACCNAME as ACCNAME,@ACCGID as ACCGID,@PACCGID as PACCGID,ISNULL(SUM(DR),0) as DR,ISNULL(SUM(CR),0) as CR, @userid as CREATEUSER, @companyid as CORPID from (select ACCID,ACCNAME,ACCGID=(select top 1 gid from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", yearText, "'),PACCGID=(select top 1 PACCGID from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", yearText, "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1", strCondition, ") as a where PACCGID=@PARENTGID" };
                                                        cmdText = string.Concat(sqlParts);
                                                        SqlParameter[] parms = new SqlParameter[] {
                                                            new SqlParameter("@ACCID", accountRows.Tables[0].Rows[rowIndex]["ACCID"].ToString().Trim()),
                                                            new SqlParameter("@ACCNAME", accountRows.Tables[0].Rows[rowIndex]["ACCNAME"].ToString().Trim()),
                                                            new SqlParameter("@ACCGID", accountRows.Tables[0].Rows[rowIndex]["GID"].ToString().Trim()),
                                                            new SqlParameter("@PACCGID", accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim()),
                                                            new SqlParameter("@userid", userid ?? ""),
                                                            new SqlParameter("@companyid", companyid ?? ""),
                                                            new SqlParameter("@PARENTGID", parentGid.Trim())
                                                        };
                                                        rowsAffected = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, cmdText, parms);
                                                        if (rowsAffected < 0)
                                                        {
                                                            resultCode = -5;
                                                            transaction.Rollback();
                                                        }
                                                        // Stopping here means the ancestor whose own parent
                                                        // is "0" or one of the six codes is the last row
                                                        // written for this chain.
                                                        if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "0")
                                                        {
                                                            parentGid = "";
                                                        }
                                                        else if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "ZC")
                                                        {
                                                            parentGid = "";
                                                        }
                                                        else if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "FZ")
                                                        {
                                                            parentGid = "";
                                                        }
                                                        else if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "GT")
                                                        {
                                                            parentGid = "";
                                                        }
                                                        else if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "QY")
                                                        {
                                                            parentGid = "";
                                                        }
                                                        else if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "CB")
                                                        {
                                                            parentGid = "";
                                                        }
                                                        else
                                                        {
                                                            if (accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim() == "SY")
                                                            {
                                                                parentGid = "";
                                                            }
                                                            else
                                                            {
                                                                // Any other parent value becomes the next GID to
                                                                // look up, moving one level higher.
                                                                parentGid = accountRows.Tables[0].Rows[rowIndex]["PACCGID"].ToString().Trim();
                                                            }
                                                        }
                                                        // Leaves the row search after the match so the outer
                                                        // while restarts the search for the new parentGid
                                                        // from the first account.
                                                        break;
                                                    }
                                                }
                                                // No account with that GID exists in this year, so
                                                // the walk ends here instead of searching again.
                                                if (rowIndex >= accountRows.Tables[0].Rows.Count)
                                                {
                                                    parentGid = "";
                                                }
                                            }
                                        }
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    // Every delete and insert above commits together, so the work table holds
                    // either the full rebuild or the previous contents.
                    resultCode = 1;
                    transaction.Commit();
                }
                catch (Exception exception1)
                {
                    // Any failure rolls back the rebuild and is rethrown to the caller; the
                    // finally block still closes the shared connection.
                    Exception ex = exception1;
                    transaction.Rollback();
                    resultCode = -6;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    transaction.Dispose();
                }
            }
            // A second transaction is used so the total is summed from the rows the first one has
            // just committed.
            using (transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The total row carries the '合计：' label as its ACCID and an empty PACCGID, and
                    // sums only rows whose PACCGID is one of the six codes, i.e. the ancestor rows
                    // whose parent ended a walk.
                    string totalSql = "insert into [cw_vouitems_gl_rpt_temp]([GID],[ACCID],[ACCNAME],[ACCGID],[PACCGID],[DR],[CR],[CREATEUSER],[CORPID]) (select newid() as [GID],'合计：' as [ACCID],'' as [ACCNAME],'' as [ACCGID],'' as [PACCGID],isnull(sum(DR),0) as [DR],isnull(sum(CR),0) as [CR],@userid as CREATEUSER, @companyid as CORPID from [cw_vouitems_gl_rpt_temp] WITH(NOLOCK) where CREATEUSER=@userid and CORPID=@companyid and (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY'))";
                    rowsAffected = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, totalSql, UserParms(userid, companyid));
                    if (rowsAffected < 0)
                    {
                        resultCode = -7;
                        transaction.Rollback();
                    }
                    // Committing here makes the total visible to the SELECT returned below.
                    resultCode = 1;
                    transaction.Commit();
                }
                catch (Exception exception2)
                {
                    Exception exception3 = exception2;
                    transaction.Rollback();
                    resultCode = -8;
                    throw exception3;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    transaction.Dispose();
                }
            }
            StringBuilder builder = new StringBuilder();
            // strCbZKM is spliced inside the parentheses right after the total test, so it must
            // continue that boolean expression (for example with an or clause) or be empty, in
            // which case only the total row is selected.
            string[] selectParts = new string[] { "SELECT * from [cw_vouitems_gl_rpt_temp] where CREATEUSER='", SqlQuote(userid), "' and CORPID='", SqlQuote(companyid), "' and (ACCID='合计：'", strCbZKM, ")" };
            builder.Append(string.Concat(selectParts));
            return builder.ToString();
        }

        /// <summary>
        /// Returns the first and last day of the current accounting month joined by a full-width
        /// comma. GetACCDATE must yield a year-month string, since "-01" is appended to make a
        /// date.
        /// </summary>
        public static string GetData()
        {
            string accDate = BasicDataRefDAL.GetACCDATE();
            DateTime monthStart = DateTime.Parse(accDate + "-01");
            // Adding one month and stepping back one day gives the month's last day, so a 30-day
            // month ends on the 30th and February gets 28 or 29 as the calendar requires.
            DateTime monthEnd = monthStart.AddMonths(1).AddDays(-1.0);
            string year = monthEnd.Year.ToString();
            string month = monthEnd.Month.ToString();
            // Pads the month to two digits so both dates share the yyyy-MM-dd layout; the day
            // needs no padding because a month's last day is always at least 28.
            if (month.Length == 1)
            {
                month = "0" + month;
            }
            string lastDay = monthEnd.Day.ToString();
            string firstDate = year + "-" + month + "-01";
            string lastDate = year + "-" + month + "-" + lastDay;
            return (firstDate + "，" + lastDate);
        }

        /// <summary>
        /// Counts the vouchers and their attachments that match the same filter as the report and
        /// formats them as a title label. strCondition is added raw with a leading and, as in
        /// GetDataListSQL.
        /// </summary>
        public static string getlbTitle(string strCondition, string strCbZKM, string VOUDATEbgn)
        {
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = " and " + strCondition;
            }
            T_ALL_DA da = new T_ALL_DA();
            // Grouping by VOUALLNO first makes a voucher with several lines count once.
            string sql = "select count(VOUALLNO) as inum from (select VOUALLNO from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + strCondition + " group by VOUALLNO) as a";
            int voucherCount = int.Parse(da.GetStrSQL("inum", sql));
            // Grouping by VOUALLNO and ATTACHS counts each voucher's attachment figure once, not
            // once per line; e.g. a voucher with three lines each showing 2 adds 2, not 6.
            sql = "select isnull(sum(ATTACHS),0) as inum from (select VOUALLNO,ATTACHS from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + strCondition + " group by VOUALLNO,ATTACHS) as a";
            int attachmentCount = int.Parse(da.GetStrSQL("inum", sql));
            return ("【凭证数：" + voucherCount + " 张，附件数：" + attachmentCount + " 张】");
        }
    }
}
