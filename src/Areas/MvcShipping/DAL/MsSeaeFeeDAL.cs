/*
 * Reads sea-export shipment records from op_seae and container totals from OP_CTN, and returns
 * them as model lists. Each public method builds a SQL string in a StringBuilder and adds the
 * where keyword itself before a caller-supplied predicate. It then passes the builder to a private
 * mapper, which runs the query on the Enterprise Library default database and copies each reader
 * row into a model. GetData reuses GetDataList and keeps only the first row, so it shares that
 * method's column list and ordering. The mappers read columns by name, so every column they read
 * must stay in the matching SELECT list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
namespace CalbeRo.Areas.MvcShipping.DAL
{
    /// <summary>
    /// Every method is static and creates its own Database from DatabaseFactory, so calls share no
    /// state and can run in any order.
    /// </summary>
    public class MsSeaeFeeDAL
    {

        /// <summary>
        /// 对应出口
        /// </summary>
        /// <param name="strCondition">条件语句(不含where)</param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <returns></returns>
        public static List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BSNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO");
            strSql.Append(",TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID");
            strSql.Append(",AGENTID,YARD,VESSEL,VOYNO,ETD,CLOSINGDATE,ETA,PORTLOAD,PORTDISCHARGEID");
            strSql.Append(",PORTDISCHARGE,BLFRT,SERVICE,CNTRTOTAL,INPUTBY,OP,CUSTSERVICE");
            strSql.Append(",LANE,SALE,CARRIER,FORWARDER,CUSTOMSER,TRUCKER,BSSOURCE,BSSOURCEDETAIL");
            strSql.Append(",ORDTYPE,ORDERNO,ISFUMIGATION,ISSTORAGE,ISLAND,ISCUSTOMS");
            strSql.Append(",ISINSPECTION,ISBOOKING,ISAGENT,ISHBLNO,SERVICE9,SERVICE10,CORPID,SALEDEPT,MBLFRT,PKGS,KGS,CBM,CREATETIME");
            strSql.Append(" from op_seae  ");//table
            // strCondition is spliced into the SQL as raw text after " where ". It must be a
            // complete predicate over op_seae columns without the where keyword, and a null or
            // empty value returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Getsortstring turns the sort argument into an order-by body. When it yields an empty
            // string, the list falls back to newest BSDATE first, so the result always has an
            // order by clause.
            string strOrderBys = CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrderBys))
            {
                strSql.Append(" order by " + strOrderBys);
            }
            else
            {
                strSql.Append(" order by BSDATE desc");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取一条对象，多条时取第一个
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <returns></returns>
        public static CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae GetData(string condition, string userid, string usercode, string orgcode)
        {
            // No sort is passed, so when several rows match, the one kept depends on what
            // Getsortstring makes of a null sort, with latest BSDATE first when that comes back
            // empty.
            List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae> _list = GetDataList(condition, userid, usercode, orgcode);
            if (_list.Count > 0)
                return _list[0];
            // A miss yields a freshly constructed MsOpSeae rather than null, so callers that need
            // to detect a missing record must test its fields instead of checking for null.
            return new CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae();
        }


        private static List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae> _list = new List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae>();
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws partway through a
            // row, so a failed read does not leave the reader open.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae _m = new CalbeRo.MvcShipping.Models.MsSeaeFee.MsOpSeae();
                    // Convert.ToString maps DBNull to an empty string, so the unguarded string
                    // columns come back as "" rather than null. Only the date, flag and numeric
                    // columns need DBNull checks, and those checks leave the model's own defaults
                    // in place.
                    _m.BSNO = Convert.ToString(dr["BSNO"]);
                    if (dr["BSDATE"] != System.DBNull.Value)
                        _m.BSDATE = Convert.ToDateTime(dr["BSDATE"]);
                    if (dr["ETD"] != System.DBNull.Value)
                        _m.ETD = Convert.ToDateTime(dr["ETD"]);
                    if (dr["CLOSINGDATE"] != System.DBNull.Value)
                        _m.CLOSINGDATE = Convert.ToDateTime(dr["CLOSINGDATE"]);
                    if (dr["ETA"] != System.DBNull.Value)
                        _m.ETA = Convert.ToDateTime(dr["ETA"]);
                    // ACCDATE is kept as text, unlike the other dates, so its value is passed
                    // through Convert.ToString without any date parsing.
                    _m.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    _m.MBLNO = Convert.ToString(dr["MBLNO"]);
                    _m.HBLNO = Convert.ToString(dr["HBLNO"]);
                    _m.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    _m.TRANSNO = Convert.ToString(dr["TRANSNO"]);
                    _m.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    _m.BLTYPE = Convert.ToString(dr["BLTYPE"]);
                    _m.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    _m.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    _m.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    _m.AGENTID = Convert.ToString(dr["AGENTID"]);
                    _m.YARD = Convert.ToString(dr["YARD"]);
                    _m.VESSEL = Convert.ToString(dr["VESSEL"]);
                    _m.VOYNO = Convert.ToString(dr["VOYNO"]);
                    _m.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    _m.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    _m.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    _m.BLFRT = Convert.ToString(dr["BLFRT"]);
                    _m.SERVICE = Convert.ToString(dr["SERVICE"]);
                    _m.CNTRTOTAL = Convert.ToString(dr["CNTRTOTAL"]);
                    _m.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["CREATETIME"] != System.DBNull.Value)
                        _m.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    _m.OP = Convert.ToString(dr["OP"]);
                    _m.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    _m.LANE = Convert.ToString(dr["LANE"]);
                    _m.SALE = Convert.ToString(dr["SALE"]);
                    _m.CARRIER = Convert.ToString(dr["CARRIER"]);
                    _m.FORWARDER = Convert.ToString(dr["FORWARDER"]);
                    _m.CUSTOMSER = Convert.ToString(dr["CUSTOMSER"]);
                    _m.TRUCKER = Convert.ToString(dr["TRUCKER"]);
                    _m.BSSOURCE = Convert.ToString(dr["BSSOURCE"]);
                    _m.BSSOURCEDETAIL = Convert.ToString(dr["BSSOURCEDETAIL"]);
                    _m.ORDTYPE = Convert.ToString(dr["ORDTYPE"]);
                    _m.ORDERNO = Convert.ToString(dr["ORDERNO"]);
                    if (dr["ISFUMIGATION"] != System.DBNull.Value)
                        _m.ISFUMIGATION = Convert.ToBoolean(dr["ISFUMIGATION"]);
                    if (dr["ISSTORAGE"] != System.DBNull.Value)
                        _m.ISSTORAGE = Convert.ToBoolean(dr["ISSTORAGE"]);
                    if (dr["ISLAND"] != System.DBNull.Value)
                        _m.ISLAND = Convert.ToBoolean(dr["ISLAND"]);
                    if (dr["ISCUSTOMS"] != System.DBNull.Value)
                        _m.ISCUSTOMS = Convert.ToBoolean(dr["ISCUSTOMS"]);
                    if (dr["ISINSPECTION"] != System.DBNull.Value)
                        _m.ISINSPECTION = Convert.ToBoolean(dr["ISINSPECTION"]);
                    if (dr["ISBOOKING"] != System.DBNull.Value)
                        _m.ISBOOKING = Convert.ToBoolean(dr["ISBOOKING"]);
                    if (dr["ISAGENT"] != System.DBNull.Value)
                        _m.ISAGENT = Convert.ToBoolean(dr["ISAGENT"]);
                    if (dr["ISHBLNO"] != System.DBNull.Value)
                        _m.ISHBLNO = Convert.ToBoolean(dr["ISHBLNO"]);
                    // BSSTATUS and FEESTATUS are read without a DBNull check, so these columns
                    // must be non-null in every returned row; Convert.ToBoolean on DBNull throws
                    // InvalidCastException and ends the whole read.
                    _m.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    _m.FEESTATUS = Convert.ToBoolean(dr["FEESTATUS"]);
                    if (dr["SERVICE9"] != System.DBNull.Value)
                        _m.SERVICE9 = Convert.ToBoolean(dr["SERVICE9"]);
                    if (dr["SERVICE10"] != System.DBNull.Value)
                        _m.SERVICE10 = Convert.ToBoolean(dr["SERVICE10"]);
                    _m.MBLFRT = Convert.ToString(dr["MBLFRT"]);
                    _m.CORPID = Convert.ToString(dr["CORPID"]);
                    _m.SALEDEPT = Convert.ToString(dr["SALEDEPT"]);
                    // PKGS goes through Convert.ToInt32, so it must hold a whole number within
                    // Int32 range, while KGS and CBM keep their fractional parts as decimals.
                    if (dr["PKGS"] != System.DBNull.Value)
                        _m.PKGS = Convert.ToInt32(dr["PKGS"]);
                    if (dr["KGS"] != System.DBNull.Value)
                        _m.KGS = Convert.ToDecimal(dr["KGS"]);
                    if (dr["CBM"] != System.DBNull.Value)
                        _m.CBM = Convert.ToDecimal(dr["CBM"]);
                    _list.Add(_m);
                }
                dr.Close();
            }
            return _list;
        }

        /// <summary>
        /// 箱量汇总
        /// </summary>
        /// <param name="strCondition">条件语句(不含where)</param>
        /// <returns></returns>
        public static List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsFeeUnit> GetCtnUnitList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Totals CTNNUM and TEU for each distinct SIZE, CTN and CTNALL combination. For
            // example, two rows of one container type with CTNNUM 1 and 2 and TEU 2 and 4 become a
            // single row with CTNNUM 3 and TEU 6.
            strSql.Append("SIZE,CTN,SUM(CTNNUM) AS CTNNUM,SUM(TEU) AS TEU,CTNALL");
            strSql.Append(" from OP_CTN  ");//table
            // As in GetDataList, strCondition is a predicate without the where keyword. It is
            // applied before grouping, so it filters individual container rows, not the summed
            // groups.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Every non-aggregated column in the SELECT list must appear in this GROUP BY, or SQL
            // Server rejects the query.
            strSql.Append(" GROUP BY SIZE,CTN,CTNALL  ");
            return SetCtnUnitData(strSql);
        }


        private static List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsFeeUnit> SetCtnUnitData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsFeeUnit> _list = new List<CalbeRo.MvcShipping.Models.MsSeaeFee.MsFeeUnit>();
            // _teu collects the TEU sums of all groups; with groups totalling 6 and 2 it ends at
            // 8. With no rows the loop never runs and the returned list is empty.
            decimal _teu = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                CalbeRo.MvcShipping.Models.MsSeaeFee.MsFeeUnit _m = new CalbeRo.MvcShipping.Models.MsSeaeFee.MsFeeUnit();
                while (dr.Read())
                {
                    // Only CTNALL, CTNNUM and TEU are read here; SIZE and CTN serve only to split
                    // the groups in the query.
                    _m.UNIT = Convert.ToString(dr["CTNALL"]);
                    _m.QUANTITY = Convert.ToDecimal(dr["CTNNUM"]);
                    _teu += Convert.ToDecimal(dr["TEU"]);

                    _list.Add(_m);
                }
                _m.UNIT = "TEU";
                _m.QUANTITY = _teu;

                dr.Close();
            }
            return _list;
        }

    }
}
