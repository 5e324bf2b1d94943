/*
 * Builds SQL text for a column chart of general-ledger figures, read from the
 * VW_cw_genleg_accitems_gl view and grouped by account name or by one auxiliary dimension.
 * GetDataListSQL assembles the filtered, grouped query from the period, currency, account and
 * dimension arguments. GetDataList and GetDataListStr add an ORDER BY and return the statement as
 * text without running it. SetData executes a finished statement and turns each OBJNAME/OBJNUM row
 * into a chart model, relying on those two column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace CalbeRo.MvcShipping.DAL.RptCwGLDetailColumnChartDAL
{
    /// <summary>
    /// 数据访问类:RptCwGLDetailColumnChartDAL
    /// </summary>
    public class RptCwGLDetailColumnChartDAL
    {
        /// <summary>
        /// Orders by the caller's sort when DatasetSort.Getsortstring returns a non-empty clause,
        /// otherwise by OBJNUM descending so the largest bars come first.
        /// </summary>
        public static string GetDataList(string strACCDATE, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE
            , string strITEMNAME, string strSubjectAccount, string acctype, string sumfieldtype, string isDETAILED, string userid, string usercode, string companyid, string sort = null)
        {
            CalbeRo.EntityDA.T_ALL_DA t_D = new CalbeRo.EntityDA.T_ALL_DA();
            StringBuilder strSql = new StringBuilder();
            string strDataPriv = GetDataListSQL(strACCDATE, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE,
                strITEMNAME, strSubjectAccount, acctype, sumfieldtype, isDETAILED, userid, usercode, companyid);
            strSql.Append(strDataPriv);

            string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by OBJNUM desc");
            }


            return strSql.ToString();
        }

        /// <summary>
        /// Produces the same statement as GetDataList but always orders by OBJNUM descending and
        /// takes no sort argument.
        /// </summary>
        public static string GetDataListStr(string strACCDATE, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE
         , string strITEMNAME, string strSubjectAccount, string acctype, string sumfieldtype, string isDETAILED, string userid, string usercode, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            string strDataPriv = GetDataListSQL(strACCDATE, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE,
                strITEMNAME, strSubjectAccount, acctype, sumfieldtype, isDETAILED, userid, usercode, companyid);
            strSql.Append(strDataPriv);
            strSql.Append(" order by OBJNUM desc");
            return strSql.ToString();
        }



        /// <summary>
        /// 柱状图数据Sql
        /// </summary>
        /// <returns></returns>
        public static string GetDataListSQL(string strACCDATE, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE
            , string strITEMNAME, string strSubjectAccount, string acctype, string sumfieldtype, string isDETAILED, string userid, string usercode, string companyid)
        {
            string where = "";//where sql
            // The accounting year comes from strACCDATE, which must be a year-month string.
            // Appending "-01" turns a yyyy-MM value into a full date for DateTime.Parse, which
            // keeps its four-digit year; a value in another form throws FormatException here.
            string strACCDATE_LAST = DateTime.Parse(strACCDATE + "-01").Year.ToString();
            string selitemsql = "";//calc sql
            if (!string.IsNullOrEmpty(sumfieldtype))
            {
                // "本期合计" picks the current-period columns (DR, CR and BLC). Any other value picks
                // the LAST variants of those columns and also filters on YEAR.
                if (sumfieldtype.Trim() == "本期合计")//本期合计
                {
                    // The currency picks the column family: "综合本位币" uses the QTY columns, "RMB"
                    // the AMT columns, and any other currency the FCY columns.
                    if (strCURRENCY.Trim() == "综合本位币")
                    {
                        // For accounts whose ACCATTRIBUTE is '损益', the bar is the summed debit
                        // side when DC is '借' and the summed credit side otherwise. All other
                        // accounts use the summed balance, which is why ACCATTRIBUTE and DC are in
                        // the GROUP BY.
                        selitemsql = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYDR) else sum(QTYCR) end) ELSE sum(QTYBLC) END) as OBJNUM";
                    }
                    else if (strCURRENCY.Trim() == "RMB")
                    {
                        selitemsql = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTDR) else sum(AMTCR) end) ELSE sum(AMTBLC) END) as OBJNUM";
                    }
                    else
                    {
                        selitemsql = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYDR) else sum(FCYCR) end) ELSE sum(FCYBLC) END) as OBJNUM";
                    }
                    where += " and ACCYEAR='" + strACCDATE_LAST + "' and ACCDATE='" + strACCDATE.Replace("'", "''") + "'";
                }
                else//div 借贷方合计
                {
                    if (strCURRENCY.Trim() == "综合本位币")
                    {
                        selitemsql = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYLASTDR) else sum(QTYLASTCR) end) ELSE sum(QTYLASTBLC) END) as OBJNUM";
                    }
                    else if (strCURRENCY.Trim() == "RMB")
                    {
                        selitemsql = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTLASTDR) else sum(AMTLASTCR) end) ELSE sum(AMTLASTBLC) END) as OBJNUM";
                    }
                    else
                    {
                        selitemsql = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYLASTDR) else sum(FCYLASTCR) end) ELSE sum(FCYLASTBLC) END) as OBJNUM";
                    }
                    where += " and ACCYEAR='" + strACCDATE_LAST + "' and ACCDATE='" + strACCDATE.Replace("'", "''") + "' and YEAR='" + strACCDATE_LAST + "'";
                }
            }
            #region select
            // ACCID is matched as a prefix, so an account and all its sub-accounts are included; a
            // prefix of 1122 matches both 1122 and 112201.
            if (!string.IsNullOrEmpty(strACCID))
            {

                where += " and ACCID like '" + strACCID.Replace("'", "''") + "%'";
                // Only the exact string "false" drops the parent account itself, leaving just
                // sub-accounts such as 112201. Any other value, including null, keeps it.
                if (isDETAILED == "false")
                {
                    where += " and ACCID<>'" + strACCID.Replace("'", "''") + "'";
                }
            }
            // fieldselect holds the extra GROUP BY column and names the same column that
            // selitemsql aliases as OBJNAME.
            var fieldselect = "";//sel sql
            #region 科目类别
            // acctype "1" charts one bar per account name. Any other value charts by the auxiliary
            // dimension named in strSubjectAccount.
            if (acctype.Trim() == "1")//科目类别
            {
                selitemsql += ",ACCNAME as OBJNAME";
                fieldselect = ",ACCNAME";
            }
            else
            {
                if (!string.IsNullOrEmpty(strSubjectAccount))
                {

                    #region 各种辅助模糊查询
                    // Each dimension branch keeps only rows with a non-empty value in its column.
                    // When the matching name argument is given, it narrows to that one value, and
                    // it labels the bars with the column.
                    if (strSubjectAccount.Trim() == "客户")
                    {
                        where += "and CORPACC<>''";
                        if (!string.IsNullOrEmpty(strCustNAME))
                        {
                            where += "and CORPACC='" + strCustNAME.Replace("'", "''") + "'";
                        }
                        selitemsql += ",CORPACC as OBJNAME";
                        fieldselect = ",CORPACC";
                    }
                    else if (strSubjectAccount.Trim() == "部门")
                    {
                        where += "and DEPTACC<>''";

                        if (!string.IsNullOrEmpty(strDeptName))
                        {
                            where += "and DEPTACC='" + strDeptName.Replace("'", "''") + "'";
                        }
                        selitemsql += ",DEPTACC as OBJNAME";
                        fieldselect = ",DEPTACC";
                    }
                    else if (strSubjectAccount.Trim() == "人员")
                    {
                        where += "and EMPLACC<>''";

                        if (!string.IsNullOrEmpty(strSALE))
                        {
                            where += "and EMPLACC='" + strSALE.Replace("'", "''") + "'";
                        }
                        selitemsql += ",EMPLACC as OBJNAME";
                        fieldselect = ",EMPLACC";
                    }
                    else if (strSubjectAccount.Trim() == "项目")
                    {
                        where += "and ITEMACC<>''";

                        if (!string.IsNullOrEmpty(strITEMNAME))
                        {
                            where += "and ITEMACC='" + strITEMNAME.Replace("'", "''") + "'";
                        }
                        selitemsql += ",ITEMACC as OBJNAME";
                        fieldselect = ",ITEMACC";
                    }
                    #endregion
                }
            }
            #endregion

            #endregion

            #region 执行Sql

            StringBuilder strSql = new StringBuilder();

            // The inner query aggregates per account and dimension value. The outer query keeps
            // OBJNAME and OBJNUM and drops zero totals, so empty bars are not charted; callers
            // append the ORDER BY after it.
            strSql.Append("select OBJNAME, OBJNUM from " +
                             "(SELECT " + selitemsql +
                             " from VW_cw_genleg_accitems_gl where 1=1" +
                             where + " group BY ACCATTRIBUTE,DC,ACCID,ACCNAME" + fieldselect +
                             ") as a where OBJNUM<>0");
            #endregion

            return strSql.ToString();

        }
        #region 数据层方法



        /// <summary>
        /// 读取柱状图数据
        /// </summary>
        /// <returns></returns>
        private static List<CalbeRo.MvcShipping.Models.RptCwGLDetailColumnChart.RptCwGLDetailColumnChart> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.RptCwGLDetailColumnChart.RptCwGLDetailColumnChart> li = new List<CalbeRo.MvcShipping.Models.RptCwGLDetailColumnChart.RptCwGLDetailColumnChart>();


            // Uses the default Enterprise Library database connection, and the using block
            // disposes the reader.
            Database dbl = DatabaseFactory.CreateDatabase();
            using (IDataReader rd = dbl.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rd.Read())
                {
                    CalbeRo.MvcShipping.Models.RptCwGLDetailColumnChart.RptCwGLDetailColumnChart mod = new CalbeRo.MvcShipping.Models.RptCwGLDetailColumnChart.RptCwGLDetailColumnChart();
                    // Both values are stored as strings, so OBJNUM reaches the model as text
                    // produced by Convert.ToString rather than as a number.
                    mod.OBJNAME = rd["OBJNAME"] == null ? "" : Convert.ToString(rd["OBJNAME"]);
                    mod.OBJNUM = rd["OBJNUM"] == null ? "" : Convert.ToString(rd["OBJNUM"]);

                    li.Add(mod);
                }
                rd.Close();
            }
            return li;
        }

        #endregion
    }
}
