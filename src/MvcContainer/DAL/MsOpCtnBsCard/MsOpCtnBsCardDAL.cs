/*
 * Reads and writes container cycle records (op_ctnbscard) and their clearing, delivery, repair and
 * repair-image child rows through Enterprise Library's Database, using SQL built as text. Query
 * methods build a SELECT and append the caller's WHERE fragment. The card lists also add a
 * visibility filter from GetRangDAStr. The text then goes to a private Set*Data mapper, which
 * turns each reader row into a model and derives stage, cycle-day, over-day and USD profit fields.
 * Write methods each open their own connection and run parameterised statements inside one
 * transaction; on any exception they roll back and return a failed DBResult with a fixed message.
 * Child rows point to their card through LINKGID, and a GID of "*" or empty marks a row to insert
 * rather than update.
 */
using System;
using System.Data;
using System.Web;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Collections.Generic;
using NPOI.HSSF.Util;
using ICSharpCode.SharpZipLib.Zip;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcContainer.DAL.MsOpCtnBsCard
{
    /// <summary>
    /// Every member is static and the class holds no fields. Each call therefore creates its own
    /// Database from configuration and shares nothing with other calls except the database itself.
    /// </summary>
    public class MsOpCtnBsCardDAL
    {
        /// <summary>
        /// 获取所有船务对接记录OpCtnBsCard
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns></returns>
        public static List<Models.MsOpCtnBsCard.OpCtnBsCard> GetDataList(string strCondition,string pricetype,string companyid,string userid,string username, string sort = null)
        {
            // pricetype is passed to GetRangDAStr as its tb argument. Only the value "index" turns
            // a department-range user into a list of department operators; any other value gives a
            // company filter for that range.
            string ss = GetRangDAStr(pricetype, userid, username,companyid);
            if (!string.IsNullOrEmpty(ss))
            {
                // The visibility filter is joined after the caller's condition with " and ". With
                // no caller condition the filter alone becomes the WHERE text. When both are
                // empty, no WHERE is added and every card is returned.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + ss;
                }
                else
                {
                    strCondition = ss;
                }
            }

            // This column list must cover every name SetData reads, including the computed
            // INPUTBYREF, AUDITBYREF, NPORTLOAD_CNT_TIME, NETD and PREGOODSNAME. A name missing
            // here makes the reader's indexer throw on the first row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[CTNNO],[CTNPROP],[BSNO],[APPLYNO],[CUSTOMERNAME],[GOODSNAME] ,[ETD]");
            strSql.Append(",[ETA],[AGENTNAME],[CUR_PORT],[CYCLE_DAY],[IS_RETURE_EMPTY],[IS_BOOKING],[I_CUSTNO]");
            strSql.Append(",[I_ETD],[I_ETA],[I_MBLNO],[I_CUSTNAME],[I_CARRIER],[I_CONTRACT],[I_PORTLOAD_CNT_TIME]");
            strSql.Append(",[I_PORTLOAD],[I_ARRIVALDATE],[I_DEST_CNT_TIME],[I_DEST_RTCNT_TIME],[I_DESTPORT_STATOIN]");
            strSql.Append(",[I_DESTPORT],[CUSTNO],[OP],[BOOKGOODNAME],[TRUCKNAME],[TRUCKLINKNAME],[TRUCKLINKTEL]");
            strSql.Append(",[CURSTATOIN],[LOADADDR],[CUSTOMGOODNAME],[MBLNO],[CARRIER],[PORTLOAD_STATOIN]");
            strSql.Append(",[PORTLOAD_CNT_TIME],[LOADFACTORY],[PORTLOAD],[PORTLOAD_FREE_DAYS],[PORTLOAD_OVER_DAYS]");
            strSql.Append(",[PORTLOAD_OVER_DAYS_FEE],[PORTLOAD_OVER_DAYS_AMT],[DESTPORT],[ARRIVALDATE],[DESTAGENTNAME]");
            strSql.Append(",[DEST_CNT_TIME],[DEST_RTCNT_TIME],[DESTPORT_STATOIN],[DESTPORT_FREE_DAYS],[DESTPORT_OVER_DAYS]");
            strSql.Append(",[DESTPORT_OVER_DAYS_FEE],[DESTPORT_OVER_DAYS_AMT],[DETAIN_CTN_DAYS],[PRE_CNT_TIME],[AUDITBY]");
            strSql.Append(",AUDITSTATUS,[AUDITTIME],[AUDITRESULT],[REMARKS],[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(",ISCLOSE,CLOSEDATE,REPAIRSTATUS,CLEARINGSTATUS,IS_POD_CLEAN,IS_PUTCTN,PUTCTNDATE");

            // Both correlated subqueries turn the INPUTBY and AUDITBY user GIDs into display
            // names. A GID with no matching user yields NULL, which SetData's Convert.ToString
            // turns into an empty string.
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            // NPORTLOAD_CNT_TIME is the earliest load-port gate-in time among other cards for the
            // same container that lies strictly after this card's gate-in, i.e. the start of the
            // container's next cycle. For cards at day 0, day 30 and day 55 this gives day 30 for
            // the first card and NULL for the last.
            strSql.Append(",(select TOP 1 PORTLOAD_CNT_TIME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NPORTLOAD_CNT_TIME");
            // NETD is the ETD of that same next card, found with the same filter and ordering.
            // SetData and SetFeeData measure the sailing-to-sailing cycle with it.
            strSql.Append(",(select TOP 1 ETD FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NETD");
            // PREGOODSNAME is the goods of the latest earlier card for this container, because the
            // order is descending, so it shows what the container carried last time. A card whose
            // own gate-in time is NULL matches no neighbour, since comparisons with NULL are never
            // true.
            strSql.Append(",(select TOP 1 GOODSNAME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME<b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME DESC) as PREGOODSNAME");
            strSql.Append(" from op_ctnbscard b ");
                

            // strCondition is pasted in as raw SQL, so it must be a complete predicate with its
            // own quoting. Card columns can be qualified with the alias b.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // The ORDER BY text comes from DatasetSort.Getsortstring. When that returns null or
            // empty, rows fall back to the newest INPUTTIME first.
            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC ");
            }

            // SetData runs the query on the default connection and derives the computed fields row
            // by row.
            return SetData(strSql);
        }

        /// <summary>
        /// 获取所有船务对接记录OpCtnBsCard
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns></returns>
        public static string GetDataListStr(string strCondition, string pricetype, string companyid, string userid, string username, string sort = null)
        {
            // Builds the same filtered and sorted query as GetDataList but returns the SQL text
            // instead of running it. Its column list leaves out IS_POD_CLEAN, so the text yields
            // one column fewer than GetDataList's query.
            string ss = GetRangDAStr(pricetype, userid, username, companyid);
            if (!string.IsNullOrEmpty(ss))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + ss;
                }
                else
                {
                    strCondition = ss;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,CTNNO,CTNPROP,BSNO,APPLYNO,CUSTOMERNAME,GOODSNAME ,ETD");
            strSql.Append(",ETA,AGENTNAME,CUR_PORT,CYCLE_DAY,IS_RETURE_EMPTY,IS_BOOKING,I_CUSTNO");
            strSql.Append(",I_ETD,I_ETA,I_MBLNO,I_CUSTNAME,I_CARRIER,I_CONTRACT,I_PORTLOAD_CNT_TIME");
            strSql.Append(",I_PORTLOAD,I_ARRIVALDATE,I_DEST_CNT_TIME,I_DEST_RTCNT_TIME,I_DESTPORT_STATOIN");
            strSql.Append(",I_DESTPORT,CUSTNO,OP,BOOKGOODNAME,TRUCKNAME,TRUCKLINKNAME,TRUCKLINKTEL");
            strSql.Append(",CURSTATOIN,LOADADDR,CUSTOMGOODNAME,MBLNO,CARRIER,PORTLOAD_STATOIN");
            strSql.Append(",PORTLOAD_CNT_TIME,LOADFACTORY,PORTLOAD,PORTLOAD_FREE_DAYS,PORTLOAD_OVER_DAYS");
            strSql.Append(",PORTLOAD_OVER_DAYS_FEE,PORTLOAD_OVER_DAYS_AMT,DESTPORT,ARRIVALDATE,DESTAGENTNAME");
            strSql.Append(",DEST_CNT_TIME,DEST_RTCNT_TIME,DESTPORT_STATOIN,DESTPORT_FREE_DAYS,DESTPORT_OVER_DAYS");
            strSql.Append(",DESTPORT_OVER_DAYS_FEE,DESTPORT_OVER_DAYS_AMT,DETAIN_CTN_DAYS,PRE_CNT_TIME,AUDITBY");
            strSql.Append(",AUDITSTATUS,AUDITTIME,AUDITRESULT,REMARKS,INPUTBY,INPUTTIME,COMPANYID");
            strSql.Append(",ISCLOSE,CLOSEDATE,REPAIRSTATUS,CLEARINGSTATUS,IS_PUTCTN,PUTCTNDATE");

            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select TOP 1 PORTLOAD_CNT_TIME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NPORTLOAD_CNT_TIME");
            strSql.Append(",(select TOP 1 ETD FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NETD");
            strSql.Append(",(select TOP 1 GOODSNAME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME<b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME DESC) as PREGOODSNAME");
            strSql.Append(" from op_ctnbscard b ");


            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC ");
            }

            // The returned string already contains the visibility filter and the ORDER BY, so a
            // caller running it gets the same rows in the same order as GetDataList.
            return strSql.ToString();
        }

        /// <summary>
        /// 获取船务对接记录OpCtnBsCard
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public static Models.MsOpCtnBsCard.OpCtnBsCard GetData(string condition, string pricetype, string companyid, string userid,string username)
        {
            // Goes through GetDataList with the visibility filter and the default sort. The record
            // returned is therefore the match with the latest INPUTTIME among those the user may
            // see.
            Models.MsOpCtnBsCard.OpCtnBsCard opctnbscard = null;
            List<Models.MsOpCtnBsCard.OpCtnBsCard> lstOpCtnBsCard = GetDataList(condition, pricetype,companyid, userid, username,null);
            // When nothing matches, or the match is outside the user's visibility, a blank card is
            // returned instead of null. Its COMPANYID is preset to the caller's company so it can
            // start a new record.
            if (lstOpCtnBsCard.Count > 0) opctnbscard = lstOpCtnBsCard[0];
            if(opctnbscard == null)
            {
                opctnbscard = new Models.MsOpCtnBsCard.OpCtnBsCard();
                opctnbscard.COMPANYID = companyid;
            }
            return opctnbscard;
        }

        /// <summary>
        /// Fetches one card by condition with no visibility filter and no ORDER BY. With several
        /// matches, the row returned is whichever the database yields first. The userid argument
        /// takes no part in the query.
        /// </summary>
        public static Models.MsOpCtnBsCard.OpCtnBsCard GetData(string condition, string userid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[CTNNO],[CTNPROP],[BSNO],[APPLYNO],[CUSTOMERNAME],[GOODSNAME],[ETD]");
            strSql.Append(",[ETA],[AGENTNAME],[CUR_PORT],[CYCLE_DAY],[IS_RETURE_EMPTY],[IS_BOOKING],[I_CUSTNO]");
            strSql.Append(",[I_ETD],[I_ETA],[I_MBLNO],[I_CUSTNAME],[I_CARRIER],[I_CONTRACT],[I_PORTLOAD_CNT_TIME]");
            strSql.Append(",[I_PORTLOAD],[I_ARRIVALDATE],[I_DEST_CNT_TIME],[I_DEST_RTCNT_TIME],[I_DESTPORT_STATOIN]");
            strSql.Append(",[I_DESTPORT],[CUSTNO],[OP],[BOOKGOODNAME],[TRUCKNAME],[TRUCKLINKNAME],[TRUCKLINKTEL]");
            strSql.Append(",[CURSTATOIN],[LOADADDR],[CUSTOMGOODNAME],[MBLNO],[CARRIER],[PORTLOAD_STATOIN]");
            strSql.Append(",[PORTLOAD_CNT_TIME],[LOADFACTORY],[PORTLOAD],[PORTLOAD_FREE_DAYS],[PORTLOAD_OVER_DAYS]");
            strSql.Append(",[PORTLOAD_OVER_DAYS_FEE],[PORTLOAD_OVER_DAYS_AMT],[DESTPORT],[ARRIVALDATE],[DESTAGENTNAME]");
            strSql.Append(",[DEST_CNT_TIME],[DEST_RTCNT_TIME],[DESTPORT_STATOIN],[DESTPORT_FREE_DAYS],[DESTPORT_OVER_DAYS]");
            strSql.Append(",[DESTPORT_OVER_DAYS_FEE],[DESTPORT_OVER_DAYS_AMT],[DETAIN_CTN_DAYS],[PRE_CNT_TIME],[AUDITBY]");
            strSql.Append(",AUDITSTATUS,[AUDITTIME],[AUDITRESULT],[REMARKS],[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(",ISCLOSE,CLOSEDATE,REPAIRSTATUS,CLEARINGSTATUS,IS_POD_CLEAN,IS_PUTCTN,PUTCTNDATE");

            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select TOP 1 PORTLOAD_CNT_TIME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME) as NPORTLOAD_CNT_TIME");
            strSql.Append(",(select TOP 1 ETD FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME) as NETD");
            strSql.Append(",(select TOP 1 GOODSNAME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME<b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME DESC) as PREGOODSNAME");
            strSql.Append(" from op_ctnbscard b ");


            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }

            // An empty result yields a new blank card, never null. Unlike the five-argument
            // overload, COMPANYID is left at the model default.
            List<Models.MsOpCtnBsCard.OpCtnBsCard> lstOpCtnBsCard = SetData(strSql);
            if (lstOpCtnBsCard.Count > 0) return lstOpCtnBsCard[0];
            else
                return new Models.MsOpCtnBsCard.OpCtnBsCard();
        }

        /// <summary>
        /// Produces the same derived fields as GetDataList but reads from the view
        /// v_top_opctnbscard, which supplies PREGOODSNAME itself. No visibility filter is applied,
        /// so the caller's condition alone limits the rows.
        /// </summary>
        public static List<Models.MsOpCtnBsCard.OpCtnBsCard> GetRptCtnStatusList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[CTNNO],[CTNPROP],[BSNO],[APPLYNO],[CUSTOMERNAME],[GOODSNAME],[PREGOODSNAME] ,[ETD]");
            strSql.Append(",[ETA],[AGENTNAME],[CUR_PORT],[CYCLE_DAY],[IS_RETURE_EMPTY],[IS_BOOKING],[I_CUSTNO]");
            strSql.Append(",[I_ETD],[I_ETA],[I_MBLNO],[I_CUSTNAME],[I_CARRIER],[I_CONTRACT],[I_PORTLOAD_CNT_TIME]");
            strSql.Append(",[I_PORTLOAD],[I_ARRIVALDATE],[I_DEST_CNT_TIME],[I_DEST_RTCNT_TIME],[I_DESTPORT_STATOIN]");
            strSql.Append(",[I_DESTPORT],[CUSTNO],[OP],[BOOKGOODNAME],[TRUCKNAME],[TRUCKLINKNAME],[TRUCKLINKTEL]");
            strSql.Append(",[CURSTATOIN],[LOADADDR],[CUSTOMGOODNAME],[MBLNO],[CARRIER],[PORTLOAD_STATOIN]");
            strSql.Append(",[PORTLOAD_CNT_TIME],[LOADFACTORY],[PORTLOAD],[PORTLOAD_FREE_DAYS],[PORTLOAD_OVER_DAYS]");
            strSql.Append(",[PORTLOAD_OVER_DAYS_FEE],[PORTLOAD_OVER_DAYS_AMT],[DESTPORT],[ARRIVALDATE],[DESTAGENTNAME]");
            strSql.Append(",[DEST_CNT_TIME],[DEST_RTCNT_TIME],[DESTPORT_STATOIN],[DESTPORT_FREE_DAYS],[DESTPORT_OVER_DAYS]");
            strSql.Append(",[DESTPORT_OVER_DAYS_FEE],[DESTPORT_OVER_DAYS_AMT],[DETAIN_CTN_DAYS],[PRE_CNT_TIME],[AUDITBY]");
            strSql.Append(",AUDITSTATUS,[AUDITTIME],[AUDITRESULT],[REMARKS],[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(",ISCLOSE,CLOSEDATE,REPAIRSTATUS,CLEARINGSTATUS,IS_POD_CLEAN,IS_PUTCTN,PUTCTNDATE");

            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select TOP 1 PORTLOAD_CNT_TIME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NPORTLOAD_CNT_TIME");
            strSql.Append(",(select TOP 1 ETD FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NETD");
            // Only NPORTLOAD_CNT_TIME and NETD are computed here. Both still look up neighbouring
            // cards in the base table op_ctnbscard by container number and gate-in time.
            strSql.Append(" from v_top_opctnbscard b ");


            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC ");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// Private mapper shared by GetDataList, both GetData overloads and GetRptCtnStatusList.
        /// Besides copying columns, it recomputes over-days, fixes the destination amount, places
        /// the container in a stage and measures its cycle, all against the current clock.
        /// </summary>
        private static List<Models.MsOpCtnBsCard.OpCtnBsCard> SetData(StringBuilder strSql)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnBsCard>();
            // CreateDatabase without a name uses the configured default connection. The using
            // block disposes the reader even when mapping a row throws.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnBsCard opctnbscard = new Models.MsOpCtnBsCard.OpCtnBsCard();
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.CTNNO = Convert.ToString(dr["CTNNO"]);
                    opctnbscard.CTNPROP = Convert.ToString(dr["CTNPROP"]);
                    opctnbscard.BSNO = Convert.ToString(dr["BSNO"]);
                    opctnbscard.APPLYNO = Convert.ToString(dr["APPLYNO"]);
                    opctnbscard.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    opctnbscard.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    opctnbscard.PREGOODSNAME = Convert.ToString(dr["PREGOODSNAME"]);
                    // A NULL date leaves the model property at its default. Otherwise the value is
                    // cut to a yyyy-MM-dd string, dropping the time of day; the stage tests and
                    // DateDiff later parse these strings back.
                    if (dr["ETD"] != DBNull.Value) opctnbscard.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    if (dr["ETA"] != DBNull.Value) opctnbscard.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    opctnbscard.AGENTNAME = Convert.ToString(dr["AGENTNAME"]);
                    if (dr["NETD"] != DBNull.Value) opctnbscard.NETD = Convert.ToDateTime(dr["NETD"]).ToString("yyyy-MM-dd");
                    // Flags and numbers are assigned only for non-NULL columns, so a NULL keeps
                    // the model default. Convert.ToBoolean accepts bit columns directly.
                    if (dr["ISCLOSE"] != DBNull.Value) opctnbscard.ISCLOSE = Convert.ToBoolean(dr["ISCLOSE"]);
                    if (dr["CLOSEDATE"] != DBNull.Value) opctnbscard.CLOSEDATE = Convert.ToDateTime(dr["CLOSEDATE"]).ToString("yyyy-MM-dd");
                    if (dr["IS_PUTCTN"] != DBNull.Value) opctnbscard.IS_PUTCTN = Convert.ToBoolean(dr["IS_PUTCTN"]);
                    if (dr["PUTCTNDATE"] != DBNull.Value) opctnbscard.PUTCTNDATE = Convert.ToDateTime(dr["PUTCTNDATE"]).ToString("yyyy-MM-dd");
                    if (dr["IS_RETURE_EMPTY"] != DBNull.Value) opctnbscard.IS_RETURE_EMPTY = Convert.ToBoolean(dr["IS_RETURE_EMPTY"]);
                    if (dr["IS_POD_CLEAN"] != DBNull.Value) opctnbscard.IS_POD_CLEAN = Convert.ToBoolean(dr["IS_POD_CLEAN"]);
                    if (dr["IS_BOOKING"] != DBNull.Value) opctnbscard.IS_BOOKING = Convert.ToBoolean(dr["IS_BOOKING"]);
                    opctnbscard.I_CUSTNO = Convert.ToString(dr["I_CUSTNO"]);
                    if (dr["I_ETD"] != DBNull.Value) opctnbscard.I_ETD = Convert.ToDateTime(dr["I_ETD"]).ToString("yyyy-MM-dd");
                    if (dr["I_ETA"] != DBNull.Value) opctnbscard.I_ETA = Convert.ToDateTime(dr["I_ETA"]).ToString("yyyy-MM-dd");
                    opctnbscard.I_MBLNO = Convert.ToString(dr["I_MBLNO"]);
                    opctnbscard.I_CUSTNAME = Convert.ToString(dr["I_CUSTNAME"]);
                    opctnbscard.I_CARRIER = Convert.ToString(dr["I_CARRIER"]);
                    opctnbscard.I_CONTRACT = Convert.ToString(dr["I_CONTRACT"]);
                    if (dr["I_PORTLOAD_CNT_TIME"] != DBNull.Value) opctnbscard.I_PORTLOAD_CNT_TIME = Convert.ToDateTime(dr["I_PORTLOAD_CNT_TIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.I_PORTLOAD = Convert.ToString(dr["I_PORTLOAD"]);
                    if (dr["I_ARRIVALDATE"] != DBNull.Value) opctnbscard.I_ARRIVALDATE = Convert.ToDateTime(dr["I_ARRIVALDATE"]).ToString("yyyy-MM-dd");
                    if (dr["I_DEST_CNT_TIME"] != DBNull.Value) opctnbscard.I_DEST_CNT_TIME = Convert.ToDateTime(dr["I_DEST_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["I_DEST_RTCNT_TIME"] != DBNull.Value) opctnbscard.I_DEST_RTCNT_TIME = Convert.ToDateTime(dr["I_DEST_RTCNT_TIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.I_DESTPORT_STATOIN = Convert.ToString(dr["I_DESTPORT_STATOIN"]);
                    opctnbscard.I_DESTPORT = Convert.ToString(dr["I_DESTPORT"]);
                    opctnbscard.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    opctnbscard.OP = Convert.ToString(dr["OP"]);
                    opctnbscard.BOOKGOODNAME = Convert.ToString(dr["BOOKGOODNAME"]);
                    opctnbscard.TRUCKNAME = Convert.ToString(dr["TRUCKNAME"]);
                    opctnbscard.TRUCKLINKNAME = Convert.ToString(dr["TRUCKLINKNAME"]);
                    opctnbscard.TRUCKLINKTEL = Convert.ToString(dr["TRUCKLINKTEL"]);
                    opctnbscard.CURSTATOIN = Convert.ToString(dr["CURSTATOIN"]);
                    opctnbscard.LOADADDR = Convert.ToString(dr["LOADADDR"]);
                    opctnbscard.CUSTOMGOODNAME = Convert.ToString(dr["CUSTOMGOODNAME"]);
                    opctnbscard.MBLNO = Convert.ToString(dr["MBLNO"]);
                    opctnbscard.CARRIER = Convert.ToString(dr["CARRIER"]);
                    opctnbscard.PORTLOAD_STATOIN = Convert.ToString(dr["PORTLOAD_STATOIN"]);
                    opctnbscard.LOADFACTORY = Convert.ToString(dr["LOADFACTORY"]);
                    opctnbscard.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    if (dr["PORTLOAD_CNT_TIME"] != DBNull.Value) opctnbscard.PORTLOAD_CNT_TIME = Convert.ToDateTime(dr["PORTLOAD_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["NPORTLOAD_CNT_TIME"] != DBNull.Value) opctnbscard.NPORTLOAD_CNT_TIME = Convert.ToDateTime(dr["NPORTLOAD_CNT_TIME"]).ToString("yyyy-MM-dd");
                    // Free days and the stored over-day count are read before the recalculation
                    // below. That recalculation needs PORTLOAD_FREE_DAYS and may overwrite
                    // PORTLOAD_OVER_DAYS.
                    if (dr["PORTLOAD_FREE_DAYS"] != DBNull.Value) opctnbscard.PORTLOAD_FREE_DAYS = Convert.ToDecimal(dr["PORTLOAD_FREE_DAYS"]);
                    if (dr["PORTLOAD_OVER_DAYS"] != DBNull.Value) opctnbscard.PORTLOAD_OVER_DAYS = Convert.ToDecimal(dr["PORTLOAD_OVER_DAYS"]);
                    // Load-port over-days are recomputed only when ETD and gate-in time are both
                    // present and ETD lies before now. For a future sailing the stored value read
                    // above stays.
                    if(opctnbscard.ETD!=""&&opctnbscard.PORTLOAD_CNT_TIME != "")
                    {
                        if(Convert.ToDateTime(opctnbscard.ETD)<DateTime.Now)
                        {
                            // The count includes both ends: with gate-in 10 days before ETD,
                            // hh.Days is 10, so 11 days are counted. With 7 free days that gives 4
                            // over-days; with 12 free days the result is set to 0 instead of a
                            // negative number.
                            TimeSpan hh = Convert.ToDateTime(opctnbscard.ETD) - Convert.ToDateTime(opctnbscard.PORTLOAD_CNT_TIME);
                            if ((hh.Days + 1) - opctnbscard.PORTLOAD_FREE_DAYS > 0) opctnbscard.PORTLOAD_OVER_DAYS = hh.Days + 1 - opctnbscard.PORTLOAD_FREE_DAYS;
                            else opctnbscard.PORTLOAD_OVER_DAYS = 0;
                        }
                    }
                    // The load-port fee and amount come straight from the row. They are not
                    // derived from the over-day count computed just above.
                    if (dr["PORTLOAD_OVER_DAYS_FEE"] != DBNull.Value) opctnbscard.PORTLOAD_OVER_DAYS_FEE = Convert.ToDecimal(dr["PORTLOAD_OVER_DAYS_FEE"]);
                    if (dr["PORTLOAD_OVER_DAYS_AMT"] != DBNull.Value) opctnbscard.PORTLOAD_OVER_DAYS_AMT = Convert.ToDecimal(dr["PORTLOAD_OVER_DAYS_AMT"]);
                    opctnbscard.DESTPORT = Convert.ToString(dr["DESTPORT"]);
                    if (dr["ARRIVALDATE"] != DBNull.Value) opctnbscard.ARRIVALDATE = Convert.ToDateTime(dr["ARRIVALDATE"]).ToString("yyyy-MM-dd");
                    opctnbscard.DESTAGENTNAME = Convert.ToString(dr["DESTAGENTNAME"]);
                    if (dr["DEST_CNT_TIME"] != DBNull.Value) opctnbscard.DEST_CNT_TIME = Convert.ToDateTime(dr["DEST_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["DEST_RTCNT_TIME"] != DBNull.Value) opctnbscard.DEST_RTCNT_TIME = Convert.ToDateTime(dr["DEST_RTCNT_TIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.DESTPORT_STATOIN = Convert.ToString(dr["DESTPORT_STATOIN"]);
                    if (dr["DESTPORT_FREE_DAYS"] != DBNull.Value) opctnbscard.DESTPORT_FREE_DAYS = Convert.ToDecimal(dr["DESTPORT_FREE_DAYS"]);
                    if (dr["DESTPORT_OVER_DAYS"] != DBNull.Value) opctnbscard.DESTPORT_OVER_DAYS = Convert.ToDecimal(dr["DESTPORT_OVER_DAYS"]);
                    if (dr["DESTPORT_OVER_DAYS_FEE"] != DBNull.Value) opctnbscard.DESTPORT_OVER_DAYS_FEE = Convert.ToDecimal(dr["DESTPORT_OVER_DAYS_FEE"]);

                    // Destination over-days are recomputed when the empty-return time and ETA are
                    // both present and ETA has passed. The span runs from ETA to the return and
                    // counts both end days.
                    if (opctnbscard.DEST_RTCNT_TIME != "" && opctnbscard.ETA != "")
                    {
                        if(Convert.ToDateTime(opctnbscard.ETA)<DateTime.Now)
                        {
                            // Example: a return 20 days after ETA gives hh.Days 20, so 21 days;
                            // with 14 free days DESTPORT_OVER_DAYS becomes 7. A return dated
                            // before ETA gives a negative span, which the else branch turns into
                            // 0.
                            TimeSpan hh = Convert.ToDateTime(opctnbscard.DEST_RTCNT_TIME) - Convert.ToDateTime(opctnbscard.ETA);
                            if ((hh.Days + 1) - opctnbscard.DESTPORT_FREE_DAYS > 0) opctnbscard.DESTPORT_OVER_DAYS = hh.Days + 1 - opctnbscard.DESTPORT_FREE_DAYS;
                            else opctnbscard.DESTPORT_OVER_DAYS = 0;
                        }   
                    }
                    if (dr["DESTPORT_OVER_DAYS_AMT"] != DBNull.Value) opctnbscard.DESTPORT_OVER_DAYS_AMT = Convert.ToDecimal(dr["DESTPORT_OVER_DAYS_AMT"]);

                    // Whatever the stored column held, DESTPORT_OVER_DAYS_AMT ends up as over-days
                    // times DESTPORT_OVER_DAYS_FEE, e.g. 7 × 50 = 350. This runs for every row,
                    // including rows where the recalculation above was skipped.
                    opctnbscard.DESTPORT_OVER_DAYS_AMT = opctnbscard.DESTPORT_OVER_DAYS * opctnbscard.DESTPORT_OVER_DAYS_FEE;
                    if (dr["DETAIN_CTN_DAYS"] != DBNull.Value) opctnbscard.DETAIN_CTN_DAYS = Convert.ToDecimal(dr["DETAIN_CTN_DAYS"]);
                    if (dr["PRE_CNT_TIME"] != DBNull.Value) opctnbscard.PRE_CNT_TIME = Convert.ToDateTime(dr["PRE_CNT_TIME"]).ToString("yyyy-MM-dd");

                    opctnbscard.REMARKS = Convert.ToString(dr["REMARKS"]);
                    opctnbscard.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    opctnbscard.INPUTBYREF = Convert.ToString(dr["INPUTBYREF"]);
                    // Input and audit times keep seconds (yyyy-MM-dd HH:mm:ss), unlike the
                    // business dates, which keep only the day.
                    if (dr["INPUTTIME"] != DBNull.Value) opctnbscard.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    opctnbscard.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    opctnbscard.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    opctnbscard.AUDITBYREF = Convert.ToString(dr["AUDITBYREF"]);
                    if (dr["AUDITTIME"] != DBNull.Value) opctnbscard.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    opctnbscard.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    opctnbscard.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    opctnbscard.REPAIRSTATUS = Convert.ToString(dr["REPAIRSTATUS"]);
                    opctnbscard.CLEARINGSTATUS = Convert.ToString(dr["CLEARINGSTATUS"]);

                    // CUR_PORT and CUR_DATE say where the container stands now. Cards with
                    // IS_RETURE_EMPTY set are tracked through the I_-prefixed fields, the others
                    // through the main fields. Both ladders test the latest stage first and stop
                    // at the first one whose date has already passed.
                    if (opctnbscard.IS_RETURE_EMPTY == true)
                    {
                        // Each rung needs a non-empty date before now. Empty-return time passed
                        // means returned and idle; pickup passed means awaiting return; arrival
                        // passed means awaiting pickup; sailing passed shows the route; gate-in
                        // passed means awaiting sailing.
                        if (opctnbscard.I_DEST_RTCNT_TIME != "" && Convert.ToDateTime(opctnbscard.I_DEST_RTCNT_TIME) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.I_DESTPORT + "已还箱-闲置";
                            opctnbscard.CUR_DATE = opctnbscard.I_DEST_RTCNT_TIME;
                        }
                        else if (opctnbscard.I_DEST_CNT_TIME != "" && Convert.ToDateTime(opctnbscard.I_DEST_CNT_TIME) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.I_DESTPORT + "-待还箱";
                            opctnbscard.CUR_DATE = opctnbscard.I_DEST_CNT_TIME;
                        }
                        else if (opctnbscard.I_ETA != "" && Convert.ToDateTime(opctnbscard.I_ETA) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.I_DESTPORT + "-待提货";
                            opctnbscard.CUR_DATE = opctnbscard.I_ETA;
                        }
                        else if (opctnbscard.I_ETD != "" && Convert.ToDateTime(opctnbscard.I_ETD) < DateTime.Now)
                        {
                            // While in transit, CUR_PORT shows the route as load port, a hyphen
                            // and destination port, dated by the sailing.
                            opctnbscard.CUR_PORT = opctnbscard.I_PORTLOAD + "-" + opctnbscard.I_DESTPORT;
                            opctnbscard.CUR_DATE = opctnbscard.I_ETD;
                        }
                        else if (opctnbscard.I_PORTLOAD_CNT_TIME != "" && Convert.ToDateTime(opctnbscard.I_PORTLOAD_CNT_TIME) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.I_PORTLOAD + "-待开船";
                            opctnbscard.CUR_DATE = opctnbscard.I_PORTLOAD_CNT_TIME;
                        }
                        else
                        {
                            // When no milestone has passed, the card is awaiting loading at the
                            // load port. CUR_DATE is then today, so this value changes every day
                            // the list is read.
                            opctnbscard.CUR_PORT = opctnbscard.I_PORTLOAD + "-待装货";
                            opctnbscard.CUR_DATE = DateTime.Now.ToString("yyyy-MM-dd");
                        }
                    }
                    else
                    {
                        // Same ladder on the main-leg fields. For example, an ETD two days ago
                        // with ETA still ahead fails the first three tests and lands on the ETD
                        // rung: CUR_PORT is PORTLOAD-DESTPORT and CUR_DATE is the ETD.
                        if (opctnbscard.DEST_RTCNT_TIME != "" && Convert.ToDateTime(opctnbscard.DEST_RTCNT_TIME) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.DESTPORT + "已还箱-闲置";
                            opctnbscard.CUR_DATE = opctnbscard.DEST_RTCNT_TIME;
                        }
                            
                        else if (opctnbscard.DEST_CNT_TIME != "" && Convert.ToDateTime(opctnbscard.DEST_CNT_TIME) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.DESTPORT + "-待还箱";
                            opctnbscard.CUR_DATE = opctnbscard.DEST_CNT_TIME;
                        }
                            
                        else if (opctnbscard.ETA != "" && Convert.ToDateTime(opctnbscard.ETA) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.DESTPORT + "-待提货";
                            opctnbscard.CUR_DATE = opctnbscard.ETA;
                        }
                            
                        else if (opctnbscard.ETD != "" && Convert.ToDateTime(opctnbscard.ETD) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.PORTLOAD + "-" + opctnbscard.DESTPORT;
                            opctnbscard.CUR_DATE = opctnbscard.ETD;
                        }
                            
                        else if (opctnbscard.PORTLOAD_CNT_TIME != "" && Convert.ToDateTime(opctnbscard.PORTLOAD_CNT_TIME) < DateTime.Now)
                        {
                            opctnbscard.CUR_PORT = opctnbscard.PORTLOAD + "-待开船";
                            opctnbscard.CUR_DATE = opctnbscard.PORTLOAD_CNT_TIME;
                        }
                            
                        else
                        {
                            opctnbscard.CUR_PORT = opctnbscard.PORTLOAD + "-待装货";
                            opctnbscard.CUR_DATE = DateTime.Now.ToString("yyyy-MM-dd");
                        }
                            

                    }

                    // CYCLE_DAY counts days from this card's ETD to the next card's ETD (NETD).
                    // While no later card exists, the cycle is open and is measured to today. For
                    // example, sailings 45 days apart give 45. Without an ETD, CYCLE_DAY is not
                    // assigned here.
                    if (opctnbscard.ETD != "" && opctnbscard.NETD == "")
                        opctnbscard.CYCLE_DAY = DateDiff(opctnbscard.ETD, DateTime.Now.ToString("yyyy-MM-dd"));
                    else if (opctnbscard.ETD != "" && opctnbscard.NETD != "")
                        opctnbscard.CYCLE_DAY = DateDiff(opctnbscard.ETD, opctnbscard.NETD);

                    // Each row becomes a separate model, and the list keeps the query's ORDER BY.
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            // An empty result gives an empty list, never null.
            return lstOpCtnBsCard;
        }

        /// <summary>
        /// Fee-analysis list: joins each card to its fee totals and its container master row and
        /// computes USD profit per cycle. The visibility filter is built with an empty tb, so
        /// department-range users get a company filter here. The operator name is looked up from
        /// the user's GID rather than passed in.
        /// </summary>
        public static List<Models.MsOpCtnBsCard.OpCtnBsCard> GetDataFeeList(string strCondition, string datetype, string companyid, string userid, string sort = null)
        {
            // The inner query fetches the user's ShowName for the OP comparison in GetRangDAStr.
            // SqlEscape doubles any single quote in userid before it is quoted into that SQL.
            string ss = GetRangDAStr("", userid, new T_ALL_DA().GetStrSQL("ShowName", "select ShowName from [user] where GID='" + SqlEscape(userid) + "'"), companyid);
            if (!string.IsNullOrEmpty(ss))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + ss;
                }
                else
                {
                    strCondition = ss;
                }
            }

            StringBuilder strSql = new StringBuilder();
            // Columns that exist in more than one joined source are qualified with B (the card), t
            // (code_ctntk) or G (the fee summary). CTNPROP is taken from the container master
            // table t, not from the card.
            strSql.Append("SELECT B.GID,B.CTNNO,t.CTNPROP,B.[BSNO],[APPLYNO],[CUSTOMERNAME],[GOODSNAME],[PREGOODSNAME] ,[ETD]");
            strSql.Append(",[ETA],[AGENTNAME],[CUR_PORT],[CYCLE_DAY],[IS_RETURE_EMPTY],[IS_BOOKING],[I_CUSTNO]");
            strSql.Append(",[I_ETD],[I_ETA],[I_MBLNO],[I_CUSTNAME],[I_CARRIER],[I_CONTRACT],[I_PORTLOAD_CNT_TIME]");
            strSql.Append(",[I_PORTLOAD],[I_ARRIVALDATE],[I_DEST_CNT_TIME],[I_DEST_RTCNT_TIME],[I_DESTPORT_STATOIN]");
            strSql.Append(",[I_DESTPORT],[CUSTNO],[OP],[BOOKGOODNAME],[TRUCKNAME],[TRUCKLINKNAME],[TRUCKLINKTEL]");
            strSql.Append(",B.CURSTATOIN,[LOADADDR],[CUSTOMGOODNAME],[MBLNO],[CARRIER],[PORTLOAD_STATOIN]");
            strSql.Append(",[PORTLOAD_CNT_TIME],[LOADFACTORY],[PORTLOAD],[PORTLOAD_FREE_DAYS],[PORTLOAD_OVER_DAYS]");
            strSql.Append(",[PORTLOAD_OVER_DAYS_FEE],[PORTLOAD_OVER_DAYS_AMT],[DESTPORT],[ARRIVALDATE],[DESTAGENTNAME]");
            strSql.Append(",[DEST_CNT_TIME],[DEST_RTCNT_TIME],[DESTPORT_STATOIN],[DESTPORT_FREE_DAYS],[DESTPORT_OVER_DAYS]");
            strSql.Append(",[DESTPORT_OVER_DAYS_FEE],[DESTPORT_OVER_DAYS_AMT],[DETAIN_CTN_DAYS],[PRE_CNT_TIME],B.AUDITBY");
            strSql.Append(",B.AUDITSTATUS,B.AUDITTIME,B.AUDITRESULT,B.REMARKS,B.INPUTBY,B.INPUTTIME,B.COMPANYID");
            strSql.Append(",ISCLOSE,CLOSEDATE,REPAIRSTATUS,CLEARINGSTATUS");

            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select TOP 1 PORTLOAD_CNT_TIME FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NPORTLOAD_CNT_TIME");
            strSql.Append(",(select TOP 1 ETD FROM op_ctnbscard WHERE CTNNO=b.CTNNO and GID<>b.GID AND PORTLOAD_CNT_TIME>b.PORTLOAD_CNT_TIME ORDER BY PORTLOAD_CNT_TIME ) as NETD");
            // The G columns are the amount totals that SetFeeData converts to USD, and t.CTNRENT
            // is multiplied by cycle days there. Both joins are LEFT JOINs, so cards without a
            // summary or master row still appear, with these columns NULL.
            strSql.Append(",G.RMBDR,G.RMBCR,G.USDDR,G.USDCR,G.XSFUSDDR,G.OTUSDDR,G.XSFRMBDR,G.OTRMBDR,G.GXFUSDDR,G.HDFRMBDR,t.CTNRENT ");
            strSql.Append(" from op_ctnbscard b ");
            // G.BSNO is matched to the card's GID, so fee totals are tied to the card record, not
            // to the card's BSNO column.
            strSql.Append("LEFT JOIN v_opctn_gain_sum G ON (G.BSNO=B.GID)  ");
            strSql.Append("LEFT JOIN code_ctntk t ON (t.CTNNO=B.CTNNO)  ");


            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                // The default order names B.INPUTTIME so that the card's own input time is the one
                // sorted on.
                strSql.Append(" order by B.INPUTTIME DESC ");
            }

            // datetype is passed through unchanged; SetFeeData uses it only to choose how
            // CYCLE_DAY is measured.
            return SetFeeData(strSql, datetype);
        }

        /// <summary>
        /// Maps fee-list rows much like SetData but does not recompute over-days, so stored
        /// over-days and amounts are used as they are. It derives stage, cycle lengths, route and
        /// USD profit. Each row also triggers its own exchange-rate queries.
        /// </summary>
        private static List<Models.MsOpCtnBsCard.OpCtnBsCard> SetFeeData(StringBuilder strSql,string datetype)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnBsCard>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnBsCard opctnbscard = new Models.MsOpCtnBsCard.OpCtnBsCard();
                    // IS_PUTCTN, PUTCTNDATE and IS_POD_CLEAN are not selected by GetDataFeeList,
                    // so they are never read here and stay at model defaults.
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.CTNNO = Convert.ToString(dr["CTNNO"]);
                    opctnbscard.CTNPROP = Convert.ToString(dr["CTNPROP"]);
                    opctnbscard.BSNO = Convert.ToString(dr["BSNO"]);
                    opctnbscard.APPLYNO = Convert.ToString(dr["APPLYNO"]);
                    opctnbscard.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    opctnbscard.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    opctnbscard.PREGOODSNAME = Convert.ToString(dr["PREGOODSNAME"]);
                    if (dr["ETD"] != DBNull.Value) opctnbscard.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    if (dr["ETA"] != DBNull.Value) opctnbscard.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    opctnbscard.AGENTNAME = Convert.ToString(dr["AGENTNAME"]);
                    if (dr["NETD"] != DBNull.Value) opctnbscard.NETD = Convert.ToDateTime(dr["NETD"]).ToString("yyyy-MM-dd");
                    if (dr["ISCLOSE"] != DBNull.Value) opctnbscard.ISCLOSE = Convert.ToBoolean(dr["ISCLOSE"]);
                    if (dr["CLOSEDATE"] != DBNull.Value) opctnbscard.CLOSEDATE = Convert.ToDateTime(dr["CLOSEDATE"]).ToString("yyyy-MM-dd");
                    if (dr["IS_RETURE_EMPTY"] != DBNull.Value) opctnbscard.IS_RETURE_EMPTY = Convert.ToBoolean(dr["IS_RETURE_EMPTY"]);
                    if (dr["IS_BOOKING"] != DBNull.Value) opctnbscard.IS_BOOKING = Convert.ToBoolean(dr["IS_BOOKING"]);
                    opctnbscard.I_CUSTNO = Convert.ToString(dr["I_CUSTNO"]);
                    if (dr["I_ETD"] != DBNull.Value) opctnbscard.I_ETD = Convert.ToDateTime(dr["I_ETD"]).ToString("yyyy-MM-dd");
                    if (dr["I_ETA"] != DBNull.Value) opctnbscard.I_ETA = Convert.ToDateTime(dr["I_ETA"]).ToString("yyyy-MM-dd");
                    opctnbscard.I_MBLNO = Convert.ToString(dr["I_MBLNO"]);
                    opctnbscard.I_CUSTNAME = Convert.ToString(dr["I_CUSTNAME"]);
                    opctnbscard.I_CARRIER = Convert.ToString(dr["I_CARRIER"]);
                    opctnbscard.I_CONTRACT = Convert.ToString(dr["I_CONTRACT"]);
                    if (dr["I_PORTLOAD_CNT_TIME"] != DBNull.Value) opctnbscard.I_PORTLOAD_CNT_TIME = Convert.ToDateTime(dr["I_PORTLOAD_CNT_TIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.I_PORTLOAD = Convert.ToString(dr["I_PORTLOAD"]);
                    if (dr["I_ARRIVALDATE"] != DBNull.Value) opctnbscard.I_ARRIVALDATE = Convert.ToDateTime(dr["I_ARRIVALDATE"]).ToString("yyyy-MM-dd");
                    if (dr["I_DEST_CNT_TIME"] != DBNull.Value) opctnbscard.I_DEST_CNT_TIME = Convert.ToDateTime(dr["I_DEST_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["I_DEST_RTCNT_TIME"] != DBNull.Value) opctnbscard.I_DEST_RTCNT_TIME = Convert.ToDateTime(dr["I_DEST_RTCNT_TIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.I_DESTPORT_STATOIN = Convert.ToString(dr["I_DESTPORT_STATOIN"]);
                    opctnbscard.I_DESTPORT = Convert.ToString(dr["I_DESTPORT"]);
                    opctnbscard.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    opctnbscard.OP = Convert.ToString(dr["OP"]);
                    opctnbscard.BOOKGOODNAME = Convert.ToString(dr["BOOKGOODNAME"]);
                    opctnbscard.TRUCKNAME = Convert.ToString(dr["TRUCKNAME"]);
                    opctnbscard.TRUCKLINKNAME = Convert.ToString(dr["TRUCKLINKNAME"]);
                    opctnbscard.TRUCKLINKTEL = Convert.ToString(dr["TRUCKLINKTEL"]);
                    opctnbscard.CURSTATOIN = Convert.ToString(dr["CURSTATOIN"]);
                    opctnbscard.LOADADDR = Convert.ToString(dr["LOADADDR"]);
                    opctnbscard.CUSTOMGOODNAME = Convert.ToString(dr["CUSTOMGOODNAME"]);
                    opctnbscard.MBLNO = Convert.ToString(dr["MBLNO"]);
                    opctnbscard.CARRIER = Convert.ToString(dr["CARRIER"]);
                    opctnbscard.PORTLOAD_STATOIN = Convert.ToString(dr["PORTLOAD_STATOIN"]);
                    opctnbscard.LOADFACTORY = Convert.ToString(dr["LOADFACTORY"]);
                    opctnbscard.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    if (dr["PORTLOAD_CNT_TIME"] != DBNull.Value) opctnbscard.PORTLOAD_CNT_TIME = Convert.ToDateTime(dr["PORTLOAD_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["NPORTLOAD_CNT_TIME"] != DBNull.Value) opctnbscard.NPORTLOAD_CNT_TIME = Convert.ToDateTime(dr["NPORTLOAD_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["PORTLOAD_FREE_DAYS"] != DBNull.Value) opctnbscard.PORTLOAD_FREE_DAYS = Convert.ToDecimal(dr["PORTLOAD_FREE_DAYS"]);
                    if (dr["PORTLOAD_OVER_DAYS"] != DBNull.Value) opctnbscard.PORTLOAD_OVER_DAYS = Convert.ToDecimal(dr["PORTLOAD_OVER_DAYS"]);
                    if (dr["PORTLOAD_OVER_DAYS_FEE"] != DBNull.Value) opctnbscard.PORTLOAD_OVER_DAYS_FEE = Convert.ToDecimal(dr["PORTLOAD_OVER_DAYS_FEE"]);
                    if (dr["PORTLOAD_OVER_DAYS_AMT"] != DBNull.Value) opctnbscard.PORTLOAD_OVER_DAYS_AMT = Convert.ToDecimal(dr["PORTLOAD_OVER_DAYS_AMT"]);
                    opctnbscard.DESTPORT = Convert.ToString(dr["DESTPORT"]);
                    if (dr["ARRIVALDATE"] != DBNull.Value) opctnbscard.ARRIVALDATE = Convert.ToDateTime(dr["ARRIVALDATE"]).ToString("yyyy-MM-dd");
                    opctnbscard.DESTAGENTNAME = Convert.ToString(dr["DESTAGENTNAME"]);
                    if (dr["DEST_CNT_TIME"] != DBNull.Value) opctnbscard.DEST_CNT_TIME = Convert.ToDateTime(dr["DEST_CNT_TIME"]).ToString("yyyy-MM-dd");
                    if (dr["DEST_RTCNT_TIME"] != DBNull.Value) opctnbscard.DEST_RTCNT_TIME = Convert.ToDateTime(dr["DEST_RTCNT_TIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.DESTPORT_STATOIN = Convert.ToString(dr["DESTPORT_STATOIN"]);
                    if (dr["DESTPORT_FREE_DAYS"] != DBNull.Value) opctnbscard.DESTPORT_FREE_DAYS = Convert.ToDecimal(dr["DESTPORT_FREE_DAYS"]);
                    if (dr["DESTPORT_OVER_DAYS"] != DBNull.Value) opctnbscard.DESTPORT_OVER_DAYS = Convert.ToDecimal(dr["DESTPORT_OVER_DAYS"]);
                    if (dr["DESTPORT_OVER_DAYS_FEE"] != DBNull.Value) opctnbscard.DESTPORT_OVER_DAYS_FEE = Convert.ToDecimal(dr["DESTPORT_OVER_DAYS_FEE"]);
                    if (dr["DESTPORT_OVER_DAYS_AMT"] != DBNull.Value) opctnbscard.DESTPORT_OVER_DAYS_AMT = Convert.ToDecimal(dr["DESTPORT_OVER_DAYS_AMT"]);
                    if (dr["DETAIN_CTN_DAYS"] != DBNull.Value) opctnbscard.DETAIN_CTN_DAYS = Convert.ToDecimal(dr["DETAIN_CTN_DAYS"]);
                    if (dr["PRE_CNT_TIME"] != DBNull.Value) opctnbscard.PRE_CNT_TIME = Convert.ToDateTime(dr["PRE_CNT_TIME"]).ToString("yyyy-MM-dd");

                    // The rate is looked up for the gate-in date. An empty gate-in date makes
                    // GetUsdExrate skip the dated lookup and return the USD default rate.
                    decimal usdexrate = GetUsdExrate(opctnbscard.PORTLOAD_CNT_TIME,"USD");

                    opctnbscard.REMARKS = Convert.ToString(dr["REMARKS"]);
                    opctnbscard.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    opctnbscard.INPUTBYREF = Convert.ToString(dr["INPUTBYREF"]);
                    if (dr["INPUTTIME"] != DBNull.Value) opctnbscard.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    opctnbscard.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    opctnbscard.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    opctnbscard.AUDITBYREF = Convert.ToString(dr["AUDITBYREF"]);
                    if (dr["AUDITTIME"] != DBNull.Value) opctnbscard.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    opctnbscard.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    opctnbscard.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    opctnbscard.REPAIRSTATUS = Convert.ToString(dr["REPAIRSTATUS"]);
                    opctnbscard.CLEARINGSTATUS = Convert.ToString(dr["CLEARINGSTATUS"]);

                    // Unlike SetData, this ladder runs forward from loading, uses only main-leg
                    // fields, and stops at the first milestone that is blank or still in the
                    // future. For example, with gate-in set, ETD past and ETA tomorrow, the first
                    // two tests fail and the third gives PORTLOAD-DESTPORT dated by ETD.
                    if (opctnbscard.PORTLOAD_CNT_TIME == "") 
                    {
                        opctnbscard.CUR_PORT = opctnbscard.PORTLOAD + "-待装货";
                        opctnbscard.CUR_DATE = DateTime.Now.ToString("yyyy-MM-dd");
                    }
                    else if (opctnbscard.ETD == "" || (opctnbscard.ETD != "" && Convert.ToDateTime(opctnbscard.ETD) > DateTime.Now))
                    {
                        opctnbscard.CUR_PORT = opctnbscard.PORTLOAD + "-待开船";
                        opctnbscard.CUR_DATE = opctnbscard.PORTLOAD_CNT_TIME;
                    }
                    else if (opctnbscard.ETA == "" || (opctnbscard.ETA != "" && Convert.ToDateTime(opctnbscard.ETA) > DateTime.Now))
                    {
                        opctnbscard.CUR_PORT = opctnbscard.PORTLOAD + "-" + opctnbscard.DESTPORT;
                        opctnbscard.CUR_DATE = opctnbscard.ETD;
                    }
                    else if (opctnbscard.DEST_CNT_TIME == ""|| (opctnbscard.DEST_CNT_TIME != "" && Convert.ToDateTime(opctnbscard.DEST_CNT_TIME) > DateTime.Now))
                    {
                        // With ETA passed but pickup blank or in the future, the container is
                        // awaiting pickup at the destination, dated by ETA.
                        opctnbscard.CUR_PORT = opctnbscard.DESTPORT + "-待提货";
                        opctnbscard.CUR_DATE = opctnbscard.ETA;
                    }                       
                    else if (opctnbscard.DEST_RTCNT_TIME == "" || (opctnbscard.DEST_RTCNT_TIME != "" && Convert.ToDateTime(opctnbscard.DEST_RTCNT_TIME) > DateTime.Now))
                    {
                        // A blank or future return date means awaiting return, dated by the
                        // pickup. Only when every milestone has passed does the card read as
                        // returned and idle, dated by the return.
                        opctnbscard.CUR_PORT = opctnbscard.DESTPORT + "-待还箱";
                        opctnbscard.CUR_DATE = opctnbscard.DEST_CNT_TIME;
                    }
                    else
                    {
                        opctnbscard.CUR_PORT = opctnbscard.DESTPORT + "已还箱-闲置";
                        opctnbscard.CUR_DATE = opctnbscard.DEST_RTCNT_TIME;
                    }

                    // With datetype "CNT", the cycle runs from this card's gate-in to the next
                    // card's gate-in; an open cycle runs to today. Any other value measures ETD to
                    // next ETD, as SetData does. For example, gate-ins 40 days apart give
                    // CYCLE_DAY 40.
                    if (datetype == "CNT")
                    {
                        if (opctnbscard.PORTLOAD_CNT_TIME != "" && opctnbscard.NPORTLOAD_CNT_TIME == "")
                            opctnbscard.CYCLE_DAY = DateDiff(opctnbscard.PORTLOAD_CNT_TIME, DateTime.Now.ToString("yyyy-MM-dd"));
                        else if (opctnbscard.PORTLOAD_CNT_TIME != "" && opctnbscard.NPORTLOAD_CNT_TIME != "")
                            opctnbscard.CYCLE_DAY = DateDiff(opctnbscard.PORTLOAD_CNT_TIME, opctnbscard.NPORTLOAD_CNT_TIME);
                    }
                    else
                    {
                        if (opctnbscard.ETD != "" && opctnbscard.NETD == "")
                            opctnbscard.CYCLE_DAY = DateDiff(opctnbscard.ETD, DateTime.Now.ToString("yyyy-MM-dd"));
                        else if (opctnbscard.ETD != "" && opctnbscard.NETD != "")
                            opctnbscard.CYCLE_DAY = DateDiff(opctnbscard.ETD, opctnbscard.NETD);
                    }
                    // Cards with IS_RETURE_EMPTY set get a three-port route and use the I_ leg's
                    // return time. CYCLE_CNTDAY is the gap from empty return to the next gate-in;
                    // a return followed by a new gate-in 6 days later gives 6. It stays unset
                    // until both dates exist.
                    if (opctnbscard.IS_RETURE_EMPTY == true)
                    {
                        opctnbscard.LINES = opctnbscard.PORTLOAD + "-" + opctnbscard.DESTPORT + "-" + opctnbscard.I_DESTPORT;
                        opctnbscard.RTCNT_TIME = opctnbscard.I_DEST_RTCNT_TIME;
                        if (opctnbscard.NPORTLOAD_CNT_TIME != "" && opctnbscard.I_DEST_RTCNT_TIME != "")
                            opctnbscard.CYCLE_CNTDAY = DateDiff(opctnbscard.I_DEST_RTCNT_TIME, opctnbscard.NPORTLOAD_CNT_TIME);
                    }
                    else
                    {
                        opctnbscard.RTCNT_TIME = opctnbscard.DEST_RTCNT_TIME;
                        // Other cards get a two-port route and their own destination return time.
                        // The idle gap is then measured from that return to the next gate-in.
                        opctnbscard.LINES = opctnbscard.PORTLOAD + "-" + opctnbscard.DESTPORT;
                        if (opctnbscard.NPORTLOAD_CNT_TIME != "" && opctnbscard.DEST_RTCNT_TIME != "")
                            opctnbscard.CYCLE_CNTDAY = DateDiff(opctnbscard.DEST_RTCNT_TIME, opctnbscard.NPORTLOAD_CNT_TIME);
                    }

                    // A NULL total, including every total when the summary join found nothing,
                    // leaves the model default. HDFRMBDR is stored in the HDFDR property.
                    if (dr["RMBDR"] != DBNull.Value) opctnbscard.RMBDR = Convert.ToDecimal(dr["RMBDR"]);
                    if (dr["RMBCR"] != DBNull.Value) opctnbscard.RMBCR = Convert.ToDecimal(dr["RMBCR"]);
                    if (dr["USDDR"] != DBNull.Value) opctnbscard.USDDR = Convert.ToDecimal(dr["USDDR"]);
                    if (dr["USDCR"] != DBNull.Value) opctnbscard.USDCR = Convert.ToDecimal(dr["USDCR"]);
                    if (dr["XSFUSDDR"] != DBNull.Value) opctnbscard.XSFUSDDR = Convert.ToDecimal(dr["XSFUSDDR"]);
                    if (dr["OTUSDDR"] != DBNull.Value) opctnbscard.OTUSDDR = Convert.ToDecimal(dr["OTUSDDR"]);
                    if (dr["XSFRMBDR"] != DBNull.Value) opctnbscard.XSFRMBDR = Convert.ToDecimal(dr["XSFRMBDR"]);
                    if (dr["HDFRMBDR"] != DBNull.Value) opctnbscard.HDFDR = Convert.ToDecimal(dr["HDFRMBDR"]);
                    if (dr["GXFUSDDR"] != DBNull.Value) opctnbscard.GXFUSDDR = Convert.ToDecimal(dr["GXFUSDDR"]);
                    if (dr["OTRMBDR"] != DBNull.Value) opctnbscard.OTRMBDR = Convert.ToDecimal(dr["OTRMBDR"]);

                    // Each USD figure converts the RMB part at the row's rate, adds the USD part
                    // and rounds to cents. For example, XSFRMBDR 700 at rate 7 plus XSFUSDDR 50
                    // gives 150.00.
                    opctnbscard.XSFDRTTLINUSD = Math.Round(opctnbscard.XSFRMBDR / usdexrate + opctnbscard.XSFUSDDR, 2);
                    opctnbscard.OTDRTTLINUSD = Math.Round(opctnbscard.OTRMBDR / usdexrate + opctnbscard.OTUSDDR, 2);
                    // Total debit is the sum of the two rounded groups. Credit is converted the
                    // same way, and PROFITINUSD is debit minus credit; e.g. debits 150 + 850
                    // against credit 100 give 900.
                    opctnbscard.TTLDRINUSD = opctnbscard.XSFDRTTLINUSD + opctnbscard.OTDRTTLINUSD;
                    opctnbscard.TTLCRINUSD = Math.Round(opctnbscard.RMBCR / usdexrate + opctnbscard.USDCR, 2);
                    opctnbscard.PROFITINUSD = opctnbscard.TTLDRINUSD - opctnbscard.TTLCRINUSD;
                    // Daily profit is computed only for a non-zero cycle, which avoids division by
                    // zero. For example, 900 over 45 days is 20; with CYCLE_DAY 0 the property
                    // keeps its default.
                    if (opctnbscard.CYCLE_DAY != 0) opctnbscard.DAYPROFITINUSD = opctnbscard.PROFITINUSD / opctnbscard.CYCLE_DAY;

                    // CTNRENT stays a string. A NULL or empty master value becomes "0" so the
                    // conversion below succeeds; other non-numeric text makes Convert.ToDecimal
                    // throw, which aborts the whole list.
                    opctnbscard.CTNRENT = Convert.ToString(dr["CTNRENT"]);
                    if (opctnbscard.CTNRENT == "") opctnbscard.CTNRENT = "0";
                    // Rent cost is rent times cycle days, and operating profit is what remains.
                    // For example, rent 10 over 45 days is 450, so a profit of 900 leaves 450.
                    opctnbscard.RENTPROFITINUSD = Convert.ToDecimal(opctnbscard.CTNRENT) * opctnbscard.CYCLE_DAY;
                    opctnbscard.OPPROFITINUSD = opctnbscard.PROFITINUSD - opctnbscard.RENTPROFITINUSD;

                    // Every joined row becomes a separate model in query order.
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            return lstOpCtnBsCard;
        }


        /// <summary>
        /// Looks up business records in another database by a partial match on the view column
        /// aliased APPLYNO and returns only header fields. Only the first 13 characters of bsno are
        /// used, so a shorter bsno makes Substring throw ArgumentOutOfRangeException, and a null
        /// bsno throws NullReferenceException.
        /// </summary>
        public static List<Models.MsOpCtnBsCard.OpCtnBsCard> GetBsList(string bsno)
        {
            StringBuilder strSql = new StringBuilder();
            // The view exposes Chinese column names. The aliases rename them to the model property
            // names that SetBSData reads.
            strSql.Append("SELECT 编号 GID,业务编号 BSNO,委托单位 CUSTOMERNAME,委托编号 CUSTNO,开船日期 ETD,预抵日期 ETA ,主提单号 MBLNO ,代理 AGENTNAME");
            strSql.Append(",装货港 PORTLOAD ,卸货港 DESTPORT, 保险单号 APPLYNO");
            // The prefix is escaped and wrapped in % wildcards, so any record whose column
            // contains those 13 characters anywhere matches.
            strSql.Append(" from V_op_bscard_All where  保险单号 like '%" + SqlEscape(bsno.Substring(0, 13)) + "%'");

            return SetBSData(strSql);
        }

        private static List<Models.MsOpCtnBsCard.OpCtnBsCard> SetBSData(StringBuilder strSql)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnBsCard>();
            // Uses a separately named connection from configuration instead of the default one, so
            // this read goes to a different data source than every other method here.
            Database db = DatabaseFactory.CreateDatabase("TORVOVEX6");
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnBsCard opctnbscard = new Models.MsOpCtnBsCard.OpCtnBsCard();
                    // Only header fields are mapped; all other properties of the returned models
                    // keep their defaults.
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.BSNO = Convert.ToString(dr["BSNO"]);
                    opctnbscard.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    opctnbscard.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    opctnbscard.APPLYNO = Convert.ToString(dr["APPLYNO"]);
                    if (dr["ETD"] != DBNull.Value) opctnbscard.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    if (dr["ETA"] != DBNull.Value) opctnbscard.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    opctnbscard.AGENTNAME = Convert.ToString(dr["AGENTNAME"]);
                    opctnbscard.MBLNO = Convert.ToString(dr["MBLNO"]);
                    opctnbscard.AGENTNAME = Convert.ToString(dr["AGENTNAME"]);
                    opctnbscard.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    opctnbscard.DESTPORT = Convert.ToString(dr["DESTPORT"]);
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            return lstOpCtnBsCard;
        }

        /// <summary>
        /// Returns the exchange rate for curr that is valid on currdate, or -1 when nothing is
        /// found. An empty currdate skips the dated lookup and returns the USD default rate
        /// directly.
        /// </summary>
        public static decimal GetUsdExrate(string currdate,string curr)
        {
            // -1 is the not-found marker; it survives only when every query returns no row.
            decimal exrate = -1;
            if(currdate=="")
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CODENAME,DEFAULTRATE ");
                strSql.Append(" from code_currency where CODENAME='USD'");

                Database db = DatabaseFactory.CreateDatabase();
                using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
                {
                    while (dr.Read())
                    {
                        // If several rows match, the loop keeps the last one read. A NULL
                        // DEFAULTRATE makes Convert.ToDecimal throw InvalidCastException.
                        exrate = Convert.ToDecimal(dr["DEFAULTRATE"]);
                    }

                    dr.Close();
                }
            }
            else
            {
                // The dated lookup binds curr and currdate as parameters. A rate applies when its
                // STARTTIME to ENDTIME window contains currdate, with both ends included; currdate
                // is sent as a string for the database to compare.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE ");
                strSql.Append(" from currency_exchange ");
                strSql.Append(" left join code_currency c on (c.GID=currency_exchange.CURRENCYID) ");
                strSql.Append(" where c.CODENAME=@CURR and STARTTIME<=@CURRDATE and ENDTIME>=@CURRDATE");

                Database db = DatabaseFactory.CreateDatabase();
                System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
                db.AddInParameter(dbCommand, "@CURR", DbType.String, curr);
                db.AddInParameter(dbCommand, "@CURRDATE", DbType.String, currdate);
                using (IDataReader dr = db.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        // With overlapping windows, the last row read wins; a NULL VALUE throws
                        // InvalidCastException.
                        exrate = Convert.ToDecimal(dr["VALUE"]);
                    }

                    dr.Close();
                }

                // When no dated rate matches, the USD default rate is used instead. This query
                // names USD whatever curr was, and if it also finds nothing, -1 is returned.
                if(exrate==-1)
                {
                    StringBuilder strSql2 = new StringBuilder();
                    strSql2.Append("Select CODENAME,DEFAULTRATE ");
                    strSql2.Append(" from code_currency where CODENAME='USD'");

                    using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql2.ToString()))
                    {
                        while (dr.Read())
                        {
                            exrate = Convert.ToDecimal(dr["DEFAULTRATE"]);
                        }

                        dr.Close();
                    }
                }
            }
            // The result is whatever the last successful read produced, or -1.
            return exrate;
        }

        /// <summary>
        /// 删除船务对接记录OpCtnBsCard
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>删除是否成功</returns>
        public static DBResult DeleteOpCtnBsCard(List<Models.MsOpCtnBsCard.OpCtnBsCard> headData)
        {
            DBResult dbResult = new DBResult();

            // All deletes share one connection and transaction. If any statement fails, every
            // delete in the batch is rolled back and the method returns a failed result instead of
            // throwing.
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    // A null list deletes nothing but still commits and reports success.
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnBsCard opctnbscard in headData)
                        {
                            // A fresh command is built for each card, matched only by GID. A GID
                            // that no longer exists deletes nothing and raises no error.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("delete from op_ctnbscard where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, opctnbscard.GID);
                            database.ExecuteNonQuery(dbCommand, transaction);
                            // After each delete, the matching container item of the application is
                            // reset to entry state. UpOpCtnApplyCtnItems opens its own connection
                            // and transaction, so that reset is committed separately from this
                            // method's transaction.
                            UpOpCtnApplyCtnItems(opctnbscard.CTNNO, opctnbscard.APPLYNO);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            // Success is reported only after Commit has returned.
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="GID"></param>
        /// <returns>提交是否成功</returns>
        public static DBResult SubmitAudit(string GID,string type)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    // The type code picks one status change: "2" marks clearing as submitted, "3"
                    // withdraws the repair submission, "4" withdraws the clearing submission. Any
                    // other value, including null, marks repair as submitted.
                    System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnbscard set REPAIRSTATUS='提交审核' where GID=@GID");
                    if (type == "2") dbCommand = database.GetSqlStringCommand("update op_ctnbscard set CLEARINGSTATUS='提交审核' where GID=@GID");
                    if (type == "3") dbCommand = database.GetSqlStringCommand("update op_ctnbscard set REPAIRSTATUS='撤销提交' where GID=@GID");
                    if (type == "4") dbCommand = database.GetSqlStringCommand("update op_ctnbscard set CLEARINGSTATUS='撤销提交' where GID=@GID");
                    database.AddInParameter(dbCommand, "@GID", DbType.String, GID);
                    // Runs inside the transaction. A GID that matches no row changes nothing and
                    // still reports success.
                    database.ExecuteNonQuery(dbCommand, transaction);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "提交审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "提交审核成功";
            return dbResult;
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="GID"></param>
        /// <returns>审核是否成功</returns>
        public static DBResult Audit(string GID, string type)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    // Same dispatch as SubmitAudit, but for the audit outcome: "2" approves
                    // clearing, "3" rejects repair, "4" rejects clearing, and any other value
                    // approves repair. No auditor or audit time is recorded by these statements.
                    System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnbscard set REPAIRSTATUS='审核通过' where GID=@GID");
                    if (type == "2") dbCommand = database.GetSqlStringCommand("update op_ctnbscard set CLEARINGSTATUS='审核通过' where GID=@GID");
                    if (type == "3") dbCommand = database.GetSqlStringCommand("update op_ctnbscard set REPAIRSTATUS='驳回提交' where GID=@GID");
                    if (type == "4") dbCommand = database.GetSqlStringCommand("update op_ctnbscard set CLEARINGSTATUS='驳回提交' where GID=@GID");
                    // Only GID is bound; each status text is fixed inside its statement.
                    database.AddInParameter(dbCommand, "@GID", DbType.String, GID);
                    database.ExecuteNonQuery(dbCommand, transaction);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "提交审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "提交审核成功";
            return dbResult;
        }

        /// <summary>
        /// 放箱
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult PutCtn(List<Models.MsOpCtnBsCard.OpCtnBsCard> bodyList, string is_putctn,string putcntdate)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // The update command is created once and reused for every card. Its parameters are
                // cleared before each row so the same names are not added twice.
                System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnbscard set IS_PUTCTN=@IS_PUTCTN,PUTCTNDATE=@PUTCTNDATE where GID=@GID  ");
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnBsCard model in bodyList)
                        {
                            // is_putctn "1" sets the flag and stores putcntdate exactly as given.
                            // Any other value clears the flag and binds null for the date.
                            if(is_putctn=="1")
                            {
                                dbCommand.Parameters.Clear();
                                database.AddInParameter(dbCommand, "@IS_PUTCTN", DbType.String,"1");
                                database.AddInParameter(dbCommand, "@PUTCTNDATE", DbType.String, putcntdate);
                                database.AddInParameter(dbCommand, "@GID", DbType.String, model.GID);
                                database.ExecuteNonQuery(dbCommand, transaction);
                            }
                            else
                            {
                                dbCommand.Parameters.Clear();
                                database.AddInParameter(dbCommand, "@IS_PUTCTN", DbType.String, "0");
                                // Binding null clears the release date together with the flag.
                                database.AddInParameter(dbCommand, "@PUTCTNDATE", DbType.String, null);
                                
                                database.AddInParameter(dbCommand, "@GID", DbType.String, model.GID);
                                database.ExecuteNonQuery(dbCommand, transaction);
                            }
                        }
                    }


                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 封存
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult LockBs(List<Models.MsOpCtnBsCard.OpCtnBsCard> bodyList, string islock)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // Same per-row pattern as PutCtn: islock "1" closes each card with today's date as
                // CLOSEDATE; any other value reopens it and binds null for the date.
                System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnbscard set ISCLOSE=@ISCLOSE,CLOSEDATE=@CLOSEDATE where GID=@GID  ");
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnBsCard model in bodyList)
                        {
                            if (islock == "1")
                            {
                                dbCommand.Parameters.Clear();
                                database.AddInParameter(dbCommand, "@ISCLOSE", DbType.String, "1");
                                // CLOSEDATE is today's date only, with no time of day.
                                database.AddInParameter(dbCommand, "@CLOSEDATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                database.AddInParameter(dbCommand, "@GID", DbType.String, model.GID);
                                database.ExecuteNonQuery(dbCommand, transaction);
                            }
                            else
                            {
                                dbCommand.Parameters.Clear();
                                database.AddInParameter(dbCommand, "@ISCLOSE", DbType.String, "0");
                                database.AddInParameter(dbCommand, "@CLOSEDATE", DbType.String, null);

                                database.AddInParameter(dbCommand, "@GID", DbType.String, model.GID);
                                database.ExecuteNonQuery(dbCommand, transaction);
                            }
                        }
                    }


                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        #region 通关信息

        /// <summary>
        /// 获取通关信息OpCtnClearing
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns></returns>
        public static List<Models.MsOpCtnBsCard.OpCtnClearing> GetOpCtnClearingList(string strCondition, string sort = null)
        {
            // Clearing rows point to their card through LINKGID, so a condition on LINKGID selects
            // one card's rows. The column list must match what SetOpCtnClearingData reads.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[INSTATOINTIME],[IMAGE_LINDADDR],[IMAGE1],[EIR],[EIRPATH],[CLEARINGMODE],[PREGOODSNAME]");
            strSql.Append(",[ISCLEAR_CERT],[CHECKGOV],[ISCLEAR_PLAN],[CLEARTIME],[IMAGE_CLEAR],[IMAGE_CLEARPATH],[IMAGE_CHECKGOV],[IMAGE_CHECKGOVPATH]");
            strSql.Append(",[ISCOMPLETE],[FEENAME],[CURRENCY],[AMOUNT],[AUDITSTATUS],[AUDITBY],[AUDITTIME],[AUDITRESULT],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(" from op_ctnclearing  ");


            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                // The default order is oldest INPUTTIME first, so rows list in the order they were
                // entered.
                strSql.Append(" order by INPUTTIME ");
            }

            return SetOpCtnClearingData(strSql);
        }

        /// <summary>
        /// Maps op_ctnclearing rows. Dates become yyyy-MM-dd, input and audit times keep seconds,
        /// and NULL flags or amounts keep model defaults.
        /// </summary>
        private static List<Models.MsOpCtnBsCard.OpCtnClearing> SetOpCtnClearingData(StringBuilder strSql)
        {
            List<Models.MsOpCtnBsCard.OpCtnClearing> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnClearing>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnClearing opctnbscard = new Models.MsOpCtnBsCard.OpCtnClearing();
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.LINKGID = Convert.ToString(dr["LINKGID"]);
                    if (dr["INSTATOINTIME"] != DBNull.Value) opctnbscard.INSTATOINTIME = Convert.ToDateTime(dr["INSTATOINTIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.IMAGE_LINDADDR = Convert.ToString(dr["IMAGE_LINDADDR"]);
                    opctnbscard.IMAGE1 = Convert.ToString(dr["IMAGE1"]);
                    opctnbscard.EIR = Convert.ToString(dr["EIR"]);
                    opctnbscard.EIRPATH = Convert.ToString(dr["EIRPATH"]);
                    opctnbscard.CLEARINGMODE = Convert.ToString(dr["CLEARINGMODE"]);
                    opctnbscard.PREGOODSNAME = Convert.ToString(dr["PREGOODSNAME"]);
                    if (dr["ISCLEAR_CERT"] != DBNull.Value) opctnbscard.ISCLEAR_CERT = Convert.ToBoolean(dr["ISCLEAR_CERT"]);
                    opctnbscard.CHECKGOV = Convert.ToString(dr["CHECKGOV"]);
                    if (dr["ISCLEAR_PLAN"] != DBNull.Value) opctnbscard.ISCLEAR_PLAN = Convert.ToBoolean(dr["ISCLEAR_PLAN"]);
                    if (dr["CLEARTIME"] != DBNull.Value) opctnbscard.CLEARTIME = Convert.ToDateTime(dr["CLEARTIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.IMAGE_CLEAR = Convert.ToString(dr["IMAGE_CLEAR"]);
                    opctnbscard.IMAGE_CLEARPATH = Convert.ToString(dr["IMAGE_CLEARPATH"]);
                    opctnbscard.IMAGE_CHECKGOV = Convert.ToString(dr["IMAGE_CHECKGOV"]);
                    opctnbscard.IMAGE_CHECKGOVPATH = Convert.ToString(dr["IMAGE_CHECKGOVPATH"]);
                    if (dr["ISCOMPLETE"] != DBNull.Value) opctnbscard.ISCOMPLETE = Convert.ToBoolean(dr["ISCOMPLETE"]);
                    opctnbscard.FEENAME = Convert.ToString(dr["FEENAME"]);
                    opctnbscard.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    if (dr["AMOUNT"] != DBNull.Value) opctnbscard.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    opctnbscard.REMARKS = Convert.ToString(dr["REMARKS"]);
                    opctnbscard.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["INPUTTIME"] != DBNull.Value) opctnbscard.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    opctnbscard.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    opctnbscard.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    opctnbscard.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    if (dr["AUDITTIME"] != DBNull.Value) opctnbscard.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            return lstOpCtnBsCard;
        }

        /// <summary>
        ///更新通关信息
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult SaveOpCtnClearing(List<Models.MsOpCtnBsCard.OpCtnClearing> bodyList, string PID, string userid)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // Insert and update commands are prepared once for the whole batch and refilled
                // for each row after clearing their parameters.
                System.Data.Common.DbCommand dbBodyInsertCommand = database.GetSqlStringCommand("insert into op_ctnclearing (GID,LINKGID,INSTATOINTIME,CLEARINGMODE,PREGOODSNAME,ISCLEAR_CERT,CHECKGOV,ISCLEAR_PLAN,CLEARTIME,ISCOMPLETE,\r\n"
                                  + "FEENAME,CURRENCY,AMOUNT,INPUTBY,INPUTTIME,REMARKS,AUDITSTATUS) \r\n"
                                  + " values (@GID,@LINKGID,@INSTATOINTIME,@CLEARINGMODE,@PREGOODSNAME,@ISCLEAR_CERT,@CHECKGOV,@ISCLEAR_PLAN,@CLEARTIME,@ISCOMPLETE,@FEENAME,\r\n"
                                  + "@CURRENCY,@AMOUNT,@INPUTBY,@INPUTTIME,@REMARKS,@AUDITSTATUS\r\n"
                                  + "  \r\n"
                                  + " ) ");
                System.Data.Common.DbCommand dbBodyCommand = database.GetSqlStringCommand("update op_ctnclearing set INSTATOINTIME=@INSTATOINTIME,CLEARINGMODE=@CLEARINGMODE,PREGOODSNAME=@PREGOODSNAME,ISCLEAR_CERT=@ISCLEAR_CERT\r\n"
                                     + ",CHECKGOV=@CHECKGOV,ISCLEAR_PLAN=@ISCLEAR_PLAN,CLEARTIME=@CLEARTIME,ISCOMPLETE=@ISCOMPLETE,FEENAME=@FEENAME,CURRENCY=@CURRENCY,\r\n"
                                     + "AMOUNT=@AMOUNT,REMARKS=@REMARKS where GID=@GID  ");
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnClearing model in bodyList)
                        {
                            // Browser dates may end with a JavaScript Date.toString time-zone
                            // suffix for China Standard Time. The suffix is stripped, the rest
                            // parsed and reduced to yyyy-MM-dd. An empty date becomes null; text
                            // that still fails to parse throws and rolls back the whole batch.
                            if (model.INSTATOINTIME == "") model.INSTATOINTIME = null;
                            else
                            {
                                // The cleaned value is written back into the caller's model object
                                // as well as being bound below.
                                model.INSTATOINTIME = Convert.ToDateTime(model.INSTATOINTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            if (model.CLEARTIME == "") model.CLEARTIME = null;
                            else
                            {
                                model.CLEARTIME = Convert.ToDateTime(model.CLEARTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            if (model.AUDITTIME == "") model.AUDITTIME = null;

                            // A GID of "*" or empty marks a new row. It gets a new Guid, is linked
                            // to the card PID, is stamped with userid and the current time, and
                            // starts in the entry audit state.
                            if (model.GID == "*" || model.GID == "")
                            {
                                dbBodyInsertCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyInsertCommand, "@GID", DbType.String, Guid.NewGuid().ToString());

                                database.AddInParameter(dbBodyInsertCommand, "@LINKGID", DbType.String, PID);
                                database.AddInParameter(dbBodyInsertCommand, "@INSTATOINTIME", DbType.String, model.INSTATOINTIME);
                                database.AddInParameter(dbBodyInsertCommand, "@CLEARINGMODE", DbType.String, model.CLEARINGMODE);
                                database.AddInParameter(dbBodyInsertCommand, "@PREGOODSNAME", DbType.String, model.PREGOODSNAME);
                                database.AddInParameter(dbBodyInsertCommand, "@ISCLEAR_CERT", DbType.Boolean, model.ISCLEAR_CERT);
                                database.AddInParameter(dbBodyInsertCommand, "@CHECKGOV", DbType.String, model.CHECKGOV);
                                database.AddInParameter(dbBodyInsertCommand, "@ISCLEAR_PLAN", DbType.Boolean, model.ISCLEAR_PLAN);
                                database.AddInParameter(dbBodyInsertCommand, "@CLEARTIME", DbType.String, model.CLEARTIME);
                                database.AddInParameter(dbBodyInsertCommand, "@ISCOMPLETE", DbType.Boolean, model.ISCOMPLETE);
                                database.AddInParameter(dbBodyInsertCommand, "@FEENAME", DbType.String, model.FEENAME);
                                database.AddInParameter(dbBodyInsertCommand, "@CURRENCY", DbType.String, model.CURRENCY);
                                database.AddInParameter(dbBodyInsertCommand, "@AMOUNT", DbType.Decimal, model.AMOUNT);

                                database.AddInParameter(dbBodyInsertCommand, "@INPUTBY", DbType.String, userid);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                // New clearing rows always start in entry state;
                                // AuditOpCtnClearing moves them on from there.
                                database.AddInParameter(dbBodyInsertCommand, "@AUDITSTATUS", DbType.String, "录入状态");
                                database.AddInParameter(dbBodyInsertCommand, "@REMARKS", DbType.String, model.REMARKS);
                                database.ExecuteNonQuery(dbBodyInsertCommand, transaction);
                            }
                            else
                            {
                                // Updates leave LINKGID, INPUTBY, INPUTTIME and AUDITSTATUS
                                // untouched, so editing never moves a row to another card or
                                // resets its audit state.
                                dbBodyCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyCommand, "@GID", DbType.String, model.GID);
                                database.AddInParameter(dbBodyCommand, "@INSTATOINTIME", DbType.String, model.INSTATOINTIME);
                                database.AddInParameter(dbBodyCommand, "@CLEARINGMODE", DbType.String, model.CLEARINGMODE);
                                database.AddInParameter(dbBodyCommand, "@PREGOODSNAME", DbType.String, model.PREGOODSNAME);
                                database.AddInParameter(dbBodyCommand, "@ISCLEAR_CERT", DbType.Boolean, model.ISCLEAR_CERT);
                                database.AddInParameter(dbBodyCommand, "@CHECKGOV", DbType.String, model.CHECKGOV);
                                database.AddInParameter(dbBodyCommand, "@ISCLEAR_PLAN", DbType.Boolean, model.ISCLEAR_PLAN);
                                database.AddInParameter(dbBodyCommand, "@CLEARTIME", DbType.String, model.CLEARTIME);
                                database.AddInParameter(dbBodyCommand, "@ISCOMPLETE", DbType.Boolean, model.ISCOMPLETE);
                                database.AddInParameter(dbBodyCommand, "@FEENAME", DbType.String, model.FEENAME);
                                database.AddInParameter(dbBodyCommand, "@CURRENCY", DbType.String, model.CURRENCY);
                                database.AddInParameter(dbBodyCommand, "@AMOUNT", DbType.Decimal, model.AMOUNT);
                                database.AddInParameter(dbBodyCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyCommand, transaction);
                            }
                        }
                    }


                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 删除通关信息OpCtnClearing
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>删除是否成功</returns>
        public static DBResult DeleteOpCtnClearing(List<Models.MsOpCtnBsCard.OpCtnClearing> headData)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnClearing opctnbscard in headData)
                        {
                            // Each row is deleted by GID inside the shared transaction, so one
                            // failure undoes every delete in the list.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("delete from op_ctnclearing where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, opctnbscard.GID);
                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 通关附件操作
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult UpdateClearingFileData(string filename, string name, string BSNO, string type)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand dbCommand;
                    // type picks which attachment pair is stored: "3" IMAGE1 and IMAGE_LINDADDR,
                    // "4" EIR and EIRPATH, "5" IMAGE_CLEAR and its path, "6" IMAGE_CHECKGOV and
                    // its path. Any other type runs no statement but still commits and reports
                    // success.
                    if(type=="3")
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnclearing set IMAGE1=@IMAGE1,IMAGE_LINDADDR=@IMAGE_LINDADDR where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        // BSNO is bound to @GID, so it must carry the op_ctnclearing row's GID.
                        // name fills the name column and filename the path column.
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE1", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_LINDADDR", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    else if(type=="4")
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnclearing set EIR=@EIR,EIRPATH=@EIRPATH where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@EIR", DbType.String, name);
                        database.AddInParameter(dbCommand, "@EIRPATH", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    else if (type == "5")
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnclearing set IMAGE_CLEAR=@IMAGE_CLEAR,IMAGE_CLEARPATH=@IMAGE_CLEARPATH where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE_CLEAR", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_CLEARPATH", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    else if (type == "6")
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnclearing set IMAGE_CHECKGOV=@IMAGE_CHECKGOV,IMAGE_CHECKGOVPATH=@IMAGE_CHECKGOVPATH where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE_CHECKGOV", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_CHECKGOVPATH", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }

                    

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 审核通关信息
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult AuditOpCtnClearing(List<Models.MsOpCtnBsCard.OpCtnClearing> headData, string type,string username)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnClearing model in headData)
                        {
                            // Status dispatch per row: "2" returns to entry state, "0" approves,
                            // "4" rejects, "6" requests a change. Any other value, including null,
                            // submits for audit.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnclearing set AUDITSTATUS='提交审核' where GID=@GID");
                            if (type == "2") dbCommand = database.GetSqlStringCommand("update op_ctnclearing set AUDITSTATUS='录入状态' where GID=@GID");
                            if(type=="0") dbCommand = database.GetSqlStringCommand("update op_ctnclearing set AUDITSTATUS='审核通过',AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME where GID=@GID");
                            if (type == "4") dbCommand = database.GetSqlStringCommand("update op_ctnclearing set AUDITSTATUS='驳回提交',AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME where GID=@GID");
                            if (type == "6") dbCommand = database.GetSqlStringCommand("update op_ctnclearing set AUDITSTATUS='申请修改' where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, model.GID);
                            // Only the approve and reject statements reference @AUDITBY and
                            // @AUDITTIME, so those parameters are added only for types "0" and
                            // "4". A null username is stored as an empty string.
                            if (type == "0" || type == "4")
                            {
                                database.AddInParameter(dbCommand, "@AUDITBY", DbType.String, username ?? "");
                                database.AddInParameter(dbCommand, "@AUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            }

                            // All rows share the transaction; if one update fails, none of the
                            // status changes are kept.
                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "更新出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "提交成功";
            return dbResult;
        }

        #endregion

        #region 提箱信息

        /// <summary>
        /// 获取提箱记录OpCtnDelivery
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns></returns>
        public static List<Models.MsOpCtnBsCard.OpCtnDelivery> GetOpCtnDeliveryList(string strCondition, string sort = null)
        {
            // Delivery rows point to their card through LINKGID. By default they are listed oldest
            // INPUTTIME first.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[CHECKITEMS],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(" from op_ctndelivery  ");


            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                strSql.Append(" order by INPUTTIME");
            }

            return SetOpCtnDeliveryData(strSql);
        }

        /// <summary>
        /// Maps op_ctndelivery rows. A NULL INPUTTIME leaves the model default, and the other
        /// columns become empty strings when NULL.
        /// </summary>
        private static List<Models.MsOpCtnBsCard.OpCtnDelivery> SetOpCtnDeliveryData(StringBuilder strSql)
        {
            List<Models.MsOpCtnBsCard.OpCtnDelivery> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnDelivery>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnDelivery opctnbscard = new Models.MsOpCtnBsCard.OpCtnDelivery();
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.LINKGID = Convert.ToString(dr["LINKGID"]);
                    opctnbscard.CHECKITEMS = Convert.ToString(dr["CHECKITEMS"]);
                    opctnbscard.REMARKS = Convert.ToString(dr["REMARKS"]);
                    opctnbscard.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["INPUTTIME"] != DBNull.Value) opctnbscard.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            return lstOpCtnBsCard;
        }

        /// <summary>
        ///更新提箱通知
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult SaveOpCtnDelivery(List<Models.MsOpCtnBsCard.OpCtnDelivery> bodyList, string PID, string userid)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // Insert and update commands are built once and reused for every row in the batch.
                System.Data.Common.DbCommand dbBodyInsertCommand = database.GetSqlStringCommand("insert into op_ctndelivery (GID,LINKGID,CHECKITEMS,INPUTBY,INPUTTIME,REMARKS) \r\n"
                                  + " values (@GID,@LINKGID,@CHECKITEMS,@INPUTBY,@INPUTTIME,@REMARKS\r\n"
                                  + " ) ");
                System.Data.Common.DbCommand dbBodyCommand = database.GetSqlStringCommand("update op_ctndelivery set CHECKITEMS=@CHECKITEMS,REMARKS=@REMARKS where GID=@GID  ");
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnDelivery model in bodyList)
                        {

                            // A GID of "*" or empty inserts a new row with a new Guid, linked to
                            // PID and stamped with userid and the current time. Any other GID
                            // updates that row.
                            if (model.GID == "*" || model.GID == "")
                            {
                                dbBodyInsertCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyInsertCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(dbBodyInsertCommand, "@LINKGID", DbType.String, PID);
                                database.AddInParameter(dbBodyInsertCommand, "@CHECKITEMS", DbType.String, model.CHECKITEMS);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTBY", DbType.String, userid);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(dbBodyInsertCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyInsertCommand, transaction);
                            }
                            else
                            {
                                // Updates change only CHECKITEMS and REMARKS; the link, creator
                                // and input time stay as they were.
                                dbBodyCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyCommand, "@GID", DbType.String, model.GID);
                                database.AddInParameter(dbBodyCommand, "@CHECKITEMS", DbType.String, model.CHECKITEMS);
                                database.AddInParameter(dbBodyCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyCommand, transaction);
                            }
                        }
                    }


                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 删除提箱通知OpCtnDelivery
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>删除是否成功</returns>
        public static DBResult DeleteOpCtnDelivery(List<Models.MsOpCtnBsCard.OpCtnDelivery> headData)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnDelivery opctnbscard in headData)
                        {
                            // Rows are removed one by one by GID; a failure on any of them rolls
                            // back all deletes.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("delete from op_ctndelivery where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, opctnbscard.GID);
                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }
        #endregion

        #region 修箱信息

        /// <summary>
        /// 获取修箱信息OpCtnRepair
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns></returns>
        public static List<Models.MsOpCtnBsCard.OpCtnRepair> GetOpCtnRepairList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[REPAIRITEMS],[REPAIRTIME],[IMAGE_LINDADDR],[IMAGE_LINDADDR2],[IMAGE1],[IMAGE2]");
            // Besides repair details, the list carries audit fields so the caller can show each
            // repair's approval state.
            strSql.Append(",[FEENAME],[CURRENCY],[AMOUNT] ,[CURSTATOIN],[INPUTBY],[INPUTTIME],[COMPANYID],REMARKS,AUDITSTATUS,[AUDITBY],[AUDITTIME],[AUDITRESULT] ");
            strSql.Append(" from op_ctnrepair  ");


            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                // The default order is oldest INPUTTIME first.
                strSql.Append(" order by INPUTTIME");
            }

            return SetOpCtnRepairData(strSql);
        }

        /// <summary>
        /// Maps op_ctnrepair rows. REPAIRTIME keeps only the day, input and audit times keep
        /// seconds, and a NULL AMOUNT keeps the model default.
        /// </summary>
        private static List<Models.MsOpCtnBsCard.OpCtnRepair> SetOpCtnRepairData(StringBuilder strSql)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepair> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnRepair>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnRepair opctnbscard = new Models.MsOpCtnBsCard.OpCtnRepair();
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.LINKGID = Convert.ToString(dr["LINKGID"]);
                    opctnbscard.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    opctnbscard.REPAIRITEMS = Convert.ToString(dr["REPAIRITEMS"]);
                    if (dr["REPAIRTIME"] != DBNull.Value) opctnbscard.REPAIRTIME = Convert.ToDateTime(dr["REPAIRTIME"]).ToString("yyyy-MM-dd");
                    opctnbscard.IMAGE_LINDADDR = Convert.ToString(dr["IMAGE_LINDADDR"]);
                    opctnbscard.IMAGE_LINDADDR2 = Convert.ToString(dr["IMAGE_LINDADDR2"]);
                    opctnbscard.IMAGE1 = Convert.ToString(dr["IMAGE1"]);
                    opctnbscard.IMAGE2 = Convert.ToString(dr["IMAGE2"]);
                    opctnbscard.CURSTATOIN = Convert.ToString(dr["CURSTATOIN"]);
                    opctnbscard.FEENAME = Convert.ToString(dr["FEENAME"]);
                    opctnbscard.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    if (dr["AMOUNT"] != DBNull.Value) opctnbscard.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    opctnbscard.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    opctnbscard.REMARKS = Convert.ToString(dr["REMARKS"]);
                    if (dr["INPUTTIME"] != DBNull.Value) opctnbscard.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    opctnbscard.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    opctnbscard.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    if (dr["AUDITTIME"] != DBNull.Value) opctnbscard.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            return lstOpCtnBsCard;
        }

        /// <summary>
        ///更新修箱信息
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult SaveOpCtnRepair(List<Models.MsOpCtnBsCard.OpCtnRepair> bodyList, string PID, string userid)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // Insert and update commands are prepared once and refilled for each row after
                // clearing their parameters.
                System.Data.Common.DbCommand dbBodyInsertCommand = database.GetSqlStringCommand("insert into op_ctnrepair (GID,LINKGID,REPAIRITEMS,REPAIRTIME,FEENAME,CURRENCY,AMOUNT,INPUTBY,INPUTTIME,REMARKS,AUDITSTATUS) \r\n"
                                  + " values (@GID,@LINKGID,@REPAIRITEMS,@REPAIRTIME,@FEENAME,@CURRENCY,@AMOUNT,@INPUTBY,@INPUTTIME,@REMARKS,@AUDITSTATUS) ");
                System.Data.Common.DbCommand dbBodyCommand = database.GetSqlStringCommand("update op_ctnrepair set REPAIRITEMS=@REPAIRITEMS,REPAIRTIME=@REPAIRTIME,CURRENCY=@CURRENCY,AMOUNT=@AMOUNT\r\n"
                                     + ",FEENAME=@FEENAME,REMARKS=@REMARKS where GID=@GID  ");
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnRepair model in bodyList)
                        {
                            // REPAIRTIME goes through the same normalisation as the clearing
                            // dates: the time-zone suffix is stripped and the value reduced to
                            // yyyy-MM-dd, empty becomes null, and the result is written back into
                            // the model.
                            if (model.REPAIRTIME == "") model.REPAIRTIME = null;
                            else
                            {
                                model.REPAIRTIME = Convert.ToDateTime(model.REPAIRTIME.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }

                            // A GID of "*" or empty inserts a new repair in entry state linked to
                            // PID; any other GID updates that row.
                            if (model.GID == "*" || model.GID == "")
                            {
                                dbBodyInsertCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyInsertCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(dbBodyInsertCommand, "@LINKGID", DbType.String, PID);
                                database.AddInParameter(dbBodyInsertCommand, "@REPAIRITEMS", DbType.String, model.REPAIRITEMS);
                                database.AddInParameter(dbBodyInsertCommand, "@REPAIRTIME", DbType.String, model.REPAIRTIME);
                                database.AddInParameter(dbBodyInsertCommand, "@FEENAME", DbType.String, model.FEENAME);
                                database.AddInParameter(dbBodyInsertCommand, "@CURRENCY", DbType.String, model.CURRENCY);
                                database.AddInParameter(dbBodyInsertCommand, "@AMOUNT", DbType.Decimal, model.AMOUNT);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTBY", DbType.String, userid);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(dbBodyInsertCommand, "@AUDITSTATUS", DbType.String, "录入状态");
                                database.AddInParameter(dbBodyInsertCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyInsertCommand, transaction);
                            }
                            else
                            {
                                // Updates change repair items, time, currency, amount, fee name
                                // and remarks only. Link, creator, audit state and image columns
                                // stay as they are.
                                dbBodyCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyCommand, "@GID", DbType.String, model.GID);
                                database.AddInParameter(dbBodyCommand, "@REPAIRITEMS", DbType.String, model.REPAIRITEMS);
                                database.AddInParameter(dbBodyCommand, "@REPAIRTIME", DbType.String, model.REPAIRTIME);
                                database.AddInParameter(dbBodyCommand, "@CURRENCY", DbType.String, model.CURRENCY);
                                database.AddInParameter(dbBodyCommand, "@FEENAME", DbType.String, model.FEENAME);
                                database.AddInParameter(dbBodyCommand, "@AMOUNT", DbType.Decimal, model.AMOUNT);
                                database.AddInParameter(dbBodyCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyCommand, transaction);
                            }
                        }
                    }


                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        ///更新修箱附件
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult SaveOpCtnRepairImg(List<Models.MsOpCtnBsCard.OpCtnRepairImg> bodyList, string PID, string userid)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // Image description rows go into op_ctnbscard_img, linked to PID. The image names
                // and paths are written separately by UpdateRepairFileData or
                // UpdateRepairFileDataImg, keyed by the GID created here.
                System.Data.Common.DbCommand dbBodyInsertCommand = database.GetSqlStringCommand("insert into op_ctnbscard_img (GID,LINKGID,IMAGEDESC,INPUTBY,INPUTTIME,REMARKS) \r\n"
                                                   + " values (@GID,@LINKGID,@IMAGEDESC,@INPUTBY,@INPUTTIME,@REMARKS) ");
                System.Data.Common.DbCommand dbBodyCommand = database.GetSqlStringCommand("update op_ctnbscard_img set IMAGEDESC=@IMAGEDESC\r\n"
                                                                 + ",REMARKS=@REMARKS where GID=@GID  ");
                try
                {
                    if (bodyList != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnRepairImg model in bodyList)
                        {
                            // "*" or an empty GID inserts the row with a new Guid; any other GID
                            // updates only its description and remarks.
                            if (model.GID == "*" || model.GID == "")
                            {
                                dbBodyInsertCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyInsertCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                database.AddInParameter(dbBodyInsertCommand, "@LINKGID", DbType.String, PID);
                                database.AddInParameter(dbBodyInsertCommand, "@IMAGEDESC", DbType.String, model.IMAGEDESC);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTBY", DbType.String, userid);
                                database.AddInParameter(dbBodyInsertCommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                database.AddInParameter(dbBodyInsertCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyInsertCommand, transaction);
                            }
                            else
                            {
                                dbBodyCommand.Parameters.Clear();
                                database.AddInParameter(dbBodyCommand, "@GID", DbType.String, model.GID);
                                database.AddInParameter(dbBodyCommand, "@IMAGEDESC", DbType.String, model.IMAGEDESC);
                                database.AddInParameter(dbBodyCommand, "@REMARKS", DbType.String, model.REMARKS);

                                database.ExecuteNonQuery(dbBodyCommand, transaction);
                            }
                        }
                    }


                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 删除修箱信息OpCtnRepair
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>删除是否成功</returns>
        public static DBResult DeleteOpCtnRepair(List<Models.MsOpCtnBsCard.OpCtnRepair> headData)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnRepair opctnbscard in headData)
                        {
                            // Repairs are deleted by GID; image rows in op_ctnbscard_img linked to
                            // them are not touched by this statement.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("delete from op_ctnrepair where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, opctnbscard.GID);
                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 维修附件操作
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult UpdateRepairFileData(string filename, string name, string BSNO, string type)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand dbCommand;
                    // type "1" writes the first image name and path; any other value writes the
                    // second pair. Both target op_ctnbscard_img, and BSNO must carry that row's
                    // GID.
                    if (type == "1")
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnbscard_img set IMAGE1=@IMAGE1,IMAGE_LINDADDR1=@IMAGE_LINDADDR1 where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE1", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_LINDADDR1", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    else
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnbscard_img set IMAGE2=@IMAGE2,IMAGE_LINDADDR2=@IMAGE_LINDADDR2 where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE2", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_LINDADDR2", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 提交或审核修箱信息
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult AuditOpCtnRepair(List<Models.MsOpCtnBsCard.OpCtnRepair> headData, string type,string username)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnRepair model in headData)
                        {
                            // Same status codes as the clearing audit: "2" back to entry, "0"
                            // approve, "4" reject, "6" request change, anything else submit.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnrepair set AUDITSTATUS='提交审核' where GID=@GID");
                            if (type == "2") dbCommand = database.GetSqlStringCommand("update op_ctnrepair set AUDITSTATUS='录入状态' where GID=@GID");
                            if (type == "0") dbCommand = database.GetSqlStringCommand("update op_ctnrepair set AUDITSTATUS='审核通过',AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME where GID=@GID");
                            if (type == "4") dbCommand = database.GetSqlStringCommand("update op_ctnrepair set AUDITSTATUS='驳回提交',AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME where GID=@GID");
                            if (type == "6") dbCommand = database.GetSqlStringCommand("update op_ctnrepair set AUDITSTATUS='申请修改' where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, model.GID);
                            if (type == "0" || type == "4")
                            {
                                // Only approve and reject record who audited and when; a null
                                // username becomes an empty string.
                                database.AddInParameter(dbCommand, "@AUDITBY", DbType.String, username ?? "");
                                database.AddInParameter(dbCommand, "@AUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            }

                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "提交或审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "提交或审核成功";
            return dbResult;
        }

        /// <summary>
        /// 获取修箱附件记录OpCtnRepairImg
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="sort">排序字段</param>
        /// <returns></returns>
        public static List<Models.MsOpCtnBsCard.OpCtnRepairImg> GetOpCtnRepairListImg(string strCondition, string sort = null)
        {
            // Image rows point to their parent through LINKGID; the default order is oldest
            // INPUTTIME first.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[IMAGEDESC],[IMAGE_LINDADDR1],[IMAGE_LINDADDR2],[IMAGE1],[IMAGE2]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[COMPANYID],REMARKS ");
            strSql.Append(" from op_ctnbscard_img  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strSortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            else
            {
                strSql.Append(" order by INPUTTIME");
            }

            return SetOpCtnRepairDataImg(strSql);
        }

        /// <summary>
        /// Maps op_ctnbscard_img rows. Both image name and path pairs are copied, and a NULL
        /// INPUTTIME keeps the model default.
        /// </summary>
        private static List<Models.MsOpCtnBsCard.OpCtnRepairImg> SetOpCtnRepairDataImg(StringBuilder strSql)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepairImg> lstOpCtnBsCard = new List<Models.MsOpCtnBsCard.OpCtnRepairImg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpCtnBsCard.OpCtnRepairImg opctnbscard = new Models.MsOpCtnBsCard.OpCtnRepairImg();
                    opctnbscard.GID = Convert.ToString(dr["GID"]);
                    opctnbscard.LINKGID = Convert.ToString(dr["LINKGID"]);
                    opctnbscard.IMAGEDESC = Convert.ToString(dr["IMAGEDESC"]);
                    opctnbscard.IMAGE_LINDADDR1 = Convert.ToString(dr["IMAGE_LINDADDR1"]);
                    opctnbscard.IMAGE_LINDADDR2 = Convert.ToString(dr["IMAGE_LINDADDR2"]);
                    opctnbscard.IMAGE1 = Convert.ToString(dr["IMAGE1"]);
                    opctnbscard.IMAGE2 = Convert.ToString(dr["IMAGE2"]);
                    opctnbscard.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    opctnbscard.REMARKS = Convert.ToString(dr["REMARKS"]);
                    if (dr["INPUTTIME"] != DBNull.Value) opctnbscard.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    lstOpCtnBsCard.Add(opctnbscard);
                }

                dr.Close();
            }
            return lstOpCtnBsCard;
        }

        /// <summary>
        /// 删除修箱附件OpCtnRepairImg
        /// </summary>
        /// <param name="headData"></param>
        /// <returns>删除是否成功</returns>
        public static DBResult DeleteOpCtnRepairImg(List<Models.MsOpCtnBsCard.OpCtnRepairImg> headData)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (Models.MsOpCtnBsCard.OpCtnRepairImg opctnbscard in headData)
                        {
                            // Each image row is deleted by GID within the shared transaction.
                            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("delete from op_ctnbscard_img where GID=@GID");
                            database.AddInParameter(dbCommand, "@GID", DbType.String, opctnbscard.GID);
                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 修箱附件操作
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>保存是否成功</returns>
        public static DBResult UpdateRepairFileDataImg(string filename, string name, string BSNO, string type)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    System.Data.Common.DbCommand dbCommand;
                    // Same statements as UpdateRepairFileData: type "1" fills the first image pair
                    // and any other value the second, matched by the row GID passed as BSNO.
                    if (type == "1")
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnbscard_img set IMAGE1=@IMAGE1,IMAGE_LINDADDR1=@IMAGE_LINDADDR1 where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE1", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_LINDADDR1", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    else
                    {
                        dbCommand = database.GetSqlStringCommand("update op_ctnbscard_img set IMAGE2=@IMAGE2,IMAGE_LINDADDR2=@IMAGE_LINDADDR2 where GID=@GID  ");
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@GID", DbType.String, BSNO);
                        database.AddInParameter(dbCommand, "@IMAGE2", DbType.String, name);
                        database.AddInParameter(dbCommand, "@IMAGE_LINDADDR2", DbType.String, filename);
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }


        /// <summary>
        /// Resets a container's item within an application to entry state and clears its auditor
        /// and audit time. The application is found by matching op_ctnapply.BSNO to APPLYNO.
        /// </summary>
        public static DBResult UpOpCtnApplyCtnItems(string CNTRNO, string APPLYNO)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    // With several matching applications, TOP 1 without ORDER BY takes whichever
                    // row the database returns first. With none, LINKGID is compared with NULL, so
                    // no row changes and success is still reported.
                    System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update op_ctnapplyctnitems set AUDITSTATUS=@AUDITSTATUS,AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME where CTNNO=@CTNNO AND\r\n"
                      +"LINKGID=(SELECT TOP 1 GID FROM op_ctnapply WHERE BSNO=@BSNO)  ");
                    dbCommand.Parameters.Clear();
                    database.AddInParameter(dbCommand, "@AUDITSTATUS", DbType.String, "录入");
                    database.AddInParameter(dbCommand, "@AUDITBY", DbType.String, "");
                    // The audit time is bound as null, so the reset item carries no audit time.
                    database.AddInParameter(dbCommand, "@AUDITTIME", DbType.String, null);
                    database.AddInParameter(dbCommand, "@CTNNO", DbType.String, CNTRNO);
                    database.AddInParameter(dbCommand, "@BSNO", DbType.String, APPLYNO);
                    database.ExecuteNonQuery(dbCommand, transaction);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// Returns whole days from dateStart to dateEnd using TimeSpan.Days, which drops any
        /// partial day. With the yyyy-MM-dd strings used here both values are midnight: dates 10
        /// days apart give 10, and reversed they give -10. Text that cannot be parsed throws
        /// FormatException.
        /// </summary>
        private static int DateDiff(string dateStart, string dateEnd)
        {
            DateTime dt = Convert.ToDateTime(dateStart);
            TimeSpan ts2 = Convert.ToDateTime(dateEnd).Subtract(dt);
            return ts2.Days;
        }

        #endregion

        /// <summary>
        /// Counts cards matching strCondition; COUNT(BSNO) skips rows whose BSNO is NULL.
        /// strCondition must not be null, because Trim is called on it. An empty or all-space
        /// condition counts every row.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // The NOLOCK hint reads without taking shared locks, so the count can include changes
            // from other transactions that are not yet committed.
            strSql.Append("SELECT Count(BSNO) AS CT from op_ctnbscard (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            int retCount = 0;
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader retReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (retReader.Read())
                {
                    // The query returns a single row, so the loop assigns once; the result stays 0
                    // if no row came back.
                    retCount = Convert.ToInt32(retReader["CT"]);
                }

                retReader.Close();
            }

            return retCount;
        }

        public static DBResult UpCtnStatus(string CTNNO)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                try
                {
                    // Marks the container as available in the master table code_ctntk, matched by
                    // container number. A number missing from the table changes nothing and still
                    // reports success.
                    System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand("update code_ctntk set CTNSTATUS='可用' where CTNNO=@CTNNO");
                    database.AddInParameter(dbCommand, "@CTNNO", DbType.String, CTNNO);
                    database.ExecuteNonQuery(dbCommand, transaction);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 添加费用
        /// </summary>
        /// <param name="headdata"></param>
        /// <returns></returns>
        public static DBResult SaveFeeDR(Models.MsOpCtnBsCard.OpCtnBsCard headdata, string userid,string feetype)
        {
            DBResult dbResult = new DBResult();

            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = database.CreateConnection())
            {
                dbConnection.Open();
                System.Data.Common.DbTransaction transaction = dbConnection.BeginTransaction();
                // One insert command into ch_fee is prepared and refilled for whichever fee
                // feetype selects. feetype holds a single value, so at most one of the three
                // blocks runs per call.
                System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(@"INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                                             EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,  
                                             TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO,PREAMOUNT,INPUTMODE) 
                                             VALUES 
                                             (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, 
                                             @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt, 
                                             @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO,@PREAMOUNT,@INPUTMODE) ");
                try
                {
                    // feetype "1" books the load-port over-days amount as one unit priced at that
                    // amount, in USD, linked to the card by bsno = headdata.GID. A zero amount
                    // inserts nothing, yet the method still commits and reports success.
                    if (headdata.PORTLOAD_OVER_DAYS_AMT != 0 && feetype == "1")
                    {
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@gid", DbType.String, Guid.NewGuid().ToString());
                        database.AddInParameter(dbCommand, "@bsno", DbType.String, headdata.GID);
                        database.AddInParameter(dbCommand, "@fee_type", DbType.Int16, 1);
                        database.AddInParameter(dbCommand, "@fee_name", DbType.String, "箱使费");
                        database.AddInParameter(dbCommand, "@customer_type", DbType.String, "");
                        database.AddInParameter(dbCommand, "@customer_name", DbType.String, headdata.AGENTNAME);
                        database.AddInParameter(dbCommand, "@unit", DbType.String, "罐");
                        database.AddInParameter(dbCommand, "@unit_price", DbType.Decimal, headdata.PORTLOAD_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@fee_description", DbType.String, "");
                        // Quantity is 1, so unit price, amount, tax-free amount and PREAMOUNT all
                        // carry the same figure.
                        database.AddInParameter(dbCommand, "@quantity", DbType.Decimal, 1);
                        database.AddInParameter(dbCommand, "@amount", DbType.Decimal, headdata.PORTLOAD_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@currency", DbType.String, "USD");
                        // The exchange rate comes from MsChFeeDAL.GetUsdExrate with empty
                        // arguments, not from this class's own GetUsdExrate.
                        database.AddInParameter(dbCommand, "@exchange_rate", DbType.Decimal, MvcShipping.DAL.MsChFeeDAL.MsChFeeDAL.GetUsdExrate("", ""));
                        database.AddInParameter(dbCommand, "@reason", DbType.String, "");
                        database.AddInParameter(dbCommand, "@remark", DbType.String, "");
                        database.AddInParameter(dbCommand, "@comm_rate", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@enter_operator", DbType.String, userid);
                        database.AddInParameter(dbCommand, "@enter_date", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        database.AddInParameter(dbCommand, "@is_open", DbType.String, "0");
                        database.AddInParameter(dbCommand, "@is_advance_pay", DbType.String, "0");
                        database.AddInParameter(dbCommand, "@sort", DbType.Int16, 0);
                        database.AddInParameter(dbCommand, "@fee_status", DbType.Int16, 1);
                        database.AddInParameter(dbCommand, "@fee_frt", DbType.String, "");
                        database.AddInParameter(dbCommand, "@taxrate", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@notaxamount", DbType.Decimal, headdata.PORTLOAD_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@acctaxrate", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@LINENUM", DbType.Int16, 0);
                        database.AddInParameter(dbCommand, "@taxunit_price", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@MODIFIEDUSER", DbType.String, userid);
                        database.AddInParameter(dbCommand, "@MODIFIEDTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        database.AddInParameter(dbCommand, "@WMSOUTBSNO", DbType.String, "");
                        database.AddInParameter(dbCommand, "@PREAMOUNT", DbType.Decimal, headdata.PORTLOAD_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@INPUTMODE", DbType.String, "手工");
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    // feetype "2" books the destination over-days amount in the same way, with the
                    // same fee name and customer.
                    if (headdata.DESTPORT_OVER_DAYS_AMT != 0 && feetype == "2")
                    {
                        dbCommand.Parameters.Clear();
                        database.AddInParameter(dbCommand, "@gid", DbType.String, Guid.NewGuid().ToString());
                        database.AddInParameter(dbCommand, "@bsno", DbType.String, headdata.GID);
                        database.AddInParameter(dbCommand, "@fee_type", DbType.Int16, 1);
                        database.AddInParameter(dbCommand, "@fee_name", DbType.String, "箱使费");
                        database.AddInParameter(dbCommand, "@customer_type", DbType.String, "");
                        database.AddInParameter(dbCommand, "@customer_name", DbType.String, headdata.AGENTNAME);
                        database.AddInParameter(dbCommand, "@unit", DbType.String, "罐");
                        database.AddInParameter(dbCommand, "@unit_price", DbType.Decimal, headdata.DESTPORT_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@fee_description", DbType.String, "");
                        database.AddInParameter(dbCommand, "@quantity", DbType.Decimal, 1);
                        database.AddInParameter(dbCommand, "@amount", DbType.Decimal, headdata.DESTPORT_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@currency", DbType.String, "USD");
                        database.AddInParameter(dbCommand, "@exchange_rate", DbType.Decimal, MvcShipping.DAL.MsChFeeDAL.MsChFeeDAL.GetUsdExrate("", ""));
                        database.AddInParameter(dbCommand, "@reason", DbType.String, "");
                        database.AddInParameter(dbCommand, "@remark", DbType.String, "");
                        database.AddInParameter(dbCommand, "@comm_rate", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@enter_operator", DbType.String, userid);
                        database.AddInParameter(dbCommand, "@enter_date", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        database.AddInParameter(dbCommand, "@is_open", DbType.String, "0");
                        database.AddInParameter(dbCommand, "@is_advance_pay", DbType.String, "0");
                        database.AddInParameter(dbCommand, "@sort", DbType.Int16, 0);
                        database.AddInParameter(dbCommand, "@fee_status", DbType.Int16, 1);
                        database.AddInParameter(dbCommand, "@fee_frt", DbType.String, "");
                        database.AddInParameter(dbCommand, "@taxrate", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@notaxamount", DbType.Decimal, headdata.DESTPORT_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@acctaxrate", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@LINENUM", DbType.Int16, 0);
                        database.AddInParameter(dbCommand, "@taxunit_price", DbType.Decimal, 0);
                        database.AddInParameter(dbCommand, "@MODIFIEDUSER", DbType.String, userid);
                        database.AddInParameter(dbCommand, "@MODIFIEDTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        database.AddInParameter(dbCommand, "@WMSOUTBSNO", DbType.String, "");
                        database.AddInParameter(dbCommand, "@PREAMOUNT", DbType.Decimal, headdata.DESTPORT_OVER_DAYS_AMT);
                        database.AddInParameter(dbCommand, "@INPUTMODE", DbType.String, "手工");
                        database.ExecuteNonQuery(dbCommand, transaction);
                    }
                    // feetype "3" books a negative agency fee. The percentage
                    // DEST_OVER_USECTNE_RATE is read from the application whose BSNO equals
                    // headdata.APPLYNO; for example, an amount of 1000 at rate 10 gives amt 100,
                    // inserted as -100. An empty or "0" rate inserts nothing.
                    if (headdata.DESTPORT_OVER_DAYS_AMT != 0 && feetype == "3")
                    {
                        T_ALL_DA ldata = new T_ALL_DA();
                        string sql = "SELECT DEST_OVER_USECTNE_RATE as inum from op_ctnapply where BSNO='" + SqlEscape(headdata.APPLYNO) + "'";
                        // This lookup goes through T_ALL_DA rather than the open transaction.
                        // APPLYNO is escaped before it is quoted into the SQL.
                        string pp = ldata.GetStrSQL("inum", sql);
                        if (pp != "" && pp != "0")
                        {
                            // A rate that is not numeric makes Convert.ToDecimal throw, which
                            // rolls back and returns the failure result.
                            decimal amt = headdata.DESTPORT_OVER_DAYS_AMT * Convert.ToDecimal(pp) / 100;
                            dbCommand.Parameters.Clear();
                            database.AddInParameter(dbCommand, "@gid", DbType.String, Guid.NewGuid().ToString());
                            database.AddInParameter(dbCommand, "@bsno", DbType.String, headdata.GID);
                            database.AddInParameter(dbCommand, "@fee_type", DbType.Int16, 1);
                            database.AddInParameter(dbCommand, "@fee_name", DbType.String, "箱使代理费");
                            database.AddInParameter(dbCommand, "@customer_type", DbType.String, "");
                            database.AddInParameter(dbCommand, "@customer_name", DbType.String, headdata.AGENTNAME);
                            database.AddInParameter(dbCommand, "@unit", DbType.String, "罐");
                            // The agency fee is stored as a negative amount everywhere it appears:
                            // unit price, amount, tax-free amount and PREAMOUNT.
                            database.AddInParameter(dbCommand, "@unit_price", DbType.Decimal, -amt);
                            database.AddInParameter(dbCommand, "@fee_description", DbType.String, "");
                            database.AddInParameter(dbCommand, "@quantity", DbType.Decimal, 1);
                            database.AddInParameter(dbCommand, "@amount", DbType.Decimal, -amt);
                            database.AddInParameter(dbCommand, "@currency", DbType.String, "USD");
                            database.AddInParameter(dbCommand, "@exchange_rate", DbType.Decimal, MvcShipping.DAL.MsChFeeDAL.MsChFeeDAL.GetUsdExrate("", ""));
                            database.AddInParameter(dbCommand, "@reason", DbType.String, "");
                            database.AddInParameter(dbCommand, "@remark", DbType.String, "");
                            database.AddInParameter(dbCommand, "@comm_rate", DbType.Decimal, 0);
                            database.AddInParameter(dbCommand, "@enter_operator", DbType.String, userid);
                            database.AddInParameter(dbCommand, "@enter_date", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            database.AddInParameter(dbCommand, "@is_open", DbType.String, "0");
                            database.AddInParameter(dbCommand, "@is_advance_pay", DbType.String, "0");
                            database.AddInParameter(dbCommand, "@sort", DbType.Int16, 0);
                            database.AddInParameter(dbCommand, "@fee_status", DbType.Int16, 1);
                            database.AddInParameter(dbCommand, "@fee_frt", DbType.String, "");
                            database.AddInParameter(dbCommand, "@taxrate", DbType.Decimal, 0);
                            database.AddInParameter(dbCommand, "@notaxamount", DbType.Decimal, -amt);
                            database.AddInParameter(dbCommand, "@acctaxrate", DbType.Decimal, 0);
                            database.AddInParameter(dbCommand, "@LINENUM", DbType.Int16, 0);
                            database.AddInParameter(dbCommand, "@taxunit_price", DbType.Decimal, 0);
                            database.AddInParameter(dbCommand, "@MODIFIEDUSER", DbType.String, userid);
                            database.AddInParameter(dbCommand, "@MODIFIEDTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            database.AddInParameter(dbCommand, "@WMSOUTBSNO", DbType.String, "");
                            database.AddInParameter(dbCommand, "@PREAMOUNT", DbType.Decimal, -amt);
                            database.AddInParameter(dbCommand, "@INPUTMODE", DbType.String, "手工");
                            database.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }

            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// Builds the WHERE fragment that limits cards to what userid may see in the modOpCtnBsCard
        /// module, based on the VISIBLERANGE of the user's rights row. It returns either a
        /// predicate on alias b or an empty string, which the callers take as no restriction.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid,string username,string companyid)
        {
            string retStr = "";
            string modname = "modOpCtnBsCard";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // userid is escaped and quoted into the SQL. ISDELETE=0 skips removed rights rows.
            strSql.Append("  where [NAME]='" + modname + "' and USERID='" + SqlEscape(userid) + "' and ISDELETE=0");

            // Both ranges start at "4", so a user with no rights row is limited to cards whose OP
            // is their own name.
            string VISIBLERANGE = "4"; string OPERATERANGE = "4";
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    VISIBLERANGE = Convert.ToString(dataReader["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dataReader["OPERATERANGE"]);
                    // Only the first rights row is used; the loop stops after one read.
                    break;
                }
                dataReader.Close();
            }
            // Ranges "4" and "3" both limit to cards whose OP equals username. A null username
            // yields b.OP='', because SqlEscape returns null and concatenating null adds nothing.
            if (VISIBLERANGE == "4")
            {
                retStr = " (b.OP='" + SqlEscape(username) + "')";
            }
            else if (VISIBLERANGE == "3")
            {
                retStr = " (b.OP='" + SqlEscape(username) + "')";
            }
            else if (VISIBLERANGE == "2")
            {
                // Range "2" with tb "index" lists users who belong both to the given company and
                // to the user's department, and ORs their display names. Two users A and B give
                // (b.OP='A' or b.OP='B'); no users give 1=2, which matches nothing. Any other tb
                // limits range "2" to the company.
                if (tb == "index")
                {
                    RangeDA ldata = new RangeDA();
                    // The department name comes from RangeDA.GetDEPTNAME and is escaped before it
                    // is quoted into the user query.
                    string deptname = ldata.GetDEPTNAME(userid);
                    StringBuilder strSql1 = new StringBuilder();
                    strSql1.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlEscape(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlEscape(deptname) + "')");
                    using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql1.ToString()))
                    {
                        retStr = "";
                        while (dataReader.Read())
                        {
                            if (retStr == "")
                            {
                                retStr = " (b.OP='" + SqlEscape(Convert.ToString(dataReader["SHOWNAME"])) + "'  ";
                            }
                            else
                            {
                                retStr = retStr + " or b.OP='" + SqlEscape(Convert.ToString(dataReader["SHOWNAME"])) + "' ";
                            }
                        }
                        // The opening parenthesis is added with the first name and closed only
                        // when at least one name was found, so the fragment stays balanced.
                        if (retStr == "") retStr = "1=2"; else retStr += ")";
                        dataReader.Close();
                    }
                }
                else
                {
                    retStr = " b.COMPANYID='" + SqlEscape(companyid) + "'";
                }
            }
            else if (VISIBLERANGE == "1")
            {
                // Range "1" limits cards to the given company. Any other range value leaves retStr
                // empty, so callers add no filter and every card is visible.
                retStr = " b.COMPANYID='" + SqlEscape(companyid) + "'";
            }
            return retStr;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its '...' SQL literal, e.g. ab'c
        /// becomes ab''c. null is returned as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
