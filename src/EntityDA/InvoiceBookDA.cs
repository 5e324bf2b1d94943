/*
 * Stores and reads invoice books and their individual invoice numbers in ch_fee_invoicebooks and
 * ch_fee_invoiceitems through SqlHelper, with every statement kept as parameterized text in
 * private fields. A book is written together with its items in one transaction, and an item is
 * refused if its number already exists on any non-deleted item. Deletion is a soft void of the
 * items and then the book, and it is refused once any item has been issued. Readers map one row
 * into an entity by column position, so each reader's index order must match its SELECT list.
 * Methods that change data return integer codes, and on failure they roll back and rethrow.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.Models;
using System.Web;
using WebSqlHelper;
namespace CalbeRo.EntityDA
{
    #region 发票本数据源类
    /// <summary>
    /// 发票本数据源类
    /// </summary>
    public class InvoiceBookDA
    {
    
        #region 传递参数字符串

        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_GID
        /// </summary>
        private string PARM_INVOICE_BOOK_GID = "@gid";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_NAME
        /// </summary>
        private string PARM_INVOICE_BOOK_NAME = "@name";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_DESCRIPTION
        /// </summary>
        private string PARM_INVOICE_BOOK_DESCRIPTION = "@description";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_CREATE_USER
        /// </summary>
        private string PARM_INVOICE_BOOK_CREATE_USER = "@create_user";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_INVOICE_CODE
        /// </summary>
        private string PARM_INVOICE_BOOK_INVOICE_CODE = "@invoice_code";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_INVOICE_NUM_START
        /// </summary>
        private string PARM_INVOICE_BOOK_INVOICE_NUM_START = "@invoice_num_start";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_INVOICE_NUM_END
        /// </summary>
        private string PARM_INVOICE_BOOK_INVOICE_NUM_END = "@invoice_num_end";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_INVOICE_TOTAL
        /// </summary>
        private string PARM_INVOICE_BOOK_INVOICE_TOTAL = "@invoice_total";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_IS_LOCK
        /// </summary>
        private string PARM_INVOICE_BOOK_IS_LOCK = "@is_lock";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_IS_DELETE
        /// </summary>
        private string PARM_INVOICE_BOOK_IS_DELETE = "@is_delete";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_DELETE_USER
        /// </summary>
        private string PARM_INVOICE_BOOK_DELETE_USER = "@delete_user";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_COMPANY_ID
        /// </summary>
        private string PARM_INVOICE_BOOK_COMPANY_ID = "@company_id";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_TYPE
        /// </summary>
        private string PARM_INVOICE_BOOK_TYPE = "@type";

        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_GID
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_GID = "@gid";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_BOOK_ID
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_BOOK_ID = "@book_id";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_INVOICE_NUM
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_INVOICE_NUM = "@invoice_num";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_CREATE_USER
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_CREATE_USER = "@create_user";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_IS_LOCK
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_IS_LOCK = "@is_lock";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_IS_DELETE
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_IS_DELETE = "@is_delete";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_DELETE_USER
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_DELETE_USER = "@delete_user";
        /// <summary>
        /// 传递参数字符串 INVOICEBOOK_ITEM_IS_MAKE_OUT
        /// </summary>
        private string PARM_INVOICE_BOOK_ITEM_IS_MAKE_OUT = "@is_makeout";

        #endregion

        #region SQL语句

        /// <summary>
        /// 查看发票本信息
        /// </summary>
        private string SQL_SELECT_INVOICE_BOOK_BY_GID = " SELECT GID, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, INVOICECODE, INVOICENUMSTART, INVOICENUMEND,  INVOICETOTAL, ISLOCK, ISDELETE, DELETEUSER, DELETETIME,TYPE,COMPANYID FROM ch_fee_invoicebooks WHERE GID = @gid ";
        /// <summary>
        /// 插入发票本信息
        /// </summary>
        private string SQL_INSERT_INVOICE_BOOK = " INSERT INTO ch_fee_invoicebooks(GID,NAME,DESCRIPTION,CREATEUSER,CREATETIME,INVOICECODE,INVOICENUMSTART,INVOICENUMEND,INVOICETOTAL,ISLOCK,ISDELETE,COMPANYID,TYPE)  VALUES(@gid,@name,@description,@create_user,GETDATE(),@invoice_code,@invoice_num_start,@invoice_num_end,@invoice_total,@is_lock,@is_delete,@company_id,@type) ";
        /// <summary>
        /// 插入发票本发票号影响数据库语句
        /// </summary>
        private string SQL_INSERT_INVOICE_BOOK_ITEM = " INSERT INTO ch_fee_invoiceitems(GID, BOOKID, INVOICENUM, CREATEUSER, CREATETIME, ISLOCK, ISDELETE, ISMAKEOUT)  VALUES(@gid,@book_id,@invoice_num,@create_user,GETDATE(),@is_lock,@is_delete,@is_makeout)";
        /// <summary>
        /// 查询是否已经有相同的发票号影响数据库语句
        /// </summary>
        private string SQL_SELECT_SAME_INVOICE_NUM = " SELECT COUNT(*) FROM ch_fee_invoiceitems WHERE INVOICENUM = @invoice_num AND ISDELETE <> 1 ";
        /// <summary>
        /// 查询当前发票本发票号影响数据库语句
        /// </summary>
        private string SQL_SELECT_CURRENT_INVOICE_BOOK_ITEM = " SELECT TOP 1 A.GID, A.BOOKID, A.INVOICENUM, A.CREATEUSER, A.CREATETIME, A.ISLOCK, A.ISDELETE, A.DELETEUSER, A.DELETETIME, A.ISMAKEOUT  FROM ch_fee_invoiceitems as A INNER JOIN ch_fee_invoicebooks as B ON A.BOOKID = B.GID  WHERE A.ISLOCK <> 1 AND A.ISDELETE <> 1 AND A.ISMAKEOUT <> 1 AND B.COMPANYID = @company_id ORDER BY INVOICENUM ASC ";
        /// <summary>
        /// 查询该发票本是否已经出票
        /// </summary>
        private string SQL_SELECT_INVOICE_BOOK_IS_EXIST_MAKEOUT = " SELECT COUNT(*) FROM ch_fee_invoiceitems WHERE BOOKID = @book_id AND ISMAKEOUT <> 0 AND ISDELETE <> 1";
        /// <summary>
        /// 作废发票本
        /// </summary>
        private string SQL_UPDATE_INVOICE_BOOK_VOID = "UPDATE ch_fee_invoicebooks SET ISDELETE = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE() WHERE GID = @gid";
        /// <summary>
        /// 作废项目列表
        /// </summary>
        private string SQL_UPDATE_INVOICE_ITEM_VOID = "UPDATE ch_fee_invoiceitems SET ISDELETE = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE() WHERE BOOKID = @book_id";
        /// <summary>
        /// 查询发票代码是否存在
        /// </summary>
        private string SQL_SELECT_INVOICE_BOOK_INVOICE_CODE = "SELECT COUNT(*) FROM ch_fee_invoicebooks WHERE INVOICECODE = @invoice_code and ISDELETE=0";

        #endregion


        #region GetCurrentBookItem 取得当前发票号
        /// <summary>
        /// 取得当前发票号
        /// </summary>
        /// <returns></returns>
        public InvoiceBookItemEntity GetCurrentBookItem(string tempCompanyID)
        {
            // Stays null when no row qualifies, and that null is what the caller receives when the
            // company has no usable number left.
            InvoiceBookItemEntity tempInvoiceBookItemEntity = null;
            // The company is the only filter; the 36-character size matches the other identifier
            // parameters in this class.
            SqlParameter parm = new SqlParameter(PARM_INVOICE_BOOK_COMPANY_ID, SqlDbType.VarChar, 36);
            parm.Value = tempCompanyID;
            // The query takes the TOP 1 item that is not locked, deleted or issued, from every
            // book of the company, ordered by INVOICENUM ascending. INVOICENUM is read as text, so
            // the order is by characters: equal-length numbers such as 00012 and 00100 sort
            // numerically. An item whose flags are NULL fails the <> 1 tests and is never picked.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_CURRENT_INVOICE_BOOK_ITEM, parm))
            {
                try
                {
                    // Because of TOP 1, this loop body runs at most once.
                    while (dataReader.Read())
                    {
                        tempInvoiceBookItemEntity = new InvoiceBookItemEntity();
                        // Each field is set only when its column is not NULL, and otherwise keeps
                        // the entity's default. Indexes 0 to 9 follow the SELECT list, so a column
                        // added to the query must be read at its matching index.
                        if (!dataReader.IsDBNull(0))
                        {
                            tempInvoiceBookItemEntity.GID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            tempInvoiceBookItemEntity.BookID = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            tempInvoiceBookItemEntity.InvoiceNum = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            tempInvoiceBookItemEntity.CreateUser = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            tempInvoiceBookItemEntity.CreateTime = dataReader.GetDateTime(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            tempInvoiceBookItemEntity.IsLock = dataReader.GetBoolean(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            tempInvoiceBookItemEntity.IsDelete = dataReader.GetBoolean(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            tempInvoiceBookItemEntity.DeleteUser = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            tempInvoiceBookItemEntity.DeleteTime = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            tempInvoiceBookItemEntity.IsMakeOut = dataReader.GetBoolean(9);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The using block still disposes the reader as the exception leaves the
                    // method.
                    throw ex;
                }
            }
            return tempInvoiceBookItemEntity;
        }
        #endregion GetCurrentBookItem 取得当前发票号结束

        #region 插入发票本数据操作

        #region InsertInvoiceBook 插入发票本数据操作
        /// <summary>
        /// 插入发票本数据操作
        /// </summary>
        /// <param name="tempInvoiceBookEntity"></param>
        /// <returns></returns>
        public int InsertInvoiceBook(InvoiceBookEntity tempInvoiceBookEntity)
        {
            // Returns 1 when the book and all its items were committed, and -4 when an item number
            // already exists; a database error is rethrown instead of returned.
            int result = 0;
            // Everything below shares this one transaction, so a failure or a duplicate leaves
            // neither the book nor any of its items in the tables.
            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    #region 批量插入发票本
                    // The parameter order must match the index assignments below; each size is the
                    // maximum length sent for that value.
                    SqlParameter[] insertInvoiceBookParms =
                    {
                        new SqlParameter(PARM_INVOICE_BOOK_GID , SqlDbType.VarChar , 36),
                        new SqlParameter(PARM_INVOICE_BOOK_NAME , SqlDbType.VarChar , 50),
                        new SqlParameter(PARM_INVOICE_BOOK_DESCRIPTION , SqlDbType.VarChar , 50),
                        new SqlParameter(PARM_INVOICE_BOOK_CREATE_USER , SqlDbType.VarChar , 36),
                        new SqlParameter(PARM_INVOICE_BOOK_INVOICE_CODE , SqlDbType.VarChar , 200),
                        new SqlParameter(PARM_INVOICE_BOOK_INVOICE_NUM_START , SqlDbType.VarChar , 200),
                        new SqlParameter(PARM_INVOICE_BOOK_INVOICE_NUM_END , SqlDbType.VarChar , 200),
                        new SqlParameter(PARM_INVOICE_BOOK_INVOICE_TOTAL , SqlDbType.Int),
                        new SqlParameter(PARM_INVOICE_BOOK_IS_LOCK , SqlDbType.Bit),
                        new SqlParameter(PARM_INVOICE_BOOK_IS_DELETE , SqlDbType.Bit),
                        new SqlParameter(PARM_INVOICE_BOOK_COMPANY_ID , SqlDbType.VarChar , 36),
                        new SqlParameter(PARM_INVOICE_BOOK_TYPE , SqlDbType.Int)
                    };
                    insertInvoiceBookParms[0].Value = tempInvoiceBookEntity.GID;
                    insertInvoiceBookParms[1].Value = tempInvoiceBookEntity.Name;
                    insertInvoiceBookParms[2].Value = tempInvoiceBookEntity.Description;
                    insertInvoiceBookParms[3].Value = tempInvoiceBookEntity.CreateUser;
                    insertInvoiceBookParms[4].Value = tempInvoiceBookEntity.InvoiceCode;
                    insertInvoiceBookParms[5].Value = tempInvoiceBookEntity.InvoiceNumStart;
                    insertInvoiceBookParms[6].Value = tempInvoiceBookEntity.InvoiceNumEnd;
                    insertInvoiceBookParms[7].Value = tempInvoiceBookEntity.InvoiceTotal;
                    insertInvoiceBookParms[8].Value = tempInvoiceBookEntity.IsLock;
                    insertInvoiceBookParms[9].Value = tempInvoiceBookEntity.IsDelete;
                    insertInvoiceBookParms[10].Value = tempInvoiceBookEntity.CompanyID;
                    insertInvoiceBookParms[11].Value = tempInvoiceBookEntity.Type;
                    // The book row is inserted first, and its CREATETIME comes from the database
                    // clock through GETDATE().
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_INSERT_INVOICE_BOOK , insertInvoiceBookParms);
                    #endregion 批量插入发票本 END

                    #region 批量插入发票本发票
                    // Both arrays are built once and reused for every item, with only their values
                    // replaced on each pass.
                    SqlParameter[] insertInvoiceBookItemParms =
                    {
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_GID , SqlDbType.VarChar , 36),
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_BOOK_ID , SqlDbType.VarChar , 36),
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_INVOICE_NUM , SqlDbType.VarChar , 200),
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_CREATE_USER , SqlDbType.VarChar , 36),
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_IS_LOCK , SqlDbType.Bit),
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_IS_DELETE , SqlDbType.Bit),
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_IS_MAKE_OUT , SqlDbType.Bit)
                    };
                    SqlParameter[] selectInvoiceBookItemParms =
                    {
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_INVOICE_NUM , SqlDbType.VarChar , 200)
                    };
                    // Each item's BOOKID comes from the item entity, not from the book's GID, so
                    // the caller must set it before calling.
                    foreach (InvoiceBookItemEntity tempInvoiceBookItemEntity in tempInvoiceBookEntity.InvoiceBookItemEntities)
                    {

                        selectInvoiceBookItemParms[0].Value = tempInvoiceBookItemEntity.InvoiceNum;
                        // The count runs inside the transaction and covers non-deleted items of
                        // every book and company. A number repeated within this same batch is
                        // therefore found once its first copy has been inserted. Example: for
                        // items 100, 101 and 100, the third check counts 1 and the whole insert is
                        // undone.
                        int countResult = (int)SqlHelper.ExecuteScalar(sqlTransaction, CommandType.Text, SQL_SELECT_SAME_INVOICE_NUM , selectInvoiceBookItemParms);
                        if (countResult > 0)
                        {
                            result = -4;
                            // Rolling back before returning discards the book row and any items
                            // already inserted; the finally block still closes the connection.
                            sqlTransaction.Rollback();
                            return result;
                        }
                        insertInvoiceBookItemParms[0].Value = tempInvoiceBookItemEntity.GID;
                        insertInvoiceBookItemParms[1].Value = tempInvoiceBookItemEntity.BookID;
                        insertInvoiceBookItemParms[2].Value = tempInvoiceBookItemEntity.InvoiceNum;
                        insertInvoiceBookItemParms[3].Value = tempInvoiceBookItemEntity.CreateUser;
                        insertInvoiceBookItemParms[4].Value = tempInvoiceBookItemEntity.IsLock;
                        insertInvoiceBookItemParms[5].Value = tempInvoiceBookItemEntity.IsDelete;
                        insertInvoiceBookItemParms[6].Value = tempInvoiceBookItemEntity.IsMakeOut;
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_INSERT_INVOICE_BOOK_ITEM , insertInvoiceBookItemParms);
                    }
                    #endregion 批量插入发票本发票 END
                    // The commit is reached only after every item passed its check and was
                    // inserted.
                    sqlTransaction.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // On any exception the transaction is rolled back and the exception
                    // propagates, so the caller gets the exception rather than a code.
                    sqlTransaction.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on every exit path, including the early -4 return.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
        #endregion InsertInvoiceBook 插入发票本数据操作 END

        #endregion 插入发票本数据操作 END

        #region 删除发票本

        #region DeleteInvoiceBook 删除发票本
        /// <summary>
        /// 删除发票本
        /// </summary>
        /// <param name="tempInvoiceBookGID"></param>
        /// <param name="tempUserID"></param>
        /// <returns></returns>
        public int DeleteInvoiceBook(string tempInvoiceBookGID, string tempUserID)
        {
            // Returns 1 when the book was voided, and 2 when it was left unchanged because one of
            // its items has been issued; errors are rethrown.
            int result = 0;
            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int exist = 0;
                    #region 判断这个发票本是否已经出票
                    SqlParameter[] isExistMakeOutParms =
                    {
                        new SqlParameter(PARM_INVOICE_BOOK_ITEM_BOOK_ID , SqlDbType.VarChar , 36)
                    };
                    isExistMakeOutParms[0].Value = tempInvoiceBookGID;
                    // Counts this book's non-deleted items whose ISMAKEOUT is set; any count above
                    // zero blocks the void.
                    exist = (int)SqlHelper.ExecuteScalar(sqlTransaction, CommandType.Text, SQL_SELECT_INVOICE_BOOK_IS_EXIST_MAKEOUT , isExistMakeOutParms);
                    #endregion 判断这个发票本是否已经出票 END
                    // Items are voided before the book, both in the same transaction, so they
                    // commit or roll back together. A GID that matches no book and no items
                    // updates no rows and still yields 1.
                    if (exist == 0)
                    {
                        #region 批量更新发票本列表
                        SqlParameter[] updateInvoiceBookItemParms =
                        {
                            new SqlParameter(PARM_INVOICE_BOOK_ITEM_DELETE_USER , SqlDbType.VarChar , 36),
                            new SqlParameter(PARM_INVOICE_BOOK_ITEM_BOOK_ID , SqlDbType.VarChar , 36)
                        };
                        updateInvoiceBookItemParms[0].Value = tempUserID;
                        updateInvoiceBookItemParms[1].Value = tempInvoiceBookGID;
                        // Marks every item of the book as deleted, recording the user and the
                        // database time.
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_UPDATE_INVOICE_ITEM_VOID, updateInvoiceBookItemParms);
                        #endregion 批量更新发票本列表 END

                        #region 更新发票本
                        SqlParameter[] updateInvoiceBookParms =
                        {
                            new SqlParameter(PARM_INVOICE_BOOK_DELETE_USER , SqlDbType.VarChar , 36),
                            new SqlParameter(PARM_INVOICE_BOOK_GID , SqlDbType.VarChar , 36)
                        };
                        updateInvoiceBookParms[0].Value = tempUserID;
                        updateInvoiceBookParms[1].Value = tempInvoiceBookGID;
                        // Then marks the book itself as deleted in the same way.
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, SQL_UPDATE_INVOICE_BOOK_VOID ,updateInvoiceBookParms);
                        #endregion 更新发票本 END
                    }
                    // Committed in both branches; when the void is refused, the transaction holds
                    // only the count query.
                    sqlTransaction.Commit();
                    if (exist > 0)
                    {
                        result = 2;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                catch (Exception ex)
                {
                    result = -1;
                    // The rollback undoes any item updates already made, and then the exception
                    // propagates to the caller.
                    sqlTransaction.Rollback();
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
        #endregion DeleteInvoiceBook 删除发票本 END

        #endregion 删除发票本 END

        #region 发票本相关查询

        #region GetInvoiceBookByGID 通过GID号得到发票本对象实体
        /// <summary>
        /// 通过GID号得到发票本对象实体
        /// </summary>
        /// <param name="tempInvoiceBookGID"></param>
        /// <returns></returns>
        public InvoiceBookEntity GetInvoiceBookByGID(string tempInvoiceBookGID)
        {
            // Null is returned when no book has this GID; a deleted book is still returned, with
            // IsDelete set.
            InvoiceBookEntity tempInvoiceBookEntity = null;
            SqlParameter parm = new SqlParameter(PARM_INVOICE_BOOK_GID, SqlDbType.VarChar, 36);
            parm.Value = tempInvoiceBookGID;
            // The reader runs on its own connection from the connection string, outside any
            // transaction.
            using ( SqlDataReader dataReader =SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_INVOICE_BOOK_BY_GID , parm))
            {
                try
                {
                    // Each pass builds a new entity, so if several rows matched, the last one read
                    // would be returned.
                    while (dataReader.Read())
                    {
                        tempInvoiceBookEntity = new InvoiceBookEntity();
                        // Indexes 0 to 16 follow the SELECT list, where TYPE comes before
                        // COMPANYID; a NULL column leaves the entity's default.
                        if (!dataReader.IsDBNull(0))
                        {
                            tempInvoiceBookEntity.GID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            tempInvoiceBookEntity.Name = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            tempInvoiceBookEntity.Description = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            tempInvoiceBookEntity.CreateUser = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            tempInvoiceBookEntity.CreateTime = dataReader.GetDateTime(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            tempInvoiceBookEntity.ModifiedUser = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            tempInvoiceBookEntity.ModifiedTime = dataReader.GetDateTime(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            tempInvoiceBookEntity.InvoiceCode = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            tempInvoiceBookEntity.InvoiceNumStart = dataReader.GetString(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            tempInvoiceBookEntity.InvoiceNumEnd = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            tempInvoiceBookEntity.InvoiceTotal = dataReader.GetInt32(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            tempInvoiceBookEntity.IsLock = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            tempInvoiceBookEntity.IsDelete = dataReader.GetBoolean(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            tempInvoiceBookEntity.DeleteUser = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            tempInvoiceBookEntity.DeleteTime = dataReader.GetDateTime(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            tempInvoiceBookEntity.Type = dataReader.GetInt32(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            tempInvoiceBookEntity.CompanyID = dataReader.GetString(16);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return tempInvoiceBookEntity;

        }
        #endregion GetInvoiceBookByGID 通过GID号得到发票本对象实体 END
        #endregion 发票本相关查询 END


        #region GetExcuteSql 查询DataSet的SQL语句
        /// <summary>
        /// 查询DataSet的SQL语句
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns>ds数据数据集合</returns>
         public DataSet GetExcuteSql(String strSql)
        {
            // Runs the caller's text unchanged as a command and returns every result set it
            // produces; the empty DataSet created first is replaced by the helper's result.
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #endregion


         /// <summary>
         /// 验证发票代码是否重复
         /// </summary>
         /// <returns>大于0 代表 重复</returns>
         public int ValidateInvoiceCode(string tempInvoiceCode)
         {

             // Only books with ISDELETE equal to 0 are counted, so a voided book does not block
             // reuse of its code. InsertInvoiceBook checks item numbers but not codes, so this
             // check must be called separately before inserting.
             int iRet = 0;
             // The connection is disposed when the block ends, after the helper has used it for
             // the scalar query.
             using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
             {
                 SqlParameter[] selectInvoiceBookItemParms =
                    {
                        new SqlParameter(PARM_INVOICE_BOOK_INVOICE_CODE , SqlDbType.VarChar , 200)
                    };
                 selectInvoiceBookItemParms[0].Value = tempInvoiceCode;
                 // COUNT(*) always yields one integer, so the cast holds; any value above 0 means
                 // the code is already taken.
                 iRet = (int)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_INVOICE_BOOK_INVOICE_CODE, selectInvoiceBookItemParms);
             }
             return iRet;
                 
             
         }
    }
    #endregion 发票本数据源类 END
}
