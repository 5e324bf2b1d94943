/*
 * Reads and writes air-import bill rows in OP_AIRI by building SQL text and running it through the
 * Enterprise Library default database. List queries merge the caller's WHERE fragment with the
 * per-user visibility fragment from GetRangDAStr, which is written against alias B. The finished
 * SQL goes to SetData or SetDataSum, which turn reader rows into models. Bills form groups through
 * MASTERNO: a row whose MASTERNO equals its own BSNO heads a group, and SaveFenList, AddFenAdd and
 * CancelFenAdd move rows into and out of groups, each inside one transaction. getCodeRule builds
 * the next sequential number for a field from the code_rule table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CalbeRo.MvcShipping.Models.MsOpAiri;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsOpAiriDAL
{
    /// <summary>
    /// Every member is static and each call creates its own Database object, so no state is shared
    /// between calls. The only order that matters is that grouping writes must run before any list
    /// read that should see them.
    /// </summary>
    public class MsOpAiriDAL
    {
          //主单列表数据
        public static List<MsOpAiri> GetDataList(string strCondition,string userid,string usercode,string companyid, string sort=null,string load=null)
        {
               // The visibility fragment is always joined with AND, so it narrows whatever the
               // caller passed. When GetRangDAStr returns an empty string, the caller's condition
               // is used alone. The fragment names columns through alias B, which is why it must
               // end up inside the EXISTS subquery below and not on the outer, unaliased OP_AIRI.
               string strRangStr = GetRangDAStr("index", userid, usercode, companyid);
               if (!string.IsNullOrEmpty(strRangStr))
               {
                   if (!string.IsNullOrEmpty(strCondition))
                   {
                       strCondition = strCondition + " and " + strRangStr;
                   }
                   else
                   {
                       strCondition = strRangStr;
                   }
               }
               StringBuilder strSql = new StringBuilder();
             // Only the exact string "true" selects the light variant. It caps the result at 200
             // rows, taken after the ORDER BY. It also returns empty literals for the SHIPPER,
             // CONSIGNEE, NOTIFYPARTY and AGENT text columns while still reading their ID columns.
             // SetData reads the same column names in both variants, so each variant must keep
             // every name SetData expects.
             if (load == "true")
               {
                   strSql.Append("SELECT top 200 BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
                   strSql.Append("CONSIGNEEID,NOTIFYPARTYID,'' SHIPPER,'' CONSIGNEE,'' NOTIFYPARTY,AGENTID,'' AGENT,VESSEL,ETD,ETA,");
               }
               else
               {
                   strSql.Append("SELECT BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,");
                   strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
               }
            
                strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
                strSql.Append("BLFRT,OTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
                strSql.Append("KGS,CBM,FEEKGS,");
                strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
                strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,");
                strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
                strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
                strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
                // BSSTATUS and FEESTATUS are turned into display text in SQL: 1 gives '锁定', and
                // every other value, including NULL, gives '未锁定'. SetData copies these texts into
                // the REF properties unchanged.
                strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
                strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
                // This correlated subquery picks the single latest OP_STATUS entry for the bill,
                // ordered by newest COMPTIME first with INPUTTIME as the tie-break. It is NULL
                // when the bill has no status rows, and SetData then skips the assignment.
                strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=OP_AIRI.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
                strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,CHANGEDOCDATE,SERVICE,CUSTOMVALUE,CLASS,TRADETYPE,TRADETERM");
                strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10");
                // FENPIAO is selected as a constant 0 only so that the column exists. SetData
                // never reads it and derives the flag from BLTYPE instead.
                strSql.Append(",0 as FENPIAO  ");
                // The two database functions yield per-bill fee-status strings, which SetData
                // passes through getfeestatus. The outer table is referenced by its full name here
                // because this query gives it no alias.
                strSql.Append(",dbo.F_GetBillDrFeeStatus(OP_AIRI.BSNO) DRFEESTATUS");
                strSql.Append(",dbo.F_GetBillCrFeeStatus(OP_AIRI.BSNO) CRFEESTATUS,ISPRINTPR");
                strSql.Append(" from OP_AIRI ");
            if(!string.IsNullOrEmpty(strCondition))
            {
                // The outer filter MASTERNO=BSNO keeps only group heads. The EXISTS subquery then
                // looks for any row B whose MASTERNO is this head's BSNO and that satisfies the
                // combined condition. A head is therefore listed when it, or any bill attached to
                // it, matches. Example: head H has attached bill C, and only C matches the
                // condition; H is still shown once.
                strSql.Append(" where MASTERNO=BSNO AND EXISTS ( select 1 from OP_AIRI B WHERE OP_AIRI.BSNO=B.MASTERNO AND "+strCondition+" )");
            }else{
                // With no condition at all, every group head is returned unfiltered.
                strSql.Append(" where MASTERNO=BSNO ");
            }
            // Whatever Getsortstring returns is appended verbatim as the ORDER BY list. An empty
            // result falls back to the newest BSDATE first.
            string strsort=CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if(!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by "+ strsort);
            }else{
                strSql.Append(" order by BSDATE desc");
            }
           // SetData runs the text as it is and maps every row. Any column it reads that is
           // removed from the SELECT above makes the read fail.
           return SetData(strSql);
        }
        //销售公司关联的业务列表数据
        public static List<MsOpAiri> GetSaleDataList(string strCondition,string username, string sort=null,string load=null)
        {     
               // Lists bills whose SALE is the given user. Unlike GetDataList, this query does not
               // call GetRangDAStr and does not restrict to group heads, so attached bills appear
               // as separate rows.
               StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,");
                 strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
                strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
                strSql.Append("BLFRT,OTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
                strSql.Append("KGS,CBM,FEEKGS,");
                strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
                strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,");
                strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
                strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
                strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
                strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
                strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
                strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
                 strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,CHANGEDOCDATE,SERVICE,CUSTOMVALUE,CLASS,TRADETYPE,TRADETERM");
                strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10");
                 strSql.Append(",0 as FENPIAO  ");
                strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
                strSql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS,ISPRINTPR");
                strSql.Append(" from OP_AIRI B ");
                if(!string.IsNullOrEmpty(strCondition))
            {
                // Only username passes through EscapeSqlValue, which doubles its single quotes so
                // the name stays inside its quoted literal. strCondition is appended as raw SQL
                // text, so it must already be a valid predicate written against alias B.
                strSql.Append(" where  B.SALE='"+EscapeSqlValue(username)+"' AND "+strCondition);
            }else{
                strSql.Append(" where B.SALE='"+EscapeSqlValue(username)+"' ");
            }
            string strsort=CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if(!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by "+ strsort);
            }else{
                strSql.Append(" order by BSDATE desc");
            }
           return SetData(strSql);
        }

        /// <summary>
        /// Builds the same row set as GetFenList but returns the SQL text instead of running it.
        /// The text has no DRFEESTATUS or CRFEESTATUS columns, so it cannot be handed to SetData,
        /// which reads both. The default order is ETD then MBLNO, not BSDATE.
        /// </summary>
        public static string GetDataListStr(string strCondition,string userid,string usercode,string companyid,string sort=null)
        {
               // Same range merge as in GetDataList. When both the range fragment and the
               // condition are empty, the returned SQL has no WHERE clause.
               string strRangStr = GetRangDAStr("index", userid, usercode, companyid);
               if (!string.IsNullOrEmpty(strRangStr))
               {
                   if (!string.IsNullOrEmpty(strCondition))
                   {
                       strCondition = strCondition + " and " + strRangStr;
                   }
                   else
                   {
                       strCondition = strRangStr;
                   }
               }
               StringBuilder strSql = new StringBuilder();
               
                  strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
                   strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            
                strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
                strSql.Append("BLFRT,OTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
                strSql.Append("KGS,CBM,FEEKGS,");
                strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
                strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,");
                strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
                strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
                strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
                strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
                strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
                strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
                strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,CHANGEDOCDATE,SERVICE,CUSTOMVALUE,CLASS,TRADETYPE,TRADETERM");
                strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,0 FENPIAO");
                strSql.Append(",ISPRINTPR");
                strSql.Append(" from OP_AIRI B");
                if(!string.IsNullOrEmpty(strCondition))
            {
                // There is no MASTERNO=BSNO restriction and no EXISTS wrapper here, so heads and
                // attached bills are listed alike.
                strSql.Append(" where "+strCondition);
            }
            string strsort=CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if(!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by "+ strsort);
            }else{
                    strSql.Append(" order by ETD,MBLNO");
            }
           return strSql.ToString();
        }


                    //分票用的列表数据
        public static List<MsOpAiri> GetFenList(string strCondition,string userid,string usercode,string companyid, string sort=null)
        {
               // The caller's condition and the visibility fragment apply directly to each row
               // aliased B. Every matching bill is therefore returned, whichever group it belongs
               // to.
               string strRangStr = GetRangDAStr("index", userid, usercode, companyid);
               if (!string.IsNullOrEmpty(strRangStr))
               {
                   if (!string.IsNullOrEmpty(strCondition))
                   {
                       strCondition = strCondition + " and " + strRangStr;
                   }
                   else
                   {
                       strCondition = strRangStr;
                   }
               }
               StringBuilder strSql = new StringBuilder();
               
                  strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,");
                   strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            
                strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
                strSql.Append("BLFRT,OTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
                strSql.Append("KGS,CBM,FEEKGS,");
                strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
                strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,");
                strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
                strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
                strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
                strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
                strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
                strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
                strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,CHANGEDOCDATE,SERVICE,CUSTOMVALUE,CLASS,TRADETYPE,TRADETERM");
                strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,0 FENPIAO");
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS,ISPRINTPR");
                strSql.Append(" from OP_AIRI B");
                if(!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where "+strCondition);
            }
            string strsort=CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if(!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by "+ strsort);
            }else{
                strSql.Append(" order by BSDATE desc");
            }
           // SetData maps the rows and sets the FENPIAO flag from BLTYPE, not from the constant
           // column selected above.
           return SetData(strSql);
        }


        //主单编辑的基本信息
        public static MsOpAiri GetData(string condition)
        {
            // Fetches one bill for editing without any visibility fragment, so the caller's
            // condition alone decides which row is read.
            StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT B.BSNO,MASTERNO,ORDERTYPE,ORDTYPE,ORDERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO,TRANSNO,CUSTOMERNAME,SHIPPERID,");
                 strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
                
                strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,BLTYPE,");
                strSql.Append("BLFRT,OTFRT,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,UNIT,");
                strSql.Append("KGS,CBM,FEEKGS,");
                strSql.Append("INPUTBY,OP,CUSTSERVICE,SALE,AIRLINES,FORWARDER,CUSTOMSER,TRUCKER,INVNO,");
                strSql.Append("CARGOID,BSSOURCE,BSSOURCEDETAIL,ORDERNO,");
                strSql.Append("ISVOU,VOUNO,REMARK,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,");
                strSql.Append("OPERATORCODE,OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,");
                strSql.Append("FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
                strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
                strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
                strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
                strSql.Append(",CUSTOMNO,ENTERPID,ENTERP,INSPECTIONNO,INSPECTIONDATE,CUSTOMDATE,CHANGEDOCDATE,SERVICE,CUSTOMVALUE,CLASS,TRADETYPE,TRADETERM");
                strSql.Append(",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,0 FENPIAO");
            strSql.Append(",dbo.F_GetBillDrFeeStatus(B.BSNO) DRFEESTATUS");
            strSql.Append(",dbo.F_GetBillCrFeeStatus(B.BSNO) CRFEESTATUS,ISPRINTPR");
                strSql.Append(" from OP_AIRI B");
                if(!string.IsNullOrEmpty(condition))
            {
                // An empty condition leaves the query with no WHERE and no ORDER BY. In that case
                // the row used is whichever one the server delivers first.
                strSql.Append(" where  "+condition);
            }
           // All matching rows are mapped, but only the first is used. With no match, a new
           // MsOpAiri is returned instead of null, so callers must inspect its fields to detect
           // absence.
           List<MsOpAiri> itemList = SetData(strSql);
           if (itemList.Count > 0)
               return itemList[0];
           else
               return new MsOpAiri();
        }

        /// <summary>
        /// Maps every result row into MsOpAiri by column name, not by position. The column order in
        /// the SELECT therefore does not matter, but every name read here must be present. The
        /// using block disposes the reader even if a conversion throws partway through.
        /// </summary>
        private static List<MsOpAiri> SetData(StringBuilder strSql)
        {
            List<MsOpAiri> itemList = new List<MsOpAiri>();
            // CreateDatabase with no name returns the default database configured for Enterprise
            // Library.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader itemReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (itemReader.Read())
                {
                    MsOpAiri item = new MsOpAiri();
                    // Convert.ToString turns DBNull into an empty string, so text properties never
                    // come back null. The non-text conversions below need either a DBNull guard or
                    // a non-null column.
                    item.BSNO = Convert.ToString(itemReader["BSNO"]);
                    item.ORDERTYPE = Convert.ToString(itemReader["ORDERTYPE"]);
                    item.MASTERNO = Convert.ToString(itemReader["MASTERNO"]);
                    item.CUSTNO = Convert.ToString(itemReader["CUSTNO"]);
                    item.MBLNO = Convert.ToString(itemReader["MBLNO"]);
                    item.HBLNO = Convert.ToString(itemReader["HBLNO"]);
                    // BSSTATUS and FEESTATUS have no DBNull guard, and Convert.ToBoolean on DBNull
                    // throws InvalidCastException. Both columns must therefore be non-null in
                    // every row. BSDATE below has the same requirement for Convert.ToDateTime.
                    item.BSSTATUS = Convert.ToBoolean(itemReader["BSSTATUS"]);
                    item.FEESTATUS = Convert.ToBoolean(itemReader["FEESTATUS"]);
                    item.BSSTATUSREF = Convert.ToString(itemReader["BSSTATUSREF"]);
                    item.FEESTATUSREF = Convert.ToString(itemReader["FEESTATUSREF"]);
                    // A NULL result from either fee function becomes an empty string here, which
                    // getfeestatus maps to '未录入'.
                    item.DRFEESTATUS = getfeestatus( Convert.ToString(itemReader["DRFEESTATUS"]));
                    item.CRFEESTATUS =getfeestatus( Convert.ToString(itemReader["CRFEESTATUS"]));
                     // OPSTATUS is assigned only when the latest status text is non-empty.
                     // Otherwise the property keeps the value MsOpAiri starts with.
                     if (Convert.ToString(itemReader["OPSTATUS"])!="")
                    item.OPSTATUS = Convert.ToString(itemReader["OPSTATUS"]);
                    item.BSDATE = Convert.ToDateTime(itemReader["BSDATE"]);
                    item.ACCDATE = Convert.ToString(itemReader["ACCDATE"]);
                    item.CUSTOMERNAME = Convert.ToString(itemReader["CUSTOMERNAME"]);
                    item.BSSOURCE = Convert.ToString(itemReader["BSSOURCE"]);
                    item.BSSOURCEDETAIL = Convert.ToString(itemReader["BSSOURCEDETAIL"]);
                    item.INPUTBY = Convert.ToString(itemReader["INPUTBY"]);
                    item.OP = Convert.ToString(itemReader["OP"]);
                    item.CUSTSERVICE = Convert.ToString(itemReader["CUSTSERVICE"]);
                    item.SALE = Convert.ToString(itemReader["SALE"]);
                    item.CORPID = Convert.ToString(itemReader["CORPID"]);
                    item.SALEDEPT = Convert.ToString(itemReader["SALEDEPT"]);
                    item.CREATETIME = Convert.ToString(itemReader["CREATETIME"]);
                    item.VESSEL = Convert.ToString(itemReader["VESSEL"]);
                    // ETD, ETA, CUSTOMDATE, INSPECTIONDATE and CHANGEDOCDATE are stored as
                    // yyyy-MM-dd strings, which drops the time part, and a NULL leaves the
                    // property untouched. SaveFenList later sends the ETD and ETA strings back as
                    // DbType.Date parameters.
                    if (itemReader["ETD"] != DBNull.Value) item.ETD = Convert.ToDateTime(itemReader["ETD"]).ToString("yyyy-MM-dd");
                    item.PORTLOADID = Convert.ToString(itemReader["PORTLOADID"]);
                    item.PORTLOAD = Convert.ToString(itemReader["PORTLOAD"]);
                    item.PORTDISCHARGEID = Convert.ToString(itemReader["PORTDISCHARGEID"]);
                    item.PORTDISCHARGE = Convert.ToString(itemReader["PORTDISCHARGE"]);
                    item.GOODSNAME = Convert.ToString(itemReader["GOODSNAME"]);
                    // The numeric columns KGS, PKGS, CBM and FEEKGS, and the flag ISVOU, are
                    // guarded the same way. A NULL leaves the model default in place instead of
                    // throwing.
                    if (itemReader["KGS"] != DBNull.Value) item.KGS = Convert.ToDecimal(itemReader["KGS"]);
                    item.CUSTOMSER = Convert.ToString(itemReader["CUSTOMSER"]);
                    if (itemReader["PKGS"] != DBNull.Value) item.PKGS = Convert.ToInt32(itemReader["PKGS"]);
                    if (itemReader["ISVOU"] != DBNull.Value) item.ISVOU = Convert.ToBoolean(itemReader["ISVOU"]);
                    item.VOUNO = Convert.ToString(itemReader["VOUNO"]);
                    item.KINDPKGS = Convert.ToString(itemReader["KINDPKGS"]);
                    item.UNIT = Convert.ToString(itemReader["UNIT"]);
                    item.REMARK = Convert.ToString(itemReader["REMARK"]);
                    if (itemReader["CBM"] != DBNull.Value) item.CBM = Convert.ToDecimal(itemReader["CBM"]);
                    item.AIRLINES = Convert.ToString(itemReader["AIRLINES"]);
                    item.TRUCKER = Convert.ToString(itemReader["TRUCKER"]);
                    item.DESCRIPTION = Convert.ToString(itemReader["DESCRIPTION"]);
                    item.BLTYPE = Convert.ToString(itemReader["BLTYPE"]);
                    item.TRANSNO = Convert.ToString(itemReader["TRANSNO"]);
                    item.SHIPPERID = Convert.ToString(itemReader["SHIPPERID"]);
                    item.CONSIGNEEID = Convert.ToString(itemReader["CONSIGNEEID"]);
                    item.NOTIFYPARTYID = Convert.ToString(itemReader["NOTIFYPARTYID"]);
                    item.SHIPPER = Convert.ToString(itemReader["SHIPPER"]);
                    item.CONSIGNEE = Convert.ToString(itemReader["CONSIGNEE"]);
                    item.NOTIFYPARTY = Convert.ToString(itemReader["NOTIFYPARTY"]);
                    item.AGENTID = Convert.ToString(itemReader["AGENTID"]);
                    item.AGENT = Convert.ToString(itemReader["AGENT"]);
                    if (itemReader["ETA"] != DBNull.Value) item.ETA =Convert.ToDateTime(itemReader["ETA"]).ToString("yyyy-MM-dd");
                    item.BLFRT = Convert.ToString(itemReader["BLFRT"]);
                    item.OTFRT = Convert.ToString(itemReader["OTFRT"]);
                    if (itemReader["FEEKGS"] != DBNull.Value) item.FEEKGS = Convert.ToDecimal(itemReader["FEEKGS"]);
                    item.MARKS = Convert.ToString(itemReader["MARKS"]);
                    item.FORWARDER = Convert.ToString(itemReader["FORWARDER"]);
                    item.INVNO = Convert.ToString(itemReader["INVNO"]);
                    item.CARGOID = Convert.ToString(itemReader["CARGOID"]);
                    item.ORDTYPE = Convert.ToString(itemReader["ORDTYPE"]);
                    item.ORDERNO = Convert.ToString(itemReader["ORDERNO"]);
                    item.STLNAME = Convert.ToString(itemReader["STLNAME"]);
                    item.STLDATE = Convert.ToString(itemReader["STLDATE"]);
                    item.OPERATORCODE = Convert.ToString(itemReader["OPERATORCODE"]);
                    item.OPERATOR = Convert.ToString(itemReader["OPERATOR"]);
                    item.OPERATOREMAIL = Convert.ToString(itemReader["OPERATOREMAIL"]);
                    item.OPERATORTEL = Convert.ToString(itemReader["OPERATORTEL"]);
                    item.OPERATORFAX = Convert.ToString(itemReader["OPERATORFAX"]);
                    item.FINANCIALSTAFFCODE = Convert.ToString(itemReader["FINANCIALSTAFFCODE"]);
                    item.FINANCIALSTAFF = Convert.ToString(itemReader["FINANCIALSTAFF"]);
                    item.FINANCIALSTAFFEMAIL = Convert.ToString(itemReader["FINANCIALSTAFFEMAIL"]);
                    item.FINANCIALSTAFFTEL = Convert.ToString(itemReader["FINANCIALSTAFFTEL"]);
                    item.FINANCIALSTAFFFAX = Convert.ToString(itemReader["FINANCIALSTAFFFAX"]);
                     item.CUSTOMNO = Convert.ToString(itemReader["CUSTOMNO"]);
                     if (itemReader["CUSTOMDATE"] != DBNull.Value)                         item.CUSTOMDATE = Convert.ToDateTime(itemReader["CUSTOMDATE"]).ToString("yyyy-MM-dd");
                     item.INSPECTIONNO = Convert.ToString(itemReader["INSPECTIONNO"]);
                     if (itemReader["INSPECTIONDATE"] != DBNull.Value)                         item.INSPECTIONDATE = Convert.ToDateTime(itemReader["INSPECTIONDATE"]).ToString("yyyy-MM-dd");
                     item.ENTERP = Convert.ToString(itemReader["ENTERP"]);
                     item.ENTERPID = Convert.ToString(itemReader["ENTERPID"]);
                     if (itemReader["CHANGEDOCDATE"] != DBNull.Value)                         item.CHANGEDOCDATE = Convert.ToDateTime(itemReader["CHANGEDOCDATE"]).ToString("yyyy-MM-dd");
                     item.SERVICE = Convert.ToString(itemReader["SERVICE"]);
                     item.CUSTOMVALUE = Convert.ToString(itemReader["CUSTOMVALUE"]);
                     item.CLASS = Convert.ToString(itemReader["CLASS"]);
                     item.TRADETYPE = Convert.ToString(itemReader["TRADETYPE"]);
                     item.TRADETERM = Convert.ToString(itemReader["TRADETERM"]);
                     item.IsSERVICE1 = Convert.ToString(itemReader["IsService1"]);
                     item.IsSERVICE2 = Convert.ToString(itemReader["IsService2"]);
                     item.IsSERVICE3 = Convert.ToString(itemReader["IsService3"]);
                     item.IsSERVICE4 = Convert.ToString(itemReader["IsService4"]);
                     item.IsSERVICE5 = Convert.ToString(itemReader["IsService5"]);
                     item.IsSERVICE6 = Convert.ToString(itemReader["IsService6"]);
                     item.IsSERVICE7 = Convert.ToString(itemReader["IsService7"]);
                     item.IsSERVICE8 = Convert.ToString(itemReader["IsService8"]);
                     item.IsSERVICE9 = Convert.ToString(itemReader["IsService9"]);
                     item.IsSERVICE10 = Convert.ToString(itemReader["IsService10"]);
                    // Only the exact BLTYPE text '空运主票' gives "1". Any other value, including
                    // empty, gives "0".
                    if (Convert.ToString(itemReader["BLTYPE"]) == "空运主票") item.FENPIAO = "1";
                    else item.FENPIAO = "0";
                     item.ISPRINTPR = Convert.ToString(itemReader["ISPRINTPR"]);
                    itemList.Add(item);
                }
                // Close is called explicitly after the loop. The using block disposes the reader
                // either way, including when a row conversion throws.
                itemReader.Close();
            }
            return itemList;
        }
        #region 费用状态转换
        /// <summary>
        /// Maps a fee-status string to its display label. Exact matches are tried first, for single
        /// codes such as "0:" or "9:" and for the empty string. After that, substring tests look
        /// for "9:", then "0:", then "2:" anywhere in the text, and the first hit wins. Example:
        /// "1:9:" is no exact match but contains "9:", so it returns '部分结算'. A string that matches
        /// nothing, such as "5:", returns an empty string. A null argument fails every equality
        /// test and then throws NullReferenceException at IndexOf.
        /// </summary>
        public static string getfeestatus(string feestatusint)
        {
            string FEESTATUSREF = "";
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
            return FEESTATUSREF;
        }
        #endregion
        //删除费用
        public static DBResult DeleteDetail(string bsno)
        {
            // Removes every op_aire_bill row whose BSNO equals the argument, inside a transaction.
            // A null bsno is sent as an empty string, which matches only rows whose BSNO is empty.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    //删除费用
                    DbCommand cmd = db.GetSqlStringCommand("delete from op_aire_bill where BSNO=@BSNO");
                    db.AddInParameter(cmd, "@BSNO", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmd, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    // On any exception, the transaction is rolled back and a fixed message is
                    // returned. The exception itself is discarded, so the caller sees only Success
                    // set to false.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Success is reported even when no row matched, because the affected-row count is
            // never checked.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

                        //Sum数据
        public static List<MsOpAiriSum> GetDataListSum(string strCondition,string userid,string usercode,string companyid, string sort=null)
        {
               // Totals the bills visible to the user under the same merged condition as
               // GetFenList, with no grouping, so heads and attached bills both count.
               string strRangStr = GetRangDAStr("index", userid, usercode, companyid);
               if (!string.IsNullOrEmpty(strRangStr))
               {
                   if (!string.IsNullOrEmpty(strCondition))
                   {
                       strCondition = strCondition + " and " + strRangStr;
                   }
                   else
                   {
                       strCondition = strRangStr;
                   }
               }
               StringBuilder strSql = new StringBuilder();
                // Without GROUP BY, this aggregate always yields exactly one row. COUNT gives 0
                // over no rows, while each SUM gives NULL, which is why SetDataSum guards only the
                // sums. Example: two bills with KGS 10 and NULL give KGS 10 and NOBILL 2, because
                // SUM skips NULLs and COUNT counts non-null BSNO values.
                strSql.Append("SELECT Count(B.BSNO) as NOBILL,");
                strSql.Append("sum(B.PKGS) as PKGS,sum(B.KGS) as KGS,sum(B.CBM) as CBM,sum(B.FEEKGS) as FEEKGS");
                strSql.Append(" from OP_AIRI B ");
                if(!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where "+strCondition);
            }
           return SetDataSum(strSql);
        }
       
        /// <summary>
        /// Maps aggregate rows into MsOpAiriSum; for the single-row query of GetDataListSum, the
        /// list has one element. NOBILL is converted without a guard because COUNT never returns
        /// NULL.
        /// </summary>
        private static List<MsOpAiriSum> SetDataSum(StringBuilder strSql)
        {
            List<MsOpAiriSum> itemList = new List<MsOpAiriSum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader itemReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (itemReader.Read())
                {
                    MsOpAiriSum item = new MsOpAiriSum();
                    item.NOBILL = Convert.ToInt32(itemReader["NOBILL"]);
                    if (itemReader["KGS"] != DBNull.Value) item.KGS = Convert.ToDecimal(itemReader["KGS"]);
                    if (itemReader["PKGS"] != DBNull.Value) item.PKGS = Convert.ToInt32(itemReader["PKGS"]);
                    if (itemReader["CBM"] != DBNull.Value) item.CBM = Convert.ToDecimal(itemReader["CBM"]);
                    if (itemReader["FEEKGS"] != DBNull.Value) item.FEEKGS = Convert.ToDecimal(itemReader["FEEKGS"]);
                    itemList.Add(item);
                }
                itemReader.Close();
            }
            return itemList;
        }


        //保存分票
        public static DBResult SaveFenList(string bsno, List<MsOpAiri> bodyList, string corpid)
        {
            // Saves the split bills of master bsno in one transaction. Each item whose MASTERNO is
            // "*" is inserted as a new row attached to bsno, and every other item updates the
            // existing row with its BSNO. If any statement fails, all inserts and updates of this
            // call are rolled back together.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                     #region 把原票保存下来
                    // The insert command is built once and reused for each item. Its MASTERNO
                    // parameter is always bsno, so the "*" marker itself is never stored.
                    DbCommand cmd1 = db.GetSqlStringCommand(@"INSERT INTO op_airi([BSNO],[MASTERNO],[ORDERTYPE],[CUSTNO],[MBLNO],[HBLNO],[BSSTATUS],[FEESTATUS],[BSDATE]
                           ,[ACCDATE],[CUSTOMERNAME],[INPUTBY],[OP],[CUSTSERVICE],[SALE],[CORPID]
                           ,[SALEDEPT],[CREATETIME],[VESSEL],[ETD],[ETA]
                           ,[SHIPPERID],[SHIPPER],[CONSIGNEEID],[CONSIGNEE],[NOTIFYPARTYID],[NOTIFYPARTY],[BSSOURCE]
                           ,[BSSOURCEDETAIL],[GOODSNAME],[MARKS],[DESCRIPTION]
                           ,[PORTLOADID],[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[BLTYPE],[AGENTID],[AGENT]
                           ,[BLFRT],[OTFRT],[PKGS],[KINDPKGS],[CBM],[KGS],[AIRLINES],[FORWARDER]
                           ,[CARGOID],[REMARK],ISVOU,FEEKGS)
                            VALUES
                           (@BSNO,@MASTERNO,@ORDERTYPE,@CUSTNO,@MBLNO,@HBLNO,@BSSTATUS,@FEESTATUS,@BSDATE
                           ,@ACCDATE,@CUSTOMERNAME,@INPUTBY,@OP,@CUSTSERVICE,@SALE,@CORPID
                           ,@SALEDEPT,@CREATETIME,@VESSEL,@ETD,@ETA
                           ,@SHIPPERID,@SHIPPER,@CONSIGNEEID,@CONSIGNEE,@NOTIFYPARTYID,@NOTIFYPARTY,@BSSOURCE
                           ,@BSSOURCEDETAIL,@GOODSNAME,@MARKS,@DESCRIPTION
                           ,@PORTLOADID,@PORTLOAD,@PORTDISCHARGEID,@PORTDISCHARGE,
                           @BLTYPE,@AGENTID,@AGENT
                           ,@BLFRT,@OTFRT,@PKGS,@KINDPKGS,@CBM,@KGS,@AIRLINES,@FORWARDER
                           ,@CARGOID,@REMARK,@ISVOU,@FEEKGS) ");
                     // For an existing bill, the update changes only the listed columns. It leaves
                     // MASTERNO, CORPID, ORDERTYPE, BLTYPE, CUSTNO, CREATETIME, BSSOURCE,
                     // BSSOURCEDETAIL, DESCRIPTION, ISVOU and the shipper, consignee and
                     // notify-party columns (and their IDs) as they are.
                     DbCommand cmd2 = db.GetSqlStringCommand(@"update op_airi set [MBLNO]=@MBLNO,[HBLNO]=@HBLNO,[BSSTATUS]=@BSSTATUS,[FEESTATUS]=@FEESTATUS,[BSDATE]=@BSDATE
                           ,[ACCDATE]=@ACCDATE,[CUSTOMERNAME]=@CUSTOMERNAME,[INPUTBY]=@INPUTBY,[OP]=@OP,[CUSTSERVICE]=@CUSTSERVICE,[SALE]=@SALE
                           ,[SALEDEPT]=@SALEDEPT,[VESSEL]=@VESSEL,[ETD]=@ETD,[ETA]=@ETA,[GOODSNAME]=@GOODSNAME
                           ,[PORTLOADID]=@PORTLOADID,[PORTLOAD]=@PORTLOAD,[PORTDISCHARGEID]=@PORTDISCHARGEID,[PORTDISCHARGE]=@PORTDISCHARGE
                           ,[AGENTID]=@AGENTID,[AGENT]=@AGENT,[BLFRT]=@BLFRT,[OTFRT]=@OTFRT
                           ,[MARKS]=@MARKS,[PKGS]=@PKGS,[KINDPKGS]=@KINDPKGS,
                           [CBM]=@CBM,[KGS]=@KGS,[AIRLINES]=@AIRLINES,[FORWARDER]=@FORWARDER ,[CARGOID]=@CARGOID
                          ,[REMARK]=@REMARK,[FEEKGS]=@FEEKGS WHERE [BSNO]=@BSNO");
                    #endregion
                    // A null list writes nothing, yet the transaction still commits and the call
                    // reports success.
                    if (bodyList != null)
                    {
                        foreach (MsOpAiri item in bodyList)
                        {
                            // The literal "*" in MASTERNO decides between insert and update. Any
                            // other value, including empty, is treated as an existing bill and
                            // updated by BSNO, which changes nothing if that BSNO does not exist.
                            if (item.MASTERNO == "*")
                            {
                                // Parameters must be cleared before each item because the same
                                // command object is reused. Without this, the second item would
                                // add duplicate parameter names.
                                cmd1.Parameters.Clear();
                                db.AddInParameter(cmd1, "@BSNO", DbType.String, item.BSNO);
                                db.AddInParameter(cmd1, "@MASTERNO", DbType.String, bsno);
                                // For new rows, ORDERTYPE is always the fixed literal, and BSDATE
                                // and CREATETIME come from the application process's local clock.
                                // CORPID comes from the corpid argument, not from the item.
                                db.AddInParameter(cmd1, "@ORDERTYPE", DbType.String, "操作录入");
                                db.AddInParameter(cmd1, "@CUSTNO", DbType.String, item.CUSTNO);
                                db.AddInParameter(cmd1, "@MBLNO", DbType.String, item.MBLNO);
                                db.AddInParameter(cmd1, "@HBLNO", DbType.String, item.HBLNO);
                                db.AddInParameter(cmd1, "@BSSTATUS", DbType.Boolean, item.BSSTATUS);
                                db.AddInParameter(cmd1, "@FEESTATUS", DbType.Boolean, item.FEESTATUS);
                                db.AddInParameter(cmd1, "@BSDATE", DbType.Date, DateTime.Now);
                                db.AddInParameter(cmd1, "@ACCDATE", DbType.String, item.ACCDATE);
                                db.AddInParameter(cmd1, "@CUSTOMERNAME", DbType.String, item.CUSTOMERNAME);
                                db.AddInParameter(cmd1, "@INPUTBY", DbType.String, item.INPUTBY);
                                db.AddInParameter(cmd1, "@OP", DbType.String, item.OP);
                                db.AddInParameter(cmd1, "@CUSTSERVICE", DbType.String, item.CUSTSERVICE);
                                db.AddInParameter(cmd1, "@SALE", DbType.String, item.SALE);
                                db.AddInParameter(cmd1, "@CORPID", DbType.String, corpid);
                                db.AddInParameter(cmd1, "@SALEDEPT", DbType.String, item.SALEDEPT);
                                db.AddInParameter(cmd1, "@SHIPPERID", DbType.String, item.SHIPPERID);
                                db.AddInParameter(cmd1, "@SHIPPER", DbType.String, item.SHIPPER);
                                db.AddInParameter(cmd1, "@CONSIGNEEID", DbType.String, item.CONSIGNEEID);
                                db.AddInParameter(cmd1, "@CONSIGNEE", DbType.String, item.CONSIGNEE);
                                db.AddInParameter(cmd1, "@NOTIFYPARTYID", DbType.String, item.NOTIFYPARTYID);
                                db.AddInParameter(cmd1, "@NOTIFYPARTY", DbType.String, item.NOTIFYPARTY);
                                db.AddInParameter(cmd1, "@BSSOURCE", DbType.String, item.BSSOURCE);
                                db.AddInParameter(cmd1, "@BSSOURCEDETAIL", DbType.String, item.BSSOURCEDETAIL);
                                db.AddInParameter(cmd1, "@GOODSNAME", DbType.String, item.GOODSNAME);
                                db.AddInParameter(cmd1, "@MARKS", DbType.String, item.MARKS);
                                db.AddInParameter(cmd1, "@DESCRIPTION", DbType.String, item.DESCRIPTION);
                                db.AddInParameter(cmd1, "@CREATETIME", DbType.Date, DateTime.Now);
                                db.AddInParameter(cmd1, "@VESSEL", DbType.String, item.VESSEL);
                                // ETD and ETA arrive as the yyyy-MM-dd strings that SetData
                                // produced. They are bound as DbType.Date, so the provider
                                // converts them.
                                db.AddInParameter(cmd1, "@ETD", DbType.Date, item.ETD);
                                db.AddInParameter(cmd1, "@ETA", DbType.Date, item.ETA);
                                db.AddInParameter(cmd1, "@PORTLOADID", DbType.String, item.PORTLOADID);
                                db.AddInParameter(cmd1, "@PORTLOAD", DbType.String, item.PORTLOAD);
                                db.AddInParameter(cmd1, "@PORTDISCHARGEID", DbType.String, item.PORTDISCHARGEID);
                                db.AddInParameter(cmd1, "@PORTDISCHARGE", DbType.String, item.PORTDISCHARGE);
                                db.AddInParameter(cmd1, "@BLTYPE", DbType.String, item.BLTYPE);
                                db.AddInParameter(cmd1, "@AGENTID", DbType.String, item.AGENTID);
                                db.AddInParameter(cmd1, "@AGENT", DbType.String, item.AGENT);
                                db.AddInParameter(cmd1, "@BLFRT", DbType.String, item.BLFRT);
                                db.AddInParameter(cmd1, "@OTFRT", DbType.String, item.OTFRT);
                                // PKGS, CBM, KGS and FEEKGS are numeric on the model but bound as
                                // DbType.String. The provider and the column type handle the
                                // conversion.
                                db.AddInParameter(cmd1, "@PKGS", DbType.String, item.PKGS);
                                db.AddInParameter(cmd1, "@KINDPKGS", DbType.String, item.KINDPKGS);
                                db.AddInParameter(cmd1, "@CBM", DbType.String, item.CBM);
                                db.AddInParameter(cmd1, "@KGS", DbType.String, item.KGS);
                                db.AddInParameter(cmd1, "@FEEKGS", DbType.String, item.FEEKGS);
                                db.AddInParameter(cmd1, "@AIRLINES", DbType.String, item.AIRLINES);
                                db.AddInParameter(cmd1, "@FORWARDER", DbType.String, item.FORWARDER);
                                db.AddInParameter(cmd1, "@CARGOID", DbType.String, item.CARGOID);
                                db.AddInParameter(cmd1, "@REMARK", DbType.String, item.REMARK);
                                // ISVOU is written only on insert; the update command has no ISVOU
                                // column.
                                db.AddInParameter(cmd1, "@ISVOU", DbType.Boolean, item.ISVOU);
                                db.ExecuteNonQuery(cmd1, trans);
                            }
                            else
                            {
                                // Existing bills keep the BSDATE carried on the item, whereas
                                // inserts take the current time.
                                cmd2.Parameters.Clear();
                                
                                db.AddInParameter(cmd2, "@BSNO", DbType.String, item.BSNO);
                                    db.AddInParameter(cmd2, "@MBLNO", DbType.String, item.MBLNO);
                                    db.AddInParameter(cmd2, "@HBLNO", DbType.String, item.HBLNO);
                                    db.AddInParameter(cmd2, "@BSSTATUS", DbType.Boolean, item.BSSTATUS);
                                    db.AddInParameter(cmd2, "@FEESTATUS", DbType.Boolean, item.FEESTATUS);
                                    db.AddInParameter(cmd2, "@BSDATE", DbType.Date, item.BSDATE);
                                    db.AddInParameter(cmd2, "@ACCDATE", DbType.String, item.ACCDATE);
                                    db.AddInParameter(cmd2, "@CUSTOMERNAME", DbType.String, item.CUSTOMERNAME);
                                    db.AddInParameter(cmd2, "@INPUTBY", DbType.String, item.INPUTBY);
                                    db.AddInParameter(cmd2, "@OP", DbType.String, item.OP);
                                    db.AddInParameter(cmd2, "@CUSTSERVICE", DbType.String, item.CUSTSERVICE);
                                    db.AddInParameter(cmd2, "@SALE", DbType.String, item.SALE);
                                    db.AddInParameter(cmd2, "@SALEDEPT", DbType.String, item.SALEDEPT);
                                    db.AddInParameter(cmd2, "@VESSEL", DbType.String, item.VESSEL);
                                    db.AddInParameter(cmd2, "@ETD", DbType.Date, item.ETD);
                                    db.AddInParameter(cmd2, "@GOODSNAME", DbType.String, item.GOODSNAME);
                                    db.AddInParameter(cmd2, "@ETA", DbType.Date, item.ETA);
                                    db.AddInParameter(cmd2, "@PORTLOADID", DbType.String, item.PORTLOADID);
                                    db.AddInParameter(cmd2, "@PORTLOAD", DbType.String, item.PORTLOAD);
                                    db.AddInParameter(cmd2, "@PORTDISCHARGEID", DbType.String, item.PORTDISCHARGEID);
                                    db.AddInParameter(cmd2, "@PORTDISCHARGE", DbType.String, item.PORTDISCHARGE);
                                    db.AddInParameter(cmd2, "@AGENTID", DbType.String, item.AGENTID);
                                    db.AddInParameter(cmd2, "@AGENT", DbType.String, item.AGENT);
                                    db.AddInParameter(cmd2, "@BLFRT", DbType.String, item.BLFRT);
                                    db.AddInParameter(cmd2, "@OTFRT", DbType.String, item.OTFRT);
                                    db.AddInParameter(cmd2, "@MARKS", DbType.String, item.MARKS);
                                    db.AddInParameter(cmd2, "@PKGS", DbType.String, item.PKGS);
                                    db.AddInParameter(cmd2, "@KINDPKGS", DbType.String, item.KINDPKGS);
                                    db.AddInParameter(cmd2, "@CBM", DbType.String, item.CBM);
                                    db.AddInParameter(cmd2, "@KGS", DbType.String, item.KGS);
                                    db.AddInParameter(cmd2, "@FEEKGS", DbType.String, item.FEEKGS);
                                    db.AddInParameter(cmd2, "@AIRLINES", DbType.String, item.AIRLINES);
                                    db.AddInParameter(cmd2, "@FORWARDER", DbType.String, item.FORWARDER);
                                    db.AddInParameter(cmd2, "@CARGOID", DbType.String, item.CARGOID);
                                    db.AddInParameter(cmd2, "@REMARK", DbType.String, item.REMARK);
                                    db.ExecuteNonQuery(cmd2, trans);

                            }
                       }
                    }
                    // Commit happens once, after the loop, so either every item is saved or, on an
                    // exception, none is.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "更新出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
                result.Success = true;
            // The success text is prefixed to whatever Message the new DBResult already holds,
            // since nothing in this method sets it earlier.
            result.Message = "更新成功" + result.Message;
            return result;
        }
       //删除票
        public static DBResult DeleteFen(string bsno)
        {
            // Deletes the bill row with this BSNO itself, inside a transaction. Rows whose
            // MASTERNO equals this BSNO are not changed by this statement.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    //删除票
                    DbCommand cmd = db.GetSqlStringCommand("delete from op_airi where BSNO=@BSNO");
                    db.AddInParameter(cmd, "@BSNO", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmd, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        //清除主票级级别
        public static DBResult CancelFenAdd(string bsno)
        {
            // Sets a bill's MASTERNO back to its own BSNO. That makes it a group head again, so
            // GetDataList lists it on its own.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"update op_airi set MASTERNO=BSNO where BSNO=@BSNO");
                    db.AddInParameter(cmd, "@BSNO", DbType.String, bsno ?? "");
                    db.ExecuteNonQuery(cmd, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "更新出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        //添加到主票
        public static DBResult AddFenAdd(string bsno,List<MsOpAiri> bodyList)
        {
            // Attaches each listed bill to master bsno by setting its MASTERNO, all in one
            // transaction, and only each item's BSNO is read. Afterwards those bills no longer
            // satisfy MASTERNO=BSNO, so GetDataList stops listing them separately and shows bsno
            // whenever one of them matches. An item whose BSNO equals bsno keeps MASTERNO=BSNO and
            // stays a head.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"update op_airi set MASTERNO=@MASTERNO WHERE [BSNO]=@BSNO");
                    if (bodyList != null)
                    {
                        foreach (MsOpAiri item in bodyList)
                        {
                            cmd.Parameters.Clear();
                            db.AddInParameter(cmd, "@BSNO", DbType.String, item.BSNO);
                            db.AddInParameter(cmd, "@MASTERNO", DbType.String, bsno);
                            db.ExecuteNonQuery(cmd, trans);

                        }

                    }
                    // A null list commits an empty transaction and still reports success.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "更新出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "更新成功" + result.Message;
            return result;
        }
        //码表名称 数据表，分类名，客户GID，业务日期（月），会计期间（月），登录用户名
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {

            //判断编号是否为0001/1/1
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                // Once the text is cleared, a business-date rule returns an empty code further
                // down. The test matches "0001" anywhere in the trimmed string.
                strETD = "";
            }
            // Builds the next code from four parts in order: the company's BANKSHEAD, then
            // RULECONTENT with its placeholders replaced, then a date part, then a zero-padded
            // counter one higher than the highest existing strfield value with the same prefix. It
            // returns an empty string when no RULETYPE 1 rule has that name, when the rule is not
            // enabled, or when the date the rule needs is empty.
            string strDateStr = "";
            string strContent = "";
            string strCompanyName = "";
            string strDeptName = "";
            string strResult = "";
            // byCodeBodyCount holds the numeric counter and byNoLength the width it is padded to.
            // strWhere is reused, first for the highest existing code and then for the counter
            // text.
            int byCodeBodyCount = 0;
            int byNoLength = 0;
            string strWhere = "";

            CalbeRo.EntityDA.T_ALL_DA oAll = new CalbeRo.EntityDA.T_ALL_DA();
            // The rule name is trimmed and quote-doubled before it goes into the literal. Only the
            // first returned row is used.
            DataSet oDataSet = oAll.GetAllSQL("select * from code_rule where RULENAME='" + EscapeSqlValue(strRULENAME.Trim()) + "' and RULETYPE=1");
            if (oDataSet != null)
            {
                if (oDataSet.Tables[0].Rows.Count > 0)
                {
                    // Flag columns are compared through their string form, so a bit value must
                    // render as "True" for the branch to run. Anything else falls through to the
                    // final empty return.
                    if (oDataSet.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))//启用
                    {
                        //判断编码规则内容
                        //判断编码日期类型
                        if (oDataSet.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Business-date rules need strETD, and empty input yields no code.
                            // Convert.ToDateTime throws on text it cannot parse, and nothing in
                            // this method catches the exception.
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            DateTime dDate = Convert.ToDateTime(strETD.Trim());
                            // When ISCLEAREDINEARLY is true, the date part holds year and month,
                            // so yyyy followed by MM gives six digits and yy followed by MM gives
                            // four. A new month then finds no existing code with its prefix, and
                            // the counter starts again at 1. Otherwise the date part is the year
                            // alone. A RULEYEAR other than "4" or "2" leaves the date part empty.
                            if (oDataSet.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDateStr = dDate.ToString("yyyy") + dDate.ToString("MM");
                                }
                                else if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDateStr = dDate.ToString("yy") + dDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDateStr = dDate.ToString("yyyy");
                                }
                                else if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDateStr = dDate.ToString("yy");
                                }
                            }
                        }
                        else if (oDataSet.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // strACCDATE is year-month text. Appending "-01" makes it a full date
                            // that can be parsed, and only its year and month are used.
                            DateTime dDate = Convert.ToDateTime(strACCDATE.Trim() + "-01");

                            if (oDataSet.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {

                                if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDateStr = dDate.ToString("yyyy") + dDate.ToString("MM");
                                }
                                else if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDateStr = dDate.ToString("yy") + dDate.ToString("MM");
                                }

                            }
                            else
                            {

                                if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDateStr = dDate.ToString("yyyy");
                                }
                                else if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDateStr = dDate.ToString("yy");
                                }
                            }
                        }
                        else if (oDataSet.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The current date comes from the database server's getdate(), not
                            // from the web server clock. It is then formatted the same way as in
                            // the other branches.
                            DateTime dDate = Convert.ToDateTime(oAll.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (oDataSet.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {

                                if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDateStr = dDate.ToString("yyyy") + dDate.ToString("MM");
                                }
                                else if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDateStr = dDate.ToString("yy") + dDate.ToString("MM");
                                }
                            }
                            else
                            {

                                if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDateStr = dDate.ToString("yyyy");
                                }
                                else if (oDataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDateStr = dDate.ToString("yy");
                                }
                            }
                        }
                        //判断编码分配到公司
                        if (oDataSet.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The company and department placeholders are resolved from the user's
                            // first user_company row. When a flag is off, its name stays empty, so
                            // the placeholder is replaced with nothing.
                            strCompanyName = oAll.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + EscapeSqlValue(strUserID.Trim()) + "')");
                        }//判断编码分配到部门
                        if (oDataSet.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDeptName = oAll.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + EscapeSqlValue(strUserID.Trim()) + "')");
                        }
                        //代码字符串
                        strContent = oDataSet.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strContent = strContent.Replace("《COMPANY》", strCompanyName);
                        strContent = strContent.Replace("《DEPT》", strDeptName);

                        // int.Parse throws if RULENOLENGTH is empty or not an integer, and the
                        // exception reaches the caller.
                        byNoLength = int.Parse(oDataSet.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        //开始从后面取日期部分
                        strResult = strContent + strDateStr;
                        //添加银行类型
                        string strBankText =oAll.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + EscapeSqlValue(strCompanyID.Trim()) + "'");

                        // Whatever GetStrSQL returns as BANKSHEAD for strCompanyID goes in front
                        // of the content and date part.
                        strResult = strBankText + strResult;


                        //查找最最大业务编号

                        strWhere = oAll.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_airi] where " + strfield + " like '" + EscapeSqlValue(strResult.Trim()) + "%' order by " + strfield + " DESC");
                        // The highest existing value is found by sorting strfield descending as
                        // text among values that start with the prefix. strfield is placed into
                        // the SQL as a column name, so it must be an op_airi column. When no value
                        // matches, the counter starts at 1.
                        if (strWhere == "")
                        {
                            strWhere = "1";
                        }
                        else
                        {
                            // Removing the prefix leaves the counter digits, which are parsed,
                            // incremented and padded. Example: prefix P, RULENOLENGTH 4 and
                            // highest existing P0012 give "0012", then 12, then 13, then "0013",
                            // so the result is P0013. A remainder that is not numeric makes
                            // int.Parse throw.
                            strWhere = strWhere.Replace(strResult.Trim(), "");
                            byCodeBodyCount = int.Parse(strWhere.Trim());
                            byCodeBodyCount = byCodeBodyCount + 1;
                            strWhere = byCodeBodyCount.ToString();
                        }

                        // padLength is zero or negative when the counter already has RULENOLENGTH
                        // digits or more, and then no zeros are added; for example, 10000 with
                        // length 4 stays "10000". The fixed width is what lets the descending text
                        // sort above find the numerically largest counter.
                        int padLength = byNoLength - strWhere.Length;
                        for (int i = 1; i <= padLength; i++)
                        {
                            strWhere = "0" + strWhere;
                        }

                        strResult = strResult + strWhere;
                        return strResult;

                    }
                }
            }
            // Reached when the rule is missing or not enabled.
            return "";
        }

        //单据数量
        public static int GetRdCount(string strCondition)
        {
             // Counts op_airi rows matching a raw condition. The NOLOCK hint means the read does
             // not wait on locks held by open transactions and may count uncommitted rows.
             // strCondition must not be null, because Trim is called on it before any check.
             StringBuilder strSql = new StringBuilder();
             strSql.Append("SELECT Count(BSNO) AS CT from op_airi (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int totalCount = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // COUNT returns exactly one row, so the loop assigns once. totalCount stays 0 only
                // if no row is read.
                while (reader.Read())
                {
                    totalCount = Convert.ToInt32(reader["CT"]);
                }
                reader.Close();
            }
            return totalCount;
        }

        public static bool GetFeeCount(string BSNO)
        {
             // Returns true when at least one ch_fee row carries this BSNO. The BSNO is bound as a
             // parameter, and a null becomes an empty string.
             bool Feebool = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO=@BSNO");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO ?? "");
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    int count = Convert.ToInt32(reader["count"]);
                    if (count > 0)
                    {
                        Feebool = true;
                    }
                }
                reader.Close();
            }
            return Feebool;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, a'b becomes a''b. Null passes through as null, and a null concatenated into SQL
        /// text adds nothing.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }




              #region 权限数据范围
        /// <summary>
        /// Builds the visibility WHERE fragment for the user's modOpAiriList rights, written
        /// against alias B. Only the first VW_User_Authority row is read, and with no row
        /// VISIBLERANGE stays "4". "4" gives 1=2, which matches nothing. "3" limits to bills where
        /// username is OP, SALE or CUSTSERVICE. "2" with tb "index" widens that to every user of
        /// the same department in the company. "2" with any other tb, and "1", limit to companyid.
        /// Any other value returns an empty string.
        /// </summary>
        public static string  GetRangDAStr(string tb,string userid,string username,string companyid)
        {
            string strWhere = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // userid is quote-doubled before it goes into the literal. Only authority rows with
            // ISDELETE=0 are considered.
            strSql.Append("  where [NAME]='modOpAiriList' and USERID='" + EscapeSqlValue(userid) + "' and ISDELETE=0");
                string strVisible="4";
                string strOp="4";
            //可见范围
                Database db = DatabaseFactory.CreateDatabase();
                // The finally block disposes the reader even if Read throws, and break stops after
                // the first row.
                IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString());
                try
                {
                    while (reader.Read())
                    {
                        strVisible = Convert.ToString(reader["VISIBLERANGE"]);
                        strOp = Convert.ToString(reader["OPERATERANGE"]);
                        break;
                    }
                    reader.Close();
                }
                finally
                {
                    if (reader != null) reader.Dispose();
                }
                if (strVisible == "4")
                {
                    strWhere = "1=2";
                }
                else if (strVisible == "3")
                {
                    // username, not userid, is compared with the OP, SALE and CUSTSERVICE text
                    // columns. The parentheses keep the ORs together when callers join this
                    // fragment with AND.
                    strWhere = " (B.OP='" + EscapeSqlValue(username) + @"' OR B.SALE='" + EscapeSqlValue(username) + @"' OR B.CUSTSERVICE='" + EscapeSqlValue(username) + "')";
                }
                else if (strVisible == "2")
                {
                    #region 部门  mybycode userId
                    //按本部门
                    if (tb == "index")
                    {
                        // RangeDA supplies the department name for userid. The query then collects
                        // the SHOWNAME of every user who belongs to companyid and has that
                        // DEPTNAME.
                        CalbeRo.EntityDA.RangeDA oCk = new CalbeRo.EntityDA.RangeDA();
                        string strDeptName = oCk.GetDEPTNAME(userid);
                        StringBuilder strSql1 = new StringBuilder();
                        strSql1.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSqlValue(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSqlValue(strDeptName) + "')");
                        db = DatabaseFactory.CreateDatabase();
                        reader = db.ExecuteReader(CommandType.Text, strSql1.ToString());
                        try
                        {
                            strWhere = "";
                            while (reader.Read())
                            {
                                // Each name is quote-doubled and adds three OR terms. Example with
                                // names u1 and u2: ( B.OP='u1' OR B.SALE='u1' OR
                                // B.CUSTSERVICE='u1' or B.OP='u2' OR B.SALE='u2' OR
                                // B.CUSTSERVICE='u2' ), with the closing parenthesis added after
                                // the loop.
                                string showName = EscapeSqlValue(Convert.ToString(reader["SHOWNAME"]));
                                if(strWhere=="")
                                {
                                strWhere = " (B.OP='" + showName + @"' OR B.SALE='" + showName + @"' OR B.CUSTSERVICE='" + showName + @"' ";
                                }else{
                                strWhere = strWhere + " or B.OP='" + showName + @"' OR B.SALE='" + showName + @"' OR B.CUSTSERVICE='" + showName + @"' ";
                                }
                            }
                            // When no user matched, the fragment becomes 1=2 and nothing is
                            // visible. Otherwise this line closes the parenthesis opened for the
                            // first name.
                            strWhere = strWhere == "" ? "1=2" : strWhere + ")";
                            reader.Close();
                        }
                        finally
                        {
                            if (reader != null) reader.Dispose();
                        }
                    }
                    else
                    {
                        // Outside the index list, department rights fall back to company scope:
                        // bills whose upper-cased Corpid equals companyid as given.
                        strWhere = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
                    }
                    #endregion
                }
                else if (strVisible == "1")
                {
                    strWhere = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
                }
            // An empty return adds no visibility restriction in the list methods, which append the
            // fragment only when it is non-empty.
            return strWhere;
        }

        #endregion


    }
}
