/*
 * Runs a month-end close over accounting periods and customer balances. GetData reads the newest
 * PERIOD row for a company and passes its year, month and end day to GetNewData, which builds the
 * following period from system parameters. That Period is what MonthClose receives. MonthClose
 * either deletes the PERIOD record one month earlier (reverse close), or rebuilds ch_custbalance
 * for the period's month from the prior month's balances, the month's bills and its settlements,
 * and then inserts the period as closed. All SQL is built by string concatenation, with text
 * values passed through SqlText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Text;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.Account.Models.ChMonthClose;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.ChMonthCloseDAL
{
    /// <summary>
    /// 月结DAL
    /// </summary>
    public class ChMonthCloseDAL
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal. A null
            // value becomes an empty string, so a null company id compares as companyid=''.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public static Period GetData(string condition,string companyid)
        {
            // Selects the single newest period of the company. The close user's display name comes
            // from a correlated subquery on [user] and is returned as CLOSEUSERREF.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT TOP 1 PERIOD,PYEAR,PMONTH,FDAY,TDAY,CLOSED,CLOSEUSER,CLOSEDATE,COMPANYID ");
            strSql.Append(",(select ShowName from [user] where GID=PERIOD.CLOSEUSER) as CLOSEUSERREF");
            strSql.Append(" from PERIOD where companyid='" + SqlText(companyid) + "'");
            if (!string.IsNullOrEmpty(condition))
            {
                // condition is appended as raw SQL with no escaping, so callers pass a complete
                // predicate with their own quoting. It narrows which row counts as the newest.
                strSql.Append(" AND " + condition);
            }

            // GetNewData writes PERIOD as the year, a dash and a two-digit month, so descending
            // text order is also descending time order and TOP 1 picks the latest period.
            strSql.Append(" ORDER BY PERIOD DESC ");

            List<Period> PeriodList = SetData(strSql);

            // The stored row is not returned as it is. Its year, month and end day are rolled
            // forward into the next period, and its own PERIOD is carried along as CLOSEPERIOD.
            if (PeriodList.Count > 0)
                return GetNewData(PeriodList[0].PYEAR, PeriodList[0].PMONTH, PeriodList[0].FDAY, PeriodList[0].TDAY, companyid,PeriodList[0].PERIOD);
            else
            {
                // With no period rows for the company, callers get an empty Period with zero year
                // and month rather than null.
                Period period = new Period();
                return period;
            }
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Period> SetData(StringBuilder strSql)
        {

            List<Period> PeriodList = new List<Period>();
            
            // Uses the default database configured for the Enterprise Library data block.
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Maps every row in reader order. GetData relies on the first item being the
                // newest because of its ORDER BY.
                while (dataReader.Read())
                {
                    Period period = new Period();

                    period.PERIOD = Convert.ToString(dataReader["PERIOD"]);
                    // Convert.ToInt16 throws on a DBNull value, so PYEAR and PMONTH must be
                    // filled. The text columns below turn NULL into an empty string instead.
                    period.PYEAR = Convert.ToInt16(dataReader["PYEAR"]);
                    period.PMONTH = Convert.ToInt16(dataReader["PMONTH"]);
                    period.FDAY = Convert.ToString(dataReader["FDAY"]);
                    // TDAY is normalised to yyyy-MM-dd because GetNewData parses it back and adds
                    // one day. A NULL TDAY throws here. FDAY keeps whatever string form the reader
                    // gives.
                    period.TDAY = Convert.ToDateTime(dataReader["TDAY"]).ToString("yyyy-MM-dd");
                    period.CLOSED = Convert.ToString(dataReader["CLOSED"]);
                    period.CLOSEUSER = Convert.ToString(dataReader["CLOSEUSER"]);
                    period.CLOSEUSERREF = Convert.ToString(dataReader["CLOSEUSERREF"]);
                    period.CLOSEDATE = Convert.ToString(dataReader["CLOSEDATE"]);
                    period.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    PeriodList.Add(period);
                }

                dataReader.Close();
            }

            return PeriodList;
        }

        /// <summary>
        /// 取得下一个月的周期
        /// </summary>
        /// <returns></returns>
        public static Period GetNewData(int pyear,int pmonth,string fday,string tday,string companyid,string closeperiod)
        {
            // Rolls the month forward. Month 12 of year Y gives month 1 of Y+1, and any other
            // month m gives m+1 in the same year.
            int month = 0;
            int year = 0;
            string closedatetype = "会计期间";
            if (pmonth == 12)
            {
                month = 1;
                year = pyear + 1;
            }
            else
            {
                year = pyear;
                month = pmonth + 1;

            }

            string mo = month.ToString();
            // Pads to two digits, so month 3 becomes "03". Both the date string parsed below and
            // the PERIOD text sort in GetData depend on that width.
            if (mo.Length == 1) mo = "0" + mo;
            DateTime closeday = DateTime.Now;

            Period period = new Period();

            // MONTHCLOSEDATE sets a fixed close day in the month. "0" or an empty value means the
            // period closes on the last calendar day.
            SysParamSet paramset = MsSysParamSetDAL.GetData("PARAMNAME='MONTHCLOSEDATE'");
            if (paramset.PARAMVALUE != "0" & paramset.PARAMVALUE != "")
            {
                // The configured day is clamped to the month's length. A value of 31 gives day 30
                // in a 30-day month and day 28 in a 28-day February. A non-numeric value makes
                // Convert throw.
                closeday = new DateTime(year, month, Math.Min(Convert.ToInt32(paramset.PARAMVALUE), DateTime.DaysInMonth(year, month)));
                // CLOSEDAY keeps the raw configured day, not the clamped one, so it can exceed the
                // day part of TDAY.
                period.CLOSEDAY = Convert.ToInt16(paramset.PARAMVALUE);
            }
            else
            {
                //计算该月最后一天
                DateTime nextday = Convert.ToDateTime(year.ToString() + "-" + mo + "-01");
                // Taking the first of the next month and subtracting one day handles 28, 29, 30
                // and 31-day months alike. CLOSEDAY stays unset on this path.
                nextday = nextday.AddMonths(1);
                closeday = nextday.AddDays(-1);

            }

            SysParamSet paramset1 = MsSysParamSetDAL.GetData("PARAMNAME='MONTHCLOSEDATETYPE'");
            // MONTHCLOSEDATETYPE "1" switches the label to 业务日期. Any other value, including empty,
            // keeps 会计期间.
            if (paramset1.PARAMVALUE == "1") closedatetype = "业务日期";

            period.PERIOD = year.ToString() + "-" + mo;
            period.PYEAR = year;
            period.PMONTH = month;
            //月结后回写起始日期加一天
            period.FDAY =Convert.ToDateTime(tday).AddDays(1).ToString("yyyy-MM-dd");
            period.TDAY = closeday.ToString("yyyy-MM-dd");
            period.COMPANYID = companyid;
            period.CLOSEDATETYPE = closedatetype;
            // CLOSEPERIOD records the PERIOD of the row this one follows, as read by GetData.
            period.CLOSEPERIOD = closeperiod;
            return period;

        }

        /// <summary>
        /// 月结关账
        /// </summary>
        /// <param name="period"></param>
        /// <param name="closetype"></param> 1为月结,-1为反月结
        /// <param name="companyid"></param>
        /// <param name="userid"></param>
        public static DBResult MonthClose(Period period,string closetype,string companyid,string userid)
        {
            DBResult result = new DBResult();
            int pyear = period.PYEAR;
            int pmonth = period.PMONTH;            
            int cyear =0;
            int cmonth =0;
            string upmonthsql="";

            // cyear and cmonth name the month before the given period. Month 1 of Y gives month 12
            // of Y-1, and month m gives m-1.
            if (pmonth == 1)
            {
                cyear = pyear - 1;
                cmonth = 12;
            }
            else
            {
                cyear = pyear;
                cmonth = pmonth - 1;
            }
            // ModelObjectDB handles only the PERIOD record. All balance SQL goes through T_ALL_DA.
            ModelObjectDB ModelDB = new ModelObjectDB();

            // Reverse close deletes the PERIOD record for the previous month through ModelObjectDB
            // and returns that result. ch_custbalance rows are not touched on this path.
            if (closetype == "-1")
            {
                //删除本月
                string mo1 = cmonth.ToString();
                if (mo1.Length == 1) mo1 = "0" + mo1;
                Period pe = new Period();
                // The key is rebuilt in the same year-dash-two-digit-month form GetNewData writes,
                // so it matches stored PERIOD values.
                pe.PERIOD = cyear.ToString() + "-" + mo1;
                pe.PYEAR = cyear;
                pe.PMONTH = cmonth;
                result = ModelDB.Delete(pe);
                return result;
            }
            else
            {
                T_ALL_DA TallDA = new T_ALL_DA();
                //先删除本月的记录

                string sqldelete = "delete from ch_custbalance where year=" + pyear.ToString() + " and month=" + pmonth.ToString() + " and CORPID='" + SqlText(companyid) + "'";
                // Removing the month's existing balance rows for this company first means a
                // repeated close rebuilds from scratch instead of adding bills and settlements
                // twice.
                bool deletere = TallDA.GetExecuteSqlCommand(sqldelete);

                //初始所有客户的月余额为上月的余额
                StringBuilder sqlinisertbal = new StringBuilder();

                // Seeds this month from last month's closing balances. For every previous-month
                // row, each MONTH*BAL becomes both the opening UPMONTH*BAL and the running
                // MONTH*BAL, and movement and settlement columns start at 0. A previous MONTHDRBAL
                // of 500 gives UPMONTHDRBAL 500, MONTHDR 0, MONTHDRSTL 0 and MONTHDRBAL 500.
                sqlinisertbal.Append("INSERT INTO ch_custbalance ([YEAR],[MONTH],[CUSTOMERNAME],[SALE],[BSSOURCE],[BSSOURCEDETAIL],[OPLBNAME],[CORPID],[SALEDEPT],[CURRENCY],");
                sqlinisertbal.Append(" [UPMONTHDRBAL],[MONTHDR],[MONTHDRSTL],[MONTHDRBAL],");
                sqlinisertbal.Append("[UPMONTHTTLDRBAL],[MONTHTTLDR],[MONTHTTLDRSTL],[MONTHTTLDRBAL],[UPMONTHCRBAL],[MONTHCR],[MONTHCRSTL],[MONTHCRBAL],");
                sqlinisertbal.Append("[UPMONTHTTLCRBAL],[MONTHTTLCR],[MONTHTTLCRSTL],[MONTHTTLCRBAL])");

                sqlinisertbal.Append(" SELECT '" + pyear.ToString() + "','" + pmonth.ToString() + "',CUSTOMERNAME,SALE,BSSOURCE,BSSOURCEDETAIL,OPLBNAME,CORPID,SALEDEPT,CURRENCY,");
                sqlinisertbal.Append(" MONTHDRBAL,0,0,MONTHDRBAL,");
                sqlinisertbal.Append("MONTHTTLDRBAL,0,0,MONTHTTLDRBAL,MONTHCRBAL,0,0,MONTHCRBAL,");
                sqlinisertbal.Append("MONTHTTLCRBAL,0,0,MONTHTTLCRBAL from ch_custbalance");
                sqlinisertbal.Append(" WHERE YEAR=" + cyear.ToString() + " AND MONTH=" + cmonth.ToString() + " AND CORPID='" + SqlText(companyid) + "'");


                // inisertbalre is the running success flag. Every later insert or update ANDs its
                // result into it.
                bool inisertbalre = TallDA.GetExecuteSqlCommand(sqlinisertbal.ToString());

                string sql = "";

                //根据当月账单更新明细表(借)
                upmonthsql = "SELECT c.CUSTOMERNAME,c.FEETYPE,c.CURRENCY,c.EXCHANGERATE,b.BSSOURCE,b.BSSOURCEDETAIL,b.SALE,b.OPLBNAME,b.SALEDEPT,sum(isnull(c.AMOUNT,0)) AMOUNT,sum(isnull(c.AMOUNT*c.EXCHANGERATE,0)) TTLAMOUNT";
                // Sums the nonzero fees of bills whose ACCDATE equals this PERIOD and whose
                // FEESTATUS is 1. TTLAMOUNT is the sum of amount times exchange rate. Grouping
                // also by FEETYPE and EXCHANGERATE means several result rows can map to the same
                // balance row.
                upmonthsql += " FROM ch_fee c,v_op_bill b WHERE b.BSNO=c.BSNO AND c.AMOUNT<>0 ";
                upmonthsql += " AND b.ACCDATE='" + SqlText(period.PERIOD) + "' AND b.FEESTATUS=1 and b.CORPID='" + SqlText(companyid) + "'";
                upmonthsql += " GROUP BY c.CUSTOMERNAME,c.FEETYPE,c.CURRENCY,c.EXCHANGERATE,b.BSSOURCE,b.BSSOURCEDETAIL,b.SALE,b.OPLBNAME,b.SALEDEPT";
                upmonthsql += " ORDER BY c.CUSTOMERNAME,c.FEETYPE,c.CURRENCY,c.EXCHANGERATE,b.BSSOURCE,b.BSSOURCEDETAIL,b.SALE,b.OPLBNAME,b.SALEDEPT";

                DataSet ds = TallDA.GetAllSQL(upmonthsql);
                string inum = "";
                if (ds != null)
                {
                    // For each group, counts balance rows in this year, month and company that
                    // match on seven trimmed values: customer, BSSOURCE, BSSOURCEDETAIL, SALE,
                    // OPLBNAME, SALEDEPT and CURRENCY.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        sql = "SELECT COUNT(*) as inum from ch_custbalance where YEAR=" + pyear.ToString() + " AND MONTH=" + pmonth.ToString() + " AND CORPID='" + SqlText(companyid) + "' and CUSTOMERNAME='" + SqlText(ds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "'";
                        sql += " and BSSOURCE='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim()) + "' and BSSOURCEDETAIL='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCEDETAIL"].ToString().Trim()) + "'";
                        sql += " and SALE='" + SqlText(ds.Tables[0].Rows[i]["SALE"].ToString().Trim()) + "' and OPLBNAME='" + SqlText(ds.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim()) + "'";
                        sql += " and SALEDEPT='" + SqlText(ds.Tables[0].Rows[i]["SALEDEPT"].ToString().Trim()) + "' and CURRENCY='" + SqlText(ds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim()) + "' ";

                        inum = TallDA.GetStrSQL("inum", sql);
                        // An empty or zero count means the key was neither seeded from last month
                        // nor created by an earlier group, so a row is inserted. Otherwise the
                        // amounts are added to the existing row, which is how several groups
                        // sharing one key accumulate.
                        if (inum == "" || inum == "0")
                        {
                            //插入
                            sqlinisertbal = new StringBuilder();
                            sqlinisertbal.Append("INSERT INTO ch_custbalance ([YEAR],[MONTH],[CUSTOMERNAME],[SALE],[BSSOURCE],[BSSOURCEDETAIL],[OPLBNAME],[CORPID],[SALEDEPT],CURRENCY,");
                            sqlinisertbal.Append(" [UPMONTHDRBAL],[MONTHDR],[MONTHDRSTL],[MONTHDRBAL],");
                            sqlinisertbal.Append("[UPMONTHTTLDRBAL],[MONTHTTLDR],[MONTHTTLDRSTL],[MONTHTTLDRBAL],[UPMONTHCRBAL],[MONTHCR],[MONTHCRSTL],[MONTHCRBAL],");
                            sqlinisertbal.Append("[UPMONTHTTLCRBAL],[MONTHTTLCR],[MONTHTTLCRSTL],[MONTHTTLCRBAL])");
                            sqlinisertbal.Append(" VALUES('" + pyear.ToString() + "','" + pmonth.ToString() + "','" + SqlText(ds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "',");
                            sqlinisertbal.Append("'" + SqlText(ds.Tables[0].Rows[i]["SALE"].ToString().Trim()) + "','" + SqlText(ds.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim()) + "','" + SqlText(ds.Tables[0].Rows[i]["BSSOURCEDETAIL"].ToString().Trim()) + "',");
                            sqlinisertbal.Append("'" + SqlText(ds.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim()) + "','" + SqlText(companyid) + "','" + SqlText(ds.Tables[0].Rows[i]["SALEDEPT"].ToString().Trim()) + "','" + SqlText(ds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim()) + "',");
                            // FEETYPE "1" fills the debit columns and any other value fills the
                            // credit columns. A debit of 100 at rate 7 inserts MONTHDR 100,
                            // MONTHDRBAL 100, MONTHTTLDR 700 and MONTHTTLDRBAL 700, with every
                            // opening, settlement and credit column 0.
                            if (ds.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "1")
                            {
                                sqlinisertbal.Append("0,");
                                // Amounts go in as unquoted numeric literals taken from the
                                // DataRow text. The balance equals the billed amount because a new
                                // row has no opening balance.
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",0," + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",");
                                sqlinisertbal.Append("0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",0," + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",0,0,0,0,");
                                sqlinisertbal.Append("0,0,0,0)");
                            }
                            else
                            {
                                sqlinisertbal.Append("0,0,0,0,");
                                sqlinisertbal.Append("0,0,0,0,0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",0," + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",");
                                sqlinisertbal.Append("0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",0," + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ")");
                            }

                            inisertbalre &= TallDA.GetExecuteSqlCommand(sqlinisertbal.ToString());

                        }
                        else
                        {
                            //更新
                            sqlinisertbal = new StringBuilder();
                            sqlinisertbal.Append("UPDATE ch_custbalance SET ");
                            // Billed amounts raise both the month's movement and its running
                            // balance. A seeded row with MONTHDRBAL 500 and a debit group of 100
                            // ends with MONTHDR 100 and MONTHDRBAL 600.
                            if (ds.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "1")
                            {
                                //借
                                sqlinisertbal.Append("MONTHDR=MONTHDR+" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",MONTHDRBAL=MONTHDRBAL+" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim());
                                sqlinisertbal.Append(",MONTHTTLDR=MONTHTTLDR+" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",MONTHTTLDRBAL=MONTHTTLDRBAL+" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim());
                            }
                            else
                            {
                                //贷
                                sqlinisertbal.Append("MONTHCR=MONTHCR+" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",MONTHCRBAL=MONTHCRBAL+" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim());
                                sqlinisertbal.Append(",MONTHTTLCR=MONTHTTLCR+" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",MONTHTTLCRBAL=MONTHTTLCRBAL+" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim());

                            }

                            sqlinisertbal.Append(" where YEAR=" + pyear.ToString() + " AND MONTH=" + pmonth.ToString() + " AND CORPID='" + SqlText(companyid) + "' and CUSTOMERNAME='" + SqlText(ds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "'");
                            sqlinisertbal.Append(" and BSSOURCE='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim()) + "' and BSSOURCEDETAIL='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCEDETAIL"].ToString().Trim()) + "'");
                            sqlinisertbal.Append(" and SALE='" + SqlText(ds.Tables[0].Rows[i]["SALE"].ToString().Trim()) + "' and OPLBNAME='" + SqlText(ds.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim()) + "'");
                            sqlinisertbal.Append(" and SALEDEPT='" + SqlText(ds.Tables[0].Rows[i]["SALEDEPT"].ToString().Trim()) + "' and CURRENCY='" + SqlText(ds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim()) + "' ");
                            inisertbalre &= TallDA.GetExecuteSqlCommand(sqlinisertbal.ToString());
                        }

                    }
                }

                //根据当月费用结算更新明细表(贷)

                sql = "SELECT CUSTOMERNAME,FEETYPE,ORIGCURRENCY CURRENCY,ORIGEXCHANGERATE EXCHANGERATE,BSSOURCE,BSSOURCEDETAIL,SALE,OPLBNAME,SALEDEPT,sum(isnull(ORIGAMOUNT,0)) AMOUNT,sum(isnull(ORIGAMOUNT*ORIGEXCHANGERATE,0)) TTLAMOUNT";
                // The second pass sums nonzero original-currency settlement amounts whose
                // SETTLETIME compares between the period's FDAY and TDAY strings. Currency and
                // rate come from ORIGCURRENCY and ORIGEXCHANGERATE, and the grouping matches the
                // bill pass.
                sql += " FROM v_fee_do_settlement_bs WHERE ORIGAMOUNT<>0 ";
                sql += " AND SETTLETIME>='" + SqlText(period.FDAY) + "' AND SETTLETIME<='" + SqlText(period.TDAY) + "' ";
                sql += " GROUP BY CUSTOMERNAME,FEETYPE,ORIGCURRENCY,ORIGEXCHANGERATE,BSSOURCE,BSSOURCEDETAIL,SALE,OPLBNAME,SALEDEPT";
                sql += " ORDER BY CUSTOMERNAME,FEETYPE,ORIGCURRENCY,ORIGEXCHANGERATE,BSSOURCE,BSSOURCEDETAIL,SALE,OPLBNAME,SALEDEPT";

                ds = TallDA.GetAllSQL(sql);

                if (ds != null)
                {
                    
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Same existence check as the bill pass. Bills were processed first, so
                        // any key billed this month already has a row by now.
                        sql = "SELECT COUNT(*) as inum from ch_custbalance where YEAR=" + pyear.ToString() + " AND MONTH=" + pmonth.ToString() + " AND CORPID='" + SqlText(companyid) + "' and CUSTOMERNAME='" + SqlText(ds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "'";
                        sql += " and BSSOURCE='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim()) + "' and BSSOURCEDETAIL='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCEDETAIL"].ToString().Trim()) + "'";
                        sql += " and SALE='" + SqlText(ds.Tables[0].Rows[i]["SALE"].ToString().Trim()) + "' and OPLBNAME='" + SqlText(ds.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim()) + "'";
                        sql += " and SALEDEPT='" + SqlText(ds.Tables[0].Rows[i]["SALEDEPT"].ToString().Trim()) + "' and CURRENCY='" + SqlText(ds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim()) + "'";

                        inum = TallDA.GetStrSQL("inum", sql);
                        if (inum == "" || inum == "0")
                        {
                            //插入
                            sqlinisertbal = new StringBuilder();
                            // This column list puts CURRENCY before SALEDEPT, and the VALUES below
                            // follow that same order.
                            sqlinisertbal.Append("INSERT INTO ch_custbalance ([YEAR],[MONTH],[CUSTOMERNAME],[SALE],[BSSOURCE],[BSSOURCEDETAIL],[OPLBNAME],[CORPID],CURRENCY,[SALEDEPT],");
                            sqlinisertbal.Append(" [UPMONTHDRBAL],[MONTHDR],[MONTHDRSTL],[MONTHDRBAL],");
                            sqlinisertbal.Append("[UPMONTHTTLDRBAL],[MONTHTTLDR],[MONTHTTLDRSTL],[MONTHTTLDRBAL],[UPMONTHCRBAL],[MONTHCR],[MONTHCRSTL],[MONTHCRBAL],");
                            sqlinisertbal.Append("[UPMONTHTTLCRBAL],[MONTHTTLCR],[MONTHTTLCRSTL],[MONTHTTLCRBAL])");
                            sqlinisertbal.Append(" VALUES('" + pyear.ToString() + "','" + pmonth.ToString() + "','" + SqlText(ds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "',");
                            sqlinisertbal.Append("'" + SqlText(ds.Tables[0].Rows[i]["SALE"].ToString().Trim()) + "','" + SqlText(ds.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim()) + "','" + SqlText(ds.Tables[0].Rows[i]["BSSOURCEDETAIL"].ToString().Trim()) + "',");
                            sqlinisertbal.Append("'" + SqlText(ds.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim()) + "','" + SqlText(companyid) + "','" + SqlText(ds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim()) + "','" + SqlText(ds.Tables[0].Rows[i]["SALEDEPT"].ToString().Trim()) + "',");
                            // A settlement with no existing row starts from zero, so it is stored
                            // as the settled amount and a negative balance. A debit settlement of
                            // 100 at rate 7 gives MONTHDRSTL 100, MONTHDRBAL -100, MONTHTTLDRSTL
                            // 700 and MONTHTTLDRBAL -700.
                            if (ds.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "1")
                            {
                                sqlinisertbal.Append("0,0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",-" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",");
                                sqlinisertbal.Append("0,");
                                sqlinisertbal.Append("0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",-" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",0,0,0,0,");
                                sqlinisertbal.Append("0,0,0,0)");
                            }
                            else
                            {
                                sqlinisertbal.Append("0,0,0,0,");
                                sqlinisertbal.Append("0,0,0,0,0,0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",-" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",");
                                sqlinisertbal.Append("0,0,");
                                sqlinisertbal.Append(ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",-" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ")");

                            }


                            inisertbalre &= TallDA.GetExecuteSqlCommand(sqlinisertbal.ToString());

                        }
                        else
                        {
                            //更新
                            sqlinisertbal = new StringBuilder();
                            sqlinisertbal.Append("UPDATE ch_custbalance SET ");
                            // Settlements add to the STL column and reduce the running balance.
                            // MONTHDRBAL 600 with a debit settlement of 250 becomes 350, and
                            // MONTHDRSTL rises by 250.
                            if (ds.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "1")
                            {
                                //借
                                sqlinisertbal.Append("MONTHDRSTL=MONTHDRSTL+" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",MONTHDRBAL=MONTHDRBAL-" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim());
                                sqlinisertbal.Append(",MONTHTTLDRSTL=MONTHTTLDRSTL+" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",MONTHTTLDRBAL=MONTHTTLDRBAL-" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim());

                            }
                            else
                            {
                                //贷
                                sqlinisertbal.Append("MONTHCRSTL=MONTHCRSTL+" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim() + ",MONTHCRBAL=MONTHCRBAL-" + ds.Tables[0].Rows[i]["AMOUNT"].ToString().Trim());
                                sqlinisertbal.Append(",MONTHTTLCRSTL=MONTHTTLCRSTL+" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim() + ",MONTHTTLCRBAL=MONTHTTLCRBAL-" + ds.Tables[0].Rows[i]["TTLAMOUNT"].ToString().Trim());

                            }

                            sqlinisertbal.Append(" where YEAR=" + pyear.ToString() + " AND MONTH=" + pmonth.ToString() + " AND CORPID='" + SqlText(companyid) + "' and CUSTOMERNAME='" + SqlText(ds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "'");
                            sqlinisertbal.Append(" and BSSOURCE='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCE"].ToString().Trim()) + "' and BSSOURCEDETAIL='" + SqlText(ds.Tables[0].Rows[i]["BSSOURCEDETAIL"].ToString().Trim()) + "'");
                            sqlinisertbal.Append(" and SALE='" + SqlText(ds.Tables[0].Rows[i]["SALE"].ToString().Trim()) + "' and OPLBNAME='" + SqlText(ds.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim()) + "'");
                            sqlinisertbal.Append(" and SALEDEPT='" + SqlText(ds.Tables[0].Rows[i]["SALEDEPT"].ToString().Trim()) + "' and CURRENCY='" + SqlText(ds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim()) + "'");
                            inisertbalre &= TallDA.GetExecuteSqlCommand(sqlinisertbal.ToString());
                        }

                    }
                }

                // If the initial delete or any seed, insert or update reported failure, the method
                // returns this message and the period is not saved as closed.
                if (!deletere || !inisertbalre)
                {
                    result.Success = false;
                    result.Message = "客户余额计算出错，请重试或联系系统管理员";
                    return result;
                }
                // The period is stamped with today's date, the user id and CLOSED "T", then saved
                // as a new insert rather than an update.
                period.CLOSEDATE = DateTime.Now.ToString("yyyy-MM-dd");
                period.CLOSEUSER = userid;
                period.DbOperationType = DbOperationType.Insert;
                period.CLOSED = "T";
                period.COMPANYID = companyid;
                result = ModelDB.Save(period, "");
                // On success the message from Save is replaced with 保存成功. A failed save returns
                // Save's own result unchanged.
                if (result.Success)
                {
                    result.Success = true;
                    result.Message = "保存成功";
                }
                return result;
            }
        }

    }
}
