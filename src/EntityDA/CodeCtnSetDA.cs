/*
 * Reads and writes rows of the code_ctn table, turning each row into a CodeCtnSetEntity and each
 * entity back into parameterized SQL. Every fixed SELECT lists the same eight columns in the same
 * order, so the readers take fields by ordinal 0 to 7. Inserts and updates fill parameter arrays
 * built by GetInsertParms and GetUpdateParms by position, so those arrays and the index
 * assignments in InserInfo and UpdateInfo must stay in step. Other methods pass caller-built SQL
 * through SqlHelper, and the batch methods run a list of statements inside one transaction. No
 * per-call state is kept between methods; only constant SQL text and parameter names are shared.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Collections;
namespace CalbeRo.EntityDA
{
    public class CodeCtnSetDA
    {
        private const string PARM_CodeCtnSet_GID = "@CTNID";
        private const string PARM_CodeCtnSet_CTN = "@CTN";

        /// <summary>
        /// The readers depend on this column order: ordinal 5 (CTNWEIGHT) is read with GetDecimal
        /// and every other ordinal with GetString, so reordering columns here breaks every reader.
        /// </summary>
        private const string SQL_SELECT_CodeCtnSet_ALL = " SELECT CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn order by CTNID";
        private const string SQL_SELECT_CodeCtnSet_BYGID = " SELECT CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn WHERE CTNID = @CTNID";
        private const string SQL_SELECT_CodeCtnSet_CTN = " SELECT CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn WHERE CTN = @CTN";
        /// <summary>
        /// Sorts by STATUS, which is not among the returned columns, so the row returned is
        /// whichever sorts first by that column.
        /// </summary>
        private const string SQL_SELECT_CodeCtnSet_TOP1 = " SELECT top 1 CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn order by STATUS";
        private const string SQL_DELETE_CodeCtnSet_BY_GID = "DELETE FROM code_ctn WHERE CTNID = @CTNID";

        /// <summary>
        /// Parameters bind by name, so the order of entries in GetInsertParms does not have to
        /// follow the column order in this statement.
        /// </summary>
        private string strSqlInsertInfo = "insert into [code_ctn](CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN) values(@CTNID,@CTNSIZE,@CTNTYPE,@CTN,@EDICODE,@CTNWEIGHT,@EEXPLAIN,@CEXPLAIN)";
        private string strSqlUpdateInfo = "update [code_ctn] set CTNSIZE=@CTNSIZE,CTNTYPE=@CTNTYPE,CTN=@CTN,EDICODE=@EDICODE,CTNWEIGHT=@CTNWEIGHT,EEXPLAIN=@EEXPLAIN,CEXPLAIN=@CEXPLAIN where CTNID=@CTNID";

        /// <summary>
        /// Returns an empty list, not null, when the table has no rows; a NULL column leaves the
        /// matching entity property at its default value.
        /// </summary>
        public IList<CodeCtnSetEntity> GetAllCodeCtnSet()
        {
            IList<CodeCtnSetEntity> infoList = new List<CodeCtnSetEntity>();
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CodeCtnSet_ALL, null))
            {
                try
                {
                    while (dr.Read())
                    {
                        CodeCtnSetEntity entity = new CodeCtnSetEntity();
                        if (!dr.IsDBNull(0))
                        {
                            entity.CTNID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            entity.CTNSIZE = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            entity.CTNTYPE = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            entity.CTN = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            entity.EDICODE = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            // GetDecimal only works if the column comes back as decimal or
                            // numeric; any other type makes the reader throw.
                            entity.CTNWEIGHT = dr.GetDecimal(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            entity.EEXPLAIN = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            entity.CEXPLAIN = dr.GetString(7);
                        }
                        // One new entity per row, so the list order follows the ORDER BY CTNID in
                        // the query.
                        infoList.Add(entity);

                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return infoList;
        }

        /// <summary>
        /// Returns null when no row has this CTN; if several rows match, each pass of the loop
        /// replaces the entity, so the last row read is returned, e.g. two rows with the same CTN
        /// give the second one.
        /// </summary>
        public CodeCtnSetEntity GetCodeCtnSetCTN(string strCTN)
        {
            CodeCtnSetEntity codeCtnSetEntity = null;
            // Width 10 is the same as the @CTN slot used by inserts and updates.
            SqlParameter parameterCTN = new SqlParameter(PARM_CodeCtnSet_CTN, SqlDbType.VarChar, 10);
            parameterCTN.Value = strCTN;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CodeCtnSet_CTN, parameterCTN))
            {
                try
                {
                    while (dr.Read())
                    {
                        codeCtnSetEntity = new CodeCtnSetEntity();
                        if (!dr.IsDBNull(0))
                        {
                            codeCtnSetEntity.CTNID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            codeCtnSetEntity.CTNSIZE = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            codeCtnSetEntity.CTNTYPE = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            codeCtnSetEntity.CTN = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            codeCtnSetEntity.EDICODE = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            codeCtnSetEntity.CTNWEIGHT = dr.GetDecimal(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            codeCtnSetEntity.EEXPLAIN = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            codeCtnSetEntity.CEXPLAIN = dr.GetString(7);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The using block also disposes the reader; calling Dispose a second time on a
                    // reader does nothing more.
                    dr.Dispose();
                }
            }
            return codeCtnSetEntity;
        }
        /// <summary>
        /// Same mapping as the CTN lookup but keyed on CTNID; returns null when the id is not
        /// found, and with duplicate ids the last row read wins.
        /// </summary>
        public CodeCtnSetEntity GetCodeCtnSetByID(string strGid)
        {
            CodeCtnSetEntity codeCtnSetEntity = null;
            SqlParameter parameterGid = new SqlParameter(PARM_CodeCtnSet_GID, SqlDbType.VarChar, 36);
            parameterGid.Value = strGid;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CodeCtnSet_BYGID, parameterGid))
            {
                try
                {
                    while (dr.Read())
                    {
                        codeCtnSetEntity = new CodeCtnSetEntity();
                        if (!dr.IsDBNull(0))
                        {
                            codeCtnSetEntity.CTNID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            codeCtnSetEntity.CTNSIZE = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            codeCtnSetEntity.CTNTYPE = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            codeCtnSetEntity.CTN = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            codeCtnSetEntity.EDICODE = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            codeCtnSetEntity.CTNWEIGHT = dr.GetDecimal(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            codeCtnSetEntity.EEXPLAIN = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            codeCtnSetEntity.CEXPLAIN = dr.GetString(7);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    dr.Dispose();
                }
            }
            return codeCtnSetEntity;
        }

        /// <summary>
        /// Null when the table is empty; the while loop runs at most once because of TOP 1.
        /// </summary>
        public CodeCtnSetEntity GetCodeCtnSetTop1()
        {
            CodeCtnSetEntity codeCtnSetEntity = null;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CodeCtnSet_TOP1, null))
            {
                try
                {
                    while (dr.Read())
                    {
                        codeCtnSetEntity = new CodeCtnSetEntity();
                        if (!dr.IsDBNull(0))
                        {
                            codeCtnSetEntity.CTNID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            codeCtnSetEntity.CTNSIZE = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            codeCtnSetEntity.CTNTYPE = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            codeCtnSetEntity.CTN = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            codeCtnSetEntity.EDICODE = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            codeCtnSetEntity.CTNWEIGHT = dr.GetDecimal(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            codeCtnSetEntity.EEXPLAIN = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            codeCtnSetEntity.CEXPLAIN = dr.GetString(7);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return codeCtnSetEntity;
        }

        /// <summary>
        /// Returns 1 when the insert reports at least one affected row and -1 when it reports none;
        /// exceptions from SqlHelper (for example a duplicate key) are not caught here and reach
        /// the caller.
        /// </summary>
        public int InserInfo(CodeCtnSetEntity infoEntity)
        {
            int iFlag = 0;
            SqlParameter[] parameters = GetInsertParms();
            // Indices follow GetInsertParms: 0 to 6 are the data columns and 7 is @CTNID, so
            // adding a column means changing both places together.
            parameters[0].Value = infoEntity.CTNSIZE;
            parameters[1].Value = infoEntity.CTNTYPE;
            parameters[2].Value = infoEntity.CTN;
            parameters[3].Value = infoEntity.EDICODE;
            // CTNWEIGHT is assigned as a decimal to match the Decimal parameter type.
            parameters[4].Value = infoEntity.CTNWEIGHT;
            parameters[5].Value = infoEntity.EEXPLAIN;
            parameters[6].Value = infoEntity.CEXPLAIN;
            parameters[7].Value = infoEntity.CTNID;
            // The connection is created here and handed to SqlHelper, and the using disposes it
            // once the statement returns or throws.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int iResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSqlInsertInfo, parameters);
                if (iResult > 0)
                {
                    iFlag = 1;
                }
                else
                {
                    iFlag = -1;
                }
            }
            return iFlag;
        }
        /// <summary>
        /// Returns -1 when no row has the entity's CTNID, since the update then affects zero rows;
        /// 1 otherwise.
        /// </summary>
        public int UpdateInfo(CodeCtnSetEntity infoEntity)
        {
            int iFlag = 0;
            SqlParameter[] parameters = GetUpdateParms();
            // Same index layout as the insert array, with @CTNID in slot 7 supplying the WHERE
            // key.
            parameters[0].Value = infoEntity.CTNSIZE;
            parameters[1].Value = infoEntity.CTNTYPE;
            parameters[2].Value = infoEntity.CTN;
            parameters[3].Value = infoEntity.EDICODE;
            parameters[4].Value = infoEntity.CTNWEIGHT;
            parameters[5].Value = infoEntity.EEXPLAIN;
            parameters[6].Value = infoEntity.CEXPLAIN;
            parameters[7].Value = infoEntity.CTNID;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int iResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSqlUpdateInfo, parameters);
                if (iResult > 0)
                {
                    iFlag = 1;
                }
                else
                {
                    iFlag = -1;
                }
            }
            return iFlag;
        }

        /// <summary>
        /// 插入柜型参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms()
        {
            // A fresh array is built on every call so values set for one statement are never seen
            // by another.
            SqlParameter[] parms = new SqlParameter[]{
    					        new SqlParameter("@CTNSIZE", SqlDbType.VarChar,5),
					            new SqlParameter("@CTNTYPE", SqlDbType.VarChar,10),
					            new SqlParameter("@CTN", SqlDbType.VarChar,10),
					            new SqlParameter("@EDICODE", SqlDbType.VarChar,5),
					            new SqlParameter("@CTNWEIGHT",SqlDbType.Decimal),
					            new SqlParameter("@EEXPLAIN", SqlDbType.VarChar,100),
					            new SqlParameter("@CEXPLAIN", SqlDbType.VarChar,100),
					            new SqlParameter(PARM_CodeCtnSet_GID, SqlDbType.VarChar,36)
            };
            return parms;
        }
        /// <summary>
        /// 更新柜型参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetUpdateParms()
        {
            // Kept identical to the insert array so UpdateInfo can fill it with the same indices.
            SqlParameter[] parms = new SqlParameter[]{
					            new SqlParameter("@CTNSIZE", SqlDbType.VarChar,5),
					            new SqlParameter("@CTNTYPE", SqlDbType.VarChar,10),
					            new SqlParameter("@CTN", SqlDbType.VarChar,10),
					            new SqlParameter("@EDICODE", SqlDbType.VarChar,5),
					            new SqlParameter("@CTNWEIGHT",SqlDbType.Decimal),
					            new SqlParameter("@EEXPLAIN", SqlDbType.VarChar,100),
					            new SqlParameter("@CEXPLAIN", SqlDbType.VarChar,100),
					            new SqlParameter(PARM_CodeCtnSet_GID, SqlDbType.VarChar,36)
                                        };
            return parms;
        }

        /// <summary>
        /// 自定义SQL语句查询Entity实体列表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet GetCodeCtnSetSQL(string strSQL)
        {
            // The caller's text is appended after "where 1=1 ", so it must begin with a connector
            // such as "and CTNSIZE='20'"; an empty string returns every row.
            string strSql = "select * from [code_ctn] where 1=1 " + strSQL;
            System.Data.DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql);
            try
            {
                // Callers get null for both no rows and an error while reading the table count, so
                // they must check for null instead of an empty table; errors thrown by
                // OpenSqlDataSet itself are outside the try and propagate.
                if (ds.Tables[0].Rows.Count <= 0)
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
        /// 删除账户实体列表
        /// </summary>
        /// <param name="strGid"></param>
        /// <returns></returns>
        public string GetCodeCtnSetDel(string strGid, string strUserID)
        {
            string strMSG = "";
            // Single quotes in the id are doubled so the literal stays closed, e.g. O'X becomes
            // 'O''X'; a null id turns into an empty string and matches only a row whose CTNID is
            // empty.
            string strSql = "delete from code_ctn where CTNID='" + (strGid ?? "").Replace("'", "''") + "'";
            // The empty string means success; any other return value is the error message from the
            // branch below.
            bool isOk = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            if (!isOk)
            {
                strMSG = "账户表（code_ctn）删除操作出错！";
                return strMSG;
            }
            else
            {
                return strMSG;
            }
        }

        /// <summary>
        /// Runs the caller's statement unchanged; the DataSet created first is replaced by the one
        /// SqlHelper returns.
        /// </summary>
        public System.Data.DataSet GetExcuteSql(string strSql)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        /// <summary>
        /// 批量新增账户
        /// </summary>
        /// <returns>1：成功  -1：插入操作失败 -2：事务回滚成功</returns>
        public int InsertCodeCtnSetFromGrid(ArrayList sqlList)
        {
            // Runs every element of the list, in order, inside one transaction; returns 1 after
            // commit, and an empty list commits nothing and still returns 1.
            int iFlag = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        // Each element is turned into SQL text with ToString, so a null element
                        // throws here and sends control to the rollback.
                        string sqlInsert = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sqlInsert, (SqlParameter[])null);
                    }
                    trans.Commit();
                    iFlag = 1;
                }
                catch (Exception ex)
                {
                    iFlag = -1;
                    // Rollback undoes every statement already run in this batch before the
                    // exception is passed on to the caller.
                    trans.Rollback();
                    iFlag = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either commit or rollback, before the transaction itself is
                    // disposed.
                    SqlHelper.CloseConnection();
                }
            }
            return iFlag;
        }
        /// <summary>
        /// 批量更新账户
        /// </summary>
        /// <returns>1：成功  -1：更新操作失败 -2：事务回滚成功</returns>
        public int UpdateCodeCtnSetFromGrid(ArrayList sqlList)
        {
            // Same transaction flow as the insert batch; the statements are executed as given, so
            // they need not be updates.
            int iFlag = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string sqlInsert = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sqlInsert, (SqlParameter[])null);
                    }
                    trans.Commit();
                    iFlag = 1;
                }
                catch (Exception ex)
                {
                    iFlag = -1;
                    trans.Rollback();
                    iFlag = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iFlag;
        }

        /// <summary>
        /// 删除账户根据指定gid
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        public int DeleteCodeCtnSetByGid(string tempGid)
        {
            // Returns 1 once the delete call finishes, whether or not a row with this id existed;
            // exceptions lead to rollback and are rethrown.
            int iFlag = 0;
            SqlParameter parameterGid = new SqlParameter(PARM_CodeCtnSet_GID, SqlDbType.VarChar, 36);
            parameterGid.Value = tempGid;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE_CodeCtnSet_BY_GID, parameterGid);
                    // iFlag is set before Commit, so a failing commit still goes through the catch
                    // block and rethrows.
                    iFlag = 1;
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    iFlag = -1;
                    trans.Rollback();
                    iFlag = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iFlag;
        }
    }
}
