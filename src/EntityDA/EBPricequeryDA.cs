/*
 * Keeps eb_pricequery, the published copy of crm_price_carrier rates, in step with the ISISSUE
 * flag on the source rates. Save writes one published row and sets ISISSUE to '1' on the rate
 * named by its LINKGID. PublishAll republishes every rate of a type that matches the caller's
 * condition: it deletes the old published rows, inserts new ones with INSERT ... SELECT from the
 * rates, and flags those rates. Unpublish clears the flags first and then deletes the rows it
 * found them through. Each of these runs in a single SqlTransaction; the query helpers at the end
 * run the caller's SQL directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the rates published to the booking site (table eb_pricequery); each row
    /// links by LINKGID to the crm_price_carrier rate it was published from.
    /// </summary>
    public class EBPricequeryDA
    {
        /// <summary>
        /// Filters on TYPE as well as LINKGID, so rows published under another type for the same
        /// rate are not returned.
        /// </summary>
        private const string SQL_SELECT_BY_LINKGID = "SELECT * FROM eb_pricequery WHERE LINKGID = @linkgid AND TYPE = @type";

        /// <summary>
        /// 取运价已发布的记录 (类型 FCL / LCL / LC)
        /// </summary>
        public IList<EBPricequeryEntity> GetEBPricequeryByLINKGID(string strLINKGID, string strTYPE)
        {
            IList<EBPricequeryEntity> list = new List<EBPricequeryEntity>();
            // Both parameters are typed VarChar, with sizes 100 and 10; their values are set just
            // below, with null sent as DBNull.
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@linkgid", SqlDbType.VarChar, 100),
                new SqlParameter("@type", SqlDbType.VarChar, 10)
            };
            parms[0].Value = (object)strLINKGID ?? DBNull.Value;
            parms[1].Value = (object)strTYPE ?? DBNull.Value;
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_LINKGID, parms))
            {
                while (reader.Read())
                {
                    EBPricequeryEntity entity = new EBPricequeryEntity();
                    // EntityRowMapper fills each new entity from the current reader row; when
                    // nothing matches, the result is an empty list, never null.
                    EntityRowMapper.Fill(entity, reader);
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// INSERT ... SELECT binds by position, so this list must match the SELECT list in
        /// SQL_PUBLISH_ALL column for column. That SELECT builds GID as 'EBPQ' plus NEWID without
        /// its dashes, takes the level-1 price columns [20GP1] to [40NOR1] into the D_ columns,
        /// fixes [LEVEL] at '1', and leaves {0} for the caller's condition.
        /// </summary>
        private const string SQL_COLUMNS = "GID,PODLOAD,PORTDISCHARGE,DESTINATION,VIA,PIRICEVIAPORT,POC,LANE,CARRIERLANE,CARRIER,FORWARDER,ETD,TT,SVC,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,OWS,COMMODITY,"
            + "D_20GP,D_40GP,D_40HQ,D_40RH,D_45HQ,D_20RS,D_40NOR,[LEVEL],INPUTBY,INPUTTIME,MODIFIEDUSER,MODIFYTIME,LINKGID,REMARK,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,LCLPRICE,CISF,REMARK2,TYPE,CORPID,EFFECTIVEDATE,VALIDDATE";
        /// <summary>
        /// A published rate carries the rate's level 1 prices.
        /// </summary>
        private const string SQL_PUBLISH_ALL = "INSERT INTO eb_pricequery (" + SQL_COLUMNS + ") "
            + " SELECT 'EBPQ' + REPLACE(CONVERT(varchar(36),NEWID()),'-',''),PODLOAD,PORTDISCHARGE,DESTINATION,VIA,PIRICEVIAPORT,POC,LANE,CARRIERLANE,CARRIER,FORWARDER,ETD,TT,SVC,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,OWS,COMMODITY,"
            + " [20GP1],[40GP1],[40HQ1],[40RH1],[45HQ1],[20RS1],[40NOR1],'1',@showname,GETDATE(),@showname,GETDATE(),GID,REMARK,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,LCLPRICE,CISF,REMARK2,TYPE,CORPID,EFFECTIVEDATE,VALIDDATE "
            + " FROM crm_price_carrier WHERE TYPE = @type {0}";
        /// <summary>
        /// The publisher is stored as the SHOWNAME of the [user] row whose GID is the user id; it
        /// fills both INPUTBY and MODIFIEDUSER.
        /// </summary>
        private const string SQL_SHOWNAME = "SELECT SHOWNAME FROM [user] WHERE GID = @user";

        /// <summary>
        /// 发布一条运价; the rate it comes from is marked published (ISISSUE = 1). 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(EBPricequeryEntity entity)
        {
            // Inserts a new published row; the source rate is flagged in the same transaction.
            return Save(entity, false);
        }

        /// <summary>
        /// 更新已发布的运价; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfo(EBPricequeryEntity entity)
        {
            return Save(entity, true);
        }

        private int Save(EBPricequeryEntity entity, bool update)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // An entity that already has an input time keeps it on update; only an unset
                    // time (MinValue) gets now. MODIFYTIME is always reset.
                    if (entity.INPUTTIME == DateTime.MinValue)
                    {
                        entity.INPUTTIME = DateTime.Now;
                    }
                    entity.MODIFYTIME = DateTime.Now;
                    // An update matches the row on GID; the count reflects only this eb_pricequery
                    // write.
                    int rows = update ? EntityRowMapper.Update("eb_pricequery", "GID", entity, trans) : EntityRowMapper.Insert("eb_pricequery", entity, trans);
                    // The flag is set whatever the count above, and a null LINKGID matches no
                    // rate, so then no rate is flagged.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE crm_price_carrier SET ISISSUE = '1' WHERE GID = @gid", new SqlParameter("@gid", (object)entity.LINKGID ?? DBNull.Value));
                    trans.Commit();
                    return rows > 0 ? 1 : -1;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 取消发布. strWhere is the callers' list of " or LINKGID='...'" conditions.
        /// </summary>
        /// <returns>空串为成功, 否则为错误信息</returns>
        public string GetEBPricequeryDel(string strWhere, string strUserID, string strTYPE, string strCompanyID)
        {
            // The " or ..." conditions follow 1=0, so an empty strWhere matches nothing and
            // unpublishes no row; " or LINKGID='A' or LINKGID='B'" removes that type's rows for A
            // and B.
            return Unpublish("TYPE = @type AND (1=0 " + strWhere + ")", strTYPE);
        }

        /// <summary>
        /// 取消发布查询条件下的全部运价. strCondition is the callers' condition on crm_price_carrier.
        /// </summary>
        /// <returns>空串为成功, 否则为错误信息</returns>
        public string GetEBPricequeryDelALL(string strUserID, string strTYPE, string strCompanyID, string strCondition)
        {
            // strCondition is appended inside the subquery on crm_price_carrier, directly after
            // TYPE = @type, so it has to begin with a connective such as AND.
            return Unpublish("TYPE = @type AND LINKGID IN (SELECT GID FROM crm_price_carrier WHERE TYPE = @type " + strCondition + ")", strTYPE);
        }

        private string Unpublish(string where, string strTYPE)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The flag reset has to come first: it finds the rates through the LINKGID of
                    // the very rows the next statement deletes.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE crm_price_carrier SET ISISSUE = '0' WHERE GID IN (SELECT LINKGID FROM eb_pricequery WHERE " + where + ")", new SqlParameter("@type", strTYPE));
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "DELETE FROM eb_pricequery WHERE " + where, new SqlParameter("@type", strTYPE));
                    trans.Commit();
                    return "";
                }
                catch (SqlException ex)
                {
                    trans.Rollback();
                    // Single quotes are removed from the message and CR and LF become spaces, so
                    // it comes back as one line with no quote characters.
                    return ex.Message.Replace("'", "").Replace("\r", " ").Replace("\n", " ");
                }
            }
        }

        /// <summary>
        /// 发布查询条件下的全部整箱运价; 返回发布的条数, 失败返回-1
        /// </summary>
        public int GetISSUEALL(string strUserID, string strCompanyID, string strCondition)
        {
            // The three public variants differ only in the TYPE they fix; the rates are narrowed
            // by strCondition alone.
            return PublishAll("FCL", strUserID, strCondition);
        }

        /// <summary>
        /// 发布查询条件下的全部拼箱运价; 返回发布的条数, 失败返回-1
        /// </summary>
        public int GetISSUEALLLCL(string strUserID, string strCompanyID, string strCondition)
        {
            return PublishAll("LCL", strUserID, strCondition);
        }

        /// <summary>
        /// 发布查询条件下的全部LC运价; 返回发布的条数, 失败返回-1
        /// </summary>
        public int GetISSUEALLLC(string strUserID, string strCompanyID, string strCondition)
        {
            return PublishAll("LC", strUserID, strCondition);
        }

        /// <summary>
        /// Publishes again every rate of the condition: their old published rows go, new ones come
        /// from the rates, and the rates are marked published, in one transaction.
        /// </summary>
        private int PublishAll(string strTYPE, string strUserID, string strCondition)
        {
            // The show name is read before the transaction starts; an unknown user gives null,
            // sent as DBNull, so INPUTBY and MODIFIEDUSER are left NULL.
            object showName = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SHOWNAME, new SqlParameter("@user", (object)strUserID ?? DBNull.Value));
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Deleting the old published rows first means that republishing a rate leaves
                    // one row for it, not two.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "DELETE FROM eb_pricequery WHERE TYPE = @type AND LINKGID IN (SELECT GID FROM crm_price_carrier WHERE TYPE = @type " + strCondition + ")", new SqlParameter("@type", strTYPE));
                    // string.Format places strCondition into {0}, and the same condition is used
                    // in all three statements, so they all address one set of rates; the return
                    // value is the number inserted, for example 12 for 12 matching FCL rates.
                    int rows = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, string.Format(SQL_PUBLISH_ALL, strCondition),
                        new SqlParameter("@type", strTYPE), new SqlParameter("@showname", showName ?? DBNull.Value));
                    // Flags every matched rate, including those that were already published.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE crm_price_carrier SET ISISSUE = '1' WHERE TYPE = @type " + strCondition, new SqlParameter("@type", strTYPE));
                    trans.Commit();
                    return rows;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }
    

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            // Runs the caller's text as given, with no parameters.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 执行计数语句 (SELECT COUNT(*) ...), 返回总数
        /// </summary>
        public int GetPageTotal(string strSql)
        {
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            // Returns the first column of the first row, with no row or NULL counted as 0.
            return (count == null || count == DBNull.Value) ? 0 : Convert.ToInt32(count);
        }
    }
}
