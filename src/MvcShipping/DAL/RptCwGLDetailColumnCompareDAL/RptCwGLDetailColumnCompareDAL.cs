/*
 * Builds the SQL for two finance reports and runs one of them. GetDataList asks GetMonthList for
 * every month from start to end. It adds one summed column per month to a query over V_OP_BILL
 * joined to v_op_gain_sum, then passes the SQL and the same month list to SetData. SetData reads
 * the result and turns each month column into its own object. Column ZL{n}TTL and SetData's read
 * both use MONTHNO n, so both must get the same list. GetDataListSQL stands apart: it only
 * assembles and returns a ledger query string for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.RptCwGLDetailColumnCompare;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace CalbeRo.MvcShipping.DAL.RptCwGLDetailColumnCompareDAL
{
    public class RptCwGLDetailColumnCompareDAL
    {
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <returns></returns>
        public static List<RptCwGLDetailColumnCompare> GetDataList(string condition, string sort, string sumfieldtype,string startmonth,string endmonth,
            string userid, string username, string companyid)
        {
            // The month list drives both the columns built here and the objects read back in
            // SetData; if end comes before start it is empty, and the query has only the NO
            // column.
            List<MonthDataSet> monthlist = GetMonthList(startmonth, endmonth);
            StringBuilder strSql = new StringBuilder();
            // The constant NO column keeps the select list valid even when no month columns
            // follow; every other column is an aggregate with no GROUP BY, so the query always
            // returns exactly one row.
            strSql.Append("SELECT 1 as NO ");
            foreach (MonthDataSet item in monthlist)
            {
                // sumfieldtype must be one of the three values tested below; any other value adds
                // no ZL columns, and SetData's read of ZL0TTL then finds no such column.
                if (sumfieldtype == "利润")
                {
                    // CONVERT style 111 renders OPDATE as yyyy/mm/dd, so its first seven
                    // characters are yyyy/mm, the same form as MONTHFIELDNAME; each bill's amount
                    // lands only in its own month's column and adds zero to the others.
                    strSql.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + item.MONTHFIELDNAME + "' then G.TTLDR-G.TTLCR ELSE 0 end) as ZL" + item.MONTHNO + "TTL ");
                }
                if (sumfieldtype == "欠费")
                {
                    // Same per-month split as above, but summing TTLDR minus STLTTLDR instead of
                    // TTLDR minus TTLCR.
                    strSql.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + item.MONTHFIELDNAME + "' then G.TTLDR-G.STLTTLDR ELSE 0 end) as ZL" + item.MONTHNO + "TTL ");
                }
                if (sumfieldtype == "TEU")
                {
                    strSql.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + item.MONTHFIELDNAME + "' then B.TEU ELSE 0 end) as ZL" + item.MONTHNO + "TTL ");
                }
            }
            strSql.Append(" FROM V_OP_BILL B ");
            // Bills without a gain row still count; their G values are NULL, which SUM skips, and
            // a month where every value is NULL comes back as DBNull.
            strSql.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            // WHERE 1=1 lets the optional condition be appended with a leading AND whether or not
            // it is present.
            strSql.Append(" WHERE 1=1 ");
            if (!string.IsNullOrEmpty(condition))
            {
                // condition is inserted as SQL text just as given, so it must refer to columns
                // through the B and G aliases.
                strSql.Append(" AND " + condition);
            }
            return SetData(strSql, monthlist);
        }

        /// <summary>
        /// Runs the query on the Enterprise Library default database and flattens each result row
        /// into one object per month, in monthlist order; with the single row GetDataList produces,
        /// a three-month list yields three objects with MONTHNO 0, 1 and 2.
        /// </summary>
        private static List<RptCwGLDetailColumnCompare> SetData(StringBuilder strSql, List<MonthDataSet> monthlist)
        {
            List<RptCwGLDetailColumnCompare> employeeList = new List<RptCwGLDetailColumnCompare>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader sdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (sdr.Read())
                {
                    foreach (MonthDataSet item in monthlist)
                    {
                        RptCwGLDetailColumnCompare employee = new RptCwGLDetailColumnCompare();
                        employee.MONTHNAME = item.MONTHNAME;
                        employee.MONTHNO = item.MONTHNO;
                        // A month with nothing to sum arrives as DBNull and is reported as 0
                        // rather than left unset.
                        if (sdr["ZL" + item.MONTHNO + "TTL"] != DBNull.Value)
                            employee.MONTHNUM = Convert.ToDecimal(sdr["ZL" + item.MONTHNO + "TTL"]);
                        else
                            employee.MONTHNUM = 0;

                        employeeList.Add(employee);
                    }
                }
                sdr.Close();
            }
            return employeeList;
        }
        /// <summary>
        /// 获得月份列表
        /// </summary>
        /// <returns></returns>
        public static List<MonthDataSet> GetMonthList(string startmonth, string endmonth)
        {
            // Each input is counted as year*12+month so a span across a year end is plain
            // subtraction: year Y month 11 to year Y+1 month 2 gives (12Y+14) - (12Y+11) + 1 = 4
            // months, both ends included.
            string[] start, end;
            start = startmonth.Split('-');
            end = endmonth.Split('-');
            // Each input needs at least two dash-separated numeric parts, or the split or
            // Convert.ToInt16 throws.
            int startNum = Convert.ToInt16(start[0]) * 12 + Convert.ToInt16(start[1]);
            int endNum = Convert.ToInt16(end[0]) * 12 + Convert.ToInt16(end[1]);
            int months = 0;
            months = endNum - startNum + 1;
            DateTime dt = new DateTime();
            // The start must also parse exactly as yyyy-MM-dd; endmonth is only split, never
            // parsed. AddMonths below may clamp the day, which is harmless because only year and
            // month are used.
            dt = DateTime.ParseExact(startmonth, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
            List<MonthDataSet> employeeList = new List<MonthDataSet>();
            string month = "";
            for (int i = 0; i < months; i++)
            {
                MonthDataSet employee = new MonthDataSet();
                // MONTHNAME is the display label, and MONTHNO is the zero-based offset from the
                // start month that becomes n in ZL{n}TTL.
                employee.MONTHNAME = dt.ToString("yyyy年MM月");
                employee.MONTHNO = i;
                month = dt.Month.ToString();
                // Pads one-digit months so MONTHFIELDNAME is yyyy/MM and matches the seven
                // characters cut from the SQL date; without it month 3 would give yyyy/3 and match
                // no bill.
                if (month.Length == 1)
                {
                    month = "0" + month;
                }
                employee.MONTHFIELDNAME = dt.Year.ToString() + "/" + month;
                employeeList.Add(employee);
                dt = dt.AddMonths(1);
            }
            return employeeList;
        }
        /// <summary>
        /// 凭证字明细对账
        /// </summary>
        /// <returns></returns>
        public static string GetDataListSQL(string strACCDATE, string strCURRENCY, string strACCID
            , string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string strSubjectAccount, string acctype
            , string sumfieldtype
            , string userid, string usercode, string companyid)
        {
            // The method returns the query as a string and runs nothing. strSql gathers the WHERE
            // conditions that follow 1=1.
            string strSql = "";
            // strACCDATE is a year-month; appending -01 makes it parseable, and its year feeds the
            // ACCYEAR and YEAR filters.
            string acctime2 = System.DateTime.Parse(strACCDATE + "-01").Year.ToString(); //获取查询时间的年份
            string strOBJNUM = "";
            // 综合本位币 reads the QTY columns, RMB the AMT columns and any other value the FCY
            // columns. For 损益 accounts DC picks the debit or credit sum; all other accounts use
            // the balance.
            if (strCURRENCY.Trim() == "综合本位币")
            {
                strOBJNUM = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYLASTDR) else sum(QTYLASTCR) end) ELSE sum(QTYLASTBLC) END) as OBJNUM";
            }
            else if (strCURRENCY.Trim() == "RMB")
            {
                strOBJNUM = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTLASTDR) else sum(AMTLASTCR) end) ELSE sum(AMTLASTBLC) END) as OBJNUM";
            }
            else
            {
                strOBJNUM = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYLASTDR) else sum(FCYLASTCR) end) ELSE sum(FCYLASTBLC) END) as OBJNUM";
            }
            if (!string.IsNullOrEmpty(sumfieldtype))
            {
                // 本期合计 keeps only the given period, and any other non-empty value takes every
                // period up to it within the same year. An empty value adds no period filter.
                if (sumfieldtype.Trim() == "本期合计")
                {
                    strSql = strSql + " and ACCYEAR='" + acctime2 + "' and ACCDATE='" + strACCDATE.Replace("'", "''") + "'";
                }
                else
                {
                    strSql = strSql + " and ACCYEAR='" + acctime2 + "' and ACCDATE<='" + strACCDATE.Replace("'", "''") + "' and YEAR='" + acctime2 + "'";
                }
            }
            if (!string.IsNullOrEmpty(strACCID))
            {
                // Selects child accounts of strACCID by prefix while excluding the account itself;
                // doubled quotes keep the value inside its SQL literal.
                strSql = strSql + "and ACCID like '" + strACCID.Replace("'", "''") + "%' and ACCID<>'" + strACCID.Replace("'", "''") + "'";
            }

            string strOBJNAME = "";
            // acctype 1 reports per account name. Otherwise the subject-account choice picks the
            // dimension column that becomes OBJNAME and, when a value is given, filters to that
            // one value.
            if (acctype.Trim() == "1")
            {
                strOBJNUM += ",ACCNAME as OBJNAME";
                strOBJNAME = ",ACCNAME";
            }
            else
            {
                if (!string.IsNullOrEmpty(strSubjectAccount))
                {
                    if (strSubjectAccount.Trim() == "客户")
                    {
                        if (!string.IsNullOrEmpty(strCustNAME))
                        {
                            strSql = strSql + "and CORPACC='" + strCustNAME.Replace("'", "''") + "'";
                        }
                        strOBJNUM += ",CORPACC as OBJNAME";
                        strOBJNAME = ",CORPACC";
                    }
                    else if (strSubjectAccount.Trim() == "部门")
                    {
                        if (!string.IsNullOrEmpty(strDeptName))
                        {
                            strSql = strSql + "and DEPTACC='" + strDeptName.Replace("'", "''") + "'";
                        }
                        strOBJNUM += ",DEPTACC as OBJNAME";
                        strOBJNAME = ",DEPTACC";
                    }
                    else if (strSubjectAccount.Trim() == "人员")
                    {
                        if (!string.IsNullOrEmpty(strSALE))
                        {
                            strSql = strSql + "and EMPLACC='" + strSALE.Replace("'", "''") + "'";
                        }
                        strOBJNUM += ",EMPLACC as OBJNAME";
                        strOBJNAME = ",EMPLACC";
                    }
                    else if (strSubjectAccount.Trim() == "项目")
                    {
                        if (!string.IsNullOrEmpty(strITEMNAME))
                        {
                            strSql = strSql + "and ITEMACC='" + strITEMNAME.Replace("'", "''") + "'";
                        }
                        strOBJNUM += ",ITEMACC as OBJNAME";
                        strOBJNAME = ",ITEMACC";
                    }
                }
            }
            StringBuilder strSqlBudget = new StringBuilder();
            // ACCATTRIBUTE and DC are grouped because the CASE in OBJNUM reads them outside an
            // aggregate, and grouping by ACCID gives one row per account. The outer select expects
            // OBJNAME, so one branch above must have added it.
            strSqlBudget.Append("select OBJNAME, OBJNUM from (SELECT "
                + strOBJNUM + " from VW_cw_genleg_accitems_gl where 1=1" + strSql
                + " group BY ACCATTRIBUTE,DC,ACCID,ACCNAME" + strOBJNAME + ") as a");
            return strSqlBudget.ToString();
        }
    }
}
