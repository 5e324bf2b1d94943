/*
 * Stores, reads and deletes fee templates in code_fee_template, along with their detail rows in
 * code_fee_templatedetail, through SqlHelper. Delete and SaveFeeTemplateAndDetail run every
 * statement inside one SqlTransaction, so a failure anywhere rolls back the whole call.
 * InsertFeeTemplate and UpdateFeeTemplate instead run a single statement on their own connection,
 * with no transaction. SaveFeeTemplateAndDetail decides between insert and update for each row by
 * first counting rows with that GID. Every method binds values by parameter name, so the
 * placeholder constants below must match the @ names written in the SQL text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// FEETEMPLATEDA 的摘要说明
    /// </summary>
    public class FeeTemplateDA
    {
        #region 参数

        /// <summary>
        /// Header placeholders, bound by name against the template SQL; each value must match the @
        /// name in SQL_INSERT_FEE_TEMPLATE, SQL_UPDATE_FEE_TEMPLATE or the GID lookups exactly, or
        /// the command fails for a missing parameter.
        /// </summary>
        private const string PARM_FEE_TEMPLATE_GID = "@gid";
        private const string PARM_FEE_TEMPLATE_NAME = "@name";
        private const string PARM_FEE_TEMPLATE_DESCRIPTION = "@description";
        /// <summary>
        /// Used only by the insert path; the insert fills CREATETIME itself with GETDATE(), so the
        /// create-time placeholder is never part of a command.
        /// </summary>
        private const string PARM_FEE_TEMPLATE_CREATE_USER = "@create_user";
        private const string PARM_FEE_TEMPLATE_CREATE_TIME = "@create_time";
        private const string PARM_FEE_TEMPLATE_OP_TYPE = "@op_type";
        private const string PARM_FEE_TEMPLATE_FEE_TYPE = "@fee_type";
        /// <summary>
        /// Used only by the update path, which leaves CREATEUSER, CREATETIME and CORPID untouched
        /// and sets MODIFIEDTIME with GETDATE().
        /// </summary>
        private const string PARM_FEE_TEMPLATE_MODIFIED_USER = "@modified_user";
        private const string PARM_FEE_TEMPLATE_MODIFIED_TIME = "@modified_time";
        private const string PARM_FEE_TEMPLATE_REMARK = "@remark";

        private const string PARM_FEE_TEMPLATE_DETAIL_GID = "@gid";
        private const string PARM_FEE_TEMPLATE_DETAIL_TEMPLATE_ID = "@template_id";
        private const string PARM_FEE_TEMPLATE_DETAIL_FEE_CODE = "@fee_code";
        private const string PARM_FEE_TEMPLATE_DETAIL_FEE_NAME = "@fee_name";
        private const string PARM_FEE_TEMPLATE_DETAIL_CUSTOMER_NAME = "@customer_name";
        private const string PARM_FEE_TEMPLATE_DETAIL_CLIENT = "@client";
        private const string PARM_FEE_TEMPLATE_DETAIL_UNIT = "@unit";
        private const string PARM_FEE_TEMPLATE_DETAIL_CURRENCY = "@currency";
        /// <summary>
        /// Sent as SqlDbType.Decimal, so the entity's UnitPrice must convert to decimal when the
        /// command runs.
        /// </summary>
        private const string PARM_FEE_TEMPLATE_DETAIL_UNIT_PRICE = "@unit_price";
        private const string PARM_FEE_TEMPLATE_DETAIL_REMARK = "@remark";
        private const string PARM_FEE_TEMPLATE_DETAIL_SORT = "@sort";
        private const string PARM_FEE_TEMPLATE_DETAIL_CREATE_USER = "@create_user";
        private const string PARM_FEE_TEMPLATE_DETAIL_CREATE_TIME = "@create_time";
        private const string PARM_FEE_TEMPLATE_DETAIL_MODIFIED_USER = "@modified_user";
        private const string PARM_FEE_TEMPLATE_DETAIL_MODIFIED_TIME = "@modified_time";
        private const string PARM_FEE_TEMPLATE_DETAIL_FEE_TYPE = "@fee_type";
        /// <summary>
        /// Exchange rate is also sent as Decimal and is written on both insert and update of a
        /// detail row.
        /// </summary>
        private const string PARM_FEE_TEMPLATE_DETAIL_EXCHANGE_RATE = "@exchange_rate";

        #endregion 参数

        #region SQL

        /// <summary>
        /// 按GID查询记录
        /// </summary>
        public const string SQL_SELECT_FEE_TEMPLATE_BY_GID =
            @" SELECT GID, OPTYPE, FEETYPE, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, REMARK,CORPID " +
            @" FROM code_fee_template " +
            @" WHERE GID = @gid ";

        /// <summary>
        /// 查询所有记录
        /// </summary>
        public const string SQL_SELECT_FEE_TEMPLATE_ALL =
            @" SELECT GID, OPTYPE, FEETYPE, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, REMARK,CORPID " +
            @" FROM code_fee_template ";

        /// <summary>
        /// 新增记录
        /// </summary>
        public const string SQL_INSERT_FEE_TEMPLATE =
            @" INSERT INTO code_fee_template(GID,NAME,DESCRIPTION,CREATEUSER,CREATETIME,OPTYPE,FEETYPE,REMARK,CORPID) " +
            @" VALUES(@gid,@name,@description,@create_user,GETDATE(),@op_type,@fee_type,@remark,@CORPID) ";

        /// <summary>
        /// 更新记录
        /// </summary>
        public const string SQL_UPDATE_FEE_TEMPLATE =
            @" UPDATE code_fee_template SET NAME = @name,DESCRIPTION = @description,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),OPTYPE = @op_type,FEETYPE = @fee_type,REMARK = @remark " +
            @" WHERE GID = @gid ";

        /// <summary>
        /// 查询是否存在记录
        /// </summary>
        private const string SQL_SELECT_FEE_TEMPLATE_COUNT_BY_GID =
            @"SELECT COUNT(*) FROM code_fee_template " +
                    @"WHERE GID = @gid ";

        #region 费用模板明细

        /// <summary>
        /// 新增记录
        /// </summary>
        private const string SQL_INSERT_FEE_TEMPLATE_DETAIL =
            @" INSERT INTO code_fee_templatedetail(GID,TEMPLATEID,FEECODE,FEENAME,CUSTOMERNAME,CLIENT,UNIT,CURRENCY,UNITPRICE,REMARK,SORT,CREATEUSER,CREATETIME,FEETYPE,EXCHANGERATE) " +
            @" VALUES(@gid,@template_id,@fee_code,@fee_name,@customer_name,@client,@unit,@currency,@unit_price,@remark,@sort,@create_user,GETDATE(),@fee_type,@exchange_rate) ";

        /// <summary>
        /// 更新记录
        /// </summary>
        private const string SQL_UPDATE_FEE_TEMPLATE_DETAIL =
            @" UPDATE code_fee_templatedetail " +
            @" SET FEECODE = @fee_code,FEENAME = @fee_name,CUSTOMERNAME = @customer_name,CLIENT = @client, " +
            @" UNIT = @unit,CURRENCY = @currency,UNITPRICE = @unit_price,REMARK = @remark,SORT = @sort,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),FEETYPE = @fee_type,EXCHANGERATE = @exchange_rate " +
            @" WHERE GID = @gid ";

        /// <summary>
        /// 查询是否存在记录
        /// </summary>
        private const string SQL_SELECT_COUNT_BY_GID =
            @"SELECT COUNT(*) FROM code_fee_templatedetail " +
                    @"WHERE GID = @gid ";

        /// <summary>
        /// 删除记录
        /// </summary>
        private const string SQL_DELETE_FEE_TEMPLATE_BY_GID =
            @" DELETE FROM code_fee_template " +
            @" WHERE GID = @gid ";

        /// <summary>
        /// 删除记录
        /// </summary>
        private const string SQL_DELETE_FEE_TEMPLATE_DETAIL_BY_TEMPLATE_ID =
            @" DELETE FROM code_fee_templatedetail " +
            @" WHERE TEMPLATEID = @template_id";

        #endregion 费用模板明细

        #endregion SQL

        /// <summary>
        ///根据费用模板ID删除 方法 
        /// </summary>
        /// <param name="tempFeeTemplateID"></param>
        /// <returns></returns>
        public int Delete(String tempFeeTemplateID)
        {
            // Set to 1 only after Commit succeeds; every failure leaves through the rethrown
            // exception, so a caller sees 1 or an exception.
            int blnRet = 0;

            // One transaction covers the existence check and both deletes, so the detail rows and
            // the header disappear together or not at all.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    {
                        // Each command gets a newly built parameter array with the placeholder
                        // name its SQL expects: "@gid" for the header, "@template_id" for the
                        // details.
                        SqlParameter[] parameters = new SqlParameter[]{
							new SqlParameter("@gid",SqlDbType.VarChar,36)};

                        parameters[0].Value = tempFeeTemplateID;

                        int rowNum = 0;
                        // COUNT(*) comes back from SQL Server as a boxed int, so this unboxing
                        // cast matches. A result above 0 means the header exists.
                        rowNum = (int)SqlHelper.ExecuteScalar(tran, CommandType.Text, SQL_SELECT_FEE_TEMPLATE_COUNT_BY_GID, parameters);
                        // Header found: its detail rows go first, matched by TEMPLATEID, and the
                        // header goes after. For example, id "A" with three details deletes three
                        // detail rows, then one header row.
                        if (rowNum > 0)
                        {
                            parameters = new SqlParameter[]{
							new SqlParameter("@template_id",SqlDbType.VarChar,36)};

                            parameters[0].Value = tempFeeTemplateID;

                            // The affected-row count is ignored, so a template with no details
                            // still goes on to delete its header.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_DELETE_FEE_TEMPLATE_DETAIL_BY_TEMPLATE_ID, parameters);

                            parameters = new SqlParameter[]{
							new SqlParameter("@gid",SqlDbType.VarChar,36)};

                            parameters[0].Value = tempFeeTemplateID;

                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_DELETE_FEE_TEMPLATE_BY_GID, parameters);
                        }
                        else
                        {
                            // Header not found: only the header delete runs. It affects 0 rows,
                            // any detail rows with this TEMPLATEID stay, and the method still
                            // commits and returns 1.
                            parameters = new SqlParameter[]{
							new SqlParameter("@gid",SqlDbType.VarChar,36)};

                            parameters[0].Value = tempFeeTemplateID;

                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_DELETE_FEE_TEMPLATE_BY_GID, parameters);
                        }
                    }

                    // Commit is reached only if every statement above ran without throwing.
                    tran.Commit();

                    blnRet = 1;
                }
                catch (Exception exp)
                {
                    // Rollback undoes whatever deletes already ran in this transaction, then the
                    // original exception goes back to the caller.
                    blnRet = -1;
                    tran.Rollback();
                    blnRet = -2;

                    throw exp;
                }
                finally
                {
                    // Runs after both commit and rollback, and before the using block disposes the
                    // transaction.
                    SqlHelper.CloseConnection();
                }
            }
            return blnRet;
        }

        /// <summary>
        /// 按GID查询记录
        /// </summary>
        /// <param name="tempFeeTemplateGID"></param>
        /// <returns></returns>
        public FeeTemplateEntity GetFeeTemplateByGID(String tempFeeTemplateGID)
        {
            // Stays null when no row has the given GID, so callers must check for null.
            FeeTemplateEntity tempFeeTemplateEntity = null;

            SqlParameter parm = new SqlParameter(PARM_FEE_TEMPLATE_GID, SqlDbType.VarChar, 36);

            parm.Value = tempFeeTemplateGID;

            // The reader is opened from the connection string rather than a transaction, so it
            // does not see uncommitted changes from Delete or SaveFeeTemplateAndDetail running on
            // other connections.
            SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_FEE_TEMPLATE_BY_GID, parm);
            try
            {
                // A new entity is built for every row read, so if several rows ever shared a GID,
                // only the last one would be returned.
                while (dr.Read())
                {
                    tempFeeTemplateEntity = new FeeTemplateEntity();
                    // Ordinals follow the column order in SQL_SELECT_FEE_TEMPLATE_BY_GID: 0 GID, 1
                    // OPTYPE, 2 FEETYPE, 3 NAME, 4 DESCRIPTION, 5 CREATEUSER, 6 CREATETIME, 7
                    // MODIFIEDUSER, 8 MODIFIEDTIME, 9 REMARK, 10 CORPID. Changing the SELECT means
                    // changing these indexes.
                    if (!dr.IsDBNull(0))
                    {
                        tempFeeTemplateEntity.GID = dr.GetString(0);
                    }
                    if (!dr.IsDBNull(1))
                    {
                        // GetInt32 requires OPTYPE to be an int column. A NULL is skipped, and the
                        // property keeps the default FeeTemplateEntity gives it.
                        tempFeeTemplateEntity.OpType = dr.GetInt32(1);
                    }
                    if (!dr.IsDBNull(2))
                    {
                        tempFeeTemplateEntity.FeeType = dr.GetInt32(2);
                    }
                    if (!dr.IsDBNull(3))
                    {
                        tempFeeTemplateEntity.Name = dr.GetString(3);
                    }
                    if (!dr.IsDBNull(4))
                    {
                        tempFeeTemplateEntity.Description = dr.GetString(4);
                    }
                    if (!dr.IsDBNull(5))
                    {
                        tempFeeTemplateEntity.CreateUser = dr.GetString(5);
                    }
                    if (!dr.IsDBNull(6))
                    {
                        // CREATETIME and MODIFIEDTIME are read with GetDateTime, so they must be
                        // datetime columns. A NULL MODIFIEDTIME, for a template never updated,
                        // leaves ModifiedTime unset.
                        tempFeeTemplateEntity.CreateTime = dr.GetDateTime(6);
                    }
                    if (!dr.IsDBNull(7))
                    {
                        tempFeeTemplateEntity.ModifiedUser = dr.GetString(7);
                    }
                    if (!dr.IsDBNull(8))
                    {
                        tempFeeTemplateEntity.ModifiedTime = dr.GetDateTime(8);
                    }
                    if (!dr.IsDBNull(9))
                    {
                        tempFeeTemplateEntity.Remark = dr.GetString(9);
                    }
                    if (!dr.IsDBNull(10))
                    {
                        tempFeeTemplateEntity.CORPID = dr.GetString(10);
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                // Disposes the reader even when a read throws.
                if (dr != null) ((IDisposable)dr).Dispose();
            }
            return tempFeeTemplateEntity;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="tempFeeTemplateEntity"></param>
        /// <returns></returns>
        public int InsertFeeTemplate(FeeTemplateEntity tempFeeTemplateEntity)
        {
            // Returns 1 when the insert affected a row and -1 when it affected none; database
            // errors are not caught here and reach the caller.
            int blnRet = 0;

            // Array order must match the index order of the Value assignments below. "@CORPID" is
            // written literally because no constant exists for it, and it must match the SQL text
            // exactly.
            SqlParameter[] parameters = new SqlParameter[] {
				new SqlParameter(PARM_FEE_TEMPLATE_GID,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_NAME,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_DESCRIPTION,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_CREATE_USER,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_OP_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_FEE_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_REMARK,SqlDbType.VarChar,200),
				new SqlParameter("@CORPID",SqlDbType.VarChar,36)
            };

            // A null property here leaves the parameter with a null Value rather than
            // DBNull.Value; what ADO.NET then does with that parameter decides the outcome.
            parameters[0].Value = tempFeeTemplateEntity.GID;
            parameters[1].Value = tempFeeTemplateEntity.Name;
            parameters[2].Value = tempFeeTemplateEntity.Description;
            parameters[3].Value = tempFeeTemplateEntity.CreateUser;
            parameters[4].Value = tempFeeTemplateEntity.OpType;
            parameters[5].Value = tempFeeTemplateEntity.FeeType;
            parameters[6].Value = tempFeeTemplateEntity.Remark;
            parameters[7].Value = tempFeeTemplateEntity.CORPID;

            // This connection belongs to the method: it is created here, handed to SqlHelper, and
            // disposed in the finally block. No transaction is used, so the insert commits by
            // itself.
            SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);

            try
            {
                int rowNum = 0;
                // A duplicate GID raises a SqlException only if the table has a unique constraint
                // on GID; the method does not check for duplicates first.
                rowNum = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_FEE_TEMPLATE, parameters);
                if (rowNum > 0)
                {
                    blnRet = 1;
                }
                else
                {
                    blnRet = -1;
                }
            }
            finally
            {
                if (conn != null) ((IDisposable)conn).Dispose();
            }
            return blnRet;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tempFeeTemplateEntity"></param>
        /// <returns></returns>
        public int UpdateFeeTemplate(FeeTemplateEntity tempFeeTemplateEntity)
        {
            // Returns 1 when at least one row with the GID was updated and -1 when none matched.
            // For example, an unknown GID gives rowNum 0, so the result is -1.
            int blnRet = 0;

            // Has the same layout as the insert array, except that @modified_user replaces
            // @create_user and @CORPID is absent, because the update SQL never writes CORPID.
            SqlParameter[] parameters = new SqlParameter[] {
				new SqlParameter(PARM_FEE_TEMPLATE_GID,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_NAME,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_DESCRIPTION,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_MODIFIED_USER,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_OP_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_FEE_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_REMARK,SqlDbType.VarChar,200)
            };

            parameters[0].Value = tempFeeTemplateEntity.GID;
            parameters[1].Value = tempFeeTemplateEntity.Name;
            parameters[2].Value = tempFeeTemplateEntity.Description;
            parameters[3].Value = tempFeeTemplateEntity.ModifiedUser;
            parameters[4].Value = tempFeeTemplateEntity.OpType;
            parameters[5].Value = tempFeeTemplateEntity.FeeType;
            parameters[6].Value = tempFeeTemplateEntity.Remark;

            // Has the same connection handling as InsertFeeTemplate: created here, disposed in
            // finally, and committed by itself with no transaction.
            SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);

            try
            {
                int rowNum = 0;
                rowNum = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_FEE_TEMPLATE, parameters);
                if (rowNum > 0)
                {
                    blnRet = 1;
                }
                else
                {
                    blnRet = -1;
                }
            }
            finally
            {
                if (conn != null) ((IDisposable)conn).Dispose();
            }
            return blnRet;
        }

        /// <summary>
        /// 保存费用模板 费用模板明细 信息
        /// </summary>
        /// <param name="tempFeeTemplateEntity"></param>
        /// <returns></returns>
        public int SaveFeeTemplateAndDetail(FeeTemplateEntity tempFeeTemplateEntity)
        {
            // Saves the header and every detail in one transaction, choosing insert or update for
            // each row by its GID. Returns 1 after commit, or rethrows after rolling back.
            int blnRet = 0;

            // Parameter objects are created once, before the transaction; only their Value is
            // overwritten each time they are used.
            SqlParameter gidParms = new SqlParameter(PARM_FEE_TEMPLATE_GID, SqlDbType.VarChar, 36);

            // Insert-side header parameters carry CreateUser and CORPID; feeTemplateParms2, for
            // the update side, carries ModifiedUser and no CORPID.
            SqlParameter[] feeTemplateParms1 = 
            {
				new SqlParameter(PARM_FEE_TEMPLATE_GID,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_NAME,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_DESCRIPTION,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_CREATE_USER,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_OP_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_FEE_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_REMARK,SqlDbType.VarChar,200),
				new SqlParameter("@CORPID",SqlDbType.VarChar,36)
            };

            SqlParameter[] feeTemplateParms2 = 
            {
				new SqlParameter(PARM_FEE_TEMPLATE_GID,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_NAME,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_DESCRIPTION,SqlDbType.VarChar,150),
				new SqlParameter(PARM_FEE_TEMPLATE_MODIFIED_USER,SqlDbType.VarChar,36),
				new SqlParameter(PARM_FEE_TEMPLATE_OP_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_FEE_TYPE,SqlDbType.Int),
				new SqlParameter(PARM_FEE_TEMPLATE_REMARK,SqlDbType.VarChar,200) 
            };

            SqlParameter detailParms = new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_GID, SqlDbType.VarChar, 36);

            // Insert-side detail parameters carry @create_user; feeTemplateDetailParms2 swaps that
            // for @modified_user in slot 11 and otherwise has the same order.
            SqlParameter[] feeTemplateDetailParms1 = 
            {
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_GID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_TEMPLATE_ID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_FEE_CODE,SqlDbType.VarChar,50),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_FEE_NAME,SqlDbType.VarChar,100),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CUSTOMER_NAME,SqlDbType.VarChar,100),
				        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CLIENT,SqlDbType.Int,4),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_UNIT,SqlDbType.VarChar,20),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CURRENCY,SqlDbType.VarChar,20),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_UNIT_PRICE,SqlDbType.Decimal,20),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_REMARK,SqlDbType.VarChar,200),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_SORT,SqlDbType.Int),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CREATE_USER,SqlDbType.VarChar,36),
				        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_FEE_TYPE,SqlDbType.Int,4),
				        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_EXCHANGE_RATE, System.Data.SqlDbType.Decimal, 23)
            };

            SqlParameter[] feeTemplateDetailParms2 = 
            {
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_GID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_TEMPLATE_ID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_FEE_CODE,SqlDbType.VarChar,50),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_FEE_NAME,SqlDbType.VarChar,100),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CUSTOMER_NAME,SqlDbType.VarChar,100),
				        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CLIENT,SqlDbType.Int,4),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_UNIT,SqlDbType.VarChar,20),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_CURRENCY,SqlDbType.VarChar,20),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_UNIT_PRICE,SqlDbType.Decimal,20),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_REMARK,SqlDbType.VarChar,200),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_SORT,SqlDbType.Int),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_MODIFIED_USER,SqlDbType.VarChar,36),
				        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_FEE_TYPE,SqlDbType.Int,4),
                        new SqlParameter(PARM_FEE_TEMPLATE_DETAIL_EXCHANGE_RATE, System.Data.SqlDbType.Decimal, 23)
            };

            // All lookups and writes below share this transaction, so a failure on any detail also
            // undoes the header insert or update.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    #region 表头类

                    {
                        // The header is checked by GID inside the transaction to decide between
                        // INSERT and UPDATE.
                        gidParms.Value = tempFeeTemplateEntity.GID;

                        int rowNum = 0;
                        rowNum = (int)SqlHelper.ExecuteScalar(tran, CommandType.Text, SQL_SELECT_FEE_TEMPLATE_COUNT_BY_GID, gidParms);
                        // Count 0 means the template is new. It is inserted with CreateUser and
                        // CORPID, and CREATETIME is set by GETDATE().
                        if (rowNum == 0)
                        {
                            feeTemplateParms1[0].Value = tempFeeTemplateEntity.GID;
                            feeTemplateParms1[1].Value = tempFeeTemplateEntity.Name;
                            feeTemplateParms1[2].Value = tempFeeTemplateEntity.Description;
                            feeTemplateParms1[3].Value = tempFeeTemplateEntity.CreateUser;
                            feeTemplateParms1[4].Value = tempFeeTemplateEntity.OpType;
                            feeTemplateParms1[5].Value = tempFeeTemplateEntity.FeeType;
                            feeTemplateParms1[6].Value = tempFeeTemplateEntity.Remark;
                            feeTemplateParms1[7].Value = tempFeeTemplateEntity.CORPID;

                            rowNum = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_TEMPLATE, feeTemplateParms1);
                        }
                        else
                        {
                            // An existing template is updated with ModifiedUser. The affected-row
                            // count is stored but never checked.
                            feeTemplateParms2[0].Value = tempFeeTemplateEntity.GID;
                            feeTemplateParms2[1].Value = tempFeeTemplateEntity.Name;
                            feeTemplateParms2[2].Value = tempFeeTemplateEntity.Description;
                            feeTemplateParms2[3].Value = tempFeeTemplateEntity.ModifiedUser;
                            feeTemplateParms2[4].Value = tempFeeTemplateEntity.OpType;
                            feeTemplateParms2[5].Value = tempFeeTemplateEntity.FeeType;
                            feeTemplateParms2[6].Value = tempFeeTemplateEntity.Remark;

                            rowNum = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE_TEMPLATE, feeTemplateParms2);
                        }
                    }
                    #endregion

                    #region 明细类

                    // Each detail is matched by its own GID, not by template. If the collection is
                    // null, the foreach throws, which rolls back the header write too. If it is
                    // empty, only the header is saved.
                    foreach (FeeTemplateDetailEntity tempFeeTemplateDetailEntity in tempFeeTemplateEntity.FeeTemplateDetailEntity)
                    {
                        detailParms.Value = tempFeeTemplateDetailEntity.GID;

                        int rowNum = 0;
                        // Details stored in the table but missing from this list are left alone;
                        // only Delete removes detail rows.
                        rowNum = (int)SqlHelper.ExecuteScalar(tran, CommandType.Text, SQL_SELECT_COUNT_BY_GID, detailParms);

                        if (rowNum == 0)
                        {
                            feeTemplateDetailParms1[0].Value = tempFeeTemplateDetailEntity.GID;
                            // TemplateID is taken from each detail entity, not copied from the
                            // header GID, so the caller must set it to tie the row to this
                            // template.
                            feeTemplateDetailParms1[1].Value = tempFeeTemplateDetailEntity.TemplateID;
                            feeTemplateDetailParms1[2].Value = tempFeeTemplateDetailEntity.FeeCode;
                            feeTemplateDetailParms1[3].Value = tempFeeTemplateDetailEntity.FeeName;
                            feeTemplateDetailParms1[4].Value = tempFeeTemplateDetailEntity.CustomerName;
                            feeTemplateDetailParms1[5].Value = tempFeeTemplateDetailEntity.Client;
                            feeTemplateDetailParms1[6].Value = tempFeeTemplateDetailEntity.Unit;
                            feeTemplateDetailParms1[7].Value = tempFeeTemplateDetailEntity.Currency;
                            feeTemplateDetailParms1[8].Value = tempFeeTemplateDetailEntity.UnitPrice;
                            feeTemplateDetailParms1[9].Value = tempFeeTemplateDetailEntity.Remark;
                            feeTemplateDetailParms1[10].Value = tempFeeTemplateDetailEntity.Sort;
                            feeTemplateDetailParms1[11].Value = tempFeeTemplateDetailEntity.CreateUser;
                            feeTemplateDetailParms1[12].Value = tempFeeTemplateDetailEntity.FeeType;
                            feeTemplateDetailParms1[13].Value = tempFeeTemplateDetailEntity.ExchangeRate;

                            // Example: a new template with two details makes three inserts. Saving
                            // again with one detail edited and one added gives a header update,
                            // one detail update and one detail insert.
                            rowNum = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_FEE_TEMPLATE_DETAIL, feeTemplateDetailParms1);
                        }
                        else
                        {
                            // The update SQL does not contain @template_id, so slot 1's value is
                            // not used and an existing detail keeps its stored TEMPLATEID.
                            feeTemplateDetailParms2[0].Value = tempFeeTemplateDetailEntity.GID;
                            feeTemplateDetailParms2[1].Value = tempFeeTemplateDetailEntity.TemplateID;
                            feeTemplateDetailParms2[2].Value = tempFeeTemplateDetailEntity.FeeCode;
                            feeTemplateDetailParms2[3].Value = tempFeeTemplateDetailEntity.FeeName;
                            feeTemplateDetailParms2[4].Value = tempFeeTemplateDetailEntity.CustomerName;
                            feeTemplateDetailParms2[5].Value = tempFeeTemplateDetailEntity.Client;
                            feeTemplateDetailParms2[6].Value = tempFeeTemplateDetailEntity.Unit;
                            feeTemplateDetailParms2[7].Value = tempFeeTemplateDetailEntity.Currency;
                            feeTemplateDetailParms2[8].Value = tempFeeTemplateDetailEntity.UnitPrice;
                            feeTemplateDetailParms2[9].Value = tempFeeTemplateDetailEntity.Remark;
                            feeTemplateDetailParms2[10].Value = tempFeeTemplateDetailEntity.Sort;
                            feeTemplateDetailParms2[11].Value = tempFeeTemplateDetailEntity.ModifiedUser;
                            feeTemplateDetailParms2[12].Value = tempFeeTemplateDetailEntity.FeeType;
                            feeTemplateDetailParms2[13].Value = tempFeeTemplateDetailEntity.ExchangeRate;

                            rowNum = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE_TEMPLATE_DETAIL, feeTemplateDetailParms2);
                        }
                    }

                    #endregion

                    // Commit happens only after the header and every detail have been written.
                    tran.Commit();

                    blnRet = 1;
                }
                catch (Exception exp)
                {
                    blnRet = -1;
                    // Rollback discards the header and every detail written so far in this call
                    // before the exception is rethrown.
                    tran.Rollback();
                    blnRet = -2;

                    throw exp;
                }
                finally
                {
                    // Runs after both commit and rollback, before the using block disposes the
                    // transaction.
                    SqlHelper.CloseConnection();
                }
            }
            return blnRet;
        }

        /// <summary>
        /// 自定义SQL查询
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The empty DataSet created here is replaced by the one ExecuteDataset returns.
            DataSet ds = new DataSet();
            // The caller's text runs as given, with no parameters, against the same connection
            // string the other methods use, outside any transaction.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
    }
}
