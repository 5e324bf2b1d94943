/*
 * Closes one accounting month for a company. Every general-ledger balance row of the voucher month
 * is carried into the following month: existing next-month rows are recomputed, missing ones are
 * inserted, and a cw_carry_over record is written, all in one transaction. Balance-sheet and
 * profit-and-loss accounts go through two passes because their cumulative columns roll forward
 * differently. A December closing then runs a chain of separately committed transactions and
 * helper calls. They fold January balances onto next year's accounts, copy missing accounts,
 * disable next-year data, and regenerate report templates, account currencies and exchange rates.
 * Each stage depends on the committed results of the earlier ones.
 */
using System;

using System.Data;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCwCarryOver;
using CalbeRo.MvcShipping.DAL.MsCwAccitemsGlDAL;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.DAL.RptCwSofpDAL;
using CalbeRo.MvcShipping.DAL.RptCwPLDAL;

namespace CalbeRo.MvcShipping.DAL.MsCwCarryOverDAL
{
    public partial class MsCwCarryOverDAL
    {
        /// <summary>
        /// Returns a DBResult whose Success is true only when every stage that ran has committed. A
        /// failing stage rolls back just its own transaction and returns at once with the fixed
        /// retry message, so stages committed before it stay in place. In particular, a December
        /// closing can report failure although the month itself has already been carried over and
        /// recorded. Exceptions raised outside the try blocks are not caught and reach the caller.
        /// These include DateTime.Parse, int.Parse, onCopy and the report and currency helpers.
        /// </summary>
        public static DBResult Save(MsCwVouchersGl2 headData, string strUserID, string companyid)
        {
            //取启用会计初始化
            string STARTGID = BasicDataRefDAL.GetCwSTARTGID();
            // da is never given a transaction. It serves only the read-only count and currency
            // lookups of the December stage, and each of those runs after the transaction before
            // it has been committed and disposed.
            T_ALL_DA da = new T_ALL_DA();
            // One result object is shared by every stage. Each failure path sets Success and
            // Message on it and returns immediately, while the success path fills it only at the
            // very end.
            DBResult result = new DBResult();

            // VOUDATE is parsed with the current culture and outside any try. A value that cannot
            // be parsed throws to the caller before any database work starts.
            DateTime DATENow = DateTime.Parse(headData.VOUDATE.ToString().Trim());
            // VYEAR is the plain year number, for example '2023' for a voucher dated 2023-03-15.
            // It serves both as the [YEAR] filter on account rows and as the first part of the
            // 'yyyy-MM' ACCDATE text. In December it is also the year whose accounts are mapped
            // onto the next year's.
            string VYEAR = DATENow.Year.ToString();
            // VMONTH starts unpadded, for example '3' for March. The padding below must happen
            // before any SQL is built, because every ACCDATE comparison, the December test and the
            // cw_carry_over record all use the padded form.
            string VMONTH = DATENow.Month.ToString();
                    // Pads single-digit months so that VYEAR + "-" + VMONTH matches the 'yyyy-MM'
                    // ACCDATE format. For example, 3 becomes '03'.
                    if (VMONTH.Length==1)
                    {
                        // After padding, December is the two-character text '12', which is exactly
                        // what the year-end test after the first transaction compares against.
                        VMONTH = "0"+VMONTH;
                    }

            // Doubles single quotes so the value stays inside the quoted SQL literals built below.
            // Null is passed through unchanged.
            companyid = companyid == null ? null : companyid.Replace("'", "''");
            strUserID = strUserID == null ? null : strUserID.Replace("'", "''");

            #region 结转科目期初余额
            // The whole month-to-month carry-over runs in one transaction. Any failure rolls back
            // all balance changes and the closing record together.
            SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            // Inside this try, the balance-sheet pass and the profit-and-loss pass touch disjoint
            // rows. One selects ACCATTRIBUTE not equal to the profit-and-loss value and the other
            // selects it equal, so neither pass reads figures the other has just written.
            try
            {

                //结转科目期初余额

                string str = " select a.GID,a.[YEAR],a.[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                    + ",AMTYEARDR=isnull((SELECT (case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",AMTYEARCR=isnull((SELECT (case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",AMTYEARBLC=isnull((SELECT AMTLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",AMTDR,AMTCR,AMTBLC"
                    + ",AMTLASTDR=ISNULL((AMTDR+isnull((SELECT (case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",AMTLASTCR=ISNULL((AMTCR+isnull((SELECT (case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",AMTLASTBLC=ISNULL((AMTBLC+isnull((SELECT AMTLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"

                    + ",FCYYEARDR=isnull((SELECT (case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                     + ",FCYYEARCR=isnull((SELECT (case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",FCYYEARBLC=isnull((SELECT FCYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",FCYDR,FCYCR,FCYBLC"
                    + ",FCYLASTDR=ISNULL((FCYDR+isnull((SELECT (case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",FCYLASTCR=ISNULL((FCYCR+isnull((SELECT (case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",FCYLASTBLC=ISNULL((FCYBLC+isnull((SELECT FCYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"

                     + ",QTYYEARDR=isnull((SELECT (case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",QTYYEARCR=isnull((SELECT (case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",QTYYEARBLC=isnull((SELECT QTYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",QTYDR,QTYCR,QTYBLC"
                    + ",QTYLASTDR=ISNULL((QTYDR+isnull((SELECT (case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",QTYLASTCR=ISNULL((QTYCR+isnull((SELECT (case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",QTYLASTBLC=ISNULL((QTYBLC+isnull((SELECT QTYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",CORPID,ISDELETE,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,a.ISENABLE"
                    + ",PFADR,PFACR,STARTGID,ACCDATE" 
                    + " from cw_genleg_accitems as a INNER JOIN cw_accitems_gl ON a.LINKGID = cw_accitems_gl.GID"
                    + " where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and cw_accitems_gl.ACCATTRIBUTE<>'损益' and a.LINKGID in (SELECT gid from cw_accitems_gl WHERE [YEAR]='" + VYEAR + "') and CORPID='" + companyid + "'";
                // DATENow is embedded in the SQL through its default ToString. SQL Server must be
                // able to read that culture's date format for dateadd to work.
                // dateadd(month,1,...) with style 23, characters 1-7, gives next month: 2023-12-15
                // becomes '2024-01'.
                DataSet ds1 = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, str);
                // Every row of the first query is a next-month balance-sheet row that already
                // exists. Each computed column looks up the this-month row with the same STARTGID,
                // LINKGID and five auxiliary keys, and isnull turns a missing match into 0. If two
                // this-month rows match the same keys, the scalar subquery raises an error and the
                // whole closing rolls back.
                if (ds1 != null)
                {
                    // In December the next month is January of the next year. Only January rows
                    // still linked to this year's accounts pass the LINKGID filter, so rows
                    // already hanging off next year's accounts are neither recomputed nor counted
                    // here. A count of zero sends control to the full copy in the else branch.
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        // Each next-month row is rewritten from the values just computed. The
                        // values are inserted as literal numbers, so they are written exactly as
                        // the DataSet formats them.
                        for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                        {
                            //update
                            string sql = "update cw_genleg_accitems set AMTYEARDR=" + ds1.Tables[0].Rows[i]["AMTYEARDR"].ToString().Trim() + ",AMTYEARCR=" + ds1.Tables[0].Rows[i]["AMTYEARCR"].ToString().Trim() + ","
                                        + "AMTYEARBLC=" + ds1.Tables[0].Rows[i]["AMTYEARBLC"].ToString().Trim() + ",AMTLASTDR=" + ds1.Tables[0].Rows[i]["AMTLASTDR"].ToString().Trim() + ""
                                        + ",AMTLASTCR=" + ds1.Tables[0].Rows[i]["AMTLASTCR"].ToString().Trim() + ",AMTLASTBLC=" + ds1.Tables[0].Rows[i]["AMTLASTBLC"].ToString().Trim() + ""
                                        + ",FCYYEARDR=" + ds1.Tables[0].Rows[i]["FCYYEARDR"].ToString().Trim() + ",FCYYEARCR=" + ds1.Tables[0].Rows[i]["FCYYEARCR"].ToString().Trim() + ""
                                        + ",FCYYEARBLC=" + ds1.Tables[0].Rows[i]["FCYYEARBLC"].ToString().Trim() + ",FCYLASTDR=" + ds1.Tables[0].Rows[i]["FCYLASTDR"].ToString().Trim() + ""
                                        + ",FCYLASTCR=" + ds1.Tables[0].Rows[i]["FCYLASTCR"].ToString().Trim() + ",FCYLASTBLC=" + ds1.Tables[0].Rows[i]["FCYLASTBLC"].ToString().Trim() + ""
                                        + ",QTYYEARDR=" + ds1.Tables[0].Rows[i]["QTYYEARDR"].ToString().Trim() + ",QTYYEARCR=" + ds1.Tables[0].Rows[i]["QTYYEARCR"].ToString().Trim() + ""
                                        + ",QTYYEARBLC=" + ds1.Tables[0].Rows[i]["QTYYEARBLC"].ToString().Trim() + ",QTYLASTDR=" + ds1.Tables[0].Rows[i]["QTYLASTDR"].ToString().Trim() + ""
                                        + ",QTYLASTCR=" + ds1.Tables[0].Rows[i]["QTYLASTCR"].ToString().Trim() + ",QTYLASTBLC=" + ds1.Tables[0].Rows[i]["QTYLASTBLC"].ToString().Trim() + ""
                                        + ",CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where GID='" + ds1.Tables[0].Rows[i]["GID"].ToString().Trim() + "'";
                                
                                // Worked example for a debit ('借') account: this month ends with
                                // AMTLASTBLC 1000, and the existing next-month row has AMTDR 200,
                                // AMTCR 50 and AMTBLC 150. The update writes AMTYEARDR 1000,
                                // AMTYEARCR 0, AMTYEARBLC 1000, AMTLASTDR 1200, AMTLASTCR 50 and
                                // AMTLASTBLC 1150. Movement columns are not touched, so
                                // recomputing from unchanged inputs gives the same figures again.
                                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                           

                        }

                        // Inserts next-month rows only for this month's balance-sheet rows that
                        // have no next-month row yet with the same STARTGID, LINKGID and five
                        // auxiliary keys. Those existing rows were updated just above, so
                        // inserting them again would create duplicates. New rows start with zero
                        // movement; their year-start and LAST values are the closing balance split
                        // by DC side.
                        string str3 = "INSERT INTO cw_genleg_accitems (GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,ACCDATE)"
                                    + "select newid() as GID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,4) as [YEAR],SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),6,2) as [MONTH]"
                                    + ",LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,(case when a.DC='借' then AMTLASTBLC ELSE 0 end) as AMTYEARDR,(case when a.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTYEARCR,AMTLASTBLC as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,(case when a.DC='借' then AMTLASTBLC ELSE 0 end) as AMTLASTDR,(case when a.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTLASTCR,AMTLASTBLC as AMTLASTBLC"
                                    + ",(case when a.DC='借' then FCYLASTBLC ELSE 0 end) as FCYYEARDR,(case when a.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYYEARCR,FCYLASTBLC as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,(case when a.DC='借' then FCYLASTBLC ELSE 0 end) as FCYLASTDR,(case when a.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYLASTCR,FCYLASTBLC as FCYLASTBLC"
                                    + ",(case when a.DC='借' then QTYLASTBLC ELSE 0 end) as QTYYEARDR,(case when a.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYYEARCR,QTYLASTBLC as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,(case when a.DC='借' then QTYLASTBLC ELSE 0 end) as QTYLASTDR,(case when a.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYLASTCR,QTYLASTBLC as QTYLASTBLC"
                                    + ",'" + companyid + "' as CORPID,'False' as ISDELETE,'' as DELETEUSER,getdate() as DELETETIME,'"+strUserID+"' as CREATEUSER,getdate() as CREATETIME,'"+strUserID+"' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'True' as ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE "
                                    + "from VW_cw_genleg_accitems_gl as a where [ACCYEAR]='" + VYEAR + "' and ACCDATE='" + VYEAR + "-" + VMONTH + "' and ACCATTRIBUTE<>'损益' and a.GID NOT in (SELECT b.gid from (select * from VW_cw_genleg_accitems_gl where 1=1 and [ACCYEAR]='" + VYEAR + "' and ACCDATE='" + VYEAR + "-" + VMONTH + "' and ACCATTRIBUTE<>'损益') as b, (select * from VW_cw_genleg_accitems_gl where 1=1 and [ACCYEAR]='" + VYEAR + "' and ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and ACCATTRIBUTE<>'损益') as c where b.STARTGID=c.STARTGID and b.LINKGID=c.LINKGID and b.DEPTACC=c.DEPTACC and b.EMPLACC=c.EMPLACC and b.CORPACC=c.CORPACC and b.ITEMACC=c.ITEMACC and b.CURRENCY=c.CURRENCY)";
                        // Each inserted row's year, month and ACCDATE come from the source
                        // ACCDATE. '2023-12' becomes '2023-12-01', dateadd moves it to 2024-01-01,
                        // style 23 renders '2024-01-01', and characters 1-4, 6-7 and 1-7 give
                        // '2024', '01' and '2024-01'. Take a credit ('贷') account with AMTLASTBLC
                        // 700: its new row gets AMTYEARDR 0, AMTYEARCR 700 and AMTYEARBLC 700, the
                        // same split in the LAST columns, zero movement and a fresh newid() GID.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                    }
                    else
                    {
                        // Next month exists but has no balance-sheet rows for this company, so
                        // every balance-sheet row of this month is carried forward without the
                        // duplicate check.
                        string str3 = "INSERT INTO cw_genleg_accitems (GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,ACCDATE)"
                                    + "select newid() as GID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,4) as [YEAR],SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),6,2) as [MONTH]"
                                    + ",LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,(case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) as AMTYEARDR,(case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTYEARCR,AMTLASTBLC as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,(case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) as AMTLASTDR,(case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTLASTCR,AMTLASTBLC as AMTLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) as FCYYEARDR,(case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYYEARCR,FCYLASTBLC as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,(case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) as FCYLASTDR,(case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYLASTCR,FCYLASTBLC as FCYLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) as QTYYEARDR,(case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYYEARCR,QTYLASTBLC as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,(case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) as QTYLASTDR,(case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYLASTCR,QTYLASTBLC as QTYLASTBLC"
                                    + ",'" + companyid + "' as CORPID,'False' as ISDELETE,'' as DELETEUSER,getdate() as DELETETIME,'"+strUserID+"' as CREATEUSER,getdate() as CREATETIME,'"+strUserID+"' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'True' as ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE "
                                    + "from cw_genleg_accitems INNER JOIN cw_accitems_gl ON cw_genleg_accitems.LINKGID = cw_accitems_gl.GID where cw_accitems_gl.[YEAR]='" + VYEAR + "' and ACCDATE='" + VYEAR + "-" + VMONTH + "' and cw_accitems_gl.ACCATTRIBUTE<>'损益'";
                        // This copy reads the table joined to cw_accitems_gl instead of the view,
                        // and it selects by the account's [YEAR] rather than the view's ACCYEAR.
                        // The column rules are otherwise the same as in the deduplicating insert,
                        // so every new row again starts from the DC-split closing balance with
                        // zero movement.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                    }
                        
                }
                else
                {
                    // Reached only if the query returned no DataSet. It does the same full copy as
                    // the branch at 117.
                    string str3 = "INSERT INTO cw_genleg_accitems (GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,ACCDATE)"
                                    + "select newid() as GID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,4) as [YEAR],SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),6,2) as [MONTH]"
                                    + ",LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,(case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) as AMTYEARDR,(case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTYEARCR,AMTLASTBLC as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,(case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) as AMTLASTDR,(case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTLASTCR,AMTLASTBLC as AMTLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) as FCYYEARDR,(case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYYEARCR,FCYLASTBLC as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,(case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) as FCYLASTDR,(case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYLASTCR,FCYLASTBLC as FCYLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) as QTYYEARDR,(case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYYEARCR,QTYLASTBLC as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,(case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) as QTYLASTDR,(case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYLASTCR,QTYLASTBLC as QTYLASTBLC"
                                    + ",'" + companyid + "' as CORPID,'False' as ISDELETE,'' as DELETEUSER,getdate() as DELETETIME,'"+strUserID+"' as CREATEUSER,getdate() as CREATETIME,'"+strUserID+"' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'True' as ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE "
                                    + "from cw_genleg_accitems INNER JOIN cw_accitems_gl ON cw_genleg_accitems.LINKGID = cw_accitems_gl.GID where cw_accitems_gl.[YEAR]='" + VYEAR + "' and ACCDATE='" + VYEAR + "-" + VMONTH + "' and cw_accitems_gl.ACCATTRIBUTE<>'损益'";
                    // On every path through this block, the balance-sheet side is complete once
                    // this statement or the one in the matching branch has run. The
                    // profit-and-loss pass that follows does not depend on its outcome.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                }

                //结转损益科目期初余额
                string str5 = " select a.GID,a.[YEAR],a.[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                    + ",AMTYEARDR=isnull((SELECT (case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",AMTYEARCR=isnull((SELECT (case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",AMTYEARBLC=isnull((SELECT AMTLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",AMTDR,AMTCR,AMTBLC"
                    + ",AMTLASTDR=ISNULL((AMTDR+isnull((SELECT AMTLASTDR from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",AMTLASTCR=ISNULL((AMTCR+isnull((SELECT AMTLASTCR from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",AMTLASTBLC=ISNULL((AMTBLC+isnull((SELECT AMTLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"

                    + ",FCYYEARDR=isnull((SELECT (case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",FCYYEARCR=isnull((SELECT (case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",FCYYEARBLC=isnull((SELECT FCYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",FCYDR,FCYCR,FCYBLC"
                    + ",FCYLASTDR=ISNULL((FCYDR+isnull((SELECT FCYLASTDR from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",FCYLASTCR=ISNULL((FCYCR+isnull((SELECT FCYLASTCR from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",FCYLASTBLC=ISNULL((FCYBLC+isnull((SELECT FCYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"

                    + ",QTYYEARDR=isnull((SELECT (case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",QTYYEARCR=isnull((SELECT (case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",QTYYEARBLC=isnull((SELECT QTYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)"
                    + ",QTYDR,QTYCR,QTYBLC"
                    + ",QTYLASTDR=ISNULL((QTYDR+isnull((SELECT QTYLASTDR from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",QTYLASTCR=ISNULL((QTYCR+isnull((SELECT QTYLASTCR from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",QTYLASTBLC=ISNULL((QTYBLC+isnull((SELECT QTYLASTBLC from cw_genleg_accitems where a.STARTGID=STARTGID and a.LINKGID=LINKGID and a.DEPTACC=DEPTACC and a.EMPLACC=EMPLACC and a.CORPACC=CORPACC and a.ITEMACC=ITEMACC and a.CURRENCY=CURRENCY and ACCDATE='" + VYEAR + "-" + VMONTH + "'),0)),0)"
                    + ",CORPID,ISDELETE,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,a.ISENABLE"
                    + ",PFADR,PFACR,STARTGID,ACCDATE"
                    + " from cw_genleg_accitems as a INNER JOIN cw_accitems_gl ON a.LINKGID = cw_accitems_gl.GID"
                    + " where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and cw_accitems_gl.ACCATTRIBUTE='损益' and a.LINKGID in (SELECT gid from cw_accitems_gl WHERE [YEAR]='" + VYEAR + "') and CORPID='" + companyid + "'";
                // The profit-and-loss query differs from the balance-sheet one only in its LAST
                // columns. These add next month's movement to this month's LASTDR, LASTCR or
                // LASTBLC directly, instead of to the DC-split closing balance. For example, this
                // month's AMTLASTDR 500, AMTLASTCR 300 and AMTLASTBLC 200, with next month's AMTDR
                // 40, AMTCR 10 and AMTBLC 30, give 540, 310 and 230. The YEAR columns still come
                // from the closing balance split by DC.
                DataSet ds2 = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, str5);
                // The branching matches the balance-sheet pass. A null DataSet and an empty result
                // both lead to an unconditional copy of this month's profit-and-loss rows, and
                // only existing rows lead to the update loop followed by the deduplicating insert.
                if (ds2 != null)
                {
                    if (ds2.Tables[0].Rows.Count > 0)
                    {
                        // Updates are sent one row at a time in the order the query returned them.
                        // Each one targets a single GID, so the order does not change the final
                        // figures.
                        for (int i = 0; i < ds2.Tables[0].Rows.Count; i++)
                        {
                            //update
                            string sql = "update cw_genleg_accitems set AMTYEARDR=" + ds2.Tables[0].Rows[i]["AMTYEARDR"].ToString().Trim() + ",AMTYEARCR=" + ds2.Tables[0].Rows[i]["AMTYEARCR"].ToString().Trim() + ","
                                        + "AMTYEARBLC=" + ds2.Tables[0].Rows[i]["AMTYEARBLC"].ToString().Trim() + ",AMTLASTDR=" + ds2.Tables[0].Rows[i]["AMTLASTDR"].ToString().Trim() + ""
                                        + ",AMTLASTCR=" + ds2.Tables[0].Rows[i]["AMTLASTCR"].ToString().Trim() + ",AMTLASTBLC=" + ds2.Tables[0].Rows[i]["AMTLASTBLC"].ToString().Trim() + ""
                                        + ",FCYYEARDR=" + ds2.Tables[0].Rows[i]["FCYYEARDR"].ToString().Trim() + ",FCYYEARCR=" + ds2.Tables[0].Rows[i]["FCYYEARCR"].ToString().Trim() + ""
                                        + ",FCYYEARBLC=" + ds2.Tables[0].Rows[i]["FCYYEARBLC"].ToString().Trim() + ",FCYLASTDR=" + ds2.Tables[0].Rows[i]["FCYLASTDR"].ToString().Trim() + ""
                                        + ",FCYLASTCR=" + ds2.Tables[0].Rows[i]["FCYLASTCR"].ToString().Trim() + ",FCYLASTBLC=" + ds2.Tables[0].Rows[i]["FCYLASTBLC"].ToString().Trim() + ""
                                        + ",QTYYEARDR=" + ds2.Tables[0].Rows[i]["QTYYEARDR"].ToString().Trim() + ",QTYYEARCR=" + ds2.Tables[0].Rows[i]["QTYYEARCR"].ToString().Trim() + ""
                                        + ",QTYYEARBLC=" + ds2.Tables[0].Rows[i]["QTYYEARBLC"].ToString().Trim() + ",QTYLASTDR=" + ds2.Tables[0].Rows[i]["QTYLASTDR"].ToString().Trim() + ""
                                        + ",QTYLASTCR=" + ds2.Tables[0].Rows[i]["QTYLASTCR"].ToString().Trim() + ",QTYLASTBLC=" + ds2.Tables[0].Rows[i]["QTYLASTBLC"].ToString().Trim() + ""
                                        + ",CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where GID='" + ds2.Tables[0].Rows[i]["GID"].ToString().Trim() + "'";

                            // As in the balance-sheet loop, only the YEAR and LAST columns and the
                            // audit fields change. The next month's own DR, CR and BLC movement
                            // stays as it was.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                        }

                        // Profit-and-loss counterpart of the insert at 100. LASTDR, LASTCR and
                        // LASTBLC are copied as they are, not rebuilt from the closing balance.
                        // Year and month are taken from the first characters of VOUDATE's string
                        // form, so that form must begin 'yyyy' and 'yyyy-MM'.
                        string str3 = "INSERT INTO cw_genleg_accitems (GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,ACCDATE)"
                                    + " select newid() as GID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,4) as [YEAR],SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),6,2) as [MONTH]"
                                    + ",LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,(case when a.DC='借' then AMTLASTBLC ELSE 0 end) as AMTYEARDR,(case when a.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTYEARCR,AMTLASTBLC as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",(case when a.DC='借' then FCYLASTBLC ELSE 0 end) as FCYYEARDR,(case when a.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYYEARCR,FCYLASTBLC as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",(case when a.DC='借' then QTYLASTBLC ELSE 0 end) as QTYYEARDR,(case when a.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYYEARCR,QTYLASTBLC as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",'" + companyid + "' as CORPID,'False' as ISDELETE,'' as DELETEUSER,getdate() as DELETETIME,'" + strUserID + "' as CREATEUSER,getdate() as CREATETIME,'" + strUserID + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'True' as ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE "
                                    + "from VW_cw_genleg_accitems_gl as a where [ACCYEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and ACCATTRIBUTE='损益' and a.GID NOT in (SELECT b.gid from (select * from VW_cw_genleg_accitems_gl where 1=1 and [ACCYEAR]='" + VYEAR + "' and ACCDATE='" + VYEAR + "-" + VMONTH + "' and ACCATTRIBUTE='损益') as b, (select * from VW_cw_genleg_accitems_gl where 1=1 and [ACCYEAR]='" + VYEAR + "' and ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and ACCATTRIBUTE='损益') as c where b.STARTGID=c.STARTGID and b.LINKGID=c.LINKGID and b.DEPTACC=c.DEPTACC and b.EMPLACC=c.EMPLACC and b.CORPACC=c.CORPACC and b.ITEMACC=c.ITEMACC and b.CURRENCY=c.CURRENCY)";
                        // New next-month profit-and-loss rows carry this month's LASTDR, LASTCR
                        // and LASTBLC over unchanged while their movement restarts at 0. An
                        // account ending the month with AMTLASTDR 500 therefore starts the next
                        // month with AMTLASTDR 500 and AMTDR 0.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                    }
                    else
                    {
                        // There are no next-month profit-and-loss rows, so all of this month's
                        // profit-and-loss rows are copied forward.
                        string str3 = "INSERT INTO cw_genleg_accitems (GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,ACCDATE)"
                                    + " select newid() as GID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,4) as [YEAR],SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),6,2) as [MONTH]"
                                    + ",LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,(case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) as AMTYEARDR,(case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTYEARCR,AMTLASTBLC as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) as FCYYEARDR,(case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYYEARCR,FCYLASTBLC as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) as QTYYEARDR,(case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYYEARCR,QTYLASTBLC as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",'" + companyid + "' as CORPID,'False' as ISDELETE,'' as DELETEUSER,getdate() as DELETETIME,'" + strUserID + "' as CREATEUSER,getdate() as CREATETIME,'" + strUserID + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'True' as ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE "
                                    + "from cw_genleg_accitems INNER JOIN cw_accitems_gl ON cw_genleg_accitems.LINKGID = cw_accitems_gl.GID where cw_accitems_gl.[YEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and cw_accitems_gl.ACCATTRIBUTE='损益'";
                        // This path copies every profit-and-loss row of the closed month, chosen
                        // by the account's [YEAR] and by the month taken from VOUDATE's string
                        // form. It uses the same column rules as the deduplicating insert.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                    }
                }
                else
                {
                    // Reached only when the profit-and-loss query returned no DataSet. The
                    // statement is the same full copy as in the empty-result branch above.
                    string str3 = "INSERT INTO cw_genleg_accitems (GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,ACCDATE)"
                                    + " select newid() as GID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,4) as [YEAR],SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),6,2) as [MONTH]"
                                    + ",LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,(case when cw_accitems_gl.DC='借' then AMTLASTBLC ELSE 0 end) as AMTYEARDR,(case when cw_accitems_gl.DC='贷' then AMTLASTBLC ELSE 0 end) as AMTYEARCR,AMTLASTBLC as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then FCYLASTBLC ELSE 0 end) as FCYYEARDR,(case when cw_accitems_gl.DC='贷' then FCYLASTBLC ELSE 0 end) as FCYYEARCR,FCYLASTBLC as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC"
                                    + ",(case when cw_accitems_gl.DC='借' then QTYLASTBLC ELSE 0 end) as QTYYEARDR,(case when cw_accitems_gl.DC='贷' then QTYLASTBLC ELSE 0 end) as QTYYEARCR,QTYLASTBLC as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC"
                                    + ",'" + companyid + "' as CORPID,'False' as ISDELETE,'' as DELETEUSER,getdate() as DELETETIME,'" + strUserID + "' as CREATEUSER,getdate() as CREATETIME,'" + strUserID + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,'True' as ISENABLE"
                                    + ",PFADR,PFACR,STARTGID,SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE "
                                    + "from cw_genleg_accitems INNER JOIN cw_accitems_gl ON cw_genleg_accitems.LINKGID = cw_accitems_gl.GID where cw_accitems_gl.[YEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and cw_accitems_gl.ACCATTRIBUTE='损益'";
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                }

                // The closing record is written last, inside the same transaction as the
                // carry-over. It therefore exists only when every balance step above has
                // committed.
                string str4 = "INSERT INTO [cw_carry_over]([GID],[ACCDATE],[YEAR],[MONTH],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),'" + VYEAR + "-" + VMONTH + "','" + VYEAR + "','" + VMONTH + "','" + companyid + "','" + strUserID + "',GETDATE())";
                // The record stores the padded month, for example ACCDATE '2023-03', YEAR '2023'
                // and MONTH '03'. No earlier record is looked up first, so closing the same month
                // again adds another cw_carry_over row. The balance rows, by contrast, are
                // recomputed in place or skipped by the duplicate check.
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str4);

                // After this commit, the month close is permanent as far as this method is
                // concerned. None of the December stages below can undo it, even when they fail
                // and the method reports failure.
                trans.Commit();
            }
            catch (Exception)
            {
                // Rollback discards every update and insert of both passes together with the
                // closing record. The exception is neither rethrown nor kept, so the caller sees
                // only the fixed message, which asks the user to retry.
                trans.Rollback();
                result.Success = false;
                result.Message = "操作出现错误，请重试!";
                return result;
            }
            finally
            {
                // The finally block runs after a commit and after the early return in the catch
                // alike. The connection is therefore closed and the transaction disposed on both
                // paths, before control moves on or leaves the method.
                SqlHelper.CloseConnection();
                trans.Dispose();
            }
            

            #endregion


            //如果当前为12月，则自动增加下一年会计科目及余额信息
            if (VMONTH == "12")
            {
                // isShowCopy reports through Message. Only the text "0" triggers onCopy, which
                // sets up next year's accounts before the balances are relinked.
                string len = MsCwAccitemsGlDAL.MsCwAccitemsGlDAL.isShowCopy((int.Parse(VYEAR) + 1).ToString()).Message.ToString().Trim();
                if (len == "0")
                {
                    // onCopy runs with no transaction and no try around it. If it throws, the
                    // exception reaches the caller, while the month-close transaction above stays
                    // committed.
                    MsCwAccitemsGlDAL.MsCwAccitemsGlDAL.onCopy();
                }
                //增加会计科目余额为12月存在但下一年1月份没有数据的余额信息
                #region 增加会计科目余额

                int SHOWFLAG = 0;
                // SHOWFLAG becomes 1 only if one of the two fold queries in this transaction
                // returns rows. The delete, account copy and relink stages all check it, so a
                // December closing with no qualifying January rows changes no accounts or links.
                trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                // This transaction folds next-year January movement into the January rows the
                // month close just produced, which are still linked to this year's accounts. The
                // January rows under next-year accounts are only read here.
                try
                {

                    //update原来有的课程
                    string ss = "select ACCID,ACCNAME,GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                    + ",AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR=isnull((SELECT AMTDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),AMTCR=isnull((SELECT AMTCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),AMTBLC=isnull((SELECT AMTBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",AMTLASTDR=isnull((AMTYEARDR+isnull((SELECT AMTDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0),AMTLASTCR=isnull((AMTYEARCR+isnull((SELECT AMTCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0),AMTLASTBLC=isnull((AMTYEARBLC+isnull((SELECT AMTBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0)"
                    + ",FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR=isnull((SELECT FCYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),FCYCR=isnull((SELECT FCYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),FCYBLC=isnull((SELECT FCYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",FCYLASTDR=isnull((FCYYEARDR+isnull((SELECT FCYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0),FCYLASTCR=isnull((FCYYEARCR+isnull((SELECT FCYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0),FCYLASTBLC=isnull((FCYYEARBLC+isnull((SELECT FCYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0)"
                    + ",QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR=isnull((SELECT QTYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),QTYCR=isnull((SELECT QTYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),QTYBLC=isnull((SELECT QTYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",QTYLASTDR=isnull((QTYYEARDR+isnull((SELECT QTYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0),QTYLASTCR=isnull((QTYYEARCR+isnull((SELECT QTYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0),QTYLASTBLC=isnull((QTYYEARBLC+isnull((SELECT QTYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)),0)"
                    + ",ISENABLE=isnull((SELECT ISENABLE from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),CORPID,ISDELETE,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME"
                    + ",PFADR,PFACR,STARTGID,ACCDATE" 
                    + " from VW_cw_genleg_accitems_gl as a"
                    + " where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and ACCATTRIBUTE<>'损益' and [ACCYEAR]='" + VYEAR + "' and CORPID='" + companyid + "'"
                    + " ORDER BY ACCID";
                    // ORDER BY ACCID only fixes the order in which the updates run; the rows are
                    // independent.
                    DataSet ds7 = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, ss);
                    // Each returned row is a January balance-sheet row still linked to a this-year
                    // account. Its YEAR columns stay as carried over. Its movement is taken from
                    // the January row with the same ACCID and auxiliary keys under next year's
                    // accounts, and LAST is YEAR plus that movement. For example, AMTYEARDR 1000
                    // plus a next-year-linked AMTDR 300 gives AMTDR 300 and AMTLASTDR 1300. With
                    // no such row, both fall back to 0 and AMTLASTDR stays 1000.
                    if (ds7 != null)
                    {
                        // An empty result leaves SHOWFLAG at 0 unless the profit-and-loss fold
                        // query below finds rows.
                        if (ds7.Tables[0].Rows.Count > 0)
                        {
                            //update
                            SHOWFLAG = 1;
                            for (int i = 0; i < ds7.Tables[0].Rows.Count; i++)
                            {
                                // Unlike the month-close updates, this one also overwrites the DR,
                                // CR and BLC movement columns. The movement now comes from the
                                // next-year-linked January row, which the later delete removes.
                                string sql = "update cw_genleg_accitems set AMTYEARDR=" + ds7.Tables[0].Rows[i]["AMTYEARDR"].ToString().Trim() + ",AMTYEARCR=" + ds7.Tables[0].Rows[i]["AMTYEARCR"].ToString().Trim() + ","
                                            + "AMTYEARBLC=" + ds7.Tables[0].Rows[i]["AMTYEARBLC"].ToString().Trim() + ",AMTDR=" + ds7.Tables[0].Rows[i]["AMTDR"].ToString().Trim() + ""
                                            + ",AMTCR=" + ds7.Tables[0].Rows[i]["AMTCR"].ToString().Trim() + ",AMTBLC=" + ds7.Tables[0].Rows[i]["AMTBLC"].ToString().Trim() + ""
                                            + ",AMTLASTDR=" + ds7.Tables[0].Rows[i]["AMTLASTDR"].ToString().Trim() + ",AMTLASTCR=" + ds7.Tables[0].Rows[i]["AMTLASTCR"].ToString().Trim() + ""
                                            + ",AMTLASTBLC=" + ds7.Tables[0].Rows[i]["AMTLASTBLC"].ToString().Trim() + ",FCYYEARDR=" + ds7.Tables[0].Rows[i]["FCYYEARDR"].ToString().Trim() + ""
                                            + ",FCYYEARCR=" + ds7.Tables[0].Rows[i]["FCYYEARCR"].ToString().Trim() + ",FCYYEARBLC=" + ds7.Tables[0].Rows[i]["FCYYEARBLC"].ToString().Trim() + ""
                                            + ",FCYDR=" + ds7.Tables[0].Rows[i]["FCYDR"].ToString().Trim() + ",FCYCR=" + ds7.Tables[0].Rows[i]["FCYCR"].ToString().Trim() + ""
                                            + ",FCYBLC=" + ds7.Tables[0].Rows[i]["FCYBLC"].ToString().Trim() + ",FCYLASTDR=" + ds7.Tables[0].Rows[i]["FCYLASTDR"].ToString().Trim() + ""
                                            + ",FCYLASTCR=" + ds7.Tables[0].Rows[i]["FCYLASTCR"].ToString().Trim() + ",FCYLASTBLC=" + ds7.Tables[0].Rows[i]["FCYLASTBLC"].ToString().Trim() + ""
                                            + ",QTYYEARDR=" + ds7.Tables[0].Rows[i]["QTYYEARDR"].ToString().Trim() + ",QTYYEARCR=" + ds7.Tables[0].Rows[i]["QTYYEARCR"].ToString().Trim() + ""
                                            + ",QTYYEARBLC=" + ds7.Tables[0].Rows[i]["QTYYEARBLC"].ToString().Trim() + ",QTYDR=" + ds7.Tables[0].Rows[i]["QTYDR"].ToString().Trim() + ""
                                            + ",QTYCR=" + ds7.Tables[0].Rows[i]["QTYCR"].ToString().Trim() + ",QTYBLC=" + ds7.Tables[0].Rows[i]["QTYBLC"].ToString().Trim() + ""
                                            + ",QTYLASTDR=" + ds7.Tables[0].Rows[i]["QTYLASTDR"].ToString().Trim() + ",QTYLASTCR=" + ds7.Tables[0].Rows[i]["QTYLASTCR"].ToString().Trim() + ""
                                            + ",QTYLASTBLC=" + ds7.Tables[0].Rows[i]["QTYLASTBLC"].ToString().Trim() + ""
                                            + ",CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where GID='" + ds7.Tables[0].Rows[i]["GID"].ToString().Trim() + "'";

                                // Each update is keyed by the GID of the this-year-linked row. The
                                // next-year-linked row read by the subqueries stays as it is until
                                // the delete transaction that follows.
                                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                            }
                        }
                    }

                    //开始损益科目了
                    string sss = "select ACCID,ACCNAME,GID,[YEAR],[MONTH],LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY"
                    + ",AMTYEARDR=0,AMTYEARCR=0,AMTYEARBLC=0,AMTDR=isnull((SELECT AMTDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),AMTCR=isnull((SELECT AMTCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),AMTBLC=isnull((SELECT AMTBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",AMTLASTDR=isnull((SELECT AMTDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),AMTLASTCR=isnull((SELECT AMTCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),AMTLASTBLC=isnull((SELECT AMTBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",FCYYEARDR=0,FCYYEARCR=0,FCYYEARBLC=0,FCYDR=isnull((SELECT FCYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),FCYCR=isnull((SELECT FCYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),FCYBLC=isnull((SELECT FCYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",FCYLASTDR=isnull((SELECT FCYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),FCYLASTCR=isnull((SELECT FCYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),FCYLASTBLC=isnull((SELECT FCYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",QTYYEARDR=0,QTYYEARCR=0,QTYYEARBLC=0,QTYDR=isnull((SELECT QTYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),QTYCR=isnull((SELECT QTYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),QTYBLC=isnull((SELECT QTYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",QTYLASTDR=isnull((SELECT QTYDR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),QTYLASTCR=isnull((SELECT QTYCR from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),QTYLASTBLC=isnull((SELECT QTYBLC from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0)"
                    + ",ISENABLE=isnull((SELECT ISENABLE from VW_cw_genleg_accitems_gl where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and [ACCYEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=a.ACCID AND DEPTACC=a.DEPTACC AND EMPLACC=a.EMPLACC AND CORPACC=a.CORPACC AND ITEMACC=a.ITEMACC AND CURRENCY=a.CURRENCY),0),CORPID,ISDELETE,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME"
                    + ",PFADR,PFACR,STARTGID,ACCDATE" 
                    + " from VW_cw_genleg_accitems_gl as a"
                    + " where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and ACCATTRIBUTE='损益' and [ACCYEAR]='" + VYEAR + "' and CORPID='" + companyid + "'"
                    + " ORDER BY ACCID";
                    // For profit-and-loss rows the YEAR columns are forced to 0, and LAST equals
                    // the next-year-linked movement alone, so cumulative figures restart with the
                    // new year. For example, a next-year-linked January row with AMTDR 80 and
                    // AMTBLC 80 gives AMTYEARDR 0, AMTDR 80, AMTLASTDR 80 and AMTLASTBLC 80,
                    // whatever the December totals were.
                    DataSet ds3 = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, sss);
                    if (ds3 != null)
                    {
                        if (ds3.Tables[0].Rows.Count > 0)
                        {
                            //update
                            SHOWFLAG = 1;
                            // As in the balance-sheet fold, each row is written back by its own
                            // GID. Setting SHOWFLAG before the loop means even one matched row
                            // enables the delete, copy and relink stages.
                            for (int i = 0; i < ds3.Tables[0].Rows.Count; i++)
                            {
                                string sql = "update cw_genleg_accitems set AMTYEARDR=" + ds3.Tables[0].Rows[i]["AMTYEARDR"].ToString().Trim() + ",AMTYEARCR=" + ds3.Tables[0].Rows[i]["AMTYEARCR"].ToString().Trim() + ","
                                            + "AMTYEARBLC=" + ds3.Tables[0].Rows[i]["AMTYEARBLC"].ToString().Trim() + ",AMTDR=" + ds3.Tables[0].Rows[i]["AMTDR"].ToString().Trim() + ""
                                            + ",AMTCR=" + ds3.Tables[0].Rows[i]["AMTCR"].ToString().Trim() + ",AMTBLC=" + ds3.Tables[0].Rows[i]["AMTBLC"].ToString().Trim() + ""
                                            + ",AMTLASTDR=" + ds3.Tables[0].Rows[i]["AMTLASTDR"].ToString().Trim() + ",AMTLASTCR=" + ds3.Tables[0].Rows[i]["AMTLASTCR"].ToString().Trim() + ""
                                            + ",AMTLASTBLC=" + ds3.Tables[0].Rows[i]["AMTLASTBLC"].ToString().Trim() + ",FCYYEARDR=" + ds3.Tables[0].Rows[i]["FCYYEARDR"].ToString().Trim() + ""
                                            + ",FCYYEARCR=" + ds3.Tables[0].Rows[i]["FCYYEARCR"].ToString().Trim() + ",FCYYEARBLC=" + ds3.Tables[0].Rows[i]["FCYYEARBLC"].ToString().Trim() + ""
                                            + ",FCYDR=" + ds3.Tables[0].Rows[i]["FCYDR"].ToString().Trim() + ",FCYCR=" + ds3.Tables[0].Rows[i]["FCYCR"].ToString().Trim() + ""
                                            + ",FCYBLC=" + ds3.Tables[0].Rows[i]["FCYBLC"].ToString().Trim() + ",FCYLASTDR=" + ds3.Tables[0].Rows[i]["FCYLASTDR"].ToString().Trim() + ""
                                            + ",FCYLASTCR=" + ds3.Tables[0].Rows[i]["FCYLASTCR"].ToString().Trim() + ",FCYLASTBLC=" + ds3.Tables[0].Rows[i]["FCYLASTBLC"].ToString().Trim() + ""
                                            + ",QTYYEARDR=" + ds3.Tables[0].Rows[i]["QTYYEARDR"].ToString().Trim() + ",QTYYEARCR=" + ds3.Tables[0].Rows[i]["QTYYEARCR"].ToString().Trim() + ""
                                            + ",QTYYEARBLC=" + ds3.Tables[0].Rows[i]["QTYYEARBLC"].ToString().Trim() + ",QTYDR=" + ds3.Tables[0].Rows[i]["QTYDR"].ToString().Trim() + ""
                                            + ",QTYCR=" + ds3.Tables[0].Rows[i]["QTYCR"].ToString().Trim() + ",QTYBLC=" + ds3.Tables[0].Rows[i]["QTYBLC"].ToString().Trim() + ""
                                            + ",QTYLASTDR=" + ds3.Tables[0].Rows[i]["QTYLASTDR"].ToString().Trim() + ",QTYLASTCR=" + ds3.Tables[0].Rows[i]["QTYLASTCR"].ToString().Trim() + ""
                                            + ",QTYLASTBLC=" + ds3.Tables[0].Rows[i]["QTYLASTBLC"].ToString().Trim() + ""
                                            + ",CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where GID='" + ds3.Tables[0].Rows[i]["GID"].ToString().Trim() + "'";

                                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                            }
                        }
                    }

                    // Committing here makes the folded figures durable on their own. The delete,
                    // account copy and relink below each start from this committed state in
                    // separate transactions.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Only the fold transaction is rolled back. The month close committed earlier
                    // remains, and the method returns before SHOWFLAG is ever consulted.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "操作出现错误，请重试!";
                    return result;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    trans.Dispose();
                }

                // The delete runs in its own transaction. The updates at 314 and 357 are already
                // committed when it starts.
                trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    if (SHOWFLAG == 1)
                    {


                        // Deletes January rows of next year that hang off next-year accounts whose
                        // ACCID also exists this year. Their movements were already folded into
                        // the this-year-linked January rows by the two updates before, so keeping
                        // them would leave two rows per account after the relink at 451. This runs
                        // only when SHOWFLAG is 1, meaning one of those updates found rows;
                        // otherwise nothing was folded in and nothing may be dropped.
                        string str6 = "delete from cw_genleg_accitems where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and LINKGID in (SELECT gid from cw_accitems_gl WHERE [YEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID in (SELECT ACCID from cw_accitems_gl WHERE [YEAR]='" + VYEAR + "'))";
                        // Only January rows whose next-year account has an ACCID that also appears
                        // in this year's chart are removed. January rows on accounts that exist
                        // only in next year survive with their own links and are untouched by the
                        // relink.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str6);
                    }
                    // The commit also runs when SHOWFLAG is 0 and no statement was executed in
                    // this transaction.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // A failed delete rolls back only itself. The fold updates stay committed and
                    // the relink is never reached.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "操作出现错误，请重试!";
                    return result;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    trans.Dispose();
                }


                //插入没有的科目
                trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    if (SHOWFLAG == 1)
                    {
                    // Copies into next year's chart every account from this year whose ACCID is
                    // missing there, so the relink at 451 can find a target for each. The parent
                    // is found by dropping the last two characters of ACCID: for '100201' it looks
                    // up '1002' in next year. If no such parent exists, the old PACCGID is kept.
                    // New accounts start with ISENABLE 0 and MONTH '01'.
                    string str3 = "INSERT INTO [cw_accitems_gl]([GID],[ACCID],[ACCNAME],[DETAILED],[DC],[ISFCY],[ISDEPTACC],[ISEMPLACC],[ISCORPACC],[ISITEMACC],[REMARKS],[YEAR],[MONTH],[PACCGID],[ACCATTRIBUTE],[ISENABLE],[ACCTYPE]) "
                                    + " SELECT NEWID() as GID,[ACCID],[ACCNAME],[DETAILED],[DC],[ISFCY],[ISDEPTACC],[ISEMPLACC],[ISCORPACC],[ISITEMACC],[REMARKS],SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) as [YEAR],'01' as [MONTH],[PACCGID]=ISNULL((SELECT top 1 gid from cw_accitems_gl where [YEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) and ACCID=SUBSTRING(convert(varchar,a.ACCID,23),1,(len(a.ACCID)-2))),[PACCGID]),[ACCATTRIBUTE],0 as [ISENABLE],[ACCTYPE] from cw_accitems_gl as a WHERE [YEAR]='" + VYEAR + "' and ACCID NOT in (SELECT ACCID from cw_accitems_gl WHERE [YEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4))";


                    // The NOT IN on ACCID adds each missing account at most once per closing. A
                    // later December closing for the same year finds those ACCIDs already present
                    // and inserts nothing. The parent lookup uses top 1, so when next year has
                    // several accounts with the parent ACCID, one of them is chosen.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str3);
                    }
                    // Once this commit is done, every ACCID of this year has at least one
                    // next-year account, which the relink's ACCID join expects.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "操作出现错误，请重试!";
                    return result;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    trans.Dispose();
                }

                // The relink gets its own transaction after both the delete and the account copy
                // have committed, so its ACCID join sees the final next-year chart.
                trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    if (SHOWFLAG == 1)
                    {
                    // Re-points January rows still linked to this year's accounts onto the
                    // next-year account with the same ACCID. It must run after the delete at 400,
                    // so no duplicate is left behind. It must also run after the insert at 425, so
                    // every ACCID has a next-year target. If no target is found, the subquery
                    // yields NULL for LINKGID.
                    string str7 = "update cw_genleg_accitems SET LINKGID=(select top 1 bGID from (select a.GID as aGID,b.GID as bGID from (select gid,ACCID from cw_accitems_gl where [year]='" + VYEAR + "' GROUP by gid,ACCID) as a INNER JOIN (select gid,ACCID from cw_accitems_gl where [year]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) GROUP by gid,ACCID) as b  on a.ACCID=b.ACCID ) as c  where c.aGID=cw_genleg_accitems.LINKGID),CORPID='"+companyid+"',MODIFIEDUSER='"+strUserID+"',MODIFIEDTIME=GETDATE() where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and LINKGID in (SELECT gid from cw_accitems_gl WHERE [YEAR]='" + VYEAR + "')";   
                    // For example, a January row linked to this year's GID for ACCID '1002' is
                    // moved to next year's GID for ACCID '1002'. GROUP BY gid,ACCID only collapses
                    // exact duplicates, and top 1 picks one target when an ACCID occurs more than
                    // once in next year. Afterwards, the January rows selected here carry a
                    // next-year link or NULL. The initial-entry and ISENABLE updates, which select
                    // by next-year links, therefore include the linked ones.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str7);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // A failed relink rolls back only itself. The deleted rows and the copied
                    // accounts stay committed.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "操作出现错误，请重试!";
                    return result;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    trans.Dispose();
                }
                #endregion

                //修改科目余余额表中的初始化录入字段
                trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                // This stage runs on every December closing, not only when SHOWFLAG is 1. It
                // therefore also covers January rows that were linked to next-year accounts before
                // this closing began.
                try
                {
                    //有期初余额或累计本年借贷余额就修改为已初始化录入
                    string sql = "UPDATE cw_genleg_accitems set IsInitialEntry=1,CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() WHERE ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7) and LINKGID in (select gid from cw_accitems_gl where year=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4)) and (QTYYEARDR<>0 or QTYYEARCR<>0 or QTYYEARBLC<>0)";

                    // Only the three quantity year columns are tested. A row whose amount or
                    // foreign-currency year figures are nonzero but whose quantity figures are all
                    // 0 keeps its current IsInitialEntry value.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                    //下一年的科目及余额设为未启用
                    int flag = 0;
                    // Marks all next-year balances and accounts as not enabled. Both updates share
                    // one transaction, so either both apply or neither does.
                    string sql2 = "UPDATE cw_genleg_accitems set ISENABLE=" + flag + ",CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() WHERE LINKGID in (select gid from cw_accitems_gl where year=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4))";
                    // sql2 selects by LINKGID alone, so it disables balance rows of every month of
                    // next year, not only January. sql3 disables every next-year account,
                    // including those just copied, which were already inserted with ISENABLE 0.
                    string sql3 = "UPDATE cw_accitems_gl set ISENABLE=" + flag + " WHERE [YEAR]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4)";
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql2);
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql3);


                    trans.Commit();
                }
                catch (Exception)
                {
                    // Rolling back here leaves both the initial-entry flags and the ISENABLE
                    // values as they were before this transaction, since all three updates share
                    // it.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "操作出现错误，请重试!";
                    return result;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    trans.Dispose();
                }
                

                // ACCDATE6 is passed unchanged to each report isSaveRow call below.
                string ACCDATE6 = BasicDataRefDAL.GetACCDATE();
                // A count of zero means no balance-sheet template detail points at a next-year
                // account yet. Only then are the templates generated and relinked, so a second
                // December closing leaves existing ones alone.
                string strsql9 = "select count(*) as inum from cw_sofp_template_detail WHERE [ACCGID] in (select gid from cw_accitems_gl where year=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4))";
                // int.Parse sits outside any try. If GetStrSQL returns anything that is not an
                // integer, the exception reaches the caller after every earlier stage has
                // committed. Next year is taken from the month after DATENow, for example '2024'
                // for a closing dated 2023-12-31.
                int inum9 = int.Parse(da.GetStrSQL("inum", strsql9));

                if (inum9 == 0)
                {

                    //执行自动保存执行更新4个报表的SQL文
                    RptCwSofpDAL.RptCwSofpDAL.isSaveRow("formRptCwSofpIndex", ACCDATE6, strUserID, companyid);
                    //资产负债表
                    trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                    // The relink transaction starts only after isSaveRow has returned. It
                    // therefore works on the template details present in the database at that
                    // moment, including any that isSaveRow has just written.
                    try
                    {
                        // Maps each template detail of next month's balance-sheet templates from
                        // this year's account GID to the next-year GID with the same ACCID. A
                        // detail without a match gets NULL.
                        string str2 = "update cw_sofp_template_detail SET ACCGID=(select top 1 bGID from (select a.GID as aGID,b.GID as bGID from (select gid,ACCID from cw_accitems_gl where [year]='" + VYEAR + "' GROUP by gid,ACCID) as a,(select gid,ACCID from cw_accitems_gl where [year]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) GROUP by gid,ACCID) as b where a.ACCID=b.ACCID) as c where c.aGID=cw_sofp_template_detail.ACCGID and LINKGID in (select gid from cw_sofp_template where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7))) where LINKGID in (select gid from cw_sofp_template where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7))";
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str2);

                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        // Returning here skips the profit-and-loss template, account currency,
                        // exchange-rate and cash-flow steps for this closing. Everything committed
                        // before stays as it is.
                        trans.Rollback();
                        result.Success = false;
                        result.Message = "操作出现错误，请重试!";
                        return result;
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                        trans.Dispose();
                    }
                }

                                // Same guard as at 503, for the profit-and-loss templates.
                                string strsql10 = "select count(*) as inum from cw_pl_template_detail WHERE [ACCGID] in (select gid from cw_accitems_gl where year=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4))";
                // The count is taken after the balance-sheet template step has committed. Its
                // int.Parse is also outside any try, so a non-numeric result escapes to the
                // caller.
                int inum0 = int.Parse(da.GetStrSQL("inum", strsql10));

                if (inum0 == 0)
                {

                    // Called with the same ACCDATE6 as the balance-sheet report, outside any
                    // transaction of this method. The relink below runs only after it returns.
                    RptCwPLDAL.RptCwPLDAL.isSaveRow("formRptCwPLIndex", ACCDATE6, strUserID, companyid);

                    //损益表
                    trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                    try
                    {
                        // Same ACCID-based relink as at 515, applied to next month's
                        // profit-and-loss templates.
                        string str2 = "update cw_pl_template_detail SET ACCGID=(select top 1 bGID from (select a.GID as aGID,b.GID as bGID from (select gid,ACCID from cw_accitems_gl where [year]='" + VYEAR + "' GROUP by gid,ACCID) as a,(select gid,ACCID from cw_accitems_gl where [year]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) GROUP by gid,ACCID) as b where a.ACCID=b.ACCID) as c where c.aGID=cw_pl_template_detail.ACCGID and LINKGID in (select gid from cw_pl_template where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7))) where LINKGID in (select gid from cw_pl_template where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7))";
                        // Every detail of next month's profit-and-loss templates has its ACCGID
                        // mapped by ACCID. For example, this year's GID for an account '6001'
                        // becomes next year's GID for '6001'.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str2);
                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        trans.Rollback();
                        result.Success = false;
                        result.Message = "操作出现错误，请重试!";
                        // Returning here skips the account currency, exchange-rate and cash-flow
                        // steps. The templates already generated and relinked remain.
                        return result;
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                        trans.Dispose();
                    }
                }

                
                //如果下一年科目辅助核算原币为空，则从本年复制
                string strsql11 = "select count(*) as inum from cw_accitems_currency WHERE [LINKGID] in (select gid from cw_accitems_gl where year=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4))";

                // The currency copy is guarded by this count, so it happens at most once per next
                // year. Once any currency row links to a next-year account, later December
                // closings skip it entirely.
                int inum = int.Parse(da.GetStrSQL("inum", strsql11));

                if (inum == 0)
                {

                    //生成所有科目的辅助核算原币
                    trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                    try
                    {
                        // Each of this year's account-currency rows is copied with LINKGID
                        // remapped by ACCID to next year's account GID. CORPID and CREATEUSER are
                        // copied from the source row; only CREATETIME is new.
                        string str9 = "INSERT INTO [cw_accitems_currency]([GID],[LINKGID],[CURRENCY],[CORPID],[CREATEUSER],[CREATETIME]) SELECT NEWID() as GID,[LINKGID]=(select top 1 bGID from ("
                                       + "\tselect a.GID as aGID,b.GID as bGID"
                                       + "\tfrom (select gid,ACCID from cw_accitems_gl where [year]='" + VYEAR + "' GROUP by gid,ACCID) as a"
                                       + "\t,(select gid,ACCID from cw_accitems_gl where [year]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) GROUP by gid,ACCID) as b"
                                       + "\twhere a.ACCID=b.ACCID) as c  where c.aGID=[cw_accitems_currency].LINKGID),[CURRENCY],[CORPID],[CREATEUSER],GETDATE() as [CREATETIME] from "
                                       + "[cw_accitems_currency] where [LINKGID] in (select gid from cw_accitems_gl where [year]='" + VYEAR + "')";

                        // For example, a this-year currency row linked to the GID of ACCID '1002'
                        // with CURRENCY 'USD' becomes a new 'USD' row linked to next year's '1002'
                        // GID. A source account with no next-year ACCID match yields a row whose
                        // LINKGID is NULL.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str9);
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Only the currency copy is rolled back. All earlier December stages stay
                        // committed, and the exchange-rate and cash-flow steps are skipped.
                        trans.Rollback();
                        result.Success = false;
                        result.Message = "操作出现错误，请重试!";
                        return result;
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                        trans.Dispose();
                    }

                }


                


                //自动保存币种汇率信息
                string strsql12 = "select * from code_currency where CODENAME<>'RMB'";

                // Unlike the other year-end steps, this one has no count guard. Every December
                // closing reads all currency codes except 'RMB' and saves a rate for each.
                DataSet ds10 = da.GetAllSQL(strsql12);
                if (ds10 != null)
                {
                    if (ds10.Tables[0].Rows.Count > 0)
                    {
                        for (var i = 0; i < ds10.Tables[0].Rows.Count; i++)
                        {

                            // Each call receives only the currency code, the user and the company;
                            // the row's other columns are not used. An exception from it is not
                            // caught here and reaches the caller.
                            MsCwCurrencyRateDAL.MsCwCurrencyRateDAL.isSaveRow(ds10.Tables[0].Rows[i]["CODENAME"].ToString(), strUserID, companyid);
                        }
                    }
                }



                //执行自动保存功能：资金现金流量预算
                string strsql13 = "select count(*) as inum from cw_cfs_template_detail WHERE [ACCGID] in (select gid from cw_accitems_gl where year=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4))";

                // This is the same guard as for the balance-sheet and profit-and-loss templates,
                // applied to cash-flow template details. The count and its int.Parse again sit
                // outside any try.
                int inum13 = int.Parse(da.GetStrSQL("inum", strsql13));
                if (inum13 == 0)
                { 
                   
                // Generates one cash-flow template per model of the current STARTGID, then relinks
                // their accounts the same way as at 515. If there are no models, the relink is
                // skipped.
                string sqlcfs = "select GID from [cw_cfs_model] where STARTGID='"+STARTGID+"'";

                // Models are selected by the STARTGID read at the very start of the method, before
                // the month close ran.
                DataSet dscfs = da.GetAllSQL(sqlcfs);
                if (dscfs != null)
                {
                    if (dscfs.Tables[0].Rows.Count > 0)
                    {
                        // There is one isSaveRow call per model GID, each with the same ACCDATE6.
                        // All of them return before the single relink transaction below starts.
                        for (var i = 0; i < dscfs.Tables[0].Rows.Count; i++)
                        {

                            RptCwCfsDAL.RptCwCfsDAL.isSaveRow(dscfs.Tables[0].Rows[i]["GID"].ToString(), ACCDATE6, strUserID, companyid);
                        }


                        // The relink runs once for all generated cash-flow templates, because its
                        // WHERE clause selects every template whose ACCDATE is next month rather
                        // than one model at a time.
                        trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                        try
                        {

                            string str2 = "update cw_cfs_template_detail SET ACCGID=(select top 1 bGID from (select a.GID as aGID,b.GID as bGID from (select gid,ACCID from cw_accitems_gl where [year]='" + VYEAR + "' GROUP by gid,ACCID) as a,(select gid,ACCID from cw_accitems_gl where [year]=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,4) GROUP by gid,ACCID) as b where a.ACCID=b.ACCID) as c where c.aGID=cw_cfs_template_detail.ACCGID and LINKGID in (select gid from cw_cfs_template where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7))) where LINKGID in (select gid from cw_cfs_template where ACCDATE=SUBSTRING(convert(varchar,dateadd(month,1,('" + DATENow + "')),23),1,7))";

                            // Each detail's ACCGID is mapped from this year's account GID to next
                            // year's GID with the same ACCID. A detail whose ACCGID has no such
                            // match is set to NULL.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, str2);

                            trans.Commit();
                        }
                        catch (Exception)
                        {
                            // A failure here rolls back only the cash-flow relink. The generated
                            // cash-flow templates and every earlier stage remain committed.
                            trans.Rollback();
                            result.Success = false;
                            result.Message = "操作出现错误，请重试!";
                            return result;
                        }
                        finally
                        {
                            SqlHelper.CloseConnection();
                            trans.Dispose();
                        }
                    }
                }

                }


            }
            // Also reached for non-December closings and when every year-end guard skipped its
            // work.
            result.Success = true;
            // Message has not been assigned on the success path, so the returned text is the
            // success prefix '操作成功' followed by whatever DBResult starts with.
            result.Message = "操作成功" + result.Message;
            return result;
        }
    }
}
