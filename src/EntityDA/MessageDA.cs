/*
 * Reads and writes rows of the sys_message table: creating messages in batches, reading one
 * message or all messages for a receiver, counting read and unread messages, marking a message
 * read and soft-deleting it. Each method binds the parameter-name constants to the matching
 * placeholders in the SQL text constants and hands the command to SqlHelper. The read methods map
 * result columns by ordinal position into MessageEntity or MessageTotalEntity, so a SELECT column
 * list and the ordinals read from it must change together. The write methods report success as 1
 * and a caught failure as -1, while the read methods and CreateMessage let exceptions reach the
 * caller. Two switch-based helpers convert between the MessageType enum and its integer value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// MessageDA 
    /// </summary>
    public class MessageDA
    {
        #region  消息SQL

        private const String PARM_MESSAGE_GID = "@gid";
        private const String PARM_MESSAGE_NAME = "@name";
        private const String PARM_MESSAGE_DESCRIPTION = "@description";
        private const String PARM_MESSAGE_CREATE_TIME = "@create_time";
        private const String PARM_MESSAGE_IS_READ = "@is_read";
        private const String PARM_MESSAGE_READ_COUNT = "@read_count";
        private const String PARM_MESSAGE_MESSAGE_CONTENT = "@message_content";
        private const String PARM_MESSAGE_LAST_READ_TIME = "@last_readtime";
        private const String PARM_MESSAGE_RECEIVER = "@receiver";
        private const String PARM_MESSAGE_TYPE = "@type";
        private const String PARM_MESSAGE_TASK_URL = "@task_url";
        private const String PARM_MESSAGE_TASK_ID = "@task_id";
        private const String PARM_MESSAGE_IS_DELETE = "@is_delete";
        private const String PARM_MESSAGE_DELETE_USER = "@delete_user";
        private const String PARM_MESSAGE_DELETE_TIME = "@delete_time";
        private const String PARM_MESSAGE_RECV_TYPE = "@recv_type";

       
        
        /// <summary>
        /// ISNULL(ISDELETE,0) &lt;&gt; 1 treats a NULL flag as not deleted, which keeps rows
        /// created by SQL_INSERT_MESSAGE visible, since that insert never sets ISDELETE. The
        /// fifteen columns are read back by ordinals 0 to 14 in GetMessageUnReceiver, in this
        /// order.
        /// </summary>
        private const String SQL_SELECT_MESSAGE_BY_RECEIVER_ALL = " SELECT GID,NAME,DESCRIPTION,CREATETIME,ISREAD,READCOUNT,MESSAGECONTENT,LASTREADTIME, RECEIVER,TYPE,TASKURL,TASKID,ISDELETE,DELETEUSER,DELETETIME FROM sys_message WHERE RECEIVER = @receiver AND ISNULL(ISDELETE,0) <> 1";
        /// <summary>
        /// Same column list and soft-delete filter as the receiver query, keyed by GID instead;
        /// GetMessageByGID reads ordinals 0 to 14 in this order, and a soft-deleted GID yields no
        /// row.
        /// </summary>
        private const String SQL_SELECT_MESSAGE_BY_GID = " SELECT GID,NAME,DESCRIPTION,CREATETIME,ISREAD,READCOUNT,MESSAGECONTENT,LASTREADTIME, RECEIVER,TYPE,TASKURL,TASKID,ISDELETE,DELETEUSER,DELETETIME FROM sys_message WHERE GID = @gid AND ISNULL(ISDELETE,0) <> 1";
        /// <summary>
        /// Selects only the first twelve columns, ordinals 0 to 11, and requires both ISREAD = 0
        /// and READCOUNT = 0, so a row whose ISREAD is NULL does not match here.
        /// </summary>
        private const String SQL_SELECT_MESSAGE_BY_RECEIVER_UNREAD = " SELECT GID,NAME,DESCRIPTION,CREATETIME,ISREAD,READCOUNT,MESSAGECONTENT,LASTREADTIME, RECEIVER,TYPE,TASKURL,TASKID FROM sys_message WHERE RECEIVER = @receiver AND ISREAD = 0 AND READCOUNT = 0  AND ISNULL(ISDELETE,0) <> 1";

        /// <summary>
        /// CREATETIME comes from the database server clock through GETDATE(), not from the entity;
        /// LASTREADTIME, ISDELETE, DELETEUSER and DELETETIME are not listed, so new rows get the
        /// column default or NULL for them. NAME and TYPE are bracketed so they are read as column
        /// names.
        /// </summary>
        private const String SQL_INSERT_MESSAGE = " INSERT INTO sys_message(GID,[NAME],DESCRIPTION,CREATETIME,ISREAD,READCOUNT,MESSAGECONTENT,RECEIVER,[TYPE],TASKURL,TASKID,RECVTYPE) " +
                                                       " VALUES(@gid,@name,@description,GETDATE(),@is_read,@read_count,@message_content,@receiver,@type,@task_url,@task_id,@recv_type) ";


        /// <summary>
        /// Produces exactly one row even when the receiver has no messages, because it is an
        /// aggregate without GROUP BY. Example: three rows with ISREAD 1, 0 and NULL give READTOTAL
        /// 1, UNREADTOTAL 2, TOTAL 3, since NULL counts as unread; with no rows both SUMs are NULL
        /// and TOTAL is 0.
        /// </summary>
        private const String SQL_SELECT_READ_TOTAL = " SELECT SUM(CASE WHEN ISNULL(ISREAD,0) = 1 THEN 1 ELSE 0 END) AS READTOTAL,SUM(CASE WHEN ISNULL(ISREAD,0) = 0 THEN 1 ELSE 0 END) AS UNREADTOTAL,COUNT(GID) as TOTAL FROM sys_message WITH(NOLOCK) WHERE RECEIVER = @receiver AND ISNULL(ISDELETE,0) <> 1 ";

        /// <summary>
        /// Every call sets ISREAD to 1 and adds one to READCOUNT, so opening the same message twice
        /// leaves READCOUNT at 2 for a row created with 0. The WHERE clause has no ISDELETE filter,
        /// so soft-deleted rows are updated as well.
        /// </summary>
        private const String SQL_UPDATE_MESSAGE_SET_READ = " UPDATE sys_message SET ISREAD = 1,READCOUNT = READCOUNT + 1,LASTREADTIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// Soft delete: the row stays in the table with the deleting user and server time recorded,
        /// and every SELECT here hides it through its ISNULL(ISDELETE,0) &lt;&gt; 1 filter.
        /// </summary>
        private const String SQL_UPDATE_MESSAGE_DELETE = " UPDATE sys_message SET ISDELETE = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE() WHERE GID = @gid ";


        #endregion

        #region  删除消息

        /// <summary>
        /// 删除消息
        /// </summary>
        /// <param name="tempMessageGID"></param>
        /// <param name="tempUserID"></param>
        /// <returns></returns>
        public int DeleteMessage(String tempMessageGID, String tempUserID)
        {
            // Always replaced before returning: the try sets 1 and the catch sets -1, so callers
            // see only those two values.
            int flag = 0;

            // Both IDs are declared as VarChar(36), the same width used for GID and receiver
            // parameters elsewhere in this class.
            SqlParameter[] MSQLParames = new SqlParameter[]{
                                             new SqlParameter(PARM_MESSAGE_GID, SqlDbType.VarChar,36),
                                             new SqlParameter(PARM_MESSAGE_DELETE_USER, SqlDbType.VarChar,36)
                                        };
            MSQLParames[0].Value = tempMessageGID;
            MSQLParames[1].Value = tempUserID;

            // The connection is created here rather than inside the helper call so that the
            // finally block can dispose it whether or not the update throws.
            SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                // The affected-row count is not checked, so a GID that matches no row still
                // produces 1.
                SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_MESSAGE_DELETE, MSQLParames);
                flag = 1;
            }
            catch 
            {
                // Every exception, including connection failures, is swallowed and reported only
                // as -1, so the caller gets no error detail.
                flag = -1;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
            return flag;
        }

        #endregion

        #region  消息已读

        /// <summary>
        /// 消息已读
        /// </summary>
        /// <param name="tempMessageGID"></param>
        /// <returns></returns>
        public int DoMessageRead(String tempMessageGID)
        {
            int flag = 0;
            // The GID is the only input; the UPDATE itself supplies the read flag, the counter
            // increment and the timestamp.
            SqlParameter pMValue = new SqlParameter(PARM_MESSAGE_GID, SqlDbType.VarChar,36);
            pMValue.Value = tempMessageGID;

            // The using block disposes the connection on both the success and the failure path.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    // As with DeleteMessage, 1 means the statement ran without error, not that a
                    // matching row existed.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_MESSAGE_SET_READ, pMValue);
                    flag = 1;

                }
                catch 
                {
                    // Failures are turned into -1 rather than rethrown.
                    flag = -1;
                }
            }
            return flag;
        }

        #endregion
       
        #region  根消息GID查看消息
        /// <summary>
        /// 根消息GID查看消息
        /// </summary>
        /// <param name="tempMessageGID"></param>
        /// <returns></returns>
        public MessageEntity GetMessageByGID(String tempMessageGID)
        {
            // Stays null when no visible row has this GID, so callers must check for null.
            MessageEntity me = null;
            SqlParameter pMValue = new SqlParameter(PARM_MESSAGE_GID, SqlDbType.VarChar,36);
            pMValue.Value = tempMessageGID;
            // The reader is opened before the try block, so an exception from ExecuteReader
            // reaches the caller directly, before the finally block.
            SqlDataReader MSqlDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MESSAGE_BY_GID, pMValue);
            try
            {
                // GID is expected to be unique; if several rows matched, each pass builds a new
                // entity and the last row read would be returned.
                while (MSqlDataReader.Read())
                {
                    me = new MessageEntity();

                    // Each IsDBNull guard leaves the property at its default when the column is
                    // NULL, because Get methods on a reader throw for NULL values.
                    if (!MSqlDataReader.IsDBNull(0))
                    {
                        me.GID = MSqlDataReader.GetString(0);
                    }
                    if (!MSqlDataReader.IsDBNull(1))
                    {
                        me.Name = MSqlDataReader.GetString(1);
                    }
                    if (!MSqlDataReader.IsDBNull(2))
                    {
                        me.Description = MSqlDataReader.GetString(2);
                    }
                    if (!MSqlDataReader.IsDBNull(3))
                    {
                        me.CreateTime = MSqlDataReader.GetDateTime(3);
                    }
                    if (!MSqlDataReader.IsDBNull(4))
                    {
                        // GetBoolean and GetInt32 require the columns to be bit and int in the
                        // database; any other column type raises InvalidCastException, which the
                        // catch rethrows.
                        me.IsRead = MSqlDataReader.GetBoolean(4);
                    }
                    if (!MSqlDataReader.IsDBNull(5))
                    {
                        me.ReadCount = MSqlDataReader.GetInt32(5);
                    }
                    if (!MSqlDataReader.IsDBNull(6))
                    {
                        me.MessageContent = MSqlDataReader.GetString(6);
                    }
                    if (!MSqlDataReader.IsDBNull(7))
                    {
                        me.LastReadTime = MSqlDataReader.GetDateTime(7);
                    }
                    if (!MSqlDataReader.IsDBNull(8))
                    {
                        me.Receiver = MSqlDataReader.GetString(8);
                    }
                    if (!MSqlDataReader.IsDBNull(9))
                    {
                        me.Type = MSqlDataReader.GetInt32(9);
                    }
                    if (!MSqlDataReader.IsDBNull(10))
                    {
                        me.TaskUrl = MSqlDataReader.GetString(10);
                    }
                    if (!MSqlDataReader.IsDBNull(11))
                    {
                        me.TaskID = MSqlDataReader.GetString(11);
                    }
                    if (!MSqlDataReader.IsDBNull(12))
                    {
                        me.IsDelete = MSqlDataReader.GetBoolean(12);
                    }
                    if (!MSqlDataReader.IsDBNull(13))
                    {
                        me.DeleteUser = MSqlDataReader.GetString(13);
                    }
                    if (!MSqlDataReader.IsDBNull(14))
                    {
                        me.DeleteTime = MSqlDataReader.GetDateTime(14);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposing the reader closes it, and that runs on both the success and the
                // exception path.
                if (MSqlDataReader != null)
                {
                    MSqlDataReader.Dispose();
                }
            }
            return me;
        }
        #endregion

        #region  根据接受人GID查看阅读消息总数
        /// <summary>
        /// 根据接受人GID查看阅读消息总数
        /// </summary>
        /// <param name="tempReceiverGID"></param>
        /// <returns></returns>
        public MessageTotalEntity GetMessageTotalByReceiver(String tempReceiverGID)
        {
            // Stays null only if the reader returns no row; because the aggregate query always
            // yields one row, a normal call returns an entity.
            MessageTotalEntity me = null;
            SqlParameter pMValue = new SqlParameter(PARM_MESSAGE_RECEIVER, SqlDbType.VarChar,36);
            pMValue.Value = tempReceiverGID;


            // Runs SQL_SELECT_READ_TOTAL, whose three columns map to ReadTotal, UnreadTotal and
            // Total by ordinal in that order.
            SqlDataReader MSqlDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_READ_TOTAL, pMValue);
            try
            {
                while (MSqlDataReader.Read())
                {
                    me = new MessageTotalEntity();

                    // A receiver with no messages yields NULL for both sums, so ReadTotal and
                    // UnreadTotal keep their defaults while Total is read as 0 from COUNT.
                    if (!MSqlDataReader.IsDBNull(0))
                    {
                        me.ReadTotal = MSqlDataReader.GetInt32(0);
                    }
                    if (!MSqlDataReader.IsDBNull(1))
                    {
                        me.UnreadTotal = MSqlDataReader.GetInt32(1);
                    }
                    if (!MSqlDataReader.IsDBNull(2))
                    {
                        me.Total = MSqlDataReader.GetInt32(2);
                    }

                    // Receiver is copied from the argument because the aggregate query does not
                    // return it.
                    me.Receiver = tempReceiverGID;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (MSqlDataReader != null)
                {
                    MSqlDataReader.Dispose();
                }
            }
            return me;
        }

        #endregion

        #region  发送消息
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="messageEntities"></param>
        /// <returns></returns>
        public int CreateMessage(MessageType messageType,IList<MessageEntity> messageEntities)
        {
            // Returned only when the commit succeeds, where it is 1; on failure the method throws
            // instead of returning.
            int flag = 0;
            //增加事务处理
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // One parameter array is built once and reused for every row; only the Value
                    // fields are overwritten each pass. The order matches the VALUES list of
                    // SQL_INSERT_MESSAGE, and strings longer than a declared size are cut to that
                    // size when sent.
                    SqlParameter[] sqlParames = new SqlParameter[]{
                                             new SqlParameter(PARM_MESSAGE_GID, SqlDbType.VarChar,36),
                                             new SqlParameter(PARM_MESSAGE_NAME, SqlDbType.VarChar,50),
                                             new SqlParameter(PARM_MESSAGE_DESCRIPTION, SqlDbType.VarChar,50),
                                             new SqlParameter(PARM_MESSAGE_IS_READ, SqlDbType.Bit),
                                             new SqlParameter(PARM_MESSAGE_READ_COUNT,SqlDbType.Int),
                                             new SqlParameter(PARM_MESSAGE_MESSAGE_CONTENT, SqlDbType.VarChar,500),
                                             new SqlParameter(PARM_MESSAGE_RECEIVER,SqlDbType.VarChar,36),
                                             new SqlParameter(PARM_MESSAGE_TYPE,SqlDbType.Int),
                                             new SqlParameter(PARM_MESSAGE_TASK_URL,SqlDbType.VarChar,300),
                                             new SqlParameter(PARM_MESSAGE_TASK_ID,SqlDbType.VarChar,100),
                                             new SqlParameter(PARM_MESSAGE_RECV_TYPE,SqlDbType.Int)
                                        };

                    foreach (MessageEntity me in messageEntities)
                    {
                        // A string property that is null leaves its parameter without a value,
                        // which makes that insert fail and rolls back the whole batch; the list
                        // must not contain null entities either.
                        sqlParames[0].Value = me.GID;
                        sqlParames[1].Value = me.Name;
                        sqlParames[2].Value = me.Description;
                        sqlParames[3].Value = me.IsRead;
                        sqlParames[4].Value = me.ReadCount;
                        sqlParames[5].Value = me.MessageContent;
                        sqlParames[6].Value = me.Receiver;
                        sqlParames[7].Value = me.Type;
                        sqlParames[8].Value = me.TaskUrl;
                        sqlParames[9].Value = me.TaskID;
                        sqlParames[10].Value = me.RecvType;

                        // Runs on the shared transaction, so the rows stay uncommitted until the
                        // loop finishes.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_INSERT_MESSAGE, sqlParames);

                    }
                    // Commit happens only after every insert succeeded; an empty list commits
                    // nothing and still returns 1.
                    flag = 1;
                    tran.Commit();
                }
                catch(Exception ex)
                {
                    flag = -1;
                    // Rolling back undoes every insert made earlier in this call; the exception is
                    // then rethrown, so the caller receives no status code.
                    tran.Rollback();
                    flag = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return flag;
        }

        #endregion

        #region  根据接受人GID查看所有消息

        /// <summary>
        /// 根据接受人GID查看所有消息
        /// </summary>
        /// <param name="tempReceiverGID"></param>
        /// <returns></returns>
        public IList<MessageEntity> GetMessageUnReceiver(String tempReceiverGID)
        {
            // Always returns a list, empty when the receiver has no visible messages, never null.
            IList<MessageEntity> messageEntities = new List<MessageEntity>();

            SqlParameter pMValue = new SqlParameter(PARM_MESSAGE_RECEIVER, SqlDbType.VarChar,36);
            pMValue.Value = tempReceiverGID;

            // Uses the fifteen-column receiver query, so ordinals 0 to 14 below line up with
            // SQL_SELECT_MESSAGE_BY_RECEIVER_ALL.
            SqlDataReader MSqlDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MESSAGE_BY_RECEIVER_ALL, pMValue);
            try
            {
                // One entity per row, appended in the order the reader returns rows; the query has
                // no ORDER BY, so that order is not guaranteed.
                while (MSqlDataReader.Read())
                {
                    MessageEntity me = new MessageEntity();
                    if (!MSqlDataReader.IsDBNull(0))
                    {
                        me.GID = MSqlDataReader.GetString(0);
                    }
                    if (!MSqlDataReader.IsDBNull(1))
                    {
                        me.Name = MSqlDataReader.GetString(1);
                    }
                    if (!MSqlDataReader.IsDBNull(2))
                    {
                        me.Description = MSqlDataReader.GetString(2);
                    }
                    if (!MSqlDataReader.IsDBNull(3))
                    {
                        me.CreateTime = MSqlDataReader.GetDateTime(3);
                    }
                    if (!MSqlDataReader.IsDBNull(4))
                    {
                        me.IsRead = MSqlDataReader.GetBoolean(4);
                    }
                    if (!MSqlDataReader.IsDBNull(5))
                    {
                        me.ReadCount = MSqlDataReader.GetInt32(5);
                    }
                    if (!MSqlDataReader.IsDBNull(6))
                    {
                        me.MessageContent = MSqlDataReader.GetString(6);
                    }
                    if (!MSqlDataReader.IsDBNull(7))
                    {
                        me.LastReadTime = MSqlDataReader.GetDateTime(7);
                    }
                    if (!MSqlDataReader.IsDBNull(8))
                    {
                        me.Receiver = MSqlDataReader.GetString(8);
                    }
                    if (!MSqlDataReader.IsDBNull(9))
                    {
                        me.Type = MSqlDataReader.GetInt32(9);
                    }
                    if (!MSqlDataReader.IsDBNull(10))
                    {
                        me.TaskUrl = MSqlDataReader.GetString(10);
                    }
                    if (!MSqlDataReader.IsDBNull(11))
                    {
                        me.TaskID = MSqlDataReader.GetString(11);
                    }
                    if (!MSqlDataReader.IsDBNull(12))
                    {
                        me.IsDelete = MSqlDataReader.GetBoolean(12);
                    }
                    if (!MSqlDataReader.IsDBNull(13))
                    {
                        me.DeleteUser = MSqlDataReader.GetString(13);
                    }
                    if (!MSqlDataReader.IsDBNull(14))
                    {
                        me.DeleteTime = MSqlDataReader.GetDateTime(14);
                    }
                    // Added after all columns are mapped, so NULL columns leave defaults rather
                    // than skipping the row.
                    messageEntities.Add(me);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (MSqlDataReader != null)
                {
                    MSqlDataReader.Dispose();
                }
            }
            return messageEntities;
        }

        #endregion
        /// <summary>
        /// 查询数据库返回的sql数据集
        /// </summary>
        /// <param name="strSql">Sql语句</param>
        /// <returns>数据集</returns> 
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();

            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #region 接收类枚举转换成实体模型中的的类型
        /// <summary>
        /// 接收类枚举转换成实体模型中的的类型
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public int GetMessageType(MessageType messageType)
        {
            // Stays 0 for any MessageType not listed below, for example MessageType.NULL, so 0
            // also serves as the result for unmapped types.
            int iType = 0;
            // Each listed case returns the member's own integer value, the same number a direct
            // cast would give.
            switch (messageType)
            {
                case MessageType.FEEAUDIT:
                    iType = (int)MessageType.FEEAUDIT;
                    break;
                case MessageType.FEEPAY:
                    iType = (int)MessageType.FEEPAY;
                    break;
                case MessageType.FEEPAYAPP:
                    iType = (int)MessageType.FEEPAYAPP;
                    break;
                case MessageType.INVOICE:
                    iType = (int)MessageType.INVOICE;
                    break;
                case MessageType.INVOICEAPP:
                    iType = (int)MessageType.INVOICEAPP;
                    break;
                case MessageType.BLISSUESUR:
                    iType = (int)MessageType.BLISSUESUR;
                    break;
                case MessageType.FEEAUDITPASS:
                    iType = (int)MessageType.FEEAUDITPASS;
                    break;
                case MessageType.FEEAUDITREJECT:
                    iType = (int)MessageType.FEEAUDITREJECT;
                    break;
                case MessageType.FEEMODIFY:
                    iType = (int)MessageType.FEEMODIFY;
                    break;
                case MessageType.SEAORDERAUDIT:
                    iType = (int)MessageType.SEAORDERAUDIT;
                    break;
                case MessageType.BLISSUEPUT:
                    iType = (int)MessageType.BLISSUEPUT;
                    break;
                case MessageType.CRMInfoFaqInfo:
                    iType = (int)MessageType.CRMInfoFaqInfo;
                    break;

            }

            return iType;
        }

        /// <summary>
        /// 把数量转换成消息类型
        /// </summary>
        /// <param name="iType"></param>
        /// <returns></returns>
        public MessageType GetMessageTypeNum(int iType)
        {
            // Any integer with no matching case, such as a TYPE value not in the enum, maps to
            // MessageType.NULL instead of throwing.
            MessageType messageType = MessageType.NULL;
            // The inverse of GetMessageType for the listed members:
            // GetMessageTypeNum(GetMessageType(MessageType.FEEPAY)) gives MessageType.FEEPAY
            // again.
            switch (iType)
            {
                case (int)MessageType.FEEAUDIT:
                    messageType = MessageType.FEEAUDIT;
                    break;
                case (int)MessageType.FEEPAY:
                    messageType = MessageType.FEEPAY;
                    break;
                case (int)MessageType.FEEPAYAPP:
                    messageType = MessageType.FEEPAYAPP;
                    break;
                case (int)MessageType.INVOICE:
                    messageType = MessageType.INVOICE;
                    break;
                case (int)MessageType.INVOICEAPP:
                    messageType = MessageType.INVOICEAPP;
                    break;
                case (int)MessageType.BLISSUESUR:
                    messageType = MessageType.BLISSUESUR;
                    break;
                case (int)MessageType.FEEAUDITPASS:
                    messageType = MessageType.FEEAUDITPASS;
                    break;
                case (int)MessageType.FEEAUDITREJECT:
                    messageType = MessageType.FEEAUDITREJECT;
                    break;
                case (int)MessageType.FEEMODIFY:
                    messageType = MessageType.FEEMODIFY;
                    break;
                case (int)MessageType.SEAORDERAUDIT:
                    messageType = MessageType.SEAORDERAUDIT;
                    break;
                case (int)MessageType.BLISSUEPUT:
                    messageType = MessageType.BLISSUEPUT;
                    break;
                case (int)MessageType.CRMInfoFaqInfo:
                    messageType = MessageType.CRMInfoFaqInfo;
                    break;
            }
            return messageType;
        }

        #endregion
    }
}
