/*
 * Reads and writes user accounts in SQL Server: the [user] table, its user_baseinfo detail rows
 * and the user_company link, all through the shared SqlHelper and its
 * ConnectionStringLocalTransaction connection string. The read methods run a SELECT and copy each
 * non-null column, by ordinal, into a UserEntity and, for joined queries, a UserBaseInfoEntity, so
 * the column order in each SQL constant must match the ordinals used to read it. InsertUserInfo
 * and UpdateUserInfo first run duplicate checks on code name and show name. They then write the
 * user row and the detail row in one transaction, committing only when both statements affect a
 * row. Deletion sets the ISDELETED flag instead of removing the row, and most queries skip flagged
 * rows. Queries built by string concatenation pass each embedded value through EscapeSqlText, and
 * a few methods run SQL text supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Data;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography.X509Certificates;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问层  用户数据操作 
    /// </summary>
    public class UserDA
    {
        #region 与数据库表字段映射参数声明

        /// <summary>
        /// 用户UserEntity相关参数
        /// </summary>
        //主键
        private const string PARM_USER_GID = "@gid";
        /// <summary>
        /// Parameter names for the [user] statements. Each constant must match a placeholder in the
        /// SQL text exactly, because SqlClient binds parameters by name, not by position.
        /// PARM_USER_CREATEBY has the same text as PARM_BASEINFO_CREATEBY, which works because the
        /// two are never added to the same command.
        /// </summary>
        private const string PARM_USER_USERNAME = "@username";
        private const string PARM_USER_CODENAME = "@codename";
        private const string PARM_USER_PASSWORD = "@password";
        private const string PARM_USER_SHOWNAME = "@showname";
        private const string PARM_USER_ENROLLTIME = "@enrolltime";
        private const string PARM_USER_CREATEBY = "@create_userid";
        private const string PARM_USER_ISDELETE = "@is_deleted";
        private const string PARM_USER_ISDISABLE = "@is_disable";
        /// <summary>
        /// Bound only by GetUserParmsU, for the MODIFIEDUSER column in SQL_UPDATE_USERS. That
        /// statement sets MODIFIEDTIME itself with GETDATE(), so no time parameter is needed.
        /// </summary>
        private const string PARM_USER_MODIFIEDUSER = "@MODIFIEDUSER";
        /// <summary>
        /// UpdateUserDelete fills this with the id of the user who performs the deletion.
        /// DELETETIME is set on the server by GETDATE(), not through a parameter.
        /// </summary>
        private const string PARM_USER_DELETEUSER = "@delete_user";
        private const string PARM_USER_DELETETIME = "@delete_time";

        /// <summary>
        /// 用户详细信息 UserBaseInfo 实体相关参数
        /// </summary>
        private const string PARM_BASEINFO_GID = "@base_gid";
        private const string PARM_BASEINFO_USERID = "@userid";
        private const string PARM_BASEINFO_OFFICEPHONE = "@office_phone_num";
        private const string PARM_BASEINFO_HOMEPHONE = "@home_phone_num";
        private const string PARM_BASEINFO_MOBILE = "@mobile_phone_num";
        private const string PARM_BASEINFO_FAX = "@fax_num";
        private const string PARM_BASEINFO_EMAIL_1 = "@email_addr_p";
        private const string PARM_BASEINFO_EMAIL_2 = "@email_addr_s";
        private const string PARM_BASEINFO_HOMEADDR = "@home_addr";
        private const string PARM_BASEINFO_REMARKS = "@remarks";
        /// <summary>
        /// Has the same text as PARM_USER_CREATEBY. The detail insert takes the creator from the
        /// UserBaseInfoEntity, not from the UserEntity.
        /// </summary>
        private const string PARM_BASEINFO_CREATEBY = "@create_userid";
        private const string PARM_BASEINFO_CREATETIME = "@create_time";
        /// <summary>
        /// Used only when updating, where it fills MODIFIEDUSER. SQL_UPDATE_BASEINFO sets
        /// MODIFIEDTIME itself with GETDATE().
        /// </summary>
        private const string PARM_BASEINFO_MODIFIEDBY = "@modified_userid";
        private const string PARM_BASEINFO_MODIFIEDTIME = "@modified_time";
        private const string PARM_BASEINFO_EMERGUSER = "@emergency_user";
        private const string PARM_BASEINFO_EMERGPHONE = "@emergency_phone";
        private const string PARM_BASEINFO_EMERGEMAIL = "@emergency_email";
        /// <summary>
        /// Company and department are stored as text on the detail row. GetUserByCompanyAndDept and
        /// GetDEPTGID match departments by this text, not by an id.
        /// </summary>
        private const string PARM_BASEINFO_COMPANYNAME = "@COMPANYNAME";
        private const string PARM_BASEINFO_DEPTNAME = "@DEPTNAME";
        private const string PARM_BASEINFO_QQ = "@QQ";
        private const string PARM_BASEINFO_MSN = "@MSN";

        /// <summary>
        /// 用户-company关系实体相关参数
        /// </summary>
        private const string PARM_USER_COMPANY_COMPANY_ID = "@company_id";
        /// <summary>
        /// 公司编号
        /// </summary>
        private const string PARM_COMPANY_CODE_NAME = "@company_code_name";

        #endregion

        #region SQL语句声明

        #region User
        
        /// <summary>
        /// SQL语句 根据User的Gid返回user数据，不带BaseInfo数据
        /// </summary>
        private const string SQL_SELECT_USERS_NO_BASEINFO = "SELECT GID,USERNAME,CODENAME,PASSWORD,SHOWNAME,ENROLLTIME,CREATEUSER,MODIFIEDUSER,MODIFIEDTIME,ISDELETED,ISDISABLE FROM [user] WHERE gid = @gid and ISDELETED=0";
        /// <summary>
        /// SQL语句 根据User的Gid返回user数据,带BaseInfo使用SHOWNAME
        /// </summary>
        private const string SQL_SELECT_USER_BASEINFO_SHOWNAME = " SELECT top 1 A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,A.MODIFIEDUSER,A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE, B.GID as BaseGid,B.OFFICEPHONE,B.HOMEPHONE,B.MOBILE,B.FAX,B.EMAIL1,B.EMAIL2,B.HOMEADDRESS,B.REMARK,B.CREATEUSER, B.CREATETIME,B.MODIFIEDUSER,B.MODIFIEDTIME,B.EMERGUSER,B.EMERGPHONE,B.EMERGEMAIL,B.POSTCODE,B.COMPANYNAME,B.DEPTNAME,B.QQ,B.MSN,B.SIGNATURE,B.FINANCESOFTCODE,B.IMAGEURL,B.SIGNATUREURL FROM [user] AS A INNER JOIN user_baseinfo as B ON A.GID = B.USERID AND A.showname = @showname and A.ISDELETED=0 ";
        /// <summary>
        /// SQL语句 根据User的Gid返回user数据，带BaseInfo
        /// </summary>
        private const string SQL_SELECT_USER_BASEINFO = " SELECT A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,A.MODIFIEDUSER,A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE, B.GID as BaseGid,B.OFFICEPHONE,B.HOMEPHONE,B.MOBILE,B.FAX,B.EMAIL1,B.EMAIL2,B.HOMEADDRESS,B.REMARK,B.CREATEUSER, B.CREATETIME,B.MODIFIEDUSER,B.MODIFIEDTIME,B.EMERGUSER,B.EMERGPHONE,B.EMERGEMAIL,B.POSTCODE,B.COMPANYNAME,B.DEPTNAME,B.QQ,B.MSN,B.SIGNATURE,B.FINANCESOFTCODE,B.IMAGEURL,B.SIGNATUREURL FROM [user] AS A INNER JOIN user_baseinfo as B ON A.GID = B.USERID AND A.GID = @userid and A.ISDELETED=0";
        /// <summary>
        /// 用户详细信息表UserBaseInfo操作
        /// </summary>
        private const string SQL_SELECT_BASEINFO = " SELECT GID,OFFICEPHONE,HOMEPHONE,MOBILE,FAX,EMAIL1,EMAIL2,HOMEADDRESS,REMARK,CREATEUSER,CREATETIME, MODIFIEDUSER,MODIFIEDTIME,POSTCODE,COMPANYNAME,DEPTNAME,QQ,MSN,SIGNATURE,FINANCESOFTCODE,IMAGEURL,SIGNATUREURL FROM user_baseinfo WHERE USERID = @userid";
        /// <summary>
        /// SQL语句 获得所有用户
        /// </summary>
        private const string SQL_SELECT_USERS_ALL = " SELECT GID,USERNAME,CODENAME,PASSWORD,SHOWNAME,ENROLLTIME,CREATEUSER,MODIFIEDUSER,MODIFIEDTIME,ISDELETED,ISDISABLE FROM [user] where ISDELETED=0";
        /// <summary>
        /// SQL语句 增加User
        /// </summary>
        private const string SQL_INSERT_USERS = " INSERT INTO [user] (GID,USERNAME,CODENAME,PASSWORD,SHOWNAME,CREATEUSER,ISDELETED,ISDISABLE)  VALUES (@gid,@username,@codename,@password,@showname,@create_userid,@is_deleted,@is_disable)";
        /// <summary>
        /// SQL语句 检测用户是否已存在
        /// </summary>
        private const string SQL_SELECT_EXISTUSER = "SELECT GID FROM [user] WHERE codename = @codename and ISDELETED=0";
        /// <summary>
        /// SQL  语句 获得所有的个用户列表信息
        /// </summary>
        private const string SQL_SELECT_USERLISTINFO = " SELECT A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,C.NAME as COMPANYNAME FROM [user] as A INNER JOIN user_company as B ON A.GID = B.USERID INNER JOIN company as C ON B.COMPANYID = C.GID and A.ISDELETED=0";
        /// <summary>
        /// SQL语句 存储用户-company关系
        /// </summary>
        private const string SQL_INSERT_USERCOMPANY = " INSERT INTO user_company()";
        /// <summary>
        /// SQL语句 更新User
        /// </summary>
        private const string SQL_UPDATE_USERS = " update [user] set USERNAME=@username,CODENAME=@codename,PASSWORD=@password,SHOWNAME=@showname,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=GETDATE(),ISDELETED=@is_deleted,ISDISABLE=@is_disable where GID=@gid";
        /// <summary>
        /// SQL语句：查询第一条记录
        /// </summary>
        private const string SQL_SELECT_TOP1 = " SELECT top 1 A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,A.MODIFIEDUSER,A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE, B.GID as BaseGid,B.OFFICEPHONE,B.HOMEPHONE,B.MOBILE,B.FAX,B.EMAIL1,B.EMAIL2,B.HOMEADDRESS,B.REMARK,B.CREATEUSER, B.CREATETIME,B.MODIFIEDUSER,B.MODIFIEDTIME,B.EMERGUSER,B.EMERGPHONE,B.EMERGEMAIL,B.POSTCODE,B.COMPANYNAME,B.DEPTNAME,B.QQ,B.MSN,B.SIGNATURE,FINANCESOFTCODE,B.IMAGEURL,B.SIGNATUREURL FROM [user] AS A INNER JOIN user_baseinfo as B ON A.GID = B.USERID AND A.ISDELETED=0 order by ISDISABLE";
        /// <summary>
        /// SQL语句：根据用户标识，获得用户所属部门的名称
        /// </summary>
        private const string SQL_SELECT_USER_DEPARTMENT_NAME_BY_USERID = " SELECT DEPTNAME FROM user_baseinfo WHERE USERID = @userid ";
        /// <summary>
        /// SQL语句：根据公司标识和部门名称，获得用户
        /// </summary>
        private const string SQL_SELECT_USER_BY_COMPANY_AND_DEPTNAME = " SELECT A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,A.MODIFIEDUSER,A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE FROM [user] as A  INNER JOIN user_baseinfo as B ON A.GID = B.USERID INNER JOIN user_company as C ON A.GID = C.USERID WHERE C.COMPANYID = @company_id AND B.DEPTNAME = @DEPTNAME AND A.ISDELETED <> 1 AND A.ISDISABLE <> 1 ";
        /// <summary>
        /// SQL语句：跟新指定用户的密码
        /// </summary>
        private const string SQL_UPDATE_USER_PASSWORD_BY_GID = " UPDATE [user] SET PASSWORD = @password WHERE GID = @gid ";
        /// <summary>
        /// SQL语句：根据公司编码和用户编码找到匹配的用户
        /// </summary>
        private const string SQL_SELECT_USER_BY_COMPANY_AND_USERNAME = " SELECT A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,A.MODIFIEDUSER,A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE FROM company B INNER JOIN user_company C ON B.GID = C.COMPANYID INNER JOIN [user] A ON C.USERID = A.GID WHERE B.CODENAME = @CODENAME AND A.CODENAME = @USERNAME AND A.ISDELETED =0 AND A.ISDISABLE =0 AND B.ISDELETED =0 AND B.ISDISABLE =0 ";
        /// <summary>
        /// SQL语句：更新用户为已经删除的状态
        /// </summary>
        private const string SQL_UPDATE_USER_ISDELETED = " UPDATE [user] SET ISDELETED = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE() WHERE GID = @gid ";
        /// <summary>
        /// SQL语句：登录响应
        /// </summary>
        private const string SQL_SELECT_USER_LOGIN = " SELECT A.GID,A.USERNAME,A.CODENAME,A.PASSWORD,A.SHOWNAME,A.ENROLLTIME,A.CREATEUSER,A.MODIFIEDUSER,A.MODIFIEDTIME,A.ISDELETED,A.ISDISABLE  FROM [user] AS A LEFT JOIN user_company as B ON A.GID = B.USERID INNER JOIN company AS C ON B.COMPANYID = C.GID WHERE A.CODENAME = @codename AND  A.PASSWORD = @password AND C.CODENAME = @company_code_name ";
        #endregion

        /// <summary>
        /// SQL语句 插入用户详细信息，{0}{1}为可选的签名列及值
        /// </summary>
        public string SQL_INSERT_BASEINFO = " INSERT INTO user_baseinfo(GID,USERID,OFFICEPHONE,HOMEPHONE,MOBILE,FAX,EMAIL1,EMAIL2,HOMEADDRESS,CREATEUSER, EMERGUSER,EMERGPHONE,EMERGEMAIL,COMPANYNAME,DEPTNAME,QQ,MSN,FINANCESOFTCODE,IMAGEURL{0},SIGNATUREURL) VALUES (@base_gid,@userid,@office_phone_num,@home_phone_num,  @mobile_phone_num,@fax_num,@email_addr_p,@email_addr_s,@home_addr,@create_userid,  @emergency_user,@emergency_phone,@emergency_email,@COMPANYNAME,@DEPTNAME,@QQ,@MSN,@FINANCESOFTCODE,@IMAGEURL{1},@SIGNATUREURL)";
        /// <summary>
        /// SQL语句 更新用户详细信息，{0}为可选的签名赋值
        /// </summary>
        public string SQL_UPDATE_BASEINFO = " update user_baseinfo set USERID=@userid,OFFICEPHONE=@office_phone_num,HOMEPHONE=@home_phone_num,MOBILE=@mobile_phone_num,FAX=@fax_num,EMAIL1=@email_addr_p,EMAIL2=@email_addr_s,HOMEADDRESS=@home_addr,MODIFIEDUSER=@modified_userid,MODIFIEDTIME=GETDATE(), EMERGUSER=@emergency_user,EMERGPHONE=@emergency_phone,EMERGEMAIL=@emergency_email,COMPANYNAME=@COMPANYNAME,DEPTNAME=@DEPTNAME,QQ=@QQ,MSN=@MSN,FINANCESOFTCODE=@FINANCESOFTCODE,IMAGEURL=@IMAGEURL{0},SIGNATUREURL=@SIGNATUREURL where GID=@base_gid";

        #endregion

        #region 添加属性

        /// <summary>
        /// 根据用户标识更新当前用户为已经删除标准
        /// </summary>
        /// <param name="tempCheckUserID">用户的唯一标识符</param>
        /// <param name="tempDeleteOperator">删除操作的执行者</param>
        /// <returns>返回操作的状态：-1 表示执行操作错误；0 表示没有执行任何操作；大于0表示执行操作成功</returns>
        public int UpdateUserDelete(string tempCheckUserID, string tempDeleteOperator)
        {
            // Marks the user as deleted: SQL_UPDATE_USER_ISDELETED sets ISDELETED to 1 and stamps
            // DELETEUSER and DELETETIME. The row and its user_baseinfo detail stay in place, and
            // reads that filter on ISDELETED=0 stop returning the user.
            int result = 0;

            // The connection is passed to SqlHelper unopened. This using block disposes it whether
            // the update succeeds or throws.
            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Both ids are declared as VarChar(36), the length of a GUID written as text
                    // with hyphens.
                    SqlParameter[] parms = new SqlParameter[] { 
                    
                    new SqlParameter(PARM_USER_GID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_USER_DELETEUSER,SqlDbType.VarChar ,36)
                };
                    parms[0].Value = tempCheckUserID;
                    parms[1].Value = tempDeleteOperator;
                    // Returns the affected-row count: 1 for an existing GID and 0 when no row has
                    // that GID. The statement has no ISDELETED filter, so deleting a user who is
                    // already deleted still returns 1 and refreshes the deletion stamp.
                    result = SqlHelper.ExecuteNonQuery(connection, CommandType.Text, SQL_UPDATE_USER_ISDELETED, parms);
                }
                catch (Exception ex)
                {
                    // The exception is rethrown straight after this assignment, so callers get a
                    // failure as an exception and a success as the row count.
                    result = -1;
                    throw ex;
                }
            }
            return result;
        }

         /// <summary>
        /// 根据公司编号和用户编号查找用户
        /// </summary>
        /// <param name="strCOMPANYCODENAME">公司编号</param>
        /// <param name="strUSERNAME">用户编号</param>
        /// <returns>返回登录用户</returns>
        public UserEntity GetCAndU(string strCOMPANYCODENAME, string strUSERNAME)
        {
            // Finds an active user by company code and user code. The query joins company,
            // user_company and [user], and both the user and the company must be neither deleted
            // nor disabled.
            UserEntity result = null;

            // @CODENAME is declared six characters wide and is compared with the company's
            // CODENAME. @USERNAME holds the user's code and is compared with [user].CODENAME, not
            // with USERNAME.
            SqlParameter[] parms = new SqlParameter[] { 
                new SqlParameter("@CODENAME",SqlDbType.VarChar,6),
                new SqlParameter("@USERNAME", SqlDbType.VarChar, 150)
            };

            parms[0].Value = strCOMPANYCODENAME;
            parms[1].Value = strUSERNAME;

            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_BY_COMPANY_AND_USERNAME, parms))
            {
                try
                {
                    // The entity is created before any row is read, so a code pair with no match
                    // returns an empty UserEntity, not null. Callers can tell there was no match
                    // because Gid is unset. If several rows match, each row overwrites the
                    // non-null fields of the one before, so the last row wins.
                    result = new UserEntity();
                    while (dr.Read())
                    {
                        // The ordinals follow the SELECT list of
                        // SQL_SELECT_USER_BY_COMPANY_AND_USERNAME, GID through ISDISABLE as 0 to
                        // 10. Reordering those columns means changing every index here. A NULL
                        // column is skipped and the entity keeps its default value for that field.
                        if (!dr.IsDBNull(0))
                            result.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            result.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            result.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            result.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            result.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            result.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            result.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            result.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            result.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            result.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            result.IsDisable = dr.GetBoolean(10);
                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return result;
        }
        /// <summary>
        /// 更新用户的新密码
        /// </summary>
        /// <param name="tempUserID">用户的唯一标识</param>
        /// <param name="tempPassword">输入的用户新密码</param>
        /// <returns>返回通过非查询语句执行的状态：-1 为失败，0 操作没有影响到任何行数据，大于0 表示执行成功</returns>
        public int UpdateUserPassWord(string tempUserID, string tempPassword)
        {
            // Writes the given text to PASSWORD unchanged, and SQL_SELECT_USER_LOGIN later
            // compares sign-in input against that stored form. Unlike SQL_UPDATE_USERS, this
            // statement leaves MODIFIEDUSER and MODIFIEDTIME as they are.
            int result = 0;

            SqlParameter[] parms = new SqlParameter[] { 
                
                new SqlParameter(PARM_USER_PASSWORD, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_GID, SqlDbType.VarChar, 36)
            
            };

            // Values are assigned in the order the parameters were declared above: the password
            // first, then the user id for the WHERE clause.
            parms[0].Value = tempPassword;
            parms[1].Value = tempUserID;

            // SqlHelper opens and uses this connection. The finally block disposes it even when
            // ExecuteNonQuery throws.
            SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);

            try
            {
                // Returns 1 when the GID exists and 0 when it does not. The statement has no
                // ISDELETED filter, so a deleted user's password is updated too.
                result = SqlHelper.ExecuteNonQuery(connection, CommandType.Text, SQL_UPDATE_USER_PASSWORD_BY_GID, parms);
            }
            catch (Exception ex)
            { 
                throw ex; 
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            } //end finally

            return result;
        }

        /// <summary>
        /// 根据用户标识获得用户对象
        /// </summary>
        /// <param name="userGid">用户标识</param>
        /// <returns>返回根据用户标识获得用户对象</returns>
        public UserEntity GetUserSignByID(string userGid)
        {
            // Loads only the [user] columns for one GID and skips rows marked deleted, so BaseInfo
            // stays unset. A missing or deleted id returns an empty entity, not null.
            UserEntity result = null;
            SqlParameter gid = new SqlParameter(PARM_USER_GID, SqlDbType.VarChar, 36);
            gid.Value = userGid;
            //USER REGION
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USERS_NO_BASEINFO, gid))
            {
                try
                {
                    result = new UserEntity();
                    while (dr.Read())
                    {
                        // Ordinals 0 to 10 follow the column order of
                        // SQL_SELECT_USERS_NO_BASEINFO. A NULL column leaves that property at its
                        // default.
                        if (!dr.IsDBNull(0))
                            result.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            result.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            result.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            result.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            result.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            result.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            result.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            result.ModifiedUserID =dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            result.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            result.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            result.IsDisable = dr.GetBoolean(10);
                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using

            return result;
        }

        /// <summary>
        /// 判断是否存在已被标识为删除的同编号用户
        /// </summary>
        /// <param name="strUserName">用户编号</param>
        /// <returns></returns>
        private bool ExistSameUser(string strUserName, string strISDELETED)
        {
            // Reports whether a user marked deleted (ISDELETED=1) has this code name. The code is
            // placed in a quoted literal after EscapeSqlText doubles its quotes; for example, it's
            // becomes it''s.
            string strSQL = "SELECT GID FROM [user] WHERE codename ='" + EscapeSqlText(strUserName) + "' and ISDELETED=1";
            // ExecuteScalar returns the first column of the first row, so any matching GID gives a
            // non-null value and the method returns true. An empty result set gives null and the
            // method returns false.
            object tempvalue = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSQL);
            if (tempvalue == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 向系统中插入USer
        /// </summary>
        /// <param name="tempUserEntity">用户对象</param>
        /// <returns>返回1 插入操作成功，返回-1 表示插入未成功，返回-2 表示用户编号或用户名称已经存在</returns>
        public int InsertUserInfo(UserEntity tempUserEntity)
        {
            //检测数据库中是否存在用户名是否存在
            bool isUserExists = ExistSameUser(tempUserEntity.CodeName);

            // Code-name rule: if an active user already has this CODENAME, the insert returns -2.
            // The exception is when a row marked deleted also has that code; then the request goes
            // to UpdateUserInfo and its result is returned.
            if (isUserExists)
            {
                //判断是否存在被标识为已经删除的用户
                bool isUserDeleted = ExistSameUser(tempUserEntity.CodeName, "ISDELETED");

                //如果存在数据 直接调用更新的操作
                if (isUserDeleted)
                {
                    // UpdateUserInfo uses the incoming entity's own Gid. It therefore updates the
                    // row with that GID, not the deleted row found by code name, and its result of
                    // 1, -1 or -2 is returned unchanged.
                    return UpdateUserInfo(tempUserEntity);
                }
                else
                {
                    return -2;
                }

            }

            // Show-name rule: if a user that is not deleted (ISDELETED is 0 or NULL) has the same
            // trimmed SHOWNAME, the insert returns -2. The result of T_ALL_DA.GetStrSQL is treated
            // as a string, and any non-blank value counts as a clash. ShowName must not be null,
            // because ToString is called on it.
            T_ALL_DA tda = new T_ALL_DA();
            string strNAME = tda.GetStrSQL("SHOWNAME", "select top 1 SHOWNAME from [user] where SHOWNAME='" + EscapeSqlText(tempUserEntity.ShowName.ToString().Trim()) + "' and (ISDELETED=0 or ISDELETED is null)");
            if (strNAME.Trim() != "")
            {
                return -2;

            }


            //USER REGION
            SqlParameter[] parms = GetUserParms();
            // The indexes follow the declaration order in GetUserParms: gid, username, codename,
            // password, showname, creator, deleted flag and disabled flag. ENROLLTIME is not in
            // the INSERT, so the database decides its value.
            parms[0].Value = tempUserEntity.Gid;
            parms[1].Value = tempUserEntity.UserName;
            parms[2].Value = tempUserEntity.CodeName;
            parms[3].Value = tempUserEntity.PassWord;
            parms[4].Value = tempUserEntity.ShowName;
            parms[5].Value = tempUserEntity.CreatedUserID;
            parms[6].Value = tempUserEntity.IsDeleted;
            parms[7].Value = tempUserEntity.IsDisable;

            //BASEINFO REGION
            SqlParameter[] baseparms = GetBaseParms();
            // BaseInfo must be set, because its fields are read without a null check. The detail
            // row's Gid and UserID are taken from the entity as given; this method does not copy
            // the user's Gid into UserID.
            UserBaseInfoEntity tempBaseEntity = tempUserEntity.BaseInfo;
            // Slots 0 to 19 follow the declaration order in GetBaseParms. Slot 9 holds the
            // creator, and slots 17 to 19 bind FINANCESOFTCODE, IMAGEURL and SIGNATUREURL.
            baseparms[0].Value = tempBaseEntity.Gid;
            baseparms[1].Value = tempBaseEntity.UserID;
            baseparms[2].Value = tempBaseEntity.OfficePhone;
            baseparms[3].Value = tempBaseEntity.HomePhone;
            baseparms[4].Value = tempBaseEntity.MobilePhone;
            baseparms[5].Value = tempBaseEntity.FaxNum;
            baseparms[6].Value = tempBaseEntity.EmailAddressPrimary;
            baseparms[7].Value = tempBaseEntity.EmailAddressSecond;
            baseparms[8].Value = tempBaseEntity.HomeAddress;
            baseparms[9].Value = tempBaseEntity.CreateUserID;
            baseparms[10].Value = tempBaseEntity.EmergencyUser;
            baseparms[11].Value = tempBaseEntity.EmergencyPhone;
            baseparms[12].Value = tempBaseEntity.EmergencyEmail;
            baseparms[13].Value = tempBaseEntity.COMPANYNAME;
            baseparms[14].Value = tempBaseEntity.DEPTNAME;
            baseparms[15].Value = tempBaseEntity.QQ;
            baseparms[16].Value = tempBaseEntity.MSN;
            baseparms[17].Value = tempBaseEntity.FINANCESOFTCODE;
            baseparms[18].Value = tempBaseEntity.IMAGEURL;
            baseparms[19].Value = tempBaseEntity.SIGNATUREURL;
            string signatureValue = "";
            string signatureColumn = "";
            // The signature is optional. When SIGNATURE is present, placeholder {0} of
            // SQL_INSERT_BASEINFO gets the column name and {1} gets the bytes. When it is absent,
            // both placeholders are empty and the column is left out of the INSERT.
            if (tempBaseEntity.SIGNATURE != null && !tempBaseEntity.SIGNATURE.ToString().Trim().Equals(""))
            {
                // The bytes become a T-SQL binary literal. For example, BitConverter.ToString
                // turns bytes 1F, A0, 07 into 1F-A0-07, removing the dashes gives 1FA007, and the
                // fragment becomes ,0x1FA007.
                signatureValue = ",0x" + BitConverter.ToString(tempBaseEntity.SIGNATURE).Replace("-", "");
                signatureColumn = ",SIGNATURE";

            }

            // With a signature, the column list ends IMAGEURL,SIGNATURE,SIGNATUREURL and the value
            // list ends @IMAGEURL,0x1FA007,@SIGNATUREURL. Keeping {0} and {1} at matching
            // positions keeps columns and values aligned.
            string sqlInsertBaseInfo = string.Format(SQL_INSERT_BASEINFO, signatureColumn, signatureValue);
            //USER START TRANSACTION
            using (SqlTransaction objTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    //inster data into user table with a transaction
                    int result1 = SqlHelper.ExecuteNonQuery(objTran, CommandType.Text, SQL_INSERT_USERS, parms);
                    // The detail row is inserted only after the user insert reports an affected
                    // row. Both statements run on the same transaction, so after Commit both rows
                    // exist, and otherwise neither does.
                    if (result1 > 0)
                    {
                        //insert data into base table with the ok flag of instering user table otherwise nothing will be done
                        int result2 = SqlHelper.ExecuteNonQuery(objTran, CommandType.Text, sqlInsertBaseInfo, baseparms);

                        // Commit is the only path that keeps data. Each -1 return leaves the
                        // transaction uncommitted, and disposing an uncommitted SqlTransaction at
                        // the end of the using block rolls it back.
                        if (result2 > 0)
                        {
                            //commit the command manully
                            objTran.Commit();
                            return 1;
                        }
                        else
                        {
                            // Reached when the detail insert affects no row. The user row inserted
                            // just before is discarded along with the transaction.
                            return -1;
                        } //end else
                    } //end if
                    else
                    {
                        return -1;
                    } //end else
                }//end try  
                catch (Exception ex)
                {
                    // Any SQL error rolls back both inserts before the exception is rethrown, so a
                    // user row is never left without its detail row.
                    objTran.Rollback();
                    throw ex;
                }
                finally
                {
                    // Runs on every exit, including the early returns inside try.
                    // SqlHelper.CloseConnection takes no argument, so it works on state kept
                    // inside SqlHelper, not on this transaction object.
                    SqlHelper.CloseConnection();
                }//end finally
            }//end using
        }//end method InserUserInfo

        /// <summary>
        /// 测试，修改时，判断用户号除本身GID外，是否存在
        /// </summary>
        /// <param name="strUserName"></param>
        /// <param name="strGid"></param>
        /// <returns></returns>
        private bool ExistSameUserUpdate(string strUserName, string strGid)
        {
            // Looks for any other row (a different gid) with this code name. Unlike the
            // insert-time check, it does not filter on ISDELETED, so a deleted user with the same
            // code also counts as a clash. Both values are placed into quoted literals after
            // escaping.
            string strSQL = "SELECT GID FROM [user] WHERE codename ='" + EscapeSqlText(strUserName) + "' and gid<>'" + EscapeSqlText(strGid) + "'";
            object tempvalue = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSQL);
            if (tempvalue == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 更新用户信息
        /// </summary>
        /// <param name="tempUserEntity">用户对象</param>
        /// <returns>返回（大于0） 操作成功、（-1） 全部受影响的操作都没有执行成功，（-2）用户编号或用户名称已经存在</returns>
        public int UpdateUserInfo(UserEntity tempUserEntity)
        {
            // Code-name rule for updates: the code may stay on this user's own row but must not
            // appear on any other row, whether deleted or not. A clash returns -2 before anything
            // is written.
            if (ExistSameUserUpdate(tempUserEntity.CodeName, tempUserEntity.Gid))
            {
                return -2;
            }

            // Show-name rule: if another user that is not deleted (ISDELETED is 0 or NULL) has the
            // same trimmed SHOWNAME, the update returns -2. ShowName and Gid must both be
            // non-null, because ToString is called on each.
            T_ALL_DA tda = new T_ALL_DA();
            string strNAME = tda.GetStrSQL("SHOWNAME", "select top 1 SHOWNAME from [user] where SHOWNAME='" + EscapeSqlText(tempUserEntity.ShowName.ToString().Trim()) + "' and (ISDELETED=0 or ISDELETED is null) and gid<>'" + EscapeSqlText(tempUserEntity.Gid.ToString().Trim()) + "'");
            if (strNAME.Trim() != "")
            {
                return -2;
            }



            // The indexes follow GetUserParmsU, where the sixth slot is the modifier, not the
            // creator. PASSWORD is overwritten with whatever the entity holds, so the caller must
            // load the current password before changing other fields.
            SqlParameter[] parmsU = GetUserParmsU();
            parmsU[0].Value = tempUserEntity.Gid;
            parmsU[1].Value = tempUserEntity.UserName;
            parmsU[2].Value = tempUserEntity.CodeName;
            parmsU[3].Value = tempUserEntity.PassWord;
            parmsU[4].Value = tempUserEntity.ShowName;
            parmsU[5].Value = tempUserEntity.ModifiedUserID;
            parmsU[6].Value = tempUserEntity.IsDeleted;
            parmsU[7].Value = tempUserEntity.IsDisable;

            //BASEINFO REGION
            SqlParameter[] baseparmsU = GetBaseParmsU();
            // The detail row is found by BaseInfo.Gid, bound as @base_gid, not by the user's Gid.
            // Each update also rewrites USERID from BaseInfo.UserID.
            UserBaseInfoEntity tempBaseEntity = tempUserEntity.BaseInfo;
            baseparmsU[0].Value = tempBaseEntity.Gid;
            baseparmsU[1].Value = tempBaseEntity.UserID;
            baseparmsU[2].Value = tempBaseEntity.OfficePhone;
            baseparmsU[3].Value = tempBaseEntity.HomePhone;
            baseparmsU[4].Value = tempBaseEntity.MobilePhone;
            baseparmsU[5].Value = tempBaseEntity.FaxNum;
            baseparmsU[6].Value = tempBaseEntity.EmailAddressPrimary;
            baseparmsU[7].Value = tempBaseEntity.EmailAddressSecond;
            baseparmsU[8].Value = tempBaseEntity.HomeAddress;
            // In the update, slot 9 holds the modifier; in the insert it held the creator.
            // CREATEUSER and CREATETIME are not part of the update and keep their stored values.
            baseparmsU[9].Value = tempBaseEntity.ModifiedUserID;
            baseparmsU[10].Value = tempBaseEntity.EmergencyUser;
            baseparmsU[11].Value = tempBaseEntity.EmergencyPhone;
            baseparmsU[12].Value = tempBaseEntity.EmergencyEmail;
            baseparmsU[13].Value = tempBaseEntity.COMPANYNAME;
            baseparmsU[14].Value = tempBaseEntity.DEPTNAME;
            baseparmsU[15].Value = tempBaseEntity.QQ;
            baseparmsU[16].Value = tempBaseEntity.MSN;
            baseparmsU[17].Value = tempBaseEntity.FINANCESOFTCODE;
            baseparmsU[18].Value = tempBaseEntity.IMAGEURL;
            baseparmsU[19].Value = tempBaseEntity.SIGNATUREURL;

            // As in the insert, SIGNATURE is written only when the entity has one. Without a
            // signature, the {0} placeholder is empty and the stored signature is left unchanged.
            string signatureSet = "";
            if (tempBaseEntity.SIGNATURE != null && !tempBaseEntity.SIGNATURE.ToString().Trim().Equals(""))
            {
                signatureSet = ",SIGNATURE='" + tempBaseEntity.SIGNATURE.ToString() + "'";
            }

            string sqlUpdateBaseInfo = string.Format(SQL_UPDATE_BASEINFO, signatureSet);

            using (SqlTransaction objTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    //updata data into user table with a transaction
                    int result1 = SqlHelper.ExecuteNonQuery(objTran, CommandType.Text, SQL_UPDATE_USERS, parmsU);

                    // Same order as InsertUserInfo: the detail update runs only if the user update
                    // changed a row, and Commit happens only if both did. A user GID that does not
                    // exist returns -1 and nothing is written.
                    if (result1 > 0)
                    {
                        //update data into base table with the ok flag of instering user table otherwise nothing will be done
                        int result2 = SqlHelper.ExecuteNonQuery(objTran, CommandType.Text, sqlUpdateBaseInfo, baseparmsU);
                        if (result2 > 0)
                        {
                            //commit the command manully
                            objTran.Commit();
                            return 1;
                        }
                        else
                        {
                            return -1;
                        } //end else
                    } //end if
                    else
                    {
                        return -1;
                    } //end else
                }//end try  
                catch (Exception ex)
                {
                    // Any SQL error rolls back both updates, and then the exception is rethrown.
                    objTran.Rollback();
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }//end finally
            }//end using
        }//end method UpdateUserInfo

        /// <summary>
        /// 新版获取所有用户信息(带登录名称用户)
        /// </summary>
        /// <param name="strSHOWNAME">登录名</param>
        /// <returns>返回所有用户的信息</returns>
        public UserEntity GetUserAllBySHOWNAME(string strSHOWNAME)
        {
            // Loads a user and its detail row by SHOWNAME through an inner join, so a user without
            // a user_baseinfo row is not found. TOP 1 limits the result to one row. The query has
            // no ORDER BY, so when several rows match, the server decides which one is returned.
            UserEntity ue = null;
            UserBaseInfoEntity ubi = null;
            //USER REGION
            SqlParameter gID = new SqlParameter(PARM_USER_SHOWNAME, SqlDbType.VarChar, 150);
            gID.Value = strSHOWNAME;
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_BASEINFO_SHOWNAME, gID))
            {
                try
                {
                    // Both entities are created before reading. When no row matches, the method
                    // returns an empty UserEntity whose BaseInfo is unset, not null.
                    ue = new UserEntity();
                    ubi = new UserBaseInfoEntity();
                    while (dr.Read())
                    {
                        #region 获取用户信息

                        if (!dr.IsDBNull(0))
                            ue.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            ue.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            ue.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            ue.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            ue.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            ue.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            ue.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            ue.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            ue.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            ue.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            ue.IsDisable = dr.GetBoolean(10);

                        #endregion

                        #region 获取用户基础信息

                        // The detail columns start at ordinal 11, right after the eleven [user]
                        // columns. Ordinal 11 is B.GID, aliased as BaseGid, and ordinal 20 is the
                        // detail row's CREATEUSER, which has the same name as A.CREATEUSER, so
                        // these columns must be read by position.
                        if (!dr.IsDBNull(11))
                            ubi.Gid = dr.GetString(11);
                        if (!dr.IsDBNull(12))
                            ubi.OfficePhone = dr.GetString(12);
                        if (!dr.IsDBNull(13))
                            ubi.HomePhone = dr.GetString(13);
                        if (!dr.IsDBNull(14))
                            ubi.MobilePhone = dr.GetString(14);
                        if (!dr.IsDBNull(15))
                            ubi.FaxNum = dr.GetString(15);
                        if (!dr.IsDBNull(16))
                            ubi.EmailAddressPrimary = dr.GetString(16);
                        if (!dr.IsDBNull(17))
                            ubi.EmailAddressSecond = dr.GetString(17);
                        if (!dr.IsDBNull(18))
                            ubi.HomeAddress = dr.GetString(18);
                        if (!dr.IsDBNull(19))
                            ubi.Remarks = dr.GetString(19);
                        if (!dr.IsDBNull(20))
                            ubi.CreateUserID = dr.GetString(20);
                        if (!dr.IsDBNull(21))
                            ubi.CreateTime = dr.GetDateTime(21);
                        if (!dr.IsDBNull(22))
                            ubi.ModifiedUserID = dr.GetString(22);
                        if (!dr.IsDBNull(23))
                            ubi.ModifiedTime = dr.GetDateTime(23);
                        if (!dr.IsDBNull(24))
                            ubi.EmergencyUser = dr.GetString(24);
                        if (!dr.IsDBNull(25))
                            ubi.EmergencyPhone = dr.GetString(25);
                        if (!dr.IsDBNull(26))
                            ubi.EmergencyEmail = dr.GetString(26);
                        if (!dr.IsDBNull(27))
                            ubi.PostCode = dr.GetString(27);
                        if (!dr.IsDBNull(28))
                            ubi.COMPANYNAME = dr.GetString(28);
                        if (!dr.IsDBNull(29))
                            ubi.DEPTNAME = dr.GetString(29);
                        if (!dr.IsDBNull(30))
                            ubi.QQ = dr.GetString(30);
                        if (!dr.IsDBNull(31))
                            ubi.MSN = dr.GetString(31);
                        // SIGNATURE is read as SqlBinary and cast to byte[]. The IsDBNull check is
                        // needed because casting a null SqlBinary to byte[] throws.
                        if (!dr.IsDBNull(32))
                            ubi.SIGNATURE = (byte[])dr.GetSqlBinary(32);
                        if (!dr.IsDBNull(33))
                            ubi.FINANCESOFTCODE = dr.GetString(33);
                        if (!dr.IsDBNull(34))
                            ubi.IMAGEURL = dr.GetString(34);
                        if (!dr.IsDBNull(35))
                            ubi.SIGNATUREURL = dr.GetString(35);

                        // BaseInfo is attached inside the loop, so it is set only when at least
                        // one row was read.
                        ue.BaseInfo = ubi;
                        #endregion
                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using
            return ue;
        }

        /// <summary>
        /// 新版获取所有用户信息
        /// </summary>
        /// <param name="strGid">GId</param>
        /// <returns>返回所有用户的信息</returns>
        public UserEntity GetUserAllByID(string strGid)
        {
            // Same mapping as GetUserAllBySHOWNAME, but the lookup is by user GID through @userid
            // and there is no TOP 1. If the user has several detail rows, the loop lets the last
            // row win, field by field.
            UserEntity ue = null;
            UserBaseInfoEntity ubi = null;
            //USER REGION
            SqlParameter gID = new SqlParameter(PARM_BASEINFO_USERID, SqlDbType.VarChar, 36);
            gID.Value = strGid;
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_BASEINFO, gID))
            {
                try
                {
                    // Returns an empty entity with BaseInfo unset when the user does not exist, is
                    // marked deleted, or has no detail row.
                    ue = new UserEntity();
                    ubi = new UserBaseInfoEntity();
                    while (dr.Read())
                    {
                        #region 获取用户信息

                        if (!dr.IsDBNull(0))
                            ue.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            ue.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            ue.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            ue.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            ue.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            ue.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            ue.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            ue.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            ue.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            ue.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            ue.IsDisable = dr.GetBoolean(10);

                        #endregion

                        #region 获取用户基础信息

                        // The ordinals follow the SELECT list of SQL_SELECT_USER_BASEINFO, which
                        // has the same column order as the SHOWNAME query, so a column change must
                        // be made in both.
                        if (!dr.IsDBNull(11))
                            ubi.Gid = dr.GetString(11);
                        if (!dr.IsDBNull(12))
                            ubi.OfficePhone = dr.GetString(12);
                        if (!dr.IsDBNull(13))
                            ubi.HomePhone = dr.GetString(13);
                        if (!dr.IsDBNull(14))
                            ubi.MobilePhone = dr.GetString(14);
                        if (!dr.IsDBNull(15))
                            ubi.FaxNum = dr.GetString(15);
                        if (!dr.IsDBNull(16))
                            ubi.EmailAddressPrimary = dr.GetString(16);
                        if (!dr.IsDBNull(17))
                            ubi.EmailAddressSecond = dr.GetString(17);
                        if (!dr.IsDBNull(18))
                            ubi.HomeAddress = dr.GetString(18);
                        if (!dr.IsDBNull(19))
                            ubi.Remarks = dr.GetString(19);
                        if (!dr.IsDBNull(20))
                            ubi.CreateUserID = dr.GetString(20);
                        if (!dr.IsDBNull(21))
                            ubi.CreateTime = dr.GetDateTime(21);
                        if (!dr.IsDBNull(22))
                            ubi.ModifiedUserID = dr.GetString(22);
                        if (!dr.IsDBNull(23))
                            ubi.ModifiedTime = dr.GetDateTime(23);
                        if (!dr.IsDBNull(24))
                            ubi.EmergencyUser = dr.GetString(24);
                        if (!dr.IsDBNull(25))
                            ubi.EmergencyPhone = dr.GetString(25);
                        if (!dr.IsDBNull(26))
                            ubi.EmergencyEmail = dr.GetString(26);
                        if (!dr.IsDBNull(27))
                            ubi.PostCode = dr.GetString(27);
                        if (!dr.IsDBNull(28))
                            ubi.COMPANYNAME = dr.GetString(28);
                        if (!dr.IsDBNull(29))
                            ubi.DEPTNAME = dr.GetString(29);
                        if (!dr.IsDBNull(30))
                            ubi.QQ = dr.GetString(30);
                        if (!dr.IsDBNull(31))
                            ubi.MSN = dr.GetString(31);
                        if (!dr.IsDBNull(32))
                            ubi.SIGNATURE = (byte[])dr.GetSqlBinary(32);
                        if (!dr.IsDBNull(33))
                            ubi.FINANCESOFTCODE = dr.GetString(33);
                        if (!dr.IsDBNull(34))
                            ubi.IMAGEURL = dr.GetString(34);
                        if (!dr.IsDBNull(35))
                            ubi.SIGNATUREURL = dr.GetString(35);

                        ue.BaseInfo = ubi;
                        #endregion
                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using
            return ue;
        }

        /// <summary>
        /// 获得User用户参数
        /// </summary>
        /// <returns>返回User用户参数</returns>
        private SqlParameter[] GetUserParms()
        {
            // The order is fixed: InsertUserInfo fills these parameters by index 0 to 7, so adding
            // or moving an entry puts every later value into the wrong placeholder. The gid
            // parameter has no declared size, so SqlClient takes the size from the value.
            SqlParameter[] parms = new SqlParameter[]
            { 
                new SqlParameter(PARM_USER_GID, SqlDbType.VarChar),
                new SqlParameter(PARM_USER_USERNAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_CODENAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_PASSWORD, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_SHOWNAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_CREATEBY, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_USER_ISDELETE, SqlDbType.Bit),
                new SqlParameter(PARM_USER_ISDISABLE,SqlDbType.Bit) 
            };
            return parms;
        }

        /// <summary>
        /// 获得BaseInfo用户参数
        /// </summary>
        /// <returns>返回BaseInfo用户参数</returns>
        private SqlParameter[] GetBaseParms()
        {
            // InsertUserInfo fills these twenty entries by index 0 to 19, so the order must match
            // its assignments. Slot 9 is the creator here; in GetBaseParmsU the same slot is the
            // modifier.
            SqlParameter[] parms = new SqlParameter[]
            { 
                new SqlParameter(PARM_BASEINFO_GID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_BASEINFO_USERID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_BASEINFO_OFFICEPHONE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_HOMEPHONE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_MOBILE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_FAX, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_EMAIL_1, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_EMAIL_2, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_HOMEADDR, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_BASEINFO_CREATEBY, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_BASEINFO_EMERGUSER, SqlDbType.VarChar, 100),
                new SqlParameter(PARM_BASEINFO_EMERGPHONE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_EMERGEMAIL, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_COMPANYNAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_BASEINFO_DEPTNAME, SqlDbType.VarChar, 100),
                new SqlParameter(PARM_BASEINFO_QQ, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_MSN, SqlDbType.VarChar, 100),
                new SqlParameter("FINANCESOFTCODE",SqlDbType.VarChar, 20 ), 
                new SqlParameter("IMAGEURL", SqlDbType.VarChar, 100), 
                new SqlParameter("SIGNATUREURL", SqlDbType.VarChar,100)
            };
            return parms;
        }
        /// <summary>
        /// 获得User用户参数 U
        /// </summary>
        /// <returns>返回User用户参数</returns>
        private SqlParameter[] GetUserParmsU()
        {
            // Same layout as GetUserParms except slot 5, which binds @MODIFIEDUSER for
            // SQL_UPDATE_USERS instead of the creator.
            SqlParameter[] parms = new SqlParameter[]
            { 
                new SqlParameter(PARM_USER_GID, SqlDbType.VarChar),
                new SqlParameter(PARM_USER_USERNAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_CODENAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_PASSWORD, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_SHOWNAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_USER_MODIFIEDUSER, SqlDbType.VarChar,36),
                new SqlParameter(PARM_USER_ISDELETE, SqlDbType.Bit),
                new SqlParameter(PARM_USER_ISDISABLE,SqlDbType.Bit) 
            };
            return parms;
        }

        /// <summary>
        /// 获得BaseInfo用户参数 U
        /// </summary>
        /// <returns>返回BaseInfo用户参数</returns>
        private SqlParameter[] GetBaseParmsU()
        {
            // Same layout as GetBaseParms except slot 9, which binds @modified_userid.
            // UpdateUserInfo fills it using the same indexes.
            SqlParameter[] parms = new SqlParameter[]
            { 
                new SqlParameter(PARM_BASEINFO_GID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_BASEINFO_USERID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_BASEINFO_OFFICEPHONE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_HOMEPHONE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_MOBILE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_FAX, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_EMAIL_1, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_EMAIL_2, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_HOMEADDR, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_BASEINFO_MODIFIEDBY, SqlDbType.VarChar,36),
                new SqlParameter(PARM_BASEINFO_EMERGUSER, SqlDbType.VarChar, 100),
                new SqlParameter(PARM_BASEINFO_EMERGPHONE, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_EMERGEMAIL, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_COMPANYNAME, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_BASEINFO_DEPTNAME, SqlDbType.VarChar, 100),
                new SqlParameter(PARM_BASEINFO_QQ, SqlDbType.VarChar, 50),
                new SqlParameter(PARM_BASEINFO_MSN, SqlDbType.VarChar, 100),
                new SqlParameter("FINANCESOFTCODE",SqlDbType.VarChar, 20 ), 
                new SqlParameter("IMAGEURL", SqlDbType.VarChar, 100), 
                new SqlParameter("SIGNATUREURL", SqlDbType.VarChar,100)
            };
            return parms;
        }


        /// <summary>
        /// 根据用户标识获得用户基本信息对象
        /// </summary>
        /// <param name="strGid">用户标识</param>
        /// <returns>返回指定用户标识的用户基本信息对象</returns>
        public UserBaseInfoEntity GetUserBaseInfo(string strGid)
        {
            // Reads only the detail row by USERID and does not check the user's ISDELETED flag, so
            // detail for a deleted user is still returned. The ordinals differ from the joined
            // queries: GID is 0, and because the emergency columns are not selected, POSTCODE is
            // 13.
            UserBaseInfoEntity uIE = null;
            SqlParameter gID = new SqlParameter(PARM_BASEINFO_USERID, SqlDbType.VarChar, 36);
            gID.Value = strGid;
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BASEINFO, gID))
            {
                try
                {
                    // Returns an empty entity, not null, when the user has no detail row. UserID
                    // and the emergency contact fields are never filled by this reader.
                    uIE = new UserBaseInfoEntity();
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                            uIE.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            uIE.OfficePhone = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            uIE.HomePhone = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            uIE.MobilePhone = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            uIE.FaxNum = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            uIE.EmailAddressPrimary = dr.GetString(5);
                        if (!dr.IsDBNull(6))
                            uIE.EmailAddressSecond = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            uIE.HomeAddress = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            uIE.Remarks = dr.GetString(8);
                        if (!dr.IsDBNull(9))
                            uIE.CreateUserID = dr.GetString(9);
                        if (!dr.IsDBNull(10))
                            uIE.CreateTime = dr.GetDateTime(10);
                        if (!dr.IsDBNull(11))
                            uIE.ModifiedUserID = dr.GetString(11);
                        if (!dr.IsDBNull(12))
                            uIE.ModifiedTime = dr.GetDateTime(12);
                        if (!dr.IsDBNull(13))
                            uIE.PostCode = dr.GetString(13);
                        if (!dr.IsDBNull(14))
                            uIE.COMPANYNAME = dr.GetString(14);
                        if (!dr.IsDBNull(15))
                            uIE.DEPTNAME = dr.GetString(15);
                        if (!dr.IsDBNull(16))
                            uIE.QQ = dr.GetString(16);
                        if (!dr.IsDBNull(17))
                            uIE.MSN = dr.GetString(17);
                        if (!dr.IsDBNull(18))
                            uIE.SIGNATURE = (byte[])dr.GetSqlBinary(18);
                        if (!dr.IsDBNull(19))
                            uIE.FINANCESOFTCODE = dr.GetString(19);
                        if (!dr.IsDBNull(20))
                            uIE.IMAGEURL = dr.GetString(20);
                        if (!dr.IsDBNull(21))
                            uIE.SIGNATUREURL = dr.GetString(21);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return uIE;
        }
        /// <summary>
        /// 获得系统中用户的账户信息
        /// </summary>
        /// <returns>返回用户账户信息列表</returns>
        public IList<UserEntity> GetAllUsersAccount()
        {
            // Lists every user not marked deleted, without detail rows, creating one new entity
            // per row.
            UserEntity tempUserEntity = null;
            IList<UserEntity> tempUserList = new List<UserEntity>();

            // Passes null for the parameters because SQL_SELECT_USERS_ALL has no placeholders.
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USERS_ALL, null))
            {
                try
                {
                    while (dr.Read())
                    {
                        tempUserEntity = new UserEntity();
                        if (!dr.IsDBNull(0))
                            tempUserEntity.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            tempUserEntity.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            tempUserEntity.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            tempUserEntity.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            tempUserEntity.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            tempUserEntity.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            tempUserEntity.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            tempUserEntity.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            tempUserEntity.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            tempUserEntity.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            tempUserEntity.IsDisable = dr.GetBoolean(10);

                        // Rows with a NULL GID are dropped, so every entity in the list has a key.
                        if (tempUserEntity.Gid != null)
                        {
                            tempUserList.Add(tempUserEntity);
                        }
                    }// end while
                }// end try
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return tempUserList;
        }

        /// <summary>
        /// 根据数模糊查询用户
        /// </summary>
        /// <param name="tempShowName">显示的名称</param>
        /// <returns></returns>
        public IList<UserEntity> GetUserByShowNameLike(string tempShowName)
        {
            // Finds users not marked deleted whose SHOWNAME contains the given text anywhere,
            // using the '%{0}%' pattern. Only quotes are escaped, so % or _ in the input still
            // work as LIKE wildcards. An empty or null input matches every user not marked
            // deleted.
            IList<UserEntity> tempUserList = new List<UserEntity>();

            // string.Format puts the escaped text into {0}. For example, the input ab gives the
            // condition SHOWNAME LIKE '%ab%'.
            string sqlstr = string.Format(SQL_SELECT_USERS_BY_LIKE_SHOW_NAME, EscapeSqlText(tempShowName));
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sqlstr, null))
            {
                try
                {
                    while (dr.Read())
                    {
                        UserEntity tempUserEntity = new UserEntity();
                        // This SELECT has no ENROLLTIME or ISDISABLE column, so the ordinals
                        // shift: 5 is CREATEUSER and 8 is ISDELETED. Copying the mapping from the
                        // other readers would read the wrong columns.
                        if (!dr.IsDBNull(0))
                            tempUserEntity.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            tempUserEntity.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            tempUserEntity.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            tempUserEntity.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            tempUserEntity.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            tempUserEntity.CreatedUserID = dr.GetString(5);
                        if (!dr.IsDBNull(6))
                            tempUserEntity.ModifiedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            tempUserEntity.ModifiedTime = dr.GetDateTime(7);
                        if (!dr.IsDBNull(8))
                            tempUserEntity.IsDeleted = dr.GetBoolean(8);

                        // Unlike GetAllUsersAccount, every row is added, even one whose GID is
                        // NULL.
                        tempUserList.Add(tempUserEntity);
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return tempUserList;
        }

        /// <summary>
        /// SQL语句 根据用户姓名模糊查询用户
        /// </summary>
        private string SQL_SELECT_USERS_BY_LIKE_SHOW_NAME = " SELECT GID,USERNAME,CODENAME,PASSWORD,SHOWNAME,CREATEUSER,MODIFIEDUSER,MODIFIEDTIME,ISDELETED FROM [user] WHERE ISDELETED=0 AND SHOWNAME LIKE '%{0}%'";

        /// <summary>
        /// 根据唯一标识插入基础对象
        /// </summary>
        /// <param name="tempUserEntity">输入的用户对象</param>
        /// <returns>始终返回0</returns>
        public int InsertUser(UserEntity tempUserEntity)
        {
            //先检测数据库中是否存在用户名是否存在
            bool isUserExists = this.ExistSameUser(tempUserEntity.UserName);
            return 0;
        }

        /// <summary>
        /// 测试，判断用户名是否存在
        /// </summary>
        /// <param name="strUserName">用户名</param>
        /// <returns></returns>
        private bool ExistSameUser(string strUserName)
        {
            // Checks for an active user (ISDELETED=0) with this code name, passing the code as a
            // parameter instead of a literal. The parameter is declared six characters wide, and
            // SqlClient sends at most Size characters for a variable-length string, so only the
            // first six characters are compared.
            SqlParameter parmCode = new SqlParameter(PARM_USER_CODENAME, SqlDbType.VarChar, 6);
            parmCode.Value = strUserName;

            // Any returned GID means the code is taken. An empty result gives null, and the method
            // returns false.
            object tempvalue = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_EXISTUSER, parmCode);

            if (tempvalue == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        ///显示数据
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>返回数据行集</returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // Runs the caller's SQL text exactly as given. The empty DataSet created here is
            // replaced by the one SqlHelper returns.
            DataSet newDS = new DataSet();
            newDS = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return newDS;
        }

        /// <summary>
        /// 测试用户
        /// </summary>
        /// <returns></returns>
        public UserEntity GetUserTopOne()
        {
            // Returns the first joined user and detail row ordered by ISDISABLE. Because bit 0
            // sorts before 1, an enabled user comes first when there is one, and the server
            // decides among several enabled users.
            UserEntity ue = null;
            UserBaseInfoEntity ubi = null;
            //USER REGION
            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_TOP1, null))
            {
                try
                {
                    // Returns an empty entity with BaseInfo unset when no user that is not deleted
                    // has a detail row.
                    ue = new UserEntity();
                    ubi = new UserBaseInfoEntity();
                    while (dr.Read())
                    {
                        #region 获取用户信息

                        if (!dr.IsDBNull(0))
                            ue.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            ue.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            ue.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            ue.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            ue.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            ue.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            ue.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            ue.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            ue.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            ue.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            ue.IsDisable = dr.GetBoolean(10);

                        #endregion

                        #region 获取用户基础信息

                        // The detail ordinals 11 to 35 match the other joined readers. In this
                        // SELECT, FINANCESOFTCODE is written without the B. prefix but keeps
                        // ordinal 33.
                        if (!dr.IsDBNull(11))
                            ubi.Gid = dr.GetString(11);
                        if (!dr.IsDBNull(12))
                            ubi.OfficePhone = dr.GetString(12);
                        if (!dr.IsDBNull(13))
                            ubi.HomePhone = dr.GetString(13);
                        if (!dr.IsDBNull(14))
                            ubi.MobilePhone = dr.GetString(14);
                        if (!dr.IsDBNull(15))
                            ubi.FaxNum = dr.GetString(15);
                        if (!dr.IsDBNull(16))
                            ubi.EmailAddressPrimary = dr.GetString(16);
                        if (!dr.IsDBNull(17))
                            ubi.EmailAddressSecond = dr.GetString(17);
                        if (!dr.IsDBNull(18))
                            ubi.HomeAddress = dr.GetString(18);
                        if (!dr.IsDBNull(19))
                            ubi.Remarks = dr.GetString(19);
                        if (!dr.IsDBNull(20))
                            ubi.CreateUserID = dr.GetString(20);
                        if (!dr.IsDBNull(21))
                            ubi.CreateTime = dr.GetDateTime(21);
                        if (!dr.IsDBNull(22))
                            ubi.ModifiedUserID = dr.GetString(22);
                        if (!dr.IsDBNull(23))
                            ubi.ModifiedTime = dr.GetDateTime(23);
                        if (!dr.IsDBNull(24))
                            ubi.EmergencyUser = dr.GetString(24);
                        if (!dr.IsDBNull(25))
                            ubi.EmergencyPhone = dr.GetString(25);
                        if (!dr.IsDBNull(26))
                            ubi.EmergencyEmail = dr.GetString(26);
                        if (!dr.IsDBNull(27))
                            ubi.PostCode = dr.GetString(27);
                        if (!dr.IsDBNull(28))
                            ubi.COMPANYNAME = dr.GetString(28);
                        if (!dr.IsDBNull(29))
                            ubi.DEPTNAME = dr.GetString(29);
                        if (!dr.IsDBNull(30))
                            ubi.QQ = dr.GetString(30);
                        if (!dr.IsDBNull(31))
                            ubi.MSN = dr.GetString(31);
                        if (!dr.IsDBNull(32))
                            ubi.SIGNATURE = (byte[])dr.GetSqlBinary(32);
                        if (!dr.IsDBNull(33))
                            ubi.FINANCESOFTCODE = dr.GetString(33);
                        if (!dr.IsDBNull(34))
                            ubi.IMAGEURL = dr.GetString(34);
                        if (!dr.IsDBNull(35))
                            ubi.SIGNATUREURL = dr.GetString(35);

                        ue.BaseInfo = ubi;
                        #endregion
                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using

            return ue;
        }

        #endregion

        #region 查询类
        /// <summary>
        /// 更新用户标识为已经删除标志
        /// </summary>
        /// <param name="strGid">用户唯一标识符</param>
        /// <param name="strUserID">执行标识的操作者</param>
        /// <returns></returns>
        public string GetUserDel(string strGid, string strUserID)
        {
            // Marks a user deleted with an UPDATE built from a literal. Unlike UpdateUserDelete,
            // it records neither who deleted the user nor when.
            string strR = "";
            // The GID is escaped before it is placed in the quotes, so a value like a'b is sent as
            // 'a''b'.
            string strSQL = "update [user] set ISDELETED=1 where Gid='" + EscapeSqlText(strGid) + "'";
            bool bl = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            // Returns an empty string on success and a fixed error message when
            // SqlHelper.ExecuteSqlCommand reports false.
            if (!bl)
            {
                strR = "用户基本信息表（user_baseinfo）删除操作出错！";
                return strR;
            }

            return strR;
        }

        /// <summary>
        /// 获得用户的数据集合
        /// </summary>
        /// <param name="strSQL">用户输入的查询条件</param>
        /// <returns>返回数据集合</returns>
        public DataSet GetUserSQL(string strSQL)
        {
            // The caller's text is appended after where 1=1, so it must begin with a connector.
            // For example, " and SHOWNAME='x'" gives select * from [user] where 1=1 and
            // SHOWNAME='x'. An empty string returns every row, including rows marked deleted.
            string strSQL101 = "select * from [user] where 1=1 " + strSQL;
            DataSet DS101 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL101);
            try
            {

                // An empty result becomes null, so callers test for null, not for zero rows. An
                // exception while checking the tables also gives null, but an exception thrown by
                // OpenSqlDataSet is outside the try and reaches the caller.
                if (DS101.Tables[0].Rows.Count > 0)
                {


                }
                else
                {
                    DS101 = null;
                }
            }
            catch
            {
                DS101 = null;
            }
            return DS101;
        }

        /// <summary>
        /// 获得用户提示信息
        /// </summary>
        /// <param name="codeName">公司编号</param>
        /// <param name="userName">用户编号</param>
        /// <returns>返回包含用户信息的数据表</returns>
        public static DataTable GetUserTipInfo(string codeName, string userName)
        {
            // Static, so it can be called without an instance. It finds the active user with the
            // given code in the active company with the given code and returns the matches as a
            // DataTable from SqlHelper.ExecuteSql.
            DataTable result = new DataTable();

            StringBuilder sqlString = new StringBuilder();
            sqlString.AppendLine("select B.GID,B.USERNAME,B.CODENAME,B.PASSWORD,B.SHOWNAME,B.ENROLLTIME,B.CREATEUSER,B.MODIFIEDUSER,B.MODIFIEDTIME ");
            sqlString.AppendLine("from [dbo].[user_company] as A ");
            sqlString.AppendLine("left join [dbo].[user] as B on A.USERID=B.GID ");
            // The company subquery is compared with =, so it must return at most one GID. If no
            // active company has the code, the subquery gives NULL and no row matches. Both codes
            // are escaped before they are placed in quotes.
            sqlString.AppendLine("where A.COMPANYID=(select GID from dbo.company where CODENAME='" + EscapeSqlText(codeName) + "' and ISDELETED=0 and ISDISABLE=0) ");
            sqlString.AppendLine("and B.CODENAME='" + EscapeSqlText(userName) + "' and ISDELETED=0 and ISDISABLE=0 ");

            result = SqlHelper.ExecuteSql(sqlString.ToString());

            return result;

        }

        /// <summary>
        /// 根据公司和部门的标识，获得所有用户的集合
        /// </summary>
        /// <param name="tempCompanyID">公司的标识</param>
        /// <param name="tempDeptName">部门的名称</param>
        /// <returns>返回在指定公司和部门中的所有用户的集合</returns>
        public IList<UserEntity> GetUserByCompanyAndDept(string tempCompanyID, string tempDeptName)
        {
            // Lists users linked to a company id whose detail row has exactly this department
            // name. A row is excluded when ISDELETED or ISDISABLE is 1. A NULL in either flag also
            // excludes the row, because NULL <> 1 is unknown, not true.
            IList<UserEntity> usersList = new List<UserEntity>();

            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter(PARM_USER_COMPANY_COMPANY_ID,SqlDbType.VarChar,36),
                new SqlParameter(PARM_BASEINFO_DEPTNAME,SqlDbType.VarChar,100)
            };

            parms[0].Value = tempCompanyID;
            parms[1].Value = tempDeptName;

            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_BY_COMPANY_AND_DEPTNAME, parms))
            {
                try
                {
                    while (dr.Read())
                    {
                        UserEntity tempEntity = new UserEntity();
                        if (!dr.IsDBNull(0))
                            tempEntity.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            tempEntity.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            tempEntity.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            tempEntity.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            tempEntity.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            tempEntity.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            tempEntity.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            tempEntity.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            tempEntity.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            tempEntity.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            tempEntity.IsDisable = dr.GetBoolean(10);

                        // Each result row creates a new entity, so a user with several
                        // user_company or detail rows that match appears once per row.
                        usersList.Add(tempEntity);

                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return usersList;
        }


        /// <summary>
        /// 按照公司和年份月份获取对比费用
        /// </summary>
        /// <param name="companyID">公司标识</param>
        /// <param name="year">年份</param>
        /// <param name="day">月</param>
        /// <returns>返回数据表</returns>
        public DataTable GetCompareRangeInfo(string companyID, string year, string day)
        {
            // Builds a per-bill summary for one company. It takes bills from V_OP_BILL whose
            // INPUTBY is the SHOWNAME of any user linked to companyID, joins v_op_gain_sum on
            // BSNO, and keeps only rows where that join found a match, which turns the left join
            // into an inner join.
            DataTable result = new DataTable();

            StringBuilder datacommand = new StringBuilder();
            // TTLAMOUNT sums TTLDR minus TTLCR within each group. The grouping includes BSNO,
            // TTLDR and TTLCR, so only identical rows are summed together: for example, two
            // identical rows with TTLDR 500 and TTLCR 120 give TTLAMOUNT 760.
            datacommand.AppendLine("select A.BSNO,A.OPDATE,A.LANE,A.INPUTBY,B.TTLDR,B.TTLCR,SUM(B.TTLDR-B.TTLCR) AS TTLAMOUNT from V_OP_BILL AS A left join v_op_gain_sum AS B on B.BSNO=A.BSNO  ");
            datacommand.AppendLine("where B.BSNO IS NOT NULL and INPUTBY in (select A.SHOWNAME from dbo.[user] as A left join dbo.user_company as B on A.GID=B.USERID left join dbo.company as C on B.COMPANYID=C.GID where C.GID='" + EscapeSqlText(companyID) + "')  ");
            // year and day are each matched as substrings of OPDATE, with a wildcard on both
            // sides, so their position within the value is not checked. An empty string matches
            // every row. Bills with an empty LANE are left out.
            datacommand.AppendLine("AND A.OPDATE LIKE '%" + EscapeSqlText(day) + "%' AND A.OPDATE LIKE '%" + EscapeSqlText(year) + "%' AND LANE !='' ");
            datacommand.AppendLine("GROUP BY LANE,INPUTBY,OPDATE,A.BSNO,TTLDR,TTLCR ");
            // Results are sorted only by LANE, so the server decides the order of rows within a
            // lane.
            datacommand.AppendLine("ORDER BY LANE ");
            result = SqlHelper.ExecuteSql(datacommand.ToString());
            return result;

        }

        /// <summary>
        /// 更新用户的公司属性
        /// </summary>
        /// <param name="COMPANYID">公司标识</param>
        /// <param name="USERID">用户标识</param>
        /// <returns></returns>
        public string GetUserCompany(string COMPANYID, string USERID)
        {
            // Replaces a user's company link: all user_company rows for USERID are deleted, then
            // one row is inserted. The two statements run separately, not in one transaction, so a
            // failed insert leaves the user with no company link. Returns an empty string on
            // success, or the error message of the step that failed.
            string strR = "";
            string strSQL = "delete from user_company where USERID='" + EscapeSqlText(USERID) + "'";
            bool bl = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (!bl)
            {
                strR = "用户所属分公司属性表（user_company）删除操作出错！";
                return strR;
            }

            // Both ids are escaped and placed in quoted literals. COMPANYID and USERID are the
            // only columns set.
            strSQL = "insert into user_company(COMPANYID,USERID) values('" + EscapeSqlText(COMPANYID) + "','" + EscapeSqlText(USERID) + "')";
            bl = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (!bl)
            {
                strR = "用户所属分公司属性表（user_company）插入操作出错！";
                return strR;
            }
            return strR;
        }

        /// <summary>
        /// 根据用户标识获得用户部门名称
        /// </summary>
        /// <param name="tempUserID">用户标识</param>
        /// <returns>返回部门的名称</returns>
        public string GetUserDepartmentName(string tempUserID)
        {
            // Returns the DEPTNAME from the user's detail row. It returns an empty string when
            // there is no row, the value is NULL, or the value is not a string.
            string result = "";

            SqlParameter parmUserID = new SqlParameter(PARM_BASEINFO_USERID, SqlDbType.VarChar, 36);
            parmUserID.Value = tempUserID;

            using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The as cast turns a DBNull or a missing result into null, and the check below
                // keeps the empty default in that case. The using block disposes the connection
                // after the scalar is read.
                string tempValue = SqlHelper.ExecuteScalar(cn, CommandType.Text, SQL_SELECT_USER_DEPARTMENT_NAME_BY_USERID, parmUserID) as string;
                if (tempValue != null)
                {
                    result = tempValue;
                }
            }
            return result;
        }

        /// <summary>
        /// 根据code和password获得存在的用户对象
        /// </summary>
        /// <param name="tempCodeName">用户编号</param>
        /// <param name="tempPassword">用户密码</param>
        /// <param name="tempCompanyCodeName">公司编号</param>
        /// <returns>返回根据用户的编号和密码对应的存在的用户对象</returns>
        public UserEntity GetSigleUserInfoBySignIn(string tempCodeName, string tempPassword, string tempCompanyCodeName)
        {

            // Sign-in lookup: matches the user code, the password exactly as stored, and the
            // company code. The inner join to company makes the user_company link required despite
            // the left join. The query does not check ISDELETED or ISDISABLE, so callers must
            // check those flags on the returned entity.
            UserEntity result = null;

            // Both code parameters are declared six characters wide. The password is sent as up to
            // 150 characters and compared exactly with PASSWORD.
            SqlParameter[] parms = new SqlParameter[] { 
                new SqlParameter(PARM_USER_CODENAME,SqlDbType.VarChar,6),
                new SqlParameter(PARM_USER_PASSWORD, SqlDbType.VarChar, 150),
                new SqlParameter(PARM_COMPANY_CODE_NAME, SqlDbType.VarChar, 6)
            };

            parms[0].Value = tempCodeName;
            parms[1].Value = tempPassword;
            parms[2].Value = tempCompanyCodeName;

            using (SqlDataReader dr = (SqlDataReader)SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_LOGIN, parms))
            {
                try
                {
                    // A failed sign-in returns an empty entity, not null, with Gid unset. If
                    // several rows match, for example through several company links, the last row
                    // read wins.
                    result = new UserEntity();
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                            result.Gid = dr.GetString(0);
                        if (!dr.IsDBNull(1))
                            result.UserName = dr.GetString(1);
                        if (!dr.IsDBNull(2))
                            result.CodeName = dr.GetString(2);
                        if (!dr.IsDBNull(3))
                            result.PassWord = dr.GetString(3);
                        if (!dr.IsDBNull(4))
                            result.ShowName = dr.GetString(4);
                        if (!dr.IsDBNull(5))
                            result.EnrollTime = dr.GetDateTime(5);
                        if (!dr.IsDBNull(6))
                            result.CreatedUserID = dr.GetString(6);
                        if (!dr.IsDBNull(7))
                            result.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8))
                            result.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9))
                            result.IsDeleted = dr.GetBoolean(9);
                        if (!dr.IsDBNull(10))
                            result.IsDisable = dr.GetBoolean(10);
                    } //end Read
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            } //end using

            return result;
        }

        /// <summary>
        /// 通过用户标识获得公司的标识
        /// </summary>
        /// <param name="strUserID">用户标识</param>
        /// <returns>返回公司的标识</returns>
        public string GetCORPID(string strUserID)
        {
            // Returns the first linked company id whose company is neither deleted nor disabled,
            // or an empty string if there is none. The query has no ORDER BY, so when there are
            // several links the server decides which id comes first.
            string strReturn;
            string strSQL201 = "select COMPANYID from user_company where USERID='" + EscapeSqlText(strUserID) + "' and COMPANYID in (select GID from [company] where ISDELETED=0 and ISDISABLE=0)";
            DataSet DS201 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL201);
            if (DS201.Tables[0].Rows.Count > 0)
            {
                strReturn = DS201.Tables[0].Rows[0]["COMPANYID"].ToString();
            }
            else
            {
                strReturn = "";
            }
            return strReturn;
        }

        /// <summary>
        /// 获得部门属性
        /// </summary>
        /// <param name="strUserID">用户的标识</param>
        /// <returns>返回指定用户标识对应的部门GID</returns>
        public string GetDEPTGID(string strUserID)
        {
            // Two-step lookup: first GetCORPID gives the user's active company id. Then the method
            // finds the sys_dept row whose LINKID is that id and whose deptname equals the
            // DEPTNAME on the user's detail row. If the user has no active company, LINKID is
            // compared with an empty string.
            string strCorpid = GetCORPID(strUserID);
            string strReturn;
            // The department subquery is compared with =, so it must return at most one row. A
            // user with no detail row gives NULL, nothing matches, and the method returns an empty
            // string.
            string strSQL202 = "select GID from sys_dept where LINKID='" + EscapeSqlText(strCorpid) + "' and deptname=(select deptname from user_baseinfo where userid='" + EscapeSqlText(strUserID) + "')";
            DataSet DS203 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL202);
            if (DS203.Tables[0].Rows.Count > 0)
            {
                strReturn = DS203.Tables[0].Rows[0]["GID"].ToString();
            }
            else
            {
                strReturn = "";
            }
            return strReturn;
        }
        #endregion

        #region 通用方法

        /// <summary>
        /// 将文本转义为SQL字符串常量中可安全使用的形式
        /// </summary>
        /// <param name="value">输入的文本</param>
        /// <returns>返回转义后的文本，空值返回空字符串</returns>
        private static string EscapeSqlText(string value)
        {
            // Doubling each single quote keeps the value inside a T-SQL quoted literal: it's
            // becomes it''s, which SQL Server reads back as it's. null becomes an empty string, so
            // the built queries compare against '' instead of NULL. Only quotes are changed; LIKE
            // wildcards pass through unchanged.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 获得指定的SQL数据源
        /// </summary>
        /// <param name="strSQL">SQL数据源</param>
        /// <returns>返回SQL对应的数据集</returns>
        public DataSet GetSQL(string strSQL)
        {
            // Runs SQL supplied by the caller. Returns null when the first table has no rows or
            // when checking it throws. Errors from running the query itself happen outside the try
            // and reach the caller.
            DataSet DS101 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            try
            {

                if (DS101.Tables[0].Rows.Count > 0)
                {

                }
                else
                {
                    DS101 = null;
                }
            }
            catch
            {
                DS101 = null;
            }
            return DS101;
        }
        /// <summary>
        /// 更新用户实体
        /// </summary>
        /// <param name="sqlList">更新执行的语句列表</param>
        /// <returns>返回1表示成功，失败时抛出异常</returns>
        public int UpdateUserFromGrid(ArrayList sqlList)
        {
            // Runs a batch of statements built by the caller as one transaction. The ToString() of
            // each list element is run in order, and Commit happens only after all of them
            // succeed. An empty list commits nothing and returns 1.
            int result = 0;

            using (SqlTransaction objTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //循环更新数据
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string tempSQL = sqlList[i].ToString();
                        // Row counts are ignored, so a statement that affects no row does not stop
                        // the batch; only an exception does.
                        SqlHelper.ExecuteNonQuery(objTran, CommandType.Text, tempSQL);
                    } //end fro
                    //最终提交修改
                    objTran.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Any failure rolls back every statement already run from the list, and then
                    // the exception is rethrown, so the caller gets the exception, not a return
                    // code.
                    objTran.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on every exit, as in InsertUserInfo, so SqlHelper's connection state is
                    // released after both commit and rollback.
                    SqlHelper.CloseConnection();
                }

            }//end using

            return result;
        }

        #endregion
    }
}
