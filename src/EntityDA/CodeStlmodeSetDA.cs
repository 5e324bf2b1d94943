/*
 * Reads and writes rows of the code_stlmode table, keyed by the 36-character GID, through the
 * static CalbeRo.DataAccess.SqlHelper and its ConnectionStringLocalTransaction. Add and Update
 * send parameterized statements and return 1 when a row was affected and -1 when none was. Delete
 * and the grid batch roll back their transaction and rethrow on failure. GetModel maps one row to
 * a CodeStlmodeSetEntity, and the list methods return raw DataSets, with GetList and GetSQL giving
 * null instead of an empty result. The class holds no state, so its methods can be called in any
 * order.
 */
using System;
using System.Data;
using System.Collections;

using CalbeRo.DataAccess;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    public class CodeStlmodeSetDA
    {
        #region 新增、修改、删除
        /// <summary>
        /// Inserts one row from the four model fields, bound as VarChar parameters sized 36, 10, 30
        /// and 20, so the model values should fit those lengths. Returns 1 when the insert reports
        /// at least one affected row, otherwise -1.
        /// </summary>
        public int Add(CalbeRo.Models.CodeStlmodeSetEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into code_stlmode(");
			strSql.Append("GID,STLCODE,STLNAME,FINANCESOFTCODE");
			strSql.Append(") values (");
			strSql.Append("@GID,@STLCODE,@STLNAME,@FINANCESOFTCODE");
			strSql.Append(") ");

			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@STLCODE", SqlDbType.VarChar,10),
					new SqlParameter("@STLNAME", SqlDbType.VarChar,30),
					new SqlParameter("@FINANCESOFTCODE", SqlDbType.VarChar,20)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.STLCODE;
			parameters[2].Value = model.STLNAME;
			parameters[3].Value = model.FINANCESOFTCODE;

			int ret=0;
            using (SqlConnection connection = new SqlConnection(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                // ExecuteNonQuery returns the affected-row count; one inserted row gives 1, which
                // maps to ret = 1.
                int RetrunValue = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(connection, CommandType.Text, strSql.ToString(), parameters);
                if (RetrunValue > 0)
                {
                    ret = 1;
                }
                else
                {
                    ret = -1;
                }
            }
            return ret;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(CalbeRo.Models.CodeStlmodeSetEntity model)
		{
			// Matches the row by GID and rewrites all four columns, with GID set to its own value.
			// If no row has that GID, zero rows are affected and the method returns -1, so callers
			// can tell a missing record from a changed one.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update code_stlmode set ");
			strSql.Append(" GID = @GID , ");
			strSql.Append(" STLCODE = @STLCODE , ");
			strSql.Append(" STLNAME = @STLNAME , ");
			strSql.Append(" FINANCESOFTCODE = @FINANCESOFTCODE  ");
			strSql.Append(" where GID=@GID  ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@STLCODE", SqlDbType.VarChar,10),
					new SqlParameter("@STLNAME", SqlDbType.VarChar,30),
					new SqlParameter("@FINANCESOFTCODE", SqlDbType.VarChar,20)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.STLCODE;
			parameters[2].Value = model.STLNAME;
			parameters[3].Value = model.FINANCESOFTCODE;

			int ret=0;
            using (SqlConnection connection = new SqlConnection(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                int RetrunValue = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(connection, CommandType.Text, strSql.ToString(), parameters);
                if (RetrunValue > 0)
                {
                    ret = 1;
                }
                else
                {
                    ret = -1;
                }
            }
            return ret;

		}

		
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string GID)
		{
			
			// Deletes by GID; a GID that matches nothing still returns 1, because the affected-row
			// count is not checked.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from code_stlmode ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)
			};
			parameters[0].Value = GID;
			int ret = 0;

            SqlTransaction tran = CalbeRo.DataAccess.SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction);
			try
			{			
                CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
				ret = 1;
				// Commit is reached only after the delete call returns without throwing, and ret
				// is set to 1 first.
				tran.Commit();
			}
			catch(Exception ex)
			{
				ret = -1;
				// On any error the transaction is rolled back and the exception is rethrown, so
				// callers see the exception rather than a -1 or -2 return.
				tran.Rollback();
				ret = -2;
                throw ex;
			}
			finally
			{
                // Runs on both paths: the helper's connection is closed and the transaction
                // disposed whether or not the delete succeeded.
                CalbeRo.DataAccess.SqlHelper.CloseConnection();
                tran.Dispose();
			}
			return ret;
		}

		#endregion

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CalbeRo.Models.CodeStlmodeSetEntity GetModel(string strGID)
        {

            StringBuilder strSql = new StringBuilder();

            strSql.Append("select GID, STLCODE, STLNAME, FINANCESOFTCODE  ");
            strSql.Append(" from code_stlmode ");
            // The key is embedded as a literal: a null GID becomes an empty string and each single
            // quote is doubled, so a key O'B ends up as 'O''B' inside the quotes.
            strSql.Append(" where GID='" + (strGID ?? "").Replace("'", "''") + "' ");

            CalbeRo.Models.CodeStlmodeSetEntity model = new CalbeRo.Models.CodeStlmodeSetEntity();

            DataSet ds = CalbeRo.DataAccess.SqlHelper.OpenSqlDataSet(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            // Only the first row is mapped, and each column's ToString turns a database null into
            // an empty string. With no matching row the method returns null, not an empty entity.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.GID = ds.Tables[0].Rows[0]["GID"].ToString();
                model.STLCODE = ds.Tables[0].Rows[0]["STLCODE"].ToString();
                model.STLNAME = ds.Tables[0].Rows[0]["STLNAME"].ToString();
                model.FINANCESOFTCODE = ds.Tables[0].Rows[0]["FINANCESOFTCODE"].ToString();

                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM code_stlmode ");
            // strWhere is appended after " where " as raw SQL; an empty or whitespace-only value
            // selects the whole table, and a null value throws at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            DataSet ds = null;
            ds = CalbeRo.DataAccess.SqlHelper.OpenSqlDataSet(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            try
            {
                // A result with zero rows becomes null, and the catch also yields null when the
                // DataSet has no table, so callers test for null rather than for Rows.Count.
                if (ds.Tables[0].Rows.Count > 0) ds = ds;
                else ds = null;

            }
            catch { ds = null; }
            return ds;
        }

        /// <summary>
        /// 列表
        /// </summary>
        public DataSet GetSQL(string strSQL)
        {
            DataSet ds = null;
            // Runs the given SQL text as it is and applies the same rule as GetList, turning zero
            // rows into null.
            ds = CalbeRo.DataAccess.SqlHelper.OpenSqlDataSet(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, strSQL);
            try
            {
                if (ds.Tables[0].Rows.Count > 0) ds = ds;
                else ds = null;

            }
            catch { ds = null; }
            return ds;
        }

        /// <summary>
        /// 更新网格数据
        /// </summary>
        /// <returns></returns>
        public  int UpdateCodeStlmodeSetFromGrid(ArrayList sqlList)
        {
            int result = 0;
            using (SqlTransaction tran = CalbeRo.DataAccess.SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Each list element's ToString is run as one SQL statement without parameters,
                    // in list order. An empty list runs nothing, commits and returns 1.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSql = sqlList[i].ToString();
                        CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, System.Data.CommandType.Text, strSql, null);
                    }
                    // Commit comes only after every statement has succeeded; the first failure
                    // jumps to the catch, which rolls back and rethrows.
                    tran.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    tran.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    CalbeRo.DataAccess.SqlHelper.CloseConnection();
                }
            }

            return result;
        }

        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            // The ExecuteDataset result replaces the empty DataSet created above and is returned
            // even when it holds no rows, unlike GetList and GetSQL.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
    }
}
