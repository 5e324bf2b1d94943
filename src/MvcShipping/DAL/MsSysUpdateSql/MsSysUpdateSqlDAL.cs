/*
 * Reads rows of sys_update_sql into SysUpdateSql models. GetDataList builds a SELECT from a
 * caller-supplied filter and sort. SetData runs it against the default Enterprise Library database
 * and maps each row. GetData narrows the result to its first row. Nothing is kept between calls,
 * and each call opens and disposes its own reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

using CalbeRo.MvcShipping.Models.MsSysUpdateSql;


namespace CalbeRo.MvcShipping.DAL.MsSysUpdateSql
{
    
    public class MsSysUpdateSqlDAL
    {
        public static List<SysUpdateSql> GetDataList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT [GID],[SQLVER],[SORT],[SQLTEXT],[REMARKS],");
            // INPUTBYREF shows the SHOWNAME of the [user] row whose GID equals INPUTBY; ISNULL
            // falls back to the raw INPUTBY value when no user matches or the name is null.
            strSql.Append("[INPUTBY],[INPUTTIME],ISNULL((select SHOWNAME from [user] where GID=sys_update_sql.INPUTBY),INPUTBY) as INPUTBYREF");
            // The constant 1=1 lets the optional filter always be joined with a leading "and",
            // whether or not it is present.
            strSql.Append(" from sys_update_sql where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended verbatim, so it must already be a complete SQL
                // predicate such as a column comparison.
                strSql.Append(" and " + strCondition);
            }
            //排序条件
            string ordersql = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(ordersql))
            {
                strSql.Append(" order by " + ordersql);
            }
            else
            {
                // Used when the sort helper returns nothing, so that the highest SQLVER comes
                // first.
                strSql.Append(" order by SQLVER DESC");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 根据条件获取数据
        /// </summary>
        /// <param name="condition">帅选条件</param>
        /// <returns>SysUpdateSql</returns>
        public static SysUpdateSql GetData(string condition)
        {
            // Never returns null: with no rows it hands back a fresh SysUpdateSql. With several
            // rows, the first under GetDataList's order wins, which without a sort is the highest
            // SQLVER.
            SysUpdateSql result = null;
            List<SysUpdateSql> list = GetDataList(condition);
            if (list.Count > 0)
                result = list[0];
            if (result == null)
            {
                result = new SysUpdateSql();
            }
            return result;
        }
        private static List<SysUpdateSql> SetData(StringBuilder strSql)
        {
            List<SysUpdateSql> list = new List<SysUpdateSql>();
            // CreateDatabase with no name uses the default database from the Enterprise Library
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader read = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (read.Read())
                {
                    SysUpdateSql mdl = new SysUpdateSql();
                    mdl.GID = Convert.ToString(read["GID"]);
                    mdl.SQLVER = Convert.ToString(read["SQLVER"]);
                    // A null SORT leaves the property at its default; Convert.ToInt16 throws for a
                    // value outside -32768..32767.
                    if (read["SORT"] != DBNull.Value) mdl.SORT = Convert.ToInt16(read["SORT"]);
                    // Convert.ToString turns DBNull into an empty string, so null text columns
                    // arrive as "" rather than null.
                    mdl.SQLTEXT = Convert.ToString(read["SQLTEXT"]);
                    mdl.REMARKS = Convert.ToString(read["REMARKS"]);
                    mdl.INPUTBY = Convert.ToString(read["INPUTBY"]);
                    mdl.INPUTBYREF = Convert.ToString(read["INPUTBYREF"]);
                    // Uses the 24-hour clock, so half past two in the afternoon becomes 14:30:00
                    // in the time part; a null INPUTTIME leaves the property unset.
                    if (read["INPUTTIME"] != DBNull.Value) mdl.INPUTTIME = Convert.ToDateTime(read["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    list.Add(mdl);
                }
                read.Close();
            }

            return list;
        }
    }
}
