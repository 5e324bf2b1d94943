/*
 * Reads and writes rows of the workflow table through WebSqlHelper.SqlHelper, always using its
 * ConnectionStringLocalTransaction connection string. Insert, update and delete bind fields of a
 * WorkFlowEntity, or an id, to SQL parameters and run the statement on a connection opened per
 * call. The lookups read rows with a data reader and copy columns by position into a new
 * WorkFlowEntity. Two count queries tell whether another row already uses the same company and
 * type, or the same name or description. The class holds only constant SQL and parameter names, so
 * each method stands alone and no order of calls is required.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 模组的处理方法
    /// </summary>
    public class WorkFlowDA
    {
        #region 参数命名
        /// <summary>
        /// 参数命名
        /// </summary>
        private const String PARM_WORKFLOW_GID = "@gid";
        private const String PARM_WORKFLOW_NAME = "@name";
        private const String PARM_WORKFLOW_DESCRIPTION = "@description";
        private const String PARM_WORKFLOW_MODULE_ID = "@module_id";
        private const String PARM_WORKFLOW_TYPE = "@type";
        private const String PARM_WORKFLOW_CREATE_USER = "@create_user";
        private const String PARM_WORKFLOW_CREATE_TIME = "@create_time";
        private const String PARM_WORKFLOW_MODIFIED_USER = "@modified_user";
        private const String PARM_WORKFLOW_MODIFIED_TIME = "@modified_time";
        private const String PARM_WORKFLOW_STATE = "@state";
        private const String PARM_WORKFLOW_SORT = "@sort";
        private const String PARM_WORKFLOW_COMPANY_ID = "@company_id";
        /// <summary>
        /// Used only in the query text that IsExistSameValueWorkFlow builds at run time.
        /// </summary>
        private const String PARM_WORKFLOW_CHECK_VALUE = "@check_value";
        
        #endregion

        #region 公用的SQL
        /// <summary>
        /// 公用的SQL
        /// </summary>
        private const String SQL_SELECT_WORKFLOW_BY_GID = "SELECT GID, NAME, DESCRIPTION, MODULEID, TYPE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, STATE, SORT, ISDELETE,COMPANYID FROM workflow WHERE GID = @gid";
        /// <summary>
        /// Unlike the other row queries, this one selects no COMPANYID, so its reader has only
        /// ordinals 0 to 11, and it does not filter out rows marked deleted.
        /// </summary>
        private const String SQL_SELECT_WORKFLOW_BY_MODULEID = "SELECT GID, NAME, DESCRIPTION, MODULEID, TYPE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, STATE, SORT, ISDELETE FROM workflow WHERE MODULEID = @module_id";
        /// <summary>
        /// ISNULL(COMPANYID,'') lets an empty company id match rows whose COMPANYID is NULL. This
        /// query skips rows marked deleted.
        /// </summary>
        private const String SQL_SELECT_WORKFLOW_BY_TYPE_AND_COMPANYID = "SELECT GID, NAME, DESCRIPTION, MODULEID, TYPE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, STATE, SORT, ISDELETE,COMPANYID FROM workflow WHERE TYPE = @type AND ISNULL(COMPANYID,'') = @company_id AND ISNULL(ISDELETE,0) <> 1 ";
        /// <summary>
        /// CREATETIME comes from the server clock through GETDATE() and ISDELETE always starts at
        /// 0; MODIFIEDUSER and MODIFIEDTIME are left out, so a new row has no modification data.
        /// </summary>
        private const String SQL_INSERT_WORKFLOW = " INSERT workflow(GID, NAME, DESCRIPTION, MODULEID, TYPE, " +
                                                                                                             " CREATEUSER, CREATETIME,STATE, SORT, " +
                                                                                                             " ISDELETE,COMPANYID)  " +
                                                                                        " VALUES(@gid,@name,@description,@module_id,@type, " +
                                                                                                       " @create_user,GETDATE(),@state,@sort, " +
                                                                                                       " 0,@company_id)  "
                                                                  ;
        /// <summary>
        /// GID is used only to find the row and is never changed. CREATEUSER, CREATETIME and
        /// ISDELETE are not written, so creation data and the deleted mark survive an update.
        /// </summary>
        private const String SQL_UPDATE_WORKFLOW = " UPDATE workflow " +
                                                   " SET NAME = @name,DESCRIPTION = @description,MODULEID = @module_id,TYPE = @type,MODIFIEDUSER = @modified_user, " +
                                                        " MODIFIEDTIME = GETDATE(),STATE = @state,SORT = @sort,COMPANYID = @company_id " +
                                                   " WHERE GID = @gid "
                                                   ;
        /// <summary>
        /// The company test is a plain equality, so rows whose COMPANYID is NULL are never counted
        /// here, unlike the ISNULL match in the type and company lookup.
        /// </summary>
        private const String SQL_SELECT_WORKFLOW_COMPANYID_AND_TYPE = " SELECT COUNT(*) FROM workflow WHERE TYPE = @type AND COMPANYID = @company_id AND ISNULL(ISDELETE,0) <> 1 ";
        /// <summary>
        /// Same count, but the row with the given GID is left out, so a record being edited does
        /// not conflict with itself.
        /// </summary>
        private const String SQL_SELECT_WORKFLOW_COMPANYID_AND_TYPE_GID = " SELECT COUNT(*) FROM workflow WHERE TYPE = @type AND COMPANYID = @company_id AND GID <> @gid AND ISNULL(ISDELETE,0) <> 1 ";
        
        #endregion

        /// SQL
        /// <summary>
        /// 通过Gid删除工作流(setisdelete=1)
        /// 删除工作流(delete)
        /// </summary>
        private const String SQL_Delete_WORKFLOW_By_GID = "delete from workflow where gid=@gid";
        private const String SQL_Update_WORKFLOW_SetDelete_By_GID = "update workflow set isdelete=1 where gid=@gid";
        /// <summary>
        /// 若模块被删除 相对应的工作流也应该被删除
        /// 通过WorkFlowID删除工作流，根据传入的参数，
        /// 如果iType 参数为1，则删除
        /// 如果iType 参数为0， 则修改 IsDelete ＝ 1
        /// </summary>
        /// <param name="tempWorkFlowID"></param>
        /// <param name="iType"></param>
        /// <returns></returns>
        public int DeleteWorkFlowByID(string tempWorkFlowID,int iType)
        {
            int iResult = 0;
            // iType selects the delete mode. 0 only marks the row (ISDELETE = 1) and keeps it, so
            // the row still shows up in lookups by id or module. 1 removes the row for good.
            // Any other value runs no SQL and returns 0.
            using (var sqlConnection = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                // The id is declared as VarChar(36); SqlParameter sends at most that many
                // characters of a longer string.
                var parms = new SqlParameter[]
                {
                    new SqlParameter(PARM_WORKFLOW_GID,SqlDbType.VarChar,36) 
                };
                parms[0].Value = tempWorkFlowID;
            
                try
                {
                    if(iType == 0)
                    {
                        iResult = WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlConnection,CommandType.Text,SQL_Update_WORKFLOW_SetDelete_By_GID,parms);
                    }
                    else if(iType == 1)
                    {
                        iResult = WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlConnection,CommandType.Text,SQL_Delete_WORKFLOW_By_GID,parms);
                    }
                }
                catch (Exception ex)
                {
                    // A failed statement reaches the caller as an exception, and the using block
                    // still disposes the connection on the way out.
                    iResult = -1;
                    throw ex;
                }
            }
            // Returns whatever ExecuteNonQuery reported, or the initial 0 when neither branch ran.
            return iResult;
        }
        /// <summary>
        /// 根据工作流的ID更新工作流记录
        /// 新建一个工作流对象后，先根据ID找到相应的工作流，然后更新记录
        /// 只更新下面几个字段
        /// 1) 工作流名称(NAME)
        /// 2) 工作流描述DESCRIPTION
        /// 3) 模块ID(MODULEID)    
        /// 4) 工作流类型 TYPE     
        /// 5) 最后修改人 MODIFIEDUSER
        /// 6) 最后修改日期 MODIFIEDTIME    
        /// 7) 状态STATE
        /// 8) 排序码 SORT
        /// 9) 公司ID COMPANYID
        /// </summary>
        /// <param name="tempWorkFlowEntity"></param>
        /// <returns></returns>
        public int UpdateWorkFlow(WorkFlowEntity tempWorkFlowEntity)
        {
            int iResult = 0;
            // The connection is created here and handed to the helper; the using block disposes it
            // whether the update succeeds or throws.
            using (var sqlConnection = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                // Values are filled by array index below, so this order must match those
                // assignments, while SQL Server binds them by name. Name and description are
                // capped at 50 characters and ids at 36.
                var parms = new SqlParameter[]
                {   new SqlParameter(PARM_WORKFLOW_GID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_WORKFLOW_NAME,SqlDbType.VarChar,50),
                    new SqlParameter(PARM_WORKFLOW_DESCRIPTION,SqlDbType.VarChar,50),
                    new SqlParameter(PARM_WORKFLOW_MODULE_ID,SqlDbType.VarChar,36),                                        
                    new SqlParameter(PARM_WORKFLOW_TYPE,SqlDbType.Int), 
                    new SqlParameter(PARM_WORKFLOW_MODIFIED_USER,SqlDbType.VarChar,36),                    
                    new SqlParameter(PARM_WORKFLOW_STATE,SqlDbType.Int), 
                    new SqlParameter(PARM_WORKFLOW_SORT,SqlDbType.Int),
                    //工作区域公司索引
                    new SqlParameter(PARM_WORKFLOW_COMPANY_ID,SqlDbType.VarChar,36)
                };
                // GID only picks the row in the WHERE clause; if no row has it, the UPDATE matches
                // nothing.
                parms[0].Value = tempWorkFlowEntity.GID;
                parms[1].Value = tempWorkFlowEntity.Name;
                parms[2].Value = tempWorkFlowEntity.Description;
                parms[3].Value = tempWorkFlowEntity.ModuleID;
                parms[4].Value = tempWorkFlowEntity.Type;
                // Only the modifying user is taken from the entity; the time is set on the server
                // by GETDATE().
                parms[5].Value = tempWorkFlowEntity.ModifiedUser;
                parms[6].Value = tempWorkFlowEntity.State;
                parms[7].Value = tempWorkFlowEntity.Sort;
                parms[8].Value = tempWorkFlowEntity.CompanyID;
                try
                {
                    // Any exception from the helper leaves this block through the catch below and
                    // is passed on to the caller.
                    iResult = WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlConnection, CommandType.Text, SQL_UPDATE_WORKFLOW, parms); 
                    
                }
                catch (Exception ex)
                {
                    iResult = -1;
                    throw ex;
                }
            }
            return iResult;
        }

        /// <summary>
        /// 插入一个工作流记录
        /// 如果记录插入成功，则返回1
        /// 否则返回0，此方法一般有业务逻辑层BLL调用
        /// </summary>
        /// <param name="tempWorkFlowEntity"></param>
        /// <returns></returns>
        public int InsertWorkFlow(WorkFlowEntity tempWorkFlowEntity)
        {
            int iResult = 0;
            using (var sqlConnection = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction)) //连接池模式
            {
                // Same layout as in UpdateWorkFlow, except that slot 5 carries the creating user
                // instead of the modifying one.
                var parms = new SqlParameter[]
                {    new SqlParameter(PARM_WORKFLOW_GID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_WORKFLOW_NAME,SqlDbType.VarChar,50),
                    new SqlParameter(PARM_WORKFLOW_DESCRIPTION,SqlDbType.VarChar,50),
                    new SqlParameter(PARM_WORKFLOW_MODULE_ID,SqlDbType.VarChar,36),                                        
                    new SqlParameter(PARM_WORKFLOW_TYPE,SqlDbType.Int),                                         
                    new SqlParameter(PARM_WORKFLOW_CREATE_USER,SqlDbType.VarChar,36),                    
                    new SqlParameter(PARM_WORKFLOW_STATE,SqlDbType.Int), 
                    new SqlParameter(PARM_WORKFLOW_SORT,SqlDbType.Int),
                    //工作区域公司索引
                    new SqlParameter(PARM_WORKFLOW_COMPANY_ID,SqlDbType.VarChar,36)
                };
                // The id is taken from the entity as given; this method makes none, so the caller
                // must supply it.
                parms[0].Value = tempWorkFlowEntity.GID;
                parms[1].Value = tempWorkFlowEntity.Name;
                parms[2].Value = tempWorkFlowEntity.Description;
                parms[3].Value = tempWorkFlowEntity.ModuleID;
                parms[4].Value = tempWorkFlowEntity.Type;
                parms[5].Value = tempWorkFlowEntity.CreateUser;                
                parms[6].Value = tempWorkFlowEntity.State;
                parms[7].Value = tempWorkFlowEntity.Sort;
                parms[8].Value = tempWorkFlowEntity.CompanyID;
                try
                {
                    // A duplicate GID or any other database error is passed on to the caller by
                    // the catch below.
                    iResult = WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlConnection, CommandType.Text, SQL_INSERT_WORKFLOW, parms);
                }
                catch (Exception ex)
                {
                    iResult = -1;
                    throw ex;
                }
            }
            return iResult;
        }

        /// <summary>
        /// 一个企业只可能存在一种类型的工作流
        /// 考核表审批流程
        /// 部门目标分解审批流程
        /// 岗位职责分解(新)
        /// </summary>
        /// <param name="tempCompanyID"></param>
        /// <param name="tempType"></param>
        /// <param name="tempOperateType"></param>
        /// <param name="tempWorkFlowID"></param>
        /// <returns></returns>
        public int ExistSameWorkFlowInCompanyAndType(string tempCompanyID,            //按公司分
                                                     int tempType,                    //按类型分
                                                     int tempOperateType,             //操作类型
                                                     string tempWorkFlowID)           //工作流ID
        {
            int iCount = 0;
            using (var sqlConnection = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms;
                    // Only 1 selects the insert check; any other value takes the update branch,
                    // which also needs tempWorkFlowID.
                    if (tempOperateType == 1)  //插入
                    {
                        parms = new SqlParameter[]
                        {
                            new SqlParameter(PARM_WORKFLOW_COMPANY_ID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_WORKFLOW_TYPE,SqlDbType.Int)
                        };
                        parms[0].Value = tempCompanyID;
                        parms[1].Value = tempType;                      
                        // The (int) unboxing relies on COUNT(*) always returning one SQL int
                        // value.
                        iCount = (int)WebSqlHelper.SqlHelper.ExecuteScalar(sqlConnection, 
                            CommandType.Text, SQL_SELECT_WORKFLOW_COMPANYID_AND_TYPE, parms);
                    }
                    else  //更新
                    {
                        parms = new SqlParameter[]
                        {
                            new SqlParameter(PARM_WORKFLOW_GID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_WORKFLOW_COMPANY_ID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_WORKFLOW_TYPE,SqlDbType.Int)
                        };
                        // Example: if one live row of type 2 for company C1 has id G, the insert
                        // branch returns 1, while the update branch with id G returns 0.
                        parms[0].Value = tempWorkFlowID;
                        parms[1].Value = tempCompanyID;
                        parms[2].Value = tempType;                    
                        iCount = (int)WebSqlHelper.SqlHelper.ExecuteScalar(sqlConnection,
                            CommandType.Text, SQL_SELECT_WORKFLOW_COMPANYID_AND_TYPE_GID, parms);
                    }             
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // A result of 0 means no other row that is not marked deleted shares this company and
            // type.
            return iCount;
        }

        /// <summary>
        /// 一个企业只对应一个工作流
        /// </summary>
        /// <param name="tempTypeNo"></param>
        /// <param name="tempCompanyID"></param>
        /// <returns></returns>
        public WorkFlowEntity GetSingleWorkFlowByTypeNo(int tempTypeNo,string tempCompanyID)
        {
            WorkFlowEntity workFlowEntity = null;
            var parms = new SqlParameter[]{new SqlParameter(PARM_WORKFLOW_TYPE,SqlDbType.Int),
                                            new SqlParameter(PARM_WORKFLOW_COMPANY_ID,SqlDbType.VarChar,36)};
            parms[0].Value = tempTypeNo;
            // An empty company id also matches rows whose COMPANYID is NULL, through the ISNULL in
            // the query.
            parms[1].Value = tempCompanyID;
            using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction,
                                                                   CommandType.Text, SQL_SELECT_WORKFLOW_BY_TYPE_AND_COMPANYID, parms))
            {
                try
                {
                    // The entity is created before any row is read, so a search with no match
                    // still returns a non-null entity with its fields unset; callers have to check
                    // a field such as GID instead of testing for null.
                    workFlowEntity = new WorkFlowEntity();

                    // Every row read overwrites the fields it has values for. With several matches
                    // the result holds the last row's values, plus values kept from earlier rows
                    // where the last row had NULLs.
                    while (reader.Read())
                    {
                        // Ordinals follow the column order of the SELECT list; changing that list
                        // means changing these indexes too.
                        if (!reader.IsDBNull(0))
                            workFlowEntity.GID = reader.GetString(0);
                        if (!reader.IsDBNull(1))
                            workFlowEntity.Name = reader.GetString(1);
                        if (!reader.IsDBNull(2))
                            workFlowEntity.Description = reader.GetString(2);
                        if (!reader.IsDBNull(3))
                            workFlowEntity.ModuleID = reader.GetString(3);
                        if (!reader.IsDBNull(4))
                            workFlowEntity.Type = reader.GetInt32(4);
                        if (!reader.IsDBNull(5))
                            workFlowEntity.CreateUser = reader.GetString(5);
                        if (!reader.IsDBNull(6))
                            workFlowEntity.CreateTime = reader.GetDateTime(6);
                        if (!reader.IsDBNull(7))
                            workFlowEntity.ModifiedUser = reader.GetString(7);
                        if (!reader.IsDBNull(8))
                            workFlowEntity.ModifiedTime = reader.GetDateTime(8);
                        if (!reader.IsDBNull(9))
                            workFlowEntity.State = reader.GetInt32(9);
                        if (!reader.IsDBNull(10))
                            workFlowEntity.Sort = reader.GetInt32(10);
                        // GetBoolean throws unless ISDELETE is returned as a bit value.
                        if (!reader.IsDBNull(11))
                            workFlowEntity.IsDelete = reader.GetBoolean(11);
                        if (!reader.IsDBNull(12))
                            workFlowEntity.CompanyID = reader.GetString(12);

                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return workFlowEntity;
        }

        /// <summary>
        /// 根据工作流对应的WorkFlowID取得单个工作流的详细信息
        /// </summary>
        /// <param name="tempWorkFlowGID"></param>
        /// <returns></returns>
        public WorkFlowEntity GetSingleWorkFlow(string tempWorkFlowGID)
        {
            // The same mapping as in GetSingleWorkFlowByTypeNo, but found by id, and it includes
            // rows marked deleted; IsDelete lets the caller tell them apart.
            WorkFlowEntity workFlowEntity = null;
            var parm = new SqlParameter(PARM_WORKFLOW_GID,SqlDbType.VarChar,36);
            parm.Value = tempWorkFlowGID;
            using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction,
                                                                   CommandType.Text, SQL_SELECT_WORKFLOW_BY_GID, parm))
            {
                try
                {
                    // An unknown id gives back an empty, non-null entity.
                    workFlowEntity = new WorkFlowEntity();

                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                            workFlowEntity.GID = reader.GetString(0);
                        if (!reader.IsDBNull(1))
                            workFlowEntity.Name = reader.GetString(1);
                        if (!reader.IsDBNull(2))
                            workFlowEntity.Description = reader.GetString(2);
                        if (!reader.IsDBNull(3))
                            workFlowEntity.ModuleID = reader.GetString(3);
                        if (!reader.IsDBNull(4))
                            workFlowEntity.Type = reader.GetInt32(4);
                        if (!reader.IsDBNull(5))
                            workFlowEntity.CreateUser = reader.GetString(5);
                        if (!reader.IsDBNull(6))
                            workFlowEntity.CreateTime = reader.GetDateTime(6);
                        if (!reader.IsDBNull(7))
                            workFlowEntity.ModifiedUser = reader.GetString(7);
                        if (!reader.IsDBNull(8))
                            workFlowEntity.ModifiedTime = reader.GetDateTime(8);
                        if (!reader.IsDBNull(9))
                            workFlowEntity.State = reader.GetInt32(9);
                        if (!reader.IsDBNull(10))
                            workFlowEntity.Sort = reader.GetInt32(10);
                        if (!reader.IsDBNull(11))
                            workFlowEntity.IsDelete = reader.GetBoolean(11);
                        if (!reader.IsDBNull(12))
                            workFlowEntity.CompanyID = reader.GetString(12);

                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return workFlowEntity;
        }

        /// <summary>
        /// Runs the given SQL text exactly as passed, with no parameters, and returns the DataSet
        /// built by the helper.
        /// </summary>
        public DataSet GetDataSetBySql(string strSql)
        {
            // This empty DataSet is replaced by the helper's result on the next line.
            DataSet tempDataSet = new DataSet();

            tempDataSet = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql); 

            return tempDataSet;
        }

        /// <summary>
        /// 根据工作流对应的ModuleID取得单个工作流的详细信息
        /// </summary>
        /// <param name="tempModuleID"></param>
        /// <returns></returns>
        public WorkFlowEntity GetSingleWorkFlowByModuleID(string tempModuleID)
        {
            WorkFlowEntity workFlowEntity = null;
            var parm = new SqlParameter(PARM_WORKFLOW_MODULE_ID, SqlDbType.VarChar, 36);
            parm.Value = tempModuleID;
            using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, 
                                                                   CommandType.Text, SQL_SELECT_WORKFLOW_BY_MODULEID, parm))
            {
                try
                {
                    // As in the other lookups, a module id with no rows yields an empty entity.
                    workFlowEntity = new WorkFlowEntity();

                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                            workFlowEntity.GID = reader.GetString(0);
                        if (!reader.IsDBNull(1))
                            workFlowEntity.Name = reader.GetString(1);
                        if (!reader.IsDBNull(2))
                            workFlowEntity.Description = reader.GetString(2);
                        if (!reader.IsDBNull(3))
                            workFlowEntity.ModuleID = reader.GetString(3);
                        if (!reader.IsDBNull(4))
                            workFlowEntity.Type = reader.GetInt32(4);
                        if (!reader.IsDBNull(5))
                            workFlowEntity.CreateUser = reader.GetString(5);
                        if (!reader.IsDBNull(6))
                            workFlowEntity.CreateTime = reader.GetDateTime(6);
                        if (!reader.IsDBNull(7))
                            workFlowEntity.ModifiedUser = reader.GetString(7);
                        if (!reader.IsDBNull(8))
                            workFlowEntity.ModifiedTime = reader.GetDateTime(8);
                        if (!reader.IsDBNull(9))
                            workFlowEntity.State = reader.GetInt32(9);
                        if (!reader.IsDBNull(10))
                            workFlowEntity.Sort = reader.GetInt32(10);
                        // Column 12 is not selected by this query, so CompanyID is never set here.
                        if (!reader.IsDBNull(11))
                            workFlowEntity.IsDelete = reader.GetBoolean(11);

                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return workFlowEntity;
        }

        /// <summary>
        /// 根据工作流的类型和值检测，判断是否存在相同的记录
        /// 如果存在相同记录，则返回真，反之则返回假
        /// </summary>
        /// <param name="tempType"></param>
        /// <param name="tempCheckValue"></param>
        /// <param name="tempWorkFlowID"></param>
        /// <returns></returns>
        public bool IsExistSameValueWorkFlow(WorkFlowCheckValueType tempType, string tempCheckValue, string tempWorkFlowID)
        {
            bool bResult = false;
            var sqlQuery = "";
            var column = "";
            // Only NAME and DESCRIPTION are mapped to a column name.
            switch (tempType)
            {
                case WorkFlowCheckValueType.NAME:
                    column = "NAME";
                    break;
                case WorkFlowCheckValueType.DESCRIPTION:
                    column = "DESCRIPTION";
                    break;
            }
             // Example: with NAME and id "" the text becomes "SELECT COUNT(*) FROM workflow WHERE
             // NAME = @check_value ". With id "abc" it gets " AND GID <> @gid " added, so the
             // record's own row is not counted.
             sqlQuery = String.Format("SELECT COUNT(*) FROM workflow WHERE {0} = {1} {2}", column, PARM_WORKFLOW_CHECK_VALUE,
                                       (tempWorkFlowID.Trim().Equals("") == true ? "" : 
                                                                                   " AND GID <> " + PARM_WORKFLOW_GID + " "));
             // A null check value is sent as an empty string. Both parameter types come from the
             // .NET values, so strings go out as NVarChar.
             var parms = new SqlParameter[]
             {
                 new SqlParameter(PARM_WORKFLOW_CHECK_VALUE, tempCheckValue ?? ""),
                 new SqlParameter(PARM_WORKFLOW_GID, tempWorkFlowID)
             };
             using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction,
                                                                      CommandType.Text, sqlQuery, parms))
             {
                 try
                 {
                     // COUNT(*) always returns exactly one row, so a single Read is enough.
                     if (reader.Read())
                     {
                         if (!reader.IsDBNull(0))
                         {
                             // Any count above zero counts as a duplicate. This query has no
                             // ISDELETE filter, so rows marked deleted still block a name or
                             // description.
                             if (reader.GetInt32(0) > 0)
                             {
                                 bResult = true;                             
                             }
                         }

                     }
                 }
                 catch (Exception ex)
                 {
                     throw ex;
                 }
             }
             // Stays false when the count is zero.
             return bResult;
        }
    }
}
