/*
 * Builds a two-sided bank reconciliation report in the ct_bank_reconciliation table, then reads it
 * back either as model objects or as SQL text. GetDataList first deletes the rows kept for the
 * current start id, company and user. In one transaction it then writes the opening balances
 * (LINENUM 1), the totals of unmatched entries (LINENUM 2 and 4) and one detail row per unmatched
 * bank-statement entry (LINENUM 3 and 5). A second transaction pairs those detail rows by position
 * with the unmatched bank-journal entries, adds the adjusted balances (LINENUM 6) and commits, and
 * SetData reads every row back. GetDataListStr only produces a query over rows that an earlier
 * GetDataList call left in the table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.DataAccess;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

using CalbeRo.MvcShipping.Models.RptCtBankReconciliation;


namespace CalbeRo.MvcShipping.DAL.RptCtBankReconciliationDAL
{
    /// <summary>
    /// RptCtBankReconciliationDAL的摘要说明
    /// </summary>
    public class RptCtBankReconciliationDAL
    {
        #region 调节账余额表GetDataList
        /// <summary>
        /// Rebuilds the report for one account (sACCGID), currency (sFCYNO) and cut-off date
        /// (sVOUDATE) and returns all of its rows. The left columns (ITEM1/AMOUNT1) come from the
        /// ledger balance and the bank statement's unmatched entries. The right columns
        /// (ITEM2/AMOUNT2) come from the statement balance and the bank journal's unmatched
        /// entries. An entry counts as unmatched when its gid is absent from the ct_bank_checking
        /// rows that have the matching LINKTYPE, a VOUDATE on or before the cut-off and the same
        /// STARTGID. Any SQL failure is rethrown after its pass is rolled back.
        /// </summary>
        public static List<RptCtBankReconciliation> GetDataList(string sACCGID, string sFCYNO, string sVOUDATE, string userid, string usercode, string companyid, string sort = null)
        {
            // This one startgid scopes the delete, every insert, the ct_bank_checking filters and
            // the final read, so all of them must use the same value.
            string startgid = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();

            int flag = 0;
            string sql = "";
            #region 插入
            #region 插入或更新相关记录
            // First pass. Report rows are keyed by STARTGID, CORPID and MODIFIEDUSER, so each user
            // keeps one report per company and start id, and a new call replaces it.
            SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);

            try
            {
                // Clears the previous report for this scope. Without this step, the LINENUM 6 sums
                // further down would add the old LINENUM 1, 2 and 4 rows to the new ones, because
                // those sums take every row in the scope.
                sql = "delete from [ct_bank_reconciliation] where STARTGID=@STARTGID and CORPID=@CORPID and MODIFIEDUSER=@USERID";
                flag = -2;
                // The delete runs in the same transaction as the inserts that follow, so a failure
                // in any insert also brings the old report back.
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));

                // LINENUM 1. A SELECT TOP 1 with no FROM always yields exactly one row, so this
                // line exists even with no data, and each subquery falls back to 0. AMOUNT1 is the
                // newest ct_genleg_accitems balance for the account and currency: AMTLASTBLC when
                // CURRENCY is 'RMB', otherwise FCYLASTBLC. Its date test compares YEAR-MONTH-DAY
                // text with @VOUDATE as strings, so it orders correctly only when both use the
                // same zero-padded form. AMOUNT2 is the BLC of the newest statement row up to the
                // end of the cut-off day, negated when DC is '借' (500 becomes -500). Without such
                // a row, it is QTYYEARBLC_B from ct_initial_balance.
                sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                    + "SELECT TOP 1 NEWID() as GID,'银行日记账余额：' as ITEM1,AMOUNT1=isnull((SELECT top 1 (CASE WHEN CURRENCY='RMB' THEN AMTLASTBLC ELSE FCYLASTBLC END) from ct_genleg_accitems"
                    + " where ([YEAR]+'-'+[MONTH]+'-'+[DAY])<=@VOUDATE AND CURRENCY=@FCYNO AND LINKGID=@ACCGID ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC),0),1 as LINENUM1,0 as ROWNUM1"
                    + ",'银行对账单余额：' as ITEM2,AMOUNT2=isnull((SELECT TOP 1 ISNULL((case when DC='借' then (-BLC) ELSE BLC END),0) as BLC from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID ORDER BY VOUDATE DESC,ITEMNO DESC),ISNULL((select top 1 QTYYEARBLC_B FROM ct_initial_balance where CURRENCY=@FCYNO AND ACCGID=@ACCGID),0))"
                    + ",1 as LINENUM2,0 as ROWNUM1"
                    + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME";
                flag = -3;
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));

                // LINENUM 2 holds two totals: AMOUNT1 sums CR over the unmatched statement rows,
                // and AMOUNT2 sums DR over the unmatched journal rows. The statement filters
                // append ' 23:59:59.000' to @VOUDATE, so entries timed later on the cut-off day
                // still count. The journal filters compare with @VOUDATE alone. ISNULL around each
                // SUM gives 0 when no row qualifies.
                sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                    + "SELECT TOP 1 NEWID() as GID,'加：银行已收企业未收' as ITEM1,AMOUNT1=ISNULL((SELECT ISNULL(SUM(CR),0) as CR from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)),0),2 as LINENUM1,0 as ROWNUM1"
                    + ",'加：企业已收银行未收' as ITEM2,AMOUNT2=ISNULL((SELECT ISNULL(SUM(DR),0) as DR from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)),0),2 as LINENUM2,0 as ROWNUM2"
                    + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME";
                flag = -4;
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));

                // LINENUM 3 details: one row for each unmatched statement row whose CR is not 0,
                // so these AMOUNT1 values add up to the AMOUNT1 of LINENUM 2. ROWNUM1 is 1 plus
                // the count of qualifying rows that come earlier by VOUDATE and then ITEMNO, so
                // three such rows get 1, 2 and 3. ITEM1 is that number, '.  ' and the date in
                // style 23 (yyyy-mm-dd). Two rows that share both VOUDATE and ITEMNO get the same
                // number. The right side stays empty, with ROWNUM2 10000, until the second pass
                // fills it.
                sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                    + "SELECT NEWID() as GID,ITEM1=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23))"
                    + ",ISNULL(CR,0) as AMOUNT1,3 as LINENUM1,ROWNUM1=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23),'' as ITEM2,0 as AMOUNT2,3 as LINENUM2,10000 as ROWNUM2"
                    + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_statement as a where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                flag = -5;
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));


                // LINENUM 4 mirrors LINENUM 2 with the other column on each side: DR of the
                // unmatched statement rows on the left and CR of the unmatched journal rows on the
                // right. LINENUM 6 subtracts these totals.
                sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                    + "SELECT TOP 1 NEWID() as GID,'减：银行已付企业未付' as ITEM1,AMOUNT1=ISNULL((SELECT ISNULL(SUM(DR),0) as DR from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)),0),4 as LINENUM1,0 as ROWNUM1"
                    + ",'减：企业已付银行未付' as ITEM2,AMOUNT2=ISNULL((SELECT ISNULL(SUM(CR),0) as CR from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)),0),4 as LINENUM2,0 as ROWNUM2"
                    + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME";
                flag = -6;
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));

                // LINENUM 5 mirrors LINENUM 3 for unmatched statement rows whose DR is not 0. It
                // uses the same VOUDATE-then-ITEMNO numbering, and its AMOUNT1 values add up to
                // the AMOUNT1 of LINENUM 4.
                sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                    + "SELECT NEWID() as GID,ITEM1=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23))"
                    + ",ISNULL(DR,0) as AMOUNT1,5 as LINENUM1,ROWNUM1=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_statement where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23),'' as ITEM2,0 as AMOUNT2,5 as LINENUM2,10000 as ROWNUM2"
                    + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_statement as a where VOUDATE<=@VOUDATE+' 23:59:59.000' AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行对账单' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                flag = -7;
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));

                // This first transaction commits by itself, so that the second pass can read its
                // line 3 and line 5 rows. If the first pass fails, nothing from it is kept, and
                // the error is passed on to the caller without running the second pass.
                flag = 1;
                trans.Commit();
            }
            catch (Exception)
            {
                // Undoes the whole first pass, the delete included, so the previous report stays
                // as it was. The bare throw then passes the original exception to the caller.
                trans.Rollback();
                flag = -1;
                throw;
            }
            finally
            {
                if (trans != null) trans.Dispose();
            }
            #endregion

            #region 如果记录数量相同的再进行匹配
            // Second pass, on a new transaction. If it fails, only its own work is undone: LINENUM
            // 1 to 5 from the first pass stay committed, with no LINENUM 6, until the next call
            // deletes them.
            trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);

            try
            {
                DataSet dsTab;
                DataSet dsBank;
                int rowIndex;

                /* 没有在账的情况 */
                sql = "select * from ct_bank_reconciliation where STARTGID=@STARTGID and CORPID=@CORPID and MODIFIEDUSER=@USERID and LINENUM1=3 order by ROWNUM1";

                dsTab = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                if (dsTab != null)
                {
                    // With no LINENUM 3 rows there is nothing to pair, so the else branch inserts
                    // every journal row as its own LINENUM 3 row. The branch for a null DataSet
                    // does the same.
                    if (dsTab.Tables[0].Rows.Count > 0)
                    {
                        // Selects the unmatched journal rows whose DR is not 0, in
                        // VOUDATE-then-ITEMNO order, without inserting them. ITEM2 is the row's
                        // number, its date, and VKNO-VOUNO, or the '（无凭证）' text when VKNO is empty
                        // or NULL. The numbering follows the same counting rule as the statement
                        // details. ROWNUM1 10000 and the empty left side matter only for rows
                        // inserted further down, which also keep the GID that NEWID() produces
                        // here.
                        sql = "SELECT NEWID() as GID,'' as ITEM1,0 as AMOUNT1,3 as LINENUM1,10000 as ROWNUM1,ITEM2=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23)+'    '+(case when vkno<>'' then VKNO+'-'+VOUNO ELSE '（无凭证）' END)),AMOUNT2=ISNULL(DR,0),3 as LINENUM2,ROWNUM2=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)"
                            + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_journal as a where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                        dsBank = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                        if (dsBank != null)
                        {
                            // Pairing is by position, not by amount or date: the i-th statement
                            // row receives the ITEM2 and AMOUNT2 of the i-th journal row. With 4
                            // statement rows and 2 journal rows, rows 0 and 1 are filled and rows
                            // 2 and 3 keep an empty right side.
                            if (dsTab.Tables[0].Rows.Count >= dsBank.Tables[0].Rows.Count)
                            {
                                // The statement side is at least as long here, so looping over the
                                // journal rows gives every journal row a partner.
                                for (rowIndex = 0; rowIndex < dsBank.Tables[0].Rows.Count; rowIndex++)
                                {
                                    // Only ITEM2 and AMOUNT2 are set, so a paired row keeps
                                    // ROWNUM2 10000 and is ordered by its ROWNUM1.
                                    sql = "update [ct_bank_reconciliation] set [ITEM2]=@ITEM2,[AMOUNT2]=@AMOUNT2 where gid=@GID";
                                    flag = -5;
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateRowParameters(dsTab.Tables[0].Rows[rowIndex]["GID"].ToString(), dsBank.Tables[0].Rows[rowIndex], startgid, companyid, userid));
                                }
                            }
                            else
                            {
                                // More journal rows than statement rows: each statement row is
                                // filled first, and the remaining journal rows are handled by the
                                // next loop.
                                for (rowIndex = 0; rowIndex < dsTab.Tables[0].Rows.Count; rowIndex++)
                                {
                                    sql = "update [ct_bank_reconciliation] set [ITEM2]=@ITEM2,[AMOUNT2]=@AMOUNT2 where gid=@GID";
                                    flag = -5;
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateRowParameters(dsTab.Tables[0].Rows[rowIndex]["GID"].ToString(), dsBank.Tables[0].Rows[rowIndex], startgid, companyid, userid));
                                }
                                // With 3 statement rows and 5 journal rows, indexes 3 and 4 are
                                // left over. Each becomes a new LINENUM 3 row with an empty left
                                // side, ROWNUM1 10000 and its own ROWNUM2.
                                for (rowIndex = dsTab.Tables[0].Rows.Count; rowIndex < dsBank.Tables[0].Rows.Count; rowIndex++)
                                {
                                    sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                                        + "SELECT GID=@GID,'' as ITEM1,0 as AMOUNT1,3 as LINENUM1,10000 as ROWNUM1,ITEM2=@ITEM2,AMOUNT2=isnull(@AMOUNT2,0),3 as LINENUM2,ROWNUM2=@ROWNUM2"
                                        + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME";
                                    flag = -5;
                                    // The journal row's own GID is passed as @GID, so the new row
                                    // takes the NEWID() value selected above.
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateRowParameters(dsBank.Tables[0].Rows[rowIndex]["GID"].ToString(), dsBank.Tables[0].Rows[rowIndex], startgid, companyid, userid));
                                }
                            }
                        }
                    }
                    else
                    {
                        // No statement rows to pair with, so every unmatched journal DR row is
                        // inserted at once. Each gets the same ITEM2 text and numbering that the
                        // select above builds, ROWNUM1 10000 and an empty left side.
                        sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                            + "SELECT NEWID() as GID,'' as ITEM1,0 as AMOUNT1,3 as LINENUM1,10000 as ROWNUM1,ITEM2=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23)+'    '+(case when vkno<>'' then VKNO+'-'+VOUNO ELSE '（无凭证）' END)),AMOUNT2=ISNULL(DR,0),3 as LINENUM2,ROWNUM2=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)"
                            + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_journal as a where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                        flag = -5;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                    }
                }
                else
                {
                    // Reached only when the query returns no DataSet. It inserts the same rows as
                    // the empty-table case.
                    sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                        + "SELECT NEWID() as GID,'' as ITEM1,0 as AMOUNT1,3 as LINENUM1,10000 as ROWNUM1,ITEM2=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23)+'    '+(case when vkno<>'' then VKNO+'-'+VOUNO ELSE '（无凭证）' END)),AMOUNT2=ISNULL(DR,0),3 as LINENUM2,ROWNUM2=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)"
                        + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_journal as a where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and DR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                    flag = -5;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                }


                // LINENUM 5 repeats the LINENUM 3 steps with journal rows whose CR is not 0, and
                // the right side takes CR as AMOUNT2.
                sql = "select * from ct_bank_reconciliation where STARTGID=@STARTGID and CORPID=@CORPID and MODIFIEDUSER=@USERID and LINENUM1=5 order by ROWNUM1";
                dsTab = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                if (dsTab != null)
                {
                    if (dsTab.Tables[0].Rows.Count > 0)
                    {
                        sql = "SELECT NEWID() as GID,'' as ITEM1,0 as AMOUNT1,5 as LINENUM1,10000 as ROWNUM1,ITEM2=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23)+'    '+(case when vkno<>'' then VKNO+'-'+VOUNO ELSE '（无凭证）' END)),AMOUNT2=ISNULL(CR,0),5 as LINENUM2,ROWNUM2=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)"
                            + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_journal as a where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                        dsBank = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                        if (dsBank != null)
                        {
                            // Same positional pairing: excess statement rows keep an empty right
                            // side, and excess journal rows are inserted after the updates.
                            if (dsTab.Tables[0].Rows.Count >= dsBank.Tables[0].Rows.Count)
                            {
                                for (rowIndex = 0; rowIndex < dsBank.Tables[0].Rows.Count; rowIndex++)
                                {
                                    sql = "update [ct_bank_reconciliation] set [ITEM2]=@ITEM2,[AMOUNT2]=@AMOUNT2 where gid=@GID";
                                    flag = -7;
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateRowParameters(dsTab.Tables[0].Rows[rowIndex]["GID"].ToString(), dsBank.Tables[0].Rows[rowIndex], startgid, companyid, userid));
                                }
                            }
                            else
                            {
                                for (rowIndex = 0; rowIndex < dsTab.Tables[0].Rows.Count; rowIndex++)
                                {
                                    sql = "update [ct_bank_reconciliation] set [ITEM2]=@ITEM2,[AMOUNT2]=@AMOUNT2 where gid=@GID";
                                    flag = -7;
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateRowParameters(dsTab.Tables[0].Rows[rowIndex]["GID"].ToString(), dsBank.Tables[0].Rows[rowIndex], startgid, companyid, userid));
                                }
                                // Journal CR rows left over after pairing become new LINENUM 5
                                // rows with an empty left side, ROWNUM1 10000 and the journal
                                // row's GID.
                                for (rowIndex = dsTab.Tables[0].Rows.Count; rowIndex < dsBank.Tables[0].Rows.Count; rowIndex++)
                                {
                                    sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                                        + "SELECT GID=@GID,'' as ITEM1,0 as AMOUNT1,5 as LINENUM1,10000 as ROWNUM1,ITEM2=@ITEM2,AMOUNT2=ISNULL(@AMOUNT2,0),5 as LINENUM2,ROWNUM2=@ROWNUM2"
                                        + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME";
                                    flag = -7;
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateRowParameters(dsBank.Tables[0].Rows[rowIndex]["GID"].ToString(), dsBank.Tables[0].Rows[rowIndex], startgid, companyid, userid));
                                }
                            }
                        }
                    }
                    else
                    {
                        sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                            + "SELECT NEWID() as GID,'' as ITEM1,0 as AMOUNT1,5 as LINENUM1,10000 as ROWNUM1,ITEM2=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23)+'    '+(case when vkno<>'' then VKNO+'-'+VOUNO ELSE '（无凭证）' END)),AMOUNT2=ISNULL(CR,0),5 as LINENUM2,ROWNUM2=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)"
                            + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_journal as a where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                        flag = -7;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                    }
                }
                else
                {
                    // Fallback for a null DataSet, as for LINENUM 3.
                    sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                        + "SELECT NEWID() as GID,'' as ITEM1,0 as AMOUNT1,5 as LINENUM1,10000 as ROWNUM1,ITEM2=(CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)+'.  '+CONVERT(varchar(100), VOUDATE, 23)+'    '+(case when vkno<>'' then VKNO+'-'+VOUNO ELSE '（无凭证）' END)),AMOUNT2=ISNULL(CR,0),5 as LINENUM2,ROWNUM2=CONVERT(varchar(100),(1+isnull((select count(*) from (select * from ct_bank_journal where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID)) as b where VOUDATE<a.VOUDATE or (VOUDATE=a.VOUDATE and ITEMNO<a.ITEMNO)),0)), 23)"
                        + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME FROM ct_bank_journal as a where VOUDATE<=@VOUDATE AND FCYNO=@FCYNO AND ACCGID=@ACCGID and CR<>0 and gid not in (select LINKGID from ct_bank_checking where LINKTYPE='银行日记账' and VOUDATE<=@VOUDATE and STARTGID=@STARTGID) ORDER BY VOUDATE,ITEMNO";
                    flag = -7;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));
                }


                // LINENUM 6 adds only the summary rows. The left AMOUNT1 is LINENUM 1 plus LINENUM
                // 2 minus LINENUM 4, so left amounts of 1000, 200 and 50 give 1150; the right
                // AMOUNT2 is built the same way over LINENUM2. Detail rows (LINENUM 3 and 5) are
                // left out. The outer FROM with TOP 1 inserts exactly one row, because the LINENUM
                // 1 row always exists in this scope. The sums also see rows inserted earlier in
                // this transaction.
                sql = "INSERT INTO [ct_bank_reconciliation]([GID],[ITEM1],[AMOUNT1],[LINENUM1],[ROWNUM1],[ITEM2],[AMOUNT2],[LINENUM2],[ROWNUM2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) "
                    + "SELECT TOP 1 NEWID() as GID,'调节后余额（单位）' as ITEM1"
                    + ",AMOUNT1=ISNULL((SELECT ISNULL(SUM(case when LINENUM1=4 then (-AMOUNT1) ELSE AMOUNT1 END),0) as AMOUNT1 from ct_bank_reconciliation where (LINENUM1=1 or LINENUM1=2 or LINENUM1=4) and STARTGID=@STARTGID and CORPID=@CORPID and MODIFIEDUSER=@USERID),0),6 as LINENUM1,0 as ROWNUM1"
                    + ",'调节后余额（银行）' as ITEM2"
                    + ",AMOUNT2=ISNULL((SELECT ISNULL(SUM(case when LINENUM2=4 then (-AMOUNT2) ELSE AMOUNT2 END),0) as AMOUNT2 from ct_bank_reconciliation where (LINENUM2=1 or LINENUM2=2 or LINENUM2=4) and STARTGID=@STARTGID and CORPID=@CORPID and MODIFIEDUSER=@USERID),0),6 as LINENUM2,0 as ROWNUM2"
                    + ",@STARTGID as STARTGID,@CORPID as CORPID,@USERID as MODIFIEDUSER,GETDATE() as MODIFIEDTIME from ct_bank_reconciliation where STARTGID=@STARTGID and CORPID=@CORPID and MODIFIEDUSER=@USERID";
                flag = -8;
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, CreateParameters(sACCGID, sFCYNO, sVOUDATE, startgid, companyid, userid));


                flag = 1;
                trans.Commit();
            }
            catch (Exception)
            {
                trans.Rollback();
                flag = -1;
                throw;
            }
            finally
            {
                if (trans != null) trans.Dispose();
            }
            #endregion


            #endregion

            // SetData uses its own connection, outside both transactions, so it can see the report
            // only after the second commit. The scope values are written into the text as quoted
            // literals.
            StringBuilder s = new StringBuilder();
            s.Append("select * from ct_bank_reconciliation where STARTGID='" + startgid + "' and CORPID='" + companyid + "' and MODIFIEDUSER='" + userid + "'");

            // LINENUM1 keeps the six lines in order. Within LINENUM 3 and 5, paired rows follow
            // ROWNUM1, while the inserted journal-only rows, which all share ROWNUM1 10000, follow
            // their ROWNUM2.
            s.Append(" order by LINENUM1,ROWNUM1,ROWNUM2");

            // Both passes have committed by this point, since any exception from them was
            // rethrown, so the query finds a complete report.
            return SetData(s);
        }

        /// <summary>
        /// Builds the six parameters that every statement in GetDataList receives, whichever of
        /// them its SQL text uses. A null argument becomes an empty string, so a null sVOUDATE
        /// reaches SQL Server as '' in the date comparisons.
        /// </summary>
        private static SqlParameter[] CreateParameters(string sACCGID, string sFCYNO, string sVOUDATE, string startgid, string companyid, string userid)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@ACCGID", sACCGID ?? ""),
                new SqlParameter("@FCYNO", sFCYNO ?? ""),
                new SqlParameter("@VOUDATE", sVOUDATE ?? ""),
                new SqlParameter("@STARTGID", startgid ?? ""),
                new SqlParameter("@CORPID", companyid ?? ""),
                new SqlParameter("@USERID", userid ?? "")
            };
        }

        private static SqlParameter[] CreateRowParameters(string gid, DataRow bankRow, string startgid, string companyid, string userid)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@GID", gid ?? ""),
                new SqlParameter("@ITEM2", bankRow["ITEM2"].ToString()),
                new SqlParameter("@AMOUNT2", bankRow["AMOUNT2"]),
                new SqlParameter("@ROWNUM2", bankRow["ROWNUM2"].ToString()),
                new SqlParameter("@STARTGID", startgid ?? ""),
                new SqlParameter("@CORPID", companyid ?? ""),
                new SqlParameter("@USERID", userid ?? "")
            };
        }

        /// <summary>
        /// Runs the given query and maps each row, in reader order, to a RptCtBankReconciliation;
        /// an empty result gives an empty list. Amounts go through Convert.ToDecimal and the line
        /// and row numbers through Convert.ToInt32, so those columns must hold values that convert
        /// to numbers.
        /// </summary>
        private static List<RptCtBankReconciliation> SetData(StringBuilder strSql)
        {

            List<RptCtBankReconciliation> list = new List<RptCtBankReconciliation>();

            // CreateDatabase with no name returns the default database from configuration, opened
            // apart from the SqlHelper transactions used by GetDataList.
            Database d = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = d.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dr.Read())
                {
                    RptCtBankReconciliation model = new RptCtBankReconciliation();

                    model.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    model.ITEM1 = dr["ITEM1"] == null ? "" : Convert.ToString(dr["ITEM1"]);
                    model.AMOUNT1 = dr["AMOUNT1"] == null ? 0.00M : Convert.ToDecimal(dr["AMOUNT1"]);
                    model.LINENUM1 = dr["LINENUM1"] == null ? 0 : Convert.ToInt32(dr["LINENUM1"]);
                    model.ROWNUM1 = dr["ROWNUM1"] == null ? 0 : Convert.ToInt32(dr["ROWNUM1"]);
                    model.ITEM2 = dr["ITEM2"] == null ? "" : Convert.ToString(dr["ITEM2"]);
                    model.AMOUNT2 = dr["AMOUNT2"] == null ? 0.00M : Convert.ToDecimal(dr["AMOUNT2"]);
                    model.LINENUM2 = dr["LINENUM2"] == null ? 0 : Convert.ToInt32(dr["LINENUM2"]);
                    model.ROWNUM2 = dr["ROWNUM2"] == null ? 0 : Convert.ToInt32(dr["ROWNUM2"]);
                    model.STARTGID = dr["STARTGID"] == null ? "" : Convert.ToString(dr["STARTGID"]);
                    model.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                    model.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    // MODIFIEDTIME is assigned only when its text is not blank and contains
                    // neither '0001' nor '1900'; otherwise the model's MODIFIEDTIME is not set
                    // here.
                    if (dr["MODIFIEDTIME"] != null && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    }

                    list.Add(model);
                }

                dr.Close();

            }

            return list;

        }
        #endregion

        #region "查询条件获取并返回数据---页面显示单独"
        /// <summary>
        /// Returns SQL text, not rows: the display columns of the report that GetDataList stored
        /// for this start id, company and user. It does not rebuild the report, so the query shows
        /// whatever the last GetDataList call for the same scope left behind, or nothing if none
        /// ran.
        /// </summary>
        public static string GetDataListStr(string sACCGID, string sFCYNO, string sVOUDATE, string sTYPE, string userid, string usercode, string companyid)
        {
            string startgid = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();

            StringBuilder s = new StringBuilder();
            #region "查询数据"

            // Only ITEM1, AMOUNT1, ITEM2 and AMOUNT2 are returned, under display aliases; the line
            // and row numbers serve only for ordering.
            s.Append("select [ITEM1] as 项目1,[AMOUNT1] as 金额1,[ITEM2] as 项目2,[AMOUNT2] as 金额2 from ct_bank_reconciliation where STARTGID='" + startgid + "' and CORPID='" + companyid + "' and MODIFIEDUSER='" + userid + "'");

            #endregion
            #region "导出排序条件--除数量统计"

            // For sTYPE "export" the text ends after the WHERE clause with no ORDER BY. Any other
            // value, null included, gets the same ordering as GetDataList.
            if (sTYPE != "export")
            {
                s.Append(" order by LINENUM1,ROWNUM1,ROWNUM2");
            }

            #endregion

            return s.ToString();

        }
        #endregion
    }
}
