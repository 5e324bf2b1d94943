using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Moves values between a table row and an entity whose public properties carry the table's
    /// column names. Used by the data access classes of whole-row tables (op_seae and the like).
    /// </summary>
    internal static class EntityRowMapper
    {
        /// <summary>
        /// Fills the entity's properties from the columns of the reader's current row that carry
        /// their names. NULL columns leave the property at its default.
        /// </summary>
        public static void Fill(object entity, IDataRecord record)
        {
            Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < record.FieldCount; i++)
            {
                if (!ordinals.ContainsKey(record.GetName(i)))
                {
                    ordinals.Add(record.GetName(i), i);
                }
            }
            foreach (PropertyInfo property in Properties(entity.GetType()))
            {
                int ordinal;
                if (ordinals.TryGetValue(property.Name, out ordinal) && !record.IsDBNull(ordinal))
                {
                    property.SetValue(entity, ChangeType(record.GetValue(ordinal), property.PropertyType), null);
                }
            }
        }

        /// <summary>
        /// Reads the first row of the query into a new entity; an empty entity when there is none.
        /// </summary>
        public static T ReadOne<T>(string sql, params SqlParameter[] parms) where T : new()
        {
            T entity = new T();
            using (SqlDataReader reader = CalbeRo.DataAccess.SqlHelper.ExecuteReader(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, parms))
            {
                if (reader.Read())
                {
                    Fill(entity, reader);
                }
            }
            return entity;
        }

        /// <summary>
        /// Reads the first row of the query into a new entity; null when there is none.
        /// </summary>
        public static T ReadOneOrNull<T>(string sql, params SqlParameter[] parms) where T : class, new()
        {
            using (SqlDataReader reader = CalbeRo.DataAccess.SqlHelper.ExecuteReader(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, parms))
            {
                if (reader.Read())
                {
                    T entity = new T();
                    Fill(entity, reader);
                    return entity;
                }
            }
            return null;
        }

        /// <summary>
        /// INSERT of every property of the entity as a column of the table, values as parameters.
        /// </summary>
        public static int Insert(string table, object entity, SqlTransaction trans)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            List<SqlParameter> parms = new List<SqlParameter>();
            foreach (PropertyInfo property in Properties(entity.GetType()))
            {
                columns.Append(columns.Length > 0 ? "," : "").Append("[").Append(property.Name).Append("]");
                values.Append(values.Length > 0 ? "," : "").Append("@").Append(property.Name);
                parms.Add(Parameter(property, entity));
            }
            string sql = "INSERT INTO " + table + " (" + columns + ") VALUES (" + values + ")";
            return Execute(sql, parms.ToArray(), trans);
        }

        /// <summary>
        /// UPDATE of every property of the entity but the key, on the row whose key column holds the
        /// entity's key value.
        /// </summary>
        public static int Update(string table, string key, object entity, SqlTransaction trans)
        {
            StringBuilder sets = new StringBuilder();
            List<SqlParameter> parms = new List<SqlParameter>();
            foreach (PropertyInfo property in Properties(entity.GetType()))
            {
                if (!property.Name.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    sets.Append(sets.Length > 0 ? "," : "").Append("[").Append(property.Name).Append("]=@").Append(property.Name);
                }
                parms.Add(Parameter(property, entity));
            }
            string sql = "UPDATE " + table + " SET " + sets + " WHERE [" + key + "]=@" + key;
            return Execute(sql, parms.ToArray(), trans);
        }

        /// <summary>
        /// Runs the callers' statements in one transaction: 1 when all ran, -1 (nothing kept) when one failed.
        /// </summary>
        public static int ExecuteAll(System.Collections.IEnumerable sqls)
        {
            using (SqlTransaction trans = CalbeRo.DataAccess.SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (object sql in sqls)
                    {
                        CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql.ToString(), null);
                    }
                    trans.Commit();
                    return 1;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }

        private static int Execute(string sql, SqlParameter[] parms, SqlTransaction trans)
        {
            if (trans != null)
            {
                return CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, parms);
            }
            return CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, parms);
        }

        /// <summary>
        /// INSERT of the entity's properties that are columns of the table (the others are left out).
        /// </summary>
        public static int InsertColumns(string table, object entity, SqlTransaction trans)
        {
            List<string> names = Columns(table, trans);
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            List<SqlParameter> parms = new List<SqlParameter>();
            foreach (PropertyInfo property in Properties(entity.GetType()))
            {
                if (!names.Contains(property.Name.ToUpperInvariant()))
                {
                    continue;
                }
                columns.Append(columns.Length > 0 ? "," : "").Append("[").Append(property.Name).Append("]");
                values.Append(values.Length > 0 ? "," : "").Append("@").Append(property.Name);
                parms.Add(Parameter(property, entity));
            }
            string sql = "INSERT INTO " + table + " (" + columns + ") VALUES (" + values + ")";
            return Execute(sql, parms.ToArray(), trans);
        }

        /// <summary>
        /// UPDATE of the entity's properties that are columns of the table, but the key, on the row
        /// whose key column holds the entity's key value; properties without a value (null, no date)
        /// leave their columns as they are.
        /// </summary>
        public static int UpdateColumns(string table, string key, object entity, SqlTransaction trans)
        {
            List<string> names = Columns(table, trans);
            StringBuilder sets = new StringBuilder();
            List<SqlParameter> parms = new List<SqlParameter>();
            foreach (PropertyInfo property in Properties(entity.GetType()))
            {
                if (!names.Contains(property.Name.ToUpperInvariant()) || Parameter(property, entity).Value == DBNull.Value)
                {
                    continue;
                }
                if (!property.Name.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    sets.Append(sets.Length > 0 ? "," : "").Append("[").Append(property.Name).Append("]=@").Append(property.Name);
                }
                parms.Add(Parameter(property, entity));
            }
            string sql = "UPDATE " + table + " SET " + sets + " WHERE [" + key + "]=@" + key;
            return Execute(sql, parms.ToArray(), trans);
        }

        /// <summary>The table's column names, upper case.</summary>
        private static List<string> Columns(string table, SqlTransaction trans)
        {
            string sql = "SELECT * FROM " + table + " WHERE 1>2";
            DataSet ds = trans != null
                ? CalbeRo.DataAccess.SqlHelper.ExecuteDataset(trans, CommandType.Text, sql, null)
                : CalbeRo.DataAccess.SqlHelper.ExecuteDataset(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, null);
            List<string> names = new List<string>();
            foreach (DataColumn column in ds.Tables[0].Columns)
            {
                names.Add(column.ColumnName.ToUpperInvariant());
            }
            return names;
        }

        private static SqlParameter Parameter(PropertyInfo property, object entity)
        {
            object value = property.GetValue(entity, null);
            // DateTime.MinValue is the entities' "no date"; SQL Server's datetime cannot hold it.
            if (value == null || (value is DateTime && (DateTime)value == DateTime.MinValue))
            {
                value = DBNull.Value;
            }
            return new SqlParameter("@" + property.Name, value);
        }

        private static IEnumerable<PropertyInfo> Properties(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                    && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid)))
                {
                    yield return property;
                }
            }
        }

        private static object ChangeType(object value, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value))
            {
                return value;
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, Convert.ToInt32(value));
            }
            if (t == typeof(string))
            {
                return value.ToString();
            }
            if (t == typeof(bool) && value is string)
            {
                string s = ((string)value).Trim();
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
