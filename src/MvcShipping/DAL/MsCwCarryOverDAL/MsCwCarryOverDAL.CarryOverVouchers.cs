/*
 * Runs the month-end carry-over for the month of the header's VOUDATE, in stages that each commit
 * their own SqlTransaction. AddEdit first saves the four carry-over account names through
 * GetCarryParameters and deletes the month's earlier carry-over vouchers. When the exchange option
 * is on, it revalues foreign-currency balances at the rates in bodyList and posts gain and loss
 * lines. It then closes profit-and-loss accounts into the current-year-profits account and, in
 * period 12, moves that balance on to undistributed profit. The order matters: the profit query
 * reads the exchange vouchers just committed, the year-end step uses the profit stage's net
 * balance, and one vouNo counter numbers every voucher in sequence.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using System.Collections.Generic;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsCwCarryOver;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsCwCarryOverDAL
{
    public partial class MsCwCarryOverDAL
    {
        /// <summary>
        /// Returns a DBResult whose Success is true only when every stage that ran has committed.
        /// Any exception rolls back the transaction of the stage it occurred in and returns at
        /// once, with Success false and the fixed retry message. Stages committed before that point
        /// stay in the database. headData supplies the date, voucher kind, starting number, option
        /// flags and the four account names. bodyList holds one entry per foreign currency, with
        /// its period-end rate in FCYEXRATE2.
        /// </summary>
        public static DBResult AddEdit(MsCwVouchersGl2 headData, List<MsCwVouitemsGl2> bodyList, string strUserID, string strSHOWNAME, string companyid)
        {
            // One helper serves all the plain lookups and string-built queries below. None of its
            // calls is given a sqlTransaction, so they run apart from the inserts' transactions.
            T_ALL_DA td_ALL_DA = new T_ALL_DA();
            // The trimmed header number is the first voucher number this run hands out. Later
            // steps parse it with int.Parse and add one, so it must hold digits only. Example: "5"
            // numbers the first carry-over voucher 5 and the next one 6.
            string vouNo = headData.VOUNO.ToString().Trim();
            DBResult dBResult = new DBResult();
            // This first transaction covers the settings upsert and the deletes. It is committed
            // before any new voucher is computed, so the balance queries that follow no longer see
            // the month's old carry-over vouchers.
            SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            string sql;
            try
            {
                // The table is read with top 1 and no filter, so it is treated as one settings row
                // shared by every company and user. An empty result leads to the insert; any other
                // value is the GID that the update targets.
                sql = "select top 1 gid from cw_carry_accitems With(NOLOCK)";
                string carryAccitemsGid = td_ALL_DA.GetStrSQL("gid", sql);
                if (carryAccitemsGid == "")
                {
                    // Saves the four account names chosen for this run; later stages look those
                    // accounts up again by name in cw_accitems_gl. The insert text does not use
                    // @GID, although GetCarryParameters supplies it.
                    sql = "INSERT INTO [cw_carry_accitems]([GID],[ExchangeGains],[ExchangeLoss],[CurrentYearProfits],[UndistributedProfit],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),@ExchangeGains,@ExchangeLoss,@CurrentYearProfits,@UndistributedProfit,@CORPID,@MODIFIEDUSER,GETDATE())";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                else
                {
                    // Overwrites the existing row with this call's names, company and user, and
                    // stamps the server time.
                    sql = "UPDATE [cw_carry_accitems] SET [ExchangeGains] = @ExchangeGains,[ExchangeLoss] = @ExchangeLoss,[CurrentYearProfits] = @CurrentYearProfits,[UndistributedProfit] = @UndistributedProfit,[CORPID] = @CORPID,[MODIFIEDUSER] = @MODIFIEDUSER,[MODIFIEDTIME] = GETDATE() WHERE [GID] = @GID";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                // Items are deleted before their headers because the item delete finds its ORDNO
                // values through Cw_Vouchers_Gl. If the headers went first, the subquery would
                // match nothing and the items would remain. The month is compared as the first
                // seven characters of style 23, so a VOUDATE of 2023-12-31 matches every voucher
                // dated in 2023-12. All three carry-over types are cleared, so a rerun replaces
                // earlier results instead of adding to them.
                sql = "delete from Cw_Vouitems_Gl where ORDNO in (select ORDNO from Cw_Vouchers_Gl where (CarryOverType='期末调汇' or CarryOverType='结转损益' or CarryOverType='年末结转') and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,@VOUDATE,23),1,7))";
                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUDATE", headData.VOUDATE ?? "") });
                // Removes the carry-over headers for the same month and types. Vouchers of any
                // other CarryOverType are kept and feed the balance queries below.
                sql = "delete from Cw_Vouchers_Gl where (CarryOverType='期末调汇' or CarryOverType='结转损益' or CarryOverType='年末结转') and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,@VOUDATE,23),1,7)";
                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUDATE", headData.VOUDATE ?? "") });
                // After this commit the deletes stand even if a later stage fails; the month then
                // has no carry-over vouchers until the call is repeated.
                sqlTransaction.Commit();
            }
            catch (Exception)
            {
                // Any exception from the upsert or the deletes ends the call here. Control only
                // leaves after the finally block has run.
                sqlTransaction.Rollback();
                dBResult.Success = false;
                dBResult.Message = "操作出现错误，请重试!";
                return dBResult;
            }
            finally
            {
                // Runs on every exit from the try, including the return in the catch. The
                // connection is therefore released before the next stage opens its own
                // transaction.
                SqlHelper.CloseConnection();
                sqlTransaction.Dispose();
            }
            // The period is used as a 'yyyy-MM' string. It is parsed after appending '-01', its
            // first four characters select the account year in the queries, and Substring(5) gives
            // the month. Example: "2023-12" yields year 2023 and month 12.
            string aCCDATE = BasicDataRefDAL.GetACCDATE();
            // Two order numbers are drawn up front. Gain lines, and by default all exchange lines,
            // share exchangeOrdNo; lossOrdNo is used when loss lines go to a separate voucher.
            string exchangeOrdNo = getGid();
            string lossOrdNo = getGid();
            // These lists hold the exchange-adjustment headers and lines in memory; nothing is
            // written until the insert transaction further down.
            List<MsCwVouchersGl> exchangeVouchers = new List<MsCwVouchersGl>();
            List<MsCwVouitemsGl> exchangeItems = new List<MsCwVouitemsGl>();
            // The whole exchange-adjustment stage, its inserts included, runs only when the flag's
            // text is exactly "true". Otherwise control goes straight to the profit carry-over.
            if (headData.cbHLTZB.ToString().Trim() == "true")
            {
                if (bodyList != null)
                {
                    // With a null or empty bodyList no lines or headers are built, though the
                    // insert transaction below still opens and commits with nothing in it.
                    if (bodyList.Count > 0)
                    {
                        // exchangeItemNo runs across all currencies and both balancing lines, so
                        // ITEMNO keeps rising even for lines later moved to lossOrdNo. The totals
                        // are positive sums of gains and losses in local currency. The counters
                        // decide which headers are created.
                        int exchangeItemNo = 1;
                        decimal lossTotal = 0m;
                        decimal gainTotal = 0m;
                        int gainLineCount = 0;
                        int lossLineCount = 0;
                        // Each body entry names one currency and its period-end rate. Its
                        // revaluation lines join the same lists as every other currency's, so one
                        // voucher can span several currencies.
                        foreach (MsCwVouitemsGl2 current in bodyList)
                        {
                            // Doubling single quotes lets the currency code sit inside the quoted
                            // SQL literals below. The same escaped value is reused in the
                            // revaluation query.
                            string safeCurrency = current.FCYNO.ToString().Replace("'", "''");
                            // Resolves the currency's GID, which is the link to its rows in
                            // cw_currency_rate.
                            string currencyGid = td_ALL_DA.GetStrSQL("GID", "select top 1 GID from code_currency where CODENAME='" + safeCurrency + "'");
                            // Stores the new rate as the current period's end rate for this
                            // company and currency, skipping rows flagged as deleted. The
                            // statement runs at once through td_ALL_DA, so it stays in place even
                            // if the insert stage later rolls back.
                            string cmdText = "update cw_currency_rate set ENDRATE=" + current.FCYEXRATE2.ToString() + ",MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate() where (ISDELETE=0 or ISDELETE is null) and CORPID='" + companyid + "' and ACCDATE='" + aCCDATE + "' and LINKGID='" + currencyGid + "'";
                            td_ALL_DA.GetExecuteSqlCommand(cmdText);
                            // Works out the following period from the current one. Example:
                            // "2023-12" parses to 2023-12-01, AddMonths(1) gives 2024-01-01, and
                            // after zero-padding the month nextAccDate is "2024-01". For "2023-03"
                            // the result is "2023-04".
                            DateTime beginDate = DateTime.Parse(aCCDATE + "-01");
                            DateTime nextDate = beginDate.AddMonths(1);
                            string nextYear = nextDate.Year.ToString();
                            string nextMonth = nextDate.Month.ToString();
                            if (nextMonth.Length == 1)
                            {
                                nextMonth = "0" + nextMonth;
                            }
                            string nextAccDate = nextYear + "-" + nextMonth;
                            // Carries the new rate forward as the next period's beginning rate,
                            // but only where BEGRATE is still 0 or 1. A beginning rate already set
                            // to any other value is left alone.
                            cmdText = "update cw_currency_rate set BEGRATE=" + current.FCYEXRATE2.ToString() + ",MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate() where (ISDELETE=0 or ISDELETE is null) and CORPID='" + companyid + "' and ACCDATE='" + nextAccDate + "' and LINKGID='" + currencyGid + "' and (BEGRATE=0 or BEGRATE=1)";
                            td_ALL_DA.GetExecuteSqlCommand(cmdText);
                            // Yields one row per account and auxiliary combination for this
                            // currency. The inner part nets the month's lines, skipping
                            // exchange-adjustment and profit carry-over vouchers; the *3 columns
                            // add year-to-date amounts from cw_genleg_accitems. The union adds
                            // ledger entries with year-to-date amounts but no line this month.
                            // AMTDRCE is (FCYDR+FCYDR3)*rate-(AMTDR+AMTDR3). Example: 100 units
                            // booked at 700, rate 7.2, gives 20, and FCYDRCE is 20/7.2 cast to
                            // 2.78. Rows whose local balance nets to zero are dropped.
                            cmdText = "select *,AMTDR4=(FCYDR3*" + current.FCYEXRATE2.ToString() + "-AMTDR3),AMTCR4=(FCYCR3*" + current.FCYEXRATE2.ToString() + "-AMTCR3),AMTDRCE=((FCYDR+FCYDR3)*" + current.FCYEXRATE2.ToString() + "-(AMTDR+AMTDR3)),AMTCRCE=((FCYCR+FCYCR3)*" + current.FCYEXRATE2.ToString() + "-(AMTCR+AMTCR3)),FCYDRCE=cast((((FCYDR+FCYDR3)*" + current.FCYEXRATE2.ToString() + "-(AMTDR+AMTDR3))/" + current.FCYEXRATE2.ToString() + ") as decimal(18,2)),FCYCRCE=cast((((FCYCR+FCYCR3)*" + current.FCYEXRATE2.ToString() + "-(AMTCR+AMTCR3))/" + current.FCYEXRATE2.ToString() + ") as decimal(18,2)) from ((select ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,(case when (sum(AMTDR)-sum(AMTCR))>0 THEN (sum(AMTDR)-sum(AMTCR)) else 0 END) as AMTDR,(case when (sum(AMTCR)-sum(AMTDR))>0 THEN (sum(AMTCR)-sum(AMTDR)) else 0 END) as AMTCR,(case when (sum(FCYDR)-sum(FCYCR))>0 THEN (sum(FCYDR)-sum(FCYCR)) else 0 END) as FCYDR,(case when (sum(FCYCR)-sum(FCYDR))>0 THEN (sum(FCYCR)-sum(FCYDR)) else 0 END) as FCYCR,FCYNO,(case when (sum(AMTDR2)-sum(AMTCR2))>0 THEN (sum(AMTDR2)-sum(AMTCR2)) else 0 END) as AMTDR2,(case when (sum(AMTCR2)-sum(AMTDR2))>0 THEN (sum(AMTCR2)-sum(AMTDR2)) else 0 END) as AMTCR2,DC2,AMTDR3=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0),AMTCR3=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0),FCYDR3=ISNULL((select top 1 FCYYEARDR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0),FCYCR3=ISNULL((select top 1 FCYYEARCR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0) from (select *,AMTDR2=(FCYDR*" + current.FCYEXRATE2.ToString() + "-AMTDR),AMTCR2=(FCYCR*" + current.FCYEXRATE2.ToString() + "-AMTCR),DC2=(select top 1 DC from cw_accitems_gl where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,4)),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl where 1=1 and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and CarryOverType<>'期末调汇' and CarryOverType<>'结转损益') and FCYNO='" + safeCurrency + "' ) as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,DC2) union (select AG.ACCID,AG.ACCNAME,AG.ACCNAME as ACCALL,G.CORPACC as CUSTOMERNAME,G.EMPLACC as SALE,G.ITEMACC as ITEMNAME,G.DEPTACC as DEPTNAME,0 as AMTDR,0 as AMTCR,0 as FCYDR,0 as FCYCR,G.CURRENCY as FCYNO,0 as AMTDR2,0 as AMTCR2,AG.DC as DC2,isnull(sum(G.QTYYEARDR),0) as AMTDR3,isnull(sum(G.QTYYEARCR),0) as AMTCR3,isnull(sum(G.FCYYEARDR),0) as FCYDR3,isnull(sum(G.FCYYEARCR),0) as FCYCR3 from cw_genleg_accitems as G INNER JOIN cw_accitems_gl as AG ON AG.GID = G.LINKGID where AG.[YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and AG.DETAILED=1 and AG.ISENABLE=1 and CURRENCY='" + safeCurrency + "'and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and (G.QTYYEARDR<>0 or G.QTYYEARCR<>0 or G.FCYYEARDR<>0 or G.FCYYEARCR<>0)and LINKGID not in (select LINKGID=(select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=Cw_Vouitems_Gl.ACCID) from Cw_Vouitems_Gl where FCYNO='" + safeCurrency + "' and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and CarryOverType<>'期末调汇' and CarryOverType<>'结转损益')) group BY AG.ACCID,AG.ACCNAME,G.CORPACC,G.EMPLACC,G.ITEMACC,G.DEPTACC,G.CURRENCY,AG.DC)) as b where ((AMTDR+AMTDR3)-(AMTCR+AMTCR3))<>0 order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO";
                            // The result is checked for null and for an empty first table before
                            // any row is read.
                            DataSet allSQL = td_ALL_DA.GetAllSQL(cmdText);
                            if (allSQL != null)
                            {
                                if (allSQL.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < allSQL.Tables[0].Rows.Count; i++)
                                    {
                                        // Each query row becomes one voucher line. The GID set
                                        // here is not sent; the insert generates the column with
                                        // newid().
                                        MsCwVouitemsGl msCwVouitemsGl = new MsCwVouitemsGl();
                                        msCwVouitemsGl.GID = Guid.NewGuid().ToString();
                                        msCwVouitemsGl.ORDNO = exchangeOrdNo.Trim();
                                        msCwVouitemsGl.ITEMNO = exchangeItemNo;
                                        exchangeItemNo++;
                                        // Parent account, property and grade are fixed defaults
                                        // for generated lines.
                                        msCwVouitemsGl.PACCID = "";
                                        msCwVouitemsGl.PROPERTY = 0;
                                        msCwVouitemsGl.GRADE = 0;
                                        // A debit-nature account ('借') takes the difference on the
                                        // debit side: AMTDRCE when AMTCRCE is zero, otherwise
                                        // AMTCRCE negated. A positive result is a gain and any
                                        // other result a loss. Example: AMTDRCE 20 with AMTCRCE 0
                                        // gives AMTDR 20 and adds 20 to gainTotal. AMTCRCE 15
                                        // gives AMTDR -15 and adds 15 to lossTotal.
                                        if (allSQL.Tables[0].Rows[i]["DC2"].ToString().Trim() == "借")
                                        {
                                            if (decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                                            {
                                                msCwVouitemsGl.AMTDR = decimal.Parse(allSQL.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYDR = 0m;
                                            }
                                            else
                                            {
                                                msCwVouitemsGl.AMTDR = -decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYDR = 0m;
                                            }
                                            // The sign of AMTDR picks the bucket. A zero AMTDR
                                            // falls into the loss branch; it adds nothing to
                                            // lossTotal but still counts as a loss line.
                                            if (msCwVouitemsGl.AMTDR > 0m)
                                            {
                                                gainTotal += msCwVouitemsGl.AMTDR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑收益";
                                                msCwVouitemsGl.cType = "收益";
                                                gainLineCount++;
                                            }
                                            else
                                            {
                                                // Losses are summed as positive amounts, so the
                                                // negative debit is negated before it is added.
                                                lossTotal += -msCwVouitemsGl.AMTDR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑损失";
                                                msCwVouitemsGl.cType = "损失";
                                                lossLineCount++;
                                                // With cType "1" loss lines move to lossOrdNo, so
                                                // gains and losses land in separate vouchers. Under
                                                // any other value they stay on exchangeOrdNo.
                                                if (headData.cType.ToString().Trim() == "1")
                                                {
                                                    msCwVouitemsGl.ORDNO = lossOrdNo.Trim();
                                                }
                                            }
                                            // Debit lines carry no credit amount and no foreign
                                            // amount; FCYDR was already zeroed in both branches
                                            // above.
                                            msCwVouitemsGl.AMTCR = 0m;
                                            msCwVouitemsGl.FCYCR = 0m;
                                            msCwVouitemsGl.DC = "D";
                                        }
                                        else
                                        {
                                            // Any other DC2, an empty one included, goes on the
                                            // credit side. The amount is the negated debit
                                            // difference when AMTCRCE is zero, otherwise AMTCRCE,
                                            // and the foreign difference goes to FCYCR. Example:
                                            // AMTCRCE 30 gives AMTCR 30 and adds 30 to lossTotal.
                                            // AMTDRCE 12 with AMTCRCE 0 gives AMTCR -12 and adds
                                            // 12 to gainTotal.
                                            if (decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                                            {
                                                msCwVouitemsGl.AMTCR = -decimal.Parse(allSQL.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYCR = -decimal.Parse(allSQL.Tables[0].Rows[i]["FCYDRCE"].ToString().Trim());
                                            }
                                            else
                                            {
                                                msCwVouitemsGl.AMTCR = decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYCR = decimal.Parse(allSQL.Tables[0].Rows[i]["FCYCRCE"].ToString().Trim());
                                            }
                                            // On this side the sign rule is reversed: a positive
                                            // credit difference is a loss, and zero falls into the
                                            // gain branch.
                                            if (msCwVouitemsGl.AMTCR > 0m)
                                            {
                                                lossTotal += msCwVouitemsGl.AMTCR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑损失";
                                                msCwVouitemsGl.cType = "损失";
                                                lossLineCount++;
                                            }
                                            else
                                            {
                                                gainTotal += -msCwVouitemsGl.AMTCR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑收益";
                                                msCwVouitemsGl.cType = "收益";
                                                gainLineCount++;
                                            }
                                            // Credit lines keep their foreign difference in FCYCR
                                            // but carry no debit amounts.
                                            msCwVouitemsGl.AMTDR = 0m;
                                            msCwVouitemsGl.FCYDR = 0m;
                                            msCwVouitemsGl.DC = "C";
                                        }
                                        // Revaluation lines keep the row's currency and, further
                                        // down, the new rate, so each line shows which foreign
                                        // balance was adjusted.
                                        msCwVouitemsGl.ISFCY = true;
                                        msCwVouitemsGl.FCYNO = allSQL.Tables[0].Rows[i]["FCYNO"].ToString().Trim();
                                        msCwVouitemsGl.SALE = allSQL.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                        msCwVouitemsGl.CUSTOMERNAME = allSQL.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                        // The query returns item and department names, not GIDs,
                                        // so each GID is looked up again by name. A name that
                                        // matches nothing leaves whatever GetStrSQL returns for a
                                        // missing row.
                                        sql = "select top 1 GID from cw_item WITH(NOLOCK) where ITEMNAME='" + allSQL.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() + "'";
                                        msCwVouitemsGl.ITEMGID = td_ALL_DA.GetStrSQL("GID", sql);
                                        sql = "select top 1 GID from sys_dept WITH(NOLOCK) where DEPTNAME='" + allSQL.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() + "'";
                                        msCwVouitemsGl.DEPTGID = td_ALL_DA.GetStrSQL("GID", sql);
                                        // ACCALL, ACCID and ACCNAME come straight from the grouped
                                        // row, so the line posts to the same account it revalues.
                                        msCwVouitemsGl.ACCALL = allSQL.Tables[0].Rows[i]["ACCALL"].ToString().Trim();
                                        msCwVouitemsGl.ACCID = allSQL.Tables[0].Rows[i]["ACCID"].ToString().Trim();
                                        msCwVouitemsGl.ACCNAME = allSQL.Tables[0].Rows[i]["ACCNAME"].ToString().Trim();
                                        // The rate is formatted as text and parsed back with
                                        // decimal.Parse, so FCYEXRATE2 must format as a number the
                                        // current culture can read.
                                        msCwVouitemsGl.FCYEXRATE = decimal.Parse(current.FCYEXRATE2.ToString().Trim());
                                        msCwVouitemsGl.ISDEPTACC = false;
                                        msCwVouitemsGl.ISEMPLACC = false;
                                        msCwVouitemsGl.ISCORPACC = false;
                                        msCwVouitemsGl.ISITEMACC = false;
                                        // An auxiliary flag is set only when the matching name is
                                        // non-empty. Rows without a department, salesperson,
                                        // customer or item leave that flag false.
                                        if (allSQL.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISDEPTACC = true;
                                        }
                                        if (allSQL.Tables[0].Rows[i]["SALE"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISEMPLACC = true;
                                        }
                                        if (allSQL.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISCORPACC = true;
                                        }
                                        if (allSQL.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISITEMACC = true;
                                        }
                                        // The remaining fields get fixed defaults because the
                                        // insert sends every column. ITEMID is the text "0" while
                                        // PITEMID is the number 0.
                                        msCwVouitemsGl.MODIFIEDUSER = strUserID;
                                        msCwVouitemsGl.QTYUNIT = "";
                                        msCwVouitemsGl.QTYDR = 0m;
                                        msCwVouitemsGl.QTYCR = 0m;
                                        msCwVouitemsGl.CORPID = "";
                                        msCwVouitemsGl.DEPTID = "";
                                        msCwVouitemsGl.EMPLID = "";
                                        msCwVouitemsGl.ITEMID = "0";
                                        msCwVouitemsGl.PITEMID = 0;
                                        msCwVouitemsGl.FIELD1 = "";
                                        msCwVouitemsGl.FIELD2 = "";
                                        msCwVouitemsGl.FIELD3 = "";
                                        msCwVouitemsGl.FIELD4 = "";
                                        msCwVouitemsGl.FIELD5 = "";
                                        msCwVouitemsGl.FIELD6 = "";
                                        msCwVouitemsGl.FIELD7 = "";
                                        msCwVouitemsGl.FIELD8 = "";
                                        msCwVouitemsGl.FIELD9 = "";
                                        msCwVouitemsGl.FIELD10 = "";
                                        msCwVouitemsGl.ISSYS = false;
                                        msCwVouitemsGl.FSETTLCODE = "";
                                        msCwVouitemsGl.FSETTLENO = "";
                                        msCwVouitemsGl.BLNO = "";
                                        // The line is only collected here; it is written in the
                                        // insert stage together with the headers.
                                        exchangeItems.Add(msCwVouitemsGl);
                                    }
                                }
                            }
                        }
                        // The gain balancing line offsets the summed gains in local currency on
                        // the account named by ExchangeGains. If that account's DC is '借', the
                        // total is posted as a negative debit; otherwise it is a positive credit.
                        // Example: gainTotal 20 on a credit-nature account gives AMTCR 20,
                        // matching the 20 debited on the revalued balances.
                        if (gainTotal != 0m)
                        {
                            MsCwVouitemsGl gainItem = new MsCwVouitemsGl();
                            gainItem.GID = Guid.NewGuid().ToString();
                            gainItem.ORDNO = exchangeOrdNo.Trim();
                            gainItem.ITEMNO = exchangeItemNo;
                            exchangeItemNo++;
                            // The sql variable is reused to hold the DC text that GetStrSQL
                            // returns for the gain account.
                            sql = "select top 1 DC from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + headData.ExchangeGains.ToString().Trim() + "'";
                            sql = td_ALL_DA.GetStrSQL("DC", sql);
                            if (sql == "借")
                            {
                                gainItem.AMTDR = -gainTotal;
                                gainItem.FCYDR = 0m;
                                gainItem.AMTCR = 0m;
                                gainItem.FCYCR = 0m;
                                gainItem.DC = "D";
                            }
                            else
                            {
                                gainItem.AMTDR = 0m;
                                gainItem.FCYDR = 0m;
                                gainItem.AMTCR = gainTotal;
                                gainItem.FCYCR = 0m;
                                gainItem.DC = "C";
                            }
                            gainItem.ISFCY = false;
                            // Balancing lines are local-currency lines: ISFCY false, currency
                            // "RMB" and, below, a rate of 1.
                            gainItem.FCYNO = "RMB";
                            gainItem.SALE = "";
                            gainItem.CUSTOMERNAME = "";
                            gainItem.ITEMGID = "";
                            gainItem.DEPTGID = "";
                            gainItem.ACCID = "";
                            gainItem.ACCALL = "";
                            gainItem.ACCNAME = headData.ExchangeGains.ToString().Trim();
                            // ACCID and ACCALL stay empty unless an account with this name exists
                            // for the period's year. When one is found, ACCALL is built by
                            // BasicDataRefDAL.setCAGA from its parent GID and the name.
                            sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + gainItem.ACCNAME.ToString().Trim() + "'";
                            DataSet gainAccount = td_ALL_DA.GetAllSQL(sql);
                            if (gainAccount != null)
                            {
                                if (gainAccount.Tables[0].Rows.Count > 0)
                                {
                                    gainItem.ACCID = gainAccount.Tables[0].Rows[0]["ACCID"].ToString();
                                    gainItem.ACCALL = BasicDataRefDAL.setCAGA(gainAccount.Tables[0].Rows[0]["PACCGID"].ToString(), headData.ExchangeGains.ToString().Trim());
                                }
                            }
                            gainItem.FCYEXRATE = 1m;
                            gainItem.ISDEPTACC = false;
                            gainItem.ISEMPLACC = false;
                            gainItem.ISCORPACC = false;
                            gainItem.ISITEMACC = false;
                            gainItem.EXPLAN = "结转汇兑收益";
                            gainItem.cType = "收益";
                            gainLineCount++;
                            gainItem.MODIFIEDUSER = strUserID;
                            gainItem.PACCID = "";
                            gainItem.PROPERTY = 0;
                            gainItem.GRADE = 0;
                            gainItem.QTYUNIT = "";
                            gainItem.QTYDR = 0m;
                            gainItem.QTYCR = 0m;
                            gainItem.CORPID = "";
                            gainItem.DEPTID = "";
                            gainItem.EMPLID = "";
                            gainItem.ITEMID = "0";
                            gainItem.PITEMID = 0;
                            gainItem.FIELD1 = "";
                            gainItem.FIELD2 = "";
                            gainItem.FIELD3 = "";
                            gainItem.FIELD4 = "";
                            gainItem.FIELD5 = "";
                            gainItem.FIELD6 = "";
                            gainItem.FIELD7 = "";
                            gainItem.FIELD8 = "";
                            gainItem.FIELD9 = "";
                            gainItem.FIELD10 = "";
                            gainItem.ISSYS = false;
                            gainItem.FSETTLCODE = "";
                            gainItem.FSETTLENO = "";
                            gainItem.BLNO = "";
                            exchangeItems.Add(gainItem);
                        }
                        // The loss balancing line mirrors the gain one on the ExchangeLoss
                        // account. A '借' account takes lossTotal as a debit; any other DC takes it
                        // as a negative credit. Example: losses of 45 on a debit-nature loss
                        // account give AMTDR 45, offsetting the 45 of negative debits and positive
                        // credits in the loss lines.
                        if (lossTotal != 0m)
                        {
                            MsCwVouitemsGl lossItem = new MsCwVouitemsGl();
                            lossItem.GID = Guid.NewGuid().ToString();
                            lossItem.ORDNO = exchangeOrdNo.Trim();
                            lossItem.ITEMNO = exchangeItemNo;
                            exchangeItemNo++;
                            // Reads the loss account's DC the same way as for the gain account, by
                            // name within the period's year.
                            sql = "select top 1 DC from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + headData.ExchangeLoss.ToString().Trim() + "'";
                            sql = td_ALL_DA.GetStrSQL("DC", sql);
                            if (sql == "借")
                            {
                                lossItem.AMTDR = lossTotal;
                                lossItem.FCYDR = 0m;
                                lossItem.AMTCR = 0m;
                                lossItem.FCYCR = 0m;
                                lossItem.DC = "D";
                            }
                            else
                            {
                                lossItem.AMTDR = 0m;
                                lossItem.FCYDR = 0m;
                                lossItem.AMTCR = -lossTotal;
                                lossItem.FCYCR = 0m;
                                lossItem.DC = "C";
                            }
                            lossItem.ISFCY = false;
                            lossItem.FCYNO = "RMB";
                            lossItem.SALE = "";
                            lossItem.CUSTOMERNAME = "";
                            lossItem.ITEMGID = "";
                            lossItem.DEPTGID = "";
                            lossItem.ACCID = "";
                            lossItem.ACCALL = "";
                            lossItem.ACCNAME = headData.ExchangeLoss.ToString().Trim();
                            // Resolves the loss account the same way; when it is not found, ACCID
                            // and ACCALL stay empty.
                            sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + lossItem.ACCNAME.ToString().Trim() + "'";
                            DataSet lossAccount = td_ALL_DA.GetAllSQL(sql);
                            if (lossAccount != null)
                            {
                                if (lossAccount.Tables[0].Rows.Count > 0)
                                {
                                    lossItem.ACCID = lossAccount.Tables[0].Rows[0]["ACCID"].ToString();
                                    lossItem.ACCALL = BasicDataRefDAL.setCAGA(lossAccount.Tables[0].Rows[0]["PACCGID"].ToString(), headData.ExchangeLoss.ToString().Trim());
                                }
                            }
                            lossItem.FCYEXRATE = 1m;
                            lossItem.ISDEPTACC = false;
                            lossItem.ISEMPLACC = false;
                            lossItem.ISCORPACC = false;
                            lossItem.ISITEMACC = false;
                            lossItem.EXPLAN = "结转汇兑损失";
                            lossItem.cType = "损失";
                            lossLineCount++;
                            // Under cType "1" the balancing loss line follows the loss lines to
                            // lossOrdNo, so the loss voucher holds both sides of its entry.
                            if (headData.cType.ToString().Trim() == "1")
                            {
                                lossItem.ORDNO = lossOrdNo.Trim();
                            }
                            lossItem.MODIFIEDUSER = strUserID;
                            lossItem.PACCID = "";
                            lossItem.PROPERTY = 0;
                            lossItem.GRADE = 0;
                            lossItem.QTYUNIT = "";
                            lossItem.QTYDR = 0m;
                            lossItem.QTYCR = 0m;
                            lossItem.CORPID = "";
                            lossItem.DEPTID = "";
                            lossItem.EMPLID = "";
                            lossItem.ITEMID = "0";
                            lossItem.PITEMID = 0;
                            lossItem.FIELD1 = "";
                            lossItem.FIELD2 = "";
                            lossItem.FIELD3 = "";
                            lossItem.FIELD4 = "";
                            lossItem.FIELD5 = "";
                            lossItem.FIELD6 = "";
                            lossItem.FIELD7 = "";
                            lossItem.FIELD8 = "";
                            lossItem.FIELD9 = "";
                            lossItem.FIELD10 = "";
                            lossItem.ISSYS = false;
                            lossItem.FSETTLCODE = "";
                            lossItem.FSETTLENO = "";
                            lossItem.BLNO = "";
                            exchangeItems.Add(lossItem);
                        }
                        // cType "2" puts every exchange line into one voucher under exchangeOrdNo
                        // with the starting number. This header is built even when no line was
                        // produced, but it is inserted only when exchangeItems is non-empty.
                        if (headData.cType.ToString().Trim() == "2")
                        {
                            MsCwVouchersGl exchangeVoucher = new MsCwVouchersGl();
                            exchangeVoucher.ORDNO = exchangeOrdNo.Trim();
                            // VOUDATE is parsed and stored back as DateTime.ToString(), whose
                            // layout follows the current culture. The insert later places that
                            // text into the SQL as a quoted literal.
                            DateTime dateTime = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                            exchangeVoucher.VOUDATE = dateTime.ToString().Trim();
                            exchangeVoucher.ACCYEAR = dateTime.Year.ToString().Trim();
                            // Single-digit months get a leading zero so ACCMONTH and VOUALLNO
                            // always use two digits; 3 becomes "03".
                            string exchangeMonth = dateTime.Month.ToString().Trim();
                            if (exchangeMonth.Length == 1)
                            {
                                exchangeMonth = "0" + exchangeMonth;
                            }
                            exchangeVoucher.VKNO = headData.VKNO.ToString().Trim();
                            exchangeVoucher.VOUNO = vouNo;
                            exchangeVoucher.ACCMONTH = exchangeMonth;
                            string exchangeVouAllNo = exchangeVoucher.VOUNO.ToString();
                            // Pads the number to four digits. The bound uses VOUNO's length, not
                            // the growing string, so "7" gets three zeros and a number of four or
                            // more digits gets none.
                            for (int i = 0; i < 4 - exchangeVoucher.VOUNO.ToString().Length; i++)
                            {
                                exchangeVouAllNo = "0" + exchangeVouAllNo;
                            }
                            // VOUALLNO joins voucher kind, year, month and padded number. Example:
                            // VKNO "JZ", year 2023, month "12" and VOUNO "7" give "JZ2023120007".
                            exchangeVouAllNo = exchangeVoucher.VKNO + exchangeVoucher.ACCYEAR + exchangeMonth + exchangeVouAllNo;
                            exchangeVoucher.VOUALLNO = exchangeVouAllNo;
                            exchangeVoucher.ATTACHS = 0;
                            exchangeVoucher.AMTDR = 0m;
                            exchangeVoucher.AMTCR = 0m;
                            exchangeVoucher.FCY = "";
                            exchangeVoucher.QTY = "";
                            exchangeVoucher.VOUPROP = "";
                            // The preparer is the display name passed in; checked and entered stay
                            // blank on generated vouchers.
                            exchangeVoucher.PREPARED = strSHOWNAME.Trim();
                            exchangeVoucher.CHECKED = "";
                            exchangeVoucher.ENTERED = "";
                            exchangeVoucher.ERRMSG = "";
                            exchangeVoucher.ISDELETE = false;
                            exchangeVoucher.DELETEUSER = "";
                            // This CarryOverType marks the voucher as an exchange adjustment. The
                            // next run's delete and the exclusions in the balance queries both
                            // rely on it.
                            exchangeVoucher.CarryOverType = "期末调汇";
                            exchangeVouchers.Add(exchangeVoucher);
                        }
                        else
                        {
                            // For any cType other than "2", a gain voucher under exchangeOrdNo is
                            // made when gain lines exist, and it takes the starting number.
                            if (gainLineCount > 0)
                            {
                                MsCwVouchersGl gainVoucher = new MsCwVouchersGl();
                                gainVoucher.ORDNO = exchangeOrdNo.Trim();
                                DateTime voucherDate = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                                gainVoucher.VOUDATE = voucherDate.ToString().Trim();
                                gainVoucher.ACCYEAR = voucherDate.Year.ToString().Trim();
                                string gainMonth = voucherDate.Month.ToString().Trim();
                                if (gainMonth.Length == 1)
                                {
                                    gainMonth = "0" + gainMonth;
                                }
                                gainVoucher.VKNO = headData.VKNO.ToString().Trim();
                                gainVoucher.VOUNO = vouNo;
                                gainVoucher.ACCMONTH = gainMonth;
                                string gainVouAllNo = gainVoucher.VOUNO.ToString();
                                for (int i = 0; i < 4 - gainVoucher.VOUNO.ToString().Length; i++)
                                {
                                    gainVouAllNo = "0" + gainVouAllNo;
                                }
                                gainVouAllNo = gainVoucher.VKNO + gainVoucher.ACCYEAR + gainMonth + gainVouAllNo;
                                gainVoucher.VOUALLNO = gainVouAllNo;
                                gainVoucher.ATTACHS = 0;
                                gainVoucher.AMTDR = 0m;
                                gainVoucher.AMTCR = 0m;
                                gainVoucher.FCY = "";
                                gainVoucher.QTY = "";
                                gainVoucher.VOUPROP = "";
                                gainVoucher.PREPARED = strSHOWNAME.Trim();
                                gainVoucher.CHECKED = "";
                                gainVoucher.ENTERED = "";
                                gainVoucher.ERRMSG = "";
                                gainVoucher.ISDELETE = false;
                                gainVoucher.DELETEUSER = "";
                                gainVoucher.CarryOverType = "期末调汇";
                                exchangeVouchers.Add(gainVoucher);
                                // When there are both gains and losses, the loss voucher is
                                // created under lossOrdNo with the next number.
                                if (lossLineCount > 0)
                                {
                                    MsCwVouchersGl lossVoucher = new MsCwVouchersGl();
                                    lossVoucher.ORDNO = lossOrdNo.Trim();
                                    voucherDate = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                                    lossVoucher.VOUDATE = voucherDate.ToString().Trim();
                                    lossVoucher.ACCYEAR = voucherDate.Year.ToString().Trim();
                                    string lossMonth = voucherDate.Month.ToString().Trim();
                                    if (lossMonth.Length == 1)
                                    {
                                        lossMonth = "0" + lossMonth;
                                    }
                                    lossVoucher.VKNO = headData.VKNO.ToString().Trim();
                                    // vouNo itself is advanced, so every number handed out after
                                    // this point moves up by one as well. Example: starting at 5,
                                    // the gain voucher is 5 and the loss voucher 6.
                                    vouNo = (int.Parse(vouNo) + 1).ToString().Trim();
                                    lossVoucher.VOUNO = vouNo;
                                    lossVoucher.ACCMONTH = lossMonth;
                                    string lossVouAllNo = lossVoucher.VOUNO.ToString();
                                    for (int i = 0; i < 4 - lossVoucher.VOUNO.ToString().Length; i++)
                                    {
                                        lossVouAllNo = "0" + lossVouAllNo;
                                    }
                                    lossVouAllNo = lossVoucher.VKNO + lossVoucher.ACCYEAR + lossMonth + lossVouAllNo;
                                    lossVoucher.VOUALLNO = lossVouAllNo;
                                    lossVoucher.ATTACHS = 0;
                                    lossVoucher.AMTDR = 0m;
                                    lossVoucher.AMTCR = 0m;
                                    lossVoucher.FCY = "";
                                    lossVoucher.QTY = "";
                                    lossVoucher.VOUPROP = "";
                                    lossVoucher.PREPARED = strSHOWNAME.Trim();
                                    lossVoucher.CHECKED = "";
                                    lossVoucher.ENTERED = "";
                                    lossVoucher.ERRMSG = "";
                                    lossVoucher.ISDELETE = false;
                                    lossVoucher.DELETEUSER = "";
                                    lossVoucher.CarryOverType = "期末调汇";
                                    exchangeVouchers.Add(lossVoucher);
                                }
                            }
                            else
                            {
                                // With losses only, the loss voucher under lossOrdNo takes the
                                // starting number itself.
                                if (lossLineCount > 0)
                                {
                                    MsCwVouchersGl lossVoucher = new MsCwVouchersGl();
                                    lossVoucher.ORDNO = lossOrdNo.Trim();
                                    DateTime lossDate = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                                    lossVoucher.VOUDATE = lossDate.ToString();
                                    lossVoucher.ACCYEAR = lossDate.Year.ToString().Trim();
                                    string lossMonth = lossDate.Month.ToString().Trim();
                                    if (lossMonth.Length == 1)
                                    {
                                        lossMonth = "0" + lossMonth;
                                    }
                                    lossVoucher.VKNO = headData.VKNO.ToString().Trim();
                                    lossVoucher.VOUNO = vouNo;
                                    lossVoucher.ACCMONTH = lossMonth;
                                    string lossVouAllNo = lossVoucher.VOUNO.ToString();
                                    for (int i = 0; i < 4 - lossVoucher.VOUNO.ToString().Length; i++)
                                    {
                                        lossVouAllNo = "0" + lossVouAllNo;
                                    }
                                    // Built like the other numbers, here from the stored ACCMONTH,
                                    // which holds the same padded month.
                                    lossVouAllNo = lossVoucher.VKNO + lossVoucher.ACCYEAR + lossVoucher.ACCMONTH + lossVouAllNo;
                                    lossVoucher.VOUALLNO = lossVouAllNo;
                                    lossVoucher.ATTACHS = 0;
                                    lossVoucher.AMTDR = 0m;
                                    lossVoucher.AMTCR = 0m;
                                    lossVoucher.FCY = "";
                                    lossVoucher.QTY = "";
                                    lossVoucher.VOUPROP = "";
                                    lossVoucher.PREPARED = strSHOWNAME.Trim();
                                    lossVoucher.CHECKED = "";
                                    lossVoucher.ENTERED = "";
                                    lossVoucher.ERRMSG = "";
                                    lossVoucher.ISDELETE = false;
                                    lossVoucher.DELETEUSER = "";
                                    lossVoucher.CarryOverType = "期末调汇";
                                    exchangeVouchers.Add(lossVoucher);
                                }
                            }
                        }
                    }
                }
                // The insert stage uses a fresh DBResult and its own transaction; the first
                // stage's transaction has already been committed and disposed.
                dBResult = new DBResult();
                sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    if (bodyList != null)
                    {
                        if (bodyList.Count > 0)
                        {
                            // Nothing is inserted, and vouNo is not advanced, unless at least one
                            // exchange line was built.
                            if (exchangeItems != null)
                            {
                                if (exchangeItems.Count > 0)
                                {
                                    // The insert text is built once and reused for every line. GID
                                    // takes newid() and MODIFIEDTIME takes getdate() on the
                                    // server.
                                    StringBuilder exchangeItemSql = new StringBuilder();
                                    exchangeItemSql.Append("insert into Cw_Vouitems_Gl(");
                                    exchangeItemSql.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO,ITEMGID,DEPTGID,ACCALL");
                                    exchangeItemSql.Append(") values (");
                                    exchangeItemSql.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO,@ITEMGID,@DEPTGID,@ACCALL");
                                    exchangeItemSql.Append(") ");
                                    // One parameter array is reused for all lines: its Value
                                    // properties are overwritten before each execution. The order
                                    // of entries must match the index assignments in the loop
                                    // below.
                                    SqlParameter[] exchangeItemParameters = new SqlParameter[]
                                    {
                                        new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@ISFCY", SqlDbType.Bit, 1),
                                        new SqlParameter("@FCYNO", SqlDbType.VarChar, 8),
                                        new SqlParameter("@FCYEXRATE", SqlDbType.Decimal, 9),
                                        new SqlParameter("@FCYDR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@FCYCR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@QTYUNIT", SqlDbType.VarChar, 10),
                                        new SqlParameter("@QTYDR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@QTYCR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                        new SqlParameter("@EXPLAN", SqlDbType.VarChar, 60),
                                        new SqlParameter("@ISDEPTACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@ISEMPLACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@ISCORPACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@ISITEMACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@DEPTID", SqlDbType.VarChar, 18),
                                        new SqlParameter("@EMPLID", SqlDbType.VarChar, 18),
                                        new SqlParameter("@CORPID", SqlDbType.VarChar, 18),
                                        new SqlParameter("@PITEMID", SqlDbType.Int, 4),
                                        new SqlParameter("@ITEMID", SqlDbType.VarChar, 50),
                                        new SqlParameter("@ITEMNO", SqlDbType.Int, 4),
                                        new SqlParameter("@FIELD10", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD9", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD8", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD7", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD6", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD5", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD4", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD3", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD2", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD1", SqlDbType.VarChar, 50),
                                        new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
                                        new SqlParameter("@ISSYS", SqlDbType.Bit, 1),
                                        new SqlParameter("@FSETTLCODE", SqlDbType.VarChar, 20),
                                        new SqlParameter("@FSETTLENO", SqlDbType.VarChar, 20),
                                        new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                                        new SqlParameter("@PACCID", SqlDbType.VarChar, 16),
                                        new SqlParameter("@ACCNAME", SqlDbType.VarChar, 60),
                                        new SqlParameter("@PROPERTY", SqlDbType.Int, 4),
                                        new SqlParameter("@GRADE", SqlDbType.Int, 4),
                                        new SqlParameter("@DC", SqlDbType.VarChar, 1),
                                        new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar, 20),
                                        new SqlParameter("@SALE", SqlDbType.VarChar, 10),
                                        new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                                        new SqlParameter("@ITEMGID", SqlDbType.VarChar, 100),
                                        new SqlParameter("@DEPTGID", SqlDbType.VarChar, 100),
                                        new SqlParameter("@ACCALL", SqlDbType.VarChar, 500)
                                    };
                                    // All lines and headers go through this stage's transaction,
                                    // so a failure on any one of them rolls back every exchange
                                    // row of this run.
                                    foreach (MsCwVouitemsGl exchangeItem in exchangeItems)
                                    {
                                        MsCwVouitemsGl insertedItem = exchangeItem;
                                        exchangeItemParameters[0].Value = insertedItem.AMTDR;
                                        exchangeItemParameters[1].Value = insertedItem.AMTCR;
                                        exchangeItemParameters[2].Value = insertedItem.ISFCY;
                                        exchangeItemParameters[3].Value = insertedItem.FCYNO;
                                        exchangeItemParameters[4].Value = insertedItem.FCYEXRATE;
                                        exchangeItemParameters[5].Value = insertedItem.FCYDR;
                                        exchangeItemParameters[6].Value = insertedItem.FCYCR;
                                        exchangeItemParameters[7].Value = insertedItem.QTYUNIT;
                                        exchangeItemParameters[8].Value = insertedItem.QTYDR;
                                        exchangeItemParameters[9].Value = insertedItem.QTYCR;
                                        exchangeItemParameters[10].Value = insertedItem.ORDNO;
                                        exchangeItemParameters[11].Value = insertedItem.EXPLAN;
                                        exchangeItemParameters[12].Value = insertedItem.ISDEPTACC;
                                        exchangeItemParameters[13].Value = insertedItem.ISEMPLACC;
                                        exchangeItemParameters[14].Value = insertedItem.ISCORPACC;
                                        exchangeItemParameters[15].Value = insertedItem.ISITEMACC;
                                        exchangeItemParameters[16].Value = insertedItem.DEPTID;
                                        exchangeItemParameters[17].Value = insertedItem.EMPLID;
                                        exchangeItemParameters[18].Value = insertedItem.CORPID;
                                        exchangeItemParameters[19].Value = insertedItem.PITEMID;
                                        exchangeItemParameters[20].Value = insertedItem.ITEMID;
                                        exchangeItemParameters[21].Value = insertedItem.ITEMNO;
                                        exchangeItemParameters[22].Value = insertedItem.FIELD10;
                                        exchangeItemParameters[23].Value = insertedItem.FIELD9;
                                        exchangeItemParameters[24].Value = insertedItem.FIELD8;
                                        exchangeItemParameters[25].Value = insertedItem.FIELD7;
                                        exchangeItemParameters[26].Value = insertedItem.FIELD6;
                                        exchangeItemParameters[27].Value = insertedItem.FIELD5;
                                        exchangeItemParameters[28].Value = insertedItem.FIELD4;
                                        exchangeItemParameters[29].Value = insertedItem.FIELD3;
                                        exchangeItemParameters[30].Value = insertedItem.FIELD2;
                                        exchangeItemParameters[31].Value = insertedItem.FIELD1;
                                        exchangeItemParameters[32].Value = insertedItem.ACCID;
                                        exchangeItemParameters[33].Value = insertedItem.ISSYS;
                                        exchangeItemParameters[34].Value = insertedItem.FSETTLCODE;
                                        exchangeItemParameters[35].Value = insertedItem.FSETTLENO;
                                        exchangeItemParameters[36].Value = insertedItem.MODIFIEDUSER;
                                        exchangeItemParameters[37].Value = insertedItem.PACCID;
                                        exchangeItemParameters[38].Value = insertedItem.ACCNAME;
                                        exchangeItemParameters[39].Value = insertedItem.PROPERTY;
                                        exchangeItemParameters[40].Value = insertedItem.GRADE;
                                        exchangeItemParameters[41].Value = insertedItem.DC;
                                        exchangeItemParameters[42].Value = insertedItem.CUSTOMERNAME;
                                        exchangeItemParameters[43].Value = insertedItem.SALE;
                                        exchangeItemParameters[44].Value = insertedItem.BLNO;
                                        exchangeItemParameters[45].Value = insertedItem.ITEMGID;
                                        exchangeItemParameters[46].Value = insertedItem.DEPTGID;
                                        exchangeItemParameters[47].Value = insertedItem.ACCALL;
                                        // Runs the shared insert with the values just assigned for
                                        // this line.
                                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, exchangeItemSql.ToString(), exchangeItemParameters);
                                    }
                                    // Headers are written only after all exchange lines have gone
                                    // in.
                                    if (exchangeVouchers != null)
                                    {
                                        if (exchangeVouchers.Count > 0)
                                        {
                                            // {0} and {1} are filled per voucher with an optional
                                            // VOUDATE column and its value, so the date can be
                                            // left out entirely.
                                            StringBuilder exchangeVoucherSqlFormat = new StringBuilder();
                                            exchangeVoucherSqlFormat.Append("insert into Cw_Vouchers_Gl(");
                                            exchangeVoucherSqlFormat.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO,CarryOverType");
                                            exchangeVoucherSqlFormat.Append(") values (");
                                            exchangeVoucherSqlFormat.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO,@CarryOverType");
                                            exchangeVoucherSqlFormat.Append(") ");
                                            SqlParameter[] exchangeVoucherParameters = new SqlParameter[]
                                            {
                                                new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                                new SqlParameter("@FCY", SqlDbType.VarChar, 1),
                                                new SqlParameter("@QTY", SqlDbType.VarChar, 1),
                                                new SqlParameter("@VOUPROP", SqlDbType.VarChar, 1),
                                                new SqlParameter("@PREPARED", SqlDbType.VarChar, 10),
                                                new SqlParameter("@CHECKED", SqlDbType.VarChar, 10),
                                                new SqlParameter("@ENTERED", SqlDbType.VarChar, 10),
                                                new SqlParameter("@ERRMSG", SqlDbType.VarChar, 6),
                                                new SqlParameter("@ISDELETE", SqlDbType.Bit, 1),
                                                new SqlParameter("@VOUNO", SqlDbType.VarChar, 16),
                                                new SqlParameter("@VKNO", SqlDbType.VarChar, 8),
                                                new SqlParameter("@ACCYEAR", SqlDbType.VarChar, 4),
                                                new SqlParameter("@ACCMONTH", SqlDbType.VarChar, 2),
                                                new SqlParameter("@ATTACHS", SqlDbType.Int, 4),
                                                new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                                new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                                new SqlParameter("@VOUALLNO", SqlDbType.VarChar, 16),
                                                new SqlParameter("@CarryOverType", SqlDbType.VarChar, 50)
                                            };
                                            foreach (MsCwVouchersGl exchangeVoucher in exchangeVouchers)
                                            {
                                                exchangeVoucherParameters[0].Value = exchangeVoucher.ORDNO;
                                                exchangeVoucherParameters[1].Value = exchangeVoucher.FCY;
                                                exchangeVoucherParameters[2].Value = exchangeVoucher.QTY;
                                                exchangeVoucherParameters[3].Value = exchangeVoucher.VOUPROP;
                                                exchangeVoucherParameters[4].Value = exchangeVoucher.PREPARED;
                                                exchangeVoucherParameters[5].Value = exchangeVoucher.CHECKED;
                                                exchangeVoucherParameters[6].Value = exchangeVoucher.ENTERED;
                                                exchangeVoucherParameters[7].Value = exchangeVoucher.ERRMSG;
                                                exchangeVoucherParameters[8].Value = exchangeVoucher.ISDELETE;
                                                exchangeVoucherParameters[9].Value = exchangeVoucher.VOUNO;
                                                exchangeVoucherParameters[10].Value = exchangeVoucher.VKNO;
                                                exchangeVoucherParameters[11].Value = exchangeVoucher.ACCYEAR;
                                                exchangeVoucherParameters[12].Value = exchangeVoucher.ACCMONTH;
                                                exchangeVoucherParameters[13].Value = exchangeVoucher.ATTACHS;
                                                exchangeVoucherParameters[14].Value = exchangeVoucher.AMTDR;
                                                exchangeVoucherParameters[15].Value = exchangeVoucher.AMTCR;
                                                exchangeVoucherParameters[16].Value = exchangeVoucher.VOUALLNO;
                                                exchangeVoucherParameters[17].Value = exchangeVoucher.CarryOverType;
                                                // When the date text contains "0001", as the text of
                                                // DateTime.MinValue does, VOUDATE is omitted;
                                                // otherwise the text is inlined as a quoted literal
                                                // with a trailing comma. Example: "2023/12/31
                                                // 0:00:00" gives column text "VOUDATE," and value
                                                // "'2023/12/31 0:00:00',".
                                                string vouDateValue = (exchangeVoucher.VOUDATE.ToString().IndexOf("0001") > -1) ? "" : ("'" + exchangeVoucher.VOUDATE.ToString() + "',");
                                                string vouDateColumn = vouDateValue.Equals("") ? "" : "VOUDATE,";
                                                // string.Format puts the column name into {0} and
                                                // the literal into {1}, keeping them in the same
                                                // position as in the column list.
                                                string exchangeVoucherSql = string.Format(exchangeVoucherSqlFormat.ToString(), vouDateColumn, vouDateValue);
                                                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, exchangeVoucherSql, exchangeVoucherParameters);
                                            }
                                        }
                                    }
                                    // The profit voucher takes the number after the last exchange
                                    // voucher. Example: with gain voucher 5 and loss voucher 6,
                                    // vouNo becomes 7; with a single voucher 5 it becomes 6.
                                    vouNo = (int.Parse(vouNo) + 1).ToString().Trim();
                                }
                            }
                        }
                    }
                    // Commits the exchange lines and headers together. From this point the profit
                    // query can read them.
                    sqlTransaction.Commit();
                }
                catch (Exception)
                {
                    // Rolls back only this stage's inserts. The settings row and the deletes were
                    // committed in the first stage and remain.
                    sqlTransaction.Rollback();
                    dBResult.Success = false;
                    dBResult.Message = "操作出现错误，请重试!";
                    return dBResult;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    sqlTransaction.Dispose();
                }
            }
            // The profit carry-over runs whether or not the exchange stage did. It closes this
            // month's profit-and-loss balances into the CurrentYearProfits account under one order
            // number.
            List<MsCwVouitemsGl> profitItems = new List<MsCwVouitemsGl>();
            string profitOrdNo = getGid();
            int profitItemNo = 1;
            decimal debitTotal = 0m;
            decimal creditTotal = 0m;
            // netBalance stays zero when debits and credits already match. Otherwise it records
            // the amount carried into CurrentYearProfits and is read again by the year-end stage.
            decimal netBalance = 0m;
            // Selects RMB lines on accounts whose ACCATTRIBUTE is '损益' for the period's year, from
            // the month's vouchers other than profit carry-overs, so the exchange vouchers
            // committed above are included. Lines are grouped by account, auxiliaries and DC, with
            // year-to-date amounts added from cw_genleg_accitems. AMTDRCE is the net debit balance
            // for '借' accounts, AMTCRCE the net credit balance for '贷' accounts, and the other is
            // 0. Example: an expense debited 500 this month and nothing earlier gives AMTDRCE 500
            // and AMTCRCE 0.
            sql = "select *,AMTDRCE=(case when DC2='借' then ((AMTDR+AMTDR3)-(AMTCR+AMTCR3)) else 0 end),AMTCRCE=(case when DC2='贷' then ((AMTCR+AMTCR3)-(AMTDR+AMTDR3)) else 0 end) from ( select ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,sum(AMTDR) as AMTDR,sum(AMTCR) as AMTCR,DC,DC2,AMTDR3=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCID=a.ACCID)),0),AMTCR3=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCID=a.ACCID)),0) from ( select *,DC2=ISNULL((select top 1 DC from cw_accitems_gl where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,4)),''),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl where 1=1 and ACCID in (select ACCID from [cw_accitems_gl] where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCATTRIBUTE='损益')  and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and CarryOverType<>'结转损益') and FCYNO='RMB') as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,DC,DC2,FCYNO) as b order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME";
            DataSet profitBalances = td_ALL_DA.GetAllSQL(sql);
            if (profitBalances != null)
            {
                if (profitBalances.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < profitBalances.Tables[0].Rows.Count; i++)
                    {
                        MsCwVouitemsGl profitItem = new MsCwVouitemsGl();
                        profitItem.GID = Guid.NewGuid().ToString();
                        profitItem.ORDNO = profitOrdNo.Trim();
                        profitItem.ITEMNO = profitItemNo;
                        profitItemNo++;
                        profitItem.PACCID = "";
                        profitItem.PROPERTY = 0;
                        profitItem.GRADE = 0;
                        // A credit-nature account ('贷') is closed with a debit: AMTCRCE when
                        // non-zero, otherwise the negated AMTDRCE, which the query sets to 0 for
                        // '贷' rows. Example: revenue with AMTCRCE 800 gives AMTDR 800 and a
                        // debitTotal of 800.
                        if (profitBalances.Tables[0].Rows[i]["DC2"].ToString().Trim() == "贷")
                        {
                            if (decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                            {
                                profitItem.AMTDR = -decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                            }
                            else
                            {
                                profitItem.AMTDR = decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                            }
                            debitTotal += profitItem.AMTDR;
                            profitItem.AMTCR = 0m;
                            profitItem.FCYDR = 0m;
                            profitItem.FCYCR = 0m;
                            profitItem.DC = "D";
                        }
                        else
                        {
                            // Any other DC2 is closed with a credit: AMTDRCE when AMTCRCE is zero,
                            // otherwise AMTCRCE negated. Example: an expense with AMTDRCE 500
                            // gives AMTCR 500 and a creditTotal of 500.
                            if (decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                            {
                                profitItem.AMTCR = decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                            }
                            else
                            {
                                profitItem.AMTCR = -decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                            }
                            creditTotal += profitItem.AMTCR;
                            profitItem.AMTDR = 0m;
                            profitItem.FCYDR = 0m;
                            profitItem.FCYCR = 0m;
                            profitItem.DC = "C";
                        }
                        // With cbJZFS "true" the side is chosen again from the sign of the
                        // balance, not just the account's nature. A positive AMTDRCE goes to the
                        // credit side; a negative one goes to the debit side as its absolute
                        // value. A non-zero AMTCRCE goes to the debit side unless it is negative.
                        // Each amount is added to the total for the side it lands on. Example:
                        // AMTDRCE -50 ends as AMTDR 50 with DC "D".
                        if (headData.cbJZFS.ToString().Trim() == "true")
                        {
                            if (decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                            {
                                profitItem.AMTDR = 0m;
                                profitItem.AMTCR = decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                creditTotal += profitItem.AMTCR;
                                profitItem.DC = "C";
                                if (decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim()) < 0m)
                                {
                                    profitItem.AMTDR = -decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                    profitItem.AMTCR = 0m;
                                    debitTotal += profitItem.AMTDR;
                                    profitItem.DC = "D";
                                }
                            }
                            else
                            {
                                profitItem.AMTDR = decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                profitItem.AMTCR = 0m;
                                debitTotal += profitItem.AMTDR;
                                profitItem.DC = "D";
                                if (decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) < 0m)
                                {
                                    profitItem.AMTDR = 0m;
                                    profitItem.AMTCR = -decimal.Parse(profitBalances.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                    creditTotal += profitItem.AMTCR;
                                    profitItem.DC = "C";
                                }
                            }
                            profitItem.FCYCR = 0m;
                            profitItem.FCYCR = 0m;
                        }
                        // Profit lines are local-currency lines at rate 1, keeping the grouped
                        // row's salesperson and customer.
                        profitItem.ISFCY = false;
                        profitItem.FCYNO = "RMB";
                        profitItem.SALE = profitBalances.Tables[0].Rows[i]["SALE"].ToString().Trim();
                        profitItem.CUSTOMERNAME = profitBalances.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        // Item and department GIDs are looked up again by the names the query
                        // returned.
                        sql = "select top 1 GID from cw_item WITH(NOLOCK) where ITEMNAME='" + profitBalances.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() + "'";
                        profitItem.ITEMGID = td_ALL_DA.GetStrSQL("GID", sql);
                        sql = "select top 1 GID from sys_dept WITH(NOLOCK) where DEPTNAME='" + profitBalances.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() + "'";
                        profitItem.DEPTGID = td_ALL_DA.GetStrSQL("GID", sql);
                        profitItem.ACCALL = profitBalances.Tables[0].Rows[i]["ACCALL"].ToString().Trim();
                        profitItem.ACCID = profitBalances.Tables[0].Rows[i]["ACCID"].ToString().Trim();
                        profitItem.ACCNAME = profitBalances.Tables[0].Rows[i]["ACCNAME"].ToString().Trim();
                        profitItem.FCYEXRATE = 1m;
                        profitItem.ISDEPTACC = false;
                        profitItem.ISEMPLACC = false;
                        profitItem.ISCORPACC = false;
                        profitItem.ISITEMACC = false;
                        profitItem.EXPLAN = "结转本期损益";
                        // Auxiliary flags follow the same rule as for exchange lines: each is set
                        // only when its name is non-empty.
                        if (profitBalances.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() != "")
                        {
                            profitItem.ISDEPTACC = true;
                        }
                        if (profitBalances.Tables[0].Rows[i]["SALE"].ToString().Trim() != "")
                        {
                            profitItem.ISEMPLACC = true;
                        }
                        if (profitBalances.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim() != "")
                        {
                            profitItem.ISCORPACC = true;
                        }
                        if (profitBalances.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() != "")
                        {
                            profitItem.ISITEMACC = true;
                        }
                        profitItem.MODIFIEDUSER = strUserID;
                        profitItem.QTYUNIT = "";
                        profitItem.QTYDR = 0m;
                        profitItem.QTYCR = 0m;
                        profitItem.CORPID = "";
                        profitItem.DEPTID = "";
                        profitItem.EMPLID = "";
                        profitItem.ITEMID = "0";
                        profitItem.PITEMID = 0;
                        profitItem.FIELD1 = "";
                        profitItem.FIELD2 = "";
                        profitItem.FIELD3 = "";
                        profitItem.FIELD4 = "";
                        profitItem.FIELD5 = "";
                        profitItem.FIELD6 = "";
                        profitItem.FIELD7 = "";
                        profitItem.FIELD8 = "";
                        profitItem.FIELD9 = "";
                        profitItem.FIELD10 = "";
                        profitItem.ISSYS = false;
                        profitItem.FSETTLCODE = "";
                        profitItem.FSETTLENO = "";
                        profitItem.BLNO = "";
                        // The line is collected for the profit stage's insert transaction below.
                        profitItems.Add(profitItem);
                    }
                }
            }
            // When the closing lines do not balance, one line on CurrentYearProfits takes the
            // difference. Example: debitTotal 800 and creditTotal 500 give a credit of 300 and
            // netBalance 300. debitTotal 200 and creditTotal 500 give a debit of 300 and
            // netBalance -300.
            if (debitTotal != creditTotal)
            {
                MsCwVouitemsGl currentYearProfitItem = new MsCwVouitemsGl();
                currentYearProfitItem.GID = Guid.NewGuid().ToString();
                currentYearProfitItem.ORDNO = profitOrdNo.Trim();
                currentYearProfitItem.ITEMNO = profitItemNo;
                profitItemNo++;
                if (debitTotal > creditTotal)
                {
                    currentYearProfitItem.AMTDR = 0m;
                    currentYearProfitItem.FCYDR = 0m;
                    currentYearProfitItem.AMTCR = debitTotal - creditTotal;
                    currentYearProfitItem.FCYCR = 0m;
                    currentYearProfitItem.DC = "D";
                    netBalance = debitTotal - creditTotal;
                }
                else
                {
                    currentYearProfitItem.AMTDR = creditTotal - debitTotal;
                    currentYearProfitItem.FCYDR = 0m;
                    currentYearProfitItem.AMTCR = 0m;
                    currentYearProfitItem.FCYCR = 0m;
                    currentYearProfitItem.DC = "C";
                    netBalance = -(creditTotal - debitTotal);
                }
                currentYearProfitItem.ISFCY = false;
                currentYearProfitItem.FCYNO = "RMB";
                currentYearProfitItem.SALE = "";
                currentYearProfitItem.CUSTOMERNAME = "";
                currentYearProfitItem.ITEMGID = "";
                currentYearProfitItem.DEPTGID = "";
                currentYearProfitItem.ACCID = "";
                currentYearProfitItem.ACCALL = "";
                // The profit account is found by the name saved in headData for the period's year.
                // If it is not found, ACCID and ACCALL stay empty.
                currentYearProfitItem.ACCNAME = headData.CurrentYearProfits.ToString().Trim();
                sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + currentYearProfitItem.ACCNAME.ToString().Trim() + "'";
                DataSet currentYearProfitAccount = td_ALL_DA.GetAllSQL(sql);
                if (currentYearProfitAccount != null)
                {
                    if (currentYearProfitAccount.Tables[0].Rows.Count > 0)
                    {
                        currentYearProfitItem.ACCID = currentYearProfitAccount.Tables[0].Rows[0]["ACCID"].ToString();
                        currentYearProfitItem.ACCALL = BasicDataRefDAL.setCAGA(currentYearProfitAccount.Tables[0].Rows[0]["PACCGID"].ToString(), headData.CurrentYearProfits.ToString().Trim());
                    }
                }
                currentYearProfitItem.FCYEXRATE = 1m;
                currentYearProfitItem.ISDEPTACC = false;
                currentYearProfitItem.ISEMPLACC = false;
                currentYearProfitItem.ISCORPACC = false;
                currentYearProfitItem.ISITEMACC = false;
                currentYearProfitItem.EXPLAN = "结转本期损益";
                currentYearProfitItem.MODIFIEDUSER = strUserID;
                currentYearProfitItem.PACCID = "";
                currentYearProfitItem.PROPERTY = 0;
                currentYearProfitItem.GRADE = 0;
                currentYearProfitItem.QTYUNIT = "";
                currentYearProfitItem.QTYDR = 0m;
                currentYearProfitItem.QTYCR = 0m;
                currentYearProfitItem.CORPID = "";
                currentYearProfitItem.DEPTID = "";
                currentYearProfitItem.EMPLID = "";
                currentYearProfitItem.ITEMID = "0";
                currentYearProfitItem.PITEMID = 0;
                currentYearProfitItem.FIELD1 = "";
                currentYearProfitItem.FIELD2 = "";
                currentYearProfitItem.FIELD3 = "";
                currentYearProfitItem.FIELD4 = "";
                currentYearProfitItem.FIELD5 = "";
                currentYearProfitItem.FIELD6 = "";
                currentYearProfitItem.FIELD7 = "";
                currentYearProfitItem.FIELD8 = "";
                currentYearProfitItem.FIELD9 = "";
                currentYearProfitItem.FIELD10 = "";
                currentYearProfitItem.ISSYS = false;
                currentYearProfitItem.FSETTLCODE = "";
                currentYearProfitItem.FSETTLENO = "";
                currentYearProfitItem.BLNO = "";
                profitItems.Add(currentYearProfitItem);
            }
            // The profit header is built on every run, but it is inserted only when profitItems
            // holds at least one line.
            MsCwVouchersGl profitVoucher = new MsCwVouchersGl();
            profitVoucher.ORDNO = profitOrdNo.Trim();
            DateTime profitDate = DateTime.Parse(headData.VOUDATE.ToString().Trim());
            profitVoucher.VOUDATE = profitDate.ToString();
            profitVoucher.ACCYEAR = profitDate.Year.ToString();
            string profitMonth = profitDate.Month.ToString();
            if (profitMonth.Length == 1)
            {
                profitMonth = "0" + profitMonth;
            }
            profitVoucher.VKNO = headData.VKNO.ToString().Trim();
            // vouNo here is the starting number if no exchange lines were inserted, otherwise the
            // number after the last exchange voucher.
            profitVoucher.VOUNO = vouNo;
            profitVoucher.ACCMONTH = profitMonth;
            string profitVouAllNo = profitVoucher.VOUNO.ToString();
            for (int i = 0; i < 4 - profitVoucher.VOUNO.ToString().Length; i++)
            {
                profitVouAllNo = "0" + profitVouAllNo;
            }
            profitVouAllNo = profitVoucher.VKNO + profitVoucher.ACCYEAR + profitMonth + profitVouAllNo;
            profitVoucher.VOUALLNO = profitVouAllNo;
            profitVoucher.ATTACHS = 0;
            profitVoucher.AMTDR = 0m;
            profitVoucher.AMTCR = 0m;
            profitVoucher.FCY = "";
            profitVoucher.QTY = "";
            profitVoucher.VOUPROP = "";
            profitVoucher.PREPARED = strSHOWNAME.Trim();
            profitVoucher.CHECKED = "";
            profitVoucher.ENTERED = "";
            profitVoucher.ERRMSG = "";
            profitVoucher.ISDELETE = false;
            profitVoucher.DELETEUSER = "";
            // This type lets the next run's delete remove the voucher, and the profit query skips
            // it so a rerun does not close its own lines.
            profitVoucher.CarryOverType = "结转损益";
            // The profit stage opens a new transaction, repeats the settings upsert, then writes
            // lines and header. A failure rolls back only this stage.
            sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                // Same single-row upsert as in the first stage, now inside this stage's
                // transaction.
                sql = "select top 1 gid from cw_carry_accitems With(NOLOCK)";
                string carryAccitemsGid = td_ALL_DA.GetStrSQL("gid", sql);
                if (carryAccitemsGid == "")
                {
                    sql = "INSERT INTO [cw_carry_accitems]([GID],[ExchangeGains],[ExchangeLoss],[CurrentYearProfits],[UndistributedProfit],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),@ExchangeGains,@ExchangeLoss,@CurrentYearProfits,@UndistributedProfit,@CORPID,@MODIFIEDUSER,GETDATE())";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                else
                {
                    sql = "UPDATE [cw_carry_accitems] SET [ExchangeGains] = @ExchangeGains,[ExchangeLoss] = @ExchangeLoss,[CurrentYearProfits] = @CurrentYearProfits,[UndistributedProfit] = @UndistributedProfit,[CORPID] = @CORPID,[MODIFIEDUSER] = @MODIFIEDUSER,[MODIFIEDTIME] = GETDATE() WHERE [GID] = @GID";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                // Lines go in before the header, with the same column list and parameter layout as
                // the exchange insert.
                if (profitItems != null)
                {
                    if (profitItems.Count > 0)
                    {
                        StringBuilder profitItemSql = new StringBuilder();
                        profitItemSql.Append("insert into Cw_Vouitems_Gl(");
                        profitItemSql.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO,ITEMGID,DEPTGID,ACCALL");
                        profitItemSql.Append(") values (");
                        profitItemSql.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO,@ITEMGID,@DEPTGID,@ACCALL");
                        profitItemSql.Append(") ");
                        SqlParameter[] profitItemParameters = new SqlParameter[]
                        {
                            new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                            new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                            new SqlParameter("@ISFCY", SqlDbType.Bit, 1),
                            new SqlParameter("@FCYNO", SqlDbType.VarChar, 8),
                            new SqlParameter("@FCYEXRATE", SqlDbType.Decimal, 9),
                            new SqlParameter("@FCYDR", SqlDbType.Decimal, 9),
                            new SqlParameter("@FCYCR", SqlDbType.Decimal, 9),
                            new SqlParameter("@QTYUNIT", SqlDbType.VarChar, 10),
                            new SqlParameter("@QTYDR", SqlDbType.Decimal, 9),
                            new SqlParameter("@QTYCR", SqlDbType.Decimal, 9),
                            new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                            new SqlParameter("@EXPLAN", SqlDbType.VarChar, 60),
                            new SqlParameter("@ISDEPTACC", SqlDbType.Bit, 1),
                            new SqlParameter("@ISEMPLACC", SqlDbType.Bit, 1),
                            new SqlParameter("@ISCORPACC", SqlDbType.Bit, 1),
                            new SqlParameter("@ISITEMACC", SqlDbType.Bit, 1),
                            new SqlParameter("@DEPTID", SqlDbType.VarChar, 18),
                            new SqlParameter("@EMPLID", SqlDbType.VarChar, 18),
                            new SqlParameter("@CORPID", SqlDbType.VarChar, 18),
                            new SqlParameter("@PITEMID", SqlDbType.Int, 4),
                            new SqlParameter("@ITEMID", SqlDbType.VarChar, 50),
                            new SqlParameter("@ITEMNO", SqlDbType.Int, 4),
                            new SqlParameter("@FIELD10", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD9", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD8", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD7", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD6", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD5", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD4", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD3", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD2", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD1", SqlDbType.VarChar, 50),
                            new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
                            new SqlParameter("@ISSYS", SqlDbType.Bit, 1),
                            new SqlParameter("@FSETTLCODE", SqlDbType.VarChar, 20),
                            new SqlParameter("@FSETTLENO", SqlDbType.VarChar, 20),
                            new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                            new SqlParameter("@PACCID", SqlDbType.VarChar, 16),
                            new SqlParameter("@ACCNAME", SqlDbType.VarChar, 60),
                            new SqlParameter("@PROPERTY", SqlDbType.Int, 4),
                            new SqlParameter("@GRADE", SqlDbType.Int, 4),
                            new SqlParameter("@DC", SqlDbType.VarChar, 1),
                            new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar, 20),
                            new SqlParameter("@SALE", SqlDbType.VarChar, 10),
                            new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                            new SqlParameter("@ITEMGID", SqlDbType.VarChar, 100),
                            new SqlParameter("@DEPTGID", SqlDbType.VarChar, 100),
                            new SqlParameter("@ACCALL", SqlDbType.VarChar, 500)
                        };
                        // Each pass overwrites the shared parameter values and executes on this
                        // stage's transaction.
                        foreach (MsCwVouitemsGl profitItem in profitItems)
                        {
                            MsCwVouitemsGl insertedItem = profitItem;
                            profitItemParameters[0].Value = insertedItem.AMTDR;
                            profitItemParameters[1].Value = insertedItem.AMTCR;
                            profitItemParameters[2].Value = insertedItem.ISFCY;
                            profitItemParameters[3].Value = insertedItem.FCYNO;
                            profitItemParameters[4].Value = insertedItem.FCYEXRATE;
                            profitItemParameters[5].Value = insertedItem.FCYDR;
                            profitItemParameters[6].Value = insertedItem.FCYCR;
                            profitItemParameters[7].Value = insertedItem.QTYUNIT;
                            profitItemParameters[8].Value = insertedItem.QTYDR;
                            profitItemParameters[9].Value = insertedItem.QTYCR;
                            profitItemParameters[10].Value = insertedItem.ORDNO;
                            profitItemParameters[11].Value = insertedItem.EXPLAN;
                            profitItemParameters[12].Value = insertedItem.ISDEPTACC;
                            profitItemParameters[13].Value = insertedItem.ISEMPLACC;
                            profitItemParameters[14].Value = insertedItem.ISCORPACC;
                            profitItemParameters[15].Value = insertedItem.ISITEMACC;
                            profitItemParameters[16].Value = insertedItem.DEPTID;
                            profitItemParameters[17].Value = insertedItem.EMPLID;
                            profitItemParameters[18].Value = insertedItem.CORPID;
                            profitItemParameters[19].Value = insertedItem.PITEMID;
                            profitItemParameters[20].Value = insertedItem.ITEMID;
                            profitItemParameters[21].Value = insertedItem.ITEMNO;
                            profitItemParameters[22].Value = insertedItem.FIELD10;
                            profitItemParameters[23].Value = insertedItem.FIELD9;
                            profitItemParameters[24].Value = insertedItem.FIELD8;
                            profitItemParameters[25].Value = insertedItem.FIELD7;
                            profitItemParameters[26].Value = insertedItem.FIELD6;
                            profitItemParameters[27].Value = insertedItem.FIELD5;
                            profitItemParameters[28].Value = insertedItem.FIELD4;
                            profitItemParameters[29].Value = insertedItem.FIELD3;
                            profitItemParameters[30].Value = insertedItem.FIELD2;
                            profitItemParameters[31].Value = insertedItem.FIELD1;
                            profitItemParameters[32].Value = insertedItem.ACCID;
                            profitItemParameters[33].Value = insertedItem.ISSYS;
                            profitItemParameters[34].Value = insertedItem.FSETTLCODE;
                            profitItemParameters[35].Value = insertedItem.FSETTLENO;
                            profitItemParameters[36].Value = insertedItem.MODIFIEDUSER;
                            profitItemParameters[37].Value = insertedItem.PACCID;
                            profitItemParameters[38].Value = insertedItem.ACCNAME;
                            profitItemParameters[39].Value = insertedItem.PROPERTY;
                            profitItemParameters[40].Value = insertedItem.GRADE;
                            profitItemParameters[41].Value = insertedItem.DC;
                            profitItemParameters[42].Value = insertedItem.CUSTOMERNAME;
                            profitItemParameters[43].Value = insertedItem.SALE;
                            profitItemParameters[44].Value = insertedItem.BLNO;
                            profitItemParameters[45].Value = insertedItem.ITEMGID;
                            profitItemParameters[46].Value = insertedItem.DEPTGID;
                            profitItemParameters[47].Value = insertedItem.ACCALL;
                            SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, profitItemSql.ToString(), profitItemParameters);
                        }
                        if (profitVoucher != null)
                        {
                            StringBuilder profitVoucherSqlFormat = new StringBuilder();
                            profitVoucherSqlFormat.Append("insert into Cw_Vouchers_Gl(");
                            profitVoucherSqlFormat.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO,CarryOverType");
                            profitVoucherSqlFormat.Append(") values (");
                            profitVoucherSqlFormat.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO,@CarryOverType");
                            profitVoucherSqlFormat.Append(") ");
                            SqlParameter[] profitVoucherParameters = new SqlParameter[]
                            {
                                new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                new SqlParameter("@FCY", SqlDbType.VarChar, 1),
                                new SqlParameter("@QTY", SqlDbType.VarChar, 1),
                                new SqlParameter("@VOUPROP", SqlDbType.VarChar, 1),
                                new SqlParameter("@PREPARED", SqlDbType.VarChar, 10),
                                new SqlParameter("@CHECKED", SqlDbType.VarChar, 10),
                                new SqlParameter("@ENTERED", SqlDbType.VarChar, 10),
                                new SqlParameter("@ERRMSG", SqlDbType.VarChar, 6),
                                new SqlParameter("@ISDELETE", SqlDbType.Bit, 1),
                                new SqlParameter("@VOUNO", SqlDbType.VarChar, 16),
                                new SqlParameter("@VKNO", SqlDbType.VarChar, 8),
                                new SqlParameter("@ACCYEAR", SqlDbType.VarChar, 4),
                                new SqlParameter("@ACCMONTH", SqlDbType.VarChar, 2),
                                new SqlParameter("@ATTACHS", SqlDbType.Int, 4),
                                new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@VOUALLNO", SqlDbType.VarChar, 16),
                                new SqlParameter("@CarryOverType", SqlDbType.VarChar, 50)
                            };
                            profitVoucherParameters[0].Value = profitVoucher.ORDNO;
                            profitVoucherParameters[1].Value = profitVoucher.FCY;
                            profitVoucherParameters[2].Value = profitVoucher.QTY;
                            profitVoucherParameters[3].Value = profitVoucher.VOUPROP;
                            profitVoucherParameters[4].Value = profitVoucher.PREPARED;
                            profitVoucherParameters[5].Value = profitVoucher.CHECKED;
                            profitVoucherParameters[6].Value = profitVoucher.ENTERED;
                            profitVoucherParameters[7].Value = profitVoucher.ERRMSG;
                            profitVoucherParameters[8].Value = profitVoucher.ISDELETE;
                            profitVoucherParameters[9].Value = profitVoucher.VOUNO;
                            profitVoucherParameters[10].Value = profitVoucher.VKNO;
                            profitVoucherParameters[11].Value = profitVoucher.ACCYEAR;
                            profitVoucherParameters[12].Value = profitVoucher.ACCMONTH;
                            profitVoucherParameters[13].Value = profitVoucher.ATTACHS;
                            profitVoucherParameters[14].Value = profitVoucher.AMTDR;
                            profitVoucherParameters[15].Value = profitVoucher.AMTCR;
                            profitVoucherParameters[16].Value = profitVoucher.VOUALLNO;
                            profitVoucherParameters[17].Value = profitVoucher.CarryOverType;
                            // Same optional-date handling as for the exchange headers.
                            string vouDateValue = (profitVoucher.VOUDATE.ToString().IndexOf("0001") > -1) ? "" : ("'" + profitVoucher.VOUDATE.ToString() + "',");
                            string vouDateColumn = vouDateValue.Equals("") ? "" : "VOUDATE,";
                            string profitVoucherSql = string.Format(profitVoucherSqlFormat.ToString(), vouDateColumn, vouDateValue);
                            SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, profitVoucherSql, profitVoucherParameters);
                        }
                    }
                }
                // Committing here makes the profit carry-over final before the year-end stage
                // reads balances.
                sqlTransaction.Commit();
            }
            catch (Exception)
            {
                sqlTransaction.Rollback();
                dBResult.Success = false;
                dBResult.Message = "操作出现错误，请重试!";
                return dBResult;
            }
            finally
            {
                SqlHelper.CloseConnection();
                sqlTransaction.Dispose();
            }
            // The year-end stage moves the CurrentYearProfits balance into UndistributedProfit,
            // and it runs only in period 12.
            List<MsCwVouitemsGl> yearEndItems = new List<MsCwVouitemsGl>();
            string yearEndOrdNo = getGid();
            int yearEndItemNo = 1;
            // Example: aCCDATE "2023-12" gives "12". The check depends on the 'yyyy-MM' layout.
            string accMonth = aCCDATE.Substring(5);
            // vouNo moves past the profit voucher's number even outside period 12, but only the
            // year-end voucher reads the new value. Example: profit voucher 7 leads to year-end
            // voucher 8.
            vouNo = (int.Parse(vouNo) + 1).ToString().Trim();
            if (accMonth == "12")
            {
                // Reads the CurrentYearProfits ledger row for the current period and computes BLC
                // as its QTYLASTBLC plus this run's netBalance, written into the SQL text as a
                // number. Example: QTYLASTBLC 1000 and netBalance 300 give BLC 1300. ACCID,
                // ACCNAME and DC2 come from the linked account, and the item and department GIDs
                // from their names.
                sql = "SELECT ACCID=ISNULL((SELECT TOP 1 ACCID from cw_accitems_gl WHERE GID=[cw_genleg_accitems].LINKGID),''),ACCNAME=ISNULL((SELECT TOP 1 ACCNAME from cw_accitems_gl WHERE GID=[cw_genleg_accitems].LINKGID),''),DC2=ISNULL((select top 1 DC from cw_accitems_gl WHERE GID=[cw_genleg_accitems].LINKGID),''),ITEMGID=ISNULL((select top 1 GID from cw_item WHERE ITEMNAME=[cw_genleg_accitems].ITEMACC),''),DEPTGID=ISNULL((select top 1 GID from sys_dept WHERE DEPTNAME=[cw_genleg_accitems].DEPTACC),''),BLC=(QTYLASTBLC+" + netBalance + "),* FROM [cw_genleg_accitems] where ACCDATE='" + aCCDATE + "' and LINKGID=(select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + headData.CurrentYearProfits.ToString().Trim() + "')";
                DataSet yearEndBalance = td_ALL_DA.GetAllSQL(sql);
                if (yearEndBalance != null)
                {
                    // Only the first returned row is used. With no row, no year-end lines are
                    // built and the header below is not inserted.
                    if (yearEndBalance.Tables[0].Rows.Count > 0)
                    {
                        // The two lines form one entry: the profit account and the
                        // undistributed-profit account take the same amount on opposite sides,
                        // numbered 1 and 2.
                        MsCwVouitemsGl yearEndProfitItem = new MsCwVouitemsGl();
                        MsCwVouitemsGl undistributedProfitItem = new MsCwVouitemsGl();
                        yearEndProfitItem.GID = Guid.NewGuid().ToString();
                        yearEndProfitItem.ORDNO = yearEndOrdNo.Trim();
                        yearEndProfitItem.ITEMNO = yearEndItemNo;
                        yearEndItemNo++;
                        yearEndProfitItem.PACCID = "";
                        yearEndProfitItem.PROPERTY = 0;
                        yearEndProfitItem.GRADE = 0;
                        undistributedProfitItem.GID = Guid.NewGuid().ToString();
                        undistributedProfitItem.ORDNO = yearEndOrdNo.Trim();
                        undistributedProfitItem.ITEMNO = yearEndItemNo;
                        yearEndItemNo++;
                        undistributedProfitItem.PACCID = "";
                        undistributedProfitItem.PROPERTY = 0;
                        undistributedProfitItem.GRADE = 0;
                        // For a credit-nature profit account, a positive BLC is debited out of it
                        // and credited to UndistributedProfit; a negative BLC goes the other way
                        // as its absolute value. Example: BLC 300 gives a debit of 300 and a
                        // credit of 300; BLC -120 gives a credit of 120 and a debit of 120. A BLC
                        // of exactly 0 sets neither amount nor DC.
                        if (yearEndBalance.Tables[0].Rows[0]["DC2"].ToString().Trim() == "贷")
                        {
                            if (decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim()) > 0m)
                            {
                                yearEndProfitItem.AMTDR = decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                undistributedProfitItem.AMTCR = decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                yearEndProfitItem.DC = "D";
                                undistributedProfitItem.DC = "C";
                            }
                            else
                            {
                                if (decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim()) < 0m)
                                {
                                    yearEndProfitItem.AMTCR = -decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    undistributedProfitItem.AMTDR = -decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    yearEndProfitItem.DC = "C";
                                    undistributedProfitItem.DC = "D";
                                }
                            }
                        }
                        else
                        {
                            // For any other DC2 the sides are reversed: a positive BLC is credited
                            // to the profit account and debited to UndistributedProfit, and a
                            // negative one goes the opposite way.
                            if (decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim()) > 0m)
                            {
                                yearEndProfitItem.AMTCR = decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                undistributedProfitItem.AMTDR = decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                yearEndProfitItem.DC = "C";
                                undistributedProfitItem.DC = "D";
                            }
                            else
                            {
                                if (decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim()) < 0m)
                                {
                                    yearEndProfitItem.AMTDR = -decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    undistributedProfitItem.AMTCR = -decimal.Parse(yearEndBalance.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    yearEndProfitItem.DC = "D";
                                    undistributedProfitItem.DC = "C";
                                }
                            }
                        }
                        // Year-end lines carry no foreign amounts on either side.
                        yearEndProfitItem.FCYDR = 0m;
                        yearEndProfitItem.FCYCR = 0m;
                        undistributedProfitItem.FCYDR = 0m;
                        undistributedProfitItem.FCYCR = 0m;
                        yearEndProfitItem.ISFCY = false;
                        yearEndProfitItem.FCYNO = "RMB";
                        // The profit line keeps the ledger row's auxiliaries. Its ACCALL is the
                        // plain account name rather than a value built by setCAGA.
                        yearEndProfitItem.SALE = yearEndBalance.Tables[0].Rows[0]["EMPLACC"].ToString().Trim();
                        yearEndProfitItem.CUSTOMERNAME = yearEndBalance.Tables[0].Rows[0]["CORPACC"].ToString().Trim();
                        yearEndProfitItem.ITEMGID = yearEndBalance.Tables[0].Rows[0]["ITEMGID"].ToString().Trim();
                        yearEndProfitItem.DEPTGID = yearEndBalance.Tables[0].Rows[0]["DEPTGID"].ToString().Trim();
                        yearEndProfitItem.ACCALL = yearEndBalance.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        yearEndProfitItem.ACCID = yearEndBalance.Tables[0].Rows[0]["ACCID"].ToString().Trim();
                        yearEndProfitItem.ACCNAME = yearEndBalance.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        yearEndProfitItem.FCYEXRATE = 1m;
                        yearEndProfitItem.ISDEPTACC = false;
                        yearEndProfitItem.ISEMPLACC = false;
                        yearEndProfitItem.ISCORPACC = false;
                        yearEndProfitItem.ISITEMACC = false;
                        yearEndProfitItem.EXPLAN = "结转本年利润";
                        // Flags follow the ledger row's auxiliary columns: each is set only when
                        // that column is non-empty.
                        if (yearEndBalance.Tables[0].Rows[0]["DEPTACC"].ToString().Trim() != "")
                        {
                            yearEndProfitItem.ISDEPTACC = true;
                        }
                        if (yearEndBalance.Tables[0].Rows[0]["EMPLACC"].ToString().Trim() != "")
                        {
                            yearEndProfitItem.ISEMPLACC = true;
                        }
                        if (yearEndBalance.Tables[0].Rows[0]["CORPACC"].ToString().Trim() != "")
                        {
                            yearEndProfitItem.ISCORPACC = true;
                        }
                        if (yearEndBalance.Tables[0].Rows[0]["ITEMACC"].ToString().Trim() != "")
                        {
                            yearEndProfitItem.ISITEMACC = true;
                        }
                        // The undistributed-profit line has no auxiliaries. Its account is
                        // resolved by the name in headData, with ACCALL built by setCAGA when the
                        // account exists.
                        undistributedProfitItem.ISFCY = false;
                        undistributedProfitItem.FCYNO = "RMB";
                        undistributedProfitItem.SALE = "";
                        undistributedProfitItem.CUSTOMERNAME = "";
                        undistributedProfitItem.ITEMGID = "";
                        undistributedProfitItem.DEPTGID = "";
                        undistributedProfitItem.ACCID = "";
                        undistributedProfitItem.ACCALL = "";
                        undistributedProfitItem.ACCNAME = headData.UndistributedProfit.ToString().Trim();
                        sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + undistributedProfitItem.ACCNAME.ToString().Trim() + "'";
                        DataSet undistributedProfitAccount = td_ALL_DA.GetAllSQL(sql);
                        if (undistributedProfitAccount != null)
                        {
                            if (undistributedProfitAccount.Tables[0].Rows.Count > 0)
                            {
                                undistributedProfitItem.ACCID = undistributedProfitAccount.Tables[0].Rows[0]["ACCID"].ToString();
                                undistributedProfitItem.ACCALL = BasicDataRefDAL.setCAGA(undistributedProfitAccount.Tables[0].Rows[0]["PACCGID"].ToString(), headData.UndistributedProfit.ToString().Trim());
                            }
                        }
                        undistributedProfitItem.FCYEXRATE = 1m;
                        undistributedProfitItem.ISDEPTACC = false;
                        undistributedProfitItem.ISEMPLACC = false;
                        undistributedProfitItem.ISCORPACC = false;
                        undistributedProfitItem.ISITEMACC = false;
                        undistributedProfitItem.EXPLAN = "结转本年利润";
                        yearEndProfitItem.MODIFIEDUSER = strUserID;
                        yearEndProfitItem.QTYUNIT = "";
                        yearEndProfitItem.QTYDR = 0m;
                        yearEndProfitItem.QTYCR = 0m;
                        yearEndProfitItem.CORPID = "";
                        yearEndProfitItem.DEPTID = "";
                        yearEndProfitItem.EMPLID = "";
                        yearEndProfitItem.ITEMID = "0";
                        yearEndProfitItem.PITEMID = 0;
                        yearEndProfitItem.FIELD1 = "";
                        yearEndProfitItem.FIELD2 = "";
                        yearEndProfitItem.FIELD3 = "";
                        yearEndProfitItem.FIELD4 = "";
                        yearEndProfitItem.FIELD5 = "";
                        yearEndProfitItem.FIELD6 = "";
                        yearEndProfitItem.FIELD7 = "";
                        yearEndProfitItem.FIELD8 = "";
                        yearEndProfitItem.FIELD9 = "";
                        yearEndProfitItem.FIELD10 = "";
                        yearEndProfitItem.ISSYS = false;
                        yearEndProfitItem.FSETTLCODE = "";
                        yearEndProfitItem.FSETTLENO = "";
                        yearEndProfitItem.BLNO = "";
                        undistributedProfitItem.MODIFIEDUSER = strUserID;
                        undistributedProfitItem.QTYUNIT = "";
                        undistributedProfitItem.QTYDR = 0m;
                        undistributedProfitItem.QTYCR = 0m;
                        undistributedProfitItem.CORPID = "";
                        undistributedProfitItem.DEPTID = "";
                        undistributedProfitItem.EMPLID = "";
                        undistributedProfitItem.ITEMID = "0";
                        undistributedProfitItem.PITEMID = 0;
                        undistributedProfitItem.FIELD1 = "";
                        undistributedProfitItem.FIELD2 = "";
                        undistributedProfitItem.FIELD3 = "";
                        undistributedProfitItem.FIELD4 = "";
                        undistributedProfitItem.FIELD5 = "";
                        undistributedProfitItem.FIELD6 = "";
                        undistributedProfitItem.FIELD7 = "";
                        undistributedProfitItem.FIELD8 = "";
                        undistributedProfitItem.FIELD9 = "";
                        undistributedProfitItem.FIELD10 = "";
                        undistributedProfitItem.ISSYS = false;
                        undistributedProfitItem.FSETTLCODE = "";
                        undistributedProfitItem.FSETTLENO = "";
                        undistributedProfitItem.BLNO = "";
                        yearEndItems.Add(yearEndProfitItem);
                        yearEndItems.Add(undistributedProfitItem);
                    }
                }
                // The year-end header uses the current vouNo and CarryOverType '年末结转', which the
                // next run's delete removes again.
                MsCwVouchersGl yearEndVoucher = new MsCwVouchersGl();
                yearEndVoucher.ORDNO = yearEndOrdNo.Trim();
                DateTime yearEndDate = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                yearEndVoucher.VOUDATE = yearEndDate.ToString();
                yearEndVoucher.ACCYEAR = yearEndDate.Year.ToString();
                string yearEndMonth = yearEndDate.Month.ToString();
                if (yearEndMonth.Length == 1)
                {
                    yearEndMonth = "0" + yearEndMonth;
                }
                yearEndVoucher.VKNO = headData.VKNO.ToString().Trim();
                yearEndVoucher.VOUNO = vouNo;
                yearEndVoucher.ACCMONTH = yearEndMonth;
                string yearEndVouAllNo = yearEndVoucher.VOUNO.ToString();
                for (int i = 0; i < 4 - yearEndVoucher.VOUNO.ToString().Length; i++)
                {
                    yearEndVouAllNo = "0" + yearEndVouAllNo;
                }
                yearEndVouAllNo = yearEndVoucher.VKNO + yearEndVoucher.ACCYEAR + yearEndMonth + yearEndVouAllNo;
                yearEndVoucher.VOUALLNO = yearEndVouAllNo;
                yearEndVoucher.ATTACHS = 0;
                yearEndVoucher.AMTDR = 0m;
                yearEndVoucher.AMTCR = 0m;
                yearEndVoucher.FCY = "";
                yearEndVoucher.QTY = "";
                yearEndVoucher.VOUPROP = "";
                yearEndVoucher.PREPARED = strSHOWNAME.Trim();
                yearEndVoucher.CHECKED = "";
                yearEndVoucher.ENTERED = "";
                yearEndVoucher.ERRMSG = "";
                yearEndVoucher.ISDELETE = false;
                yearEndVoucher.DELETEUSER = "";
                yearEndVoucher.CarryOverType = "年末结转";
                // The year-end stage's own transaction runs the same upsert, then the lines and
                // header, and commits them together.
                sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    sql = "select top 1 gid from cw_carry_accitems With(NOLOCK)";
                    string carryAccitemsGid = td_ALL_DA.GetStrSQL("gid", sql);
                    if (carryAccitemsGid == "")
                    {
                        sql = "INSERT INTO [cw_carry_accitems]([GID],[ExchangeGains],[ExchangeLoss],[CurrentYearProfits],[UndistributedProfit],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),@ExchangeGains,@ExchangeLoss,@CurrentYearProfits,@UndistributedProfit,@CORPID,@MODIFIEDUSER,GETDATE())";
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                    }
                    else
                    {
                        sql = "UPDATE [cw_carry_accitems] SET [ExchangeGains] = @ExchangeGains,[ExchangeLoss] = @ExchangeLoss,[CurrentYearProfits] = @CurrentYearProfits,[UndistributedProfit] = @UndistributedProfit,[CORPID] = @CORPID,[MODIFIEDUSER] = @MODIFIEDUSER,[MODIFIEDTIME] = GETDATE() WHERE [GID] = @GID";
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                    }
                    // Both lines, when present, are written before the header.
                    if (yearEndItems != null)
                    {
                        if (yearEndItems.Count > 0)
                        {
                            StringBuilder yearEndItemSql = new StringBuilder();
                            yearEndItemSql.Append("insert into Cw_Vouitems_Gl(");
                            yearEndItemSql.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO,ITEMGID,DEPTGID,ACCALL");
                            yearEndItemSql.Append(") values (");
                            yearEndItemSql.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO,@ITEMGID,@DEPTGID,@ACCALL");
                            yearEndItemSql.Append(") ");
                            SqlParameter[] yearEndItemParameters = new SqlParameter[]
                            {
                                new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@ISFCY", SqlDbType.Bit, 1),
                                new SqlParameter("@FCYNO", SqlDbType.VarChar, 8),
                                new SqlParameter("@FCYEXRATE", SqlDbType.Decimal, 9),
                                new SqlParameter("@FCYDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@FCYCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@QTYUNIT", SqlDbType.VarChar, 10),
                                new SqlParameter("@QTYDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@QTYCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                new SqlParameter("@EXPLAN", SqlDbType.VarChar, 60),
                                new SqlParameter("@ISDEPTACC", SqlDbType.Bit, 1),
                                new SqlParameter("@ISEMPLACC", SqlDbType.Bit, 1),
                                new SqlParameter("@ISCORPACC", SqlDbType.Bit, 1),
                                new SqlParameter("@ISITEMACC", SqlDbType.Bit, 1),
                                new SqlParameter("@DEPTID", SqlDbType.VarChar, 18),
                                new SqlParameter("@EMPLID", SqlDbType.VarChar, 18),
                                new SqlParameter("@CORPID", SqlDbType.VarChar, 18),
                                new SqlParameter("@PITEMID", SqlDbType.Int, 4),
                                new SqlParameter("@ITEMID", SqlDbType.VarChar, 50),
                                new SqlParameter("@ITEMNO", SqlDbType.Int, 4),
                                new SqlParameter("@FIELD10", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD9", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD8", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD7", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD6", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD5", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD4", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD3", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD2", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD1", SqlDbType.VarChar, 50),
                                new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
                                new SqlParameter("@ISSYS", SqlDbType.Bit, 1),
                                new SqlParameter("@FSETTLCODE", SqlDbType.VarChar, 20),
                                new SqlParameter("@FSETTLENO", SqlDbType.VarChar, 20),
                                new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                                new SqlParameter("@PACCID", SqlDbType.VarChar, 16),
                                new SqlParameter("@ACCNAME", SqlDbType.VarChar, 60),
                                new SqlParameter("@PROPERTY", SqlDbType.Int, 4),
                                new SqlParameter("@GRADE", SqlDbType.Int, 4),
                                new SqlParameter("@DC", SqlDbType.VarChar, 1),
                                new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar, 20),
                                new SqlParameter("@SALE", SqlDbType.VarChar, 10),
                                new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                                new SqlParameter("@ITEMGID", SqlDbType.VarChar, 100),
                                new SqlParameter("@DEPTGID", SqlDbType.VarChar, 100),
                                new SqlParameter("@ACCALL", SqlDbType.VarChar, 500)
                            };
                            foreach (MsCwVouitemsGl yearEndItem in yearEndItems)
                            {
                                MsCwVouitemsGl insertedItem = yearEndItem;
                                yearEndItemParameters[0].Value = insertedItem.AMTDR;
                                yearEndItemParameters[1].Value = insertedItem.AMTCR;
                                yearEndItemParameters[2].Value = insertedItem.ISFCY;
                                yearEndItemParameters[3].Value = insertedItem.FCYNO;
                                yearEndItemParameters[4].Value = insertedItem.FCYEXRATE;
                                yearEndItemParameters[5].Value = insertedItem.FCYDR;
                                yearEndItemParameters[6].Value = insertedItem.FCYCR;
                                yearEndItemParameters[7].Value = insertedItem.QTYUNIT;
                                yearEndItemParameters[8].Value = insertedItem.QTYDR;
                                yearEndItemParameters[9].Value = insertedItem.QTYCR;
                                yearEndItemParameters[10].Value = insertedItem.ORDNO;
                                yearEndItemParameters[11].Value = insertedItem.EXPLAN;
                                yearEndItemParameters[12].Value = insertedItem.ISDEPTACC;
                                yearEndItemParameters[13].Value = insertedItem.ISEMPLACC;
                                yearEndItemParameters[14].Value = insertedItem.ISCORPACC;
                                yearEndItemParameters[15].Value = insertedItem.ISITEMACC;
                                yearEndItemParameters[16].Value = insertedItem.DEPTID;
                                yearEndItemParameters[17].Value = insertedItem.EMPLID;
                                yearEndItemParameters[18].Value = insertedItem.CORPID;
                                yearEndItemParameters[19].Value = insertedItem.PITEMID;
                                yearEndItemParameters[20].Value = insertedItem.ITEMID;
                                yearEndItemParameters[21].Value = insertedItem.ITEMNO;
                                yearEndItemParameters[22].Value = insertedItem.FIELD10;
                                yearEndItemParameters[23].Value = insertedItem.FIELD9;
                                yearEndItemParameters[24].Value = insertedItem.FIELD8;
                                yearEndItemParameters[25].Value = insertedItem.FIELD7;
                                yearEndItemParameters[26].Value = insertedItem.FIELD6;
                                yearEndItemParameters[27].Value = insertedItem.FIELD5;
                                yearEndItemParameters[28].Value = insertedItem.FIELD4;
                                yearEndItemParameters[29].Value = insertedItem.FIELD3;
                                yearEndItemParameters[30].Value = insertedItem.FIELD2;
                                yearEndItemParameters[31].Value = insertedItem.FIELD1;
                                yearEndItemParameters[32].Value = insertedItem.ACCID;
                                yearEndItemParameters[33].Value = insertedItem.ISSYS;
                                yearEndItemParameters[34].Value = insertedItem.FSETTLCODE;
                                yearEndItemParameters[35].Value = insertedItem.FSETTLENO;
                                yearEndItemParameters[36].Value = insertedItem.MODIFIEDUSER;
                                yearEndItemParameters[37].Value = insertedItem.PACCID;
                                yearEndItemParameters[38].Value = insertedItem.ACCNAME;
                                yearEndItemParameters[39].Value = insertedItem.PROPERTY;
                                yearEndItemParameters[40].Value = insertedItem.GRADE;
                                yearEndItemParameters[41].Value = insertedItem.DC;
                                yearEndItemParameters[42].Value = insertedItem.CUSTOMERNAME;
                                yearEndItemParameters[43].Value = insertedItem.SALE;
                                yearEndItemParameters[44].Value = insertedItem.BLNO;
                                yearEndItemParameters[45].Value = insertedItem.ITEMGID;
                                yearEndItemParameters[46].Value = insertedItem.DEPTGID;
                                yearEndItemParameters[47].Value = insertedItem.ACCALL;
                                // Each pass writes one of the two year-end lines with the shared
                                // parameter array.
                                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, yearEndItemSql.ToString(), yearEndItemParameters);
                            }
                            if (yearEndVoucher != null)
                            {
                                StringBuilder yearEndVoucherSqlFormat = new StringBuilder();
                                yearEndVoucherSqlFormat.Append("insert into Cw_Vouchers_Gl(");
                                yearEndVoucherSqlFormat.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO,CarryOverType");
                                yearEndVoucherSqlFormat.Append(") values (");
                                yearEndVoucherSqlFormat.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO,@CarryOverType");
                                yearEndVoucherSqlFormat.Append(") ");
                                SqlParameter[] yearEndVoucherParameters = new SqlParameter[]
                                {
                                    new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                    new SqlParameter("@FCY", SqlDbType.VarChar, 1),
                                    new SqlParameter("@QTY", SqlDbType.VarChar, 1),
                                    new SqlParameter("@VOUPROP", SqlDbType.VarChar, 1),
                                    new SqlParameter("@PREPARED", SqlDbType.VarChar, 10),
                                    new SqlParameter("@CHECKED", SqlDbType.VarChar, 10),
                                    new SqlParameter("@ENTERED", SqlDbType.VarChar, 10),
                                    new SqlParameter("@ERRMSG", SqlDbType.VarChar, 6),
                                    new SqlParameter("@ISDELETE", SqlDbType.Bit, 1),
                                    new SqlParameter("@VOUNO", SqlDbType.VarChar, 16),
                                    new SqlParameter("@VKNO", SqlDbType.VarChar, 8),
                                    new SqlParameter("@ACCYEAR", SqlDbType.VarChar, 4),
                                    new SqlParameter("@ACCMONTH", SqlDbType.VarChar, 2),
                                    new SqlParameter("@ATTACHS", SqlDbType.Int, 4),
                                    new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                    new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                    new SqlParameter("@VOUALLNO", SqlDbType.VarChar, 16),
                                    new SqlParameter("@CarryOverType", SqlDbType.VarChar, 50)
                                };
                                yearEndVoucherParameters[0].Value = yearEndVoucher.ORDNO;
                                yearEndVoucherParameters[1].Value = yearEndVoucher.FCY;
                                yearEndVoucherParameters[2].Value = yearEndVoucher.QTY;
                                yearEndVoucherParameters[3].Value = yearEndVoucher.VOUPROP;
                                yearEndVoucherParameters[4].Value = yearEndVoucher.PREPARED;
                                yearEndVoucherParameters[5].Value = yearEndVoucher.CHECKED;
                                yearEndVoucherParameters[6].Value = yearEndVoucher.ENTERED;
                                yearEndVoucherParameters[7].Value = yearEndVoucher.ERRMSG;
                                yearEndVoucherParameters[8].Value = yearEndVoucher.ISDELETE;
                                yearEndVoucherParameters[9].Value = yearEndVoucher.VOUNO;
                                yearEndVoucherParameters[10].Value = yearEndVoucher.VKNO;
                                yearEndVoucherParameters[11].Value = yearEndVoucher.ACCYEAR;
                                yearEndVoucherParameters[12].Value = yearEndVoucher.ACCMONTH;
                                yearEndVoucherParameters[13].Value = yearEndVoucher.ATTACHS;
                                yearEndVoucherParameters[14].Value = yearEndVoucher.AMTDR;
                                yearEndVoucherParameters[15].Value = yearEndVoucher.AMTCR;
                                yearEndVoucherParameters[16].Value = yearEndVoucher.VOUALLNO;
                                yearEndVoucherParameters[17].Value = yearEndVoucher.CarryOverType;
                                // Same optional-date handling as for the other headers.
                                string vouDateValue = (yearEndVoucher.VOUDATE.ToString().IndexOf("0001") > -1) ? "" : ("'" + yearEndVoucher.VOUDATE.ToString() + "',");
                                string vouDateColumn = vouDateValue.Equals("") ? "" : "VOUDATE,";
                                string yearEndVoucherSql = string.Format(yearEndVoucherSqlFormat.ToString(), vouDateColumn, vouDateValue);
                                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, yearEndVoucherSql, yearEndVoucherParameters);
                            }
                        }
                    }
                    // Commits the year-end voucher. Any failure here leaves the exchange and
                    // profit stages in place.
                    sqlTransaction.Commit();
                }
                catch (Exception)
                {
                    sqlTransaction.Rollback();
                    dBResult.Success = false;
                    dBResult.Message = "操作出现错误，请重试!";
                    return dBResult;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    sqlTransaction.Dispose();
                }
            }
            // Reached only after every stage that ran has committed. The success text is placed
            // before any message already in dBResult.
            dBResult.Success = true;
            dBResult.Message = "操作成功" + dBResult.Message;
            return dBResult;
        }

        /// <summary>
        /// Builds the parameters for the cw_carry_accitems insert or update from the four account
        /// names in headData, the company and the user. Null company, user or GID become empty
        /// strings; the GID is empty when no row exists yet. Each call returns a new array, so the
        /// stages never share parameter objects.
        /// </summary>
        private static SqlParameter[] GetCarryParameters(MsCwVouchersGl2 headData, string companyid, string strUserID, string gid)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@ExchangeGains", headData.ExchangeGains.ToString().Trim()),
                new SqlParameter("@ExchangeLoss", headData.ExchangeLoss.ToString().Trim()),
                new SqlParameter("@CurrentYearProfits", headData.CurrentYearProfits.ToString().Trim()),
                new SqlParameter("@UndistributedProfit", headData.UndistributedProfit.ToString().Trim()),
                new SqlParameter("@CORPID", companyid ?? ""),
                new SqlParameter("@MODIFIEDUSER", strUserID ?? ""),
                new SqlParameter("@GID", gid ?? "")
            };
            // The same array serves both statements; the update matches on @GID and the insert
            // does not reference it.
            return parameters;
        }
    }
}
