/*
 * Maps TopZenmerioEntity to the op_zenmerio table by reflection: every public property is treated
 * as a column of the same name. The cached Columns array drives all three operations: reading a
 * row in GetID, building the INSERT in InserInfo, and building the UPDATE in UpdateInfo. Every
 * write goes through Execute, which runs it in its own transaction, rolls back on failure and
 * rethrows. Callers therefore get 1 or an exception, never a negative code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 海运进口(进口业务)主表 op_zenmerio;每个字段与 TopZenmerioEntity 的同名属性对应
    /// </summary>
    public class SeaImportInfoDA
    {
        private const string SQL_SELECT_BY_BSNO = "SELECT * FROM op_zenmerio WHERE BSNO=@BSNO";

        /// <summary>
        /// Computed once per type load. It includes read-only properties, which are skipped when
        /// reading but still become INSERT and UPDATE columns, so every public property needs a
        /// matching table column.
        /// </summary>
        private static readonly PropertyInfo[] Columns = typeof(TopZenmerioEntity).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        /// <summary>
        /// 按业务编号取业务;没有该业务时返回的实体BSNO为null
        /// </summary>
        /// <param name="strBSNO">业务编号</param>
        /// <returns></returns>
        public TopZenmerioEntity GetID(string strBSNO)
        {
            // An entity is returned even when no row matches; its members then keep their
            // constructor defaults.
            TopZenmerioEntity entity = new TopZenmerioEntity();
            SqlParameter parm = new SqlParameter("@BSNO", SqlDbType.VarChar, 100);
            parm.Value = (object)strBSNO ?? DBNull.Value;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_BSNO, new SqlParameter[] { parm }))
            {
                if (dr.Read())
                {
                    foreach (PropertyInfo property in Columns)
                    {
                        if (!property.CanWrite)
                            continue;
                        // This lookup is case-insensitive and does not throw. A property with no
                        // matching column stays at its default, or at "" if it is a string.
                        int ordinal = GetOrdinal(dr, property.Name);
                        object value = ordinal < 0 || dr.IsDBNull(ordinal) ? null : dr.GetValue(ordinal);
                        if (value != null)
                            property.SetValue(entity, Convert.ChangeType(value, property.PropertyType), null);
                        else if (property.PropertyType == typeof(string))
                            property.SetValue(entity, "", null);
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// A linear scan by name that returns -1 instead of throwing, as IDataRecord.GetOrdinal
        /// would for a missing column; it costs FieldCount comparisons per property.
        /// </summary>
        private static int GetOrdinal(IDataRecord dr, string name)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                if (String.Equals(dr.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 新增业务
        /// </summary>
        /// <param name="entity">业务</param>
        /// <param name="strUserID">操作人</param>
        /// <returns>1成功,负数失败</returns>
        public int InserInfo(TopZenmerioEntity entity, string strUserID)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            StringBuilder names = new StringBuilder();
            StringBuilder values = new StringBuilder();
            // For properties BSNO and CREATETIME, this builds "INSERT INTO
            // op_zenmerio(BSNO,CREATETIME) VALUES(@BSNO,@CREATETIME)", with one parameter per
            // name.
            foreach (PropertyInfo property in Columns)
            {
                if (names.Length > 0) { names.Append(","); values.Append(","); }
                names.Append(property.Name);
                values.Append("@").Append(property.Name);
                parms.Add(CreateParameter(property, entity));
            }
            return Execute("INSERT INTO op_zenmerio(" + names + ") VALUES(" + values + ")", parms);
        }

        /// <summary>
        /// 修改业务(按业务编号)
        /// </summary>
        /// <param name="entity">业务</param>
        /// <param name="strUserID">操作人</param>
        /// <returns>1成功,负数失败</returns>
        public int UpdateInfo(TopZenmerioEntity entity, string strUserID)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            StringBuilder sets = new StringBuilder();
            foreach (PropertyInfo property in Columns)
            {
                // Every property gets a parameter, including BSNO, which the WHERE clause needs,
                // and CREATETIME.
                parms.Add(CreateParameter(property, entity));
                // BSNO is the key and CREATETIME is left out of SET, so an update never changes
                // them. Every other column is overwritten, and unset values are written as NULL.
                if (property.Name == "BSNO" || property.Name == "CREATETIME")
                    continue;
                if (sets.Length > 0) sets.Append(",");
                sets.Append(property.Name).Append("=@").Append(property.Name);
            }
            // Execute ignores the affected-row count, so a BSNO that matches no row still returns
            // 1.
            return Execute("UPDATE op_zenmerio SET " + sets + " WHERE BSNO=@BSNO", parms);
        }

        /// <summary>
        /// DateTime.MinValue, the value of an unset DateTime, is sent as NULL because year 1 lies
        /// below the range of SQL Server's datetime type. Null references also become DBNull.
        /// </summary>
        private static SqlParameter CreateParameter(PropertyInfo property, TopZenmerioEntity entity)
        {
            object value = property.GetValue(entity, null);
            if (value is DateTime && (DateTime)value == DateTime.MinValue)
                value = null;
            return new SqlParameter("@" + property.Name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Returns 1 after a commit. On failure it rolls back and rethrows, so the -2 assigned
        /// there never reaches a caller.
        /// </summary>
        private static int Execute(string strSql, List<SqlParameter> parms)
        {
            int iResult = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, parms.ToArray());
                    trans.Commit();
                    iResult = 1;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    iResult = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either commit or rollback, even while the exception is
                    // propagating.
                    SqlHelper.CloseConnection();
                }
            }
            return iResult;
        }

        /// <summary>
        /// 执行SQL语句,返回数据集
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 锁定费用状态
        /// </summary>
        /// <param name="tempBSNO">业务编号</param>
        /// <returns>1成功</returns>
        public int LockFeeStatus(string tempBSNO)
        {
            return SetFeeStatus(tempBSNO, true);
        }

        /// <summary>
        /// 解锁费用状态
        /// </summary>
        /// <param name="tempBSNO">业务编号</param>
        /// <returns>1成功</returns>
        public int UnLockFeeStatus(string tempBSNO)
        {
            return SetFeeStatus(tempBSNO, false);
        }

        /// <summary>
        /// The bool is inferred as a bit parameter. Because this goes through Execute, it returns 1
        /// even when no row has that BSNO.
        /// </summary>
        private static int SetFeeStatus(string tempBSNO, bool locked)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@FEESTATUS", locked));
            parms.Add(new SqlParameter("@BSNO", (object)tempBSNO ?? DBNull.Value));
            return Execute("UPDATE op_zenmerio SET FEESTATUS=@FEESTATUS WHERE BSNO=@BSNO", parms);
        }
    }
}
