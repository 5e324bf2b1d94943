/*
 * Reads mileage records from the tMsMlieage table, either row by row or summed per truck, and
 * lists the trucks in tValreRelTruck for selection. Each public query method builds a SQL string
 * and hands it to a private reader method that opens the default Enterprise Library database and
 * maps each row onto a model. The caller's condition text goes into the WHERE clause as written,
 * so it must be valid SQL against tMsMlieage's columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

using CalbeRo.Areas.TruckMng.Models.MsMlieage;
using MsMlieageModel = CalbeRo.Areas.TruckMng.Models.MsMlieage.MsMlieage;

namespace CalbeRo.Areas.TruckMng.DAL.MsMlieage
{
    /// <summary>
    /// Holds no state; every call creates its own database object and reader and closes them before
    /// returning.
    /// </summary>
    public class MsMlieageDAL
    {
        #region  参照 REF[010]

        /// <summary>
        /// 获取响应对象列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsMlieageModel> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("SerialNo,TruckNo,");
            // The correlated subquery looks up the truck's spec for each mileage row and exposes
            // it as TruckNo_Ref; it must match at most one tValreRelTruck row per TruckNo, and a
            // row with no match yields NULL.
            strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tMsMlieage.TruckNo) as TruckNo_Ref");
            strSql.Append(",RptDate,TotalMil,HeavyMileage,EmptyMileage,TransVolume,AroundTon");
            strSql.Append(" from tMsMlieage  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // An empty or null condition selects every row in the table.
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取响应对象列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsMlieageSum> GetDataListSum(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("TruckNo, sum(TotalMil) as TotalMil, sum(HeavyMileage) as HeavyMileage");
            strSql.Append(",sum(EmptyMileage) as EmptyMileage, sum(TransVolume) as TransVolume, sum(AroundTon) as AroundTon");
            strSql.Append(" from tMsMlieage  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The condition is placed before GROUP BY, so it filters individual rows before
            // summing. For example, two rows for one truck with TotalMil 10 and 15 produce a
            // single row with TotalMil 25.
            strSql.Append(" group by TruckNo ");
            return SetDataSum(strSql);
        }

        /// <summary>
        /// 获取单条响应数据
        /// </summary>
        public static MsMlieageModel GetData(string condition)
        {
            // With no ORDER BY, the first row is whichever the database returns first; when
            // nothing matches, a new empty model comes back instead of null.
            List<MsMlieageModel> ls = GetDataList(condition);
            if (ls.Count > 0)
                return ls[0];
            else
                return new MsMlieageModel();
        }

              /// <summary>
        /// 组织数据
        /// </summary>
        /// <param name="strSql">语句</param>
        private static List<MsMlieageModel> SetData(StringBuilder strSql)
        {

            List<MsMlieageModel> list = new List<MsMlieageModel>();

            // CreateDatabase with no name uses the default connection configured for the
            // application.
            Database dbo = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = dbo.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (idr.Read())
                {
                    MsMlieageModel m = new MsMlieageModel();
                    // The column names read here must match the select list and aliases built in
                    // GetDataList. Convert.ToDecimal fails on a DBNull value, so a NULL in any
                    // numeric column stops the whole read.
                    m.SerialNo = Convert.ToDecimal(idr["SerialNo"]);
                    m.TruckNo = Convert.ToString(idr["TruckNo"]);
                    m.TruckNo_Ref = Convert.ToString(idr["TruckNo_Ref"]);
                    m.RptDate = Convert.ToString(idr["RptDate"]);
                    m.TotalMil = Convert.ToDecimal(idr["TotalMil"]);
                    m.HeavyMileage = Convert.ToDecimal(idr["HeavyMileage"]);
                    m.EmptyMileage = Convert.ToDecimal(idr["EmptyMileage"]);
                    m.TransVolume = Convert.ToDecimal(idr["TransVolume"]);
                    m.AroundTon = Convert.ToDecimal(idr["AroundTon"]);
                    list.Add(m);
                }
                idr.Close();
            }
            return list;

        }

        /// <summary>
        /// 组织数据
        /// </summary>
        /// <param name="strSql">语句</param>
        private static List<MsMlieageSum> SetDataSum(StringBuilder strSql)
        {

            List<MsMlieageSum> list = new List<MsMlieageSum>();

            Database dbo = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = dbo.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (idr.Read())
                {
                    MsMlieageSum m = new MsMlieageSum();
                    m.TruckNo = Convert.ToString(idr["TruckNo"]);
                    // Each name read here is an alias from GetDataListSum; a truck whose values in
                    // a column are all NULL sums to NULL and fails this conversion.
                    m.TotalMil = Convert.ToDecimal(idr["TotalMil"]);
                    m.HeavyMileage = Convert.ToDecimal(idr["HeavyMileage"]);
                    m.EmptyMileage = Convert.ToDecimal(idr["EmptyMileage"]);
                    m.TransVolume = Convert.ToDecimal(idr["TransVolume"]);
                    m.AroundTon = Convert.ToDecimal(idr["AroundTon"]);
                    list.Add(m);
                }
                idr.Close();
            }
            return list;

        }
        #endregion

        #region  [Key]统计数据
        /// <summary>
        /// 统计数据
        /// </summary>
        internal static List<MsMlieageRefValreRelTruck> GetTruckNoList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CodeAndName joins the two values with a hyphen, so truck T01 with spec X reads
            // T01-X.
            strSql.Append("       TruckNo,TruckSpec,TruckNo + '-' + TruckSpec as CodeAndName");
            strSql.Append("  from tValreRelTruck");

            List<MsMlieageRefValreRelTruck> list = new List<MsMlieageRefValreRelTruck>();

            Database dbo = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = dbo.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    // Every truck row in tValreRelTruck is returned, since this query has no
                    // condition or ordering.
                    MsMlieageRefValreRelTruck m = new MsMlieageRefValreRelTruck();
                    m.TruckNo = Convert.ToString(idr["TruckNo"]);
                    m.TruckSpec = Convert.ToString(idr["TruckSpec"]);
                    m.CodeAndName = Convert.ToString(idr["CodeAndName"]);
                    list.Add(m);
                }
                idr.Close();
            }
            return list;
        }
        #endregion
    }
}
