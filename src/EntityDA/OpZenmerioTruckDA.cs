/*
 * Reads and writes truck-dispatch rows in the op_zenmerio_truck table through SqlHelper, mapping
 * the columns GID, BSNO, TRUCKER, TRUCKNO and TRUCKDATE to and from OpZenmerioTruckEntity. The
 * reader methods fill a new entity per row and leave a property unset when its column is NULL.
 * InserInfo first checks whether the GID already exists and hands off to UpdateInfo if so; both
 * build their SQL from a template that adds TRUCKDATE only when the date holds a real value. The
 * grid methods run caller-built SQL strings in one transaction, and the last helpers run free-form
 * queries into a DataSet.
 */
using CalbeRo.DataAccess;
using CalbeRo.Models;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 整柜车队表 (op_zenmerio_truck)
    /// </summary>
    public class OpZenmerioTruckDA
    {
        /// <summary>
        /// Parameter name for the BSNO column. The BSNO lookups and the insert/update parameter
        /// arrays all use it.
        /// </summary>
        private const string PARM_MODULE_GID = "@BSNO";
        /// <summary>
        /// Parameter name for the GID key, declared as VarChar(36) wherever it is used.
        /// </summary>
        private const string PARM_OpZenmerioTruck_GID = "@GID";
        /// <summary>
        /// 上级table参数名
        /// </summary>
        private const string PARM_Top_zenmerio_truck_BSNO = "@bsno";

        /// <summary>
        /// SQL 条件查询
        /// </summary>
        private const string SQL_SELECT_INFO = "select GID,BSNO,TRUCKER,TRUCKNO,TRUCKDATE from op_zenmerio_truck where BSNO=@BSNO ORDER BY CTNALL ASC";
        /// <summary>
        /// 取全部记录
        /// </summary>
        private const string SQL_SELECT_OpZenmerioTruck_ALL = " SELECT GID,BSNO,TRUCKER,TRUCKNO,TRUCKDATE FROM op_zenmerio_truck order by BSNO";

        /// <summary>
        /// 通过GID取单个实体
        /// </summary>
        private const string SQL_SELECT_OpZenmerioTruck_BYGID = " SELECT GID,BSNO,TRUCKER,TRUCKNO,TRUCKDATE FROM op_zenmerio_truck WHERE GID = @GID";
        /// <summary>
        /// 取第一条记录
        /// </summary>
        private const string SQL_SELECT_OpZenmerioTruck_TOP1 = " SELECT top 1 GID,BSNO,TRUCKER,TRUCKNO,TRUCKDATE FROM op_zenmerio_truck order by BSNO";


        /// <summary>
        /// int 物理删除
        /// </summary>
        private const string SQL_DELETE_OpZenmerioTruck_BY_GID = "DELETE FROM op_zenmerio_truck WHERE GID= @GID";

        #region 查询
        /// <summary>
        /// 根据工作通知单号得到整柜页面派车记录清单
        /// </summary>
        /// <param name="strGID">报关主GID</param>
        /// <returns>派车主实体</returns>
        public IList<OpZenmerioTruckEntity> GetID(string strGID)
        {
            // The list is created before the query runs, so a BSNO with no rows gives an empty
            // list, never null.
            IList<OpZenmerioTruckEntity> entityList = new List<OpZenmerioTruckEntity>();

            //报关主GID
            SqlParameter parmGID = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 100);
            // Although the argument is named strGID, it is bound to @BSNO and matched against the
            // BSNO column. Rows come back ordered by CTNALL even though that column is not read.
            parmGID.Value = strGID;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INFO, parmGID))
            {
                try
                {
                    while (dr.Read())
                    {
                        OpZenmerioTruckEntity infoEntity = new OpZenmerioTruckEntity();

                        // Columns are read by position (0 = GID, 1 = BSNO, 2 = TRUCKER, 3 =
                        // TRUCKNO, 4 = TRUCKDATE), so any change to the SELECT column order must
                        // be made here too.
                        if (!dr.IsDBNull(0))
                        {
                            infoEntity.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            infoEntity.BSNO = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            infoEntity.TRUCKER = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            infoEntity.TRUCKNO = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            infoEntity.TRUCKDATE = dr.GetDateTime(4);
                        }
                        entityList.Add(infoEntity);
                    }
                }
                catch (Exception ex)
                {
                    // Any read or conversion error is rethrown to the caller. The using block
                    // still disposes the reader.
                    throw ex;
                }
            }
            return entityList;
        }


        /// <summary>
        /// 得到整柜车队表  By GID
        /// </summary>
        /// <param name="strGid">待查主键</param>
        /// <returns>OpZenmerioTruck实体</returns>
        public OpZenmerioTruckEntity GetOpZenmerioTruckByID(string strGid)
        {
            // Stays null when no row has the given GID, so callers must check for null.
            OpZenmerioTruckEntity infoEntity = null;
            SqlParameter parmGID = new SqlParameter(PARM_OpZenmerioTruck_GID, SqlDbType.VarChar, 36);
            parmGID.Value = strGid;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_OpZenmerioTruck_BYGID, parmGID))
            {
                try
                {
                    // The loop rebuilds the entity for each row, so if more than one row matched,
                    // the last one read would be returned.
                    while (dr.Read())
                    {
                        infoEntity = new OpZenmerioTruckEntity();
                        if (!dr.IsDBNull(0))
                        {
                            infoEntity.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            infoEntity.BSNO = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            infoEntity.TRUCKER = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            infoEntity.TRUCKNO = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            infoEntity.TRUCKDATE = dr.GetDateTime(4);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            return infoEntity;
        }

        /// <summary>
        /// 通过BSNO,取单个实体
        /// </summary>
        /// <param name="strGID">用于查询的BSNO</param>
        /// <returns></returns>
        public OpZenmerioTruckEntity GetOpZenmerioTruckByLINKIDAndType(string strGID)
        {
            OpZenmerioTruckEntity info = null;
            // The BSNO value goes in as the @BSNO parameter, not as SQL text. Only the first row
            // the server returns is read.
            string strSQL = " SELECT top 1 GID,BSNO,TRUCKER,TRUCKNO,TRUCKDATE FROM op_zenmerio_truck WHERE BSNO = " + PARM_MODULE_GID;
            SqlParameter parmBSNO = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 100);
            // A null argument is sent as an empty string, so it matches rows whose BSNO is empty
            // rather than failing.
            parmBSNO.Value = strGID ?? "";
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSQL, parmBSNO))
            {
                try
                {
                    while (dr.Read())
                    {
                        // Returns null when nothing matches, as in GetOpZenmerioTruckByID.
                        info = new OpZenmerioTruckEntity();
                        if (!dr.IsDBNull(0))
                        {
                            info.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            info.BSNO = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            info.TRUCKER = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            info.TRUCKNO = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            info.TRUCKDATE = dr.GetDateTime(4);
                        }

                    }
                }

                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return info;
        }

        #endregion

        #region 增加
        /// <summary>
        /// Insert template. {0} takes an optional "TRUCKDATE," column name and {1} takes the
        /// matching quoted date literal, both filled in by InserInfo.
        /// </summary>
        private string strSqlInsertInfo = "insert into [op_zenmerio_truck](GID,BSNO,TRUCKER,{0}TRUCKNO) values(@GID,@BSNO,@TRUCKER,{1}@TRUCKNO)";
        /// <summary>
        /// 增加整柜车队实体信息
        /// </summary>
        /// <param name="infoEntity">整柜车队实体</param>
        /// <returns>=1,success;=-1,数据库无操作</returns>
        public int InserInfo(OpZenmerioTruckEntity infoEntity)
        {
            int result = 0;
            string strTmp = "";
            T_ALL_DA t_al = new T_ALL_DA();
            // Checks whether the GID already exists by running a literal query, with single quotes
            // doubled so a GID containing a quote stays inside the string. A null GID throws here
            // because of Trim.
            strTmp = t_al.GetStrSQL("GID", "select GID from op_zenmerio_truck where GID='" + infoEntity.GID.Trim().Replace("'", "''") + "'");
            // A non-blank result means the row exists, so the call turns into an update and
            // returns UpdateInfo's 1 or -1.
            if (strTmp.Trim() != "")
            {
                result = UpdateInfo(infoEntity);
                return result;
            }
            SqlParameter[] insertParms = GetInsertParms();
            // Values are assigned by index, so they must follow the order in GetInsertParms: GID,
            // BSNO, TRUCKER, TRUCKNO.
            insertParms[0].Value = infoEntity.GID;
            insertParms[1].Value = infoEntity.BSNO;
            insertParms[2].Value = infoEntity.TRUCKER;
            insertParms[3].Value = infoEntity.TRUCKNO;
            ///派车日期
            string strflg = infoEntity.TRUCKDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + infoEntity.TRUCKDATE.ToString() + "',";
            // The column name is added only when the value was. For example, with a real date the
            // statement becomes (GID,BSNO,TRUCKER,TRUCKDATE,TRUCKNO)
            // values(@GID,@BSNO,@TRUCKER,'<date>',@TRUCKNO).
            string strflg1 = strflg.Equals("") ? "" : "TRUCKDATE,";

            string strSqlInsert = string.Format(strSqlInsertInfo, strflg1, strflg);
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int TemResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSqlInsert, insertParms);
                // Returns 1 when at least one row was inserted and -1 when none was.
                if (TemResult > 0)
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
        /// Update template. {0} takes an optional "TRUCKDATE='...'," assignment placed before the
        /// TRUCKER and TRUCKNO assignments.
        /// </summary>
        private string strSqlUpdateInfo = "update [op_zenmerio_truck] set {0}TRUCKER=@TRUCKER,TRUCKNO=@TRUCKNO where GID=@GID";
        /// <summary>
        /// 修改整柜车队实体信息
        /// </summary>
        /// <param name="infoEntity">整柜车队实体</param>
        /// <returns>=1,success;=-1,数据库无操作</returns>
        public int UpdateInfo(OpZenmerioTruckEntity infoEntity)
        {
            int result = 0;
            SqlParameter[] updateParms = GetUpdateParms();
            updateParms[0].Value = infoEntity.GID;
            // @BSNO is supplied, but the update text never references it, so BSNO is never changed
            // by this method.
            updateParms[1].Value = infoEntity.BSNO;
            updateParms[2].Value = infoEntity.TRUCKER;
            updateParms[3].Value = infoEntity.TRUCKNO;
            // Same "0001" test as in InserInfo: an unset date leaves TRUCKDATE out of the SET
            // list, so the stored date stays as it was.
            string strflg1 = infoEntity.TRUCKDATE.ToString().IndexOf("0001") > -1 ? "" : "TRUCKDATE='" + infoEntity.TRUCKDATE.ToString() + "',";

            string strSqlUpdate = string.Format(strSqlUpdateInfo, strflg1);


            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int TemResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSqlUpdate, updateParms);
                // Returns -1 when no row has the GID, since then nothing was updated.
                if (TemResult > 0)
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
        /// 构造InsertParms
        /// </summary>
        /// <returns>InsertParms</returns>
        private SqlParameter[] GetInsertParms()
        {

            // Builds a new array on every call, so each command gets its own parameter objects.
            // The order here sets the indexes that InserInfo assigns to.
            SqlParameter[] insertParms = {
                                             new SqlParameter(PARM_OpZenmerioTruck_GID,SqlDbType.VarChar,36),
										new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,100),
											new SqlParameter("@TRUCKER",SqlDbType.VarChar,20),
											new SqlParameter("@TRUCKNO",SqlDbType.VarChar,50)
                                         };
            return insertParms;
        }

        /// <summary>
        /// 构造UpdateParms
        /// </summary>
        /// <returns>UpdateParms</returns>
        private SqlParameter[] GetUpdateParms()
        {
            // Same layout and sizes as GetInsertParms, which UpdateInfo relies on when it assigns
            // by index.
            SqlParameter[] updateParms = {
                                             new SqlParameter(PARM_OpZenmerioTruck_GID,SqlDbType.VarChar,36),										
											new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,100),
											new SqlParameter("@TRUCKER",SqlDbType.VarChar,20),
											new SqlParameter("@TRUCKNO",SqlDbType.VarChar,50)
                                         };
            return updateParms;
        }

        /// <summary>
        /// 插入整柜车队
        /// </summary>
        /// <param name="sqlList">string类型的sql集合</param>
        /// <returns>=1,成功;=-1,异常;=-2，业务错误</returns>
        public int InsertOpZenmerioTruckFromGrid(ArrayList sqlList)
        {
            int result = 0;
            // Start a local transaction
            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Each element is turned into SQL text with ToString and run in list order on
                    // the same transaction. An empty list commits nothing and still returns 1.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strTemSql = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strTemSql, null);
                    }
                    // The commit happens only after every statement has run, so either all changes
                    // are kept or none are.
                    tx.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    // The rollback undoes every statement already run, and the exception is then
                    // rethrown. Because of that, the -1/-2 values never reach the caller; the
                    // caller sees only the exception.
                    result = -1;
                    tx.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on both success and failure, after the commit or the rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        #endregion

        #region 修改
        /// <summary>
        /// 更新整柜车队
        /// </summary>
        /// <param name="sqlList">string类型的sql集合</param>
        /// <returns>=1,成功;=-1,异常;=-2，业务错误</returns>
        public int UpdateOpZenmerioTruckFromGrid(ArrayList sqlList)
        {
            int result = 0;
            // Start a local transaction
            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strTemSql = sqlList[i].ToString();
                        // The row count from each statement is stored only for a moment; it is
                        // overwritten with 1 after the commit, so callers cannot tell how many
                        // rows changed.
                        result = SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strTemSql, null);
                    }
                    tx.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // As in the insert version, the caller gets the rethrown exception rather than
                    // a return code.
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

        /// <summary>
        /// 通过GID，物理删除整柜车队
        /// </summary>
        /// <param name="tempGid">整柜车队GID</param>
        /// <returns>=1,success;=-2,EXCEPTION</returns>
        public int DeleteOpZenmerioTruckByGid(string tempGid)
        {
            int result = 0;

            SqlParameter zenmerioSeaIETypeP = new SqlParameter(PARM_OpZenmerioTruck_GID, SqlDbType.VarChar, 36);
            zenmerioSeaIETypeP.Value = tempGid;

            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Returns 1 whenever the delete runs without an exception, including when no
                    // row has the GID.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE_OpZenmerioTruck_BY_GID, zenmerioSeaIETypeP);
                    result = 1;
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    result = -1;
                    tx.Rollback();
                    result = -2;
                    // A failure rolls back the transaction and is rethrown, so -2 is never
                    // actually returned.
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary> 
        /// 执行SQL查询语句
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            // Runs the caller's SQL text exactly as given and returns SqlHelper's DataSet. The
            // empty DataSet created above is replaced.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        /// <summary> 
        /// 执行字段查询语句
        /// </summary>
        /// <param name="strSQL">字段语句</param>
        /// <returns></returns>
        public DataSet GetFieldAll(string strSQL)
        {
            DataSet ds = new DataSet();
            try
            {
                // The caller's text is appended after "where 1=1 ", so it must start with its own
                // connector, for example " and BSNO='X'". An empty string returns every row.
                string strSql = "select * from op_zenmerio_truck where 1=1 " + strSQL;
                ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql);
                // Reading Tables[0] makes a result with no table go to the catch block. Any error,
                // including bad SQL in the filter, returns null instead of throwing.
                int i = ds.Tables[0].Rows.Count;
            }
            catch
            {
                ds = null;
            }
            return ds;
        }
        #endregion
    }
}
