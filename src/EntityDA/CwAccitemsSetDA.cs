/*
 * Reads and writes rows of the cw_accitems table through SqlHelper, mapping each row to and from
 * an ATCwAccitemsSetEntity keyed by its 36-character GID. Add and Update bind the eleven entity
 * properties to typed SqlParameters and return 1 when at least one row changed and -1 otherwise.
 * GetModel, GetList and GetSQL read through SqlHelper.OpenSqlDataSet, while GetExcuteSql uses
 * SqlHelper.ExecuteDataset. The list readers return null instead of an empty DataSet. Delete and
 * UpdateATCwAccitemsSetFromGrid run inside a transaction from SqlHelper.BeginTransaction and
 * always finish with SqlHelper.CloseConnection.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.DataAccess; 
using CalbeRo.Models;

namespace CalbeRo.EntityDA	
{
	/// <summary>
	/// AccountsSetDA
	/// </summary>
	public class CwAccitemsSetDA 
	{
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(CalbeRo.Models.ATCwAccitemsSetEntity model)
		{
            // The column list and the placeholder list are appended separately, so a column added
            // to one must be added to the other at the same position.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into cw_accitems(");
            strSql.Append("GID,ISITEMACC,REMARKS,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC");
            strSql.Append(") values (");
            strSql.Append("@GID,@ISITEMACC,@REMARKS,@ACCID,@ACCNAME,@DETAILED,@DC,@ISFCY,@ISDEPTACC,@ISEMPLACC,@ISCORPACC");  
			strSql.Append(") ");
            // The value assignments below reach these parameters by index, so index 0 must stay
            // @GID and index 10 must stay @ISCORPACC; reordering the array alone would bind values
            // to the wrong columns.
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					new SqlParameter("@REMARKS", SqlDbType.VarChar,200),
					new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					new SqlParameter("@DETAILED", SqlDbType.Bit,1),
					new SqlParameter("@DC", SqlDbType.VarChar,10),
					new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC", SqlDbType.Bit,1)
							};

            parameters[0].Value = model.GID;
            parameters[1].Value = model.ISITEMACC;
            parameters[2].Value = model.REMARKS;
            parameters[3].Value = model.ACCID;
            parameters[4].Value = model.ACCNAME;
            parameters[5].Value = model.DETAILED;
            parameters[6].Value = model.DC;
            parameters[7].Value = model.ISFCY;
            parameters[8].Value = model.ISDEPTACC;
            parameters[9].Value = model.ISEMPLACC;
            parameters[10].Value = model.ISCORPACC;


            // Both branches below overwrite this 0, so callers see only 1 (a row was inserted) or
            // -1 (no rows affected); an exception from ExecuteNonQuery leaves the method without
            // any return code.
            int result = 0;
            // The using block disposes the connection once SqlHelper has run the statement.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                if (rows > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            return result;
		}

        /// <summary>
        /// Overwrites every column of the row whose GID equals model.GID. GID is set to its own
        /// value, so the key never changes. The method returns -1 when no row matches, for example
        /// for a GID that is not in the table.
        /// </summary>
        public int Update(CalbeRo.Models.ATCwAccitemsSetEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update cw_accitems set ");
                strSql.Append(" GID = @GID , ");
                strSql.Append(" ISITEMACC = @ISITEMACC , ");
                strSql.Append(" REMARKS = @REMARKS , ");
                strSql.Append(" ACCID = @ACCID , ");
                strSql.Append(" ACCNAME = @ACCNAME , ");
                strSql.Append(" DETAILED = @DETAILED , ");
                strSql.Append(" DC = @DC , ");
                strSql.Append(" ISFCY = @ISFCY , ");
                strSql.Append(" ISDEPTACC = @ISDEPTACC , ");
                strSql.Append(" ISEMPLACC = @ISEMPLACC , ");
                strSql.Append(" ISCORPACC = @ISCORPACC  ");
            // The WHERE clause reuses @GID, so one parameter serves both the SET list and the row
            // match.
            strSql.Append(" where GID=@GID  ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					new SqlParameter("@REMARKS", SqlDbType.VarChar,200),
					new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					new SqlParameter("@DETAILED", SqlDbType.Bit,1),
					new SqlParameter("@DC", SqlDbType.VarChar,10),
					new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC", SqlDbType.Bit,1)
                                        };
            // These assignments follow the same index order as the parameter array above.
            parameters[0].Value = model.GID;
            parameters[1].Value = model.ISITEMACC;
            parameters[2].Value = model.REMARKS;
            parameters[3].Value = model.ACCID;
            parameters[4].Value = model.ACCNAME;
            parameters[5].Value = model.DETAILED;
            parameters[6].Value = model.DC;
            parameters[7].Value = model.ISFCY;
            parameters[8].Value = model.ISDEPTACC;
            parameters[9].Value = model.ISEMPLACC;
            parameters[10].Value = model.ISCORPACC;


            int result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                if (rows > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            return result;
		}

        /// <summary>
        /// Removes the row with the given GID.
        /// </summary>
        public int Delete(string GID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from cw_accitems ");
			strSql.Append(" where GID=@GID ");
            SqlParameter[] parameters= {
					new SqlParameter("@GID", SqlDbType.VarChar,36)
			};
			parameters[0].Value = GID;

            int result = 0;
            // The result is 1 even when no row matched, because the affected-row count is not
            // checked. On an exception the transaction is rolled back and the exception is
            // rethrown, so callers get either 1 or an exception and never a negative value.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    result = 1;
                    trans.Commit();
                }
                catch (Exception e)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw e;
                }
                finally
                {
                    // Runs on both the success path and the failure path.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public CalbeRo.Models.ATCwAccitemsSetEntity GetModel(string strGID)
		{
			
			// Loads one entity by GID, or returns null when the table has no such row.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select GID, ISITEMACC, REMARKS, ACCID, ACCNAME, DETAILED, DC, ISFCY, ISDEPTACC, ISEMPLACC, ISCORPACC  ");
			strSql.Append("  from cw_accitems ");
            // The key is written into the SQL as a literal rather than a parameter. Each single
            // quote is doubled so the value stays inside the quotes, for example O'X becomes
            // 'O''X'. A null strGID is treated as an empty string instead of throwing.
            strSql.Append(" where GID='" + (strGID ?? "").Replace("'", "''") + "' ");

            CalbeRo.Models.ATCwAccitemsSetEntity model = new CalbeRo.Models.ATCwAccitemsSetEntity();
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
			// Only the first returned row is read.
			if(ds.Tables[0].Rows.Count>0)
			{
                model.GID = ds.Tables[0].Rows[0]["GID"].ToString();
                // Each bit column is parsed from its text form. "1" or "true" in any letter case
                // gives true, so a bool column read as "True" maps to true. Any other non-empty
                // text gives false. Empty text, which is what a DBNull yields, leaves the entity's
                // default value in place.
                if (ds.Tables[0].Rows[0]["ISITEMACC"].ToString() != "")
                {
                    if (ds.Tables[0].Rows[0]["ISITEMACC"].ToString() == "1" || ds.Tables[0].Rows[0]["ISITEMACC"].ToString().ToLower() == "true")
                    {
                        model.ISITEMACC = true;
                    }
                    else
                    {
                        model.ISITEMACC = false;
                    }
                }
                // String columns are copied with ToString, so a NULL column becomes an empty
                // string rather than null.
                model.REMARKS = ds.Tables[0].Rows[0]["REMARKS"].ToString();
                model.ACCID = ds.Tables[0].Rows[0]["ACCID"].ToString();
                model.ACCNAME = ds.Tables[0].Rows[0]["ACCNAME"].ToString();
                if (ds.Tables[0].Rows[0]["DETAILED"].ToString() != "")
                {
                    if (ds.Tables[0].Rows[0]["DETAILED"].ToString() == "1" || ds.Tables[0].Rows[0]["DETAILED"].ToString().ToLower() == "true")
                    {
                        model.DETAILED = true;
                    }
                    else
                    {
                        model.DETAILED = false;
                    }
                }
                model.DC = ds.Tables[0].Rows[0]["DC"].ToString();
                if (ds.Tables[0].Rows[0]["ISFCY"].ToString() != "")
                {
                    if (ds.Tables[0].Rows[0]["ISFCY"].ToString() == "1" || ds.Tables[0].Rows[0]["ISFCY"].ToString().ToLower() == "true")
                    {
                        model.ISFCY = true;
                    }
                    else
                    {
                        model.ISFCY = false;
                    }
                }
                if (ds.Tables[0].Rows[0]["ISDEPTACC"].ToString() != "")
                {
                    if (ds.Tables[0].Rows[0]["ISDEPTACC"].ToString() == "1" || ds.Tables[0].Rows[0]["ISDEPTACC"].ToString().ToLower() == "true")
                    {
                        model.ISDEPTACC = true;
                    }
                    else
                    {
                        model.ISDEPTACC = false;
                    }
                }
                if (ds.Tables[0].Rows[0]["ISEMPLACC"].ToString() != "")
                {
                    if (ds.Tables[0].Rows[0]["ISEMPLACC"].ToString() == "1" || ds.Tables[0].Rows[0]["ISEMPLACC"].ToString().ToLower() == "true")
                    {
                        model.ISEMPLACC = true;
                    }
                    else
                    {
                        model.ISEMPLACC = false;
                    }
                }
                if (ds.Tables[0].Rows[0]["ISCORPACC"].ToString() != "")
                {
                    if (ds.Tables[0].Rows[0]["ISCORPACC"].ToString() == "1" || ds.Tables[0].Rows[0]["ISCORPACC"].ToString().ToLower() == "true")
                    {
                        model.ISCORPACC = true;
                    }
                    else
                    {
                        model.ISCORPACC = false;
                    }
                }

				return model;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			// strWhere is appended as raw SQL after WHERE, so the caller supplies complete
			// condition text. A blank or whitespace-only string selects the whole table, and a
			// null string throws at Trim.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select * ");
			strSql.Append(" FROM cw_accitems ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            // An empty result and any failure while reading Tables[0], such as a null DataSet or
            // one without tables, both give null. Callers must therefore test for null rather than
            // check the row count.
            try
            {
                if (!(ds.Tables[0].Rows.Count > 0))
                {
                    ds = null;
                }
            }
            catch
            {
                ds = null;
            }
            return ds;
		}

        /// <summary>
        /// Runs the caller's statement text unchanged and applies the same null-on-empty rule as
        /// GetList.
        /// </summary>
        public DataSet GetSQL(string strSQL)
        {
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);

            try
            {
                if (!(ds.Tables[0].Rows.Count > 0))
                {
                    ds = null;
                }
            }
            catch
            {
                ds = null;
            }
            return ds;
        }

        /// <summary>
        /// Unlike GetSQL, this returns whatever ExecuteDataset produces, including a DataSet with
        /// no rows. The DataSet created first is replaced at once.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }

        /// <summary>
        /// 更新科目信息
        /// </summary>
        public int UpdateATCwAccitemsSetFromGrid(ArrayList sqlList)
        {
            int result = 0;

            // All statements share one transaction and run in list order. The commit happens only
            // after the last statement, so one failing statement rolls back every earlier
            // statement in the list.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        // Each element's ToString text is taken as a complete SQL statement. An
                        // empty list runs nothing, commits, and returns 1.
                        string strSql = sqlList[i].ToString();

                        // No parameters are passed, so every statement must carry its values as
                        // literals.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, null);
                    }

                    trans.Commit();
                    result = 1;
                }
                catch (Exception e)
                {
                    result = -1;
                    trans.Rollback();
                    result = -2;
                    throw e;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

		#endregion  BasicMethod
    }
}
