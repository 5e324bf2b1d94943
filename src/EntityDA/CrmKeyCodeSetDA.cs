/*
 * Reads and writes rows of the crm_key_code table, whose columns are ID, KEYTYPE and KEYVALUE.
 * Every call goes through WebSqlHelper.SqlHelper with its ConnectionStringLocalTransaction
 * connection string. Exists, Delete, DeleteList and GetModel only match rows whose KEYVALUE is
 * neither NULL nor empty, while Update and the ID lookup in UpdateAll match on ID alone. The
 * single-row write methods report 1 when rows changed and -1 when none did. AddAll and UpdateAll
 * run all their statements in one transaction, so they either commit everything and return 1, or
 * roll back and rethrow.
 */
using System;
using System.Data;
using System.Text;
using CalbeRo.Models;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace CalbeRo.EntityDA
{
	/// <summary>
	/// 数据访问类:CrmKeyCodeSetDA
	/// </summary>
	public class CrmKeyCodeSetDA
	{
		#region  BasicMethod



		/// <summary>
		/// 是否已存在
		/// </summary>
        public bool Exists(string GID)
		{
			// Opens its own connection for the count, and the using block disposes it when the
			// method returns, including through the catch branch.
			using (SqlConnection connection=new SqlConnection( WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction ))
            {
                StringBuilder strSql = new StringBuilder();
			    strSql.Append("select count(1) from crm_key_code");
			    strSql.Append(" where ");
			    // A row with a matching ID but a blank or NULL KEYVALUE is not counted, so Exists
			    // reports it as absent.
			    strSql.Append(" ID = @ID and KEYVALUE<>'' and KEYVALUE is not null");
			    SqlParameter[] parameters = {
					    new SqlParameter("@ID", SqlDbType.VarChar,36)			};
			    parameters[0].Value = GID;

			    try
                {
                    // Any count above zero gives true. For example, one matching row gives a count
                    // of 1, which gives true.
                    return Convert.ToInt32(WebSqlHelper.SqlHelper.ExecuteScalar(connection, CommandType.Text, strSql.ToString(), parameters)) > 0;
                }
                catch
                {
                    // Any exception, such as a connection failure or a value that cannot be
                    // converted, returns false, the same answer as "no such row".
                    return false;
                }
            }
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(CrmKeyCodeSetEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			// The parameter sizes 36, 50 and 100 cap the lengths sent for ID, KEYTYPE and
			// KEYVALUE.
			strSql.Append("insert into crm_key_code(ID,KEYTYPE,KEYVALUE) values (@ID,@KEYTYPE,@KEYVALUE) ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,36),
					new SqlParameter("@KEYTYPE", SqlDbType.VarChar,50),
					new SqlParameter("@KEYVALUE", SqlDbType.VarChar,100)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.KEYTYPE;
			parameters[2].Value = model.KEYVALUE;

            int rowsAffected = 0;
            using (SqlConnection connection = new SqlConnection( WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                int result = WebSqlHelper.SqlHelper.ExecuteNonQuery(connection, CommandType.Text, strSql.ToString(), parameters);
                // No catch surrounds this call, so database errors reach the caller. An insert
                // that affects zero rows returns -1.
                if (result>0)
                {
                    rowsAffected = 1;
                }
                else
                {
                    rowsAffected = -1;
                }
            } 
			return rowsAffected;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(CrmKeyCodeSetEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update crm_key_code set ");
			strSql.Append(" KEYTYPE = @KEYTYPE , ");
			strSql.Append(" KEYVALUE = @KEYVALUE  ");
			// The match is on ID only, without the KEYVALUE filter, so this can update a row that
			// Exists reports as absent.
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,36),
					new SqlParameter("@KEYTYPE", SqlDbType.VarChar,50),
					new SqlParameter("@KEYVALUE", SqlDbType.VarChar,100)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.KEYTYPE;
			parameters[2].Value = model.KEYVALUE;

            int rowsAffected = 0;
            using (SqlConnection connection = new SqlConnection( WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                int result = WebSqlHelper.SqlHelper.ExecuteNonQuery(connection, CommandType.Text, strSql.ToString(), parameters);
                // When no row has the given ID, the update affects zero rows and the method
                // returns -1.
                if (result > 0)
                {
                    rowsAffected = 1;
                }
                else
                {
                    rowsAffected = -1;
                }
            } 
			return rowsAffected;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from crm_key_code ");
			strSql.Append(" where ID=@ID and KEYVALUE<>'' and KEYVALUE is not null");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

            int rowsAffected = 0;
            // BeginTransaction opens a transaction on the local connection string, and the using
            // block disposes it after commit or rollback.
            using (SqlTransaction tx = WebSqlHelper.SqlHelper.BeginTransaction( WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    WebSqlHelper.SqlHelper.ExecuteNonQuery( WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    
                    // This is set to 1 as soon as the call returns without an exception, whether
                    // or not any row matched the filter.
                    rowsAffected = 1;
                    tx.Commit();
                }
                catch (Exception E)
                {
                    // After the rollback the exception is rethrown, so the -1 and -2 values are
                    // never returned to the caller.
                    rowsAffected = -1;
                    tx.Rollback();
                    rowsAffected = -2;
                    throw E;
                }                    
                finally
                {
                    // Runs on both the success and failure paths, after commit or rollback.
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            } 
            return rowsAffected;			
		}
		/// <summary>
		/// 批量删除数据
		/// </summary>
        public bool DeleteList(string IDlist)
		{
			// A null list is treated as an empty string. That splits into one empty ID, which
			// matches no row.
			string[] ids = (IDlist ?? "").Split(',');
			List<SqlParameter> parameters = new List<SqlParameter>();
			StringBuilder names = new StringBuilder();
			for (int i = 0; i < ids.Length; i++)
			{
				// Strips spaces and single quotes around each entry. For example, "'a', b" becomes
				// the IDs a and b.
				string id = ids[i].Trim().Trim('\'').Trim();
				if (names.Length > 0)
				{
					names.Append(",");
				}
				names.Append("@ID" + i);
				// Each value is bound as its own parameter, named @ID0, @ID1 and so on, and its
				// database type is inferred from the string.
				parameters.Add(new SqlParameter("@ID" + i, id));
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from crm_key_code ");
			// For two IDs the clause reads "ID in (@ID0,@ID1)", and rows with a blank KEYVALUE are
			// kept.
			strSql.Append(" where ID in ("+names.ToString() + ")  and KEYVALUE<>'' and KEYVALUE is not null");
			bool rowsAffected;
			try
			{
				// Returns true when at least one row was deleted. Zero deletions or any exception
				// return false.
				rowsAffected = WebSqlHelper.SqlHelper.ExecuteNonQuery( WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters.ToArray()) > 0;
			}
			catch
			{
				rowsAffected = false;
			}
			return rowsAffected;
		}
        /// <summary>
        /// 根据Sql语句，得到数据集，用于一些特殊情况的查询
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            // Runs the caller's SQL text unchanged and with no parameters, and returns the
            // resulting DataSet. The empty DataSet made on the line above is replaced.
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
		public CrmKeyCodeSetEntity GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select ID, KEYTYPE, KEYVALUE  ");
			strSql.Append("  from crm_key_code ");
			// As in Exists, a row with a blank or NULL KEYVALUE is treated as missing, so the
			// method returns null for it.
			strSql.Append(" where ID=@ID and KEYVALUE<>'' and KEYVALUE is not null");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

            CrmKeyCodeSetEntity model = new CrmKeyCodeSetEntity();
            // The query runs through SqlHelper.Query, which takes no connection string argument
            // here.
            DataSet ds = WebSqlHelper.SqlHelper.Query(strSql.ToString(), parameters);
			// Only the first returned row is read, and each column is turned into a string. When
			// no row matches, the method returns null instead of an empty entity.
			if(ds.Tables[0].Rows.Count>0)
			{
				model.ID= ds.Tables[0].Rows[0]["ID"].ToString();
				model.KEYTYPE= ds.Tables[0].Rows[0]["KEYTYPE"].ToString();
				model.KEYVALUE= ds.Tables[0].Rows[0]["KEYVALUE"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}


        /// <summary>
        /// Inserts every entity inside one transaction, so a failing insert undoes all the earlier
        /// inserts of the same call.
        /// </summary>
        public int AddAll(IList<CrmKeyCodeSetEntity> KeyEntities)
        {
            int rowsAffected = 0;
            using (SqlTransaction tx = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (CrmKeyCodeSetEntity model in KeyEntities)
                    {
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("insert into crm_key_code(ID,KEYTYPE,KEYVALUE) values (@ID,@KEYTYPE,@KEYVALUE)");
                        SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,36),
					new SqlParameter("@KEYTYPE", SqlDbType.VarChar,50),
					new SqlParameter("@KEYVALUE", SqlDbType.VarChar,100)};
                        parameters[0].Value = model.ID;
                        parameters[1].Value = model.KEYTYPE;
                        parameters[2].Value = model.KEYVALUE;
                        /*修改则删除行的时候提示：行号为-3，这表示是这一行出了错(这里就是添加操作的的返回值，正确的话返回1)*/
                        rowsAffected = -3;
                        WebSqlHelper.SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSql.ToString(), parameters);
                        
                    }


                    // The commit comes only after the loop finishes. An empty list still commits
                    // and returns 1.
                    tx.Commit();
                    rowsAffected = 1;
                }
                catch (Exception E)
                {
                    rowsAffected = -1;
                    tx.Rollback();
                    rowsAffected = -2;
                    throw E;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            return rowsAffected;
        }

        /// <summary>
        /// Upserts each entity in one transaction. A null ID gets a new GUID and is inserted, an ID
        /// already in the table is updated, and any other ID is inserted as given.
        /// </summary>
        public int UpdateAll(IList<CrmKeyCodeSetEntity> KeyEntities)
        {
            int rowsAffected = 0;
            using (SqlTransaction tx = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    T_ALL_DA bll = new T_ALL_DA();

                    foreach (CrmKeyCodeSetEntity model in KeyEntities)
                    {
                        string RESULT = "";

                        // The GUID is written back into the caller's entity object, so after the
                        // call the caller can see the ID that was used.
                        if (model.ID == null)
                        {
                            model.ID = System.Guid.NewGuid().ToString();
                        }
                        else
                        {
                            /*判断数据库中是否存在当前修改的记录，因为可以修改多行，若该行无id项则添加，否则修改*/
                            SqlParameter[] idParameters = { new SqlParameter("@ID", model.ID.ToString().Trim()) };
                            // The lookup runs inside the same transaction and uses the trimmed ID.
                            // It applies no KEYVALUE filter, so rows with a blank KEYVALUE still
                            // count as existing.
                            object oID = WebSqlHelper.SqlHelper.ExecuteScalar(tx, CommandType.Text, "select id from crm_key_code where id=@ID", idParameters);
                            if (oID == null)
                            {
                                RESULT = "";
                            }
                            else
                            {
                                RESULT = oID.ToString().Trim();
                            }
                        }


                        // An empty RESULT means either a newly generated ID or an ID not found in
                        // the table. For example, the ID "abc" with no matching row returns a null
                        // oID, so the row is inserted with ID "abc".
                        if (RESULT.Trim() == "")
                        {
                            StringBuilder strSql = new StringBuilder();
                            strSql.Append("insert into crm_key_code(ID,KEYTYPE,KEYVALUE) values (@ID,@KEYTYPE,@KEYVALUE)");
                            SqlParameter[] parameters = {
					                    new SqlParameter("@ID", SqlDbType.VarChar,36),
					                    new SqlParameter("@KEYTYPE", SqlDbType.VarChar,50),
					                    new SqlParameter("@KEYVALUE", SqlDbType.VarChar,100)};
                            parameters[0].Value = model.ID;
                            parameters[1].Value = model.KEYTYPE;
                            parameters[2].Value = model.KEYVALUE;
                            /*修改则删除行的时候提示：行号为-3，这表示是这一行出了错(这里就是添加操作的的返回值，正确的话返回1)*/
                            rowsAffected = -3;
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSql.ToString(), parameters);


                        }
                        else
                        {
                            StringBuilder strSql = new StringBuilder();
                            strSql.Append("update crm_key_code set ");
                            strSql.Append(" KEYTYPE = @KEYTYPE , ");
                            strSql.Append(" KEYVALUE = @KEYVALUE  ");
                            strSql.Append(" where ID=@ID ");
                            SqlParameter[] parameters = {
					                    new SqlParameter("@ID", SqlDbType.VarChar,36),
					                    new SqlParameter("@KEYTYPE", SqlDbType.VarChar,50),
					                    new SqlParameter("@KEYVALUE", SqlDbType.VarChar,100)};
                            parameters[0].Value = model.ID;
                            parameters[1].Value = model.KEYTYPE;
                            parameters[2].Value = model.KEYVALUE;
                            /*修改则删除行的时候提示：行号为-5，这表示是这一行出了错(这里就是修改操作的返回值，正确的话返回1)*/
                            rowsAffected = -5;
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSql.ToString(), parameters);
                        }
                    }

                    // The commit happens only after every entity has been inserted or updated. If
                    // any statement throws, the catch block rolls back all of them.
                    tx.Commit();
                    rowsAffected = 1;
                }
                catch (Exception E)
                {
                    rowsAffected = -1;
                    tx.Rollback();
                    rowsAffected = -2;
                    throw E;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            // Success returns 1. Failures never get here because they are rethrown, so the -3 and
            // -5 markers set inside the loop are never returned.
            return rowsAffected;
        }
		#endregion  BasicMethod
	}
}
