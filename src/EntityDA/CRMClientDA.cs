/*
 * Reads and writes client records in the info_client table through the static SqlHelper, always
 * using SqlHelper.ConnectionStringLocalTransaction. A lookup by GID maps one row, column by
 * column, into a CRMClientEntity. Two list queries and a caller-supplied query return DataSets. An
 * update runs a caller-built list of SQL statements inside one transaction, and a delete removes a
 * row by GID. The class holds only constants, so the SQL text and the ordinal reads in the lookup
 * method must be kept in step by hand.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Has no instance fields, so separate instances share nothing but the constant SQL text and
    /// the state inside SqlHelper.
    /// </summary>
    public class CRMClientDA
    {
        #region 模块常量

        //参数
        private const string PARM_CRMCLIENT_GID = "@gid";

        //SQL
        //客户查询
        private const string SQL_SELECT_CRMCLIENT_ALL =
            " SELECT GID, CODENAME, SHORTNAME, NAME, DESCRIPTION, STATUS, ADDR, EMAIL, WEB, TEL, FAX, CHIEF, SALE, OP, " +
            "ISCARRIER, ISBOOKING, ISYARD,  ISTRUCK, ISCONTROLLER, ISCUSTOM, ISAGENT, ISAIRLINES, ISSHIPPER, ISCONSIGNEE, " +
            "ISNOTIFYPARTY, ISWAREHOUSE, COUNTRY, PROVINCE,  CITY, CORPID, BLCONTENT FROM info_client ";

        //客户下拉列表
        private const string SQL_SELECT_CRMCLIENT_LIST = " SELECT CODENAME,SHORTNAME FROM info_client ORDER BY CODENAME ASC";

        //查询一条数据
        private const string SQL_SELECT_CRMCLIENT_BY_GID =
            " SELECT GID, CODENAME, SHORTNAME, DESCRIPTION, NAME, EnFullName, STATUS, ADDR, EMAIL, WEB, TEL, FAX, CHIEF, " +
            "SALE, OP, DOC, ISCARRIER, ISBOOKING, ISYARD, ISTRUCK, ISCONTROLLER, ISCUSTOM, ISAGENT, ISAGENTCN, ISEXPRESS, " +
            "ISAIRLINES, ISSHIPPER, ISCONSIGNEE,  ISNOTIFYPARTY, ISWAREHOUSE, COUNTRY, PROVINCE, CITY, CORPID, " +
            "BLCONTENT, ISSTOP, BillRises1, BillRises2, USDBillRises, RMBBillRises, RMBBank, RMBAccount, RMBOnlineNO, " +
            "USDBank, USDAccount, USDOnlineNO, CustomAttributes1, CustomAttributes2,FARCODE, USDMaxAmountCredit, RMBMaxAmountCredit, " +
            "MaxAmountCredit, STLNAME, OPNAME, OPTIME, REMARK, USDExchangeRate, STLDATE,STLFIRSTHALFDATE, STLMIDDLEDATE, " +
            "STLDATEPJ, [LEVEL], LOGINNAME, LOGINPASSWORD,FAPCODE FROM info_client WHERE GID = @gid ";

        //DELETE
        private const string SQL_DELETE_CRMClient_BY_GID = "DELETE FROM info_client WHERE gid = @gid";

        #endregion

        /// <summary>
        /// 根据GID获得该客户的详细信息  因为是主键所以这里就默认最单一结果
        /// </summary>
        public CRMClientEntity GetCrmClientInfoByGID(string tempCrmClientGID)
        {
            // Stays null when no row matches, and that null is what the caller receives.
            CRMClientEntity crmClientEntity = null;
            // VarChar with a size of 36 fixes how the key is sent to the server.
            SqlParameter parameterCrmClientGID = new SqlParameter(PARM_CRMCLIENT_GID, SqlDbType.VarChar, 36);
            parameterCrmClientGID.Value = tempCrmClientGID;

            // The using block disposes the reader on both the normal and the exception path.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                                                  CommandType.Text, SQL_SELECT_CRMCLIENT_BY_GID,
                                                                  parameterCrmClientGID))
            {
                try
                {
                    // A loop rather than a single Read: with no match it never runs, and if
                    // several rows matched, each would replace the entity and the last row would
                    // win.
                    while (reader.Read())
                    {
                        // A fresh entity per row means any column that is NULL keeps the
                        // property's default value from CRMClientEntity.
                        crmClientEntity = new CRMClientEntity();
                        // Each typed getter throws on a DBNull value, so every column is checked
                        // before it is read.
                        if (!reader.IsDBNull(0))
                        {
                            crmClientEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            crmClientEntity.CodeName = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            crmClientEntity.ShortName = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            crmClientEntity.Description = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            crmClientEntity.Name = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            crmClientEntity.EnFullName = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            // GetInt32 does not convert between types, so STATUS must be an int
                            // column; a different numeric type would throw InvalidCastException
                            // here.
                            crmClientEntity.Status = reader.GetInt32(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            crmClientEntity.Address = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            crmClientEntity.Email = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            crmClientEntity.WebUrl = reader.GetString(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            crmClientEntity.TelNumber = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            crmClientEntity.Fax = reader.GetString(11);
                        }
                        if (!reader.IsDBNull(12))
                        {
                            crmClientEntity.Chief = reader.GetString(12);
                        }
                        if (!reader.IsDBNull(13))
                        {
                            crmClientEntity.Sale = reader.GetString(13);
                        }
                        if (!reader.IsDBNull(14))
                        {
                            crmClientEntity.OP = reader.GetString(14);
                        }
                        if (!reader.IsDBNull(15))
                        {
                            crmClientEntity.Doc = reader.GetString(15);
                        }
                        if (!reader.IsDBNull(16))
                        {
                            // The flag columns from index 16 onward are read with GetBoolean,
                            // which expects SQL bit columns.
                            crmClientEntity.IsCarrier = reader.GetBoolean(16);
                        }
                        if (!reader.IsDBNull(17))
                        {
                            crmClientEntity.IsBooking = reader.GetBoolean(17);
                        }
                        if (!reader.IsDBNull(18))
                        {
                            crmClientEntity.IsYard = reader.GetBoolean(18);
                        }
                        if (!reader.IsDBNull(19))
                        {
                            crmClientEntity.IsTruck = reader.GetBoolean(19);
                        }

                        if (!reader.IsDBNull(20))
                        {
                            crmClientEntity.IsController = reader.GetBoolean(20);
                        }
                        if (!reader.IsDBNull(21))
                        {
                            crmClientEntity.IsCustom = reader.GetBoolean(21);
                        }
                        if (!reader.IsDBNull(22))
                        {
                            crmClientEntity.IsAgent = reader.GetBoolean(22);
                        }
                        if (!reader.IsDBNull(23))
                        {
                            // ISAGENTCN and ISEXPRESS appear only in the single-row query, so they
                            // exist on the entity but not in the full-list DataSet.
                            crmClientEntity.IsAgentCN = reader.GetBoolean(23);
                        }
                        if (!reader.IsDBNull(24))
                        {
                            crmClientEntity.IsExpress = reader.GetBoolean(24);
                        }
                        if (!reader.IsDBNull(25))
                        {
                            crmClientEntity.IsAirLines = reader.GetBoolean(25);
                        }
                        if (!reader.IsDBNull(26))
                        {
                            crmClientEntity.IsShipper = reader.GetBoolean(26);
                        }
                        if (!reader.IsDBNull(27))
                        {
                            crmClientEntity.IsConsignee = reader.GetBoolean(27);
                        }
                        if (!reader.IsDBNull(28))
                        {
                            crmClientEntity.IsNotifyParty = reader.GetBoolean(28);
                        }
                        if (!reader.IsDBNull(29))
                        {
                            crmClientEntity.IsWarehouse = reader.GetBoolean(29);
                        }
                        if (!reader.IsDBNull(30))
                        {
                            crmClientEntity.Country = reader.GetString(30);
                        }
                        if (!reader.IsDBNull(31))
                        {
                            crmClientEntity.Province = reader.GetString(31);
                        }
                        if (!reader.IsDBNull(32))
                        {
                            crmClientEntity.City = reader.GetString(32);
                        }
                        if (!reader.IsDBNull(33))
                        {
                            crmClientEntity.CORPID = reader.GetString(33);
                        }
                        if (!reader.IsDBNull(34))
                        {
                            crmClientEntity.Blcontent = reader.GetString(34);
                        }
                        if (!reader.IsDBNull(35))
                        {
                            // ISSTOP is read here, but the full-list query never selects it.
                            crmClientEntity.IsStop = reader.GetBoolean(35);
                        }
                        if (!reader.IsDBNull(36))
                        {
                            crmClientEntity.BillRises1 = reader.GetString(36);
                        }
                        if (!reader.IsDBNull(37))
                        {
                            crmClientEntity.BillRises2 = reader.GetString(37);
                        }
                        if (!reader.IsDBNull(38))
                        {
                            crmClientEntity.USDBillRises = reader.GetString(38);
                        }
                        if (!reader.IsDBNull(39))
                        {
                            crmClientEntity.RMBBillRises = reader.GetString(39);
                        }
                        if (!reader.IsDBNull(40))
                        {
                            crmClientEntity.RMBBank = reader.GetString(40);
                        }
                        if (!reader.IsDBNull(41))
                        {
                            crmClientEntity.RMBAccount = reader.GetString(41);
                        }
                        if (!reader.IsDBNull(42))
                        {
                            crmClientEntity.RMBOnLineNO = reader.GetString(42);
                        }
                        if (!reader.IsDBNull(43))
                        {
                            crmClientEntity.USDBank = reader.GetString(43);
                        }
                        if (!reader.IsDBNull(44))
                        {
                            crmClientEntity.USDAccount = reader.GetString(44);
                        }
                        if (!reader.IsDBNull(45))
                        {
                            crmClientEntity.USDOnLineNO = reader.GetString(45);
                        }
                        if (!reader.IsDBNull(46))
                        {
                            crmClientEntity.CustomAttributes1 = reader.GetString(46);
                        }
                        if (!reader.IsDBNull(47))
                        {
                            crmClientEntity.CustomAttributes2 = reader.GetString(47);
                        }
                        if (!reader.IsDBNull(48))
                        {
                            crmClientEntity.FARCODE = reader.GetString(48);
                        }
                        if (!reader.IsDBNull(49))
                        {
                            // The credit limits and the exchange rate at index 56 are read with
                            // GetDecimal, so those columns must be decimal or money typed.
                            crmClientEntity.USDMaxAmountCredit = reader.GetDecimal(49);
                        }
                        if (!reader.IsDBNull(50))
                        {
                            crmClientEntity.RMBMaxAmountCredit = reader.GetDecimal(50);
                        }
                        if (!reader.IsDBNull(51))
                        {
                            crmClientEntity.MaxAmountCredit = reader.GetDecimal(51);
                        }
                        if (!reader.IsDBNull(52))
                        {
                            crmClientEntity.StlName = reader.GetString(52);
                        }
                        if (!reader.IsDBNull(53))
                        {
                            crmClientEntity.OpName = reader.GetString(53);
                        }
                        if (!reader.IsDBNull(54))
                        {
                            // OPTIME must be a date/time column; a string column would throw on
                            // GetDateTime.
                            crmClientEntity.OpTime = reader.GetDateTime(54);
                        }
                        if (!reader.IsDBNull(55))
                        {
                            crmClientEntity.Remark = reader.GetString(55);
                        }
                        if (!reader.IsDBNull(56))
                        {
                            crmClientEntity.USDExchangeRate = reader.GetDecimal(56);
                        }
                        //结算日期
                        if (!reader.IsDBNull(57))
                        {
                            // The settlement date columns (57 to 60) are read as strings, so they
                            // must be stored as character types rather than dates.
                            crmClientEntity.StlDate = reader.GetString(57);
                        }
                        //结算日期上半月
                        if (!reader.IsDBNull(58))
                        {
                            crmClientEntity.StlFirstHalfDate = reader.GetString(58);
                        }
                        //结算日期下半月
                        if (!reader.IsDBNull(59))
                        {
                            crmClientEntity.StlMiddleDate = reader.GetString(59);
                        }
                        //结算日期期间
                        if (!reader.IsDBNull(60))
                        {
                            crmClientEntity.StlDatePJ = reader.GetString(60);
                        }
                        //客户等级
                        if (!reader.IsDBNull(61))
                        {
                            // LEVEL is bracketed in the SQL, but it is read by position like every
                            // other column.
                            crmClientEntity.Level = reader.GetString(61);
                        }
                        //客户公司登陆名
                        if (!reader.IsDBNull(62))
                        {
                            crmClientEntity.LoginName = reader.GetString(62);
                        }
                        //客户公司登陆密码
                        if (!reader.IsDBNull(63))
                        {
                            crmClientEntity.LoginPassWord = reader.GetString(63);
                        }
                        if (!reader.IsDBNull(64))
                        {
                            crmClientEntity.FAPCODE = reader.GetString(64);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Rethrows any read or cast failure to the caller. The using block still
                    // disposes the reader, and the partly filled entity is discarded.
                    throw exp;
                }
            }
            // Callers must handle null, which means no row had this GID.
            return crmClientEntity;
        }
       
        /// <summary>
        /// 获得所有客户信息列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetCRMClientListAll()
        {
            DataSet dsResult = new DataSet();
            // The returned DataSet is the one SqlHelper builds from the query, holding one table
            // with every client row.
            dsResult = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CRMCLIENT_ALL);
            return dsResult;
        }
       
        /// <summary>
        /// 获取下拉客户表
        /// </summary>
        /// <returns></returns>
        public DataSet GetCRMClientList()
        {
            DataSet dsResult = new DataSet();
            // Same pattern as the full list, but with two columns already sorted by code.
            dsResult = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CRMCLIENT_LIST);
            return dsResult;
        }
        /// <summary>
        /// 执行T-SQL返回结果集
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet dsResult = new DataSet();
            // strSql runs unchanged as command text with no parameters, so the caller supplies the
            // complete statement. The DataSet holds one table for each result set the batch
            // produces.
            dsResult = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return dsResult;
        }

        /// <summary>
        /// 通过GRID修改某一条数据
        /// 返回值:  1 Modify Success
        ///         -1 Modify Failure 
        /// </summary>
        public int UpdateCRMClientFromGrid(System.Collections.ArrayList sqlList)
        {
            // Only the success path reaches the return, because the catch block always rethrows.
            int retFlag = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Statements run in list order on the same transaction, so each one sees the
                    // effects of the earlier ones. An empty list executes nothing, commits, and
                    // still returns 1.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        // Each element is converted with ToString(), so list items must render as
                        // complete SQL statements.
                        string detailSql = sqlList[i].ToString();
                        // Null parameters: each string must be self-contained SQL with its values
                        // written in.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, detailSql, null);
                    }
                    // The commit comes only after every statement has succeeded, so the batch is
                    // applied all together or not at all.
                    trans.Commit();
                    retFlag = 1;
                }
                catch (Exception exp)
                {
                    retFlag = -1;
                    // Rolling back undoes every statement already run in this batch. The caller
                    // then receives the exception rather than a return code.
                    trans.Rollback();
                    retFlag = -2;
                    throw exp;
                }
                finally
                {
                    // Runs after either the commit or the rollback, and before the using block
                    // disposes the transaction.
                    SqlHelper.CloseConnection();
                }
            }
            // Reached only after a successful commit, so the value returned here is always 1.
            return retFlag;
        }
        /// <summary>
        /// 删除Client
        /// </summary>
        /// <param name="tempGid"></param>
        /// <returns></returns>
        public int DeleteCRMClientByGid(string tempGid)
        {
            // As in the update, only the success path returns this value.
            int retFlag = 0;
            // Built the same way as in the lookup, so the same GID value addresses the same row in
            // both methods.
            SqlParameter parameter = new SqlParameter(PARM_CRMCLIENT_GID,SqlDbType.VarChar, 36);
            parameter.Value = tempGid;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // ExecuteNonQuery's affected-row count is ignored, so deleting a GID that does
                    // not exist still returns 1.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE_CRMClient_BY_GID, parameter);
                    retFlag = 1;
                    // The flag is set before the commit, but a commit failure jumps to the catch,
                    // which rethrows.
                    trans.Commit();
                }
                catch (Exception exp)
                {
                    retFlag = -1;
                    // Rolls back the transaction and rethrows, so callers see failures only as
                    // exceptions.
                    trans.Rollback();
                    retFlag = -2;
                    throw exp;
                }
                finally
                {
                    // Called on both the success and failure paths, matching the cleanup in the
                    // update method.
                    SqlHelper.CloseConnection();
                }
            }
            return retFlag;
        }

    }

}
