/*
 * Reads and writes sea sub-order data on the default Enterprise Library database. Methods build
 * SQL text, run it, and copy each reader row into model objects. Every header query goes through
 * SetData, and each child list (containers, fees, arrival fees, yards, container status) has its
 * own query and mapper pair. Save methods run in one transaction per call and treat a BSNO or
 * ORDNO of "*" as a row to insert, not update. Container changes are followed by getCNTRTOTAL,
 * which rewrites the header's CNTRTOTAL summary. The class keeps no state, and the rest is
 * lookups, validation, text wrapping and EDI manifest file writers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSubSeaOrder;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Collections;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;
using System.IO;
using System.Text.RegularExpressions;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.FtpSet;
namespace CalbeRo.MvcShipping.DAL.MsOpSubSeaOrderDAL
{
    /// <summary>
    /// Static-only class with no fields, so every call creates its own Database and connection. A
    /// caller's WHERE fragment is appended after "where" exactly as given. Values that this class
    /// inserts into SQL itself go through SqlStr or SqlInt first.
    /// </summary>
    public class MsOpSubSeaOrderDAL
    {
        /// <summary>
        /// 转义SQL字符串
        /// </summary>
        private static string SqlStr(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil. A null value becomes an empty string, so a null id compares
            // against '' and matches only empty columns.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 数值型条件值
        /// </summary>
        private static string SqlInt(string value)
        {
            // Trims, parses as int and prints it back, so " 07 " yields "7". Non-numeric text
            // throws FormatException and null throws NullReferenceException, so the list query
            // fails before any SQL is sent.
            return int.Parse(value.Trim()).ToString();
        }

        /// <summary>
        /// 获取datalist
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpSubSeaOrder.MsOpSubSeaOrder> GetDataList(string strCondition, string billtype, int ortype, string userid, string usercode, string companyid, string sort = null)
        {
            // The company filter is always added: rows where companyid is either the owner
            // (Companyid) or the agent (Agentid), plus the numeric BILLTYPE. A caller condition,
            // when present, is ANDed in front of it.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = strCondition + " and (Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and BILLTYPE=" + SqlInt(billtype);
            }
            else
            {
                strCondition = " (Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and BILLTYPE=" + SqlInt(billtype);
            }



            StringBuilder strSql = new StringBuilder();
            // This column list must contain every column that SetData reads. A new model field has
            // to be added here, in GetDataListStr, GetData, GetArrivalDataList and
            // GetAuditDataList, or SetData throws when it asks the reader for the missing column.
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORTYPE,ORREASON,BSDATE,MBLNO,HBLNO,CUSTOMERNAME");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,ETA,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,CARGOID,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",REMARK,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,BILLTYPE,COMPANYID,AGENTID,SPCHARGE");
            // ortype 1 gives English status labels and any other value gives the Chinese ones. An
            // ORSTATUS outside '0', '1' and '2', NULL included, falls to the ELSE label.
            if (ortype == 1)
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN 'RECEIVE' WHEN '1' THEN 'POSTED' WHEN '2' THEN 'REJECTED' else 'ENTRY' end) as ORSTATUSREF  ");
            }
            else
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '确认' WHEN '1' THEN '提交' WHEN '2' THEN '驳回' else '录入' end) as ORSTATUSREF  ");
            }
            // Correlated subqueries look up the owner and agent company names by GID. When no
            // company matches, the column is NULL, and SetData turns that into an empty string
            // through Convert.ToString.
            strSql.Append(",(SELECT [NAME] from company where GID=B.COMPANYID) as COMPANY  ");
            strSql.Append(",(SELECT [NAME] from company where GID=B.AGENTID) as AGENT  ");
            strSql.Append(" from op_sub_seaorder B");
            // Because the company filter was just added, strCondition is non-empty on every path
            // here, so the WHERE clause is always present.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Only a non-empty result from DatasetSort.Getsortstring becomes the ORDER BY.
            // Otherwise rows come newest business date first.
            String strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }
            return SetData(strSql);
        }
        //导出数据
        public static string GetDataListStr(string strCondition, string billtype, int ortype, string userid, string usercode, string companyid, string sort = null)
        {
            // Builds exactly the same SELECT, filters and ordering as GetDataList but returns the
            // SQL text instead of running it, for the export path. Any column or filter change has
            // to be made in both methods to keep exports matching the screen list.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = strCondition + " and (Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and BILLTYPE=" + SqlInt(billtype);
            }
            else
            {
                strCondition = " (Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and BILLTYPE=" + SqlInt(billtype);
            }



            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORTYPE,ORREASON,BSDATE,MBLNO,HBLNO,CUSTOMERNAME");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,ETA,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,CARGOID,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",REMARK,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,BILLTYPE,COMPANYID,AGENTID,SPCHARGE");
            if (ortype == 1)
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN 'RECEIVE' WHEN '1' THEN 'POSTED' WHEN '2' THEN 'REJECTED' else 'ENTRY' end) as ORSTATUSREF  ");
            }
            else
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '确认' WHEN '1' THEN '提交' WHEN '2' THEN '驳回' else '录入' end) as ORSTATUSREF  ");
            }
            strSql.Append(",(SELECT [NAME] from company where GID=B.COMPANYID) as COMPANY  ");
            strSql.Append(",(SELECT [NAME] from company where GID=B.AGENTID) as AGENT  ");
            strSql.Append(" from op_sub_seaorder B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            String strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }
            return strSql.ToString();
        }
        /// <summary>
        /// Unlike the list queries, this adds no company or BILLTYPE filter, so condition alone
        /// decides which rows qualify. An empty condition selects the whole table. There is no
        /// ORDER BY, so when several rows match, the one returned is whichever the database yields
        /// first.
        /// </summary>
        public static MsOpSubSeaOrder GetData(string condition, int ortype)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORTYPE,ORREASON,BSDATE,MBLNO,HBLNO,CUSTOMERNAME");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,ETA,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,CARGOID,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",REMARK,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,BILLTYPE,COMPANYID,AGENTID,SPCHARGE");
            if (ortype == 1)
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN 'RECEIVE' WHEN '1' THEN 'POSTED' WHEN '2' THEN 'REJECTED' else 'ENTRY' end) as ORSTATUSREF  ");
            }
            else
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '确认' WHEN '1' THEN '提交' WHEN '2' THEN '驳回' else '录入' end) as ORSTATUSREF  ");
            }
            strSql.Append(",(SELECT [NAME] from company where GID=B.COMPANYID ) as COMPANY  ");
            strSql.Append(",(SELECT [NAME] from company where GID=B.AGENTID ) as AGENT  ");
            strSql.Append(" from op_sub_seaorder B");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }

            List<MsOpSubSeaOrder> aa = SetData(strSql);
            // Never returns null. When nothing matches, the result is a freshly constructed
            // MsOpSubSeaOrder, so callers detect a miss by checking a key field such as BSNO.
            if (aa.Count > 0)
                return aa[0];
            else return new MsOpSubSeaOrder();
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaOrder> SetData(StringBuilder strSql)
        {
            // Maps every row of a header query. The query must select ORSTATUSREF, COMPANY and
            // AGENT as aliases, because the reader indexer throws for a column name that is not in
            // the result.
            List<MsOpSubSeaOrder> EntityList = new List<MsOpSubSeaOrder>();
            // CreateDatabase with no name uses the configured default database. The using block
            // disposes the reader even when a conversion below throws part-way through the rows.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaOrder aa = new MsOpSubSeaOrder();
                    aa.ORDNO = Convert.ToString(reader["ORDNO"]);
                    aa.BSNO = Convert.ToString(reader["BSNO"]);

                    aa.ORSTATUS = Convert.ToString(reader["ORSTATUS"]);
                    aa.ORSTATUSREF = Convert.ToString(reader["ORSTATUSREF"]);

                    aa.ORREASON = Convert.ToString(reader["ORREASON"]);
                    // BSDATE, PKGS, KGS, CBM, BILLTYPE and ORTYPE are converted without a DBNull
                    // test. A NULL in any of them throws InvalidCastException, and the whole list
                    // call fails rather than skipping the row.
                    aa.BSDATE = Convert.ToDateTime(reader["BSDATE"]);
                    aa.MBLNO = Convert.ToString(reader["MBLNO"]);
                    aa.HBLNO = Convert.ToString(reader["HBLNO"]);
                    aa.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    aa.SHIPPER = Convert.ToString(reader["SHIPPER"]);
                    aa.CONSIGNEE = Convert.ToString(reader["CONSIGNEE"]);
                    aa.NOTIFYPARTY = Convert.ToString(reader["NOTIFYPARTY"]);
                    aa.VESSEL = Convert.ToString(reader["VESSEL"]);
                    aa.VOYNO = Convert.ToString(reader["VOYNO"]);
                    // ETD, ETA and ISSUEDATE are kept on the model as yyyy-MM-dd text. A NULL date
                    // leaves the property at the model's default instead of throwing.
                    if (reader["ETD"] != DBNull.Value)
                        aa.ETD = Convert.ToDateTime(reader["ETD"]).ToString("yyyy-MM-dd");
                    if (reader["ETA"] != DBNull.Value)
                        aa.ETA = Convert.ToDateTime(reader["ETA"]).ToString("yyyy-MM-dd");
                    aa.PORTLOADID = Convert.ToString(reader["PORTLOADID"]);
                    aa.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    aa.PORTDISCHARGEID = Convert.ToString(reader["PORTDISCHARGEID"]);
                    aa.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    aa.PlACERECEIPT = Convert.ToString(reader["PlACERECEIPT"]);
                    aa.PLACEDELIVERYID = Convert.ToString(reader["PLACEDELIVERYID"]);
                    aa.PLACEDELIVERY = Convert.ToString(reader["PLACEDELIVERY"]);
                    aa.DESTINATIONID = Convert.ToString(reader["DESTINATIONID"]);
                    aa.DESTINATION = Convert.ToString(reader["DESTINATION"]);
                    aa.NOBILL = Convert.ToString(reader["NOBILL"]);
                    aa.ISSUETYPE = Convert.ToString(reader["ISSUETYPE"]);
                    if (reader["ISSUEDATE"] != DBNull.Value)
                        aa.ISSUEDATE = Convert.ToDateTime(reader["ISSUEDATE"]).ToString("yyyy-MM-dd");
                    aa.ISSUEPLACE = Convert.ToString(reader["ISSUEPLACE"]);
                    aa.BLFRT = Convert.ToString(reader["BLFRT"]);
                    aa.PREPARDAT = Convert.ToString(reader["PREPARDAT"]);
                    aa.PAYABLEAT = Convert.ToString(reader["PAYABLEAT"]);
                    aa.SERVICE = Convert.ToString(reader["SERVICE"]);
                    aa.MARKS = Convert.ToString(reader["MARKS"]);
                    aa.NOPKGS = Convert.ToString(reader["NOPKGS"]);
                    aa.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    aa.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    aa.GROSSWEIGHT = Convert.ToString(reader["GROSSWEIGHT"]);
                    aa.MEASUREMENT = Convert.ToString(reader["MEASUREMENT"]);
                    aa.PKGS = Convert.ToInt32(reader["PKGS"]);
                    aa.KINDPKGS = Convert.ToString(reader["KINDPKGS"]);
                    aa.KGS = Convert.ToDecimal(reader["KGS"]);
                    aa.CBM = Convert.ToDecimal(reader["CBM"]);
                    aa.TOTALNO = Convert.ToString(reader["TOTALNO"]);
                    aa.CNTRTOTAL = Convert.ToString(reader["CNTRTOTAL"]);
                    aa.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    aa.CARGOID = Convert.ToString(reader["CARGOID"]);
                    aa.DCLASS = Convert.ToString(reader["DCLASS"]);
                    aa.DUNNO = Convert.ToString(reader["DUNNO"]);
                    aa.DPAGE = Convert.ToString(reader["DPAGE"]);
                    aa.DLABEL = Convert.ToString(reader["DLABEL"]);
                    aa.LINKMAN = Convert.ToString(reader["LINKMAN"]);
                    aa.REEFERF = Convert.ToString(reader["REEFERF"]);
                    aa.TEMPID = Convert.ToString(reader["TEMPID"]);
                    aa.TEMPSET = Convert.ToString(reader["TEMPSET"]);
                    aa.TEMPMAX = Convert.ToString(reader["TEMPMAX"]);
                    aa.TEMPMIN = Convert.ToString(reader["TEMPMIN"]);
                    aa.REMARK = Convert.ToString(reader["REMARK"]);
                    aa.BILLTYPE = Convert.ToInt16(reader["BILLTYPE"]);
                    aa.ORTYPE = Convert.ToInt16(reader["ORTYPE"]);
                    aa.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    aa.AGENTID = Convert.ToString(reader["AGENTID"]);
                    aa.AGENT = Convert.ToString(reader["AGENT"]);
                    aa.AUDITOPERATOR = Convert.ToString(reader["AUDITOPERATOR"]);
                    aa.AUDITDATE = Convert.ToString(reader["AUDITDATE"]);
                    aa.COMPANY = Convert.ToString(reader["COMPANY"]);
                    if (reader["SPCHARGE"] != DBNull.Value)
                        aa.SPCHARGE = Convert.ToBoolean(reader["SPCHARGE"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }

            return EntityList;
        }

        /// <summary>
        /// 获取body list
        /// </summary>
        public static List<MsOpSubSeaOrderCtn> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Reads container rows from op_seaorder_ctn. strCondition must not be null because
            // Trim is called on it. An empty or blank condition lists every container in the
            // table.
            strSql.Append("SELECT [CTN_ID],[BSNO],[CTNCODE],[CTNALL],[CNTRNO],[SEALNO],[PKGS],[KGS],[CBM],[REMARK],[CTNSOURCE],[STATUS] from op_seaorder_ctn");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Sorts numerically on CTNCODE, so code "10" follows "9" instead of "1". A NULL code
            // sorts as 0, and a non-numeric code makes the CAST fail, so the whole query errors.
            strSql.Append(" order by BSNO,cast (ISNULL(CTNCODE,0) as int),CTNALL");
            return SetBodyData(strSql);
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaOrderCtn> SetBodyData(StringBuilder strSql)
        {
            List<MsOpSubSeaOrderCtn> EntityList = new List<MsOpSubSeaOrderCtn>();
            Database database = DatabaseFactory.CreateDatabase();
           
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaOrderCtn aa = new MsOpSubSeaOrderCtn();
                    aa.CTN_ID = Convert.ToString(reader["CTN_ID"]);
                    aa.BSNO = Convert.ToString(reader["BSNO"]);
                    aa.CTNCODE = Convert.ToString(reader["CTNCODE"]);
                    aa.CTNALL = Convert.ToString(reader["CTNALL"]);
                    aa.CNTRNO = Convert.ToString(reader["CNTRNO"]);
                    aa.SEALNO = Convert.ToString(reader["SEALNO"]);
                    // Here PKGS, KGS and CBM may be NULL and keep the model defaults, unlike the
                    // header mapper, which throws on those columns.
                    if (reader["PKGS"] != DBNull.Value)
                        aa.PKGS = Convert.ToInt32(reader["PKGS"]);
                    if (reader["KGS"] != DBNull.Value)
                        aa.KGS = Convert.ToDecimal(reader["KGS"]);
                    if (reader["CBM"] != DBNull.Value)
                        aa.CBM = Convert.ToDecimal(reader["CBM"]);
                    aa.REMARK = Convert.ToString(reader["REMARK"]);
                    aa.CTNSOURCE = Convert.ToString(reader["CTNSOURCE"]);
                    aa.STATUS = Convert.ToString(reader["STATUS"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }

            return EntityList;
        }

        /// <summary>
        /// save data
        /// </summary>
        public static DBResult SaveDetail(MsOpSubSeaOrder headData, List<MsOpSubSeaOrderCtn> bodyList, String userid)
        {
            // Each container row whose BSNO is "*" is new and is inserted under headData.BSNO with
            // a fresh newid(). Any other row is updated in place, matched on both its own BSNO and
            // CTN_ID. All writes share one transaction, so a single failing row undoes the whole
            // batch.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        foreach (MsOpSubSeaOrderCtn b in bodyList)
                        {
                            // CTNALL must start with two digits, as in "40HC". A shorter, null or
                            // non-numeric value throws here, inside the try, and rolls back every
                            // row already written in this call.
                            int size_type = int.Parse(b.CTNALL.ToString().Trim().Substring(0, 2));
                            string type = b.CTNALL.ToString().Trim().Substring(2);
                            int teu = int.Parse(b.CTNALL.ToString().Trim().Substring(0, 1));

                            if (b.BSNO == "*")
                            {
                                DbCommand cmdctn = dbs.GetSqlStringCommand("insert into op_seaorder_ctn (CTN_ID,BSNO,CTNCODE,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,CTNSOURCE,STATUS) values (newid(),'" + SqlStr(headData.BSNO) + "','" + SqlStr(b.CTNCODE) + "','" + SqlStr(b.CTNALL) + "','" + SqlStr(b.CNTRNO) + "','" + SqlStr(b.SEALNO) + "','" + b.PKGS + "'," + b.KGS + "," + b.CBM + ",'" + SqlStr(b.REMARK) + "','" + SqlStr(b.CTNSOURCE) + "','" + SqlStr(b.STATUS) + "')");
                                dbs.ExecuteNonQuery(cmdctn, trans);
                            }
                            else
                            {
                                DbCommand cmdctn = dbs.GetSqlStringCommand("update op_seaorder_ctn set CTNCODE='" + SqlStr(b.CTNCODE) + "',CTNALL='" + SqlStr(b.CTNALL) + "',CNTRNO='" + SqlStr(b.CNTRNO) + "',SEALNO='" + SqlStr(b.SEALNO) + "',PKGS='" + b.PKGS + "',KGS=" + b.KGS + ",CBM=" + b.CBM + ",REMARK='" + SqlStr(b.REMARK) + "',CTNSOURCE='" + SqlStr(b.CTNSOURCE) + "',STATUS='" + SqlStr(b.STATUS) + "' where BSNO='" + SqlStr(b.BSNO) + "' AND CTN_ID='" + SqlStr(b.CTN_ID) + "'");
                                dbs.ExecuteNonQuery(cmdctn, trans);
                            }
                        }
                    }
                    // Commits only once all rows have been written. The catch returns a fixed
                    // message and does not pass on the exception text.
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Runs after the transaction has committed and on its own connection, so the summary
            // is rebuilt from the saved rows. If it throws, the container rows stay saved and the
            // exception reaches the caller.
            getCNTRTOTAL(headData.BSNO, "op_sub_seaorder");
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// Rebuilds the CNTRTOTAL text of op_sub_seaorder from the container rows of strBSNO.
        /// bstype is never read, so every caller updates op_sub_seaorder. strBSNO must not be null
        /// because it is trimmed. When no containers remain, the summary is set to an empty string.
        /// </summary>
        public static void getCNTRTOTAL(string strBSNO, string bstype)
        {
            string strRetDisp = "";
            string strRetDisp2 = "";
            T_ALL_DA da = new T_ALL_DA();
            DataSet ds = da.GetAllSQL("select * from code_ctn_disp");
            //查询集装箱号明细
            DataSet ds2 = da.GetAllSQL("select * from op_seaorder_ctn where BSNO='" + SqlStr(strBSNO.Trim()) + "'");
            // The first query only decides whether any containers exist. A null DataSet or zero
            // rows skips the grouping and leaves the text empty.
            if (ds2 != null)
            {
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    // Counts the containers of each CTNALL type, ordered by type, so the summary
                    // lists types alphabetically.
                    strRetDisp2 = "select CTNALL,count(*) as hj from op_seaorder_ctn where BSNO='" + SqlStr(strBSNO.Trim()) + "' group by CTNALL order by CTNALL";
                    ds2 = da.GetAllSQL(strRetDisp2);
                    foreach (DataTable dt2 in ds2.Tables)
                    {
                        foreach (DataRow dr2 in dt2.Rows)
                        {
                            strRetDisp += dr2["CTNALL"].ToString().Trim() + "*" + dr2["hj"].ToString().Trim() + " / ";
                        }
                    }
                    // Two 20GP and one 40HC build "20GP*2 / 40HC*1 / ". Trimming and then cutting
                    // the last character leaves "20GP*2 / 40HC*1 ", which keeps one trailing
                    // space.
                    strRetDisp = strRetDisp.Trim().Substring(0, strRetDisp.Trim().Length - 1);
                }
            }
            // Writes through T_ALL_DA outside any transaction, with both values quoted through
            // SqlStr.
            strRetDisp2 = "update op_sub_seaorder set CNTRTOTAL='" + SqlStr(strRetDisp) + "' where BSNO='" + SqlStr(strBSNO.Trim()) + "'";
            bool b = da.GetExecuteSqlCommand(strRetDisp2);
        }
        /// <summary>
        /// 费用明细
        /// </summary>

        public static List<MsOpSubSeaOrderFee> GetFeeList(string strCondition, int agentfee)
        {
            // The agentfee filter is always present, so one call returns either the agent-side or
            // the company-side fees, never both. AddOrderDetail calls this once with 1 and once
            // with 0. strCondition must be non-null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [FEEID],[BSNO],[FEENAME],[UNITPRICE],[QUANTITY],[AMOUNT],[CURRENCY],[EXCHANGERATE],[REMARK],[FEEFRT] ,[SORT],UNIT,AGENTFEE from op_sub_seaorder_fee");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where AGENTFEE=" + agentfee.ToString() + " AND " + strCondition);
            }
            else
            {
                strSql.Append(" where AGENTFEE=" + agentfee.ToString());
            }
            strSql.Append(" order by BSNO,SORT");
            return SetFeeData(strSql);
        }


        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaOrderFee> SetFeeData(StringBuilder strSql)
        {
            // Nullable numeric fee columns keep the model defaults when NULL, and text columns
            // become empty strings. REMARK, FEEFRT and UNIT are copied as text.
            List<MsOpSubSeaOrderFee> EntityList = new List<MsOpSubSeaOrderFee>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaOrderFee aa = new MsOpSubSeaOrderFee();
                    aa.FEEID = Convert.ToString(reader["FEEID"]);
                    aa.BSNO = Convert.ToString(reader["BSNO"]);
                    aa.FeeName = Convert.ToString(reader["FEENAME"]);
                    if (reader["UNITPRICE"] != DBNull.Value)
                        aa.UnitPrice = Convert.ToDecimal(reader["UNITPRICE"]);
                    aa.Unit = Convert.ToString(reader["UNIT"]);
                    if (reader["QUANTITY"] != DBNull.Value)
                        aa.Quantity = Convert.ToDecimal(reader["QUANTITY"]);
                    if (reader["AMOUNT"] != DBNull.Value)
                        aa.Amount = Convert.ToDecimal(reader["AMOUNT"]);
                    aa.Currency = Convert.ToString(reader["CURRENCY"]);
                    aa.FeeFrt = Convert.ToString(reader["FEEFRT"]);
                    if (reader["EXCHANGERATE"] != DBNull.Value)
                        aa.ExChangerate = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    aa.REMARK = Convert.ToString(reader["REMARK"]);
                    if (reader["AGENTFEE"] != DBNull.Value)
                        aa.AGENTFEE = Convert.ToInt16(reader["AGENTFEE"]);
                    if (reader["SORT"] != DBNull.Value)
                        aa.SORT = Convert.ToInt16(reader["SORT"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }


            return EntityList;
        }


        /// <summary>
        /// 缺省费用
        /// </summary>
        public static List<MsOpSubSeaOrderFee> GetDefFeeList(string Companyid, int agentfee)
        {
            // Reads the company's default fee template filtered by agentfee. QUANTITY is a
            // constant 1 selected in SQL, and SetDefFeeData relies on it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT FEENAME,CURRENCY,EXCHANGERATE,[UNITPRICE],1 AS QUANTITY,SORT,AGENTFEE,UNIT");
            strSql.Append(" FROM company_orderfee WHERE COMPANYID='" + SqlStr(Companyid) + "' and AGENTFEE=" + agentfee.ToString());
            strSql.Append(" order by SORT");
            return SetDefFeeData(strSql);
        }


        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaOrderFee> SetDefFeeData(StringBuilder strSql)
        {
            List<MsOpSubSeaOrderFee> EntityList = new List<MsOpSubSeaOrderFee>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaOrderFee aa = new MsOpSubSeaOrderFee();
                    // Each template row becomes an unsaved fee with a new FEEID and BSNO "*".
                    // SaveFee treats "*" as insert, so saving these adds them to the order under
                    // the order's real BSNO.
                    aa.FEEID = Guid.NewGuid().ToString();
                    aa.BSNO = "*";
                    aa.FeeName = Convert.ToString(reader["FEENAME"]);
                    aa.Unit = Convert.ToString(reader["UNIT"]);
                    if (reader["UNITPRICE"] != DBNull.Value)
                        aa.UnitPrice = Convert.ToDecimal(reader["UNITPRICE"]);
                    // Because quantity is fixed at 1, Amount is seeded with the unit price, e.g.
                    // UNITPRICE 50 gives Amount 50. A NULL price leaves both at the model default.
                    aa.Quantity = 1;
                    if (reader["UNITPRICE"] != DBNull.Value)
                        aa.Amount = Convert.ToDecimal(reader["UNITPRICE"]);
                    aa.Currency = Convert.ToString(reader["CURRENCY"]);
                    if (reader["EXCHANGERATE"] != DBNull.Value)
                        aa.ExChangerate = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    if (reader["SORT"] != DBNull.Value)
                        aa.SORT = Convert.ToInt16(reader["SORT"]);
                    if (reader["AGENTFEE"] != DBNull.Value)
                        aa.AGENTFEE = Convert.ToInt16(reader["AGENTFEE"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }
            return EntityList;
        }

        /// <summary>
        /// 公司费用标准
        /// </summary>

        public static List<MsCompanyOrderFee> GetCompanyFeeList(string strCondition, string companyid)
        {
            // COMPANYID is always filtered, and strCondition (must be non-null) is ANDed after it.
            // Rows come in SORT order, matching how the template is shown and saved.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,COMPANYID,FEENAME,CURRENCY,EXCHANGERATE,SORT,AGENTFEE,UNIT,UNITPRICE from company_orderfee");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where COMPANYID='" + SqlStr(companyid) + "' AND " + strCondition);
            }
            else
            {
                strSql.Append(" where COMPANYID='" + SqlStr(companyid) + "'");
            }
            strSql.Append(" order by SORT");
            return SetCompanyFeeData(strSql);
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsCompanyOrderFee> SetCompanyFeeData(StringBuilder strSql)
        {
            List<MsCompanyOrderFee> EntityList = new List<MsCompanyOrderFee>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // SORT is mapped twice with the same value, so its final value is the same
                    // either way.
                    MsCompanyOrderFee aa = new MsCompanyOrderFee();
                    aa.GID = Convert.ToString(reader["GID"]);
                    aa.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    aa.FEENAME = Convert.ToString(reader["FEENAME"]);
                    aa.UNIT = Convert.ToString(reader["UNIT"]);
                    aa.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    if (reader["UNITPRICE"] != DBNull.Value)
                        aa.UNITPRICE = Convert.ToDecimal(reader["UNITPRICE"]);
                    if (reader["EXCHANGERATE"] != DBNull.Value)
                        aa.EXCHANGERATE = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    if (reader["SORT"] != DBNull.Value)
                        aa.SORT = Convert.ToInt16(reader["SORT"]);
                    if (reader["AGENTFEE"] != DBNull.Value)
                        aa.AGENTFEE = Convert.ToInt16(reader["AGENTFEE"]);
                    if (reader["SORT"] != DBNull.Value)
                        aa.SORT = Convert.ToInt16(reader["SORT"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }


            return EntityList;
        }
        /// <summary>
        /// save fee data
        /// </summary>
        public static DBResult SaveFee(MsOpSubSeaOrder headData, List<MsOpSubSeaOrderFee> bodyList, String userid, String agentfee)
        {
            // Rows with BSNO "*" are inserted under headData.BSNO, and others are updated by BSNO
            // and FEEID, all in one transaction. agentfee is parsed with int.Parse for each row
            // and written to every row. A non-numeric agentfee therefore fails the first row and
            // rolls back the batch, while an empty list never parses it.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        foreach (MsOpSubSeaOrderFee b in bodyList)
                        {
                            if (b.BSNO == "*")
                            {
                                // The insert lets the database create FEEID with newid(), so the
                                // client-side FEEID from SetDefFeeData is not stored.
                                DbCommand cmdctn = dbs.GetSqlStringCommand("insert into op_sub_seaorder_fee (FEEID,BSNO,FEENAME,UNITPRICE,QUANTITY,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,SORT,Agentfee) values (newid(),'" + SqlStr(headData.BSNO) + "','" + SqlStr(b.FeeName) + "'," + b.UnitPrice + "," + b.Quantity + "," + b.Amount + ",'" + SqlStr(b.Currency) + "'," + b.ExChangerate + ",'" + SqlStr(b.FeeFrt) + "','" + SqlStr(b.REMARK) + "'," + b.SORT + "," + int.Parse(agentfee) + ")");
                                dbs.ExecuteNonQuery(cmdctn, trans);
                            }
                            else
                            {
                                DbCommand cmdctn = dbs.GetSqlStringCommand("update op_sub_seaorder_fee set FEENAME='" + SqlStr(b.FeeName) + "',QUANTITY=" + b.Quantity + ",UNITPRICE=" + b.UnitPrice + ",AMOUNT=" + b.Amount + ",CURRENCY='" + SqlStr(b.Currency) + "',EXCHANGERATE=" + b.ExChangerate + ",SORT=" + b.SORT + ",REMARK='" + SqlStr(b.REMARK) + "',FEEFRT='" + SqlStr(b.FeeFrt) + "',agentfee=" + int.Parse(agentfee) + " where BSNO='" + SqlStr(b.BSNO) + "' AND FEEID='" + SqlStr(b.FEEID) + "'");
                                dbs.ExecuteNonQuery(cmdctn, trans);
                            }
                        }
                    }
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// save COMPANYID orderfee data
        /// </summary>
        public static DBResult SaveCompanyOrderFee(List<MsCompanyOrderFee> bodyList, String companyid)
        {
            // Replaces the company's whole fee template. All rows for companyid are deleted, then
            // the list is inserted again with new GIDs, in one transaction. A null or empty list
            // therefore leaves the company with no default fees, and any failure restores the
            // previous set.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmdctn0 = dbs.GetSqlStringCommand("delete from company_orderfee where COMPANYID='" + SqlStr(companyid) + "'");
                    dbs.ExecuteNonQuery(cmdctn0, trans);

                    // One parameterised command serves every row. Parameters.Clear on each pass
                    // stops the previous row's parameters from piling up on the reused command.
                    DbCommand cmdctn = dbs.GetSqlStringCommand(@"insert into company_orderfee (GID,COMPANYID,FEENAME,UNIT,CURRENCY,UNITPRICE,SORT,EXCHANGERATE,AGENTFEE) 
                                   values (@GID,@COMPANYID,@FEENAME,@UNIT,@CURRENCY,@UNITPRICE,@SORT,@EXCHANGERATE,@AGENTFEE) ");
                    if (bodyList != null)
                    {
                        foreach (MsCompanyOrderFee b in bodyList)
                        {
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@GID", DbType.String, Guid.NewGuid().ToString());
                            dbs.AddInParameter(cmdctn, "@COMPANYID", DbType.String, companyid);
                            dbs.AddInParameter(cmdctn, "@FEENAME", DbType.String, b.FEENAME);
                            dbs.AddInParameter(cmdctn, "@UNIT", DbType.String, b.UNIT);
                            dbs.AddInParameter(cmdctn, "@CURRENCY", DbType.String, b.CURRENCY);
                            dbs.AddInParameter(cmdctn, "@UNITPRICE", DbType.Decimal, b.UNITPRICE);
                            dbs.AddInParameter(cmdctn, "@SORT", DbType.Int32, b.SORT);
                            dbs.AddInParameter(cmdctn, "@EXCHANGERATE", DbType.Decimal, b.EXCHANGERATE);
                            dbs.AddInParameter(cmdctn, "@AGENTFEE", DbType.Int32, b.AGENTFEE);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        /// <summary>
        /// save data
        /// </summary>
        public static DBResult SaveArrivalFee(MsOpSubSeaArrival headData, List<MsOpSubSeaArrivalFee> bodyList, String userid)
        {
            // Arrival fees are keyed by ORDNO. ORDNO "*" marks a new row inserted under
            // headData.ORDNO. Otherwise the row whose GID equals the model's FEEID is updated. All
            // rows share one transaction and no summary is recalculated afterwards.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        foreach (MsOpSubSeaArrivalFee b in bodyList)
                        {
                            // The "*" test is on the fee row's ORDNO, not on headData, so a caller
                            // mixing new and existing rows must mark only the new ones.
                            if (b.ORDNO == "*")
                            {
                                DbCommand cmdctn = dbs.GetSqlStringCommand("insert into op_sub_seaorder_arrivalfee (GID,ORDNO,FEENAME,UNITPRICE,QUANTITY,UNIT,AMOUNTJPY,AMOUNTUSD,CURRENCY,REMARK,SORT,EXCHANGERATE) values (newid(),'" + SqlStr(headData.ORDNO) + "','" + SqlStr(b.FeeName) + "'," + b.UnitPrice + "," + b.Quantity + ",'" + SqlStr(b.Unit) + "'," + b.AmountJpy + "," + b.AmountUsd + ",'" + SqlStr(b.Currency) + "','" + SqlStr(b.REMARK) + "'," + b.SORT + "," + b.EXCHANGERATE + ")");
                                dbs.ExecuteNonQuery(cmdctn, trans);
                            }
                            else
                            {
                                DbCommand cmdctn = dbs.GetSqlStringCommand("update op_sub_seaorder_arrivalfee set FEENAME='" + SqlStr(b.FeeName) + "',QUANTITY=" + b.Quantity + ",UNITPRICE=" + b.UnitPrice + ",UNIT='" + SqlStr(b.Unit) + "',AMOUNTJPY=" + b.AmountJpy + ",AMOUNTUSD=" + b.AmountUsd + ",CURRENCY='" + SqlStr(b.Currency) + "',SORT=" + b.SORT + ",EXCHANGERATE=" + b.EXCHANGERATE + ",REMARK='" + SqlStr(b.REMARK) + "' where ORDNO='" + SqlStr(b.ORDNO) + "' AND GID='" + SqlStr(b.FEEID) + "'");
                                dbs.ExecuteNonQuery(cmdctn, trans);
                            }
                        }
                    }
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// 获取总数
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            // Counts header rows that match strCondition, with no company or BILLTYPE filter
            // added. strCondition must be non-null, and an empty one counts the whole table.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(BSNO) AS CT from op_sub_seaorder");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int sdt = 0;
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // The count is converted through Int16, so more than 32767 matching rows
                    // throws OverflowException.
                    sdt = Convert.ToInt16(reader["CT"]);
                }
                reader.Close();
            }


            return sdt;
        }

        /// <summary>
        /// delete data
        /// </summary>
        public static DBResult DeleteDetail(MsOpSubSeaOrder headData)
        {
            // Removes the order's containers and then its fees by BSNO in one transaction. The
            // header row in op_sub_seaorder is not deleted here, and CNTRTOTAL is not rebuilt.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmdctn = dbs.GetSqlStringCommand("delete from op_seaorder_ctn where BSNO='" + SqlStr(headData.BSNO) + "'");
                    dbs.ExecuteNonQuery(cmdctn, trans);

                    DbCommand cmdctn2 = dbs.GetSqlStringCommand("delete from op_sub_seaorder_fee where BSNO='" + SqlStr(headData.BSNO) + "'");
                    dbs.ExecuteNonQuery(cmdctn2, trans);
                    trans.Commit();
                }
                catch (System.Exception e)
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

        /// <summary>
        /// delete data2
        /// </summary>
        public static DBResult DeleteDetail2(MsOpSubSeaOrderCtn headData)
        {
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Deletes one container by CTN_ID alone. The model's BSNO is still needed
                    // afterwards so getCNTRTOTAL can rebuild that order's summary.
                    DbCommand cmdctn = dbs.GetSqlStringCommand("delete from op_seaorder_ctn where CTN_ID='" + SqlStr(headData.CTN_ID) + "'");
                    dbs.ExecuteNonQuery(cmdctn, trans);
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Runs after commit on its own connection. The empty second argument has no effect
            // because getCNTRTOTAL ignores it.
            getCNTRTOTAL(headData.BSNO, "");
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// delete data2
        /// </summary>
        public static DBResult DeleteFeeDetail(MsOpSubSeaOrderFee headData)
        {
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Deletes exactly the fee whose FEEID matches, whatever its BSNO or agentfee
                    // side.
                    DbCommand cmdctn = dbs.GetSqlStringCommand("delete from op_sub_seaorder_fee where FEEID='" + SqlStr(headData.FEEID) + "'");
                    dbs.ExecuteNonQuery(cmdctn, trans);
                    trans.Commit();
                }
                catch (System.Exception e)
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


        /// <summary>
        /// 获取datalist
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpSubSeaOrder.MsOpSubSeaOrder> GetArrivalDataList(string strCondition, string billtype, int ortype, string userid, string usercode, string companyid, string sort = null)
        {
            // Builds the same query as GetDataList, with the company and BILLTYPE filters and the
            // same sorting, and maps through SetData.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = strCondition + " and (Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and BILLTYPE=" + SqlInt(billtype);
            }
            else
            {
                strCondition = " (Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and BILLTYPE=" + SqlInt(billtype);
            }



            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORTYPE,ORREASON,BSDATE,MBLNO,HBLNO,CUSTOMERNAME");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,ETA,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,CARGOID,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",REMARK,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,BILLTYPE,COMPANYID,AGENTID,SPCHARGE");
            if (ortype == 1)
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN 'RECEIVE' WHEN '1' THEN 'POSTED' WHEN '2' THEN 'REJECTED' else 'ENTRY' end) as ORSTATUSREF  ");
            }
            else
            {
                strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '确认' WHEN '1' THEN '提交' WHEN '2' THEN '驳回' else '录入' end) as ORSTATUSREF  ");
            }
            strSql.Append(",(SELECT [NAME] from company where GID=B.COMPANYID) as COMPANY  ");
            strSql.Append(",(SELECT [NAME] from company where GID=B.AGENTID) as AGENT  ");
            strSql.Append(" from op_sub_seaorder B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            String strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取arrival AND ysard
        /// </summary>
        public static List<MsOpSubSeaArrival> GetArrivalData(string condition, string sort = null)
        {
            // Reads arrival notices from op_sub_seaorder_arrival with an optional raw condition.
            // Ordering goes through DatasetSort.Getsortstring, and the default is REFNO ascending.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,ORDNO,INPUTBY,BSDATE,REFNO,MBLNO,HBLNO,MESSRS,");
            strSql.Append("VESSEL,VOYNO,ETD,ETA,FREETIME,PlACERECEIPT,PORTLOADID,PORTLOAD,");
            strSql.Append("PORTDISCHARGEID,PORTDISCHARGE,PLACEDELIVERYID,PLACEDELIVERY,ISSUETYPE,OFFICEADDR,DOADDR,");
            strSql.Append("BLFRT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GROSSWEIGHT,MEASUREMENT,");
            strSql.Append("PKGS,KINDPKGS,KGS,CBM,TOTALNO,CNTRTOTAL,REMARK,AMOUNTUSD,AMOUNTJPY,MARKCOUNT,EXCHANGERATE ");
            strSql.Append(" from op_sub_seaorder_arrival");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }

            String strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by REFNO ");
            }
            return SetArrivalData(strSql);
        }

        /// <summary>
        /// 获取arrival AND ysard
        /// </summary>
        public static string GetArrivalDataStr(string condition, string sort = null)
        {
            // Returns SQL text instead of running it. Unlike GetArrivalData, sort is appended as
            // given rather than passed through DatasetSort.Getsortstring, so it must already be a
            // valid ORDER BY list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,ORDNO,INPUTBY,BSDATE,REFNO,MBLNO,HBLNO,MESSRS,");
            strSql.Append("VESSEL,VOYNO,ETD,ETA,FREETIME,PlACERECEIPT,PORTLOADID,PORTLOAD,");
            strSql.Append("PORTDISCHARGEID,PORTDISCHARGE,PLACEDELIVERYID,PLACEDELIVERY,ISSUETYPE,OFFICEADDR,DOADDR,");
            strSql.Append("BLFRT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GROSSWEIGHT,MEASUREMENT,");
            strSql.Append("PKGS,KINDPKGS,KGS,CBM,TOTALNO,CNTRTOTAL,REMARK,AMOUNTUSD,AMOUNTJPY");
            strSql.Append(" from op_sub_seaorder_arrival");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }
            if (!string.IsNullOrEmpty(sort))
            {
                strSql.Append(" order by " + sort);
            }
            else
            {
                strSql.Append(" order by REFNO ");
            }
            return strSql.ToString();
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaArrival> SetArrivalData(StringBuilder strSql)
        {
            // BSDATE, PKGS, KGS and CBM are read without a DBNull test and throw
            // InvalidCastException on NULL. ETD, ETA, FREETIME and the two amounts may be NULL.
            List<MsOpSubSeaArrival> EntityList = new List<MsOpSubSeaArrival>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaArrival aa = new MsOpSubSeaArrival();
                    aa.ORDNO = Convert.ToString(reader["ORDNO"]);
                    aa.GID = Convert.ToString(reader["GID"]);
                    aa.BSDATE = Convert.ToDateTime(reader["BSDATE"]);
                    aa.MBLNO = Convert.ToString(reader["MBLNO"]);
                    aa.HBLNO = Convert.ToString(reader["HBLNO"]);
                    aa.REFNO = Convert.ToString(reader["REFNO"]);
                    aa.MESSRS = Convert.ToString(reader["MESSRS"]);
                    aa.VESSEL = Convert.ToString(reader["VESSEL"]);
                    aa.VOYNO = Convert.ToString(reader["VOYNO"]);
                    if (reader["ETD"] != DBNull.Value)
                        aa.ETD = Convert.ToDateTime(reader["ETD"]).ToString("yyyy-MM-dd");
                    if (reader["ETA"] != DBNull.Value)
                        aa.ETA = Convert.ToDateTime(reader["ETA"]).ToString("yyyy-MM-dd");
                    if (reader["FREETIME"] != DBNull.Value)
                        aa.FREETIME = Convert.ToDateTime(reader["FREETIME"]).ToString("yyyy-MM-dd");
                    aa.PORTLOADID = Convert.ToString(reader["PORTLOADID"]);
                    aa.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    aa.PORTDISCHARGEID = Convert.ToString(reader["PORTDISCHARGEID"]);
                    aa.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    aa.PlACERECEIPT = Convert.ToString(reader["PlACERECEIPT"]);
                    aa.PLACEDELIVERYID = Convert.ToString(reader["PLACEDELIVERYID"]);
                    aa.PLACEDELIVERY = Convert.ToString(reader["PLACEDELIVERY"]);
                    aa.OFFICEADDR = Convert.ToString(reader["OFFICEADDR"]);
                    aa.DOADDR = Convert.ToString(reader["DOADDR"]);
                    aa.ISSUETYPE = Convert.ToString(reader["ISSUETYPE"]);
                    aa.BLFRT = Convert.ToString(reader["BLFRT"]);
                    aa.SERVICE = Convert.ToString(reader["SERVICE"]);
                    aa.MARKS = Convert.ToString(reader["MARKS"]);
                    aa.NOPKGS = Convert.ToString(reader["NOPKGS"]);
                    aa.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    aa.GROSSWEIGHT = Convert.ToString(reader["GROSSWEIGHT"]);
                    aa.MEASUREMENT = Convert.ToString(reader["MEASUREMENT"]);
                    aa.PKGS = Convert.ToInt32(reader["PKGS"]);
                    aa.KINDPKGS = Convert.ToString(reader["KINDPKGS"]);
                    // Weight and volume are stored on the model as fixed-decimal text: KGS 1234.5
                    // becomes "1234.50" and CBM 12.3456 becomes "12.346".
                    aa.KGS = string.Format("{0:0.00}", Convert.ToDecimal(reader["KGS"]));
                    aa.CBM = string.Format("{0:0.000}", Convert.ToDecimal(reader["CBM"]));
                    aa.TOTALNO = Convert.ToString(reader["TOTALNO"]);
                    aa.CNTRTOTAL = Convert.ToString(reader["CNTRTOTAL"]);
                    aa.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    aa.REMARK = Convert.ToString(reader["REMARK"]);
                    if (reader["AMOUNTUSD"] != DBNull.Value)
                        aa.AMOUNTUSD = Convert.ToDecimal(reader["AMOUNTUSD"]);
                    if (reader["AMOUNTJPY"] != DBNull.Value)
                        aa.AMOUNTJPY = Convert.ToDecimal(reader["AMOUNTJPY"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }
            return EntityList;
        }

        /// <summary>
        /// 获取SetDefArrivalData
        /// </summary>
        public static MsOpSubSeaArrival SetDefArrivalData(MsOpSubSeaOrder bill, string username)
        {
            //查询集装箱号
            List<MsOpSubSeaOrderCtn> ctnbodyList = GetBodyList("BSNO='" + SqlStr(bill.BSNO) + "'");
            // Builds an unsaved arrival notice from an order, where GID "*" marks it as new. The
            // order's containers are loaded first, each listed as "CNTRNO(CTNALL)" on its own line
            // and counted in BOXSUM.
            string container = "";
            int BOXSUM = 0;
            if (ctnbodyList != null)
            {
                foreach (MsOpSubSeaOrderCtn b in ctnbodyList)
                {
                    container += b.CNTRNO + "(" + b.CTNALL + ")\r\n";
                    BOXSUM++;
                }
            }
            MsOpSubSeaArrival aa = new MsOpSubSeaArrival();
            aa.ORDNO = bill.ORDNO;
            aa.GID = "*";
            aa.BSDATE = DateTime.Now;
            // MBLNO gets a fixed prefix in front of the order's MBLNO, while HBLNO takes the
            // order's MBLNO unchanged. REFNO starts empty, for getREFNo or the user to fill.
            aa.MBLNO = "32ES" + bill.MBLNO;
            aa.HBLNO = bill.MBLNO;
            aa.MESSRS = bill.CONSIGNEE;
            aa.VESSEL = bill.VESSEL;
            aa.VOYNO = bill.VOYNO;
            aa.ETD = bill.ETD;
            aa.ETA = bill.ETA;
            aa.REFNO = "";
            aa.PlACERECEIPT = bill.PlACERECEIPT;
            aa.PORTLOAD = bill.PORTLOAD;
            aa.PORTDISCHARGE = bill.PORTDISCHARGE;
            aa.PLACEDELIVERY = bill.PLACEDELIVERY;
            aa.ISSUETYPE = bill.ISSUETYPE;
            aa.BLFRT = bill.BLFRT;
            aa.SERVICE = bill.SERVICE;
            // Marks are followed by the container list, e.g. "ABCU1234567(40HC)" on each line.
            aa.MARKS = bill.MARKS + "\r\n" + container;
            aa.NOPKGS = bill.NOPKGS;
            // With 2 containers, PKGS 100 and KINDPKGS "CARTONS", this reads "2 CONTAINERS (100
            // CARTONS)".
            aa.TOTALNO = BOXSUM.ToString() + " CONTAINERS (" + bill.PKGS.ToString() + " " + bill.KINDPKGS + ")";
            String str = bill.DESCRIPTION;
            // Line feeds become backslashes and carriage returns become spaces, so splitting on
            // backslash gives one entry per original line. "A\r\nB" turns into "A \B" and then "A
            // " and "B". A backslash already in the text also splits, and a null DESCRIPTION
            // throws.
            str = str.Replace("\n", @"\");
            str = str.Replace("\r", " ");
            String[] DescList = str.Split('\\');
            // The description opens with the same container count line, then each original line
            // indented by eight spaces, and ends with the BLFRT freight text.
            aa.DESCRIPTION = BOXSUM.ToString() + " CONTAINERS (" + bill.PKGS.ToString() + " " + bill.KINDPKGS + ")\r\n\r\n        ";
            for (int i = 0; i <= DescList.Length - 1; i++)
            {
                aa.DESCRIPTION += "\r\n        " + DescList[i];
            }
            aa.DESCRIPTION += "\r\n\r\n        " + bill.BLFRT;

            aa.GROSSWEIGHT = bill.GROSSWEIGHT;
            aa.MEASUREMENT = bill.MEASUREMENT;
            // Uses the same decimal formats as SetArrivalData, so a new notice looks like a stored
            // one.
            aa.KGS = string.Format("{0:0.00}", bill.KGS);
            aa.CBM = string.Format("{0:0.000}", bill.CBM);

            aa.INPUTBY = username;

            return aa;
        }

        /// <summary>
        /// 获取body list
        /// </summary>
        public static List<MsOpSubSeaArrivalFee> GetArrivalFeeList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Lists arrival fees in ORDNO then SORT order. strCondition must be non-null, and an
            // empty one returns every arrival fee.
            strSql.Append("SELECT [GID],[ORDNO],[FEENAME],[UNITPRICE],[QUANTITY],EXCHANGERATE,[AMOUNTJPY],[AMOUNTUSD],[CURRENCY],[REMARK],[SORT],UNIT from op_sub_seaorder_arrivalfee");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by ORDNO,SORT");
            return SetArrivalFeeData(strSql);
        }



        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaArrivalFee> SetArrivalFeeData(StringBuilder strSql)
        {
            List<MsOpSubSeaArrivalFee> EntityList = new List<MsOpSubSeaArrivalFee>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaArrivalFee aa = new MsOpSubSeaArrivalFee();
                    // The table's GID becomes FEEID on the model. SaveArrivalFee and
                    // DeleteArrivalFeeDetail match that value back against GID.
                    aa.FEEID = Convert.ToString(reader["GID"]);
                    aa.ORDNO = Convert.ToString(reader["ORDNO"]);
                    aa.FeeName = Convert.ToString(reader["FEENAME"]);
                    if (reader["UNITPRICE"] != DBNull.Value)
                        aa.UnitPrice = Convert.ToDecimal(reader["UNITPRICE"]);
                    aa.Unit = Convert.ToString(reader["UNIT"]);
                    if (reader["QUANTITY"] != DBNull.Value)
                        aa.Quantity = Convert.ToDecimal(reader["QUANTITY"]);
                    if (reader["AMOUNTJPY"] != DBNull.Value)
                        aa.AmountJpy = Convert.ToDecimal(reader["AMOUNTJPY"]);
                    if (reader["EXCHANGERATE"] != DBNull.Value)
                        aa.EXCHANGERATE = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    if (reader["AMOUNTUSD"] != DBNull.Value)
                        aa.AmountUsd = Convert.ToDecimal(reader["AMOUNTUSD"]);
                    aa.Currency = Convert.ToString(reader["CURRENCY"]);
                    if (reader["SORT"] != DBNull.Value)
                        aa.SORT = Convert.ToInt16(reader["SORT"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }
            return EntityList;
        }

        public static int p_update_ARRIVEL(string bsno)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_update_arrival");

            db.AddInParameter(cmd, "@con_no", DbType.String, bsno);
            db.ExecuteNonQuery(cmd);
            return 0;
        }

        /// <summary>
        /// YARD
        /// </summary>

        public static List<MsOpSubSeaArrivalYard> GetArrivalYardList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Lists yard codes with descriptions in YARDCODE order. strCondition must be non-null.
            strSql.Append("SELECT [GID],[YARDCODE],[DESCRIP] from op_sub_seaorder_arrival_yard");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by YARDCODE");
            return SetArrivalYardData(strSql);
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpSubSeaArrivalYard> SetArrivalYardData(StringBuilder strSql)
        {
            List<MsOpSubSeaArrivalYard> EntityList = new List<MsOpSubSeaArrivalYard>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpSubSeaArrivalYard aa = new MsOpSubSeaArrivalYard();
                    aa.GID = Convert.ToString(reader["GID"]);
                    aa.YARDCODE = Convert.ToString(reader["YARDCODE"]);
                    aa.DESCRIP = Convert.ToString(reader["DESCRIP"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }
            return EntityList;
        }

        /// <summary>
        /// deletefee data
        /// </summary>
        public static DBResult DeleteArrivalFeeDetail(MsOpSubSeaArrivalFee headData)
        {
            DBResult result = new DBResult();
            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The arrival fee is matched by GID using the model's FEEID, in its own short
                    // transaction.
                    DbCommand cmdctn = dbs.GetSqlStringCommand("delete from op_sub_seaorder_arrivalfee where GID='" + SqlStr(headData.FEEID) + "'");
                    dbs.ExecuteNonQuery(cmdctn, trans);
                    trans.Commit();
                }
                catch (System.Exception e)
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


        /// <summary>
        /// 获取datalist
        /// </summary>
        public static List<MsOpOrderCtnStatus> GetCtnStatusList(string strCondition, string billtype, string companyid)
        {
            // The company and BILLTYPE filter targets the joined header b. Because it compares b's
            // columns, a container whose BSNO has no header row gets NULLs there and drops out,
            // even though the join is a left join.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = strCondition + " and (b.Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and b.BILLTYPE=" + SqlInt(billtype);
            }
            else
            {
                strCondition = " (b.Companyid='" + SqlStr(companyid) + "' or Agentid='" + SqlStr(companyid) + "') and b.BILLTYPE=" + SqlInt(billtype);
            }



            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT c.[CTN_ID],c.[BSNO],c.[CTNCODE],c.[CTNALL],c.[CNTRNO],c.[SEALNO],c.[PKGS],c.[KGS],c.[CBM],c.[REMARK],c.[STATUS], ");
            strSql.Append(" c.[CTNSTATUS],c.[CTNSTATUSDATE],b.[ORSTATUS],b.[BSDATE],b.[MBLNO],b.[VESSEL],b.[VOYNO],b.[ETD],b.[ETA],b.[PORTLOADID],b.[PORTLOAD], ");
            strSql.Append(" b.[PORTDISCHARGEID],b.[PORTDISCHARGE],b.[PLACEDELIVERYID],b.[PLACEDELIVERY],b.[DESTINATIONID],b.[DESTINATION],b.[SERVICE],b.[CNTRTOTAL],b.[CARGOID] ");
            // One row per container, each carrying its header's vessel, ports and dates. Results
            // are ordered by the header's business date, newest first.
            strSql.Append(" from  op_seaorder_ctn c left join op_sub_seaorder b on (b.BSNO=c.BSNO)");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by b.BSDATE DESC");
            return SetCtnStatusData(strSql);
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        private static List<MsOpOrderCtnStatus> SetCtnStatusData(StringBuilder strSql)
        {
            List<MsOpOrderCtnStatus> EntityList = new List<MsOpOrderCtnStatus>();
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpOrderCtnStatus aa = new MsOpOrderCtnStatus();
                    aa.CTN_ID = Convert.ToString(reader["CTN_ID"]);
                    aa.BSNO = Convert.ToString(reader["BSNO"]);
                    aa.CTNCODE = Convert.ToString(reader["CTNCODE"]);
                    aa.CTNALL = Convert.ToString(reader["CTNALL"]);
                    aa.CNTRNO = Convert.ToString(reader["CNTRNO"]);
                    aa.SEALNO = Convert.ToString(reader["SEALNO"]);
                    if (reader["PKGS"] != DBNull.Value)
                        aa.PKGS = Convert.ToInt32(reader["PKGS"]);
                    if (reader["KGS"] != DBNull.Value)
                        aa.KGS = Convert.ToDecimal(reader["KGS"]);
                    if (reader["CBM"] != DBNull.Value)
                        aa.CBM = Convert.ToDecimal(reader["CBM"]);
                    aa.STATUS = Convert.ToString(reader["STATUS"]);
                    aa.REMARK = Convert.ToString(reader["REMARK"]);
                    aa.CTNSTATUS = Convert.ToString(reader["CTNSTATUS"]);
                    aa.CTNSTATUSDATE = Convert.ToString(reader["CTNSTATUSDATE"]);
                    aa.ORSTATUS = Convert.ToString(reader["ORSTATUS"]);
                    aa.BSDATE = Convert.ToDateTime(reader["BSDATE"]);
                    aa.MBLNO = Convert.ToString(reader["MBLNO"]);
                    aa.VESSEL = Convert.ToString(reader["VESSEL"]);
                    aa.VOYNO = Convert.ToString(reader["VOYNO"]);
                    // ETD and ETA use ToShortDateString, so their format follows the server's
                    // current culture, unlike the fixed yyyy-MM-dd used by SetData.
                    if (reader["ETD"] != DBNull.Value)
                        aa.ETD = Convert.ToDateTime(reader["ETD"]).ToShortDateString();
                    if (reader["ETA"] != DBNull.Value)
                        aa.ETA = Convert.ToDateTime(reader["ETA"]).ToShortDateString();
                    aa.PORTLOADID = Convert.ToString(reader["PORTLOADID"]);
                    aa.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    aa.PORTDISCHARGEID = Convert.ToString(reader["PORTDISCHARGEID"]);
                    aa.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    aa.PLACEDELIVERYID = Convert.ToString(reader["PLACEDELIVERYID"]);
                    aa.PLACEDELIVERY = Convert.ToString(reader["PLACEDELIVERY"]);
                    aa.DESTINATIONID = Convert.ToString(reader["DESTINATIONID"]);
                    aa.DESTINATION = Convert.ToString(reader["DESTINATION"]);
                    aa.SERVICE = Convert.ToString(reader["SERVICE"]);
                    aa.CNTRTOTAL = Convert.ToString(reader["CNTRTOTAL"]);
                    aa.CARGOID = Convert.ToString(reader["CARGOID"]);
                    EntityList.Add(aa);
                }
                reader.Close();
            }

            return EntityList;
        }

        /// <summary>
        /// save ctnstatus
        /// </summary>
        public static DBResult UpdateCtnStatus(List<MsOpOrderCtnStatus> bodylist, string type, string opdatetime, string opname)
        {
            // For each container, type "1" to "8" writes a status text into the view
            // V_ORDER_CTNSTATUS, matched by CTN_ID. Any other type writes nothing but still
            // reports success. All status writes share one transaction.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (MsOpOrderCtnStatus b in bodylist)
                    {
                        if (type == "1")//ship on
                        {
                            // The stored text is a leading space, the event name, " ON " and then
                            // opdatetime. For example, type "3" stores " Loading ON " followed by
                            // opdatetime. opdatetime is quoted with SqlStr, while CTN_ID goes in
                            // as a parameter.
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Shipper ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "2")//receipt on
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Receipt ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "3")//loading on
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Loading ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "4")//OnBorad ON
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' OnBorad ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "5")//Discharging ON
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Discharging ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "6")//Delivery ON
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Delivery ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "7")//Consignee ON
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Consignee ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }
                        else if (type == "8")//return ctn
                        {
                            DbCommand cmdctn = dbs.GetSqlStringCommand(@"update V_ORDER_CTNSTATUS set ctnstatus=' Return Ctn ON " + SqlStr(opdatetime) + "' where CTN_ID=@ID");
                            cmdctn.Parameters.Clear();
                            dbs.AddInParameter(cmdctn, "@ID", DbType.String, b.CTN_ID);
                            dbs.ExecuteNonQuery(cmdctn, trans);
                        }

                        // Types "4" and "5" also push the container to container_business through
                        // importBox. importBox opens its own connection and commits separately, so
                        // those writes remain even if this transaction later rolls back.
                        if (type == "4" || type == "5")
                        {
                            importBox(b, opname);
                        }
                    }
                    // Success is set before Commit. If Commit throws, the catch replaces it with
                    // the failure result.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "提交成功";
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "提交错误，请重试或联系系统管理员";
                    return result;
                }
            }


            return result;
        }

        /// <summary>
        /// save ctnstatus
        /// </summary>
        public static DBResult UpdateOpCtnStatus(List<MsOpOrderCtnStatus> bodylist, string type, string opname)
        {
            // Calls importBox for every container without changing any status text. importBox uses
            // its own connection and transaction per container and catches its own database
            // errors, so this reports success unless something outside those blocks throws.
            DBResult result = new DBResult();
            string opdatetime = DateTime.Now.ToShortDateString();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (MsOpOrderCtnStatus b in bodylist)
                    {
                        importBox(b, opname);
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "提交成功";
                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// import box
        /// </summary>
        public static string importBox(MsOpOrderCtnStatus headdata, string username)
        {
            // Upserts one container into container_business, keyed by vessel, voyage and container
            // number. An existing row is updated, otherwise a new one is inserted. Only numbers
            // that pass isCntrNO are written, and the others are named in the returned message.
            string str = "";
            // A null CNTRNO makes isCntrNO throw ArgumentNullException. That happens before the
            // try, so it reaches the caller.
            if (isCntrNO(headdata.CNTRNO))
            {
                try
                {
                    T_ALL_DA da = new T_ALL_DA();
                    // A null DataSet or zero rows counts as "not found" and leads to the insert
                    // branch.
                    DataSet ds = da.GetAllSQL("select * from container_business where vessel='" + SqlStr(headdata.VESSEL) + "' and Voyage='" + SqlStr(headdata.VOYNO) + "' and Box_No='" + SqlStr(headdata.CNTRNO) + "'");
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        Database dbs = DatabaseFactory.CreateDatabase();
                        using (DbConnection conn = dbs.CreateConnection())
                        {
                            conn.Open();
                            DbTransaction trans = conn.BeginTransaction();
                            try
                            {
                                DbCommand cmd7 = dbs.GetSqlStringCommand("update container_business set BLNO=@BLNO,Etd=@Etd,State=@State,Position=@Position,ReachTime=@ReachTime,fobport=@fobport,operman=@operman ,opertime=@opertime,Remarks=@Remarks where Vessel=@Vessel and Voyage=@Voyage and Box_No=@Box_No");
                                cmd7.Parameters.Clear();
                                dbs.AddInParameter(cmd7, "@BLNO", DbType.String, headdata.MBLNO);
                                dbs.AddInParameter(cmd7, "@Vessel", DbType.String, headdata.VESSEL);
                                dbs.AddInParameter(cmd7, "@Voyage", DbType.String, headdata.VOYNO);
                                dbs.AddInParameter(cmd7, "@Box_No", DbType.String, headdata.CNTRNO);
                                dbs.AddInParameter(cmd7, "@Etd", DbType.String, headdata.ETD);
                                // State comes from setFE: "F" gives "2", "E" gives "1", and
                                // anything else NULL. Position and fobport are port IDs looked up
                                // by name through GetPortID, each as a separate query.
                                dbs.AddInParameter(cmd7, "@State", DbType.String, setFE(headdata.STATUS));
                                dbs.AddInParameter(cmd7, "@Position", DbType.String, GetPortID(headdata.PORTDISCHARGE));
                                dbs.AddInParameter(cmd7, "@ReachTime", DbType.String, headdata.ETA);
                                dbs.AddInParameter(cmd7, "@fobport", DbType.String, GetPortID(headdata.PORTLOAD));
                                dbs.AddInParameter(cmd7, "@operman", DbType.String, username);
                                dbs.AddInParameter(cmd7, "@opertime", DbType.String, DateTime.Now.ToString());
                                // The update clears Remarks, while the insert leaves that column
                                // out.
                                dbs.AddInParameter(cmd7, "@Remarks", DbType.String, "");
                                dbs.ExecuteNonQuery(cmd7, trans);
                                trans.Commit();
                            }
                            catch (System.Exception e)
                            {
                                // A failed update or insert is rolled back and not reported, and
                                // the outer catch swallows any other error. The returned text is
                                // then still the success message.
                                trans.Rollback();
                            }
                        }
                    }
                    else
                    {
                        Database dbs = DatabaseFactory.CreateDatabase();
                        using (DbConnection conn = dbs.CreateConnection())
                        {
                            conn.Open();
                            DbTransaction trans = conn.BeginTransaction();
                            try
                            {
                                DbCommand cmd7 = dbs.GetSqlStringCommand("insert into container_business (BLNO,Vessel,Voyage,Box_No,Etd,State,Position,ReachTime,fobport,operman,opertime)values(@BLNO,@Vessel,@Voyage,@Box_No,@Etd,@State,@Position,@ReachTime,@fobport,@operman,@opertime)");
                                cmd7.Parameters.Clear();
                                dbs.AddInParameter(cmd7, "@BLNO", DbType.String, headdata.MBLNO);
                                dbs.AddInParameter(cmd7, "@Vessel", DbType.String, headdata.VESSEL);
                                dbs.AddInParameter(cmd7, "@Voyage", DbType.String, headdata.VOYNO);
                                dbs.AddInParameter(cmd7, "@Box_No", DbType.String, headdata.CNTRNO);
                                dbs.AddInParameter(cmd7, "@Etd", DbType.String, headdata.ETD);
                                dbs.AddInParameter(cmd7, "@State", DbType.String, setFE(headdata.STATUS));
                                dbs.AddInParameter(cmd7, "@Position", DbType.String, GetPortID(headdata.PORTDISCHARGE));
                                dbs.AddInParameter(cmd7, "@ReachTime", DbType.String, headdata.ETA);
                                dbs.AddInParameter(cmd7, "@fobport", DbType.String, GetPortID(headdata.PORTLOAD));
                                dbs.AddInParameter(cmd7, "@operman", DbType.String, username);
                                dbs.AddInParameter(cmd7, "@opertime", DbType.String, DateTime.Now.ToString());
                                dbs.ExecuteNonQuery(cmd7, trans);
                                trans.Commit();
                            }
                            catch (System.Exception e)
                            {
                                trans.Rollback();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                // The invalid number is kept with a trailing comma, which TrimEnd removes below.
                str += headdata.CNTRNO + ",";
            }
            // For a single container, a valid number gives the success text. An invalid one gives
            // the prefix message followed by that number, e.g. "ABC123". Callers in this class
            // ignore the returned string.
            if (!string.IsNullOrEmpty(str.TrimEnd(',')))
            {
                str = "已导入，以下箱号不合法未能导入：\\n" + str.TrimEnd(',');
            }
            else
                str += "导入成功";
            return str;
        }

        /// <summary>
        /// Returns the date as yyyy-MM-dd, or null when date is null or cannot be parsed. Parsing
        /// follows the current culture.
        /// </summary>
        public static string getDate(string date)
        {
            string str = null;
            try
            {
                str = DateTime.Parse(date).ToString("yyyy-MM-dd");
            }
            catch { }
            return str;
        }
        /// <summary>
        /// 获取状态编码
        /// 当前状态(1可用、2已用、3维修、4停用、5退租、6灭失、7卖出)
        /// </summary>
        public static string getStatus(string s)
        {
            // A label not in the list, or null, leaves the result null, because switching on a
            // null string matches no case.
            string str = null;
            switch (s)
            {
                case "可用":
                    str = "1";
                    break;
                case "已用":
                    str = "2";
                    break;
                case "维修":
                    str = "3";
                    break;
                case "停用":
                    str = "4";
                    break;
                case "退租":
                    str = "5";
                    break;
                case "灭失":
                    str = "6";
                    break;
                case "卖出":
                    str = "7";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Compares case-insensitively: "f" or "F" gives "2", "e" or "E" gives "1", and anything
        /// else null. A null s throws NullReferenceException.
        /// </summary>
        public static string setFE(string s)
        {
            string str = null;
            if (s.ToUpper() == "F")
                str = "2";
            else if (s.ToUpper() == "E")
                str = "1";
            return str;
        }
        /// <summary>
        /// 判断是否是箱号
        /// </summary>
        public static bool isCntrNO(string no)
        {
            // Requires exactly four ASCII letters followed by seven digits. "ABCU1234567" matches,
            // while "ABC1234567" and "ABCU123456" do not. A null argument throws
            // ArgumentNullException from Regex.IsMatch.
            string pattern = @"^[a-zA-Z]{4}\d{7}$";
            if (System.Text.RegularExpressions.Regex.IsMatch(no, pattern))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 取港口字典
        /// </summary>

        public static string GetPortID(string PORT)
        {
            string strRet = "";
            StringBuilder strSql = new StringBuilder();
            // Matches ports whose PORT contains the given text anywhere. With several matches, the
            // last row read wins, and with no ORDER BY that row is not fixed. An empty or null
            // name matches every row, and no match returns "".
            strSql.Append("select PORTID from code_disport where PORT like '%" + SqlStr(PORT) + "%'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["PORTID"]);
                }
                reader.Close();
            }


            return strRet;
        }
        /// <summary>
        /// 取客户名
        /// </summary>

        public static string GetCustName(string GID)
        {
            // Exact match on GID. Returns "" when there is no match and the last NAME read when
            // there are several.
            string strRet = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select [NAME] from company where GID='" + SqlStr(GID) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["NAME"]);
                }
                reader.Close();
            }


            return strRet;
        }

        public static string GetCustID(string NAME)
        {
            // Reverse of GetCustName: exact match on NAME. Returns "" when there is none and the
            // last GID read when names repeat.
            string strRet = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select GID from company where [NAME]='" + SqlStr(NAME) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["GID"]);
                }
                reader.Close();
            }


            return strRet;
        }

        /// <summary>
        /// save data
        /// </summary>
        public static DBResult AddOrderDetail(String bsno, MsOpSubSeaOrder orderdata, String userid)
        {
            // Copies an order into the operational tables under the target bsno. Every container
            // of orderdata.BSNO goes to op_ctn and every fee to ch_fee, then the op_sub_seaorder
            // row with BSNO equal to bsno gets ORSTATUS '0'. All writes share one transaction, so
            // any failure leaves nothing copied.
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // One command per target table is prepared up front and reused.
                    // Parameters.Clear resets it for each row.
                    DbCommand cmdctn2 = dbs.GetSqlStringCommand(@"insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS)
                                   values (@CTN_ID,@BSNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS) ");

                    DbCommand cmdctn4 = dbs.GetSqlStringCommand(@"INSERT into ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                              EXCHANGERATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT, TAXRATE,NOTAXAMOUNT,ACCTAXRATE,TAXUNITPRICE)
                                  values (@GID, @BSNO, @FEETYPE, @FEENAME, @CUSTOMERNAME,@UNIT,@UNITPRICE,@QUANTITY,@AMOUNT, @CURRENCY,
                              @EXCHANGERATE,@ENTEROPERATOR, @ENTERDATE,@ISOPEN, @ISADVANCEDPAY, @SORT, @FEESTATUS, @FEEFRT, @TAXRATE,@NOTAXAMOUNT,@ACCTAXRATE,@TAXUNITPRICE)");

                    DbCommand cmdctn7 = dbs.GetSqlStringCommand("update op_sub_seaorder set ORSTATUS='0' where BSNO=@BSNO");


                    // Source rows are read through GetBodyList and GetFeeList, which open their
                    // own connections. They therefore see committed data only and are not part of
                    // this transaction.
                    List<MsOpSubSeaOrderCtn> ctnbodyList = GetBodyList("BSNO='" + SqlStr(orderdata.BSNO) + "'");
                    if (ctnbodyList != null)
                    {
                        foreach (MsOpSubSeaOrderCtn b in ctnbodyList)
                        {
                            // CTNALL is split into size (first two digits), type (the rest) and
                            // TEU (decided by the first digit). "40HC" gives size 40, type "HC"
                            // and TEU 2, and "20GP" gives size 20, type "GP" and TEU 1. A CTNALL
                            // that does not start with two digits throws and rolls everything
                            // back.
                            int size_type = int.Parse(b.CTNALL.ToString().Trim().Substring(0, 2));
                            string type = b.CTNALL.ToString().Trim().Substring(2);
                            int ctnnum = 1;
                            int teu = int.Parse(b.CTNALL.ToString().Trim().Substring(0, 1));
                            // Any size starting with 4, such as 40 or 45, counts as 2 TEU, and
                            // every other leading digit counts 1.
                            if (teu == 4)
                            {
                                ctnnum = ctnnum * 2;
                            }
                            string strGID = System.Guid.NewGuid().ToString();
                            cmdctn2.Parameters.Clear();
                            dbs.AddInParameter(cmdctn2, "@CTN_ID", DbType.String, strGID);
                            dbs.AddInParameter(cmdctn2, "@BSNO", DbType.String, bsno);
                            dbs.AddInParameter(cmdctn2, "@CTNCODE", DbType.String, b.CTNCODE);
                            dbs.AddInParameter(cmdctn2, "@SIZE", DbType.Int16, size_type);
                            dbs.AddInParameter(cmdctn2, "@CTN", DbType.String, type);
                            dbs.AddInParameter(cmdctn2, "@CTNNUM", DbType.Int16, 1);
                            dbs.AddInParameter(cmdctn2, "@TEU", DbType.Int16, ctnnum);
                            dbs.AddInParameter(cmdctn2, "@CTNALL", DbType.String, b.CTNALL);
                            dbs.AddInParameter(cmdctn2, "@CNTRNO", DbType.String, b.CNTRNO);
                            dbs.AddInParameter(cmdctn2, "@SEALNO", DbType.String, b.SEALNO);
                            dbs.AddInParameter(cmdctn2, "@PKGS", DbType.Int16, b.PKGS);
                            dbs.AddInParameter(cmdctn2, "@KGS", DbType.Decimal, b.KGS);
                            dbs.AddInParameter(cmdctn2, "@CBM", DbType.Decimal, b.CBM);
                            dbs.AddInParameter(cmdctn2, "@TAREWEIGHT", DbType.Decimal, null);
                            dbs.AddInParameter(cmdctn2, "@REMARK", DbType.String, b.REMARK);
                            dbs.AddInParameter(cmdctn2, "@KINDPKGS", DbType.String, "");
                            dbs.ExecuteNonQuery(cmdctn2, trans);
                        }
                    }


                    // Agent-side fees (AGENTFEE 1) are billed to the agent company's name, and
                    // company-side fees (AGENTFEE 0) below to the owner company's name.
                    // GetCustName looks the name up again for every fee row.
                    List<MsOpSubSeaOrderFee> bodyList = GetFeeList("BSNO='" + SqlStr(orderdata.BSNO) + "'", 1);
                    if (bodyList != null)
                    {
                        foreach (MsOpSubSeaOrderFee b in bodyList)
                        {
                            string strGID = System.Guid.NewGuid().ToString();
                            cmdctn4.Parameters.Clear();
                            dbs.AddInParameter(cmdctn4, "@GID", DbType.String, strGID);
                            dbs.AddInParameter(cmdctn4, "@BSNO", DbType.String, bsno);
                            dbs.AddInParameter(cmdctn4, "@FEETYPE", DbType.Int16, 1);
                            dbs.AddInParameter(cmdctn4, "@FEENAME", DbType.String, b.FeeName);
                            dbs.AddInParameter(cmdctn4, "@CUSTOMERNAME", DbType.String, GetCustName(orderdata.AGENTID));
                            dbs.AddInParameter(cmdctn4, "@UNIT", DbType.String, b.Unit);
                            dbs.AddInParameter(cmdctn4, "@UNITPRICE", DbType.Decimal, b.UnitPrice);
                            dbs.AddInParameter(cmdctn4, "@QUANTITY", DbType.Decimal, b.Quantity);
                            dbs.AddInParameter(cmdctn4, "@AMOUNT", DbType.Decimal, b.Amount);
                            dbs.AddInParameter(cmdctn4, "@CURRENCY", DbType.String, b.Currency);
                            dbs.AddInParameter(cmdctn4, "@EXCHANGERATE", DbType.Decimal, b.ExChangerate);
                            dbs.AddInParameter(cmdctn4, "@ENTEROPERATOR", DbType.String, @userid);
                            // Fees go in with tax rate 0, so NOTAXAMOUNT equals Amount and
                            // TAXUNITPRICE equals UnitPrice. FEETYPE 1, FEESTATUS 0 and the "0"
                            // flags are fixed values.
                            dbs.AddInParameter(cmdctn4, "@ENTERDATE", DbType.Date, DateTime.Now);
                            dbs.AddInParameter(cmdctn4, "@ISOPEN", DbType.String, "0");
                            dbs.AddInParameter(cmdctn4, "@ISADVANCEDPAY", DbType.String, "0");
                            dbs.AddInParameter(cmdctn4, "@SORT", DbType.Int16, b.SORT);
                            dbs.AddInParameter(cmdctn4, "@FEESTATUS", DbType.Int16, 0);
                            dbs.AddInParameter(cmdctn4, "@FEEFRT", DbType.String, b.FeeFrt);
                            dbs.AddInParameter(cmdctn4, "@TAXRATE", DbType.Decimal, 0);
                            dbs.AddInParameter(cmdctn4, "@NOTAXAMOUNT", DbType.Decimal, b.Amount);
                            dbs.AddInParameter(cmdctn4, "@ACCTAXRATE", DbType.Decimal, 0);
                            dbs.AddInParameter(cmdctn4, "@TAXUNITPRICE", DbType.Decimal, b.UnitPrice);
                            dbs.ExecuteNonQuery(cmdctn4, trans);
                        }

                    }
                    List<MsOpSubSeaOrderFee> bodyList1 = GetFeeList("BSNO='" + SqlStr(orderdata.BSNO) + "'", 0);
                    if (bodyList1 != null)
                    {
                        foreach (MsOpSubSeaOrderFee b in bodyList1)
                        {
                            string strGID = System.Guid.NewGuid().ToString();
                            cmdctn4.Parameters.Clear();
                            dbs.AddInParameter(cmdctn4, "@GID", DbType.String, strGID);
                            dbs.AddInParameter(cmdctn4, "@BSNO", DbType.String, bsno);
                            dbs.AddInParameter(cmdctn4, "@FEETYPE", DbType.Int16, 1);
                            dbs.AddInParameter(cmdctn4, "@FEENAME", DbType.String, b.FeeName);
                            dbs.AddInParameter(cmdctn4, "@CUSTOMERNAME", DbType.String, GetCustName(orderdata.COMPANYID));
                            dbs.AddInParameter(cmdctn4, "@UNIT", DbType.String, b.Unit);
                            dbs.AddInParameter(cmdctn4, "@UNITPRICE", DbType.Decimal, b.UnitPrice);
                            dbs.AddInParameter(cmdctn4, "@QUANTITY", DbType.Decimal, b.Quantity);
                            dbs.AddInParameter(cmdctn4, "@AMOUNT", DbType.Decimal, b.Amount);
                            dbs.AddInParameter(cmdctn4, "@CURRENCY", DbType.String, b.Currency);
                            dbs.AddInParameter(cmdctn4, "@EXCHANGERATE", DbType.Decimal, b.ExChangerate);
                            dbs.AddInParameter(cmdctn4, "@ENTEROPERATOR", DbType.String, @userid);
                            dbs.AddInParameter(cmdctn4, "@ENTERDATE", DbType.Date, DateTime.Now);
                            dbs.AddInParameter(cmdctn4, "@ISOPEN", DbType.String, "0");
                            dbs.AddInParameter(cmdctn4, "@ISADVANCEDPAY", DbType.String, "0");
                            dbs.AddInParameter(cmdctn4, "@SORT", DbType.Int16, b.SORT);
                            dbs.AddInParameter(cmdctn4, "@FEESTATUS", DbType.Int16, 0);
                            dbs.AddInParameter(cmdctn4, "@FEEFRT", DbType.String, b.FeeFrt);
                            dbs.AddInParameter(cmdctn4, "@TAXRATE", DbType.Decimal, 0);
                            dbs.AddInParameter(cmdctn4, "@NOTAXAMOUNT", DbType.Decimal, b.Amount);
                            dbs.AddInParameter(cmdctn4, "@ACCTAXRATE", DbType.Decimal, 0);
                            dbs.AddInParameter(cmdctn4, "@TAXUNITPRICE", DbType.Decimal, b.UnitPrice);
                            dbs.ExecuteNonQuery(cmdctn4, trans);
                        }

                    }

                    // The status change runs last, inside the same transaction, so an order is
                    // marked only when all containers and fees were copied.
                    cmdctn7.Parameters.Clear();
                    dbs.AddInParameter(cmdctn7, "@BSNO", DbType.String, bsno);
                    dbs.ExecuteNonQuery(cmdctn7, trans);
                    trans.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

        }

        /// <summary>
        /// Inserts the given container details into op_seaorder_ctn under bsno, with new CTN_IDs,
        /// in one transaction. It does not call getCNTRTOTAL, so the header's container summary is
        /// left unchanged.
        /// </summary>
        public static DBResult ImportSeaeDetail(String bsno, List<MsOpSeaeDetail> ctnbodyList, String userid)
        {
            DBResult result = new DBResult();

            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand cmdctn2 = dbs.GetSqlStringCommand(@"insert into op_seaorder_ctn (CTN_ID,BSNO,CTNCODE,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK) 
                            values (@CTN_ID,@BSNO,@CTNCODE,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK) ");

                    if (ctnbodyList != null)
                    {
                        foreach (MsOpSeaeDetail b in ctnbodyList)
                        {
                            string strGID = System.Guid.NewGuid().ToString();
                            cmdctn2.Parameters.Clear();
                            dbs.AddInParameter(cmdctn2, "@CTN_ID", DbType.String, strGID);
                            dbs.AddInParameter(cmdctn2, "@BSNO", DbType.String, bsno);
                            dbs.AddInParameter(cmdctn2, "@CTNCODE", DbType.String, b.CTNCODE);
                            dbs.AddInParameter(cmdctn2, "@CTNALL", DbType.String, b.CTNALL);
                            dbs.AddInParameter(cmdctn2, "@CNTRNO", DbType.String, b.CNTRNO);
                            dbs.AddInParameter(cmdctn2, "@SEALNO", DbType.String, b.SEALNO);
                            dbs.AddInParameter(cmdctn2, "@PKGS", DbType.Int16, b.PKGS);
                            dbs.AddInParameter(cmdctn2, "@KGS", DbType.Decimal, b.KGS);
                            dbs.AddInParameter(cmdctn2, "@CBM", DbType.Decimal, b.CBM);
                            dbs.AddInParameter(cmdctn2, "@REMARK", DbType.String, b.REMARK);
                            dbs.ExecuteNonQuery(cmdctn2, trans);
                        }
                    }


                    trans.Commit();
                    result.Success = true;
                    result.Message = "生成成功" + result.Message;
                    return result;
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "生成过程出现错误，请重试或联系系统管理员";
                    return result;

                }
            }

        }

        /// <summary>
        /// Returns true when ch_fee holds at least one row for BSNO and false otherwise.
        /// </summary>
        public static bool GetFeeCount(string BSNO)
        {
            bool ret = false;//不存在应收费用
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO='" + SqlStr(BSNO) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    int count = Convert.ToInt32(reader["count"]);
                    if (count > 0)
                    {
                        ret = true;
                    }
                }
                reader.Close();
            }
            return ret;
        }
        /// <summary>
        /// 获取datalist
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsOpSubSeaOrder.MsOpSubSeaOrder> GetAuditDataList(string strCondition, string billtype, string userid, string usercode, string companyid, string sort = null)
        {

            // Only BILLTYPE is filtered. Unlike GetDataList there is no company or agent
            // restriction, so the caller's condition alone decides visibility.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = strCondition + "  and BILLTYPE=" + SqlInt(billtype);
            }
            else
            {
                strCondition = " BILLTYPE=" + SqlInt(billtype);
            }



            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ORDNO,BSNO,ORSTATUS,ORTYPE,ORREASON,BSDATE,MBLNO,HBLNO,CUSTOMERNAME");
            strSql.Append(",SHIPPER,CONSIGNEE,NOTIFYPARTY,VESSEL,VOYNO,ETD,ETA,PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE");
            strSql.Append(",PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT");
            strSql.Append(",PREPARDAT,PAYABLEAT,[SERVICE],MARKS,NOPKGS,[DESCRIPTION],GOODSNAME,GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS");
            strSql.Append(",KGS,CBM,TOTALNO,CNTRTOTAL,INPUTBY,CARGOID,DCLASS,DUNNO,REEFERF,TEMPID,TEMPSET,TEMPMAX,TEMPMIN");
            strSql.Append(",REMARK,AUDITOPERATOR,AUDITDATE,DPAGE,DLABEL,LINKMAN,BILLTYPE,COMPANYID,AGENTID,SPCHARGE");
            // Status labels are always the Chinese set, and status '0' carries a different label
            // here than in the other header queries.
            strSql.Append(",(CASE ORSTATUS WHEN '0' THEN '引入' WHEN '1' THEN '提交' WHEN '2' THEN '驳回' else '录入' end) as ORSTATUSREF  ");
            strSql.Append(",(SELECT [NAME] from company where GID=B.COMPANYID ) as COMPANY  ");
            strSql.Append(",(SELECT [NAME] from company where GID=B.AGENTID) as AGENT  ");
            strSql.Append(" from op_sub_seaorder B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            String strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// These lookups return one EDI code by exact match, "" when there is none and the last row
        /// read when there are several. The EDI writers call them once per record line, so each
        /// call is a separate query.
        /// </summary>
        public static String GetVesselEdi(String Vessel)
        {
            string strRet = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from code_vessel where Vessel='" + SqlStr(Vessel) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["EDICODE"]);
                }
                reader.Close();
            }


            return strRet;
        }
        public static String GetPackageEDICode(String Package)
        {
            string strRet = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from CODE_PACKAGE where PKGS='" + SqlStr(Package) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["EDICODE"]);
                }
                reader.Close();
            }


            return strRet;
        }

        public static String GetCtnEDICode(String Ctn)
        {
            string strRet = "";
            // Escapes quotes the same way as SqlStr, but a null Ctn throws NullReferenceException
            // here instead of becoming "".
            Ctn = Ctn.Replace("'", "''");
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from code_ctn where CTN='" + Ctn + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["EDICODE"]);
                }
                reader.Close();
            }


            return strRet;
        }

        public static decimal GetCtnWeight(String Ctn)
        {
            // Returns 0 when the container type is unknown. A NULL CTNWEIGHT throws
            // InvalidCastException.
            decimal ret = 0;
            Ctn = Ctn.Replace("'", "''");
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select CTNWEIGHT from code_ctn where CTN='" + Ctn + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ret = Convert.ToDecimal(reader["CTNWEIGHT"]);
                }
                reader.Close();
            }
            return ret;
        }

        public static String GetFrtEDICode(String FRT)
        {
            // Starts from "P", so an unknown freight term yields "P" instead of "".
            string strRet = "P";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from code_frt where FRT='" + SqlStr(FRT) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["EDICODE"]);
                }
                reader.Close();
            }
            return strRet;
        }

        public static String GetLaneEDICode(String lane)
        {
            string strRet = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from code_lanes where lane='" + SqlStr(lane) + "'");
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    strRet = Convert.ToString(reader["EDICODE"]);
                }
                reader.Close();
            }
            return strRet;
        }


        /// <summary>
        /// Escapes the EDI separator characters with "?". The "?" itself is doubled first, because
        /// otherwise the escapes added for ":", "+" and ";" would be doubled again. "A:B?" becomes
        /// "A?:B??", and null throws.
        /// </summary>
        public static string formatEdiStr(string str)
        {
            return str.Replace("?", "??").Replace(":", "?:").Replace("+", "?+").Replace(";", "?;");
        }

        /// <summary>
        /// Splits text into lines of at most length characters, breaking only after the characters
        /// tested in the loop. Input lines already short enough are kept whole. Longer ones are
        /// rebuilt word by word, and a single word longer than length is still emitted whole.
        /// </summary>
        public static List<string> formatlengthStr(string str, int length)
        {
            // Same line-splitting step as SetDefArrivalData: line feeds become backslashes and
            // carriage returns become spaces, then the text is split on backslash. Empty input
            // gives one empty line, not an empty list.
            str = str.Replace("\n", @"\");
            str = str.Replace("\r", " ");
            String[] DescList = str.Split('\\');
            string currentLine = "";
            string longLine = "";
            string word = "";//切词中转
            char[] endstr = new char[] { ' ', ';', ',', '.', ':', '/', '(', ')', '?', '+', '-' };
            List<string> ret = new List<string>();
            for (int i = 0; i <= DescList.Length - 1; i++)
            {
                if (DescList[i].Length <= length)
                {
                    ret.Add(DescList[i]);
                }
                else
                {
                    longLine = DescList[i];
                    for (int j = 0; j < longLine.Length; j++)
                    {
                        word += longLine[j];
                        if (longLine[j] == ' ' || longLine[j] == ':' || longLine[j] == ',' || longLine[j] == '.' || longLine[j] == ':' || longLine[j] == '/' || longLine[j] == '?' || longLine[j] == ')' || longLine[j] == '}' || longLine[j] == '+' || longLine[j] == '-')
                        {
                            // With length 10 and "HELLO WORLD FOO": "HELLO " fits (6 characters).
                            // Adding "WORLD " would make 12, so "HELLO " is emitted and "WORLD "
                            // starts the next line. The trailing "FOO" has no break character, so
                            // it is joined after the loop, giving "HELLO " and "WORLD FOO".
                            if (currentLine.Length + word.Length <= length)
                            {
                                currentLine = currentLine + word;
                            }
                            else
                            {
                                ret.Add(currentLine);
                                currentLine = word;
                            }
                            word = "";
                        }
                    }
                    // After the loop, the unfinished last word is placed, and the current line is
                    // flushed first if the word does not fit. Both buffers are then reset so the
                    // next long input line starts clean.
                    if (currentLine.Length + word.Length > length)
                    {
                        ret.Add(currentLine);
                        currentLine = "";
                    }
                    currentLine = currentLine + word;
                    if (currentLine != "")
                        ret.Add(currentLine);
                    currentLine = "";
                    word = "";
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes exactly lineCount slots, each followed by ":". Missing lines leave an empty slot
        /// and extra lines are dropped, so ["A","B"] with 5 gives "A:B::::".
        /// </summary>
        public static string formatListStr(List<string> DestList, int lineCount)
        {
            string str = "";
            for (int i = 0; i < lineCount; i++)
            {
                if (DestList.Count > i)
                {
                    str = str + DestList[i] + ":";
                }
                else
                    str += ":";
            }
            return str;
        }

        /// <summary>
        /// Breaks an input string into a notepad style display
        /// by placing a carriage return every "maximum length" number of characters,
        /// and ONLY at the end of a word.
        /// </summary>
        /// <param name="SubjectString">The string you want to evaluate.</param>
        /// <param name="lineLength">The maximum number of characters you want between carriage returns.</param>
        /// <returns>A string with carriage returns every "maximum length" characters.</returns>
        public static string BreakLongString(string SubjectString, int lineLength)
        {
            // Each inserted line break shifts later positions right by one, so iInsertCounter
            // offsets every stored index. Breaks recorded at 4 and 8 in the original land at 4 and
            // 9 in the builder.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(SubjectString);
            int iInsertCounter = 0;
            ArrayList insertLocations = buildInsertIndexList(SubjectString, lineLength);

            for (int i = 0; i < insertLocations.Count; i++)
            {
                sb.Insert((int)insertLocations[i] + iInsertCounter, '\n');
                iInsertCounter++;
            }

            return sb.ToString();
        }

        //字符是否是中文
        public static bool IsChinese(char c)
        {
            // Counts any character code above 128, so accented Latin letters and full-width
            // punctuation match as well as Chinese characters.
            return c > 128;
        }
        //字符串是否包含中文字符
        public static bool StringIsChinese(string str)
        {
            // Returns at the first such character. The EDI check uses this to report shipper,
            // consignee, notify, marks and description text.
            bool ret = false;
            for (int i = 1; i < str.Length; i++)
            {
                if (IsChinese(str[i]))
                {
                    ret = true;
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// This function evaluates the incoming string, and determines where carriage returns should be inserted.
        /// </summary>
        /// <param name="str">The string you are evaluating</param>
        /// <param name="maxLen">The number of characters you want each line broken at.</param>
        /// <returns>An ArrayList full of index values of where carriage returns should be inserted</returns>
        private static ArrayList buildInsertIndexList(string str, int maxLen)
        {
            // Counts display width, with wide characters as 2 and others as 1. Once the running
            // width passes maxLen, the current index is recorded and the count restarts at 0.
            int iLineCounter = 0;
            ArrayList alInsertLocations = new ArrayList();

            for (int i = 1; i < str.Length; i++)
            {
                if (IsChinese(str[i]))
                {
                    iLineCounter = iLineCounter + 2;
                }
                else
                {
                    iLineCounter++;
                }
                // For "ABCDE" with maxLen 3, the counter reaches 4 at "E", so the only break is
                // recorded at index 4 and BreakLongString returns "ABCD", a line break, then "E".
                if (iLineCounter > maxLen)
                {
                    iLineCounter = 0;
                    alInsertLocations.Add(i);
                }
            }
            return alInsertLocations;
        }

        /// <summary>
        /// Null or empty gives "". Otherwise Convert.ToDateTime parses using the current culture,
        /// and unparseable text throws FormatException, unlike getDate, which returns null.
        /// </summary>
        public static string GetDateStr(string datestr, string dateformat)
        {
            string str = "";
            if (datestr == null || datestr == "")
            {
                str = "";
            }
            else
            {
                str = Convert.ToDateTime(datestr).ToString(dateformat);
            }
            return str;
        }
        /// <summary>
        /// Checks each order for the fields the EDI writers use and returns every problem, each
        /// starting with "|". An empty string means all orders passed.
        /// </summary>
        public static string IsCreateEdiWD(List<MsOpSubSeaOrder> headData)
        {
            string str = "";
            foreach (MsOpSubSeaOrder bh in headData)
            {
                if (bh.MBLNO == null || bh.MBLNO == "")
                {
                    str += "|MBLNO Can't Empty";
                }
                if (bh.BLFRT == null || bh.BLFRT == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "PREPAID OR COLLECT Can't Empty";
                }
                if (bh.VESSEL == null || bh.VESSEL == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "Vessel Can't Empty";
                }
                if (bh.VOYNO == null || bh.VOYNO == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "VoyNo Can't Empty";
                }
                if (bh.PORTLOADID == null || bh.PORTLOADID == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "PORTLOAD CODE Can't Empty";
                }
                if (bh.PORTLOAD == null || bh.PORTLOAD == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "PORTLOAD Can't Empty";
                }
                // A missing ETD returns at once, skipping the remaining checks for that order and
                // for every later order.
                if (bh.ETD == null || bh.ETD == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "ETD  Can't Empty";
                    return str;
                }
                if (bh.PORTDISCHARGEID == null || bh.PORTDISCHARGEID == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "PORTDISCHARGE CODE Can't Empty";
                }
                if (bh.DESTINATION == null || bh.DESTINATION == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "PORTDISCHARGE  Can't Empty";
                }
                if (bh.DESCRIPTION == null || bh.DESCRIPTION == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "DESCRIPTION Can't Empty";
                }
                if (bh.MARKS == null || bh.MARKS == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "MARKS Can't Empty";
                }
                if (bh.CARGOID == null || bh.CARGOID == "")
                {
                    str += "|MBLNO：" + bh.MBLNO + "CARGO CODE Can't Empty";
                }
                // CARGOID "D" also requires DCLASS and DUNNO, and "R" requires TEMPSET. These
                // match the extra 43 records the writers produce for those cargo kinds.
                if (bh.CARGOID == "D")
                {
                    if (bh.DCLASS == null || bh.DCLASS == "")
                    {
                        str += "|MBLNO：" + bh.MBLNO + " DANGEROUS CLASS Can't Empty";
                    }
                    if (bh.DUNNO == null || bh.DUNNO == "")
                    {
                        str += "|MBLNO：" + bh.MBLNO + "UNDG NO. Can't Empty";
                    }
                }
                if (bh.CARGOID == "R")
                {
                    if (bh.TEMPSET == null || bh.TEMPSET == "")
                    {
                        str += "|MBLNO：" + bh.MBLNO + "设置温度不能为空";
                    }
                }
                // Loads the order's containers. An order with none, or any container without a
                // number, is reported.
                List<MsOpSubSeaOrderCtn> ctncodeList = GetBodyList("BSNO='" + SqlStr(bh.BSNO) + "'");
                if (ctncodeList.Count == 0)
                {
                    str += "|MBLNO：" + bh.MBLNO + "CTN DETTAIL Can't Empty";
                }
                foreach (MsOpSubSeaOrderCtn b in ctncodeList)
                {
                    if (b.CNTRNO == null || b.CNTRNO == "")
                    {
                        str += "|MBLNO：" + bh.MBLNO + "CNTRNO Can't Empty";
                    }
                }
                // Uses StringIsChinese, so any character above code 128 in these texts is
                // reported.
                if (StringIsChinese(bh.SHIPPER))
                {
                    str += "|MBLNO：" + bh.MBLNO + "SHIPPER Can't Contains Special Word";
                }
                if (StringIsChinese(bh.CONSIGNEE))
                {
                    str += "|MBLNO：" + bh.MBLNO + "CONSIGNEE Can't Contains Special Word";
                }
                if (StringIsChinese(bh.NOTIFYPARTY))
                {
                    str += "|MBLNO：" + bh.MBLNO + "NOTIFYPARTY Can't Contains Special Word";
                }
                if (StringIsChinese(bh.MARKS))
                {
                    str += "|MBLNO：" + bh.MBLNO + "MARKS Can't Contains Special Word";
                }
                if (StringIsChinese(bh.DESCRIPTION))
                {
                    str += "|MBLNO：" + bh.MBLNO + "DESCRIPTION Can't Contains Special Word";
                }
            }
            return str;
        }
        /// <summary>
        /// Writes one manifest text file for all given orders and returns its path. The first order
        /// supplies the header records 00, 10 and 11. Each order then writes its bill, port, party,
        /// cargo, marks, description and container records, and a final 99 record carries liCount.
        /// IsCreateEdiWD reports the missing fields this writer relies on.
        /// </summary>
        public static string CreateEdiWD(List<MsOpSubSeaOrder> headData,string usercode, string path, string mblno, CodeFtpSet ftpset)
        {
            // The file name is mblno plus a millisecond timestamp, so repeated runs give distinct
            // names. A file that already has the same name is deleted before writing.
            string paths = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (System.IO.File.Exists(paths))
            {
                System.IO.File.Delete(paths);
            }
            System.IO.FileStream fs = new System.IO.FileStream(paths, System.IO.FileMode.Create);
            // Encoding.Default writes with the machine's ANSI code page.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);
            int liCount = 0;
            string testflag = "9";
            bool isFirstBill = true;
            foreach (MsOpSubSeaOrder bh in headData)
            {
                if (isFirstBill)
                {
                    // The 00 header carries the sender and receiver codes from ftpset, the current
                    // time and the first order's load port code.
                    sw.WriteLine("00:PENSUM:MANIFEST:" + testflag + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmm") + ":" + bh.PORTLOADID + "::2.0'");
                    liCount++;
                    sw.WriteLine("10:" + GetVesselEdi(bh.VESSEL) + ":" + bh.VESSEL + "::" + bh.VOYNO + "::::" + GetDateStr(bh.ETD, "yyyyMMddHHmmss") + ":" + bh.PORTLOADID + ":" + bh.PORTLOAD + ":::1'");
                    isFirstBill = false;
                    sw.WriteLine("11:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":::" + GetDateStr(bh.ETD, "yyyyMMddHHmmss") + "::'");
                    liCount += 2;
                }

                // The freight code is "C" only when BLFRT contains "FREIGHT COLLECT" and "P"
                // otherwise. BLFRT must not be null.
                string strFrt = "P";
                if (bh.BLFRT.IndexOf("FREIGHT COLLECT") >= 0)
                    strFrt = "C";

                // The bill record repeats the load port as both receipt and loading place and
                // carries the ETD as yyyyMMddHHmmss.
                sw.WriteLine("12:" + bh.MBLNO.Trim() + "::::" + bh.PORTLOADID + ":" + bh.PORTLOAD + ":" + bh.PORTLOADID + ":" + bh.PORTLOAD + ":" + bh.SERVICE + ":" + strFrt + ":" + GetDateStr(bh.ETD, "yyyyMMddHHmmss") + "::::::::::'");
                sw.WriteLine("13:" + bh.PORTDISCHARGEID + ":" + bh.PORTDISCHARGE + ":" + bh.PORTDISCHARGEID + ":" + bh.PORTDISCHARGE + "::::" + bh.ISSUEPLACE + "::::'");

                string strLine = "";
                strLine = formatEdiStr(bh.SHIPPER);
                // Each party is escaped, wrapped at 35 characters and written as exactly five
                // slots. Lines past the fifth are dropped.
                List<string> LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    sw.WriteLine("16::" + formatListStr(LineList, 5) + ":::::'");
                }

                strLine = formatEdiStr(bh.CONSIGNEE);
                LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    sw.WriteLine("17::" + formatListStr(LineList, 5) + ":::::'");
                }

                strLine = formatEdiStr(bh.NOTIFYPARTY);
                LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    sw.WriteLine("18::" + formatListStr(LineList, 5) + ":::::'");
                }


                // An empty CARGOID is treated as "S", so only an explicit "D" adds the dangerous
                // goods record.
                string strCargoID = bh.CARGOID;
                if (strCargoID == "")
                    strCargoID = "S";
                sw.WriteLine("41:1::" + bh.PKGS.ToString() + ":" + GetPackageEDICode(bh.KINDPKGS) + ":" + bh.KINDPKGS + ":" + bh.KGS.ToString() + "::" + bh.CBM.ToString() + "::::'");
                // This step counts the six per-order records 12, 13, 16, 17, 18 and 41 at once.
                liCount += 6;

                if (strCargoID == "D")
                {
                    sw.WriteLine("43::" + bh.DCLASS + ":none:" + bh.DUNNO + ":none:::::::::'");
                    liCount++;
                }

                strLine = formatEdiStr(bh.MARKS);
                LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    sw.WriteLine("44::" + formatListStr(LineList, 5) + "'");
                    liCount++;
                }

                strLine = formatEdiStr(bh.DESCRIPTION);
                LineList = formatlengthStr(strLine, 35);
                string strDesc = "";
                int descCount = 0;
                if (LineList.Count != 0)
                {
                    for (int j = 0; j < LineList.Count; j++)
                    {
                        if (descCount <= 4)
                        {
                            if (descCount == 0)
                                strDesc = "47:" + LineList[j] + ":";
                            else if (descCount == 4)
                                strDesc += LineList[j];
                            else
                                strDesc = strDesc + LineList[j] + ":";
                        }
                        else
                        {
                            descCount = 0;
                            sw.WriteLine(strDesc + "'");
                            strDesc = "47:" + LineList[j] + ":";
                            liCount++;
                        }
                        descCount++;
                    }
                }
                if (strDesc != "")
                {
                    sw.WriteLine(strDesc + "'");
                    liCount++;
                }

                List<MsOpSubSeaOrderCtn> ctncodeList = GetBodyList("BSNO='" + SqlStr(bh.BSNO) + "'");
                foreach (MsOpSubSeaOrderCtn b in ctncodeList)
                {
                    // The quantity field is 1 for an empty container ("E") and PKGS for any other.
                    // A full container ("F") also gets a 52 seal record.
                    string strFE = "0";
                    if (b.STATUS == "E")
                    {
                        strFE = "1";
                    }
                    else
                        strFE = b.PKGS.ToString();

                    sw.WriteLine("51:1:" + b.CNTRNO + ":" + b.SEALNO + ":" + b.CTNALL + ":" + b.STATUS + ":" + strFE + ":" + b.KGS.ToString() + "::" + b.CBM.ToString() + ":::::::2'");
                    if (b.STATUS == "F")
                        sw.WriteLine("52:M:SH:" + b.SEALNO + "'");
                    liCount += 2;
                }
            }
            // The closing 99 record counts itself. Take one order with one-line marks and
            // description, no dangerous cargo and two full containers: it gives 3 + 6 + 1 + 1 + 4
            // + 1 = 16.
            liCount++;
            sw.WriteLine("99:" + liCount.ToString() + "'");

            sw.Close();
            fs.Close();
            return paths;
        }

        /// <summary>
        /// Writes a second manifest layout to a new file. It starts with header 00, then the first
        /// order's vessel 10 and 11 records. Each order adds bill 12, ports 13, two fixed 14
        /// records, parties, cargo 41, container numbers 42, an optional 43, marks 44, description
        /// 47, and 51 and 52 for every container. The file ends with 99.
        /// </summary>
        public static string CreateEdiWD2(List<MsOpSubSeaOrder> headData,  string usercode,string path, string mblno, CodeFtpSet ftpset)
        {
            string paths = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (System.IO.File.Exists(paths))
            {
                System.IO.File.Delete(paths);
            }
            System.IO.FileStream fs = new System.IO.FileStream(paths, System.IO.FileMode.Create);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);
            int liCount = 1;
            // The counter starts at 1 so that this 00 header is included in the 99 total.
            sw.WriteLine("00:CN1101::9:" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ":1.0'");
            bool isFirstBill = true;
            foreach (MsOpSubSeaOrder bh in headData)
            {
                if (isFirstBill)
                {
                    // Dates in this layout use yyyyMMddHHmm followed by the fixed suffix 086.
                    sw.WriteLine("10:" + GetVesselEdi(bh.VESSEL) + ":" + bh.VESSEL + "::" + bh.VOYNO + "::::" + GetDateStr(bh.ETD, "yyyyMMddHHmm") + "086:" + bh.PORTLOADID + ":" + bh.PORTLOAD + "::::1'");
                    sw.WriteLine("11:SOF::" + ftpset.SENDCODE + "::" + bh.PORTDISCHARGEID + ":" + GetDateStr(bh.ETA, "yyyyMMddHHmm") + "086'");
                    isFirstBill = false;
                }
                string strFrt = "";
                string strService = "";
                // "FREIGHT PREPAID" gives "PO", otherwise "FREIGHT COLLECT" gives "CC", otherwise
                // "PO". A text containing both gives "PO" because the prepaid test runs first.
                if (bh.BLFRT.IndexOf("FREIGHT PREPAID") >= 0)
                    strFrt = "PO";
                else if (bh.BLFRT.IndexOf("FREIGHT COLLECT") >= 0)
                    strFrt = "CC";
                else
                    strFrt = "PO";

                // SERVICE is compared case-insensitively with four phrases, mapping to 10, 27, 28
                // or 29. Anything else, an empty value included, gets 10, and null throws.
                if (bh.SERVICE.ToUpper() == "PORT TO PORT")
                    strService = "10";
                else if (bh.SERVICE.ToUpper() == "DOOR TO DOOR")
                    strService = "27";
                else if (bh.SERVICE.ToUpper() == "DOOR TO PIER")
                    strService = "28";
                else if (bh.SERVICE.ToUpper() == "PIER TO DOOR")
                    strService = "29";
                else
                    strService = "10";
                // The bill record packs the delivery place, load port, service and freight codes,
                // ETD, HBLNO and the package totals with their EDI package code.
                sw.WriteLine("12:" + bh.MBLNO.Trim() + "::::" + bh.PLACEDELIVERYID + ":" + bh.PLACEDELIVERY + ":" + bh.PORTLOADID + ":" + bh.PORTLOAD + ":" + strService + ":" + strFrt + ":" + GetDateStr(bh.ETD, "yyyyMMddHHmm") + "086:::::" + bh.HBLNO + ":" + bh.PKGS.ToString() + ":" + GetPackageEDICode(bh.KINDPKGS).Trim() + ":" + bh.KGS.ToString() + ":::::::001'");
                sw.WriteLine("13:" + bh.PORTDISCHARGEID + ":" + bh.PORTDISCHARGE + ":" + bh.DESTINATIONID + ":" + bh.DESTINATION + ":::JP:::" + GetDateStr(bh.ETA, "yyyyMMdd") + "::'");
                
                sw.WriteLine("14:JP'");
                sw.WriteLine("14:CN'");

                string strLine = "";
                strLine = formatEdiStr(bh.SHIPPER);
                List<string> LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    // Parties get two 35-character slots in this layout instead of five.
                    sw.WriteLine("16::" + formatListStr(LineList, 2) + "::::::::'");
                }

                strLine = formatEdiStr(bh.CONSIGNEE);
                LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    sw.WriteLine("17::" + formatListStr(LineList, 2) + "::::::::'");
                }

                strLine = formatEdiStr(bh.NOTIFYPARTY);
                LineList = formatlengthStr(strLine, 35);
                if (LineList.Count != 0)
                {
                    sw.WriteLine("18::" + formatListStr(LineList, 2) + "::::::::'");
                }

                string strCargoID = bh.CARGOID;
                if (strCargoID == "")
                    strCargoID = "S";

                sw.WriteLine("41:1::" + bh.PKGS.ToString() + ":" + GetPackageEDICode(bh.KINDPKGS).Trim() + ":" + bh.KINDPKGS + ":" + bh.KGS.ToString() + ":" + bh.KGS.ToString() + ":" + bh.CBM.ToString() + ":::'");
                liCount += 10;

                // The containers are read once and reused for the 42 number records and for the
                // later 51 and 52 records.
                List<MsOpSubSeaOrderCtn> ctncodeList = GetBodyList("BSNO='" + SqlStr(bh.BSNO) + "'");
                foreach (MsOpSubSeaOrderCtn b in ctncodeList)
                {
                    sw.WriteLine("42:" + b.CNTRNO + "'");
                    liCount += 1;
                }
                // Dangerous cargo writes class and UN number, and refrigerated cargo writes the
                // set temperature instead. Other cargo writes no 43 record.
                if (bh.CARGOID == "D")
                {
                    sw.WriteLine("43:" + bh.DCLASS + ":none:" + bh.DUNNO + ":none::::::::::::'");
                    liCount++;
                }
                else if (bh.CARGOID == "R")
                {
                    sw.WriteLine("43:::::::::C:" + bh.TEMPSET + "::::::'");
                    liCount++;
                }

                // Marks and description go on one line each: separators are escaped, then line
                // breaks become spaces, with no wrapping.
                sw.WriteLine("44:" + formatEdiStr(bh.MARKS).Replace("\r\n", " ").Replace("\n", " ") + "'");
                sw.WriteLine("47:" + formatEdiStr(bh.DESCRIPTION).Replace("\r\n", " ").Replace("\n", " ") + "'");
                liCount += 2;
                foreach (MsOpSubSeaOrderCtn b in ctncodeList)
                {
                    // Status "E" maps to 4, and "F" or any other status maps to 5.
                    string strFE = "5";
                    if (b.STATUS == "E")
                    {
                        strFE = "4";
                    }
                    if (b.STATUS == "F")
                    {
                        strFE = "5";
                    }

                    // CTNALL is translated through GetCtnEDICode, one query per container, and
                    // every container also gets a 52 seal record.
                    sw.WriteLine("51:1:" + b.CNTRNO + ":" + b.SEALNO + ":" + GetCtnEDICode(b.CTNALL) + ":" + strFE + ":" + b.PKGS.ToString() + ":" + b.KGS.ToString() + ":0:" + b.CBM + ":::::::2'");
                    sw.WriteLine("52:" + b.SEALNO + ":M:CA'");
                    liCount += 2;
                }
            }
            sw.WriteLine("99:" + liCount.ToString() + "'");
            sw.Close();
            fs.Close();
            return paths;
        }

        /// <summary>
        /// Returns a WHERE fragment that limits orders by the user's visible range in
        /// VW_User_Authority. tb "audit" reads the audit module's setting, and anything else reads
        /// the list module's.
        /// </summary>
        public static String GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string ret = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            if (tb == "audit")
            {
                strSql.Append("  where [NAME]='modSeaeOrderAudit' and USERID='" + SqlStr(userid) + "' and ISDELETE=0");
            }
            else
            {
                strSql.Append("  where [NAME]='modSeaeOrderList' and USERID='" + SqlStr(userid) + "' and ISDELETE=0");
            } 
            
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database database = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    VISIBLERANGE = Convert.ToString(reader["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(reader["OPERATERANGE"]);
                    // Only the first authority row is used. No row leaves both ranges at "4".
                    break;
                }
                reader.Close();
            }

            // "4" yields "1=2", which no row satisfies. "3" limits to orders where this user is OP
            // or SALE. "2" allows the users of the same company and department, and "1" all users
            // of the company. Any other value returns "", so no restriction is added.
            if (VISIBLERANGE == "4")
            {
                ret = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {
                ret = " (OP='" + SqlStr(username) + "' OR SALE='" + SqlStr(username) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA da = new RangeDA();
                String deptname = da.GetDEPTNAME(userid);
                StringBuilder strSql2 = new StringBuilder();
                strSql2.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')");
                Database database2 = DatabaseFactory.CreateDatabase();

                using (IDataReader reader = database2.ExecuteReader(CommandType.Text, strSql2.ToString()))
                {
                    ret = "";
                    while (reader.Read())
                    {
                        if (ret == "")
                        {
                            // Builds "(OP='x' OR SALE='x' or OP='y' OR SALE='y' ...)". The first
                            // name adds the opening parenthesis and it is closed after the loop;
                            // names are quoted with SqlStr.
                            ret = " (OP='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "' OR SALE='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "'";
                        }
                        else
                        {
                            ret = ret + " or OP='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "' OR SALE='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "' ";
                        }
                    }
                    ret += ")";
                    reader.Close();
                }
            }
            else if (VISIBLERANGE == "1")
            {
                RangeDA da = new RangeDA();
                StringBuilder strSql2 = new StringBuilder();
                
                strSql2.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') ");
                Database database2 = DatabaseFactory.CreateDatabase();

                using (IDataReader reader = database2.ExecuteReader(CommandType.Text, strSql2.ToString()))
                {
                    ret = "";
                    while (reader.Read())
                    {
                        if (ret == "")
                        {
                            ret = " (OP='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "' OR SALE='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "'";
                        }
                        else
                        {
                            ret = ret + " or OP='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "' OR SALE='" + SqlStr(Convert.ToString(reader["SHOWNAME"])) + "'";
                        }
                    }
                    ret += ")";
                    reader.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// 根据 ETD 生成提单编号
        /// ETD 2014-12-3
        /// 生成规则
        /// CWJIS+年（两位数）+月（两位数）+流水号（4位数）比如：CWJIS14120037
        /// </summary>
        public static String getREFNo(string strETD)
        {
            // strETD must parse as a date, or Convert.ToDateTime throws. The new number is one
            // above the highest REFNO with the same year-month prefix, so a latest "CWJIS14120009"
            // gives "CWJIS14120010". With none, counting starts at 1.
            DateTime strETD_Date = Convert.ToDateTime(strETD.Trim());
            string strYear = strETD_Date.ToString("yy"); /*年*/
            string strMonth = strETD_Date.ToString("MM"); /*月*/
            string strYM = strYear + strMonth;
            int iLogTotal = 4;
            int iLogNoDate = 0;
            string strTop = "CWJIS" + strYM;
            string strZero = "";

            T_ALL_DA da = new T_ALL_DA();
            strZero = da.GetStrSQL("REFNO", "select top 1 REFNO from [op_sub_seaorder_arrival] where REFNO like '" + strTop.Trim() + "%' order by REFNO DESC");
            if (strZero == "")
            {
                strZero = "1";
            }
            else
            {
                // Replace strips the prefix and leaves the numeric tail, which int.Parse reads. A
                // tail that is not numeric throws FormatException.
                strZero = strZero.Replace(strTop.Trim(), "");
                iLogNoDate = int.Parse(strZero.Trim());
                iLogNoDate++;
                strZero = iLogNoDate.ToString();
            }

            //补零
            for (int i = 0, j = (iLogTotal - strZero.Length); i < j; i++)
            {
                // Pads the sequence to 4 digits, so 7 becomes "0007". Past 9999 the loop adds no
                // zeros and the number grows to 5 digits.
                strZero = "0" + strZero;
            }
            //原单号+流水号
            strTop += strZero;
            return strTop;
        }

        /// <summary>
        /// Inserts one container per table row with a non-empty "CONTAINER NO", all in one
        /// transaction, then rebuilds CNTRTOTAL. Any failure, a missing column included, returns
        /// false with the exception message in msg. A null table throws ArgumentNullException
        /// before any database work.
        /// </summary>
        public static bool ImportCtnData(String bsno, System.Data.DataTable table, out string msg, out List<MsOpSubSeaOrderCtn> headList)
        {
            bool bRet = false;
            msg = "";
            headList = new List<MsOpSubSeaOrderCtn>();
            if (table == null)
                throw new ArgumentNullException("table");
            List<string> list = new List<string>();
            Database dbs = DatabaseFactory.CreateDatabase();            
            // i numbers rows from 1 and also increments for blank rows, so CTNCODE keeps the sheet
            // row position. A blank second row makes the third row's container code "3".
            int i = 1;
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {                    
                    foreach (DataRow row in table.Rows)
                    {                        
                        string cntrno = Convert.ToString(row["CONTAINER NO"]);
                        if (cntrno != "")
                        {
                            string strSize = Convert.ToString(row["SIZE"]);
                            string strType = Convert.ToString(row["TYPE"]);

                            string ctnall = "";
                            // SIZE and TYPE pairs map to codes: DR with 22 gives 20GP; with size
                            // 40 or 42, DR gives 40GP, HC gives 40HC and HR gives 40HR. Any other
                            // pair is concatenated, so "45" and "RF" give "45RF".
                            if (strType == "DR" && strSize == "22")
                                ctnall = "20GP";
                            else if (strType == "DR" && (strSize == "42" || strSize == "40"))
                                ctnall = "40GP";
                            else if (strType == "HC" && (strSize == "42" || strSize == "40"))
                                ctnall = "40HC";
                            else if (strType == "HR" && (strSize == "42" || strSize == "40"))
                                ctnall = "40HR";
                            else
                                ctnall = strSize + strType;
                            // Seal, package count, remark and source are blank and weight and
                            // volume are 0. STATUS is taken from the sheet's STATUS column.
                            DbCommand cmdd = dbs.GetSqlStringCommand("insert into op_seaorder_ctn (CTN_ID,BSNO,CTNCODE,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,CTNSOURCE,STATUS) values (newid(),'" + SqlStr(bsno) + "','" + i.ToString() + "','" + SqlStr(ctnall) + "','" + SqlStr(Convert.ToString(row["CONTAINER NO"])) + "','','',0,0,'','','" + SqlStr(Convert.ToString(row["STATUS"])) + "')");
                            dbs.ExecuteNonQuery(cmdd, trans);
                        }

                        i++;
                    }
                    trans.Commit();
                    // CNTRTOTAL is rebuilt once, after all inserts are committed, rather than per
                    // row.
                    getCNTRTOTAL(bsno, "op_sub_seaorder");
                    bRet = true;
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    bRet = false;
                    msg = e.Message;
                }
            }

            return bRet;

        }
        /// <summary>
        /// Same import as ImportCtnData, but it reads the AECTNO, AESIZE and AETYPE columns.
        /// </summary>
        public static bool ImportCtnData2(String bsno, System.Data.DataTable table, out string msg, out List<MsOpSubSeaOrderCtn> headList)
        {
            bool bRet = false;
            msg = "";
            headList = new List<MsOpSubSeaOrderCtn>();
            if (table == null)
                throw new ArgumentNullException("table");
            List<string> list = new List<string>();
            Database dbs = DatabaseFactory.CreateDatabase();
            int i = 1;
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (DataRow row in table.Rows)
                    {
                        string cntrno = Convert.ToString(row["AECTNO"]);
                        if (cntrno != "")
                        {
                            string strSize = Convert.ToString(row["AESIZE"]);
                            string strType = Convert.ToString(row["AETYPE"]);

                            string ctnall = "";
                            if (strType == "DR" && strSize == "22")
                                ctnall = "20GP";
                            else if (strType == "DR" && (strSize == "42" || strSize == "40"))
                                ctnall = "40GP";
                            else if (strType == "HC" && (strSize == "42" || strSize == "40"))
                                ctnall = "40HC";
                            else if (strType == "HR" && (strSize == "42" || strSize == "40"))
                                ctnall = "40HR";
                            else
                                ctnall = strSize + strType;
                            // Unlike ImportCtnData, STATUS is always stored empty.
                            DbCommand cmdd = dbs.GetSqlStringCommand("insert into op_seaorder_ctn (CTN_ID,BSNO,CTNCODE,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,CTNSOURCE,STATUS) values (newid(),'" + SqlStr(bsno) + "','" + i.ToString() + "','" + SqlStr(ctnall) + "','" + SqlStr(Convert.ToString(row["AECTNO"])) + "','','',0,0,'','','')");
                            dbs.ExecuteNonQuery(cmdd, trans);
                        }

                        i++;
                    }
                    trans.Commit();
                    getCNTRTOTAL(bsno, "op_sub_seaorder");
                    bRet = true;
                }
                catch (System.Exception e)
                {
                    trans.Rollback();
                    bRet = false;
                    msg = e.Message;
                }
            }

            return bRet;

        }
    }
}
