/*
 * Data access for railway shipping jobs and the tables around them. These are the op_railway job
 * header, its tracking events and container rows, railway bills with their train and
 * transfer-station rows, domestic and foreign station codes, and a table of stock tracking
 * phrases. Each read method builds a SQL string, appends the caller's raw WHERE fragment and an
 * ORDER BY, and passes the text to a private Set…Data mapper that streams the rows through an
 * IDataReader into model objects. Each write method opens one connection and one transaction, runs
 * its deletes, inserts or updates, and then commits or rolls back and reports through a DBResult.
 * The job list methods first call GetRangDAStr, whose visibility predicate is ANDed onto the
 * caller's condition. All members are static and share no fields, so calls need no set-up or
 * order; getCodeRule, the fee lock methods and setLog use T_ALL_DA and SqlHelper instead of the
 * Enterprise Library Database.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using CalbeRo.DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using CalbeRo.MvcShipping.Models.MsOpRailway;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.MsOpRailwayBill;
using CalbeRo.MvcShipping.Models.RailWayPort;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsOpRailwayDAL
{
    /// <summary>
    /// op_railway表数据处理类
    /// </summary>
    public class MsOpRailwayDAL
    {

        #region 获取列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="userid">当前登陆用户</param>
        /// <param name="usercode">当前登陆用户用户名</param>
        /// <param name="companyid">当前所属分公司</param>
        /// <param name="sort">排序字串</param>
        /// <returns></returns>
        public static List<MsOpRailway> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The visibility predicate is fetched first so that every list this method returns is
            // already limited to jobs the user may see. An unrecognised range value makes
            // GetRangDAStr return an empty string, which adds no limit at all.
            string strRangDAStr = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strRangDAStr))
            {
                // Merge example: a caller condition CUSTNO like 'A%' and a range of (OP='u' OR
                // SALE='u' OR CUSTSERVICE='u') become CUSTNO like 'A%' and (OP='u' OR SALE='u' OR
                // CUSTSERVICE='u'). With no caller condition, the range string alone becomes the
                // WHERE clause.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRangDAStr;
                }
                else
                {
                    strCondition = strRangDAStr;
                }
            }

            StringBuilder strSql = new StringBuilder();
            // The column list must include every name that SetData reads, because SetData indexes
            // the reader by name and a missing name throws when the first row is mapped. Extra
            // columns, such as LANE here, are ignored by the mapper.
            strSql.Append("SELECT BSNO,MASTERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,ORDERNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,TRANSTYPE");
            strSql.Append(",TRANSDIRECT,TRAINNO,BSSOURCE,BSSOURCEDETAIL,PLACETRANSITENAME,ISVOU,VOUNO,REMARK");
            strSql.Append(",CARRIER,PlACERECEIPT,PLACELOADID,PLACELOAD,PLACELOADENAME,DESTINATIONID,DESTINATION,DESTINATIONDETAIL,DESTINATIONENAME,PLACETRANSITID,PLACETRANSIT,SETOUTDATE");
            strSql.Append(",TRAINREPORTDATE,TRAINDAY,STATIONTIME,ETA,PREVESSEL,PREVOY,VESSELDAY,REPLACEDOCDATE,CUSTOMDATE,CUSTOMCLEARDATE,CUSTOMTRANSITCORP,SHENCODE,CODESTATUS,SHENCODETIME,GIVECODETIME");
            strSql.Append(",ARRIVEPLACETRANSIT,SETOUTPLACETRANSIT,TRANSITDAY,RETRAINNO,FRPLACETRANSITID,FRPLACETRANSIT,ARRIVEFRPLACETRANSIT,RECTNTYPE,RECTNDATE");
            strSql.Append(",ARRIVALDATE,ONROADDATE,ONROADPLACE,RETURNCTNCORP,RETURNDATE,RECEIVECTNDATE,RECEIVEYARD,CTNSOURCE,CTNALL,CTNNUM,CNTRNO,SEALNO,FRSEALNO,CTNWEIGHT");
            strSql.Append(",PKGS,KINDPKGS,KGS,CBM,GOODSNAME,INPUTBY,OP,CUSTSERVICE,LANE,SALE,DOC,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,OPERATORCODE");
            strSql.Append(",OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX,ISPRINTPR");
            // BSSTATUSREF, FEESTATUSREF and OPSTATUS come ready-made from the V_OP_RAILWAY view
            // here. GetDataListStr and GetData compute the same three values inline against
            // OP_RAILWAY.
            strSql.Append(", BSSTATUSREF  ");
            strSql.Append(",FEESTATUSREF  ");
            strSql.Append(",OPSTATUS  ");
            // The alias B is unused in this query, but it keeps the FROM text the same shape as
            // the other two job queries, so caller conditions written against B.column still work.
            strSql.Append(" FROM V_OP_RAILWAY  B ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is inserted as raw SQL text. It must already be a complete boolean
                // expression with its own quoting, and it may refer to any column of the view.
                strSql.Append(" where " + strCondition);
            }
            const string DefaultSortString = "CUSTNO desc";
            // DatasetSort.Getsortstring turns the UI sort argument into an ORDER BY list. When it
            // yields null or empty, CUSTNO desc is used, so the result order is always defined.
            string sortstr = DatasetSort.Getsortstring(sort);
            strSql.Append(!string.IsNullOrEmpty(sortstr) ? " order by " + sortstr : " order by " + DefaultSortString); //给sortstr赋默认值
            // SetData executes the finished text and maps every row. A query with no matches gives
            // an empty list, not null.
            return SetData(strSql);
        }
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="userid">当前登陆用户</param>
        /// <param name="usercode">当前登陆用户用户名</param>
        /// <param name="companyid">当前所属分公司</param>
        /// <returns></returns>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // This uses the same visibility merge as GetDataList, so the SQL text produced here
            // covers the same jobs the list screen shows for this user and company.
            string strRangDAStr = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(strRangDAStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRangDAStr;
                }
                else
                {
                    strCondition = strRangDAStr;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT BSNO,MASTERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,ORDERNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,TRANSTYPE");
            strSql.Append(",TRANSDIRECT,TRAINNO,BSSOURCE,BSSOURCEDETAIL,PLACETRANSITENAME,ISVOU,VOUNO,REMARK");
            strSql.Append(",CARRIER,PlACERECEIPT,PLACELOADID,PLACELOAD,PLACELOADENAME,DESTINATIONID,DESTINATION,DESTINATIONDETAIL,DESTINATIONENAME,PLACETRANSITID,PLACETRANSIT,SETOUTDATE");
            strSql.Append(",TRAINREPORTDATE,TRAINDAY,STATIONTIME,ETA,PREVESSEL,PREVOY,VESSELDAY,REPLACEDOCDATE,CUSTOMDATE,CUSTOMCLEARDATE,CUSTOMTRANSITCORP,SHENCODE,CODESTATUS,SHENCODETIME,GIVECODETIME");
            strSql.Append(",ARRIVEPLACETRANSIT,SETOUTPLACETRANSIT,TRANSITDAY,RETRAINNO,FRPLACETRANSITID,FRPLACETRANSIT,ARRIVEFRPLACETRANSIT,RECTNTYPE,RECTNDATE");
            strSql.Append(",ARRIVALDATE,ONROADDATE,ONROADPLACE,RETURNCTNCORP,RETURNDATE,RECEIVECTNDATE,RECEIVEYARD,CTNSOURCE,CTNALL,CTNNUM,CNTRNO,SEALNO,FRSEALNO,CTNWEIGHT");
            strSql.Append(",PKGS,KINDPKGS,KGS,CBM,GOODSNAME,INPUTBY,OP,CUSTSERVICE,LANE,SALE,DOC,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,OPERATORCODE");
            strSql.Append(",OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX");
            // Status flags are turned into labels in SQL: a BSSTATUS or FEESTATUS of 1 becomes 锁定,
            // and any other value, including NULL, becomes 未锁定. LockFeeStatus and UnLockFeeStatus
            // write exactly the 1 and 0 that these expressions read.
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            // OPSTATUS is the STATUS of the newest OP_STATUS row for the job, ranked by COMPTIME
            // and then by INPUTTIME, both descending. A job with no status rows gets NULL in this
            // column.
            strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            // This reads the base table OP_RAILWAY under alias B, which the correlated OPSTATUS
            // subquery refers to as B.BSNO. Renaming the alias would break that subquery.
            strSql.Append(" FROM OP_RAILWAY B ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The order is fixed to BSDATE descending, so the newest business dates come first in
            // the generated text.
            strSql.Append(" order by BSDATE desc");
            // Only the SQL text is returned; nothing is executed here. The string already contains
            // the visibility filter and the ORDER BY, so a caller that wraps it must keep that in
            // mind.
            return strSql.ToString();
        }
        /// <summary>
        /// 获取对象实体
        /// </summary>
        public static MsOpRailway GetData(string condition)
        {
            // This is the same projection as the list query, taken directly over OP_RAILWAY and
            // without the visibility filter, so one job can be loaded whoever created it. LANE is
            // left out, and SetData never reads it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT BSNO,MASTERNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,ORDERNO,CUSTNO,TRANSNO,CUSTOMERNAME,BLTYPE,TRANSTYPE");
            strSql.Append(",TRANSDIRECT,TRAINNO,BSSOURCE,BSSOURCEDETAIL,PLACETRANSITENAME,ISVOU,VOUNO,REMARK");
            strSql.Append(",CARRIER,PlACERECEIPT,PLACELOADID,PLACELOAD,PLACELOADENAME,DESTINATIONID,DESTINATION,DESTINATIONDETAIL,DESTINATIONENAME,PLACETRANSITID,PLACETRANSIT,SETOUTDATE");
            strSql.Append(",TRAINREPORTDATE,TRAINDAY,STATIONTIME,ETA,PREVESSEL,PREVOY,VESSELDAY,REPLACEDOCDATE,CUSTOMDATE,CUSTOMCLEARDATE,CUSTOMTRANSITCORP,SHENCODE,CODESTATUS,SHENCODETIME,GIVECODETIME");
            strSql.Append(",ARRIVEPLACETRANSIT,SETOUTPLACETRANSIT,TRANSITDAY,RETRAINNO,FRPLACETRANSITID,FRPLACETRANSIT,ARRIVEFRPLACETRANSIT,RECTNTYPE,RECTNDATE");
            strSql.Append(",ARRIVALDATE,ONROADDATE,ONROADPLACE,RETURNCTNCORP,RETURNDATE,RECEIVECTNDATE,RECEIVEYARD,CTNSOURCE,CTNALL,CTNNUM,CNTRNO,SEALNO,FRSEALNO,CTNWEIGHT");
            strSql.Append(",PKGS,KINDPKGS,KGS,CBM,GOODSNAME,INPUTBY,OP,CUSTSERVICE,SALE,DOC,CORPID,SALEDEPT,CREATETIME,STLNAME,STLDATE,ORDERTYPE,OPERATORCODE");
            strSql.Append(",OPERATOR,OPERATOREMAIL,OPERATORTEL,OPERATORFAX,FINANCIALSTAFFCODE,FINANCIALSTAFF,FINANCIALSTAFFEMAIL,FINANCIALSTAFFTEL,FINANCIALSTAFFFAX,ISPRINTPR");
            strSql.Append(",(CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            strSql.Append(",(CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(",(SELECT TOP 1 STATUS FROM OP_STATUS WHERE BSNO=B.BSNO ORDER BY COMPTIME DESC,INPUTTIME DESC) as OPSTATUS  ");
            strSql.Append(" FROM OP_RAILWAY  B ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is expected to select a single job. If it matches several, the
                // BSDATE desc order makes the job with the newest business date win.
                strSql.Append(" where " + condition);
            }
            strSql.Append(" order by BSDATE desc");
            // SetData builds the whole list, but only the first element is used.
            List<MsOpRailway> list = SetData(strSql);
            if (list.Count > 0)
            {
                return list[0];
            }
            // No match returns a freshly constructed MsOpRailway instead of null, so callers
            // cannot detect a missing job with a null check and must inspect a key field.
            return new MsOpRailway();
        }

        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<MsOpRailway> SetData(StringBuilder strSql)
        {
            // Rows are appended in reader order, so the ORDER BY of the incoming SQL is also the
            // order of the returned list.
            List<MsOpRailway> arb = new List<MsOpRailway>();
            // A Database is created from the default configured connection on every call; nothing
            // is cached between calls. The using block disposes the reader when mapping ends, or
            // earlier if a conversion throws part way through.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpRailway result = new MsOpRailway();
                    // Convert.ToString returns an empty string for DBNull, so text properties
                    // filled this way are never left null by a NULL column.
                    result.BSNO = Convert.ToString(reader["BSNO"]);
                    result.MASTERNO = Convert.ToString(reader["MASTERNO"]);
                    // BSSTATUS, FEESTATUS and ISVOU use Convert.ToBoolean without a DBNull check,
                    // so these columns must be non-null in every row. A bit or integer 1 maps to
                    // true and 0 to false; a NULL throws InvalidCastException and fails the whole
                    // call.
                    result.BSSTATUS = Convert.ToBoolean(reader["BSSTATUS"]);
                    result.FEESTATUS = Convert.ToBoolean(reader["FEESTATUS"]);
                    // These REF columns must come from the query's computed expressions or from
                    // the view; they are not plain table columns of OP_RAILWAY.
                    result.BSSTATUSREF = Convert.ToString(reader["BSSTATUSREF"]);
                    result.FEESTATUSREF = Convert.ToString(reader["FEESTATUSREF"]);
                    result.OPSTATUS = Convert.ToString(reader["OPSTATUS"]);
                    result.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    result.MBLNO = Convert.ToString(reader["MBLNO"]);
                    result.HBLNO = Convert.ToString(reader["HBLNO"]);
                    result.ORDERNO = Convert.ToString(reader["ORDERNO"]);
                    result.TRANSNO = Convert.ToString(reader["TRANSNO"]);
                    result.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    // BSDATE is the only date reformatted here. A non-null value becomes a
                    // yyyy-MM-dd string without its time part, and a NULL leaves the property at
                    // its default value.
                    if (reader["BSDATE"] != DBNull.Value)
                        result.BSDATE = Convert.ToDateTime(reader["BSDATE"]).ToString("yyyy-MM-dd");
                    // ACCDATE and the other date-like columns below are copied as text through
                    // Convert.ToString, without the yyyy-MM-dd formatting applied to BSDATE, so
                    // their text form depends on the column type and the current culture.
                    result.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    result.BSSOURCE = Convert.ToString(reader["BSSOURCE"]);
                    result.BSSOURCEDETAIL = Convert.ToString(reader["BSSOURCEDETAIL"]);
                    result.OP = Convert.ToString(reader["OP"]);
                    result.CUSTSERVICE = Convert.ToString(reader["CUSTSERVICE"]);
                    result.SALE = Convert.ToString(reader["SALE"]);
                    result.CORPID = Convert.ToString(reader["CORPID"]);
                    result.BLTYPE = Convert.ToString(reader["BLTYPE"]);
                    result.TRANSTYPE = Convert.ToString(reader["TRANSTYPE"]);
                    result.TRANSDIRECT = Convert.ToString(reader["TRANSDIRECT"]);
                    result.TRAINNO = Convert.ToString(reader["TRAINNO"]);
                    result.CARRIER = Convert.ToString(reader["CARRIER"]);
                    result.PlACERECEIPT = Convert.ToString(reader["PlACERECEIPT"]);
                    result.PLACELOADID = Convert.ToString(reader["PLACELOADID"]);
                    result.PLACELOAD = Convert.ToString(reader["PLACELOAD"]);
                    result.PLACELOADENAME = Convert.ToString(reader["PLACELOADENAME"]);
                    result.DESTINATIONID = Convert.ToString(reader["DESTINATIONID"]);
                    result.DESTINATION = Convert.ToString(reader["DESTINATION"]);
                    result.DESTINATIONDETAIL = Convert.ToString(reader["DESTINATIONDETAIL"]);
                    result.DESTINATIONENAME = Convert.ToString(reader["DESTINATIONENAME"]);
                    result.PLACETRANSITID = Convert.ToString(reader["PLACETRANSITID"]);
                    result.PLACETRANSIT = Convert.ToString(reader["PLACETRANSIT"]);
                    result.PLACETRANSITENAME = Convert.ToString(reader["PLACETRANSITENAME"]);
                    result.SETOUTDATE = Convert.ToString(reader["SETOUTDATE"]);
                    result.TRAINREPORTDATE = Convert.ToString(reader["TRAINREPORTDATE"]);
                    // Integer columns such as TRAINDAY are checked for DBNull because
                    // Convert.ToInt16 throws on it. A NULL keeps the model default, and a value
                    // outside -32768..32767 throws OverflowException and aborts the whole read.
                    if (reader["TRAINDAY"] != DBNull.Value)
                        result.TRAINDAY = Convert.ToInt16(reader["TRAINDAY"]);
                    result.STATIONTIME = Convert.ToString(reader["STATIONTIME"]);
                    result.ETA = Convert.ToString(reader["ETA"]);
                    result.PREVESSEL = Convert.ToString(reader["PREVESSEL"]);
                    result.PREVOY = Convert.ToString(reader["PREVOY"]);
                    // VESSELDAY, TRANSITDAY and CTNNUM follow the same DBNull guard and the same
                    // 16-bit range limit as TRAINDAY.
                    if (reader["VESSELDAY"] != DBNull.Value)
                        result.VESSELDAY = Convert.ToInt16(reader["VESSELDAY"]);
                    result.REPLACEDOCDATE = Convert.ToString(reader["REPLACEDOCDATE"]);
                    result.CUSTOMDATE = Convert.ToString(reader["CUSTOMDATE"]);
                    result.CUSTOMCLEARDATE = Convert.ToString(reader["CUSTOMCLEARDATE"]);
                    result.CUSTOMTRANSITCORP = Convert.ToString(reader["CUSTOMTRANSITCORP"]);
                    result.SHENCODE = Convert.ToString(reader["SHENCODE"]);
                    result.CODESTATUS = Convert.ToString(reader["CODESTATUS"]);
                    result.SHENCODETIME = Convert.ToString(reader["SHENCODETIME"]);
                    result.GIVECODETIME = Convert.ToString(reader["GIVECODETIME"]);
                    result.ARRIVEPLACETRANSIT = Convert.ToString(reader["ARRIVEPLACETRANSIT"]);
                    result.SETOUTPLACETRANSIT = Convert.ToString(reader["SETOUTPLACETRANSIT"]);
                    if (reader["TRANSITDAY"] != DBNull.Value)
                        result.TRANSITDAY = Convert.ToInt16(reader["TRANSITDAY"]);
                    result.RETRAINNO = Convert.ToString(reader["RETRAINNO"]);
                    result.FRPLACETRANSITID = Convert.ToString(reader["FRPLACETRANSITID"]);
                    result.FRPLACETRANSIT = Convert.ToString(reader["FRPLACETRANSIT"]);
                    result.ARRIVEFRPLACETRANSIT = Convert.ToString(reader["ARRIVEFRPLACETRANSIT"]);
                    result.ARRIVALDATE = Convert.ToString(reader["ARRIVALDATE"]);
                    result.RECTNTYPE = Convert.ToString(reader["RECTNTYPE"]);
                    result.RECTNDATE = Convert.ToString(reader["RECTNDATE"]);
                    result.ONROADDATE = Convert.ToString(reader["ONROADDATE"]);
                    result.ONROADPLACE = Convert.ToString(reader["ONROADPLACE"]);
                    result.RETURNCTNCORP = Convert.ToString(reader["RETURNCTNCORP"]);
                    result.RETURNDATE = Convert.ToString(reader["RETURNDATE"]);
                    result.RECEIVECTNDATE = Convert.ToString(reader["RECEIVECTNDATE"]);
                    result.RECEIVEYARD = Convert.ToString(reader["RECEIVEYARD"]);
                    result.CTNSOURCE = Convert.ToString(reader["CTNSOURCE"]);
                    result.CTNALL = Convert.ToString(reader["CTNALL"]);
                    if (reader["CTNNUM"] != DBNull.Value)
                        result.CTNNUM = Convert.ToInt16(reader["CTNNUM"]);
                    result.CNTRNO = Convert.ToString(reader["CNTRNO"]);
                    result.SEALNO = Convert.ToString(reader["SEALNO"]);
                    result.FRSEALNO = Convert.ToString(reader["FRSEALNO"]);
                    // CTNWEIGHT and KGS are read as decimal, so fractional weights keep their full
                    // precision.
                    if (reader["CTNWEIGHT"] != DBNull.Value)
                        result.CTNWEIGHT = Convert.ToDecimal(reader["CTNWEIGHT"]);
                    // PKGS is read as a 32-bit integer; a NULL leaves the model default in place.
                    if (reader["PKGS"] != DBNull.Value)
                        result.PKGS = Convert.ToInt32(reader["PKGS"]);
                    result.KINDPKGS = Convert.ToString(reader["KINDPKGS"]);
                    result.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    if (reader["KGS"] != DBNull.Value)
                        result.KGS = Convert.ToDecimal(reader["KGS"]);
                    // CBM goes through Convert.ToInt32, which rounds a fractional value to the
                    // nearest integer with ties going to the even number. For example, 12.5
                    // becomes 12, 13.5 becomes 14 and 12.7 becomes 13.
                    if (reader["CBM"] != DBNull.Value)
                        result.CBM = Convert.ToInt32(reader["CBM"]);
                    result.DOC = Convert.ToString(reader["DOC"]);
                    result.SALEDEPT = Convert.ToString(reader["SALEDEPT"]);
                    // CREATETIME has no DBNull guard, so one row with NULL CREATETIME makes
                    // Convert.ToDateTime throw and the whole list call fails.
                    result.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]);
                    result.STLNAME = Convert.ToString(reader["STLNAME"]);
                    result.STLDATE = Convert.ToString(reader["STLDATE"]);
                    result.OPERATORCODE = Convert.ToString(reader["OPERATORCODE"]);
                    result.OPERATOR = Convert.ToString(reader["OPERATOR"]);
                    result.OPERATOREMAIL = Convert.ToString(reader["OPERATOREMAIL"]);
                    result.OPERATORTEL = Convert.ToString(reader["OPERATORTEL"]);
                    result.OPERATORFAX = Convert.ToString(reader["OPERATORFAX"]);
                    result.FINANCIALSTAFFCODE = Convert.ToString(reader["FINANCIALSTAFFCODE"]);
                    result.FINANCIALSTAFF = Convert.ToString(reader["FINANCIALSTAFF"]);
                    result.FINANCIALSTAFFEMAIL = Convert.ToString(reader["FINANCIALSTAFFEMAIL"]);
                    result.FINANCIALSTAFFTEL = Convert.ToString(reader["FINANCIALSTAFFTEL"]);
                    result.FINANCIALSTAFFFAX = Convert.ToString(reader["FINANCIALSTAFFFAX"]);
                    // ISVOU must be non-null for the same reason as BSSTATUS: Convert.ToBoolean
                    // throws on DBNull.
                    result.ISVOU = Convert.ToBoolean(reader["ISVOU"]);
                    result.VOUNO = Convert.ToString(reader["VOUNO"]);
                    result.REMARK = Convert.ToString(reader["REMARK"]);
                    result.ORDERNO = Convert.ToString(reader["ORDERNO"]);
                    result.ISPRINTPR = Convert.ToString(reader["ISPRINTPR"]);
                    // Each row becomes a separate model instance; nothing is shared between list
                    // entries.
                    arb.Add(result);
                }
                reader.Close();
            }
            return arb;
        }
        #endregion

        #region 获取跟踪列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsOpRailwayTracking> GetBodyTrackingList(string strCondition, bool isfirst)
        {
            StringBuilder strSql = new StringBuilder();
            // isfirst chooses between the full tracking history (false) and only the latest event
            // of each container (true).
            if (!isfirst)
            {
                // In the full history a NULL SORTNO is reported as 1, so every row carries an
                // order value.
                strSql.Append("SELECT TK_ID,BSNO,isnull(SORTNO,1) as SORTNO,TRAINNO,FRTRAINNO,INPUTBY,INPUTDATE,TRACKDATE,");
                strSql.Append("CNTRNO,SEALNO,EFCNTR,ACTIVITY,LOCATION,LOCATIONID,DISTANCE,DISTANCEDEST,[REMARK] from op_railway_tracking");
                // Trim is called on strCondition, so it must not be null; pass an empty string
                // when no filter is wanted.
                if (strCondition.Trim() != string.Empty)
                {
                    strSql.Append(" where " + strCondition);
                }
                // Rows are grouped by BSNO and then ordered by SORTNO ascending, so each job's
                // events read from first to last.
                strSql.Append(" order by BSNO,SORTNO");
            }
            else
            {
                strSql.Append("SELECT TK_ID,BSNO,SORTNO,TRAINNO,FRTRAINNO,INPUTBY,INPUTDATE,TRACKDATE,");
                strSql.Append("CNTRNO,SEALNO,EFCNTR,ACTIVITY,LOCATION,LOCATIONID,DISTANCE,DISTANCEDEST,[REMARK] from (");
                strSql.Append("SELECT TK_ID,BSNO,SORTNO,TRAINNO,FRTRAINNO,INPUTBY,INPUTDATE,TRACKDATE,");
                strSql.Append("CNTRNO,SEALNO,EFCNTR,ACTIVITY,LOCATION,LOCATIONID,DISTANCE,DISTANCEDEST,[REMARK] ");
                // row_number restarts for every CNTRNO and counts down from the highest SORTNO, so
                // rowno 1 is each container's last event. For example, a container with SORTNO 1,
                // 2 and 3 returns only the row with 3. If two rows share the top SORTNO, only one
                // of them is kept.
                strSql.Append(",row_number() over (partition by CNTRNO order by SORTNO desc) as rowno from op_railway_tracking");
                if (strCondition.Trim() != string.Empty)
                {
                    // The filter is placed inside the derived table, so ranking happens only among
                    // rows that pass it. The row returned is the latest matching event, not
                    // necessarily the latest event overall.
                    strSql.Append(" where " + strCondition);
                }
                // This branch reads SORTNO raw, so a NULL stays NULL and maps to an empty string.
                // It also has no ORDER BY, so the output order is left to the server.
                strSql.Append(" ) x where x.rowno=1");
            }
            // Both branches select the same column names, which is what lets one mapper serve
            // them.
            return SetBodyTrackingData(strSql);
        }
        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<MsOpRailwayTracking> SetBodyTrackingData(StringBuilder strSql)
        {
            // The mapper is shared by both query shapes of GetBodyTrackingList and reads every
            // column by name.
            List<MsOpRailwayTracking> arb = new List<MsOpRailwayTracking>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpRailwayTracking result = new MsOpRailwayTracking();
                    result.TK_ID = Convert.ToString(reader["TK_ID"]);
                    result.BSNO = Convert.ToString(reader["BSNO"]);
                    // SORTNO is kept as a string. The isnull in the history query gives 1 for
                    // missing values, while the latest-event query can yield an empty string.
                    result.SORTNO = Convert.ToString(reader["SORTNO"]);
                    result.TRAINNO = Convert.ToString(reader["TRAINNO"]);
                    result.FRTRAINNO = Convert.ToString(reader["FRTRAINNO"]);
                    result.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    // INPUTDATE is copied as text with any time part intact, unlike TRACKDATE just
                    // below.
                    result.INPUTDATE = Convert.ToString(reader["INPUTDATE"]);
                    // TRACKDATE is reduced to yyyy-MM-dd when present; a NULL leaves the property
                    // at its default value.
                    if (reader["TRACKDATE"] != DBNull.Value)
                        result.TRACKDATE = Convert.ToDateTime(reader["TRACKDATE"]).ToString("yyyy-MM-dd");
                    result.CNTRNO = Convert.ToString(reader["CNTRNO"]);
                    result.SEALNO = Convert.ToString(reader["SEALNO"]);
                    result.EFCNTR = Convert.ToString(reader["EFCNTR"]);
                    result.ACTIVITY = Convert.ToString(reader["ACTIVITY"]);
                    result.LOCATION = Convert.ToString(reader["LOCATION"]);
                    result.LOCATIONID = Convert.ToString(reader["LOCATIONID"]);
                    // DISTANCE and DISTANCEDEST are guarded against DBNull and read as decimals,
                    // so fractional distances survive.
                    if (reader["DISTANCE"] != DBNull.Value)
                        result.DISTANCE = Convert.ToDecimal(reader["DISTANCE"]);
                    if (reader["DISTANCEDEST"] != DBNull.Value)
                        result.DISTANCEDEST = Convert.ToDecimal(reader["DISTANCEDEST"]);
                    result.REMARK = Convert.ToString(reader["REMARK"]);
                    arb.Add(result);
                }
                reader.Close();
            }
            return arb;
        }
        #endregion

        #region 更新集装箱记录的相关信息
        /// <summary>
        /// 更新集装箱记录的相关信息
        /// </summary>
        /// <returns></returns>
        public static DBResult SaveCtnDetail(string bsno, List<MsOpSeaeDetail> bodyList, string userid)
        {
            // Replaces the job's container rows as a whole. When bodyList is non-null, every
            // op_ctn row for bsno is deleted and each item is inserted again. An empty list
            // therefore clears all of the job's containers, while a null list leaves them
            // untouched.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(); 
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                // The connection is opened explicitly because the transaction begun next needs an
                // open connection.
                con.Open();
                // The transaction ties the delete and all inserts together. A failure on any row
                // rolls all of them back, so the job is never left with its old rows removed and
                // only some new ones written.
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    //明细
                    if (bodyList != null)
                    {
                        // A null bsno is replaced by an empty string, so a missing key deletes and
                        // inserts rows under BSNO '' instead of failing.
                        System.Data.Common.DbCommand cmdbody = db.GetSqlStringCommand("delete from op_ctn where BSNO=@BSNO");
                        db.AddInParameter(cmdbody, "@BSNO", DbType.String, bsno ?? "");
                        db.ExecuteNonQuery(cmdbody, dt);  
                        // Items are inserted in list order, and each one gets its own command
                        // bound to the shared transaction.
                        foreach (MsOpSeaeDetail body in bodyList)
                        {
                            // SIZE, CTN and GOODSNAME are written as empty strings and TEU as the
                            // constant 1 for every row. The other columns come from the item, and
                            // CTN_ID is taken from the item rather than generated here.
                            System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"insert into op_ctn (CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT,GOODSNAME) values (@CTN_ID,@BSNO,@CTNCODE,'','',@CTNNUM,1,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS,@TAREWEIGHT,'')");
                            db.AddInParameter(cmdBodyInsert, "@CTN_ID", DbType.String, body.CTN_ID);
                            db.AddInParameter(cmdBodyInsert, "@BSNO", DbType.String, bsno ?? "");
                            db.AddInParameter(cmdBodyInsert, "@CTNCODE", DbType.String, body.CTNCODE);
                            // CTNNUM is bound as Int32, and KGS, CBM and TAREWEIGHT as Decimal. A
                            // value that cannot convert fails this insert and, through the catch,
                            // the whole save.
                            db.AddInParameter(cmdBodyInsert, "@CTNNUM", DbType.Int32, body.CTNNUM);
                            db.AddInParameter(cmdBodyInsert, "@CTNALL", DbType.String, body.CTNALL);
                            db.AddInParameter(cmdBodyInsert, "@CNTRNO", DbType.String, body.CNTRNO);
                            db.AddInParameter(cmdBodyInsert, "@SEALNO", DbType.String, body.SEALNO);
                            db.AddInParameter(cmdBodyInsert, "@PKGS", DbType.String, body.PKGS);
                            db.AddInParameter(cmdBodyInsert, "@KGS", DbType.Decimal, body.KGS);
                            db.AddInParameter(cmdBodyInsert, "@CBM", DbType.Decimal, body.CBM);
                            db.AddInParameter(cmdBodyInsert, "@REMARK", DbType.String, body.REMARK);
                            db.AddInParameter(cmdBodyInsert, "@KINDPKGS", DbType.String, body.KINDPKGS);
                            db.AddInParameter(cmdBodyInsert, "@TAREWEIGHT", DbType.Decimal, body.TAREWEIGHT);
                            db.ExecuteNonQuery(cmdBodyInsert, dt);
 
                        }
                    }

                    // The commit is reached only after the last insert has succeeded, so a
                    // committed save always contains the complete list.
                    dt.Commit();
                }
                catch (Exception)
                {
                    // Any exception, whether from SQL or from a parameter conversion, is caught,
                    // rolled back and turned into a failed DBResult with a generic message. The
                    // exception itself is not passed to the caller.
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // The success text is put in front of whatever Message already holds; nothing in this
            // method sets Message before this point.
            result.Message = "保存成功"+result.Message;
            return result;
        }

        #endregion

        #region 保存轨迹信息
        /// <summary>
        /// 保存轨迹信息
        /// </summary>
        /// <returns></returns>
        public static DBResult SaveTrackingDetail(string bsno, List<MsOpRailwayTracking> bodyList, string user)
        {
            // Saves tracking rows one at a time inside one transaction. Unlike SaveCtnDetail it
            // deletes nothing, so rows missing from bodyList stay in op_railway_tracking.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    //明细
                    if (bodyList != null)
                    {
                        // Each item is either inserted or updated according to its BSNO, and the
                        // two kinds may be mixed in one list.
                        foreach (MsOpRailwayTracking body in bodyList)
                        {
                            // A BSNO of * or empty marks a row as new: it is inserted under the
                            // bsno argument. Any other BSNO counts as an existing row and is
                            // updated by TK_ID.
                            if (body.BSNO == "*" || body.BSNO == "")
                            {
                                // A new row whose INPUTDATE is an empty string gets the web server
                                // clock as yyyy-MM-dd HH:mm:ss text. A null INPUTDATE is not
                                // stamped and is written as an empty string further down.
                                if (body.INPUTDATE == "") body.INPUTDATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                // A blank TRACKDATE is turned into null so the column does not
                                // receive an empty string; any other text is passed through
                                // unchanged.
                                if (body.TRACKDATE == "") body.TRACKDATE = null;
                                // TK_ID is generated by newid() on the server, so the caller's
                                // item does not learn its new key from this save.
                                System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"insert into op_railway_tracking (TK_ID,BSNO,SORTNO,TRAINNO,FRTRAINNO,INPUTBY,
                                      INPUTDATE,TRACKDATE,CNTRNO,SEALNO,EFCNTR,ACTIVITY,LOCATION,LOCATIONID,DISTANCE,DISTANCEDEST,REMARK) 
                                     values (newid(),@BSNO,@SORTNO,@TRAINNO,@FRTRAINNO,@INPUTBY,@INPUTDATE,@TRACKDATE,@CNTRNO,@SEALNO,@EFCNTR,@ACTIVITY,@LOCATION,@LOCATIONID,@DISTANCE,@DISTANCEDEST,@REMARK)");
                                db.AddInParameter(cmdBodyInsert, "@BSNO", DbType.String, bsno ?? "");
                                // SORTNO is bound as Int16, so the string held in the model must
                                // convert to a number in -32768..32767. Text that does not convert
                                // fails the parameter, and the whole batch rolls back.
                                db.AddInParameter(cmdBodyInsert, "@SORTNO", DbType.Int16, body.SORTNO);
                                db.AddInParameter(cmdBodyInsert, "@TRAINNO", DbType.String, body.TRAINNO ?? "");
                                db.AddInParameter(cmdBodyInsert, "@FRTRAINNO", DbType.String, body.FRTRAINNO ?? "");
                                // INPUTBY on an insert is always the user argument, whatever the
                                // item carries.
                                db.AddInParameter(cmdBodyInsert, "@INPUTBY", DbType.String, user ?? "");
                                db.AddInParameter(cmdBodyInsert, "@INPUTDATE", DbType.String, body.INPUTDATE ?? "");
                                // TRACKDATE is the one text field not defaulted with ?? "", so the
                                // null set above reaches the parameter as null.
                                db.AddInParameter(cmdBodyInsert, "@TRACKDATE", DbType.String, body.TRACKDATE);
                                db.AddInParameter(cmdBodyInsert, "@CNTRNO", DbType.String, body.CNTRNO ?? "");
                                db.AddInParameter(cmdBodyInsert, "@SEALNO", DbType.String, body.SEALNO ?? "");
                                db.AddInParameter(cmdBodyInsert, "@EFCNTR", DbType.String, body.EFCNTR ?? "");
                                db.AddInParameter(cmdBodyInsert, "@ACTIVITY", DbType.String, body.ACTIVITY ?? "");
                                db.AddInParameter(cmdBodyInsert, "@LOCATION", DbType.String, body.LOCATION ?? "");
                                db.AddInParameter(cmdBodyInsert, "@LOCATIONID", DbType.String, body.LOCATIONID ?? "");
                                db.AddInParameter(cmdBodyInsert, "@DISTANCE", DbType.Decimal, body.DISTANCE);
                                db.AddInParameter(cmdBodyInsert, "@DISTANCEDEST", DbType.Decimal, body.DISTANCEDEST);
                                db.AddInParameter(cmdBodyInsert, "@REMARK", DbType.String, body.REMARK ?? "");
                                db.ExecuteNonQuery(cmdBodyInsert, dt);
                            }
                            else
                            {
                                // Updates get the same blank-to-null TRACKDATE rule as inserts,
                                // but INPUTDATE is not stamped on this path.
                                if (body.TRACKDATE == "") body.TRACKDATE = null;
                                // The update rewrites every column from the item, including
                                // INPUTBY and INPUTDATE as sent, and takes BSNO from the item
                                // rather than from the bsno argument.
                                System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"update op_railway_tracking set BSNO=@BSNO,SORTNO=@SORTNO,TRAINNO=@TRAINNO
                                  ,FRTRAINNO=@FRTRAINNO,INPUTBY=@INPUTBY,INPUTDATE=@INPUTDATE,TRACKDATE=@TRACKDATE,CNTRNO=@CNTRNO,SEALNO=@SEALNO,
                                  EFCNTR=@EFCNTR,ACTIVITY=@ACTIVITY,LOCATION=@LOCATION,LOCATIONID=@LOCATIONID,DISTANCE=@DISTANCE,DISTANCEDEST=@DISTANCEDEST,REMARK=@REMARK where TK_ID=@TK_ID");
                                cmdBodyInsert.Parameters.Clear();
                                // TK_ID selects the row. An unknown TK_ID updates nothing and
                                // raises no error, so such an item is dropped without notice.
                                db.AddInParameter(cmdBodyInsert, "@TK_ID", DbType.String, body.TK_ID);
                                db.AddInParameter(cmdBodyInsert, "@BSNO", DbType.String, body.BSNO);
                                db.AddInParameter(cmdBodyInsert, "@SORTNO", DbType.Int16, body.SORTNO);
                                db.AddInParameter(cmdBodyInsert, "@TRAINNO", DbType.String, body.TRAINNO);
                                db.AddInParameter(cmdBodyInsert, "@FRTRAINNO", DbType.String, body.FRTRAINNO);
                                db.AddInParameter(cmdBodyInsert, "@INPUTBY", DbType.String, body.INPUTBY);
                                db.AddInParameter(cmdBodyInsert, "@INPUTDATE", DbType.String, body.INPUTDATE);
                                db.AddInParameter(cmdBodyInsert, "@TRACKDATE", DbType.String, body.TRACKDATE);
                                db.AddInParameter(cmdBodyInsert, "@CNTRNO", DbType.String, body.CNTRNO);
                                db.AddInParameter(cmdBodyInsert, "@SEALNO", DbType.String, body.SEALNO);
                                db.AddInParameter(cmdBodyInsert, "@EFCNTR", DbType.String, body.EFCNTR);
                                db.AddInParameter(cmdBodyInsert, "@ACTIVITY", DbType.String, body.ACTIVITY);
                                db.AddInParameter(cmdBodyInsert, "@LOCATION", DbType.String, body.LOCATION);
                                db.AddInParameter(cmdBodyInsert, "@LOCATIONID", DbType.String, body.LOCATIONID);
                                db.AddInParameter(cmdBodyInsert, "@DISTANCE", DbType.Decimal, body.DISTANCE);
                                db.AddInParameter(cmdBodyInsert, "@DISTANCEDEST", DbType.Decimal, body.DISTANCEDEST);
                                db.AddInParameter(cmdBodyInsert, "@REMARK", DbType.String, body.REMARK);
                                db.ExecuteNonQuery(cmdBodyInsert, dt);
                            }
                        }
                    }

                    // Inserts and updates commit together, so a failure on any item leaves the
                    // table as it was before the call.
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 删除轨迹信息
        /// <summary>
        /// 删除轨迹信息
        /// </summary>
        /// <returns></returns>
        public static DBResult DeleteTrackingDetail(MsOpRailwayTracking bodyList)
        {
            // Deletes exactly one tracking row by TK_ID. A null argument commits an empty
            // transaction and still reports success, and a null TK_ID is sent as '', which matches
            // only a row with an empty key.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    if (bodyList != null)
                    {
                        // The delete is keyed only on TK_ID, so rows of other containers or jobs
                        // are never affected.
                        System.Data.Common.DbCommand cmdbody = db.GetSqlStringCommand("delete from op_railway_tracking where TK_ID=@TK_ID");
                        db.AddInParameter(cmdbody, "@TK_ID", DbType.String, bodyList.TK_ID ?? "");
                        db.ExecuteNonQuery(cmdbody, dt);
                    }

                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功" + result.Message;
            return result;
        }
        #endregion

        #region 删除关联的子表

        /// <summary>
        /// Removes a job's op_railway_bill rows and its tracking rows for BSNO in one transaction.
        /// The op_railway header and the op_ctn rows are not touched by this method.
        /// </summary>
        public static DBResult DeleteDetail(string BSNO)
        {
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    //删除信息附录
                    System.Data.Common.DbCommand cmdBill = db.GetSqlStringCommand("delete from op_railway_bill where BSNO=@BSNO");
                    // A null BSNO is sent as '', which matches only rows stored with an empty
                    // BSNO.
                    db.AddInParameter(cmdBill, "@BSNO", DbType.String, BSNO ?? "");
                    // Bills are deleted first and tracking second, both under dt, so a failure in
                    // the second delete also undoes the first.
                    db.ExecuteNonQuery(cmdBill, dt);

                    //删除轨迹信息
                    System.Data.Common.DbCommand cmdTracking = db.GetSqlStringCommand("delete from op_railway_tracking where BSNO=@BSNO");
                    db.AddInParameter(cmdTracking, "@BSNO", DbType.String, BSNO ?? "");
                    db.ExecuteNonQuery(cmdTracking, dt);

                    // Committing here makes both deletes visible at once.
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        #endregion

        #region 生成编码规则
        /// <summary>
        /// 生成编码规则
        /// </summary>
        /// <param name="strfield">字段</param>
        /// <param name="strETD">业务日期</param>
        /// <param name="strACCDATE">会计月份</param>
        /// <param name="strUserID">用户ID</param>
        /// <param name="strCompanyID">分公司ID</param>
        /// <param name=" strRULENAME">规则名称</param>
        /// <param name="strRULETYPE">规则类型</param>
        public static string getCodeRule(string strRULENAME, int strRULETYPE, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            //否则的话，工作单号会出现外航订仓的BS号
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                // DateTime.MinValue prints its year as 0001, so any business date text containing
                // 0001 is treated as missing. With a 业务日期 rule this later produces an empty code.
                strETD = "";
            }

            // strDATE, strCompany, strDept and strRULENO are the pieces of the final code; each
            // stays empty unless its rule setting asks for it.
            string strDATE = "";        //时间
            string strContent = "";     //规则
            string strCompany = "";     //分公司
            string strDept = "";        //部门
            int intRULENOLENGTH = 0;          //流水号长度
            string strRULENO = "";          //流水号
            string tempstr = "";
            // T_ALL_DA runs the rule lookups and the single-value queries below; each GetStrSQL
            // call names the column whose value it returns.
            T_ALL_DA DA = new T_ALL_DA();
            // Loads the numbering rule by RULENAME and RULETYPE. A null DataSet, no matching row,
            // or a rule that is switched off all end with an empty string being returned.
            System.Data.DataSet myds = DA.GetAllSQL("select * from code_rule where RULENAME='"+ strRULENAME.Trim() +"' and RULETYPE="+ strRULETYPE);
            if (myds != null)
            {
                // Only the first matching rule row is used, even if several rows share the name
                // and type.
                if (myds.Tables[0].Rows.Count > 0)
                {
                    // ISSTARTUSING is compared with the text True, which is how a true bit value
                    // renders through ToString. Next, RULEDATE picks the date source: 业务日期 uses
                    // strETD, 会计期间 uses strACCDATE, 自然月份 uses the database clock, and any other
                    // value leaves the date part empty.
                    if (myds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        //是否启用
                        if (myds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // A business-date rule with no business date returns an empty code
                            // rather than a number.
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            // Convert.ToDateTime parses with the current culture and throws on
                            // text it cannot read. The exception is not caught in this method.
                            DateTime bsETD = System.Convert.ToDateTime(strETD.Trim());
                            // With ISCLEAREDINEARLY set to True, the month is added to the date
                            // part, so the prefix changes each month and the serial restarts at 1.
                            // Otherwise only the year is used and the serial runs for the whole
                            // year. RULEYEAR 4 gives yyyy and 2 gives yy; any other value leaves
                            // the date part empty.
                            if (myds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") //yyyy
                                    strDATE = bsETD.ToString("yyyy") + bsETD.ToString("MM");
                                else if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    strDATE = bsETD.ToString("yy") + bsETD.ToString("MM");
                            }
                            else
                            {
                                if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    strDATE = bsETD.ToString("yyyy");
                                else if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    strDATE = bsETD.ToString("yy");
                            }
                        }
                        else if (myds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            // A blank accounting period returns an empty code, just as a blank
                            // business date does above.
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // The accounting period is expected as year and month text; -01 is
                            // appended so it parses as a full date. For example, text shaped
                            // yyyy-MM becomes yyyy-MM-01.
                            DateTime bsACCDATE = System.Convert.ToDateTime(strACCDATE.Trim() + "-01");
                            // The year and month rules are applied to the accounting period
                            // exactly as to the business date.
                            if (myds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") //yyyy
                                    strDATE = bsACCDATE.ToString("yyyy") + bsACCDATE.ToString("MM");
                                else if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    strDATE = bsACCDATE.ToString("yy") + bsACCDATE.ToString("MM");
                            }
                            else
                            {
                                if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    strDATE = bsACCDATE.ToString("yyyy");
                                else if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    strDATE = bsACCDATE.ToString("yy");
                            }
                        }
                        else if (myds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份")) //自然月份
                        {
                            // The database server's getdate() is used instead of the web server
                            // clock, so 自然月份 codes follow database time even if the two clocks
                            // differ.
                            DateTime bsACCDATE = System.Convert.ToDateTime(DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (myds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") //yyyy
                                    strDATE = bsACCDATE.ToString("yyyy") + bsACCDATE.ToString("MM");
                                else if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    strDATE = bsACCDATE.ToString("yy") + bsACCDATE.ToString("MM");
                            }
                            else
                            {
                                if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    strDATE = bsACCDATE.ToString("yyyy");
                                else if (myds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    strDATE = bsACCDATE.ToString("yy");
                            }
                        }
                        // The company code is taken from the first user_company link of strUserID.
                        // It stays empty when ISCOMPANY is not True.
                        if (myds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {//是否要公司编码
                            strCompany = DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim() + "')");
                        }
                        if (myds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {//是否要部门编码
                            // The department code is matched on LINKID equal to that same company
                            // id, so it depends on the user's company rather than on a department
                            // recorded for the user.
                            strDept = DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim() + "')");
                        }
                        // RULECONTENT is a template: its 《COMPANY》 and 《DEPT》 placeholders are
                        // replaced, and all other text is copied literally into the code.
                        strContent = myds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strContent = strContent.Replace("《COMPANY》", strCompany);
                        strContent = strContent.Replace("《DEPT》", strDept);
                        // RULENOLENGTH must hold an integer, otherwise int.Parse throws. It sets
                        // the zero-padded width of the serial.
                        intRULENOLENGTH = int.Parse(myds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        // The searchable prefix at this point is the template followed by the date
                        // part.
                        tempstr = strContent + strDATE;
                        //--------------加上船公司特有的简称前缀--
                        string company_couldprefix = DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                        tempstr = company_couldprefix + tempstr;
                        // This finds the highest existing value of strfield in op_railway that
                        // starts with the prefix, using a descending string sort. The fixed-width
                        // zero padding below keeps string order the same as numeric order; for
                        // example, 0100 sorts above 0099.
                        strRULENO = DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_railway] where " + strfield + " like '" + tempstr.Trim() + "%' order by " + strfield + " DESC");
                        if (strRULENO == "")
                        {
                            // With no existing code for this prefix, the serial starts at 1.
                            strRULENO = "1";
                        }
                        else
                        {
                            // The prefix is cut out and the rest is parsed as the last serial. For
                            // example, with prefix PFX and latest value PFX0041, the remainder
                            // 0041 parses as 41 and the next serial is 42. A remainder that is not
                            // a number makes int.Parse throw.
                            strRULENO = strRULENO.Replace(tempstr.Trim(), "");
                            int bsRULENO = int.Parse(strRULENO.Trim());
                            bsRULENO = bsRULENO + 1;
                            strRULENO = bsRULENO.ToString();
                        }
                        // Zeros are added on the left up to RULENOLENGTH. With a length of 4, 42
                        // becomes 0042. A serial that already has that many digits gets no zeros,
                        // and a longer one is kept whole, so the code simply grows.
                        for (int sLength = intRULENOLENGTH - strRULENO.Length, i = 1; i <= sLength; i++)
                        {
                            strRULENO = "0" + strRULENO;
                        }            
                        // The returned code is prefix plus padded serial, e.g. PFX followed by
                        // 0042.
                        tempstr = tempstr + strRULENO;
                        return tempstr;
                    }
                }
            }
            // Reached when the DataSet is null, has no rule row, or the rule is disabled.
            return "";
        }
        #endregion


        #region 获取条数
        /// <summary>
        /// 获取记录数
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            // Counts op_railway rows that match strCondition, with no visibility filter. Trim is
            // called on strCondition, so it must not be null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" Count(BSNO) AS CT ");
            strSql.Append(" from op_railway  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int ct = 0;
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // COUNT returns exactly one row, so the loop body runs once; ct starts at 0 as the
                // fallback.
                while (reader.Read())
                {
                    ct = Convert.ToInt32(reader["CT"]);
                }
                reader.Close();
            }
            return ct;
        }
        #endregion

        #region 判断是否存在费用
        //判断是否存在费用
        public static bool GetFeeCount(string BSNO)
        {
            // Returns true when at least one ch_fee row exists for BSNO; a count of 3 gives true
            // and 0 gives false. A null BSNO is queried as ''.
            bool returns = false;
            //费用主表
            string strSql = "Select count(*) as count from ch_fee where BSNO=@BSNO";
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO ?? "");

            // The reader is disposed when the using block ends, and at most one row is read.
            using (IDataReader reader = db.ExecuteReader(cmd))
            { 
                while (reader.Read())
                {
                    int feeCount = Convert.ToInt32(reader["count"]);    
                    if (feeCount > 0)
                    {
                      returns=true;
                    }
                } 
                reader.Close();
            }
            return returns;
        }
        #endregion

        #region 费用表状态锁定
        /// <summary>
        /// 锁定 
        /// </summary>
        /// <param name="tempBSNO">业务编号</param>
        /// <returns></returns>
        public static int LockFeeStatus(string tempBSNO)
        {
            // Sets FEESTATUS to 1 for the job inside a SqlHelper transaction. GetDataListStr and
            // GetData show 1 as 锁定, so this is the value read back as locked.
            int iResult = 0;
            using (SqlTransaction myTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] paras = new SqlParameter[1];
                    // BSNO is sent as VarChar with a declared size of 100.
                    paras[0] = new SqlParameter("@BSNO", SqlDbType.VarChar, 100);
                    paras[0].Value = tempBSNO;
                    // No check is made that a row exists; an unknown BSNO updates nothing and
                    // still returns 1.
                    SqlHelper.ExecuteNonQuery(myTran, CommandType.Text, "UPDATE op_railway SET FEESTATUS = 1 WHERE BSNO = @BSNO", paras);

                    myTran.Commit();
                    // 1 is returned only after a successful commit.
                    iResult = 1;//1代表数据操作成功
                }
                catch (Exception ex)
                {
                    // On failure the transaction is rolled back and the exception is rethrown, so
                    // callers receive either 1 or an exception; the negative codes set here never
                    // reach them.
                    iResult = -1;//-1代表数据操作失败
                    myTran.Rollback();//回滚
                    iResult = -2;//锁定失败
                    throw ex;
                }
                finally
                {
                    // SqlHelper.CloseConnection runs on both the success and the failure path.
                    SqlHelper.CloseConnection();
                }
            }
            return iResult;
        } 
        #endregion

        #region 费用表状态解锁
        /// <summary>
        /// 解锁
        /// </summary>
        /// <param name="tempBSNO">业务编号</param>
        /// <returns></returns>
        public static int UnLockFeeStatus(string tempBSNO)
        {
            // Mirror of LockFeeStatus that writes FEESTATUS 0, which the CASE expressions show as
            // 未锁定. It returns 1 or rethrows in the same way.
            int iResult = 0;
            using (SqlTransaction myTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] paras = new SqlParameter[1];
                    paras[0] = new SqlParameter("@BSNO", SqlDbType.VarChar, 100);
                    paras[0].Value = tempBSNO;
                    // As with locking, an unknown BSNO changes no row and is still reported as 1.
                    SqlHelper.ExecuteNonQuery(myTran, CommandType.Text, "UPDATE op_railway SET FEESTATUS =0 WHERE BSNO = @BSNO", paras);

                    myTran.Commit();
                    iResult = 1;//1代表数据操作成功
                }
                catch (Exception ex)
                {
                    iResult = -1;//-1代表数据操作失败
                    myTran.Rollback();//回滚
                    iResult = -2;//锁定失败
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return iResult;
        } 
        #endregion

        #region 取得数据范围设置
        /// <summary>
        /// 取得数据范围设置
        /// </summary>
        /// <param name="tb">表</param>
        /// <param name="userid">用户ID</param>
        /// <param name="username">用户名</param>
        /// <param name="companyid">分公司</param>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Builds the visibility predicate for op_railway queries from the user's VISIBLERANGE
            // for the modOpRailwayOpwt module. The result is SQL text that callers AND onto their
            // own condition.
            string strDAStr = ""; //组合查询条件
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT");
            strSql.Append(" VISIBLERANGE,OPERATERANGE");
            strSql.Append(" from VW_User_Authority");
            strSql.Append(" where [NAME]='modOpRailwayOpwt' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to 4, so a user with no matching authority row that is not
            // deleted falls into the personal filter.
            string visible_range = "4";
            string opreate_range = "4";
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null userid is sent as '', so it matches no user and keeps the default range.
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                // Only the first row is read; the break stops the loop after it.
                while (reader.Read())
                {
                    visible_range = Convert.ToString(reader["VISIBLERANGE"]);
                    opreate_range = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            // Ranges 4 and 3 produce the same personal filter: a job qualifies when the user name
            // appears in OP, SALE or CUSTSERVICE. For example, username u gives (OP='u' OR
            // SALE='u' OR CUSTSERVICE='u').
            if (visible_range == "4")//所有权限
            {
                strDAStr = " (OP='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (visible_range == "3")//个人
            {
                strDAStr = " (OP='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";

            }
            else if (visible_range == "2")//部门
            {
                // Department range: OP must be the showname of a user who belongs to companyid and
                // whose user_baseinfo DEPTNAME equals the department name RangeDA.GetDEPTNAME
                // returns for userid.
                RangeDA r = new RangeDA();
                string deptname = r.GetDEPTNAME(userid);
                strDAStr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) )";
            }
            else if (visible_range == "1")//公司
            {
                // Company range: OP must be the showname of any user linked to companyid, whatever
                // their department.
                strDAStr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) )";
            }
            else if (visible_range == "0")//无
            {
                // Range 0 returns the always-true 1=1, which keeps the caller's AND valid while
                // adding no limit. Any other value returns an empty string, which GetDataList and
                // GetDataListStr skip.
                strDAStr = " 1=1 ";
            }
            return strDAStr;
        }
        #endregion

        #region 铁路运输单

        #region 获取列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsOpRailwayBill> GetBillList(string strCondition, string sort = null)
        {
            // Lists railway bills from op_railway_bill, with TRAINNO taken from one
            // op_railway_bill_train row linked to the bill.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("AS_ID,BSNO,CUSTNO,INPUTBY,CREATETIME,SHIPPERID,CONSIGNEEID,SHIPPER,CONSIGNEE,PLACELOADENAME,DESTINATIONENAME,SHENCODE,SHIPPERSTATEMENT,NOBINDINGRECORD,");
            strSql.Append("CUSTOMERRECORD,SHIPPERFILES,OTHERFIELD1,PLACETRANSITENAME,NOPKGS,PKGS,KGS,SEALNO,LOADER,WEIGHTMETHODS,CUSTCONTRACTNODATE,CUSTCONTRACTNO,ARRIVALDATE,DESCRIPTION,GOODSNAME,GROSSWEIGHT,TOTALNO,CNTRTOTAL,PLACERECEIPTID");
            // Train rows are linked to a bill through their BSNO column holding the bill's AS_ID,
            // not the job's BSNO. A bill without trains gets NULL, which is read back as an empty
            // string.
            strSql.Append(",(SELECT TOP 1 TRAINNO FROM op_railway_bill_train WHERE BSNO=op_railway_bill.AS_ID ) as TRAINNO  ");
            strSql.Append(" from op_railway_bill ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Sorting works as in GetDataList; without a usable sort, the newest CREATETIME comes
            // first.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by CREATETIME desc");
            }
            return SetBillData(strSql);
        }

        /// <summary>
        /// 获取对象实体
        /// </summary>
        public static MsOpRailwayBill GetBillData(string condition)
        {
            // Same projection as GetBillList except PLACERECEIPTID, which SetBillData does not
            // read. This method has no sort argument.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("AS_ID,BSNO,CUSTNO,INPUTBY,CREATETIME,SHIPPERID,CONSIGNEEID,SHIPPER,CONSIGNEE,PLACELOADENAME,DESTINATIONENAME,SHENCODE,SHIPPERSTATEMENT,NOBINDINGRECORD,");
            strSql.Append("CUSTOMERRECORD,SHIPPERFILES,OTHERFIELD1,PLACETRANSITENAME,NOPKGS,PKGS,KGS,SEALNO,LOADER,WEIGHTMETHODS,CUSTCONTRACTNODATE,CUSTCONTRACTNO,ARRIVALDATE,DESCRIPTION,GOODSNAME,GROSSWEIGHT,TOTALNO,CNTRTOTAL");
            strSql.Append(",(SELECT TOP 1 TRAINNO FROM op_railway_bill_train WHERE BSNO=op_railway_bill.AS_ID ) as TRAINNO  ");
            strSql.Append(" from op_railway_bill ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }
            // If the condition matches several bills, the first row the server returns is used,
            // since no ORDER BY is added.
            List<MsOpRailwayBill> alist = SetBillData(strSql);
            // No match returns a new MsOpRailwayBill rather than null.
            if (alist.Count > 0)
                return alist[0];
            else
                return new MsOpRailwayBill();
        }

        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<MsOpRailwayBill> SetBillData(StringBuilder strSql)
        {
            List<MsOpRailwayBill> arb = new List<MsOpRailwayBill>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpRailwayBill result = new MsOpRailwayBill();
                    result.AS_ID = Convert.ToString(reader["AS_ID"]);
                    result.BSNO = Convert.ToString(reader["BSNO"]);
                    result.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    result.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    // CREATETIME is read without a DBNull guard, so a bill with NULL CREATETIME
                    // makes the whole call throw.
                    result.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]);
                    // TRAINNO must be present in the incoming SQL, which both bill queries supply
                    // through their subquery.
                    result.TRAINNO = Convert.ToString(reader["TRAINNO"]);
                    result.SHIPPERID = Convert.ToString(reader["SHIPPERID"]);
                    result.CONSIGNEEID = Convert.ToString(reader["CONSIGNEEID"]);
                    result.SHIPPER = Convert.ToString(reader["SHIPPER"]);
                    result.CONSIGNEE = Convert.ToString(reader["CONSIGNEE"]);
                    result.PLACELOADENAME = Convert.ToString(reader["PLACELOADENAME"]);
                    result.DESTINATIONENAME = Convert.ToString(reader["DESTINATIONENAME"]);
                    result.SHENCODE = Convert.ToString(reader["SHENCODE"]);
                    result.SHIPPERSTATEMENT = Convert.ToString(reader["SHIPPERSTATEMENT"]);
                    result.NOBINDINGRECORD = Convert.ToString(reader["NOBINDINGRECORD"]);
                    result.CUSTOMERRECORD = Convert.ToString(reader["CUSTOMERRECORD"]);
                    result.SHIPPERFILES = Convert.ToString(reader["SHIPPERFILES"]);
                    result.OTHERFIELD1 = Convert.ToString(reader["OTHERFIELD1"]);
                    result.PLACETRANSITENAME = Convert.ToString(reader["PLACETRANSITENAME"]);
                    // NOPKGS, PKGS, KGS and GROSSWEIGHT are kept as strings here, unlike the
                    // integer and decimal fields of the job model.
                    result.NOPKGS = Convert.ToString(reader["NOPKGS"]);
                    result.PKGS = Convert.ToString(reader["PKGS"]);
                    result.KGS = Convert.ToString(reader["KGS"]);
                    result.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    result.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    result.GROSSWEIGHT = Convert.ToString(reader["GROSSWEIGHT"]);
                    result.CNTRTOTAL = Convert.ToString(reader["CNTRTOTAL"]);
                    result.TOTALNO = Convert.ToString(reader["TOTALNO"]);
                    result.SEALNO = Convert.ToString(reader["SEALNO"]);
                    result.LOADER = Convert.ToString(reader["LOADER"]);
                    result.WEIGHTMETHODS = Convert.ToString(reader["WEIGHTMETHODS"]);
                    result.CUSTCONTRACTNODATE = Convert.ToString(reader["CUSTCONTRACTNODATE"]);
                    result.CUSTCONTRACTNO = Convert.ToString(reader["CUSTCONTRACTNO"]);
                    result.ARRIVALDATE = Convert.ToString(reader["ARRIVALDATE"]);
                    arb.Add(result);
                }
                reader.Close();
            }
            return arb;
        }
        #endregion

        #region 获取铁路单车次列表
        /// <summary>
        /// 获取铁路单车次列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsOpRailwayBillTrain> GetBodyTrainList(string strCondition)
        {
            // Returns train rows ordered by BSNO and then SORTNO, with a NULL SORTNO reported as
            // 1. Trim is called on strCondition, so it must not be null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,[BSNO],isnull(SORTNO,1) as SORTNO,TRAINNO,CARRIER,KGS,SHAFTNUM,TRAINKGS,TANKTYPE,AFTERKGS,AFTERPKGS,[REMARK] from op_railway_bill_train");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by BSNO,SORTNO");
            return SetBodyTrainData(strSql);
        }
        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<MsOpRailwayBillTrain> SetBodyTrainData(StringBuilder strSql)
        {
            List<MsOpRailwayBillTrain> arb = new List<MsOpRailwayBillTrain>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpRailwayBillTrain result = new MsOpRailwayBillTrain();
                    result.GID = Convert.ToString(reader["GID"]);
                    result.BSNO = Convert.ToString(reader["BSNO"]);
                    // SORTNO is held as a string, so the order shown comes from the SQL ORDER BY
                    // rather than from the model.
                    result.SORTNO = Convert.ToString(reader["SORTNO"]);
                    result.TRAINNO = Convert.ToString(reader["TRAINNO"]);
                    result.CARRIER = Convert.ToString(reader["CARRIER"]);
                    // The numeric columns are guarded against DBNull, and a NULL keeps the model
                    // default. SHAFTNUM and AFTERPKGS are 32-bit integers, while the weights are
                    // decimals.
                    if (reader["KGS"] != DBNull.Value)
                        result.KGS = Convert.ToDecimal(reader["KGS"]);
                    if (reader["SHAFTNUM"] != DBNull.Value)
                        result.SHAFTNUM = Convert.ToInt32(reader["SHAFTNUM"]);
                    if (reader["TRAINKGS"] != DBNull.Value)
                        result.TRAINKGS = Convert.ToDecimal(reader["TRAINKGS"]);
                    if (reader["AFTERKGS"] != DBNull.Value)
                        result.AFTERKGS = Convert.ToDecimal(reader["AFTERKGS"]);
                    if (reader["AFTERPKGS"] != DBNull.Value)
                        result.AFTERPKGS = Convert.ToInt32(reader["AFTERPKGS"]);
                    result.REMARK = Convert.ToString(reader["REMARK"]);
                    result.TANKTYPE = Convert.ToString(reader["TANKTYPE"]);

                    arb.Add(result);
                }
                reader.Close();
            }
            return arb;
        }
        #endregion

        #region 获取铁路单换装站列表
        /// <summary>
        /// 获取铁路单换装站列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsOpRailwayBillRoad> GetBodyRoadList(string strCondition)
        {
            // Transfer-station rows follow the same pattern: a NULL SORTNO is shown as 1, the
            // order is BSNO then SORTNO, and strCondition must not be null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,[BSNO],isnull(SORTNO,1) as SORTNO,CARRIER,FRSTATION,FRSTATIONID,TOSTATION,TOSTATIONID,[REMARK] from op_railway_bill_road");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by BSNO,SORTNO");
            return SetBodyRoadData(strSql);
        }
        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<MsOpRailwayBillRoad> SetBodyRoadData(StringBuilder strSql)
        {
            List<MsOpRailwayBillRoad> arb = new List<MsOpRailwayBillRoad>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpRailwayBillRoad result = new MsOpRailwayBillRoad();
                    // All columns here are text, so only a missing column name can make this
                    // mapper fail.
                    result.GID = Convert.ToString(reader["GID"]);
                    result.BSNO = Convert.ToString(reader["BSNO"]);
                    result.SORTNO = Convert.ToString(reader["SORTNO"]);
                    result.CARRIER = Convert.ToString(reader["CARRIER"]);
                    result.TOSTATION = Convert.ToString(reader["TOSTATION"]);

                    result.TOSTATIONID = Convert.ToString(reader["TOSTATIONID"]);
                    result.FRSTATION = Convert.ToString(reader["FRSTATION"]);
                    result.FRSTATIONID = Convert.ToString(reader["FRSTATIONID"]);
                    result.REMARK = Convert.ToString(reader["REMARK"]);
                    arb.Add(result);
                }
                reader.Close();
            }
            return arb;
        }
        #endregion

        #region 保存铁路编辑
        /// <summary>
        /// 保存编辑栏
        /// </summary>
        /// <returns></returns>
        public static DBResult SaveBillDetail(string bsno, List<MsOpRailwayBillTrain> bodyList, List<MsOpRailwayBillRoad> bodyroadList, string userid)
        {
            // Replaces a bill's train rows and transfer-station rows in one transaction. Each list
            // is handled only when it is non-null, so passing null for one list keeps its rows
            // while the other is rewritten.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    // cmd is reused for both deletes, while every insert gets a new command, so
                    // parameters never pile up on one command.
                    System.Data.Common.DbCommand cmd;
                    //车次
                    if (bodyList != null)
                    {
                        // Because the rows are deleted and inserted again, every train row gets a
                        // fresh newid() GID on each save; GIDs read earlier do not survive it.
                        cmd = db.GetSqlStringCommand("delete from op_railway_bill_train where BSNO=@BSNO");
                        // For GetBillList's TRAINNO subquery to find these rows, bsno must hold
                        // the bill's AS_ID.
                        db.AddInParameter(cmd, "@BSNO", DbType.String, bsno ?? "");
                        db.ExecuteNonQuery(cmd, dt);
                        foreach (MsOpRailwayBillTrain body in bodyList)
                        {
                            System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"insert into op_railway_bill_train (GID,BSNO,SORTNO,TRAINNO,CARRIER,KGS,SHAFTNUM,TRAINKGS,TANKTYPE,AFTERKGS,AFTERPKGS,REMARK) values (newid(),@BSNO,@SORTNO,@TRAINNO,@CARRIER,@KGS,@SHAFTNUM,@TRAINKGS,@TANKTYPE,@AFTERKGS,@AFTERPKGS,@REMARK)");
                            db.AddInParameter(cmdBodyInsert, "@BSNO", DbType.String, bsno ?? "");
                            // SORTNO is bound as Int16 and the numeric fields as Decimal or Int32.
                            // A value that does not convert fails the insert and rolls back both
                            // lists.
                            db.AddInParameter(cmdBodyInsert, "@SORTNO", DbType.Int16, body.SORTNO);
                            db.AddInParameter(cmdBodyInsert, "@TRAINNO", DbType.String, body.TRAINNO ?? "");
                            db.AddInParameter(cmdBodyInsert, "@CARRIER", DbType.String, body.CARRIER ?? "");
                            db.AddInParameter(cmdBodyInsert, "@KGS", DbType.Decimal, body.KGS);
                            db.AddInParameter(cmdBodyInsert, "@SHAFTNUM", DbType.Int32, body.SHAFTNUM);
                            db.AddInParameter(cmdBodyInsert, "@TRAINKGS", DbType.Decimal, body.TRAINKGS);
                            db.AddInParameter(cmdBodyInsert, "@TANKTYPE", DbType.String, body.TANKTYPE ?? "");
                            db.AddInParameter(cmdBodyInsert, "@AFTERKGS", DbType.Decimal, body.AFTERKGS);
                            db.AddInParameter(cmdBodyInsert, "@AFTERPKGS", DbType.Int32, body.AFTERPKGS);
                            db.AddInParameter(cmdBodyInsert, "@REMARK", DbType.String, body.REMARK ?? "");
                            db.ExecuteNonQuery(cmdBodyInsert, dt);
                        }
                    }
                    //换装站
                    if (bodyroadList != null)
                    {
                        // The road list uses the same bsno key and the same delete-then-insert
                        // steps, inside the same transaction as the trains.
                        cmd = db.GetSqlStringCommand("delete from op_railway_bill_road where BSNO=@BSNO");
                        db.AddInParameter(cmd, "@BSNO", DbType.String, bsno ?? "");
                        db.ExecuteNonQuery(cmd, dt);
                        foreach (MsOpRailwayBillRoad body in bodyroadList)
                        {
                            System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"insert into op_railway_bill_road (GID,BSNO,SORTNO,CARRIER,FRSTATION,FRSTATIONID,TOSTATION,TOSTATIONID,REMARK) values (newid(),@BSNO,@SORTNO,@CARRIER,@FRSTATION,@FRSTATIONID,@TOSTATION,@TOSTATIONID,@REMARK)");
                            db.AddInParameter(cmdBodyInsert, "@BSNO", DbType.String, bsno ?? "");
                            db.AddInParameter(cmdBodyInsert, "@SORTNO", DbType.Int16, body.SORTNO);
                            db.AddInParameter(cmdBodyInsert, "@CARRIER", DbType.String, body.CARRIER ?? "");
                            db.AddInParameter(cmdBodyInsert, "@FRSTATION", DbType.String, body.FRSTATION ?? "");
                            db.AddInParameter(cmdBodyInsert, "@FRSTATIONID", DbType.String, body.FRSTATIONID ?? "");
                            db.AddInParameter(cmdBodyInsert, "@TOSTATION", DbType.String, body.TOSTATION ?? "");
                            db.AddInParameter(cmdBodyInsert, "@TOSTATIONID", DbType.String, body.TOSTATIONID ?? "");
                            db.AddInParameter(cmdBodyInsert, "@REMARK", DbType.String, body.REMARK ?? "");
                            db.ExecuteNonQuery(cmdBodyInsert, dt);
                        }
                    }
                    // Both lists commit together; a failure in the road list also undoes the train
                    // changes.
                    dt.Commit();
                }
                catch (Exception)
                {
                    // The rollback covers every delete and insert made so far in this call.
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #endregion

        #region 铁路站

        #region 导入界面加载除国家|境外站点-最近常用120条
        /// <summary>
        /// 导入界面加载除国家|境外站点-最近常用120条
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<RailWayPortModel> GetPortRefList(string strCondition, string sort = null, bool isall = false)
        {
            // Lists domestic stations from code_railwayport. Unless isall is true, only rows with
            // ISOFTEN=1 are returned, combined with any caller condition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CODEANDNAME is PORTENAME-PORTCNAME. Under SQL Server's default null handling, a NULL
            // on either side makes the whole value NULL, which is read back as an empty string.
            strSql.Append(" GID,PORTID,PORTENAME,PORTCNAME,REMARKS,(PORTENAME+'-'+PORTCNAME) as CODEANDNAME,");
            strSql.Append(" PROVINCE,CITYENAME,CITYCNAME,PORTDETAIL,RAILBUREAU,DTALSHANKOU,DTMANZHOULI,DTERLIAN,");
            strSql.Append("DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,");
            strSql.Append("IS48,IS50,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,PORTTYPE,ISBORDERPORT,BORDERPORTID");
            // A PORTTYPE of F is labelled 境外, and any other value, NULL included, is labelled 境内.
            strSql.Append(",(CASE PORTTYPE WHEN 'F' THEN '境外' ELSE '境内' END) PORTTYPEREF");
            strSql.Append(" from code_railwayport  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
                // The ISOFTEN filter is appended after the caller condition with AND. For example,
                // PROVINCE='x' with isall false gives where PROVINCE='x' and ISOFTEN=1.
                if (!isall) strSql.Append(" and ISOFTEN=1 ");
            }
            else
            {
                // With no caller condition and isall false, ISOFTEN=1 becomes the whole WHERE
                // clause; with isall true there is no WHERE at all.
                if (!isall) strSql.Append(" where ISOFTEN=1 ");
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // By default the list is ordered by PORTENAME.
                strSql.Append(" order by PORTENAME");
            }
            return SetPortRefData(strSql);
        }
        /// <summary>
        /// Loads one domestic station by condition, without the ISOFTEN filter. SetPortRefData
        /// always appends a blank entry after the real rows, so the list has at least one element,
        /// and when nothing matches that blank entry is what is returned.
        /// </summary>
        public static RailWayPortModel GetPortData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" GID,PORTID,PORTENAME,PORTCNAME,REMARKS,(PORTENAME+'-'+PORTCNAME) as CODEANDNAME,");
            strSql.Append(" PROVINCE,CITYENAME,CITYCNAME,PORTDETAIL,RAILBUREAU,DTALSHANKOU,DTMANZHOULI,DTERLIAN,");
            strSql.Append("DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,");
            strSql.Append("IS48,IS50,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,PORTTYPE,ISBORDERPORT,BORDERPORTID");
            strSql.Append(",(CASE PORTTYPE WHEN 'F' THEN '境外' ELSE '境内' END) PORTTYPEREF");
            strSql.Append(" from code_railwayport  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            strSql.Append(" order by PORTENAME");
            List<RailWayPortModel> alist = SetPortRefData(strSql);
            if (alist.Count > 0)
            {
                return alist[0];
            }
            else
                return new RailWayPortModel();
        }

        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<RailWayPortModel> SetPortRefData(StringBuilder strSql)
        {
            // Maps station rows and then adds one blank entry at the end, so every list from this
            // mapper is one longer than the query result.
            List<RailWayPortModel> arb = new List<RailWayPortModel>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    RailWayPortModel result = new RailWayPortModel();
                    result.GID = Convert.ToString(reader["GID"]);
                    result.PORTID = Convert.ToString(reader["PORTID"]);
                    result.PORTENAME = Convert.ToString(reader["PORTENAME"]);
                    result.PORTCNAME = Convert.ToString(reader["PORTCNAME"]);
                    result.CODEANDNAME = Convert.ToString(reader["CODEANDNAME"]);
                    result.PROVINCE = Convert.ToString(reader["PROVINCE"]);
                    result.CITYENAME = Convert.ToString(reader["CITYENAME"]);
                    result.CITYCNAME = Convert.ToString(reader["CITYCNAME"]);
                    result.PORTDETAIL = Convert.ToString(reader["PORTDETAIL"]);
                    result.RAILBUREAU = Convert.ToString(reader["RAILBUREAU"]);
                    // Distance columns are guarded against DBNull and read as decimals; a NULL
                    // keeps the model default.
                    if (reader["DTALSHANKOU"] != DBNull.Value)
                        result.DTALSHANKOU = Convert.ToDecimal(reader["DTALSHANKOU"]);
                    if (reader["DTMANZHOULI"] != DBNull.Value)
                        result.DTMANZHOULI = Convert.ToDecimal(reader["DTMANZHOULI"]);
                    if (reader["DTERLIAN"] != DBNull.Value)
                        result.DTERLIAN = Convert.ToDecimal(reader["DTERLIAN"]);
                    if (reader["DTSUIFENHE"] != DBNull.Value)
                        result.DTSUIFENHE = Convert.ToDecimal(reader["DTSUIFENHE"]);
                    if (reader["DTDANDONG"] != DBNull.Value)
                        result.DTDANDONG = Convert.ToDecimal(reader["DTDANDONG"]);
                    if (reader["DTPINGXIANG"] != DBNull.Value)
                        result.DTPINGXIANG = Convert.ToDecimal(reader["DTPINGXIANG"]);
                    if (reader["DTHORGOS"] != DBNull.Value)
                        result.DTHORGOS = Convert.ToDecimal(reader["DTHORGOS"]);
                    // Flag columns are guarded the same way, so a NULL flag stays at the model
                    // default instead of throwing.
                    if (reader["ISOFTEN"] != DBNull.Value)
                        result.ISOFTEN = Convert.ToBoolean(reader["ISOFTEN"]);
                    result.WORKPOWER = Convert.ToString(reader["WORKPOWER"]);
                    if (reader["IS20"] != DBNull.Value)
                        result.IS20 = Convert.ToBoolean(reader["IS20"]);
                    if (reader["IS40"] != DBNull.Value)
                        result.IS40 = Convert.ToBoolean(reader["IS40"]);
                    if (reader["IS48"] != DBNull.Value)
                        result.IS48 = Convert.ToBoolean(reader["IS48"]);
                    if (reader["IS50"] != DBNull.Value)
                        result.IS50 = Convert.ToBoolean(reader["IS50"]);
                    if (reader["ISTANK"] != DBNull.Value)
                        result.ISTANK = Convert.ToBoolean(reader["ISTANK"]);
                    if (reader["ISBULK"] != DBNull.Value)
                        result.ISBULK = Convert.ToBoolean(reader["ISBULK"]);
                    if (reader["ISFLAT"] != DBNull.Value)
                        result.ISFLAT = Convert.ToBoolean(reader["ISFLAT"]);
                    if (reader["ISDSCAR"] != DBNull.Value)
                        result.ISDSCAR = Convert.ToBoolean(reader["ISDSCAR"]);
                    result.REMARKS = Convert.ToString(reader["REMARKS"]);
                    if (reader["ISCN"] != DBNull.Value)
                        result.ISCN = Convert.ToBoolean(reader["ISCN"]);
                    result.PORTTYPE = Convert.ToString(reader["PORTTYPE"]);
                    result.PORTTYPEREF = Convert.ToString(reader["PORTTYPEREF"]);
                    result.BORDERPORTID = Convert.ToString(reader["BORDERPORTID"]);
                    if (reader["ISBORDERPORT"] != DBNull.Value)
                        result.ISBORDERPORT = Convert.ToBoolean(reader["ISBORDERPORT"]);
                    arb.Add(result);
                }
                reader.Close();
            }
            // The blank entry has empty strings, zero distances and false flags. Because of it, an
            // empty query result still produces a one-item list.
            RailWayPortModel allsel = new RailWayPortModel();
            allsel.GID = "";
            allsel.PORTID = "";
            allsel.PORTENAME = "";
            allsel.PORTCNAME = "";
            allsel.CODEANDNAME = "";
            allsel.PROVINCE = "";
            allsel.CITYENAME = "";
            allsel.CITYCNAME = "";
            allsel.PORTDETAIL = "";
            allsel.RAILBUREAU = "";
            allsel.DTALSHANKOU = 0;
            allsel.DTMANZHOULI = 0;
            allsel.DTERLIAN = 0;
            allsel.DTSUIFENHE = 0;
            allsel.DTDANDONG = 0;
            allsel.DTPINGXIANG = 0;
            allsel.DTHORGOS = 0;
            allsel.ISOFTEN = false;
            allsel.WORKPOWER = "";
            allsel.IS20 = false;
            allsel.IS40 = false;
            allsel.IS48 = false;
            allsel.IS50 = false;
            allsel.ISTANK = false;
            allsel.ISBULK = false;
            allsel.ISFLAT = false;
            allsel.ISDSCAR = false;
            allsel.REMARKS = "";
            allsel.ISCN = false;
            allsel.PORTTYPE = "";
            allsel.PORTTYPEREF = "";
            allsel.BORDERPORTID = "";
            allsel.ISBORDERPORT = false;
            // The blank entry is added after the ordered rows, so it always comes last whatever
            // the sort.
            arb.Add(allsel);
            return arb;
        }
        #endregion

        #region 删除常用铁路站点
        /// <summary>
        /// 删除常用铁路站点
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public static DBResult DeletePort(string GID)
        {
            // Deletes one domestic station by GID. An empty GID skips the delete but still commits
            // and reports success, while a null GID passes the check and is sent as ''.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    if (GID != "")
                    {
                        // Only code_railwayport is affected; foreign stations live in
                        // code_railway_frport and are deleted by DeleteFrPort.
                        System.Data.Common.DbCommand cmdbody = db.GetSqlStringCommand("delete from code_railwayport where GID=@GID");
                        db.AddInParameter(cmdbody, "@GID", DbType.String, GID ?? "");
                        db.ExecuteNonQuery(cmdbody, dt);
                    }
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }
        #endregion

        #endregion 

        #region 境外铁路站

        #region 导入界面加载国家-最近常用120条
        /// <summary>
        /// 导入界面加载国家-最近常用120条
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<RailWayFrPortModel> GetAllPortRefList(string strCondition, string sort = null)
        {
            // Combines frequent foreign stations and frequent domestic stations into one list with
            // UNION. Columns missing from the domestic table are filled with empty strings, so
            // both halves have the same shape for SetFrPortRefData.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" GID,PORTID,PORTENAME,PORTCNAME,PORTRNAME,REMARKS,(PORTENAME+'-'+PORTCNAME) as CODEANDNAME,");
            strSql.Append(" COUNTRY,COUNTRYECODE,COUNTRYRCODE,COUNTRYCODE,COUNTRYENAME,COUNTRYRNAME,CITYENAME,CITYCNAME,PORTDETAIL,");
            strSql.Append("ADDR,RAILBUREAU,DTALSHANKOU,DTMANZHOULI,DTERLIAN,");
            strSql.Append("DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,");
            strSql.Append("IS48,IS50,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,'T' PORTTYPE,ISBORDERPORT,BORDERPORTID");
            strSql.Append(",'境外' PORTTYPEREF");
            strSql.Append(" from code_railway_frport  where ISOFTEN=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is attached only to the foreign half. The domestic half after UNION
                // is filtered by ISOFTEN=1 alone.
                strSql.Append("  AND " + strCondition);
            }

            // UNION, unlike UNION ALL, drops rows that are identical in every selected column.
            strSql.Append("UNION SELECT ");
            strSql.Append(" GID,PORTID,PORTENAME,PORTCNAME,'' PORTRNAME,REMARKS,(PORTENAME+'-'+PORTCNAME) as CODEANDNAME,");
            strSql.Append(" '' COUNTRY,'' COUNTRYECODE,'' COUNTRYRCODE,'' COUNTRYCODE,'' COUNTRYENAME,'' COUNTRYRNAME,CITYENAME,CITYCNAME,PORTDETAIL,");
            strSql.Append(" '' ADDR,RAILBUREAU,DTALSHANKOU,DTMANZHOULI,DTERLIAN,");
            strSql.Append("DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,");
            strSql.Append("IS48,IS50,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,'F' PORTTYPE,ISBORDERPORT,BORDERPORTID");
            strSql.Append(",'境内' PORTTYPEREF");
            strSql.Append(" from code_railwayport  where ISOFTEN=1 ");
            // The ORDER BY applies to the combined result, so every sort name must be a column of
            // the select list.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by PORTENAME");
            }
            return SetFrPortRefData(strSql);
        }
        /// <summary>
        /// 导入界面加载国家-最近常用120条
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<RailWayFrPortModel> GetFrPortRefList(string strCondition, string sort = null, bool isall = false)
        {
            // Foreign-station version of GetPortRefList. It reads code_railway_frport with the
            // same isall and ISOFTEN rules and the same PORTTYPE label mapping.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" GID,PORTID,PORTENAME,PORTCNAME,PORTRNAME,REMARKS,(PORTENAME+'-'+PORTCNAME) as CODEANDNAME,");
            strSql.Append(" COUNTRY,COUNTRYECODE,COUNTRYRCODE,COUNTRYCODE,COUNTRYENAME,COUNTRYRNAME,CITYENAME,CITYCNAME,PORTDETAIL,");
            strSql.Append("ADDR,RAILBUREAU,DTALSHANKOU,DTMANZHOULI,DTERLIAN,");
            strSql.Append("DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,");
            strSql.Append("IS48,IS50,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,PORTTYPE,ISBORDERPORT,BORDERPORTID");
            strSql.Append(",(CASE PORTTYPE WHEN 'F' THEN '境外' ELSE '境内' END) PORTTYPEREF");
            strSql.Append(" from code_railway_frport  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
                // As in the domestic list, ISOFTEN=1 is ANDed after the caller condition unless
                // isall is true.
                if (!isall) strSql.Append(" and ISOFTEN=1 ");
            }
            else
            {
                if (!isall) strSql.Append(" where ISOFTEN=1 ");
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by PORTENAME");
            }
            return SetFrPortRefData(strSql);
        }
        /// <summary>
        /// Loads one foreign station by condition, without the ISOFTEN filter. As with GetPortData,
        /// the appended blank entry is returned when nothing matches.
        /// </summary>
        public static RailWayFrPortModel GetFrPortData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" GID,PORTID,PORTENAME,PORTCNAME,PORTRNAME,REMARKS,(PORTENAME+'-'+PORTCNAME) as CODEANDNAME,");
            strSql.Append(" COUNTRY,COUNTRYECODE,COUNTRYRCODE,COUNTRYCODE,COUNTRYENAME,COUNTRYRNAME,CITYENAME,CITYCNAME,PORTDETAIL,");
            strSql.Append("ADDR,RAILBUREAU,DTALSHANKOU,DTMANZHOULI,DTERLIAN,");
            strSql.Append("DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,");
            strSql.Append("IS48,IS50,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,PORTTYPE,ISBORDERPORT,BORDERPORTID");
            strSql.Append(",(CASE PORTTYPE WHEN 'F' THEN '境外' ELSE '境内' END) PORTTYPEREF");
            strSql.Append(" from code_railway_frport  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            strSql.Append(" order by PORTENAME");
            List<RailWayFrPortModel> alist = SetFrPortRefData(strSql);
            if (alist.Count > 0)
            {
                return alist[0];
            }
            else
                return new RailWayFrPortModel();
        }

        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<RailWayFrPortModel> SetFrPortRefData(StringBuilder strSql)
        {
            // This mapper serves both foreign-only queries and the combined UNION, so each of them
            // must select the country, PORTRNAME and ADDR columns.
            List<RailWayFrPortModel> arb = new List<RailWayFrPortModel>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    RailWayFrPortModel result = new RailWayFrPortModel();
                    result.GID = Convert.ToString(reader["GID"]);
                    result.PORTID = Convert.ToString(reader["PORTID"]);
                    result.PORTENAME = Convert.ToString(reader["PORTENAME"]);
                    result.PORTCNAME = Convert.ToString(reader["PORTCNAME"]);
                    // PORTRNAME, ADDR and the country columns are read in addition to the domestic
                    // set of fields. GetAllPortRefList supplies them as empty strings for the
                    // domestic half.
                    result.PORTRNAME = Convert.ToString(reader["PORTRNAME"]);
                    result.CODEANDNAME = Convert.ToString(reader["CODEANDNAME"]);
                    result.COUNTRY = Convert.ToString(reader["COUNTRY"]);
                    result.COUNTRYECODE = Convert.ToString(reader["COUNTRYECODE"]);
                    result.COUNTRYRCODE = Convert.ToString(reader["COUNTRYRCODE"]);
                    result.COUNTRYCODE = Convert.ToString(reader["COUNTRYCODE"]);
                    result.COUNTRYENAME = Convert.ToString(reader["COUNTRYENAME"]);
                    result.COUNTRYRNAME = Convert.ToString(reader["COUNTRYRNAME"]);
                    result.CITYENAME = Convert.ToString(reader["CITYENAME"]);
                    result.CITYCNAME = Convert.ToString(reader["CITYCNAME"]);
                    result.ADDR = Convert.ToString(reader["ADDR"]);
                    result.PORTDETAIL = Convert.ToString(reader["PORTDETAIL"]);
                    result.RAILBUREAU = Convert.ToString(reader["RAILBUREAU"]);
                    // Distances and flags use the same DBNull guards as in SetPortRefData.
                    if (reader["DTALSHANKOU"] != DBNull.Value)
                        result.DTALSHANKOU = Convert.ToDecimal(reader["DTALSHANKOU"]);
                    if (reader["DTMANZHOULI"] != DBNull.Value)
                        result.DTMANZHOULI = Convert.ToDecimal(reader["DTMANZHOULI"]);
                    if (reader["DTERLIAN"] != DBNull.Value)
                        result.DTERLIAN = Convert.ToDecimal(reader["DTERLIAN"]);
                    if (reader["DTSUIFENHE"] != DBNull.Value)
                        result.DTSUIFENHE = Convert.ToDecimal(reader["DTSUIFENHE"]);
                    if (reader["DTDANDONG"] != DBNull.Value)
                        result.DTDANDONG = Convert.ToDecimal(reader["DTDANDONG"]);
                    if (reader["DTPINGXIANG"] != DBNull.Value)
                        result.DTPINGXIANG = Convert.ToDecimal(reader["DTPINGXIANG"]);
                    if (reader["DTHORGOS"] != DBNull.Value)
                        result.DTHORGOS = Convert.ToDecimal(reader["DTHORGOS"]);
                    if (reader["ISOFTEN"] != DBNull.Value)
                        result.ISOFTEN = Convert.ToBoolean(reader["ISOFTEN"]);
                    result.WORKPOWER = Convert.ToString(reader["WORKPOWER"]);
                    if (reader["IS20"] != DBNull.Value)
                        result.IS20 = Convert.ToBoolean(reader["IS20"]);
                    if (reader["IS40"] != DBNull.Value)
                        result.IS40 = Convert.ToBoolean(reader["IS40"]);
                    if (reader["IS48"] != DBNull.Value)
                        result.IS48 = Convert.ToBoolean(reader["IS48"]);
                    if (reader["IS50"] != DBNull.Value)
                        result.IS50 = Convert.ToBoolean(reader["IS50"]);
                    if (reader["ISTANK"] != DBNull.Value)
                        result.ISTANK = Convert.ToBoolean(reader["ISTANK"]);
                    if (reader["ISBULK"] != DBNull.Value)
                        result.ISBULK = Convert.ToBoolean(reader["ISBULK"]);
                    if (reader["ISFLAT"] != DBNull.Value)
                        result.ISFLAT = Convert.ToBoolean(reader["ISFLAT"]);
                    if (reader["ISDSCAR"] != DBNull.Value)
                        result.ISDSCAR = Convert.ToBoolean(reader["ISDSCAR"]);
                    result.REMARKS = Convert.ToString(reader["REMARKS"]);
                    if (reader["ISCN"] != DBNull.Value)
                        result.ISCN = Convert.ToBoolean(reader["ISCN"]);
                    result.PORTTYPE = Convert.ToString(reader["PORTTYPE"]);
                    result.PORTTYPEREF = Convert.ToString(reader["PORTTYPEREF"]);
                    result.BORDERPORTID = Convert.ToString(reader["BORDERPORTID"]);
                    if (reader["ISBORDERPORT"] != DBNull.Value)
                        result.ISBORDERPORT = Convert.ToBoolean(reader["ISBORDERPORT"]);
                    arb.Add(result);
                }
                reader.Close();
            }
            // The same trailing blank entry as in SetPortRefData is added, including empty country
            // and address fields.
            RailWayFrPortModel allsel = new RailWayFrPortModel();
            allsel.GID = "";
            allsel.PORTID = "";
            allsel.PORTENAME = "";
            allsel.PORTCNAME = "";
            allsel.CODEANDNAME = "";
            allsel.COUNTRY = "";
            allsel.COUNTRYECODE = "";
            allsel.COUNTRYRCODE = "";
            allsel.COUNTRYCODE = "";
            allsel.COUNTRYENAME = "";
            allsel.COUNTRYRNAME = "";
            allsel.ADDR = "";
            allsel.CITYENAME = "";
            allsel.CITYCNAME = "";
            allsel.PORTDETAIL = "";
            allsel.RAILBUREAU = "";
            allsel.DTALSHANKOU = 0;
            allsel.DTMANZHOULI = 0;
            allsel.DTERLIAN = 0;
            allsel.DTSUIFENHE = 0;
            allsel.DTDANDONG = 0;
            allsel.DTPINGXIANG = 0;
            allsel.DTHORGOS = 0;
            allsel.ISOFTEN = false;
            allsel.WORKPOWER = "";
            allsel.IS20 = false;
            allsel.IS40 = false;
            allsel.IS48 = false;
            allsel.IS50 = false;
            allsel.ISTANK = false;
            allsel.ISBULK = false;
            allsel.ISFLAT = false;
            allsel.ISDSCAR = false;
            allsel.REMARKS = "";
            allsel.ISCN = false;
            allsel.PORTTYPE = "";
            allsel.PORTTYPEREF = "";
            allsel.BORDERPORTID = "";
            allsel.ISBORDERPORT = false;
            arb.Add(allsel);
            return arb;
        }
        #endregion

        #region 勾选中是
        /// <summary>
        /// 勾选中是
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult UpPortOffen(List<RailWayPortModel> bodyList)
        {
            // Flips the ISOFTEN flag of each listed domestic station: the value written is the
            // opposite of the item's ISOFTEN. An item sent with true is cleared and one sent with
            // false is set; only GID and ISOFTEN are used.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    //明细
                    System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"update code_railwayport set ISOFTEN=@ISOFTEN where GID=@GID ");
                    // A null list commits an empty transaction and reports success.
                    if (bodyList != null)
                    {
                        foreach (RailWayPortModel body in bodyList)
                        {
                            // One command serves every item, so its parameters are cleared before
                            // each new binding; without the Clear, the second item would add a
                            // second @GID and @ISOFTEN.
                            cmdBodyInsert.Parameters.Clear();
                            db.AddInParameter(cmdBodyInsert, "@GID", DbType.String, body.GID);
                            if (body.ISOFTEN)
                                db.AddInParameter(cmdBodyInsert, "@ISOFTEN", DbType.Boolean, false);
                            else
                                db.AddInParameter(cmdBodyInsert, "@ISOFTEN", DbType.Boolean, true);
                            db.ExecuteNonQuery(cmdBodyInsert, dt);
                        }
                    }
                    // All flag changes commit together or are rolled back together.
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 导入界面勾选中是
        /// <summary>
        /// 导入界面勾选中是
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult UpFrPortOffen(List<RailWayPortModel> bodyList)
        {
            // The same toggle as UpPortOffen, applied to code_railway_frport. The items are
            // RailWayPortModel, so only their GID and ISOFTEN matter.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    //明细
                    System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"update code_railway_frport set ISOFTEN=@ISOFTEN where GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (RailWayPortModel body in bodyList)
                        {
                            // Parameters are cleared for the same reason as in UpPortOffen: one
                            // command is rebound for every item.
                            cmdBodyInsert.Parameters.Clear();
                            db.AddInParameter(cmdBodyInsert, "@GID", DbType.String, body.GID);
                            if (body.ISOFTEN)
                                db.AddInParameter(cmdBodyInsert, "@ISOFTEN", DbType.Boolean, false);
                            else
                                db.AddInParameter(cmdBodyInsert, "@ISOFTEN", DbType.Boolean, true);
                            db.ExecuteNonQuery(cmdBodyInsert, dt);
                        }
                    }
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 批量导入境外铁路站点
        /// <summary>
        /// 导入文件
        /// </summary>
        /// <param name="request">http请求对象</param>
        /// <param name="table">datatable</param>
        /// <returns></returns>
        public static bool ImportFrPortData(HttpRequestBase request, DataTable table, out string msg, out List<RailWayFrPortModel> headList)
        {
            // Inserts one code_railway_frport row for each DataTable row whose 英文站名 cell is not
            // empty, all in one transaction. It returns true only after the commit; otherwise it
            // returns false with the exception text in msg.
            bool imported = false;
            msg = "";
            headList = new List<RailWayFrPortModel>();
            // A null table throws ArgumentNullException before any connection is opened. This is
            // the only failure that escapes the method instead of being reported through msg.
            if (table == null)
                throw new ArgumentNullException("table");

            List<string> strExecSql = new List<string>();

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    // The table must have columns named exactly as indexed below, such as Code,
                    // 英文站名 and 国家代码. A missing column throws inside the try, rolls back every row
                    // already inserted and makes the method return false.
                    foreach (DataRow row in table.Rows)
                    {
                        //插入主表------------------------------------
                        string PORTENAME = Convert.ToString(row["英文站名"]);
                        // Rows with an empty English name are skipped without notice. A DBNull
                        // cell counts as empty too, because Convert.ToString returns an empty
                        // string for it.
                        if (PORTENAME != "")
                        {
                            System.Data.Common.DbCommand cmdMainInsert = db.GetSqlStringCommand(@"insert into code_railway_frport (GID,PORTID,PORTENAME,PORTRNAME,PORTCNAME,COUNTRY,COUNTRYECODE,COUNTRYRCODE,COUNTRYCODE,
                                   COUNTRYENAME,COUNTRYRNAME,CITYENAME,CITYCNAME,RAILBUREAU,ADDR,DTALSHANKOU,DTMANZHOULI,
                                   DTERLIAN,DTSUIFENHE,DTDANDONG,DTPINGXIANG,DTHORGOS,ISOFTEN,WORKPOWER,IS20,IS40,IS48,IS50
                                   ,ISTANK,ISBULK,ISFLAT,ISDSCAR,REMARKS,ISCN,PORTTYPE,ISBORDERPORT,BORDERPORTID,PORTDETAIL) 
                                   values (@GID,@PORTID,@PORTENAME,@PORTRNAME,@PORTCNAME,@COUNTRY,@COUNTRYECODE,@COUNTRYRCODE,@COUNTRYCODE,
                                   @COUNTRYENAME,@COUNTRYRNAME,@CITYENAME,@CITYCNAME,@RAILBUREAU,@ADDR,@DTALSHANKOU,@DTMANZHOULI,
                                   @DTERLIAN,@DTSUIFENHE,@DTDANDONG,@DTPINGXIANG,@DTHORGOS,@ISOFTEN,@WORKPOWER,@IS20,@IS40,@IS48,@IS50
                                   ,@ISTANK,@ISBULK,@ISFLAT,@ISDSCAR,@REMARKS,@ISCN,@PORTTYPE,@ISBORDERPORT,@BORDERPORTID,@PORTDETAIL) ");
                            // Each row gets a new GUID string as its GID, generated here rather
                            // than by the server.
                            db.AddInParameter(cmdMainInsert, "GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdMainInsert, "PORTID", DbType.String, Convert.ToString(row["Code"])); 
                            db.AddInParameter(cmdMainInsert, "PORTENAME", DbType.String, Convert.ToString(row["英文站名"]));
                            db.AddInParameter(cmdMainInsert, "PORTRNAME", DbType.String, Convert.ToString(row["俄文站名"]));
                            db.AddInParameter(cmdMainInsert, "PORTCNAME", DbType.String, Convert.ToString(row["中文站名"]));
                            // The sheet's 国家代码 goes to COUNTRY, 国家铁路简称 to COUNTRYCODE and 国家 to
                            // COUNTRYENAME, while COUNTRYECODE is always written empty.
                            db.AddInParameter(cmdMainInsert, "COUNTRY", DbType.String, Convert.ToString(row["国家代码"]));

                            db.AddInParameter(cmdMainInsert, "COUNTRYECODE", DbType.String, "");
                            db.AddInParameter(cmdMainInsert, "COUNTRYRCODE", DbType.String, Convert.ToString(row["国家代码俄文"]));
                            db.AddInParameter(cmdMainInsert, "COUNTRYCODE", DbType.String, Convert.ToString(row["国家铁路简称"]));
                            db.AddInParameter(cmdMainInsert, "COUNTRYENAME", DbType.String, Convert.ToString(row["国家"]));
                            db.AddInParameter(cmdMainInsert, "COUNTRYRNAME", DbType.String, Convert.ToString(row["国家名俄文"]));

                            // 所属城市 fills CITYENAME, and CITYCNAME is always written empty.
                            db.AddInParameter(cmdMainInsert, "CITYENAME", DbType.String, Convert.ToString(row["所属城市"]));
                            db.AddInParameter(cmdMainInsert, "CITYCNAME", DbType.String, "");
                            db.AddInParameter(cmdMainInsert, "RAILBUREAU", DbType.String, Convert.ToString(row["铁路局"]));
                            db.AddInParameter(cmdMainInsert, "ADDR", DbType.String, Convert.ToString(row["地址"]));
                            // Distances to the border stations start at 0 and every capability
                            // flag, ISOFTEN included, starts false. Imported stations therefore
                            // stay out of the ISOFTEN=1 lists until UpFrPortOffen flags them.
                            db.AddInParameter(cmdMainInsert, "DTALSHANKOU", DbType.Decimal, 0);
                            db.AddInParameter(cmdMainInsert, "DTMANZHOULI", DbType.Decimal, 0);
                            db.AddInParameter(cmdMainInsert, "DTERLIAN", DbType.Decimal, 0);
                            db.AddInParameter(cmdMainInsert, "DTSUIFENHE", DbType.Decimal, 0);
                            db.AddInParameter(cmdMainInsert, "DTDANDONG", DbType.Decimal, 0);
                            db.AddInParameter(cmdMainInsert, "DTPINGXIANG", DbType.Decimal, 0);
                            db.AddInParameter(cmdMainInsert, "DTHORGOS", DbType.Decimal,0 );
                            db.AddInParameter(cmdMainInsert, "ISOFTEN", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "WORKPOWER", DbType.String, "");
                            db.AddInParameter(cmdMainInsert, "IS20", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "IS40", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "IS48", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "IS50", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "ISTANK", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "ISBULK", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "ISFLAT", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "ISDSCAR", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "REMARKS", DbType.String, "");
                            db.AddInParameter(cmdMainInsert, "ISCN", DbType.Boolean, false);
                            // PORTTYPE is fixed to T for every imported row.
                            db.AddInParameter(cmdMainInsert, "PORTTYPE", DbType.String, "T");
                            db.AddInParameter(cmdMainInsert, "ISBORDERPORT", DbType.Boolean, false);
                            db.AddInParameter(cmdMainInsert, "BORDERPORTID", DbType.String, "");
                            db.AddInParameter(cmdMainInsert, "PORTDETAIL", DbType.String, "");

                            // Duplicate station codes are not checked here; each qualifying row is
                            // inserted as given.
                            db.ExecuteNonQuery(cmdMainInsert, dt);
                        }
                        //插入主表------------------------------------
                    }
                    // The commit happens only after every row has been processed, so an import is
                    // all or nothing.
                    dt.Commit();
                    imported = true;
                }
                catch (Exception ex)
                {
                    // The rollback undoes every row of this import, so a file with one bad row
                    // leaves the table unchanged.
                    dt.Rollback();
                    imported = false;
                    // Only the exception message is kept, and the exception itself is not
                    // rethrown.
                    msg = ex.Message;
                }
            }
            return imported;
        }
        #endregion

        #endregion 

        #region 删除铁路站点
        /// <summary>
        /// 删除铁路站点
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public static DBResult DeleteFrPort(string GID)
        {
            // Foreign counterpart of DeletePort: an empty GID skips the delete yet reports
            // success, and a null GID is sent as ''.
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    if (GID != "")
                    {
                        System.Data.Common.DbCommand cmdbody = db.GetSqlStringCommand("delete from code_railway_frport where GID=@GID");
                        db.AddInParameter(cmdbody, "@GID", DbType.String, GID ?? "");
                        db.ExecuteNonQuery(cmdbody, dt);
                    }
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }
        #endregion

        #region 选择提单后带出来的客户名称
        /// <summary>
        /// Returns client records whose SHORTNAME equals the CUSTOMERNAME of any ch_fee row with
        /// FEETYPE 2 for the job. Matching is on name text, so every client sharing such a short
        /// name is returned.
        /// </summary>
        public static List<CustomRefModel> GetCustomRefList(string bsno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("Gid,CODENAME AS CustCode, SHORTNAME AS CustName,CODENAME + '-' + SHORTNAME AS CodeAndName,BillRises1");
            // KFCodename joins SHORTNAME and description with an underscore; a NULL description
            // makes it NULL, which is read back as an empty string.
            strSql.Append(",UNITPRICE,description,SHORTNAME+'_'+description KFCodename,SALE");
            // Single quotes in bsno are doubled so the value stays a single SQL string literal;
            // for example, a'b becomes a''b. A null bsno is treated as an empty job number.
            strSql.Append(" from info_Client  where SHORTNAME IN (SELECT CUSTOMERNAME from ch_Fee where BSNO='" + (bsno ?? "").Replace("'", "''") + "' AND FEETYPE=2)");
            return SetCustomRefData(strSql);
        }

        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<CustomRefModel> SetCustomRefData(StringBuilder strSql)
        {
            // All fields are read as text, so NULL columns become empty strings.
            List<CustomRefModel> ceList = new List<CustomRefModel>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CustomRefModel result = new CustomRefModel();
                    result.GId = Convert.ToString(reader["GId"]);
                    result.CustCode = Convert.ToString(reader["CustCode"]);
                    result.CustName = Convert.ToString(reader["CustName"]);
                    result.CodeAndName = Convert.ToString(reader["CodeAndName"]);
                    result.BillRises1 = Convert.ToString(reader["BillRises1"]);
                    result.UNITPRICE = Convert.ToString(reader["UNITPRICE"]);
                    result.DESCRIPTION = Convert.ToString(reader["description"]);
                    result.KFCodename = Convert.ToString(reader["KFCodename"]);
                    result.SALE = Convert.ToString(reader["SALE"]);
                    ceList.Add(result);
                }
                reader.Close();
            }
            return ceList;
        }
        #endregion

        #region 常用事件列表

        #region 事件列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<CodeRailWayTracking> GetCodeTrackingList(string strCondition, string sort = null)
        {
            // Reads the stock tracking phrases from code_railwaytracking, ordered by TRACKINGCODE
            // unless a sort is given.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" GID,TRACKINGCODE,REMARK");
            strSql.Append(" from code_railwaytracking  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by TRACKINGCODE");
            }
            return SetCodeTrackingData(strSql);
        }

        /// <summary>
        /// 获取实体结果集
        /// </summary>
        /// <returns></returns>
        private static List<CodeRailWayTracking> SetCodeTrackingData(StringBuilder strSql)
        {
            // Only GID, TRACKINGCODE and REMARK are read, so any query passed here must select
            // exactly those names.
            List<CodeRailWayTracking> arb = new List<CodeRailWayTracking>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeRailWayTracking result = new CodeRailWayTracking();
                    result.GID = Convert.ToString(reader["GID"]);
                    result.TRACKINGCODE = Convert.ToString(reader["TRACKINGCODE"]);
                    result.REMARK = Convert.ToString(reader["REMARK"]);
                    arb.Add(result);
                }
                reader.Close();
            }
            return arb;
        }
        #endregion

        #region 保存常用事件
        /// <summary>
        /// Replaces the whole code_railwaytracking table with bodyList. The delete has no WHERE
        /// clause, so every phrase missing from the list is lost. A null list leaves the table
        /// alone, and an empty list empties it.
        /// </summary>
        public static DBResult SaveCodeTracking(List<CodeRailWayTracking> bodyList)
        {
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    //明细
                    if (bodyList != null)
                    {
                        // This clears the entire table, not just rows related to the incoming
                        // items.
                        System.Data.Common.DbCommand cmdbodyDel = db.GetSqlStringCommand("delete from code_railwaytracking ");
                        db.ExecuteNonQuery(cmdbodyDel, dt);

                        foreach (CodeRailWayTracking body in bodyList)
                        {
                            // New GIDs come from newid(), so the GIDs of phrases read earlier
                            // change on every save and cannot be used to match rows afterwards.
                            System.Data.Common.DbCommand cmdBodyInsert = db.GetSqlStringCommand(@"insert into code_railwaytracking (GID,TRACKINGCODE,REMARK) 
                                     values (newid(),@TRACKINGCODE,@REMARK)");
                            db.AddInParameter(cmdBodyInsert, "@TRACKINGCODE", DbType.String, body.TRACKINGCODE ?? "");
                            db.AddInParameter(cmdBodyInsert, "@REMARK", DbType.String, body.REMARK ?? "");
                            db.ExecuteNonQuery(cmdBodyInsert, dt);
                        }
                    }

                    // The delete and all inserts commit together, so a failed save never leaves
                    // the table empty.
                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 删除常用事件
        /// <summary>
        /// Deletes each listed phrase by GID inside one transaction. A GID that matches nothing is
        /// not an error, and a null GID is sent as ''.
        /// </summary>
        public static DBResult DeleteCodeTracking(List<CodeRailWayTracking> headData)
        {
            DBResult result = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = db.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction dt = con.BeginTransaction();
                try
                {
                    // A null list commits an empty transaction and still reports success.
                    if (headData != null)
                    {
                        foreach (CodeRailWayTracking body in headData)
                        {
                            System.Data.Common.DbCommand cmdbody = db.GetSqlStringCommand("delete from code_railwaytracking where GID=@GID");
                            db.AddInParameter(cmdbody, "@GID", DbType.String, body.GID ?? "");
                            db.ExecuteNonQuery(cmdbody, dt);
                        }
                    }

                    dt.Commit();
                }
                catch (Exception)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }
        #endregion

        #endregion
        /// <summary>
        /// 删除铁路提单更新日志
        /// </summary>
        /// <param name="modeldata"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult setLog(MsOpRailway modeldata, string strUserID)
        {
            // Writes one sys_log row recording a delete in the railway module, with the job's
            // MBLNO and the user. A null model returns a failed result before any database work.
            HcUtility.Comm.DBResult ret = new HcUtility.Comm.DBResult();
            if (modeldata == null)
            {
                ret.Success = false;
                ret.Message = "没有输入任何需要修改的数据";
                return ret;
            }

            string tableChina = "铁路运输";//模块名称
            // MBLNO is read outside the try, so a null MBLNO throws NullReferenceException to the
            // caller instead of producing a failed DBResult.
            string MBLNO = modeldata.MBLNO.ToString();

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            // The log uses its own SqlHelper transaction, separate from whatever the caller used
            // for the delete itself. Committing or rolling back the log neither depends on that
            // delete nor undoes it.
            SqlTransaction myTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                string strSql;
                // NAME and LOGTYPE are fixed texts, so every entry written here has the same
                // category; only LOGCONTENT and CREATEUSER vary.
                strSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('删除信息','删除操作',@LOGCONTENT,@CREATEUSER)";
                SqlParameter[] paras = new SqlParameter[2];
                paras[0] = new SqlParameter("@LOGCONTENT", SqlDbType.NVarChar);
                // LOGCONTENT is the module name followed by 主提单号： and the MBLNO; for an MBLNO of X
                // it reads 铁路运输主提单号：X.
                paras[0].Value = tableChina + "主提单号：" + MBLNO;
                paras[1] = new SqlParameter("@CREATEUSER", SqlDbType.NVarChar);
                // A null user id is logged as an empty string.
                paras[1].Value = strUserID ?? "";
                int iResult = SqlHelper.ExecuteNonQuery(myTran, CommandType.Text, strSql.ToString(), paras);
                myTran.Commit();
            }
            catch (Exception ex)
            {
                // Any failure is rolled back and returns a generic failure message; the exception
                // itself is discarded.
                myTran.Rollback();
                ret.Success = false;
                ret.Message = "操作出现错误，请重试或联系系统管理员";
                return ret;
            }
            finally
            {
                // The transaction is disposed on every path, including the early return from the
                // catch.
                if (myTran != null)
                    myTran.Dispose();
            }
            // Success is reported only after the log row has been committed.
            ret.Success = true;
            ret.Message = "操作数据成功";
            return ret;
        }
    }
}
