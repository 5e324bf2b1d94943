/*
 * Reads and updates rows of OP_AIRE and op_aire_bill by building SQL text with StringBuilder and
 * mapping each reader row onto MsOpAire or MsOpAireBill models. Most list methods first call
 * GetRangDAStr to get a visibility predicate from the user's authority row. They AND that
 * predicate onto the caller's condition, add an ORDER BY and pass the builder to SetData or
 * SetBillData, which run it on the default Enterprise Library database. Caller conditions and sort
 * text are spliced in as raw SQL, while values the class inserts itself go through QuoteSql and
 * column names through QuoteName. getCodeRule derives the next formatted number from a code_rule
 * row and the highest matching value already stored in an op_aire column.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpAire;
using CalbeRo.MvcShipping.Models.MsOpAireBill;
using HcUtility.Comm;


namespace CalbeRo.MvcShipping.DAL.MsOpAireDAL
{
    /// <summary>
    /// Every member is static and nothing is kept between calls; each method obtains the default
    /// Database from DatabaseFactory.CreateDatabase() when it runs, so callers need no setup and no
    /// particular call order.
    /// </summary>
    public class MsOpAireDAL
    {
        /// <summary>
        /// 列出Aire数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>List数据</returns>
        public static List<MsOpAire> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null, string load = null)
        {
            // The predicate is fetched before any SQL is built so it can be merged into
            // strCondition. It may be "1=2", which makes the query return no rows, or an empty
            // string, which adds no restriction at all.
            string temp = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(temp))
            {
                // Both parts are joined with a bare "and" and no parentheses. A caller condition
                // with a top-level OR therefore binds more loosely than the appended predicate, so
                // such a condition must be parenthesised by the caller to stay inside the
                // visibility limit.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + temp;
                }
                else
                {
                    strCondition = temp;
                }
            }
            StringBuilder strSql = new StringBuilder();

            // Only the exact string "true" picks the short form. That form caps the result at 200
            // rows and selects empty strings under SHIPPER, CONSIGNEE, NOTIFYPARTY and AGENT, so
            // SetData still finds those columns but maps them to empty values. Null or any other
            // value takes the full select.
            if (load == "true")
            {
                // BLTYPE is absent from this first line because the shared column list below
                // selects it for both forms, and SetData needs it present.
                strSql.Append("SELECT top 200 B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
                strSql.Append("CONSIGNEEID,NOTIFYPARTYID,'' SHIPPER,'' CONSIGNEE,'' NOTIFYPARTY,AGENTID,'' AGENT,VESSEL,ETD,ETA,");
            }
            else
            {
                strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,");
                strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            }
                // The columns from here on are common to both forms and must include every name
                // SetData reads, since looking up a column the reader does not return throws.
                strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
                strSql.Append("BLFRT,OTFRT,HBLBLFRT,HBLOTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
                strSql.Append("KGS,CBM,CURR,CUSTVALUE,CUSTOMVALUE,CLASS,FEEKGS,PRICE,TTLFREIGHT,OTFEE,HANDINGINFO,ACCOUNTINFO,");
                strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
                strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,INSURANCEER,INSURANCENO,INAMOUT,");
                strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
                strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
                strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
                strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
                strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
                strSql.Append(",PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL");
                // A BSSTATUS or FEESTATUS of 1 becomes 锁定 (locked), and any other value, NULL
                // included, becomes 未锁定 (not locked). SetData copies these labels into BSSTATUSREF
                // and FEESTATUSREF next to the raw flags.
                strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
                strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
                // OPSTATUS is the STATUS of the newest OP_STATUS row with the same BSNO, ordered
                // by COMPTIME and then INPUTTIME, both descending. With no such row the value is
                // NULL, which SetData reads as an empty string and does not assign.
                strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
                strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,TRADETYPE,TRADETERM,ISSUEBY,ISSUEDATE,ISSUEPLACE");
                strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10");
                // The two database functions run once per returned row and give strings that
                // getfeestatus turns into labels. GetData selects empty strings under the same
                // names instead of calling them.
                strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
                strSql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS,ISPRINTPR");
            // The table must be aliased B, because both the OPSTATUS subquery and every predicate
            // GetRangDAStr can return refer to B.
            strSql.Append(" from OP_AIRE B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // MASTERNO=BSNO keeps only rows that are their own master, so rows whose MASTERNO
                // names a different BSNO never appear in this list, whatever the condition says.
                strSql.Append(" where MASTERNO=BSNO AND " + strCondition);
            }
            else {
                strSql.Append(" where MASTERNO=BSNO ");
            }
            // The raw sort argument is converted by DatasetSort.Getsortstring. When that
            // conversion gives an empty string, the list falls back to the newest BSDATE first.
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else {
                strSql.Append(" order by BSDATE desc");
            }
           
            // SetData executes the text and maps every row; when nothing matches, the result is an
            // empty list rather than null.
            return SetData(strSql);
        }

        /// <summary>
        /// 列出Aire数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>List数据</returns>
        public static List<MsOpAire> GetSaleDataList(string strCondition, string username, string sort = null, string load = null)
        {
            // Unlike GetDataList, this method calls no authority lookup and adds no MASTERNO
            // filter. Rows are limited only by SALE matching username and by the caller's
            // condition, and the full column set is always selected.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
            strSql.Append("BLFRT,OTFRT,HBLBLFRT,HBLOTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
            strSql.Append("KGS,CBM,CURR,CUSTVALUE,CUSTOMVALUE,CLASS,FEEKGS,PRICE,TTLFREIGHT,OTFEE,HANDINGINFO,ACCOUNTINFO,");
            strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
            strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,INSURANCEER,INSURANCENO,INAMOUT,");
            strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
            strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
            strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(",PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL");
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,TRADETYPE,TRADETERM,ISSUEBY,ISSUEDATE,ISSUEPLACE");
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10");
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS,ISPRINTPR");
            strSql.Append(" from OP_AIRE B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // username is escaped with QuoteSql and placed before the caller's condition. A
                // null username yields SALE='', because concatenating null adds nothing, so only
                // rows with an empty SALE would match.
                strSql.Append(" where  B.SALE='" + QuoteSql(username) + "' AND " + strCondition);
            }
            else
            {
                strSql.Append(" where B.SALE='" + QuoteSql(username) + "' ");
            }
            // Sorting follows the same rule as GetDataList: the converted sort text if it is
            // non-empty, otherwise newest BSDATE first.
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }

            return SetData(strSql);
        }



        /// <summary>
        /// 列出Aire数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>文本</returns>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The visibility predicate is merged exactly as in GetDataList, so the returned text
            // already carries the user's restriction and refers to the alias B.
            string temp = GetRangDAStr("index", userid, usercode, companyid);
             if (!string.IsNullOrEmpty(temp))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + temp;
                }
                else
                {
                    strCondition = temp;
                }
            }
            // The SQL is returned as text instead of being run. It selects no DRFEESTATUS or
            // CRFEESTATUS columns, so handing it to SetData would throw on the first row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
            strSql.Append("BLFRT,OTFRT,HBLBLFRT,HBLOTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
            strSql.Append("KGS,CBM,CURR,CUSTVALUE,CUSTOMVALUE,CLASS,FEEKGS,PRICE,TTLFREIGHT,OTFEE,HANDINGINFO,ACCOUNTINFO,");
            strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
            strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,INSURANCEER,INSURANCENO,INAMOUT,");
            strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
            strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
            strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(",PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL");
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,TRADETYPE,TRADETERM,ISSUEBY,ISSUEDATE,ISSUEPLACE");
            // ISPRINTPR ends the column list here because this select has no fee-status columns
            // after the service flags.
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,ISPRINTPR");
            strSql.Append(" from OP_AIRE B");
            // There is no MASTERNO=BSNO filter here, so rows of any MASTERNO are included when
            // they meet the condition.
            if (!string.IsNullOrEmpty(strCondition)) {
                strSql.Append(" where " + strCondition);
            }
            // sort is appended verbatim rather than converted through Getsortstring, so it must
            // already be valid ORDER BY text. When it is empty, rows are ordered by ETD and then
            // MBLNO.
            if (!string.IsNullOrEmpty(sort))
            {
                strSql.Append(" order by " + sort);
            }
            else {
                strSql.Append(" order by ETD,MBLNO");
            }
            return strSql.ToString();
        }
        /// <summary>
        /// 获取Aire数据
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>Aire数据</returns>
        public static MsOpAire GetData(string condition)
        {
            // The column list matches the list queries so the shared SetData mapper can read the
            // row unchanged.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
            strSql.Append("BLFRT,OTFRT,HBLBLFRT,HBLOTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
            strSql.Append("KGS,CBM,CURR,CUSTVALUE,CUSTOMVALUE,CLASS,FEEKGS,PRICE,TTLFREIGHT,OTFEE,HANDINGINFO,ACCOUNTINFO,");
            strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
            strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,INSURANCEER,INSURANCENO,INAMOUT,");
            strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
            strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
            strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(",PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL");
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,TRADETYPE,TRADETERM,ISSUEBY,ISSUEDATE,ISSUEPLACE");
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10");
            // Empty strings are selected under the two fee-status names, which keeps the columns
            // SetData reads without evaluating the functions. getfeestatus maps the empty string
            // to 未录入 (not entered), so a record loaded here always shows that label for both fee
            // statuses.
            strSql.Append(",'' DRFEESTATUS");
            strSql.Append(",'' CRFEESTATUS,ISPRINTPR");
            strSql.Append(" from OP_AIRE B");
            // With an empty condition the whole table is read and only the first row, in whatever
            // order the server returns, is kept.
            if (!string.IsNullOrEmpty(condition)) { 
            strSql.Append(" where  "+condition);
            }

            // When nothing matches, a new MsOpAire with default property values is returned
            // instead of null, so callers must inspect its fields, such as BSNO, to tell a miss
            // from a hit.
            List<MsOpAire> list = SetData(strSql);
            if (list.Count > 0)
                return list[0];
            else
                return new MsOpAire();
        }

        /// <summary>
        /// 列出Aire数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>List数据</returns>
        public static List<MsOpAire> GetFenList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The predicate merge is the same as in GetDataList, including the rule that a caller
            // condition with a top-level OR must be parenthesised.
            string temp = GetRangDAStr("index", userid, usercode, companyid);
             if (!string.IsNullOrEmpty(temp))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + temp;
                }
                else
                {
                    strCondition = temp;
                }
            }

            // This query matches GetDataList's full select, but it has no load switch and no
            // MASTERNO=BSNO filter, so non-master rows are returned too.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
            strSql.Append("BLFRT,OTFRT,HBLBLFRT,HBLOTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
            strSql.Append("KGS,CBM,CURR,CUSTVALUE,CUSTOMVALUE,CLASS,FEEKGS,PRICE,TTLFREIGHT,OTFEE,HANDINGINFO,ACCOUNTINFO,");
            strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
            strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,INSURANCEER,INSURANCENO,INAMOUT,");
            strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
            strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
            strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(",PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL");
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,TRADETYPE,TRADETERM,ISSUEBY,ISSUEDATE,ISSUEPLACE");
            strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10");
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS,ISPRINTPR");
            strSql.Append(" from OP_AIRE B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Without a condition and without a predicate, every OP_AIRE row is selected.
                strSql.Append(" where " + strCondition);
            }
            // The sort is converted and defaulted exactly as in GetDataList.
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else {
                strSql.Append(" order by BSDATE desc");
            }

            return SetData(strSql);
        }


        /// <summary>
        /// Maps every row of the query onto a new MsOpAire by column name. The query must therefore
        /// select every column read below, including the two fee-status columns and the labels
        /// computed in SQL.
        /// </summary>
        private static List<MsOpAire> SetData(StringBuilder strSql)
        {
            List<MsOpAire> list = new List<MsOpAire>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws partway through; the
            // explicit Close inside only runs on the normal path.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpAire model = new MsOpAire();
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    model.ORDERTYPE = Convert.ToString(dr["ORDERTYPE"]);
                    model.MASTERNO = Convert.ToString(dr["MASTERNO"]);
                    model.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.HBLNO = Convert.ToString(dr["HBLNO"]);
                    // Convert.ToBoolean and Convert.ToDateTime throw on DBNull, so BSSTATUS,
                    // FEESTATUS and BSDATE must be non-null in every row. By contrast,
                    // Convert.ToString turns DBNull into an empty string.
                    model.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    model.FEESTATUS = Convert.ToBoolean(dr["FEESTATUS"]);
                    model.BSSTATUSREF = Convert.ToString(dr["BSSTATUSREF"]);
                    model.FEESTATUSREF = Convert.ToString(dr["FEESTATUSREF"]);
                    // The function results are turned into labels here. A NULL result arrives as
                    // an empty string and becomes 未录入.
                    model.DRFEESTATUS = getfeestatus(Convert.ToString(dr["DRFEESTATUS"]));
                    model.CRFEESTATUS = getfeestatus(Convert.ToString(dr["CRFEESTATUS"]));
                    // The value is assigned only when it is non-empty, so a record with no
                    // OP_STATUS row keeps whatever default MsOpAire gives OPSTATUS.
                    if (Convert.ToString(dr["OPSTATUS"]) != "")
                        model.OPSTATUS = Convert.ToString(dr["OPSTATUS"]);
                    model.BSDATE = Convert.ToDateTime(dr["BSDATE"]);
                    // ACCDATE and CREATETIME are copied through Convert.ToString in the current
                    // culture's format, unlike ETD and ETA, which are reformatted as yyyy-MM-dd
                    // below.
                    model.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.BSSOURCE = Convert.ToString(dr["BSSOURCE"]);
                    model.BSSOURCEDETAIL = Convert.ToString(dr["BSSOURCEDETAIL"]);
                    model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    model.SALE = Convert.ToString(dr["SALE"]);
                    model.CORPID = Convert.ToString(dr["CORPID"]);
                    model.SALEDEPT = Convert.ToString(dr["SALEDEPT"]);
                    model.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    model.VESSEL = Convert.ToString(dr["VESSEL"]);
                    // Nullable dates are guarded because Convert.ToDateTime throws on DBNull. When
                    // present, the value is written as yyyy-MM-dd, so any time of day is dropped;
                    // when NULL, the model keeps its default.
                    if (dr["ETD"] != DBNull.Value)
                        model.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    model.PORTLOADID = Convert.ToString(dr["PORTLOADID"]);
                    model.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    model.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    model.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    model.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    model.TRADETYPE = Convert.ToString(dr["TRADETYPE"]);
                    model.TRADETERM = Convert.ToString(dr["TRADETERM"]);
                    // Numeric columns such as KGS are guarded so that NULL leaves the model's
                    // default rather than the empty string Convert.ToString would produce.
                    if(dr["KGS"] != DBNull.Value)
                        model.KGS = Convert.ToString(dr["KGS"]);
                    model.CUSTOMSER = Convert.ToString(dr["CUSTOMSER"]);
                    if (dr["PKGS"] != DBNull.Value)
                        model.PKGS = Convert.ToString(dr["PKGS"]);
                    // ISVOU is nullable, and Convert.ToBoolean would throw on DBNull, so a NULL
                    // leaves the model's default value.
                    if (dr["ISVOU"] != DBNull.Value)
                        model.ISVOU = Convert.ToBoolean(dr["ISVOU"]);
                    model.VOUNO = Convert.ToString(dr["VOUNO"]);
                    model.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    model.UNIT = Convert.ToString(dr["UNIT"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    if (dr["CBM"] != DBNull.Value)
                        model.CBM = Convert.ToString(dr["CBM"]);
                    model.AIRLINES = Convert.ToString(dr["AIRLINES"]);
                    model.TRUCKER = Convert.ToString(dr["TRUCKER"]);
                    model.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]);
                    model.TRANSNO = Convert.ToString(dr["TRANSNO"]);
                    model.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    model.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    model.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    model.SHIPPER = Convert.ToString(dr["SHIPPER"]);
                    model.CONSIGNEE = Convert.ToString(dr["CONSIGNEE"]);
                    model.NOTIFYPARTY = Convert.ToString(dr["NOTIFYPARTY"]);
                    model.AGENTID = Convert.ToString(dr["AGENTID"]);
                    model.AGENT = Convert.ToString(dr["AGENT"]);
                   
                    if (dr["ETA"] != DBNull.Value)
                        model.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    model.BLFRT = Convert.ToString(dr["BLFRT"]);
                    model.OTFRT = Convert.ToString(dr["OTFRT"]);
                    model.HBLBLFRT = Convert.ToString(dr["HBLBLFRT"]);
                    model.HBLOTFRT = Convert.ToString(dr["HBLOTFRT"]);
                    model.ISSUEBY = Convert.ToString(dr["ISSUEBY"]);
                    model.ISSUEDATE = Convert.ToString(dr["ISSUEDATE"]);
                    model.ISSUEPLACE = Convert.ToString(dr["ISSUEPLACE"]);
                    model.CURR = Convert.ToString(dr["CURR"]);
                    model.CUSTVALUE = Convert.ToString(dr["CUSTVALUE"]);
                    model.CUSTOMVALUE = Convert.ToString(dr["CUSTOMVALUE"]);
                    model.CLASS = Convert.ToString(dr["CLASS"]);
                    if (dr["FEEKGS"] != DBNull.Value)
                        model.FEEKGS = Convert.ToString(dr["FEEKGS"]);
                    if (dr["PRICE"] != DBNull.Value)
                        model.PRICE = Convert.ToString(dr["PRICE"]);
                    if (dr["TTLFREIGHT"] != DBNull.Value)
                        model.TTLFREIGHT = Convert.ToString(dr["TTLFREIGHT"]);
                    model.OTFEE = Convert.ToString(dr["OTFEE"]);
                    model.HANDINGINFO = Convert.ToString(dr["HANDINGINFO"]);
                    model.ACCOUNTINFO = Convert.ToString(dr["ACCOUNTINFO"]);
                    model.MARKS = Convert.ToString(dr["MARKS"]);
                    model.BLTYPE = Convert.ToString(dr["BLTYPE"]);
                    model.FORWARDER = Convert.ToString(dr["FORWARDER"]);
                    model.INVNO = Convert.ToString(dr["INVNO"]);
                    model.CARGOID = Convert.ToString(dr["CARGOID"]);
                    model.ORDTYPE = Convert.ToString(dr["ORDTYPE"]);
                    model.ORDERNO = Convert.ToString(dr["ORDERNO"]);
                    model.INSURANCEER = Convert.ToString(dr["INSURANCEER"]);
                    model.INSURANCENO = Convert.ToString(dr["INSURANCENO"]);
                    model.INAMOUT = Convert.ToString(dr["INAMOUT"]);
                    model.STLNAME = Convert.ToString(dr["STLNAME"]);
                    model.STLDATE = Convert.ToString(dr["STLDATE"]);
                    model.OPERATORCODE = Convert.ToString(dr["OPERATORCODE"]);
                    model.OPERATOR = Convert.ToString(dr["OPERATOR"]);
                    model.OPERATOREMAIL = Convert.ToString(dr["OPERATOREMAIL"]);
                    model.OPERATORTEL = Convert.ToString(dr["OPERATORTEL"]);
                    model.OPERATORFAX = Convert.ToString(dr["OPERATORFAX"]);
                    model.FINANCIALSTAFFCODE = Convert.ToString(dr["FINANCIALSTAFFCODE"]);
                    model.FINANCIALSTAFF = Convert.ToString(dr["FINANCIALSTAFF"]);
                    model.FINANCIALSTAFFEMAIL = Convert.ToString(dr["FINANCIALSTAFFEMAIL"]);
                    model.FINANCIALSTAFFTEL = Convert.ToString(dr["FINANCIALSTAFFTEL"]);
                    model.FINANCIALSTAFFFAX = Convert.ToString(dr["FINANCIALSTAFFFAX"]);
                    // The prepaid and collect pairs (P and C prefixes) are copied as plain strings
                    // with no null guard, so NULL becomes an empty string.
                    model.PFREIGHT = Convert.ToString(dr["PFREIGHT"]);
                    model.CFREIGHT = Convert.ToString(dr["CFREIGHT"]);
                    model.PSTATEMENT = Convert.ToString(dr["PSTATEMENT"]);
                    model.CSTATEMENT = Convert.ToString(dr["CSTATEMENT"]);
                    model.PTAX = Convert.ToString(dr["PTAX"]);
                    model.CTAX = Convert.ToString(dr["CTAX"]);
                    model.POTFREIGHT = Convert.ToString(dr["POTFREIGHT"]);
                    model.COTFREIGHT = Convert.ToString(dr["COTFREIGHT"]);
                    model.PCARRIEROT = Convert.ToString(dr["PCARRIEROT"]);
                    model.CCARRIEROT = Convert.ToString(dr["CCARRIEROT"]);
                    model.PTOTAL = Convert.ToString(dr["PTOTAL"]);
                    model.CTOTAL = Convert.ToString(dr["CTOTAL"]);
                    // Each of the eight extra fee slots pairs a name with an amount. Only the
                    // amount is guarded, so a NULL name becomes an empty string while a NULL
                    // amount leaves the model's default.
                    model.OTFEE1 = Convert.ToString(dr["OTFEE1"]);
                    if (dr["OTFEE1AMOUNT"] != DBNull.Value)
                        model.OTFEE1AMOUNT = Convert.ToString(dr["OTFEE1AMOUNT"]);
                    model.OTFEE2 = Convert.ToString(dr["OTFEE2"]);
                    if (dr["OTFEE2AMOUNT"] != DBNull.Value)
                        model.OTFEE2AMOUNT = Convert.ToString(dr["OTFEE2AMOUNT"]);
                    model.OTFEE3 = Convert.ToString(dr["OTFEE3"]);
                    if (dr["OTFEE3AMOUNT"] != DBNull.Value)
                        model.OTFEE3AMOUNT = Convert.ToString(dr["OTFEE3AMOUNT"]);
                    model.OTFEE4 = Convert.ToString(dr["OTFEE4"]);
                    if (dr["OTFEE4AMOUNT"] != DBNull.Value)
                        model.OTFEE4AMOUNT = Convert.ToString(dr["OTFEE4AMOUNT"]);
                    model.OTFEE5 = Convert.ToString(dr["OTFEE5"]);
                    if (dr["OTFEE5AMOUNT"] != DBNull.Value)
                        model.OTFEE5AMOUNT = Convert.ToString(dr["OTFEE5AMOUNT"]);
                    model.OTFEE6 = Convert.ToString(dr["OTFEE6"]);
                    if (dr["OTFEE6AMOUNT"] != DBNull.Value)
                        model.OTFEE6AMOUNT = Convert.ToString(dr["OTFEE6AMOUNT"]);
                    model.OTFEE7 = Convert.ToString(dr["OTFEE7"]);
                    if (dr["OTFEE7AMOUNT"] != DBNull.Value)
                        model.OTFEE7AMOUNT = Convert.ToString(dr["OTFEE7AMOUNT"]);
                    model.OTFEE8 = Convert.ToString(dr["OTFEE8"]);
                    if (dr["OTFEE8AMOUNT"] != DBNull.Value)
                        model.OTFEE8AMOUNT = Convert.ToString(dr["OTFEE8AMOUNT"]);
                    model.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    // CUSTOMDATE and INSPECTIONDATE follow the same rule as ETD: yyyy-MM-dd when
                    // present, the model's default when NULL.
                    if (dr["CUSTOMDATE"] != DBNull.Value)
                        model.CUSTOMDATE = Convert.ToDateTime(dr["CUSTOMDATE"]).ToString("yyyy-MM-dd");
                    model.INSPECTIONNO = Convert.ToString(dr["INSPECTIONNO"]);
                    if (dr["INSPECTIONDATE"] != DBNull.Value)
                        model.INSPECTIONDATE = Convert.ToDateTime(dr["INSPECTIONDATE"]).ToString("yyyy-MM-dd");
                    model.ENTERP = Convert.ToString(dr["ENTERP"]);
                    model.ENTERPID = Convert.ToString(dr["ENTERPID"]);
                    // The ten service flags are kept as strings whatever their SQL type, so a bit
                    // column arrives as "True" or "False".
                    model.IsSERVICE1 = Convert.ToString(dr["IsService1"]);
                    model.IsSERVICE2 = Convert.ToString(dr["IsService2"]);
                    model.IsSERVICE3 = Convert.ToString(dr["IsService3"]);
                    model.IsSERVICE4 = Convert.ToString(dr["IsService4"]);
                    model.IsSERVICE5 = Convert.ToString(dr["IsService5"]);
                    model.IsSERVICE6 = Convert.ToString(dr["IsService6"]);
                    model.IsSERVICE7 = Convert.ToString(dr["IsService7"]);
                    model.IsSERVICE8 = Convert.ToString(dr["IsService8"]);
                    model.IsSERVICE9 = Convert.ToString(dr["IsService9"]);
                    model.IsSERVICE10 = Convert.ToString(dr["IsService10"]);
                    model.ISPRINTPR = Convert.ToString(dr["ISPRINTPR"]);
                    // Rows are added in reader order, so the list keeps the ORDER BY of the query
                    // that produced it.
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Turns a fee-status code string into a readable label. Exact single codes are tested
        /// first and substring tests last, so the same code can give a different label alone than
        /// inside a longer string.
        /// </summary>
        public static string getfeestatus(string feestatusint)
        {
            // This empty string is returned only when no branch matches.
            string DRFEESTATUS = "";
            // The exact codes map as follows: "0:" to 审核通过 (approved), "1:" to 录入状态 (being
            // entered), "2:" to 提交审核 (submitted for review), "8:" to 部分结算 (partly settled) and
            // "9:" to 结算完毕 (fully settled).
            if (feestatusint == "0:")
            {
                return "审核通过";
            }
            else if (feestatusint == "1:")
            {
                return "录入状态";
            }
            else if (feestatusint == "2:")
            {
                return "提交审核";
            }
            else if (feestatusint == "8:")
            {
                return "部分结算";
            }
            else if (feestatusint == "9:")
            {
                return "结算完毕";
            }
            else if (feestatusint == "")
            {
                return "未录入";
            }
            else if (feestatusint == "3:")
            {
                // "3:" and "4:" are requests to change or to delete, while "6:" and "7:" mark a
                // rejected submission and a rejected request.
                return "申请修改";
            }
            else if (feestatusint == "4:")
            {
                return "申请删除";
            }
            else if (feestatusint == "6:")
            {
                return "驳回提交";
            }
            else if (feestatusint == "7:")
            {
                return "驳回申请";
            }
            else if (feestatusint.IndexOf("9:") > -1)
            {
                return "部分结算";
            }
            else if (feestatusint.IndexOf("0:") > -1)
            {
                return "部分审核";
            }
            else if (feestatusint.IndexOf("2:") > -1)
            {
                return "部分提交";
            }
            // A null argument passes every equality test and then throws at the first IndexOf. The
            // callers pass Convert.ToString results, which are never null.
            return DRFEESTATUS;
        }
        #region crud

        /// <summary>
        /// Removes every op_aire_bill row for one BSNO inside a transaction and reports the outcome
        /// in a DBResult instead of throwing.
        /// </summary>
        public static DBResult DeleteDetail(string bsno)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            // The connection is opened explicitly because BeginTransaction needs an open
            // connection. The using block closes it on both the success and failure paths.
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction tran = connection.BeginTransaction();
                try
                {
                    // The BSNO is bound as a parameter, not concatenated. Deleting zero rows is
                    // not an error: the transaction still commits and success is reported.
                    DbCommand dbdetail = db.GetSqlStringCommand("delete from op_aire_bill where BSNO=@BSNO");
                    db.AddInParameter(dbdetail, "@BSNO", DbType.String, bsno);
                    db.ExecuteNonQuery(dbdetail, tran);
                    tran.Commit();
                }
                catch (System.Exception)
                {
                    // Any exception rolls the delete back and returns Success=false with a message
                    // asking the user to retry or contact the administrator. The exception itself
                    // is neither rethrown nor included in the result.
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            // Success is set only after the using block, so it is reached only when the commit did
            // not throw.
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;

        }


        /// <summary>
        /// 获取编号规则
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        /// <param name="strETD"></param>
        /// <param name="strACCDATE"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID,string strCompanyID)
        {

            // An ETD containing "0001" is treated as no date, which is the year DateTime.MinValue
            // prints. When the rule counts by business date, an unset date therefore leads to the
            // empty result below.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }
            string strYear = "";
            string strContent = "";
            string strCompanyName = "";
            string strDeptName = "";
            string strNo = "";

            // intNoLength is the target digit count, intNo the incremented sequence and icount the
            // number of leading zeros still to add.
            int intNoLength = 0;
            int intNo = 0;
            int icount = 0;

            string strc = "";
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
            // The rule is read by name with RULETYPE=1, and only the first row is used. A missing
            // row, a null DataSet, or ISSTARTUSING not equal to "True" all end in the empty string
            // at the bottom.
            DataSet ds = da.GetAllSQL("select * from code_rule where RULENAME='" + QuoteSql(strRULENAME.Trim()) + "' and RULETYPE=1");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // RULEDATE chooses the date source: 业务日期 (business date) uses strETD, 会计期间
                        // (accounting period) uses strACCDATE, and 自然月份 (calendar month) uses the
                        // database server's clock. Any other value leaves the year part empty, but
                        // a number is still produced.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Without an ETD no number can be made, so the empty string is
                            // returned before anything else is looked up.
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            // Convert.ToDateTime throws on text it cannot parse, so a malformed
                            // ETD surfaces as an exception rather than an empty result.
                            DateTime d = System.Convert.ToDateTime(strETD.Trim());
                            // With ISCLEAREDINEARLY "True" the two-digit month follows the year,
                            // so the prefix changes every month and the sequence restarts at 1.
                            // Otherwise only the year is used and the count runs all year.
                            // RULEYEAR "4" gives yyyy, "2" gives yy, and any other value gives no
                            // date part.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYear = d.ToString("yyyy") + d.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYear = d.ToString("yy") + d.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYear = d.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYear = d.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // strACCDATE must be year-month text such as yyyy-MM. Appending "-01"
                            // makes it the first day of that month so it can be parsed.
                            DateTime d = System.Convert.ToDateTime(strACCDATE.Trim() + "-01");
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYear = d.ToString("yyyy") + d.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYear = d.ToString("yy") + d.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYear = d.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYear = d.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The date comes from the database's getdate() rather than the web
                            // server's clock, so every caller sees the same month.
                            DateTime d = System.Convert.ToDateTime(da.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYear = d.ToString("yyyy") + d.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYear = d.ToString("yy") + d.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYear = d.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYear = d.ToString("yy");
                                }
                            }
                        }
                        // With ISCOMPANY "True", the CODENAME of the company in the user's first
                        // user_company row fills the 《COMPANY》 placeholder.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strCompanyName = da.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + QuoteSql(strUserID.Trim()) + "')");
                        }

                        // With ISDEPT "True", the DEPTNO of the sys_dept row whose LINKID equals
                        // that same company id fills the 《DEPT》 placeholder.
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDeptName = da.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + QuoteSql(strUserID.Trim()) + "')");
                        }
                        strContent = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        // Placeholders are always replaced. When their flag is off, the name is
                        // still empty, so the placeholder simply disappears from the content.
                        strContent = strContent.Replace("《COMPANY》", strCompanyName);
                        strContent = strContent.Replace("《DEPT》", strDeptName);
                        // RULENOLENGTH must hold an integer; otherwise int.Parse throws here.
                        intNoLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        strc = strContent + strYear;
                        //是否分公司编号
                        string strB = da.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + QuoteSql(strCompanyID.Trim()) + "'");
                        // The final prefix is BANKSHEAD of strCompanyID, then the rule content,
                        // then the date part. Companies with different BANKSHEAD values therefore
                        // keep separate sequences.
                        strc = strB + strc;
                        // The bracketed name is used inside the SQL, while the raw strfield is
                        // passed to GetStrSQL as the name of the result column to read.
                        string strColumn = QuoteName(strfield);
                        // The highest existing value is found by text order, descending. This
                        // equals numeric order only while every suffix is zero-padded to the same
                        // length.
                        strNo = da.GetStrSQL(strfield, "select top 1 " + strColumn + " from [op_aire] where " + strColumn + " like '" + QuoteSql(strc.Trim()) + "%' order by " + strColumn + " DESC");
                        // No existing value with this prefix means the sequence starts at 1.
                        if (strNo == "")
                        {
                            strNo = "1";
                        }
                        else
                        {
                            // The prefix is stripped and the remaining digits are parsed and
                            // incremented. A suffix that is not an integer makes int.Parse throw.
                            strNo = strNo.Replace(strc.Trim(), "");
                            intNo = int.Parse(strNo.Trim());
                            intNo++;
                            strNo = intNo.ToString();
                        }
                        // With prefix "PX" and RULENOLENGTH 4, a highest value of "PX0041" gives
                        // 41, then 42, which is padded to "0042", giving "PX0042". With no rows
                        // the result is "PX0001". A number longer than RULENOLENGTH makes icount
                        // negative, so no zeros are added.
                        icount = intNoLength - strNo.Length;

                        for (int i = 1; i <= icount; i++)
                        {
                            strNo = "0" + strNo;
                        }
                        strc = strc + strNo;
                        return strc;
                    }
                }
            }
            // Reached when the rule is missing or not enabled; callers receive an empty string
            // rather than an exception.
            return "";

        }

        /// <summary>
        /// 获取总数
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static int GetRdCount(string strCondition)
        {
            // Trim is called on strCondition, so it must not be null. An empty or blank condition
            // counts every row.
            StringBuilder strSql = new StringBuilder();
            // NOLOCK reads without shared locks, so the count may include uncommitted rows. The
            // table has no alias B, so the condition must use unqualified column names.
            // COUNT(BSNO) skips rows whose BSNO is NULL.
            strSql.Append("SELECT Count(BSNO) AS CT from op_aire (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int ct = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // The count query yields one row. If no row were read, the method would return 0.
                while (dr.Read())
                {
                    ct = Convert.ToInt32(dr["CT"]);
                }
                dr.Close();
            }
            return ct;
        }


        #endregion

        /// <summary>
        /// 该提单号是否有了费用     true：有   false:无
        /// </summary>
        /// <param name="BSNO">提单号</param>
        /// <returns>
        /// 是否有了费用     true：有   false:无
        /// </returns>
        public static bool GetFeeCount(string BSNO)
        {
            // Reports whether ch_fee holds any row for the given BSNO, using a parameter rather
            // than concatenation.
            bool b = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO=@BSNO");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // Any count above zero sets the flag. A missing row or a zero count leaves it
                    // false.
                    int i = Convert.ToInt32(dr["count"]);
                    if (i > 0)
                    {
                        b = true;
                    }
                }
                dr.Close();
            }
            return b;
        }

        #region billlist

        /// <summary>
        /// 列出提单数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>List数据</returns>
        public static List<MsOpAireBill> GetBillList(string strCondition, string sort = null)
        {

            // Lists op_aire_bill rows for the caller's condition. No authority predicate is
            // applied here, so the condition alone decides which bills are returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AS_ID,BSNO,MBLNO,HBLNO,TEMPLATE,BILLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,");
            strSql.Append("ISSUEBY,ISSUEDATE,ISSUEPLACE,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,KGS,CBM,INPUTBY,UNIT");
            strSql.Append(",AIRLINES,IATANO,ACCOUNTCODE,ACCOUNTINFO,HANDINGINFO,CURR,BLFRT,");
            strSql.Append("OTFRT,TRANSTATEMENT,CUSTOMSTATEMENT,INAMOUNT,CLASS,FEEKGS,PRICE,");
            strSql.Append("TTLFREIGHT,TOTALAMOUNT,OTFEE,PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,");
            strSql.Append("PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL,GOODSNAME,ISSUEBY,ISSUEDATE,ISSUEPLACE");

            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(" from op_aire_bill ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The sort is converted as in the job lists. The default "MBLNO,HBLNO desc" sorts
            // MBLNO ascending and only HBLNO descending.
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else {
                strSql.Append(" order by MBLNO,HBLNO desc");
            }
            // SetBillData maps the rows; an empty match gives an empty list.
            return SetBillData(strSql);

        }

        /// <summary>
        /// 获取提单数据
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns>提单数据</returns>
        public static MsOpAireBill GetBillData(string condition)
        {
            // Loads one bill using the same columns as GetBillList, so SetBillData can map it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AS_ID,BSNO,MBLNO,HBLNO,TEMPLATE,BILLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,");
            strSql.Append("ISSUEBY,ISSUEDATE,ISSUEPLACE,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,KGS,CBM,INPUTBY,UNIT");
            strSql.Append(",AIRLINES,IATANO,ACCOUNTCODE,ACCOUNTINFO,HANDINGINFO,CURR,BLFRT,");
            strSql.Append("OTFRT,TRANSTATEMENT,CUSTOMSTATEMENT,INAMOUNT,CLASS,FEEKGS,PRICE,");
            strSql.Append("TTLFREIGHT,TOTALAMOUNT,OTFEE,PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,");
            strSql.Append("PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL,ISSUEBY,ISSUEDATE,ISSUEPLACE");

            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(" from op_aire_bill ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }
            // The first matching row is returned. When nothing matches, a new MsOpAireBill is
            // returned instead of null, so callers check its fields.
            List<MsOpAireBill> list = SetBillData(strSql);
            if (list.Count > 0)
                return list[0];
            else
                return new MsOpAireBill();

        }


        /// <summary>
        /// 设置提单数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpAireBill> SetBillData(StringBuilder strSql)
        {
            // Maps each bill row onto a new MsOpAireBill by column name. The query must select
            // every column read below, or the reader lookup throws.
            List<MsOpAireBill> list = new List<MsOpAireBill>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpAireBill model = new MsOpAireBill();
                    model.AS_ID = Convert.ToString(dr["AS_ID"]);
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.HBLNO = Convert.ToString(dr["HBLNO"]);
                    model.TEMPLATE = Convert.ToString(dr["TEMPLATE"]);
                    model.BILLTYPE = Convert.ToString(dr["BILLTYPE"]);
                    model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    model.VESSEL = Convert.ToString(dr["VESSEL"]);
                    // ETD and ETA are written as yyyy-MM-dd when present and keep the model's
                    // default when NULL, since Convert.ToDateTime throws on DBNull.
                    if (dr["ETD"] != DBNull.Value)
                        model.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    model.PORTLOADID = Convert.ToString(dr["PORTLOADID"]);
                    model.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    model.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    model.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    model.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    // Weights, package count and volume are guarded so that NULL leaves the
                    // model's default instead of an empty string.
                    if (dr["KGS"] != DBNull.Value)
                        model.KGS = Convert.ToString(dr["KGS"]);
                    if (dr["PKGS"] != DBNull.Value)
                        model.PKGS = Convert.ToString(dr["PKGS"]);
                    if (dr["CBM"] != DBNull.Value)
                        model.CBM = Convert.ToString(dr["CBM"]);
                    model.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    model.UNIT = Convert.ToString(dr["UNIT"]);
                    model.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]);

                    model.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    model.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    model.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    model.SHIPPER = Convert.ToString(dr["SHIPPER"]);
                    model.CONSIGNEE = Convert.ToString(dr["CONSIGNEE"]);
                    model.NOTIFYPARTY = Convert.ToString(dr["NOTIFYPARTY"]);
                    model.AGENTID = Convert.ToString(dr["AGENTID"]);
                    model.AGENT = Convert.ToString(dr["AGENT"]);

                    if (dr["ETA"] != DBNull.Value)
                        model.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    if (dr["ISSUEDATE"] != DBNull.Value)
                        model.ISSUEDATE = Convert.ToDateTime(dr["ISSUEDATE"]).ToString("yyyy-MM-dd");
                    model.ISSUEPLACE = Convert.ToString(dr["ISSUEPLACE"]);
                    model.BLFRT = Convert.ToString(dr["BLFRT"]);
                    model.MARKS = Convert.ToString(dr["MARKS"]);

                    model.AIRLINES = Convert.ToString(dr["AIRLINES"]);
                    model.IATANO = Convert.ToString(dr["IATANO"]);
                    model.ACCOUNTCODE = Convert.ToString(dr["ACCOUNTCODE"]);
                    model.ACCOUNTINFO = Convert.ToString(dr["ACCOUNTINFO"]);
                    model.HANDINGINFO = Convert.ToString(dr["HANDINGINFO"]);
                    model.CURR = Convert.ToString(dr["CURR"]);
                    model.BLFRT = Convert.ToString(dr["BLFRT"]);
                    model.OTFRT = Convert.ToString(dr["OTFRT"]);
                    model.TRANSTATEMENT = Convert.ToString(dr["TRANSTATEMENT"]);
                    model.CUSTOMSTATEMENT = Convert.ToString(dr["CUSTOMSTATEMENT"]);
                    model.INAMOUNT = Convert.ToString(dr["INAMOUNT"]);
                    model.CLASS = Convert.ToString(dr["CLASS"]);
                    if (dr["FEEKGS"] != DBNull.Value)
                        model.FEEKGS = Convert.ToString(dr["FEEKGS"]);
                    if (dr["PRICE"] != DBNull.Value)
                        model.PRICE = Convert.ToString(dr["PRICE"]);
                    if (dr["TTLFREIGHT"] != DBNull.Value)
                        model.TTLFREIGHT = Convert.ToString(dr["TTLFREIGHT"]);
                    // The freight figures and TOTALAMOUNT follow the same guard, while the text
                    // fields around them become empty strings on NULL.
                    if (dr["TOTALAMOUNT"] != DBNull.Value)
                        model.TOTALAMOUNT = Convert.ToString(dr["TOTALAMOUNT"]);
                    model.OTFEE = Convert.ToString(dr["OTFEE"]);

                    model.PFREIGHT = Convert.ToString(dr["PFREIGHT"]);
                    model.CFREIGHT = Convert.ToString(dr["CFREIGHT"]);
                    model.PSTATEMENT = Convert.ToString(dr["PSTATEMENT"]);
                    model.CSTATEMENT = Convert.ToString(dr["CSTATEMENT"]);
                    model.PTAX = Convert.ToString(dr["PTAX"]);
                    model.CTAX = Convert.ToString(dr["CTAX"]);
                    model.POTFREIGHT = Convert.ToString(dr["POTFREIGHT"]);
                    model.COTFREIGHT = Convert.ToString(dr["COTFREIGHT"]);
                    model.PCARRIEROT = Convert.ToString(dr["PCARRIEROT"]);
                    model.CCARRIEROT = Convert.ToString(dr["CCARRIEROT"]);
                    model.PTOTAL = Convert.ToString(dr["PTOTAL"]);
                    model.CTOTAL = Convert.ToString(dr["CTOTAL"]);

                    // The eight extra fee slots behave as in SetData: the name is always copied,
                    // and the amount only when it is not NULL.
                    model.OTFEE1 = Convert.ToString(dr["OTFEE1"]);
                    if (dr["OTFEE1AMOUNT"] != DBNull.Value)
                        model.OTFEE1AMOUNT = Convert.ToString(dr["OTFEE1AMOUNT"]);
                    model.OTFEE2 = Convert.ToString(dr["OTFEE2"]);
                    if (dr["OTFEE2AMOUNT"] != DBNull.Value)
                        model.OTFEE2AMOUNT = Convert.ToString(dr["OTFEE2AMOUNT"]);
                    model.OTFEE3 = Convert.ToString(dr["OTFEE3"]);
                    if (dr["OTFEE3AMOUNT"] != DBNull.Value)
                        model.OTFEE3AMOUNT = Convert.ToString(dr["OTFEE3AMOUNT"]);
                    model.OTFEE4 = Convert.ToString(dr["OTFEE4"]);
                    if (dr["OTFEE4AMOUNT"] != DBNull.Value)
                        model.OTFEE4AMOUNT = Convert.ToString(dr["OTFEE4AMOUNT"]);
                    model.OTFEE5 = Convert.ToString(dr["OTFEE5"]);
                    if (dr["OTFEE5AMOUNT"] != DBNull.Value)
                        model.OTFEE5AMOUNT = Convert.ToString(dr["OTFEE5AMOUNT"]);
                    model.OTFEE6 = Convert.ToString(dr["OTFEE6"]);
                    if (dr["OTFEE6AMOUNT"] != DBNull.Value)
                        model.OTFEE6AMOUNT = Convert.ToString(dr["OTFEE6AMOUNT"]);
                    model.OTFEE7 = Convert.ToString(dr["OTFEE7"]);
                    if (dr["OTFEE7AMOUNT"] != DBNull.Value)
                        model.OTFEE7AMOUNT = Convert.ToString(dr["OTFEE7AMOUNT"]);
                    model.OTFEE8 = Convert.ToString(dr["OTFEE8"]);
                    if (dr["OTFEE8AMOUNT"] != DBNull.Value)
                        model.OTFEE8AMOUNT = Convert.ToString(dr["OTFEE8AMOUNT"]);

                    model.ISSUEBY = Convert.ToString(dr["ISSUEBY"]);
                    model.ISSUEDATE = Convert.ToString(dr["ISSUEDATE"]);
                    model.ISSUEPLACE = Convert.ToString(dr["ISSUEPLACE"]);
                    // Rows are added in reader order, so the list follows the ORDER BY of the
                    // calling query.
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }


        #endregion



        /// <summary>
        /// 获取数据权限
        /// </summary>
        /// <param name="tb">页面标识,预留</param>
        /// <param name="userid">登录用户guid</param>
        /// <param name="username">登录用户名</param>
        /// <param name="companyid">公司编号guid</param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Builds a WHERE fragment that limits OP_AIRE rows, aliased B, to what the user may
            // see. It reads the user's VISIBLERANGE and turns it into no rows, own rows,
            // department colleagues' rows, company rows, or no restriction.
            string whereclausestr = "";
            StringBuilder sqlstr = new StringBuilder();
            sqlstr.Append("SELECT ");
            sqlstr.Append(" VISIBLERANGE,OPERATERANGE ");
            sqlstr.Append("  from VW_User_Authority ");
            // The authority row is looked up for the fixed module name modOpAireList and the
            // escaped userid. tb plays no part in this query.
            sqlstr.Append("  where [NAME]='modOpAireList' and USERID='" + QuoteSql(userid) + "' and ISDELETE=0");
            // "4" is the default when no authority row exists, which the branch below turns into
            // "1=2". A user without a row therefore sees nothing.
            string VISIBLERANGE_Lists = "4";//可视范围
            string OPERATERANGE_Lists = "4";//可操作范围

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, sqlstr.ToString()))
            {
                // Only the first authority row is read; the break ignores any further rows.
                while (dr.Read())
                {
                    VISIBLERANGE_Lists = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE_Lists = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            // "1=2" is always false, so appending it empties any list it joins.
            if (VISIBLERANGE_Lists == "4")
            {
                whereclausestr = "1=2";
            }
            else
            {
                // "3" limits rows to those where username appears as OP, SALE or CUSTSERVICE. The
                // OR chain is parenthesised so it stays one group when ANDed with the caller's
                // condition.
                if (VISIBLERANGE_Lists == "3")
                {
                    whereclausestr = " (B.OP='" + QuoteSql(username) + "' OR B.SALE='" + QuoteSql(username) + "' OR B.CUSTSERVICE='" + QuoteSql(username) + "')";
                }
                else if (VISIBLERANGE_Lists == "2")
                {
                    // Value "2" with tb "index" widens the view to everyone in the user's
                    // department within the company. Any other tb falls back to the company match.
                    if (tb == "index")
                    {
                        CalbeRo.EntityDA.RangeDA rangdda = new CalbeRo.EntityDA.RangeDA();
                        // The user's department name comes from RangeDA.GetDEPTNAME and selects
                        // colleagues below.
                        string deptname = rangdda.GetDEPTNAME(userid);

                        //文档权限
                        StringBuilder _strSql1 = new StringBuilder();
                        // The query collects SHOWNAME for every user who is linked to companyid
                        // and whose user_baseinfo DEPTNAME equals the user's department.
                        _strSql1.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + QuoteSql(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + QuoteSql(deptname) + "')");

                        Database db1 = DatabaseFactory.CreateDatabase();
                        // This reader is not in a using block, so the finally clause disposes it
                        // even when a read throws.
                        IDataReader dr1 = db1.ExecuteReader(CommandType.Text, _strSql1.ToString());
                        try
                        {
                            whereclausestr = "";
                            while (dr1.Read())
                            {
                                // The first name opens the parenthesis and later names are ORed
                                // on. For names X and Y the result is "(B.OP='X' OR B.SALE='X' OR
                                // B.CUSTSERVICE='X' or B.OP='Y' OR B.SALE='Y' OR B.CUSTSERVICE='Y'
                                // )" once the closing parenthesis is added.
                                if (whereclausestr == "")
                                {
                                    whereclausestr = " (B.OP='" + QuoteSql(Convert.ToString(dr1["SHOWNAME"]))
                                       + "' OR B.SALE='" + QuoteSql(Convert.ToString(dr1["SHOWNAME"]))
                                       + "' OR B.CUSTSERVICE='" + QuoteSql(Convert.ToString(dr1["SHOWNAME"])) + "' ";
                                }
                                else
                                {
                                    whereclausestr = whereclausestr + " or B.OP='" + QuoteSql(Convert.ToString(dr1["SHOWNAME"]))
                                    + "' OR B.SALE='" + QuoteSql(Convert.ToString(dr1["SHOWNAME"]))
                                    + "' OR B.CUSTSERVICE='" + QuoteSql(Convert.ToString(dr1["SHOWNAME"])) + "' ";
                                }
                            }
                            // A department with no matching users yields "1=2", not an empty
                            // string, so nothing is shown rather than everything.
                            if (whereclausestr == "")
                                whereclausestr = "1=2";
                            else
                                whereclausestr = whereclausestr + ")";
                            dr1.Close();
                        }
                        finally
                        {
                            if (dr1 != null)
                                dr1.Dispose();
                        }
                    }
                    else
                    {
                        // Outside the index page, value "2" limits rows to the user's company by
                        // comparing the upper-cased Corpid with companyid.
                        whereclausestr = " UPPER(B.Corpid)='" + QuoteSql(companyid) + "'";
                    }
                }
                else if (VISIBLERANGE_Lists == "1")
                {
                    // "1" limits rows to the user's company. Any other value, such as an empty
                    // string, leaves whereclausestr empty, so callers add no restriction.
                    whereclausestr = " UPPER(B.Corpid)='" + QuoteSql(companyid) + "'";
                }
            }

            return whereclausestr;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, turning ab'c
        /// into ab''c. A null is returned as null, which string concatenation treats as empty.
        /// </summary>
        private static string QuoteSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket, so a]b becomes [a]]b].
        /// A null name throws at Replace.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
