using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsSeaeOrder;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsSeaeOrderDAL
{
    /// <summary>
    /// Holds only static methods and no fields, so no state is shared between calls. Each method
    /// gets its own Database from DatabaseFactory, and calls made one after another only meet
    /// through the rows they read and write.
    /// </summary>
    public class MsSeaeOrderDAL
    {
        /// <summary>
        /// Returns the orders in crm_seaeorder that the user may see on the order list.
        /// strCondition is raw SQL placed after WHERE, so callers must quote and escape their own
        /// values, for example with the same doubling of quotes that SqlText does. sort is handed
        /// to DatasetSort.Getsortstring and its result is appended after ORDER BY.
        /// </summary>
        public static List<MsSeaeOrder> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //数据权限条件语句
            string qxcondition = GetRangDAStr("index", userid, usercode, companyid);
            // GetRangDAStr returns "1=2" when the user has no permission row or range 4, which
            // makes the list empty. It returns an OP/SALE filter for ranges 1 to 3, and an empty
            // string for any other range value, in which case nothing is added here.
            if (!string.IsNullOrEmpty(qxcondition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The permission filter already starts with a parenthesis, so it can be joined
                    // with AND. Example with usercode u01 and range 3: strCondition ORSTATUS='1'
                    // becomes ORSTATUS='1' and  (OP='u01' OR SALE='u01').
                    strCondition = strCondition + " and " + qxcondition;
                }
                else
                {
                    strCondition = qxcondition;
                }
            }

            // The same column list appears in GetData and GetAuditDataList. Every alias that
            // SetData reads must be present in all three, so adding a field means editing all
            // three lists and the mapper together.
            StringBuilder strSql = new StringBuilder();

            // The columns are selected by name with no table prefix. The only other table in the
            // statement is V_OP_BILL, and it appears inside its own aliased subquery.
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORREASON,BSDATE,MBLNO,CUSTOMERNAME,ORDTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            // NOBILL is aliased to BILLNUM because SetData reads BILLNUM, which is also the column
            // name the web booking query returns.
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL AS BILLNUM,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,INVNO,CARGOID,HSCODE,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",CUSTOMSNUM,REMARK,STATUS1,STATUS2,STATUS3,STATUS4,STATUS5,ISFUMIGATION,ISSTORAGE,ISLAND,ISCUSTOMS,ISINSPECTION");
            strSql.Append(",ISBOOKING,ISAGENT,ISHBLNO,SERVICE9,SERVICE10,STLNAME,STLDATE,OCEANFEE,ISUSD,ISCOMMISSIONBACK,CARRIER,CARRIERATTN");
            strSql.Append(",CARRIERTEL,CARRIEREMAIL,FORWARDER,FORWARDERATTN,FORWARDERTEL,FORWARDEREMAIL,SALE,PACKINGTYPE,BLTYPE,OP");
            strSql.Append(",CUSTSERVICE,doc,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,CONTRACTNO,AMSSHIPPER,AMSCONSIGNEE,AMSNOTIFYPARTY");
            // ORSTATUSREF is a readable label worked out in SQL. '0' gives approved, '1' gives
            // submitted for audit, '2' gives rejected, and any other value, NULL included, gives
            // the entry state.
            strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '审核通过' WHEN '1' THEN '提交审核' WHEN '2' THEN '驳回' else '录入状态' end) as ORSTATUSREF  ");
            // This correlated subquery must match at most one V_OP_BILL row per BSNO; two matches
            // make the whole SELECT fail at run time. When there is no match, CUSTNO comes back
            // NULL, and SetData turns that into an empty string.
            strSql.Append(",(SELECT CUSTNO FROM V_OP_BILL V WHERE V.BSNO=B.BSNO) as CUSTNO  ");
            // SenderMobile and SenderEmail are empty constants here. SetData reads these two
            // columns for every row, and the web query fills them from userinfo.
            strSql.Append(",'' SenderMobile,'' SenderEmail ");
            // The alias B is needed by the CUSTNO subquery above. Conditions passed in may also
            // use it to qualify columns.
            strSql.Append(" from crm_seaeorder B");

            //条件
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            //排序
            string sortstring = DatasetSort.Getsortstring(sort);
            // An empty result from Getsortstring, including the result for a null sort, falls back
            // to the newest BSDATE first.
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }



            // No connection name is passed, so SetData runs this query on the default database.
            return SetData(strSql);
        }

        /// <summary>
        /// Returns the first order that matches condition, or a newly built MsSeaeOrder when
        /// nothing matches, so callers never receive null and must check a key such as ORDNO to
        /// notice a miss. No permission filter and no ORDER BY are added, so when several rows
        /// match, the first row the server returns is the one used.
        /// </summary>
        public static MsSeaeOrder GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORREASON,BSDATE,MBLNO,CUSTOMERNAME,ORDTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL AS BILLNUM,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,INVNO,CARGOID,HSCODE,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",CUSTOMSNUM,REMARK,STATUS1,STATUS2,STATUS3,STATUS4,STATUS5,ISFUMIGATION,ISSTORAGE,ISLAND,ISCUSTOMS,ISINSPECTION");
            strSql.Append(",ISBOOKING,ISAGENT,ISHBLNO,SERVICE9,SERVICE10,STLNAME,STLDATE,OCEANFEE,ISUSD,ISCOMMISSIONBACK,CARRIER,CARRIERATTN");
            strSql.Append(",CARRIERTEL,CARRIEREMAIL,FORWARDER,FORWARDERATTN,FORWARDERTEL,FORWARDEREMAIL,SALE,PACKINGTYPE,BLTYPE,OP");
            strSql.Append(",CUSTSERVICE,doc,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,CONTRACTNO,AMSSHIPPER,AMSCONSIGNEE,AMSNOTIFYPARTY");
            strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '审核通过' WHEN '1' THEN '提交审核' WHEN '2' THEN '驳回' else '录入状态' end) as ORSTATUSREF  ");
            strSql.Append(",(SELECT CUSTNO FROM V_OP_BILL V WHERE V.BSNO=B.BSNO) as CUSTNO  ");
            strSql.Append(",'' SenderMobile,'' SenderEmail ");
            strSql.Append(" from crm_seaeorder B");

            //条件
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }

            // The whole result is mapped even though only the first element is used, so a broad
            // condition still reads every matching row.
            List<MsSeaeOrder> djournalHeadList = SetData(strSql);
            if (djournalHeadList.Count > 0)
                return djournalHeadList[0];
            else
                return new MsSeaeOrder();
        }

        /// <summary>
        /// Maps each row of the query to an MsSeaeOrder, decoding the stored text encodings and
        /// reformatting the weight and volume fields on the way. dbstr names a configured
        /// connection; the empty default selects the default database. Any conversion exception
        /// escapes to the caller after the using block has disposed the reader.
        /// </summary>
        private static List<MsSeaeOrder> SetData(StringBuilder strSql, string dbstr = "")
        {
            List<MsSeaeOrder> djournalHeadList = new List<MsSeaeOrder>();
            Database db = null;
            // Only the exact empty string takes the default branch; any other value, such as
            // SHIPPINGBOX, is used as a connection name.
            if (dbstr != "")
                db = DatabaseFactory.CreateDatabase(dbstr);
            else
                db = DatabaseFactory.CreateDatabase();

            // The reader holds the connection open until it is disposed. Each row is built and
            // added before the next Read call, so the list is complete only when the loop ends.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsSeaeOrder opseaeField = new MsSeaeOrder();

                    opseaeField.ORDNO = Convert.ToString(dr["ORDNO"]);
                    opseaeField.BSNO = Convert.ToString(dr["BSNO"]);
                    opseaeField.BLTYPE = Convert.ToString(dr["BLTYPE"]);

                    opseaeField.ORSTATUS = Convert.ToString(dr["ORSTATUS"]);
                    opseaeField.ORSTATUSREF = Convert.ToString(dr["ORSTATUSREF"]);
                    opseaeField.ORREASON = Convert.ToString(dr["ORREASON"]);
                    // BSDATE is converted without a DBNull check, so every row must have a BSDATE;
                    // Convert.ToDateTime throws on DBNull and the whole read fails.
                    opseaeField.BSDATE = Convert.ToDateTime(dr["BSDATE"]);
                    opseaeField.MBLNO = Convert.ToString(dr["MBLNO"]);
                    opseaeField.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    opseaeField.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    opseaeField.ORDTYPE = Convert.ToString(dr["ORDTYPE"]);
                    opseaeField.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    opseaeField.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    opseaeField.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    // Party text is stored encoded. The verbatim pattern is four literal
                    // backslashes and becomes a newline, ^ becomes an apostrophe, and &-add-
                    // becomes a plus sign. Example: stored A^B&-add-C comes back as A'B+C. No
                    // replacement produces text that a later replacement matches, so the order of
                    // the three calls makes no difference.
                    opseaeField.SHIPPER = Convert.ToString(dr["SHIPPER"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    opseaeField.CONSIGNEE = Convert.ToString(dr["CONSIGNEE"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    opseaeField.NOTIFYPARTY = Convert.ToString(dr["NOTIFYPARTY"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    opseaeField.VESSEL = Convert.ToString(dr["VESSEL"]);
                    opseaeField.VOYNO = Convert.ToString(dr["VOYNO"]);
                    // ETD is exposed as yyyy-MM-dd text and is left unassigned when the column is
                    // NULL. ISSUEDATE below follows the same rule.
                    if (dr["ETD"] != DBNull.Value)
                        opseaeField.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    opseaeField.PORTLOADID = Convert.ToString(dr["PORTLOADID"]);
                    opseaeField.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    opseaeField.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    // The place and port names only undo the ^ encoding. Newline and plus markers
                    // in these fields are left as stored.
                    opseaeField.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]).Replace("^", "'");
                    opseaeField.PlACERECEIPT = Convert.ToString(dr["PlACERECEIPT"]).Replace("^", "'");
                    opseaeField.PLACEDELIVERYID = Convert.ToString(dr["PLACEDELIVERYID"]);
                    opseaeField.PLACEDELIVERY = Convert.ToString(dr["PLACEDELIVERY"]).Replace("^", "'");
                    opseaeField.DESTINATIONID = Convert.ToString(dr["DESTINATIONID"]);
                    opseaeField.DESTINATION = Convert.ToString(dr["DESTINATION"]).Replace("^", "'");
                    // NOBILL is filled from the BILLNUM alias, which both the order query and the
                    // web query produce.
                    opseaeField.NOBILL = Convert.ToString(dr["BILLNUM"]);
                    opseaeField.ISSUETYPE = Convert.ToString(dr["ISSUETYPE"]);
                    if (dr["ISSUEDATE"] != DBNull.Value)
                        opseaeField.ISSUEDATE = Convert.ToDateTime(dr["ISSUEDATE"]).ToString("yyyy-MM-dd");
                    opseaeField.ISSUEPLACE = Convert.ToString(dr["ISSUEPLACE"]);
                    opseaeField.BLFRT = Convert.ToString(dr["BLFRT"]);
                    opseaeField.PREPARDAT = Convert.ToString(dr["PREPARDAT"]);
                    opseaeField.PAYABLEAT = Convert.ToString(dr["PAYABLEAT"]);
                    opseaeField.SERVICE = Convert.ToString(dr["SERVICE"]);
                    opseaeField.MARKS = Convert.ToString(dr["MARKS"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");

                    // PKGS is read as text, because it is reused twice: once to build NOPKGS and
                    // once to be parsed into the decimal PKGS further down.
                    string PKGStr = Convert.ToString(dr["PKGS"].ToString());
                    // NOPKGS is rebuilt as the PKGS text followed directly by KINDPKGS, so the
                    // NOPKGS column selected by the query is never read. Example: PKGS 20 and
                    // KINDPKGS CARTONS give 20CARTONS.
                    opseaeField.NOPKGS = Convert.ToString(PKGStr + dr["KINDPKGS"].ToString());
                    opseaeField.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    opseaeField.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    // The KGS text is trimmed of trailing zeros for display. Because the indexer
                    // reads the last character, the text must be non-empty, so a NULL KGS, which
                    // becomes an empty string, makes this throw.
                    string KGSStr = Convert.ToString(dr["KGS"]);
                    int i = 0;
                    // At most five characters are removed, and the loop stops at the first
                    // character that is not '0'. Example: 1250.5000 loses four zeros and becomes
                    // 1250.5. Example: 2.000000 loses five zeros and stays 2.0, because the loop
                    // ends before reaching the dot.
                    for (i = 0; i < 5; i++)
                    {
                        int fLength = KGSStr.Length;
                        char srrLastChar = KGSStr[fLength - 1];
                        if (srrLastChar == '0')
                        {
                            KGSStr = KGSStr.Substring(0, fLength - 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                    // This removes a dot left behind when every decimal was zero. Example:
                    // 100.0000 becomes 100. after the loop and 100 here.
                    if (KGSStr[KGSStr.Length - 1] == '.')
                    {
                        KGSStr = KGSStr.Substring(0, KGSStr.Length - 1);
                    }
                    // GROSSWEIGHT is the trimmed number with a unit suffix, for example 100KGS.
                    // The GROSSWEIGHT column selected by the query is not read.
                    opseaeField.GROSSWEIGHT = KGSStr + "KGS";
                    // CBM is trimmed the same way as KGS, with the same non-empty requirement.
                    // Example: 12.3400 becomes 12.34, and MEASUREMENT becomes 12.34CBM.
                    string CBMStr = Convert.ToString(dr["CBM"]);
                    i = 0;
                    for (i = 0; i < 5; i++)
                    {
                        int fLength = CBMStr.Length;
                        char srrLastChar = CBMStr[fLength - 1];
                        if (srrLastChar == '0')
                        {
                            CBMStr = CBMStr.Substring(0, fLength - 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (CBMStr[CBMStr.Length - 1] == '.')
                    {
                        CBMStr = CBMStr.Substring(0, CBMStr.Length - 1);
                    }
                    opseaeField.MEASUREMENT = CBMStr + "CBM";
                    // PKGS is parsed from the text read above. Convert.ToDecimal throws on empty
                    // text and uses the current culture, so PKGS must be a non-NULL number written
                    // in that culture's format.
                    opseaeField.PKGS = Convert.ToDecimal(PKGStr);
                    opseaeField.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    // KGS and CBM are parsed from the trimmed text, so the value stays the same
                    // and only the decimal scale shrinks. Example: 1250.5000 is stored as 1250.5,
                    // and the two compare equal as decimals.
                    opseaeField.KGS = Convert.ToDecimal(KGSStr);
                    opseaeField.CBM = Convert.ToDecimal(CBMStr);
                    opseaeField.TOTALNO = Convert.ToString(dr["TOTALNO"]);
                    opseaeField.CNTRTOTAL = Convert.ToString(dr["CNTRTOTAL"]);
                    opseaeField.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    // The sender contact columns are empty constants in the order query and
                    // lookups in userinfo in the web query. They are read again, from the same
                    // columns, further down.
                    opseaeField.OPERATORTEL = Convert.ToString(dr["SenderMobile"]);
                    opseaeField.OPERATOREMAIL = Convert.ToString(dr["SenderEmail"]);
                    opseaeField.INVNO = Convert.ToString(dr["INVNO"]);
                    opseaeField.CARGOID = Convert.ToString(dr["CARGOID"]);
                    opseaeField.HSCODE = Convert.ToString(dr["HSCODE"]);
                    opseaeField.DCLASS = Convert.ToString(dr["DCLASS"]);
                    opseaeField.DUNNO = Convert.ToString(dr["DUNNO"]);
                    opseaeField.DPAGE = Convert.ToString(dr["DPAGE"]);
                    opseaeField.DLABEL = Convert.ToString(dr["DLABEL"]);
                    opseaeField.LINKMAN = Convert.ToString(dr["LINKMAN"]);
                    opseaeField.REEFERF = Convert.ToString(dr["REEFERF"]);
                    // The literal text undefined is treated as no value, so TEMPID stays
                    // unassigned. Any other text, the empty string included, is copied.
                    if (Convert.ToString(dr["TEMPID"]) != "undefined")
                        opseaeField.TEMPID = Convert.ToString(dr["TEMPID"]);
                    opseaeField.TEMPSET = Convert.ToString(dr["TEMPSET"]);
                    opseaeField.TEMPMAX = Convert.ToString(dr["TEMPMAX"]);
                    opseaeField.TEMPMIN = Convert.ToString(dr["TEMPMIN"]);
                    // CUSTOMSNUM is converted without a DBNull check, so it must be non-NULL. The
                    // web query always returns the constant 0 for it.
                    opseaeField.CUSTOMSNUM = Convert.ToInt32(dr["CUSTOMSNUM"]);
                    opseaeField.REMARK = Convert.ToString(dr["REMARK"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    // The flags are assigned only when the column is non-NULL and otherwise keep
                    // the model's default. The web query returns a literal 0 for most of them,
                    // which Convert.ToBoolean turns into false.
                    if (dr["STATUS1"] != DBNull.Value)
                        opseaeField.STATUS1 = Convert.ToBoolean(dr["STATUS1"]);
                    if (dr["STATUS2"] != DBNull.Value)
                        opseaeField.STATUS2 = Convert.ToBoolean(dr["STATUS2"]);
                    if (dr["STATUS3"] != DBNull.Value)
                        opseaeField.STATUS3 = Convert.ToBoolean(dr["STATUS3"]);
                    if (dr["STATUS4"] != DBNull.Value)
                        opseaeField.STATUS4 = Convert.ToBoolean(dr["STATUS4"]);
                    if (dr["STATUS5"] != DBNull.Value)
                        opseaeField.STATUS5 = Convert.ToBoolean(dr["STATUS5"]);
                    if (dr["ISFUMIGATION"] != DBNull.Value)
                        opseaeField.ISFUMIGATION = Convert.ToBoolean(dr["ISFUMIGATION"]);
                    if (dr["ISSTORAGE"] != DBNull.Value)
                        opseaeField.ISSTORAGE = Convert.ToBoolean(dr["ISSTORAGE"]);
                    if (dr["ISLAND"] != DBNull.Value)
                        opseaeField.ISLAND = Convert.ToBoolean(dr["ISLAND"]);
                    if (dr["ISCUSTOMS"] != DBNull.Value)
                        opseaeField.ISCUSTOMS = Convert.ToBoolean(dr["ISCUSTOMS"]);
                    if (dr["ISINSPECTION"] != DBNull.Value)
                        opseaeField.ISINSPECTION = Convert.ToBoolean(dr["ISINSPECTION"]);
                    if (dr["ISBOOKING"] != DBNull.Value)
                        opseaeField.ISBOOKING = Convert.ToBoolean(dr["ISBOOKING"]);
                    if (dr["ISAGENT"] != DBNull.Value)
                        opseaeField.ISAGENT = Convert.ToBoolean(dr["ISAGENT"]);
                    if (dr["ISHBLNO"] != DBNull.Value)
                        opseaeField.ISHBLNO = Convert.ToBoolean(dr["ISHBLNO"]);
                    if (dr["SERVICE9"] != DBNull.Value)
                        opseaeField.SERVICE9 = Convert.ToBoolean(dr["SERVICE9"]);
                    if (dr["SERVICE10"] != DBNull.Value)
                        opseaeField.SERVICE10 = Convert.ToBoolean(dr["SERVICE10"]);
                    opseaeField.STLNAME = Convert.ToString(dr["STLNAME"]);
                    opseaeField.STLDATE = Convert.ToString(dr["STLDATE"]);
                    // OCEANFEE follows the same rule as the flags: it is assigned only when
                    // non-NULL. The web query supplies the constant 0.
                    if (dr["OCEANFEE"] != DBNull.Value)
                        opseaeField.OCEANFEE = Convert.ToDecimal(dr["OCEANFEE"]);
                    if (dr["ISUSD"] != DBNull.Value)
                        opseaeField.ISUSD = Convert.ToBoolean(dr["ISUSD"]);
                    if (dr["ISCOMMISSIONBACK"] != DBNull.Value)
                        opseaeField.ISCOMMISSIONBACK = Convert.ToBoolean(dr["ISCOMMISSIONBACK"]);
                    opseaeField.CARRIER = Convert.ToString(dr["CARRIER"]);
                    opseaeField.CARRIERATTN = Convert.ToString(dr["CARRIERATTN"]);
                    opseaeField.CARRIERTEL = Convert.ToString(dr["CARRIERTEL"]);
                    opseaeField.CARRIEREMAIL = Convert.ToString(dr["CARRIEREMAIL"]);
                    opseaeField.FORWARDER = Convert.ToString(dr["FORWARDER"]);
                    opseaeField.FORWARDERATTN = Convert.ToString(dr["FORWARDERATTN"]);
                    opseaeField.FORWARDERTEL = Convert.ToString(dr["FORWARDERTEL"]);
                    opseaeField.FORWARDEREMAIL = Convert.ToString(dr["FORWARDEREMAIL"]);
                    opseaeField.SALE = Convert.ToString(dr["SALE"]);
                    opseaeField.PACKINGTYPE = Convert.ToString(dr["PACKINGTYPE"]);
                    opseaeField.BLTYPE = Convert.ToString(dr["BLTYPE"]);
                    opseaeField.OP = Convert.ToString(dr["OP"]);
                    opseaeField.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    opseaeField.DOC = Convert.ToString(dr["DOC"]);
                    opseaeField.AUDITOPERATOR = Convert.ToString(dr["AUDITOPERATOR"]);
                    opseaeField.AUDITDATE = Convert.ToString(dr["AUDITDATE"]);
                    opseaeField.OPERATORTEL = Convert.ToString(dr["SenderMobile"]);
                    opseaeField.OPERATOREMAIL = Convert.ToString(dr["SenderEmail"]);
                    opseaeField.ContractNo = Convert.ToString(dr["CONTRACTNO"]);
                    // The AMS party blocks are decoded exactly like SHIPPER, CONSIGNEE and
                    // NOTIFYPARTY: newline marker, then ^, then &-add-.
                    opseaeField.AMSShipper = Convert.ToString(dr["AMSSHIPPER"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    opseaeField.AMSConsignee = Convert.ToString(dr["AMSCONSIGNEE"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");
                    opseaeField.AMSNotifyparty = Convert.ToString(dr["AMSNOTIFYPARTY"]).Replace(@"\\\\", "\n").Replace(@"^", "'").Replace(@"&-add-", "+");

                    djournalHeadList.Add(opseaeField);
                }

                // The reader is closed before the using block ends; disposing it at the end of the
                // block would also close it.
                dr.Close();
            }

            return djournalHeadList;
        }

        /// <summary>
        /// Returns the container rows of crm_seaeorderctn, ordered by ORDNO and then CTNALL.
        /// strCondition is trimmed before it is tested, so it must not be null; the head queries
        /// use IsNullOrEmpty instead. UpdateCtnTotal and AddOrderDetail call this with an escaped
        /// ORDNO filter.
        /// </summary>
        public static List<MsSeaeOrderCtn> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            // The bracketed names quote the column names. Only the five columns read by
            // SetBodyData are selected.
            strSql.Append("SELECT [CTN_ID],[ORDNO],[CTNNUM],[CTNALL],[REMARK] from crm_seaeorderctn");
            //条件
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Sorting by CTNALL is what fixes the order of the parts in the CNTRTOTAL summary that
            // UpdateCtnTotal builds.
            strSql.Append(" order by ORDNO,CTNALL");

            return SetBodyData(strSql);
        }

        /// <summary>
        /// Maps container rows on the default database. A reader or conversion exception escapes to
        /// the caller after the reader is disposed.
        /// </summary>
        private static List<MsSeaeOrderCtn> SetBodyData(StringBuilder strSql)
        {
            List<MsSeaeOrderCtn> djournalBodyList = new List<MsSeaeOrderCtn>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsSeaeOrderCtn opseaeField = new MsSeaeOrderCtn();


                    opseaeField.CTN_ID = Convert.ToString(dr["CTN_ID"]);
                    opseaeField.ORDNO = Convert.ToString(dr["ORDNO"]);
                    // CTNNUM must be non-NULL, because Convert.ToInt32 throws on DBNull.
                    opseaeField.CTNNUM = Convert.ToInt32(dr["CTNNUM"]);
                    opseaeField.CTNALL = Convert.ToString(dr["CTNALL"]);
                    opseaeField.REMARK = Convert.ToString(dr["REMARK"]);

                    djournalBodyList.Add(opseaeField);
                }

                dr.Close();
            }

            return djournalBodyList;
        }

        /// <summary>
        /// Saves the container rows of one order and then rewrites that order's CNTRTOTAL summary,
        /// all in one transaction. A row whose ORDNO is '*' is new and is inserted under
        /// headData.ORDNO; any other row is updated by its own ORDNO and CTN_ID. When any command
        /// throws, every change is rolled back and a failure DBResult is returned.
        /// </summary>
        public static DBResult SaveDetail(MsSeaeOrder headData, List<MsSeaeOrderCtn> bodyList, string userid)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                // Every command below is run with this transaction, so the container writes and
                // the summary update commit or roll back together.
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    string totalCtn = "";
                    if (bodyList != null)
                    {
                        foreach (MsSeaeOrderCtn bodyField in bodyList)
                        {
                            // '*' in ORDNO marks a row that has not been saved yet. It is replaced
                            // by the head's ORDNO on insert, and the server's newid() supplies
                            // CTN_ID.
                            if (bodyField.ORDNO == "*")
                            {
                                //子表插入
                                DbCommand commandBody = db.GetSqlStringCommand("insert into crm_seaeorderctn (CTN_ID,ORDNO,CTNNUM,CTNALL,REMARK) values (newid(),@ORDNO,@CTNNUM,@CTNALL,@REMARK)");
                                // A null string is sent as '' so that no parameter value is null.
                                // CTNNUM is an int and is always sent as it is.
                                db.AddInParameter(commandBody, "@ORDNO", DbType.String, headData.ORDNO ?? "");
                                db.AddInParameter(commandBody, "@CTNNUM", DbType.Int32, bodyField.CTNNUM);
                                db.AddInParameter(commandBody, "@CTNALL", DbType.String, bodyField.CTNALL ?? "");
                                db.AddInParameter(commandBody, "@REMARK", DbType.String, bodyField.REMARK ?? "");
                                db.ExecuteNonQuery(commandBody, dbTransaction);
                            }
                            else
                            {
                                //子表更新
                                DbCommand commandBody = db.GetSqlStringCommand("update crm_seaeorderctn set CTNNUM=@CTNNUM,CTNALL=@CTNALL,REMARK=@REMARK " +
                                    "where ORDNO=@ORDNO AND CTN_ID=@CTN_ID");
                                db.AddInParameter(commandBody, "@CTNNUM", DbType.Int32, bodyField.CTNNUM);
                                db.AddInParameter(commandBody, "@CTNALL", DbType.String, bodyField.CTNALL ?? "");
                                db.AddInParameter(commandBody, "@REMARK", DbType.String, bodyField.REMARK ?? "");
                                // The update matches on the row's own ORDNO and CTN_ID rather than
                                // headData.ORDNO. A row with no match changes nothing and raises
                                // no error.
                                db.AddInParameter(commandBody, "@ORDNO", DbType.String, bodyField.ORDNO ?? "");
                                db.AddInParameter(commandBody, "@CTN_ID", DbType.String, bodyField.CTN_ID ?? "");
                                db.ExecuteNonQuery(commandBody, dbTransaction);
                            }

                            // Each row adds CTNALL*CTNNUM/ to the summary, in list order, so only
                            // rows in bodyList are counted. Example: (20GP,2) and (40HQ,1) give
                            // 20GP*2/40HQ*1/, with a trailing slash. A null or empty list gives
                            // ''.
                            totalCtn += bodyField.CTNALL + "*" + bodyField.CTNNUM + "/";
                        }
                    }

                    // The summary update runs after all container writes, inside the same
                    // transaction, and it always runs, even when bodyList is null.
                    DbCommand commandHead1 = db.GetSqlStringCommand("update crm_seaeorder set CNTRTOTAL=@CNTRTOTAL " +
                                        "where ORDNO=@ORDNO");
                    db.AddInParameter(commandHead1, "@CNTRTOTAL", DbType.String, totalCtn);
                    db.AddInParameter(commandHead1, "@ORDNO", DbType.String, headData.ORDNO ?? "");
                    db.ExecuteNonQuery(commandHead1, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    // The exception itself is dropped; callers only see the fixed message, which
                    // asks the user to retry or contact the administrator.
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            // On success, Message becomes the fixed success text followed by whatever Message held
            // before.
            ExeResult.Success = true;
            ExeResult.Message = "保存成功" + ExeResult.Message;
            return ExeResult;
        }

        /// <summary>
        /// Recomputes CNTRTOTAL for one order from every container row stored for it, in the same
        /// slash-terminated form SaveDetail writes. GetBodyList reads the rows on its own
        /// connection, outside this transaction, so only the UPDATE is transactional here.
        /// </summary>
        public static DBResult UpdateCtnTotal(string ORDNO)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // ORDNO is escaped by SqlText before it is placed inside quotes. A null ORDNO
                    // becomes ORDNO='', which matches only rows whose ORDNO is an empty string.
                    List<MsSeaeOrderCtn> ctnlist = GetBodyList("ORDNO='" + SqlText(ORDNO) + "'");

                    string totalCtn = "";
                    if (ctnlist != null)
                    {
                        foreach (MsSeaeOrderCtn bodyField in ctnlist)
                        {
                            // The rows arrive ordered by ORDNO and CTNALL. Example: rows 40HQ×1
                            // and 20GP×3 give 20GP*3/40HQ*1/.
                            totalCtn += bodyField.CTNALL + "*" + bodyField.CTNNUM + "/";
                        }
                    }

                    DbCommand commandHead1 = db.GetSqlStringCommand("update crm_seaeorder set CNTRTOTAL=@CNTRTOTAL " +
                                        "where ORDNO=@ORDNO");
                    db.AddInParameter(commandHead1, "@CNTRTOTAL", DbType.String, totalCtn);
                    db.AddInParameter(commandHead1, "@ORDNO", DbType.String, ORDNO ?? "");
                    db.ExecuteNonQuery(commandHead1, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            ExeResult.Success = true;
            ExeResult.Message = "保存成功" + ExeResult.Message;
            return ExeResult;
        }

        /// <summary>
        /// Counts the rows of crm_seaeorder that match a raw WHERE fragment. No permission filter
        /// is added here, unlike GetDataList. strCondition is trimmed, so it must not be null.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();


            strSql.Append("SELECT Count(BSNO) AS CT from crm_seaeorder");

            //条件
            if (strCondition.Trim() != string.Empty)
            {
                // The condition is appended as it is; the table has no alias in this query, so
                // conditions that use B will not fit here.
                strSql.Append(" where " + strCondition);
            }

            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    // COUNT returns one row. The value is converted through Convert.ToInt16 and
                    // then widened to int.
                    count = Convert.ToInt16(dr["CT"]);
                }

                dr.Close();
            }

            return count;
        }


        /// <summary>
        /// Deletes every container row of the order from crm_seaeorderctn inside a transaction. The
        /// crm_seaeorder row and its CNTRTOTAL are not changed.
        /// </summary>
        public static DBResult DeleteDetail(MsSeaeOrder headData)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // A null ORDNO is sent as '', so only rows whose ORDNO is an empty string
                    // would be deleted.
                    DbCommand commandBody = db.GetSqlStringCommand("delete from crm_seaeorderctn where ORDNO=@ORDNO");
                    db.AddInParameter(commandBody, "@ORDNO", DbType.String, headData.ORDNO ?? "");
                    db.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            ExeResult.Success = true;
            ExeResult.Message = "操作成功";
            return ExeResult;
        }

        /// <summary>
        /// Deletes one container row by CTN_ID and then rebuilds the owning order's CNTRTOTAL
        /// through UpdateCtnTotal. The rebuild uses headData.ORDNO as the caller supplied it, not
        /// the ORDNO stored on the deleted row.
        /// </summary>
        public static DBResult DeleteDetail2(MsSeaeOrderCtn headData)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // Only CTN_ID takes part in the match, so the row is removed whichever order
                    // it belongs to.
                    DbCommand commandBody = db.GetSqlStringCommand("delete from crm_seaeorderctn where CTN_ID=@CTN_ID");
                    db.AddInParameter(commandBody, "@CTN_ID", DbType.String, headData.CTN_ID ?? "");
                    db.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            // This is reached only after the delete has committed, and it runs in its own
            // transaction. Its DBResult is not inspected, so the success returned below covers the
            // delete alone.
            UpdateCtnTotal(headData.ORDNO);

            ExeResult.Success = true;
            ExeResult.Message = "操作成功";
            return ExeResult;
        }


        /// <summary>
        /// Returns true when ch_fee has at least one row for BSNO. A null or empty BSNO becomes ''
        /// through SqlText and matches only fees with an empty BSNO.
        /// </summary>
        public static bool GetFeeCount(string BSNO)
        {
            Boolean Isok = false;

            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            // BSNO is placed inside quotes after its quotes have been doubled.
            strSql.Append(" where BSNO='" + SqlText(BSNO) + "'");


            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    // COUNT(*) returns exactly one row, so the loop runs once.
                    int count = Convert.ToInt32(dr["count"]);
                    if (count > 0)
                    {
                        Isok = true;
                    }
                }

                dr.Close();
            }

            return Isok;
        }

        /// <summary>
        /// Works like GetDataList but filters with the permission of the audit module instead of
        /// the list module. Both the column list and the default sort must be kept in step with
        /// GetDataList.
        /// </summary>
        public static List<MsSeaeOrder> GetAuditDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //数据权限条件语句
            string qxcondition = GetRangDAStr("audit", userid, usercode, companyid);
            // For the audit module the same rules apply: "1=2" empties the result, and an empty
            // filter leaves it unrestricted.
            if (!string.IsNullOrEmpty(qxcondition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + qxcondition;
                }
                else
                {
                    strCondition = qxcondition;
                }
            }

            StringBuilder strSql = new StringBuilder();

            // The same select list as GetDataList, because SetData reads the same aliases.
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORREASON,BSDATE,MBLNO,CUSTOMERNAME,ORDTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL AS BILLNUM,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,INVNO,CARGOID,HSCODE,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",CUSTOMSNUM,REMARK,STATUS1,STATUS2,STATUS3,STATUS4,STATUS5,ISFUMIGATION,ISSTORAGE,ISLAND,ISCUSTOMS,ISINSPECTION");
            strSql.Append(",ISBOOKING,ISAGENT,ISHBLNO,SERVICE9,SERVICE10,STLNAME,STLDATE,OCEANFEE,ISUSD,ISCOMMISSIONBACK,CARRIER,CARRIERATTN");
            strSql.Append(",CARRIERTEL,CARRIEREMAIL,FORWARDER,FORWARDERATTN,FORWARDERTEL,FORWARDEREMAIL,SALE,PACKINGTYPE,BLTYPE,OP");
            strSql.Append(",CUSTSERVICE,doc,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,CONTRACTNO,AMSSHIPPER,AMSCONSIGNEE,AMSNOTIFYPARTY");
            strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '审核通过' WHEN '1' THEN '提交审核' WHEN '2' THEN '驳回' else '录入状态' end) as ORSTATUSREF  ");
            strSql.Append(",(SELECT CUSTNO FROM V_OP_BILL V WHERE V.BSNO=B.BSNO) as CUSTNO  ");
            strSql.Append(",'' SenderMobile,'' SenderEmail ");
            strSql.Append(" from crm_seaeorder B");

            //条件
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            //排序
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }

            // Runs on the default database.
            return SetData(strSql);
        }

        /// <summary>
        /// Copies the container rows stored under order ordno into op_ctn under the business number
        /// bsno, then copies fee rows from ch_fee_order into ch_fee, all in one transaction. The
        /// container rows are read through GetBodyList on a separate connection before anything is
        /// written. Each CTNALL must begin with two digits, or parsing throws and everything is
        /// rolled back.
        /// </summary>
        public static DBResult AddOrderDetail(string bsno, string ordno)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // The command is prepared once and reused for every row; its parameters are
                    // cleared and added again on each pass.
                    DbCommand commandBody = db.GetSqlStringCommand(@"insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME)
                                   values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,@GOODSNAME) ");

                    // INSERT ... SELECT copies every ch_fee_order row whose BSNO equals the @ORDNO
                    // parameter in one statement, giving each copy a new NEWID() and the @BSNO
                    // value.
                    DbCommand commandBody2 = db.GetSqlStringCommand(@"INSERT ch_fee (GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                              EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT, TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE)
                                  SELECT NEWID(), @BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                              EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT, TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE 
                              From ch_fee_order where BSNO=@ORDNO");


                    // The container rows are read on another connection, so they are not locked by
                    // this transaction.
                    List<MsSeaeOrderCtn> ctnlist = GetBodyList("ORDNO='" + SqlText(ordno) + "'");
                    if (ctnlist != null)
                    {
                        foreach (MsSeaeOrderCtn bodyField in ctnlist)
                        {
                            // CTNALL is parsed by position: its first two characters give the size
                            // and the rest gives the type code. Example: 40HQ gives size 40 and
                            // type HQ, and 20GP gives size 20 and type GP. Text shorter than two
                            // characters, or text that does not start with two digits, throws.
                            int size = int.Parse(bodyField.CTNALL.ToString().Trim().Substring(0, 2));
                            string ctn = bodyField.CTNALL.ToString().Trim().Substring(2);
                            int pkgs = bodyField.CTNNUM;
                            // The first character alone is parsed as a class. When it is 4, the
                            // TEU value is twice CTNNUM: 40HQ with three containers gives TEU 6,
                            // while 20GP with three gives 3.
                            int ctntype = int.Parse(bodyField.CTNALL.ToString().Trim().Substring(0, 1));
                            if (ctntype == 4)
                            {
                                pkgs = pkgs * 2;
                            }
                            string newid = Guid.NewGuid().ToString();

                            // The parameters from the previous row would otherwise still be
                            // attached to the reused command.
                            commandBody.Parameters.Clear();
                            db.AddInParameter(commandBody, "@CTN_ID", DbType.String, newid);
                            db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                            db.AddInParameter(commandBody, "@CTNCODE", DbType.String, "");
                            db.AddInParameter(commandBody, "@SIZE", DbType.Int16, size);
                            db.AddInParameter(commandBody, "@CTN", DbType.String, ctn);
                            db.AddInParameter(commandBody, "@CTNNUM", DbType.Int16, bodyField.CTNNUM);
                            db.AddInParameter(commandBody, "@TEU", DbType.Int16, pkgs);
                            db.AddInParameter(commandBody, "@CTNALL", DbType.String, bodyField.CTNALL);
                            db.AddInParameter(commandBody, "@CNTRNO", DbType.String, "");
                            db.AddInParameter(commandBody, "@SEALNO", DbType.String, "");
                            // Package, weight, volume and tare are sent with null values, and
                            // container number, seal, remark, package kind and goods name are sent
                            // as ''. Only size, type, count, TEU and CTNALL come from the order
                            // row.
                            db.AddInParameter(commandBody, "@PKGS", DbType.Int16, null);
                            db.AddInParameter(commandBody, "@KGS", DbType.Decimal, null);
                            db.AddInParameter(commandBody, "@CBM", DbType.Decimal, null);
                            db.AddInParameter(commandBody, "@TAREWEIGHT", DbType.Int16, null);
                            db.AddInParameter(commandBody, "@REMARK", DbType.String, "");
                            db.AddInParameter(commandBody, "@KINDPKGS", DbType.String, "");
                            db.AddInParameter(commandBody, "@GOODSNAME", DbType.String, "");

                            db.ExecuteNonQuery(commandBody, dbTransaction);
                        }
                    }

                    // This runs once, after all container rows, inside the same transaction.
                    commandBody2.Parameters.Clear();
                    db.AddInParameter(commandBody2, "@BSNO", DbType.String, bsno);
                    db.AddInParameter(commandBody2, "@ORDNO", DbType.String, bsno);
                    db.ExecuteNonQuery(commandBody2, dbTransaction);
                    
                    // Commit and the success result both happen inside the try block, so a failed
                    // commit is reported as failure.
                    dbTransaction.Commit();

                    ExeResult.Success = true;
                    ExeResult.Message = "保存成功" + ExeResult.Message;
                    return ExeResult;
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            
        }


        /// <summary>
        /// Lists web bookings from BookingCargoSpace on the SHIPPINGBOX database, shaped to the
        /// same aliases as the order query so that SetData can map them. Each editable field shows
        /// a pending change from BookingCargoSpaceChange when one exists, and otherwise the
        /// booking's own column. No permission filter is applied.
        /// </summary>
        public static List<MsSeaeOrder> GetWebDataList(string strCondition, string sort = null)
        {
            StringBuilder strsql = new StringBuilder();
            #region 数据
            // ORDNO is filled with BSNO, and the status id BSSTATUS fills ORSTATUS. BLTYPE is
            // selected here and again below as an empty constant.
            strsql.AppendLine("SELECT BSNO ORDNO,BSNO,BSSTATUS as ORSTATUS,BLTYPE,BSDATE,   ");
            // Every CASE below follows one pattern. A change row counts only when userID is
            // non-empty, isContainer is 0, del_sign is 0 and fieldName names the field. When there
            // are none, the base column is used; otherwise the change's fieldValue is used. The
            // value subquery has no TOP, so there must be at most one live change per field and
            // booking, or the query fails.
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MBLNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then MBLNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MBLNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS MBLNO,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='SHIPPER' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then SHIPPER else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='SHIPPER' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS SHIPPER,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CONSIGNEE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CONSIGNEE else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CONSIGNEE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CONSIGNEE,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='NOTIFYPARTY' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then NOTIFYPARTY else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='NOTIFYPARTY' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS NOTIFYPARTY,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VESSEL' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then VESSEL else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VESSEL' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS VESSEL,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VOYNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then VOYNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VOYNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS VOYNO,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PlACERECEIPT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PlACERECEIPT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PlACERECEIPT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PlACERECEIPT,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTLOAD' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PORTLOAD else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTLOAD' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PORTLOAD,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTDISCHARGE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PORTDISCHARGE else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTDISCHARGE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PORTDISCHARGE,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PLACEDELIVERY' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PLACEDELIVERY else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PLACEDELIVERY' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PLACEDELIVERY,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BLFRT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then BLFRT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BLFRT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS BLFRT,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='SERVICE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then [SERVICE] else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and  fieldName='SERVICE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS [SERVICE],    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MARKS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then MARKS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MARKS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS MARKS,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DESCRIPTION' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then [DESCRIPTION] else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DESCRIPTION' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS [DESCRIPTION],    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GOODSNAME' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then GOODSNAME else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GOODSNAME' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS GOODSNAME,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GROSSWEIGHT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then GROSSWEIGHT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GROSSWEIGHT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS GROSSWEIGHT,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MEASUREMENT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then MEASUREMENT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MEASUREMENT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS MEASUREMENT,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PKGS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PKGS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PKGS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PKGS,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KINDPKGS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then KINDPKGS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KINDPKGS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS KINDPKGS,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KGS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then KGS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KGS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS KGS,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CBM' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CBM else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CBM' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CBM,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TOTALNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then TOTALNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TOTALNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS TOTALNO,    ");
            // The change field name is CNTR, and both it and the base column CNTR are returned
            // under the alias CNTRTOTAL.
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CNTR' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CNTR else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CNTR' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CNTRTOTAL,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CARGOID' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CARGOID else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CARGOID' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CARGOID,  ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DCLASS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DCLASS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DCLASS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DCLASS,   ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DUNNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DUNNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DUNNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DUNNO,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='REEFERF' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then REEFERF else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='REEFERF' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS REEFERF,   ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPID' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then TEMPID else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPID' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS TEMPID,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPSET' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then TEMPSET else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPSET' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS TEMPSET,    ");
            // BOOKINGDESCRIPTION, or its pending change, is returned as REMARK, which SetData
            // decodes like the party fields.
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BOOKINGDESCRIPTION' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then BOOKINGDESCRIPTION else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BOOKINGDESCRIPTION' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS REMARK,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DPAGE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DPAGE else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DPAGE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DPAGE,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DLABEL' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DLABEL else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DLABEL' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DLABEL,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='LINKMAN' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then LINKMAN else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='LINKMAN' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS LINKMAN,    ");
            // ISSUEWAY is returned as ISSUETYPE. Both ISSUEWAY and BILLNUM are selected again
            // without aliases further down, and SetData only reads the aliased forms.
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='ISSUEWAY' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then ISSUEWAY else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='ISSUEWAY' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS ISSUETYPE,    ");
            strsql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BILLNUM' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then BILLNUM else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BILLNUM' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS BILLNUM,    ");
            #endregion

            // CUSTOMERNAME is the name of the booking's company, taken from Company.
            strsql.AppendLine("(Select name from Company where companyID=B.companyID) as CUSTOMERNAME,   ");
            // ORDTYPE is the constant meaning online booking, so every web row is labelled the
            // same way.
            strsql.AppendLine("'网上订舱' ORDTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID,ETD,PORTLOADID,PORTDISCHARGEID,   ");
            strsql.AppendLine("PLACEDELIVERYID,DESTINATIONID,DESTINATION,ISSUEDATE,ISSUEPLACE,PREPARDAT,PAYABLEAT,HSCODE,   ");
            strsql.AppendLine("NOPKGS,(SELECT userName FROM UserInfo WHERE userID=B.INPUTBY) INPUTBY,   ");
            // Columns that a web booking lacks come back as '' or 0. That way SetData's reads
            // without a NULL check, such as CUSTOMSNUM, always find a value.
            strsql.AppendLine("'' INVNO,0 CUSTOMSNUM,STATUS1,STATUS2,STATUS3,STATUS4,STATUS5,0 ISFUMIGATION,TEMPMAX,TEMPMIN,   ");
            strsql.AppendLine("0 ISSTORAGE,0 ISLAND,0 ISCUSTOMS,0 ISINSPECTION,0 ISBOOKING,0 ISAGENT,0 ISHBLNO,   ");
            strsql.AppendLine("0 SERVICE9,0 SERVICE10,'' STLNAME,'' STLDATE,0 OCEANFEE,0 ISUSD,   ");
            strsql.AppendLine("0 ISCOMMISSIONBACK,CARRIER,'' CARRIERATTN,'' CARRIERTEL,'' CARRIEREMAIL,   ");
            strsql.AppendLine("'' FORWARDER,'' FORWARDERATTN,'' FORWARDERTEL,'' FORWARDEREMAIL,'' SALE,   ");
            strsql.AppendLine("PACKINGTYPE,'' BLTYPE,OP,'' CUSTSERVICE,'' doc,ISSUEWAY,BILLNUM,   ");
            strsql.AppendLine("(SELECT userName FROM UserInfo WHERE userID=B.AUDITOR) AUDITOPERATOR,   ");
            strsql.AppendLine("'' AUDITDATE,   ");
            // ORSTATUSREF is the InfoClass name of the status id.
            strsql.AppendLine("(Select className from InfoClass where classID=B.BSSTATUS) as ORSTATUSREF  ,   ");
            // ORREASON is the remark of the newest status row, by subdate, for the booking's
            // current status.
            strsql.AppendLine("(select top 1 Remark from BookingCargoSpaceStatus where flowid=B.BSSTATUS and bsno=B.bsno order by subdate desc) ORREASON  ,   ");
            // The sender's mobile and email come from the userinfo row whose userid equals
            // inputby.
            strsql.AppendLine("(select mobile from userinfo where userid=inputby) SenderMobile,   ");
            strsql.AppendLine("(select email from userinfo where userid=inputby) SenderEmail  ,CUSTNO,   ");
            strsql.AppendLine("CONTRACTNO,AMSSHIPPER,AMSCONSIGNEE,AMSNOTIFYPARTY ");

            strsql.AppendLine(" from BookingCargoSpace B");

            //条件
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended as it is. It may use BookingCargoSpace columns or the
                // alias B.
                strsql.AppendLine(" where " + strCondition);
            }
            //排序
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strsql.AppendLine(" order by " + sortstring);
            }
            else
            {
                strsql.AppendLine(" order by BSDATE desc");
            }



            // The rows are mapped by the shared SetData on SHIPPINGBOX. Values from change rows
            // are text, so KGS, CBM and PKGS must still be numeric text that Convert.ToDecimal
            // accepts, and KGS and CBM must be non-empty for the trimming step.
            return SetData(strsql, "SHIPPINGBOX");
        }

        /// <summary>
        /// Single-booking form of GetWebDataList with the same field shaping and no ORDER BY. It
        /// returns the first row, or a newly built MsSeaeOrder when nothing matches.
        /// </summary>
        public static MsSeaeOrder GetWebData(string condition)
        {
            StringBuilder strSql = new StringBuilder();

            #region 数据
            // Append is used here and AppendLine for the CASE lines. The trailing spaces in each
            // piece keep the SQL tokens apart either way.
            strSql.Append("SELECT BSNO ORDNO,BSNO,BSSTATUS as ORSTATUS,BLTYPE,BSDATE,   ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MBLNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then MBLNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MBLNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS MBLNO,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='SHIPPER' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then SHIPPER else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='SHIPPER' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS SHIPPER,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CONSIGNEE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CONSIGNEE else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CONSIGNEE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CONSIGNEE,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='NOTIFYPARTY' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then NOTIFYPARTY else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='NOTIFYPARTY' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS NOTIFYPARTY,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VESSEL' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then VESSEL else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VESSEL' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS VESSEL,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VOYNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then VOYNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='VOYNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS VOYNO,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PlACERECEIPT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PlACERECEIPT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PlACERECEIPT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PlACERECEIPT,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTLOAD' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PORTLOAD else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTLOAD' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PORTLOAD,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTDISCHARGE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PORTDISCHARGE else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PORTDISCHARGE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PORTDISCHARGE,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PLACEDELIVERY' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PLACEDELIVERY else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PLACEDELIVERY' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PLACEDELIVERY,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BLFRT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then BLFRT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BLFRT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS BLFRT,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='SERVICE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then [SERVICE] else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and  fieldName='SERVICE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS [SERVICE],    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MARKS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then MARKS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MARKS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS MARKS,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DESCRIPTION' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then [DESCRIPTION] else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DESCRIPTION' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS [DESCRIPTION],    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GOODSNAME' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then GOODSNAME else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GOODSNAME' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS GOODSNAME,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GROSSWEIGHT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then GROSSWEIGHT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='GROSSWEIGHT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS GROSSWEIGHT,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MEASUREMENT' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then MEASUREMENT else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='MEASUREMENT' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS MEASUREMENT,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PKGS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then PKGS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='PKGS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS PKGS,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KINDPKGS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then KINDPKGS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KINDPKGS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS KINDPKGS,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KGS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then KGS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='KGS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS KGS,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CBM' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CBM else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CBM' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CBM,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TOTALNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then TOTALNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TOTALNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS TOTALNO,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CNTR' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CNTR else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CNTR' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CNTRTOTAL,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CARGOID' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then CARGOID else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='CARGOID' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS CARGOID,  ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DCLASS' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DCLASS else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DCLASS' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DCLASS,   ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DUNNO' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DUNNO else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DUNNO' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DUNNO,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='REEFERF' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then REEFERF else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='REEFERF' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS REEFERF,   ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPID' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then TEMPID else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPID' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS TEMPID,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPSET' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then TEMPSET else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='TEMPSET' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS TEMPSET,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BOOKINGDESCRIPTION' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then BOOKINGDESCRIPTION else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BOOKINGDESCRIPTION' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS REMARK,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DPAGE' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DPAGE else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DPAGE' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DPAGE,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DLABEL' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then DLABEL else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='DLABEL' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS DLABEL,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='LINKMAN' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then LINKMAN else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='LINKMAN' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS LINKMAN,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='ISSUEWAY' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then ISSUEWAY else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='ISSUEWAY' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS ISSUETYPE,    ");
            strSql.AppendLine("case when (select COUNT(*) from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BILLNUM' and isContainer=0 and dbo.BookingCargoSpaceChange.BSNO=B.BSNO  and del_sign=0)=0 then BILLNUM else (select fieldValue from dbo.BookingCargoSpaceChange where userID != '' and fieldName='BILLNUM' and isContainer=0 and BSNO=B.BSNO and del_sign=0) end AS BILLNUM,    ");
            #endregion
            // Unlike the list query, ISSUEWAY and BILLNUM are not repeated without aliases here.
            // The remaining columns match so that SetData maps both queries alike.
            strSql.Append("(Select name from Company where companyID=B.companyID) as CUSTOMERNAME,   ");
            strSql.Append("'网上订舱' ORDTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID,ETD,PORTLOADID,PORTDISCHARGEID,   ");
            strSql.Append("PLACEDELIVERYID,DESTINATIONID,DESTINATION,ISSUEDATE,ISSUEPLACE,PREPARDAT,PAYABLEAT,HSCODE,   ");
            strSql.Append("NOPKGS,(SELECT userName FROM UserInfo WHERE userID=B.INPUTBY) INPUTBY,   ");
            strSql.Append("'' INVNO,0 CUSTOMSNUM,STATUS1,STATUS2,STATUS3,STATUS4,STATUS5,0 ISFUMIGATION,TEMPMAX,TEMPMIN,   ");
            strSql.Append("0 ISSTORAGE,0 ISLAND,0 ISCUSTOMS,0 ISINSPECTION,0 ISBOOKING,0 ISAGENT,0 ISHBLNO,   ");
            strSql.Append("0 SERVICE9,0 SERVICE10,'' STLNAME,'' STLDATE,0 OCEANFEE,0 ISUSD,   ");
            strSql.Append("0 ISCOMMISSIONBACK,CARRIER,'' CARRIERATTN,'' CARRIERTEL,'' CARRIEREMAIL,   ");
            strSql.Append("'' FORWARDER,'' FORWARDERATTN,'' FORWARDERTEL,'' FORWARDEREMAIL,'' SALE,   ");
            strSql.Append("PACKINGTYPE,'' BLTYPE,OP,'' CUSTSERVICE,'' doc,   ");
            strSql.Append("(SELECT userName FROM UserInfo WHERE userID=B.AUDITOR) AUDITOPERATOR,   ");
            strSql.Append("'' AUDITDATE,   ");
            strSql.Append("(Select className from InfoClass where classID=B.BSSTATUS) as ORSTATUSREF  ,   ");
            strSql.Append("(select top 1 Remark from BookingCargoSpaceStatus where flowid=B.BSSTATUS and bsno=B.bsno order by subdate desc) ORREASON  ,   ");
            strSql.Append("(select mobile from userinfo where userid=inputby) SenderMobile,   ");
            strSql.Append("(select email from userinfo where userid=inputby) SenderEmail  ,CUSTNO,   ");
            strSql.Append("CONTRACTNO,AMSSHIPPER,AMSCONSIGNEE,AMSNOTIFYPARTY ");
            strSql.Append(" from BookingCargoSpace B");

            //条件
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }

            // SetData reads this query on the SHIPPINGBOX database.
            List<MsSeaeOrder> djournalHeadList = SetData(strSql, "SHIPPINGBOX");
            if (djournalHeadList.Count > 0)
                return djournalHeadList[0];
            else
                return new MsSeaeOrder();
        }

        /// <summary>
        /// Returns the container lines of a web booking, read on SHIPPINGBOX. strCondition is
        /// placed five times, once after the prefix A., so it must be a single column comparison
        /// such as BSNO='x' that is valid both bare and prefixed. When live container changes
        /// exist, the result is the changed containers combined with the stored containers whose
        /// del_sign is 0 or NULL; otherwise only those stored containers are returned.
        /// </summary>
        public static List<MsOpSeaeWebOrderCtn> GetWebBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            // IF EXISTS picks one of two SELECT branches on the server, so both branches must
            // return the same column set that SetWebBodyData reads.
            strSql.AppendLine("if(exists(select * from BookingCargoSpaceChange where " + strCondition + " and isContainer=1 and del_sign=0)) ");
            strSql.AppendLine("begin ");
            //1.1有集装箱数据
            strSql.AppendLine("select distinct A.CTN_ID as id,A.BSNO, ");
            // Each changed container is stored as one change row per field, all sharing a
            // changeID. Every column is pulled from the row whose fieldName matches, so a field
            // that was never changed comes back NULL.
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='CTN' ) as CTN, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='CTNNUM' ) as CTNNUM, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='CNTRNO' ) as CNTRNO, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='SEALNO' ) as SEALNO, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='PKGS' ) as PKGS, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='KGS' ) as KGS, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='CBM' ) as CBM, ");
            strSql.AppendLine("(select B.fieldValue from BookingCargoSpaceChange as B where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='KINDPKGS' ) as KINDPKGS, ");
            //按箱型代码取箱型名称
            strSql.AppendLine("(select top 1 C.boxType from BookingCargoSpaceChange as B left join BoxTypeInfo as C on B.fieldValue=C.boxTypeID where B.changeID=A.changeID and B.isContainer=1 and B.fieldName='CTN' and C.del_sign=0 ) as CTNALL, ");
            // CTNALL is the boxType that BoxTypeInfo gives for the CTN code, with TOP 1 taking a
            // single row. CTNCODE, SIZE and REMARK are empty placeholders so that every branch has
            // them.
            strSql.AppendLine("'' as CTNCODE,'' as SIZE,'' as REMARK ");
            // A holds one row per changed field, so DISTINCT reduces a container's several field
            // rows to a single output row.
            strSql.AppendLine("from BookingCargoSpaceChange as A ");
            // The condition is prefixed with A., which works only when it starts with a column
            // name. A row must have a non-empty CTN_ID to be treated as a container change.
            strSql.AppendLine("where A." + strCondition + " and A.del_sign=0 and A.CTN_ID!='' ");
            // UNION also removes rows that are identical across branches. Result column names come
            // from the first SELECT, so stored containers' CTN_ID also arrives under the alias id.
            strSql.AppendLine("union ");
            //1.2 有SHIPPINGBOX网上订舱数据
            strSql.AppendLine("select CTN_ID,BSNO,   ");
            // Stored containers supply real values for every field, and their CTNALL is looked up
            // from BoxTypeInfo in the same way.
            strSql.AppendLine("CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,    ");
            //按箱型代码取箱型名称
            strSql.AppendLine("(select top 1 boxType from BoxTypeInfo where boxTypeID=A.CTN) as CTNALL, ");
            strSql.AppendLine("'' as CTNCODE,'' as SIZE,'' as REMARK ");
            strSql.AppendLine("from BookingCargoContainer as A    ");
            // This branch takes stored rows with del_sign 0, and the next branch those with NULL,
            // so together they cover both.
            strSql.AppendLine("where " + strCondition + " and del_sign=0  ");
            strSql.AppendLine("UNION  ");
            strSql.AppendLine("select CTN_ID,BSNO,   ");
            strSql.AppendLine("CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,    ");
            //按箱型代码取箱型名称
            strSql.AppendLine("(select top 1 boxType from BoxTypeInfo where boxTypeID=A.CTN) as CTNALL, ");
            strSql.AppendLine("'' as CTNCODE,'' as SIZE,'' as REMARK ");
            strSql.AppendLine("from BookingCargoContainer as A    ");
            strSql.AppendLine("where " + strCondition + " and del_sign IS NULL ");
            strSql.AppendLine("end");
            //2.1 没有集装箱数据  增加del_sign条件
            strSql.AppendLine("else");
            // In the branch without changes, the id alias is set explicitly because no earlier
            // SELECT names the columns.
            strSql.AppendLine("begin ");
            strSql.AppendLine("select CTN_ID as id,BSNO,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,  ");
            //按箱型代码取箱型名称
            strSql.AppendLine("(select top 1 C.boxType from BoxTypeInfo as C where C.boxTypeID=A.CTN ) as CTNALL,");
            strSql.AppendLine("'' as CTNCODE,'' as SIZE,'' as REMARK ");
            // del_sign 0 and NULL are both treated as live here.
            strSql.AppendLine("from BookingCargoContainer as A where " + strCondition + " and (del_sign=0 or del_sign is null)  ");
            strSql.AppendLine("end");

            // SetWebBodyData runs this batch on SHIPPINGBOX.
            return SetWebBodyData(strSql);
        }

        /// <summary>
        /// Maps container lines on SHIPPINGBOX. Change values arrive as text, so CTNNUM must be
        /// non-NULL numeric text for Convert.ToInt32, and PKGS, KGS and CBM must be numeric
        /// whenever they are present.
        /// </summary>
        private static List<MsOpSeaeWebOrderCtn> SetWebBodyData(StringBuilder strSql)
        {
            List<MsOpSeaeWebOrderCtn> djournalBodyList = new List<MsOpSeaeWebOrderCtn>();
            Database db = DatabaseFactory.CreateDatabase("SHIPPINGBOX");

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpSeaeWebOrderCtn opseaeField = new MsOpSeaeWebOrderCtn();
                    // id is the alias every branch shares; CTN_ID itself is not a result column
                    // name.
                    opseaeField.CTN_ID = Convert.ToString(dr["id"]);
                    opseaeField.BSNO = Convert.ToString(dr["BSNO"]);
                    opseaeField.CTNCODE = Convert.ToString(dr["CTNCODE"]);
                    opseaeField.SIZE = Convert.ToString(dr["SIZE"]);
                    opseaeField.CTN = Convert.ToString(dr["CTN"]);
                    // The box type name fills both CTNEXHIBIT and CTNALL, while CTN keeps the
                    // code.
                    opseaeField.CTNEXHIBIT = Convert.ToString(dr["CTNALL"]);
                    opseaeField.CTNALL = Convert.ToString(dr["CTNALL"]);
                    opseaeField.CTNNUM = Convert.ToInt32(dr["CTNNUM"]);
                    opseaeField.CNTRNO = Convert.ToString(dr["CNTRNO"]);
                    opseaeField.SEALNO = Convert.ToString(dr["SEALNO"]);
                    // The package, weight and volume fields are set only when non-NULL and
                    // otherwise keep the model's defaults.
                    if (dr["PKGS"] != DBNull.Value)
                        opseaeField.PKGS = Convert.ToInt32(dr["PKGS"]);
                    if (dr["KGS"] != DBNull.Value)
                        opseaeField.KGS = Convert.ToDecimal(dr["KGS"]);
                    if (dr["CBM"] != DBNull.Value)
                        opseaeField.CBM = Convert.ToDecimal(dr["CBM"]);
                    opseaeField.REMARK = Convert.ToString(dr["REMARK"]);
                    opseaeField.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    djournalBodyList.Add(opseaeField);
                }

                dr.Close();
            }

            return djournalBodyList;
        }

        /// <summary>
        /// Returns the InfoClass entries under two fixed parent ids, ordered by classID, as status
        /// id and name pairs.
        /// </summary>
        public static List<MsSeaeOrderStatus> GetOrderStatus(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            // The query text is fixed and takes no caller input.
            strSql.Append("SELECT classID,className from InfoClass where parentID='CI20150711000001' OR parentID='CI_BLC' ");
            strSql.Append(" order by classID ");

            return SetOrderStatusData(strSql);
        }

        private static List<MsSeaeOrderStatus> SetOrderStatusData(StringBuilder strSql)
        {
            List<MsSeaeOrderStatus> djournalBodyList = new List<MsSeaeOrderStatus>();
            Database db = DatabaseFactory.CreateDatabase("SHIPPINGBOX");

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsSeaeOrderStatus opseaeField = new MsSeaeOrderStatus();
                    opseaeField.STATUS_ID = Convert.ToString(dr["classID"]);
                    opseaeField.STATUSSTR = Convert.ToString(dr["className"]);
                    djournalBodyList.Add(opseaeField);
                }

                dr.Close();
            }

            return djournalBodyList;
        }

        /// <summary>
        /// Inserts web booking container lines into op_ctn under bsno with CTNSTATUS 'F', then
        /// writes a space-separated CNTRTOTAL summary into op_seae. Both statements run in one
        /// transaction on the default database, so either both are saved or neither is.
        /// </summary>
        public static DBResult WebAddOrderDetail(string bsno, List<MsOpSeaeWebOrderCtn> orderCtnlist)
        {
            DBResult ExeResult = new DBResult();
            // Maps each CTNALL to the CTNNUM of the first line seen with that CTNALL; later lines
            // with the same CTNALL are not added to it. Example: lines (20GP,2), (20GP,3) and
            // (40HQ,1) give 20GP→2 and 40HQ→1.
            Hashtable table = new Hashtable();

            Database db = DatabaseFactory.CreateDatabase();
            // This second Database comes from the same default configuration. It is only used to
            // bind and run the op_seae update below.
            Database dbTelnerenData = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // The command is prepared once, and CTNSTATUS is fixed to 'F' in the SQL text.
                    DbCommand commandBody = db.GetSqlStringCommand(@"insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME,CTNSTATUS)
                                   values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,@GOODSNAME,'F') ");

                    // A null list inserts nothing, and the summary step below then meets an empty
                    // table.
                    if (orderCtnlist != null)
                    {
                        foreach (MsOpSeaeWebOrderCtn bodyField in orderCtnlist)
                        {
                            // The size comes from the first two characters of CTNALL, and the type
                            // code is CTN minus its first two characters. Example: CTNALL 40HQ
                            // gives size 40. Both texts must be at least two characters long.
                            int size = int.Parse(bodyField.CTNALL.ToString().Trim().Substring(0, 2));
                            string ctn = bodyField.CTN.ToString().Trim().Substring(2);
                            int pkgs = bodyField.CTNNUM;
                            // When the first character of CTNALL is 4, TEU is doubled, just as in
                            // AddOrderDetail.
                            int ctntype = int.Parse(bodyField.CTNALL.ToString().Trim().Substring(0, 1));
                            if (ctntype == 4)
                            {
                                pkgs = pkgs * 2;
                            }
                            string newid = Guid.NewGuid().ToString();

                            commandBody.Parameters.Clear();
                            db.AddInParameter(commandBody, "@CTN_ID", DbType.String, newid);
                            db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                            db.AddInParameter(commandBody, "@CTNCODE", DbType.String, "");
                            db.AddInParameter(commandBody, "@SIZE", DbType.Int16, size);
                            db.AddInParameter(commandBody, "@CTN", DbType.String, ctn);
                            db.AddInParameter(commandBody, "@CTNNUM", DbType.Int16, bodyField.CTNNUM);
                            db.AddInParameter(commandBody, "@TEU", DbType.Int16, pkgs);
                            db.AddInParameter(commandBody, "@CTNALL", DbType.String, bodyField.CTNALL);
                            db.AddInParameter(commandBody, "@CNTRNO", DbType.String, "");
                            db.AddInParameter(commandBody, "@SEALNO", DbType.String, "");
                            // Unlike AddOrderDetail, the package count, weight and volume come
                            // from the line. PKGS is bound as Int16.
                            db.AddInParameter(commandBody, "@PKGS", DbType.Int16, bodyField.PKGS);
                            db.AddInParameter(commandBody, "@KGS", DbType.Decimal, bodyField.KGS);
                            db.AddInParameter(commandBody, "@CBM", DbType.Decimal, bodyField.CBM);
                            db.AddInParameter(commandBody, "@TAREWEIGHT", DbType.Int16, null);
                            db.AddInParameter(commandBody, "@REMARK", DbType.String, "");
                            db.AddInParameter(commandBody, "@KINDPKGS", DbType.String, "");
                            db.AddInParameter(commandBody, "@GOODSNAME", DbType.String, "");

                            db.ExecuteNonQuery(commandBody, dbTransaction);

                            // Hashtable keys must not be null, so every line needs a CTNALL. By
                            // this point, the parsing above has already required that.
                            if (!table.Contains(bodyField.CTNALL))
                            {
                                table.Add(bodyField.CTNALL, bodyField.CTNNUM);
                            }
                        }
                    }

                    //更新OP_SEAE的CTNTOTAL
                    string ctnTotal = "";
                    // Hashtable enumeration does not follow insertion order, so the order of the
                    // parts in the summary is not fixed.
                    foreach (DictionaryEntry de in table)
                    {
                        // Example: entries 20GP→2 and 40HQ→1 give 20GP*2 40HQ*1 with a trailing
                        // space.
                        ctnTotal = ctnTotal + de.Key.ToString() + "*" + de.Value.ToString() + " ";
                    }
                    // This drops the trailing space. With no lines the text is empty and
                    // Substring(0, -1) throws, so the catch rolls back the inserts and returns the
                    // failure message.
                    ctnTotal = ctnTotal.Substring(0, ctnTotal.Length - 1);
                    // The command is created by db but bound and run through dbTelnerenData. It
                    // passes the open transaction, so it joins the same unit of work.
                    DbCommand commandBody2 = db.GetSqlStringCommand("update op_seae set CNTRTOTAL=@CNTRTOTAL where BSNO=@BSNO ");
                    commandBody2.Parameters.Clear();
                    dbTelnerenData.AddInParameter(commandBody2, "@CNTRTOTAL", DbType.String, ctnTotal);
                    dbTelnerenData.AddInParameter(commandBody2, "@BSNO", DbType.String, bsno);
                    dbTelnerenData.ExecuteNonQuery(commandBody2, dbTransaction);

                    dbTransaction.Commit();

                    ExeResult.Success = true;
                    ExeResult.Message = "保存成功" + ExeResult.Message;
                    return ExeResult;
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }
        }

        /// <summary>
        /// Approves a web booking on SHIPPINGBOX. It sets BookingTYPE to 1, moves bsstatus to a
        /// fixed status id, and stores the MBLNO, vessel and voyage entered by the auditor. When no
        /// row matches bsno, nothing changes and success is still reported.
        /// </summary>
        public static DBResult AuditWebOrder(string bsno, string mblno, string vessel, string voyno)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // A single UPDATE changes the status and the three voyage fields together.
                    // Null arguments are bound as given.
                    DbCommand commandBody = db.GetSqlStringCommand(" Update BookingCargoSpace set BookingTYPE=1,bsstatus='CI20150711000006',MBLNO=@MBLNO,VESSEL=@VESSEL,VOYNO=@VOYNO where bsno=@BSNO ");
                    commandBody.Parameters.Clear();
                    db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                    db.AddInParameter(commandBody, "@MBLNO", DbType.String, mblno);
                    db.AddInParameter(commandBody, "@VESSEL", DbType.String, vessel);
                    db.AddInParameter(commandBody, "@VOYNO", DbType.String, voyno);
                    db.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            ExeResult.Success = true;
            ExeResult.Message = "保存成功" + ExeResult.Message;
            return ExeResult;
        }

        /// <summary>
        /// Sends a web booking back. It sets a fixed status id and logs a BookingCargoSpaceStatus
        /// row with the reason and the server's getdate(), so either both are saved or neither is.
        /// </summary>
        public static DBResult AuditBackWebOrder(string bsno, string reason)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // Two statements share one command text, separated only by whitespace, which
                    // T-SQL accepts as a batch.
                    DbCommand commandBody = db.GetSqlStringCommand(" Update BookingCargoSpace set bsstatus='CI20150711000005' where bsno=@BSNO " +
                                                                   " Insert into BookingCargoSpaceStatus (BSNO,FLowType,FlowID,Remark,subdate,del_sign) values( @BSNO3,'CI20150711000001','CI20150711000005',@PendingReason,getdate(),0) "
                                                                  );
                    commandBody.Parameters.Clear();
                    db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                    // The same bsno is bound under both @BSNO and @BSNO3, one name for each
                    // statement.
                    db.AddInParameter(commandBody, "@BSNO3", DbType.String, bsno);
                    db.AddInParameter(commandBody, "@PendingReason", DbType.String, reason);
                    db.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            ExeResult.Success = true;
            ExeResult.Message = "保存成功" + ExeResult.Message;
            return ExeResult;
        }


        /// <summary>
        /// Builds the comparison model for bill confirmation. It places the web booking values,
        /// with pending changes applied, next to the values of the operation record that
        /// MsOpSeaeDAL.GetData reads with the same condition. The condition must therefore be valid
        /// against both queries. For each compared field, AS* holds the operation value and UP* is
        /// set to true when the two differ.
        /// </summary>
        public static MsSeaeOrderBill GetWebBillData(string strCondition, string sort = null)
        {
            //webdata
            MsSeaeOrder opseae = GetWebData(strCondition);
            //seaefield
            MsOpSeae seae = MsOpSeaeDAL.MsOpSeaeDAL.GetData(strCondition);


            // The web booking's values are copied field by field into the bill model.
            MsSeaeOrderBill webseae = new MsSeaeOrderBill();
            webseae.ORDNO = opseae.ORDNO;
            webseae.BSNO = opseae.BSNO;
            webseae.ORSTATUS = opseae.ORSTATUS;
            webseae.ORSTATUSREF = opseae.ORSTATUSREF;
            webseae.ORREASON = opseae.ORREASON;
            webseae.BSDATE = opseae.BSDATE;
            webseae.MBLNO = opseae.MBLNO;
            webseae.CUSTNO = opseae.CUSTNO;
            webseae.CUSTOMERNAME = opseae.CUSTOMERNAME;
            webseae.ORDTYPE = opseae.ORDTYPE;
            webseae.SHIPPER = opseae.SHIPPER;
            webseae.CONSIGNEE = opseae.CONSIGNEE;
            webseae.NOTIFYPARTY = opseae.NOTIFYPARTY;
            webseae.VESSEL = opseae.VESSEL;
            webseae.VOYNO = opseae.VOYNO;
            webseae.ETD = opseae.ETD;
            webseae.PORTLOADID = opseae.PORTLOADID;
            webseae.PORTLOAD = opseae.PORTLOAD;
            webseae.PORTDISCHARGEID = opseae.PORTDISCHARGEID;
            // These Replace calls need non-null text. When a web row exists, SetData has assigned
            // the fields through Convert.ToString, which gives '' for DBNull, and has already
            // turned ^ into an apostrophe.
            webseae.PORTDISCHARGE = opseae.PORTDISCHARGE.Replace("^", "'");
            webseae.PlACERECEIPT = opseae.PlACERECEIPT.Replace("^", "'");
            webseae.PLACEDELIVERYID = opseae.PLACEDELIVERYID;
            webseae.PLACEDELIVERY = opseae.PLACEDELIVERY.Replace("^", "'");
            webseae.DESTINATIONID = opseae.DESTINATIONID;
            webseae.DESTINATION = opseae.DESTINATION.Replace("^", "'");
            webseae.NOBILL = opseae.NOBILL;

            webseae.ISSUETYPE = opseae.ISSUETYPE;
            webseae.ISSUEDATE = opseae.ISSUEDATE;
            webseae.ISSUEPLACE = opseae.ISSUEPLACE;
            webseae.BLFRT = opseae.BLFRT;
            webseae.PREPARDAT = opseae.PREPARDAT;
            webseae.PAYABLEAT = opseae.PAYABLEAT;
            webseae.SERVICE = opseae.SERVICE;
            webseae.MARKS = opseae.MARKS.Replace("^", "'");
            webseae.NOPKGS = opseae.NOPKGS;
            webseae.DESCRIPTION = opseae.DESCRIPTION.Replace("^", "'");
            webseae.GOODSNAME = opseae.GOODSNAME;
            webseae.GROSSWEIGHT = opseae.GROSSWEIGHT;
            webseae.MEASUREMENT = opseae.MEASUREMENT;
            webseae.PKGS = opseae.PKGS;
            webseae.KINDPKGS = opseae.KINDPKGS;
            webseae.KGS = opseae.KGS;
            webseae.CBM = opseae.CBM;
            webseae.TOTALNO = opseae.TOTALNO;
            webseae.CNTRTOTAL = opseae.CNTRTOTAL;

            webseae.INPUTBY = opseae.INPUTBY;
            webseae.OPERATORTEL = opseae.OPERATORTEL;
            webseae.OPERATOREMAIL = opseae.OPERATOREMAIL;
            webseae.CARGOID = opseae.CARGOID;
            webseae.HSCODE = opseae.HSCODE;
            webseae.DCLASS = opseae.DCLASS;
            webseae.DUNNO = opseae.DUNNO;
            webseae.DPAGE = opseae.DPAGE;
            webseae.DLABEL = opseae.DLABEL;
            webseae.LINKMAN = opseae.LINKMAN;
            webseae.REEFERF = opseae.REEFERF;
            webseae.TEMPID = opseae.TEMPID;
            webseae.TEMPSET = opseae.TEMPSET;
            webseae.TEMPMAX = opseae.TEMPMAX;
            webseae.TEMPMIN = opseae.TEMPMIN;
            webseae.REMARK = opseae.REMARK;
            webseae.BLTYPE = opseae.BLTYPE;
            webseae.OP = opseae.OP;
            webseae.CUSTSERVICE = opseae.CUSTSERVICE;
            webseae.DOC = opseae.DOC;
            webseae.AUDITOPERATOR = opseae.AUDITOPERATOR;
            webseae.AUDITDATE = opseae.AUDITDATE;
            webseae.OPERATORTEL = opseae.OPERATORTEL;
            webseae.OPERATOREMAIL = opseae.OPERATOREMAIL;

            //与业务系统的字段比较
            if (opseae.SHIPPER != seae.SHIPPER)
                webseae.UPSHIPPER = true;
            // The AS* value is copied whether or not the field differs. The test just above uses
            // ordinal string comparison, so a difference in case or whitespace marks the field as
            // changed.
            webseae.ASSHIPPER = seae.SHIPPER;
            if (opseae.CONSIGNEE != seae.CONSIGNEE)
                webseae.UPCONSIGNEE = true;
            webseae.ASCONSIGNEE = seae.CONSIGNEE;
            if (opseae.NOTIFYPARTY != seae.NOTIFYPARTY)
                webseae.UPNOTIFYPARTY = true;
            webseae.ASNOTIFYPARTY = seae.NOTIFYPARTY;
            if (opseae.VESSEL != seae.VESSEL)
                webseae.UPVESSEL = true;
            webseae.ASVESSEL = seae.VESSEL;
            if (opseae.VOYNO != seae.VOYNO)
                webseae.UPVOYNO = true;
            webseae.ASVOYNO = seae.VOYNO;
            if (opseae.PORTLOAD != seae.PORTLOAD)
                webseae.UPPORTLOAD = true;
            webseae.ASPORTLOAD = seae.PORTLOAD;
            if (opseae.PORTDISCHARGE != seae.PORTDISCHARGE)
                webseae.UPPORTDISCHARGE = true;
            webseae.ASPORTDISCHARGE = seae.PORTDISCHARGE;
            if (opseae.PLACEDELIVERY != seae.PLACEDELIVERY)
                webseae.UPPLACEDELIVERY = true;
            webseae.ASPLACEDELIVERY = seae.PLACEDELIVERY;
            if (opseae.DESTINATION != seae.DESTINATION)
                webseae.UPDESTINATION = true;
            webseae.ASDESTINATION = seae.DESTINATION;
            // PKGS, KGS and CBM are compared as decimals, so the scale change from trimming in
            // SetData does not count as a difference; 1.50 equals 1.5.
            if (opseae.PKGS != seae.PKGS)
                webseae.UPPKGS = true;
            // The numeric operation values are passed to the model as text.
            webseae.ASPKGS = Convert.ToString(seae.PKGS);
            if (opseae.KINDPKGS != seae.KINDPKGS)
                webseae.UPKINDPKGS = true;
            webseae.ASKINDPKGS = Convert.ToString(seae.KINDPKGS);
            if (opseae.KGS != seae.KGS)
                webseae.UPKGS = true;
            webseae.ASKGS = Convert.ToString(seae.KGS);
            if (opseae.CBM != seae.CBM)
                webseae.UPCBM = true;
            webseae.ASCBM = Convert.ToString(seae.CBM);
            if (opseae.TOTALNO != seae.TOTALNO)
                webseae.UPTOTALNO = true;
            webseae.ASTOTALNO = seae.TOTALNO;
            if (opseae.MARKS != seae.MARKS)
                webseae.UPMARKS = true;
            webseae.ASMARKS = seae.MARKS;
            if (opseae.DESCRIPTION != seae.DESCRIPTION)
                webseae.UPDESCRIPTION = true;
            webseae.ASDESCRIPTION = seae.DESCRIPTION;
            if (opseae.SERVICE != seae.SERVICE)
                webseae.UPSERVICE = true;
            webseae.ASSERVICE = seae.SERVICE;
            if (opseae.CARGOID != seae.CARGOID)
                webseae.UPCARGOID = true;
            webseae.ASCARGOID = seae.CARGOID;
            if (opseae.HSCODE != seae.HSCODE)
                webseae.UPHSCODE = true;
            webseae.ASHSCODE = seae.HSCODE;
            if (opseae.DCLASS != seae.DCLASS)
                webseae.UPDCLASS = true;
            webseae.ASDCLASS = seae.DCLASS;
            if (opseae.DUNNO != seae.DUNNO)
                webseae.UPDUNNO = true;
            webseae.ASDUNNO = seae.DUNNO;
            if (opseae.DPAGE != seae.DPAGE)
                webseae.UPDPAGE = true;
            webseae.ASDPAGE = seae.DPAGE;
            if (opseae.DLABEL != seae.DLABEL)
                webseae.UPDLABEL = true;
            webseae.ASDLABEL = seae.DLABEL;
            if (opseae.LINKMAN != seae.LINKMAN)
                webseae.UPLINKMAN = true;
            webseae.ASLINKMAN = seae.LINKMAN;
            if (opseae.REEFERF != seae.REEFERF)
                webseae.UPREEFERF = true;
            webseae.ASREEFERF = seae.REEFERF;
            if (opseae.TEMPID != seae.TEMPID)
                webseae.UPTEMPID = true;
            webseae.ASTEMPID = seae.TEMPID;
            if (opseae.TEMPSET != seae.TEMPSET)
                webseae.UPTEMPSET = true;
            webseae.ASTEMPSET = seae.TEMPSET;
            if (opseae.TEMPMAX != seae.TEMPMAX)
                webseae.UPTEMPMAX = true;
            webseae.ASTEMPMAX = seae.TEMPMAX;
            if (opseae.TEMPMIN != seae.TEMPMIN)
                webseae.UPTEMPMIN = true;
            webseae.ASTEMPMIN = seae.TEMPMIN;
            if (opseae.BLFRT != seae.BLFRT)
                webseae.UPBLFRT = true;
            webseae.ASBLFRT = seae.BLFRT;
            if (opseae.PREPARDAT != seae.PREPARDAT)
                webseae.UPPREPARDAT = true;
            webseae.ASPREPARDAT = seae.PREPARDAT;
            if (opseae.PAYABLEAT != seae.PAYABLEAT)
                webseae.UPPAYABLEAT = true;
            webseae.ASPAYABLEAT = seae.PAYABLEAT;
            if (opseae.ISSUETYPE != seae.ISSUETYPE)
                webseae.UPISSUETYPE = true;
            webseae.ASISSUETYPE = seae.ISSUETYPE;
            if (opseae.ISSUEDATE != seae.ISSUEDATE)
                webseae.UPISSUEDATE = true;
            webseae.ASISSUEDATE = seae.ISSUEDATE;
            if (opseae.ISSUEPLACE != seae.ISSUEPLACE)
                webseae.UPISSUEPLACE = true;
            webseae.ASISSUEPLACE = seae.ISSUEPLACE;
            // Container lines are always flagged as changed; they are not compared.
            webseae.UPCTN = true;


            // The model is returned even when either lookup found nothing, in which case it holds
            // the fresh objects' values.
            return webseae;
        }
        /// <summary>
        /// Replaces every op_ctn row of bsno with the given lines. It deletes first and then
        /// inserts each line with CTNSTATUS 'F', all in one transaction, so a line that fails to
        /// parse restores the previous rows. A null list commits the delete and leaves the booking
        /// with no containers.
        /// </summary>
        public static DBResult WebAddOrderBillDetail(string bsno, List<MsOpSeaeWebOrderCtn> orderCtnlist)
        {
            DBResult ExeResult = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // The delete and the inserts share a transaction, so other readers never see
                    // the booking half replaced once it commits.
                    DbCommand commandBody = db.GetSqlStringCommand(" delete from op_ctn where BSNO=@BSNO ");
                    commandBody.Parameters.Clear();
                    db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                    db.ExecuteNonQuery(commandBody, dbTransaction);

                    // The variable now holds a new insert command, prepared once and reused for
                    // every line.
                    commandBody = db.GetSqlStringCommand(@"insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME,CTNSTATUS)
                                   values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,@GOODSNAME,'F') ");

                    if (orderCtnlist != null)
                    {
                        foreach (MsOpSeaeWebOrderCtn bodyField in orderCtnlist)
                        {
                            // Here the size and the class come from CTN, and the type text comes
                            // from CTNALL minus its first two characters. Example: a CTN starting
                            // with 40 gives size 40 and class 4, which doubles TEU.
                            int size = int.Parse(bodyField.CTN.ToString().Trim().Substring(0, 2));
                            string ctn = bodyField.CTNALL.ToString().Trim().Substring(2);
                            int pkgs = bodyField.CTNNUM;
                            int ctntype = int.Parse(bodyField.CTN.ToString().Trim().Substring(0, 1));
                            if (ctntype == 4)
                            {
                                pkgs = pkgs * 2;
                            }
                            string newid = Guid.NewGuid().ToString();

                            commandBody.Parameters.Clear();
                            db.AddInParameter(commandBody, "@CTN_ID", DbType.String, newid);
                            db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                            db.AddInParameter(commandBody, "@CTNCODE", DbType.String, "");
                            db.AddInParameter(commandBody, "@SIZE", DbType.Int16, size);
                            db.AddInParameter(commandBody, "@CTN", DbType.String, ctn);
                            db.AddInParameter(commandBody, "@CTNNUM", DbType.Int16, bodyField.CTNNUM);
                            db.AddInParameter(commandBody, "@TEU", DbType.Int16, pkgs);
                            db.AddInParameter(commandBody, "@CTNALL", DbType.String, bodyField.CTNALL);
                            // The container number, seal, remark and package kind come from the
                            // line in this method.
                            db.AddInParameter(commandBody, "@CNTRNO", DbType.String, bodyField.CNTRNO);
                            db.AddInParameter(commandBody, "@SEALNO", DbType.String, bodyField.SEALNO);
                            db.AddInParameter(commandBody, "@PKGS", DbType.Int16, bodyField.PKGS);
                            db.AddInParameter(commandBody, "@KGS", DbType.Decimal, bodyField.KGS);
                            db.AddInParameter(commandBody, "@CBM", DbType.Decimal, bodyField.CBM);
                            db.AddInParameter(commandBody, "@TAREWEIGHT", DbType.Int16, null);
                            db.AddInParameter(commandBody, "@REMARK", DbType.String, bodyField.REMARK);
                            db.AddInParameter(commandBody, "@KINDPKGS", DbType.String, bodyField.KINDPKGS);
                            db.AddInParameter(commandBody, "@GOODSNAME", DbType.String, "");

                            db.ExecuteNonQuery(commandBody, dbTransaction);
                        }
                    }
                    // The commit covers the delete and all inserts together.
                    dbTransaction.Commit();

                    ExeResult.Success = true;
                    ExeResult.Message = "保存成功" + ExeResult.Message;
                    return ExeResult;
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }
        }


        /// <summary>
        /// Confirms a bill in two separate transactions on two databases. First the SHIPPINGBOX
        /// status rows and booking status move to CI_BLC_Rec, then op_seae on the default database
        /// gets the MBLNO. Each block catches its own exception, so a failure in the first block
        /// does not stop the second, and the two are not atomic together.
        /// </summary>
        public static DBResult AuditWebOrderBill(string bsno, string mblno)
        {
            DBResult ExeResult = new DBResult();
            Database dbShippingBox = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            using (DbConnection dbConnection = dbShippingBox.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // The batch marks the booking's status rows of FlowType CI_BLC with FlowID
                    // CI_BLC_Rec. It then moves BookingCargoSpace to CI_BLC_Rec only when its
                    // current status is CI_BLC_Send.
                    DbCommand commandBody = dbShippingBox.GetSqlStringCommand(" Update BookingCargoSpaceStatus set FlowID='CI_BLC_Rec' where bsno=@BSNO and FlowType='CI_BLC'\r\n                                    Update BookingCargoSpace set BSSTATUS='CI_BLC_Rec' where bsno=@BSNO2 and BSSTATUS='CI_BLC_Send'\r\n                                ");
                    commandBody.Parameters.Clear();
                    dbShippingBox.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                    dbShippingBox.AddInParameter(commandBody, "@BSNO2", DbType.String, bsno);
                    dbShippingBox.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                }
            }
            // This second transaction always runs after the first block, whether the first
            // committed or rolled back.
            Database dbTelnerenData = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = dbTelnerenData.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // The MBLNO is written to the operation record with the same bsno.
                    DbCommand commandBody = dbTelnerenData.GetSqlStringCommand(" update op_seae set MBLNO=@MBLNO where BSNO=@BSNO ");
                    commandBody.Parameters.Clear();
                    dbTelnerenData.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                    dbTelnerenData.AddInParameter(commandBody, "@MBLNO", DbType.String, mblno);
                    dbTelnerenData.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();

                    ExeResult.Success = true;
                    ExeResult.Message = "保存成功" + ExeResult.Message;
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                }
            }


            ExeResult.Success = true;
            ExeResult.Message = "保存成功" + ExeResult.Message;
            return ExeResult;
        }

        /// <summary>
        /// Rejects a bill confirmation on SHIPPINGBOX. It logs a status row with the reason, using
        /// the same fixed flow ids as AuditBackWebOrder, then sets BSSTATUS to CI_BLC_Refuse, both
        /// in one batch and one transaction.
        /// </summary>
        public static DBResult AuditBackWebOrderBill(string bsno, string reason)
        {
            DBResult ExeResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                DbTransaction dbTransaction = dbConnection.BeginTransaction();

                try
                {
                    // The INSERT comes before the UPDATE in the batch. A failure in either one
                    // rolls both back.
                    DbCommand commandBody = db.GetSqlStringCommand(" Insert into BookingCargoSpaceStatus (BSNO,FLowType,FlowID,Remark,subdate,del_sign) values(@BSNO,'CI20150711000001','CI20150711000005',@PendingReason,getdate(),0)" +
                                                                   "Update BookingCargoSpace set BSSTATUS='CI_BLC_Refuse' where bsno=@BSNO2"
                                                                  );
                    commandBody.Parameters.Clear();
                    db.AddInParameter(commandBody, "@BSNO", DbType.String, bsno);
                    db.AddInParameter(commandBody, "@BSNO2", DbType.String, bsno);
                    db.AddInParameter(commandBody, "@PendingReason", DbType.String, reason);
                    db.ExecuteNonQuery(commandBody, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception error)
                {
                    dbTransaction.Rollback();
                    ExeResult.Success = false;
                    ExeResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return ExeResult;
                }
            }

            ExeResult.Success = true;
            ExeResult.Message = "保存成功" + ExeResult.Message;
            return ExeResult;
        }

        /// <summary>
        /// Emails the booking's input user or its receiver about a decision. It reads names,
        /// emails, companies and mobiles for Opseae.BSNO from SHIPPINGBOX, picks the direction from
        /// MailType, builds a subject and HTML body for the two refusal types, and sends
        /// synchronously. Errors from the read and SmtpException from the send are swallowed, so
        /// the caller gets no signal of failure.
        /// </summary>
        public static void SendMailLocalhost(string MailType, MsSeaeOrder Opseae,  string ORREASON)
        {
            System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();

           
            StringBuilder strSql = new StringBuilder();
            // The receiver is the AUDITOR when one is set. When AUDITOR is '', the receiver is the
            // CompanyMaster user of the forwarder company. A NULL AUDITOR takes the ELSE branch.
            strSql.Append(" select case AUDITOR WHEN '' then ");
            strSql.Append(" (select email from userinfo where userid in (select userid from login where companyID=FORWARDER) and departmentID='CompanyMaster') ");
            strSql.Append(" else (select email from userinfo where userid=AUDITOR) end ReceiverEmail ");
            strSql.Append(" ,case AUDITOR WHEN '' then  ");
            strSql.Append(" (select username from userinfo where userid in (select userid from login where companyID=FORWARDER) and departmentID='CompanyMaster') ");
            strSql.Append(" else (select username from userinfo where userid=AUDITOR) end Receivername ");
            strSql.Append(" ,u.username sendername,u.email senderEmail ");
            strSql.Append(" ,(select fullname from company where companyid=bcs.forwarder) receiverCompany ");
            strSql.Append(" ,(select fullname from company where companyid=bcs.companyid) sendercompany ");
            strSql.Append(" ,(select Mobile from userinfo where userid=bcs.inputby) senderMobile ");
            strSql.Append(" ,(select Mobile from userinfo where userid=bcs.Auditor) receiverMobile ");
            // bcs.* adds every booking column, and only the named aliases are read below.
            strSql.Append(" ,bcs.* ");
            strSql.Append(" from BookingCargoSpace bcs ");
            strSql.Append(" left join userinfo U on u.userid = bcs.inputby ");
            // BSNO is placed inside quotes after its quotes have been doubled.
            strSql.Append(" where bsno='" + SqlText(Opseae.BSNO) + "' ");
            
            DataSet DtHead = new DataSet();

            // All contact fields start as '' and stay '' when no row matches or the read throws.
            Database DbHead = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            string HSenderName = "";
            string HSenderEmail = "";
            string HSenderCompany = "";
            string HSenderMobile = "";
            string HReceiverName = "";
            string HReceiverEmail = "";
            string HReceiverCompany = "";
            string HReceiverMobile = "";

            StringBuilder mailstr = new StringBuilder();
            StringBuilder strSqlMsg = new StringBuilder();

            try
            {
                using (IDataReader dr = DbHead.ExecuteReader(CommandType.Text, strSql.ToString()))
                {
                    // When several rows match, the last row's values are the ones kept.
                    while (dr.Read())
                    {
                        HSenderName = Convert.ToString(dr["SenderName"]);
                        HSenderEmail = Convert.ToString(dr["SenderEmail"]);
                        HSenderCompany = Convert.ToString(dr["SenderCompany"]);
                        HSenderMobile = Convert.ToString(dr["SenderMobile"]);

                        HReceiverName = Convert.ToString(dr["ReceiverName"]);
                        HReceiverEmail = Convert.ToString(dr["ReceiverEmail"]);
                        HReceiverCompany = Convert.ToString(dr["ReceiverCompany"]);
                        HReceiverMobile = Convert.ToString(dr["ReceiverMobile"]);

                        
                        //邮件
                        mailstr.Clear();
                        mailstr.Append("");
                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }

            //发件人和收件人的电子邮箱地址
            if (MailType == "拒绝订舱" || MailType == "待定" || MailType == "拒绝提单确认")
            {
                // For refusal and pending mails the message goes from the receiver to the
                // booking's sender; all other types go from the sender to the receiver. An empty
                // address makes To.Add or MailAddress throw, and that exception reaches the
                // caller.
                msg.To.Add(HSenderEmail);
                msg.From = new System.Net.Mail.MailAddress(HReceiverEmail, HReceiverName, System.Text.Encoding.UTF8); //设置发送人的邮箱地址
            }
            else
            {
                msg.To.Add(HReceiverEmail);
                msg.From = new System.Net.Mail.MailAddress(HSenderEmail, HSenderName, System.Text.Encoding.UTF8); //设置发送人的邮箱地址
            }


            string Subject = "";
            StringBuilder strBody = new StringBuilder();

            // Subject and body are built only for booking refusal and bill confirmation refusal.
            // Any other type, the pending type included, is sent with an empty subject and body.
            if(MailType == "拒绝订舱")
            {
                Subject = " 拒绝订舱提醒:From " + HReceiverCompany;
                // Optional parts are added only when the value is not ''. A null value passes this
                // test and is added as nothing, because concatenating null adds no text.
                if (Opseae.ETD != "")
                    Subject = Subject + " 船期" + Opseae.ETD;
                if (Opseae.CNTRTOTAL != "")
                    Subject = Subject + " 箱型箱量" + Opseae.CNTRTOTAL;
                if (Opseae.DESTINATION != "")
                    Subject = Subject + " 目的地" + Opseae.DESTINATION;
                strBody.Append("<html> <Body>");
                // REHH turns the reason's line breaks into <br /> so that it shows correctly in
                // the HTML body.
                strBody.Append("<br />您好，您通过ShippingBox所订业务被拒绝，理由如下：<br />" + REHH(ORREASON));
                strBody.Append("<br />订舱代理公司：" + HReceiverCompany);
                strBody.Append("<br />操作人：" + HReceiverName + "&nbsp;&nbsp;&nbsp;电话:" + HReceiverMobile + "&nbsp;&nbsp;&nbsp;邮箱:" + HReceiverEmail);
                if (Opseae.CNTRTOTAL != "")
                    strBody.Append("<br />箱型箱量：" + Opseae.CNTRTOTAL);
                if (Opseae.ETD != "")
                    strBody.Append("<br />船期：" + Opseae.ETD);
                if (Opseae.DESTINATION != "")
                    strBody.Append("<br />目的地：" + Opseae.DESTINATION);
                if (Opseae.REMARK != "")
                    strBody.Append("<br />订舱说明：" +  Opseae.REMARK);
            }

            // This block is the same as the booking refusal block except for the subject and
            // opening text.
            if (MailType == "拒绝提单确认")
            {
                Subject = " 拒绝提单确认:From " + HReceiverCompany;
                if (Opseae.ETD != "")
                    Subject = Subject + " 船期" + Opseae.ETD;
                if (Opseae.CNTRTOTAL != "")
                    Subject = Subject + " 箱型箱量" + Opseae.CNTRTOTAL;
                if (Opseae.DESTINATION != "")
                    Subject = Subject + " 目的地" + Opseae.DESTINATION;
                strBody.Append("<html> <Body>");
                strBody.Append("<br />您好，您通过ShippingBox所提交提单确认被拒绝，理由如下：<br />" + REHH(ORREASON));
                strBody.Append("<br />订舱代理公司：" + HReceiverCompany);
                strBody.Append("<br />操作人：" + HReceiverName + "&nbsp;&nbsp;&nbsp;电话:" + HReceiverMobile + "&nbsp;&nbsp;&nbsp;邮箱:" + HReceiverEmail);
                if (Opseae.CNTRTOTAL != "")
                    strBody.Append("<br />箱型箱量：" + Opseae.CNTRTOTAL);
                if (Opseae.ETD != "")
                    strBody.Append("<br />船期：" + Opseae.ETD);
                if (Opseae.DESTINATION != "")
                    strBody.Append("<br />目的地：" + Opseae.DESTINATION);
                if (Opseae.REMARK != "")
                    strBody.Append("<br />订舱说明：" +  Opseae.REMARK);
            }

            //邮件标题 
            msg.Subject = Subject;
            // UTF-8 for both subject and body keeps the Chinese text intact.
            msg.SubjectEncoding = System.Text.Encoding.UTF8;//这里可以设置标题的编码方式 

            //邮件内容
            msg.Body = strBody.ToString();
            msg.BodyEncoding = System.Text.Encoding.UTF8;//这里可以设置邮件主题的编码方式，不必和标题的编码方式一致 
            // The body is HTML, so the contact fields and reasons are shown as markup.
            msg.IsBodyHtml = true;//邮件内容可以使用html格式，下次发送邮件，就可以带网页嵌入了

            // The message is sent with high priority.
            msg.Priority = System.Net.Mail.MailPriority.High;//设置邮件的优先级为高


            //邮件头部描述性内容 
            string stringheader = "";

            //邮件内容描述性内容 
            System.Net.Mail.AlternateView avHtml = System.Net.Mail.AlternateView.CreateAlternateViewFromString
                (stringheader, null, "text/html");

            //创建发送邮件对象 
            System.Net.Mail.SmtpClient sc = new System.Net.Mail.SmtpClient();

            sc.Credentials = new System.Net.NetworkCredential("noreply@mailer.example", "SMTP_PASSWORD");
            sc.Host = "smtpcom.263xmail.com";
            DsSendmail.SendEmail.Relay(sc);

            Object userState = msg;
            string s = "";
            try
            {
                // Send blocks until the server answers. Only SmtpException is caught, and its
                // message is kept in a local variable, so other exceptions reach the caller.
                sc.Send(msg);
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                s = ex.Message;
            }
        }

        /// <summary>
        /// Converts each newline to &lt;br /&gt; for HTML, and returns '' for null or empty input.
        /// A carriage return stays in the text: a\r\nb becomes a\r&lt;br /&gt;b.
        /// </summary>
        public static string REHH(string str)
        {
            string Remark = "";
            if (!string.IsNullOrEmpty(str))
            {
                // Only \n is matched, so text using \r alone is not split.
                Remark = str.Replace("\n", "<br />");
            }
            
            return Remark;
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a quoted SQL literal, and returns
        /// '' for null or empty input. Example: it's becomes it''s. Every place in this class that
        /// builds a quoted value uses it.
        /// </summary>
        private static string SqlText(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            // Only the single quote is changed; every other character passes through unchanged.
            return value.Replace("'", "''");
        }


        /// <summary>
        /// Turns the user's VISIBLERANGE for one module into a SQL filter on OP and SALE. tb audit
        /// selects the module modSeaeOrderAudit, and any other value selects modSeaeOrderList.
        /// Range 4 or no row gives 1=2, range 3 gives the user's own name, range 2 gives the users
        /// of the same company and department, and range 1 gives every user of the company.
        /// </summary>
        public static string GetRangDAStr(string tb,string userid, string username, string companyid)
        {
            string condition = "";
            StringBuilder strSqlStr = new StringBuilder();
            strSqlStr.Append("SELECT ");
            strSqlStr.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlStr.Append("  from VW_User_Authority ");
            // Only the exact string audit picks the audit module.
            if (tb == "audit")
            {
                strSqlStr.Append("  where [NAME]='modSeaeOrderAudit' and USERID='" + SqlText(userid) + "' and ISDELETE=0");
            }
            else
            {
                strSqlStr.Append("  where [NAME]='modSeaeOrderList' and USERID='" + SqlText(userid) + "' and ISDELETE=0");
            }

            // The defaults are 4, so a user with no permission row for the module sees nothing.
            string visiblerange = "4";
            string operaterange = "4";

            Database dbStr = DatabaseFactory.CreateDatabase();

            // The reader is not in a using block; the finally below disposes it even when Read
            // throws.
            IDataReader readerstr = dbStr.ExecuteReader(CommandType.Text, strSqlStr.ToString());

            try
            {
              
                while (readerstr.Read())
                {
                    visiblerange = Convert.ToString(readerstr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(readerstr["OPERATERANGE"]);

                    // Only the first permission row is used.
                    break;
                }

                readerstr.Close();
            }
            finally
            {
                if (readerstr != null)
                    readerstr.Dispose();
            }

            // The string 1=2 is always false, so the caller's query returns no rows while its SQL
            // stays valid.
            if (visiblerange == "4")
            {
                //无权限获取数据
                condition = "1=2";
            }
            else
            {
                if (visiblerange == "3")
                {
                    // username is compared against OP and SALE. Example: u01 gives  (OP='u01' OR
                    // SALE='u01').
                    condition = " (OP='" + SqlText(username) + "' OR SALE='" + SqlText(username) + "')";
                }
                else if (visiblerange == "2")
                {
                    //查看部门
                    RangeDA rangeDA = new RangeDA();
                    // rangeDA.GetDEPTNAME supplies the DEPTNAME used to narrow the users below.
                    string deptname = rangeDA.GetDEPTNAME(userid);

                    strSqlStr.Remove(0, strSqlStr.Length);
                    // This selects the SHOWNAME of users who belong to companyid and whose
                    // user_baseinfo DEPTNAME matches, with both values escaped.
                    strSqlStr.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(deptname) + "')");
                    Database dbStrUser = DatabaseFactory.CreateDatabase();
                    readerstr = dbStrUser.ExecuteReader(CommandType.Text, strSqlStr.ToString());
                    try
                    {
                        condition = "";
                        while (readerstr.Read())
                        {
                            if (condition == "")
                            {
                                // The first name opens one parenthesized OR chain, and later names
                                // extend it. Example: names a and b give  (OP='a' OR SALE='a' or
                                // OP='b' OR SALE='b' ).
                                condition = " (OP='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "' OR SALE='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "'";
                                
                            }
                            else
                            {
                                condition = condition + " or OP='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "' OR SALE='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "' ";

                            }

                        }
                        // The closing parenthesis ends the chain, so the whole filter stays a
                        // single term when the caller joins it with AND.
                        condition += ")";

                        readerstr.Close();
                    }
                    finally
                    {
                        if (readerstr != null)
                            readerstr.Dispose();
                    }
                }
                else if (visiblerange == "1")
                {
                    //可查看全部
                    RangeDA rangeDA = new RangeDA();
                    strSqlStr.Remove(0, strSqlStr.Length);
                    // This selects every user of the company, with no department limit, and builds
                    // the same OR chain as range 2.
                    strSqlStr.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') ");
                    Database dbStrUser = DatabaseFactory.CreateDatabase();
                    readerstr = dbStrUser.ExecuteReader(CommandType.Text, strSqlStr.ToString());
                    try
                    {
                        condition = "";
                        while (readerstr.Read())
                        {
                            if (condition == "")
                            {
                                condition = " (OP='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "' OR SALE='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "'";

                            }
                            else
                            {
                                // Later names are added with or in the same way as range 2, inside
                                // the one parenthesis.
                                condition = condition + " or OP='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "' OR SALE='" + SqlText(Convert.ToString(readerstr["SHOWNAME"])) + "'";

                            }

                        }
                        condition += ")";

                        readerstr.Close();
                    }
                    finally
                    {
                        if (readerstr != null)
                            readerstr.Dispose();
                    }
                }
            }

            // Any range value other than 1 to 4 leaves the condition '', so callers add no filter
            // at all.
            return condition;
        }

    }
}
