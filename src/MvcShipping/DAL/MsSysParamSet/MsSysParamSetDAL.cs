/*
 * Reads system parameter settings and their allowed display values from two tables through
 * Enterprise Library. The public query methods build SELECT text from a caller-supplied WHERE
 * fragment and an optional sort key. Each hands that text to a private mapper, which runs it on
 * the default database and copies every row into a model object, converting each column to a
 * string. GetData sits on top of GetDataList and reduces the list to a single record. No state is
 * kept between calls, and each query opens and disposes its own reader.
 */
namespace CalbeRo.MvcShipping.DAL.MsSysParamSet
{
    using CalbeRo.Areas.CommMng.Models;
    using CalbeRo.MvcShipping.Models.MsSysParamSet;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;

    public class MsSysParamSetDAL
    {
        /// <summary>
        /// Returns the first matching row in PARAMTYPE, PARAMNAME order, or a new empty SysParamSet
        /// when nothing matches, so callers never receive null. Because sort is passed as null
        /// here, the default ordering always decides which row comes first.
        /// </summary>
        public static SysParamSet GetData(string condition)
        {
            SysParamSet set = null;
            List<SysParamSet> dataList = GetDataList(condition, null);
            if (dataList.Count > 0)
            {
                set = dataList[0];
            }
            if (set == null)
            {
                set = new SysParamSet();
            }
            return set;
        }

        public static List<SysParamSet> GetDataList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,PARAMNAME,PARAMTYPE,PARAMDESCRIPTION,PARAMVALUE,MODIFIEDUSER,MODIFIEDTIME");
            // The correlated lookup fills DISPVALUE from the value-table row that has the same
            // name and value. No match yields NULL, which the mapper turns into an empty string.
            // More than one match makes the scalar subquery fail.
            strSql.Append(",(select DISPVALUE from sys_parameter_value where PARAMNAME=sys_param_set.PARAMNAME and PARAMVALUE=sys_param_set.PARAMVALUE) DISPVALUE");
            strSql.Append(" from sys_param_set  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended verbatim, so it must be a complete SQL predicate over
                // sys_param_set columns. A null or empty condition returns every row.
                strSql.Append(" where " + strCondition);
            }
            string str = DatasetSort.Getsortstring(sort);
            // A sort string that is empty or only whitespace falls back to the fixed PARAMTYPE,
            // PARAMNAME ordering below.
            if (!string.IsNullOrEmpty(str) && (str.Trim() != ""))
            {
                strSql.Append(" order by " + str);
            }
            else
            {
                strSql.Append(" order by PARAMTYPE,PARAMNAME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Uses the same query pattern as GetDataList, but reads the value table directly and
        /// returns each allowed value with its display text.
        /// </summary>
        public static List<SysParamValue> GetParamValueList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,PARAMNAME,PARAMTYPE,PARAMDESCRIPTION,DISPVALUE,PARAMVALUE");
            strSql.Append(" from sys_parameter_value  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(str) && (str.Trim() != ""))
            {
                strSql.Append(" order by " + str);
            }
            else
            {
                strSql.Append(" order by PARAMTYPE,PARAMNAME");
            }
            return SetParamValueData(strSql);
        }

        private static List<SysParamSet> SetData(StringBuilder strSql)
        {
            List<SysParamSet> list = new List<SysParamSet>();
            // CreateDatabase without a name uses the default configured database. The using block
            // disposes the reader even if a row conversion throws.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    SysParamSet item = new SysParamSet();
                    // Convert.ToString turns DBNull into an empty string, so none of the mapped
                    // properties is ever null.
                    item.GID = Convert.ToString(reader["GID"]);
                    item.PARAMNAME = Convert.ToString(reader["PARAMNAME"]);
                    item.PARAMTYPE = Convert.ToString(reader["PARAMTYPE"]);
                    item.PARAMDESCRIPTION = Convert.ToString(reader["PARAMDESCRIPTION"]);
                    item.PARAMVALUE = Convert.ToString(reader["PARAMVALUE"]);
                    item.DISPVALUE = Convert.ToString(reader["DISPVALUE"]);
                    item.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }

        private static List<SysParamValue> SetParamValueData(StringBuilder strSql)
        {
            List<SysParamValue> list = new List<SysParamValue>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    SysParamValue item = new SysParamValue();
                    item.GID = Convert.ToString(reader["GID"]);
                    item.PARAMNAME = Convert.ToString(reader["PARAMNAME"]);
                    item.DISPVALUE = Convert.ToString(reader["DISPVALUE"]);
                    item.PARAMDESCRIPTION = Convert.ToString(reader["PARAMDESCRIPTION"]);
                    item.PARAMVALUE = Convert.ToString(reader["PARAMVALUE"]);
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }
    }
}
