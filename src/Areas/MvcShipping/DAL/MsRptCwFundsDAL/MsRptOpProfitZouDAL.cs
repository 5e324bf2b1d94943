/*
 * Builds a funds ledger report and its totals from the v_funds view, with row visibility limited
 * by the user's permission settings. ListData first gets a permission predicate from GetRangDAStr
 * and ANDs it into the caller's condition. It then collects a prior-balance row from GetStartData,
 * the opening-balance rows from SetBankStartData, and the movement rows from SetData. SetData
 * keeps running RMB, USD and HKD balances as it reads the rows. GetSumData separately sums net
 * amounts per currency and adds the unsettled receivable and payable totals that GetNODRCRData
 * takes from CH_FEE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsRptCwFunds;

namespace CalbeRo.Areas.MvcShipping.DAL.MsRptCwFundsDAL
{
    /// <summary>
    /// All members are static and every query opens its own Database from DatabaseFactory, so no
    /// state is kept between calls.
    /// </summary>
    public class MsRptOpProfitZouDAL
    {
        /// <summary>
        /// 获取资金流水账表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<CwFunds> ListData(string condition, string sort,string startdate,
            string account,string userid,string username,string companyid)
        {
            // The permission predicate is worked out before any query because the merged condition
            // is reused by all three queries below. An empty result adds no restriction, and "1=2"
            // makes every query return no rows.
            string strOther = GetRangDAStr("index", userid, username,companyid);
            if (!string.IsNullOrEmpty(strOther))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The caller's condition is wrapped in parentheses so that an OR inside it
                    // cannot get around the permission predicate ANDed after it.
                    condition = "(" + condition + ") and " + strOther;

                }
                else
                {
                    condition = strOther;
                }
            }
            // With an empty startdate the prior-balance row keeps all balances at zero, so SetData
            // leaves it out of the list.
            CwFunds starcwfunds = new CwFunds();
            if(startdate !="")
                starcwfunds = GetStartData(condition,startdate,account);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * ");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=B.ACCOUNT) as ACCOUNTREF");
            strSql.Append(",(CASE WHEN FEETYPE=1 THEN '收' ELSE '付' END) as FEETYPEREF");
            strSql.Append(" FROM v_funds B ");
            // Only the rows named 期初余额 (opening balance) are taken here; the second query below
            // takes every other row, so each v_funds row that passes the condition lands in
            // exactly one of the two lists.
            strSql.Append(" WHERE FEENAME='期初余额' ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" AND "+condition);
            }
            // Newest-first order for the opening-balance rows, which SetData copies into the
            // result unchanged.
            strSql.Append(" ORDER BY BILLDATE DESC");
            List<CwFunds> bankcwfunds = SetBankStartData(strSql);
            //银行资金流水账
            StringBuilder strSql1 = new StringBuilder();
            strSql1.Append("SELECT * ");
            strSql1.Append(",(select BANKNAME from [sys_bank] where GID=B.ACCOUNT) as ACCOUNTREF");
            strSql1.Append(",(CASE WHEN FEETYPE=1 THEN '收' ELSE '付' END) as FEETYPEREF");
            strSql1.Append(" FROM v_funds B ");
            strSql1.Append(" WHERE FEENAME<>'期初余额' ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql1.Append(" AND " + condition);
            }
            // Ascending date order is required because SetData adds up the running balances in
            // reading order; any other order would give wrong balances on each row.
            strSql1.Append(" ORDER BY BILLDATE ASC");
            // Result order is the prior-balance row (if any), then the opening-balance rows, then
            // the movements.
            return SetData(strSql1,starcwfunds,bankcwfunds);
        }

        /// <summary>
        /// 填充记录集
        /// </summary>
        /// <param name="strSql">查询条件</param>
        /// <param name="stardata">期初资金流水账</param>
        /// <param name="bankdata">期初银行流水账</param>
        /// <returns></returns>
        private static List<CwFunds> SetData(StringBuilder strSql,CwFunds stardata, List<CwFunds> bankdata)
        {
            //带期初余额的流水账
            List<CwFunds> lstCwFunds = new List<CwFunds>();
            // Running balances per currency. They start at zero, or at the prior balances when the
            // start row is added below.
            decimal blanancervb = 0;
            decimal blanancerhkd = 0; 
            decimal blacneerusd = 0;
            //期初余额
            if (stardata != null && (stardata.BALANCE != 0 || stardata.BALANCEUSD !=0 || stardata.BALANCEHKD != 0))
            {
                // The start row is added only if at least one currency balance is non-zero, and
                // only then does it seed the running totals. The opening-balance rows added next
                // are listed but never change the running totals.
                lstCwFunds.Add(stardata);
                blanancervb = stardata.BALANCE;
                blacneerusd = stardata.BALANCEUSD;
                blanancerhkd = stardata.BALANCEHKD;
            }
            //银行留水账期初余额
            if (bankdata != null)
            {
                foreach (var data in bankdata)
                {
                    lstCwFunds.Add(data);
                }
            }
            // The reader is disposed by the using block, so the connection is released even if a
            // conversion throws partway through.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader result = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
            while (result.Read())
            {
                CwFunds cwfunds = new CwFunds();
                cwfunds.GID = Convert.ToString(result["GID"]);
                // BILLDATE is converted without a DBNull check, so a row with a null date throws
                // InvalidCastException and stops the whole report.
                cwfunds.BILLDATE = Convert.ToDateTime(result["BILLDATE"]).ToString("yyyy-MM-dd");
                cwfunds.BILLNO = Convert.ToString(result["BILLNO"]);
                cwfunds.CUSTOMERNAME = Convert.ToString(result["CUSTOMERNAME"]);
                cwfunds.FEENAME = Convert.ToString(result["FEENAME"]);
                cwfunds.CURRENCY = Convert.ToString(result["CURRENCY"]);
                cwfunds.ACCOUNT = Convert.ToString(result["ACCOUNT"]);
                cwfunds.ACCOUNTREF= Convert.ToString(result["ACCOUNTREF"]);
                // FEETYPE receives the text label from the SQL CASE, while the raw FEETYPE column
                // is still used below to choose the direction.
                cwfunds.FEETYPE = Convert.ToString(result["FEETYPEREF"]);
                cwfunds.BILLTYPE = Convert.ToString(result["BILLTYPE"]);
                cwfunds.REMARK = Convert.ToString(result["REMARK"]);
                cwfunds.SETTLEUSER = Convert.ToString(result["SETTLEUSER"]);
                if (result["SETTLETIME"] != DBNull.Value)
                    cwfunds.SETTLETIME = Convert.ToDateTime(result["SETTLETIME"]).ToString("yyyy-MM-dd");
                if (result["EXCHANGERATE"] != DBNull.Value)
                    cwfunds.EXCHANGERATE = Convert.ToDecimal(result["EXCHANGERATE"]);
                // A row with a null AMOUNT is still added to the list, but with no amounts and no
                // balances, and it leaves the running totals unchanged.
                if ((result["AMOUNT"]) != DBNull.Value)
                {
                    // FEETYPE "1" counts as income and every other value counts as payment.
                    // Example: RMB balance 100, then receive RMB 50 gives 150, then pay RMB 30
                    // gives 120, while the USD and HKD balances on those rows show their current
                    // values unchanged.
                    if (Convert.ToString(result["FEETYPE"]) == "1")//收
                    {
                        //人民币
                        if (Convert.ToString(result["CURRENCY"]) == "RMB")
                        {
                            cwfunds.AMOUNTDR = Convert.ToDecimal(result["AMOUNT"]);
                            blanancervb = blanancervb + cwfunds.AMOUNTDR;//我方： 自己 加上 余额
                            cwfunds.BALANCEHKD = blanancerhkd;
                            cwfunds.BALANCE = blanancervb;
                            cwfunds.BALANCEUSD = blacneerusd;
                        }
                        //美金
                        else if (Convert.ToString(result["CURRENCY"]) == "USD")
                        {
                            cwfunds.AMOUNTUSDDR = Convert.ToDecimal(result["AMOUNT"]);
                            blacneerusd = blacneerusd + cwfunds.AMOUNTUSDDR;
                            cwfunds.BALANCEHKD = blanancerhkd;
                            cwfunds.BALANCE = blanancervb;
                            cwfunds.BALANCEUSD = blacneerusd;
                        }
                        else if (Convert.ToString(result["CURRENCY"]) == "HKD")
                        {
                            // For HKD only the running balance changes and no per-currency amount
                            // field is set; DR and CR below still hold the raw amount.
                            blanancerhkd = blanancerhkd + Convert.ToDecimal(result["AMOUNT"]);
                            cwfunds.BALANCEHKD = blanancerhkd;
                            cwfunds.BALANCE = blanancervb;
                            cwfunds.BALANCEUSD = blacneerusd;
                        }
                        // DR holds the raw amount whatever the currency, so DR totals mix
                        // currencies.
                        cwfunds.DR = Convert.ToDecimal(result["AMOUNT"]);
                    }
                    else //付
                    {
                        //人民币
                        if (Convert.ToString(result["CURRENCY"]) == "RMB")
                        {
                            cwfunds.AMOUNTCR = Convert.ToDecimal(result["AMOUNT"]);
                            blanancervb = blanancervb - cwfunds.AMOUNTCR;
                            cwfunds.BALANCE = blanancervb;
                            cwfunds.BALANCEUSD = blacneerusd;
                            cwfunds.BALANCEHKD = blanancerhkd;
                        }
                        else if (Convert.ToString(result["CURRENCY"]) == "USD")
                        {
                            cwfunds.AMOUNTUSDCR = Convert.ToDecimal(result["AMOUNT"]);
                            blacneerusd = blacneerusd - cwfunds.AMOUNTUSDCR;
                            cwfunds.BALANCEUSD = blacneerusd;
                            cwfunds.BALANCE = blanancervb;
                            cwfunds.BALANCEHKD = blanancerhkd;
                        }
                        else if (Convert.ToString(result["CURRENCY"]) == "HKD")
                        {
                            blanancerhkd = blanancerhkd - Convert.ToDecimal(result["AMOUNT"]);
                            cwfunds.BALANCEHKD = blanancerhkd;
                            cwfunds.BALANCE = blanancervb;
                            cwfunds.BALANCEUSD = blacneerusd;
                        }
                        // A currency other than RMB, USD or HKD skips all balance branches and
                        // leaves the row's balance fields at their defaults, but CR still gets the
                        // amount.
                        cwfunds.CR = Convert.ToDecimal(result["AMOUNT"]);
                    }
                }
                // Each row keeps the balances as they stand right after its own amount has been
                // applied.
                lstCwFunds.Add(cwfunds);
            }
            result.Close();
            }
            return lstCwFunds;
        }

        /// <summary>
        /// 银行期初余额
        /// </summary>
        /// <param name="strSql">余额查询条件</param>
        /// <returns></returns>
        private static List<CwFunds> SetBankStartData(StringBuilder strSql)
        {
            // Maps the opening-balance rows the same way as SetData, but sets only DR and CR and
            // never computes balances.
            List<CwFunds> lstCwFunds = new List<CwFunds>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader result = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (result.Read())
                {
                    CwFunds cwfunds = new CwFunds();
                    cwfunds.GID = Convert.ToString(result["GID"]);
                    cwfunds.BILLDATE = Convert.ToDateTime(result["BILLDATE"]).ToString("yyyy-MM-dd");
                    cwfunds.BILLNO = Convert.ToString(result["BILLNO"]);
                    cwfunds.CUSTOMERNAME = Convert.ToString(result["CUSTOMERNAME"]);
                    cwfunds.FEENAME = Convert.ToString(result["FEENAME"]);
                    cwfunds.CURRENCY = Convert.ToString(result["CURRENCY"]);
                    cwfunds.ACCOUNT = Convert.ToString(result["ACCOUNT"]);
                    cwfunds.ACCOUNTREF = Convert.ToString(result["ACCOUNTREF"]);
                    cwfunds.FEETYPE = Convert.ToString(result["FEETYPEREF"]);
                    cwfunds.BILLTYPE = Convert.ToString(result["BILLTYPE"]);
                    cwfunds.REMARK = Convert.ToString(result["REMARK"]);
                    cwfunds.SETTLEUSER = Convert.ToString(result["SETTLEUSER"]);
                    if (result["SETTLETIME"] != DBNull.Value)
                        cwfunds.SETTLETIME = Convert.ToDateTime(result["SETTLETIME"]).ToString("yyyy-MM-dd");
                    if (result["EXCHANGERATE"] != DBNull.Value)
                        cwfunds.EXCHANGERATE = Convert.ToDecimal(result["EXCHANGERATE"]);
                    // A null AMOUNT leaves both DR and CR at their defaults.
                    if ((result["AMOUNT"]) != DBNull.Value)
                    {
                        if (Convert.ToString(result["FEETYPE"]) == "1")//收
                        {
                            cwfunds.DR = Convert.ToDecimal(result["AMOUNT"]);
                            // In the receive branch CR is set to zero explicitly; in the pay
                            // branch DR is left at its default.
                            cwfunds.CR = 0;
                        }
                        else //付
                        {
                            cwfunds.CR = Convert.ToDecimal(result["AMOUNT"]);
                        }
                    }
                    lstCwFunds.Add(cwfunds);
                }
                result.Close();
            }
            return lstCwFunds;
        }

        /// <summary>
        /// 计算出期初余额
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CwFunds GetStartData(string condition,string startdate,string account)
        {
            StringBuilder strSql = new StringBuilder();
            // Each currency sum counts receipts (FEETYPE=1) as positive and everything else as
            // negative, so the three columns are net balances before the start date. SUM over no
            // matching rows returns NULL, which the DBNull checks below leave as zero.
            strSql.Append("SELECT SUM(CASE WHEN CURRENCY='RMB' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE 0 END) AS AMOUNTRMB ");
            strSql.Append(",SUM(CASE WHEN CURRENCY='USD' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE 0 END) AS AMOUNTUSD");
            strSql.Append(",SUM(CASE WHEN CURRENCY='HKD' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE 0 END) AS AMOUNTHKD from v_funds");
            // BILLDATE<@startdate is strict, so movements dated on the start date fall into the
            // report rows and are not counted in the prior balance.
            strSql.Append(" where BILLDATE<@startdate");
            // An empty account sums over all accounts; a null account is not equal to "", so it
            // adds the filter with an empty-string value.
            if (account != "")
            {
                strSql.Append(" AND ACCOUNT=@account");
            }
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // The date is passed as a string parameter, so the database has to convert it to
            // compare it with BILLDATE.
            db.AddInParameter(cmd, "@startdate", DbType.String, startdate ?? "");
            if (account != "")
            {
                db.AddInParameter(cmd, "@account", DbType.String, account ?? "");
            }
            List<CwFunds> lstCwFunds = new List<CwFunds>();
            using (IDataReader result = db.ExecuteReader(cmd))
            {
                while (result.Read())
                {
                    CwFunds cwfunds = new CwFunds();
                    cwfunds.REMARK = "以前结余";
                    if ((result["AMOUNTRMB"]) != DBNull.Value)
                        cwfunds.BALANCE = Convert.ToDecimal(result["AMOUNTRMB"]);
                    if ((result["AMOUNTUSD"]) != DBNull.Value)
                        cwfunds.BALANCEUSD = Convert.ToDecimal(result["AMOUNTUSD"]);
                    if ((result["AMOUNTHKD"]) != DBNull.Value)
                        cwfunds.BALANCEHKD = Convert.ToDecimal(result["AMOUNTHKD"]);
                    lstCwFunds.Add(cwfunds);
                }
                result.Close();
            }
            // The aggregate query always returns one row; the fallback is an all-zero row, which
            // SetData then leaves out.
            if (lstCwFunds.Count > 0)
                return lstCwFunds[0];
            else
                return new CwFunds();
        }

        /// <summary>
        /// 查询合计值
        /// </summary>
        /// <param name="condition">sql查询条件</param>
        /// <returns></returns>
        public static List<CwFundsSum> GetSumData(string condition, string nocondition)
        {
            //应收应付的
            CwFundsSum ccsum = GetNODRCRData(nocondition);
            StringBuilder strSql = new StringBuilder();
            // Same signed per-currency sums as GetStartData, taken over the whole condition with
            // no date cut-off.
            strSql.Append("SELECT SUM(CASE WHEN CURRENCY='RMB' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE 0 END) AS AMOUNTRMB ");
            strSql.Append(",SUM(CASE WHEN CURRENCY='USD' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE 0 END) AS AMOUNTUSD");
            strSql.Append(",SUM(CASE WHEN CURRENCY='HKD' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE 0 END) AS AMOUNTHKD ");
            // AMOUNTTTL converts non-RMB amounts into one total using EXCHANGERATE, or 1 when the
            // rate is null. Example: receive USD 10 at rate 7 adds 70, and pay HKD 20 with no rate
            // takes away 20.
            strSql.Append(",SUM(CASE WHEN CURRENCY='RMB' THEN (CASE WHEN FEETYPE=1 THEN AMOUNT ELSE -AMOUNT END) ELSE (CASE WHEN FEETYPE=1 THEN AMOUNT*ISNULL(EXCHANGERATE,1) ELSE -AMOUNT*ISNULL(EXCHANGERATE,1) END) END) AS AMOUNTTTL from v_funds");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition comes in as raw SQL text and is appended as the whole WHERE
                // clause.
                strSql.Append(" WHERE "+condition);
            }
            Database db = DatabaseFactory.CreateDatabase();
            List<CwFundsSum> lstCwFunds = new List<CwFundsSum>();
            using (IDataReader result = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (result.Read())
                {
                    CwFundsSum cwsum = new CwFundsSum();
                    if ((result["AMOUNTRMB"]) != DBNull.Value)
                        cwsum.BALANCERMB = Convert.ToDecimal(result["AMOUNTRMB"]);
                    if ((result["AMOUNTUSD"]) != DBNull.Value)
                        cwsum.BALANCEUSD = Convert.ToDecimal(result["AMOUNTUSD"]);
                    if ((result["AMOUNTHKD"]) != DBNull.Value)
                        cwsum.BALANCEHKD = Convert.ToDecimal(result["AMOUNTHKD"]);
                    if ((result["AMOUNTTTL"]) != DBNull.Value)
                        cwsum.BALANCETTL = Convert.ToDecimal(result["AMOUNTTTL"]);
                    cwsum.NOCRTTL = ccsum.NOCRTTL;
                    cwsum.NODRTTL = ccsum.NODRTTL;
                    // Combined position equals the net converted balance plus unsettled
                    // receivables minus unsettled payables. Example: 1000 + 300 - 200 = 1100.
                    cwsum.TTL = cwsum.BALANCETTL + cwsum.NODRTTL - cwsum.NOCRTTL;
                    lstCwFunds.Add(cwsum);
                }
                result.Close();
            }
            return lstCwFunds;
        }

        /// <summary>
        /// 查询未收款未付款
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CwFundsSum GetNODRCRData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT  ");
            // The unsettled part of each fee is AMOUNT minus SETTLEMENT, which becomes 0 if either
            // is null, and is multiplied by EXCHANGERATE, or by 0 when the rate is null, so fees
            // without a rate add nothing. Example: amount 500, settled 200, rate 7 gives 2100.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,");
            // Payables are matched only on FEETYPE 2, so fee types other than 1 and 2 are in
            // neither total.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR");
            strSql.Append(" FROM CH_FEE F ");
            // The inner join leaves out fees whose BSNO has no row in V_OP_BILL.
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" WHERE "+condition);
            }
            Database db = DatabaseFactory.CreateDatabase();
            List<CwFundsSum> lstCwFunds = new List<CwFundsSum>();
            using (IDataReader result = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (result.Read())
                {
                    CwFundsSum cwsum = new CwFundsSum();
                    if ((result["BALTTLDR"]) != DBNull.Value)
                        cwsum.NODRTTL = Convert.ToDecimal(result["BALTTLDR"]);
                    if ((result["BALTTLCR"]) != DBNull.Value)
                        cwsum.NOCRTTL = Convert.ToDecimal(result["BALTTLCR"]);
                    lstCwFunds.Add(cwsum);
                }
                result.Close();
            }
            // The aggregate always yields one row, and the outer ISNULL turns an empty match into
            // zeros; the fallback returns an all-zero summary.
            if (lstCwFunds.Count > 0)
                return lstCwFunds[0];
            else
                return new CwFundsSum();
        }

        /// <summary>
        /// Returns a SQL predicate on SETTLEUSER for the user's 'modcwfundsRange' visible range:
        /// "1=2" to match nothing, an OR list of names, or an empty string for no restriction.
        /// ListData passes its username argument as usercode.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode,string companyid)
        {
            string ret = "";

            //获取权限
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modcwfundsRange' and USERID=@userid and ISDELETE=0");
            // Both ranges default to "4", so a user with no matching authority row gets the
            // match-nothing predicate.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@userid", DbType.String, userid ?? "");
            using (IDataReader result = db.ExecuteReader(cmd))
            {
                while (result.Read())
                {
                    visiblerange = Convert.ToString(result["VISIBLERANGE"]);
                    operaterange = Convert.ToString(result["OPERATERANGE"]);
                    // Only the first authority row is used; the break stops any further rows from
                    // overriding it.
                    break;
                }
                result.Close();
            }
            // OPERATERANGE is read but has no effect on the result; only VISIBLERANGE chooses the
            // predicate.
            if (visiblerange == "4")
            {
                // "1=2" is always false, so ANDed into the condition it returns no rows and no
                // error.
                ret = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Single quotes are doubled so that the user code stays inside the SQL string
                // literal.
                ret = " (SETTLEUSER='" + (usercode ?? "").Replace("'", "''") + "')";

            }
            else if (visiblerange == "2")
            {
                // The department filter is built only when tb is "index"; for any other tb, and
                // for range "1" or any unlisted value, ret stays empty and nothing is restricted.
                if (tb == "index")
                {
                    RangeDA da = new RangeDA();
                    // The department name comes from RangeDA and is passed as a parameter, as is
                    // the company id.
                    string deptname = da.GetDEPTNAME(userid);
                    StringBuilder strSql2 = new StringBuilder();
                    // Picks the display names of users who belong to the given company and also
                    // have the caller's department name.
                    strSql2.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@companyid) and GID in (select userid from user_baseinfo where DEPTNAME=@deptname)");
                    db = DatabaseFactory.CreateDatabase();
                    DbCommand cmd2 = db.GetSqlStringCommand(strSql2.ToString());
                    db.AddInParameter(cmd2, "@companyid", DbType.String, companyid ?? "");
                    db.AddInParameter(cmd2, "@deptname", DbType.String, deptname ?? "");
                    using (IDataReader result = db.ExecuteReader(cmd2))
                    {
                        ret = "";
                        while (result.Read())
                        {
                            if (ret == "")
                            {
                                // The first name opens the parenthesis and later names are ORed
                                // on; quotes are doubled in each name. Example: names A and B give
                                // (SETTLEUSER='A' or SETTLEUSER='B').
                                ret = " (SETTLEUSER='" + Convert.ToString(result["SHOWNAME"]).Replace("'", "''") + "'";
                            }
                            else
                            {
                                ret = ret + " or SETTLEUSER='" + Convert.ToString(result["SHOWNAME"]).Replace("'", "''") + "'";
                            }
                        }
                        // With no matching users the predicate becomes "1=2", which matches
                        // nothing; otherwise the parenthesis is closed.
                        ret = ret == "" ? "1=2" : ret + ")";
                        result.Close();
                    }
                }
                else
                {
                }
            }
            else if (visiblerange == "1")
            {
            }

            // Callers add this text to their SQL without any changes, so every branch must return
            // either a complete boolean expression or an empty string.
            return ret;

        }
    }
}
