/*
 * Loads port fee slips with their driver details, the five kinds of line items tied to a slip,
 * truck fuel records, and daily fuel prices. It also imports container counts from a spreadsheet
 * table into a slip. Every reader pairs a Get method, which builds raw SQL text, with a Set method
 * that runs that text through the Enterprise Library default database and copies each row into a
 * model object. Line items point to their slip through LINKID, which holds the slip's GID. The
 * import writes container lines and then recomputes the slip totals from them, all inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using CalbeRo.Areas.TruckMng.Models.ValreRel_Port;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using CalbeRo.TruckMng.Comm.Cookie;
using System.Data;
using WebSqlHelper;
using CalbeRo.Areas.CommMng.Models;
using System.Data.Common;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRel_Port
{
    /// <summary>
    /// Stateless static data-access class. Each method opens its own Database from DatabaseFactory,
    /// so calls share no connection or transaction except inside ImportExcelData.
    /// </summary>
    public class ValreRel_PortDAL
    {


        #region 费用进港单

        /// <summary>
        /// Returns fee slips, each joined to its driver. strCondition is appended verbatim after
        /// WHERE, so it must be complete SQL over the aliases p and d. An empty sort falls back to
        /// ordering by GID.
        /// </summary>
        public static List<ValreRel_Portmb> GetDataList(string strCondition,string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // The CASE turns the stored bodytype codes ctn, other, ro, movctn and GJ into Chinese
            // display labels in bodytype_ref. Any other code gives NULL, which SetData reads as an
            // empty string.
            strSql.Append(" select p.*,case bodytype when 'ctn' then '集装箱' when 'other' then '杂项' when 'ro' then '滚装业务' ");
            strSql.Append(" when 'movctn' then '外部拖箱' when 'GJ' then '国检' end bodytype_ref  ");
            // TimeMark is cast to bigint and aliased P_TimeMark so that SetData can read it as a
            // number with Convert.ToDecimal.
            strSql.Append(" ,d.drvname,d.mobile drvmobile,convert(bigint ,p.TimeMark) as P_TimeMark ");
            // A stored date of 1900-1-1 is shown as an empty string. Any other date is formatted
            // with style 23 as yyyy-mm-dd; for example, 2020-03-05 with a time part becomes
            // "2020-03-05".
            strSql.Append(" ,case EXPDATE when '1900-1-1' then '' else CONVERT(varchar, EXPDATE, 23 ) end _EXPDATE ");
            strSql.Append(" ,Amount_1,Amount_2 ");
            // A left join keeps slips whose drvcode has no driver row. For those slips drvname and
            // drvmobile come back NULL and are read as empty strings.
            strSql.Append(" from tmswl_port p left join tmswldriver d on d.drvcode=p.drvcode");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Getsortstring turns the caller's sort value into an ORDER BY list. When it yields
            // nothing, the query sorts by GID so the order stays stable.
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by GID");
            return SetData(strSql);
        }

        /// <summary>
        /// Returns the first slip that matches condition, or a new empty ValreRel_Portmb when
        /// nothing matches, so callers never receive null. An empty condition matches every slip,
        /// and the first one by GID is returned.
        /// </summary>
        public static ValreRel_Portmb GetData(string condition)
        {
            ValreRel_Portmb _mb = null;
            // An empty sort makes GetDataList use its default GID ordering, so "first" here means
            // the lowest GID.
            List<ValreRel_Portmb> _list = CalbeRo.Areas.TruckMng.DAL.ValreRel_Port.ValreRel_PortDAL.GetDataList(condition, "");
            if (_list.Count > 0)
                _mb = _list[0];
            if (_mb == null)
            {
                _mb = new ValreRel_Portmb();
            }
            return _mb;
        }

        /// <summary>
        /// Runs the slip query and maps one ValreRel_Portmb per row. Every text column goes through
        /// Convert.ToString, so NULL becomes an empty string. Column names must match the aliases
        /// GetDataList produces.
        /// </summary>
        private static List<ValreRel_Portmb> SetData(StringBuilder strSql)
        {
            List<ValreRel_Portmb> _list = new List<ValreRel_Portmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRel_Portmb _mb = new ValreRel_Portmb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    // EXPDATE is filled from the formatted _EXPDATE alias, not the raw column, so
                    // the 1900-1-1 placeholder arrives as an empty string.
                    _mb.EXPDATE = Convert.ToString(reader["_EXPDATE"]);
                    _mb.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    _mb.Amount_1 = Convert.ToString(reader["AMOUNT_1"]);
                    _mb.Amount_2 = Convert.ToString(reader["AMOUNT_2"]);
                    _mb.REMARK = Convert.ToString(reader["REMARK"]);
                    _mb.BODYTYPE = Convert.ToString(reader["BODYTYPE"]);
                    _mb.BODYTYPE_REF = Convert.ToString(reader["BODYTYPE_REF"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.DRVMOBILE = Convert.ToString(reader["DRVMOBILE"]);
                    // Convert.ToDecimal throws on DBNull. A NULL TimeMark or Locked value
                    // therefore aborts the whole read instead of defaulting to zero.
                    _mb.TimeMark = Convert.ToDecimal(reader["P_TimeMark"]);
                    _mb.Locked = Convert.ToDecimal(reader["Locked"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL string literal. For
        /// example, O'Neil becomes O''Neil. A null input is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 箱
        /// <summary>
        /// Returns the container lines of one slip, joined to the driver and to a combined
        /// work-number/truck label. An empty GID drops the filter and returns container lines for
        /// every slip. The default order is by TruckNo.
        /// </summary>
        public static List<PortCtnmb> GetCtn(string GID, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // The subquery builds WORKNO-TruckNo, for example 012 and A123 give "012-A123". If no
            // truck row matches, or either part is NULL, the column is NULL and is read as an
            // empty string.
            strSql.Append(" select c.*,d.drvname,d.mobile,(select T.WORKNO+'-'+T.TruckNo from tmswltruck T where t.truckno=c.truckno) WORKNOTruckNo ");
            strSql.Append(" from tmswl_port_ctn c left join tmswldriver d on d.drvcode=c.drvcode");
            if (!string.IsNullOrEmpty(GID))
            {
                // linkid holds the parent slip's GID, which is why the slip key is compared
                // against it here.
                strSql.Append(" where linkid='" + EscapeSql(GID) + "'");
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by TruckNo");
            return SetCtn(strSql);
        }
        /// <summary>
        /// Maps each row of a container-line query into PortCtnmb. The query must return every
        /// column read below, including the computed WORKNOTruckNo, or the indexer lookup throws.
        /// </summary>
        public static List<PortCtnmb> SetCtn(StringBuilder strSql)
        {
            List<PortCtnmb> _list = new List<PortCtnmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    PortCtnmb _mb = new PortCtnmb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.LINKID = Convert.ToString(reader["LINKID"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.Mobile = Convert.ToString(reader["Mobile"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.Ctn20 = Convert.ToString(reader["Ctn20"]);
                    _mb.Ctn40 = Convert.ToString(reader["Ctn40"]);
                    _mb.Ctn45 = Convert.ToString(reader["Ctn45"]);
                    _mb.Mov = Convert.ToString(reader["Mov"]);
                    _mb.TEU = Convert.ToString(reader["TEU"]);
                    _mb.Price_1 = Convert.ToString(reader["Price_1"]);
                    _mb.Price_2 = Convert.ToString(reader["Price_2"]);
                    _mb.AvrOil = Convert.ToString(reader["AvrOil"]);
                    _mb.Factor = Convert.ToString(reader["Factor"]);
                    _mb.Plus = Convert.ToString(reader["Plus"]);
                    _mb.Amount_1 = Convert.ToString(reader["Amount_1"]);
                    _mb.Amount_2 = Convert.ToString(reader["Amount_2"]);
                    _mb.WORKNOTruckNo = Convert.ToString(reader["WORKNOTruckNo"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }
        #endregion
        #region 杂项
        /// <summary>
        /// Same pattern as GetCtn, applied to tmswl_port_OTHER. It filters on linkid when GID is
        /// given, joins the driver, and by default sorts by GID.
        /// </summary>
        public static List<PortOthermb> GetOther(string GID, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select c.*,d.drvname,d.mobile ");
            strSql.Append(" from tmswl_port_OTHER c left join tmswldriver d on d.drvcode=c.drvcode");
            if (!string.IsNullOrEmpty(GID))
            {
                strSql.Append(" where linkid='" + EscapeSql(GID) + "'");
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by GID");
            return SetOther(strSql);
        }
        /// <summary>
        /// Maps miscellaneous-line rows into PortOthermb. NULL columns become empty strings through
        /// Convert.ToString.
        /// </summary>
        public static List<PortOthermb> SetOther(StringBuilder strSql)
        {
            List<PortOthermb> _list = new List<PortOthermb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    PortOthermb _mb = new PortOthermb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.LINKID = Convert.ToString(reader["LINKID"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.Mobile = Convert.ToString(reader["Mobile"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.GP = Convert.ToString(reader["GP"]);
                    _mb.HZ = Convert.ToString(reader["HZ"]);
                    _mb.BG_TEU = Convert.ToString(reader["BG_TEU"]);
                    _mb.Mov = Convert.ToString(reader["Mov"]);
                    _mb.TEU = Convert.ToString(reader["TEU"]);
                    _mb.AvrOil = Convert.ToString(reader["AvrOil"]);
                    _mb.Factor = Convert.ToString(reader["Factor"]);
                    _mb.Plus = Convert.ToString(reader["Plus"]);
                    _mb.Amount_1 = Convert.ToString(reader["Amount_1"]);
                    _mb.Amount_2 = Convert.ToString(reader["Amount_2"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }
        #endregion
        #region 滚装
        /// <summary>
        /// Same pattern as GetCtn, applied to tmswl_port_RO. It filters on linkid when GID is
        /// given, joins the driver, and by default sorts by GID.
        /// </summary>
        public static List<PortROmb> GetRO(string GID, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select c.*,d.drvname,d.mobile ");
            strSql.Append(" from tmswl_port_RO c left join tmswldriver d on d.drvcode=c.drvcode");
            if (!string.IsNullOrEmpty(GID))
            {
                strSql.Append(" where linkid='" + EscapeSql(GID) + "'");
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by GID");
            return SetRO(strSql);
        }
        /// <summary>
        /// Maps ro-ro line rows into PortROmb, including the three unit prices Trans_Price,
        /// Dock_Price and Mov_Price stored on each row.
        /// </summary>
        public static List<PortROmb> SetRO(StringBuilder strSql)
        {
            List<PortROmb> _list = new List<PortROmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    PortROmb _mb = new PortROmb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.LINKID = Convert.ToString(reader["LINKID"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.Mobile = Convert.ToString(reader["Mobile"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.Trans = Convert.ToString(reader["Trans"]);
                    _mb.Dock = Convert.ToString(reader["Dock"]);
                    _mb.Mov = Convert.ToString(reader["Mov"]);
                    _mb.AvrOil = Convert.ToString(reader["AvrOil"]);
                    _mb.Factor = Convert.ToString(reader["Factor"]);
                    _mb.Plus = Convert.ToString(reader["Plus"]);
                    _mb.Amount_1 = Convert.ToString(reader["Amount_1"]);
                    _mb.Amount_2 = Convert.ToString(reader["Amount_2"]);
                    _mb.Trans_Price = Convert.ToString(reader["Trans_Price"]);
                    _mb.Dock_Price = Convert.ToString(reader["Dock_Price"]);
                    _mb.Mov_Price = Convert.ToString(reader["Mov_Price"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }
        #endregion
        #region 外部拖箱
        /// <summary>
        /// Same pattern as GetCtn, applied to tmswl_port_MovCtn. It filters on linkid when GID is
        /// given, joins the driver, and by default sorts by GID.
        /// </summary>
        public static List<PortMovCtnmb> GetMovCtn(string GID, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select c.*,d.drvname,d.mobile ");
            strSql.Append(" from tmswl_port_MovCtn c left join tmswldriver d on d.drvcode=c.drvcode");
            if (!string.IsNullOrEmpty(GID))
            {
                strSql.Append(" where linkid='" + EscapeSql(GID) + "'");
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by GID");
            return SetMovCtn(strSql);
        }
        /// <summary>
        /// Maps external-haul line rows into PortMovCtnmb. Each numeric column is carried as a
        /// string, so callers must convert before doing arithmetic.
        /// </summary>
        public static List<PortMovCtnmb> SetMovCtn(StringBuilder strSql)
        {
            List<PortMovCtnmb> _list = new List<PortMovCtnmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    PortMovCtnmb _mb = new PortMovCtnmb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.LINKID = Convert.ToString(reader["LINKID"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.Mobile = Convert.ToString(reader["Mobile"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.Emp = Convert.ToString(reader["Emp"]);
                    _mb.Single = Convert.ToString(reader["Single"]);
                    _mb.Double = Convert.ToString(reader["Double"]);
                    _mb.BG = Convert.ToString(reader["BG"]);
                    _mb.Mov = Convert.ToString(reader["Mov"]);
                    _mb.AvrOil = Convert.ToString(reader["AvrOil"]);
                    _mb.Factor = Convert.ToString(reader["Factor"]);
                    _mb.Plus = Convert.ToString(reader["Plus"]);
                    _mb.Amount_1 = Convert.ToString(reader["Amount_1"]);
                    _mb.Amount_2 = Convert.ToString(reader["Amount_2"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }

        #endregion
        #region 国检
        /// <summary>
        /// Same pattern as GetCtn, applied to tmswl_port_GJ under the alias GJ. A caller-supplied
        /// sort must therefore refer to GJ or d rather than c.
        /// </summary>
        public static List<PortGJmb> GetGJ(string GID, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GJ.*,d.drvname,d.mobile ");
            strSql.Append(" from tmswl_port_GJ GJ left join tmswldriver d on d.drvcode=GJ.drvcode");
            if (!string.IsNullOrEmpty(GID))
            {
                strSql.Append(" where linkid='" + EscapeSql(GID) + "'");
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by GID");
            return SetGJ(strSql);
        }
        /// <summary>
        /// Maps inspection line rows into PortGJmb. Each row holds three quantities (DX, XZ, PT),
        /// each with two prices.
        /// </summary>
        public static List<PortGJmb> SetGJ(StringBuilder strSql)
        {
            List<PortGJmb> _list = new List<PortGJmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    PortGJmb _mb = new PortGJmb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.LINKID = Convert.ToString(reader["LINKID"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.DX = Convert.ToString(reader["DX"]);
                    _mb.DX_Price_1 = Convert.ToString(reader["DX_Price_1"]);
                    _mb.DX_Price_2 = Convert.ToString(reader["DX_Price_2"]);
                    _mb.XZ = Convert.ToString(reader["XZ"]);
                    _mb.XZ_Price_1 = Convert.ToString(reader["XZ_Price_1"]);
                    _mb.XZ_Price_2 = Convert.ToString(reader["XZ_Price_2"]);
                    _mb.PT = Convert.ToString(reader["PT"]);
                    _mb.PT_Price_1 = Convert.ToString(reader["PT_Price_1"]);
                    _mb.PT_Price_2 = Convert.ToString(reader["PT_Price_2"]);
                    _mb.Amount_1 = Convert.ToString(reader["Amount_1"]);
                    _mb.Amount_2 = Convert.ToString(reader["Amount_2"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.Mobile = Convert.ToString(reader["Mobile"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }
        #endregion
        #endregion

        #region 油耗

        /// <summary>
        /// Summarises fuel records per truck, driver and fuel type. For each group it returns total
        /// quantity, total cost, and the first and last fuel dates. strCondition filters the raw
        /// records inside the derived table, so it must use the alias fd. sort applies to the
        /// grouped output columns.
        /// </summary>
        public static List<FuelTruckListmb> GetFuelTruckList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // amount sums price times quantity per record. For example, 50 units at 7.0 plus 30
            // units at 7.2 give amount 566 and fuelqty 80.
            strSql.Append("  select truckno,drvcode,fueltype,sum(price*tt.FuelQty) amount,sum(tt.FuelQty) fuelqty, ");
            strSql.Append("  min(dbo.trimdate(FuelDate)) begindate,max(dbo.trimdate(FuelDate)) enddate ");
            strSql.Append("  from ( ");
            // The column aliased drvcode actually holds the driver's name from tmswldriver. The
            // grouping and the DRVCODE property therefore carry names, not codes.
            strSql.Append("  select TRUCKNO,(select drvname from tmswldriver where drvcode=fd.drvcode) drvcode,FuelType ");
            // The price is looked up by exact date and fuel type. isnull only covers a NULL price
            // on a matching row. When no price row matches, price is NULL and that record adds
            // nothing to amount.
            strSql.Append("  ,(select isnull(price,0) from tValreRel_Port_FuelPrice fp where fp.FuelDate=fd.FuelDate and fp.FuelType=fd.FuelType) price ");
            strSql.Append("  ,fd.FuelQty,fd.FuelDate ");
            strSql.Append("  from tValreRel_Port_FuelDate fd  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" )tt ");
            // Grouping on the name-valued drvcode means one truck fuelled by two drivers yields
            // two summary rows.
            strSql.Append(" group by truckno,drvcode,FuelType ");

            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by TRUCKNO");
            return SetFuelTruckList(strSql);
        }

        /// <summary>
        /// Returns the first fuel summary row for condition, or a new empty FuelTruckListmb when
        /// none exists, so the result is never null.
        /// </summary>
        public static FuelTruckListmb GetFuelTruck(string condition)
        {
            FuelTruckListmb _mb = null;
            List<FuelTruckListmb> _list = CalbeRo.Areas.TruckMng.DAL.ValreRel_Port.ValreRel_PortDAL.GetFuelTruckList(condition, "");
            if (_list.Count > 0)
                _mb = _list[0];
            if (_mb == null)
            {
                _mb = new FuelTruckListmb();
            }
            return _mb;
        }

        /// <summary>
        /// Maps grouped fuel rows. begindate and enddate come from the dbo.trimdate results for the
        /// earliest and latest record in each group.
        /// </summary>
        private static List<FuelTruckListmb> SetFuelTruckList(StringBuilder strSql)
        {
            List<FuelTruckListmb> _list = new List<FuelTruckListmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    FuelTruckListmb _mb = new FuelTruckListmb();
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.FuelType = Convert.ToString(reader["FuelType"]);
                    _mb.FuelQty = Convert.ToString(reader["FuelQty"]);
                    _mb.begindate = Convert.ToString(reader["begindate"]);
                    _mb.enddate = Convert.ToString(reader["enddate"]);
                    _mb.Amount = Convert.ToString(reader["amount"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }
                
        /// <summary>
        /// Returns raw fuel records, each with the driver's name from a correlated subquery. A
        /// record whose drvcode matches no driver gets an empty name. The default order is by date,
        /// then by truck.
        /// </summary>
        public static List<FuelDatemb> GetFuelDate(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select *,(select drvname from tmswldriver where drvcode=tValreRel_Port_FuelDate.drvcode) drvname  ");
            strSql.Append(" from tValreRel_Port_FuelDate ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by FuelDate,TRUCKNO");
            return SetFuelDate(strSql);
        }

        /// <summary>
        /// Single-record overload: it runs the list query unsorted and returns the first record or
        /// a new empty FuelDatemb, so callers never see null.
        /// </summary>
        public static FuelDatemb GetFuelDate(string condition)
        {
            FuelDatemb _mb = null;
            List<FuelDatemb> _list = CalbeRo.Areas.TruckMng.DAL.ValreRel_Port.ValreRel_PortDAL.GetFuelDate(condition, "");
            if (_list.Count > 0)
                _mb = _list[0];
            if (_mb == null)
            {
                _mb = new FuelDatemb();
            }
            return _mb;
        }

        /// <summary>
        /// Maps fuel-record rows into FuelDatemb. DRVNAME comes from the subquery alias, not from a
        /// stored column.
        /// </summary>
        private static List<FuelDatemb> SetFuelDate(StringBuilder strSql)
        {
            List<FuelDatemb> _list = new List<FuelDatemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    FuelDatemb _mb = new FuelDatemb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    _mb.DRVCODE = Convert.ToString(reader["DRVCODE"]);
                    _mb.DRVNAME = Convert.ToString(reader["DRVNAME"]);
                    _mb.FuelType = Convert.ToString(reader["FuelType"]);
                    _mb.FuelQty = Convert.ToString(reader["FuelQty"]);
                    _mb.FuelDate = Convert.ToString(reader["FuelDate"]);
                    _mb.inserted = Convert.ToString(reader["inserted"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }


        /// <summary>
        /// Builds one SQL batch that produces a price grid with one row for every day, every
        /// company and both fuel types, left-joined to the stored prices. Cells with no price come
        /// back with a fresh GID and an empty price, ready to be filled in. The caller's visibility
        /// range decides which companies are returned. The temporary tables are created and dropped
        /// within the same batch.
        /// </summary>
        public static List<FuelPricemb> GetFuelPrice(string strCondition, string strCondition2,string sort,string COMPANYID,string USERID)
        {
            StringBuilder strSql = new StringBuilder();
            // #t receives the day list, and #t1 receives the expanded day × fuel type × company
            // grid before the join.
            strSql.Append(" create table #t ([date] date) ");
            strSql.Append(" create table #t1 ([date] date,fueltype varchar(8),companyid varchar(50),companyname varchar(50))  ");
            // strCondition is appended straight after exec GetDays, so it supplies that
            // procedure's argument text rather than a WHERE clause. An empty value calls GetDays
            // with no arguments.
            strSql.Append(" insert into #t  exec GetDays  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(strCondition);
            }
            // The two inserts cross join every day with every company, once per fuel label. For
            // example, 3 days and 2 companies give 12 rows in #t1.
            strSql.Append(" insert into #t1 select [date] ,'汽油' fueltype,company.GID,company.NAME from #t,company ");
            strSql.Append(" insert into #t1 select [date] ,'柴油' fueltype,company.GID,company.NAME from #t,company ");
            // A day with no stored price still returns a row. isnull(fp.GID,newid()) gives it a
            // new identifier, and price and inserted come back NULL, which the reader maps to
            // empty strings.
            strSql.Append(" select dbo.trimdate(#t1.[date]) Fueldate, isnull(fp.GID,newid()) gid ,#t1.fueltype,fp.price,fp.inserted ");
            strSql.Append(" ,#t1.companyid,#t1.companyname from #t1   left join tValreRel_Port_FuelPrice fp  ");
            strSql.Append(" on fp.fueldate=#t1.[date] and fp.FuelType=#t1.fueltype  and fp.companyid=#t1.companyid ");
            strSql.Append(" where 1=1 ");
            // GetRangDAStr returns "4" when the user has no authority row for this module, so such
            // users get an empty grid.
            string visileArea = GetRangDAStr(USERID, COMPANYID);
            // Range 1 restricts the grid to the caller's own company. Range 0, or any value not
            // tested here, leaves every company visible.
            if (visileArea == "1")////0所有 1本公司 2本部门 3个人
            {
                strSql.Append(" and #t1.companyid='" + EscapeSql(COMPANYID) + "' ");
            }
            else if (visileArea == "2" || visileArea == "3" || visileArea == "4")
            {
                // Ranges 2, 3 and 4 append a condition that is always false, so the query returns
                // no rows at all.
                strSql.Append(" and 1=2 ");
            }
            if (!string.IsNullOrEmpty(strCondition2))
            {
                // "and" is joined with no leading space. strCondition2 must therefore start with a
                // space or the SQL text becomes malformed.
                strSql.Append("and" + strCondition2);
            }
            string _str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_str))
            {
                strSql.Append(" order by " + _str);
            }
            else
                strSql.Append(" order by #t1.companyid,#t1.FuelType,date     ");
            // The temp tables are dropped at the end of the same batch, so each call starts
            // without leftover #t or #t1 tables on that connection.
            strSql.Append(" drop table #t drop table #t1  ");
            return SetFuelPrice(strSql);
        }

        /// <summary>
        /// Single-row overload that passes condition as the GetDays argument text, with no extra
        /// filter and the default order. It returns the first grid row, or a new empty FuelPricemb.
        /// </summary>
        public static FuelPricemb GetFuelPrice(string condition,string COMPANYID,string USERID)
        {
            FuelPricemb _mb = null;
            List<FuelPricemb> _list = CalbeRo.Areas.TruckMng.DAL.ValreRel_Port.ValreRel_PortDAL.GetFuelPrice(condition,"","", COMPANYID, USERID);
            if (_list.Count > 0)
                _mb = _list[0];
            if (_mb == null)
            {
                _mb = new FuelPricemb();
            }
            return _mb;
        }

        /// <summary>
        /// Maps price rows into FuelPricemb. Both the grid query and GetFuelPrice_Truck feed this
        /// reader, so each query must expose GID, FuelType, Price, FuelDate, inserted, COMPANYID
        /// and COMPANYNAME.
        /// </summary>
        private static List<FuelPricemb> SetFuelPrice(StringBuilder strSql)
        {
            List<FuelPricemb> _list = new List<FuelPricemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    FuelPricemb _mb = new FuelPricemb();
                    _mb.GID = Convert.ToString(reader["GID"]);
                    _mb.FuelType = Convert.ToString(reader["FuelType"]);
                    _mb.Price = Convert.ToString(reader["Price"]);
                    _mb.FuelDate = Convert.ToString(reader["FuelDate"]);
                    _mb.inserted = Convert.ToString(reader["inserted"]);
                    // COMPANYID and COMPANYNAME come from the #t1 grid columns in the grid query.
                    // A query without them throws at these lookups.
                    _mb.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    _mb.COMPANYNAME = Convert.ToString(reader["COMPANYNAME"]);
                    _list.Add(_mb);
                }
                reader.Close();
            }
            return _list;
        }

        /// <summary>
        /// 获得部门范围
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string userid, string companyid)
        {
            // Reads the caller's visibility range for the modTruckYl module from
            // VW_User_Authority. The companyid argument plays no part in the query.
            string visileArea = "";
            StringBuilder _sbSql = new StringBuilder();
            _sbSql.Append("SELECT ");
            _sbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            _sbSql.Append("  from VW_User_Authority ");
            _sbSql.Append("  where [NAME]='modTruckYl' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");
            // "4" is the default when no matching, non-deleted authority row exists. GetFuelPrice
            // treats "4" as no visibility.
            string visileRange = "4";
            string operateRange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, _sbSql.ToString()))
            {
                // Only the first returned row is used, because the loop breaks after reading it.
                // With several matching rows, the result depends on the order the database returns
                // them.
                while (reader.Read())
                {
                    visileRange = Convert.ToString(reader["VISIBLERANGE"]);
                    operateRange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            return visileRange;
        }



       /// <summary>
       /// 得到车辆最近有效日期的油价
       /// </summary>
       /// <param name="DATE"></param>
       /// <param name="TruckNo"></param>
       /// <returns></returns>
        public static List<FuelPricemb> GetFuelPrice_Truck(string DATE,string TruckNo)
        {
            // Finds the fuel type configured for the truck, then returns the price rows of that
            // type on the latest price date not after DATE. For example, with prices dated the 1st
            // and the 10th and DATE the 15th, the 10th's rows are returned. If more than one row
            // shares that date, all of them are returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select F1.* from tValreRel_Port_FuelPrice F1 ");
            strSql.Append(" where F1.FuelType= ");
            // The truck's fueltype code is converted to its display name through tSysEnumValue,
            // because price rows store the fuel type by name.
            strSql.Append(" (select (select enumvaluename from tSysEnumValue where EnumTypeID='99034' and EnumValueID=fueltype) ");
            strSql.Append(" from tValreRelTruck where TruckNo='" + EscapeSql(TruckNo) + "') ");
            strSql.Append(" and F1.Fueldate=( ");
            
            // The inner query repeats the fuel-type lookup so that the maximum date is taken only
            // over that type's prices.
            strSql.Append(" select max(F2.fueldate) from tValreRel_Port_FuelPrice F2 ");
            strSql.Append(" where F2.fueltype=(select  ");
            strSql.Append(" (select enumvaluename from tSysEnumValue where EnumTypeID='99034' and EnumValueID=fueltype) ");
            strSql.Append(" from tValreRelTruck where TruckNo='" + EscapeSql(TruckNo) + "') ");
       
            // DATE is compared as text against fueldate, so it must be in a form SQL Server can
            // convert to a date. If no price is dated on or before it, the result is empty.
            strSql.Append(" and F2.fueldate<='" + EscapeSql(DATE) + "') ");
            return ValreRel_PortDAL.SetFuelPrice(strSql);
        }

        #endregion
        #region 导入
        /// <summary>
        /// Marks whether an imported row will be inserted or update an existing line. The import
        /// sets only Insert and Update.
        /// </summary>
        public enum RowState : uint
        {
            Insert = 0x00u,
            Update = 0x01u,
            None = 0x02u

        }
        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="request"></param>
        /// <param name="table"></param>
        /// <param name="msg"></param>
        /// <param name="InsertCount"></param>
        /// <param name="UpdateCount"></param>
        /// <returns></returns>
        public static bool ImportExcelData(HttpRequestBase request, DataTable table, out string msg, out int InsertCount, out int UpdateCount,ExcelCtnmb _EC,out string UnKnowenTruckNo,out List<PortCtnmb> headList)
        {
            // Imports container counts for one slip (_EC.LINKID) from a DataTable, one row per
            // truck. Rows whose work number matches no truck are collected into UnKnowenTruckNo
            // and skipped. Any other failure rolls back every write and returns false, with the
            // exception text in msg. On success, the slip's totals are rebuilt from all of its
            // container lines.
            bool isok = false;
            msg = "";
            headList = new List<PortCtnmb>();
            // The check runs before any connection is opened. A null table therefore throws to the
            // caller instead of being reported through msg.
            if (table == null) throw new ArgumentNullException("table");
            List<string> Gidlist = new List<string>();
            Database db = DatabaseFactory.CreateDatabase();
            InsertCount = 0;
            UpdateCount = 0;
            UnKnowenTruckNo = "";
            string UnKnowenTruckNo2 = "";
            // All inserts, updates and the final total update share this connection and
            // transaction. The outcome is all-or-nothing except for rows that were skipped.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // The cookie values are read for this request but do not enter any of the SQL
                    // below.
                    string OrgCode = CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CookieConfig.GetCookie_UserCode(request);
                    string UserName = CookieConfig.GetCookie_UserName(request);

                    int k = -1;
                    //加载Excel中的数据到数据库
                    foreach (DataRow row in table.Rows)
                    {
                        k = k + 1;
                        { 
                            // Column 0 holds the work number. Every "T" and "-" is removed and the
                            // result is trimmed, so "T-012 " becomes "012". Rows that end up blank
                            // are skipped without being counted.
                            string strWorkNo = Convert.ToString(row[0]);
                            strWorkNo = strWorkNo.Replace("T", "");
                            strWorkNo = strWorkNo.Replace("-", "");
                            strWorkNo = strWorkNo.Trim();
                            if (strWorkNo.Trim() == "")
                            { continue; }
                            //如果车辆不存在则继续
                            string TruckNo = Convert.ToString(db.ExecuteScalar(CommandType.Text, "select TruckNo from tValreRelTruck where WORKNO='" + EscapeSql(strWorkNo) + "'"));
                            // An unknown work number is not an error. It is appended to
                            // UnKnowenTruckNo, separated by "/", and the row is skipped, so the
                            // import can still succeed with some trucks left out.
                            if (string.IsNullOrEmpty(TruckNo))
                            {
                                if (UnKnowenTruckNo == "")
                                {
                                    UnKnowenTruckNo = "有如下工作编号的车辆在系统中不存在，请添加后重新导入：" + strWorkNo;
                                }
                                else
                                    UnKnowenTruckNo = UnKnowenTruckNo + "/" + strWorkNo;
                                continue;
                            }
                                
                            // With k_sub at -1, the 20, 40 and 45 foot counts come from columns 4,
                            // 5 and 6, and the Mov value from column 8. A blank cell becomes an
                            // empty string, which Convert.ToDecimal rejects, so it aborts the
                            // import.
                            int k_sub = -1;
                            string _20Ctn = Convert.ToString(row[(k_sub + 5)]);
                            string _40Ctn = Convert.ToString(row[(k_sub + 6)]);
                            string _45Ctn = Convert.ToString(row[(k_sub + 7)]);
                            string _Mov = Convert.ToString(row[(k_sub + 9)]);

                            //总计箱量
                            string _TEU = Convert.ToString(Convert.ToDecimal(_20Ctn) + Convert.ToDecimal(_40Ctn) * 2 + Convert.ToDecimal(_45Ctn) * Convert.ToDecimal(2.25));
                            // TEU counts a 20-foot box as 1, a 40 as 2 and a 45 as 2.25; for
                            // example, 2, 1 and 1 give 5.25. The truck's current fuel price is the
                            // first row from GetFuelPrice_Truck. If no price exists, indexing [0]
                            // throws and the whole import rolls back.
                            FuelPricemb _Fp = GetFuelPrice_Truck(DateTime.Now.ToString(), TruckNo)[0];
                            string _AvrOil = _Fp.Price;//平均油价
                            // These four fixed values are stored on every imported line. Neither
                            // amount computed below uses them.
                            decimal _Price_1 = Convert.ToDecimal(2.00);//箱价
                            decimal _Price_2 = Convert.ToDecimal(1.20);//燃油价格
                            decimal _Factor = Convert.ToDecimal(0.7);//系数
                            decimal _Plus = Convert.ToDecimal(11.15);//附加费

                            // Amount_1 = ((fuel price − priceCut) × priceMul + priceAdd) × TEU.
                            // For example, a price of 7.5, cut 5, multiplier 0.5, add 1 and TEU 4
                            // give ((2.5 × 0.5) + 1) × 4 = 9.
                            decimal _Amount_1 = ((Convert.ToDecimal(_AvrOil) - Convert.ToDecimal(_EC.priceCut)) * Convert.ToDecimal(_EC.priceMul) + Convert.ToDecimal(_EC.priceAdd)) * Convert.ToDecimal(_TEU);
                            // Amount_2 prices 20-foot boxes at _20GPMul each and the 40- and
                            // 45-foot boxes together at _40GPMul each. For example, 2 × 10 + (1 +
                            // 0) × 18 = 38.
                            decimal _Amount_2 = Convert.ToDecimal(_20Ctn) * Convert.ToDecimal(_EC._20GPMul) + (Convert.ToDecimal(_40Ctn) + Convert.ToDecimal(_45Ctn)) * Convert.ToDecimal(_EC._40GPMul);

                            RowState RS = RowState.Insert;
                            string sGid = "select gid from tValreRel_Port_Ctn where LINKID = '" + EscapeSql(_EC.LINKID) + "' and truckno='" + EscapeSql(TruckNo) + "'";
                            // The lookup runs inside the transaction, so a line inserted earlier
                            // in this same import for the same truck is found. A second
                            // spreadsheet row for that truck then updates the line instead of
                            // adding another.
                            object objGID = db.ExecuteScalar(db.GetSqlStringCommand(sGid), trans);
                            // ExecuteScalar returns null when no line exists for this slip and
                            // truck, which selects the insert path.
                            if (objGID == null)
                                RS = RowState.Insert;
                            else
                            {
                                RS = RowState.Update;
                                string Gid2 = objGID.ToString().Trim();
                                Gidlist.Add(Gid2);
                            }

                            if (RS == RowState.Insert)
                            {
                                // New line keys are "Portctn_" followed by an upper-case
                                // 32-character GUID with no dashes.
                                string Gid = "Portctn_" + Guid.NewGuid().ToString("N").ToUpper();
                                Gidlist.Add(Gid);
                                // The values are bound as parameters, not concatenated, so the
                                // cell text reaches the database unchanged.
                                DbCommand cmdTrain = db.GetSqlStringCommand(@"insert into tValreRel_Port_Ctn (GID,LINKID,TRUCKNO,Ctn20,Ctn40,Ctn45,MOV,TEU,Price_1,Price_2,AvrOil,Factor,Plus,Amount_1,Amount_2)
                                  values(@GID,@LINKID,@TRUCKNO,@Ctn20,@Ctn40,@Ctn45,@Mov,@TEU,@Price_1,@Price_2,@AvrOil,@Factor,@Plus,@Amount_1,@Amount_2)");
                                db.AddInParameter(cmdTrain, "GID", DbType.String, Gid);
                                db.AddInParameter(cmdTrain, "TRUCKNO", DbType.String, TruckNo);
                                db.AddInParameter(cmdTrain, "LINKID", DbType.String, _EC.LINKID);
                                db.AddInParameter(cmdTrain, "Ctn20", DbType.Double, _20Ctn);
                                db.AddInParameter(cmdTrain, "Ctn40", DbType.Double, _40Ctn);
                                db.AddInParameter(cmdTrain, "Ctn45", DbType.Double, _45Ctn);
                                db.AddInParameter(cmdTrain, "Mov", DbType.Double, _Mov);
                                db.AddInParameter(cmdTrain, "TEU", DbType.Double, _TEU);
                                db.AddInParameter(cmdTrain, "Price_1", DbType.Double, _Price_1);
                                db.AddInParameter(cmdTrain, "Price_2", DbType.Double, _Price_2);
                                db.AddInParameter(cmdTrain, "AvrOil", DbType.Double, _AvrOil);
                                db.AddInParameter(cmdTrain, "Factor", DbType.Double, _Factor);
                                db.AddInParameter(cmdTrain, "Plus", DbType.Double, _Plus);
                                db.AddInParameter(cmdTrain, "Amount_1", DbType.Double, _Amount_1);
                                db.AddInParameter(cmdTrain, "Amount_2", DbType.Double, _Amount_2);
                                // InsertCount counts only rows that reached this insert. Skipped
                                // and blank rows are not counted.
                                db.ExecuteNonQuery(cmdTrain, trans);

                                InsertCount = InsertCount + 1;
                            }
                            else if (RS == RowState.Update)
                            {
                                // The update matches on TruckNo and LINKID rather than on the GID
                                // found above. Every line of this truck on this slip is
                                // overwritten with the new counts and amounts.
                                DbCommand cmdMVc = db.GetSqlStringCommand(
                                @" Update tValreRel_Port_Ctn set Ctn20=@Ctn20,Ctn40=@Ctn40, Ctn45=@Ctn45,MOV=@Mov,TEU=@TEU
                                ,Price_1=@Price_1,Price_2=@Price_2,AvrOil=@AvrOil,Factor=@Factor,Plus=@Plus,Amount_1=@Amount_1,Amount_2=@Amount_2
                                where TruckNo=@TruckNo and LINKID=@LINKID ");

                                db.AddInParameter(cmdMVc, "TRUCKNO", DbType.String, TruckNo);
                                db.AddInParameter(cmdMVc, "LINKID", DbType.String, _EC.LINKID);
                                db.AddInParameter(cmdMVc, "Ctn20", DbType.Double, _20Ctn);
                                db.AddInParameter(cmdMVc, "Ctn40", DbType.Double, _40Ctn);
                                db.AddInParameter(cmdMVc, "Ctn45", DbType.Double, _45Ctn);
                                db.AddInParameter(cmdMVc, "Mov", DbType.Double, _Mov);
                                db.AddInParameter(cmdMVc, "TEU", DbType.Double, _TEU);
                                db.AddInParameter(cmdMVc, "Price_1", DbType.Double, _Price_1);
                                db.AddInParameter(cmdMVc, "Price_2", DbType.Double, _Price_2);
                                db.AddInParameter(cmdMVc, "AvrOil", DbType.Double, _AvrOil);
                                db.AddInParameter(cmdMVc, "Factor", DbType.Double, _Factor);
                                db.AddInParameter(cmdMVc, "Plus", DbType.Double, _Plus);
                                db.AddInParameter(cmdMVc, "Amount_1", DbType.Double, _Amount_1);
                                db.AddInParameter(cmdMVc, "Amount_2", DbType.Double, _Amount_2);
                                db.ExecuteNonQuery(cmdMVc, trans);

                                UpdateCount = UpdateCount + 1;
                            }
                        }
                    }
                    //更新到费用单中
                    System.Text.StringBuilder sb2 = new StringBuilder();
                    // Both totals are summed over every container line of the slip, including
                    // lines not in this spreadsheet. A slip with no lines gets NULL totals.
                    sb2.Append(" update  tValreRel_Port set AMOUNT_1=(select sum(amount_1) from tValreRel_Port_Ctn where LINKID=tValreRel_Port.GID)");
                    sb2.Append(" ,AMOUNT_2=(select sum(amount_2) from tValreRel_Port_Ctn where LINKID=tValreRel_Port.GID)");
                    sb2.Append(" where GID= '" + EscapeSql(_EC.LINKID) + "'");
                    int n2 = 0;
                    Database db2 = DatabaseFactory.CreateDatabase();
                    // This call goes through a second Database instance but passes the open
                    // transaction, so it runs on the same connection and is rolled back together
                    // with the line writes.
                    n2 = db2.ExecuteNonQuery(trans, CommandType.Text, sb2.ToString());
                    // The commit happens only after every row and the total update have succeeded.
                    // Until then, nothing from this import is visible to other connections.
                    trans.Commit();

                    isok = true;
                }
                

                catch (Exception e)
                {
                    // Rollback discards all inserts and updates from this call. InsertCount and
                    // UpdateCount keep whatever values they had reached, so callers should read
                    // them only when the result is true.
                    trans.Rollback();
                    isok = false;
                    msg = e.Message;
                }
            }

            UnKnowenTruckNo = UnKnowenTruckNo + "  " + UnKnowenTruckNo2;
            return isok;
        }
        #endregion

    }
}
