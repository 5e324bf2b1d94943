/*
 * Reads accounting vouchers and their line items from SQL Server tables and views through the
 * Enterprise Library Database object, maps each row onto model objects, and also runs the
 * pre-export checks, the rate and financial-code lookups and the deletions for them. Every read
 * follows the same path: a public method builds SQL text from a fixed SELECT plus an optional
 * caller-supplied condition and sort, then hands the StringBuilder to a private Set method that
 * opens a reader, maps columns by name and returns a list. The lookup and check methods use
 * T_ALL_DA instead, and they report outcomes as strings or DBResult values. Every method is static
 * and creates its own database object, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.MvcShipping.Models.MsCwVouchers;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersDAL
{
    /// <summary>
    /// All members are static. Each private Set method expects a result set that carries every
    /// column it reads by name, so the SQL it receives must match its column list.
    /// </summary>
    public class MsCwVouchersDAL
    {
        /// <summary>
        /// Returns the first non-deleted voucher header that matches condition. When nothing
        /// matches it returns a new, empty MsCwVouchers, so callers never get null back.
        /// </summary>
        public static MsCwVouchers GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // ISDELETE=0 keeps soft-deleted headers out of the result.
            strSql.Append("SELECT * from cw_vouchers WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is appended as raw SQL joined with AND. For example, condition
                // "ORDNO='V1'" gives "... where ISDELETE=0 and ORDNO='V1'", so it must be a
                // complete predicate.
                strSql.Append(" and " + condition);
            }
            // The query has no ORDER BY, so when several rows match, the database decides which
            // one comes first. Callers should pass a condition that selects at most one voucher.
            List<MsCwVouchers> modelList = SetData(strSql);
            if (modelList.Count > 0)
                return modelList[0];
            else
                return new MsCwVouchers();
        }

        /// <summary>
        /// Runs the query once and builds one MsCwVouchers per row, in reader order. CreateDatabase
        /// with no name uses the configured default database, and the using block disposes the
        /// reader even when mapping throws.
        /// </summary>
        private static List<MsCwVouchers> SetData(StringBuilder strSql)
        {
            List<MsCwVouchers> modelList = new List<MsCwVouchers>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCwVouchers model = new MsCwVouchers();
                    model.ORDNO = reader["ORDNO"] == null ? "" : Convert.ToString(reader["ORDNO"]);
                    model.VOUNO = reader["VOUNO"] == null ? "" : Convert.ToString(reader["VOUNO"]);
                    model.VKNO = reader["VKNO"] == null ? "" : Convert.ToString(reader["VKNO"]);
                    model.VOUDATE = reader["VOUDATE"] == null ? "" : Convert.ToString(reader["VOUDATE"]);
                    model.ACCYEAR = reader["ACCYEAR"] == null ? "" : Convert.ToString(reader["ACCYEAR"]);
                    model.ACCMONTH = reader["ACCMONTH"] == null ? "" : Convert.ToString(reader["ACCMONTH"]);
                    model.ATTACHS = reader["ATTACHS"] == null ? 0 : Convert.ToInt32(reader["ATTACHS"]);
                    model.AMTDR = reader["AMTDR"] == null ? 0 : Convert.ToDecimal(reader["AMTDR"]);
                    model.AMTCR = reader["AMTCR"] == null ? 0 : Convert.ToDecimal(reader["AMTCR"]);
                    model.FCY = reader["FCY"] == null ? "" : Convert.ToString(reader["FCY"]);
                    model.QTY = reader["QTY"] == null ? "" : Convert.ToString(reader["QTY"]);
                    model.VOUPROP = reader["VOUPROP"] == null ? "" : Convert.ToString(reader["VOUPROP"]);
                    model.PREPARED = reader["PREPARED"] == null ? "" : Convert.ToString(reader["PREPARED"]);
                    model.CHECKED = reader["CHECKED"] == null ? "" : Convert.ToString(reader["CHECKED"]);
                    model.ENTERED = reader["ENTERED"] == null ? "" : Convert.ToString(reader["ENTERED"]);
                    model.ERRMSG = reader["ERRMSG"] == null ? "" : Convert.ToString(reader["ERRMSG"]);
                    model.ISDELETE = reader["ISDELETE"] == null ? false : Convert.ToBoolean(reader["ISDELETE"]);
                    model.DELETEUSER = reader["DELETEUSER"] == null ? "" : Convert.ToString(reader["DELETEUSER"]);
                    // DELETETIME is set only when its text is non-blank and contains neither
                    // "0001" nor "1900". Otherwise the property keeps the model's default value.
                    // For example, a value that prints as 1900-01-01 leaves DELETETIME untouched.
                    if (reader["DELETETIME"] != null && reader["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && reader["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && reader["DELETETIME"].ToString().Trim() != "")
                    {
                        model.DELETETIME = Convert.ToDateTime(reader["DELETETIME"]);
                    }
                    model.VOUALLNO = reader["VOUALLNO"] == null ? "" : Convert.ToString(reader["VOUALLNO"]);
                    model.ISEXPORT = reader["ISEXPORT"] == null ? false : Convert.ToBoolean(reader["ISEXPORT"]);
                    model.ISCHECKED = reader["ISCHECKED"] == null ? false : Convert.ToBoolean(reader["ISCHECKED"]);
                    // CHECKEDTIME follows the same rule as DELETETIME: a blank value, or one whose
                    // text contains "0001" or "1900", is skipped.
                    if (reader["CHECKEDTIME"] != null && reader["CHECKEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["CHECKEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["CHECKEDTIME"].ToString().Trim() != "")
                    {
                        model.CHECKEDTIME = Convert.ToDateTime(reader["CHECKEDTIME"]);
                    }
                    model.CarryOverType = reader["CarryOverType"] == null ? "" : Convert.ToString(reader["CarryOverType"]);
                    // MODIFIEDUSER takes its value from the PREPARED column, so on headers read
                    // here both properties hold the same text.
                    model.MODIFIEDUSER = reader["PREPARED"] == null ? "" : Convert.ToString(reader["PREPARED"]);
                    modelList.Add(model);
                }
                reader.Close();
            }
            return modelList;
        }

        /// <summary>
        /// 外币凭证
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<MsCwVouchersVouitems> GetDataCwVVList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // Reads line-level rows from the joined voucher/item view, one model per item. A
            // voucher with three items yields three entries, each repeating the voucher's header
            // fields.
            StringBuilder strSql = new StringBuilder();
            // As in GetData, the caller's condition is appended verbatim after ISDELETE=0.
            strSql.Append("SELECT * from VW_cw_vouchers_vouitems WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            // DatasetSort.Getsortstring turns the caller's sort key into an ORDER BY clause. When
            // it yields an empty string, the default order below applies.
            string mySort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            // The default order converts VOUNO to decimal(10) so vouchers sort by number. Vouchers
            // 9 and 10 come out as 10 then 9, where a text sort would put 9 first. Every matched
            // VOUNO must therefore convert to a number or the query fails, and items within one
            // voucher follow ITEMNO.
            if (!string.IsNullOrEmpty(mySort))
                strSql.Append(" order by " + mySort);
            else
                strSql.Append(" order by convert(decimal(10),VOUNO) desc,VOUDATE desc,ITEMNO");

            return SetDataCwVV(strSql);
        }

        /// <summary>
        /// Maps each joined row onto MsCwVouchersVouitems: header columns first, then item columns
        /// from GID onward, then the names the view carries. Unlike SetData, it keeps VOUDATE as
        /// trimmed text rather than converting it.
        /// </summary>
        private static List<MsCwVouchersVouitems> SetDataCwVV(StringBuilder strSql)
        {
            List<MsCwVouchersVouitems> modelList = new List<MsCwVouchersVouitems>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCwVouchersVouitems model = new MsCwVouchersVouitems();
                    model.ORDNO = reader["ORDNO"] == null ? "" : Convert.ToString(reader["ORDNO"]);
                    model.VOUNO = reader["VOUNO"] == null ? "" : Convert.ToString(reader["VOUNO"]);
                    model.VKNO = reader["VKNO"] == null ? "" : Convert.ToString(reader["VKNO"]);
                    // VOUDATE is copied as trimmed text only when it is non-blank and contains
                    // neither "0001" nor "1900", the same rule the date-time columns use.
                    // Otherwise VOUDATE keeps the model's default.
                    if (reader["VOUDATE"] != null && reader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["VOUDATE"].ToString().Trim() != "")
                    {
                        model.VOUDATE = reader["VOUDATE"].ToString().Trim();
                    }
                    model.ACCYEAR = reader["ACCYEAR"] == null ? "" : Convert.ToString(reader["ACCYEAR"]);
                    model.ACCMONTH = reader["ACCMONTH"] == null ? "" : Convert.ToString(reader["ACCMONTH"]);
                    model.ATTACHS = reader["ATTACHS"] == null ? 0 : Convert.ToInt32(reader["ATTACHS"]);
                    model.FCY = reader["FCY"] == null ? "" : Convert.ToString(reader["FCY"]);
                    model.QTY = reader["QTY"] == null ? "" : Convert.ToString(reader["QTY"]);
                    model.VOUPROP = reader["VOUPROP"] == null ? "" : Convert.ToString(reader["VOUPROP"]);
                    model.PREPARED = reader["PREPARED"] == null ? "" : Convert.ToString(reader["PREPARED"]);
                    model.CHECKED = reader["CHECKED"] == null ? "" : Convert.ToString(reader["CHECKED"]);
                    model.ENTERED = reader["ENTERED"] == null ? "" : Convert.ToString(reader["ENTERED"]);
                    model.ERRMSG = reader["ERRMSG"] == null ? "" : Convert.ToString(reader["ERRMSG"]);
                    model.ISDELETE = reader["ISDELETE"] == null ? false : Convert.ToBoolean(reader["ISDELETE"]);
                    model.DELETEUSER = reader["DELETEUSER"] == null ? "" : Convert.ToString(reader["DELETEUSER"]);
                    if (reader["DELETETIME"] != null && reader["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && reader["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && reader["DELETETIME"].ToString().Trim() != "")
                    {
                        model.DELETETIME = Convert.ToDateTime(reader["DELETETIME"]);
                    }
                    model.VOUALLNO = reader["VOUALLNO"] == null ? "" : Convert.ToString(reader["VOUALLNO"]);
                    model.ISEXPORT = reader["ISEXPORT"] == null ? false : Convert.ToBoolean(reader["ISEXPORT"]);

                    // From here on, the columns come from the item side of the view. ORDNO is read
                    // a second time from the same column, so its value does not change.
                    model.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    model.ORDNO = reader["ORDNO"] == null ? "" : Convert.ToString(reader["ORDNO"]);
                    model.ITEMNO = reader["ITEMNO"] == null ? 0 : Convert.ToInt32(reader["ITEMNO"]);
                    model.ACCID = reader["ACCID"] == null ? "" : Convert.ToString(reader["ACCID"]);
                    model.PACCID = reader["PACCID"] == null ? "" : Convert.ToString(reader["PACCID"]);
                    model.ACCNAME = reader["ACCNAME"] == null ? "" : Convert.ToString(reader["ACCNAME"]);
                    model.PROPERTY = reader["PROPERTY"] == null ? 0 : Convert.ToInt32(reader["PROPERTY"]);
                    model.GRADE = reader["GRADE"] == null ? 0 : Convert.ToInt32(reader["GRADE"]);
                    model.DC = reader["DC"] == null ? "" : Convert.ToString(reader["DC"]);
                    model.AMTDR = reader["AMTDR"] == null ? 0 : Convert.ToDecimal(reader["AMTDR"]);
                    model.AMTCR = reader["AMTCR"] == null ? 0 : Convert.ToDecimal(reader["AMTCR"]);
                    model.ISFCY = reader["ISFCY"] == null ? false : Convert.ToBoolean(reader["ISFCY"]);
                    model.FCYNO = reader["FCYNO"] == null ? "" : Convert.ToString(reader["FCYNO"]);
                    model.FCYEXRATE = reader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(reader["FCYEXRATE"]);
                    model.FCYDR = reader["FCYDR"] == null ? 0 : Convert.ToDecimal(reader["FCYDR"]);
                    model.FCYCR = reader["FCYCR"] == null ? 0 : Convert.ToDecimal(reader["FCYCR"]);
                    model.QTYUNIT = reader["QTYUNIT"] == null ? "" : Convert.ToString(reader["QTYUNIT"]);
                    model.QTYDR = reader["QTYDR"] == null ? 0 : Convert.ToDecimal(reader["QTYDR"]);
                    model.QTYCR = reader["QTYCR"] == null ? 0 : Convert.ToDecimal(reader["QTYCR"]);
                    model.EXPLAN = reader["EXPLAN"] == null ? "" : Convert.ToString(reader["EXPLAN"]);
                    model.ISDEPTACC = reader["ISDEPTACC"] == null ? false : Convert.ToBoolean(reader["ISDEPTACC"]);
                    model.ISEMPLACC = reader["ISEMPLACC"] == null ? false : Convert.ToBoolean(reader["ISEMPLACC"]);
                    model.ISCORPACC = reader["ISCORPACC"] == null ? false : Convert.ToBoolean(reader["ISCORPACC"]);
                    model.ISITEMACC = reader["ISITEMACC"] == null ? false : Convert.ToBoolean(reader["ISITEMACC"]);
                    model.DEPTID = reader["DEPTID"] == null ? "" : Convert.ToString(reader["DEPTID"]);
                    model.EMPLID = reader["EMPLID"] == null ? "" : Convert.ToString(reader["EMPLID"]);
                    model.CORPID = reader["CORPID"] == null ? "" : Convert.ToString(reader["CORPID"]);
                    model.PITEMID = reader["PITEMID"] == null ? 0 : Convert.ToInt32(reader["PITEMID"]);
                    model.ITEMID = reader["ITEMID"] == null ? "" : Convert.ToString(reader["ITEMID"]);
                    model.FIELD1 = reader["FIELD1"] == null ? "" : Convert.ToString(reader["FIELD1"]);
                    model.FIELD2 = reader["FIELD2"] == null ? "" : Convert.ToString(reader["FIELD2"]);
                    model.FIELD3 = reader["FIELD3"] == null ? "" : Convert.ToString(reader["FIELD3"]);
                    model.FIELD4 = reader["FIELD4"] == null ? "" : Convert.ToString(reader["FIELD4"]);
                    model.FIELD5 = reader["FIELD5"] == null ? "" : Convert.ToString(reader["FIELD5"]);
                    model.FIELD6 = reader["FIELD6"] == null ? "" : Convert.ToString(reader["FIELD6"]);
                    model.FIELD7 = reader["FIELD7"] == null ? "" : Convert.ToString(reader["FIELD7"]);
                    model.FIELD8 = reader["FIELD8"] == null ? "" : Convert.ToString(reader["FIELD8"]);
                    model.FIELD9 = reader["FIELD9"] == null ? "" : Convert.ToString(reader["FIELD9"]);
                    model.FIELD10 = reader["FIELD10"] == null ? "" : Convert.ToString(reader["FIELD10"]);
                    model.ISSYS = reader["ISSYS"] == null ? false : Convert.ToBoolean(reader["ISSYS"]);
                    model.FSETTLCODE = reader["FSETTLCODE"] == null ? "" : Convert.ToString(reader["FSETTLCODE"]);
                    model.FSETTLENO = reader["FSETTLENO"] == null ? "" : Convert.ToString(reader["FSETTLENO"]);
                    model.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    // MODIFIEDTIME uses the same blank, "0001" and "1900" test before conversion.
                    if (reader["MODIFIEDTIME"] != null && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);
                    }

                    // CUSTOMERNAME, SALE and BLNO must exist as columns of
                    // VW_cw_vouchers_vouitems, or the name lookup fails. They are stored here as
                    // read.
                    model.CUSTOMERNAME = reader["CUSTOMERNAME"] == null ? "" : Convert.ToString(reader["CUSTOMERNAME"]);
                    model.SALE = reader["SALE"] == null ? "" : Convert.ToString(reader["SALE"]);
                    model.BLNO = reader["BLNO"] == null ? "" : Convert.ToString(reader["BLNO"]);


                    model.ITEMGID = reader["ITEMGID"] == null ? "" : Convert.ToString(reader["ITEMGID"]);
                    model.DEPTGID = reader["DEPTGID"] == null ? "" : Convert.ToString(reader["DEPTGID"]);
                    // ACCALL is taken from the view exactly as stored. Unlike SetDetail, this
                    // mapper builds no fallback name when ACCALL is blank.
                    model.ACCALL = reader["ACCALL"] == null ? "" : Convert.ToString(reader["ACCALL"]);

                    model.ISCHECKED = reader["ISCHECKED"] == null ? false : Convert.ToBoolean(reader["ISCHECKED"]);
                    // CHECKEDTIME is filtered by the same text test before conversion.
                    if (reader["CHECKEDTIME"] != null && reader["CHECKEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["CHECKEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["CHECKEDTIME"].ToString().Trim() != "")
                    {
                        model.CHECKEDTIME = Convert.ToDateTime(reader["CHECKEDTIME"]);
                    }

                    modelList.Add(model);
                }
                reader.Close();
            }
            return modelList;
        }

        /// <summary>
        /// 月度凭证汇总表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<MsCwVouchersVouitems> GetDataListHJ(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // Produces one summary row per voucher instead of one per item, by grouping the view
            // on the header columns. The result reuses MsCwVouchersVouitems, filling only header
            // fields and totals.
            StringBuilder strSql = new StringBuilder();
            // AMTDR and AMTCR total only the lines whose FCYNO is 'RMB'. FCYDR and FCYCR total
            // every line's foreign amounts. QTYDR and QTYCR hold AMTDR and AMTCR summed over all
            // lines. For a voucher with an RMB line debiting 100 and a USD line debiting 700,
            // AMTDR is 100 and QTYDR is 800.
            strSql.Append("SELECT ORDNO,VOUALLNO,VOUNO,VKNO,VOUDATE,ACCYEAR,ACCMONTH,ATTACHS,ACCDATE,PREPARED,ISCHECKED,CHECKED,ENTERED,ISEXPORT,SUM(case when FCYNO='RMB' THEN AMTDR ELSE 0 END) as AMTDR,SUM(case when FCYNO='RMB' THEN AMTCR ELSE 0 END) as AMTCR,SUM(FCYDR) as FCYDR,SUM(FCYCR) as FCYCR,SUM(AMTDR) as QTYDR,SUM(AMTCR) as QTYCR from VW_cw_vouchers_vouitems WITH(NOLOCK) where ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The GROUP BY must list exactly the non-aggregated columns of the SELECT, so a column
            // added to one must be added to the other. The caller's condition is applied before
            // grouping, so it filters item lines, not totals.
            strSql.Append(" GROUP BY ORDNO,VOUALLNO,VOUNO,VKNO,VOUDATE,ACCYEAR,ACCMONTH,ATTACHS,ACCDATE,PREPARED,ISCHECKED,CHECKED,ENTERED,ISEXPORT");

            // The caller's sort wins; otherwise the numeric VOUNO order is used, without ITEMNO,
            // because items are merged into one row.
            string mySort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(mySort))
                strSql.Append(" order by " + mySort);
            else
                strSql.Append(" order by convert(decimal(10),VOUNO) desc,VOUDATE desc");

            return SetDataHJ(strSql);
        }

        /// <summary>
        /// Reads only the columns that the grouped query returns. Pointing this mapper at a query
        /// without ACCDATE or any of these totals makes the column lookup fail.
        /// </summary>
        private static List<MsCwVouchersVouitems> SetDataHJ(StringBuilder strSql)
        {
            List<MsCwVouchersVouitems> modelList = new List<MsCwVouchersVouitems>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCwVouchersVouitems model = new MsCwVouchersVouitems();
                    model.ORDNO = reader["ORDNO"] == null ? "" : Convert.ToString(reader["ORDNO"]);
                    model.VOUALLNO = reader["VOUALLNO"] == null ? "" : Convert.ToString(reader["VOUALLNO"]);
                    model.VOUNO = reader["VOUNO"] == null ? "" : Convert.ToString(reader["VOUNO"]);
                    model.VKNO = reader["VKNO"] == null ? "" : Convert.ToString(reader["VKNO"]);
                    if (reader["VOUDATE"] != null && reader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["VOUDATE"].ToString().Trim() != "")
                    {
                        model.VOUDATE = reader["VOUDATE"].ToString().Trim();
                    }
                    model.ACCYEAR = reader["ACCYEAR"] == null ? "" : Convert.ToString(reader["ACCYEAR"]);
                    model.ACCMONTH = reader["ACCMONTH"] == null ? "" : Convert.ToString(reader["ACCMONTH"]);
                    model.ATTACHS = reader["ATTACHS"] == null ? 0 : Convert.ToInt32(reader["ATTACHS"]);
                    model.ACCDATE = reader["ACCDATE"] == null ? "" : Convert.ToString(reader["ACCDATE"]);
                    model.PREPARED = reader["PREPARED"] == null ? "" : Convert.ToString(reader["PREPARED"]);
                    model.ISCHECKED = reader["ISCHECKED"] == null ? false : Convert.ToBoolean(reader["ISCHECKED"]);
                    model.CHECKED = reader["CHECKED"] == null ? "" : Convert.ToString(reader["CHECKED"]);
                    model.ENTERED = reader["ENTERED"] == null ? "" : Convert.ToString(reader["ENTERED"]);
                    model.ISEXPORT = reader["ISEXPORT"] == null ? false : Convert.ToBoolean(reader["ISEXPORT"]);
                    model.AMTDR = reader["AMTDR"] == null ? 0 : Convert.ToDecimal(reader["AMTDR"]);
                    model.AMTCR = reader["AMTCR"] == null ? 0 : Convert.ToDecimal(reader["AMTCR"]);
                    model.FCYDR = reader["FCYDR"] == null ? 0 : Convert.ToDecimal(reader["FCYDR"]);
                    model.FCYCR = reader["FCYCR"] == null ? 0 : Convert.ToDecimal(reader["FCYCR"]);
                    // QTYDR and QTYCR receive the all-currency amount totals computed in the
                    // SELECT, not quantities.
                    model.QTYDR = reader["QTYDR"] == null ? 0 : Convert.ToDecimal(reader["QTYDR"]);
                    model.QTYCR = reader["QTYCR"] == null ? 0 : Convert.ToDecimal(reader["QTYCR"]);
                    modelList.Add(model);
                }
                reader.Close();
            }
            return modelList;
        }

        /// <summary>
        /// 财务明细
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <returns></returns>
        public static List<MsCwVouitems> GetDetailList(string strCondition, string userid, string usercode, string companyid)
        {
            // Reads raw item rows straight from cw_vouitems, with no ISDELETE filter, and adds the
            // computed columns FCYAMT, DEPTNAME and ITEMNAME. The caller's condition is appended
            // after 1=1.
            StringBuilder strSql = new StringBuilder();
            // FCYAMT is the foreign debit unless that is zero, in which case it is the foreign
            // credit. FCYDR 0 with FCYCR 50 gives 50, and FCYDR 30 gives 30. DEPTNAME and ITEMNAME
            // come from the first sys_dept or cw_item row with a matching GID, or '' when none
            // matches.
            strSql.Append("SELECT *,isnull((case when FCYDR=0 then FCYCR else FCYDR end),0) as FCYAMT,ISNULL((SELECT TOP (1) DEPTNAME FROM sys_dept WHERE (GID = cw_vouitems.DEPTGID)), '') AS DEPTNAME, ISNULL((SELECT TOP (1) ITEMNAME FROM cw_item WHERE (GID = cw_vouitems.ITEMGID)), '') AS ITEMNAME from cw_vouitems WITH(NOLOCK) where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Sorting by ORDNO then ITEMNO keeps each voucher's items together in entry order.
            strSql.Append(" order by ORDNO,ITEMNO");
            return SetDetail(strSql);
        }

        /// <summary>
        /// Maps each item row onto MsCwVouitems and fills ACCALL with a display name when the
        /// stored value is blank. The query must supply CUSTOMERNAME, SALE, BLNO, ACCALL, FCYAMT,
        /// DEPTNAME and ITEMNAME, because each is read by name.
        /// </summary>
        private static List<MsCwVouitems> SetDetail(StringBuilder strSql)
        {
            List<MsCwVouitems> modelList = new List<MsCwVouitems>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCwVouitems model = new MsCwVouitems();
                    model.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    model.ORDNO = reader["ORDNO"] == null ? "" : Convert.ToString(reader["ORDNO"]);
                    model.ITEMNO = reader["ITEMNO"] == null ? 0 : Convert.ToInt32(reader["ITEMNO"]);
                    model.ACCID = reader["ACCID"] == null ? "" : Convert.ToString(reader["ACCID"]);
                    model.PACCID = reader["PACCID"] == null ? "" : Convert.ToString(reader["PACCID"]);
                    model.ACCNAME = reader["ACCNAME"] == null ? "" : Convert.ToString(reader["ACCNAME"]);
                    model.PROPERTY = reader["PROPERTY"] == null ? 0 : Convert.ToInt32(reader["PROPERTY"]);
                    model.GRADE = reader["GRADE"] == null ? 0 : Convert.ToInt32(reader["GRADE"]);
                    model.DC = reader["DC"] == null ? "" : Convert.ToString(reader["DC"]);
                    model.AMTDR = reader["AMTDR"] == null ? 0 : Convert.ToDecimal(reader["AMTDR"]);
                    model.AMTCR = reader["AMTCR"] == null ? 0 : Convert.ToDecimal(reader["AMTCR"]);
                    model.ISFCY = reader["ISFCY"] == null ? false : Convert.ToBoolean(reader["ISFCY"]);
                    model.FCYNO = reader["FCYNO"] == null ? "" : Convert.ToString(reader["FCYNO"]);
                    model.FCYEXRATE = reader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(reader["FCYEXRATE"]);
                    model.FCYDR = reader["FCYDR"] == null ? 0 : Convert.ToDecimal(reader["FCYDR"]);
                    model.FCYCR = reader["FCYCR"] == null ? 0 : Convert.ToDecimal(reader["FCYCR"]);
                    model.QTYUNIT = reader["QTYUNIT"] == null ? "" : Convert.ToString(reader["QTYUNIT"]);
                    model.QTYDR = reader["QTYDR"] == null ? 0 : Convert.ToDecimal(reader["QTYDR"]);
                    model.QTYCR = reader["QTYCR"] == null ? 0 : Convert.ToDecimal(reader["QTYCR"]);
                    model.EXPLAN = reader["EXPLAN"] == null ? "" : Convert.ToString(reader["EXPLAN"]);
                    model.ISDEPTACC = reader["ISDEPTACC"] == null ? false : Convert.ToBoolean(reader["ISDEPTACC"]);
                    model.ISEMPLACC = reader["ISEMPLACC"] == null ? false : Convert.ToBoolean(reader["ISEMPLACC"]);
                    model.ISCORPACC = reader["ISCORPACC"] == null ? false : Convert.ToBoolean(reader["ISCORPACC"]);
                    model.ISITEMACC = reader["ISITEMACC"] == null ? false : Convert.ToBoolean(reader["ISITEMACC"]);
                    model.DEPTID = reader["DEPTID"] == null ? "" : Convert.ToString(reader["DEPTID"]);
                    model.EMPLID = reader["EMPLID"] == null ? "" : Convert.ToString(reader["EMPLID"]);
                    model.CORPID = reader["CORPID"] == null ? "" : Convert.ToString(reader["CORPID"]);
                    model.PITEMID = reader["PITEMID"] == null ? 0 : Convert.ToInt32(reader["PITEMID"]);
                    model.ITEMID = reader["ITEMID"] == null ? "" : Convert.ToString(reader["ITEMID"]);
                    model.FIELD1 = reader["FIELD1"] == null ? "" : Convert.ToString(reader["FIELD1"]);
                    model.FIELD2 = reader["FIELD2"] == null ? "" : Convert.ToString(reader["FIELD2"]);
                    model.FIELD3 = reader["FIELD3"] == null ? "" : Convert.ToString(reader["FIELD3"]);
                    model.FIELD4 = reader["FIELD4"] == null ? "" : Convert.ToString(reader["FIELD4"]);
                    model.FIELD5 = reader["FIELD5"] == null ? "" : Convert.ToString(reader["FIELD5"]);
                    model.FIELD6 = reader["FIELD6"] == null ? "" : Convert.ToString(reader["FIELD6"]);
                    model.FIELD7 = reader["FIELD7"] == null ? "" : Convert.ToString(reader["FIELD7"]);
                    model.FIELD8 = reader["FIELD8"] == null ? "" : Convert.ToString(reader["FIELD8"]);
                    model.FIELD9 = reader["FIELD9"] == null ? "" : Convert.ToString(reader["FIELD9"]);
                    model.FIELD10 = reader["FIELD10"] == null ? "" : Convert.ToString(reader["FIELD10"]);
                    model.ISSYS = reader["ISSYS"] == null ? false : Convert.ToBoolean(reader["ISSYS"]);
                    model.FSETTLCODE = reader["FSETTLCODE"] == null ? "" : Convert.ToString(reader["FSETTLCODE"]);
                    model.FSETTLENO = reader["FSETTLENO"] == null ? "" : Convert.ToString(reader["FSETTLENO"]);
                    model.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    if (reader["MODIFIEDTIME"] != null && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);
                    }

                    model.CUSTOMERNAME = reader["CUSTOMERNAME"] == null ? "" : Convert.ToString(reader["CUSTOMERNAME"]);
                    model.SALE = reader["SALE"] == null ? "" : Convert.ToString(reader["SALE"]);
                    model.BLNO = reader["BLNO"] == null ? "" : Convert.ToString(reader["BLNO"]);

                    model.ITEMGID = reader["ITEMGID"] == null ? "" : Convert.ToString(reader["ITEMGID"]);
                    model.DEPTGID = reader["DEPTGID"] == null ? "" : Convert.ToString(reader["DEPTGID"]);
                    // FCYAMT holds the single foreign amount computed in the SELECT, so callers
                    // need not choose between FCYDR and FCYCR.
                    model.FCYAMT = reader["FCYAMT"] == null ? 0 : Convert.ToDecimal(reader["FCYAMT"]);

                    model.ACCALL = reader["ACCALL"] == null ? "" : Convert.ToString(reader["ACCALL"]);
                    model.DEPTNAME = reader["DEPTNAME"] == null ? "" : Convert.ToString(reader["DEPTNAME"]);
                    model.ITEMNAME = reader["ITEMNAME"] == null ? "" : Convert.ToString(reader["ITEMNAME"]);

                    // When ACCALL is blank, it is built from the trimmed ACCNAME plus the "▁"
                    // separator and one auxiliary name. That name is chosen by the first flag that
                    // is set, in the order corporate, department, employee, item.
                    if (model.ACCALL.ToString().Trim() == "")
                    {
                        model.ACCALL = model.ACCNAME.ToString().Trim();
                        // Only the first true flag is used, even when its name is blank. With
                        // ISCORPACC and ISDEPTACC both true, CUSTOMERNAME empty and DEPTNAME
                        // "Ops", ACCALL stays the bare ACCNAME, and "Ops" is not appended.
                        if (model.ISCORPACC == true)
                        {
                            if (model.CUSTOMERNAME.ToString().Trim() != "") model.ACCALL = model.ACCALL + "▁" + model.CUSTOMERNAME.ToString().Trim();
                        }
                        else if (model.ISDEPTACC == true)
                        {
                            if (model.DEPTNAME.ToString().Trim() != "") model.ACCALL = model.ACCALL + "▁" + model.DEPTNAME.ToString().Trim();
                        }
                        else if (model.ISEMPLACC == true)
                        {
                            if (model.SALE.ToString().Trim() != "") model.ACCALL = model.ACCALL + "▁" + model.SALE.ToString().Trim();
                        }
                        else if (model.ISITEMACC == true)
                        {
                            if (model.ITEMNAME.ToString().Trim() != "") model.ACCALL = model.ACCALL + "▁" + model.ITEMNAME.ToString().Trim();
                        }
                    }

                    modelList.Add(model);
                }
                reader.Close();
            }
            return modelList;
        }

        /// <summary>
        /// Doubles every single quote so that a value can sit inside a '...' literal in the
        /// concatenated SQL below. For example, it's becomes it''s, and null becomes an empty
        /// string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the currency and its rate joined by a full-width comma, such as "RMB，1" for RMB
        /// or "USD，" followed by the looked-up rate. It returns "-1" when no rate comes back.
        /// Callers that split the result must split on the full-width comma, not an ASCII one.
        /// </summary>
        public static string GetFCYEXRATE(string FCY, string LINKGID, string strCompanyID)
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // The accounting date from BasicDataRefDAL selects which period's rate row is looked
            // up. It is fetched before the RMB test, so every call reads it.
            string AccDate = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            string defaultrate = "RMB，1";
            // The comparison is exact and case-sensitive, so only "RMB" takes the fixed rate 1,
            // and "rmb" goes through the lookup.
            if (FCY != "RMB")
            { 
                // Finds the currency by CODENAME. It then prefers BEGRATE from the company's
                // non-deleted rate row for that accounting date, and falls back to the currency's
                // own DEFAULTRATE when no such row exists.
                string xxxmySql = "SELECT top 1 DEFAULTRATE=isnull((select top 1 BEGRATE from cw_currency_rate where LINKGID=code_currency.GID and CORPID='" + SqlText(strCompanyID) + "' and ISDELETE=0 and ACCDATE= '" + SqlText(AccDate) + "'),DEFAULTRATE) from code_currency WITH(NOLOCK) where CODENAME='" + SqlText(FCY) + "'";

                defaultrate = T_ALL_DA.GetStrSQL("DEFAULTRATE", xxxmySql);
                // A blank result, for example from a currency code missing in code_currency, is
                // reported as "-1" instead of a bare prefix like "USD，".
                if (defaultrate.Trim() == "")
                {
                    return "-1";
                }
                defaultrate = FCY + "，" + defaultrate;
            }
            return defaultrate;
        }

        /// <summary>
        /// Checks that the named department, customer, salesperson or item has a financial-software
        /// code. It returns "-1" when the lookup gives a blank code, and otherwise returns VALUE
        /// itself, not the code. VALUE must not be null, because VALUE.ToString() is called.
        /// </summary>
        public static string GetISFINANCESOFTCODE(string TYPE, string VALUE, string strCompanyID)
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string xxxmySql = "";
            if (TYPE == "DeptName")
            {
                xxxmySql = "select top 1 FINANCESOFTCODE from sys_dept WITH(NOLOCK) where DEPTNAME='" + SqlText(VALUE.ToString()) + "'";
            }
            else if (TYPE == "CustNAME")
            {
                // A customer's code counts as present only when neither FARCODE nor FAPCODE is
                // empty. If either is empty, the CASE yields '' and the method returns "-1".
                xxxmySql = "select top 1 (case when (FARCODE='' or FAPCODE='') then '' else FARCODE end) as FINANCESOFTCODE from info_client WITH(NOLOCK) where SHORTNAME='" + SqlText(VALUE.ToString()) + "'";
            }
            else if (TYPE == "SALE")
            {
                // Salespeople are matched by display name through the join of user_baseinfo to
                // [user] on USERID. When names are duplicated, TOP 1 takes whichever row comes
                // first.
                xxxmySql = "select top 1 FINANCESOFTCODE from user_baseinfo,[user] WITH(NOLOCK) where [user].GID=user_baseinfo.USERID and [user].SHOWNAME='" + SqlText(VALUE.ToString()) + "'";
            }
            else if (TYPE == "ITEMNAME")
            {
                xxxmySql = "select top 1 FINANCESOFTCODE from cw_item WITH(NOLOCK) where ITEMNAME='" + SqlText(VALUE.ToString()) + "'";
            }
            // The lookup reads only the FINANCESOFTCODE column, whichever branch built the SQL.
            string defaultrate = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", xxxmySql);
            if (defaultrate.Trim() == "")
            {
                return "-1";
            }
            return VALUE.ToString();
        }

        /// <summary>
        /// Runs five validation queries over the selected vouchers and collects one message line
        /// for each voucher that fails each check. Success is true only when no check finds
        /// anything, and Message then holds every collected line. The database is only read.
        /// </summary>
        public static DBResult getIsExport(string strCondition, string gids, string strCompanyID)
        {
            DBResult result = new DBResult();
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string xxxmySql = "";
            string errormstr = "";
            string strbillno = "";

            // gids is a comma-separated list of ORDNO values. Quotes are doubled and each comma
            // becomes a quoted separator, so "A1,B2" turns into 'A1','B2' for the IN list. gids
            // must not be null, because Trim is called on it.
            string strgids = "'" + gids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            // A non-blank gids takes priority and strCondition is ignored. When both are empty,
            // strbillno stays empty and every row of the view is checked.
            if (gids.Trim() == "")
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strbillno = " and " + strCondition;
                }
            }
            else
            {
                strbillno = " and ORDNO in (" + strgids + ")";
            }
            //检查是否借贷不平衡
            xxxmySql = "select VOUALLNO,cha from (select (SUM(AMTDR)-SUM(AMTCR)) as cha,VOUALLNO from VW_cw_vouchers_vouitems where 1=1" + strbillno + " group by VOUALLNO,ORDNO) as a where cha<>'0.00' group by VOUALLNO,cha order by cha desc";
            // Grouped per voucher, the debit total minus the credit total must be zero. A voucher
            // with debits of 100 and credits of 90 is listed with cha 10, and the results are
            // ordered by cha descending.
            DataSet xxxds = T_ALL_DA.GetAllSQL(xxxmySql);
            // The null test means a null DataSet adds no messages. Tables[0] is expected whenever
            // the DataSet is not null.
            for (int i = 0; xxxds != null && i < xxxds.Tables[0].Rows.Count; i++)
            {
                errormstr = errormstr + "凭证 " + xxxds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 借贷不平衡，不能导出凭证！\r\n";
            }

            //检查是否借贷同为0
            xxxmySql = "select VOUALLNO from (select (case SUM(AMTDR) when '0.00' then SUM(AMTCR) else SUM(AMTDR) end) as amt,VOUALLNO=(select VOUALLNO from cw_vouchers where ORDNO=VW_cw_vouchers_vouitems.ORDNO) from VW_cw_vouchers_vouitems where 1=1" + strbillno + " group by VOUALLNO,ORDNO) as a where amt='0.00' group by VOUALLNO order by VOUALLNO";
            // The amount is the debit total, or the credit total when the debits total zero, so it
            // is zero only when both totals are zero. VOUALLNO comes from cw_vouchers by ORDNO.
            xxxds = T_ALL_DA.GetAllSQL(xxxmySql);
            for (int i = 0; xxxds != null && i < xxxds.Tables[0].Rows.Count; i++)
            {
                errormstr = errormstr + "凭证 " + xxxds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有借贷双方同为“0”的数据，不能导出凭证！\r\n";
            }

            //检查是外币科目的汇率是否为0或1
            xxxmySql = " select VOUALLNO from ( ";
            xxxmySql += " select (case FCYDR when '0.00' then FCYCR else FCYDR end) as fcy";
            xxxmySql += ",FCYEXRATE,(select VOUALLNO from cw_vouchers where ORDNO=VW_cw_vouchers_vouitems.ORDNO) as VOUALLNO";
            xxxmySql += " from VW_cw_vouchers_vouitems  ";
            xxxmySql += " where 1=1" + strbillno;
            // The inner filter keeps lines with rate 0, or with rate 1 on a non-RMB currency. The
            // outer filter then keeps those with a nonzero foreign amount. An RMB line at rate 1
            // never fails this check, while any line at rate 0 with a foreign amount does.
            xxxmySql += " and ((FCYEXRATE=0) or (FCYEXRATE=1 and fcyno<>'RMB')) ";
            xxxmySql += " ) as a where fcy<>'0.00' and ";
            xxxmySql += " (FCYEXRATE='1.00' or FCYEXRATE='0.00') ";
            xxxmySql += " group by VOUALLNO order by VOUALLNO  ";

            // Each failing voucher is listed once, because the outer query groups by VOUALLNO.
            xxxds = T_ALL_DA.GetAllSQL(xxxmySql);
            for (int i = 0; xxxds != null && i < xxxds.Tables[0].Rows.Count; i++)
            {
                errormstr = errormstr + "凭证 " + xxxds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有外币科目的汇率为“0”或“1”的数据，不能导出凭证！\r\n";
            }

            //检查是否财务科目代码为空
            xxxmySql = "select VOUALLNO from (select VOUALLNO=(select VOUALLNO from cw_vouchers where ORDNO=VW_cw_vouchers_vouitems.ORDNO) from VW_cw_vouchers_vouitems where (accid is null or accid='')" + strbillno + ") as a group by VOUALLNO order by VOUALLNO";
            // Flags each voucher that has any line whose ACCID is null or empty. Here the 1=1 is
            // replaced by that test, and the selection filter follows it.
            xxxds = T_ALL_DA.GetAllSQL(xxxmySql);
            for (int i = 0; xxxds != null && i < xxxds.Tables[0].Rows.Count; i++)
            {
                errormstr = errormstr + "凭证 " + xxxds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有财务科目代码为空的数据，不能导出凭证！\r\n";
            }

            //检查是否客户财务代码为空
            xxxmySql = "select VOUALLNO from (select VOUALLNO=(select VOUALLNO from cw_vouchers where ORDNO=VW_cw_vouchers_vouitems.ORDNO) from VW_cw_vouchers_vouitems where (CUSTOMERNAME is not null and CUSTOMERNAME<>'' and (CORPID is null or CORPID='') and (FIELD3 is null or FIELD3=''))" + strbillno + ") as a group by VOUALLNO order by VOUALLNO";
            // Flags lines that name a customer but have neither CORPID nor FIELD3 filled. A line
            // with either field set passes this check.
            xxxds = T_ALL_DA.GetAllSQL(xxxmySql);
            for (int i = 0; xxxds != null && i < xxxds.Tables[0].Rows.Count; i++)
            {
                errormstr = errormstr + "凭证 " + xxxds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有客户财务代码为空的数据，不能导出凭证！\r\n";
            }

            // The collected text is empty only if all five queries returned no rows.
            if (errormstr == "")
            {
                result.Success = true;
                result.Message = "";
                return result;
            }
            else
            {
                result.Success = false;
                result.Message = errormstr;
                return result;
            }
        }

        /// <summary>
        /// Passes the gids list and the user ID to CwVouchersDA.DeleteAll, and reports success only
        /// when it returns at least 1. Blank gids never reach the database and are reported as a
        /// failure. gids must not be null.
        /// </summary>
        public static DBResult Delete(string gids, string strUserID)
        {
            DBResult result = new DBResult();

            int execnumber = 0;
            if (gids.Trim() != "")
            {
                CwVouchersDA CwVouchersDA = new CwVouchersDA();
                execnumber = CwVouchersDA.DeleteAll(gids, strUserID);
            }
            if (execnumber < 1)
            {
                result.Success = false;
                result.Message = "操作出错！";
                return result;
            }
            else
            {
                result.Success = true;
                result.Message = "操作成功！";
                return result;
            }
        }

        /// <summary>
        /// Deletes one cw_vouitems row by GID, passed as a parameter, inside a transaction on a
        /// connection of its own. The affected row count is not read, so a GID that matches no row
        /// still reports success. A null GID is sent as an empty string.
        /// </summary>
        public static DBResult DeleteDetail(MsCwVouitems headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                // The commit happens only after the delete runs. Any exception rolls the
                // transaction back and returns a failure message instead of rethrowing.
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    DbCommand comm1 = db.GetSqlStringCommand("delete from cw_vouitems where GID=@GID");
                    db.AddInParameter(comm1, "@GID", DbType.String, headData.GID ?? "");
                    db.ExecuteNonQuery(comm1, transaction);

                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试!";
                    return result;
                }
            }
            // Success is reported once the using block has disposed the connection, after a
            // committed delete.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
    }
}
