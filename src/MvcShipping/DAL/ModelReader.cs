/*
 * Maps data-reader rows onto new instances of a model type and copies values between models by
 * property name. Both GetList overloads hand their reader to Read, which resolves each column to a
 * property once and then fills one object per row through ToType. Copy reuses ToType to convert
 * model-to-model values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.MvcShipping.DAL
{
    /// <summary>
    /// 把查询结果的每一行读成一个数据类：列名与类的公共可写属性同名(不分大小写)时赋值，空值(NULL)保持属性的默认值。
    /// 日期读到字符串属性时为"yyyy-MM-dd"(有时间时为"yyyy-MM-dd HH:mm:ss")。
    /// </summary>
    internal static class ModelReader
    {
        public static List<T> GetList<T>(string sql) where T : new()
        {
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, sql))
            {
                return Read<T>(dr);
            }
        }

        public static List<T> GetList<T>(Database db, DbCommand cmd) where T : new()
        {
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                return Read<T>(dr);
            }
        }

        private static List<T> Read<T>(IDataReader dr) where T : new()
        {
            List<T> list = new List<T>();
            // columns holds one resolved property per column ordinal, or null for a column with no
            // usable property. Properties are therefore looked up once per result set rather than
            // once per row.
            PropertyInfo[] columns = new PropertyInfo[dr.FieldCount];
            for (int i = 0; i < dr.FieldCount; i++)
            {
                PropertyInfo p;
                try
                {
                    // A case-insensitive lookup throws AmbiguousMatchException when two properties
                    // differ only in case. The fallback then takes the one whose name matches the
                    // column exactly, and none if neither does.
                    p = typeof(T).GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                }
                catch (AmbiguousMatchException)
                {
                    p = typeof(T).GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance);
                }
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                    columns[i] = p;
            }
            while (dr.Read())
            {
                T item = new T();
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] == null || dr.IsDBNull(i))
                        continue;
                    columns[i].SetValue(item, ToType(dr.GetValue(i), columns[i].PropertyType), null);
                }
                list.Add(item);
            }
            // The reader is closed here, before the caller's using block disposes it.
            dr.Close();
            return list;
        }

        /// <summary>
        /// 把一个数据类的字段按同名复制到另一个数据类(不含基类HcUtility.Core的表名、操作状态)；空值和转不过去的值略过
        /// </summary>
        public static T Copy<T>(object source) where T : new()
        {
            T target = new T();
            foreach (PropertyInfo p in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || p.GetIndexParameters().Length > 0 || p.DeclaringType.Namespace == "HcUtility.Core")
                    continue;
                PropertyInfo q = typeof(T).GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (q == null || !q.CanWrite || q.DeclaringType.Namespace == "HcUtility.Core")
                    continue;
                object value = p.GetValue(source, null);
                if (value == null)
                    continue;
                // In Read a ToType error reaches the caller, but here a failed conversion only
                // leaves that property at the value new T() gave it.
                try
                {
                    q.SetValue(target, ToType(value, q.PropertyType), null);
                }
                catch (Exception)
                {
                }
            }
            return target;
        }

        private static object ToType(object value, Type type)
        {
            // Nullable types are unwrapped, so an int? property converts as int and a bool?
            // property gets the bool rules below.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(string))
            {
                if (value is DateTime)
                {
                    DateTime d = (DateTime)value;
                    // DateTime.MinValue maps to a null string, so the property ends up null rather
                    // than holding a year-one date.
                    if (d == DateTime.MinValue)
                        return null;
                    return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd") : d.ToString("yyyy-MM-dd HH:mm:ss");
                }
                if (value is byte[])
                    return Convert.ToBase64String((byte[])value);
                return Convert.ToString(value);
            }
            if (target == typeof(bool))
            {
                string s = Convert.ToString(value).Trim();
                // Only "1" or "true" in any case, after trimming, gives true. "0", "yes" and every
                // other text give false.
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (target == typeof(decimal) && value is byte[])
            {
                byte[] b = (byte[])value;
                long n = 0;
                // The bytes are read big-endian, first byte highest, so {1, 0} gives 256. Past
                // eight bytes the earliest bytes shift out of the long.
                foreach (byte x in b) n = (n << 8) | x;
                return (decimal)n;
            }
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt32(value));
            // ChangeType throws when no conversion exists, for example text that is not a number
            // going into an int.
            return Convert.ChangeType(value, target);
        }
    }
}
