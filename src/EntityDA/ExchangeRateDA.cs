/*
 * Reads and writes rows of the currency_exchange table for ExchangeRateEntity objects, using
 * parameterized SQL held in the constants below and run through SqlHelper on
 * ConnectionStringLocalTransaction. The insert and update methods each pick one of two statement
 * variants, depending on whether the entity's StartTime is still DateTime.MinValue. Deletion is
 * soft: it sets ISDELETE to 1, and every SELECT filters with ISNULL(ISDELETE,0) <> 1, so a row
 * deleted here disappears from all three readers. Write methods return the affected-row count, or
 * -1 on any exception, while the readers rethrow. The readers map the same fourteen-column order
 * by ordinal, so the SELECT lists and the mapping blocks must change together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
using System.Data;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds no instance state; each method builds its own parameters and opens its own connection
    /// or reader, so calls are independent of one another.
    /// </summary>
    public class ExchangeRateDA
    {       
        /// <summary>
        /// These names must match the @ placeholders in the SQL text exactly, because SqlParameter
        /// binds by name and not by position in the array.
        /// </summary>
        const string PARM_EXCHANGERATE_GID = "@gid";
        const string PARM_EXCHANGERATE_CURRENCYID = "@currency_id";
        const string PARM_EXCHANGERATE_VALUE = "@value";
        const string PARM_EXCHANGERATE_TYPE = "@type";
        const string PARM_EXCHANGERATE_STARTTIME = "@start_time";
        const string PARM_EXCHANGERATE_ENDTIME = "@end_time";
        const string PARM_EXCHANGERATE_CREATEUSER = "@create_user";
        const string PARM_EXCHANGERATE_CREATETIME = "@create_time";
        const string PARM_EXCHANGERATE_MODIFIEDUSER = "@modified_user";
        const string PARM_EXCHANGERATE_MODIFIEDTIME = "@modified_time";

        /// <summary>
        /// Scopes rows to a company; it appears in the currency lookup's WHERE clause and in both
        /// insert statements.
        /// </summary>
        const string PARM_EXCHANGERATE_COMPANY_ID = "@company_id";       

        const string PARM_EXCHANGERATE_IS_DELETE = "@is_delete";
        /// <summary>
        /// Filled with the operator id only by DeleteExchangeRate; the server supplies the delete
        /// timestamp through GETDATE().
        /// </summary>
        const string PARM_EXCHANGERATE_DELETE_USER = "@delete_user";
        const string PARM_EXCHANGERATE_DELETE_TIME = "@delete_time";

        /// <summary>
        /// Returns rows from every company; the column order here fixes the ordinals 0 to 13 used
        /// by the readers, and ISNULL makes a NULL ISDELETE count as not deleted.
        /// </summary>
        const string SQL_SELECT_EXCHANGERATE_ALL = " SELECT GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,COMPANYID,ISDELETE,DELETEUSER,DELETETIME " +
                                                        " FROM currency_exchange WHERE ISNULL(ISDELETE,0) <> 1 ";
        /// <summary>
        /// Same column list, narrowed to one GID; soft-deleted rows are excluded, so a deleted GID
        /// reads as not found.
        /// </summary>
        const string SQL_SELECT_EXCHANGERATE_BY_GID = " SELECT GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,COMPANYID,ISDELETE,DELETEUSER,DELETETIME " +
                                                        " FROM currency_exchange WHERE GID = @gid AND ISNULL(ISDELETE,0) <> 1 ";

        /// <summary>
        /// Requires both the currency id and the company id to match, so the same currency under
        /// another company is never returned.
        /// </summary>
        const string SQL_SELECT_EXCHANGERATE_BY_CURRENCYID = " SELECT GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,COMPANYID,ISDELETE,DELETEUSER,DELETETIME " +
                                                        " FROM currency_exchange WHERE CURRENCYID = @currency_id AND ISNULL(ISDELETE,0) <> 1 AND COMPANYID = @company_id ";

        /// <summary>
        /// CREATETIME comes from the server clock through GETDATE() rather than from the entity;
        /// the modified and delete columns are not listed, so they take their column defaults.
        /// </summary>
        const string SQL_INSERT_EXCHANGERATE = " INSERT INTO currency_exchange(GID,CURRENCYID,VALUE,TYPE,STARTTIME,ENDTIME,CREATEUSER,CREATETIME,COMPANYID) " +
                                                        " VALUES(@gid,@currency_id,@value,@type,@start_time,@end_time,@create_user,GETDATE(),@company_id) ";

        /// <summary>
        /// Leaves STARTTIME and ENDTIME out of the column list, so they receive whatever default
        /// the table defines instead of a sentinel date.
        /// </summary>
        const string SQL_INSERT_EXCHANGERATE_NO_TIME = " INSERT INTO currency_exchange(GID,CURRENCYID,VALUE,TYPE,CREATEUSER,CREATETIME,COMPANYID) " +
                                                        " VALUES(@gid,@currency_id,@value,@type,@create_user,GETDATE(),@company_id) ";

        /// <summary>
        /// Matches on GID alone with no ISDELETE filter, so a soft-deleted row is still updated;
        /// COMPANYID and the create columns are never changed by this statement.
        /// </summary>
        const string SQL_UPDATE_EXCHANGERATE = " UPDATE currency_exchange SET CURRENCYID = @currency_id,VALUE = @value,TYPE = @type,STARTTIME = @start_time,ENDTIME = @end_time, " +
                                                        " MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// Omits STARTTIME and ENDTIME from the SET list, so the row keeps its existing period when
        /// the entity carries no start time.
        /// </summary>
        const string SQL_UPDATE_EXCHANGERATE_NO_TIME = " UPDATE currency_exchange SET CURRENCYID = @currency_id,VALUE = @value,TYPE = @type, " +
                                                        " MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// Soft delete: the row stays in the table and is only flagged, which is why every SELECT
        /// above filters on ISDELETE.
        /// </summary>
        const string SQL_DELETE_EXCHANGERATE = " UPDATE currency_exchange SET ISDELETE = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// 新增月度汇率表
        /// </summary>
        /// <param name="exchangeRateEntity"></param>
        /// <returns></returns>
        public int InsertExchangeRate(ExchangeRateEntity exchangeRateEntity)
        {
            // Stays 0 only if nothing runs; otherwise it becomes the row count or -1.
            int res = 0;
            // The connection lives for this one call and is disposed when the using block ends,
            // including after an exception.
            using (SqlConnection sqlConnLocal = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // DateTime.MinValue, the default for an unset DateTime, marks "no period
                    // given". For example, an entity built without setting StartTime takes the
                    // else branch and is inserted with SQL_INSERT_EXCHANGERATE_NO_TIME. EndTime is
                    // written only in this branch.
                    if (exchangeRateEntity.StartTime != DateTime.MinValue)
                    {
                        // The index assignments below depend on this exact order; reordering
                        // entries here without updating them would bind values to the wrong names.
                        SqlParameter[] parmInsertExchangeRate = new SqlParameter[] {
                                                                new SqlParameter(PARM_EXCHANGERATE_GID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_CURRENCYID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_VALUE,SqlDbType.Decimal,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_TYPE,SqlDbType.VarChar,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_STARTTIME,SqlDbType.DateTime),
                                                                new SqlParameter(PARM_EXCHANGERATE_ENDTIME,SqlDbType.DateTime),
                                                                new SqlParameter(PARM_EXCHANGERATE_COMPANY_ID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_CREATEUSER,SqlDbType.VarChar,36)
                        };
                        // Index 0 is GID, the key that the update, delete and lookup statements
                        // later match on.
                        parmInsertExchangeRate[0].Value = exchangeRateEntity.GID;
                        parmInsertExchangeRate[1].Value = exchangeRateEntity.CurrencyID;
                        parmInsertExchangeRate[2].Value = exchangeRateEntity.Value;
                        parmInsertExchangeRate[3].Value = exchangeRateEntity.Type;
                        parmInsertExchangeRate[4].Value = exchangeRateEntity.StartTime;
                        parmInsertExchangeRate[5].Value = exchangeRateEntity.EndTime;
                        // CompanyID sits at index 6 in this array but at index 4 in the no-time
                        // array, because the two time parameters are absent there.
                        parmInsertExchangeRate[6].Value = exchangeRateEntity.CompanyID;
                        parmInsertExchangeRate[7].Value = exchangeRateEntity.CreateUserID;

                        // For a single-row insert the expected result is 1; a constraint violation
                        // or type error raises an exception and is turned into -1 below.
                        res = SqlHelper.ExecuteNonQuery(sqlConnLocal, CommandType.Text, SQL_INSERT_EXCHANGERATE, parmInsertExchangeRate);
                    }
                    else
                    {
                        // Six parameters instead of eight, so the indices shift: CompanyID moves
                        // to 4 and CreateUserID to 5.
                        SqlParameter[] parmInsertExchangeRate = new SqlParameter[] {
                                                                new SqlParameter(PARM_EXCHANGERATE_GID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_CURRENCYID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_VALUE,SqlDbType.Decimal,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_TYPE,SqlDbType.VarChar,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_COMPANY_ID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_CREATEUSER,SqlDbType.VarChar,36)
                        };
                        parmInsertExchangeRate[0].Value = exchangeRateEntity.GID;
                        parmInsertExchangeRate[1].Value = exchangeRateEntity.CurrencyID;
                        parmInsertExchangeRate[2].Value = exchangeRateEntity.Value;
                        parmInsertExchangeRate[3].Value = exchangeRateEntity.Type;
                        parmInsertExchangeRate[4].Value = exchangeRateEntity.CompanyID;
                        parmInsertExchangeRate[5].Value = exchangeRateEntity.CreateUserID;

                        res = SqlHelper.ExecuteNonQuery(sqlConnLocal, CommandType.Text, SQL_INSERT_EXCHANGERATE_NO_TIME, parmInsertExchangeRate);
                    }
                }
                catch (System.Exception ex)
                {
                    // -1 lets callers tell a failed command apart from 0 affected rows; the
                    // exception itself is not passed on.
                    res = -1;
                }
            }
            // Either the ExecuteNonQuery count or -1.
            return res;
        }

        /// <summary>
        /// 更新月度汇率表
        /// </summary>
        /// <param name="exchangeRateEntity"></param>
        /// <returns></returns>
        public int UpdateExchangeRate(ExchangeRateEntity exchangeRateEntity)
        {
            int res = 0;
            using (SqlConnection sqlConnLocal = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Uses the same MinValue sentinel as the insert; with no start time, the
                    // stored STARTTIME and ENDTIME stay as they were.
                    if (exchangeRateEntity.StartTime != DateTime.MinValue)
                    {
                        // The index order must line up with the assignments below; the last slot
                        // carries ModifiedUserID, not the creating user.
                        SqlParameter[] parmInsertExchangeRate = new SqlParameter[] {
                                                                new SqlParameter(PARM_EXCHANGERATE_GID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_CURRENCYID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_VALUE,SqlDbType.Decimal,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_TYPE,SqlDbType.VarChar,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_STARTTIME,SqlDbType.DateTime),
                                                                new SqlParameter(PARM_EXCHANGERATE_ENDTIME,SqlDbType.DateTime),
                                                                new SqlParameter(PARM_EXCHANGERATE_COMPANY_ID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_MODIFIEDUSER,SqlDbType.VarChar,36)
                        };
                        parmInsertExchangeRate[0].Value = exchangeRateEntity.GID;
                        parmInsertExchangeRate[1].Value = exchangeRateEntity.CurrencyID;
                        parmInsertExchangeRate[2].Value = exchangeRateEntity.Value;
                        parmInsertExchangeRate[3].Value = exchangeRateEntity.Type;
                        parmInsertExchangeRate[4].Value = exchangeRateEntity.StartTime;
                        parmInsertExchangeRate[5].Value = exchangeRateEntity.EndTime;
                        parmInsertExchangeRate[6].Value = exchangeRateEntity.CompanyID;
                        // Fills @modified_user; MODIFIEDTIME is set by the server in the SQL text.
                        parmInsertExchangeRate[7].Value = exchangeRateEntity.ModifiedUserID;

                        // Returns 0 when no row has this GID, so a 0 result means the record was
                        // not found rather than that the call failed.
                        res = SqlHelper.ExecuteNonQuery(sqlConnLocal, CommandType.Text, SQL_UPDATE_EXCHANGERATE, parmInsertExchangeRate);
                    }
                    else
                    {
                        // Short form with six entries: CompanyID at index 4 and ModifiedUserID at
                        // index 5.
                        SqlParameter[] parmInsertExchangeRate = new SqlParameter[] {
                                                                new SqlParameter(PARM_EXCHANGERATE_GID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_CURRENCYID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_VALUE,SqlDbType.Decimal,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_TYPE,SqlDbType.VarChar,20),
                                                                new SqlParameter(PARM_EXCHANGERATE_COMPANY_ID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_MODIFIEDUSER,SqlDbType.VarChar,36)
                        };
                        parmInsertExchangeRate[0].Value = exchangeRateEntity.GID;
                        parmInsertExchangeRate[1].Value = exchangeRateEntity.CurrencyID;
                        parmInsertExchangeRate[2].Value = exchangeRateEntity.Value;
                        parmInsertExchangeRate[3].Value = exchangeRateEntity.Type;
                        parmInsertExchangeRate[4].Value = exchangeRateEntity.CompanyID;
                        parmInsertExchangeRate[5].Value = exchangeRateEntity.ModifiedUserID;

                        // Only CURRENCYID, VALUE, TYPE and the modified columns change in this
                        // branch.
                        res = SqlHelper.ExecuteNonQuery(sqlConnLocal, CommandType.Text, SQL_UPDATE_EXCHANGERATE_NO_TIME, parmInsertExchangeRate);
                    }
                }
                catch (System.Exception ex)
                {
                    // Same failure convention as the insert: any exception becomes -1.
                    res = -1;
                }
            }
            return res;
        }

        /// <summary>
        /// 删除月度汇率表
        /// </summary>
        /// <param name="tempExchangeRateID"></param>
        /// <param name="tempOperatorID"></param>
        /// <returns></returns>
        public int DeleteExchangeRate(string tempExchangeRateID, string tempOperatorID)
        {
            // 0 means no row had this GID; 1 means it was flagged as deleted.
            int res = 0;
            using (SqlConnection sqlConnLocal = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Only the key and the operator are needed, because ISDELETE and DELETETIME
                    // are fixed in the SQL text.
                    SqlParameter[] parmInsertExchangeRate = new SqlParameter[] {
                                                                new SqlParameter(PARM_EXCHANGERATE_GID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_DELETE_USER,SqlDbType.VarChar,36)
                        };
                    parmInsertExchangeRate[0].Value = tempExchangeRateID;
                    parmInsertExchangeRate[1].Value = tempOperatorID;

                    // The UPDATE does not check ISDELETE, so deleting an already deleted GID still
                    // returns 1 and overwrites DELETEUSER and DELETETIME.
                    res = SqlHelper.ExecuteNonQuery(sqlConnLocal, CommandType.Text, SQL_DELETE_EXCHANGERATE, parmInsertExchangeRate);
                }
                catch (System.Exception ex)
                {
                    // Failures are reported as -1, the same as the other write methods.
                    res = -1;
                }
            }
            return res;
        }

        /// <summary>
        /// 月度汇率表
        /// </summary>
        /// <param name="strCurrencyID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public IList<ExchangeRateEntity> GetExchangeRateByCurrencyID(string strCurrencyID, string strCompanyID)
        {
            // Returned empty, not null, when no row matches.
            IList<ExchangeRateEntity> tempList = new List<ExchangeRateEntity>();

            // Both values are required; a row matches only when the currency and the company are
            // equal to them.
            SqlParameter[] parmGetExchangeRateByCurrencyID = new SqlParameter[] {    
                                                                new SqlParameter(PARM_EXCHANGERATE_CURRENCYID,SqlDbType.VarChar,36),
                                                                new SqlParameter(PARM_EXCHANGERATE_COMPANY_ID,SqlDbType.VarChar,36)
                                                                };
            parmGetExchangeRateByCurrencyID[0].Value = strCurrencyID;
            parmGetExchangeRateByCurrencyID[1].Value = strCompanyID;
            // The reader is disposed by the using block after all rows are read or when an
            // exception leaves it.
            using (SqlDataReader sqlReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_EXCHANGERATE_BY_CURRENCYID, parmGetExchangeRateByCurrencyID))
            {
                try
                {
                    // Each row gets its own new entity, so values never carry over from one row to
                    // the next.
                    while (sqlReader.Read())
                    {
                        ExchangeRateEntity tempReceiveBillPerson = new ExchangeRateEntity();
                        // Every column is guarded with IsDBNull, so a NULL column leaves the
                        // entity property at its default instead of making the typed getter throw.
                        if (!sqlReader.IsDBNull(0))
                        {
                            tempReceiveBillPerson.GID = sqlReader.GetString(0);
                        }
                        if (!sqlReader.IsDBNull(1))
                        {
                            tempReceiveBillPerson.CurrencyID = sqlReader.GetString(1);
                        }
                        if (!sqlReader.IsDBNull(2))
                        {
                            // The typed getters must match the column's SQL type; GetDecimal here
                            // assumes VALUE is stored as a decimal.
                            tempReceiveBillPerson.Value = sqlReader.GetDecimal(2);
                        }
                        if (!sqlReader.IsDBNull(3))
                        {
                            tempReceiveBillPerson.Type = sqlReader.GetString(3);
                        }
                        if (!sqlReader.IsDBNull(4))
                        {
                            tempReceiveBillPerson.StartTime = sqlReader.GetDateTime(4);
                        }
                        if (!sqlReader.IsDBNull(5))
                        {
                            tempReceiveBillPerson.EndTime = sqlReader.GetDateTime(5);
                        }
                        if (!sqlReader.IsDBNull(6))
                        {
                            tempReceiveBillPerson.CreateUserID = sqlReader.GetString(6);
                        }
                        if (!sqlReader.IsDBNull(7))
                        {
                            tempReceiveBillPerson.CreateTime = sqlReader.GetDateTime(7);
                        }
                        if (!sqlReader.IsDBNull(8))
                        {
                            tempReceiveBillPerson.ModifiedUserID = sqlReader.GetString(8);
                        }
                        if (!sqlReader.IsDBNull(9))
                        {
                            tempReceiveBillPerson.ModifiedTime = sqlReader.GetDateTime(9);
                        }
                        if (!sqlReader.IsDBNull(10))
                        {
                            tempReceiveBillPerson.CompanyID = sqlReader.GetString(10);
                        }
                        if (!sqlReader.IsDBNull(11))
                        {
                            // GetBoolean reads ISDELETE as a bit; because of the WHERE filter,
                            // rows that reach here have false or NULL in it.
                            tempReceiveBillPerson.IsDelete = sqlReader.GetBoolean(11);
                        }
                        if (!sqlReader.IsDBNull(12))
                        {
                            tempReceiveBillPerson.DeleteUser = sqlReader.GetString(12);
                        }
                        if (!sqlReader.IsDBNull(13))
                        {
                            tempReceiveBillPerson.DeleteTime = sqlReader.GetDateTime(13);
                        }

                        // A row whose GID column is NULL is mapped and then dropped, so it never
                        // reaches the caller.
                        if (tempReceiveBillPerson.GID != null)
                        {
                            tempList.Add(tempReceiveBillPerson);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reading errors go back to the caller, unlike the write methods, which turn
                    // them into -1.
                    throw ex;
                }
            }
            return tempList;
        }


        /// <summary>
        /// 月度汇率表
        /// </summary>
        /// <param name="strGID"></param>
        /// <returns></returns>
        public ExchangeRateEntity GetExchangeRateByID(string strGID)
        {
            // Stays null only if the reader fails before the entity is created below.
            ExchangeRateEntity tempReceiveBillPerson = null;

            SqlParameter parmGetExchangeRateByID = new SqlParameter(PARM_EXCHANGERATE_GID, SqlDbType.VarChar, 36);
            parmGetExchangeRateByID.Value = strGID;
            // A single SqlParameter is passed instead of an array; it binds to @gid in
            // SQL_SELECT_EXCHANGERATE_BY_GID.
            using (SqlDataReader sqlReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_EXCHANGERATE_BY_GID, parmGetExchangeRateByID))
            {
                try
                {
                    // The entity is created before any row is read, so a GID with no match, or one
                    // that was soft-deleted, returns an entity whose properties are all defaults,
                    // not null; callers can check GID to tell the two apart.
                    tempReceiveBillPerson = new ExchangeRateEntity();
                    // If several rows matched, each would overwrite the same entity, and a NULL
                    // column in a later row would keep the earlier row's value, because the
                    // IsDBNull guards skip the assignment.
                    while (sqlReader.Read())
                    {                    
                        if (!sqlReader.IsDBNull(0))
                        {
                            tempReceiveBillPerson.GID = sqlReader.GetString(0);
                        }
                        if (!sqlReader.IsDBNull(1))
                        {
                            tempReceiveBillPerson.CurrencyID = sqlReader.GetString(1);
                        }
                        if (!sqlReader.IsDBNull(2))
                        {
                            tempReceiveBillPerson.Value = sqlReader.GetDecimal(2);
                        }
                        if (!sqlReader.IsDBNull(3))
                        {
                            tempReceiveBillPerson.Type = sqlReader.GetString(3);
                        }
                        if (!sqlReader.IsDBNull(4))
                        {
                            tempReceiveBillPerson.StartTime = sqlReader.GetDateTime(4);
                        }
                        if (!sqlReader.IsDBNull(5))
                        {
                            tempReceiveBillPerson.EndTime = sqlReader.GetDateTime(5);
                        }
                        if (!sqlReader.IsDBNull(6))
                        {
                            tempReceiveBillPerson.CreateUserID = sqlReader.GetString(6);
                        }
                        if (!sqlReader.IsDBNull(7))
                        {
                            tempReceiveBillPerson.CreateTime = sqlReader.GetDateTime(7);
                        }
                        if (!sqlReader.IsDBNull(8))
                        {
                            tempReceiveBillPerson.ModifiedUserID = sqlReader.GetString(8);
                        }
                        if (!sqlReader.IsDBNull(9))
                        {
                            tempReceiveBillPerson.ModifiedTime = sqlReader.GetDateTime(9);
                        }
                        if (!sqlReader.IsDBNull(10))
                        {
                            tempReceiveBillPerson.CompanyID = sqlReader.GetString(10);
                        }
                        if (!sqlReader.IsDBNull(11))
                        {
                            tempReceiveBillPerson.IsDelete = sqlReader.GetBoolean(11);
                        }
                        if (!sqlReader.IsDBNull(12))
                        {
                            tempReceiveBillPerson.DeleteUser = sqlReader.GetString(12);
                        }
                        if (!sqlReader.IsDBNull(13))
                        {
                            tempReceiveBillPerson.DeleteTime = sqlReader.GetDateTime(13);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // A non-null entity whenever the query succeeded, whether or not a row was found.
            return tempReceiveBillPerson;
        }

        /// <summary>
        /// 獲取所有的月度汇率表
        /// </summary>
        /// <returns></returns>
        public IList<ExchangeRateEntity> GetAllExchangeRate()
        {
            // No company filter is applied, so this returns the live rates of every company.
            IList<ExchangeRateEntity> tempList = new List<ExchangeRateEntity>();

            // Passes null for the parameters because the query text has no placeholders.
            using (SqlDataReader sqlReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_EXCHANGERATE_ALL, null))
            {
                try
                {
                    // Same ordinal mapping as the other readers; a change to the SELECT column
                    // list has to be mirrored here.
                    while (sqlReader.Read())
                    {
                        ExchangeRateEntity tempReceiveBillPerson = new ExchangeRateEntity();
                        if (!sqlReader.IsDBNull(0))
                        {
                            tempReceiveBillPerson.GID = sqlReader.GetString(0);
                        }
                        if (!sqlReader.IsDBNull(1))
                        {
                            tempReceiveBillPerson.CurrencyID = sqlReader.GetString(1);
                        }
                        if (!sqlReader.IsDBNull(2))
                        {
                            tempReceiveBillPerson.Value = sqlReader.GetDecimal(2);
                        }
                        if (!sqlReader.IsDBNull(3))
                        {
                            tempReceiveBillPerson.Type = sqlReader.GetString(3);
                        }
                        if (!sqlReader.IsDBNull(4))
                        {
                            tempReceiveBillPerson.StartTime = sqlReader.GetDateTime(4);
                        }
                        if (!sqlReader.IsDBNull(5))
                        {
                            tempReceiveBillPerson.EndTime = sqlReader.GetDateTime(5);
                        }
                        if (!sqlReader.IsDBNull(6))
                        {
                            tempReceiveBillPerson.CreateUserID = sqlReader.GetString(6);
                        }
                        if (!sqlReader.IsDBNull(7))
                        {
                            tempReceiveBillPerson.CreateTime = sqlReader.GetDateTime(7);
                        }
                        if (!sqlReader.IsDBNull(8))
                        {
                            tempReceiveBillPerson.ModifiedUserID = sqlReader.GetString(8);
                        }
                        if (!sqlReader.IsDBNull(9))
                        {
                            tempReceiveBillPerson.ModifiedTime = sqlReader.GetDateTime(9);
                        }
                        if (!sqlReader.IsDBNull(10))
                        {
                            tempReceiveBillPerson.CompanyID = sqlReader.GetString(10);
                        }
                        if (!sqlReader.IsDBNull(11))
                        {
                            tempReceiveBillPerson.IsDelete = sqlReader.GetBoolean(11);
                        }
                        if (!sqlReader.IsDBNull(12))
                        {
                            tempReceiveBillPerson.DeleteUser = sqlReader.GetString(12);
                        }
                        if (!sqlReader.IsDBNull(13))
                        {
                            tempReceiveBillPerson.DeleteTime = sqlReader.GetDateTime(13);
                        }

                        // Rows are added without the GID null check used in
                        // GetExchangeRateByCurrencyID, so an entity with a null GID can appear in
                        // this list.
                        tempList.Add(tempReceiveBillPerson);
                    }
                 
                }
                catch (Exception ex)
                {
                    // The exception is rethrown to the caller and the using block still disposes
                    // the reader.
                    throw ex;
                }

            }
            return tempList;
        }

        /// <summary>
        /// 統計資料報表匯出專用的DataSet
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // This empty DataSet is replaced by the one SqlHelper returns on the next line.
            DataSet tempDataSet = new DataSet();
            // Runs the given text as-is, with no parameters, against the same connection string as
            // the rest of this class.
            tempDataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            // The result is whatever ExecuteDataset produced for strSql, one table per result set
            // it returns.
            return tempDataSet;
        }
    }
}
