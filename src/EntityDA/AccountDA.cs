/*
 * Reads and writes bank account rows in the sys_bank table through SqlHelper, mapping each row
 * into an AccountEntity. Every typed reader uses the same thirteen-column SELECT order, so each
 * one maps the fixed ordinals 0 to 12 to the same entity properties. The list and top-one reads
 * skip rows whose ISDELETED is 1, while the lookups by GID and by LINKID do not. Single-row
 * inserts and updates fill named parameters from two builder methods by array index and turn the
 * affected-row count into 1 or -1. Rows are removed either by setting ISDELETED (GetAccountDel) or
 * by deleting the row, and the batch methods run caller-built SQL strings in one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using CalbeRo.DataAccess;
using CalbeRo.Models;
using System.Text;


namespace CalbeRo.EntityDA
{
		

    /// <summary>
		/// 与表Account相关的数据库操作类,有Get、Delete等相关方法
		/// </summary>
		public class AccountDA
	{
		/// <summary>
		/// Insert text for one new row. CREATETIME is not in the column list, so the table decides
		/// its value. Each @ name here must match a parameter made by GetInsertParms, because
		/// values are bound by name.
		/// </summary>
		private string 	strSqlInsertInfo="insert into [sys_bank](GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,REMARK,CREATEUSER,MODIFIEDUSER,FINANCESOFTCODE)"
        +" values(@GID,@LINKID,@CODENAME,@CURRENCY,@BANKNAME,@ACCOUNT,@SubjectCode,@REMARK,@CREATEUSER,@MODIFIEDUSER,@FINANCESOFTCODE)";
        /// <summary>
        /// Update text keyed on GID. The server stamps MODIFIEDTIME with GETDATE() instead of
        /// taking it from the entity, and CREATEUSER and CREATETIME keep their stored values.
        /// </summary>
        private string strSqlUpdateInfo = "update [sys_bank] set LINKID=@LINKID,CODENAME=@CODENAME,CURRENCY=@CURRENCY,BANKNAME=@BANKNAME,ACCOUNT=@ACCOUNT,SubjectCode=@SubjectCode,REMARK=@REMARK,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=GETDATE(),FINANCESOFTCODE=@FINANCESOFTCODE where GID=@GID";
		private const string PARM_Account_GID = "@gid";


		/// <summary>
		/// 查询所有的Account
		/// </summary>
		public IList<AccountEntity> GetAllAccount()
		{
			// The list starts empty, so a table with no live rows gives an empty list rather than
			// null.
			IList<AccountEntity> AccountList = new List<AccountEntity>();
			AccountEntity Account = null;
			// The using block disposes the reader; null means the query takes no parameters. The
			// text comes from SQL_SELECT_Account_ALL, declared further down, which leaves out
			// soft-deleted rows and sorts by CODENAME.
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,SQL_SELECT_Account_ALL, null))
			{
				try
				{
					while (rdr.Read())
					{
                        // One new entity per row; a property whose column is NULL keeps the
                        // entity's default value.
                        Account = new AccountEntity();
						if (! rdr.IsDBNull(0))
						{
                            Account.GID = rdr.GetString(0);
						}
						if (! rdr.IsDBNull(1))
						{
                            Account.LINKID = rdr.GetString(1);
						}
						if (! rdr.IsDBNull(2))
						{
                            Account.CODENAME = rdr.GetString(2);
						}
						if (! rdr.IsDBNull(3))
						{
                            Account.CURRENCY = rdr.GetString(3);
						}
						if (! rdr.IsDBNull(4))
						{
                            Account.BANKNAME = rdr.GetString(4);
						}
						if (! rdr.IsDBNull(5))
						{
                            Account.ACCOUNT = rdr.GetString(5);
						}
                        if (!rdr.IsDBNull(6))
                        {
                            Account.SubjectCode = rdr.GetString(6);
                        }
                        if (!rdr.IsDBNull(7))
                        {
                            Account.REMARK = rdr.GetString(7);
                        }
                        if (!rdr.IsDBNull(8))
                        {
                            // Ordinal 8 is FINANCESOFTCODE because the SELECT lists it before
                            // CREATEUSER. If the SELECT column order changes, these ordinals must
                            // change with it in every reader.
                            Account.FINANCESOFTCODE = rdr.GetString(8);
                        }
                        if (!rdr.IsDBNull(9))
                        {
                            Account.CREATEUSER = rdr.GetString(9);
                        }
                        if (!rdr.IsDBNull(10))
                        {
                            // CREATETIME and MODIFIEDTIME are read with GetDateTime, so the query
                            // must return them as date-time values or the read throws.
                            Account.CREATETIME = rdr.GetDateTime(10);
                        }
                        if (!rdr.IsDBNull(11))
                        {
                            Account.MODIFIEDUSER = rdr.GetString(11);
                        }
                        if (!rdr.IsDBNull(12))
                        {
                            Account.MODIFIEDTIME = rdr.GetDateTime(12);
                        }
                        AccountList.Add(Account);
					}
				}
				catch (Exception e)
				{
					// The rethrow passes read and cast failures to the caller; the using block
					// still disposes the reader on the way out.
					throw e;
				}
			}
			return AccountList;
		}

        /// <summary>
        /// Account_根据ID查询明细
        /// </summary>
        /// <param name="strGid"></param>
        /// <returns></returns>
        public AccountEntity GetAccountByID(string strGid)
        {
            // Stays null when no row matches, which is how callers learn the GID was not found.
            AccountEntity Account = null;

            // The key is sent as VarChar with size 36, the same size as the GID parameter for
            // inserts and updates.
            SqlParameter parm = new SqlParameter(PARM_Account_GID, SqlDbType.VarChar, 36);
            parm.Value = strGid;

            // This lookup does not test ISDELETED, so it still returns an account that
            // GetAccountDel has flagged.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_Account_BYGID, parm))
            {
                try
                {
                    // If several rows shared a GID, each pass would replace Account, and the last
                    // row read is the one returned.
                    while (rdr.Read())
                    {
                        Account = new AccountEntity();
                        if (!rdr.IsDBNull(0))
                        {
                            Account.GID = rdr.GetString(0);
                        }
                        if (!rdr.IsDBNull(1))
                        {
                            Account.LINKID = rdr.GetString(1);
                        }
                        if (!rdr.IsDBNull(2))
                        {
                            Account.CODENAME = rdr.GetString(2);
                        }
                        if (!rdr.IsDBNull(3))
                        {
                            Account.CURRENCY = rdr.GetString(3);
                        }
                        if (!rdr.IsDBNull(4))
                        {
                            Account.BANKNAME = rdr.GetString(4);
                        }
                        if (!rdr.IsDBNull(5))
                        {
                            Account.ACCOUNT = rdr.GetString(5);
                        }
                        if (!rdr.IsDBNull(6))
                        {
                            Account.SubjectCode = rdr.GetString(6);
                        }
                        if (!rdr.IsDBNull(7))
                        {
                            Account.REMARK = rdr.GetString(7);
                        }
                        if (!rdr.IsDBNull(8))
                        {
                            Account.FINANCESOFTCODE = rdr.GetString(8);
                        }
                        if (!rdr.IsDBNull(9))
                        {
                            Account.CREATEUSER = rdr.GetString(9);
                        }
                        if (!rdr.IsDBNull(10))
                        {
                            Account.CREATETIME = rdr.GetDateTime(10);
                        }
                        if (!rdr.IsDBNull(11))
                        {
                            Account.MODIFIEDUSER = rdr.GetString(11);
                        }
                        if (!rdr.IsDBNull(12))
                        {
                            Account.MODIFIEDTIME = rdr.GetDateTime(12);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return Account;
        }

        /// <summary>
        /// Column order shared by the three constant reads and the LINKID read.
        /// ISNULL(ISDELETED,0)=0 treats a NULL flag as live, so only rows flagged with a value
        /// other than 0 are hidden.
        /// </summary>
        private const string SQL_SELECT_Account_ALL = " SELECT GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,REMARK,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM sys_bank WHERE ISNULL(ISDELETED,0)=0 order by CODENAME";
        private const string SQL_SELECT_Account_BYGID = " SELECT GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,REMARK,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM sys_bank WHERE GID = @gid";
        /// <summary>
        /// Same filter and sort as the full list, limited to one row: the live account with the
        /// smallest CODENAME.
        /// </summary>
        private const string SQL_SELECT_Account_TOP1 = " SELECT top 1 GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,REMARK,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM sys_bank WHERE ISNULL(ISDELETED,0)=0 order by CODENAME";

        /// <summary>
        /// 获取Account_TOP1
        /// </summary>
        public AccountEntity GetAccountTop1()
        {
            // Null when there is no live account.
            AccountEntity Account = null;

            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_Account_TOP1, null))
            {
                try
                {
                    // Because of top 1 at most one row comes back, so the loop runs once or not at
                    // all.
                    while (rdr.Read())
                    {
                        Account = new AccountEntity();
                        if (!rdr.IsDBNull(0))
                        {
                            Account.GID = rdr.GetString(0);
                        }
                        if (!rdr.IsDBNull(1))
                        {
                            Account.LINKID = rdr.GetString(1);
                        }
                        if (!rdr.IsDBNull(2))
                        {
                            Account.CODENAME = rdr.GetString(2);
                        }
                        if (!rdr.IsDBNull(3))
                        {
                            Account.CURRENCY = rdr.GetString(3);
                        }
                        if (!rdr.IsDBNull(4))
                        {
                            Account.BANKNAME = rdr.GetString(4);
                        }
                        if (!rdr.IsDBNull(5))
                        {
                            Account.ACCOUNT = rdr.GetString(5);
                        }
                        if (!rdr.IsDBNull(6))
                        {
                            Account.SubjectCode = rdr.GetString(6);
                        }
                        if (!rdr.IsDBNull(7))
                        {
                            Account.REMARK = rdr.GetString(7);
                        }
                        if (!rdr.IsDBNull(8))
                        {
                            Account.FINANCESOFTCODE = rdr.GetString(8);
                        }
                        if (!rdr.IsDBNull(9))
                        {
                            Account.CREATEUSER = rdr.GetString(9);
                        }
                        if (!rdr.IsDBNull(10))
                        {
                            Account.CREATETIME = rdr.GetDateTime(10);
                        }
                        if (!rdr.IsDBNull(11))
                        {
                            Account.MODIFIEDUSER = rdr.GetString(11);
                        }
                        if (!rdr.IsDBNull(12))
                        {
                            Account.MODIFIEDTIME = rdr.GetDateTime(12);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return Account;
        }


        /// <summary>
        /// Account_添加
        /// </summary>
        /// <param name="infoEntity"></param>
        /// <returns></returns>
        public int InserInfo(AccountEntity infoEntity)
        {
            // 1 when at least one row was written, -1 when none. Exceptions from the insert are
            // not caught here and reach the caller.
            int result = 0;

            // A new parameter array is built on each call. The indices follow GetInsertParms, not
            // the column list: index 8 is @CREATEUSER, 9 is @MODIFIEDUSER and 10 is
            // @FINANCESOFTCODE.
            SqlParameter[] parms = GetInsertParms();
            parms[0].Value = infoEntity.GID;
            parms[1].Value = infoEntity.LINKID;
            parms[2].Value = infoEntity.CODENAME;
            parms[3].Value = infoEntity.CURRENCY;
            parms[4].Value = infoEntity.BANKNAME;
            parms[5].Value = infoEntity.ACCOUNT;
            parms[6].Value = infoEntity.SubjectCode;
            parms[7].Value = infoEntity.REMARK;
            parms[8].Value = infoEntity.CREATEUSER;
            parms[9].Value = infoEntity.MODIFIEDUSER;
            parms[10].Value = infoEntity.FINANCESOFTCODE;

            // The SQL text has no braces, so Format with no arguments returns it unchanged.
            strSqlInsertInfo = string.Format(strSqlInsertInfo);

            using (SqlConnection myConn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Rows affected by the insert; for example, one new row gives iReturn 1 and result
                // 1.
                int iReturn = SqlHelper.ExecuteNonQuery(myConn, CommandType.Text, strSqlInsertInfo, parms);
                if (iReturn > 0)
                {
                    result = 1;//成功
                }
                else
                {
                    result = -1;//失败
                }
            }
            return result;
        }

        /// <summary>
        /// Account_修改
        /// </summary>
        /// <param name="infoEntity"></param>
        /// <returns></returns>
        public int UpdateInfo(AccountEntity infoEntity)
        {
            // Same 1 / -1 convention as InserInfo. A GID that matches no row updates nothing and
            // gives -1.
            int result = 0;

            // The indices follow GetUpdateParms: index 0 is @GID, used only in the WHERE clause, 8
            // is @MODIFIEDUSER and 9 is @FINANCESOFTCODE.
            SqlParameter[] parms = GetUpdateParms();
            parms[0].Value = infoEntity.GID;
            parms[1].Value = infoEntity.LINKID;
            parms[2].Value = infoEntity.CODENAME;
            parms[3].Value = infoEntity.CURRENCY;
            parms[4].Value = infoEntity.BANKNAME;
            parms[5].Value = infoEntity.ACCOUNT;
            parms[6].Value = infoEntity.SubjectCode;
            parms[7].Value = infoEntity.REMARK;
            parms[8].Value = infoEntity.MODIFIEDUSER;
            parms[9].Value = infoEntity.FINANCESOFTCODE;

            strSqlUpdateInfo = string.Format(strSqlUpdateInfo);

            using (SqlConnection myConn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int iReturn = SqlHelper.ExecuteNonQuery(myConn, CommandType.Text, strSqlUpdateInfo, parms);
                if (iReturn > 0)
                {
                    result = 1;//成功
                }
                else
                {
                    result = -1;//失败
                }
            }
            return result;
        }

        /// <summary>
        /// Account_添加参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms()
        {
            // The sizes cap how much of each value is sent. Parameters bind by name, so the array
            // order matters only to the index assignments in InserInfo.
            SqlParameter[] sparams =  {new SqlParameter("@GID",SqlDbType.VarChar,36),
                                      new SqlParameter("@LINKID",SqlDbType.VarChar,36),
                                      new SqlParameter("@CODENAME",SqlDbType.VarChar,20),
                                      new SqlParameter("@CURRENCY",SqlDbType.VarChar,20),
                                      new SqlParameter("@BANKNAME",SqlDbType.VarChar,100),
                                      new SqlParameter("@ACCOUNT",SqlDbType.VarChar,40),
                                      new SqlParameter("@SubjectCode",SqlDbType.VarChar,20),
                                      new SqlParameter("@REMARK",SqlDbType.VarChar,100),
                                      new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
                                      new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                                      new SqlParameter("@FINANCESOFTCODE",SqlDbType.VarChar,20)
                                      };
            return sparams;
        }

        /// <summary>
        /// Account_修改参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetUpdateParms()
        {
            // Same set as the insert but without @CREATEUSER; the order must stay in step with the
            // index assignments in UpdateInfo.
            SqlParameter[] sparams =  {new SqlParameter("@GID",SqlDbType.VarChar,36),
                                      new SqlParameter("@LINKID",SqlDbType.VarChar,36),
                                      new SqlParameter("@CODENAME",SqlDbType.VarChar,20),
                                      new SqlParameter("@CURRENCY",SqlDbType.VarChar,20),
                                      new SqlParameter("@BANKNAME",SqlDbType.VarChar,100),
                                      new SqlParameter("@ACCOUNT",SqlDbType.VarChar,40),
                                      new SqlParameter("@SubjectCode",SqlDbType.VarChar,20),
                                      new SqlParameter("@REMARK",SqlDbType.VarChar,100),
                                      new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                                      new SqlParameter("@FINANCESOFTCODE",SqlDbType.VarChar,20)
                                      };
            return sparams;
        }
        #region 账号*增加、修改、删除操作

        /// <summary>
        /// 根据条件获取账户数据集
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public DataSet GetAccountSQL(string strSQL)
        {
            // "where 1=1" lets the caller append zero or more clauses, each starting with "and".
            // An empty strSQL returns every column of every row, including soft-deleted ones.
            string strText = "select * from [sys_bank] where 1=1 " + strSQL;

            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strText);
            try
            {
                // An empty result becomes null, so callers only have to test for null; for
                // example, zero rows in Tables[0] gives null.
                if (!(ds.Tables[0].Rows.Count > 0))
                {
                    ds = null;
                }
            }
            catch
            {
                // Also null when the DataSet is missing or has no table, because reading Tables[0]
                // then throws.
                ds = null;
            }

            return ds;
        }

        /// <summary>
        /// 根据物理编码删除账户信息
        /// </summary>
        /// <param name="strGid">物理编码</param>
        /// <param name="strUserID">操作人员用户ID</param>
        /// <returns></returns>
        public string GetAccountDel(string strGid, string strUserID)
        {
            // An empty string means success; a message is returned only when the command fails.
            string strReturn = "";

            // Soft delete: the row stays, but the list and top-one reads stop returning it. Single
            // quotes in the GID are doubled so they stay inside the literal, and a null GID
            // becomes the empty literal ''.
            string strSQLDoc = "update sys_bank set ISDELETED=1 where Gid='" + (strGid ?? "").Replace("'", "''") + "'";

            // A false result from the helper is turned into the error text below.
            bool result = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSQLDoc);
            if (!result)
            {
                strReturn = "账户表（sys_bank）删除操作出错！";
                return strReturn;
            }

            return strReturn;
        }

        /// <summary>
        /// 执行指定的SQL
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>返回执行SQL后的Dataset数据集合</returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The helper's result replaces the new DataSet, so this returns exactly what
            // ExecuteDataset gives back.
            DataSet returnDs = new DataSet();
            returnDs = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return returnDs;
        }

        /// <summary>
        /// 批量添加账户信息
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int InsertAccountFromGrid(ArrayList sqlList)
        {
            // Only 1 is ever returned. On failure the catch rethrows, so callers get an exception
            // rather than a code.
            int result = 0;
            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Statements run in list order on the transaction, and each element's ToString
                    // text runs as it is. An empty list runs nothing, commits, and still returns
                    // 1.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSQL = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSQL);
                    }


                    // Commit runs only after every statement has succeeded, so a failure partway
                    // through leaves none of the batch applied.
                    tx.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Undoes every statement of the batch already run, then the exception is
                    // rethrown to the caller.
                    tx.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on both paths, after the commit or after the rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary>
        /// 批量修改账户信息
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int UpdateAccountFromGrid(ArrayList sqlList)
        {
            // Works like InsertAccountFromGrid: 1 after commit, and an exception instead of a code
            // on failure.
            int result = 0;
            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Update statements run in list order; the list is not checked, so it can hold
                    // any SQL text.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSQL = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSQL);
                    }

                    // All or nothing: one failing statement rolls back the ones before it.
                    tx.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    tx.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        #endregion
        /// <summary>
        /// 根据关联ID获取对应的账户信息
        /// </summary>
        /// <param name="strLINKID"></param>
        /// <returns></returns>
        public AccountEntity GetAccountByLINKIDAndType(string strLINKID)
        {
            // Null when no row has this LINKID.
            AccountEntity Account = null;
            // Quotes in the LINKID are doubled as in GetAccountDel. ISDELETED is not tested, and
            // with top 1 and no ORDER BY the server decides which row comes back when several
            // share a LINKID.
            string ShowTable = " SELECT top 1 GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,REMARK,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME " +
                " FROM sys_bank WHERE LINKID = '" + (strLINKID ?? "").Replace("'", "''") + "'";
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, ShowTable, null))
            {
                try
                {
                    // At most one pass, because the query returns at most one row.
                    while (rdr.Read())
                    {
                        Account = new AccountEntity();
                        if (!rdr.IsDBNull(0))
                        {
                            Account.GID = rdr.GetString(0);
                        }
                        if (!rdr.IsDBNull(1))
                        {
                            Account.LINKID = rdr.GetString(1);
                        }
                        if (!rdr.IsDBNull(2))
                        {
                            Account.CODENAME = rdr.GetString(2);
                        }
                        if (!rdr.IsDBNull(3))
                        {
                            Account.CURRENCY = rdr.GetString(3);
                        }
                        if (!rdr.IsDBNull(4))
                        {
                            Account.BANKNAME = rdr.GetString(4);
                        }
                        if (!rdr.IsDBNull(5))
                        {
                            Account.ACCOUNT = rdr.GetString(5);
                        }
                        if (!rdr.IsDBNull(6))
                        {
                            Account.SubjectCode = rdr.GetString(6);
                        }
                        if (!rdr.IsDBNull(7))
                        {
                            Account.REMARK = rdr.GetString(7);
                        }
                        if (!rdr.IsDBNull(8))
                        {
                            Account.FINANCESOFTCODE = rdr.GetString(8);
                        }
                        if (!rdr.IsDBNull(9))
                        {
                            Account.CREATEUSER = rdr.GetString(9);
                        }
                        if (!rdr.IsDBNull(10))
                        {
                            Account.CREATETIME = rdr.GetDateTime(10);
                        }
                        if (!rdr.IsDBNull(11))
                        {
                            Account.MODIFIEDUSER = rdr.GetString(11);
                        }
                        if (!rdr.IsDBNull(12))
                        {
                            Account.MODIFIEDTIME = rdr.GetDateTime(12);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return Account;
        }

        /// <summary>
        /// Removes the row itself, unlike GetAccountDel, which only sets ISDELETED and keeps it
        /// readable by GID.
        /// </summary>
        private const string SQL_DELETE_Account_BY_GID = "DELETE FROM sys_bank WHERE GID = @gid";
        /// <summary>
        /// 删除银行账户信息
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        public int DeleteAccountByGid(string tempGid)
        {
            // result is set to 1 as soon as the delete call returns. The affected count is not
            // checked, so a GID with no row still gives 1.
            int result = 0;
            SqlParameter parm = new SqlParameter(PARM_Account_GID, SqlDbType.VarChar, 36);
            parm.Value = tempGid;
            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Uses the same GID parameter as GetAccountByID, so the key is limited to the
                    // same VarChar size of 36.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE_Account_BY_GID, parm);
                    result = 1;//成功

                    tx.Commit();
                }
                catch (Exception e)
                {
                    result = -1;
                    tx.Rollback();
                    result = -2;
                    // The rethrow means callers see an exception; 1 is the only value this method
                    // returns.
                    throw e;
                }
                finally
                {
                    // Runs whether the delete committed or rolled back.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
	}
}
