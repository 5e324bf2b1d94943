/*
 * Reads and writes OP_APPLY records, their goods lines, service rows and generated fees by
 * building SQL text and running it through the Enterprise Library Database object. List queries
 * first call GetRangDAStr to get a visibility filter for the user's permission level and AND it
 * onto the caller's WHERE text; SetData then maps each row to a model, and the single-record
 * readers return a blank model when nothing matches. Each write path (SaveDetail, DeleteDetail,
 * PiliangServiceFee, RefreshManifestStatus) opens one connection and one transaction, commits at
 * the end, rolls back on any exception and reports through a DBResult message. The manifest
 * methods post a login form, keep the session cookie, post a bill-number query and scrape status
 * cells from the returned HTML table to pick a MANIFESTSTATUS code. getCodeRule builds the next
 * numbered code from a code_rule row, and SqlQuote doubles single quotes in every text value
 * spliced into SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpApply;
using CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate;
using CalbeRo.MvcShipping.DAL.MsCodeServiceFeeTemplateDAL;
using HcUtility.Comm;
using CalbeRo.DataAccess;
using System.Data.SqlClient;

namespace CalbeRo.MvcShipping.DAL.MsOpApplyDAL
{
    /// <summary>
    /// Holds static helpers only, with no fields and no shared state. Every method gets its
    /// Database from DatabaseFactory's default configuration, so calls are independent of one
    /// another and can run in any order.
    /// </summary>
    public class MsOpApplyDAL
    {
        /// <summary>
        /// Returns the filtered, sorted application list with lookup names, per-service statuses
        /// and fee-status labels. The caller's WHERE text is spliced in as written, and the user's
        /// visibility filter is added to it. GetDataListStr builds the same SELECT, so a column
        /// added here has to be added there too if both are to return the same shape.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //显示范围的筛选
            #region
            string rangestr = GetRangDAStr("index", userid,usercode,companyid);
            // An empty range string means no extra filter. This happens when the stored visibility
            // level is not one of 0 to 4.
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The range clause is joined with a plain AND and no brackets. A caller
                    // condition that contains OR must therefore carry its own parentheses, because
                    // AND binds tighter: "a or b and range" limits only b.
                    strCondition =  strCondition +" and "+ rangestr;
                }
                else
                {
                    // When the caller passed no condition, the range clause becomes the whole
                    // WHERE text. For example, level 0 gives " 1=1 ", which returns every row.
                    strCondition =  rangestr;
                }
            }
            #endregion

            // The column list is fixed. SetData reads each of these names by column name, so
            // removing one makes every call to SetData fail at read time.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("BsNo,BsStatus,FeeStatus,BsDate,AccDate,OpDate,Mblno,Hblno,CustNo");
            strSql.Append(",CustomerName,BsType,Vessel,VoyNo,ETD,ETA,PORTLOAD,PORTDISCHARGE");
            strSql.Append(",INPUTBY,OP,SALE,CUSTOMSER,BSSOURCE,BSSOURCEDETAIL");
            strSql.Append(",CORPID,SALEDEPT,PKGS,KGS,NETWEIGHT,CBM,MANIFESTSTATUS");
            strSql.Append(",CUSTOMNO,CUSTOMDATE,INSPECTIONNO,INSPECTIONDATE,INVNO,CONTRACTNO,ARCOUNTRY,GOODSOURCE");
            strSql.Append(",DOCNO,TRADETYPE,REMARK,BOOKNO,BYCUSTOM,ENTERPID,ENTERP,CLEARCUSTOMDATE,ISMOREGOOD,INSPECTSERVICE,CUSTOMSNUM,TRADETERM");
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8");
            strSql.Append(",IsService9,IsService10,IsService11,IsService12,IsService13,IsService14,IsService15,IsService16");
            // Looks up the display name of the business type in enum type 96004 for language 0.
            // The value is NULL when no enum row matches, and SetData then turns it into an empty
            // string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96004 and EnumValueID=OP_APPLY.BsType) as BsTypeREF");
            // BsStatus 1 shows as "locked" (锁定); any other value, including NULL, shows as "not
            // locked" (未锁定). FeeStatus uses the same rule on the next line, and LockFeeStatus and
            // UnLockFeeStatus set that column to 1 or 0.
            strSql.Append(",(CASE BsStatus WHEN 1 THEN '锁定' else '未锁定' end) as bsstatusref  ");
            strSql.Append(",(CASE FeeStatus WHEN 1 THEN '锁定' else '未锁定' end) as feestatusref  ");
            // Each SERVICEn column is a scalar subquery on op_apply_service. It must find at most
            // one row per BSNO and OPField, or SQL Server rejects the whole query. It yields NULL
            // when the service has no row.
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE1') as SERVICE1 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE2') as SERVICE2 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE3') as SERVICE3 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE4') as SERVICE4 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE5') as SERVICE5 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE6') as SERVICE6 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE7') as SERVICE7 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE8') as SERVICE8 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE9') as SERVICE9 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE10') as SERVICE10 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE11') as SERVICE11 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE12') as SERVICE12 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE13') as SERVICE13 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE14') as SERVICE14 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE15') as SERVICE15 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE16') as SERVICE16 ");
            // Turns the manifest status code into its display name through enum type 97018. That
            // code is the value RefreshManifestStatus and Get56CDCSTATUSList write as "0" to "5".
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97018 and EnumValueID=OP_APPLY.MANIFESTSTATUS) as MANIFESTSTATUSREF");
            // Takes the customer number of the master business that MASTERNO points to, skipping
            // v_op_bs rows of kind op_apply. TOP 1 without ORDER BY picks an arbitrary row when
            // several match.
            strSql.Append(",(select TOP 1 CUSTNO from v_op_bs where OPLB<>'op_apply'  and BSNO=OP_APPLY.MASTERNO) as BSCUSTNO ");
            strSql.Append(", BSCUSTOMNO,ISPRINTPR ");

            // Two scalar functions run once per returned row to give debit and credit fee-status
            // strings. SetData passes these strings through getfeestatus to turn them into labels.
            strSql.Append(",dbo.F_GetBillDrFeeStatus(OP_APPLY.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(OP_APPLY.BSNO) CRFEESTATUS");

            strSql.Append(" from OP_APPLY  ");

            // WHERE is added only for non-empty text. With no caller condition and no range
            // filter, the query reads the whole table.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The requested sort is turned into ORDER BY text by DatasetSort. An empty result
            // falls back to newest business date first.
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by BsDate Desc ");
            }
            // Runs the finished SQL and maps every row through SetData.
            return SetData(strSql);
        }

        /// <summary>
        /// Builds exactly the SQL text that GetDataList would run, including the range filter and
        /// the ordering, and returns it without executing it. Keep the two column lists in step.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //显示范围的筛选
            #region
            string rangestr = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
                }
            }
            #endregion

            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("BsNo,BsStatus,FeeStatus,BsDate,AccDate,OpDate,Mblno,Hblno,CustNo");
            strSql.Append(",CustomerName,BsType,Vessel,VoyNo,ETD,ETA,PORTLOAD,PORTDISCHARGE");
            strSql.Append(",INPUTBY,OP,SALE,CUSTOMSER,BSSOURCE,BSSOURCEDETAIL");
            strSql.Append(",CORPID,SALEDEPT,PKGS,KGS,NETWEIGHT,CBM,MANIFESTSTATUS");
            strSql.Append(",CUSTOMNO,CUSTOMDATE,INSPECTIONNO,INSPECTIONDATE,INVNO,CONTRACTNO,ARCOUNTRY,GOODSOURCE");
            strSql.Append(",DOCNO,TRADETYPE,REMARK,BOOKNO,BYCUSTOM,ENTERPID,ENTERP,CLEARCUSTOMDATE,ISMOREGOOD,INSPECTSERVICE,CUSTOMSNUM,TRADETERM");
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8");
            strSql.Append(",IsService9,IsService10,IsService11,IsService12,IsService13,IsService14,IsService15,IsService16");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96004 and EnumValueID=OP_APPLY.BsType) as BsTypeREF");
            strSql.Append(",(CASE BsStatus WHEN 1 THEN '锁定' else '未锁定' end) as bsstatusref  ");
            strSql.Append(",(CASE FeeStatus WHEN 1 THEN '锁定' else '未锁定' end) as feestatusref  ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE1') as SERVICE1 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE2') as SERVICE2 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE3') as SERVICE3 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE4') as SERVICE4 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE5') as SERVICE5 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE6') as SERVICE6 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE7') as SERVICE7 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE8') as SERVICE8 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE9') as SERVICE9 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE10') as SERVICE10 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE11') as SERVICE11 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE12') as SERVICE12 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE13') as SERVICE13 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE14') as SERVICE14 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE15') as SERVICE15 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE16') as SERVICE16 ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97018 and EnumValueID=OP_APPLY.MANIFESTSTATUS) as MANIFESTSTATUSREF");
            strSql.Append(",(select TOP 1 CUSTNO from v_op_bs where OPLB<>'op_apply'  and BSNO=OP_APPLY.MASTERNO) as BSCUSTNO ");
            strSql.Append(", BSCUSTOMNO,ISPRINTPR ");

            strSql.Append(",dbo.F_GetBillDrFeeStatus(OP_APPLY.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(OP_APPLY.BSNO) CRFEESTATUS");

            strSql.Append(" from OP_APPLY  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by BsDate Desc ");
            }
            // Only the text is returned; no database call is made here.
            return strSql.ToString();
        }

        /// <summary>
        /// Returns the first OP_APPLY row that matches the condition, or a freshly constructed
        /// model when none does. Unlike the list methods it applies no visibility filter, so the
        /// caller's condition alone decides which row is read.
        /// </summary>
        public static CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            // Selects empty-string constants named DRFEESTATUS and CRFEESTATUS because SetData
            // reads those columns by name and would fail without them. As a result, getfeestatus
            // turns the empty strings into "not entered" (未录入) for both fields of the single
            // record.
            strSql.Append("BsNo,BsStatus,FeeStatus,BsDate,AccDate,OpDate,Mblno,Hblno,CustNo,BSCUSTOMNO,'' DRFEESTATUS,'' CRFEESTATUS,ISPRINTPR ");
            strSql.Append(",CustomerName,BsType,Vessel,VoyNo,ETD,ETA,PORTLOAD,PORTDISCHARGE");
            strSql.Append(",INPUTBY,OP,SALE,CUSTOMSER,BSSOURCE,BSSOURCEDETAIL");
            strSql.Append(",CORPID,SALEDEPT,PKGS,KGS,NETWEIGHT,CBM,MANIFESTSTATUS");
            strSql.Append(",CUSTOMNO,CUSTOMDATE,INSPECTIONNO,INSPECTIONDATE,INVNO,CONTRACTNO,ARCOUNTRY,GOODSOURCE");
            strSql.Append(",DOCNO,TRADETYPE,REMARK,BOOKNO,BYCUSTOM,ENTERPID,ENTERP,CLEARCUSTOMDATE,ISMOREGOOD,INSPECTSERVICE,CUSTOMSNUM,TRADETERM");
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8");
            strSql.Append(",IsService9,IsService10,IsService11,IsService12,IsService13,IsService14,IsService15,IsService16");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96004 and EnumValueID=OP_APPLY.BsType) as BsTypeREF");
            strSql.Append(",(CASE BsStatus WHEN 1 THEN '锁定' else '未锁定' end) as bsstatusref  ");
            strSql.Append(",(CASE FeeStatus WHEN 1 THEN '锁定' else '未锁定' end) as feestatusref  ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE1') as SERVICE1 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE2') as SERVICE2 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE3') as SERVICE3 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE4') as SERVICE4 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE5') as SERVICE5 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE6') as SERVICE6 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE7') as SERVICE7 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE8') as SERVICE8 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE9') as SERVICE9 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE10') as SERVICE10 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE11') as SERVICE11 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE12') as SERVICE12 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE13') as SERVICE13 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE14') as SERVICE14 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE15') as SERVICE15 ");
            strSql.Append(",(Select STATUS from op_apply_service where BSNO=OP_APPLY.BSNO AND OPField='SERVICE16') as SERVICE16 ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97018 and EnumValueID=OP_APPLY.MANIFESTSTATUS) as MANIFESTSTATUSREF");
            strSql.Append(",(select TOP 1 CUSTNO from v_op_bs where OPLB<>'op_apply'  and BSNO=OP_APPLY.MASTERNO) as BSCUSTNO ");

            strSql.Append(" from OP_APPLY  ");

            // Only the caller's condition is applied. An empty condition reads the whole table and
            // keeps the first row the database returns.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            // Reuses SetData, so every column SetData reads must also be selected above.
            List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply> MsOpApplyModelList = SetData(strSql);
            // Extra matching rows are read and then ignored; only the first one is returned.
            if (MsOpApplyModelList.Count > 0)
            {
                return MsOpApplyModelList[0];
            }
            else
            {
                // A blank model stands for "not found", so callers test its fields rather than
                // checking for null.
                return new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply();
            }
        }

        /// <summary>
        /// Executes the SQL and builds one model per row. The caller must select every column read
        /// below, including DRFEESTATUS, CRFEESTATUS, BSCUSTOMNO and ISPRINTPR.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply> lists = new List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply>();
            // The connection comes from the default database entry. The using block on the reader
            // closes it when mapping ends or fails.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply model = new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply();
                    // SqlDataReader matches column names without regard to case after an exact
                    // match fails. For example, "BSSTATUSREF" finds the alias bsstatusref.
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    // Convert.ToBoolean on DBNull throws, so BsStatus and FeeStatus must never be
                    // NULL in OP_APPLY.
                    model.BSSTATUS = Convert.ToBoolean(reader["BSSTATUS"]);
                    model.FEESTATUS = Convert.ToBoolean(reader["FEESTATUS"]);
                    model.BSSTATUSREF = Convert.ToString(reader["BSSTATUSREF"]);
                    model.FEESTATUSREF = Convert.ToString(reader["FEESTATUSREF"]);
                    // The raw debit status string (for example "2:") becomes a label through
                    // getfeestatus. A NULL column gives an empty string, which maps to "not
                    // entered".
                    model.DRFEESTATUS = getfeestatus(Convert.ToString(reader["DRFEESTATUS"]) );
                    
                    model.CRFEESTATUS =getfeestatus( Convert.ToString(reader["CRFEESTATUS"]));

                    // A NULL business date leaves the model's default value in place instead of
                    // throwing.
                    if (reader["BSDATE"] != System.DBNull.Value) model.BSDATE = Convert.ToDateTime(reader["BSDATE"]);
                    model.ETD = Convert.ToString(reader["ETD"]);
                    model.ETA = Convert.ToString(reader["ETA"]);
                    model.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    // If OpDate has a value, its text is copied. If it is NULL and CUSTNO is
                    // non-empty, the field is set to an empty string. If both are empty, the model
                    // default stays.
                    if (reader["OpDate"] != System.DBNull.Value) model.OPDATE = Convert.ToString(reader["OpDate"]);
                    else if (Convert.ToString(reader["CUSTNO"]) != "") model.OPDATE = "";
                    model.MBLNO = Convert.ToString(reader["MBLNO"]);
                    model.HBLNO = Convert.ToString(reader["HBLNO"]);
                    // The model's MANIFESTSTATUS holds the enum display name, not the raw code
                    // stored in the table.
                    model.MANIFESTSTATUS = Convert.ToString(reader["MANIFESTSTATUSREF"]);

                    model.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    model.BSCUSTNO = Convert.ToString(reader["BSCUSTNO"]);

                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.BSTYPE = Convert.ToString(reader["BSTYPE"]);
                    model.BSTYPEREF = Convert.ToString(reader["BsTypeREF"]);
                    model.VESSEL = Convert.ToString(reader["VESSEL"]);
                    model.VOYNO = Convert.ToString(reader["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    model.OP = Convert.ToString(reader["OP"]);
                    model.SALE = Convert.ToString(reader["SALE"]);
                    model.CUSTOMSER = Convert.ToString(reader["CUSTOMSER"]);
                    model.BSSOURCE = Convert.ToString(reader["BSSOURCE"]);
                    model.BSSOURCEDETAIL = Convert.ToString(reader["BSSOURCEDETAIL"]);
                    model.CORPID = Convert.ToString(reader["CORPID"]);
                    model.SALEDEPT = Convert.ToString(reader["SALEDEPT"]);
                    // PKGS, KGS, NETWEIGHT and CBM are converted without a DBNull check, so a NULL
                    // in any of them makes Convert throw and ends the whole read.
                    model.PKGS = Convert.ToInt32(reader["PKGS"]);
                    model.KGS = Convert.ToDecimal(reader["KGS"]);
                    model.NETWEIGHT = Convert.ToDecimal(reader["NETWEIGHT"]);
                    model.CBM = Convert.ToDecimal(reader["CBM"]);
                    model.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    model.BSCUSTOMNO = Convert.ToString(reader["BSCUSTOMNO"]);
                    model.CUSTOMDATE = Convert.ToString(reader["CUSTOMDATE"]);
                    model.INSPECTIONNO = Convert.ToString(reader["INSPECTIONNO"]);
                    model.INSPECTIONDATE = Convert.ToString(reader["INSPECTIONDATE"]);
                    model.INVNO = Convert.ToString(reader["INVNO"]);
                    model.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);
                    model.ARCOUNTRY = Convert.ToString(reader["ARCOUNTRY"]);
                    model.GOODSOURCE = Convert.ToString(reader["GOODSOURCE"]);
                    model.DOCNO = Convert.ToString(reader["DOCNO"]);
                    model.TRADETYPE = Convert.ToString(reader["TRADETYPE"]);
                    model.TRADETERM = Convert.ToString(reader["TRADETERM"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.BOOKNO = Convert.ToString(reader["BOOKNO"]);
                    model.BYCUSTOM = Convert.ToString(reader["BYCUSTOM"]);
                    model.ENTERPID = Convert.ToString(reader["ENTERPID"]);
                    model.ENTERP = Convert.ToString(reader["ENTERP"]);
                    // The customs-clearance date is stored in the model as yyyy-MM-dd text. NULL
                    // leaves the field unset.
                    if(reader["CLEARCUSTOMDATE"]!=System.DBNull.Value) model.CLEARCUSTOMDATE = Convert.ToDateTime(reader["CLEARCUSTOMDATE"]).ToString("yyyy-MM-dd");
                    model.INSPECTSERVICE = Convert.ToString(reader["INSPECTSERVICE"]);
                // ISMOREGOOD and CUSTOMSNUM are nullable in the table and are copied only when
                // present. CUSTOMSNUM must fit in Int16.
                if(reader["ISMOREGOOD"]!=System.DBNull.Value)  model.ISMOREGOOD = Convert.ToBoolean(reader["ISMOREGOOD"]);
                if(reader["CUSTOMSNUM"]!=System.DBNull.Value)  model.CUSTOMSNUM =Convert.ToInt16( reader["CUSTOMSNUM"]);
                    // The IsServiceN flags are copied as text. Other code in this class treats
                    // exactly "1" as enabled.
                    model.IsSERVICE1 = Convert.ToString(reader["IsService1"]);
                    model.IsSERVICE2 = Convert.ToString(reader["IsService2"]);
                    model.IsSERVICE3 = Convert.ToString(reader["IsService3"]);
                    model.IsSERVICE4 = Convert.ToString(reader["IsService4"]);
                    model.IsSERVICE5 = Convert.ToString(reader["IsService5"]);
                    model.IsSERVICE6 = Convert.ToString(reader["IsService6"]);
                    model.IsSERVICE7 = Convert.ToString(reader["IsService7"]);
                    model.IsSERVICE8 = Convert.ToString(reader["IsService8"]);
                    model.IsSERVICE9 = Convert.ToString(reader["IsService9"]);
                    model.IsSERVICE10 = Convert.ToString(reader["IsService10"]);
                    model.IsSERVICE11 = Convert.ToString(reader["IsService11"]);
                    model.IsSERVICE12 = Convert.ToString(reader["IsService12"]);
                    model.IsSERVICE13 = Convert.ToString(reader["IsService13"]);
                    model.IsSERVICE14 = Convert.ToString(reader["IsService14"]);
                    model.IsSERVICE15 = Convert.ToString(reader["IsService15"]);
                    model.IsSERVICE16 = Convert.ToString(reader["IsService16"]);
                    // The SERVICEn statuses come from the op_apply_service subqueries. A NULL
                    // means no service row exists, and the model keeps its default.
                    if (reader["Service1"] != System.DBNull.Value) model.SERVICE1 = Convert.ToString(reader["Service1"]);
                    if (reader["Service2"] != System.DBNull.Value) model.SERVICE2 = Convert.ToString(reader["Service2"]);
                    if (reader["Service3"] != System.DBNull.Value) model.SERVICE3 = Convert.ToString(reader["Service3"]);
                    if (reader["Service4"] != System.DBNull.Value) model.SERVICE4 = Convert.ToString(reader["Service4"]);
                    if (reader["Service5"] != System.DBNull.Value) model.SERVICE5 = Convert.ToString(reader["Service5"]);
                    if (reader["Service6"] != System.DBNull.Value) model.SERVICE6 = Convert.ToString(reader["Service6"]);
                    if (reader["Service7"] != System.DBNull.Value) model.SERVICE7 = Convert.ToString(reader["Service7"]);
                    if (reader["Service8"] != System.DBNull.Value) model.SERVICE8 = Convert.ToString(reader["Service8"]);
                    if (reader["Service9"] != System.DBNull.Value) model.SERVICE9 = Convert.ToString(reader["Service9"]);
                    if (reader["Service10"] != System.DBNull.Value) model.SERVICE10 = Convert.ToString(reader["Service10"]);
                    if (reader["Service11"] != System.DBNull.Value) model.SERVICE11 = Convert.ToString(reader["Service11"]);
                    if (reader["Service12"] != System.DBNull.Value) model.SERVICE12 = Convert.ToString(reader["Service12"]);
                    if (reader["Service13"] != System.DBNull.Value) model.SERVICE13 = Convert.ToString(reader["Service13"]);
                    if (reader["Service14"] != System.DBNull.Value) model.SERVICE14 = Convert.ToString(reader["Service14"]);
                    if (reader["Service15"] != System.DBNull.Value) model.SERVICE15 = Convert.ToString(reader["Service15"]);
                    if (reader["Service16"] != System.DBNull.Value) model.SERVICE16 = Convert.ToString(reader["Service16"]);
                   
                    model.ISPRINTPR = Convert.ToString(reader["ISPRINTPR"]);

                    lists.Add(model);
                }
                // The explicit Close is redundant with the using block but harmless.
                reader.Close();
            }
            return lists;
        }


        /// <summary>
        /// Returns totals over the filtered bills: the bill count, the sum of CUSTOMSNUM, and for
        /// each service how many bills have that service enabled. The same visibility filter as
        /// GetDataList is applied; the sort argument is accepted but no ORDER BY is emitted.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplySum> GetDataListSum(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //显示范围的筛选
            #region
            string rangestr = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
                }
            }
            #endregion

            StringBuilder strSql = new StringBuilder();

            // With no aggregate grouping there is always exactly one result row. COUNT gives 0 on
            // an empty set while SUM gives NULL, which is why SetDataSum checks SUM columns for
            // DBNull.
            strSql.Append("SELECT Count(BSNO) as NOBILL,SUM(CUSTOMSNUM) CUSTOMSNUM");
            // Each CASE counts bills whose flag is exactly '1'. For three bills with IsService2
            // values '1', '0' and NULL, SERVICE2 is 1.
            strSql.Append(",sum(CASE IsService1 WHEN '1' THEN 1 ELSE 0 END) as SERVICE1,sum(CASE IsService2 WHEN '1' THEN 1 ELSE 0 END) as SERVICE2");
            strSql.Append(",sum(CASE IsService3 WHEN '1' THEN 1 ELSE 0 END) as SERVICE3,sum(CASE IsService4 WHEN '1' THEN 1 ELSE 0 END) as SERVICE4");
            strSql.Append(",sum(CASE IsService5 WHEN '1' THEN 1 ELSE 0 END) as SERVICE5,sum(CASE IsService6 WHEN '1' THEN 1 ELSE 0 END) as SERVICE6");
            strSql.Append(",sum(CASE IsService7 WHEN '1' THEN 1 ELSE 0 END) as SERVICE7,sum(CASE IsService8 WHEN '1' THEN 1 ELSE 0 END) as SERVICE8");
            strSql.Append(",sum(CASE IsService9 WHEN '1' THEN 1 ELSE 0 END) as SERVICE9,sum(CASE IsService10 WHEN '1' THEN 1 ELSE 0 END) as SERVICE10");
            strSql.Append(",sum(CASE IsService11 WHEN '1' THEN 1 ELSE 0 END) as SERVICE11,sum(CASE IsService12 WHEN '1' THEN 1 ELSE 0 END) as SERVICE12");
            strSql.Append(",sum(CASE IsService13 WHEN '1' THEN 1 ELSE 0 END) as SERVICE13,sum(CASE IsService14 WHEN '1' THEN 1 ELSE 0 END) as SERVICE14");
            strSql.Append(",sum(CASE IsService15 WHEN '1' THEN 1 ELSE 0 END) as SERVICE15,sum(CASE IsService16 WHEN '1' THEN 1 ELSE 0 END) as SERVICE16");
            strSql.Append(" from OP_APPLY ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The result list holds a single summary row.
            return SetDataSum(strSql);
        }

        /// <summary>
        /// Maps the aggregate row to an MsOpApplySum. Numeric totals that come back NULL (SUM over
        /// no rows) leave the model defaults in place.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplySum> SetDataSum(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplySum> lists = new List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplySum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplySum model = new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplySum();
                    // NOBILL comes from COUNT, which is never NULL, so it needs no DBNull check.
                    model.NOBILL = Convert.ToInt32(reader["NOBILL"]);
                    if (reader["CUSTOMSNUM"] != System.DBNull.Value) model.CUSTOMSNUM = Convert.ToInt32(reader["CUSTOMSNUM"]);
                    if (reader["SERVICE1"] != System.DBNull.Value) model.SERVICE1 = Convert.ToInt32(reader["SERVICE1"]);
                    if (reader["SERVICE2"] != System.DBNull.Value) model.SERVICE2 = Convert.ToInt32(reader["SERVICE2"]);
                    if (reader["SERVICE3"] != System.DBNull.Value) model.SERVICE3 = Convert.ToInt32(reader["SERVICE3"]);
                    if (reader["SERVICE4"] != System.DBNull.Value) model.SERVICE4 = Convert.ToInt32(reader["SERVICE4"]);
                    if (reader["SERVICE5"] != System.DBNull.Value) model.SERVICE5 = Convert.ToInt32(reader["SERVICE5"]);
                    if (reader["SERVICE6"] != System.DBNull.Value) model.SERVICE6 = Convert.ToInt32(reader["SERVICE6"]);
                    if (reader["SERVICE7"] != System.DBNull.Value) model.SERVICE7 = Convert.ToInt32(reader["SERVICE7"]);
                    if (reader["SERVICE8"] != System.DBNull.Value) model.SERVICE8 = Convert.ToInt32(reader["SERVICE8"]);
                    if (reader["SERVICE9"] != System.DBNull.Value) model.SERVICE9 = Convert.ToInt32(reader["SERVICE9"]);
                    if (reader["SERVICE10"] != System.DBNull.Value) model.SERVICE10 = Convert.ToInt32(reader["SERVICE10"]);
                    if (reader["SERVICE11"] != System.DBNull.Value) model.SERVICE11 = Convert.ToInt32(reader["SERVICE11"]);
                    if (reader["SERVICE12"] != System.DBNull.Value) model.SERVICE12 = Convert.ToInt32(reader["SERVICE12"]);
                    if (reader["SERVICE13"] != System.DBNull.Value) model.SERVICE13 = Convert.ToInt32(reader["SERVICE13"]);
                    if (reader["SERVICE14"] != System.DBNull.Value) model.SERVICE14 = Convert.ToInt32(reader["SERVICE14"]);
                    if (reader["SERVICE15"] != System.DBNull.Value) model.SERVICE15 = Convert.ToInt32(reader["SERVICE15"]);
                    if (reader["SERVICE16"] != System.DBNull.Value) model.SERVICE16 = Convert.ToInt32(reader["SERVICE16"]);
                   
                    lists.Add(model);
                }
                reader.Close();
            }
            return lists;
        }

        /// <summary>
        /// Turns a fee-status string from the bill status functions into a display label. Exact
        /// single codes are tested first, then the empty string, and only then substrings, so mixed
        /// strings fall to the partial labels.
        /// </summary>
        public static string getfeestatus(string feestatusint)
        {
            string feestatus = "";
            // The exact matches map as follows: "0:" approved (审核通过), "1:" being entered (录入状态),
            // "2:" submitted for review (提交审核), "8:" partly settled (部分结算), "9:" fully settled
            // (结算完毕), "3:" change requested, "4:" delete requested, "6:" submission rejected and
            // "7:" request rejected.
            if (feestatusint == "0:")
            {
                return "审核通过";
            }
            else
            {
                if (feestatusint == "1:")
                { return "录入状态"; }
                else
                {
                    if (feestatusint == "2:")
                    { return "提交审核"; }
                    else
                    {
                        if (feestatusint == "8:")
                        { return "部分结算"; }
                        else
                        {
                            if (feestatusint == "9:")
                            { return "结算完毕"; }
                            else
                            {
                                // An empty string, which is what a NULL column gives through
                                // Convert.ToString, means no fee has been entered (未录入).
                                if (feestatusint == "")
                                { return "未录入"; }
                                else
                                {
                                    if (feestatusint == "3:")
                                    { return "申请修改"; }
                                    else
                                    {
                                        if (feestatusint == "4:")
                                        { return "申请删除"; }
                                        else
                                        {
                                            if (feestatusint == "6:")
                                            { return "驳回提交"; }
                                            else
                                            {
                                                if (feestatusint == "7:")
                                                { return "驳回申请"; }
                                                else
                                                {
                                                    // Mixed strings are checked in the order 9, then 0,
                                                    // then 2. For example, "0:9:" contains "9:" and
                                                    // reads as partly settled (部分结算) before the "0:"
                                                    // test is reached; "1:0:" reads as partly approved
                                                    // (部分审核).
                                                    if (feestatusint.IndexOf("9:") >-1)
                                                    { return "部分结算"; }
                                                    else
                                                    {
                                                        if (feestatusint.IndexOf("0:") >-1)
                                                        { return "部分审核"; }
                                                        else
                                                        {
                                                            // A string containing "2:" reads as partly submitted
                                                            // (部分提交). Anything matching no rule returns an empty
                                                            // label.
                                                            if (feestatusint.IndexOf("2:") >-1)
                                                            { return "部分提交"; }
                                                            else
                                                                return feestatus;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }

                                }
                            }
                        }

                    }
                }
            }
           
        }

        /// <summary>
        /// Returns the goods lines of op_apply_detail for the given condition, in database order.
        /// The condition must not be null, because Trim is called on it.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("BsNo,SerialNo,GoodsCode,GoodsName,Pkgs,");
            strSql.Append("Price,Total,");
            strSql.Append("Currency,Remark");
            strSql.Append(" from op_apply_detail  ");

            // A blank or whitespace-only condition returns every detail row of every application.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        /// <summary>
        /// Maps each detail row to a model. Numeric columns are converted without DBNull checks, so
        /// a NULL Pkgs, Price or Total throws.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail> SetBodyData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail> lists = new List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail model = new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail();
                    model.BsNo = Convert.ToString(reader["BsNo"]);
                    // SerialNo is read as decimal here, while SaveDetail writes it back as an
                    // Int32 parameter.
                    model.SerialNo = Convert.ToDecimal(reader["SerialNo"]); ;
                    model.GoodsCode = Convert.ToString(reader["GoodsCode"]);
                    model.GoodsName = Convert.ToString(reader["GoodsName"]);
                    model.Pkgs = Convert.ToDecimal(reader["Pkgs"]);
                    model.Price = Convert.ToDecimal(reader["Price"]);
                    model.Total = Convert.ToDecimal(reader["Total"]);
                    model.Currency = Convert.ToString(reader["Currency"]);
                    model.Remark = Convert.ToString(reader["Remark"]);
                    lists.Add(model);
                }
                reader.Close();
            }
            return lists;
        }

        /// <summary>
        /// Reads the sixteen IsServiceFeeN flags and the sixteen IsServiceN flags of the first
        /// matching OP_APPLY row. It returns a blank model when none matches. The condition must
        /// not be null.
        /// </summary>
        public static CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService GetFeeService(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("IsServiceFee1,IsServiceFee2,IsServiceFee3,IsServiceFee4,IsServiceFee5,IsServiceFee6,IsServiceFee7,IsServiceFee8");
            strSql.Append(",IsServiceFee9,IsServiceFee10,IsServiceFee11,IsServiceFee12,IsServiceFee13,IsServiceFee14,IsServiceFee15,IsServiceFee16");
            strSql.Append(",IsSERVICE1,IsSERVICE2,IsSERVICE3,IsSERVICE4,IsSERVICE5,IsSERVICE6,IsSERVICE7,IsSERVICE8");
            strSql.Append(",IsSERVICE9,IsSERVICE10,IsSERVICE11,IsSERVICE12,IsSERVICE13,IsSERVICE14,IsSERVICE15,IsSERVICE16");
            strSql.Append(" from OP_APPLY  ");

            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // One model is built per matching row, but only the first is returned below.
            List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService> lists = new List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService model = new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService();
                    // The DBNull test uses the upper-case alias and the read uses mixed case; both
                    // resolve to the same column because the lookup ignores case.
                    if (reader["IsSERVICEFEE1"] != System.DBNull.Value) model.IsSERVICEFEE1 = Convert.ToString(reader["IsServiceFee1"]);
                    if (reader["IsSERVICEFEE2"] != System.DBNull.Value) model.IsSERVICEFEE2 = Convert.ToString(reader["IsServiceFee2"]);
                    if (reader["IsSERVICEFEE3"] != System.DBNull.Value) model.IsSERVICEFEE3 = Convert.ToString(reader["IsServiceFee3"]);
                    if (reader["IsSERVICEFEE4"] != System.DBNull.Value) model.IsSERVICEFEE4 = Convert.ToString(reader["IsServiceFee4"]);
                    if (reader["IsSERVICEFEE5"] != System.DBNull.Value) model.IsSERVICEFEE5 = Convert.ToString(reader["IsServiceFee5"]);
                    if (reader["IsSERVICEFEE6"] != System.DBNull.Value) model.IsSERVICEFEE6 = Convert.ToString(reader["IsServiceFee6"]);
                    if (reader["IsSERVICEFEE7"] != System.DBNull.Value) model.IsSERVICEFEE7 = Convert.ToString(reader["IsServiceFee7"]);
                    if (reader["IsSERVICEFEE8"] != System.DBNull.Value) model.IsSERVICEFEE8 = Convert.ToString(reader["IsServiceFee8"]);
                    if (reader["IsSERVICEFEE9"] != System.DBNull.Value) model.IsSERVICEFEE9 = Convert.ToString(reader["IsServiceFee9"]);
                    if (reader["IsSERVICEFEE10"] != System.DBNull.Value) model.IsSERVICEFEE10 = Convert.ToString(reader["IsServiceFee10"]);
                    if (reader["IsSERVICEFEE11"] != System.DBNull.Value) model.IsSERVICEFEE11 = Convert.ToString(reader["IsServiceFee11"]);
                    if (reader["IsSERVICEFEE12"] != System.DBNull.Value) model.IsSERVICEFEE12 = Convert.ToString(reader["IsServiceFee12"]);
                    if (reader["IsSERVICEFEE13"] != System.DBNull.Value) model.IsSERVICEFEE13 = Convert.ToString(reader["IsServiceFee13"]);
                    if (reader["IsSERVICEFEE14"] != System.DBNull.Value) model.IsSERVICEFEE14 = Convert.ToString(reader["IsServiceFee14"]);
                    if (reader["IsSERVICEFEE15"] != System.DBNull.Value) model.IsSERVICEFEE15 = Convert.ToString(reader["IsServiceFee15"]);
                    if (reader["IsSERVICEFEE16"] != System.DBNull.Value) model.IsSERVICEFEE16 = Convert.ToString(reader["IsServiceFee16"]);

                    // NULL flags leave the model field at its default. SaveDetail and
                    // PiliangServiceFee compare these values with exactly "1".
                    if (reader["IsSERVICE1"] != System.DBNull.Value) model.IsSERVICE1 = Convert.ToString(reader["IsSERVICE1"]);
                    if (reader["IsSERVICE2"] != System.DBNull.Value) model.IsSERVICE2 = Convert.ToString(reader["IsSERVICE2"]);
                    if (reader["IsSERVICE3"] != System.DBNull.Value) model.IsSERVICE3 = Convert.ToString(reader["IsSERVICE3"]);
                    if (reader["IsSERVICE4"] != System.DBNull.Value) model.IsSERVICE4 = Convert.ToString(reader["IsSERVICE4"]);
                    if (reader["IsSERVICE5"] != System.DBNull.Value) model.IsSERVICE5 = Convert.ToString(reader["IsSERVICE5"]);
                    if (reader["IsSERVICE6"] != System.DBNull.Value) model.IsSERVICE6 = Convert.ToString(reader["IsSERVICE6"]);
                    if (reader["IsSERVICE7"] != System.DBNull.Value) model.IsSERVICE7 = Convert.ToString(reader["IsSERVICE7"]);
                    if (reader["IsSERVICE8"] != System.DBNull.Value) model.IsSERVICE8 = Convert.ToString(reader["IsSERVICE8"]);
                    if (reader["IsSERVICE9"] != System.DBNull.Value) model.IsSERVICE9 = Convert.ToString(reader["IsSERVICE9"]);
                    if (reader["IsSERVICE10"] != System.DBNull.Value) model.IsSERVICE10 = Convert.ToString(reader["IsSERVICE10"]);
                    if (reader["IsSERVICE11"] != System.DBNull.Value) model.IsSERVICE11 = Convert.ToString(reader["IsSERVICE11"]);
                    if (reader["IsSERVICE12"] != System.DBNull.Value) model.IsSERVICE12 = Convert.ToString(reader["IsSERVICE12"]);
                    if (reader["IsSERVICE13"] != System.DBNull.Value) model.IsSERVICE13 = Convert.ToString(reader["IsSERVICE13"]);
                    if (reader["IsSERVICE14"] != System.DBNull.Value) model.IsSERVICE14 = Convert.ToString(reader["IsSERVICE14"]);
                    if (reader["IsSERVICE15"] != System.DBNull.Value) model.IsSERVICE15 = Convert.ToString(reader["IsSERVICE15"]);
                    if (reader["IsSERVICE16"] != System.DBNull.Value) model.IsSERVICE16 = Convert.ToString(reader["IsSERVICE16"]);
                    
                    lists.Add(model);
                }
                reader.Close();
            }
            // An empty result gives a blank model. Its flags are then not "1", so
            // PiliangServiceFee finds no enabled services for that bill.
            if (lists.Count > 0)
            {
                return lists[0];
            }
            else
            {
                return new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService();
            }
        }
        /// <summary>
        /// Returns each distinct enterprise name and id pair used on any application, sorted by
        /// name. Rows where either value is empty or NULL are left out, because &lt;&gt; '' is not
        /// true for NULL.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpApply.ENTERP> GetENTERPLIST()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT distinct ENTERP,ENTERPID from op_apply WHERE ENTERP<>'' AND ENTERPID<>'' ORDER BY ENTERP");

            Database db = DatabaseFactory.CreateDatabase();
            List<CalbeRo.MvcShipping.Models.MsOpApply.ENTERP> lists = new List<CalbeRo.MvcShipping.Models.MsOpApply.ENTERP>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.MsOpApply.ENTERP model = new ENTERP();
                    model.ENTERPID = Convert.ToString(reader["ENTERPID"]); ;
                    // The enterprise name is placed in the model's CUSTOMER field.
                    model.CUSTOMER = Convert.ToString(reader["ENTERP"]);
                    lists.Add(model);
                }
                reader.Close();
            }
            return lists;
        }

        /// <summary>
        /// Counts OP_APPLY rows matching the condition as given, without the visibility filter. The
        /// condition must not be null.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append(" Count(BSNO) AS CT ");
            strSql.Append(" from OP_APPLY  ");

            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int ct = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // COUNT always returns one row, so ct ends up as the count, or 0 when nothing
                // matches.
                while (reader.Read())
                {
                    ct = Convert.ToInt32(reader["CT"]);
                }
                reader.Close();
            }
            return ct;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public static DBResult SaveDetail(CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply headData, List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyDetail> bodyList, string userid)
        {
            // Saves the goods lines of one application in a single transaction. New lines are
            // inserted, existing lines are updated, lines no longer in the list are deleted, and
            // service rows for every service the header no longer enables are removed. It returns
            // a DBResult rather than throwing.
            DBResult dbResult = new DBResult();


            bool IsSERVICE1 = false;
            string GOODSNAME = "";
            CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService model = GetFeeService(" BsNo='" + SqlQuote(headData.BSNO) + "'");
            Database db = DatabaseFactory.CreateDatabase();
            // All statements below share this connection and transaction, so either every insert,
            // update and delete lands or none does.
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // The insert and update commands are built once and reused for each line, with
                    // their parameters cleared and added again on every pass.
                    System.Data.Common.DbCommand dbCommandIns = db.GetSqlStringCommand(@"insert into op_apply_detail (BSNO, SerialNo,GOODSCODE,GOODSNAME,PKGS,PRICE,TOTAL,CURRENCY,Remark) 
                                   values (@BSNO, @SerialNo, @GOODSCODE, @GOODSNAME,@PKGS, @PRICE, @TOTAL, @CURRENCY,@Remark) ");

                    System.Data.Common.DbCommand dbCommandUpd = db.GetSqlStringCommand(@"update op_apply_detail set GOODSCODE=@GOODSCODE,GOODSNAME=@GOODSNAME,PKGS=@PKGS,PRICE=@PRICE,TOTAL=@TOTAL,CURRENCY=@CURRENCY,Remark=@Remark 
                                   where BSNO=@BSNO AND SerialNo=@SerialNo ");
                    // The SerialNo keep-list starts with the value 1000 so that the NOT IN list is
                    // never empty and stays valid SQL when bodyList is null or empty. As a side
                    // effect, a row with SerialNo 1000 is never removed by this delete.
                    string idstr = "(1000";
                    if (bodyList != null)
                    {
                        foreach (var body in bodyList)
                        {
                            // Every line sent back, new or existing, goes into the keep-list. For
                            // serials 1, 2 and 3 the list becomes "(1000,1,2,3)".
                            idstr = idstr + "," + Convert.ToString(body.SerialNo);
                            // A BsNo of "*" marks a line that is not yet stored, so it is inserted
                            // under the header's BSNO. Any other value is treated as an existing
                            // row and updated.
                            if (body.BsNo == "*")
                            {
                                dbCommandIns.Parameters.Clear();
                                db.AddInParameter(dbCommandIns, "@BSNO", DbType.String, headData.BSNO);
                                db.AddInParameter(dbCommandIns, "@SerialNo", DbType.Int32, body.SerialNo);
                                db.AddInParameter(dbCommandIns, "@GOODSCODE", DbType.String, body.GoodsCode);
                                db.AddInParameter(dbCommandIns, "@GOODSNAME", DbType.String, body.GoodsName);
                                db.AddInParameter(dbCommandIns, "@PKGS", DbType.Decimal, body.Pkgs);
                                db.AddInParameter(dbCommandIns, "@PRICE", DbType.Decimal, body.Price);
                                db.AddInParameter(dbCommandIns, "@TOTAL", DbType.Decimal, body.Total);
                                db.AddInParameter(dbCommandIns, "@CURRENCY", DbType.String, body.Currency);
                                db.AddInParameter(dbCommandIns, "@Remark", DbType.String, body.Remark);
                                db.ExecuteNonQuery(dbCommandIns, transaction);
                            }
                            else
                            {
                                dbCommandUpd.Parameters.Clear();
                                // The update is keyed on the header's BSNO plus SerialNo, not on
                                // body.BsNo. A line with a serial that has no stored row updates
                                // nothing and raises no error.
                                db.AddInParameter(dbCommandUpd, "@BSNO", DbType.String, headData.BSNO);
                                db.AddInParameter(dbCommandUpd, "@SerialNo", DbType.Int32, body.SerialNo);
                                db.AddInParameter(dbCommandUpd, "@GOODSCODE", DbType.String, body.GoodsCode);
                                db.AddInParameter(dbCommandUpd, "@GOODSNAME", DbType.String, body.GoodsName);
                                db.AddInParameter(dbCommandUpd, "@PKGS", DbType.Decimal, body.Pkgs);
                                db.AddInParameter(dbCommandUpd, "@PRICE", DbType.Decimal, body.Price);
                                db.AddInParameter(dbCommandUpd, "@TOTAL", DbType.Decimal, body.Total);
                                db.AddInParameter(dbCommandUpd, "@CURRENCY", DbType.String, body.Currency);
                                db.AddInParameter(dbCommandUpd, "@Remark", DbType.String, body.Remark);
                                db.ExecuteNonQuery(dbCommandUpd, transaction);
                            }
                           

                        }
                    }
                    idstr = idstr + ")";
                    // Removes every stored line of this application whose serial was not sent.
                    // With the list "(1000,1,2,3)", a stored serial 4 is deleted.
                    System.Data.Common.DbCommand dbCommandDel = db.GetSqlStringCommand(@"delete from op_apply_detail where BSNO='" + SqlQuote(headData.BSNO) + "' and SerialNo not in " + idstr + "");
                    db.ExecuteNonQuery(dbCommandDel, transaction);

                    #region 删除从表的记录

                    // For each service flag on the header that is not exactly "1" (empty or null
                    // included), the service rows and service detail rows of that OPField are
                    // deleted. Turning a service off therefore discards the data recorded under
                    // it.
                    if (headData.IsSERVICE1 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel1 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE1' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel1, transaction);
                        System.Data.Common.DbCommand dbCommandDel9 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE1' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel9, transaction);

                    }

                    if (headData.IsSERVICE2 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel2 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE2' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel2, transaction);
                        System.Data.Common.DbCommand dbCommandDel10 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE2' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel10, transaction);
                    }

                    if (headData.IsSERVICE3 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel3 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE3' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel3, transaction);
                        System.Data.Common.DbCommand dbCommandDel11 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE3' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel11, transaction);
                    }

                    if (headData.IsSERVICE4 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel4 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE4' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel4, transaction);
                        System.Data.Common.DbCommand dbCommandDel12 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE4' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel12, transaction);
                    }

                    if (headData.IsSERVICE5 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel5 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE5' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel5, transaction);
                        System.Data.Common.DbCommand dbCommandDel13 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE5' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel13, transaction);
                    }

                    if (headData.IsSERVICE6 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel6 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE6' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel6, transaction);
                        System.Data.Common.DbCommand dbCommandDel14 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE6' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel14, transaction);
                    }

                    if (headData.IsSERVICE7 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel7 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE7' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel7, transaction);
                        System.Data.Common.DbCommand dbCommandDel15 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE7' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel15, transaction);
                    }

                    if (headData.IsSERVICE8 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel8 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE8' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel8, transaction);
                        System.Data.Common.DbCommand dbCommandDel16 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE8' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel16, transaction);
                    }

                    // The blocks for services 9 to 16 reuse command variable names from the
                    // earlier blocks; each block has its own scope, so the names do not clash.
                    if (headData.IsSERVICE9 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel1 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE9' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel1, transaction);
                        System.Data.Common.DbCommand dbCommandDel9 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE9' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel9, transaction);
                    }

                    if (headData.IsSERVICE10 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel2 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE10' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel2, transaction);
                        System.Data.Common.DbCommand dbCommandDel10 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE10' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel10, transaction);
                    }

                    if (headData.IsSERVICE11 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel3 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE11' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel3, transaction);
                        System.Data.Common.DbCommand dbCommandDel11 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE11' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel11, transaction);
                    }

                    if (headData.IsSERVICE12 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel4 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE12' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel4, transaction);
                        System.Data.Common.DbCommand dbCommandDel12 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE12' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel12, transaction);
                    }

                    if (headData.IsSERVICE13 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel5 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE13' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel5, transaction);
                        System.Data.Common.DbCommand dbCommandDel13 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE13' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel13, transaction);
                    }

                    if (headData.IsSERVICE14 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel6 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE14' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel6, transaction);
                        System.Data.Common.DbCommand dbCommandDel14 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE14' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel14, transaction);
                    }

                    if (headData.IsSERVICE15 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel7 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE15' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel7, transaction);
                        System.Data.Common.DbCommand dbCommandDel15 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE15' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel15, transaction);
                    }

                    if (headData.IsSERVICE16 != "1")
                    {
                        System.Data.Common.DbCommand dbCommandDel8 = db.GetSqlStringCommand(@"delete from op_apply_service where OPField='SERVICE16' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel8, transaction);
                        System.Data.Common.DbCommand dbCommandDel16 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where OPField='SERVICE16' and BSNO='" + SqlQuote(headData.BSNO) + "'");
                        db.ExecuteNonQuery(dbCommandDel16, transaction);
                    }
                    #endregion
                    // The commit happens only after every line and service cleanup has succeeded.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // Any failure rolls back all changes of this call and returns a generic "save
                    // failed, retry or contact the administrator" message. The exception itself is
                    // not passed on.
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }

            }
            // Success is set only after the using block has closed the connection, and "save
            // succeeded" (保存成功) is put in front of the message.
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;

        }

        /// <summary>
        /// 删除明细及服务记录
        /// </summary>
        /// <returns></returns>
        public static DBResult DeleteDetail(CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply headData)
        {
            // Removes the goods lines, service rows and service detail rows of one application in
            // one transaction. The OP_APPLY row itself is not touched here.
            DBResult dbResult = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {

                    // The three deletes run in this order and all match on the header's BSNO only.
                    System.Data.Common.DbCommand dbCommandDel1 = db.GetSqlStringCommand(@"delete from op_apply_detail where BSNO='" + SqlQuote(headData.BSNO) + "'");
                    db.ExecuteNonQuery(dbCommandDel1, transaction);

                    System.Data.Common.DbCommand dbCommandDel2 = db.GetSqlStringCommand(@"delete from op_apply_service where BSNO='" + SqlQuote(headData.BSNO) + "'");
                    db.ExecuteNonQuery(dbCommandDel2, transaction);

                    System.Data.Common.DbCommand dbCommandDel3 = db.GetSqlStringCommand(@"delete from op_apply_service_detail where BSNO='" + SqlQuote(headData.BSNO) + "'");
                    db.ExecuteNonQuery(dbCommandDel3, transaction);

                    // All three deletes commit together.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // A failure undoes every delete and returns a "delete failed" message without
                    // throwing.
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            // The success message reads "save succeeded" (保存成功), the same text SaveDetail uses.
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }

        /// <summary>
        /// 批量服务项目费用
        /// </summary>
        /// <returns></returns>
        public static DBResult PiliangServiceFee(List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply> billList, List<CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate.MsCodeServiceFeeTemplateDetail> feeList, string userid)
        {

            // Generates ch_fee rows for a batch of bills from one service fee template. For each
            // bill, every template fee that belongs to an enabled service and has not already been
            // generated for that bill is inserted, and a link row is recorded. Everything runs in
            // one transaction, so a failure on any bill leaves no fees for any bill.
            DBResult dbResult = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            #region
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Every generated fee is written through this single parameterised insert.
                    System.Data.Common.DbCommand dbCommandIns = db.GetSqlStringCommand(@"INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                                   EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,
                                   TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO) VALUES
                                   (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency,
                                   @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt,
                                   @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO) ");
                    // The link table ties each generated fee to its template and template fee. Its
                    // TEMPLATEFEEID column is read back below so that a fee is not generated twice
                    // for the same bill.
                    System.Data.Common.DbCommand dbCommandRel = db.GetSqlStringCommand(@"insert into ch_fee_do_service (GID, TEMPLATEID,TEMPLATEFEEID,BSNO,FEEID) 
                                   values (@GID,@TEMPLATEID,@TEMPLATEFEEID,@BSNO,@FEEID) ");


                    #region ch_fee Parameters
                    // These declarations are dropped by Parameters.Clear before each fee is
                    // inserted, so the values always come from the per-fee block further down.
                    db.AddInParameter(dbCommandIns, "@gid", DbType.String);
                    db.AddInParameter(dbCommandIns, "@bsno", DbType.String);
                    db.AddInParameter(dbCommandIns, "@fee_type", DbType.String);
                    db.AddInParameter(dbCommandIns, "@fee_name", DbType.String);
                    db.AddInParameter(dbCommandIns, "@fee_description", DbType.String);
                    db.AddInParameter(dbCommandIns, "@customer_type", DbType.String);
                    db.AddInParameter(dbCommandIns, "@customer_name", DbType.String);
                    db.AddInParameter(dbCommandIns, "@unit", DbType.String);
                    db.AddInParameter(dbCommandIns, "@unit_price", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@quantity", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@amount", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@currency", DbType.String);
                    db.AddInParameter(dbCommandIns, "@exchange_rate", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@reason", DbType.String);
                    db.AddInParameter(dbCommandIns, "@remark", DbType.String);
                    db.AddInParameter(dbCommandIns, "@comm_rate", DbType.Decimal);

                    db.AddInParameter(dbCommandIns, "@enter_operator", DbType.String);
                    db.AddInParameter(dbCommandIns, "@enter_date", DbType.DateTime);
                    db.AddInParameter(dbCommandIns, "@is_open", DbType.String);
                    db.AddInParameter(dbCommandIns, "@is_advance_pay", DbType.String);
                    db.AddInParameter(dbCommandIns, "@sort", DbType.Int16);

                    db.AddInParameter(dbCommandIns, "@fee_status", DbType.Int16);
                    db.AddInParameter(dbCommandIns, "@fee_frt", DbType.String);
                    db.AddInParameter(dbCommandIns, "@taxrate", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@notaxamount", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@acctaxrate", DbType.Decimal);

                    db.AddInParameter(dbCommandIns, "@LINENUM", DbType.Int16);
                    db.AddInParameter(dbCommandIns, "@taxunit_price", DbType.Decimal);
                    db.AddInParameter(dbCommandIns, "@MODIFIEDUSER", DbType.String);
                    db.AddInParameter(dbCommandIns, "@MODIFIEDTIME", DbType.DateTime);
                    db.AddInParameter(dbCommandIns, "@WMSOUTBSNO", DbType.String);
                    #endregion

                    #region ch_fee_do_service Parameters
                    db.AddInParameter(dbCommandRel, "@GID", DbType.String);
                    db.AddInParameter(dbCommandRel, "@TEMPLATEID", DbType.String);
                    db.AddInParameter(dbCommandRel, "@TEMPLATEFEEID", DbType.String);
                    db.AddInParameter(dbCommandRel, "@BSNO", DbType.String);
                    db.AddInParameter(dbCommandRel, "@FEEID", DbType.String);
                    #endregion

                    // Only the template id of the last entry in feeList is kept, so the batch is
                    // treated as one template. When feeList is null or empty the id stays empty,
                    // and only template details with an empty TEMPLATEID can match.
                    String templateID = "";
                    if (feeList != null)
                    {
                        foreach (var feelist in feeList)
                        {

                            CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate.MsCodeServiceFeeTemplateDetail fee = feelist;
                            templateID = fee.TemplateID;
                        }
                    }

                    if (billList != null)
                    {
                        foreach (var bill in billList)
                        {
                            // The bill's service flags are read through GetFeeService on its own
                            // connection, outside this transaction.
                            CalbeRo.MvcShipping.Models.MsOpApply.MsOpApplyFeeService model = GetFeeService(" BSNO='" + SqlQuote(bill.BSNO) + "'");

                            String type = "";
                            // Builds an OR filter over the services enabled on the bill. For
                            // example, if only services 1 and 3 are "1", the filter becomes "(
                            // OPField='SERVICE1'  or OPField='SERVICE3' )".
                            if (model.IsSERVICE1 == "1") if (type == "") type = " OPField='SERVICE1' "; else type = type + " or OPField='SERVICE1' ";
                            if (model.IsSERVICE2 == "1") if (type == "") type = " OPField='SERVICE2' "; else type = type + " or OPField='SERVICE2' ";
                            if (model.IsSERVICE3 == "1") if (type == "") type = " OPField='SERVICE3' "; else type = type + " or OPField='SERVICE3' ";
                            if (model.IsSERVICE4 == "1") if (type == "") type = " OPField='SERVICE4' "; else type = type + " or OPField='SERVICE4' ";
                            if (model.IsSERVICE5 == "1") if (type == "") type = " OPField='SERVICE5' "; else type = type + " or OPField='SERVICE5' ";
                            if (model.IsSERVICE6 == "1") if (type == "") type = " OPField='SERVICE6' "; else type = type + " or OPField='SERVICE6' ";
                            if (model.IsSERVICE7 == "1") if (type == "") type = " OPField='SERVICE7' "; else type = type + " or OPField='SERVICE7' ";
                            if (model.IsSERVICE8 == "1") if (type == "") type = " OPField='SERVICE8' "; else type = type + " or OPField='SERVICE8' ";
                            if (model.IsSERVICE9 == "1") if (type == "") type = " OPField='SERVICE9' "; else type = type + " or OPField='SERVICE9' ";
                            if (model.IsSERVICE10 == "1") if (type == "") type = " OPField='SERVICE10' "; else type = type + " or OPField='SERVICE10' ";
                            if (model.IsSERVICE11 == "1") if (type == "") type = " OPField='SERVICE11' "; else type = type + " or OPField='SERVICE11' ";
                            if (model.IsSERVICE12 == "1") if (type == "") type = " OPField='SERVICE12' "; else type = type + " or OPField='SERVICE12' ";
                            if (model.IsSERVICE13 == "1") if (type == "") type = " OPField='SERVICE13' "; else type = type + " or OPField='SERVICE13' ";
                            if (model.IsSERVICE14 == "1") if (type == "") type = " OPField='SERVICE14' "; else type = type + " or OPField='SERVICE14' ";
                            if (model.IsSERVICE15 == "1") if (type == "") type = " OPField='SERVICE15' "; else type = type + " or OPField='SERVICE15' ";
                            if (model.IsSERVICE16 == "1") if (type == "") type = " OPField='SERVICE16' "; else type = type + " or OPField='SERVICE16' ";

                            // Brackets keep the OR group intact when the AND clauses are appended
                            // next.
                            if (type != "") type = "(" + type + ")";

                            // A bill with no enabled service is skipped and gets no fees.
                            if (type != "")
                            {
                                // Restricts the filter to this template and leaves out template
                                // fees already linked to this bill in ch_fee_do_service. Running
                                // the batch again therefore adds only the fees that are still
                                // missing.
                                type = type + " and TEMPLATEID='"+ SqlQuote(templateID) + "'" + " and GID not in (select TEMPLATEFEEID from ch_fee_do_service where BSNO='" + SqlQuote(bill.BSNO) + "')";

                                // The template details are read with the same Database object and
                                // transaction as the inserts.
                                List<CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate.MsCodeServiceFeeTemplateDetail> DetailModelList = CalbeRo.MvcShipping.DAL.MsCodeServiceFeeTemplateDAL.MsCodeServiceFeeTemplateDAL.GetBodyListtran(type, db, transaction);
                                if (DetailModelList != null)
                                {
                                    foreach (var detaillist in DetailModelList)
                                    {
                                        CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate.MsCodeServiceFeeTemplateDetail detail = detaillist;
                                        // The tax-inclusive unit price is UnitPrice × (1 + TAXRATE
                                        // / 100), rounded to two places with the default
                                        // midpoint-to-even rule. For example, 50 at 6 gives 53.00,
                                        // and 33.33 at 13 gives 37.6629, which becomes 37.66.
                                        decimal taxunit_price = Math.Round(detail.UnitPrice * (1 + detail.TAXRATE / 100), 2);
                                        // The new fee's GID is generated here so that the link row
                                        // below can point to it.
                                        String gid = Guid.NewGuid().ToString();
                                        dbCommandIns.Parameters.Clear();
                                        db.AddInParameter(dbCommandIns, "@gid", DbType.String, gid);
                                        db.AddInParameter(dbCommandIns, "@bsno", DbType.String, bill.BSNO);
                                        db.AddInParameter(dbCommandIns, "@fee_type", DbType.String, detail.FeeType);
                                        db.AddInParameter(dbCommandIns, "@fee_name", DbType.String, detail.FeeName);
                                        db.AddInParameter(dbCommandIns, "@fee_description", DbType.String, "");
                                        db.AddInParameter(dbCommandIns, "@customer_type", DbType.String, detail.CustomerType);
                                        // The customer is the template's own customer when one is
                                        // set. Otherwise, if the customer type is "委托单位" (the
                                        // entrusting party), the bill's customer name is used; in
                                        // every other case the name is empty.
                                        if (detail.CustomerName != "") db.AddInParameter(dbCommandIns, "@customer_name", DbType.String, detail.CustomerName);

                                        else if (detail.CustomerType == "委托单位") db.AddInParameter(dbCommandIns, "@customer_name", DbType.String, bill.CUSTOMERNAME);

                                        
                                        else db.AddInParameter(dbCommandIns, "@customer_name", DbType.String, "");
                                        db.AddInParameter(dbCommandIns, "@unit", DbType.String, detail.Unit);
                                        db.AddInParameter(dbCommandIns, "@unit_price", DbType.Decimal, detail.UnitPrice);
                                        // Quantity is always 1, so amount equals the tax-inclusive
                                        // unit price and notaxamount equals the pre-tax unit
                                        // price.
                                        db.AddInParameter(dbCommandIns, "@quantity", DbType.Decimal, 1);
                                        db.AddInParameter(dbCommandIns, "@amount", DbType.Decimal, taxunit_price);
                                        db.AddInParameter(dbCommandIns, "@currency", DbType.String, detail.Currency);
                                        db.AddInParameter(dbCommandIns, "@exchange_rate", DbType.Decimal, detail.ExchangeRate);
                                        db.AddInParameter(dbCommandIns, "@reason", DbType.String, "");
                                        db.AddInParameter(dbCommandIns, "@remark", DbType.String, "");
                                        db.AddInParameter(dbCommandIns, "@comm_rate", DbType.Decimal, 0);

                                        db.AddInParameter(dbCommandIns, "@enter_operator", DbType.String, userid);
                                        db.AddInParameter(dbCommandIns, "@enter_date", DbType.DateTime, DateTime.Now);
                                        db.AddInParameter(dbCommandIns, "@is_open", DbType.String, "0");
                                        db.AddInParameter(dbCommandIns, "@is_advance_pay", DbType.String, "0");
                                        // New fees are written with fixed values: sort 2, status
                                        // 1, line number 2, no commission, not open and not
                                        // advance-paid, entered by the calling user at the current
                                        // local time.
                                        db.AddInParameter(dbCommandIns, "@sort", DbType.Int16, 2);

                                        db.AddInParameter(dbCommandIns, "@fee_status", DbType.Int16, 1);
                                        db.AddInParameter(dbCommandIns, "@fee_frt", DbType.String, "");
                                        db.AddInParameter(dbCommandIns, "@taxrate", DbType.Decimal, detail.TAXRATE);
                                        db.AddInParameter(dbCommandIns, "@notaxamount", DbType.Decimal, detail.UnitPrice);
                                        db.AddInParameter(dbCommandIns, "@acctaxrate", DbType.Decimal, 0);

                                        db.AddInParameter(dbCommandIns, "@LINENUM", DbType.Int16, 2);
                                        db.AddInParameter(dbCommandIns, "@taxunit_price", DbType.Decimal, taxunit_price);
                                        db.AddInParameter(dbCommandIns, "@MODIFIEDUSER", DbType.String, "");
                                        // MODIFIEDTIME is passed as null, which leaves the column
                                        // empty for a newly generated fee.
                                        db.AddInParameter(dbCommandIns, "@MODIFIEDTIME", DbType.DateTime, null);
                                        db.AddInParameter(dbCommandIns, "@WMSOUTBSNO", DbType.String, "");


                                        db.ExecuteNonQuery(dbCommandIns, transaction);


                                        // Records which template fee produced this ch_fee row.
                                        // This is the row the exclusion subquery above looks for
                                        // on later runs.
                                        dbCommandRel.Parameters.Clear();
                                        db.AddInParameter(dbCommandRel, "@GID", DbType.String, Guid.NewGuid().ToString());
                                        db.AddInParameter(dbCommandRel, "@TEMPLATEID", DbType.String, templateID);
                                        db.AddInParameter(dbCommandRel, "@TEMPLATEFEEID", DbType.String, detail.GID);
                                        db.AddInParameter(dbCommandRel, "@BSNO", DbType.String, bill.BSNO);
                                        db.AddInParameter(dbCommandRel, "@FEEID", DbType.String, gid);
                                        db.ExecuteNonQuery(dbCommandRel, transaction);

                                    }
                                }
                            }

                        }

                    }
                    // The commit happens only after every bill has been processed, so the batch
                    // lands as a whole.
                    transaction.Commit();
                    dbResult.Success = true;
                    dbResult.Message = "生成成功" + dbResult.Message;
                }
                catch (Exception e)
                {
                    // Any failure undoes the fees and links of all bills in this call and returns
                    // a "generation failed" message instead of throwing.
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "生成出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            #endregion
            // On success the message is "generation succeeded" (生成成功), put in front of any
            // existing message text.
            return dbResult;

        }

        /// <summary>
        /// 生成业务编号
        /// </summary>
        /// <returns></returns>
        public static string getCodeRule(String strRULENAME, String strfield, string strETD, String strACCDATE, string strUserID, string strCompanyID)
        {
            // An ETD containing "0001", as DateTime.MinValue prints, counts as no date. With a
            // rule based on the business date, that makes the method return an empty code.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }
        
            String rultstr = "";
            String rulecontent = "";
            String rulecompany = "";
            String ruledept = "";
            String dyhaocode = "";
            int rulenolength = 0;
            int rultint = 0;
            String rultstrold = "";

            // All lookups in this method go through T_ALL_DA as SQL text, outside any transaction.
            EntityDA.T_ALL_DA alldadata = new EntityDA.T_ALL_DA();

            // Finds the code rule by name with RULETYPE 4. Only the first matching row is used.
            DataSet allds = alldadata.GetAllSQL("select * from code_rule where RULENAME='" + SqlQuote(strRULENAME.Trim()) + "' and RULETYPE=4");
            if (allds != null)
            {
                if (allds.Tables[0].Rows.Count > 0)
                {

                    // A rule that is not switched on, or that does not exist, makes the method
                    // return an empty string.
                    if (allds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // The date part of the code comes from one of three sources: the business
                        // date ETD ("业务日期"), the accounting period ACCDATE ("会计期间"), or the
                        // current server time ("自然月份"). Any other RULEDATE value leaves the date
                        // part empty.
                        if (allds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            // ETD must be text that Convert.ToDateTime can parse, or this throws
                            // to the caller.
                            DateTime dt = Convert.ToDateTime(strETD.Trim());
                            // When ISCLEAREDINEARLY is on, the date part is year plus two-digit
                            // month, which restarts the sequence every month. Otherwise it is the
                            // year alone. RULEYEAR "4" gives a four-digit year and "2" a two-digit
                            // year; any other value leaves the date part empty.
                            if (allds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    dyhaocode = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    dyhaocode = dt.ToString("yy") + dt.ToString("MM");
                                }

                            }
                            else
                            {
                                if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    dyhaocode = dt.ToString("yyyy");
                                }
                                else if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    dyhaocode = dt.ToString("yy");
                                }

                            }
                        }
                        else if (allds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            // The accounting-period branch requires ACCDATE and returns an empty
                            // code without it.
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // The accounting period is expected as year-month text. Adding "-01"
                            // makes it a full date for parsing.
                            DateTime dt = Convert.ToDateTime(strACCDATE.Trim() + "-01");
                            if (allds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    dyhaocode = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    dyhaocode = dt.ToString("yy") + dt.ToString("MM");
                                }

                            }
                            else
                            {
                                if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    dyhaocode = dt.ToString("yyyy");
                                }
                                else if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    dyhaocode = dt.ToString("yy");
                                }

                            }
                        }
                        else if (allds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The third branch takes the current date from the database server,
                            // not from the web server's clock.
                            DateTime dt = Convert.ToDateTime(alldadata.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (allds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    dyhaocode = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    dyhaocode = dt.ToString("yy") + dt.ToString("MM");
                                }

                            }
                            else
                            {
                                if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    dyhaocode = dt.ToString("yyyy");
                                }
                                else if (allds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    dyhaocode = dt.ToString("yy");
                                }

                            }
                        }

                        // When ISCOMPANY is set, the code name of the first company linked to the
                        // user fills the 《COMPANY》 placeholder.
                        if (allds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            rulecompany = alldadata.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SqlQuote(strUserID.Trim()) + "')");
                        }
                        // When ISDEPT is set, the department number linked to the user's first
                        // company fills the 《DEPT》 placeholder.
                        if (allds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            ruledept = alldadata.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SqlQuote(strUserID.Trim()) + "')");
                        }

                        // Placeholders that were not filled are replaced by empty strings, so they
                        // never appear in the code.
                        rulecontent = allds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        rulecontent = rulecontent.Replace("《COMPANY》", rulecompany);
                        rulecontent = rulecontent.Replace("《DEPT》", ruledept);

                        // RULENOLENGTH must hold an integer, or int.Parse throws.
                        rulenolength = int.Parse(allds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());

                        // The prefix is assembled in this order: the company's BANKSHEAD, then the
                        // rule content, then the date part. Only the tail after this prefix is
                        // numbered.
                        rultstr = rulecontent + dyhaocode;

                        String banksheadstr = alldadata.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + SqlQuote(strCompanyID.Trim()) + "'");
                        rultstr = banksheadstr + rultstr;

                        // Looks up the highest existing value in the given op_apply column that
                        // starts with the prefix. strfield is spliced in as a column name and must
                        // name a column of op_apply.
                        rultstrold = alldadata.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_apply] where " + strfield + " like '" + SqlQuote(rultstr.Trim()) + "%' order by " + strfield + " DESC");
                        // An empty result is treated as no earlier code, and numbering starts at
                        // 1.
                        if (rultstrold == "")
                        {
                            rultstrold = "1";
                        }
                        else
                        {
                            // The prefix is removed and the rest is parsed as an integer. A tail
                            // that is not purely numeric makes int.Parse throw.
                            rultstrold = rultstrold.Replace(rultstr.Trim(), "");//减去前缀
                            rultint = int.Parse(rultstrold.Trim());
                            rultint = rultint + 1;
                            rultstrold = rultint.ToString();
                        }

                        // The number is padded with leading zeros to RULENOLENGTH digits. For
                        // example, with length 4 and a highest existing tail of "0012", the new
                        // tail is "13", padded to "0013"; with no earlier code it becomes "0001".
                        // A number already longer than the length is left unpadded.
                        for (int i = rulenolength - rultstrold.Length; i >= 1; i--)
                        {
                            rultstrold = "0" + rultstrold;
                        }

                        rultstr = rultstr + rultstrold;

                        return rultstr;

                    }
                }
            }

            // An empty string means no usable rule. It is also returned early when a required date
            // is missing.
            return "";
        }
        /// <summary>
        /// Returns true when at least one ch_fee row exists for the given business number.
        /// </summary>
        public static bool GetFeeCount(string bsno)
        {
            bool isFind = false;
            StringBuilder strSql = new StringBuilder();

            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where bsno='" + SqlQuote(bsno) + "'");

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    int count = Convert.ToInt32(reader["count"]);
                    if (count > 0)
                    {
                        isFind = true;
                    }
                }
                reader.Close();
            }
            return isFind;

        }

        /// <summary>
        /// Sets FEESTATUS to 1 for one application in its own short transaction. The list queries
        /// then show the fee status as "locked".
        /// </summary>
        public static int LockFeeStatus(string tempBSNO)
        {
            int result = 0;
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    SqlParameter[] parms = new SqlParameter[] {
					                                           new SqlParameter("@bsno", SqlDbType.VarChar,100)};
                    parms[0].Value = tempBSNO;

                    // The affected row count is not checked, so a BSNO that matches no row still
                    // returns 1.
                    int rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, @"UPDATE op_apply SET FEESTATUS = 1 WHERE BSNO = @bsno", parms);
                    // The method returns 1 once the update commits.
                    sqlTran.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    // On failure the transaction is rolled back and the exception is thrown again.
                    // Callers therefore see an exception, never a negative result.
                    result = -1;
                    sqlTran.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // The connection is closed through SqlHelper whether the update succeeds or
                    // fails.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary>
        /// Clears FEESTATUS back to 0 for one application, following the same pattern as
        /// LockFeeStatus: it returns 1 on commit and rethrows after a rollback.
        /// </summary>
        public static int UnLockFeeStatus(string tempBSNO)
        {
            int result = 0;
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    SqlParameter[] parms = new SqlParameter[] {
					                                           new SqlParameter("@bsno", SqlDbType.VarChar,100)};
                    parms[0].Value = tempBSNO;

                    int rows = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, @"UPDATE op_apply SET FEESTATUS =0 WHERE BSNO = @bsno", parms);
                    sqlTran.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    sqlTran.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }


        #region
        /// <summary>
        /// Returns the text between the first occurrence of startstr and the first occurrence of
        /// endstr after it, or an empty string when either marker is missing. For example,
        /// "a&lt;x&gt;b&lt;/x&gt;" with "&lt;x&gt;" and "&lt;/x&gt;" gives "b".
        /// </summary>
        public static string GetDataHtmlList(string html, string startstr, string endstr)
        {
            string str = html;
            int charlength = str.Length;
            int strstart = str.IndexOf(startstr);
            if (strstart == -1) return "";
            // Everything up to the end of the start marker is cut off, so the end marker is
            // searched for only after it.
            str = str.Substring(strstart + startstr.Length, charlength - strstart - startstr.Length);

            int strend = str.IndexOf(endstr);
            if (strend == -1) return "";
            str = str.Substring(0, strend);

            return str;
        }
        /// <summary>
        /// Refreshes the stored manifest status code of each given bill from the scraped remote
        /// status for its MBLNO. All updates share one transaction, and each bill's remote query
        /// runs while that transaction is open.
        /// </summary>
        public static  DBResult RefreshManifestStatus(List<CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply> bodyList)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    #region
                    StringBuilder strSqlIns = new StringBuilder();
                    strSqlIns.Append("update op_apply set MANIFESTSTATUS=@MANIFESTSTATUS ");
                    strSqlIns.Append(" where BSNO=@BSNO ");
                    System.Data.Common.DbCommand dbCommandIns = db.GetSqlStringCommand(strSqlIns.ToString());
                    #endregion
                    if (bodyList != null)
                    {

                        foreach (var body in bodyList)
                        {
                            // Each bill costs a login request and a query request. A scrape error
                            // here comes back as a blank status rather than as an exception.
                            CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus clearEnfo = GetManifestSTATUSList(body.MBLNO,body.BSNO);

                            // A bill whose status is not marked as declared keeps its current
                            // MANIFESTSTATUS unchanged.
                            if (clearEnfo.ISPREPARED == false)
                            { 
                                
                            }
                            else
                            {
                                // The furthest stage wins: loading released gives 5, bill released
                                // 4, customs released 3, arrived 2, declared only 1. For example,
                                // a row that is both arrived and customs released gets "3".
                                String MANIFESTSTATUS = "0";
                                if (clearEnfo.ISLOADCLEAR)
                                {
                                    MANIFESTSTATUS = "5";
                                }
                                else if (clearEnfo.ISBILLCLEAR)
                                {
                                    MANIFESTSTATUS = "4";
                                }
                                else if (clearEnfo.ISCUSTOMCLEAR)
                                {
                                    MANIFESTSTATUS = "3";
                                }
                                else if (clearEnfo.ISARRIVAL)
                                {
                                    MANIFESTSTATUS = "2";
                                }
                                else if (clearEnfo.ISPREPARED)
                                {
                                    MANIFESTSTATUS = "1";
                                }
                                
                                    // The update command is reused, with its parameters cleared
                                    // and added again for each bill.
                                    dbCommandIns.Parameters.Clear();
                                    db.AddInParameter(dbCommandIns, "@MANIFESTSTATUS", DbType.String,MANIFESTSTATUS);
                                    db.AddInParameter(dbCommandIns, "@BSNO", DbType.String, body.BSNO);
                                    db.ExecuteNonQuery(dbCommandIns, transaction);

                               
                            }
                        }
                        
                    }

                    // All status updates of this call commit together.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // A failure undoes every update of the batch and returns an "update failed"
                    // message without throwing.
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "更新出现错误，请重试或联系系统管理员";
                    return dbResult;
                }

            }
            dbResult.Success = true;
            dbResult.Message = "更新成功" + dbResult.Message;
            return dbResult;


        }
        /// <summary>
        /// Scrapes the remote manifest status for one MBLNO, returns the raw result page in Data,
        /// writes the status code of the first data row to the given bsno and puts its display
        /// label in Message. Any exception sets Success to false with an error message instead of
        /// propagating.
        /// </summary>
        public static DBResult Get56CDCSTATUSList(String mblno,String bsno)
        {
            DBResult dbResult = new DBResult();
            dbResult.Success = true;
            List<CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus> lists = new List<CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus>();
 
            try
            {
                // The first POST submits the login form. Only the cookie it returns is used, for
                // the query that follows.
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://cdp.qdcdc.com/CDP/Login.aspx",
                    Referer = "http://cdp.qdcdc.com/CDP/Login.aspx",
                    Encoding = null,
                    Host = "56.qdcdc.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwULLTE2NDY3NDYxOTEPFgIeCWF1dGhMZXZlbAIBZGQFDBMiaM5jeSqYOP96II7WoW0oyc%2BSfvVv%2FGIrZ%2FP5bg%3D%3D&__EVENTVALIDATION=%2FwEWAgLO2Kj0DALLr40TnsCiM32qLiMK44G5moITtUwkOOjKlsY5RQB7pzBatDk%3D&user_name=YOUR_USER_NAME&password=YOUR_PASSWORD&hdSuccess=true",
                    Method = "POST",
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                // The session cookie carries the login over to the query request.
                String returnCookie = result.Cookie;


                http = new DotNet4.Utilities.HttpHelper();
                // The query form posts the bill number by appending mblno unencoded to the form
                // body.
                item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://cdp.qdcdc.com/CDP/MftQuery/BillExportQuery.aspx",
                    Referer = "http://cdp.qdcdc.com/CDP/MftQuery/BillExportQuery.aspx",
                    Encoding = null,
                    Host = "cdp.qdcdc.com",
                    Cookie = returnCookie,
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwUKLTExMzU1MTk4OGRktjQbcTwrtROJIB0DnKW%2FD24wHlo1MdO2yN13vwaX7GI%3D&__EVENTVALIDATION=%2FwEWGAK%2FttbiCQKj%2B6LoDwLooeTACQLu%2F%2Fi7CwLa9PCNDgLp7r6qDgLblJqhCgLV3JGHCALkwOjWBQLD2Y%2F%2FAwKYnc6YDwLJ7LFVAuDmrTwCvf3v3AcCluH%2BPgKs37SpCwKqgp2pDQLZ1tnQDQLol%2BuuCQLT4ZKcAQKklPGiDwLB043aDwLAkeEVAoba9d8KBTCeVFBSa01eOoxl%2FjKz%2Fc7CpJUHsEtTic89nJEP3hM%3D&txtIMO=&txtTransportName=&txtVoyageNo=&txtBillNo=" + mblno + "&LinkButtonQuery=%E6%9F%A5%E8%AF%A2&hdSelectRow=&hdData=&hdCols=%E5%BA%8F%E5%8F%B7%2C%E5%87%BA%E5%8F%A3%E6%8F%90%E5%8D%95%E5%8F%B7%2C%E8%BF%90%E8%BE%93%E5%B7%A5%E5%85%B7%E4%BF%A1%E6%81%AF%2C%E6%80%BB%E5%8D%95%2F%E5%88%86%E5%8D%95%2C%E9%A2%84%E9%85%8D%E8%88%B1%E5%8D%95%2C%E5%87%BA%E5%8F%A3%E8%BF%90%E6%8A%B5%E6%8A%A5%E5%91%8A%2C%E8%90%BD%E8%B4%A7%E6%94%B9%E9%85%8D%E7%8A%B6%E6%80%81%2C%E5%87%BA%E5%8F%A3%E8%A3%85%E8%BD%BD%2C%E5%87%BA%E5%8F%A3%E7%90%86%E8%B4%A7%2C%E5%87%BA%E5%8F%A3%E6%8A%A5%E5%85%B3%E7%8A%B6%E6%80%81%2C%E6%8F%90%E5%8D%95%E6%94%BE%E8%A1%8C%2C%E8%BD%AC%E5%8F%91%E7%8A%B6%E6%80%81&hdChildHide=&hdColsHide=&hdColSpan=%E6%8F%90%E5%8D%95%E5%8F%B7&hdMutiQuery=&hdReturnResult=&hdLoadMarkText=&hdArrivalMarkText=&hdEmptyResult=&hdTalMarkText=&hdBillRelStatus=",
                    Method = "POST",
                };
                result = http.GetHtml(item);
                // The relative stylesheet path in the page is rewritten to an absolute one, so the
                // HTML in Data keeps its styling when it is shown elsewhere.
                result.Html = result.Html.Replace("../Css/NewMftQueryStyle.css","http://56.qdcdc.com/cnm/Css/NewMftQueryStyle.css");
                dbResult.Data = result.Html;


                // Takes the text between the tbData table marker and the end of the table. When
                // there is no such table the text is empty, the Remove call that follows throws,
                // and the catch turns that into a failed result.
                String tablecontent = GetDataHtmlList(result.Html, "id=\"tbData\"", "</table>");
                //去掉头

                tablecontent = tablecontent.Remove(tablecontent.IndexOf("</tr>"), 5);
                // Drops the header row's closing tag and the rest of the table's opening tag, so
                // the loop starts at the first row.
                tablecontent = tablecontent.Remove(0, tablecontent.IndexOf(">") + 1);

                // The rows are parsed only when table text remains after the header is stripped.
                if (tablecontent != "")
                {
                    Int32 oneint = 1;
                    // Each pass cuts the text up to and including the next "</tr>" and moves the
                    // rest forward, so the loop ends once no row end is left.
                    while (tablecontent.IndexOf("</tr>") >= 0)
                    {

                        int stringloca = tablecontent.IndexOf("</tr>");

                        String onetr = tablecontent.Substring(0, stringloca + 5);
                        tablecontent = tablecontent.Substring(stringloca + 5, tablecontent.Length - stringloca - 5);

                        // Strips everything through "<tr" and the closing "</tr>", leaving the
                        // row's cells.
                        onetr = onetr.Remove(0, onetr.IndexOf("<tr") + 3);
                        onetr = onetr.Remove(onetr.IndexOf("</tr>"), 5);

                        // Every space is removed from the row, so a tag such as "<td class"
                        // becomes "<tdclass". The "<td" search below and the "<bstyle=" comparison
                        // both rely on this.
                        onetr = onetr.Replace(" ", "");
                        onetr = onetr.Replace("/r/n ", "");
                        Int32 tdnumber = 1;

                        bool IsMove = false;
                        // Rows 1 and 2 by the counter are header rows and are skipped.
                        switch (oneint)
                        {
                            case 1: break;
                            case 2: break;
                            default:
                                // Rows of 40 characters or fewer after space removal hold no
                                // usable cells and are skipped.
                                if (onetr.Length <= 40)
                                {

                                }
                                else
                                {
                                    CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus clearEnfo = new CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus();

                                    // Cells are numbered from 1 in page order. For each cell the
                                    // text up to "</td>" is cut off and its opening tag removed.
                                    while (onetr.IndexOf("<td") >= 0)
                                    {
                                        int onetrstringloca = onetr.IndexOf("</td>");

                                        String tdcontext = onetr.Substring(0, onetrstringloca + 5);
                                        onetr = onetr.Substring(onetrstringloca + 5, onetr.Length - onetrstringloca - 5);
                                        tdcontext = tdcontext.Remove(tdcontext.IndexOf("</td>"), 5);
                                        tdcontext = tdcontext.Remove(0, tdcontext.IndexOf(">") + 1);

                                        tdcontext = tdcontext.Replace("\r\n", "");
                                        tdcontext = tdcontext.Replace(" ", "");
                                        // The first cell has one more leading tag stripped. Its
                                        // text decides whether the row is a real bill row.
                                        if (tdnumber == 1)
                                        {
                                            tdcontext = tdcontext.Remove(0, tdcontext.IndexOf(">") + 1);
                                            // A total row ("合计：") or the red "no data" marker
                                            // ("暂无相关数据") is not kept. Any other first cell marks
                                            // the row as data.
                                            if (tdcontext == "合计：" || tdcontext == "<bstyle=\"color:Red\">暂无相关数据</b>") IsMove = false;
                                            else IsMove = true;
                                        }
                                        


                                        // The status columns are read by fixed position. Cells 11
                                        // and 12 are the declaration text and its "accepted"
                                        // (接受申报) test, 13 and 14 arrival and "arrived normally"
                                        // (运抵正常), 15 document release (单证放行), 16 and 17 bill
                                        // release and "released" (已放行), and 19 and 20 loading and
                                        // "loading agreed" (同意装载). Cell 18 is not read.
                                        if (tdnumber == 11)
                                        {
                                            clearEnfo.PREPAREDSTR = tdcontext;
                                        }
                                        if (tdnumber == 12)
                                        {
                                            if (tdcontext.IndexOf("接受申报") > -1) clearEnfo.ISPREPARED = true;
                                        }
                                        if (tdnumber == 13)
                                        {
                                            clearEnfo.ARRIVALSTR = tdcontext;
                                        }
                                        if (tdnumber == 14)
                                        {
                                            if (tdcontext.IndexOf("运抵正常") > -1) clearEnfo.ISARRIVAL = true;
                                        }
                                        
                                        if (tdnumber == 15)
                                        {
                                            if (tdcontext.IndexOf("单证放行") > -1) 
                                            { 
                                                clearEnfo.ISCUSTOMCLEAR = true; 
                                                clearEnfo.CUSTOMCLEARSTR=tdcontext.Replace("单证放行","");
                                            }
                                        }
                                        if (tdnumber == 16)
                                        {
                                            clearEnfo.BILLCLEARSTR = tdcontext;
                                        }
                                        if (tdnumber == 17)
                                        {
                                            if (tdcontext.IndexOf("已放行") > -1) clearEnfo.ISBILLCLEAR = true;
                                        }
                                        if (tdnumber == 19)
                                        {
                                           clearEnfo.LOADCLEARSTR=tdcontext;
                                        }
                                        if (tdnumber == 20)
                                        {
                                            if (tdcontext.IndexOf("同意装载") > -1) clearEnfo.ISLOADCLEAR = true;
                                        }
                                        tdnumber += 1;
                                    }
                                    
                                    // Only rows flagged as data by their first cell are added to
                                    // the results.
                                    if(IsMove) lists.Add(clearEnfo);
                                }
                                break;

                        }


                        oneint += 1;
                    }
                }

                // The status is written only when at least one data row was found.
                if (lists.Count > 0)
                {

                    Database db = DatabaseFactory.CreateDatabase();
                    
                    using (DbConnection connection = db.CreateConnection())
                    {
                        connection.Open();
                        StringBuilder strSqlIns = new StringBuilder();
                        strSqlIns.Append("update op_apply set MANIFESTSTATUS=@MANIFESTSTATUS ");
                        strSqlIns.Append(" where BSNO=@BSNO ");
                        System.Data.Common.DbCommand dbCommandIns = db.GetSqlStringCommand(strSqlIns.ToString());
                        if (lists != null)
                        {
                            // Only the first data row is used, even when the query returns
                            // several.
                            CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus status = lists[0];

                            // A row not marked as declared writes nothing and leaves Message
                            // unset.
                            if (status.ISPREPARED == false)
                            {
                            }
                            else
                            {
                                // The same priority as RefreshManifestStatus applies, with a label
                                // added for the caller: loading released 5 (装载放行), bill released 4
                                // (提单放行), customs released 3 (报关放行), arrived 2 (运抵正常), declared 1
                                // (预配舱单).
                                String MANIFESTSTATUS = "无状态";
                                String MANIFESTSTATUSint = "0";
                                if (status.ISLOADCLEAR)
                                {
                                    MANIFESTSTATUSint = "5";
                                    MANIFESTSTATUS = "装载放行";
                                }
                                else if (status.ISBILLCLEAR)
                                {
                                    MANIFESTSTATUSint = "4";
                                    MANIFESTSTATUS = "提单放行";
                                }
                                else if (status.ISCUSTOMCLEAR)
                                {
                                    MANIFESTSTATUSint = "3";
                                    MANIFESTSTATUS = "报关放行";
                                }
                                else if (status.ISARRIVAL)
                                {
                                    MANIFESTSTATUSint = "2";
                                    MANIFESTSTATUS = "运抵正常";
                                }
                                else if (status.ISPREPARED)
                                {
                                    MANIFESTSTATUSint = "1";
                                    MANIFESTSTATUS = "预配舱单";
                                }

                                dbCommandIns.Parameters.Clear();
                                db.AddInParameter(dbCommandIns, "@MANIFESTSTATUS", DbType.String, MANIFESTSTATUSint);
                                db.AddInParameter(dbCommandIns, "@BSNO", DbType.String, bsno);
                                // This update runs on its own command without the opened
                                // connection or any transaction, and is keyed on the bsno
                                // argument, not on the scraped bill.
                                db.ExecuteNonQuery(dbCommandIns);
                                // The display label of the chosen stage is returned in Message.
                                dbResult.Message = MANIFESTSTATUS;
                            }
                        }
                    }
                }

              
            }
            catch
            {
                // Any exception, from the requests, the parsing or the update, ends here as a
                // generic "data retrieval failed" message.
                dbResult.Success = false;
                dbResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }



            return dbResult;
        }

        /// <summary>
        /// Returns the parsed remote status of the first data row for the given MBLNO, using the
        /// same login, query and parsing steps as Get56CDCSTATUSList. It writes nothing to the
        /// database, and the bsno argument is not used.
        /// </summary>
        public static CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus GetManifestSTATUSList(String mblno, String bsno)
        {
            List<CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus> lists = new List<CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus>();

            try
            {


                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://cdp.qdcdc.com/CDP/Login.aspx",
                    Referer = "http://cdp.qdcdc.com/CDP/Login.aspx",
                    Encoding = null,
                    Host = "56.qdcdc.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwULLTE2NDY3NDYxOTEPFgIeCWF1dGhMZXZlbAIBZGQFDBMiaM5jeSqYOP96II7WoW0oyc%2BSfvVv%2FGIrZ%2FP5bg%3D%3D&__EVENTVALIDATION=%2FwEWAgLO2Kj0DALLr40TnsCiM32qLiMK44G5moITtUwkOOjKlsY5RQB7pzBatDk%3D&user_name=YOUR_USER_NAME&password=YOUR_PASSWORD&hdSuccess=true",
                    Method = "POST",
                };
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                String returnCookie = result.Cookie;


                http = new DotNet4.Utilities.HttpHelper();
                item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://cdp.qdcdc.com/CDP/MftQuery/BillExportQuery.aspx",
                    Referer = "http://cdp.qdcdc.com/CDP/MftQuery/BillExportQuery.aspx",
                    Encoding = null,
                    Host = "cdp.qdcdc.com",
                    Cookie = returnCookie,
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwUKLTExMzU1MTk4OGRktjQbcTwrtROJIB0DnKW%2FD24wHlo1MdO2yN13vwaX7GI%3D&__EVENTVALIDATION=%2FwEWGAK%2FttbiCQKj%2B6LoDwLooeTACQLu%2F%2Fi7CwLa9PCNDgLp7r6qDgLblJqhCgLV3JGHCALkwOjWBQLD2Y%2F%2FAwKYnc6YDwLJ7LFVAuDmrTwCvf3v3AcCluH%2BPgKs37SpCwKqgp2pDQLZ1tnQDQLol%2BuuCQLT4ZKcAQKklPGiDwLB043aDwLAkeEVAoba9d8KBTCeVFBSa01eOoxl%2FjKz%2Fc7CpJUHsEtTic89nJEP3hM%3D&txtIMO=&txtTransportName=&txtVoyageNo=&txtBillNo=" + mblno + "&LinkButtonQuery=%E6%9F%A5%E8%AF%A2&hdSelectRow=&hdData=&hdCols=%E5%BA%8F%E5%8F%B7%2C%E5%87%BA%E5%8F%A3%E6%8F%90%E5%8D%95%E5%8F%B7%2C%E8%BF%90%E8%BE%93%E5%B7%A5%E5%85%B7%E4%BF%A1%E6%81%AF%2C%E6%80%BB%E5%8D%95%2F%E5%88%86%E5%8D%95%2C%E9%A2%84%E9%85%8D%E8%88%B1%E5%8D%95%2C%E5%87%BA%E5%8F%A3%E8%BF%90%E6%8A%B5%E6%8A%A5%E5%91%8A%2C%E8%90%BD%E8%B4%A7%E6%94%B9%E9%85%8D%E7%8A%B6%E6%80%81%2C%E5%87%BA%E5%8F%A3%E8%A3%85%E8%BD%BD%2C%E5%87%BA%E5%8F%A3%E7%90%86%E8%B4%A7%2C%E5%87%BA%E5%8F%A3%E6%8A%A5%E5%85%B3%E7%8A%B6%E6%80%81%2C%E6%8F%90%E5%8D%95%E6%94%BE%E8%A1%8C%2C%E8%BD%AC%E5%8F%91%E7%8A%B6%E6%80%81&hdChildHide=&hdColsHide=&hdColSpan=%E6%8F%90%E5%8D%95%E5%8F%B7&hdMutiQuery=&hdReturnResult=&hdLoadMarkText=&hdArrivalMarkText=&hdEmptyResult=&hdTalMarkText=&hdBillRelStatus=",
                    Method = "POST",
                };
                result = http.GetHtml(item);
                // When the result has no tbData table, the Remove that follows throws and the
                // empty catch below turns it into a blank status.
                String tablecontent = GetDataHtmlList(result.Html, "id=\"tbData\"", "</table>");
                //去掉头

                tablecontent = tablecontent.Remove(tablecontent.IndexOf("</tr>"), 5);
                // Drops the rest of the table's opening tag, so row parsing starts at the first
                // row.
                tablecontent = tablecontent.Remove(0, tablecontent.IndexOf(">") + 1);

                if (tablecontent != "")
                {
                    Int32 oneint = 1;
                    while (tablecontent.IndexOf("</tr>") >= 0)
                    {

                        int stringloca = tablecontent.IndexOf("</tr>");

                        String onetr = tablecontent.Substring(0, stringloca + 5);
                        tablecontent = tablecontent.Substring(stringloca + 5, tablecontent.Length - stringloca - 5);

                        onetr = onetr.Remove(0, onetr.IndexOf("<tr") + 3);
                        onetr = onetr.Remove(onetr.IndexOf("</tr>"), 5);

                        onetr = onetr.Replace(" ", "");
                        onetr = onetr.Replace("/r/n ", "");
                        Int32 tdnumber = 1;

                        bool IsMove = false;
                        // As in Get56CDCSTATUSList, rows 1 and 2 are skipped as headers and every
                        // later row is parsed by cell position.
                        switch (oneint)
                        {
                            case 1: break;
                            case 2: break;
                            default:
                                if (onetr.Length <= 40)
                                {

                                }
                                else
                                {
                                    CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus clearEnfo = new CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus();

                                    while (onetr.IndexOf("<td") >= 0)
                                    {
                                        int onetrstringloca = onetr.IndexOf("</td>");

                                        String tdcontext = onetr.Substring(0, onetrstringloca + 5);
                                        onetr = onetr.Substring(onetrstringloca + 5, onetr.Length - onetrstringloca - 5);
                                        tdcontext = tdcontext.Remove(tdcontext.IndexOf("</td>"), 5);
                                        tdcontext = tdcontext.Remove(0, tdcontext.IndexOf(">") + 1);

                                        tdcontext = tdcontext.Replace("\r\n", "");
                                        tdcontext = tdcontext.Replace(" ", "");
                                        if (tdnumber == 1)
                                        {
                                            tdcontext = tdcontext.Remove(0, tdcontext.IndexOf(">") + 1);
                                            if (tdcontext == "合计：" || tdcontext == "<bstyle=\"color:Red\">暂无相关数据</b>") IsMove = false;
                                            else IsMove = true;
                                        }



                                        if (tdnumber == 11)
                                        {
                                            clearEnfo.PREPAREDSTR = tdcontext;
                                        }
                                        if (tdnumber == 12)
                                        {
                                            if (tdcontext.IndexOf("接受申报") > -1) clearEnfo.ISPREPARED = true;
                                        }
                                        if (tdnumber == 13)
                                        {
                                            clearEnfo.ARRIVALSTR = tdcontext;
                                        }
                                        if (tdnumber == 14)
                                        {
                                            if (tdcontext.IndexOf("运抵正常") > -1) clearEnfo.ISARRIVAL = true;
                                        }

                                        if (tdnumber == 15)
                                        {
                                            if (tdcontext.IndexOf("单证放行") > -1)
                                            {
                                                clearEnfo.ISCUSTOMCLEAR = true;
                                                clearEnfo.CUSTOMCLEARSTR = tdcontext.Replace("单证放行", "");
                                            }
                                        }
                                        if (tdnumber == 16)
                                        {
                                            clearEnfo.BILLCLEARSTR = tdcontext;
                                        }
                                        if (tdnumber == 17)
                                        {
                                            if (tdcontext.IndexOf("已放行") > -1) clearEnfo.ISBILLCLEAR = true;
                                        }
                                        if (tdnumber == 19)
                                        {
                                            clearEnfo.LOADCLEARSTR = tdcontext;
                                        }
                                        if (tdnumber == 20)
                                        {
                                            if (tdcontext.IndexOf("同意装载") > -1) clearEnfo.ISLOADCLEAR = true;
                                        }
                                        tdnumber += 1;
                                    }

                                    // Only rows whose first cell is neither the total line nor the
                                    // no-data marker are kept.
                                    if (IsMove) lists.Add(clearEnfo);
                                }
                                break;

                        }


                        oneint += 1;
                    }
                }
            }
            catch
            {

            }
            // Every failure is swallowed. A blank status object means "no data" to
            // RefreshManifestStatus, which then skips the bill.
            if (lists.Count > 0) return lists[0];
            else return new CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeCustomStatus(); ;
        }

        #endregion

        #region 获取登录用户的显示范围权限
        /// <summary>
        /// Builds the visibility WHERE fragment for the user's level on the 'modOpApplyOpwt'
        /// permission. The list queries AND this fragment onto their conditions. The tb argument
        /// and the operate range are read but do not change the result.
        /// </summary>
        public static String GetRangDAStr(String tb, String userid,string username,string companyid)
        {

            String rangedastr = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The user's permission row is looked up by user id, and deleted rows are ignored.
            strSql.Append("  where [NAME]='modOpApplyOpwt' and USERID='" + SqlQuote(userid) + "' and ISDELETE=0");
            // Without a permission row both levels default to "4", which limits the user to their
            // own bills.
            String visiblerange = "4";
            String operaterange = "4";

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Only the first permission row is read; any further rows are ignored.
                while (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }

            CalbeRo.EntityDA.RangeDA rdadata;
            String deptname;

            // Levels 4 and 3 give the same filter: bills where OP or INPUTBY equals the passed
            // name.
            if (visiblerange == "4")
            {
                rangedastr = " (OP='" + SqlQuote(username) + "' OR INPUTBY='" + SqlQuote(username) + "')";
            }
            else if (visiblerange == "3")
            {
                rangedastr = " (OP='" + SqlQuote(username) + "' OR INPUTBY='" + SqlQuote(username) + "')";
            }
            else if (visiblerange == "2")
            {
                // Level 2 shows bills whose OP or INPUTBY is the display name of any user who is
                // linked to the given company and is in the same department as this user, as
                // returned by RangeDA.
                rdadata = new CalbeRo.EntityDA.RangeDA();
                deptname = rdadata.GetDEPTNAME(userid);
                rangedastr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='"+SqlQuote(companyid)+"') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(deptname) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(deptname) + "')))";
            }
            else if (visiblerange == "1")
            {
                // Level 1 widens this to the display name of any user linked to the given company.
                rangedastr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(companyid) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(companyid)+"')))";
            }
            else if (visiblerange == "0")
            {
                // Level 0 returns an always-true clause, so every bill is visible.
                rangedastr = " 1=1 ";
            }

            // Any other level gives an empty string, and the callers then add no visibility filter
            // at all.
            return rangedastr;
        }
        #endregion

        /// <summary>
        /// Prepares a text value for a SQL string literal by doubling each single quote, so "A'B"
        /// becomes "A''B". Null comes back as null, which C# string concatenation then inserts as
        /// an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }

    }
}
