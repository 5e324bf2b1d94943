/*
 * Every public Save and Delete ends in Run. Run opens one connection and transaction on the named
 * or default Enterprise Library database, runs each model through Execute, then the SaveMore hook,
 * then any extra SQL strings, and commits all of them or rolls all of them back. Execute reflects
 * the model's [ModelDB] properties into Column records and picks the columns for INSERT, SET and
 * WHERE from their flags. It binds each value as a numbered parameter, and reads an auto-numbered
 * key back into the model after an insert. Failures are not thrown; they come back as a DBResult
 * with Success false and the error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace HcUtility.Core
{
    /// <summary>
    /// Saves and deletes models: each model becomes an INSERT, UPDATE or DELETE on its TableName,
    /// built from its [ModelDB] properties, and every statement of one call runs in one
    /// transaction on the default database.
    /// </summary>
    public class ModelObjectDB
    {
        public const string SaveSuccessMessage = "保存成功";
        public const string DeleteSuccessMessage = "删除成功";

        public DBResult Save(ModelObjectBase data)
        {
            // The empty name makes Run use the default database.
            return Save(data, string.Empty);
        }

        /// <summary>Saves the model into the database of the connection string named dbName (a company's
        /// DBNAME, as SubCompSave gives it; the callers that give "" save into the default one).</summary>
        public DBResult Save(ModelObjectBase data, string dbName)
        {
            // No fixed operation is passed, so the model's own flag or screen status decides
            // between insert, update, delete and nothing.
            return Run(new List<ModelObjectBase> { data }, null, new string[0], SaveSuccessMessage, dbName);
        }

        public DBResult Save(IEnumerable<ModelObjectBase> dataList)
        {
            return Save(dataList, string.Empty);
        }

        public DBResult Save(IEnumerable<ModelObjectBase> dataList, string sql)
        {
            // Here the string is one extra SQL statement, not a database name as in the
            // single-model overload. It runs after all models in the same transaction, and null or
            // empty means none.
            return Run(new List<ModelObjectBase>(dataList), null, string.IsNullOrEmpty(sql) ? new string[0] : new[] { sql }, SaveSuccessMessage);
        }

        public DBResult Delete(ModelObjectBase data)
        {
            return Delete(data, new string[0]);
        }

        /// <summary>Deletes the model's row; the given statements run after it in the same transaction.</summary>
        public DBResult Delete(ModelObjectBase data, params string[] sqls)
        {
            // A fixed Delete overrides the model's own status, so the row is deleted even when the
            // model is marked for insert or edit.
            return Run(new List<ModelObjectBase> { data }, DbOperationType.Delete, sqls, DeleteSuccessMessage);
        }

        /// <summary>Deletes the model's row for the given user.</summary>
        public DBResult Delete(ModelObjectBase data, string userId)
        {
            return Delete(data);
        }

        /// <summary>Deletes the model's row, then runs the given statements, in one transaction.</summary>
        public DBResult Delete(ModelObjectBase data, string userId, bool log, params string[] sqls)
        {
            // A null array becomes empty so that the loop over statements in Run does not throw.
            return Delete(data, sqls ?? new string[0]);
        }

        public DBResult Delete(IEnumerable<ModelObjectBase> dataList)
        {
            return Run(new List<ModelObjectBase>(dataList), DbOperationType.Delete, new string[0], DeleteSuccessMessage);
        }

        /// <summary>
        /// Steps run in this order: models, SaveMore, extra statements, commit. Any exception rolls
        /// back everything done so far, including earlier models, and is reported in the result. An
        /// empty list commits nothing and still reports success.
        /// </summary>
        DBResult Run(List<ModelObjectBase> dataList, DbOperationType? operation, string[] sqls, string successMessage, string dbName = "")
        {
            DBResult result = new DBResult();
            // dbName is the name of a connection string in the data configuration.
            Database db = string.IsNullOrEmpty(dbName) ? DatabaseFactory.CreateDatabase() : DatabaseFactory.CreateDatabase(dbName);
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (ModelObjectBase data in dataList)
                    {
                        // Null entries are skipped without error.
                        if (data == null)
                            continue;
                        // A fixed operation wins. Otherwise OperationOf decides, and a model that
                        // comes out as None is left out.
                        DbOperationType op = operation ?? OperationOf(data);
                        if (op != DbOperationType.None)
                            Execute(db, transaction, data, op);
                    }
                    SaveMore(db, transaction, dataList, operation);
                    foreach (string sql in sqls)
                    {
                        // Null, empty and whitespace-only statements are skipped.
                        if (!string.IsNullOrEmpty(sql) && sql.Trim().Length > 0)
                            db.ExecuteNonQuery(db.GetSqlStringCommand(sql), transaction);
                    }
                    transaction.Commit();
                    result.Success = true;
                    result.Message = successMessage;
                }
                catch (Exception ex)
                {
                    // A failing rollback is ignored so that the first error's message is the one
                    // returned.
                    try { transaction.Rollback(); }
                    catch (Exception) { }
                    result.Success = false;
                    result.Message = ex.Message;
                }
            }
            return result;
        }

        /// <summary>Further statements of the same save, run in its transaction (the bill saver adds the body rows).</summary>
        protected virtual void SaveMore(Database db, DbTransaction transaction, List<ModelObjectBase> dataList, DbOperationType? operation)
        {
        }

        /// <summary>The model's own operation, else the one its screen status stands for.</summary>
        protected static DbOperationType OperationOf(ModelObjectBase data)
        {
            // An explicit DbOperationType wins over the screen status: status "E" with
            // DbOperationType Delete deletes the row.
            if (data.DbOperationType != DbOperationType.None)
                return data.DbOperationType;
            switch (data.ModelUIStatus)
            {
                case "I": return DbOperationType.Insert;
                case "E": return DbOperationType.Update;
                case "D": return DbOperationType.Delete;
                // Any other status, empty included, gives None, and Run skips the model.
                default: return DbOperationType.None;
            }
        }

        /// <summary>
        /// Pairs a mapped property with the first ModelDB attribute found on it.
        /// </summary>
        class Column
        {
            public PropertyInfo Property;
            public ModelDBAttribute Attribute;

            public bool IsKey
            {
                // Primary and Where-flagged columns make up the WHERE of updates and deletes, and
                // are never put in SET.
                get { return Attribute.IsPrimary || (Attribute.MDBType & ModelDBOprationType.Where) != 0; }
            }

            public bool Inserted
            {
                get
                {
                    // Only a number can be an identity that the database fills; a text key flagged so
                    // is written with the value that the code gives it (left to the database while empty).
                    if ((Attribute.MDBType & ModelDBOprationType.Identity) != 0 && Property.PropertyType != typeof(string))
                        return false;
                    // Outside that case, primary keys and Insert-flagged columns are written on
                    // insert.
                    return Attribute.IsPrimary || (Attribute.MDBType & ModelDBOprationType.Insert) != 0;
                }
            }

            public bool Updated
            {
                // Key columns are never updated, even when they also carry the Update flag.
                get { return !IsKey && (Attribute.MDBType & ModelDBOprationType.Update) != 0; }
            }
        }

        static List<Column> ColumnsOf(Type type)
        {
            List<Column> columns = new List<Column>();
            // Only public instance properties are mapped, and attributes inherited from base
            // classes count.
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers and write-only properties are skipped because values are read with
                // GetValue(data, null).
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                object[] attributes = property.GetCustomAttributes(typeof(ModelDBAttribute), true);
                if (attributes.Length == 0)
                    continue;
                // Only the first ModelDB attribute on a property is used.
                columns.Add(new Column { Property = property, Attribute = (ModelDBAttribute)attributes[0] });
            }
            return columns;
        }

        /// <summary>Runs the model's INSERT, UPDATE or DELETE in the transaction.</summary>
        protected static void Execute(Database db, DbTransaction transaction, ModelObjectBase data, DbOperationType operation)
        {
            string table = data.TableName;
            // A model with no TableName throws, and Run turns that into a failed result.
            if (string.IsNullOrEmpty(table))
                throw new InvalidOperationException(data.GetType().Name + " 没有设置表名(TableName)");
            List<Column> columns = ColumnsOf(data.GetType());
            // The command text stays empty until all parameters are added, then it is set at the
            // end.
            DbCommand command = db.GetSqlStringCommand(string.Empty);
            StringBuilder sql = new StringBuilder();
            // One counter serves all clauses, so names never repeat. An update with one key and
            // two updated columns gets @p0 in WHERE and @p1, @p2 in SET.
            int index = 0;
            // A lone key that is still 0 is the table's identity: the database gives it, and the
            // model reads it back (a new record starts at 0 until an id is assigned); a lone text
            // key still empty takes a new Guid, unless it is flagged as the table's identity.
            List<Column> keys = columns.FindAll(c => c.IsKey);
            // The key counts as the identity only when there is exactly one key, it is not a
            // CurrentTime_Double key, and its trimmed value is "", "0" or a numeric zero. An int
            // key of 0 or a decimal key "0.00" qualifies; a key of 5 does not and is written as
            // given.
            Column identity = keys.Count == 1
                && (keys[0].Attribute.MDBType & ModelDBOprationType.CurrentTime_Double) != ModelDBOprationType.CurrentTime_Double
                && (Convert.ToString(keys[0].Property.GetValue(data, null)) ?? "").Trim() is string unset
                && (unset == "" || unset == "0" || (IsNumeric(keys[0].Property.PropertyType) && Convert.ToDecimal(unset) == 0m)) ? keys[0] : null;
            // Clearing identity makes the new Guid get written like any key value, and no
            // SCOPE_IDENTITY is read back.
            if (operation == DbOperationType.Insert && identity != null && identity.Property.PropertyType == typeof(string)
                && (identity.Attribute.MDBType & ModelDBOprationType.Identity) == 0
                && (Convert.ToString(identity.Property.GetValue(data, null)) ?? "").Trim() == "")
            {
                identity.Property.SetValue(data, Guid.NewGuid().ToString(), null);
                identity = null;
            }

            if (operation == DbOperationType.Insert)
            {
                foreach (Column column in keys)
                {
                    // Both bits of the combined flag must be set. A key of this kind whose value
                    // is "" or "0" gets the current time as an OLE Automation double, and as its
                    // "R" round-trip text when the property is a string, so the value parses back
                    // exactly. This runs only on insert.
                    if ((column.Attribute.MDBType & ModelDBOprationType.CurrentTime_Double) == ModelDBOprationType.CurrentTime_Double
                        && Convert.ToString(column.Property.GetValue(data, null)) is string key && (key == "" || key == "0"))
                    {
                        double now = DateTime.Now.ToOADate();
                        column.Property.SetValue(data, column.Property.PropertyType == typeof(string) ? (object)now.ToString("R") : Convert.ChangeType(now, column.Property.PropertyType), null);
                    }
                }
                StringBuilder names = new StringBuilder();
                StringBuilder values = new StringBuilder();
                foreach (Column column in columns)
                {
                    // The identity is left out so that the database fills it.
                    if (!column.Inserted || column == identity)
                        continue;
                    string parameter = AddParameter(db, command, column, data, ref index);
                    if (names.Length > 0)
                    {
                        names.Append(",");
                        values.Append(",");
                    }
                    // The property name is used as the column name, so properties must be named
                    // exactly like their columns.
                    names.Append("[").Append(column.Property.Name).Append("]");
                    values.Append(parameter);
                }
                // A model with nothing to insert throws instead of running an insert with no
                // columns.
                if (names.Length == 0)
                    throw new InvalidOperationException(data.GetType().Name + " 没有可保存的字段");
                sql.Append("insert into ").Append(table).Append(" (").Append(names).Append(") values (").Append(values).Append(")");
            }
            else
            {
                StringBuilder where = new StringBuilder();
                foreach (Column column in columns)
                {
                    // Key values are taken from the model, so they must hold the row's current
                    // key; all keys are joined with AND.
                    if (!column.IsKey)
                        continue;
                    string parameter = AddParameter(db, command, column, data, ref index);
                    if (where.Length > 0)
                        where.Append(" and ");
                    where.Append("[").Append(column.Property.Name).Append("]=").Append(parameter);
                }
                // With no key columns the code throws instead of running an UPDATE or DELETE with
                // no WHERE, which would hit every row.
                if (where.Length == 0)
                    throw new InvalidOperationException(data.GetType().Name + " 没有设置主键");

                if (operation == DbOperationType.Update)
                {
                    StringBuilder set = new StringBuilder();
                    foreach (Column column in columns)
                    {
                        if (!column.Updated)
                            continue;
                        string parameter = AddParameter(db, command, column, data, ref index);
                        if (set.Length > 0)
                            set.Append(",");
                        set.Append("[").Append(column.Property.Name).Append("]=").Append(parameter);
                    }
                    // With nothing to set, the update is skipped without error and no SQL runs.
                    if (set.Length == 0)
                        return;
                    sql.Append("update ").Append(table).Append(" set ").Append(set).Append(" where ").Append(where);
                }
                else
                {
                    sql.Append("delete from ").Append(table).Append(" where ").Append(where);
                }
            }
            command.CommandText = sql.ToString();
            // SCOPE_IDENTITY is read in the same batch, so it returns the id made by this insert.
            // It comes back as a decimal and is converted to the key's type, with nullable types
            // unwrapped: a decimal 42 becomes int 42.
            if (operation == DbOperationType.Insert && identity != null)
            {
                command.CommandText += "; select SCOPE_IDENTITY()";
                object id = db.ExecuteScalar(command, transaction);
                // When the scalar is NULL the model keeps its unset key value.
                if (id != null && id != DBNull.Value)
                    identity.Property.SetValue(data, Convert.ChangeType(id, Nullable.GetUnderlyingType(identity.Property.PropertyType) ?? identity.Property.PropertyType), null);
                return;
            }
            db.ExecuteNonQuery(command, transaction);
        }

        static bool IsNumeric(Type type)
        {
            // Only Int16, Int32, Int64 and Decimal count as numeric here. A double key of zero
            // reaches the identity test only through its "0" text.
            switch (Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type))
            {
                case TypeCode.Int16: case TypeCode.Int32: case TypeCode.Int64: case TypeCode.Decimal: return true;
                default: return false;
            }
        }

        static string AddParameter(Database db, DbCommand command, Column column, ModelObjectBase data, ref int index)
        {
            string name = "@p" + index++;
            object value = column.Property.GetValue(data, null);
            // Nullable types are unwrapped, so an int? property binds as Int32.
            Type type = Nullable.GetUnderlyingType(column.Property.PropertyType) ?? column.Property.PropertyType;
            db.AddInParameter(command, name, DbTypeOf(type), ToDbValue(value));
            return name;
        }

        internal static DbType DbTypeOf(Type type)
        {
            // Enums bind as Int32, which matches ToDbValue sending their int value.
            if (type.IsEnum) return DbType.Int32;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String: return DbType.String;
            }
            if (type == typeof(Guid)) return DbType.Guid;
            if (type == typeof(byte[])) return DbType.Binary;
            // Types not listed bind as String, and ToDbValue sends non-primitive ones among them
            // as their ToString text.
            return DbType.String;
        }

        /// <summary>null and an unset date (DateTime.MinValue) are stored as NULL.</summary>
        internal static object ToDbValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is DateTime && (DateTime)value == DateTime.MinValue)
                return DBNull.Value;
            if (value.GetType().IsEnum)
                return Convert.ToInt32(value);
            Type type = value.GetType();
            // Values that are not primitive and not string, decimal, DateTime, Guid or byte[] are
            // sent as their ToString text, for example a DateTimeOffset.
            if (!type.IsPrimitive && !(value is string) && !(value is decimal) && !(value is DateTime) && !(value is Guid) && !(value is byte[]))
                return value.ToString();
            return value;
        }
    }
}
