/*
 * Serves fuel-card records from VW_ZALDERENFuelDate and fuel-pump transaction rows, and links the
 * two. GetDataList and GetFuelDateInputList build queries from a caller's filter and sort, then
 * pass them to mapper methods that copy each reader row into a model; the single-record getters
 * reuse these. AddZALDERENFuel and DelZALDERENFuel set or clear the BSNO link between pump rows
 * and a card GID, taking the row ids from a comma list parsed by SplitIdList. MakeFuel totals the
 * linked FUEL into the card and recomputes its Amount, so card totals reflect link changes only
 * after MakeFuel runs.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.Models.ValreRel_Port;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRel_Port
{
    /// <summary>
    /// 加油卡
    /// </summary>
    public class ValreRel_ADLDAL
    {
        #region ZALDERENFuel
        /// <summary>
        /// 得到 列表 数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<ValreRel_ZALDERENFuelmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // SaveAmount is (FuelPrice - FuelPrice_agio) * (RatedFuel - RealFuel), rounded to 2
            // decimals. For example, price 7.50, agio price 7.00, rated 100 and real 80 give 0.50
            // * 20 = 10.00.
            strSql.Append(" select *,Convert(numeric(18,2),(FuelPrice-FuelPrice_agio)*(RatedFuel-RealFuel)) SaveAmount ");
            // With the same numbers, RatedFuelAmount is 100 * 7.50 = 750 and FuelRemain is 100 -
            // 80 = 20. SetData reads both back under these aliases.
            strSql.Append(" ,RATEDFUEL*FuelPrice RatedFuelAmount,RATEDFUEL-REALFUEL FuelRemain");
            strSql.Append(" from VW_ZALDERENFuelDate a");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The filter is appended as written, so it must be a complete SQL predicate over
                // the view's columns, which are aliased as a.
                strSql.Append(" where " + strCondition);
            }

            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                // Without a usable sort, rows come back in GID order.
                strSql.Append(" order by " + sortstring);
            }
            else strSql.Append(" order by GID");
            return SetData(strSql);
        }
        /// <summary>
        /// 得到一个对象实体 
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ValreRel_ZALDERENFuelmb GetData(string condition)
        {
            ValreRel_ZALDERENFuelmb getdata = null;
            // An empty sort gives the default GID order, so the first match by GID is returned.
            // When nothing matches, a new empty model is returned instead of null.
            List<ValreRel_ZALDERENFuelmb> msgetlist = GetDataList(condition, "");
            if (msgetlist.Count > 0) getdata = msgetlist[0];
            if (getdata == null)
            {
                getdata = new ValreRel_ZALDERENFuelmb();
            }
            return getdata;
        }
     
        /// <summary>
        /// 数据转入
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ValreRel_ZALDERENFuelmb> SetData(StringBuilder strSql)
        {
            List<ValreRel_ZALDERENFuelmb> getdata = new List<ValreRel_ZALDERENFuelmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_ZALDERENFuelmb gassmb = new ValreRel_ZALDERENFuelmb();
                    // Every field except TimeMark is copied as text, so DBNull becomes an empty
                    // string and numbers keep the provider's formatting. TimeMark goes through
                    // Convert.ToDecimal and therefore must be non-null.
                    gassmb.GID = Convert.ToString(dr["GID"]);
                    gassmb.TRUCKNO = Convert.ToString(dr["TRUCKNO"]);
                    gassmb.DRVCODE = Convert.ToString(dr["DRVCODE"]);
                    gassmb.DRVNAME = Convert.ToString(dr["DRVNAME"]);
                    gassmb.EXPDATE_BGN = Convert.ToString(dr["EXPDATE_BGN"]);
                    gassmb.EXPDATE_END = Convert.ToString(dr["EXPDATE_END"]);
                    gassmb.REALFUEL = Convert.ToString(dr["REALFUEL"]);
                    gassmb.FUELPRICE = Convert.ToString(dr["FUELPRICE"]);
                    gassmb.FUELPRICE_AGIO = Convert.ToString(dr["FUELPRICE_AGIO"]);

                    gassmb.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    gassmb.REMARK = Convert.ToString(dr["REMARK"]);
                   
                    
                    gassmb.RATEDFUEL = Convert.ToString(dr["RATEDFUEL"]);
                    gassmb.OVERLOADMIL = Convert.ToString(dr["OVERLOADMIL"]);
                    gassmb.FUELRATE = Convert.ToString(dr["FUELRATE"]);
                    gassmb.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    // SAVEAMOUNT, RatedFuelAmount and FuelRemain are the computed columns from
                    // GetDataList, so any query passed here must select them or these lookups
                    // fail.
                    gassmb.SAVEAMOUNT = Convert.ToString(dr["SAVEAMOUNT"]);

                    gassmb.RatedFuelAmount = Convert.ToString(dr["RatedFuelAmount"]);
                    gassmb.FuelRemain = Convert.ToString(dr["FuelRemain"]);
                    getdata.Add(gassmb);
                }
                dr.Close();
            }
            return getdata;
        }
        #endregion
        #region  加油机加油明细
        /// <summary>
        /// 得到加油机加油明细 列表 数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<ValreRel_FuelDateInputmb> GetFuelDateInputList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // inserted is 1 when BSNO holds a non-empty card GID, as after AddZALDERENFuel. It is
            // 0 when BSNO is NULL or empty, as after DelZALDERENFuel.
            strSql.Append(" select *,case when isnull(BSNO,'')<>'' then 1 else 0 end inserted  ");
            strSql.Append(" from tValreRel_FuelDateInput ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                // Without a usable sort, rows are ordered by CKR, then CH, then JYTIME.
                strSql.Append(" order by " + sortstring);
            }
            else strSql.Append(" order by CKR,CH,JYTIME");
            return SetFuelDateInputList(strSql);
        }
        /// <summary>
        /// 得到一个加油机加油明细对象实体 
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ValreRel_FuelDateInputmb GetFuelDateInputData(string condition)
        {
            ValreRel_FuelDateInputmb getdata = null;
            // This follows the same first-or-empty rule as GetData, where the first row is the
            // lowest by CKR, CH and JYTIME.
            List<ValreRel_FuelDateInputmb> msgetlist = GetFuelDateInputList(condition, "");
            if (msgetlist.Count > 0) getdata = msgetlist[0];
            if (getdata == null)
            {
                getdata = new ValreRel_FuelDateInputmb();
            }
            return getdata;
        }

        /// <summary>
        /// 数据转入
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ValreRel_FuelDateInputmb> SetFuelDateInputList(StringBuilder strSql)
        {
            List<ValreRel_FuelDateInputmb> getdata = new List<ValreRel_FuelDateInputmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_FuelDateInputmb gassmb = new ValreRel_FuelDateInputmb();
                    gassmb.GID = Convert.ToString(dr["GID"]);
                    gassmb.STATION = Convert.ToString(dr["STATION"]);
                    gassmb.BLSH = Convert.ToString(dr["BLSH"]);
                    gassmb.ZH = Convert.ToString(dr["ZH"]);
                    gassmb.KLX = Convert.ToString(dr["KLX"]);
                    gassmb.CKR = Convert.ToString(dr["CKR"]);
                    gassmb.CH = Convert.ToString(dr["CH"]);
                    gassmb.JH = Convert.ToString(dr["JH"]);
                    gassmb.YP = Convert.ToString(dr["YP"]);
                    gassmb.FUEL = Convert.ToString(dr["FUEL"]);
                    gassmb.PRICE = Convert.ToString(dr["PRICE"]);
                    gassmb.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    gassmb.YHED = Convert.ToString(dr["YHED"]);
                    gassmb.SS = Convert.ToString(dr["SS"]);
                    gassmb.YE = Convert.ToString(dr["YE"]);

                    gassmb.YY = Convert.ToString(dr["YY"]);
                    gassmb.DEPT = Convert.ToString(dr["DEPT"]);
                    gassmb.JYTIME = Convert.ToString(dr["JYTIME"]);
                    // inserted comes from the computed column and arrives as the text "1" or "0".
                    gassmb.inserted = Convert.ToString(dr["inserted"]);
                    
                    getdata.Add(gassmb);
                }
                dr.Close();
            }
            return getdata;
        }

        public static int AddZALDERENFuel(string GID, string FeeList)
        {
            int s = 0;
            StringBuilder strSqlInsert = new StringBuilder();
            // An empty FeeList skips the update and returns 0. Any other value is split by
            // SplitIdList, so FeeList must not be null.
            if (FeeList != "")
            {

                // Each id gets its own numbered parameter, so id values never enter the SQL text.
                // For example, "'A1','B2'" yields the ids A1 and B2 and the clause "GID
                // in(@FEE0,@FEE1)".
                List<string> ids = SplitIdList(FeeList);
                string[] names = new string[ids.Count];
                for (int i = 0; i < ids.Count; i++)
                {
                    names[i] = "@FEE" + i;
                }
                strSqlInsert.Append(" update tmswl_fueldateinput set BSNO=@GID where GID in(" + string.Join(",", names) + ") ");
                Database dbInsert = DatabaseFactory.CreateDatabase();
                DbCommand cmdInsert = dbInsert.GetSqlStringCommand(strSqlInsert.ToString());
                dbInsert.AddInParameter(cmdInsert, "@GID", DbType.String, GID ?? "");
                for (int i = 0; i < ids.Count; i++)
                {
                    dbInsert.AddInParameter(cmdInsert, names[i], DbType.String, ids[i]);
                }
                // Returns the number of pump rows whose BSNO was set to GID; ids that match no row
                // are not counted.
                s = dbInsert.ExecuteNonQuery(cmdInsert);
            }
            return s;
        }
        public static int DelZALDERENFuel(string FeeList)
        {
            int s = 0;
            StringBuilder strSqlInsert = new StringBuilder();
            if (FeeList != "")
            {
                List<string> ids = SplitIdList(FeeList);
                string[] names = new string[ids.Count];
                for (int i = 0; i < ids.Count; i++)
                {
                    names[i] = "@FEE" + i;
                }
                // Clearing BSNO to '' makes these rows show inserted = 0 and removes them from
                // MakeFuel's total.
                strSqlInsert.Append(" update tmswl_fueldateinput set BSNO='' where GID in(" + string.Join(",", names) + ") ");
                Database dbInsert = DatabaseFactory.CreateDatabase();
                DbCommand cmdInsert = dbInsert.GetSqlStringCommand(strSqlInsert.ToString());
                for (int i = 0; i < ids.Count; i++)
                {
                    dbInsert.AddInParameter(cmdInsert, names[i], DbType.String, ids[i]);
                }
                // Returns the number of pump rows that were unlinked.
                s = dbInsert.ExecuteNonQuery(cmdInsert);
            }
            return s;
        }

        /// <summary>
        /// Splits on commas and trims each item. It strips one pair of surrounding single quotes
        /// and turns doubled quotes back into single ones, so " 'A''1' " becomes A'1. Unquoted
        /// items are kept as trimmed, and empty items, such as the one in "A,,B", stay in the list
        /// as empty strings.
        /// </summary>
        private static List<string> SplitIdList(string list)
        {
            List<string> ids = new List<string>();
            foreach (string item in list.Split(','))
            {
                string id = item.Trim();
                if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                {
                    id = id.Substring(1, id.Length - 2).Replace("''", "'");
                }
                ids.Add(id);
            }
            return ids;
        }
        /// <summary>
        /// 计算加油卡实际加油量及差额
        /// </summary>
        /// <param name="GID">加油卡号</param>
        /// <returns></returns>
        public static int MakeFuel(string GID)
        {
            int s = 0;
            StringBuilder strSqlInsert = new StringBuilder();
            StringBuilder strSqlInsert2 = new StringBuilder();
            // An empty GID skips both updates and returns 0.
            if (GID != "")
            {
                //更新实际加油量
                strSqlInsert.Append(" update tmswl_adlfuel set RealFuel=isnull((select sum(FUEL) from tmswl_fueldateinput " +
                    " where isnull(bsno,'')<>'' and BSNO=@GID),0)" +
                    "  where GID=@GID");
                // RealFuel becomes the sum of FUEL over the pump rows linked to this card, or 0
                // when none are linked; for example, two linked rows of 30 and 50 give 80.
                Database dbInsert = DatabaseFactory.CreateDatabase();
                DbCommand cmdInsert = dbInsert.GetSqlStringCommand(strSqlInsert.ToString());
                dbInsert.AddInParameter(cmdInsert, "@GID", DbType.String, GID ?? "");
                // This statement must run before the second one, which reads RealFuel back through
                // VW_ZALDERENFuelDate.
                s = dbInsert.ExecuteNonQuery(cmdInsert);
                //计算差额=（额定加油数-实际加油数）*单价
                strSqlInsert2.Append(" update tmswl_adlfuel set Amount=((select RatedFuel from VW_ZALDERENFuelDate where GID=@GID" +
                    ")-(select RealFuel from VW_ZALDERENFuelDate where GID=@GID))*(FuelPrice_agio)" +
                    " where GID=@GID");
                // With RatedFuel 100, RealFuel 80 and FuelPrice_agio 7.00, Amount becomes 20 *
                // 7.00 = 140. If the view has no row for GID, the subqueries give NULL and Amount
                // is set to NULL.
                Database dbInsert2 = DatabaseFactory.CreateDatabase();
                DbCommand cmdInsert2 = dbInsert2.GetSqlStringCommand(strSqlInsert2.ToString());
                dbInsert2.AddInParameter(cmdInsert2, "@GID", DbType.String, GID ?? "");
                // s is overwritten here, so the method returns only the row count of the Amount
                // update.
                s = dbInsert2.ExecuteNonQuery(cmdInsert2);
            }
            return s;
        }
        #endregion
    }
}
