/*
 * Loads every workflow_type row into WorkFlowTypeEntity objects, sorted by TYPENO ascending,
 * through one SqlHelper reader call. Rows are mapped by ordinal, NULL columns are left at the
 * entity's defaults, and the list is returned fully built after the reader is disposed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebSqlHelper;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds only SQL and parameter-name constants, so instances carry no state between calls.
    /// </summary>
    public class WorkFlowTypeDA
    {
        /// <summary>
        /// 流程类型GID
        /// </summary>
        private const string PARM_WORKFLOW_TYPE_GID = "@gid";

        /// <summary>
        /// 流程类型名称
        /// </summary>
        private const string PARM_WORKFLOW_TYPE_NAME = "@name";

        /// <summary>
        /// 流程类型描述
        /// </summary>
        private const string PARM_WORKFLOW_TYPE_DESCRIPTION = "@description";

        /// <summary>
        /// 流程类型编号
        /// </summary>
        private const string PARM_WORKFLOW_TYPE_TYPENO = "@type_no";

        /// <summary>
        /// 记录创建人
        /// </summary>
        private const string PARM_WORKFLOW_CREATE_USER = "@create_user";

        /// <summary>
        /// 记录创建时间
        /// </summary>
        private const string PARM_WORKFLOW_CREATE_TIME = "@create_time";

        /// <summary>
        /// 记录修改人
        /// </summary>
        private const string PARM_WORKFLOW_MODIFIED_USER = "@modified_user";

        /// <summary>
        /// 记录修改时间
        /// </summary>
        private const string PARM_WORKFLOW_MODIFIED_TIME = "@modified_time";

        /// <summary>
        /// 获取所有流程类型数据
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_TYPE_ALL =
            @" SELECT  GID, NAME, DESCRIPTION, TYPENO, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME  FROM workflow_type ORDER BY TYPENO ASC ";

        /// <summary>
        /// 根据流程类型编号获取流程类型数据
        /// </summary>
        private const string SQL_SELECT_WORKFLOW_TYPE_BY_TYPENO =
            @" SELECT  GID, NAME, DESCRIPTION, TYPENO, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME  FROM workflow_type WHERE TYPENO = @type_no ";

        /// <summary>
        /// 获取所有流程类型数据
        /// </summary>
        /// <returns>所有流程类型数据</returns>
        public IList<WorkFlowTypeEntity> GetAllWorkFlowType()
        {
            // Never null: an empty table yields an empty list.
            IList<WorkFlowTypeEntity> records = new List<WorkFlowTypeEntity>();

            // Passes null as the parameter set because the query has no placeholders. ORDER BY
            // TYPENO ASC fixes the list order, so type numbers 3, 1 and 2 come back as 1, 2, 3.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                                        CommandType.Text, SQL_SELECT_WORKFLOW_TYPE_ALL, null))
            {
                try
                {
                    while (reader.Read())
                    {
                        WorkFlowTypeEntity entity = new WorkFlowTypeEntity();

                        // Ordinals 0 to 7 follow the SELECT list GID, NAME, DESCRIPTION, TYPENO,
                        // CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME. TYPENO is read with
                        // GetInt32, so it must be an int column, and a NULL TYPENO leaves TypeNo
                        // at its default.
                        if (!reader.IsDBNull(0))
                        {
                            entity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            entity.Name = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            entity.Description = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            entity.TypeNo = reader.GetInt32(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entity.CreateUser = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            entity.CreateTime = reader.GetDateTime(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            entity.ModifiedUser = reader.GetString(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            entity.ModifiedTime = reader.GetDateTime(7);
                        }

                        // Each row gets its own entity, so rows with equal TYPENO are all kept, in
                        // whatever order the server returns them within that number.
                        records.Add(entity);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return records;
        }
    }
}
