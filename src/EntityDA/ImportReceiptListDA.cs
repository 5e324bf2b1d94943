/*
 * Reads and writes rows of the Import_receipt table, mapping each row to an
 * ImportReceiptListEntity and back. The single-row methods build parameterized SQL and report
 * success as 1 or -1 from the affected-row count. GetModel copies the first returned row into a
 * new entity, or returns null when nothing matches. GetList and GetExcuteSql take caller-built SQL
 * text and return a DataSet. The batch methods run a caller-supplied list of SQL strings inside
 * one transaction. The class keeps no fields, so every call opens its own work against
 * SqlHelper.ConnectionStringLocalTransaction and instances can be shared freely.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WebSqlHelper;
using CalbeRo.Models;
using System.Collections;
using System.Collections.Generic;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:空间清空委托书（进口）
    /// </summary>
    public class ImportReceiptListDA
    {

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            // count(1) returns exactly one row even when nothing matches, so the answer comes from
            // the counted value rather than from whether a row came back.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Import_receipt");
            strSql.Append(" where ");
            strSql.Append(" id = @id  ");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
            // The Rows.Count test guards the indexer; the method returns true when the count is at
            // least one, so a duplicated id is reported the same as a single match.
            if (ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(ImportReceiptListEntity model)
        {
            // Returns 1 when the insert touched a row and -1 when it touched none; the new row's
            // identity is never returned.
            int rtLngValue = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Import_receipt(");
            strSql.Append("trancNo,remark,RECEIPTTYPE,RECEIPTSTATE,BSNO,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ContractNo,Receiptid,ReceiptNo,state,Send_date,receive_date,repeat_date,trancer");
            strSql.Append(") values (");
            strSql.Append("@trancNo,@remark,@RECEIPTTYPE,@RECEIPTSTATE,@BSNO,@CORPID,@CREATEUSER,@CREATETIME,@MODIFIEDUSER,@MODIFIEDTIME,@ContractNo,@Receiptid,@ReceiptNo,@state,@Send_date,@receive_date,@repeat_date,@trancer");
            strSql.Append(") ");
            // The batch goes through ExecuteNonQuery and only its count is checked, so the value
            // this select yields never reaches the caller; a caller needing the new id has to read
            // the row back, for example with GetModel(string).
            strSql.Append(";select @@IDENTITY");
            // Parameters are matched to the SQL by name, not position; array order matters only
            // for the index-based assignments below. Receiptid and state are TinyInt, so SQL
            // Server accepts only 0 to 255 for them even though the entity carries int values.
            SqlParameter[] parameters = {
					new SqlParameter("@trancNo", SqlDbType.VarChar,50),
					new SqlParameter("@remark", SqlDbType.VarChar,150),
					new SqlParameter("@RECEIPTTYPE", SqlDbType.VarChar,100),
					new SqlParameter("@RECEIPTSTATE", SqlDbType.VarChar,100),
					new SqlParameter("@BSNO", SqlDbType.VarChar,100),
					new SqlParameter("@CORPID", SqlDbType.VarChar,100),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,100),
					new SqlParameter("@CREATETIME", SqlDbType.DateTime),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,100),
					new SqlParameter("@MODIFIEDTIME", SqlDbType.DateTime),
					new SqlParameter("@ContractNo", SqlDbType.VarChar,50),
					new SqlParameter("@Receiptid", SqlDbType.TinyInt,1),
					new SqlParameter("@ReceiptNo", SqlDbType.VarChar,50),
					new SqlParameter("@state", SqlDbType.TinyInt,1),
					new SqlParameter("@Send_date", SqlDbType.DateTime),
					new SqlParameter("@receive_date", SqlDbType.DateTime),
					new SqlParameter("@repeat_date", SqlDbType.DateTime),
					new SqlParameter("@trancer", SqlDbType.VarChar,50)};
            // Index 0 is @trancNo here, while in Update index 0 is @id, so the same model field
            // sits one slot later there; adding a column means keeping both index lists in step
            // with their arrays.
            parameters[0].Value = model.trancNo;
            parameters[1].Value = model.remark;
            parameters[2].Value = model.RECEIPTTYPE;
            parameters[3].Value = model.RECEIPTSTATE;
            parameters[4].Value = model.BSNO;
            parameters[5].Value = model.CORPID;
            parameters[6].Value = model.CREATEUSER;
            parameters[7].Value = model.CREATETIME;
            parameters[8].Value = model.MODIFIEDUSER;
            parameters[9].Value = model.MODIFIEDTIME;
            parameters[10].Value = model.ContractNo;
            parameters[11].Value = model.Receiptid;
            parameters[12].Value = model.ReceiptNo;
            parameters[13].Value = model.state;
            parameters[14].Value = model.Send_date;
            parameters[15].Value = model.receive_date;
            parameters[16].Value = model.repeat_date;
            parameters[17].Value = model.trancer;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int n = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // A count of zero becomes -1 instead of an exception.
                if (n > 0)
                {
                    rtLngValue = 1;
                }
                else
                {
                    rtLngValue = -1;
                }
            }

            return rtLngValue;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(ImportReceiptListEntity model)
        {
            // Returns 1 when a row with model.id existed and -1 when none did, for example after
            // the row was deleted. Every column is overwritten, CREATEUSER and CREATETIME
            // included, so the model must carry the full current row, such as one loaded by
            // GetModel.
            int rtLngValue = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Import_receipt set ");
            strSql.Append(" trancNo = @trancNo , ");
            strSql.Append(" remark = @remark , ");
            strSql.Append(" RECEIPTTYPE = @RECEIPTTYPE , ");
            strSql.Append(" RECEIPTSTATE = @RECEIPTSTATE , ");
            strSql.Append(" BSNO = @BSNO , ");
            strSql.Append(" CORPID = @CORPID , ");
            strSql.Append(" CREATEUSER = @CREATEUSER , ");
            strSql.Append(" CREATETIME = @CREATETIME , ");
            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
            strSql.Append(" MODIFIEDTIME = @MODIFIEDTIME , ");
            strSql.Append(" ContractNo = @ContractNo , ");
            strSql.Append(" Receiptid = @Receiptid , ");
            strSql.Append(" ReceiptNo = @ReceiptNo , ");
            strSql.Append(" state = @state , ");
            strSql.Append(" Send_date = @Send_date , ");
            strSql.Append(" receive_date = @receive_date , ");
            strSql.Append(" repeat_date = @repeat_date , ");
            strSql.Append(" trancer = @trancer  ");
            strSql.Append(" where id=@id ");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4),
					new SqlParameter("@trancNo", SqlDbType.VarChar,50),
					new SqlParameter("@remark", SqlDbType.VarChar,150),
					new SqlParameter("@RECEIPTTYPE", SqlDbType.VarChar,100),
					new SqlParameter("@RECEIPTSTATE", SqlDbType.VarChar,100),
					new SqlParameter("@BSNO", SqlDbType.VarChar,100),
					new SqlParameter("@CORPID", SqlDbType.VarChar,100),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,100),
					new SqlParameter("@CREATETIME", SqlDbType.DateTime),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,100),
					new SqlParameter("@MODIFIEDTIME", SqlDbType.DateTime),
					new SqlParameter("@ContractNo", SqlDbType.VarChar,50),
					new SqlParameter("@Receiptid", SqlDbType.TinyInt,1),
					new SqlParameter("@ReceiptNo", SqlDbType.VarChar,50),
					new SqlParameter("@state", SqlDbType.TinyInt,1),
					new SqlParameter("@Send_date", SqlDbType.DateTime),
					new SqlParameter("@receive_date", SqlDbType.DateTime),
					new SqlParameter("@repeat_date", SqlDbType.DateTime),
					new SqlParameter("@trancer", SqlDbType.VarChar,50)
                                        };
            // Only the value bound to @id chooses the row; the other parameters supply the new
            // column values.
            parameters[0].Value = model.id;
            parameters[1].Value = model.trancNo;
            parameters[2].Value = model.remark;
            parameters[3].Value = model.RECEIPTTYPE;
            parameters[4].Value = model.RECEIPTSTATE;
            parameters[5].Value = model.BSNO;
            parameters[6].Value = model.CORPID;
            parameters[7].Value = model.CREATEUSER;
            parameters[8].Value = model.CREATETIME;
            parameters[9].Value = model.MODIFIEDUSER;
            parameters[10].Value = model.MODIFIEDTIME;
            parameters[11].Value = model.ContractNo;
            parameters[12].Value = model.Receiptid;
            parameters[13].Value = model.ReceiptNo;
            parameters[14].Value = model.state;
            parameters[15].Value = model.Send_date;
            parameters[16].Value = model.receive_date;
            parameters[17].Value = model.repeat_date;
            parameters[18].Value = model.trancer;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int n = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // With id as the key, n is 1 for a match and 0 otherwise, which maps to 1 and -1.
                if (n > 0)
                {
                    rtLngValue = 1;
                }
                else
                {
                    rtLngValue = -1;
                }
            }

            return rtLngValue;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {

            // Returns 1 whenever the statement runs without error, even if no row had that id. On
            // failure the transaction is rolled back and the exception rethrown, so the caller
            // gets an exception, not a negative code.
            int rtLngValue = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Import_receipt ");
            strSql.Append(" where id=@id");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            using (SqlTransaction mytrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    rtLngValue = 1;
                    // Commit runs only after the delete statement returned without throwing.
                    mytrans.Commit();
                }
                catch (Exception e)
                {
                    rtLngValue = -1;
                    mytrans.Rollback();
                    rtLngValue = -2;
                    throw e;
                }
                finally
                {
                    // CloseConnection runs on both the success and the rethrow path.
                    SqlHelper.CloseConnection();
                }
            }

            return rtLngValue;
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public int DeleteList(string idlist)
        {
            // Takes a comma-separated id string, turns each entry into its own Int parameter, and
            // deletes all of the listed rows with a single IN clause.
            int rtLngValue = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Import_receipt ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            StringBuilder names = new StringBuilder();
            // Example: "3, '7',,12" splits into "3", " '7'", "" and "12". The blank entry is
            // skipped and the others become @id0=3, @id1=7 and @id2=12.
            foreach (string item in idlist.Split(','))
            {
                // Surrounding whitespace is trimmed, then single quotes, then whitespace again, so
                // both " '12' " and "12" give "12"; quoted and unquoted lists are accepted alike.
                string value = item.Trim().Trim('\'').Trim();
                // Blank entries from doubled or trailing commas are ignored rather than rejected.
                if (value == "")
                {
                    continue;
                }
                int idValue;
                // Any entry that is not a whole int aborts the call with ArgumentException before
                // the database is touched, so a partly bad list deletes nothing.
                if (!int.TryParse(value, out idValue))
                {
                    throw new ArgumentException("idlist");
                }
                // Numbering by the current list count keeps names unique and dense: @id0, @id1,
                // @id2 and so on, in input order.
                string name = "@id" + parameters.Count;
                SqlParameter parameter = new SqlParameter(name, SqlDbType.Int, 4);
                parameter.Value = idValue;
                parameters.Add(parameter);
                if (names.Length > 0)
                {
                    names.Append(",");
                }
                names.Append(name);
            }
            // For the example above this yields " where ID in (@id0,@id1,@id2)", so ids travel
            // only as parameters, never as SQL text.
            strSql.Append(" where ID in (" + names.ToString() + ")  ");
            using (SqlTransaction mytrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters.ToArray());
                    // As in Delete, 1 means the statement ran, not that any listed id existed.
                    rtLngValue = 1;
                    mytrans.Commit();
                }
                catch (Exception e)
                {
                    rtLngValue = -1;
                    mytrans.Rollback();
                    rtLngValue = -2;
                    throw e;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return rtLngValue;
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ImportReceiptListEntity GetModel(int id)
        {

            // The id is an int, so joining it into the SQL text can only ever produce a number.
            // The method returns null when no row matches.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id, trancNo, remark, RECEIPTTYPE, RECEIPTSTATE, BSNO, CORPID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ContractNo, Receiptid, ReceiptNo, state, Send_date, receive_date, repeat_date, trancer  ");
            strSql.Append("  from Import_receipt ");
            strSql.Append(" where id=" + id);
            // The entity is created before the query but returned only when a row exists.
            ImportReceiptListEntity model = new ImportReceiptListEntity();
            DataSet ds = SqlHelper.Query(strSql.ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {

                // A DBNull converts to an empty string, so each empty check leaves that property
                // at its default instead of letting int.Parse or DateTime.Parse throw.
                if (ds.Tables[0].Rows[0]["id"].ToString() != "")
                {
                    model.id = int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
                }
                // String columns are copied without a check, so a NULL column arrives as "" rather
                // than null.
                model.trancNo = ds.Tables[0].Rows[0]["trancNo"].ToString();
                model.remark = ds.Tables[0].Rows[0]["remark"].ToString();
                model.RECEIPTTYPE = ds.Tables[0].Rows[0]["RECEIPTTYPE"].ToString();
                model.RECEIPTSTATE = ds.Tables[0].Rows[0]["RECEIPTSTATE"].ToString();
                model.BSNO = ds.Tables[0].Rows[0]["BSNO"].ToString();
                model.CORPID = ds.Tables[0].Rows[0]["CORPID"].ToString();
                model.CREATEUSER = ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
                if (ds.Tables[0].Rows[0]["CREATETIME"].ToString() != "")
                {
                    // Dates travel through ToString and DateTime.Parse in the current culture; the
                    // round trip works because both steps use the same culture settings.
                    model.CREATETIME = DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
                }
                model.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                if (ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() != "")
                {
                    model.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
                }
                model.ContractNo = ds.Tables[0].Rows[0]["ContractNo"].ToString();
                if (ds.Tables[0].Rows[0]["Receiptid"].ToString() != "")
                {
                    // Receiptid is a TinyInt column, so the parsed value always lies between 0 and
                    // 255.
                    model.Receiptid = int.Parse(ds.Tables[0].Rows[0]["Receiptid"].ToString());
                }
                model.ReceiptNo = ds.Tables[0].Rows[0]["ReceiptNo"].ToString();
                if (ds.Tables[0].Rows[0]["state"].ToString() != "")
                {
                    model.state = int.Parse(ds.Tables[0].Rows[0]["state"].ToString());
                }
                if (ds.Tables[0].Rows[0]["Send_date"].ToString() != "")
                {
                    model.Send_date = DateTime.Parse(ds.Tables[0].Rows[0]["Send_date"].ToString());
                }
                if (ds.Tables[0].Rows[0]["receive_date"].ToString() != "")
                {
                    model.receive_date = DateTime.Parse(ds.Tables[0].Rows[0]["receive_date"].ToString());
                }
                if (ds.Tables[0].Rows[0]["repeat_date"].ToString() != "")
                {
                    model.repeat_date = DateTime.Parse(ds.Tables[0].Rows[0]["repeat_date"].ToString());
                }
                model.trancer = ds.Tables[0].Rows[0]["trancer"].ToString();

                // Only the first row is used; since id is the lookup key, at most one is expected.
                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ImportReceiptListEntity GetModel(string strBSNO)
        {
            // top 1 with no order by means that when several rows share a BSNO, the server is free
            // to return any one of them.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 id, trancNo, remark, RECEIPTTYPE, RECEIPTSTATE, BSNO, CORPID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ContractNo, Receiptid, ReceiptNo, state, Send_date, receive_date, repeat_date, trancer  ");
            strSql.Append("  from Import_receipt ");
            strSql.Append(" where BSNO=@BSNO");
            SqlParameter[] parameters = {
					new SqlParameter("@BSNO", SqlDbType.VarChar,100)			};
            // A null BSNO is sent as DBNull; under the usual ANSI null setting BSNO = NULL matches
            // no rows, so the method then returns null.
            parameters[0].Value = (object)strBSNO ?? DBNull.Value;
            ImportReceiptListEntity model = new ImportReceiptListEntity();
            DataSet ds = SqlHelper.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {

                if (ds.Tables[0].Rows[0]["id"].ToString() != "")
                {
                    // Mapping is the same as in GetModel(int); a column change has to be made in
                    // both methods.
                    model.id = int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
                }
                model.trancNo = ds.Tables[0].Rows[0]["trancNo"].ToString();
                model.remark = ds.Tables[0].Rows[0]["remark"].ToString();
                model.RECEIPTTYPE = ds.Tables[0].Rows[0]["RECEIPTTYPE"].ToString();
                model.RECEIPTSTATE = ds.Tables[0].Rows[0]["RECEIPTSTATE"].ToString();
                model.BSNO = ds.Tables[0].Rows[0]["BSNO"].ToString();
                model.CORPID = ds.Tables[0].Rows[0]["CORPID"].ToString();
                model.CREATEUSER = ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
                if (ds.Tables[0].Rows[0]["CREATETIME"].ToString() != "")
                {
                    model.CREATETIME = DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
                }
                model.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                if (ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() != "")
                {
                    model.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
                }
                model.ContractNo = ds.Tables[0].Rows[0]["ContractNo"].ToString();
                if (ds.Tables[0].Rows[0]["Receiptid"].ToString() != "")
                {
                    model.Receiptid = int.Parse(ds.Tables[0].Rows[0]["Receiptid"].ToString());
                }
                model.ReceiptNo = ds.Tables[0].Rows[0]["ReceiptNo"].ToString();
                if (ds.Tables[0].Rows[0]["state"].ToString() != "")
                {
                    model.state = int.Parse(ds.Tables[0].Rows[0]["state"].ToString());
                }
                if (ds.Tables[0].Rows[0]["Send_date"].ToString() != "")
                {
                    model.Send_date = DateTime.Parse(ds.Tables[0].Rows[0]["Send_date"].ToString());
                }
                if (ds.Tables[0].Rows[0]["receive_date"].ToString() != "")
                {
                    model.receive_date = DateTime.Parse(ds.Tables[0].Rows[0]["receive_date"].ToString());
                }
                if (ds.Tables[0].Rows[0]["repeat_date"].ToString() != "")
                {
                    model.repeat_date = DateTime.Parse(ds.Tables[0].Rows[0]["repeat_date"].ToString());
                }
                model.trancer = ds.Tables[0].Rows[0]["trancer"].ToString();

                // The returned entity is a detached copy; changes to it reach the table only
                // through Update.
                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // strWhere is appended verbatim as SQL text and must not be null, because Trim is
            // called on it; a blank string returns every row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM Import_receipt ");
            if (strWhere.Trim() != "")
            {
                // The caller writes the condition without the word where, for example "BSNO='X'".
                strSql.Append(" where " + strWhere);
            }
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString());
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            // The string is run as-is, whatever statement it holds, and the resulting DataSet is
            // returned.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // Example: Top=10, strWhere="state=1" and filedOrder="id desc" build "select top 10 *
            // FROM Import_receipt where state=1 order by id desc"; a Top of 0 or less leaves out
            // the top clause and returns every matching row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" * ");
            strSql.Append(" FROM Import_receipt ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // order by is always appended, so filedOrder has to name at least one column or
            // expression for the statement to parse.
            strSql.Append(" order by " + filedOrder);
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString());
        }

        public int UpdateFromGrid(ArrayList sqlList)
        {
            // Runs each element's ToString as its own command, in list order, on the transaction's
            // connection, so the whole list commits or rolls back as one unit.
            int rtLngValue = 0;

            using (SqlTransaction mytrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSql = sqlList[i].ToString();
                        // Passing mytrans is required because SqlClient refuses to run a command
                        // on a connection with a pending transaction unless the command is
                        // enlisted in it.
                        new SqlCommand(strSql, mytrans.Connection, mytrans).ExecuteNonQuery();
                    }

                    // Commit follows the last statement, so an empty list commits nothing and
                    // still returns 1.
                    mytrans.Commit();
                    rtLngValue = 1;
                }
                catch (Exception e)
                {
                    rtLngValue = -1;

                    // Rollback undoes the statements that already succeeded, then the exception is
                    // rethrown, so a normal return always means 1.
                    mytrans.Rollback();
                    rtLngValue = -2;
                    throw e;
                }
                finally
                {
                    // CloseConnection runs in finally, after either the commit or the rethrow.
                    SqlHelper.CloseConnection();
                }
            }

            return rtLngValue;
        }

        public int InsertFromGrid(ArrayList sqlList)
        {
            // Executes exactly like UpdateFromGrid: statements run in order in one transaction, a
            // failure rolls back all of them and rethrows, and success returns 1.
            int rtLngValue = 0;

            using (SqlTransaction mytrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSql = sqlList[i].ToString();
                        // Each statement is enlisted in mytrans for the same reason as in
                        // UpdateFromGrid.
                        new SqlCommand(strSql, mytrans.Connection, mytrans).ExecuteNonQuery();
                    }

                    mytrans.Commit();
                    rtLngValue = 1;
                }
                catch (Exception e)
                {
                    rtLngValue = -1;

                    // One failing insert undoes every earlier insert in the list, so no part of
                    // the batch remains.
                    mytrans.Rollback();
                    rtLngValue = -2;
                    throw e;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return rtLngValue;
        }
    }
}
