/*
 * Reads and writes bulk-cargo business records. These are a header table OP_BULK, its truck detail
 * rows in op_Bulk_detail, its railway rows in op_Bulk_railway_detail, station stock sums from
 * V_OP_BULK_KC and stock adjustments in op_Bulk_station_kc_modify. Each query method builds SQL
 * text in a StringBuilder and passes it to a matching private Set*Data method, which opens the
 * default Enterprise Library database, streams the rows through a reader and maps each column onto
 * a model. Each write method opens one connection and runs all its statements in one transaction,
 * then commits or rolls back and reports the outcome in a DBResult. Header listings are first
 * narrowed by GetRangDAStr, which turns the user's visibility range into an extra WHERE clause.
 * getCodeRule derives the next numbered code from a rule row in code_rule. Every method is static
 * and creates its own database object, so no state is kept between calls.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpBulk;
using System.Collections.Generic;
using System.Web;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.DataAccess;

namespace CalbeRo.MvcShipping.DAL.MsOpBulkDAL
{
    /// <summary>
    /// function:数据访问类:散杂货基础表
    /// </summary>
    public class MsOpBulkDAL
    {
        /// <summary>
        /// 根据条件获得数据列表
        /// </summary>
        public static List<MsOpBulk> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The user's data-range filter is fetched first. When it is not empty it is joined to
            // the caller's condition with " and ". For example, caller "BSDATE>'x'" plus range
            // "(OP='a' OR INPUTBY='a')" gives "BSDATE>'x' and (OP='a' OR INPUTBY='a')". With no
            // caller condition the filter alone becomes the WHERE text, and an empty filter leaves
            // the caller's condition unchanged.
            string DA = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(DA))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + DA;
                }
                else
                {
                    strCondition = DA;
                }
            }

            // The column list is repeated in GetDataListStr and GetData. It must keep every column
            // that SetData reads by name, including the two computed labels; if one is dropped,
            // the reader's name lookup throws while mapping.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("BsNo,BsStatus,FeeStatus,OpStatus,BsDate,AccDate,OpDate,CustNo,ORDERNO");
            sb.Append(",CustomerName,TransType,ETD,LASTETD,ETA,PORTLOAD,PORTDISCHARGE");
            sb.Append(",INPUTBY,OP,SALE,BSSOURCE,BSSOURCEDETAIL,GOODCODE,GOODSNAME");
            sb.Append(",CORPID,SALEDEPT,PKGS,KGS,OVERKGS,OVERPKGS,CBM,REMARK,STLNAME,STLDATE");
            // Turns the lock flags into display text. A value of 1 becomes the locked label 已锁定;
            // any other value, NULL included, falls to the ELSE branch and becomes 未锁定.
            sb.Append(",(CASE BsStatus WHEN 1 THEN '已锁定' else '未锁定' end) as bsstatusref  ");
            sb.Append(",(CASE FeeStatus WHEN 1 THEN '已锁定' else '未锁定' end) as feestatusref  ");
            sb.Append(" from OP_BULK  ");

            // strCondition is inserted verbatim after WHERE, so it must be a complete SQL
            // predicate. A null or empty value lists every row that the range filter allows.
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" where " + strCondition);
            }
            // DatasetSort turns the caller's sort text into ORDER BY text. Whenever it yields
            // nothing, the list falls back to ascending BsNo, so paging and display keep a stable
            // order.
            string sortstr = DatasetSort.Getsortstring(sort);
            if(!string.IsNullOrEmpty(sortstr))
            {
                sb.Append(" order by "+sortstr);
            }else{
                sb.Append(" order by BsNo");
            }

            // SetData runs the finished SQL and returns one model per row, or an empty list when
            // nothing matches.
            return SetData(sb);
        }

        /// <summary>
        /// 根据条件获得数据列表
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // Builds exactly the same SQL as GetDataList, including the range filter and the
            // default BsNo ordering, but returns the text instead of running it. The two methods
            // must be edited together to stay in step.
            string DA = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(DA))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + DA;
                }
                else
                {
                    strCondition = DA;
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("BsNo,BsStatus,FeeStatus,OpStatus,BsDate,AccDate,OpDate,CustNo,ORDERNO");
            sb.Append(",CustomerName,TransType,ETD,LASTETD,ETA,PORTLOAD,PORTDISCHARGE");
            sb.Append(",INPUTBY,OP,SALE,BSSOURCE,BSSOURCEDETAIL,GOODCODE,GOODSNAME");
            sb.Append(",CORPID,SALEDEPT,PKGS,KGS,OVERKGS,OVERPKGS,CBM,REMARK,STLNAME,STLDATE");
            sb.Append(",(CASE BsStatus WHEN 1 THEN '已锁定' else '未锁定' end) as bsstatusref  ");
            sb.Append(",(CASE FeeStatus WHEN 1 THEN '已锁定' else '未锁定' end) as feestatusref  ");
            sb.Append(" from OP_BULK  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sb.Append(" order by " + sortstr);
            }
            else
            {
                sb.Append(" order by BsNo");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 根据条件获得一条数据
        /// </summary>
        public static MsOpBulk GetData(string condition)
        {
            // No data-range filter is added here. The condition alone selects the row, so a lookup
            // by BsNo returns the record whatever the user's visibility range is.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("BsNo,BsStatus,FeeStatus,OpStatus,BsDate,AccDate,OpDate,CustNo,ORDERNO");
            sb.Append(",CustomerName,TransType,ETD,LASTETD,ETA,PORTLOAD,PORTDISCHARGE");
            sb.Append(",INPUTBY,OP,SALE,BSSOURCE,BSSOURCEDETAIL,GOODCODE,GOODSNAME");
            sb.Append(",CORPID,SALEDEPT,PKGS,KGS,OVERKGS,OVERPKGS,CBM,REMARK,STLNAME,STLDATE");
            sb.Append(",(CASE BsStatus WHEN 1 THEN '已锁定' else '未锁定' end) as bsstatusref  ");
            sb.Append(",(CASE FeeStatus WHEN 1 THEN '已锁定' else '未锁定' end) as feestatusref  ");
            sb.Append(" from OP_BULK  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" where " + condition);
            }
            // Only the first mapped row is used, and there is no ORDER BY, so a condition matching
            // several rows returns whichever row the database reads first. When nothing matches, a
            // new MsOpBulk is returned rather than null, so callers must test its fields, not the
            // reference.
            List<MsOpBulk> listopp = SetData(sb);
            if (listopp.Count > 0)
                return listopp[0];
            else
                return new MsOpBulk();
        }
        /// <summary>
        /// Maps each row of a header query onto MsOpBulk. Convert.ToString turns DBNull into an
        /// empty string, so the text properties are set to "" rather than null for NULL columns.
        /// </summary>
        private static List<MsOpBulk> SetData(StringBuilder strSql)
        {
            List<MsOpBulk> listopp = new List<MsOpBulk>();
            // DatabaseFactory.CreateDatabase() uses the default database from configuration. The
            // using block disposes the reader even when a conversion below throws part-way through
            // the rows.
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpBulk model = new MsOpBulk();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    // BSSTATUS and FEESTATUS are converted without a DBNull check. A NULL flag
                    // makes Convert.ToBoolean throw InvalidCastException, which ends the read and
                    // discards every row mapped so far.
                    model.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    model.FEESTATUS = Convert.ToBoolean(dataReader["FEESTATUS"]);
                    model.BSSTATUSREF = Convert.ToString(dataReader["BSSTATUSREF"]);
                    model.FEESTATUSREF = Convert.ToString(dataReader["FEESTATUSREF"]);

                    // BSDATE keeps the model's default when NULL instead of failing. It is the
                    // only column mapped to DateTime; ETD, ETA, ACCDATE and STLDATE are kept as
                    // text.
                    if (!dataReader["BSDATE"].Equals(DBNull.Value)) model.BSDATE = Convert.ToDateTime(dataReader["BSDATE"]);

                    model.ETD = Convert.ToString(dataReader["ETD"]);
                    model.LASTETD = Convert.ToString(dataReader["LASTETD"]);
                    model.ETA = Convert.ToString(dataReader["ETA"]);
                    model.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    model.OPSTATUS = Convert.ToString(dataReader["OPSTATUS"]);
                    model.GOODCODE = Convert.ToString(dataReader["GOODCODE"]);
                    model.GOODSNAME = Convert.ToString(dataReader["GOODSNAME"]);
                    

                    // OpDate is copied only when it is present; a NULL leaves OPDATE unset.
                    if (!dataReader["OpDate"].Equals(DBNull.Value)) model.OPDATE = Convert.ToString(dataReader["OpDate"]);

                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.ORDERNO = Convert.ToString(dataReader["ORDERNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    model.TRANSTYPE = Convert.ToString(dataReader["TRANSTYPE"]);
                    model.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.SALE = Convert.ToString(dataReader["SALE"]);
                    model.BSSOURCE = Convert.ToString(dataReader["BSSOURCE"]);
                    model.BSSOURCEDETAIL = Convert.ToString(dataReader["BSSOURCEDETAIL"]);
                    model.CORPID = Convert.ToString(dataReader["CORPID"]);
                    model.SALEDEPT = Convert.ToString(dataReader["SALEDEPT"]);
                    // PKGS goes through Convert.ToInt32, which rounds a fractional stored value
                    // half to even (2.5 becomes 2, 3.5 becomes 4). PKGS, KGS and CBM have no
                    // DBNull check, so each must be non-NULL for the row to load.
                    model.PKGS = Convert.ToInt32(dataReader["PKGS"]);
                    model.KGS = Convert.ToDecimal(dataReader["KGS"]);
                    // The over-weight and over-package figures may be NULL; in that case they are
                    // left unset instead of throwing.
                    if (!dataReader["OVERKGS"].Equals(DBNull.Value)) model.OVERKGS = Convert.ToDecimal(dataReader["OVERKGS"]);
                    if (!dataReader["OVERPKGS"].Equals(DBNull.Value)) model.OVERPKGS = Convert.ToDecimal(dataReader["OVERPKGS"]);
                    model.CBM = Convert.ToDecimal(dataReader["CBM"]);
                    model.REMARK = Convert.ToString(dataReader["REMARK"]);
                    model.STLNAME = Convert.ToString(dataReader["STLNAME"]);
                    model.STLDATE = Convert.ToString(dataReader["STLDATE"]);
                    listopp.Add(model);
                }
                dataReader.Close();
            }
            return listopp;
        }


        /// <summary>
        /// 根据条件获得数据列表
        /// </summary>
        public static List<MsOpBulkDetail> GetBodyList(string strCondition, string sort)
        {
            // Lists truck detail rows from op_Bulk_detail with no data-range filter. strCondition
            // is trimmed to test for emptiness, so a null value throws NullReferenceException
            // before any SQL runs; pass an empty string to list every row. The default order is
            // SerialNo.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("BSNO,SerialNo,ACCSTATUS,ISTRAIN,TruckNo,DrvName,DrvCust,STATIONNO");
            sb.Append(",ExpDate,PKGS,KGS,NETKGS,TAREKGS,PKGKGS,POUNDNO,TRANSTOTAL,TRANSOT,Remark");
            sb.Append(" from op_Bulk_detail  ");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sb.Append(" order by " + sortstr);
            }
            else
            {
                sb.Append(" order by SerialNo");
            }

            return SetBodyData(sb);
        }

        /// <summary>
        /// Maps detail rows onto MsOpBulkDetail. Every numeric column and the ACCSTATUS flag is
        /// checked for DBNull, so NULL columns leave the model defaults in place instead of
        /// throwing. Text columns become "" when NULL.
        /// </summary>
        private static List<MsOpBulkDetail> SetBodyData(StringBuilder strSql)
        {
            List<MsOpBulkDetail> listopp = new List<MsOpBulkDetail>();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpBulkDetail model = new MsOpBulkDetail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    // SERIALNO is read as decimal, while SaveDetail and DeleteDetail send it back
                    // as an Int32 parameter. A fractional serial would therefore not match on
                    // update or delete.
                    if (!dataReader["SERIALNO"].Equals(DBNull.Value)) model.SerialNo = Convert.ToDecimal(dataReader["SERIALNO"]);
                    if (!dataReader["ACCSTATUS"].Equals(DBNull.Value)) model.ACCSTATUS = Convert.ToBoolean(dataReader["ACCSTATUS"]);
                    model.ISTRAIN = Convert.ToString(dataReader["ISTRAIN"]);
                    model.TRUCKNO = Convert.ToString(dataReader["TRUCKNO"]);
                    model.DRVNAME = Convert.ToString(dataReader["DRVNAME"]);
                    model.DRVCUST = Convert.ToString(dataReader["DRVCUST"]);

                    model.EXPDATE = Convert.ToString(dataReader["EXPDATE"]);
                    model.STATIONNO = Convert.ToString(dataReader["STATIONNO"]);
                    if (!dataReader["PKGS"].Equals(DBNull.Value)) model.PKGS = Convert.ToDecimal(dataReader["PKGS"]);
                    if (!dataReader["KGS"].Equals(DBNull.Value)) model.KGS = Convert.ToDecimal(dataReader["KGS"]);
                    if (!dataReader["NETKGS"].Equals(DBNull.Value)) model.NETKGS = Convert.ToDecimal(dataReader["NETKGS"]);
                    if (!dataReader["TAREKGS"].Equals(DBNull.Value)) model.TAREKGS = Convert.ToDecimal(dataReader["TAREKGS"]);
                    if (!dataReader["PKGKGS"].Equals(DBNull.Value)) model.PKGKGS = Convert.ToDecimal(dataReader["PKGKGS"]);
                    model.POUNDNO = Convert.ToString(dataReader["POUNDNO"]);
                    if (!dataReader["TRANSTOTAL"].Equals(DBNull.Value)) model.TRANSTOTAL = Convert.ToDecimal(dataReader["TRANSTOTAL"]);
                    if (!dataReader["TRANSOT"].Equals(DBNull.Value)) model.TRANSOT = Convert.ToDecimal(dataReader["TRANSOT"]);
                    model.REMARK = Convert.ToString(dataReader["Remark"]);
                    listopp.Add(model);
                }
                dataReader.Close();
            }
            return listopp;
        }


        /// <summary>
        /// 根据条件获得数据列表
        /// </summary>
        public static List<MsOpBulkTrainDetail> GetBodyListTrain(string strCondition, string sort)
        {
            // Railway counterpart of GetBodyList for op_Bulk_railway_detail. It has the same
            // null-condition rule and the same SerialNo default order. The rows carry train
            // number, type, customer, invoice number and arrival station instead of truck and
            // weighbridge fields.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("BSNO,SerialNo,ACCSTATUS,TRAINNO,TRAINTYPE,TRAINCUST,INVNO,STATIONNO,ARRIVALSTATION");
            sb.Append(",ExpDate,PKGS,KGS,TRANSTOTAL,TRANSOT,Remark");
            sb.Append(" from op_Bulk_railway_detail  ");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sb.Append(" order by " + sortstr);
            }
            else
            {
                sb.Append(" order by SerialNo");
            }

            return SetBodyTrainData(sb);
        }

        /// <summary>
        /// Maps railway rows onto MsOpBulkTrainDetail. Numbers and ACCSTATUS are skipped when NULL,
        /// and text columns become "".
        /// </summary>
        private static List<MsOpBulkTrainDetail> SetBodyTrainData(StringBuilder strSql)
        {
            List<MsOpBulkTrainDetail> listopp = new List<MsOpBulkTrainDetail>();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpBulkTrainDetail model = new MsOpBulkTrainDetail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    if (!dataReader["SERIALNO"].Equals(DBNull.Value)) model.SerialNo = Convert.ToDecimal(dataReader["SERIALNO"]);
                    if (!dataReader["ACCSTATUS"].Equals(DBNull.Value)) model.ACCSTATUS = Convert.ToBoolean(dataReader["ACCSTATUS"]);
                    model.TRAINNO = Convert.ToString(dataReader["TRAINNO"]);
                    model.TRAINTYPE = Convert.ToString(dataReader["TRAINTYPE"]);
                    model.TRAINCUST = Convert.ToString(dataReader["TRAINCUST"]);
                    model.INVNO = Convert.ToString(dataReader["INVNO"]);
                    model.STATIONNO = Convert.ToString(dataReader["STATIONNO"]);
                    model.ARRIVALSTATION = Convert.ToString(dataReader["ARRIVALSTATION"]);
                    model.EXPDATE = Convert.ToString(dataReader["EXPDATE"]);
                    if (!dataReader["PKGS"].Equals(DBNull.Value)) model.PKGS = Convert.ToDecimal(dataReader["PKGS"]);
                    if (!dataReader["KGS"].Equals(DBNull.Value)) model.KGS = Convert.ToDecimal(dataReader["KGS"]);
                    if (!dataReader["TRANSTOTAL"].Equals(DBNull.Value)) model.TRANSTOTAL = Convert.ToDecimal(dataReader["TRANSTOTAL"]);
                    if (!dataReader["TRANSOT"].Equals(DBNull.Value)) model.TRANSOT = Convert.ToDecimal(dataReader["TRANSOT"]);
                    model.REMARK = Convert.ToString(dataReader["Remark"]);
                    listopp.Add(model);
                }
                dataReader.Close();
            }
            return listopp;
        }

        /// <summary>
        /// Sums packages and weight per station over the V_OP_BULK_KC rows the condition keeps. For
        /// example, three rows for station S with PKGS 10, 20 and 5 become one group S with PKGS
        /// 35. A null condition throws on Trim.
        /// </summary>
        public static MsOpBulkStationKc GetStationKc(string strCondition)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("STATIONNO,SUM(PKGS) PKGS,SUM(KGS) KGS ");
            sb.Append(" from V_OP_BULK_KC  ");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            // Grouping yields one row per station. There is no ORDER BY, so when the condition
            // spans several stations, which group comes first is left to the database.
            sb.Append(" Group by STATIONNO  ");

            List<MsOpBulkStationKc> models = SetStationKcData(sb);

            // An empty result gives a new MsOpBulkStationKc rather than null, so a station with no
            // stock reads as default totals.
            if (models.Count > 0)
                return models[0];
            else
                return new MsOpBulkStationKc();
        }

        /// <summary>
        /// Runs the same grouped query as GetStationKc but returns every station's totals. The SQL
        /// text is duplicated, so both copies must change together.
        /// </summary>
        public static List<MsOpBulkStationKc> GetStationKcList(string strCondition)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("STATIONNO,SUM(PKGS) PKGS,SUM(KGS) KGS ");
            sb.Append(" from V_OP_BULK_KC  ");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            sb.Append(" Group by STATIONNO  ");

            return SetStationKcData(sb);
        }

        /// <summary>
        /// Maps the grouped totals. STATIONNO is stored in the model's STATION property. SUM
        /// returns NULL when every value in a group is NULL, and the unchecked Convert.ToDecimal
        /// then throws.
        /// </summary>
        private static List<MsOpBulkStationKc> SetStationKcData(StringBuilder strSql)
        {
            List<MsOpBulkStationKc> listopp = new List<MsOpBulkStationKc>();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpBulkStationKc model = new MsOpBulkStationKc();
                    model.STATION = Convert.ToString(dataReader["STATIONNO"]);
                    model.PKGS = Convert.ToDecimal(dataReader["PKGS"]);
                    model.KGS = Convert.ToDecimal(dataReader["KGS"]);
                    listopp.Add(model);
                }
                dataReader.Close();
            }
            return listopp;
        }

        /// <summary>
        /// Returns the ungrouped V_OP_BULK_KC rows that make up the station totals, each tagged
        /// with BSTYPE, ordered by EXPDATE unless a sort is given. Summing PKGS of these rows per
        /// STATIONNO gives the same figures as GetStationKcList for the same condition.
        /// </summary>
        public static List<MsOpBulkStationKcDetail> GetStationKcDetail(string strCondition, string sort)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("BSNO,BSTYPE,STATIONNO,CUSTNO,EXPDATE,PKGS,KGS ");
            sb.Append(" from V_OP_BULK_KC  ");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sb.Append(" order by " + sortstr);
            }
            else
            {
                sb.Append(" order by EXPDATE");
            }


            return SetStationKcDetailData(sb);
        }

        /// <summary>
        /// PKGS and KGS are converted without a DBNull check, so a NULL in either aborts the read.
        /// The other columns become "" when NULL.
        /// </summary>
        private static List<MsOpBulkStationKcDetail> SetStationKcDetailData(StringBuilder strSql)
        {
            List<MsOpBulkStationKcDetail> listopp = new List<MsOpBulkStationKcDetail>();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpBulkStationKcDetail model = new MsOpBulkStationKcDetail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    model.BSTYPE = Convert.ToString(dataReader["BSTYPE"]);
                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.EXPDATE = Convert.ToString(dataReader["EXPDATE"]);
                    model.STATIONNO = Convert.ToString(dataReader["STATIONNO"]);
                    model.PKGS = Convert.ToDecimal(dataReader["PKGS"]);
                    model.KGS = Convert.ToDecimal(dataReader["KGS"]);
                    listopp.Add(model);
                }
                dataReader.Close();
            }
            return listopp;
        }


        /// <summary>
        /// Loads one stock-adjustment record from op_Bulk_station_kc_modify. A null or empty
        /// condition selects with no WHERE, and the first row read is returned. No match gives a
        /// new, empty MsOpBulkKcModify.
        /// </summary>
        public static MsOpBulkKcModify GetKcModifyData(string condition)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("GID,OP,STATIONNO,CUSTNO,BSDATE,PKGS,KGS,REMARK ");
            sb.Append(" from op_Bulk_station_kc_modify  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" where " + condition);
            }
            List<MsOpBulkKcModify> listopp = SetKcModifyData(sb);
            if (listopp.Count > 0)
                return listopp[0];
            else
                return new MsOpBulkKcModify();
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        private static List<MsOpBulkKcModify> SetKcModifyData(StringBuilder strSql)
        {
            // BSDATE is the only column checked for NULL. PKGS is converted to Int32 (rounding any
            // fraction half to even) and KGS to decimal; both throw if NULL.
            List<MsOpBulkKcModify> listopp = new List<MsOpBulkKcModify>();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpBulkKcModify model = new MsOpBulkKcModify();
                    model.GID = Convert.ToString(dataReader["GID"]);
                    if (!dataReader["BSDATE"].Equals(DBNull.Value)) model.BSDATE = Convert.ToString(dataReader["BSDATE"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.STATIONNO = Convert.ToString(dataReader["STATIONNO"]);
                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.PKGS = Convert.ToInt32(dataReader["PKGS"]);
                    model.KGS = Convert.ToDecimal(dataReader["KGS"]);
                    model.REMARK = Convert.ToString(dataReader["REMARK"]);
                    listopp.Add(model);
                }
                dataReader.Close();
            }
            return listopp;
        }

        /// <summary>
        /// 保存修改数据
        /// </summary>
        public static DBResult SaveDetail(string BsNo,List<MsOpBulkDetail> bodyList,bool acc)
        {
            // Writes the truck detail rows of one business in a single transaction, inserting new
            // rows and updating stored ones. Either every row is written or, on any failure, none
            // are.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every row. That is why each
                    // branch clears Parameters before adding its own; without the clear, the
                    // second row would add duplicate parameter names and fail.
                    DbCommand dbCommandInsert = dataBase.GetSqlStringCommand(@"insert into op_Bulk_detail (BSNO, SerialNo,IsTrain,TruckNo,DrvName,ExpDate,PKGS,KGS,TRANSTOTAL,TRANSOT,Remark,ACCSTATUS,StationNo) 
                                   values (@BSNO, @SerialNo,@IsTrain, @TruckNo,@DrvName,@ExpDate,@PKGS,@KGS,@TRANSTOTAL,@TRANSOT,@Remark,@ACCSTATUS,@StationNo) ");

                    DbCommand dbCommandUpdate = dataBase.GetSqlStringCommand(@"update op_Bulk_detail set TruckNo=@TruckNo,DrvName=@DrvName,ExpDate=@ExpDate,PKGS=@PKGS,KGS=@KGS,TRANSTOTAL=@TRANSTOTAL 
                               ,TRANSOT=@TRANSOT,Remark=@Remark,ACCSTATUS=@ACCSTATUS,StationNo=@StationNo where BSNO=@BSNO AND SerialNo=@SerialNo and IsTrain=@IsTrain ");

                    // A null list commits an empty transaction and still reports success.
                    if (bodyList != null)
                    {
                        //插入子表数据
                        foreach (MsOpBulkDetail bodyitem in bodyList)
                        {
                            // A BSNO of "*" or "" marks a row not yet stored, which is inserted
                            // under the header's BsNo. Any other value, null included, goes to the
                            // update. The update is keyed on the header's BsNo, not the row's own
                            // BSNO, together with SerialNo and IsTrain.
                            if (bodyitem.BSNO == "*" || bodyitem.BSNO == "")
                            {
                                dbCommandInsert.Parameters.Clear();
                                dataBase.AddInParameter(dbCommandInsert, "@BSNO", DbType.String, BsNo);
                                // SerialNo is sent as Int32 although the model holds a decimal.
                                // ISTRAIN is inserted as given, and on update it must equal the
                                // stored value or no row is found.
                                dataBase.AddInParameter(dbCommandInsert, "@SerialNo", DbType.Int32, bodyitem.SerialNo);
                                dataBase.AddInParameter(dbCommandInsert, "@ISTRAIN", DbType.String, bodyitem.ISTRAIN);
                                dataBase.AddInParameter(dbCommandInsert, "@TruckNo", DbType.String, bodyitem.TRUCKNO);
                                dataBase.AddInParameter(dbCommandInsert, "@DrvName", DbType.String, bodyitem.DRVNAME);
                                // A non-empty EXPDATE keeps the ten characters after its first
                                // one; for example, an 11-character "xyyyy-MM-dd" is stored as
                                // "yyyy-MM-dd". Text shorter than 11 characters makes Substring
                                // throw, which rolls back the whole save. Null or empty dates are
                                // written unchanged.
                                if (bodyitem.EXPDATE != "" && bodyitem.EXPDATE != null)
                                {
                                    //removeFirstStrUnicode
                                    dataBase.AddInParameter(dbCommandInsert, "@ExpDate", DbType.String, bodyitem.EXPDATE.Substring(1, 10));
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ExpDate", DbType.String, bodyitem.EXPDATE);
                                }
                                dataBase.AddInParameter(dbCommandInsert, "@PKGS", DbType.Decimal , bodyitem.PKGS);
                                dataBase.AddInParameter(dbCommandInsert, "@KGS", DbType.Decimal, bodyitem.KGS);
                                dataBase.AddInParameter(dbCommandInsert, "@TRANSTOTAL", DbType.Decimal, bodyitem.TRANSTOTAL);
                                dataBase.AddInParameter(dbCommandInsert, "@TRANSOT", DbType.Decimal, bodyitem.TRANSOT);
                                // When acc is true, every saved row is stored with ACCSTATUS
                                // "True" regardless of its own flag. Otherwise the row's own
                                // ACCSTATUS is kept.
                                if (acc)
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ACCSTATUS", DbType.String, "True");
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ACCSTATUS", DbType.String, bodyitem.ACCSTATUS);
                                }
                                dataBase.AddInParameter(dbCommandInsert, "@StationNo", DbType.String, bodyitem.STATIONNO);
                                dataBase.AddInParameter(dbCommandInsert, "@Remark", DbType.String, bodyitem.REMARK);
                                dataBase.ExecuteNonQuery(dbCommandInsert, dbTransaction);
                            }
                            else
                            {
                                // The update's SET list never touches BSNO, SerialNo or IsTrain. A
                                // row therefore cannot move to another business or serial number
                                // through this method.
                                dbCommandUpdate.Parameters.Clear();
                                dataBase.AddInParameter(dbCommandUpdate, "@BSNO", DbType.String, BsNo);
                                dataBase.AddInParameter(dbCommandUpdate, "@SerialNo", DbType.Int32, bodyitem.SerialNo);
                                dataBase.AddInParameter(dbCommandUpdate, "@ISTRAIN", DbType.String, bodyitem.ISTRAIN);
                                dataBase.AddInParameter(dbCommandUpdate, "@TruckNo", DbType.String, bodyitem.TRUCKNO);
                                dataBase.AddInParameter(dbCommandUpdate, "@DrvName", DbType.String, bodyitem.DRVNAME);
                                if (bodyitem.EXPDATE != "" && bodyitem.EXPDATE != null)
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ExpDate", DbType.String, bodyitem.EXPDATE.Substring(1, 10));
                                } 
                                else
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ExpDate", DbType.String, bodyitem.EXPDATE);
                                }
                                dataBase.AddInParameter(dbCommandUpdate, "@PKGS", DbType.Decimal, bodyitem.PKGS);
                                dataBase.AddInParameter(dbCommandUpdate, "@KGS", DbType.Decimal, bodyitem.KGS);
                                dataBase.AddInParameter(dbCommandUpdate, "@TRANSTOTAL", DbType.Decimal, bodyitem.TRANSTOTAL);
                                dataBase.AddInParameter(dbCommandUpdate, "@TRANSOT", DbType.Decimal, bodyitem.TRANSOT);
                                if (acc)
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, "True");
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, bodyitem.ACCSTATUS);
                                }
                                dataBase.AddInParameter(dbCommandUpdate, "@StationNo", DbType.String, bodyitem.STATIONNO);
                                dataBase.AddInParameter(dbCommandUpdate, "@Remark", DbType.String, bodyitem.REMARK);
                                dataBase.ExecuteNonQuery(dbCommandUpdate, dbTransaction);
                            }
                        }
                    }
                    // The commit is reached only after every row has succeeded, so all inserts and
                    // updates become durable together.
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception, including a Substring or conversion failure, rolls back every
                    // row written so far. The method then returns a fixed message; the exception
                    // itself is not passed on.
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            // The success message starts with "保存成功", followed by whatever Message already held.
            objResult.Success = true;
            objResult.Message = "保存成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 核赔
        /// </summary>
        public static DBResult AuditDetail(string BsNo,bool acc)
        {
            // Sets or clears the audit flag on every truck detail row of BsNo with a single
            // UPDATE. acc true writes "True" and false writes "False". A BsNo with no rows still
            // commits and reports success.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandUpdate = dataBase.GetSqlStringCommand(@"update op_Bulk_detail set ACCSTATUS=@ACCSTATUS where BSNO=@BSNO ");

                        dbCommandUpdate.Parameters.Clear();
                        dataBase.AddInParameter(dbCommandUpdate, "@BSNO", DbType.String, BsNo);
                        if (acc)
                        {
                            dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, "True");
                        }
                        else
                        {
                            dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, "False");
                        }
                        dataBase.ExecuteNonQuery(dbCommandUpdate, dbTransaction);

                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // A failed update is rolled back and reported with a fixed message, matching
                    // the save methods.
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "保存成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 删除子表数据
        /// </summary>
        public static DBResult DeleteDetail(List<MsOpBulkDetail> bodyList)
        {
            // Deletes the listed truck detail rows, each matched by its own BSNO, SerialNo and
            // ISTRAIN. An item still marked "*" was never stored and matches nothing. All
            // deletions share one transaction, so a failure on any item restores all of them.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_detail where BSNO=@BSNO AND SERIALNO=@SerialNo AND IsTrain=@IsTrain ");

                    if (bodyList != null)
                    {
                        //删除子表数据
                        foreach (MsOpBulkDetail bodyitem in bodyList)
                        {
                            dbCommandDetailDelete.Parameters.Clear();
                            dataBase.AddInParameter(dbCommandDetailDelete, "@BSNO", DbType.String, bodyitem.BSNO);
                            dataBase.AddInParameter(dbCommandDetailDelete, "@SerialNo", DbType.Int32, bodyitem.SerialNo);
                            dataBase.AddInParameter(dbCommandDetailDelete, "@ISTRAIN", DbType.String, bodyitem.ISTRAIN);
                            dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);
                        }
                    }
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "删除成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 保存修改数据
        /// </summary>
        public static DBResult SaveTrainDetail(string BsNo, List<MsOpBulkTrainDetail> bodyList,bool acc)
        {
            // Railway counterpart of SaveDetail. It uses the same insert-or-update rule on BSNO
            // "*" or "", the same forced "True" audit flag when acc is set, the same EXPDATE
            // trimming and the same all-or-nothing transaction. Rows here are keyed only by BsNo
            // and SerialNo.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandInsert = dataBase.GetSqlStringCommand(@"insert into op_Bulk_railway_detail (BSNO, SerialNo,TrainNo,TrainType,InvNo,ExpDate,PKGS,KGS,TRANSTOTAL,TRANSOT,Remark,ACCSTATUS,StationNo) 
                                   values (@BSNO, @SerialNo, @TrainNo,@TrainType,@InvNo,@ExpDate,@PKGS,@KGS,@TRANSTOTAL,@TRANSOT,@Remark,@ACCSTATUS,@StationNo) ");

                    DbCommand dbCommandUpdate = dataBase.GetSqlStringCommand(@"update op_Bulk_railway_detail set TrainNo=@TrainNo,TrainType=@TrainType,InvNo=@InvNo,ExpDate=@ExpDate,PKGS=@PKGS,KGS=@KGS,TRANSTOTAL=@TRANSTOTAL 
                               ,TRANSOT=@TRANSOT,Remark=@Remark,ACCSTATUS=@ACCSTATUS,StationNo=@StationNo where BSNO=@BSNO AND SerialNo=@SerialNo ");

                    if (bodyList != null)
                    {
                        //插入子表数据
                        foreach (MsOpBulkTrainDetail bodyitem in bodyList)
                        {
                            // Rows still marked "*" or "" are inserted under the header's BsNo.
                            // All others update the stored row that has the same BsNo and
                            // SerialNo.
                            if (bodyitem.BSNO == "*" || bodyitem.BSNO == "")
                            {
                                dbCommandInsert.Parameters.Clear();
                                dataBase.AddInParameter(dbCommandInsert, "@BSNO", DbType.String, BsNo);
                                dataBase.AddInParameter(dbCommandInsert, "@SerialNo", DbType.Int32, bodyitem.SerialNo);
                                dataBase.AddInParameter(dbCommandInsert, "@TrainNo", DbType.String, bodyitem.TRAINNO);
                                dataBase.AddInParameter(dbCommandInsert, "@TrainType", DbType.String, bodyitem.TRAINTYPE);
                                dataBase.AddInParameter(dbCommandInsert, "@InvNo", DbType.String, bodyitem.INVNO);
                                // Same trimming as in SaveDetail: characters 2 to 11 are kept, so
                                // a value shorter than 11 characters rolls back the whole save.
                                if (bodyitem.EXPDATE != "" && bodyitem.EXPDATE != null)
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ExpDate", DbType.String, bodyitem.EXPDATE.Substring(1, 10));
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ExpDate", DbType.String, bodyitem.EXPDATE);
                                }
                                dataBase.AddInParameter(dbCommandInsert, "@PKGS", DbType.Decimal, bodyitem.PKGS);
                                dataBase.AddInParameter(dbCommandInsert, "@KGS", DbType.Decimal, bodyitem.KGS);
                                dataBase.AddInParameter(dbCommandInsert, "@TRANSTOTAL", DbType.Decimal, bodyitem.TRANSTOTAL);
                                dataBase.AddInParameter(dbCommandInsert, "@TRANSOT", DbType.Decimal, bodyitem.TRANSOT);
                                if (acc)
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ACCSTATUS", DbType.String, "True");
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandInsert, "@ACCSTATUS", DbType.String, bodyitem.ACCSTATUS);
                                }
                                dataBase.AddInParameter(dbCommandInsert, "@StationNo", DbType.String, bodyitem.STATIONNO);
                                dataBase.AddInParameter(dbCommandInsert, "@Remark", DbType.String, bodyitem.REMARK);
                                dataBase.ExecuteNonQuery(dbCommandInsert, dbTransaction);
                            }
                            else
                            {
                                dbCommandUpdate.Parameters.Clear();
                                dataBase.AddInParameter(dbCommandUpdate, "@BSNO", DbType.String, BsNo);
                                dataBase.AddInParameter(dbCommandUpdate, "@SerialNo", DbType.Int32, bodyitem.SerialNo);
                                dataBase.AddInParameter(dbCommandUpdate, "@TrainNo", DbType.String, bodyitem.TRAINNO);
                                dataBase.AddInParameter(dbCommandUpdate, "@TrainType", DbType.String, bodyitem.TRAINTYPE);
                                dataBase.AddInParameter(dbCommandUpdate, "@InvNo", DbType.String, bodyitem.INVNO);
                                if (bodyitem.EXPDATE != "" && bodyitem.EXPDATE != null)
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ExpDate", DbType.String, bodyitem.EXPDATE.Substring(1, 10));
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ExpDate", DbType.String, bodyitem.EXPDATE);
                                }
                                dataBase.AddInParameter(dbCommandUpdate, "@PKGS", DbType.Decimal, bodyitem.PKGS);
                                dataBase.AddInParameter(dbCommandUpdate, "@KGS", DbType.Decimal, bodyitem.KGS);
                                dataBase.AddInParameter(dbCommandUpdate, "@TRANSTOTAL", DbType.Decimal, bodyitem.TRANSTOTAL);
                                dataBase.AddInParameter(dbCommandUpdate, "@TRANSOT", DbType.Decimal, bodyitem.TRANSOT);
                                if (acc)
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, "True");
                                }
                                else
                                {
                                    dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, bodyitem.ACCSTATUS);
                                }
                                dataBase.AddInParameter(dbCommandUpdate, "@StationNo", DbType.String, bodyitem.STATIONNO);
                                dataBase.AddInParameter(dbCommandUpdate, "@Remark", DbType.String, bodyitem.REMARK);
                                dataBase.ExecuteNonQuery(dbCommandUpdate, dbTransaction);
                            }
                        }
                    }
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "保存成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 核赔
        /// </summary>
        public static DBResult AuditTrainDetail(string BsNo,bool acc)
        {
            // Sets ACCSTATUS on all railway rows of BsNo in one statement, as AuditDetail does for
            // truck rows.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandUpdate = dataBase.GetSqlStringCommand(@"update op_Bulk_railway_detail set ACCSTATUS=@ACCSTATUS where BSNO=@BSNO ");

                        dbCommandUpdate.Parameters.Clear();
                        dataBase.AddInParameter(dbCommandUpdate, "@BSNO", DbType.String, BsNo);
                        if (acc)
                        {
                            dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, "True");
                        }
                        else
                        {
                            dataBase.AddInParameter(dbCommandUpdate, "@ACCSTATUS", DbType.String, "False");
                        }
                        dataBase.ExecuteNonQuery(dbCommandUpdate, dbTransaction);
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "保存成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 删除子表数据
        /// </summary>
        public static DBResult DeleteTrainDetail(List<MsOpBulkTrainDetail> bodyList)
        {
            // Deletes each listed railway row by its own BSNO and SerialNo inside one transaction.
            // A null list deletes nothing and still reports success.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_railway_detail where BSNO=@BSNO AND SERIALNO=@SerialNo ");

                    if (bodyList != null)
                    {
                        //删除子表数据
                        foreach (MsOpBulkTrainDetail bodyitem in bodyList)
                        {
                            dbCommandDetailDelete.Parameters.Clear();
                            dataBase.AddInParameter(dbCommandDetailDelete, "@BSNO", DbType.String, bodyitem.BSNO);
                            dataBase.AddInParameter(dbCommandDetailDelete, "@SerialNo", DbType.Int32, bodyitem.SerialNo);
                            dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);
                        }
                    }
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "删除成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 删除子表数据
        /// </summary>
        public static DBResult DeleteKcModifyDetail(MsOpBulkStationKcDetail bodyList)
        {
            // Deletes one stock-adjustment record; the object's BSNO property supplies the value
            // matched against the GID column. A null argument skips the delete but still commits
            // and reports success.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_station_kc_modify where GID=@BSNO ");

                    if (bodyList != null)
                    {
                        //删除子表数据
                            dbCommandDetailDelete.Parameters.Clear();
                            dataBase.AddInParameter(dbCommandDetailDelete, "@BSNO", DbType.String, bodyList.BSNO);
                            dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);
                    }
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "删除成功" + objResult.Message;
            return objResult;
        }

        /// <summary>
        /// 删除子表数据
        /// </summary>
        public static DBResult DeleteDetail(MsOpBulk headData)
        {
            // Clears both detail tables for a header's BSNO in one transaction, truck rows first
            // and then railway rows. Either both sets are gone or neither is. A null BSNO is sent
            // as "", which matches only rows stored with an empty BSNO.
            DBResult objResult = new DBResult();
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_detail where BSNO=@BSNO");
                    dataBase.AddInParameter(dbCommandDetailDelete, "@BSNO", DbType.String, headData.BSNO ?? "");
                    dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);

                    // A new command is created for the second table, so the parameter added for
                    // the first one does not carry over.
                    dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_railway_detail where BSNO=@BSNO");
                    dataBase.AddInParameter(dbCommandDetailDelete, "@BSNO", DbType.String, headData.BSNO ?? "");
                    dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);
                    dbTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbTransaction.Rollback();
                    objResult.Success = false;
                    objResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return objResult;
                }
            }
            objResult.Success = true;
            objResult.Message = "保存成功";
            return objResult;
        }

        /// <summary>
        /// 导入对账单子表数据
        /// </summary>
        public static bool ImportTruckDetailData(string bsno, HttpRequestBase request, DataTable table, out string msg, out List<MsOpBulkDetail> headList)
        {
            // Replaces the ISTRAIN '0' detail rows of bsno with the rows of an imported sheet, all
            // in one transaction. Both out values are always set: msg is empty on success or holds
            // the exception text on failure, and headList comes back as a new empty list.
            bool isImported = false;
            msg = "";
            headList = new List<MsOpBulkDetail>();

            // A null table throws ArgumentNullException before any connection is opened. Data
            // errors, by contrast, are caught and reported through msg.
            if (table == null) throw new ArgumentNullException("table");

            MsOpBulkDAL headDA = new MsOpBulkDAL();

            List<string> list = new List<string>();

            Microsoft.Practices.EnterpriseLibrary.Data.Database dataBase = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    String cookieOrgCode = CookieConfig.GetCookie_OrgCode(request);
                    String cookieUserID = CookieConfig.GetCookie_UserCode(request);
                    String cookieUserName = CookieConfig.GetCookie_UserName(request);

                    // The counter starts from the highest SerialNo this query finds for bsno. With
                    // no rows, ExecuteScalar yields NULL and Convert.ToString gives "", so
                    // counting starts at 0 and the first imported row gets 1. A stored maximum
                    // above 32767 makes Convert.ToInt16 throw, which cancels the import.
                    int currentSerialNo = 0;
                    DbCommand dbCommandMax = dataBase.GetSqlStringCommand("select MAX(SerialNo) AS SerialNo from op_Bulk_detail where ISTRAIN='1' AND BSNO=@BSNO");
                    dataBase.AddInParameter(dbCommandMax, "@BSNO", DbType.String, bsno ?? "");
                    // ExecuteScalar is called without dbTransaction, so this read runs outside the
                    // import transaction.
                    object temp = dataBase.ExecuteScalar(dbCommandMax);
                    String sTemp = Convert.ToString(temp);
                    if (string.IsNullOrEmpty(sTemp))
                        currentSerialNo = 0;
                    else
                        currentSerialNo = Convert.ToInt16(sTemp);

                    //清空对账单子表
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_detail where bsno=@bsno and  ISTRAIN=@ISTRAIN");
                    // Existing ISTRAIN '0' rows for bsno are removed before inserting, so
                    // importing the same sheet twice replaces the rows rather than duplicating
                    // them. The delete is undone along with everything else if any row fails.
                    dataBase.AddInParameter(dbCommandDetailDelete, "BSNO", DbType.String, bsno);
                    dataBase.AddInParameter(dbCommandDetailDelete, "ISTRAIN", DbType.String, '0');
                    dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);

                    // Each row is read by its Chinese headers 日期 (date), 包数 (packages) and 吨数
                    // (tons). A sheet missing any of these columns throws and rolls back the whole
                    // import.
                    foreach (DataRow dr in table.Rows)
                    {
                        string sTemp1 = Convert.ToString( dr["日期"]);
                        // Rows whose date cell is empty or DBNull are skipped and use no serial
                        // number. For example, with a start of 5 and three rows whose second date
                        // is blank, the stored serials are 6 and 7.
                        if (sTemp1 != "")//excel存在数据
                        {
                            currentSerialNo++;

                            // The insert command is built anew for each row, so its parameters
                            // start empty and need no clearing.
                            DbCommand dbCommandInsert = dataBase.GetSqlStringCommand(@"insert into op_Bulk_detail (BSNO, SerialNo,IsTrain,TruckNo,DrvName,ExpDate,PKGS,KGS,TRANSTOTAL,TRANSOT,Remark,ACCSTATUS,StationNo) 
                                   values (@BSNO, @SerialNo,@IsTrain, @TruckNo,@DrvName,@ExpDate,@PKGS,@KGS,@TRANSTOTAL,@TRANSOT,@Remark,@ACCSTATUS,@StationNo) ");

                            dataBase.AddInParameter(dbCommandInsert, "BSNO", DbType.String, bsno);
                            dataBase.AddInParameter(dbCommandInsert, "SerialNo", DbType.Int16, currentSerialNo);
                            // The char '0' is sent as the IsTrain string, the same value the
                            // delete above used, so re-imports find these rows again.
                            dataBase.AddInParameter(dbCommandInsert, "IsTrain", DbType.String, '0');
                            dataBase.AddInParameter(dbCommandInsert, "TruckNo", DbType.String, "");
                            dataBase.AddInParameter(dbCommandInsert, "DrvName", DbType.String, "");

                            // The date cell is parsed by Convert.ToDateTime under the current
                            // culture and rewritten as yyyy-MM-dd; unparsable text throws and
                            // rolls back. A whitespace-only cell passes the empty check above,
                            // trims to "", and is stored as an empty ExpDate.
                            string sTemp2 = Convert.ToString( dr["日期"]).Trim();
                            if (!string.IsNullOrEmpty(sTemp2))
                            {
                                sTemp2 = Convert.ToDateTime(sTemp2).ToString("yyyy-MM-dd").Trim();
                            }
                            dataBase.AddInParameter(dbCommandInsert, "ExpDate", DbType.String, sTemp2);

                            // Package and ton cells must convert to decimal. An empty cell throws
                            // FormatException and a DBNull cell throws InvalidCastException;
                            // either one cancels the import.
                            dataBase.AddInParameter(dbCommandInsert, "PKGS", DbType.Decimal, Convert.ToDecimal( dr["包数"]));
                            dataBase.AddInParameter(dbCommandInsert, "KGS", DbType.Decimal, Convert.ToDecimal( dr["吨数"]));
                            // The transport totals start at zero, the row is stored unaudited, and
                            // truck number, driver, station and remark are blank.
                            dataBase.AddInParameter(dbCommandInsert, "TRANSTOTAL", DbType.Decimal, 0);
                            dataBase.AddInParameter(dbCommandInsert, "TRANSOT", DbType.Decimal, 0);
                            dataBase.AddInParameter(dbCommandInsert, "Remark", DbType.String, "");
                            dataBase.AddInParameter(dbCommandInsert, "ACCSTATUS", DbType.Boolean, false);
                            dataBase.AddInParameter(dbCommandInsert, "StationNo", DbType.String, "");
                            dataBase.ExecuteNonQuery(dbCommandInsert, dbTransaction);
                        }
                    }

                    // isImported becomes true only after the commit succeeds.
                    dbTransaction.Commit();
                    isImported = true;
                }
                catch (Exception err)
                {
                    // The rollback discards the delete and every inserted row, and msg receives
                    // the raw exception message.
                    dbTransaction.Rollback();
                    isImported = false;
                    msg = err.Message;
                }
            }

            return isImported;
        }

        /// <summary>
        /// 导入对账单子表数据
        /// </summary>
        public static bool ImportDetailData(string bsno, HttpRequestBase request, DataTable table, out string msg, out List<MsOpBulkDetail> headList)
        {
            // Follows the same replace-by-import flow for the ISTRAIN '1' rows of bsno, this time
            // carrying the sheet's weighbridge data.
            bool isImported = false;
            msg = "";
            headList = new List<MsOpBulkDetail>();

            if (table == null) throw new ArgumentNullException("table");

            MsOpBulkDAL headDA = new MsOpBulkDAL();

            List<string> list = new List<string>();

            Microsoft.Practices.EnterpriseLibrary.Data.Database dataBase = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    String cookieOrgCode = CookieConfig.GetCookie_OrgCode(request);
                    String cookieUserID = CookieConfig.GetCookie_UserCode(request);
                    String cookieUserName = CookieConfig.GetCookie_UserName(request);

                    // The MAX read runs outside the transaction, as in ImportTruckDetailData. A
                    // stored maximum above 32767 still makes Convert.ToInt16 throw and cancels the
                    // import.
                    int currentSerialNo = 0;
                    DbCommand dbCommandMax = dataBase.GetSqlStringCommand("select MAX(SerialNo) AS SerialNo from op_Bulk_detail where ISTRAIN='0' AND BSNO=@BSNO");
                    dataBase.AddInParameter(dbCommandMax, "@BSNO", DbType.String, bsno ?? "");
                    object temp = dataBase.ExecuteScalar(dbCommandMax);
                    String sTemp = Convert.ToString(temp);
                    if (string.IsNullOrEmpty(sTemp))
                        currentSerialNo = 0;
                    else
                        currentSerialNo = Convert.ToInt16(sTemp);

                    //清空对账单子表
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_detail where bsno=@bsno and  ISTRAIN=@ISTRAIN");
                    // Only ISTRAIN '1' rows are cleared, so rows stored with ISTRAIN '0' survive
                    // this import.
                    dataBase.AddInParameter(dbCommandDetailDelete, "BSNO", DbType.String, bsno);
                    dataBase.AddInParameter(dbCommandDetailDelete, "ISTRAIN", DbType.String, '1');
                    dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);

                    foreach (DataRow dr in table.Rows)
                    {
                        string sTemp1 = Convert.ToString( dr["日期"]);
                        // A sheet row counts as data only when its 日期 cell is non-empty.
                        if (sTemp1 != "")//excel存在数据
                        {
                            currentSerialNo++;

                            DbCommand dbCommandInsert = dataBase.GetSqlStringCommand(@"insert into op_Bulk_detail (BSNO, SerialNo,IsTrain,TruckNo,DrvName,ExpDate,PKGS,KGS,NETKGS,TAREKGS,PKGKGS,POUNDNO,TRANSTOTAL,TRANSOT,Remark,ACCSTATUS,StationNo) 
                                   values (@BSNO, @SerialNo,@IsTrain, @TruckNo,@DrvName,@ExpDate,@PKGS,@KGS,@NETKGS,@TAREKGS,@PKGKGS,@POUNDNO,@TRANSTOTAL,@TRANSOT,@Remark,@ACCSTATUS,@StationNo) ");

                            dataBase.AddInParameter(dbCommandInsert, "BSNO", DbType.String, bsno);
                            // SerialNo comes from the sheet's 序号 (sequence) column converted to
                            // Int16, so the stored numbers are exactly those in the file.
                            // Non-numeric values, or values outside -32768 to 32767, throw and
                            // roll back.
                            dataBase.AddInParameter(dbCommandInsert, "SerialNo", DbType.Int16, Convert.ToInt16( dr["序号"]));
                            dataBase.AddInParameter(dbCommandInsert, "IsTrain", DbType.String, '1');
                            // 车号 (vehicle number) is stored as TruckNo, and the driver name is
                            // left blank.
                            dataBase.AddInParameter(dbCommandInsert, "TruckNo", DbType.String, Convert.ToString( dr["车号"]));
                            dataBase.AddInParameter(dbCommandInsert, "DrvName", DbType.String, "");

                            string sTemp2 = Convert.ToString( dr["日期"]).Trim();
                            if (!string.IsNullOrEmpty(sTemp2))
                            {
                                sTemp2 = Convert.ToDateTime(sTemp2).ToString("yyyy-MM-dd").Trim();
                            }
                            dataBase.AddInParameter(dbCommandInsert, "ExpDate", DbType.String, sTemp2);

                            // The columns 袋数 (bags), 毛重 (gross), 净重 (net), 皮重 (tare) and 包装物重
                            // (packaging weight) are each converted to decimal as given; no
                            // relation between them is checked. Each must hold a number, or the
                            // import is cancelled.
                            dataBase.AddInParameter(dbCommandInsert, "PKGS", DbType.Decimal, Convert.ToDecimal( dr["袋数"]));
                            dataBase.AddInParameter(dbCommandInsert, "KGS", DbType.Decimal, Convert.ToDecimal( dr["毛重"]));
                            dataBase.AddInParameter(dbCommandInsert, "NETKGS", DbType.Decimal, Convert.ToDecimal( dr["净重"]));
                            dataBase.AddInParameter(dbCommandInsert, "TAREKGS", DbType.Decimal, Convert.ToDecimal( dr["皮重"]));
                            dataBase.AddInParameter(dbCommandInsert, "PKGKGS", DbType.Decimal, Convert.ToDecimal( dr["包装物重"]));
                            dataBase.AddInParameter(dbCommandInsert, "TRANSTOTAL", DbType.Decimal, 0);
                            // 磅单编号 (weighbridge ticket number) is stored as POUNDNO.
                            dataBase.AddInParameter(dbCommandInsert, "POUNDNO", DbType.String, Convert.ToString( dr["磅单编号"]));
                            dataBase.AddInParameter(dbCommandInsert, "TRANSOT", DbType.Decimal, 0);
                            dataBase.AddInParameter(dbCommandInsert, "Remark", DbType.String, "");
                            dataBase.AddInParameter(dbCommandInsert, "ACCSTATUS", DbType.Boolean, false);
                            dataBase.AddInParameter(dbCommandInsert, "StationNo", DbType.String, "");
                            dataBase.ExecuteNonQuery(dbCommandInsert, dbTransaction);
                        }
                    }

                    dbTransaction.Commit();
                    isImported = true;
                }
                catch (Exception err)
                {
                    dbTransaction.Rollback();
                    isImported = false;
                    msg = err.Message;
                }
            }

            return isImported;
        }

        /// <summary>
        /// 导入对账单子表数据
        /// </summary>
        public static bool ImportTrainDetailData(string bsno, HttpRequestBase request, DataTable table, out string msg, out List<MsOpBulkDetail> headList)
        {
            // Replaces every railway row of bsno with the sheet's rows in one transaction. This
            // table has no IsTrain split, so the delete removes all of the business's railway
            // rows.
            bool isImported = false;
            msg = "";
            headList = new List<MsOpBulkDetail>();

            if (table == null) throw new ArgumentNullException("table");

            MsOpBulkDAL headDA = new MsOpBulkDAL();

            List<string> list = new List<string>();

            Microsoft.Practices.EnterpriseLibrary.Data.Database dataBase = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = dataBase.CreateConnection())
            {
                connection.Open();
                DbTransaction dbTransaction = connection.BeginTransaction();
                try
                {
                    // As in the other imports, the MAX read runs without the transaction, and a
                    // stored value above 32767 throws and cancels the import.
                    int currentSerialNo = 0;
                    DbCommand dbCommandMax = dataBase.GetSqlStringCommand("select MAX(SerialNo) AS SerialNo from op_Bulk_railway_detail where  BSNO=@BSNO");
                    dataBase.AddInParameter(dbCommandMax, "@BSNO", DbType.String, bsno ?? "");
                    object temp = dataBase.ExecuteScalar(dbCommandMax);
                    String sTemp = Convert.ToString(temp);
                    if (string.IsNullOrEmpty(sTemp))
                        currentSerialNo = 0;
                    else
                        currentSerialNo = Convert.ToInt16(sTemp);

                    //清空对账单子表
                    DbCommand dbCommandDetailDelete = dataBase.GetSqlStringCommand(@"delete from op_Bulk_railway_detail where bsno=@bsno");
                    dataBase.AddInParameter(dbCommandDetailDelete, "BSNO", DbType.String, bsno);
                    dataBase.ExecuteNonQuery(dbCommandDetailDelete, dbTransaction);

                    foreach (DataRow dr in table.Rows)
                    {
                        string sTemp1 = Convert.ToString( dr["日期"]);
                        if (sTemp1 != "")//excel存在数据
                        {
                            currentSerialNo++;

                            DbCommand dbCommandInsert = dataBase.GetSqlStringCommand(@"insert into op_Bulk_railway_detail (BSNO, SerialNo,TrainNo,TrainType,InvNo,ExpDate,PKGS,KGS,TRANSTOTAL,TRANSOT,Remark,ACCSTATUS,StationNo,ARRIVALSTATION) 
                                   values (@BSNO, @SerialNo, @TrainNo,@TrainType,@InvNo,@ExpDate,@PKGS,@KGS,@TRANSTOTAL,@TRANSOT,@Remark,@ACCSTATUS,@StationNo,@ARRIVALSTATION) ");

                            dataBase.AddInParameter(dbCommandInsert, "BSNO", DbType.String, bsno);
                            // SerialNo comes from the sheet's 序号 column. Arrival station 到站, car
                            // number 车号, car type 车型 and ticket number 票号 are stored as trimmed
                            // text.
                            dataBase.AddInParameter(dbCommandInsert, "SerialNo", DbType.Int16, Convert.ToInt16( dr["序号"]));
                            dataBase.AddInParameter(dbCommandInsert, "ARRIVALSTATION", DbType.String, Convert.ToString( dr["到站"]).Trim());
                            dataBase.AddInParameter(dbCommandInsert, "TrainNo", DbType.String, Convert.ToString( dr["车号"]).Trim());
                            dataBase.AddInParameter(dbCommandInsert, "TrainType", DbType.String, Convert.ToString( dr["车型"]).Trim());
                            dataBase.AddInParameter(dbCommandInsert, "InvNo", DbType.String, Convert.ToString( dr["票号"]).Trim());

                            string sTemp2 = Convert.ToString( dr["日期"]).Trim();
                            if (!string.IsNullOrEmpty(sTemp2))
                            {
                                sTemp2 = Convert.ToDateTime(sTemp2).ToString("yyyy-MM-dd").Trim();
                            }
                            dataBase.AddInParameter(dbCommandInsert, "ExpDate", DbType.String, sTemp2);

                            dataBase.AddInParameter(dbCommandInsert, "PKGS", DbType.Decimal, Convert.ToDecimal( dr["包数"]));
                            dataBase.AddInParameter(dbCommandInsert, "KGS", DbType.Decimal, Convert.ToDecimal( dr["吨数"]));
                            // Unlike the truck imports, TRANSTOTAL is taken from the sheet's 金额
                            // (amount) column rather than set to zero; TRANSOT still starts at 0.
                            dataBase.AddInParameter(dbCommandInsert, "TRANSTOTAL", DbType.Decimal, Convert.ToDecimal( dr["金额"]));
                            dataBase.AddInParameter(dbCommandInsert, "TRANSOT", DbType.Decimal, 0);
                            dataBase.AddInParameter(dbCommandInsert, "Remark", DbType.String, "");
                            dataBase.AddInParameter(dbCommandInsert, "ACCSTATUS", DbType.Boolean, false);
                            dataBase.AddInParameter(dbCommandInsert, "StationNo", DbType.String, "");
                            dataBase.ExecuteNonQuery(dbCommandInsert, dbTransaction);
                        }
                    }

                    dbTransaction.Commit();
                    isImported = true;
                }
                catch (Exception err)
                {
                    dbTransaction.Rollback();
                    isImported = false;
                    msg = err.Message;
                }
            }

            return isImported;
        }


        /// <summary>
        /// 计算超吨量
        /// </summary>
        public static int p_update_OVERKGS(string bsno)
        {
            // Runs the stored procedure p_update_OVERKGS with bsno as @con_no, on its own
            // connection and outside any transaction. Errors from the procedure reach the caller.
            // On success the return value is always 0, so it carries no result.
            Microsoft.Practices.EnterpriseLibrary.Data.Database dataBase = DatabaseFactory.CreateDatabase();

            DbCommand cmd = dataBase.GetStoredProcCommand("p_update_OVERKGS");
            dataBase.AddInParameter(cmd, "@con_no", DbType.String, bsno);
            dataBase.ExecuteNonQuery(cmd);

            return 0;
        }

        /// <summary>
        /// Derives the next code for column strfield of op_bulk. The code is the company's
        /// BANKSHEAD, then the rule's filled RULECONTENT, then a date part, then a zero-padded
        /// serial one above the highest existing code with the same prefix. It returns "" whenever
        /// the rule or a needed date is missing.
        /// </summary>
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            // ETD text containing "0001" is treated as empty. A rule keyed on the business date
            // then returns "" instead of a code.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }
            string ChildString = "";
            string MasterString = "";
            string CompanyString = "";
            string DEPTString = "";
            string SerialNoString = "";
            int ChildStringLength = 0;
            int SerialNo = 0;
            string FindKey = "";
            T_ALL_DA objDA = new T_ALL_DA();
            // Reads the numbering rule named strRULENAME with RULETYPE 6. Single quotes in the
            // name are doubled, so a'b becomes 'a''b' in the SQL. Only the first matching row is
            // used, and a rule whose ISSTARTUSING is not "True" yields "".
            DataSet ds = objDA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=6");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // RULEDATE chooses the date source: 业务日期 (business date) uses strETD, 会计期间
                        // (accounting period) uses strACCDATE, and 自然月份 (calendar month) uses the
                        // database server's current time. Any other RULEDATE leaves the date part
                        // empty.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Without a business date there is nothing to number against, so the
                            // method returns an empty code.
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            DateTime dt = Convert.ToDateTime(strETD.Trim());
                            // When ISCLEAREDINEARLY is "True", the month is appended to the year:
                            // RULEYEAR "2" gives four characters (two-digit year and month) and
                            // "4" gives six. Otherwise only the year is used. A RULEYEAR other
                            // than "4" or "2" leaves the date part empty.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //按年
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    ChildString = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    ChildString = dt.ToString("yy") + dt.ToString("MM");
                                }
                            }
                            else
                            {
                                //按年
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    ChildString = dt.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    ChildString = dt.ToString("yy");
                                }
                            }


                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // The accounting period is expected as year-month text. Appending
                            // "-01" makes it the first day of that month so Convert.ToDateTime can
                            // parse it; an empty period has already returned "".
                            DateTime dt = Convert.ToDateTime(strACCDATE.Trim() + "-01");
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //按年
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    ChildString = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    ChildString = dt.ToString("yy") + dt.ToString("MM");
                                }
                            }
                            else
                            {
                                //按年
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    ChildString = dt.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    ChildString = dt.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The current date comes from the database through getdate(), so every
                            // web server numbers against the same clock.
                            DateTime dt = Convert.ToDateTime(objDA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //按年
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    ChildString = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    ChildString = dt.ToString("yy") + dt.ToString("MM");
                                }
                            }
                            else
                            {
                                //按年
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    ChildString = dt.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    ChildString = dt.ToString("yy");
                                }
                            }

                        }
                        // When the rule asks for them, the company code and department number are
                        // found through the first user_company row of strUserID. They replace the
                        // 《COMPANY》 and 《DEPT》 placeholders in RULECONTENT, and become "" when not
                        // requested.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            CompanyString = objDA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");//公司
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            DEPTString = objDA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");//部门
                        }

                        MasterString = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        MasterString = MasterString.Replace("《COMPANY》", CompanyString);
                        MasterString = MasterString.Replace("《DEPT》", DEPTString);
                        // RULENOLENGTH is the width of the serial part; int.Parse throws if it is
                        // empty or not numeric.
                        ChildStringLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        // The search prefix is BANKSHEAD of strCompanyID, then the filled
                        // RULECONTENT, then the date part. For example, BANKSHEAD "H", content
                        // "BK" and date part "D" give the prefix "HBKD".
                        FindKey = MasterString + ChildString;
                        string strBANKSHEAD = objDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        FindKey = strBANKSHEAD + FindKey;
                        // Fetches the highest existing value of strfield in op_bulk that starts
                        // with the prefix. The ordering is by text, so it equals the numeric
                        // maximum only while all serials have the same width.
                        SerialNoString = objDA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_bulk] where " + strfield + " like '" + FindKey.Trim().Replace("'", "''") + "%' order by " + strfield + " DESC");
                        if (SerialNoString == "")
                        {
                            SerialNoString = "1";
                        }
                        else
                        {
                            // The prefix is stripped and the remainder parsed and incremented; for
                            // example, the latest code "HBKD0041" leaves "0041" and gives 42. A
                            // remainder containing letters makes int.Parse throw.
                            SerialNoString = SerialNoString.Replace(FindKey.Trim(), "");
                            SerialNo = int.Parse(SerialNoString.Trim());
                            SerialNo = SerialNo + 1;
                            SerialNoString = SerialNo.ToString();
                        }
                        // The serial is left-padded with zeros to RULENOLENGTH, so 42 at width 4
                        // becomes "0042" and a first code ends in "0001". A serial already wider
                        // than the width gets no padding, so 10000 at width 4 stays "10000".
                        int LEN = ChildStringLength - SerialNoString.Length;
                        for (int j = 1; j <= LEN; j++)
                        {
                            SerialNoString = "0" + SerialNoString;
                        }
                        FindKey = FindKey + SerialNoString;
                        return FindKey;
                    }
                }
            }
            // Reached when the rule query returns no data set or no matching row.
            return "";
        }

        /// <summary>
        /// Tells whether any charge exists for a business; it is true when ch_fee holds at least
        /// one row for bsno.
        /// </summary>
        public static bool GetFeeCount(string bsno)
        {
            // COUNT(*) returns exactly one row, so the loop reads it once. A null bsno is sent as
            // "" and matches only fees stored with an empty bsno.
            bool blFees = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where bsno=@bsno");
            Database dataBase = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = dataBase.GetSqlStringCommand(strSql.ToString());
            dataBase.AddInParameter(dbCommand, "@bsno", DbType.String, bsno ?? "");
            using (IDataReader dataReader = dataBase.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    int ct = Convert.ToInt32(dataReader["count"]);
                    if (ct > 0)
                    {
                        blFees = true;
                    }
                }
                dataReader.Close();
            }
            return blFees;
        }

        /// <summary>
        /// Counts op_bulk rows matching strCondition, with no data-range filter applied.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            // An empty condition counts every row, and a null one throws on Trim. The single CT
            // row from COUNT sets the result, so it is 0 only when nothing matches.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT Count(BSNO) AS CT from op_bulk");
            if (strCondition.Trim() != string.Empty)
            {
                sb.Append(" where " + strCondition);
            }
            int ct = 0;
            Database dataBase = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dataBase.ExecuteReader(CommandType.Text, sb.ToString()))
            {
                while (dataReader.Read())
                {
                    ct = Convert.ToInt32(dataReader["CT"]);
                }
                dataReader.Close();
            }
            return ct;
        }

        /// <summary>
        /// 更新对帐单锁定状态
        /// </summary>
        /// <param name="tempBSNO">对帐单号码</param>
        /// <returns>1：码工成功 -1：更新对账单锁定出错 -2:事务处理出错</returns>
        public static int LockFeeStatus(string tempBSNO)
        {
            // Sets FEESTATUS to 1 for one header in its own transaction; GetDataList then shows it
            // as 已锁定 through feestatusref. On failure the update is rolled back and the exception
            // is thrown on, so a caller receives either 1 or the exception.
            int result = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // bsno is passed as a VarChar parameter of size 100; the provider truncates
                    // longer string values to that size.
                    SqlParameter[] sets = { new SqlParameter("@bsno", SqlDbType.VarChar, 100) };
                    sets[0].Value = tempBSNO;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE op_Bulk SET FEESTATUS = 1 WHERE BSNO = @bsno", sets);
                    trans.Commit();
                    result = 1;

                }
                catch (Exception ex)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally { SqlHelper.CloseConnection(); }
            }
            return result;
        }

        /// <summary>
        /// 解除对帐单锁定状态
        /// </summary>
        /// <param name="tempBSNO">对帐单号码</param>
        /// <returns>1：码工成功 -1：更新对账单锁定出错 -2:事务处理出错</returns>
        public static int UnLockFeeStatus(string tempBSNO)
        {
            // Mirrors LockFeeStatus but writes 0, which feestatusref shows as 未锁定. It returns 1,
            // or rolls back and throws.
            int result = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] sets = { new SqlParameter("@bsno", SqlDbType.VarChar, 100) };
                    sets[0].Value = tempBSNO;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE op_bulk SET FEESTATUS =0 WHERE BSNO = @bsno", sets);
                    trans.Commit();
                    result = 1;

                }
                catch (Exception ex)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally { SqlHelper.CloseConnection(); }
            }
            return result;
        }

        /// <summary>
        /// Builds the SQL predicate that limits header rows to what the user may see, based on
        /// VISIBLERANGE in the user's 'modOpBulkOpwt' authority row. GetDataList and GetDataListStr
        /// append the result to their WHERE text.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            #region 数据范围
            String condition = "";
            StringBuilder sbRDA = new StringBuilder();
            sbRDA.Append("SELECT ");
            sbRDA.Append(" VISIBLERANGE,OPERATERANGE ");
            sbRDA.Append("  from VW_User_Authority ");
            sbRDA.Append("  where [NAME]='modOpBulkOpwt' and USERID=@userid and ISDELETE=0");
            // Both ranges default to "4", so a user with no authority row still sees only the
            // records they operate or entered.
            string resultVISIBLERANGE = "4";
            string resultOPERATERANGE = "4";
            Database dataBaseRDA = DatabaseFactory.CreateDatabase();
            DbCommand dbCommandRDA = dataBaseRDA.GetSqlStringCommand(sbRDA.ToString());
            dataBaseRDA.AddInParameter(dbCommandRDA, "@userid", DbType.String, userid ?? "");
            using (IDataReader dataReaderRDA = dataBaseRDA.ExecuteReader(dbCommandRDA))
            {
                // Only the first authority row is read; the break stops later rows from
                // overwriting it.
                while (dataReaderRDA.Read())
                {
                    resultVISIBLERANGE = Convert.ToString(dataReaderRDA["VISIBLERANGE"]);
                    resultOPERATERANGE = Convert.ToString(dataReaderRDA["OPERATERANGE"]);
                    break;
                }
                dataReaderRDA.Close();
            }
            // The username and company id are embedded as SQL literals, so their single quotes are
            // doubled first (a'b becomes 'a''b'). Null values become empty strings.
            string usernameSql = (username ?? "").Replace("'", "''");
            string companyidSql = (companyid ?? "").Replace("'", "''");
            //可视
            if (resultVISIBLERANGE == "4")
            {
                // Ranges "4" and "3" produce the same filter: records where the passed username is
                // either the operator OP or the entry clerk INPUTBY.
                condition = " (OP='" + usernameSql + "'" + " OR INPUTBY='" + usernameSql + "')";//用户名
            }
            else if (resultVISIBLERANGE == "3")
            {
                condition = " (OP='" + usernameSql + "'" + " OR INPUTBY='" + usernameSql + "')";//用户名
            }
            else if (resultVISIBLERANGE == "2")//事业部
            {
                // Range "2" widens the filter to users who belong to companyid and share the
                // department name that RangeDA.GetDEPTNAME returns for userid. OP and INPUTBY are
                // compared against those users' show names.
                RangeDA rangDA = new RangeDA();
                string CHARGEBY = (rangDA.GetDEPTNAME(userid) ?? "").Replace("'", "''");
                condition = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyidSql + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + CHARGEBY + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyidSql + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + CHARGEBY + "')))";
            }
            else if (resultVISIBLERANGE == "1")
            {
                // Range "1" allows any record whose operator or entry clerk is a user of
                // companyid.
                condition = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyidSql + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyidSql + "')))";//用户名
            }
            else if (resultVISIBLERANGE == "0")
            {
                // Range "0" returns the always-true "1=1", so GetDataList adds no real
                // restriction. Any other value falls through with an empty condition, which
                // GetDataList also treats as no filter.
                condition = " 1=1 ";
            }
            return condition;
            #endregion
        }
    }
}
