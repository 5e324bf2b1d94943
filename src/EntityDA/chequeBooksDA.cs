/*
 * Reads and writes cheque books and their single cheques in the ch_fee_chequebooks and
 * ch_fee_Chequeitems tables through SqlHelper, using parameterised text commands. Each private
 * string holds either SQL text or a placeholder name used by that SQL, and the methods build
 * SqlParameter arrays from them. One lookup loads a single book by GID, another picks the next
 * usable cheque item, and the insert writes a book plus all its items in one transaction, refusing
 * any cheque number already stored. The instance keeps no state beyond these fixed strings, so the
 * methods can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
using CalbeRo;
namespace CalbeRo.EntityDA
{
    public class ChequeBooksDA
    {
        #region// 变量声明 (sql语句 & 参数声明)
        #region // chequeBooks参数声明
        private string PARM_Cheque_BOOK_GID = "@gid";
        private string PARM_Cheque_BOOK_NAME = "@name";
        private string PARM_Cheque_BOOK_DESCRIPTION = "@description";
        private string PARM_Cheque_BOOK_CREATE_USER = "@create_user";
        private string PARM_Cheque_BOOK_Cheque_CODE = "@Cheque_code";
        private string PARM_Cheque_BOOK_Cheque_NUM_START = "@Cheque_num_start";
        private string PARM_Cheque_BOOK_Cheque_NUM_END = "@Cheque_num_end";
        private string PARM_Cheque_BOOK_Cheque_TOTAL = "@Cheque_total";
        private string PARM_Cheque_BOOK_IS_LOCK = "@is_lock";
        private string PARM_Cheque_BOOK_COMPANY_ID = "@company_id";
        private string PARM_Cheque_BOOK_TYPE = "@type";

        #endregion

        #region // chequeItem 参数声明
        private string PARM_Cheque_BOOK_ITEM_GID = "@gid";
        private string PARM_Cheque_BOOK_ITEM_BOOK_ID = "@book_id";
        private string PARM_Cheque_BOOK_ITEM_Cheque_NUM = "@Cheque_num";
        private string PARM_Cheque_BOOK_ITEM_CREATE_USER = "@create_user";
        private string PARM_Cheque_BOOK_ITEM_IS_LOCK = "@is_lock";
        private string PARM_Cheque_BOOK_ITEM_IS_MAKE_OUT = "@is_makeout";
        #endregion

        #region // sql语句定义
        /// <summary>
        /// Column order here fixes the reader indexes in GetChequeBookByGID: GID is 0, TYPE 15,
        /// COMPANYID 16 and CURRENCY 17, so adding or moving a column means renumbering those
        /// reads.
        /// </summary>
        private string SQL_SELECT_Cheque_BOOK_BY_GID =
            " SELECT GID, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, " +
            " CHEQUECODE, CHEQUENUMSTART, CHEQUENUMEND, CHEQUETOTAL, ISLOCK, ISDELETE, DELETEUSER, DELETETIME,TYPE,COMPANYID,CURRENCY FROM ch_fee_chequebooks" +
            " WHERE GID = @gid ";

        private string SQL_INSERT_Cheque_BOOK =
            " INSERT INTO ch_fee_chequebooks(GID,NAME,DESCRIPTION,CREATEUSER,CREATETIME," +
            "CHEQUECODE,CHEQUENUMSTART,CHEQUENUMEND,CHEQUETOTAL,ISLOCK,COMPANYID,TYPE,CURRENCY) " +
            " VALUES(@gid,@name,@description,@create_user,GETDATE()," +
            " @Cheque_code,@Cheque_num_start,@Cheque_num_end,@Cheque_total,@is_lock,@company_id,@type,@CURRENCY) ";

        /// <summary>
        /// Each new item starts with MAKEOUTUSER as an empty string rather than NULL, and its
        /// creation time is set by the server.
        /// </summary>
        private string SQL_INSERT_Cheque_BOOK_ITEM =
            " INSERT INTO ch_fee_Chequeitems(GID, BOOKID,ChequeNUM, CREATEUSER, CREATETIME, ISLOCK, ISMAKEOUT,MAKEOUTUSER) " +
            " VALUES(@gid,@book_id,@Cheque_num,@create_user,GETDATE(),@is_lock,@is_makeout,'')";

        /// <summary>
        /// The count covers every book, so a cheque number must be unique across the whole table,
        /// not only within its own book.
        /// </summary>
        private string SQL_SELECT_SAME_Cheque_NUM =
            " SELECT COUNT(*) FROM ch_fee_Chequeitems WHERE ChequeNUM = @Cheque_num";

        /// <summary>
        /// Picks the lowest-numbered item that is not locked, deleted or made out, across all
        /// books; rows where any of those flags is NULL are also excluded, since NULL &lt;&gt; 1 is
        /// not true. ChequeNUM sorts as text, so 000009 comes before 000010 at equal width, but 10
        /// comes before 9.
        /// </summary>
        private string SQL_SELECT_CURRENT_Cheque_BOOK_ITEM =
            " SELECT TOP 1 GID, BOOKID, ChequeNUM, CREATEUSER, CREATETIME, ISLOCK, ISDELETE, " +
            "DELETEUSER, DELETETIME, ISMAKEOUT,MAKEOUTUSER,MAKEOUTTIME FROM ch_fee_Chequeitems " +
            " WHERE ISLOCK <> 1 AND ISDELETE <> 1 AND ISMAKEOUT <> 1 ORDER BY ChequeNUM ASC ";
        #endregion

        #endregion

        /// <summary>
        /// UI层查询唯一条数据
        /// </summary>
        /// <param name="tempChequeBookGID"></param>
        /// <returns></returns>
        public ChequeBooksEntity GetChequeBookByGID(string tempChequeBookGID)
        {
            //构造查询条件 && 构建返回值
            ChequeBooksEntity temp = null;
            // A length of 36 is the GID width used throughout the class, enough for a hyphenated
            // GUID string.
            SqlParameter[] termArray = new SqlParameter[]
                {
                    new SqlParameter(PARM_Cheque_BOOK_GID,System.Data.SqlDbType.VarChar,36)
                };

            termArray[0].Value = tempChequeBookGID;

            //执行查询
            SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                                                            System.Data.CommandType.Text,
                                                                            SQL_SELECT_Cheque_BOOK_BY_GID,
                                                                            termArray);
            //从dr中赋值给temp
            try
            {
                // The loop keeps whichever row is read last; when no row matches the GID it never
                // runs and the method returns null.
                while (dr.Read())
                {
                    #region  构建返回值 chequeData

                    // A new entity is made per row, and any NULL column is skipped, leaving that
                    // property at the entity's default.
                    temp = new ChequeBooksEntity();

                    #region  构建返回值 chequeData
                    //GID, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,
                    if (!dr.IsDBNull(0)) temp.GID = dr.GetString(0);

                    if (!dr.IsDBNull(1)) temp.Name = dr.GetString(1);

                    if (!dr.IsDBNull(2)) temp.Description = dr.GetString(2);

                    if (!dr.IsDBNull(3)) temp.CreateUser = dr.GetString(3);
                    
                    if (!dr.IsDBNull(4)) temp.CreateTime = dr.GetDateTime(4);
                    
                    if (!dr.IsDBNull(5)) temp.ModifiedUser = dr.GetString(5);
                    
                    if (!dr.IsDBNull(6)) temp.ModifiedTime = dr.GetDateTime(6);

                    //CHEQUECODE, CHEQUENUMSTART, CHEQUENUMEND, CHEQUETOTAL, ISLOCK, ISDELETE, DELETEUSER, DELETETIME
                    if (!dr.IsDBNull(7)) temp.CHEQUECODE = dr.GetString(7);
                    
                    // Start and end numbers are read as strings, while the total at index 10 is
                    // read as Int32.
                    if (!dr.IsDBNull(8)) temp.CHEQUENUMSTART = dr.GetString(8);
                    
                    if (!dr.IsDBNull(9)) temp.CHEQUENUMEND = dr.GetString(9);
                    
                    if (!dr.IsDBNull(10)) temp.CHEQUETOTAL = dr.GetInt32(10);
                    
                    // GetBoolean needs a bit column; any other SQL type at this index throws
                    // InvalidCastException when the row is read.
                    if (!dr.IsDBNull(11)) temp.IsLock = dr.GetBoolean(11);
                    
                    if (!dr.IsDBNull(12)) temp.IsDelete = dr.GetBoolean(12);
                    
                    if (!dr.IsDBNull(13)) temp.DeleteUser = dr.GetString(13);
                    
                    if (!dr.IsDBNull(14)) temp.DeleteTime = dr.GetDateTime(14);
                    if (!dr.IsDBNull(15)) temp.Type = dr.GetInt32(15); 
                    if (!dr.IsDBNull(16)) temp.CompanyID = dr.GetString(16); 
                    if (!dr.IsDBNull(17)) temp.CURRENCY = dr.GetString(17); 
                    #endregion

                    #endregion
                }

            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Closing in finally releases the reader even when a read or cast throws.
                dr.Close();
                dr.Dispose();
            }

            return temp;
        }

        // 获取当前当前使用票据空白
        public ChequeItemsEntity GetCurrentBookItem()
        {

            ChequeItemsEntity temp = null;
            // The query takes no parameters, and the using block disposes the reader whether
            // reading ends normally or throws.
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, System.Data.CommandType.Text, SQL_SELECT_CURRENT_Cheque_BOOK_ITEM))
            {
                try
                {
                    #region // 获取数据记录
                    // TOP 1 returns at most one row, so the result is that item or null when no
                    // item qualifies.
                    while (dr.Read())
                    {
                        temp = new ChequeItemsEntity();

                        if (!dr.IsDBNull(0)) temp.GID = dr.GetString(0);

                        if (!dr.IsDBNull(1)) temp.BookID = dr.GetString(1);
                        
                        if (!dr.IsDBNull(2)) temp.ChequeNum = dr.GetString(2);
                        
                        if (!dr.IsDBNull(3)) temp.CreateUser = dr.GetString(3);
                        
                        if (!dr.IsDBNull(4)) temp.CreateTime = dr.GetDateTime(4);
                        
                        if (!dr.IsDBNull(5)) temp.IsLock = dr.GetBoolean(5);
                        
                        if (!dr.IsDBNull(6)) temp.IsDelete = dr.GetBoolean(6);
                        
                        if (!dr.IsDBNull(7)) temp.DeleteUser = dr.GetString(7);
                        
                        if (!dr.IsDBNull(8)) temp.DeleteTime = dr.GetDateTime(8);
                        
                        if (!dr.IsDBNull(9)) temp.IsMakeOut = dr.GetBoolean(9);
                        // Items created by InsertChequeBook store an empty string here, so
                        // MAKEOUTUSER comes back empty rather than unset.
                        if (!dr.IsDBNull(10)) temp.MAKEOUTUSER = dr.GetString(10);
                        if (!dr.IsDBNull(11)) temp.MAKEOUTTIME = dr.GetDateTime(11);
                    }
                    #endregion
                }
                catch (System.Exception e)
                {
                    throw e;
                }
                
            }

            return temp;
        }

        // 添加新票据
        public int InsertChequeBook(ChequeBooksEntity tempChequeBooksEntity)
        {
            //构造返回值	=  -1 表示有异常  =1 表示正常
            int result = 0;
            // One transaction covers the book row and all its items, so a failure on any item,
            // including a duplicate number, also undoes the book insert.
            using (SqlTransaction resultTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                #region // 数据保存
                try
                {
                    #region // insert cheque book data

                    SqlParameter[] BookIN_Array = new SqlParameter[]
                {
                    new SqlParameter(PARM_Cheque_BOOK_GID,System.Data.SqlDbType.VarChar,36),//0
					new SqlParameter(PARM_Cheque_BOOK_NAME,System.Data.SqlDbType.VarChar,50),//1
					new SqlParameter(PARM_Cheque_BOOK_DESCRIPTION,System.Data.SqlDbType.VarChar,50),//2
					new SqlParameter(PARM_Cheque_BOOK_CREATE_USER,System.Data.SqlDbType.VarChar,36),//3
					new SqlParameter(PARM_Cheque_BOOK_Cheque_CODE,System.Data.SqlDbType.VarChar,200),//4
					new SqlParameter(PARM_Cheque_BOOK_Cheque_NUM_START,System.Data.SqlDbType.VarChar,200),//5
					new SqlParameter(PARM_Cheque_BOOK_Cheque_NUM_END,System.Data.SqlDbType.VarChar,200),//6
					new SqlParameter(PARM_Cheque_BOOK_Cheque_TOTAL,System.Data.SqlDbType.Int),//7
					new SqlParameter(PARM_Cheque_BOOK_IS_LOCK,System.Data.SqlDbType.Bit),//8
                     new SqlParameter(PARM_Cheque_BOOK_COMPANY_ID,System.Data.SqlDbType.VarChar,36),//9
                     new SqlParameter(PARM_Cheque_BOOK_TYPE,System.Data.SqlDbType.Int),//type
                     new SqlParameter("@CURRENCY",System.Data.SqlDbType.VarChar,20),

              
                };
                    #region // prepare to insert book data
                    // Values follow the array's index order; a C# null, such as an unset
                    // Description, is not DBNull.Value, so ADO.NET treats that parameter as not
                    // supplied and the insert fails.
                    BookIN_Array[0].Value = tempChequeBooksEntity.GID;
                    BookIN_Array[1].Value = tempChequeBooksEntity.Name;
                    BookIN_Array[2].Value = tempChequeBooksEntity.Description;
                    BookIN_Array[3].Value = tempChequeBooksEntity.CreateUser;
                    BookIN_Array[4].Value = tempChequeBooksEntity.CHEQUECODE;
                    BookIN_Array[5].Value = tempChequeBooksEntity.CHEQUENUMSTART;
                    BookIN_Array[6].Value = tempChequeBooksEntity.CHEQUENUMEND;
                    BookIN_Array[7].Value = tempChequeBooksEntity.CHEQUETOTAL;
                    BookIN_Array[8].Value = tempChequeBooksEntity.IsLock;
                    BookIN_Array[9].Value = tempChequeBooksEntity.CompanyID;
                    BookIN_Array[10].Value = tempChequeBooksEntity.Type;
                    BookIN_Array[11].Value = tempChequeBooksEntity.CURRENCY;


                    #endregion
                    // The book row is written before any item, inside resultTran.
                    SqlHelper.ExecuteNonQuery(resultTran, System.Data.CommandType.Text, SQL_INSERT_Cheque_BOOK, BookIN_Array);
                    #endregion

                   

                    #region // insert ch_fee_Chequeitems

                    SqlParameter[] ItemIN_Array = new SqlParameter[]
                {
					new SqlParameter(PARM_Cheque_BOOK_ITEM_GID,System.Data.SqlDbType.VarChar,36),//0
                    new SqlParameter(PARM_Cheque_BOOK_ITEM_BOOK_ID,System.Data.SqlDbType.VarChar,36),//1
					new SqlParameter(PARM_Cheque_BOOK_ITEM_Cheque_NUM,System.Data.SqlDbType.VarChar,200),//2
					new SqlParameter(PARM_Cheque_BOOK_ITEM_CREATE_USER,System.Data.SqlDbType.VarChar,36),//3
					new SqlParameter(PARM_Cheque_BOOK_ITEM_IS_LOCK,System.Data.SqlDbType.Bit),//4
					new SqlParameter(PARM_Cheque_BOOK_ITEM_IS_MAKE_OUT,System.Data.SqlDbType.Bit),//5
              
                };
                    #region // Item 中重复性判断
                    // Holds only the cheque number for the duplicate check; resultCheck points at
                    // this same array.
                    SqlParameter[] CheckItemNUMIN_Array = new SqlParameter[]
                    {
                        new SqlParameter(PARM_Cheque_BOOK_ITEM_Cheque_NUM,System.Data.SqlDbType.VarChar,200),//2
                    };
                    SqlParameter[] resultCheck;
                    int checkItemCount;
                    #endregion
                    #region // prepare to insert ch_fee_Chequeitems data
                    // Each item's BookID comes from the item itself, not from the book's GID, so
                    // the caller must set it to match before calling. An empty collection inserts
                    // the book alone.
                    foreach (ChequeItemsEntity currentChequeItems in tempChequeBooksEntity.ChequeItemsEntities)
                    {
                        #region // insert cheque item data
                        CheckItemNUMIN_Array[0].Value = currentChequeItems.ChequeNum;
                        resultCheck = CheckItemNUMIN_Array;

                        // The count runs inside the transaction, so it also sees items inserted
                        // earlier in this loop; two items sharing a number in one call fail on the
                        // second. COUNT(*) yields an int, so the cast holds.
                        checkItemCount = (int)SqlHelper.ExecuteScalar(resultTran, System.Data.CommandType.Text, SQL_SELECT_SAME_Cheque_NUM, resultCheck);
                        if (checkItemCount > 0)
                        {
                            // Throwing jumps to the catch block, which rolls back everything
                            // written so far and passes the exception to the caller.
                            throw new System.Exception();
                        }
                        // ItemIN_Array is reused for every item, and all six values are
                        // overwritten before each insert, so nothing carries over from the
                        // previous item.
                        ItemIN_Array[0].Value = currentChequeItems.GID;
                        ItemIN_Array[1].Value = currentChequeItems.BookID;
                        ItemIN_Array[2].Value = currentChequeItems.ChequeNum;
                        ItemIN_Array[3].Value = currentChequeItems.CreateUser;
                        ItemIN_Array[4].Value = currentChequeItems.IsLock;
                        ItemIN_Array[5].Value = currentChequeItems.IsMakeOut;


                        SqlHelper.ExecuteNonQuery(resultTran, System.Data.CommandType.Text, SQL_INSERT_Cheque_BOOK_ITEM, ItemIN_Array);
                        #endregion
                    }
                    #endregion
                    #endregion

                    // Commit happens only after every item is inserted; the method then returns 1,
                    // and on any failure it rethrows instead of returning.
                    resultTran.Commit();
                    result = 1;
                }
                catch (System.Exception ex)
                {
                    result = -1;
                    // Rollback undoes the book row and any items already written in this
                    // transaction.
                    resultTran.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    //关闭连接
                    SqlHelper.CloseConnection();
                }
                #endregion

            }

            return result;
        }

        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, System.Data.CommandType.Text, strSql);
            return ds;
        }

        // 删除 票据
        public int DeleteChequeBook(string tempBookID)
        {
            int result = 0;

         
            return result;
        }
    }
}
