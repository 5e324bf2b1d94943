/*
 * Reads, exports, deletes and audits general-ledger vouchers, and rebuilds the monthly account
 * ledger from audited voucher lines. Every reader builds SQL text that starts with a fixed filter,
 * appends the caller's condition fragment after " and ", adds an ordering, and hands the text to a
 * private mapper. Each mapper turns reader rows into model objects. setISCHECKED checks each
 * voucher's lines and flips the audit flag in one transaction. It then calls SaveBQFSE once for
 * each affected month. SaveBQFSE rewrites cw_genleg_accitems inside its own transaction and, after
 * commit, calls SaveRow on each result row to roll totals up the parent-account chain.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Core;
using HcUtility.Comm;
using System.Data.Sql;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.DataAccess;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlDAL
{
    /// <summary>
    /// Holds no fields, so every method is static and independent. Each call creates its own
    /// Database or T_ALL_DA and its own connection or transaction, and no state carries over
    /// between calls.
    /// </summary>
    public class MsCwVouchersGlDAL
    {
        /// <summary>
        /// Returns one row per voucher. The view's line rows are grouped by all header columns and
        /// their amounts summed. AMTDR and AMTCR add up only lines whose FCYNO is 'RMB', while
        /// QTYDR and QTYCR carry the sum of AMTDR and AMTCR over every currency. Example: one RMB
        /// line with AMTDR 100 and one USD line with AMTDR 700 give AMTDR 100 and QTYDR 800. FCYDR
        /// and FCYCR are plain sums.
        /// </summary>
        public static List<MsCwVouchersVouitemsGl> GetDataListHJ(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // WITH(NOLOCK) reads the view without shared locks, so totals can include rows that
            // other sessions have not yet committed. ISDELETE=0 is always applied before the
            // caller's condition.
            strSql.Append("SELECT ORDNO,VOUALLNO,VOUNO,VKNO,VOUDATE,ACCYEAR,ACCMONTH,ATTACHS,ACCDATE,PREPARED,ISCHECKED,CHECKED,ENTERED,ISEXPORT,SUM(case when FCYNO='RMB' THEN AMTDR ELSE 0 END) as AMTDR,SUM(case when FCYNO='RMB' THEN AMTCR ELSE 0 END) as AMTCR,SUM(FCYDR) as FCYDR,SUM(FCYCR) as FCYCR,SUM(AMTDR) as QTYDR,SUM(AMTCR) as QTYCR from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition goes into the SQL as written. It must be a complete predicate over
                // the view's columns, such as "ISCHECKED=1", because it is joined with " and ".
                strSql.Append(" and " + strCondition);
            }
            // Every non-aggregated column in the SELECT must also appear here. Adding a header
            // column to the query means adding it to both places, and to SetDataHJ.
            strSql.Append(" GROUP BY ORDNO,VOUALLNO,VOUNO,VKNO,VOUDATE,ACCYEAR,ACCMONTH,ATTACHS,ACCDATE,PREPARED,ISCHECKED,CHECKED,ENTERED,ISEXPORT");
            // Getsortstring turns the optional sort argument into an ORDER BY column list. An
            // empty result falls back to the default ordering below.
            string columns = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(columns))
            {
                strSql.Append(" order by " + columns);
            }
            else
            {
                // VOUNO is cast to int so voucher 10 sorts above 9 instead of between 1 and 2. The
                // cast needs every VOUNO in the result to be numeric text, or the server rejects
                // the query.
                strSql.Append(" order by convert(int,VOUNO) desc,VOUDATE desc");
            }
            return SetDataHJ(strSql);
        }
        /// <summary>
        /// Maps the grouped rows from GetDataListHJ. Each column it reads must be in that query's
        /// select list, because the reader's indexer throws IndexOutOfRangeException for a name
        /// that is not in the result. Convert.ToString turns a DBNull value into an empty string.
        /// </summary>
        private static List<MsCwVouchersVouitemsGl> SetDataHJ(StringBuilder strSql)
        {
            List<MsCwVouchersVouitemsGl> ret = new List<MsCwVouchersVouitemsGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwVouchersVouitemsGl madel = new MsCwVouchersVouitemsGl();
                    madel.ORDNO = dataReader["ORDNO"] == null ? "" : Convert.ToString(dataReader["ORDNO"]);
                    madel.VOUALLNO = dataReader["VOUALLNO"] == null ? "" : Convert.ToString(dataReader["VOUALLNO"]);
                    madel.VOUNO = dataReader["VOUNO"] == null ? 0 : Convert.ToInt32(dataReader["VOUNO"]);
                    madel.VKNO = dataReader["VKNO"] == null ? "" : Convert.ToString(dataReader["VKNO"]);
                    // VOUDATE is kept as the reader's trimmed text, not reformatted as in SetData.
                    // When the text is blank or contains "0001" or "1900", the model's VOUDATE is
                    // left at its default.
                    if (dataReader["VOUDATE"] != null && dataReader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && dataReader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && dataReader["VOUDATE"].ToString().Trim() != "")
                    {
                        madel.VOUDATE = dataReader["VOUDATE"].ToString().Trim();
                    }
                    madel.ACCYEAR = dataReader["ACCYEAR"] == null ? "" : Convert.ToString(dataReader["ACCYEAR"]);
                    madel.ACCMONTH = dataReader["ACCMONTH"] == null ? "" : Convert.ToString(dataReader["ACCMONTH"]);
                    madel.ATTACHS = dataReader["ATTACHS"] == null ? 0 : Convert.ToInt32(dataReader["ATTACHS"]);
                    madel.ACCDATE = dataReader["ACCDATE"] == null ? "" : Convert.ToString(dataReader["ACCDATE"]);
                    madel.PREPARED = dataReader["PREPARED"] == null ? "" : Convert.ToString(dataReader["PREPARED"]);
                    madel.ISCHECKED = dataReader["ISCHECKED"] == null ? false : Convert.ToBoolean(dataReader["ISCHECKED"]);
                    madel.CHECKED = dataReader["CHECKED"] == null ? "" : Convert.ToString(dataReader["CHECKED"]);
                    madel.ENTERED = dataReader["ENTERED"] == null ? "" : Convert.ToString(dataReader["ENTERED"]);
                    madel.ISEXPORT = dataReader["ISEXPORT"] == null ? false : Convert.ToBoolean(dataReader["ISEXPORT"]);
                    madel.AMTDR = dataReader["AMTDR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTDR"]);
                    madel.AMTCR = dataReader["AMTCR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTCR"]);
                    madel.FCYDR = dataReader["FCYDR"] == null ? 0 : Convert.ToDecimal(dataReader["FCYDR"]);
                    madel.FCYCR = dataReader["FCYCR"] == null ? 0 : Convert.ToDecimal(dataReader["FCYCR"]);
                    // QTYDR and QTYCR get the all-currency sums of AMTDR and AMTCR that the query
                    // aliased under these names, not quantity totals.
                    madel.QTYDR = dataReader["QTYDR"] == null ? 0 : Convert.ToDecimal(dataReader["QTYDR"]);
                    madel.QTYCR = dataReader["QTYCR"] == null ? 0 : Convert.ToDecimal(dataReader["QTYCR"]);
                    ret.Add(madel);
                }
                // The using block disposes the reader again on exit. It also covers the exception
                // path, where these two calls are not reached.
                dataReader.Close();
                dataReader.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Returns the first voucher header that matches condition, or a new empty MsCwVouchersGl
        /// when nothing matches, so callers never get null. CHECKEDNAME is the SHOWNAME of the user
        /// whose GID equals CHECKED, or a fixed text when no such user exists. MODIFIEDUSER repeats
        /// PREPARED, and MODIFIEDTIME comes from one line in cw_vouitems_gl with the same ORDNO.
        /// </summary>
        public static MsCwVouchersGl GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // The MODIFIEDTIME subquery has TOP 1 without ORDER BY, so it takes whichever matching
            // line the server returns first. It yields NULL when the voucher has no lines.
            strSql.Append("SELECT *,ISNULL((SELECT TOP (1) SHOWNAME FROM [user] WITH(NOLOCK) WHERE (GID = Cw_Vouchers_Gl.CHECKED)), '未审核') AS CHECKEDNAME,PREPARED as MODIFIEDUSER,MODIFIEDTIME=(select top 1 MODIFIEDTIME from cw_vouitems_gl where ORDNO=Cw_Vouchers_Gl.ORDNO) from Cw_Vouchers_Gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCwVouchersGl> ret = SetData(strSql);
            // When several headers match, only the first in server order is returned, because no
            // ORDER BY is added.
            if (ret.Count > 0) return ret[0];
            else return new MsCwVouchersGl();
        }
        /// <summary>
        /// Maps every column that GetData selects into MsCwVouchersGl. The three computed columns
        /// CHECKEDNAME, MODIFIEDUSER and MODIFIEDTIME must stay in that query, or the indexer
        /// throws for those names.
        /// </summary>
        private static List<MsCwVouchersGl> SetData(StringBuilder strSql)
        {
            List<MsCwVouchersGl> ret = new List<MsCwVouchersGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwVouchersGl madel = new MsCwVouchersGl();
                    madel.ORDNO = dataReader["ORDNO"] == null ? "" : Convert.ToString(dataReader["ORDNO"]);
                    // In this header model VOUNO is kept as a string, while the view-based mappers
                    // convert it to int.
                    madel.VOUNO = dataReader["VOUNO"] == null ? "" : Convert.ToString(dataReader["VOUNO"]);
                    madel.VKNO = dataReader["VKNO"] == null ? "" : Convert.ToString(dataReader["VKNO"]);
                    if (dataReader["VOUDATE"] != null && dataReader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && dataReader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && dataReader["VOUDATE"].ToString().Trim() != "")
                    {
                        // The reader's text is parsed with the current culture and rewritten as
                        // yyyy-MM-dd, which drops the time part. A value that passes the filter
                        // but does not parse throws FormatException.
                        madel.VOUDATE = DateTime.Parse(dataReader["VOUDATE"].ToString()).ToString("yyyy-MM-dd").Trim();
                    }
                    madel.ACCYEAR = dataReader["ACCYEAR"] == null ? "" : Convert.ToString(dataReader["ACCYEAR"]);
                    madel.ACCMONTH = dataReader["ACCMONTH"] == null ? "" : Convert.ToString(dataReader["ACCMONTH"]);
                    madel.ATTACHS = dataReader["ATTACHS"] == null ? 0 : Convert.ToInt32(dataReader["ATTACHS"]);
                    madel.AMTDR = dataReader["AMTDR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTDR"]);
                    madel.AMTCR = dataReader["AMTCR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTCR"]);
                    madel.FCY = dataReader["FCY"] == null ? "" : Convert.ToString(dataReader["FCY"]);
                    madel.QTY = dataReader["QTY"] == null ? "" : Convert.ToString(dataReader["QTY"]);
                    madel.VOUPROP = dataReader["VOUPROP"] == null ? "" : Convert.ToString(dataReader["VOUPROP"]);
                    madel.PREPARED = dataReader["PREPARED"] == null ? "" : Convert.ToString(dataReader["PREPARED"]);
                    madel.CHECKED = dataReader["CHECKED"] == null ? "" : Convert.ToString(dataReader["CHECKED"]);
                    madel.ENTERED = dataReader["ENTERED"] == null ? "" : Convert.ToString(dataReader["ENTERED"]);
                    madel.ERRMSG = dataReader["ERRMSG"] == null ? "" : Convert.ToString(dataReader["ERRMSG"]);
                    madel.ISDELETE = dataReader["ISDELETE"] == null ? false : Convert.ToBoolean(dataReader["ISDELETE"]);
                    madel.DELETEUSER = dataReader["DELETEUSER"] == null ? "" : Convert.ToString(dataReader["DELETEUSER"]);
                    // The date columns all use the same text filter. Blank text, or text
                    // containing "0001" or "1900", leaves the model's DateTime at its default
                    // instead of converting it.
                    if (dataReader["DELETETIME"] != null && dataReader["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["DELETETIME"].ToString().Trim() != "")
                    {
                        madel.DELETETIME = Convert.ToDateTime(dataReader["DELETETIME"]);
                    }
                    madel.VOUALLNO = dataReader["VOUALLNO"] == null ? "" : Convert.ToString(dataReader["VOUALLNO"]);
                    madel.ISEXPORT = dataReader["ISEXPORT"] == null ? false : Convert.ToBoolean(dataReader["ISEXPORT"]);
                    madel.ISCHECKED = dataReader["ISCHECKED"] == null ? false : Convert.ToBoolean(dataReader["ISCHECKED"]);
                    if (dataReader["CHECKEDTIME"] != null && dataReader["CHECKEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["CHECKEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["CHECKEDTIME"].ToString().Trim() != "")
                    {
                        madel.CHECKEDTIME = Convert.ToDateTime(dataReader["CHECKEDTIME"]);
                    }
                    madel.CHECKEDNAME = dataReader["CHECKEDNAME"] == null ? "" : Convert.ToString(dataReader["CHECKEDNAME"]);
                    madel.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        madel.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }
                    ret.Add(madel);
                }
                dataReader.Close();
                dataReader.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Returns every line row of the vouchers-plus-lines view that passes ISDELETE=0 and the
        /// condition, one object per voucher line, with header fields repeated on each line. A sort
        /// string overrides the default order.
        /// </summary>
        public static List<MsCwVouchersVouitemsGl> GetDataCwVVList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string columns = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(columns))
            {
                strSql.Append(" order by " + columns);
            }
            else
            {
                // The default order puts vouchers by descending number and date. Within a voucher,
                // ITEMNO ascending keeps the lines in entry order.
                strSql.Append(" order by convert(int,VOUNO) desc,VOUDATE desc,ITEMNO");
            }
            return SetDataCwVV(strSql);
        }
        /// <summary>
        /// Like GetData but over the view. It returns the first line row that matches, or an empty
        /// MsCwVouchersVouitemsGl.
        /// </summary>
        public static MsCwVouchersVouitemsGl GetDataVW(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<MsCwVouchersVouitemsGl> ret = SetDataCwVV(strSql);
            if (ret.Count > 0) return ret[0];
            else return new MsCwVouchersVouitemsGl();
        }
        /// <summary>
        /// Maps SELECT * rows from VW_cw_vouchers_vouitems_gl, which holds both header and line
        /// columns, into one model per line. Every column named here must exist in the view,
        /// because the indexer throws for unknown names.
        /// </summary>
        private static List<MsCwVouchersVouitemsGl> SetDataCwVV(StringBuilder strSql)
        {
            List<MsCwVouchersVouitemsGl> ret = new List<MsCwVouchersVouitemsGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwVouchersVouitemsGl madel = new MsCwVouchersVouitemsGl();
                    madel.ORDNO = dataReader["ORDNO"] == null ? "" : Convert.ToString(dataReader["ORDNO"]);
                    // The view's VOUNO is converted to int here. Convert.ToInt32 throws on
                    // non-numeric text.
                    madel.VOUNO = dataReader["VOUNO"] == null ? 0 : Convert.ToInt32(dataReader["VOUNO"]);
                    madel.VKNO = dataReader["VKNO"] == null ? "" : Convert.ToString(dataReader["VKNO"]);
                    if (dataReader["VOUDATE"] != null && dataReader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && dataReader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && dataReader["VOUDATE"].ToString().Trim() != "")
                    {
                        madel.VOUDATE = dataReader["VOUDATE"].ToString().Trim();
                    }
                    madel.ACCYEAR = dataReader["ACCYEAR"] == null ? "" : Convert.ToString(dataReader["ACCYEAR"]);
                    madel.ACCMONTH = dataReader["ACCMONTH"] == null ? "" : Convert.ToString(dataReader["ACCMONTH"]);
                    madel.ATTACHS = dataReader["ATTACHS"] == null ? 0 : Convert.ToInt32(dataReader["ATTACHS"]);
                    madel.FCY = dataReader["FCY"] == null ? "" : Convert.ToString(dataReader["FCY"]);
                    madel.QTY = dataReader["QTY"] == null ? "" : Convert.ToString(dataReader["QTY"]);
                    madel.VOUPROP = dataReader["VOUPROP"] == null ? "" : Convert.ToString(dataReader["VOUPROP"]);
                    madel.PREPARED = dataReader["PREPARED"] == null ? "" : Convert.ToString(dataReader["PREPARED"]);
                    madel.CHECKED = dataReader["CHECKED"] == null ? "" : Convert.ToString(dataReader["CHECKED"]);
                    madel.ENTERED = dataReader["ENTERED"] == null ? "" : Convert.ToString(dataReader["ENTERED"]);
                    madel.ERRMSG = dataReader["ERRMSG"] == null ? "" : Convert.ToString(dataReader["ERRMSG"]);
                    madel.ISDELETE = dataReader["ISDELETE"] == null ? false : Convert.ToBoolean(dataReader["ISDELETE"]);
                    madel.DELETEUSER = dataReader["DELETEUSER"] == null ? "" : Convert.ToString(dataReader["DELETEUSER"]);
                    if (dataReader["DELETETIME"] != null && dataReader["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["DELETETIME"].ToString().Trim() != "")
                    {
                        madel.DELETETIME = Convert.ToDateTime(dataReader["DELETETIME"]);
                    }
                    madel.VOUALLNO = dataReader["VOUALLNO"] == null ? "" : Convert.ToString(dataReader["VOUALLNO"]);
                    madel.ISEXPORT = dataReader["ISEXPORT"] == null ? false : Convert.ToBoolean(dataReader["ISEXPORT"]);
                    madel.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    madel.ORDNO = dataReader["ORDNO"] == null ? "" : Convert.ToString(dataReader["ORDNO"]);
                    madel.ITEMNO = dataReader["ITEMNO"] == null ? 0 : Convert.ToInt32(dataReader["ITEMNO"]);
                    madel.ACCID = dataReader["ACCID"] == null ? "" : Convert.ToString(dataReader["ACCID"]);
                    madel.PACCID = dataReader["PACCID"] == null ? "" : Convert.ToString(dataReader["PACCID"]);
                    madel.ACCNAME = dataReader["ACCNAME"] == null ? "" : Convert.ToString(dataReader["ACCNAME"]);
                    // PROPERTY, GRADE and PITEMID are converted to int, so they must hold numeric
                    // values.
                    madel.PROPERTY = dataReader["PROPERTY"] == null ? 0 : Convert.ToInt32(dataReader["PROPERTY"]);
                    madel.GRADE = dataReader["GRADE"] == null ? 0 : Convert.ToInt32(dataReader["GRADE"]);
                    madel.DC = dataReader["DC"] == null ? "" : Convert.ToString(dataReader["DC"]);
                    madel.AMTDR = dataReader["AMTDR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTDR"]);
                    madel.AMTCR = dataReader["AMTCR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTCR"]);
                    madel.ISFCY = dataReader["ISFCY"] == null ? false : Convert.ToBoolean(dataReader["ISFCY"]);
                    madel.FCYNO = dataReader["FCYNO"] == null ? "" : Convert.ToString(dataReader["FCYNO"]);
                    madel.FCYEXRATE = dataReader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(dataReader["FCYEXRATE"]);
                    madel.FCYDR = dataReader["FCYDR"] == null ? 0 : Convert.ToDecimal(dataReader["FCYDR"]);
                    madel.FCYCR = dataReader["FCYCR"] == null ? 0 : Convert.ToDecimal(dataReader["FCYCR"]);
                    madel.QTYUNIT = dataReader["QTYUNIT"] == null ? "" : Convert.ToString(dataReader["QTYUNIT"]);
                    madel.QTYDR = dataReader["QTYDR"] == null ? 0 : Convert.ToDecimal(dataReader["QTYDR"]);
                    madel.QTYCR = dataReader["QTYCR"] == null ? 0 : Convert.ToDecimal(dataReader["QTYCR"]);
                    madel.EXPLAN = dataReader["EXPLAN"] == null ? "" : Convert.ToString(dataReader["EXPLAN"]);
                    madel.ISDEPTACC = dataReader["ISDEPTACC"] == null ? false : Convert.ToBoolean(dataReader["ISDEPTACC"]);
                    madel.ISEMPLACC = dataReader["ISEMPLACC"] == null ? false : Convert.ToBoolean(dataReader["ISEMPLACC"]);
                    madel.ISCORPACC = dataReader["ISCORPACC"] == null ? false : Convert.ToBoolean(dataReader["ISCORPACC"]);
                    madel.ISITEMACC = dataReader["ISITEMACC"] == null ? false : Convert.ToBoolean(dataReader["ISITEMACC"]);
                    madel.DEPTID = dataReader["DEPTID"] == null ? "" : Convert.ToString(dataReader["DEPTID"]);
                    madel.EMPLID = dataReader["EMPLID"] == null ? "" : Convert.ToString(dataReader["EMPLID"]);
                    madel.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    madel.PITEMID = dataReader["PITEMID"] == null ? 0 : Convert.ToInt32(dataReader["PITEMID"]);
                    madel.ITEMID = dataReader["ITEMID"] == null ? "" : Convert.ToString(dataReader["ITEMID"]);
                    madel.FIELD1 = dataReader["FIELD1"] == null ? "" : Convert.ToString(dataReader["FIELD1"]);
                    madel.FIELD2 = dataReader["FIELD2"] == null ? "" : Convert.ToString(dataReader["FIELD2"]);
                    madel.FIELD3 = dataReader["FIELD3"] == null ? "" : Convert.ToString(dataReader["FIELD3"]);
                    madel.FIELD4 = dataReader["FIELD4"] == null ? "" : Convert.ToString(dataReader["FIELD4"]);
                    madel.FIELD5 = dataReader["FIELD5"] == null ? "" : Convert.ToString(dataReader["FIELD5"]);
                    madel.FIELD6 = dataReader["FIELD6"] == null ? "" : Convert.ToString(dataReader["FIELD6"]);
                    madel.FIELD7 = dataReader["FIELD7"] == null ? "" : Convert.ToString(dataReader["FIELD7"]);
                    madel.FIELD8 = dataReader["FIELD8"] == null ? "" : Convert.ToString(dataReader["FIELD8"]);
                    madel.FIELD9 = dataReader["FIELD9"] == null ? "" : Convert.ToString(dataReader["FIELD9"]);
                    madel.FIELD10 = dataReader["FIELD10"] == null ? "" : Convert.ToString(dataReader["FIELD10"]);
                    madel.ISSYS = dataReader["ISSYS"] == null ? false : Convert.ToBoolean(dataReader["ISSYS"]);
                    madel.FSETTLCODE = dataReader["FSETTLCODE"] == null ? "" : Convert.ToString(dataReader["FSETTLCODE"]);
                    madel.FSETTLENO = dataReader["FSETTLENO"] == null ? "" : Convert.ToString(dataReader["FSETTLENO"]);
                    madel.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    // MODIFIEDTIME and CHECKEDTIME follow the same rule as the header dates:
                    // values whose text is blank or contains "0001" or "1900" stay unset.
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        madel.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }
                    madel.CUSTOMERNAME = dataReader["CUSTOMERNAME"] == null ? "" : Convert.ToString(dataReader["CUSTOMERNAME"]);
                    madel.SALE = dataReader["SALE"] == null ? "" : Convert.ToString(dataReader["SALE"]);
                    madel.BLNO = dataReader["BLNO"] == null ? "" : Convert.ToString(dataReader["BLNO"]);
                    madel.ITEMGID = dataReader["ITEMGID"] == null ? "" : Convert.ToString(dataReader["ITEMGID"]);
                    madel.DEPTGID = dataReader["DEPTGID"] == null ? "" : Convert.ToString(dataReader["DEPTGID"]);
                    madel.ACCALL = dataReader["ACCALL"] == null ? "" : Convert.ToString(dataReader["ACCALL"]);
                    madel.ISCHECKED = dataReader["ISCHECKED"] == null ? false : Convert.ToBoolean(dataReader["ISCHECKED"]);
                    if (dataReader["CHECKEDTIME"] != null && dataReader["CHECKEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["CHECKEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["CHECKEDTIME"].ToString().Trim() != "")
                    {
                        madel.CHECKEDTIME = Convert.ToDateTime(dataReader["CHECKEDTIME"]);
                    }
                    ret.Add(madel);
                }
                dataReader.Close();
                dataReader.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Builds and returns SQL text without running it; a caller runs it for export. The Chinese
        /// aliases become the column headers of that result. The order is fixed, with no sort
        /// argument, and ends with ITEMNO so lines stay together under their voucher.
        /// </summary>
        public static string GetDataListStr(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID as 唯一编码,VOUALLNO as 凭证字号,VOUDATE as 凭证日期,VKNO as 凭证字,VOUNO as 凭证号,ITEMNO as 行号,EXPLAN as 摘要,ACCID as 科目代码,ACCALL as 会计科目,FCYNO as 原币币别,FCYEXRATE as 汇率,FCYAMT as 原币金额,AMTDR as 借方金额,AMTCR as 贷方金额,PREPARED as 制单人,CHECKED as 审核人 from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" order by convert(int,VOUNO) desc,VOUDATE desc,ITEMNO");
            return strSql.ToString();
        }
        /// <summary>
        /// Builds the export form of GetDataListHJ's query. It uses the same grouping and the same
        /// rules for RMB-only versus all-currency sums, with display aliases, and always the
        /// default voucher-number order.
        /// </summary>
        public static string GetDataListStrHJ(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ORDNO as 唯一编码,VOUALLNO as 凭证字号,VOUNO as 凭证号,VKNO as 凭证字,VOUDATE as 凭证日期,ACCYEAR as 凭证年,ACCMONTH as 凭证月,ATTACHS as 附件数,ACCDATE as 会计期间,PREPARED as 制单人,ISCHECKED as 是否审核,CHECKED as 审核人,ENTERED as 记账人,ISEXPORT as 是否导出凭证,SUM(case when FCYNO='RMB' THEN AMTDR ELSE 0 END) as 本位币借方,SUM(case when FCYNO='RMB' THEN AMTCR ELSE 0 END) as 本位币贷方,SUM(FCYDR) as 外币借方,SUM(FCYCR) as 外币贷方,SUM(AMTDR) as 综合本位币借方,SUM(AMTCR) as 综合本位币贷方 from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The grouping and ordering must match GetDataListHJ so the export shows the same
            // totals as the list.
            strSql.Append(" GROUP BY ORDNO,VOUALLNO,VOUNO,VKNO,VOUDATE,ACCYEAR,ACCMONTH,ATTACHS,ACCDATE,PREPARED,ISCHECKED,CHECKED,ENTERED,ISEXPORT");
            strSql.Append(" order by convert(int,VOUNO) desc,VOUDATE desc");
            return strSql.ToString();
        }

        /// <summary>
        /// Reads voucher lines straight from Cw_Vouitems_Gl, not the view, so no ISDELETE filter is
        /// applied. "where 1=1" lets the caller's condition be appended with " and ". ACCALL comes
        /// back as ACCID, a dash, then the stored ACCALL, for example "1001" and "Cash" give
        /// "1001-Cash".
        /// </summary>
        public static List<MsCwVouitemsGl> GetDetailList(string strCondition, string userid, string usercode, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // FCYAMT takes FCYDR unless FCYDR is 0, then FCYCR. Example: FCYDR 0 and FCYCR 50 give
            // 50, and FCYDR 30 and FCYCR 0 give 30. The isnull turns a NULL choice into 0.
            strSql.Append("SELECT GID, ORDNO, ITEMNO, ACCID, PACCID, ACCNAME, PROPERTY, GRADE, DC, AMTDR, AMTCR, ISFCY, FCYNO, FCYEXRATE, FCYDR, FCYCR, QTYUNIT, QTYDR, QTYCR, EXPLAN, ISDEPTACC, ISEMPLACC, ISCORPACC, ISITEMACC, DEPTID, EMPLID, CORPID, PITEMID, ITEMID, FIELD10, FIELD9, FIELD8, FIELD7, FIELD6, FIELD5, FIELD4, FIELD3, FIELD2, FIELD1, ISSYS, FSETTLCODE, FSETTLENO, MODIFIEDUSER, MODIFIEDTIME, CUSTOMERNAME, SALE, BLNO, ITEMGID, DEPTGID,(ACCID+'-'+ACCALL) as ACCALL,isnull((case when FCYDR=0 then FCYCR else FCYDR end),0) as FCYAMT from Cw_Vouitems_Gl WITH(NOLOCK) where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Ordering by ORDNO then ITEMNO keeps each voucher's lines together and in line order.
            strSql.Append(" order by ORDNO,ITEMNO");
            return SetDetail(strSql);
        }
        /// <summary>
        /// Maps the rows from GetDetailList into MsCwVouitemsGl. It reads the two computed columns
        /// ACCALL and FCYAMT, so the query must keep producing them under those names.
        /// </summary>
        private static List<MsCwVouitemsGl> SetDetail(StringBuilder strSql)
        {
            List<MsCwVouitemsGl> ret = new List<MsCwVouitemsGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwVouitemsGl madel = new MsCwVouitemsGl();
                    madel.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    madel.ORDNO = dataReader["ORDNO"] == null ? "" : Convert.ToString(dataReader["ORDNO"]);
                    madel.ITEMNO = dataReader["ITEMNO"] == null ? 0 : Convert.ToInt32(dataReader["ITEMNO"]);
                    madel.ACCID = dataReader["ACCID"] == null ? "" : Convert.ToString(dataReader["ACCID"]);
                    madel.PACCID = dataReader["PACCID"] == null ? "" : Convert.ToString(dataReader["PACCID"]);
                    madel.ACCNAME = dataReader["ACCNAME"] == null ? "" : Convert.ToString(dataReader["ACCNAME"]);
                    madel.PROPERTY = dataReader["PROPERTY"] == null ? 0 : Convert.ToInt32(dataReader["PROPERTY"]);
                    madel.GRADE = dataReader["GRADE"] == null ? 0 : Convert.ToInt32(dataReader["GRADE"]);
                    madel.DC = dataReader["DC"] == null ? "" : Convert.ToString(dataReader["DC"]);
                    madel.AMTDR = dataReader["AMTDR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTDR"]);
                    madel.AMTCR = dataReader["AMTCR"] == null ? 0 : Convert.ToDecimal(dataReader["AMTCR"]);
                    madel.ISFCY = dataReader["ISFCY"] == null ? false : Convert.ToBoolean(dataReader["ISFCY"]);
                    madel.FCYNO = dataReader["FCYNO"] == null ? "" : Convert.ToString(dataReader["FCYNO"]);
                    madel.FCYEXRATE = dataReader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(dataReader["FCYEXRATE"]);
                    madel.FCYDR = dataReader["FCYDR"] == null ? 0 : Convert.ToDecimal(dataReader["FCYDR"]);
                    madel.FCYCR = dataReader["FCYCR"] == null ? 0 : Convert.ToDecimal(dataReader["FCYCR"]);
                    madel.QTYUNIT = dataReader["QTYUNIT"] == null ? "" : Convert.ToString(dataReader["QTYUNIT"]);
                    madel.QTYDR = dataReader["QTYDR"] == null ? 0 : Convert.ToDecimal(dataReader["QTYDR"]);
                    madel.QTYCR = dataReader["QTYCR"] == null ? 0 : Convert.ToDecimal(dataReader["QTYCR"]);
                    madel.EXPLAN = dataReader["EXPLAN"] == null ? "" : Convert.ToString(dataReader["EXPLAN"]);
                    madel.ISDEPTACC = dataReader["ISDEPTACC"] == null ? false : Convert.ToBoolean(dataReader["ISDEPTACC"]);
                    madel.ISEMPLACC = dataReader["ISEMPLACC"] == null ? false : Convert.ToBoolean(dataReader["ISEMPLACC"]);
                    madel.ISCORPACC = dataReader["ISCORPACC"] == null ? false : Convert.ToBoolean(dataReader["ISCORPACC"]);
                    madel.ISITEMACC = dataReader["ISITEMACC"] == null ? false : Convert.ToBoolean(dataReader["ISITEMACC"]);
                    madel.DEPTID = dataReader["DEPTID"] == null ? "" : Convert.ToString(dataReader["DEPTID"]);
                    madel.EMPLID = dataReader["EMPLID"] == null ? "" : Convert.ToString(dataReader["EMPLID"]);
                    madel.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    madel.PITEMID = dataReader["PITEMID"] == null ? 0 : Convert.ToInt32(dataReader["PITEMID"]);
                    madel.ITEMID = dataReader["ITEMID"] == null ? "" : Convert.ToString(dataReader["ITEMID"]);
                    madel.FIELD1 = dataReader["FIELD1"] == null ? "" : Convert.ToString(dataReader["FIELD1"]);
                    madel.FIELD2 = dataReader["FIELD2"] == null ? "" : Convert.ToString(dataReader["FIELD2"]);
                    madel.FIELD3 = dataReader["FIELD3"] == null ? "" : Convert.ToString(dataReader["FIELD3"]);
                    madel.FIELD4 = dataReader["FIELD4"] == null ? "" : Convert.ToString(dataReader["FIELD4"]);
                    madel.FIELD5 = dataReader["FIELD5"] == null ? "" : Convert.ToString(dataReader["FIELD5"]);
                    madel.FIELD6 = dataReader["FIELD6"] == null ? "" : Convert.ToString(dataReader["FIELD6"]);
                    madel.FIELD7 = dataReader["FIELD7"] == null ? "" : Convert.ToString(dataReader["FIELD7"]);
                    madel.FIELD8 = dataReader["FIELD8"] == null ? "" : Convert.ToString(dataReader["FIELD8"]);
                    madel.FIELD9 = dataReader["FIELD9"] == null ? "" : Convert.ToString(dataReader["FIELD9"]);
                    madel.FIELD10 = dataReader["FIELD10"] == null ? "" : Convert.ToString(dataReader["FIELD10"]);
                    madel.ISSYS = dataReader["ISSYS"] == null ? false : Convert.ToBoolean(dataReader["ISSYS"]);
                    madel.FSETTLCODE = dataReader["FSETTLCODE"] == null ? "" : Convert.ToString(dataReader["FSETTLCODE"]);
                    madel.FSETTLENO = dataReader["FSETTLENO"] == null ? "" : Convert.ToString(dataReader["FSETTLENO"]);
                    madel.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        madel.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }
                    madel.CUSTOMERNAME = dataReader["CUSTOMERNAME"] == null ? "" : Convert.ToString(dataReader["CUSTOMERNAME"]);
                    madel.SALE = dataReader["SALE"] == null ? "" : Convert.ToString(dataReader["SALE"]);
                    madel.BLNO = dataReader["BLNO"] == null ? "" : Convert.ToString(dataReader["BLNO"]);
                    madel.ITEMGID = dataReader["ITEMGID"] == null ? "" : Convert.ToString(dataReader["ITEMGID"]);
                    madel.DEPTGID = dataReader["DEPTGID"] == null ? "" : Convert.ToString(dataReader["DEPTGID"]);
                    // ACCALL here is the combined "ACCID-ACCALL" text built by the query, not the
                    // raw stored value.
                    madel.ACCALL = dataReader["ACCALL"] == null ? "" : Convert.ToString(dataReader["ACCALL"]);
                    madel.FCYAMT = dataReader["FCYAMT"] == null ? 0 : Convert.ToDecimal(dataReader["FCYAMT"]);
                    ret.Add(madel);
                }
                dataReader.Close();
                dataReader.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Returns currency and rate as one string joined by a full-width comma, for example
        /// "USD，6.5". A base-currency request gives "RMB，1", and "-1" means no rate was found. An
        /// empty FCY is first replaced by the alphabetically first currency linked to LINKGID. FCY
        /// must not be null, because Trim is called on it.
        /// </summary>
        public static string GetFCYEXRATE(string FCY, string LINKGID, string strCompanyID)
        {
            T_ALL_DA dal = new T_ALL_DA();
            // The accounting period from GetACCDATE selects which period's opening rate in
            // cw_currency_rate is used.
            string strBegdate = BasicDataRefDAL.GetACCDATE();
            // This default is returned as is whenever the currency resolves to RMB, without any
            // rate lookup.
            string rate = "RMB，1";
            if (FCY.Trim() == "")
            {
                // Doubling single quotes keeps LINKGID inside its SQL string literal. A found row
                // with a NULL CURRENCY reads as 'RMB'.
                string StrSql = "select top 1 isnull(CURRENCY,'RMB') as CURRENCY from cw_accitems_currency where LINKGID='" + (LINKGID ?? "").Replace("'", "''") + "' ORDER BY CURRENCY";
                FCY = dal.GetStrSQL("CURRENCY", StrSql);
            }
            if (FCY != "RMB")
            {
                // The rate is BEGRATE from cw_currency_rate for this currency, company and period
                // when such a row exists. Otherwise it is the currency's DEFAULTRATE from
                // code_currency, matched by CODENAME.
                string StrSql = "SELECT top 1 DEFAULTRATE=isnull((select top 1 BEGRATE from cw_currency_rate where LINKGID=code_currency.GID and CORPID='" + (strCompanyID ?? "").Replace("'", "''") + "' and ISDELETE=0 and ACCDATE= '" + strBegdate + "'),DEFAULTRATE) from code_currency WITH(NOLOCK) where CODENAME='" + (FCY ?? "").Replace("'", "''") + "'";
                rate = dal.GetStrSQL("DEFAULTRATE", StrSql);
                // A blank result means no code_currency row matched the currency name. Callers
                // receive the "-1" marker in place of a currency pair.
                if (rate.Trim() == "")
                {
                    return "-1";
                }
                // Callers must split on the full-width comma character, not an ASCII comma, to
                // separate currency and rate.
                rate = FCY + "，" + rate;
            }
            return rate;
        }

        /// <summary>
        /// Checks that a named department, customer, salesperson or item has a finance-software
        /// code. It returns VALUE unchanged when the looked-up code is non-blank and "-1" when it
        /// is blank. TYPE picks the table and the name column. VALUE must not be null, because
        /// ToString is called on it.
        /// </summary>
        public static string GetISFINANCESOFTCODE(string TYPE, string VALUE, string strCompanyID)
        {
            T_ALL_DA dal = new T_ALL_DA();

            string StrSql = "";
            if (TYPE == "DeptName")
            {
                // Departments are matched by DEPTNAME, and the first match's FINANCESOFTCODE
                // decides the result.
                StrSql = "select top 1 FINANCESOFTCODE from sys_dept WITH(NOLOCK) where DEPTNAME='" + VALUE.ToString().Replace("'", "''") + "'";
            }
            else if (TYPE == "CustNAME")
            {
                // A customer counts as coded only when both FARCODE and FAPCODE are non-empty.
                // Example: FARCODE "A1" with FAPCODE "" yields '', so the method returns "-1".
                StrSql = "select top 1 (case when (FARCODE='' or FAPCODE='') then '' else FARCODE end) as FINANCESOFTCODE from info_client WITH(NOLOCK) where SHORTNAME='" + VALUE.ToString().Replace("'", "''") + "'";
            }
            else if (TYPE == "SALE")
            {
                // Salespeople are found by joining user_baseinfo to [user] on USERID and matching
                // the display name SHOWNAME.
                StrSql = "select top 1 FINANCESOFTCODE from user_baseinfo,[user] WITH(NOLOCK) where [user].GID=user_baseinfo.USERID and [user].SHOWNAME='" + VALUE.ToString().Replace("'", "''") + "'";
            }
            else if (TYPE == "ITEMNAME")
            {
                StrSql = "select top 1 FINANCESOFTCODE from cw_item WITH(NOLOCK) where ITEMNAME='" + VALUE.ToString().Replace("'", "''") + "'";
            }
            string linkgid = dal.GetStrSQL("FINANCESOFTCODE", StrSql);
            // A blank code is reported as "-1", so callers can tell missing codes from the echoed
            // name.
            if (linkgid.Trim() == "")
            {
                return "-1";
            }
            return VALUE.ToString();
        }


        /// <summary>
        /// Deletes whole vouchers given as a comma-separated list of ORDNO values, all in one
        /// transaction. It first blanks the voucher number on fee, settlement, invoice and invoice
        /// write-off records that point at these vouchers. It then logs each VOUALLNO into
        /// code_fill_serialno and deletes the lines and headers. Any exception rolls everything
        /// back and returns Success false with a retry message.
        /// </summary>
        public static DBResult Delete(string gids, string strUserID)
        {
            DBResult dbResult = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConn = database.CreateConnection())
            {
                dbConn.Open();
                DbTransaction trans = dbConn.BeginTransaction();
                try
                {
                    // Example: gids "A,B" becomes " and ORDNO in ('A','B')". Quotes are doubled
                    // before commas are turned into "','", so the quotes that split the values are
                    // not doubled themselves.
                    string strFilter = " and ORDNO in ('" + gids.Replace("'", "''").Replace(",", "','") + "')";
                    // Each UPDATE finds its targets through a subquery on Cw_Vouchers_Gl, so the
                    // four UPDATEs and the INSERT must run before the header rows are deleted.
                    // Otherwise they match nothing.
                    DbCommand dbCommand = database.GetSqlStringCommand("UPDATE ch_fee SET VOUALLNO='' where VOUALLNO in (select VOUALLNO from Cw_Vouchers_Gl where 1=1" + strFilter + ")");
                    database.ExecuteNonQuery(dbCommand, trans);
                    dbCommand = database.GetSqlStringCommand("UPDATE ch_fee_settlement SET VOUCHERNO='' where VOUCHERNO in (select VOUALLNO from Cw_Vouchers_Gl where 1=1" + strFilter + ")");
                    database.ExecuteNonQuery(dbCommand, trans);
                    dbCommand = database.GetSqlStringCommand("UPDATE ch_fee_invoice SET VOUNO='' where VOUNO in (select VOUALLNO from Cw_Vouchers_Gl where 1=1" + strFilter + ")");
                    database.ExecuteNonQuery(dbCommand, trans);
                    dbCommand = database.GetSqlStringCommand("UPDATE ch_fee_invoicehexiao SET VOUNO='' where VOUNO in (select VOUALLNO from Cw_Vouchers_Gl where 1=1" + strFilter + ")");
                    database.ExecuteNonQuery(dbCommand, trans);
                    // Writes one code_fill_serialno row per deleted voucher with table name
                    // 'cw_vouchers_gl', its VOUALLNO, the deleting user and the current time.
                    dbCommand = database.GetSqlStringCommand("INSERT INTO [code_fill_serialno]([GID],[TABLENAME],[SERIALNO],[CREATEUSER],[CREATETIME],[ISDELETE],[DELETEUSER],[DELETETIME]) select newid(),'cw_vouchers_gl',VOUALLNO,'" + strUserID + "',getdate(),0,'',getdate() from cw_vouchers_gl where 1=1" + strFilter);
                    database.ExecuteNonQuery(dbCommand, trans);

                    // Lines are removed before their headers. Both statements run on the same
                    // transaction, so a failure at either leaves all tables unchanged.
                    dbCommand = database.GetSqlStringCommand("delete from Cw_Vouitems_Gl where 1=1" + strFilter);
                    database.ExecuteNonQuery(dbCommand, trans);
                    dbCommand = database.GetSqlStringCommand("delete from Cw_Vouitems_Gl where 1=1" + strFilter);
                    database.ExecuteNonQuery(dbCommand, trans);
                    dbCommand = database.GetSqlStringCommand("delete from Cw_Vouchers_Gl where 1=1" + strFilter);
                    database.ExecuteNonQuery(dbCommand, trans);
                    // Only after Commit does control leave the try block and reach the success
                    // result below.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Rolls back every statement so far, including the fee-record updates, so a
                    // failed delete leaves voucher links intact.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试!";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }
        /// <summary>
        /// Deletes one voucher line by GID through a bound parameter. A null GID becomes "", which
        /// matches no row, and the method still reports success because no exception occurs.
        /// </summary>
        public static DBResult DeleteDetail(MsCwVouitemsGl headData)
        {
            DBResult dbResult = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConn = database.CreateConnection())
            {
                dbConn.Open();
                DbTransaction trans = dbConn.BeginTransaction();
                try
                {
                    DbCommand dbCommand = database.GetSqlStringCommand("delete from Cw_Vouitems_Gl where GID=@GID");
                    // GID is passed as a parameter, so it needs no quote handling.
                    database.AddInParameter(dbCommand, "@GID", DbType.String, headData.GID ?? "");
                    database.ExecuteNonQuery(dbCommand, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试!";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }

        /// <summary>
        /// Audits (iTYPE "1") or un-audits (iTYPE "0") the comma-separated vouchers in gids. A
        /// voucher passes only if its debit and credit sums over the view rows are equal. When
        /// auditing, it also needs no blank EXPLAN. Passing vouchers are updated in one
        /// transaction, then the ledger of each affected month is rebuilt. The message reports the
        /// pass and skip counts plus any problem text.
        /// </summary>
        public static DBResult setISCHECKED(string gids, string iTYPE, int iOK, int iSkip, string USERID, string SHOWNAME, string COMPANYID)
        {
            // iOK is passed by value, so this reset only restarts the local count. iSkip is not
            // reset and keeps counting from the caller's value.
            iOK = 0;
            string strMsg = "";
            string strMsg2 = "";
            DBResult dbResult = new DBResult();
            // strFilter becomes the body of an IN list. For example " A,B " becomes "A','B", which
            // the query wraps in ('...').
            string strFilter = gids.Trim().Replace("'", "''").Replace(",", "','");
            string strFilter2 = "";
            //先判断数据有效性
            T_ALL_DA dal = new T_ALL_DA();
            // All rows for all requested vouchers are loaded once. The loops below pick each
            // voucher's rows by comparing ORDNO.
            DataSet ds = dal.GetAllSQL("SELECT * from [VW_cw_vouchers_vouitems_gl] WITH(NOLOCK) where ORDNO in ('" + strFilter + "')");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // RemoveEmptyEntries drops empty items, so "A,,B" yields two vouchers. Each
                    // one is checked against the loaded rows independently.
                    String[] split = gids.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int iii = 0; iii < split.Length; iii++)
                    {
                        decimal DAMT = 0;
                        decimal CAMT = 0;
                        int isNull = 0;
                        for (int ii = 0; ii < ds.Tables[0].Rows.Count; ii++)
                        {
                            if (ds.Tables[0].Rows[ii]["ORDNO"].ToString().Trim() == split[iii].ToString().Trim())
                            {
                                if (iTYPE.Trim() == "1")
                                {
                                    // A blank summary is only checked when auditing. The break
                                    // stops summing this voucher's rows, and isNull makes the
                                    // later checks ignore the partial sums.
                                    if (ds.Tables[0].Rows[ii]["EXPLAN"].ToString().Trim() == "")
                                    {
                                        iSkip++;
                                        strMsg = "摘要不能为空！";
                                        isNull++;
                                        break;
                                    }
                                }
                                // Amounts are parsed from their string form with the current
                                // culture. Sums are per voucher and across all currencies.
                                DAMT = DAMT + Decimal.Parse(ds.Tables[0].Rows[ii]["AMTDR"].ToString().Trim());
                                CAMT = CAMT + Decimal.Parse(ds.Tables[0].Rows[ii]["AMTCR"].ToString().Trim());
                            }
                        }
                        // A voucher with a blank summary was already counted in iSkip and gets no
                        // further check.
                        if (isNull > 0) { /* do-nothing */ }
                        else if (DAMT != 0 || CAMT != 0)
                        {
                            // Example: lines with debit 100 and credits 60 and 40 balance and
                            // pass. Debit 100 against credit 90 is skipped and sets the imbalance
                            // message.
                            if (DAMT != CAMT)
                            {
                                iSkip++;
                                strMsg2 = "借贷不平衡！";
                            }
                            else
                            {
                                // Passing ORDNO values build up with a leading comma, for example
                                // ",A,B". The comma is removed before use.
                                strFilter2 = strFilter2 + "," + split[iii].ToString().Trim();
                                iOK++;
                            }
                        }
                        else if (DAMT == CAMT)
                        {
                            strFilter2 = strFilter2 + "," + split[iii].ToString().Trim();
                            iOK++;
                        }
                    }
                }
            }
            //再操作
            strFilter = "";
            if (strFilter2 != "")
            {
                // Substring(1) drops the leading comma, so ",A,B" becomes "A','B" for the IN list.
                strFilter = strFilter2.Trim().Substring(1).Replace("'", "''").Replace(",", "','");

            }
            // When no voucher passed, no update and no ledger rebuild happen, and the result is
            // still Success true with the counts.
            if (strFilter != "")
            {
                Database database = DatabaseFactory.CreateDatabase();
                using (DbConnection dbConn = database.CreateConnection())
                {
                    dbConn.Open();
                    DbTransaction trans = dbConn.BeginTransaction();
                    try
                    {
                        // Auditing stores USERID in CHECKED and stamps CHECKEDTIME.
                        DbCommand dbCommand = database.GetSqlStringCommand("update Cw_Vouchers_Gl set ISCHECKED=1,CHECKED='" + USERID + "',CHECKEDTIME=getdate() where ORDNO in ('" + strFilter + "')");
                        if (iTYPE.Trim() == "0")
                        {
                            // Un-auditing clears CHECKED and still sets CHECKEDTIME to the current
                            // time.
                            dbCommand = database.GetSqlStringCommand("update Cw_Vouchers_Gl set ISCHECKED=0,CHECKED='',CHECKEDTIME=getdate() where ORDNO in ('" + strFilter + "')");
                        }
                        database.ExecuteNonQuery(dbCommand, trans);
                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        // A failed update rolls back the flag change for every passing voucher and
                        // returns before any ledger rebuild.
                        trans.Rollback();
                        dbResult.Success = false;
                        dbResult.Message = "操作出现错误，请重试!";
                        return dbResult;
                    }
                }
                //更新财务报表
                DataSet dsBQF = dal.GetAllSQL("SELECT DISTINCT SUBSTRING(convert(varchar,VOUDATE,23),1,7) as VOUDATE from [Cw_Vouchers_Gl] WITH(NOLOCK) where ORDNO in ('" + strFilter + "')");
                bool isBQFOK = true;
                if (dsBQF != null)
                {
                    foreach (DataRow rowBQF in dsBQF.Tables[0].Rows)
                    {
                        // SaveBQFSE gets the "yyyy-MM" text, and DateTime.Parse reads it as the
                        // first day of that month. Every month is processed even after one fails.
                        if (SaveBQFSE(rowBQF["VOUDATE"].ToString(), USERID, COMPANYID) == false) { isBQFOK = false; }
                    }
                }
                // Any failed month turns the whole result into a failure, although the other
                // months' rebuilds are already committed.
                if (isBQFOK == false)
                {
                    dbResult.Success = false;
                    dbResult.Message = "操作出现错误，请重试!";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "操作完成！成功：" + iOK + "条，跳过：" + iSkip + "条。";
            // The problem text is added only when a summary or balance message was set. It says
            // what kind of problem occurred, not which vouchers.
            if (strMsg.Trim() != "" || strMsg2 != "")
            {
                dbResult.Message = "操作完成！成功：" + iOK + "条，跳过：" + iSkip + "条。问题：" + strMsg + strMsg2;
            }
            return dbResult;
        }

        /// <summary>
        /// Rebuilds cw_genleg_accitems rows for the month of strVOUDATE and the current STARTGID.
        /// It aggregates audited voucher lines by account, department, salesperson, customer, item
        /// and currency, and zeroes the month's movement columns. It then upserts each aggregate
        /// and recomputes closing balances, with special handling for profit-and-loss accounts. It
        /// returns false only when the transactional part throws. After commit it rolls the totals
        /// up to parent accounts through SaveRow.
        /// </summary>
        public static bool SaveBQFSE(string strVOUDATE, string strUserID, string companyid)
        {
            bool trueOrFalse = true;
            T_ALL_DA dal = new T_ALL_DA();
            string STARTGID = BasicDataRefDAL.GetCwSTARTGID();
            // rq gives the year and month for the ledger's YEAR and MONTH columns. It also feeds
            // SaveRow's YEAR and MONTH on rolled-up rows.
            DateTime rq = DateTime.Parse(strVOUDATE.Trim());
            string strNEWYEAR = rq.Year.ToString().Trim();
            string strNEWMONTH = rq.Month.ToString().Trim();
            // Month 3 becomes "03", so MONTH matches the two-digit text in existing ledger rows.
            if (strNEWMONTH.Length == 1) { strNEWMONTH = "0" + strNEWMONTH; }
            //查询出会计科目的折合集合、汇总数进入会计科目明细帐
            string strSql = "select *,AMTYEARBLC=(case WHEN DC2='借' THEN ISNULL((AMTYEARDR-AMTYEARCR),0) ELSE ISNULL((AMTYEARCR-AMTYEARDR),0) END),AMTDR2=AMTDR,AMTCR2=AMTCR,AMTBLC=(case WHEN DC2='借' THEN ISNULL((AMTDR-AMTCR),0) ELSE ISNULL((AMTCR-AMTDR),0) END),AMTLASTDR=ISNULL((AMTYEARDR+AMTDR),0),AMTLASTCR=ISNULL((AMTYEARCR+AMTCR),0),AMTLASTBLC=(case WHEN DC2='借' THEN ISNULL(((AMTYEARDR-AMTYEARCR)+(AMTDR-AMTCR)),0) ELSE ISNULL(((AMTYEARCR-AMTYEARDR)+(AMTCR-AMTDR)),0) END),FCYYEARBLC=(case WHEN DC2='借' THEN ISNULL((FCYYEARDR-FCYYEARCR),0) ELSE ISNULL((FCYYEARCR-FCYYEARDR),0) END),FCYDR2=FCYDR,FCYCR2=FCYCR,FCYBLC=(case WHEN DC2='借' THEN ISNULL((FCYDR-FCYCR),0) ELSE ISNULL((FCYCR-FCYDR),0) END),FCYLASTDR=ISNULL((FCYYEARDR+FCYDR),0),FCYLASTCR=ISNULL((FCYYEARCR+FCYCR),0),FCYLASTBLC=(case WHEN DC2='借' THEN ISNULL(((FCYYEARDR-FCYYEARCR)+(FCYDR-FCYCR)),0) ELSE ISNULL(((FCYYEARCR-FCYYEARDR)+(FCYCR-FCYDR)),0) END),QTYYEARBLC=(case WHEN DC2='借' THEN ISNULL((QTYYEARDR-QTYYEARCR),0) ELSE ISNULL((QTYYEARCR-QTYYEARDR),0) END),QTYDR2=QTYDR,QTYCR2=QTYCR,QTYBLC=(case WHEN DC2='借' THEN ISNULL((QTYDR-QTYCR),0) ELSE ISNULL((QTYCR-QTYDR),0) END),QTYLASTDR=ISNULL((QTYYEARDR+QTYDR),0),QTYLASTCR=ISNULL((QTYYEARCR+QTYCR),0),QTYLASTBLC=(case WHEN DC2='借' THEN ISNULL(((QTYYEARDR-QTYYEARCR)+(QTYDR-QTYCR)),0) ELSE ISNULL(((QTYYEARCR-QTYYEARDR)+(QTYCR-QTYDR)),0) END) from (select ACCGID,PACCGID,ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,AMTYEARDR=ISNULL((select top 1 AMTYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),AMTYEARCR=ISNULL((select top 1 AMTYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(AMTDR_RMB) as AMTDR,sum(AMTCR_RMB) as AMTCR,FCYYEARDR=ISNULL((select top 1 FCYYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),FCYYEARCR=ISNULL((select top 1 FCYYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(FCYDR) as FCYDR,sum(FCYCR) as FCYCR,QTYYEARDR=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),QTYYEARCR=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(AMTDR) as QTYDR,sum(AMTCR) as QTYCR,DC2 from (select *,(case FCYNO WHEN 'RMB' THEN AMTDR ELSE 0 END) as AMTDR_RMB,(case FCYNO WHEN 'RMB' THEN AMTCR ELSE 0 END) as AMTCR_RMB,ACCGID=ISNULL((select top 1 GID from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),PACCGID=ISNULL((select top 1 PACCGID from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),DC2=ISNULL((select top 1 DC from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item WITH(NOLOCK) where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept WITH(NOLOCK) where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl WITH(NOLOCK) where 1=1 and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl WITH(NOLOCK) where ISCHECKED=1 and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7))) as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,DC2,ACCGID,PACCGID) as b order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME";
            // The aggregates are read before the transaction starts, through T_ALL_DA, so they
            // reflect the ledger as it was before this rebuild.
            var ds = dal.GetAllSQL(strSql);
            //开始更新
            SqlTransaction myTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                // Zeroes period and closing columns for every ledger row of this month and
                // STARTGID, leaving opening year columns alone. A dimension combination with no
                // audited lines left keeps only its opening amounts.
                strSql = "update cw_genleg_accitems SET AMTDR=0,AMTCR=0,AMTBLC=0,AMTLASTDR=0,AMTLASTCR=0,AMTLASTBLC=0,FCYDR=0,FCYCR=0,FCYBLC=0,FCYLASTDR=0,FCYLASTCR=0,FCYLASTBLC=0,QTYDR=0,QTYCR=0,QTYBLC=0,QTYLASTDR=0,QTYLASTCR=0,QTYLASTBLC=0,CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where STARTGID='" + STARTGID + "' and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7)";
                SqlHelper.ExecuteNonQuery(myTransaction, CommandType.Text, strSql);
                int inum = 0;
                if (ds != null)
                {
                    // No audited lines in the month: the unaudited vouchers are queried instead.
                    // Their period columns are forced to 0, so closing equals opening.
                    if (ds.Tables[0].Rows.Count <= 0)
                    {
                        strSql = "select *,AMTYEARBLC=ISNULL((AMTYEARDR-AMTYEARCR),0),AMTDR2=0,AMTCR2=0,AMTBLC=0,AMTLASTDR=ISNULL(AMTYEARDR,0),AMTLASTCR=ISNULL(AMTYEARCR,0),AMTLASTBLC=ISNULL((AMTYEARDR-AMTYEARCR),0),FCYYEARBLC=ISNULL((FCYYEARDR-FCYYEARCR),0),FCYDR2=0,FCYCR2=0,FCYBLC=0,FCYLASTDR=ISNULL(FCYYEARDR,0),FCYLASTCR=ISNULL(FCYYEARCR,0),FCYLASTBLC=ISNULL((FCYYEARDR-FCYYEARCR),0),QTYYEARBLC=ISNULL((QTYYEARDR-QTYYEARCR),0),QTYDR2=0,QTYCR2=0,QTYBLC=0,QTYLASTDR=ISNULL(QTYYEARDR,0),QTYLASTCR=ISNULL(QTYYEARCR,0),QTYLASTBLC=ISNULL((QTYYEARDR-QTYYEARCR),0) from (select ACCGID,PACCGID,ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,AMTYEARDR=ISNULL((select top 1 AMTYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),AMTYEARCR=ISNULL((select top 1 AMTYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(AMTDR_RMB) as AMTDR,sum(AMTCR_RMB) as AMTCR,FCYYEARDR=ISNULL((select top 1 FCYYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),FCYYEARCR=ISNULL((select top 1 FCYYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(FCYDR) as FCYDR,sum(FCYCR) as FCYCR,QTYYEARDR=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),QTYYEARCR=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(AMTDR) as QTYDR,sum(AMTCR) as QTYCR,DC2 from (select *,(case FCYNO WHEN 'RMB' THEN AMTDR ELSE 0 END) as AMTDR_RMB,(case FCYNO WHEN 'RMB' THEN AMTCR ELSE 0 END) as AMTCR_RMB,ACCGID=ISNULL((select top 1 GID from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),PACCGID=ISNULL((select top 1 PACCGID from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),DC2=ISNULL((select top 1 DC from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item WITH(NOLOCK) where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept WITH(NOLOCK) where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl WITH(NOLOCK) where 1=1 and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl WITH(NOLOCK) where ISCHECKED=0 and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7))) as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,DC2,ACCGID,PACCGID) as b order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME";
                        ds = dal.GetAllSQL(strSql);
                        // inum marks the fallback data. With inum non-zero, rows that have no
                        // ledger entry yet get no INSERT.
                        inum++;
                    }
                }
                else
                {
                    // Same fallback query, used when the first read returned no DataSet at all.
                    strSql = "select *,AMTYEARBLC=ISNULL((AMTYEARDR-AMTYEARCR),0),AMTDR2=0,AMTCR2=0,AMTBLC=0,AMTLASTDR=ISNULL(AMTYEARDR,0),AMTLASTCR=ISNULL(AMTYEARCR,0),AMTLASTBLC=ISNULL((AMTYEARDR-AMTYEARCR),0),FCYYEARBLC=ISNULL((FCYYEARDR-FCYYEARCR),0),FCYDR2=0,FCYCR2=0,FCYBLC=0,FCYLASTDR=ISNULL(FCYYEARDR,0),FCYLASTCR=ISNULL(FCYYEARCR,0),FCYLASTBLC=ISNULL((FCYYEARDR-FCYYEARCR),0),QTYYEARBLC=ISNULL((QTYYEARDR-QTYYEARCR),0),QTYDR2=0,QTYCR2=0,QTYBLC=0,QTYLASTDR=ISNULL(QTYYEARDR,0),QTYLASTCR=ISNULL(QTYYEARCR,0),QTYLASTBLC=ISNULL((QTYYEARDR-QTYYEARCR),0) from (select ACCGID,PACCGID,ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,AMTYEARDR=ISNULL((select top 1 AMTYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),AMTYEARCR=ISNULL((select top 1 AMTYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(AMTDR_RMB) as AMTDR,sum(AMTCR_RMB) as AMTCR,FCYYEARDR=ISNULL((select top 1 FCYYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),FCYYEARCR=ISNULL((select top 1 FCYYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(FCYDR) as FCYDR,sum(FCYCR) as FCYCR,QTYYEARDR=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),QTYYEARCR=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems WITH(NOLOCK) where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl WITH(NOLOCK) where GID=a.ACCGID)),0),sum(AMTDR) as QTYDR,sum(AMTCR) as QTYCR,DC2 from (select *,(case FCYNO WHEN 'RMB' THEN AMTDR ELSE 0 END) as AMTDR_RMB,(case FCYNO WHEN 'RMB' THEN AMTCR ELSE 0 END) as AMTCR_RMB,ACCGID=ISNULL((select top 1 GID from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),PACCGID=ISNULL((select top 1 PACCGID from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),DC2=ISNULL((select top 1 DC from cw_accitems_gl WITH(NOLOCK) where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,4)),''),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item WITH(NOLOCK) where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept WITH(NOLOCK) where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl WITH(NOLOCK) where 1=1 and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl WITH(NOLOCK) where ISCHECKED=0 and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7))) as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,DC2,ACCGID,PACCGID) as b order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME";
                    ds = dal.GetAllSQL(strSql);
                    inum++;
                }
                foreach (DataTable myTable in ds.Tables)
                {
                    foreach (DataRow myRow in myTable.Rows)
                    {
                        // A ledger row is identified by year, month, account GID, the four
                        // dimension names and currency. Rows with ISDELETE NULL count as not
                        // deleted.
                        strSql = "select count(*) as inum from cw_genleg_accitems WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is null) and YEAR='" + strNEWYEAR + "' and MONTH='" + strNEWMONTH + "' and LINKGID='" + myRow["ACCGID"].ToString().Trim() + "' and DEPTACC='" + myRow["DEPTNAME"].ToString().Trim() + "' and EMPLACC='" + myRow["SALE"].ToString().Trim() + "' and CORPACC='" + myRow["CUSTOMERNAME"].ToString().Trim() + "' and ITEMACC='" + myRow["ITEMNAME"].ToString().Trim() + "' and CURRENCY='" + myRow["FCYNO"].ToString().Trim() + "'";
                        int intinum = Int32.Parse(dal.GetStrSQL("inum", strSql));
                        if (intinum > 0)
                        {
                            //更新
                            strSql = "UPDATE [cw_genleg_accitems] SET  AMTYEARDR='" + myRow["AMTYEARDR"].ToString().Trim() + "',AMTYEARCR='" + myRow["AMTYEARCR"].ToString().Trim() + "',AMTYEARBLC='" + myRow["AMTYEARBLC"].ToString().Trim() + "',AMTDR='" + myRow["AMTDR2"].ToString().Trim() + "',AMTCR='" + myRow["AMTCR2"].ToString().Trim() + "',AMTBLC='" + myRow["AMTBLC"].ToString().Trim() + "',AMTLASTDR='" + myRow["AMTLASTDR"].ToString().Trim() + "',AMTLASTCR='" + myRow["AMTLASTCR"].ToString().Trim() + "',AMTLASTBLC='" + myRow["AMTLASTBLC"].ToString().Trim() + "',FCYYEARDR='" + myRow["FCYYEARDR"].ToString().Trim() + "',FCYYEARCR='" + myRow["FCYYEARCR"].ToString().Trim() + "',FCYYEARBLC='" + myRow["FCYYEARBLC"].ToString().Trim() + "',FCYDR='" + myRow["FCYDR2"].ToString().Trim() + "',FCYCR='" + myRow["FCYCR2"].ToString().Trim() + "',FCYBLC='" + myRow["FCYBLC"].ToString().Trim() + "',FCYLASTDR='" + myRow["FCYLASTDR"].ToString().Trim() + "',FCYLASTCR='" + myRow["FCYLASTCR"].ToString().Trim() + "',FCYLASTBLC='" + myRow["FCYLASTBLC"].ToString().Trim() + "',QTYYEARDR='" + myRow["QTYYEARDR"].ToString().Trim() + "',QTYYEARCR='" + myRow["QTYYEARCR"].ToString().Trim() + "',QTYYEARBLC='" + myRow["QTYYEARBLC"].ToString().Trim() + "',QTYDR='" + myRow["QTYDR2"].ToString().Trim() + "',QTYCR='" + myRow["QTYCR2"].ToString().Trim() + "',QTYBLC='" + myRow["QTYBLC"].ToString().Trim() + "',QTYLASTDR='" + myRow["QTYLASTDR"].ToString().Trim() + "',QTYLASTCR='" + myRow["QTYLASTCR"].ToString().Trim() + "',QTYLASTBLC='" + myRow["QTYLASTBLC"].ToString().Trim() + "',MODIFIEDUSER='" + strUserID.Trim() + "',MODIFIEDTIME=getdate() where (ISDELETE=0 or ISDELETE is null) and YEAR='" + strNEWYEAR + "' and MONTH='" + strNEWMONTH + "' and LINKGID='" + myRow["ACCGID"].ToString().Trim() + "' and DEPTACC='" + myRow["DEPTNAME"].ToString().Trim() + "' and EMPLACC='" + myRow["SALE"].ToString().Trim() + "' and CORPACC='" + myRow["CUSTOMERNAME"].ToString().Trim() + "' and ITEMACC='" + myRow["ITEMNAME"].ToString().Trim() + "' and CURRENCY='" + myRow["FCYNO"].ToString().Trim() + "'";
                        }
                        else
                        {
                            if (inum == 0)
                            {
                                //新增
                                strSql = "INSERT into [cw_genleg_accitems] (GID,YEAR,MONTH,LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC,FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC,QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC,CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE,PFADR,PFACR,STARTGID,ACCDATE) VALUES(newid(),'" + strNEWYEAR + "','" + strNEWMONTH + "','" + myRow["ACCGID"].ToString().Trim() + "','" + myRow["DEPTNAME"].ToString().Trim() + "','" + myRow["SALE"].ToString().Trim() + "','" + myRow["CUSTOMERNAME"].ToString().Trim() + "','" + myRow["ITEMNAME"].ToString().Trim() + "','" + myRow["FCYNO"].ToString().Trim() + "','" + myRow["AMTYEARDR"].ToString().Trim() + "','" + myRow["AMTYEARCR"].ToString().Trim() + "','" + myRow["AMTYEARBLC"].ToString().Trim() + "','" + myRow["AMTDR2"].ToString().Trim() + "','" + myRow["AMTCR2"].ToString().Trim() + "','" + myRow["AMTBLC"].ToString().Trim() + "','" + myRow["AMTLASTDR"].ToString().Trim() + "','" + myRow["AMTLASTCR"].ToString().Trim() + "','" + myRow["AMTLASTBLC"].ToString().Trim() + "','" + myRow["FCYYEARDR"].ToString().Trim() + "','" + myRow["FCYYEARCR"].ToString().Trim() + "','" + myRow["FCYYEARBLC"].ToString().Trim() + "','" + myRow["FCYDR2"].ToString().Trim() + "','" + myRow["FCYCR2"].ToString().Trim() + "','" + myRow["FCYBLC"].ToString().Trim() + "','" + myRow["FCYLASTDR"].ToString().Trim() + "','" + myRow["FCYLASTCR"].ToString().Trim() + "','" + myRow["FCYLASTBLC"].ToString().Trim() + "','" + myRow["QTYYEARDR"].ToString().Trim() + "','" + myRow["QTYYEARCR"].ToString().Trim() + "','" + myRow["QTYYEARBLC"].ToString().Trim() + "','" + myRow["QTYDR2"].ToString().Trim() + "','" + myRow["QTYCR2"].ToString().Trim() + "','" + myRow["QTYBLC"].ToString().Trim() + "','" + myRow["QTYLASTDR"].ToString().Trim() + "','" + myRow["QTYLASTCR"].ToString().Trim() + "','" + myRow["QTYLASTBLC"].ToString().Trim() + "','" + companyid + "',0,'" + strUserID.Trim() + "',getdate(),'" + strUserID.Trim() + "',getdate(),'" + strUserID.Trim() + "',getdate(),1,0,0,(select top 1 GID from cw_design_startusing WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is null) ORDER BY STARTMONTH desc),SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7))";
                            }
                        }
                        SqlHelper.ExecuteNonQuery(myTransaction, CommandType.Text, strSql);
                    }
                }
                // For rows of this month whose QTYLASTBLC is 0, closing values are reset to
                // opening plus period movement for amount, foreign amount and quantity.
                strSql = "update cw_genleg_accitems SET AMTLASTDR=AMTYEARDR+AMTDR,AMTLASTCR=AMTYEARCR+AMTCR,AMTLASTBLC=AMTYEARBLC+AMTBLC,FCYLASTDR=FCYYEARDR+FCYDR,FCYLASTCR=FCYYEARCR+FCYCR,FCYLASTBLC=FCYYEARBLC+FCYBLC,QTYLASTDR=QTYYEARDR+QTYDR,QTYLASTCR=QTYYEARCR+QTYCR,QTYLASTBLC=QTYYEARBLC+QTYBLC,CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where STARTGID='" + STARTGID + "' and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and QTYLASTBLC=0";
                SqlHelper.ExecuteNonQuery(myTransaction, CommandType.Text, strSql);
                //!!!特殊处理，将损益类会计科目余额更新
                strSql = "update cw_genleg_accitems SET AMTLASTDR=(SELECT isnull(sum(AMTDR),0) from cw_genleg_accitems as a where STARTGID='" + STARTGID + "' and ACCDATE<=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and ISDELETE=0 and ISENABLE=1 and LINKGID=cw_genleg_accitems.LINKGID and DEPTACC=cw_genleg_accitems.DEPTACC and EMPLACC=cw_genleg_accitems.EMPLACC and CORPACC=cw_genleg_accitems.CORPACC and ITEMACC=cw_genleg_accitems.ITEMACC),AMTLASTCR=(SELECT isnull(sum(AMTCR),0) from cw_genleg_accitems as a where STARTGID='" + STARTGID + "' and ACCDATE<=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and ISDELETE=0 and ISENABLE=1 and LINKGID=cw_genleg_accitems.LINKGID and DEPTACC=cw_genleg_accitems.DEPTACC and EMPLACC=cw_genleg_accitems.EMPLACC and CORPACC=cw_genleg_accitems.CORPACC and ITEMACC=cw_genleg_accitems.ITEMACC),FCYLASTDR=(SELECT isnull(sum(FCYDR),0) from cw_genleg_accitems as a where STARTGID='" + STARTGID + "' and ACCDATE<=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and ISDELETE=0 and ISENABLE=1 and LINKGID=cw_genleg_accitems.LINKGID and DEPTACC=cw_genleg_accitems.DEPTACC and EMPLACC=cw_genleg_accitems.EMPLACC and CORPACC=cw_genleg_accitems.CORPACC and ITEMACC=cw_genleg_accitems.ITEMACC),FCYLASTCR=(SELECT isnull(sum(FCYCR),0) from cw_genleg_accitems as a where STARTGID='" + STARTGID + "' and ACCDATE<=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and ISDELETE=0 and ISENABLE=1 and LINKGID=cw_genleg_accitems.LINKGID and DEPTACC=cw_genleg_accitems.DEPTACC and EMPLACC=cw_genleg_accitems.EMPLACC and CORPACC=cw_genleg_accitems.CORPACC and ITEMACC=cw_genleg_accitems.ITEMACC),QTYLASTDR=(SELECT isnull(sum(QTYDR),0) from cw_genleg_accitems as a where STARTGID='" + STARTGID + "' and ACCDATE<=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and ISDELETE=0 and ISENABLE=1 and LINKGID=cw_genleg_accitems.LINKGID and DEPTACC=cw_genleg_accitems.DEPTACC and EMPLACC=cw_genleg_accitems.EMPLACC and CORPACC=cw_genleg_accitems.CORPACC and ITEMACC=cw_genleg_accitems.ITEMACC),QTYLASTCR=(SELECT isnull(sum(QTYCR),0) from cw_genleg_accitems as a where STARTGID='" + STARTGID + "' and ACCDATE<=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and ISDELETE=0 and ISENABLE=1 and LINKGID=cw_genleg_accitems.LINKGID and DEPTACC=cw_genleg_accitems.DEPTACC and EMPLACC=cw_genleg_accitems.EMPLACC and CORPACC=cw_genleg_accitems.CORPACC and ITEMACC=cw_genleg_accitems.ITEMACC),CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where STARTGID='" + STARTGID + "' and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID in (select GID from [cw_accitems_gl] where [YEAR]='" + strNEWYEAR + "' and ACCATTRIBUTE='损益')";
                SqlHelper.ExecuteNonQuery(myTransaction, CommandType.Text, strSql);
                // The profit-and-loss closing balance is this month's movement alone, signed by
                // the account's DC. Example: debit-side account with period debit 80 and credit 30
                // gives 50.
                strSql = "update cw_genleg_accitems SET AMTLASTBLC=(case when (select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID)='借' then isnull((AMTDR-AMTCR),0) else isnull((AMTCR-AMTDR),0) end),FCYLASTBLC=(case when (select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID)='借' then isnull((FCYDR-FCYCR),0) else isnull((FCYCR-FCYDR),0) end),QTYLASTBLC=(case when (select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID)='借' then isnull((QTYDR-QTYCR),0) else isnull((QTYCR-QTYDR),0) end),CORPID='" + companyid + "',MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=GETDATE() where STARTGID='" + STARTGID + "' and ACCDATE=SUBSTRING(convert(varchar,'" + strVOUDATE + "',23),1,7) and LINKGID in (select GID from [cw_accitems_gl] where [YEAR]='" + strNEWYEAR + "' and ACCATTRIBUTE='损益')";
                SqlHelper.ExecuteNonQuery(myTransaction, CommandType.Text, strSql);

                myTransaction.Commit();
            }
            catch (Exception)
            {
                // On any failure every ledger write of this call is undone, and SaveRow is not
                // run.
                myTransaction.Rollback();
                return false;
            }
            finally
            {
                // Runs on success and failure alike, releasing SqlHelper's connection and the
                // transaction object.
                SqlHelper.CloseConnection(); myTransaction.Dispose();
            }
            // Roll-up uses whichever aggregate set was used for the upserts, audited or fallback.
            // Each SaveRow writes outside the committed transaction.
            foreach (DataTable myTable in ds.Tables)
            {
                foreach (DataRow myRow in myTable.Rows)
                {
                    //更新科目余额，先建立该科目的父级科目的会计科目数据
                    SaveRow(strVOUDATE, rq, myRow, strUserID, companyid);
                }
            }
            // Always true here. Failures caught above return false earlier, and exceptions from
            // SaveRow propagate to the caller.
            return trueOrFalse;
        }

        /// <summary>
        /// Walks up from the parent of myRow's account. For each ancestor it sums the month's
        /// ledger rows of that ancestor's direct child accounts per currency and writes the sum to
        /// the ancestor's own row with empty dimensions, updating or adding through ModelObjectDB.
        /// The walk stops at a top-level marker or at a parent missing from the year's account
        /// list. Finally, ledger rows with no STARTGID get the latest one.
        /// </summary>
        public static void SaveRow(string strACCDATE, DateTime rq, DataRow myRow, string strUSERID, string strCOMPANYID)
        {
            T_ALL_DA dal = new T_ALL_DA();
            string PACCGID = myRow["PACCGID"].ToString().Trim();
            string CURRENCY = myRow["FCYNO"].ToString().Trim();
            // These PACCGID values mean the account has no parent account to roll into, so nothing
            // is summed for them.
            if (PACCGID != "0" && PACCGID != "ZC" && PACCGID != "FZ" && PACCGID != "GT" && PACCGID != "QY" && PACCGID != "CB" && PACCGID != "SY")
            {
                // Loads all accounts of the year, the first four characters of strACCDATE. The
                // listed marker values in PACCGID are normalized to '0' so the climb can stop on
                // one value.
                string StrSql = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),ACCATTRIBUTE,ISENABLE,ACCTYPE,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR from [cw_accitems_gl] WITH(NOLOCK) where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) order by [YEAR],ACCID";
                var ds = dal.GetAllSQL(StrSql);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Each pass handles one ancestor, from the lowest upward. A parent's sum
                        // is computed after its child's aggregate row was written in the pass
                        // before. Example: leaf under 1001 under a top-level category: pass one
                        // writes 1001's totals, then PACCGID becomes "" and the loop ends.
                        while (PACCGID.Trim() != "")
                        {
                            bool isFound = false;
                            for (int ii = 0; ii < ds.Tables[0].Rows.Count; ii++)
                            {
                                if (ds.Tables[0].Rows[ii]["GID"].ToString().Trim() == PACCGID)
                                {
                                    isFound = true;
                                    //3、会计科目帐
                                    StrSql = "SELECT CURRENCY,sum(AMTYEARDR) as AMTYEARDR,sum(AMTYEARCR) as AMTYEARCR,sum(AMTYEARBLC) as AMTYEARBLC,sum(AMTDR) as AMTDR,sum(AMTCR) as AMTCR,sum(AMTBLC) as AMTBLC,sum(AMTLASTDR) as AMTLASTDR,sum(AMTLASTCR) as AMTLASTCR,sum(AMTLASTBLC) as AMTLASTBLC,sum(FCYYEARDR) as FCYYEARDR,sum(FCYYEARCR) as FCYYEARCR,sum(FCYYEARBLC) as FCYYEARBLC,sum(FCYDR) as FCYDR,sum(FCYCR) as FCYCR,sum(FCYBLC) as FCYBLC,sum(FCYLASTDR) as FCYLASTDR,sum(FCYLASTCR) as FCYLASTCR,sum(FCYLASTBLC) as FCYLASTBLC,sum(QTYYEARDR) as QTYYEARDR,sum(QTYYEARCR) as QTYYEARCR,sum(QTYYEARBLC) as QTYYEARBLC,sum(QTYDR) as QTYDR,sum(QTYCR) as QTYCR,sum(QTYBLC) as QTYBLC,sum(QTYLASTDR) as QTYLASTDR,sum(QTYLASTCR) as QTYLASTCR,sum(QTYLASTBLC) as QTYLASTBLC,sum(PFADR) as PFADR,sum(PFACR) as PFACR from [cw_genleg_accitems] WITH(NOLOCK) where ACCDATE=SUBSTRING(convert(varchar,'" + strACCDATE + "',23),1,7) and LINKGID in(select gid from cw_accitems_gl WITH(NOLOCK) where PACCGID='" + PACCGID.Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)) group by CURRENCY";
                                    var rs = dal.GetAllSQL(StrSql);
                                    if (rs != null)
                                    {
                                        if (rs.Tables[0].Rows.Count > 0)
                                        {
                                            foreach (DataTable myTable in rs.Tables)
                                            {
                                                foreach (DataRow myRow2 in myTable.Rows)
                                                {
                                                    // Finds the ancestor's existing aggregate row for
                                                    // this month and currency, the one with all four
                                                    // dimensions empty. A blank GID means it must be
                                                    // created.
                                                    string StrLinkGid = dal.GetStrSQL("gid", "select top 1 isnull(gid,'') as gid from cw_genleg_accitems WITH(NOLOCK) where ACCDATE=SUBSTRING(convert(varchar,'" + strACCDATE + "',23),1,7) and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) and LINKGID='" + PACCGID.Trim() + "' and DEPTACC='' and EMPLACC='' and CORPACC='' and ITEMACC='' and CURRENCY='" + myRow2["CURRENCY"].ToString().Trim() + "'");
                                                    var data = new MsCwGenlegAccitems();
                                                    // Both branches fill the same values. The edit
                                                    // branch keeps the found GID, while the add branch
                                                    // makes a new Guid and sets ISENABLE true.
                                                    if (StrLinkGid.Trim() != "")
                                                    {
                                                        data.YEAR = rq.Year.ToString();
                                                        data.MONTH = rq.Month.ToString();
                                                        // Month is zero-padded so ACCDATE reads like
                                                        // "yyyy-MM", matching the text used in ledger
                                                        // queries.
                                                        if (rq.Month.ToString().Length == 1) { data.MONTH = "0" + rq.Month.ToString(); }
                                                        data.ACCDATE = data.YEAR.ToString() + "-" + data.MONTH.ToString();
                                                        data.LINKGID = PACCGID.Trim();
                                                        data.DEPTACC = "";
                                                        data.EMPLACC = "";
                                                        data.CORPACC = "";
                                                        data.ITEMACC = "";
                                                        data.CURRENCY = myRow2["CURRENCY"].ToString().Trim();
                                                        // Sums are parsed from their string form. A NULL sum
                                                        // reads as an empty string and would throw
                                                        // FormatException.
                                                        data.AMTYEARDR = decimal.Parse(myRow2["AMTYEARDR"].ToString().Trim());
                                                        data.AMTYEARCR = decimal.Parse(myRow2["AMTYEARCR"].ToString().Trim());
                                                        data.AMTYEARBLC = decimal.Parse(myRow2["AMTYEARBLC"].ToString().Trim());
                                                        data.AMTDR = decimal.Parse(myRow2["AMTDR"].ToString().Trim());
                                                        data.AMTCR = decimal.Parse(myRow2["AMTCR"].ToString().Trim());
                                                        data.AMTBLC = decimal.Parse(myRow2["AMTBLC"].ToString().Trim());
                                                        data.AMTLASTDR = decimal.Parse(myRow2["AMTLASTDR"].ToString().Trim());
                                                        data.AMTLASTCR = decimal.Parse(myRow2["AMTLASTCR"].ToString().Trim());
                                                        data.AMTLASTBLC = decimal.Parse(myRow2["AMTLASTBLC"].ToString().Trim());
                                                        data.FCYYEARDR = decimal.Parse(myRow2["FCYYEARDR"].ToString().Trim());
                                                        data.FCYYEARCR = decimal.Parse(myRow2["FCYYEARCR"].ToString().Trim());
                                                        data.FCYYEARBLC = decimal.Parse(myRow2["FCYYEARBLC"].ToString().Trim());
                                                        data.FCYDR = decimal.Parse(myRow2["FCYDR"].ToString().Trim());
                                                        data.FCYCR = decimal.Parse(myRow2["FCYCR"].ToString().Trim());
                                                        data.FCYBLC = decimal.Parse(myRow2["FCYBLC"].ToString().Trim());
                                                        data.FCYLASTDR = decimal.Parse(myRow2["FCYLASTDR"].ToString().Trim());
                                                        data.FCYLASTCR = decimal.Parse(myRow2["FCYLASTCR"].ToString().Trim());
                                                        data.FCYLASTBLC = decimal.Parse(myRow2["FCYLASTBLC"].ToString().Trim());
                                                        data.QTYYEARDR = decimal.Parse(myRow2["QTYYEARDR"].ToString().Trim());
                                                        data.QTYYEARCR = decimal.Parse(myRow2["QTYYEARCR"].ToString().Trim());
                                                        data.QTYYEARBLC = decimal.Parse(myRow2["QTYYEARBLC"].ToString().Trim());
                                                        data.QTYDR = decimal.Parse(myRow2["QTYDR"].ToString().Trim());
                                                        data.QTYCR = decimal.Parse(myRow2["QTYCR"].ToString().Trim());
                                                        data.QTYBLC = decimal.Parse(myRow2["QTYBLC"].ToString().Trim());
                                                        data.QTYLASTDR = decimal.Parse(myRow2["QTYLASTDR"].ToString().Trim());
                                                        data.QTYLASTCR = decimal.Parse(myRow2["QTYLASTCR"].ToString().Trim());
                                                        data.QTYLASTBLC = decimal.Parse(myRow2["QTYLASTBLC"].ToString().Trim());
                                                        data.PFADR = decimal.Parse(myRow2["PFADR"].ToString().Trim());
                                                        data.PFACR = decimal.Parse(myRow2["PFACR"].ToString().Trim());
                                                        data.CORPID = strCOMPANYID;
                                                        data.ISDELETE = false;
                                                        data.DELETEUSER = "";
                                                        data.DELETETIME = System.DateTime.Now;
                                                        data.CREATEUSER = strUSERID;
                                                        data.CREATETIME = System.DateTime.Now;
                                                        data.MODIFIEDUSER = strUSERID;
                                                        data.MODIFIEDTIME = System.DateTime.Now;
                                                        data.GID = StrLinkGid.Trim();
                                                        data.DbOperationType = DbOperationType.Edit;
                                                        data.ModelUIStatus = "E";
                                                    }
                                                    else
                                                    {
                                                        data.YEAR = rq.Year.ToString();
                                                        data.MONTH = rq.Month.ToString();
                                                        if (rq.Month.ToString().Length == 1) { data.MONTH = "0" + rq.Month.ToString(); }
                                                        data.ACCDATE = data.YEAR.ToString() + "-" + data.MONTH.ToString();
                                                        data.LINKGID = PACCGID.Trim();
                                                        data.DEPTACC = "";
                                                        data.EMPLACC = "";
                                                        data.CORPACC = "";
                                                        data.ITEMACC = "";
                                                        data.CURRENCY = myRow2["CURRENCY"].ToString().Trim();
                                                        data.AMTYEARDR = decimal.Parse(myRow2["AMTYEARDR"].ToString().Trim());
                                                        data.AMTYEARCR = decimal.Parse(myRow2["AMTYEARCR"].ToString().Trim());
                                                        data.AMTYEARBLC = decimal.Parse(myRow2["AMTYEARBLC"].ToString().Trim());
                                                        data.AMTDR = decimal.Parse(myRow2["AMTDR"].ToString().Trim());
                                                        data.AMTCR = decimal.Parse(myRow2["AMTCR"].ToString().Trim());
                                                        data.AMTBLC = decimal.Parse(myRow2["AMTBLC"].ToString().Trim());
                                                        data.AMTLASTDR = decimal.Parse(myRow2["AMTLASTDR"].ToString().Trim());
                                                        data.AMTLASTCR = decimal.Parse(myRow2["AMTLASTCR"].ToString().Trim());
                                                        data.AMTLASTBLC = decimal.Parse(myRow2["AMTLASTBLC"].ToString().Trim());
                                                        data.FCYYEARDR = decimal.Parse(myRow2["FCYYEARDR"].ToString().Trim());
                                                        data.FCYYEARCR = decimal.Parse(myRow2["FCYYEARCR"].ToString().Trim());
                                                        data.FCYYEARBLC = decimal.Parse(myRow2["FCYYEARBLC"].ToString().Trim());
                                                        data.FCYDR = decimal.Parse(myRow2["FCYDR"].ToString().Trim());
                                                        data.FCYCR = decimal.Parse(myRow2["FCYCR"].ToString().Trim());
                                                        data.FCYBLC = decimal.Parse(myRow2["FCYBLC"].ToString().Trim());
                                                        data.FCYLASTDR = decimal.Parse(myRow2["FCYLASTDR"].ToString().Trim());
                                                        data.FCYLASTCR = decimal.Parse(myRow2["FCYLASTCR"].ToString().Trim());
                                                        data.FCYLASTBLC = decimal.Parse(myRow2["FCYLASTBLC"].ToString().Trim());
                                                        data.QTYYEARDR = decimal.Parse(myRow2["QTYYEARDR"].ToString().Trim());
                                                        data.QTYYEARCR = decimal.Parse(myRow2["QTYYEARCR"].ToString().Trim());
                                                        data.QTYYEARBLC = decimal.Parse(myRow2["QTYYEARBLC"].ToString().Trim());
                                                        data.QTYDR = decimal.Parse(myRow2["QTYDR"].ToString().Trim());
                                                        data.QTYCR = decimal.Parse(myRow2["QTYCR"].ToString().Trim());
                                                        data.QTYBLC = decimal.Parse(myRow2["QTYBLC"].ToString().Trim());
                                                        data.QTYLASTDR = decimal.Parse(myRow2["QTYLASTDR"].ToString().Trim());
                                                        data.QTYLASTCR = decimal.Parse(myRow2["QTYLASTCR"].ToString().Trim());
                                                        data.QTYLASTBLC = decimal.Parse(myRow2["QTYLASTBLC"].ToString().Trim());
                                                        data.PFADR = decimal.Parse(myRow2["PFADR"].ToString().Trim());
                                                        data.PFACR = decimal.Parse(myRow2["PFACR"].ToString().Trim());
                                                        data.CORPID = strCOMPANYID;
                                                        data.ISDELETE = false;
                                                        data.DELETEUSER = "";
                                                        data.DELETETIME = System.DateTime.Now;
                                                        data.CREATEUSER = strUSERID;
                                                        data.CREATETIME = System.DateTime.Now;
                                                        data.MODIFIEDUSER = strUSERID;
                                                        data.MODIFIEDTIME = System.DateTime.Now;
                                                        data.ISENABLE = true;
                                                        data.GID = System.Guid.NewGuid().ToString().Trim();
                                                        data.DbOperationType = DbOperationType.Add;
                                                        data.ModelUIStatus = "E";
                                                    }
                                                    // Each aggregate is saved on its own call, outside
                                                    // SaveBQFSE's transaction, so earlier saves stay
                                                    // even if a later one fails.
                                                    ModelObjectDB modelObjectDB = new ModelObjectDB();
                                                    DBResult dbResult = modelObjectDB.Save(data, "");
                                                }
                                            }
                                        }
                                    }

                                    // The next ancestor is the current one's parent. A normalized
                                    // '0' or a marker value ends the climb.
                                    if (ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "0" || ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "ZC" || ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "FZ" || ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "GT" || ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "QY" || ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "CB" || ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim() == "SY")
                                    {
                                        PACCGID = "";
                                    }
                                    else
                                    {
                                        PACCGID = ds.Tables[0].Rows[ii]["PACCGID"].ToString().Trim();
                                    }
                                    // GIDs are unique in the loaded list, so the scan stops at the
                                    // first match.
                                    break;
                                }
                            }
                            // A parent missing from this year's accounts ends the walk instead of
                            // looping forever on the same GID.
                            if (!isFound) { PACCGID = ""; }
                        }
                    }
                }
            }

            // Runs on every call, even when no roll-up happened. Ledger rows with blank or NULL
            // STARTGID get the latest start-using GID by STARTMONTH. The rows built above set no
            // STARTGID.
            string strSQL = "update cw_genleg_accitems set STARTGID=isnull((select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) ORDER BY STARTMONTH desc),''),CORPID='" + strCOMPANYID + "',MODIFIEDUSER='" + strUSERID + "',MODIFIEDTIME=GETDATE() where STARTGID='' or STARTGID is null";
            dal.GetExecuteSqlCommand(strSQL);
        }

        /// <summary>
        /// Finds the voucher before (iTYPE 1) or after (iTYPE 2) ORDNO in the list order: voucher
        /// number descending, then date descending. On success Message holds the neighbour's ORDNO.
        /// When ORDNO is not in the list, its position is taken as the first row.
        /// </summary>
        public static DBResult setPrevious(int iTYPE, string ORDNO, string strCondition)
        {
            DBResult dbResult = new DBResult();
            int ii = 0;
            T_ALL_DA dal = new T_ALL_DA();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ORDNO,convert(int,VOUNO) as VOUNO,VOUDATE from Cw_Vouchers_Gl WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Every occurrence of the text ACCDATE in the condition is replaced, so a period
                // filter like ACCDATE='yyyy-MM' is tested against the first seven characters of
                // VOUDATE in style 120.
                strSql.Append(" and " + strCondition.Replace("ACCDATE", "SUBSTRING(convert(char(10),VOUDATE,120),1,7)"));
            }
            // Grouping removes duplicate rows, and the order must match the list screens so
            // "previous" and "next" agree with what the user sees.
            strSql.Append(" group by ORDNO,VOUNO,VOUDATE order by convert(int,VOUNO) desc,VOUDATE desc");
            var ds = dal.GetAllSQL(strSql.ToString());
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    int intCount = ds.Tables[0].Rows.Count;
                    for (int i = 0; i < intCount; i++)
                    {
                        if (ds.Tables[0].Rows[i]["ORDNO"].ToString().Trim() == ORDNO.Trim())
                        {
                            ii = i;
                            break;
                        }
                    }
                    if (iTYPE == 1)
                    {
                        // Position 0 is the first row, the highest voucher number, so there is no
                        // previous voucher.
                        if (ii == 0)
                        {
                            dbResult.Success = false;
                            dbResult.Message = "囧，已经没有上一张了！";
                            return dbResult;
                        }
                        dbResult.Success = true;
                        // With the list descending, the previous entry has the next higher voucher
                        // number.
                        dbResult.Message = ds.Tables[0].Rows[ii - 1]["ORDNO"].ToString().Trim();
                        return dbResult;
                    }
                    else if (iTYPE == 2)
                    {
                        // The last row has the lowest number, so there is no next voucher.
                        if (ii == intCount - 1)
                        {
                            dbResult.Success = false;
                            dbResult.Message = "囧，已经没有下一张了！";
                            return dbResult;
                        }
                        dbResult.Success = true;
                        dbResult.Message = ds.Tables[0].Rows[ii + 1]["ORDNO"].ToString().Trim();
                        return dbResult;
                    }
                }
            }
            // Reached when no vouchers match the condition, or when iTYPE is neither 1 nor 2.
            dbResult.Success = false;
            dbResult.Message = "囧，已经没有了！";
            return dbResult;
        }
    }


}
