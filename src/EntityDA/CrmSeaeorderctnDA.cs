/*
 * Reads and writes rows of the crm_seaeorderctn table, whose columns are CTN_ID, ORDNO, CTNALL,
 * CTNNUM and REMARK. The read methods run a SELECT through SqlHelper.ExecuteReader and copy each
 * row into a CrmSeaeorderctnEntity by column position 0 to 4, so every SELECT list must keep that
 * column order. InserInfo and UpdateInfo fill SqlParameter arrays from GetInsertParms and
 * GetUpdateParms by index, so each array's order must match the index assignments. Other methods
 * take caller-built SQL text or WHERE fragments and run them as given, and the grid methods run a
 * list of statements inside one transaction.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.Models;
using CalbeRo.DataAccess;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Each method gets its reader, connection or transaction from SqlHelper using
    /// ConnectionStringLocalTransaction. Apart from the two SQL string fields, the class keeps no
    /// state between calls.
    /// </summary>
    public class CrmSeaeorderctnDA
    {
        #region 参数定义

        /// <summary>
        /// CrmSeaeorderctn标识
        /// </summary>
        private const string PARM_CrmSeaeorderctn_GID = "@CTN_ID";

        /// <summary>
        /// The ORDNO placeholder used by SQL_SELECT_CRMSEAEORDERCTN_BY_ORDNO and by the query text
        /// built in GetCrmSeaeorderctnByLINKIDAndType; its text must match the placeholder in those
        /// statements exactly.
        /// </summary>
        private const string PARM_CRM_SEAE_ORDER_CTN_ORDNO = "@ordno";

        /// <summary>
        /// CrmSeaeorderctn查询所有记录
        /// </summary>
        private const string SQL_SELECT_CrmSeaeorderctn_ALL = " SELECT CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn order by ORDNO";

        /// <summary>
        /// CrmSeaeorderctn根据GID查询
        /// </summary>
        private const string SQL_SELECT_CrmSeaeorderctn_BYGID = " SELECT CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn WHERE CTN_ID = @CTN_ID";

        /// <summary>
        /// CrmSeaeorderctn查询前1种类型
        /// </summary>
        private const string SQL_SELECT_CrmSeaeorderctn_TOP1 = " SELECT top 1 CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn order by ORDNO";

        /// <summary>
        /// CrmSeaeorderctn根据GID删除记录
        /// </summary>
        private const string SQL_DELETE_CrmSeaeorderctn_BY_GID = "DELETE FROM crm_seaeorderctn WHERE CTN_ID= @CTN_ID";


        /// <summary>
        /// Every matched row has the same ORDNO, so the ORDER BY does not fix the order of rows
        /// within the result; that order is left to the database.
        /// </summary>
        private const string SQL_SELECT_CRMSEAEORDERCTN_BY_ORDNO = " SELECT CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn WHERE ORDNO = @ordno order by ORDNO";

        #endregion

        #region 成员方法

        /// <summary>
        /// 根据订舱单ID获取订舱集装箱信息
        /// </summary>
        /// <param name="tempOrdno">订舱单ID</param>
        /// <returns>订舱集装箱信息</returns>
        public IList<CrmSeaeorderctnEntity> GetCrmSeaeOrderCtnByOrdNo(string tempOrdno)
        {
            // The list is created before the query runs, so a call that matches no rows returns an
            // empty list, not null.
            IList<CrmSeaeorderctnEntity> mm_IList = new List<CrmSeaeorderctnEntity>();
            // The value is bound as a parameter rather than joined into the SQL text, and it is
            // typed as VarChar of size 36, the same as CTN_ID and ORDNO in GetInsertParms.
            SqlParameter mm_Parm = new SqlParameter(PARM_CRM_SEAE_ORDER_CTN_ORDNO, SqlDbType.VarChar, 36);
            mm_Parm.Value = tempOrdno;

            // The using block disposes the reader when the loop ends or an exception leaves the
            // block.
            using (SqlDataReader mm_SqlDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_CRMSEAEORDERCTN_BY_ORDNO, mm_Parm))
            {
                try
                {
                    // Each Read moves to the next row and builds a new entity for it, so the list
                    // holds one distinct entity per matched row.
                    while (mm_SqlDataReader.Read())
                    {
                        CrmSeaeorderctnEntity mm_InfoEntity = new CrmSeaeorderctnEntity();

                        // GetString throws on a NULL column, so each column is checked first; a
                        // NULL column leaves that property at its default value.
                        if (!mm_SqlDataReader.IsDBNull(0))//CTN_ID
                        {
                            mm_InfoEntity.CTN_ID = mm_SqlDataReader.GetString(0);
                        }
                        if (!mm_SqlDataReader.IsDBNull(1))//ORDNO
                        {
                            mm_InfoEntity.ORDNO = mm_SqlDataReader.GetString(1);
                        }
                        if (!mm_SqlDataReader.IsDBNull(2))//CTNALL
                        {
                            mm_InfoEntity.CTNALL = mm_SqlDataReader.GetString(2);
                        }
                        if (!mm_SqlDataReader.IsDBNull(3))//CTNNUM
                        {
                            // GetInt32 does no conversion, so the CTNNUM column must come back as
                            // an int, or this call throws InvalidCastException.
                            mm_InfoEntity.CTNNUM = mm_SqlDataReader.GetInt32(3);
                        }
                        if (!mm_SqlDataReader.IsDBNull(4))//REMARK
                        {
                            mm_InfoEntity.REMARK = mm_SqlDataReader.GetString(4);
                        }
                        mm_IList.Add(mm_InfoEntity);
                    }
                }
                catch (Exception mm_Ex)
                {
                    throw mm_Ex;
                }
            }

            return mm_IList;
            
        }


        /// <summary>
        /// CrmSeaeorderctn查询所有记录的成员方法
        /// </summary>
        /// <returns>CrmSeaeorderctn集合</returns>
        public IList<CrmSeaeorderctnEntity> GetAllCrmSeaeorderctn()
        {
            // The result is an empty list when the table has no rows; it is never null.
            IList<CrmSeaeorderctnEntity> mm_IList = new List<CrmSeaeorderctnEntity>();
            CrmSeaeorderctnEntity mm_InfoEntity = null;

            // The SELECT has no placeholders, so no parameters are passed. Rows come back sorted
            // by ORDNO.
            using (SqlDataReader mm_SqlDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_CrmSeaeorderctn_ALL, null))
            {
                try
                {
                    while (mm_SqlDataReader.Read())
                    {
                        mm_InfoEntity = new CrmSeaeorderctnEntity();

                        if (!mm_SqlDataReader.IsDBNull(0))//CTN_ID
                        {
                            mm_InfoEntity.CTN_ID = mm_SqlDataReader.GetString(0);
                        }
                        if (!mm_SqlDataReader.IsDBNull(1))//ORDNO
                        {
                            mm_InfoEntity.ORDNO = mm_SqlDataReader.GetString(1);
                        }
                        if (!mm_SqlDataReader.IsDBNull(2))//CTNALL
                        {
                            mm_InfoEntity.CTNALL = mm_SqlDataReader.GetString(2);
                        }
                        if (!mm_SqlDataReader.IsDBNull(3))//CTNNUM
                        {
                            mm_InfoEntity.CTNNUM =mm_SqlDataReader.GetInt32(3);
                        }
                        if (!mm_SqlDataReader.IsDBNull(4))//REMARK
                        {
                            mm_InfoEntity.REMARK = mm_SqlDataReader.GetString(4);
                        }
                        mm_IList.Add(mm_InfoEntity);
                    }
                }
                catch (Exception mm_Ex)
                {
                    throw mm_Ex;
                }
            }
            return mm_IList;
        }

        /// <summary>
        /// 根据CrmSeaeorderctn标识查询CrmSeaeorderctn实体的成员方法
        /// </summary>
        /// <param name="strGid">CrmSeaeorderctn标识</param>
        /// <returns>CrmSeaeorderctn实体</returns>
        public CrmSeaeorderctnEntity GetCrmSeaeorderctnByID(string strGid)
        {
            // Stays null when no row has the given CTN_ID, so callers must check for null before
            // using the result.
            CrmSeaeorderctnEntity mm_InfoEntity = null;
            SqlParameter mm_Parm = new SqlParameter(PARM_CrmSeaeorderctn_GID, SqlDbType.VarChar, 36);
            mm_Parm.Value = strGid;

            using (SqlDataReader mm_SqlDataReader = SqlHelper.ExecuteReader(
                SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_CrmSeaeorderctn_BYGID, mm_Parm))
            {
                try
                {
                    // If more than one row matched, each pass would replace mm_InfoEntity, and the
                    // entity from the last row read would be returned.
                    while (mm_SqlDataReader.Read())
                    {
                        mm_InfoEntity = new CrmSeaeorderctnEntity();

                        if (!mm_SqlDataReader.IsDBNull(0))//CTN_ID
                        {
                            mm_InfoEntity.CTN_ID = mm_SqlDataReader.GetString(0);
                        }
                        if (!mm_SqlDataReader.IsDBNull(1))//ORDNO
                        {
                            mm_InfoEntity.ORDNO = mm_SqlDataReader.GetString(1);
                        }
                        if (!mm_SqlDataReader.IsDBNull(2))//CTNALL
                        {
                            mm_InfoEntity.CTNALL = mm_SqlDataReader.GetString(2);
                        }
                        if (!mm_SqlDataReader.IsDBNull(3))//CTNNUM
                        {
                            mm_InfoEntity.CTNNUM = mm_SqlDataReader.GetInt32(3);
                        }
                        if (!mm_SqlDataReader.IsDBNull(4))//REMARK
                        {
                            mm_InfoEntity.REMARK = mm_SqlDataReader.GetString(4);
                        }
                    }
                }
                catch (Exception mm_Ex)
                {
                    throw mm_Ex;
                }
            }
            return mm_InfoEntity;
        }

        /// <summary>
        /// 查询前1个CrmSeaeorderctn实体的成员方法
        /// </summary>
        /// <returns>CrmSeaeorderctn实体</returns>
        public CrmSeaeorderctnEntity GetCrmSeaeorderctnTop1()
        {
            // Null is returned when the table is empty. Otherwise the result is the first row by
            // ORDNO, meaning the row with the smallest ORDNO.
            CrmSeaeorderctnEntity mm_InfoEntity = null;

            using (SqlDataReader mm_SqlDataReader = SqlHelper.ExecuteReader(
                SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_CrmSeaeorderctn_TOP1, null))
            {
                try
                {
                    while (mm_SqlDataReader.Read())
                    {
                        mm_InfoEntity = new CrmSeaeorderctnEntity();

                        if (!mm_SqlDataReader.IsDBNull(0))//CTN_ID
                        {
                            mm_InfoEntity.CTN_ID = mm_SqlDataReader.GetString(0);
                        }
                        if (!mm_SqlDataReader.IsDBNull(1))//ORDNO
                        {
                            mm_InfoEntity.ORDNO = mm_SqlDataReader.GetString(1);
                        }
                        if (!mm_SqlDataReader.IsDBNull(2))//CTNALL
                        {
                            mm_InfoEntity.CTNALL = mm_SqlDataReader.GetString(2);
                        }
                        if (!mm_SqlDataReader.IsDBNull(3))//CTNNUM
                        {
                            mm_InfoEntity.CTNNUM = mm_SqlDataReader.GetInt32(3);
                        }
                        if (!mm_SqlDataReader.IsDBNull(4))//REMARK
                        {
                            mm_InfoEntity.REMARK = mm_SqlDataReader.GetString(4);
                        }
                    }
                }
                catch (Exception mm_Ex)
                {
                    throw mm_Ex;
                }
            }
            return mm_InfoEntity;
        }

        /// <summary>
        /// 新增CrmSeaeorderctn的成员方法
        /// </summary>
        /// <param name="infoEntity">CrmSeaeorderctn实体</param>
        /// <returns>成功值 Int</returns>
        public int InserInfo(CrmSeaeorderctnEntity infoEntity)
        {
            // Ends as 1 when the helper reports a count above zero and as -1 otherwise; exceptions
            // from the helper are not caught here and reach the caller.
            int mm_Count = 0;
            // A fresh array is built on each call because a SqlParameter can belong to only one
            // command's parameter collection at a time.
            SqlParameter[] mm_Parms = GetInsertParms();
            // The indexes 0 to 4 follow the order of the array built in GetInsertParms: CTN_ID,
            // ORDNO, CTNALL, CTNNUM, REMARK.
            mm_Parms[0].Value = infoEntity.CTN_ID;//CTN_ID
            mm_Parms[1].Value = infoEntity.ORDNO;//ORDNO
            mm_Parms[2].Value = infoEntity.CTNALL;//CTNALL
            mm_Parms[3].Value = infoEntity.CTNNUM;//CTNNUM
            mm_Parms[4].Value = infoEntity.REMARK;//REMARK
            // No format arguments are given and the statement contains no braces, so this leaves
            // the field's text unchanged.
            strSqlInsertInfo = string.Format(strSqlInsertInfo);
            // The connection is disposed when the using block ends, whether or not the insert
            // succeeded.
            using (SqlConnection mm_Conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int int_Result = SqlHelper.ExecuteNonQuery(mm_Conn,
                    CommandType.Text, strSqlInsertInfo, mm_Parms);
                if (int_Result > 0)
                {
                    mm_Count = 1;
                }
                else
                {
                    mm_Count = -1;
                }
            }
            return mm_Count;
        }

        private string strSqlInsertInfo = "insert into [crm_seaeorderctn](CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK) values(@CTN_ID,@ORDNO,@CTNALL,@CTNNUM,@REMARK)";

        /// <summary>
        /// 更新CrmSeaeorderctn的成员方法
        /// </summary>
        /// <param name="infoEntity">CrmSeaeorderctn实体</param>
        /// <returns>成功值 Int</returns>
        public int UpdateInfo(CrmSeaeorderctnEntity infoEntity)
        {
            // Same result scheme as InserInfo: 1 when the helper reports affected rows, and -1
            // when it reports zero, for example when no row has the given CTN_ID.
            int mm_Count = 0;
            SqlParameter[] mm_Parms = GetUpdateParms();

            // The indexes follow GetUpdateParms: CTN_ID, CTNALL, CTNNUM, REMARK. ORDNO is not part
            // of the update, so a row's ORDNO never changes through this method.
            mm_Parms[0].Value = infoEntity.CTN_ID;//CTN_ID
            mm_Parms[1].Value = infoEntity.CTNALL;//CTNALL
            mm_Parms[2].Value = infoEntity.CTNNUM;//CTNNUM
            mm_Parms[3].Value = infoEntity.REMARK;//REMARK

            using (SqlConnection mm_Conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int int_Result = SqlHelper.ExecuteNonQuery(mm_Conn,
                    CommandType.Text, strSqlUpdateInfo, mm_Parms);
                if (int_Result > 0)
                {
                    mm_Count = 1;
                }
                else
                {
                    mm_Count = -1;
                }
            }
            return mm_Count;
        }

        /// <summary>
        /// The row is located by CTN_ID, and only CTNALL, CTNNUM and REMARK are overwritten.
        /// </summary>
        private string strSqlUpdateInfo = "update [crm_seaeorderctn] set CTNALL=@CTNALL,CTNNUM=@CTNNUM,REMARK=@REMARK where CTN_ID=@CTN_ID";

        /// <summary>
        /// 新增CrmSeaeorderctn的查询参数化
        /// </summary>
        /// <returns>查询参数 SqlParameter</returns>
        private SqlParameter[] GetInsertParms()
        {
            // Column sizes: 36 for CTN_ID and ORDNO, 10 for CTNALL and 50 for REMARK; CTNNUM is an
            // int. InserInfo fills this array by position, so reordering it changes which value
            // goes into which column.
            SqlParameter[] mm_Parms = {
                                      new SqlParameter(PARM_CrmSeaeorderctn_GID, SqlDbType.VarChar, 36),//CTN_ID
                                      new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),//ORDNO
                                      new SqlParameter("@CTNALL", SqlDbType.VarChar, 10),//CTNALL
                                      new SqlParameter("@CTNNUM", SqlDbType.Int),//CTNNUM
                                      new SqlParameter("@REMARK", SqlDbType.VarChar, 50)//REMARK
                                      };
            return mm_Parms;
        }

        /// <summary>
        /// 更新CrmSeaeorderctn的查询参数化
        /// </summary>
        /// <returns>查询参数 SqlParameter</returns>
        private SqlParameter[] GetUpdateParms()
        {
            // Same as the insert array but without ORDNO, leaving four entries that UpdateInfo
            // fills by index 0 to 3.
            SqlParameter[] mm_Parms = {
                                      new SqlParameter(PARM_CrmSeaeorderctn_GID, SqlDbType.VarChar, 36),//CTN_ID
                                      new SqlParameter("@CTNALL", SqlDbType.VarChar, 10),//CTNALL
                                      new SqlParameter("@CTNNUM", SqlDbType.Int),//CTNNUM
                                      new SqlParameter("@REMARK", SqlDbType.VarChar, 50)//REMARK
                                      };
            return mm_Parms;
        }

        /// <summary>
        /// 根据条件 查询订舱集装箱
        /// </summary>
        /// <param name="strSQL">查询条件</param>
        /// <returns>订舱集装箱集</returns>
        public DataSet GetCrmSeaeorderctnSQL(string strSQL)
        {
            // The fragment is appended verbatim. The "where 1=1" lets it begin with "and": for
            // example, " and ORDNO='A1'" gives "select * from [crm_seaeorderctn] where 1=1  and
            // ORDNO='A1'". An empty fragment returns every row.
            string strsql = "select * from [crm_seaeorderctn] where 1=1 " + strSQL;
            DataSet mm_DataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strsql);
            try
            {
                // A result with zero rows is turned into null. Any exception while reading
                // Tables[0], such as there being no table, also gives null, so callers must test
                // for null and cannot tell "no rows" apart from "no table".
                if (!(mm_DataSet.Tables[0].Rows.Count > 0))
                {
                    mm_DataSet = null;
                }
            }
            catch
            {
                mm_DataSet = null;
            }
            return mm_DataSet;
        }

        /// <summary>
        /// 删除一个订舱集装箱信息
        /// </summary>
        /// <param name="strCTN_ID">主键</param>
        /// <param name="strUserID">操作人</param>
        /// <returns>成功信息</returns>
        public string GetCrmSeaeorderctnDel(string strCTN_ID, string strUserID)
        {
            string sMessage = "";
            // Single quotes in the id are doubled so the value stays inside the SQL string
            // literal, and a null id becomes an empty string, which matches only rows whose CTN_ID
            // is ''.
            string strSql = "delete from crm_seaeorderctn where CTN_ID='" + (strCTN_ID ?? "").Replace("'", "''") + "'";
            bool blSql = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            // Returns an empty string on success and a fixed error message when the helper reports
            // failure, so callers check for an empty result.
            if (blSql == false)
            {
                sMessage = "预订舱集装箱信息表（crm_seaeorderctn）删除操作出错！";
                return sMessage;
            }
            else
            {
                return sMessage;
            }
        }

        /// <summary>
        /// 执行SQL语句并返回数据集
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>数据集</returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The new DataSet is replaced straight away by whatever the helper returns, and the
            // caller's SQL is run as given.
            DataSet resultDs = new DataSet();
            resultDs = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return resultDs;
        }

        /// <summary>
        /// 事物处理根据SQL语句数组新增订舱集装箱信息
        /// </summary>
        /// <param name="sqlList">SQL语句数组</param>
        /// <returns>成功值 int</returns>
        public int InsertCrmSeaeorderctnFromGrid(ArrayList sqlList)
        {
            // Every statement runs in list order on the same transaction, and the commit happens
            // only after all of them succeed. If any statement throws, the transaction is rolled
            // back and the exception propagates, so a normal return is always 1. An empty list
            // commits nothing and still returns 1.
            int tempReturn = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        // Elements are converted with ToString, so the list may hold any objects
                        // whose string form is a complete SQL statement.
                        string tempSql = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempSql, null);
                    }
                    tran.Commit();
                    tempReturn = 1;
                }
                catch (Exception ex)
                {
                    tempReturn = -1;
                    tran.Rollback();
                    tempReturn = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either the commit or the rollback, including when the exception
                    // is being rethrown.
                    SqlHelper.CloseConnection();
                }
            }
            return tempReturn;
        }

        /// <summary>
        /// 事物处理根据SQL语句数组更新订舱集装箱信息
        /// </summary>
        /// <param name="sqlList">SQL语句数组</param>
        /// <returns>成功值 int</returns>
        public int UpdateCrmSeaeorderctnFromGrid(ArrayList sqlList)
        {
            // Same flow as InsertCrmSeaeorderctnFromGrid: statements run in order on one
            // transaction, all are committed together or rolled back together, and a normal return
            // is always 1.
            int tempReturn = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string tempSql = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempSql, null);
                    }
                    tran.Commit();
                    tempReturn = 1;
                }
                catch (Exception ex)
                {
                    tempReturn = -1;
                    tran.Rollback();
                    tempReturn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return tempReturn;
        }

        /// <summary>
        /// 根据订舱单号获取第一条订舱集装箱信息
        /// </summary>
        /// <param name="strCTN_ID">订舱单号</param>
        /// <returns>订舱集装箱信息</returns>
        public CrmSeaeorderctnEntity GetCrmSeaeorderctnByLINKIDAndType(string strCTN_ID)
        {
            CrmSeaeorderctnEntity mm_InfoEntity = null;
            // The parameter name is joined into the text, giving "... WHERE ORDNO = @ordno", while
            // the value itself is still bound through mm_Parm. With no ORDER BY, which matching
            // row TOP 1 returns is left to the database.
            string strSQL = " SELECT top 1 CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn WHERE ORDNO = " + PARM_CRM_SEAE_ORDER_CTN_ORDNO;
            SqlParameter mm_Parm = new SqlParameter(PARM_CRM_SEAE_ORDER_CTN_ORDNO, SqlDbType.VarChar);
            // A null argument is bound as an empty string, so it matches rows whose ORDNO is ''
            // and does not fail. The method returns null when nothing matches.
            mm_Parm.Value = strCTN_ID ?? "";

            using (SqlDataReader mm_SqlDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, strSQL, mm_Parm))
            {
                try
                {
                    while (mm_SqlDataReader.Read())
                    {
                        mm_InfoEntity = new CrmSeaeorderctnEntity();

                        if (!mm_SqlDataReader.IsDBNull(0))//CTN_ID
                        {
                            mm_InfoEntity.CTN_ID = mm_SqlDataReader.GetString(0);
                        }
                        if (!mm_SqlDataReader.IsDBNull(1))//ORDNO
                        {
                            mm_InfoEntity.ORDNO = mm_SqlDataReader.GetString(1);
                        }
                        if (!mm_SqlDataReader.IsDBNull(2))//CTNALL
                        {
                            mm_InfoEntity.CTNALL = mm_SqlDataReader.GetString(2);
                        }
                        if (!mm_SqlDataReader.IsDBNull(3))//CTNNUM
                        {
                            mm_InfoEntity.CTNNUM = mm_SqlDataReader.GetInt32(3);
                        }
                        if (!mm_SqlDataReader.IsDBNull(4))//REMARK
                        {
                            mm_InfoEntity.REMARK = mm_SqlDataReader.GetString(4);
                        }
                    }
                }
                catch (Exception mm_Ex)
                {
                    throw mm_Ex;
                }
            }
            return mm_InfoEntity;

        }

        /// <summary>
        /// CrmSeaeorderctn根据GID删除方法
        /// </summary>
        /// <param name="tempGid">CrmSeaeorderctn标识</param>
        /// <returns>成功标识int</returns>
        public int DeleteCrmSeaeorderctnByGid(string tempGid)
        {
            // On a normal return the result is always 1, even when no row had that CTN_ID, because
            // the count from the delete is not inspected.
            int iResult = 0;
            SqlParameter mm_Parm = new SqlParameter(PARM_CrmSeaeorderctn_GID, SqlDbType.VarChar, 36);
            mm_Parm.Value = tempGid;
            using (SqlTransaction mm_Tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                 SQL_DELETE_CrmSeaeorderctn_BY_GID, mm_Parm);
                    iResult = 1;
                    mm_Tran.Commit();
                }
                catch (Exception mm_Ex)
                {
                    // Any exception from the delete rolls back mm_Tran and is rethrown, so the
                    // caller sees the exception rather than a negative result.
                    iResult = -1;
                    mm_Tran.Rollback();
                    iResult = -2;
                    throw mm_Ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iResult;
            
        }
        #endregion

        /// <summary>
        /// 根据条件 查询订舱集装箱信息
        /// </summary>
        /// <param name="strSQL">查询条件</param>
        /// <returns>订舱集装箱集</returns>
        public DataSet GetFieldAll(string strSQL)
        {
            // Unlike GetCrmSeaeorderctnSQL, a query with no matching rows returns the DataSet with
            // an empty table; null is returned only when an exception occurs.
            DataSet mm_DataSet = new DataSet();
            try
            {
                // The caller's fragment is appended after "where 1=1", so it must start with a
                // condition joined by "and", or be empty to return every row.
                string strsql = "select * from crm_seaeorderctn where 1=1 " + strSQL;
                mm_DataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strsql);
                // Reading Tables[0] throws when the DataSet has no table, which sends control to
                // the catch block and makes the method return null.
                int rows = mm_DataSet.Tables[0].Rows.Count;
            }
            catch
            {
                mm_DataSet = null;
            }
            return mm_DataSet;
        }
    }
}
