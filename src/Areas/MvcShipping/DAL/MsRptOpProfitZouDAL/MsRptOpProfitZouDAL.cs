/*
 * Builds a month-by-month report of profit, unpaid amount or TEU from operation bills, limited to
 * what the calling user may see. SumListData first gets a permission predicate from GetRangDAStr
 * and ANDs it onto the caller's condition. GetMonthList then turns the start and end dates into
 * consecutive month entries, and each entry becomes one conditional SUM column named ZL{n}TTL.
 * SetData runs the query and turns the result into one ZouMonthDataSet per month, in month order.
 * The same month list drives both the column names and the reader lookups, so the two must stay in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsRptOpProfitZou;
using CalbeRo.MvcShipping.Models.MonthDataSet;

namespace CalbeRo.Areas.MvcShipping.DAL.MsRptOpProfitZouDAL
{
    public class MsRptOpProfitZouDAL
    {
        public static List<ZouMonthDataSet> SumListData(string condition, string sort, string sumfieldtype, string startmonth, string endmonth, string userid, string username, string companyid)
        {
            // The "index" argument makes GetRangDAStr use the department lookup when the user's
            // visibility level is 2.
            string insertstr = GetRangDAStr("index", userid, username, companyid);
            if (!string.IsNullOrEmpty(insertstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The parentheses keep any OR inside the caller's condition from bypassing the
                    // permission predicate that is ANDed after it.
                    condition = "(" + condition + ") and " + insertstr;
                }
                else
                {
                    condition = insertstr;
                }
            }

            List<MonthDataSet> mlist = GetMonthList(startmonth, endmonth);

            StringBuilder strSql = new StringBuilder();
            // This constant leading column lets every month column start with a comma.
            strSql.Append("SELECT 1 as NO ");
            foreach (MonthDataSet n in mlist)
            {
                // CONVERT style 111 gives yyyy/mm/dd, so the first seven characters are yyyy/MM.
                // That matches the MONTHFIELDNAME that GetMonthList builds. Profit is total debit
                // minus total credit.
                if (sumfieldtype == "利润")
                    strSql.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + n.MONTHFIELDNAME + "'" + " then G.TTLDR-G.TTLCR ELSE 0 end) as ZL" + n.MONTHNO.ToString() + "TTL ");
                // The unpaid amount is total debit minus settled debit.
                if (sumfieldtype == "欠费")
                    strSql.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + n.MONTHFIELDNAME + "'" + " then G.TTLDR-G.STLTTLDR ELSE 0 end) as ZL" + n.MONTHNO.ToString() + "TTL ");
                if (sumfieldtype == "TEU")
                    strSql.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + n.MONTHFIELDNAME + "'" + " then B.TEU ELSE 0 end) as ZL" + n.MONTHNO.ToString() + "TTL ");
            }
            strSql.Append(" FROM V_OP_BILL B ");
            // The LEFT JOIN keeps bills that have no gain row. Their G values are NULL, so the
            // CASE yields NULL and SUM skips it. A month where every value is NULL comes back
            // NULL, and SetData maps that to 0.
            strSql.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            strSql.Append(" WHERE 1=1 ");

            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is appended as raw SQL text, so it must already be valid against
                // the aliases B and G.
                strSql.Append(" AND " + condition);
            }
            return SetData(strSql,mlist);
        }
        /// <summary>
        /// The query is an aggregate with no GROUP BY, so it returns exactly one row. That row
        /// expands into one entry per month.
        /// </summary>
        private static List<ZouMonthDataSet> SetData(StringBuilder strSql, List<MonthDataSet> monthlist)
        {
            List<ZouMonthDataSet> tps = new List<ZouMonthDataSet>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    foreach (MonthDataSet n in monthlist)
                    { 
                        ZouMonthDataSet t = new ZouMonthDataSet();
                        t.MONTHNAME = n.MONTHNAME;
                        t.MONTHNO = n.MONTHNO;
                        // A month with no matching bills sums to NULL and is stored as 0.
                        if (reader["ZL" + n.MONTHNO.ToString() + "TTL"] != DBNull.Value)
                            t.MONTHNUM = Convert.ToDecimal(reader["ZL" + n.MONTHNO.ToString() + "TTL"]);
                        else
                            t.MONTHNUM=0;
                        tps.Add(t);
                    }
                }
                reader.Close();
            }
            return tps;
        }

        /// <summary>
        /// 通过开始时间 结束时间 计算出下列表头
        /// </summary>
        public static List<MonthDataSet> GetMonthList(string startmonth, string endmonth)
        {
            // Only the year and month parts are read here. Counting months as year*12+month lets
            // the span cross a year boundary. For example, month 11 of one year to month 2 of the
            // next gives (12+2)−11+1 = 4 columns. If the end comes before the start, the count is
            // zero or less and the list is empty.
            string[] mstartstr = startmonth.Split('-');
            string[] mendstr = endmonth.Split('-');
            int mstarti = Convert.ToInt16(mstartstr[0]) * 12 + Convert.ToInt16(mstartstr[1]);
            int mendi = Convert.ToInt16(mendstr[0]) * 12 + Convert.ToInt16(mendstr[1]);
            int mcount = mendi - mstarti + 1;

            // ParseExact needs the full yyyy-MM-dd form, even though only the year and month are
            // used.
            DateTime dt = DateTime.ParseExact(startmonth, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
            List<MonthDataSet> tps = new List<MonthDataSet>();
            string tmpS = "";
            for (int i = 0; i < mcount; i++)
            {
                MonthDataSet tp = new MonthDataSet();
                tp.MONTHNAME = dt.ToString("yyyy年MM月");
                // MONTHNO is a zero-based index. SumListData and SetData use it to name and find
                // the SQL column.
                tp.MONTHNO = i;
                // The month is padded to two digits so the yyyy/MM key matches the first seven
                // characters of CONVERT style 111.
                tmpS = dt.Month.ToString();
                if (tmpS.Length == 1)
                    tmpS = "0" + tmpS;
                tp.MONTHFIELDNAME = dt.Year.ToString() + "/" + tmpS;
                tps.Add(tp);
                // AddMonths may clamp the day, for example 31 becomes 30, but only the year and
                // month are read later.
                dt = dt.AddMonths(1);
            }
            return tps;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Only the first authority row is read. With no row, visible stays "4", which gives
            // "1=2" and hides every bill.
            string range = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modProfitzouRange' and USERID=@USERID and ISDELETE=0");
            string visible = "4";
            string operate = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    visible = Convert.ToString(reader["VISIBLERANGE"]);
                    operate = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }

            if (visible == "4")
            {
                range = "1=2";
            }
            else
            {
                if (visible == "3")
                {
                    // Level 3 shows only the bills where the user is the operator or the
                    // salesperson.
                    range = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                }
                else if (visible == "2")
                {
                    // At level 2 on the index page, the filter collects every display name in the
                    // same company and department into one OR chain. If no names are found, it
                    // becomes "1=2".
                    if (tb == "index")
                    {
                        EntityDA.RangeDA rda = new EntityDA.RangeDA();
                        string deptname = rda.GetDEPTNAME(userid);

                        StringBuilder strSqlDept = new StringBuilder();
                        strSqlDept.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database db2 = DatabaseFactory.CreateDatabase();
                        DbCommand cmdDept = db2.GetSqlStringCommand(strSqlDept.ToString());
                        db2.AddInParameter(cmdDept, "@COMPANYID", DbType.String, companyid);
                        db2.AddInParameter(cmdDept, "@DEPTNAME", DbType.String, deptname);
                        using (IDataReader reader = db2.ExecuteReader(cmdDept))
                        {
                            range = "";
                            while (reader.Read())
                            {
                                if (range == "")
                                {
                                    // The first name opens a parenthesis without closing it. Later
                                    // names extend the OR chain, and the parenthesis is closed
                                    // once after the loop.
                                    range = " (B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    range = range + " or B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                            }
                            range = range == "" ? "1=2" : range + ")";
                            reader.Close();
                        }
                    }
                    else
                    {
                        // Any other tb value at level 2 falls back to a company-wide filter, the
                        // same as level 1.
                        range = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                    }

                }
                else if (visible == "1")
                {
                    range = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }

            // A visibility value other than 1 to 4 leaves range empty, so SumListData adds no
            // permission filter.
            return range;
        }

        private static string SqlQuote(string value)
        {
            // Doubling single quotes lets a value sit inside a SQL string literal. Null becomes an
            // empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
