/*
 * Reads and writes rows of the sys_dept table in SQL Server through the shared SqlHelper, turning
 * reader rows into SysDeptEntity objects. Every method works against
 * SqlHelper.ConnectionStringLocalTransaction on its own, and the instance fields hold only SQL
 * text, so calls need no set order. Read methods map columns by ordinal position, so each SELECT's
 * column list and the IsDBNull/Get blocks after it must change together. Single-row writes bind
 * typed parameters by array index and report 1 or -1. The grid methods, GetSysDeptSQL and
 * GetExcuteSql run SQL text that the caller builds.
 */
using System;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
namespace CalbeRo.EntityDA
{

    /// <summary>
    /// Data access for departments; each public method returns an entity, a list, a DataSet or a
    /// status code. No method caches results between calls.
    /// </summary>
    public class SysDeptDA
    {
        /// <summary>
        /// Parameter names reused by several queries; each must match the placeholder written
        /// inside the SQL constants below.
        /// </summary>
        private const string PARM_SysDept_GID = "@gid";
        private const string PARM_SysDept_COMPANY_ID = "@company_id";
        private const string PARM_USER_BASEINFO_USER_ID = "@user_id";
        /// <summary>
        /// Column order here fixes the ordinals 0 to 11 that GetAllSysDept reads. The same order is
        /// used by the company, GID and top-1 queries.
        /// </summary>
        private const string SQL_SELECT_SysDept_ALL = " SELECT GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FINANCESOFTCODE FROM sys_dept order by DEPTNO";
        /// <summary>
        /// LINKID is the column matched against the company id, and results are ordered by DEPTNO.
        /// </summary>
        private const string SQL_SELECT_SysDept_BY_COMPANY_ID = " SELECT GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FINANCESOFTCODE FROM sys_dept WHERE LINKID = @company_id order by DEPTNO";
        private const string SQL_SELECT_SysDept_BYGID = " SELECT GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FINANCESOFTCODE FROM sys_dept WHERE GID = @gid";
        /// <summary>
        /// With order by DEPTNO, the single row returned is the one with the lowest DEPTNO in
        /// string order. For example, "01" sorts before "1" and "10" before "2".
        /// </summary>
        private const string SQL_SELECT_SysDept_TOP1 = " SELECT top 1 GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FINANCESOFTCODE FROM sys_dept order by DEPTNO";
        private const string SQL_DELETE_SysDept_BY_GID = "DELETE FROM sys_dept WHERE GID = @gid";
        /// <summary>
        /// Finds the department by matching the user's DEPTNAME text against sys_dept.DEPTNAME, not
        /// by an id. The inner join to user_company drops users with no row in that table.
        /// </summary>
        private const string SQL_SELECT_SysDept_BY_USERID = " SELECT B.GID FROM user_baseinfo as A INNER JOIN sys_dept as B ON A.DEPTNAME = B.DEPTNAME INNER JOIN user_company as C ON A.USERID = C.USERID WHERE A.USERID = @user_id ";
        #region ReadList

        /// <summary>
        /// 读取所有部门
        /// </summary>
        /// <returns></returns>
        public IList<SysDeptEntity> GetAllSysDept()
        {
            // Starts empty, so a table with no rows yields an empty list rather than null.
            IList<SysDeptEntity> sysDeptList = new List<SysDeptEntity>();
            SysDeptEntity sysDeptEntity = null;

            // The using block disposes the reader even when mapping throws.
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                                                               SQL_SELECT_SysDept_ALL))
            {
                try
                {
                    // One new entity per row. A NULL column is skipped and leaves that property at
                    // its default value.
                    while (sdr.Read())
                    {
                        sysDeptEntity = new SysDeptEntity();
                        // Ordinal 0 is GID in SQL_SELECT_SysDept_ALL; the indexes below follow the
                        // SELECT list one by one.
                        if (!sdr.IsDBNull(0))
                        {
                            sysDeptEntity.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            sysDeptEntity.LINKID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            sysDeptEntity.DEPTNO = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            sysDeptEntity.DEPTNAME = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            sysDeptEntity.MANAGE1 = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            sysDeptEntity.MANAGE2 = sdr.GetString(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            sysDeptEntity.REMARK = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            sysDeptEntity.CREATEUSER = sdr.GetString(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            // CREATETIME is read as a DateTime; columns 8 and 10 are the only
                            // non-string reads.
                            sysDeptEntity.CREATETIME = sdr.GetDateTime(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            sysDeptEntity.MODIFIEDUSER = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            sysDeptEntity.MODIFIEDTIME = sdr.GetDateTime(10);
                        }
                        if (!sdr.IsDBNull(11))
                        {
                            sysDeptEntity.FINANCESOFTCODE = sdr.GetString(11);
                        }
                        // Rows keep the DEPTNO order from the query.
                        sysDeptList.Add(sysDeptEntity);
                    }
                }
                catch (Exception sdrEx)
                {
                    throw sdrEx;
                }
            }
            return sysDeptList;
        }

        /// <summary>
        /// The name is wrapped in % on both sides inside SQL. For example, a search for "财务"
        /// matches "财务部" and "总财务处". Because the value is a parameter, % or _ typed by the user
        /// still act as LIKE wildcards.
        /// </summary>
        private string SQL_SELECT_SYS_DEPT_BY_DEPTNAME = " SELECT GID,LINKID,DEPTNO,DEPTNAME FROM sys_dept WHERE DEPTNAME LIKE '%' + @dept_name + '%'";
        /// <summary>
        /// 根据名称查询部门
        /// </summary>
        /// <param name="tempSysDeptName"></param>
        /// <returns></returns>
        public IList<SysDeptEntity> GetDeptsByDeptName(string tempSysDeptName)
        {
            IList<SysDeptEntity> sysDeptList = new List<SysDeptEntity>();

            // Only four columns are selected here, so MANAGE1, REMARK, the audit fields and
            // FINANCESOFTCODE stay at their defaults on the returned entities.
            string tempSQLText = SQL_SELECT_SYS_DEPT_BY_DEPTNAME;
            SqlParameter parmDeptName = new SqlParameter("@dept_name", SqlDbType.VarChar);
            // A null name becomes an empty string, giving the pattern '%%'. That matches every
            // department whose DEPTNAME is not NULL.
            parmDeptName.Value = tempSysDeptName ?? "";

            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                                                               tempSQLText, parmDeptName))
            {
                try
                {
                    while (sdr.Read())
                    {
                        SysDeptEntity sysDeptEntity = new SysDeptEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            sysDeptEntity.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            sysDeptEntity.LINKID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            sysDeptEntity.DEPTNO = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            sysDeptEntity.DEPTNAME = sdr.GetString(3);
                        }
                        // No ORDER BY is given, so the list comes back in whatever order the
                        // database returns.
                        sysDeptList.Add(sysDeptEntity);
                    }
                }
                catch (Exception sdrEx)
                {
                    throw sdrEx;
                }
            }
            return sysDeptList;
        }

        /// <summary>
        /// 根据用户id获得部门编码
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <returns></returns>
        public string GetDepartmentIdByUser(string tempUserID)
        {
            string tempDepartmentID = "";
            // Length 36 matches the other id parameters in this class.
            SqlParameter parmUserID = new SqlParameter(PARM_USER_BASEINFO_USER_ID, SqlDbType.VarChar, 36);
            parmUserID.Value = tempUserID;

            using (SqlConnection con = new SqlConnection(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                // ExecuteScalar takes the first column of the first row only. If the user matches
                // several departments by name, one GID is returned and the others are ignored.
                tempDepartmentID = (string)SqlHelper.ExecuteScalar(con, CommandType.Text, SQL_SELECT_SysDept_BY_USERID, parmUserID);
                // No matching row gives null, which is turned into an empty string. Callers
                // therefore test for "" rather than null.
                if (tempDepartmentID == null)
                {
                    tempDepartmentID = "";
                }
            }

            return tempDepartmentID;
        }

        /// <summary>
        /// 根据公司编码获得部门列表
        /// </summary>
        /// <param name="tempCompanyID"></param>
        /// <returns></returns>
        public IList<SysDeptEntity> GetDepartmentByCompanyID(string tempCompanyID)
        {
            // An unknown company id gives an empty list, not null.
            IList<SysDeptEntity> sysDeptArray = new List<SysDeptEntity>();
            SysDeptEntity sysDeptEntity = null;

            SqlParameter parmCompanyID = new SqlParameter(PARM_SysDept_COMPANY_ID, SqlDbType.VarChar, 36);
            // The company id binds to LINKID in SQL_SELECT_SysDept_BY_COMPANY_ID.
            parmCompanyID.Value = tempCompanyID;

            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                                                   SQL_SELECT_SysDept_BY_COMPANY_ID, parmCompanyID))
            {
                try
                {
                    // The mapping here follows the same twelve-column order as GetAllSysDept.
                    while (sdr.Read())
                    {
                        sysDeptEntity = new SysDeptEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            sysDeptEntity.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            sysDeptEntity.LINKID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            sysDeptEntity.DEPTNO = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            sysDeptEntity.DEPTNAME = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            sysDeptEntity.MANAGE1 = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            sysDeptEntity.MANAGE2 = sdr.GetString(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            sysDeptEntity.REMARK = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            sysDeptEntity.CREATEUSER = sdr.GetString(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            sysDeptEntity.CREATETIME = sdr.GetDateTime(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            sysDeptEntity.MODIFIEDUSER = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            sysDeptEntity.MODIFIEDTIME = sdr.GetDateTime(10);
                        }
                        if (!sdr.IsDBNull(11))
                        {
                            sysDeptEntity.FINANCESOFTCODE = sdr.GetString(11);
                        }
                        sysDeptArray.Add(sysDeptEntity);
                    }
                }
                catch (Exception sdrEx)
                {
                    throw sdrEx;
                }
            }
            return sysDeptArray;
        }

        #endregion

        #region ReadEntity
        /// <summary>
        /// 根据GID查询单条记录
        /// </summary>
        /// <param name="strGid"></param>
        /// <returns></returns>
        public SysDeptEntity GetSysDeptByID(string strGid)
        {
            // Stays null when no row has this GID, so callers must check for null.
            SysDeptEntity sysDeptEntity = null;

            SqlParameter parmGid = new SqlParameter(PARM_SysDept_GID, SqlDbType.VarChar, 36);
            parmGid.Value = strGid;  
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                                                               SQL_SELECT_SysDept_BYGID,parmGid))
            {
                try
                {
                    // The loop rebuilds the entity for each row. If more than one row shared a
                    // GID, the last row read would be the one returned.
                    while (sdr.Read())
                    {
                        sysDeptEntity = new SysDeptEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            sysDeptEntity.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            sysDeptEntity.LINKID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            sysDeptEntity.DEPTNO = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            sysDeptEntity.DEPTNAME = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            sysDeptEntity.MANAGE1 = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            sysDeptEntity.MANAGE2 = sdr.GetString(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            sysDeptEntity.REMARK = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            sysDeptEntity.CREATEUSER = sdr.GetString(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            sysDeptEntity.CREATETIME = sdr.GetDateTime(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            sysDeptEntity.MODIFIEDUSER = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            sysDeptEntity.MODIFIEDTIME = sdr.GetDateTime(10);
                        }
                        if (!sdr.IsDBNull(11))
                        {
                            sysDeptEntity.FINANCESOFTCODE = sdr.GetString(11);
                        }
                    }
                }
                catch (Exception sdrEx)
                {
                    throw sdrEx;
                }
            }

            // Returns null when nothing matched, otherwise the mapped entity.
            return sysDeptEntity;
        }

        /// <summary>
        /// 查询最开始的部门记录
        /// </summary>
        /// <returns></returns>
        public SysDeptEntity GetSysDeptTop1()
        {
            // Null is returned only when sys_dept is empty.
            SysDeptEntity sysDeptEntity = null;

            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                                                               SQL_SELECT_SysDept_TOP1))
            {
                try
                {
                    // TOP 1 means this loop runs at most once.
                    while (sdr.Read())
                    {
                        sysDeptEntity = new SysDeptEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            sysDeptEntity.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            sysDeptEntity.LINKID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            sysDeptEntity.DEPTNO = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            sysDeptEntity.DEPTNAME = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            sysDeptEntity.MANAGE1 = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            sysDeptEntity.MANAGE2 = sdr.GetString(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            sysDeptEntity.REMARK = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            sysDeptEntity.CREATEUSER = sdr.GetString(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            sysDeptEntity.CREATETIME = sdr.GetDateTime(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            sysDeptEntity.MODIFIEDUSER = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            sysDeptEntity.MODIFIEDTIME = sdr.GetDateTime(10);
                        }
                        if (!sdr.IsDBNull(11))
                        {
                            sysDeptEntity.FINANCESOFTCODE = sdr.GetString(11);
                        }
                    }
                }
                catch (Exception sdrEx)
                {
                    throw sdrEx;
                }
            }

            // The department with the lowest DEPTNO, or null.
            return sysDeptEntity;
        }
        #endregion

        #region InsertOrUpdate
        /// <summary>
        /// CREATETIME and MODIFIEDTIME are not in the column list, so the entity's values for them
        /// are never written on insert.
        /// </summary>
        private string strSqlInsertInfo = "insert into [sys_dept](GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,REMARK,CREATEUSER,MODIFIEDUSER,FINANCESOFTCODE) values(@GID,@LINKID,@DEPTNO,@DEPTNAME,@MANAGE1,@MANAGE2,@REMARK,@CREATEUSER,@MODIFIEDUSER,@FINANCESOFTCODE)";
        /// <summary>
        /// MODIFIEDTIME is set by the server's GETDATE(). CREATEUSER and CREATETIME are left out,
        /// so an update never changes who created the row.
        /// </summary>
        private string strSqlUpdateInfo = "update [sys_dept] set LINKID=@LINKID,DEPTNO=@DEPTNO,DEPTNAME=@DEPTNAME,MANAGE1=@MANAGE1,MANAGE2=@MANAGE2,REMARK=@REMARK,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=GETDATE(),FINANCESOFTCODE=@FINANCESOFTCODE where GID=@GID";
        /// <summary>
        /// 插入一条新的记录
        /// </summary>
        /// <param name="infoEntity"></param>
        /// <returns></returns>
        public int InserInfo(SysDeptEntity infoEntity)
        {
            int iResult = 0;
            // A fresh parameter array on each call, so concurrent calls do not share parameter
            // values.
            SqlParameter[] parms = GetInsertParms();

            // The indexes 0 to 9 must follow the array order in GetInsertParms. Reordering one
            // without the other binds values to the wrong columns.
            parms[0].Value = infoEntity.GID;
            parms[1].Value = infoEntity.LINKID;
            parms[2].Value = infoEntity.DEPTNO;
            parms[3].Value = infoEntity.DEPTNAME;
            parms[4].Value = infoEntity.MANAGE1;
            parms[5].Value = infoEntity.MANAGE2;
            parms[6].Value = infoEntity.REMARK;
            parms[7].Value = infoEntity.CREATEUSER;
            parms[8].Value = infoEntity.MODIFIEDUSER;
            parms[9].Value = infoEntity.FINANCESOFTCODE;
            strSqlInsertInfo = string.Format(strSqlInsertInfo);

            using (SqlConnection con = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The command opens its own connection, and the using block disposes it afterward.
                int excutecount = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSqlInsertInfo, parms);
                // A successful insert affects one row, so the result is 1. A zero count gives -1.
                // Database errors are not caught here and reach the caller.
                if (excutecount > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }
            return iResult;
        }

        /// <summary>
        /// 更新部门表
        /// </summary>
        /// <param name="infoEntity"></param>
        /// <returns></returns>
        public int UpdateInfo(SysDeptEntity infoEntity)
        {
            int iResult = 0;
            // GetUpdateParms has no CREATEUSER slot, so index 7 here is MODIFIEDUSER, unlike the
            // insert layout.
            SqlParameter[] parms = GetUpdateParms();

            // GID is the key in the WHERE clause; the other values overwrite the row's columns.
            parms[0].Value = infoEntity.GID;
            parms[1].Value = infoEntity.LINKID;
            parms[2].Value = infoEntity.DEPTNO;
            parms[3].Value = infoEntity.DEPTNAME;
            parms[4].Value = infoEntity.MANAGE1;
            parms[5].Value = infoEntity.MANAGE2;
            parms[6].Value = infoEntity.REMARK;
            parms[7].Value  = infoEntity.MODIFIEDUSER;
            parms[8].Value = infoEntity.FINANCESOFTCODE;
            
            strSqlUpdateInfo = string.Format(strSqlUpdateInfo);

            using (SqlConnection con = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The affected-row count tells whether a row with this GID existed.
                int excutecount = SqlHelper.ExecuteNonQuery(con, CommandType.Text, strSqlUpdateInfo, parms);
                // Zero rows, for example an unknown GID, gives -1 rather than an exception.
                if (excutecount > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }
            return iResult;
        }
        /// <summary>
        /// 获取插入参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms()
        {
            // The sizes cap each value sent: 36 for ids and users, 20 for DEPTNO and
            // FINANCESOFTCODE, 100 for the name, manager and remark fields.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@GID",SqlDbType.VarChar,36),
                new SqlParameter("@LINKID",SqlDbType.VarChar,36),
                new SqlParameter("@DEPTNO",SqlDbType.VarChar,20),
                new SqlParameter("@DEPTNAME",SqlDbType.VarChar,100),
                new SqlParameter("@MANAGE1",SqlDbType.VarChar,100),
                new SqlParameter("@MANAGE2",SqlDbType.VarChar,100),
                new SqlParameter("@REMARK",SqlDbType.VarChar,100),
                new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
                new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                new SqlParameter("@FINANCESOFTCODE",SqlDbType.VarChar,20)
            };

            return parms;
        }
        /// <summary>
        /// 修改参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetUpdateParms()
        {
            // Nine entries, in the same order as the index assignments in UpdateInfo.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@GID",SqlDbType.VarChar,36),
                new SqlParameter("@LINKID",SqlDbType.VarChar,36),
                new SqlParameter("@DEPTNO",SqlDbType.VarChar,20),
                new SqlParameter("@DEPTNAME",SqlDbType.VarChar,100),
                new SqlParameter("@MANAGE1",SqlDbType.VarChar,100),
                new SqlParameter("@MANAGE2",SqlDbType.VarChar,100),
                new SqlParameter("@REMARK",SqlDbType.VarChar,100),
                new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                new SqlParameter("@FINANCESOFTCODE",SqlDbType.VarChar,20)
                
            };

            return parms;
        }

        /// <summary>
        /// The caller passes a filter fragment that is appended after "where 1=1 ", so it should
        /// start with " and ". For example, " and DEPTNO = '01'" gives one department's row, and an
        /// empty string gives every row. All columns are returned.
        /// </summary>
        public System.Data.DataSet GetSysDeptSQL(string strSQL)
        {
            string strTempSQL = "select * from [sys_dept] where 1=1 " + strSQL;
            System.Data.DataSet rds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strTempSQL);
            try
            {
                // An empty first table is reported as null rather than as an empty DataSet.
                // Callers test for null, not for a row count.
                if (rds.Tables[0].Rows.Count > 0)
                {
                }
                else
                {
                    rds = null;
                }
            }
            catch
            {
                // Any exception while checking the result, such as a DataSet with no tables, also
                // yields null.
                rds = null;
            }
            return rds;
        }
        /// <summary>
        /// Marks the department as deleted by setting ISDELETED=1 instead of removing the row. It
        /// returns an empty string on success and an error message on failure. The strUserID
        /// argument is not used in the body.
        /// </summary>
        public string GetSysDeptDel(string strGid, string strUserID)
        {
            string DelFlag = "";
            // Single quotes in the GID are doubled before it is placed in the literal. A null GID
            // becomes an empty string.
            string strSql = "update sys_dept set ISDELETED=1 where Gid='" + (strGid ?? "").Replace("'", "''") + "'";
            bool Result = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            // The message text names the sys_dept table, so callers can show it to users as is.
            if (!Result)
            {
                DelFlag = "部门表（sys_dept）删除操作出错！";
                return DelFlag;
            }
            return DelFlag;
        }

        /// <summary>
        /// Runs whatever SQL text is passed and returns the result sets. The empty DataSet created
        /// first is replaced by the helper's result.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            System.Data.DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                                          strSql);
            return ds;
        }

        /// <summary>
        /// 将数组中的sql语句提交到数据库
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int InsertSysDeptFromGrid(ArrayList sqlList)
        {
            int iResult = 0;
            // All statements in the list share one transaction, so either every statement takes
            // effect or none does.
            using (SqlTransaction sqlTan = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Items run in list order, which matters when later statements depend on rows
                    // made by earlier ones. An empty list commits an empty transaction and returns
                    // 1.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        // Each element's ToString() is taken as the SQL text, so the list may hold
                        // strings or any objects that print as SQL.
                        string strSql = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(sqlTan,
                                                  CommandType.Text, strSql);
                    }
                    // Commit happens only after every statement has run without error.
                    sqlTan.Commit();
                    iResult = 1;
                }
                catch (Exception exp)
                {
                    iResult = -1;
                    // After rollback the exception is rethrown, so whenever the method does
                    // return, the result is 1.
                    sqlTan.Rollback();
                    iResult = -2;
                    throw exp;
                }
                finally
                {
                    // Runs after commit or rollback, whether or not an exception is leaving the
                    // method.
                    SqlHelper.CloseConnection();
                }
            }

            return iResult;
        }

        /// <summary>
        /// 将数组中的sql语句提交到数据库
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int UpdateSysDeptFromGrid(ArrayList sqlList)
        {
            int iResult = 0;
            // Works the same way as InsertSysDeptFromGrid: the statements run in order in one
            // transaction, with rollback and rethrow on the first error.
            using (SqlTransaction sqlTan = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSql = sqlList[i].ToString();
                        SqlHelper.ExecuteNonQuery(sqlTan,
                                                  CommandType.Text, strSql);
                    }
                    sqlTan.Commit();
                    iResult = 1;
                }
                catch (Exception exp)
                {
                    iResult = -1;
                    sqlTan.Rollback();
                    iResult = -2;
                    throw exp;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return iResult;
        }
        #endregion

        #region ReadEntityByLinkId
        /// <summary>
        /// Returns the first department whose LINKID matches, or null if none does.
        /// </summary>
        public SysDeptEntity GetSysDeptByLINKIDAndType(string strLINKID)
        {
            SysDeptEntity sysDeptEntity = null;
            // TOP 1 has no ORDER BY, so when a LINKID has several departments, the database
            // decides which one is returned.
            string strSql = " SELECT top 1 GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FINANCESOFTCODE  FROM sys_dept WHERE LINKID = @link_id";
            SqlParameter parmLinkID = new SqlParameter("@link_id", SqlDbType.VarChar);
            // A null id is sent as an empty string, which matches only rows whose LINKID is an
            // empty string.
            parmLinkID.Value = strLINKID ?? "";
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, parmLinkID))
            {
                try
                {
                    // Runs at most once because of TOP 1; the mapping uses the same twelve-column
                    // order as the other full reads.
                    while (sdr.Read())
                    {
                        sysDeptEntity = new SysDeptEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            sysDeptEntity.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            sysDeptEntity.LINKID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            sysDeptEntity.DEPTNO = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            sysDeptEntity.DEPTNAME = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            sysDeptEntity.MANAGE1 = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            sysDeptEntity.MANAGE2 = sdr.GetString(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            sysDeptEntity.REMARK = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            sysDeptEntity.CREATEUSER = sdr.GetString(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            sysDeptEntity.CREATETIME = sdr.GetDateTime(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            sysDeptEntity.MODIFIEDUSER = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            sysDeptEntity.MODIFIEDTIME = sdr.GetDateTime(10);
                        }
                        if (!sdr.IsDBNull(11))
                        {
                            sysDeptEntity.FINANCESOFTCODE = sdr.GetString(11);
                        }
                    }
                }
                catch (Exception sdrEx)
                {
                    throw sdrEx;
                }
            }
            return sysDeptEntity;
        }
        #endregion ▲

        #region delete方式
        /// <summary>
        /// 根据GID删除单条记录
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        public int DeleteSysDeptByGid(string tempGid)
        {
            // Removes the row for good with DELETE, unlike the ISDELETED flag set by
            // GetSysDeptDel.
            int iResult = 0;
            SqlParameter parmGid = new SqlParameter(PARM_SysDept_GID, SqlDbType.VarChar, 36);
            parmGid.Value = tempGid;
            using (SqlTransaction sqlTan = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The affected-row count is not read, so 1 comes back whether or not a row
                    // with this GID existed.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction,
                                              CommandType.Text, SQL_DELETE_SysDept_BY_GID, parmGid);
                    // The result is set before Commit. A failure in Commit goes to the catch
                    // block, which rethrows it.
                    iResult = 1;
                    sqlTan.Commit();
                }
                catch (Exception exp)
                {
                    iResult = -1;
                    sqlTan.Rollback();
                    iResult = -2;
                    throw exp;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iResult;
        }
        #endregion ▲
    }

}
