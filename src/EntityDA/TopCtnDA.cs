/*
 * Reads and writes container rows in the SQL Server table op_ctn. Each row is keyed by CTN_ID and
 * grouped under a business number BSNO, and all calls go through SqlHelper with the
 * ConnectionStringLocalTransaction connection string. The readers map columns by position into
 * TopCtnEntity and skip database NULLs, so those properties keep their defaults. InserInfo first
 * asks T_ALL_DA whether the CTN_ID exists and hands the entity to UpdateInfo if it does, which
 * makes insertion an upsert. The insert and update parameter arrays come fresh from GetInsertParms
 * and GetUpdateParms, and the assignment indices must follow their order. The batch methods run
 * caller-built SQL strings in one transaction, and the DataSet methods return raw tables, with
 * GetList substituting a placeholder row when a business number has no containers.
 */
using System;
using System.Data.SqlClient;
using CalbeRo;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Collections;
using System.Data;
using System.Collections.Generic;
namespace CalbeRo.EntityDA
{
    public class TopCtnDA
    {
        #region SQL属性

        //直接sql语句使用的参数
        private const string PARM_MODULE_GID = "@BSNO";
        /// <summary>
        /// Key parameter used by the single-row lookup, the delete and as slot 0 of both the insert
        /// and update arrays; it is always declared VarChar(36).
        /// </summary>
        private const string PARM_TopCtn_GID = "@CTN_ID";
        private const string PARM_TOP_CTN_BSNO = "@bsno";

        /// <summary>
        /// The column order here fixes the ordinals 0 to 15 read in GetID, so adding, removing or
        /// reordering columns means changing every index and typed getter there. Rows come back
        /// sorted by the CTNALL string.
        /// </summary>
        private const string SQL_SELECT_INFO = "select CTN_ID,BSNO,CTNCODE,SIZE,CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT from op_ctn where BSNO=@BSNO ORDER BY CTNALL ASC";

        private const string SQL_SELECT_TopCtn_ALL = " SELECT CTN_ID,BSNO,CTNALL,CTNNUM FROM op_ctn order by BSNO";
        /// <summary>
        /// Same column list and order as SQL_SELECT_INFO, so GetTopCtnByID uses the identical
        /// ordinal mapping.
        /// </summary>
        private const string SQL_SELECT_TopCtn_BYGID = " SELECT CTN_ID,BSNO,CTNCODE,SIZE,CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT FROM op_ctn WHERE CTN_ID = @CTN_ID";
        private const string SQL_SELECT_TopCtn_TOP1 = " SELECT top 1 CTN_ID,BSNO,CTNALL,CTNNUM FROM op_ctn order by BSNO";
        private const string SQL_DELETE_TopCtn_BY_GID = "DELETE FROM op_ctn WHERE CTN_ID= @CTN_ID"; 
        #endregion
        /// <summary>
        /// 根据业务编号取得货柜列表
        /// </summary>
        /// <returns></returns>
        public IList<TopCtnEntity> GetID(string strGID)
        {
            // The list is created before the query, so a business number with no rows yields an
            // empty list, never null.
            IList<TopCtnEntity> gridInfoList = new List<TopCtnEntity>();

            // BSNO travels as a VarChar(100) parameter, so its text is never spliced into the SQL.
            SqlParameter[] parms = 
            {
                new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,100)
            };

            parms[0].Value = strGID;

            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                System.Data.CommandType.Text, SQL_SELECT_INFO, parms))
            {
                try
                {
                    // Each row read becomes a new entity appended to the list, in the CTNALL order
                    // of the query.
                    while (objReader.Read())
                    {
                        TopCtnEntity gridInfoEntity = new TopCtnEntity();
                        // Every typed getter is guarded by IsDBNull because GetString, GetInt32
                        // and GetDecimal throw on a NULL value. A NULL column leaves the property
                        // at its default, for example CTNNUM stays 0.
                        if (!objReader.IsDBNull(0))
                        {
                            gridInfoEntity.CTN_ID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            gridInfoEntity.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            gridInfoEntity.CTNCODE = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            gridInfoEntity.SIZE = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            gridInfoEntity.CTN = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            // GetInt32 needs CTNNUM, TEU and PKGS to be int columns, and
                            // GetDecimal below needs KGS, CBM and TAREWEIGHT to be decimal
                            // columns. Any other stored type throws InvalidCastException.
                            gridInfoEntity.CTNNUM = objReader.GetInt32(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            gridInfoEntity.TEU = objReader.GetInt32(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            gridInfoEntity.CTNALL = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            gridInfoEntity.CNTRNO = objReader.GetString(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            gridInfoEntity.SEALNO = objReader.GetString(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            gridInfoEntity.PKGS = objReader.GetInt32(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            gridInfoEntity.KGS = objReader.GetDecimal(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            gridInfoEntity.CBM = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            gridInfoEntity.REMARK = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            gridInfoEntity.KINDPKGS = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            gridInfoEntity.TAREWEIGHT = objReader.GetDecimal(15);
                        }
                        gridInfoList.Add(gridInfoEntity);

                    }
            
                }
                catch (Exception ex)
                {
                    throw ex;
                }
           
                // The list is returned from inside the using block; the reader is disposed once
                // the method leaves it.
                return gridInfoList;
            }

        }
        /// <summary>
        /// 通过海运出口货柜ID 取得 海运出口货柜 信息实体
        /// </summary>
        /// <param name="strGid">Gid</param>
        /// <returns>指定GId的 海运出口货柜 信息实体</returns>
        public TopCtnEntity GetTopCtnByID(string strGid)
        {

            // Stays null when no row has the given CTN_ID, so callers must test the result for
            // null.
            TopCtnEntity topCtnEntity = null;

            SqlParameter[] parms = 
            {
                new SqlParameter(PARM_TopCtn_GID,SqlDbType.VarChar,36)
            };

            parms[0].Value = strGid;

            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, System.Data.CommandType.Text, SQL_SELECT_TopCtn_BYGID, parms))
            {
                try
                {
                    // If more than one row matched, each pass would replace the entity, and the
                    // last row read would be returned.
                    while (objReader.Read())
                    {
                        topCtnEntity = new TopCtnEntity();
                        if (!objReader.IsDBNull(0))
                        {
                            topCtnEntity.CTN_ID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            topCtnEntity.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            topCtnEntity.CTNCODE = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            topCtnEntity.SIZE = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            topCtnEntity.CTN = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            topCtnEntity.CTNNUM = objReader.GetInt32(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            topCtnEntity.TEU = objReader.GetInt32(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            topCtnEntity.CTNALL = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            topCtnEntity.CNTRNO = objReader.GetString(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            topCtnEntity.SEALNO = objReader.GetString(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            topCtnEntity.PKGS = objReader.GetInt32(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            topCtnEntity.KGS = objReader.GetDecimal(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            topCtnEntity.CBM = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            topCtnEntity.REMARK = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            topCtnEntity.KINDPKGS = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            topCtnEntity.TAREWEIGHT = objReader.GetDecimal(15);
                        }
                         }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return topCtnEntity;
        }
        /// <summary>
        /// 取得指定业务编号的第一条货柜
        /// </summary>
        /// <returns></returns>
        public TopCtnEntity GetTopCtnByLINKIDAndType(string strCTN_ID)
        {
            TopCtnEntity TopCtnEntity = null;
            string strSql = "";
            // Only the parameter name is concatenated, not the value, so the business number is
            // still sent as @BSNO.
            strSql = " SELECT top 1 CTN_ID,BSNO,CTNALL,CTNNUM FROM op_ctn WHERE BSNO = " + PARM_MODULE_GID;
            SqlParameter[] parms = 
            {
                new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,100)
            };
            // A null business number is sent as an empty string, so the parameter always has a
            // value; it then matches only rows whose BSNO is empty.
            parms[0].Value = strCTN_ID ?? "";
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, System.Data.CommandType.Text, strSql, parms))
            {
                TopCtnEntity = null;
                try
                {
                    while (objReader.Read())
                    {
                        // Only CTN_ID, BSNO, CTNALL and CTNNUM are selected, so every other
                        // property of the returned entity keeps its default. The result is null
                        // when the business number has no rows.
                        TopCtnEntity = new TopCtnEntity();
                        if (!objReader.IsDBNull(0))
                        {
                            TopCtnEntity.CTN_ID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            TopCtnEntity.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            TopCtnEntity.CTNALL = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            TopCtnEntity.CTNNUM = objReader.GetInt32(3);
                        } 
                        
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return TopCtnEntity;
        }
        /// <summary>
        /// Held per instance and used in the code shown only by InserInfo for the existence check.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// 新增一条数据
        /// </summary>
        public int InserInfo(TopCtnEntity infoEntity)
        {
            int intR = 0;
            string strSQL1 = "";
                // Single quotes in the id are doubled so it can sit inside the SQL literal.
                // infoEntity.CTN_ID must not be null, since Trim is called on it.
                strSQL1 = T_ALL_DA.GetStrSQL("CTN_ID", "select CTN_ID from op_ctn where CTN_ID='" + infoEntity.CTN_ID.Trim().Replace("'", "''") + "'");
            // A non-blank result means a row with this CTN_ID already exists. For example, saving
            // an entity whose id "A1" is already stored takes this branch and returns UpdateInfo's
            // 1 or -1 without inserting.
            if (strSQL1.Trim()!="")
            {
                intR = UpdateInfo(infoEntity);
                return intR;
            }
            // Indices follow GetInsertParms: 0 CTN_ID, 1 BSNO, 2 CTNCODE, and so on up to 15
            // TAREWEIGHT. Inserting or removing a parameter there shifts every assignment below.
            SqlParameter[] parms = GetInsertParms();
            parms[0].Value = infoEntity.CTN_ID;
            parms[1].Value = infoEntity.BSNO;
            parms[2].Value = infoEntity.CTNCODE;
            parms[3].Value = infoEntity.SIZE;
            parms[4].Value = infoEntity.CTN;
            parms[5].Value = infoEntity.CTNNUM;
            parms[6].Value = infoEntity.TEU;
            parms[7].Value = infoEntity.CTNALL;
            parms[8].Value = infoEntity.CNTRNO;
            parms[9].Value = infoEntity.SEALNO;
            parms[10].Value = infoEntity.PKGS;
            parms[11].Value = infoEntity.KGS;
            parms[12].Value = infoEntity.CBM;
            parms[13].Value = infoEntity.REMARK;
            parms[14].Value = infoEntity.KINDPKGS;
            parms[15].Value = infoEntity.TAREWEIGHT;

            strSqlInsertInfo = string.Format(strSqlInsertInfo);

            // The connection is created outside the using statement but handed to it immediately,
            // so it is disposed after the insert whether or not the insert throws.
            SqlConnection connLocal = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);

            using (connLocal)
            {
                int intA = SqlHelper.ExecuteNonQuery(connLocal, CommandType.Text, strSqlInsertInfo, parms);

                // The return value is 1 when at least one row was inserted and -1 when none was. A
                // failing statement throws instead of returning.
                if (intA > 0)
                {
                    intR = 1;
                }
                else
                {
                    intR = -1;
                }
            }

            return intR;

        }
        /// <summary>
        /// 修改海运出口货柜信息
        /// </summary>
        /// <param name="infoEntity">海运出口货柜信息实体</param>
        /// <returns></returns>
        public int UpdateInfo(TopCtnEntity infoEntity)
        {
            int intR = 0;
            // The update array has no BSNO slot, so its indices are one lower than the insert's
            // from CTNCODE on: 0 CTN_ID, 1 CTNCODE, through 14 TAREWEIGHT. The business number of
            // an existing container is therefore never changed here.
            SqlParameter[] parms = GetUpdateParms();

           parms[0].Value = infoEntity.CTN_ID;
           parms[1].Value = infoEntity.CTNCODE;
           parms[2].Value = infoEntity.SIZE;
           parms[3].Value = infoEntity.CTN;
           parms[4].Value = infoEntity.CTNNUM;
           parms[5].Value = infoEntity.TEU;
           parms[6].Value = infoEntity.CTNALL;
           parms[7].Value = infoEntity.CNTRNO;
           parms[8].Value = infoEntity.SEALNO;
           parms[9].Value = infoEntity.PKGS;
           parms[10].Value = infoEntity.KGS;
           parms[11].Value = infoEntity.CBM;
           parms[12].Value = infoEntity.REMARK;
           parms[13].Value = infoEntity.KINDPKGS;
            parms[14].Value = infoEntity.TAREWEIGHT;
            using (SqlConnection connLocal = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The row is matched by CTN_ID. An id that matches nothing affects 0 rows, and the
                // method returns -1.
                int intA = SqlHelper.ExecuteNonQuery(connLocal, System.Data.CommandType.Text, strSqlUpdateInfo, parms);

                if (intA > 0)
                {
                    intR = 1;
                }
                else
                {
                    intR = -1;
                }
            }

            return intR;
        }

        private string strSqlInsertInfo =
"insert into [op_ctn](CTN_ID,BSNO,CTNCODE,SIZE,CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT"
+ ") values("
 + "@CTN_ID,"
 + "@BSNO,"
 + "@CTNCODE,"
 + "@SIZE,"
 + "@CTN,"
 + "@CTNNUM,"
 + "@TEU,"
 + "@CTNALL,"
 + "@CNTRNO,"
 + "@SEALNO,"
 + "@PKGS,"
 + "@KGS,"
 + "@CBM,"
 + "@REMARK,"
 + "@KINDPKGS,"
 + "@TAREWEIGHT)";

        /// <summary>
        /// BSNO is absent from the SET list, and the WHERE clause limits the update to the single
        /// CTN_ID.
        /// </summary>
        private string strSqlUpdateInfo = "update [op_ctn] set "
        + "CTNCODE=@CTNCODE,"
        + "SIZE=@SIZE,"
        + "CTN=@CTN,"
        + "CTNNUM=@CTNNUM,"
        + "TEU=@TEU,"
        + "CTNALL=@CTNALL,"
        + "CNTRNO=@CNTRNO,"
        + "SEALNO=@SEALNO,"
        + "PKGS=@PKGS,"
        + "KGS=@KGS,"
        + "CBM=@CBM,"
        + "REMARK=@REMARK,"
        + "KINDPKGS=@KINDPKGS,"
         + "TAREWEIGHT=@TAREWEIGHT "
        + "where "
        + "CTN_ID=@CTN_ID";

        /// <summary>
        /// 插入表中参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms()
        {
            // A new array is built on each call because a SqlParameter can belong to only one
            // command's collection at a time. For variable-length types, SqlClient cuts string
            // values longer than the declared Size, so for example a CTNCODE longer than 4
            // characters is sent shortened.
            SqlParameter[] parms =
		{
			new SqlParameter(PARM_TopCtn_GID,SqlDbType.VarChar,36),
			new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,100),
            new SqlParameter("@CTNCODE",SqlDbType.VarChar,4),
            new SqlParameter("@SIZE",SqlDbType.VarChar,2),
            new SqlParameter("@CTN",SqlDbType.VarChar,10),
            new SqlParameter("@CTNNUM",SqlDbType.Int),
            new SqlParameter("@TEU",SqlDbType.Int),
            new SqlParameter("@CTNALL",SqlDbType.VarChar,10),
            new SqlParameter("@CNTRNO",SqlDbType.VarChar,30),
            new SqlParameter("@SEALNO",SqlDbType.VarChar,12),
            new SqlParameter("@PKGS",SqlDbType.Int),
            new SqlParameter("@KGS",SqlDbType.Decimal),
            new SqlParameter("@CBM",SqlDbType.Decimal),
            new SqlParameter("@REMARK",SqlDbType.VarChar,50),
             new SqlParameter("@KINDPKGS",SqlDbType.VarChar,120),
        new SqlParameter("@TAREWEIGHT",SqlDbType.Decimal)
		};

            return parms;
        }

        /// <summary>
        /// 更新表中参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetUpdateParms()
        {
            // Same types and sizes as the insert array, minus @BSNO; the order must match the
            // assignments in UpdateInfo.
            SqlParameter[] parms =
		{
			new SqlParameter(PARM_TopCtn_GID,SqlDbType.VarChar,36),
            new SqlParameter("@CTNCODE",SqlDbType.VarChar,4),
            new SqlParameter("@SIZE",SqlDbType.VarChar,2),
            new SqlParameter("@CTN",SqlDbType.VarChar,10),
            new SqlParameter("@CTNNUM",SqlDbType.Int),
            new SqlParameter("@TEU",SqlDbType.Int),
            new SqlParameter("@CTNALL",SqlDbType.VarChar,10),
            new SqlParameter("@CNTRNO",SqlDbType.VarChar,30),
            new SqlParameter("@SEALNO",SqlDbType.VarChar,12),
            new SqlParameter("@PKGS",SqlDbType.Int),
            new SqlParameter("@KGS",SqlDbType.Decimal),
            new SqlParameter("@CBM",SqlDbType.Decimal),
            new SqlParameter("@REMARK",SqlDbType.VarChar,50),
            new SqlParameter("@KINDPKGS",SqlDbType.VarChar,120),
            new SqlParameter("@TAREWEIGHT",SqlDbType.Decimal)
		};

            return parms;
        }

        /// <summary>
        /// 提交集合中的SQL语句(SQL语句不能是带查询的更新语句)
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int  InsertTopCtnFromGrid(ArrayList sqlList)
        {
            // Each entry's ToString is executed as SQL in list order on the one transaction. The
            // commit happens only after all entries succeed, so a failing entry rolls back the
            // earlier ones and the exception reaches the caller. An empty list commits nothing and
            // still returns 1.
            int intA = 0;
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int a = 0; a < sqlList.Count; a++)
                    {
                        string _sql = sqlList[a].ToString();
                        SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, _sql);
                    }
                    sqlTran.Commit();
                    intA = 1;
                }
                catch (Exception ex)
                {
                    intA = -1;
                    sqlTran.Rollback();
                    intA = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either a commit or a rollback, including when the exception is
                    // rethrown.
                    SqlHelper.CloseConnection();
                }
            }
            return intA;
        }

        /// <summary>
        /// 提交集合中的SQL语句(SQL语句不能是带查询的更新语句)
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int UpdateTopCtnFromGrid(ArrayList sqlList)
        {
            int intA = 0;
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int a = 0; a < sqlList.Count; a++)
                    {
                        string _sql = sqlList[a].ToString();
                        // intA briefly holds the rows affected by each statement but is
                        // overwritten with 1 after the commit, so no row counts reach the caller.
                        intA = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, _sql);
                    }
                    sqlTran.Commit();
                    intA = 1;
                }
                catch (Exception ex)
                {
                    intA = -1;
                    sqlTran.Rollback();
                    intA = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return intA;
        }

        /// <summary>
        /// 根据主键删除表中记录
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        public int DeleteTopCtnByGid(string tempGid)
        {
            int intA = 0;
            // The id is passed as a VarChar(36) parameter; the method returns 1 whenever the
            // delete statement completes, including when no row had that id.
            SqlParameter[] parms =
              {
                 new SqlParameter(PARM_TopCtn_GID,SqlDbType.VarChar,36)
            };
            parms[0].Value = tempGid;
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE_TopCtn_BY_GID, parms);
                    intA = 1;
                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    intA = -1;
                    sqlTran.Rollback();
                    intA = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return intA;
        }

        /// <summary>
        /// 执行SQL取数据(例:select * from aaa order by date desc)
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet dt = new DataSet();
            // strSql is executed exactly as given, and the returned DataSet replaces the empty one
            // created above.
            dt = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,strSql);
            return dt;
        }


        public DataSet GetFieldAll(string strSQL)
        {
 DataSet objDataSet = new DataSet();
            try
            {
                // The caller's text is appended after "where 1=1 ", so it must be empty or begin
                // with a condition joiner. For example, " and BSNO='X'" gives "select * from
                // op_ctn where 1=1  and BSNO='X'", and an empty string selects the whole table.
                string strSqlCopy = "select * from op_ctn where 1=1 " + strSQL;
                objDataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSqlCopy);
                // Indexing Tables[0] throws when no table came back, which sends control to the
                // catch; callers therefore get null on any failure rather than an exception.
                int i = objDataSet.Tables[0].Rows.Count;
            }
            catch
            {
                objDataSet = null;
            }

            return objDataSet;

        }

        public DataSet  GetList(string strBSNO)
        {
            string strSQL = "";
               // A null business number becomes an empty string, and quotes are doubled so it can
               // sit inside the literal.
               strSQL = "select * from op_ctn where BSNO='" + (strBSNO ?? "").Replace("'", "''") + "'";
            DataSet objDataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            try
            {
                // When the business number has rows, the DataSet is returned unchanged.
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                }
                else
                {
                    // The placeholder puts the text '无数据' in every listed column of one row taken
                    // from op_ctn, so TEU and CTNNUM come back as strings here. If op_ctn itself
                    // is empty, top 1 returns no row and the result is still empty.
                    strSQL = "select top 1 CTN_ID='无数据',CTNCODE='无数据',SIZE='无数据',CTN='无数据',CTNALL='无数据',TEU='无数据',CTNNUM='无数据' from op_ctn";
                    objDataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
                }
            }
            catch
            {
                // The same placeholder is used when the check above throws; an exception from this
                // second query is not caught and reaches the caller.
                strSQL = "select top 1 CTN_ID='无数据',CTNCODE='无数据',SIZE='无数据',CTN='无数据',CTNALL='无数据',TEU='无数据',CTNNUM='无数据' from op_ctn";
                objDataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            }

            return objDataSet;
        }


    }
}
