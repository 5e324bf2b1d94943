/*
 * Reads and writes rows of the op_apply table through the WebSqlHelper.SqlHelper static methods,
 * all against ConnectionStringLocalTransaction. Add and Update bind most columns as typed
 * parameters. The three date columns are instead spliced into the SQL text, and only when they
 * hold a real date. Each successful Add, Update or Delete then writes one row into sys_log naming
 * the record's CUSTNO and the acting user. Delete calls GetModel first, because the log text needs
 * the CUSTNO of the row being removed. GetList and GetRateListByCondition return DataSets built
 * from caller-supplied SQL fragments or full statements.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:OpApplyDA
    /// </summary>
    public class OpApplyDA
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(OpApplyEntity model)
        {
            // Each name here must match an @ placeholder in the insert text below. The array order
            // matters only to the index assignments that follow, so adding a column means changing
            // both the array and the indices.
            SqlParameter[] parameters = {
                    new SqlParameter("@GID", SqlDbType.VarChar,36),
                    new SqlParameter("@STORAGENAMENEW", SqlDbType.VarChar,100),
                    new SqlParameter("@PKGS", SqlDbType.Int,4),
                    new SqlParameter("@KGS", SqlDbType.Decimal,9),
                    new SqlParameter("@NETWEIGHT", SqlDbType.Decimal,9),
                    new SqlParameter("@UNITOFWEIGHT", SqlDbType.VarChar,10),
                    new SqlParameter("@CBM", SqlDbType.Decimal,9),
                    new SqlParameter("@IMPORTVALUE", SqlDbType.Decimal,9),
                    new SqlParameter("@UNITPRICE", SqlDbType.Decimal,9),
                    new SqlParameter("@CURRENCY", SqlDbType.VarChar,20),
                    new SqlParameter("@CUSTOMSER", SqlDbType.VarChar,20),
                    new SqlParameter("@BSNO", SqlDbType.VarChar,100),
                    new SqlParameter("@CUSTOMNO", SqlDbType.VarChar,1024),
                    new SqlParameter("@REMARK", SqlDbType.VarChar,1024),
                    new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
                    new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
                    new SqlParameter("@CUSTNO", SqlDbType.VarChar,30),
                    new SqlParameter("@INSPECTIONNO", SqlDbType.VarChar,20),
                    new SqlParameter("@CUSTOMTYPE", SqlDbType.VarChar,10),
                    new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
                    new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20),
                    new SqlParameter("@STORAGENAME", SqlDbType.VarChar,100),
                    new SqlParameter("@ACCDATE", SqlDbType.VarChar,7)};
            parameters[0].Value = model.GID;
            parameters[1].Value = model.STORAGENAMENEW;
            parameters[2].Value = model.PKGS;
            parameters[3].Value = model.KGS;
            parameters[4].Value = model.NETWEIGHT;
            parameters[5].Value = model.UNITOFWEIGHT;
            parameters[6].Value = model.CBM;
            parameters[7].Value = model.IMPORTVALUE;
            parameters[8].Value = model.UNITPRICE;
            parameters[9].Value = model.CURRENCY;
            parameters[10].Value = model.CUSTOMSER;
            parameters[11].Value = model.BSNO;
            parameters[12].Value = model.CUSTOMNO;
            parameters[13].Value = model.REMARK;
            parameters[14].Value = model.CREATEUSER;
            parameters[15].Value = model.MODIFIEDUSER;
            parameters[16].Value = model.CUSTNO;
            parameters[17].Value = model.INSPECTIONNO;
            parameters[18].Value = model.CUSTOMTYPE;
            parameters[19].Value = model.CUSTOMERNAME;
            parameters[20].Value = model.CLIENTNAMEOLD;
            parameters[21].Value = model.STORAGENAME;
            parameters[22].Value = model.ACCDATE;
            // These hold column/value pairs for the optional dates. Odd numbers hold the column
            // name with a trailing comma, and even numbers hold the quoted value with a trailing
            // comma. 1/2 are UPDATETIME, 3/4 are CUSTOMDATE and 5/6 are BSDATE.
            string params1, params2, params3, params4, params5, params6;
            // A date whose text contains "0001", as an unset DateTime (year 0001) does, is left
            // out of both lists, so the insert never names that column. For example, UPDATETIME
            // unset gives params1 = params2 = "", while a set date gives "UPDATETIME," and "'<date
            // text>',".
            if (model.UPDATETIME.ToString().IndexOf("0001") > -1)
            {
                params1 = "";
                params2 = "";
            }
            else
            {
                params1 = "UPDATETIME,";
                params2 = "'" + model.UPDATETIME.ToString() + "',";
            }
            if (model.CUSTOMDATE.ToString().IndexOf("0001") > -1)
            {
                params3 = "";
                params4 = "";
            }
            else
            {
                params3 = "CUSTOMDATE,";
                params4 = "'" + model.CUSTOMDATE.ToString() + "',";
            }
            if (model.BSDATE.ToString().IndexOf("0001") > -1)
            {
                params5 = "";
                params6 = "";
            }
            else
            {
                  params5="BSDATE,";
                  params6 = "'" + model.BSDATE.ToString() + "',";
            }
        
            // The {n} slots sit so that {0}{2} and {1}{3} line up in the column list and the value
            // list, and {4} lines up with {5}. Moving one slot without its partner would shift
            // every value into the wrong column. CREATETIME and MODIFIEDTIME take the server's
            // getdate().
            string sqlStr = string.Format(@"insert into op_apply(GID,STORAGENAMENEW,PKGS,KGS,NETWEIGHT,UNITOFWEIGHT,CBM,IMPORTVALUE,UNITPRICE,CURRENCY,CUSTOMSER,BSNO,CUSTOMNO,{0}{2}REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,CUSTNO,{4}INSPECTIONNO,CUSTOMTYPE,CUSTOMERNAME,CLIENTNAMEOLD,STORAGENAME,ACCDATE) values (@GID,@STORAGENAMENEW,@PKGS,@KGS,@NETWEIGHT,@UNITOFWEIGHT,@CBM,@IMPORTVALUE,@UNITPRICE,@CURRENCY,@CUSTOMSER,@BSNO,@CUSTOMNO,{1}{3}@REMARK,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),@CUSTNO,{5}@INSPECTIONNO,@CUSTOMTYPE,@CUSTOMERNAME,@CLIENTNAMEOLD,@STORAGENAME,@ACCDATE) ",params1,params2,params3,params4,params5,params6);

            // This becomes 1 when the insert affected a row and -1 otherwise; the method returns
            // no other value.
            int retVal = 0;
            using (SqlConnection conn = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                int temp = WebSqlHelper.SqlHelper.ExecuteNonQuery(conn,CommandType.Text, sqlStr, parameters);
                // A positive affected-row count counts as success. Only then is the audit row
                // written.
                if (temp > 0)
                {
                    retVal = 1;
                  
                    // Single quotes in CUSTNO and MODIFIEDUSER are doubled so they stay inside the
                    // SQL string literals of this concatenated statement.
                    string sqlstr = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('增加信息','增加操作','添加委托编号为“" + model.CUSTNO.ToString().Replace("'", "''") + "”的报关及货转信息','" + model.MODIFIEDUSER.ToString().Replace("'", "''") + "')";
                    // The log insert runs on its own connection string call, and its bool result
                    // is not checked, so retVal stays 1 whatever it returns.
                    bool SaveLog = WebSqlHelper.SqlHelper.ExecuteSqlCommand(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, sqlstr);
                }
                else
                {
                    // This covers an insert that ran but reported zero affected rows.
                    retVal = -1;
                }
            }
            // The caller gets 1 after a successful insert and -1 otherwise.
            return retVal;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(OpApplyEntity model)
        {
            // This list has no CREATEUSER parameter, so an update never changes who created the
            // row. It is one shorter than Add's list, so every index below is shifted by one from
            // Add after REMARK.
            SqlParameter[] parameters = {
                    new SqlParameter("@GID", SqlDbType.VarChar,36),
                    new SqlParameter("@STORAGENAMENEW", SqlDbType.VarChar,100),
                    new SqlParameter("@PKGS", SqlDbType.Int,4),
                    new SqlParameter("@KGS", SqlDbType.Decimal,9),
                    new SqlParameter("@NETWEIGHT", SqlDbType.Decimal,9),
                    new SqlParameter("@UNITOFWEIGHT", SqlDbType.VarChar,10),
                    new SqlParameter("@CBM", SqlDbType.Decimal,9),
                    new SqlParameter("@IMPORTVALUE", SqlDbType.Decimal,9),
                    new SqlParameter("@UNITPRICE", SqlDbType.Decimal,9),
                    new SqlParameter("@CURRENCY", SqlDbType.VarChar,20),
                    new SqlParameter("@CUSTOMSER", SqlDbType.VarChar,20),
                    new SqlParameter("@BSNO", SqlDbType.VarChar,100),
                    new SqlParameter("@CUSTOMNO", SqlDbType.VarChar,1024),
                    new SqlParameter("@REMARK", SqlDbType.VarChar,1024),
                    new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
                    new SqlParameter("@CUSTNO", SqlDbType.VarChar,30),
                    new SqlParameter("@INSPECTIONNO", SqlDbType.VarChar,20),
                    new SqlParameter("@CUSTOMTYPE", SqlDbType.VarChar,10),
                    new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
                    new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20),
                    new SqlParameter("@STORAGENAME", SqlDbType.VarChar,100),
                    new SqlParameter("@ACCDATE", SqlDbType.VarChar,7)};
            parameters[0].Value = model.GID;
            parameters[1].Value = model.STORAGENAMENEW;
            parameters[2].Value = model.PKGS;
            parameters[3].Value = model.KGS;
            parameters[4].Value = model.NETWEIGHT;
            parameters[5].Value = model.UNITOFWEIGHT;
            parameters[6].Value = model.CBM;
            parameters[7].Value = model.IMPORTVALUE;
            parameters[8].Value = model.UNITPRICE;
            parameters[9].Value = model.CURRENCY;
            parameters[10].Value = model.CUSTOMSER;
            parameters[11].Value = model.BSNO;
            parameters[12].Value = model.CUSTOMNO;
            parameters[13].Value = model.REMARK;
            parameters[14].Value = model.MODIFIEDUSER;
            parameters[15].Value = model.CUSTNO;
            parameters[16].Value = model.INSPECTIONNO;
            parameters[17].Value = model.CUSTOMTYPE;
            parameters[18].Value = model.CUSTOMERNAME;
            parameters[19].Value = model.CLIENTNAMEOLD;
            parameters[20].Value = model.STORAGENAME;
            parameters[21].Value = model.ACCDATE;
            // Only the SET fragments are needed here, since name and value sit together. Each
            // fragment ends with a comma because a fixed assignment always follows it.
            string params1, params3, params5;
            // As in Add, an unset date (text containing "0001") produces no fragment, so the
            // stored column value is kept rather than overwritten.
            if (model.UPDATETIME.ToString().IndexOf("0001") > -1)
            { params1 = ""; }
            else
            { params1 = "UPDATETIME='" + model.UPDATETIME.ToString() + "',"; }
            if (model.CUSTOMDATE.ToString().IndexOf("0001") > -1)
            { params3 = ""; }
            else
            { params3 = "CUSTOMDATE='" + model.CUSTOMDATE.ToString() + "',"; }
            if (model.BSDATE.ToString().IndexOf("0001") > -1)
            { params5 = ""; }
            else
            { params5 = "BSDATE='" + model.BSDATE.ToString() + "',"; }   

            // GID is the only key in the WHERE clause. MODIFIEDTIME is always reset to the server
            // time, while the three dates change only when the model carries a real value.
            string sqlStr = string.Format(@"update op_apply 
                        set STORAGENAMENEW = @STORAGENAMENEW,
                            
                        PKGS = @PKGS,
                        KGS = @KGS,
                        NETWEIGHT = @NETWEIGHT,
                        UNITOFWEIGHT = @UNITOFWEIGHT,
                        CBM = @CBM,
                        IMPORTVALUE = @IMPORTVALUE,
                        UNITPRICE = @UNITPRICE,
                        CURRENCY = @CURRENCY,
                        CUSTOMSER = @CUSTOMSER,
                        BSNO = @BSNO,
                        CUSTOMNO = @CUSTOMNO,
                        {0}
                        {1}
                        REMARK = @REMARK,
                            
                        MODIFIEDUSER = @MODIFIEDUSER,
                        MODIFIEDTIME = getdate(),
                        CUSTNO = @CUSTNO,
                        {2}
                        INSPECTIONNO = @INSPECTIONNO,
                        CUSTOMTYPE = @CUSTOMTYPE,
                        CUSTOMERNAME = @CUSTOMERNAME,
                        CLIENTNAMEOLD = @CLIENTNAMEOLD,
                        STORAGENAME = @STORAGENAME,
                        ACCDATE = @ACCDATE
                    where GID=@GID ", params1, params3, params5);

            // The result follows the same 1 / -1 convention as Add.
            int retVal = 0;
            using (SqlConnection conn = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                
               int temp = WebSqlHelper.SqlHelper.ExecuteNonQuery(conn,CommandType.Text, sqlStr, parameters);
                // Zero affected rows means no row with this GID exists, which yields -1 and no log
                // entry.
                if (temp > 0)
                {
                    retVal = 1;
                  
                    // This audit row is built the same way as in Add, with doubled quotes in
                    // CUSTNO and MODIFIEDUSER, and its result is ignored.
                    bool SaveLog = WebSqlHelper.SqlHelper.ExecuteSqlCommand(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('更新信息表','更新操作','修改委托编号为“" + model.CUSTNO.ToString().Replace("'", "''") + "”的报关及货转信息','" + model.MODIFIEDUSER.ToString().Replace("'", "''") + "')");
                }
                else
                {
                    retVal = -1;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string GID, string strCUSTNO, string strUserID)
        {
            // The row is loaded before it is deleted so its CUSTNO can still be written to the log
            // afterwards.
            OpApplyEntity model = GetModel(GID);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from op_apply ");
            strSql.Append(" where GID=@GID");
            SqlParameter[] parameters = {
                    new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            parameters[0].Value = GID;


            int retVal = 0;
            // A transaction is opened on the local connection string, and Commit or Rollback below
            // ends it.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The affected-row count is not read, so a GID that matches nothing still
                    // reaches retVal = 1.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    // The log text uses the CUSTNO from the loaded model and the user id passed
                    // in, both trimmed and with their quotes doubled.
                    string sqlstr = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('删除信息表','删除操作','删除委托编号为“" + model.CUSTNO.ToString().Trim().Replace("'", "''") + "”的报关及货转信息','" + strUserID.ToString().Trim().Replace("'", "''") + "')";
                    // The log insert runs as its own statement with no parameters.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sqlstr, null);
                    retVal = 1;

                    // Commit runs only after both statements returned without throwing.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // On any exception the transaction is rolled back and the exception is
                    // rethrown. A failed delete therefore reaches the caller as an exception, not
                    // as a negative return value.
                    retVal = -1;
                    tran.Rollback();
                    retVal = -2;
                    throw ex;
                }
                finally
                {
                    // CloseConnection runs on both the success and the failure path.
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            // A value is returned only on the success path, and it is then 1.
            return retVal;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public OpApplyEntity GetModel(string GID)
        {
            // The model is replaced with a new entity before any row is read, so the method
            // returns a non-null entity even when no row matches. In that case every property
            // keeps its default.
            OpApplyEntity model = null;

            StringBuilder strSql = new StringBuilder();
            // Values are read back by ordinal, so this column order must match the indices 0 to 27
            // used in the loop. Reordering or inserting a column here shifts every later read.
            strSql.Append("select GID, STORAGENAMENEW, PKGS, KGS, NETWEIGHT, UNITOFWEIGHT, CBM, IMPORTVALUE, UNITPRICE, CURRENCY, CUSTOMSER, BSNO, CUSTOMNO, UPDATETIME, CUSTOMDATE, REMARK, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, CUSTNO, BSDATE, INSPECTIONNO, CUSTOMTYPE, CUSTOMERNAME, CLIENTNAMEOLD, STORAGENAME, ACCDATE  ");
            strSql.Append("  from op_apply ");
            strSql.Append(" where GID=@GID ");

            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            parameters[0].Value = GID;

            // The reader is disposed at the end of the using block, after the model is filled.
            using (SqlDataReader DataReader = SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction,CommandType.Text, strSql.ToString(), parameters))
            {
                try
                {
                    model = new OpApplyEntity();

                    // Every returned row is copied onto the same model, so if several rows shared
                    // a GID, the last row's values would win.
                    while (DataReader.Read()) //循环加载数据
                    {
                        // A NULL column is skipped and leaves the property at its default value
                        // instead of throwing from the typed getter.
                        if (!DataReader.IsDBNull(0))
                        {
                            model.GID = DataReader.GetString(0);
                        }
                        if (!DataReader.IsDBNull(1))
                        {
                            model.STORAGENAMENEW = DataReader.GetString(1);
                        }
                        if (!DataReader.IsDBNull(2))
                        {
                            // GetInt32, GetDecimal and GetDateTime require the database column to
                            // have exactly that type, or the read throws.
                            model.PKGS = DataReader.GetInt32(2);
                        }
                        if (!DataReader.IsDBNull(3))
                        {
                            model.KGS = DataReader.GetDecimal(3);
                        }
                        if (!DataReader.IsDBNull(4))
                        {
                            model.NETWEIGHT = DataReader.GetDecimal(4);
                        }
                        if (!DataReader.IsDBNull(5))
                        {
                            model.UNITOFWEIGHT = DataReader.GetString(5);
                        }
                        if (!DataReader.IsDBNull(6))
                        {
                            model.CBM = DataReader.GetDecimal(6);
                        }
                        if (!DataReader.IsDBNull(7))
                        {
                            model.IMPORTVALUE = DataReader.GetDecimal(7);
                        }
                        if (!DataReader.IsDBNull(8))
                        {
                            model.UNITPRICE = DataReader.GetDecimal(8);
                        }
                        if (!DataReader.IsDBNull(9))
                        {
                            model.CURRENCY = DataReader.GetString(9);
                        }
                        if (!DataReader.IsDBNull(10))
                        {
                            model.CUSTOMSER = DataReader.GetString(10);
                        }
                        if (!DataReader.IsDBNull(11))
                        {
                            model.BSNO = DataReader.GetString(11);
                        }
                        if (!DataReader.IsDBNull(12))
                        {
                            model.CUSTOMNO = DataReader.GetString(12);
                        }
                        // UPDATETIME, CUSTOMDATE, CREATETIME, MODIFIEDTIME and BSDATE are read as
                        // DateTime values.
                        if (!DataReader.IsDBNull(13))
                        {
                            model.UPDATETIME = DataReader.GetDateTime(13);
                        }
                        if (!DataReader.IsDBNull(14))
                        {
                            model.CUSTOMDATE = DataReader.GetDateTime(14);
                        }
                        if (!DataReader.IsDBNull(15))
                        {
                            model.REMARK = DataReader.GetString(15);
                        }
                        if (!DataReader.IsDBNull(16))
                        {
                            model.CREATEUSER = DataReader.GetString(16);
                        }
                        if (!DataReader.IsDBNull(17))
                        {
                            model.CREATETIME = DataReader.GetDateTime(17);
                        }
                        if (!DataReader.IsDBNull(18))
                        {
                            model.MODIFIEDUSER = DataReader.GetString(18);
                        }
                        if (!DataReader.IsDBNull(19))
                        {
                            model.MODIFIEDTIME = DataReader.GetDateTime(19);
                        }
                        if (!DataReader.IsDBNull(20))
                        {
                            model.CUSTNO = DataReader.GetString(20);
                        }
                        if (!DataReader.IsDBNull(21))
                        {
                            model.BSDATE = DataReader.GetDateTime(21);
                        }
                        if (!DataReader.IsDBNull(22))
                        {
                            model.INSPECTIONNO = DataReader.GetString(22);
                        }
                        if (!DataReader.IsDBNull(23))
                        {
                            model.CUSTOMTYPE = DataReader.GetString(23);
                        }
                        if (!DataReader.IsDBNull(24))
                        {
                            model.CUSTOMERNAME = DataReader.GetString(24);
                        }
                        if (!DataReader.IsDBNull(25))
                        {
                            model.CLIENTNAMEOLD = DataReader.GetString(25);
                        }
                        if (!DataReader.IsDBNull(26))
                        {
                            model.STORAGENAME = DataReader.GetString(26);
                        }
                        if (!DataReader.IsDBNull(27))
                        {
                            model.ACCDATE = DataReader.GetString(27);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Read errors are rethrown to the caller; no partial model is returned.
                    throw e;
                }
            }
            // The caller gets a filled entity for a matching GID and an empty, non-null entity
            // otherwise.
            return model;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM op_apply ");
            // strWhere is appended as raw SQL after " where ". A blank or whitespace-only value
            // returns the whole table. A null value throws at Trim.
            if (strWhere.Trim() != "")
            {
                // For example, strWhere "CUSTNO='A1'" yields "select * FROM op_apply  where
                // CUSTNO='A1'".
                strSql.Append(" where " + strWhere);
               
            }
            
            DataSet ds = WebSqlHelper.SqlHelper.OpenSqlDataSet(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction,strSql.ToString());
            try
            {
                // An empty first table is turned into null, so callers test for null rather than
                // for zero rows.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    ds = null;
                }
            }
            catch
            {
                // A DataSet without a first table, or a null one, also turns into null instead of
                // throwing.
                ds = null;
            }
            return ds;
        }

        /// <summary>
        /// 根据条件获得 列表
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>返回结果集</returns>
        public DataSet GetRateListByCondition(string strSql)
        {
            // The empty DataSet is discarded as soon as the helper's result is assigned.
            DataSet ds = new DataSet();

            // The caller's whole statement runs unchanged. Unlike GetList, an empty result is
            // returned as is rather than as null.
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction,CommandType.Text, strSql);

            return ds;
        }
    }

}
