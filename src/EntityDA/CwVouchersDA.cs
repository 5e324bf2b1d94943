/*
 * Stores accounting voucher headers in cw_vouchers, and in the bulk paths also their line items in
 * cw_vouitems and the voucher numbers stamped on related fee, operation, settlement and invoice
 * tables. The single-row methods each open their own connection through SqlHelper and return 1
 * when a row was affected and -1 when none was. setInsertAll and DeleteAll run every statement
 * inside one SqlHelper transaction. They commit only after the last step, and on any error they
 * roll back and rethrow. The two bulk methods share the code_fill_serialno table: DeleteAll
 * inserts a row with ISDELETE 0 for each voucher number it removes, and setInsertAll sets ISDELETE
 * to 1 on rows whose SERIALNO equals the number it uses.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Text;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls. Every method gets its
    /// connection or transaction from SqlHelper.ConnectionStringLocalTransaction at call time.
    /// </summary>
    public class CwVouchersDA
    {
        #region 添加

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Add(CwVouchersEntity model)
        {
            // The insert text keeps the {0} and {1} placeholders until string.Format fills them
            // below. The column list and the values list must therefore stay in the same order,
            // with each placeholder sitting just before ACCYEAR.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into cw_vouchers(");
            strSql.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO");
            strSql.Append(") values (");
            strSql.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO");
            strSql.Append(") ");
            // VOUDATE has no parameter here because its value is written into the SQL text through
            // the placeholders. A string longer than the size given for a VarChar parameter is cut
            // to that size when it is sent.
            SqlParameter[] parameters = {
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@FCY", SqlDbType.VarChar,1),
					new SqlParameter("@QTY", SqlDbType.VarChar,1),
					new SqlParameter("@VOUPROP", SqlDbType.VarChar,1),
					new SqlParameter("@PREPARED", SqlDbType.VarChar,10),
					new SqlParameter("@CHECKED", SqlDbType.VarChar,10),
					new SqlParameter("@ENTERED", SqlDbType.VarChar,10),
					new SqlParameter("@ERRMSG", SqlDbType.VarChar,6),
					new SqlParameter("@ISDELETE", SqlDbType.Bit,1),
					new SqlParameter("@VOUNO", SqlDbType.VarChar,16),
					new SqlParameter("@VKNO", SqlDbType.VarChar,8),
					new SqlParameter("@ACCYEAR", SqlDbType.VarChar,4),
					new SqlParameter("@ACCMONTH", SqlDbType.VarChar,2),
					new SqlParameter("@ATTACHS", SqlDbType.Int,4),
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@VOUALLNO", SqlDbType.VarChar,16)};
            // Values are assigned by position, so index k must stay the k-th parameter declared
            // above. Adding or removing a parameter means renumbering every later assignment.
            parameters[0].Value = model.ORDNO;
            parameters[1].Value = model.FCY;
            parameters[2].Value = model.QTY;
            parameters[3].Value = model.VOUPROP;
            parameters[4].Value = model.PREPARED;
            parameters[5].Value = model.CHECKED;
            parameters[6].Value = model.ENTERED;
            parameters[7].Value = model.ERRMSG;
            parameters[8].Value = model.ISDELETE;
            parameters[9].Value = model.VOUNO;
            parameters[10].Value = model.VKNO;
            parameters[11].Value = model.ACCYEAR;
            parameters[12].Value = model.ACCMONTH;
            parameters[13].Value = model.ATTACHS;
            parameters[14].Value = model.AMTDR;
            parameters[15].Value = model.AMTCR;
            parameters[16].Value = model.VOUALLNO;
            // DateTime's default value, year 0001, prints text containing "0001". In that case
            // strVouDate stays empty. Any other date becomes its quoted text followed by a comma,
            // ready to sit in front of @ACCYEAR.
            string strVouDate = model.VOUDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.VOUDATE.ToString() + "',";
            // The column name is added only when a value was produced, so the column and value
            // counts always stay equal.
            string strVouDate_str = strVouDate.Equals("") ? "" : "VOUDATE,";
            // Unset date: the columns read "...VKNO,ACCYEAR..." and the values read
            // "...@VKNO,@ACCYEAR...". Set date: the columns read "...VKNO,VOUDATE,ACCYEAR..." and
            // the values read "...@VKNO,'<date text>',@ACCYEAR...".
            string strSqlStr = string.Format(strSql.ToString(), strVouDate_str, strVouDate);

            int iint = 0;

            using (SqlConnection conn1 = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Exceptions from the insert are not caught here and reach the caller, so the -1
                // below only means the insert reported zero affected rows.
                int rows = SqlHelper.ExecuteNonQuery(conn1, CommandType.Text, strSqlStr, parameters);

                if (rows > 0)
                {
                    iint = 1;
                }
                else
                {
                    iint = -1;
                }
            }
            return iint;
        }
        #endregion  Method
        #region
        /// <summary>
        /// 更新 
        /// </summary>
        public int Update(CwVouchersEntity model)
        {
            // The row is found by ORDNO and ORDNO is also set to the same parameter, so the key
            // never changes. ISDELETE, DELETEUSER and DELETETIME are not touched by this update.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update cw_vouchers set ");
            strSql.Append(" ORDNO = @ORDNO , ");
            strSql.Append(" FCY = @FCY , ");
            strSql.Append(" QTY = @QTY , ");
            strSql.Append(" VOUPROP = @VOUPROP , ");
            strSql.Append(" PREPARED = @PREPARED , ");
            strSql.Append(" CHECKED = @CHECKED , ");
            strSql.Append(" ENTERED = @ENTERED , ");
            strSql.Append(" ERRMSG = @ERRMSG , ");
            strSql.Append(" VOUNO = @VOUNO , ");
            strSql.Append(" VKNO = @VKNO , ");
            // Format turns this into "VOUDATE=" followed by either "null," or the quoted date and
            // a comma. That trailing comma is what joins it to the ACCYEAR assignment on the next
            // line.
            strSql.Append(" {0}{1} ");
            strSql.Append(" ACCYEAR = @ACCYEAR , ");
            strSql.Append(" ACCMONTH = @ACCMONTH , ");
            strSql.Append(" ATTACHS = @ATTACHS , ");
            strSql.Append(" AMTDR = @AMTDR , ");
            strSql.Append(" AMTCR = @AMTCR ,  ");
            strSql.Append(" VOUALLNO = @VOUALLNO ");
            strSql.Append(" where ORDNO=@ORDNO  ");
            // This array has no ISDELETE entry, unlike Add, so every index from VOUNO onward is
            // one lower than in Add's array.
            SqlParameter[] parameters = {                     
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@FCY", SqlDbType.VarChar,1),
					new SqlParameter("@QTY", SqlDbType.VarChar,1),
					new SqlParameter("@VOUPROP", SqlDbType.VarChar,1),
					new SqlParameter("@PREPARED", SqlDbType.VarChar,10),
					new SqlParameter("@CHECKED", SqlDbType.VarChar,10),
					new SqlParameter("@ENTERED", SqlDbType.VarChar,10),
					new SqlParameter("@ERRMSG", SqlDbType.VarChar,6),
					new SqlParameter("@VOUNO", SqlDbType.VarChar,16),
					new SqlParameter("@VKNO", SqlDbType.VarChar,8),
					new SqlParameter("@ACCYEAR", SqlDbType.VarChar,4),
					new SqlParameter("@ACCMONTH", SqlDbType.VarChar,2),
					new SqlParameter("@ATTACHS", SqlDbType.Int,4),
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@VOUALLNO", SqlDbType.VarChar,16)};
            parameters[0].Value = model.ORDNO;
            parameters[1].Value = model.FCY;
            parameters[2].Value = model.QTY;
                parameters[3].Value= model.VOUPROP;
                parameters[4].Value= model.PREPARED;
                parameters[5].Value= model.CHECKED;
                parameters[6].Value= model.ENTERED;
                parameters[7].Value= model.ERRMSG;
                parameters[8].Value= model.VOUNO;
            parameters[9].Value = model.VKNO;
                parameters[10].Value= model.ACCYEAR;
                parameters[11].Value= model.ACCMONTH;
                parameters[12].Value= model.ATTACHS;
            parameters[13].Value = model.AMTDR;
                parameters[14].Value= model.AMTCR;
            parameters[15].Value = model.VOUALLNO;

            // Unlike Add, an unset date is written as null rather than left out. Updating a
            // voucher whose entity never had VOUDATE set therefore clears any date already stored
            // on that row.
            string strVouDate = model.VOUDATE.ToString().IndexOf("0001") > -1 ? "null," : "'" + model.VOUDATE.ToString() + "',";
            string strVouDate_str = "VOUDATE=";
            string strSqlStr = string.Format(strSql.ToString(), strVouDate_str, strVouDate);

            int iint = 0;

            using (SqlConnection conn1 = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Returns -1 when no row has the given ORDNO. Exceptions are not caught and reach
                // the caller.
                int rows = SqlHelper.ExecuteNonQuery(conn1, CommandType.Text, strSqlStr, parameters);

                if (rows > 0)
                {
                    iint = 1;
                }
                else
                {
                    iint = -1;
                }
            }
            return iint;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int UpdateAMT(CwVouchersEntity model)
        {
            // Changes only the debit and credit totals of the row matching ORDNO. Every other
            // property of the model is ignored.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update cw_vouchers set ");
            strSql.Append(" AMTDR = @AMTDR , ");
            strSql.Append(" AMTCR = @AMTCR   ");
            strSql.Append(" where ORDNO=@ORDNO  ");
            SqlParameter[] parameters = {                     
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9)
                    };
            parameters[0].Value = model.ORDNO;
            parameters[1].Value = model.AMTDR;
            parameters[2].Value = model.AMTCR;
            int iint = 0;
            using (SqlConnection conn1 = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Zero matched rows gives -1. An ORDNO that matches nothing is not an error here.
                int rows = SqlHelper.ExecuteNonQuery(conn1, CommandType.Text, strSql.ToString(), parameters);
                if (rows > 0)
                {
                    iint = 1;
                }
                else
                {
                    iint = -1;
                }
            }
            return iint;
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model"></param>
        /// <param name="oldVOUALLNO"></param>
        /// <returns></returns>
        public int UpdateOPDate(CwVouchersEntity model, string oldVOUALLNO)
        {
            // Here VOUDATE is bound as a DateTime parameter, not written into the text. Add and
            // Update apply the "0001" check to leave out or null an unset date. No such check runs
            // here, and the value is sent as it is.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update cw_vouchers set ");
            strSql.Append(" VOUDATE = @VOUDATE , ");
            strSql.Append(" VOUNO = @VOUNO , ");
            strSql.Append(" ACCYEAR = @ACCYEAR , ");
            strSql.Append(" ACCMONTH = @ACCMONTH , ");
            strSql.Append(" VOUALLNO = @VOUALLNO , ");
            strSql.Append(" PREPARED = @PREPARED   ");
            strSql.Append(" where ORDNO=@ORDNO  ");
            SqlParameter[] parameters = {                     
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@VOUDATE", SqlDbType.DateTime),
					new SqlParameter("@VOUNO", SqlDbType.VarChar,16),
					new SqlParameter("@ACCYEAR", SqlDbType.VarChar,4),
					new SqlParameter("@ACCMONTH", SqlDbType.VarChar,2),
					new SqlParameter("@VOUALLNO", SqlDbType.VarChar,16),
                    new SqlParameter("@PREPARED", SqlDbType.VarChar,10)
                    };
            parameters[0].Value = model.ORDNO;
            parameters[1].Value = model.VOUDATE;
            parameters[2].Value = model.VOUNO;
            parameters[3].Value = model.ACCYEAR;
            parameters[4].Value = model.ACCMONTH;
            parameters[5].Value = model.VOUALLNO;
            parameters[6].Value = model.PREPARED;

            int iint = 0;
            using (SqlConnection conn1 = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The settlement update runs only when the voucher row was actually changed. A
                // missing ORDNO returns -1 and leaves settlement rows alone.
                int rows = SqlHelper.ExecuteNonQuery(conn1, CommandType.Text, strSql.ToString(), parameters);
                if (rows > 0)
                {
                    iint = 1;
                    // Settlement rows still carrying the old full voucher number receive the new
                    // one. A null number on either side becomes an empty string. For example, a
                    // null oldVOUALLNO makes this statement match settlement rows whose VOUNO is
                    // empty.
                    string sql = "update ch_fee_settlement set VOUNO=@NEWVOUNO where 1=1 and VOUNO=@OLDVOUNO";
                    SqlParameter[] parameters2 = {
                        new SqlParameter("@NEWVOUNO", model.VOUALLNO ?? ""),
                        new SqlParameter("@OLDVOUNO", oldVOUALLNO ?? "")
                    };

                    // If the settlement statement throws, the exception leaves the method before
                    // the return, so callers see 1, -1 or an exception.
                    iint = -4;
                    SqlHelper.ExecuteNonQuery(conn1, CommandType.Text, sql, parameters2);//修改清账表
                    iint = 1;

                }
                else
                {
                    iint = -1;
                }
            }
            return iint;
        }
        #endregion  Method

        #region
        /// <summary>
        /// 删除
        /// </summary>
        public int Delete(string ORDNO)
        {
            // Removes only the header row for one ORDNO. Items in cw_vouitems and voucher numbers
            // stamped on other tables stay as they are; DeleteAll does that wider cleanup.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from cw_vouchers where ORDNO=@ORDNO ");
            SqlParameter[] parameters = {					
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36)			};
            parameters[0].Value = ORDNO;
            int iint = 0;
            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    // 1 is set before the commit, and the commit runs only if the delete did not
                    // throw.
                    iint = 1;
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    iint = -1;
                    // The exception is rethrown after rollback, so the method never returns the -1
                    // or -2 assigned here.
                    tx.Rollback();
                    iint = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after both commit and rollback, including when the exception is being
                    // rethrown.
                    SqlHelper.CloseConnection();
                }
            }

            return iint;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CwVouchersEntity GetModel(string ORDNO)
        {
            // A null result is possible only if an exception is thrown, and that exception is
            // rethrown anyway.
            CwVouchersEntity model = null;
            StringBuilder strSql = new StringBuilder();
            // The ordinals passed to the typed getters below follow this select list. Inserting or
            // reordering a column shifts every later index.
            strSql.Append("select ORDNO,VOUNO,VKNO,VOUDATE,ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,DELETEUSER,DELETETIME,VOUALLNO from cw_vouchers ");
            strSql.Append(" where ORDNO=@ORDNO ");
            SqlParameter[] parameters = {					
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36)			};
            parameters[0].Value = ORDNO;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters))
            {

                try
                {
                    // The entity is created before any row is read. An ORDNO with no match
                    // therefore returns an entity whose properties keep their defaults, not null,
                    // and callers must detect absence from those properties.
                    model = new CwVouchersEntity();
                    // If several rows match, each one overwrites the last, so the final row wins.
                    // A null column leaves the property at its default or at the value from an
                    // earlier row.
                    while (dr.Read())
                    {
                        // Each typed getter expects the column's database type to match, such as
                        // GetBoolean for ISDELETE and GetDecimal for the amounts. A type mismatch
                        // throws, and the catch below rethrows it.
                        if (!dr.IsDBNull(0))
                        {
                            model.ORDNO = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            model.VOUNO = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            model.VKNO = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            model.VOUDATE = dr.GetDateTime(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            model.ACCYEAR = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            model.ACCMONTH = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            model.ATTACHS = dr.GetInt32(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            model.AMTDR = dr.GetDecimal(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            model.AMTCR = dr.GetDecimal(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            model.FCY = dr.GetString(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            model.QTY = dr.GetString(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            model.VOUPROP = dr.GetString(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            model.PREPARED = dr.GetString(12);
                        }
                        if (!dr.IsDBNull(13))
                        {
                            model.CHECKED = dr.GetString(13);
                        }
                        if (!dr.IsDBNull(14))
                        {
                            model.ENTERED = dr.GetString(14);
                        }
                        if (!dr.IsDBNull(15))
                        {
                            model.ERRMSG = dr.GetString(15);
                        }
                        if (!dr.IsDBNull(16))
                        {
                            model.ISDELETE = dr.GetBoolean(16);
                        }
                        if (!dr.IsDBNull(17))
                        {
                            model.DELETEUSER = dr.GetString(17);
                        }
                        if (!dr.IsDBNull(18))
                        {
                            model.DELETETIME = dr.GetDateTime(18);
                        }
                        if (!dr.IsDBNull(19))
                        {
                            model.VOUALLNO = dr.GetString(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The using block still disposes the reader while this exception propagates.
                    throw ex;

                }
            }
            return model;
        }
        #endregion Method

        #region 获取数据
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // select * makes the returned columns and their order follow the table definition, not
            // a fixed list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM cw_vouchers ");
            // A null strWhere throws on Trim. An empty or whitespace-only one returns the whole
            // table. Any other text is appended as it stands after " where ", so it must be a
            // complete condition.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            try
            {
                // Zero rows gives null, not an empty DataSet. Any exception while reading
                // Tables[0], such as a null DataSet or one with no tables, also gives null, so
                // callers test for null only.
                if (ds.Tables[0].Rows.Count > 0)
                {

                }
                else
                {
                    ds = null;
                }
            }
            catch
            {
                ds = null;
            }
            return ds;
        }
        #endregion
        #region 结转生成凭证
        /// <summary>
        /// 
        /// </summary>
        /// <param name="CwVouchersEntity"></param>
        /// <param name="CwVouitemsEntities"></param>
        /// <param name="strTable"></param>
        /// <param name="strVOUALLNO"></param>
        /// <param name="strSel"></param>
        /// <param name="strUserID"></param>
        /// <param name="iFeedo"></param>
        /// <returns></returns>
        public int setInsertAll(CwVouchersEntity CwVouchersEntity, IList<CwVouitemsEntity> CwVouitemsEntities,
            string strTable, string strVOUALLNO, string strSel, string strUserID, int iFeedo)
        {
            // All writes share one transaction and run in this order: item rows, header row,
            // voucher number on the source table, then the serial-number mark. Nothing is kept
            // unless every step succeeds.
            int iint = 0;
            
            using(SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction) )
            {
                try
                {
                    #region 循环更新凭证明细表
                    if (true)
                    {
                        // GID comes from newid() and MODIFIEDTIME from getdate() on the server.
                        // Neither has a parameter, so the entity's own values for them are never
                        // written.
                        StringBuilder strVouitems = new StringBuilder();
                        strVouitems.Append("insert into cw_vouitems(");
                        strVouitems.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO");
                        strVouitems.Append(") values (");
                        strVouitems.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO");
                        strVouitems.Append(") ");
                        // This one parameter array is reused for every item and its values are
                        // overwritten on each pass. Its order must match the column list from
                        // AMTDR to BLNO, leaving out GID and MODIFIEDTIME.
                        SqlParameter[] parameters1 = { 
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					new SqlParameter("@FCYNO", SqlDbType.VarChar,8),
					new SqlParameter("@FCYEXRATE", SqlDbType.Decimal,9),
					new SqlParameter("@FCYDR", SqlDbType.Decimal,9),
					new SqlParameter("@FCYCR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@QTYDR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYCR", SqlDbType.Decimal,9),
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@EXPLAN", SqlDbType.VarChar,60),
					new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC", SqlDbType.Bit,1),
					new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					new SqlParameter("@DEPTID", SqlDbType.VarChar,18),
					new SqlParameter("@EMPLID", SqlDbType.VarChar,18),
					new SqlParameter("@CORPID", SqlDbType.VarChar,18),
					new SqlParameter("@PITEMID", SqlDbType.Int,4),
					new SqlParameter("@ITEMID", SqlDbType.VarChar,50),
					new SqlParameter("@ITEMNO", SqlDbType.Int,4),
					new SqlParameter("@FIELD10", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD9", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD8", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD7", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD6", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD5", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD4", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD3", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD2", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD1", SqlDbType.VarChar,50),
					new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ISSYS", SqlDbType.Bit,1),
					new SqlParameter("@FSETTLCODE", SqlDbType.VarChar,20),
					new SqlParameter("@FSETTLENO", SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@PACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					new SqlParameter("@PROPERTY", SqlDbType.Int,4),
					new SqlParameter("@GRADE", SqlDbType.Int,4),
					new SqlParameter("@DC", SqlDbType.VarChar,1),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@SALE", SqlDbType.VarChar,10),
					new SqlParameter("@BLNO", SqlDbType.VarChar,30)};
                        // An empty list inserts no items and the header is still inserted. Each
                        // item's ORDNO comes from the item itself; nothing here sets it to the
                        // header's ORDNO.
                        foreach (CwVouitemsEntity CwVouitemsEntity in CwVouitemsEntities)
                        {
                            parameters1[0].Value = CwVouitemsEntity.AMTDR;
                            parameters1[1].Value = CwVouitemsEntity.AMTCR;
                            parameters1[2].Value = CwVouitemsEntity.ISFCY;
                            parameters1[3].Value = CwVouitemsEntity.FCYNO;
                            parameters1[4].Value = CwVouitemsEntity.FCYEXRATE;
                            parameters1[5].Value = CwVouitemsEntity.FCYDR;
                            parameters1[6].Value = CwVouitemsEntity.FCYCR;
                            parameters1[7].Value = CwVouitemsEntity.QTYUNIT;
                            parameters1[8].Value = CwVouitemsEntity.QTYDR;
                            parameters1[9].Value = CwVouitemsEntity.QTYCR;
                            parameters1[10].Value = CwVouitemsEntity.ORDNO;
                            parameters1[11].Value = CwVouitemsEntity.EXPLAN;
                            parameters1[12].Value = CwVouitemsEntity.ISDEPTACC;
                            parameters1[13].Value = CwVouitemsEntity.ISEMPLACC;
                            parameters1[14].Value = CwVouitemsEntity.ISCORPACC;
                            parameters1[15].Value = CwVouitemsEntity.ISITEMACC;
                            parameters1[16].Value = CwVouitemsEntity.DEPTID;
                            parameters1[17].Value = CwVouitemsEntity.EMPLID;
                            parameters1[18].Value = CwVouitemsEntity.CORPID;
                            parameters1[19].Value = CwVouitemsEntity.PITEMID;
                            parameters1[20].Value = CwVouitemsEntity.ITEMID;
                            parameters1[21].Value = CwVouitemsEntity.ITEMNO;
                            parameters1[22].Value = CwVouitemsEntity.FIELD10;
                            parameters1[23].Value = CwVouitemsEntity.FIELD9;
                            parameters1[24].Value = CwVouitemsEntity.FIELD8;
                            parameters1[25].Value = CwVouitemsEntity.FIELD7;
                            parameters1[26].Value = CwVouitemsEntity.FIELD6;
                            parameters1[27].Value = CwVouitemsEntity.FIELD5;
                            parameters1[28].Value = CwVouitemsEntity.FIELD4;
                            parameters1[29].Value = CwVouitemsEntity.FIELD3;
                            parameters1[30].Value = CwVouitemsEntity.FIELD2;
                            parameters1[31].Value = CwVouitemsEntity.FIELD1;
                            parameters1[32].Value = CwVouitemsEntity.ACCID;
                            parameters1[33].Value = CwVouitemsEntity.ISSYS;
                            parameters1[34].Value = CwVouitemsEntity.FSETTLCODE;
                            parameters1[35].Value = CwVouitemsEntity.FSETTLENO;
                            parameters1[36].Value = CwVouitemsEntity.MODIFIEDUSER;
                            parameters1[37].Value = CwVouitemsEntity.PACCID;
                            parameters1[38].Value = CwVouitemsEntity.ACCNAME;
                            parameters1[39].Value = CwVouitemsEntity.PROPERTY;
                            parameters1[40].Value = CwVouitemsEntity.GRADE;
                            parameters1[41].Value = CwVouitemsEntity.DC;
                            parameters1[42].Value = CwVouitemsEntity.CUSTOMERNAME;
                            parameters1[43].Value = CwVouitemsEntity.SALE;
                            parameters1[44].Value = CwVouitemsEntity.BLNO;

                            // The negative marker changes before each statement: -2 for items, -3
                            // for the header, -4 for the source table and -5 for the serial mark.
                            // The catch overwrites it and rethrows, so on return the caller only
                            // ever sees 1.
                            iint = -2;
                            SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strVouitems.ToString(), parameters1);
                        }
                    }
                    #endregion

                    #region 更新凭证表头
                    // Builds the same header insert as Add, with the same placeholders, but runs
                    // it on the transaction.
                    StringBuilder strQDResult = new StringBuilder();
                    strQDResult.Append("insert into cw_vouchers(");
                    strQDResult.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO");
                    strQDResult.Append(") values (");
                    strQDResult.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO");
                    strQDResult.Append(") ");
                    SqlParameter[] parameters = {
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@FCY", SqlDbType.VarChar,1),
					new SqlParameter("@QTY", SqlDbType.VarChar,1),
					new SqlParameter("@VOUPROP", SqlDbType.VarChar,1),
					new SqlParameter("@PREPARED", SqlDbType.VarChar,10),
					new SqlParameter("@CHECKED", SqlDbType.VarChar,10),
					new SqlParameter("@ENTERED", SqlDbType.VarChar,10),
					new SqlParameter("@ERRMSG", SqlDbType.VarChar,6),
					new SqlParameter("@ISDELETE", SqlDbType.Bit,1),
					new SqlParameter("@VOUNO", SqlDbType.VarChar,16),
					new SqlParameter("@VKNO", SqlDbType.VarChar,8),
					new SqlParameter("@ACCYEAR", SqlDbType.VarChar,4),
					new SqlParameter("@ACCMONTH", SqlDbType.VarChar,2),
					new SqlParameter("@ATTACHS", SqlDbType.Int,4),
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@VOUALLNO", SqlDbType.VarChar,16)};
                    parameters[0].Value = CwVouchersEntity.ORDNO;
                    parameters[1].Value = CwVouchersEntity.FCY;
                    parameters[2].Value = CwVouchersEntity.QTY;
                    parameters[3].Value = CwVouchersEntity.VOUPROP;
                    parameters[4].Value = CwVouchersEntity.PREPARED;
                    parameters[5].Value = CwVouchersEntity.CHECKED;
                    parameters[6].Value = CwVouchersEntity.ENTERED;
                    parameters[7].Value = CwVouchersEntity.ERRMSG;
                    parameters[8].Value = CwVouchersEntity.ISDELETE;
                    parameters[9].Value = CwVouchersEntity.VOUNO;
                    parameters[10].Value = CwVouchersEntity.VKNO;
                    parameters[11].Value = CwVouchersEntity.ACCYEAR;
                    parameters[12].Value = CwVouchersEntity.ACCMONTH;
                    parameters[13].Value = CwVouchersEntity.ATTACHS;
                    parameters[14].Value = CwVouchersEntity.AMTDR;
                    parameters[15].Value = CwVouchersEntity.AMTCR;
                    parameters[16].Value = CwVouchersEntity.VOUALLNO;
                    // Same rule as Add: a date whose text contains "0001" leaves the VOUDATE
                    // column out, and any other date is written as quoted text.
                    string strVouDate = CwVouchersEntity.VOUDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + CwVouchersEntity.VOUDATE.ToString() + "',";
                    string strVouDate_str = strVouDate.Equals("") ? "" : "VOUDATE,";
                    string strSqlStr = string.Format(strQDResult.ToString(), strVouDate_str, strVouDate);

                    iint = -3;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSqlStr, parameters);
                    #endregion 

                    #region 修改后台发生表
                    // Example: iFeedo 3 sets VOUCHERNO, 2 sets VOUNO, and 1 sets VOUNO and ISVOU=1
                    // on strTable. Any other value leaves the source table unchanged. strSel
                    // follows "where 1=1 ", so it must start with "and" or be empty; empty stamps
                    // every row of strTable.
                    if (iFeedo == 3)
                    {
                        //后台发生表
                        string sql = "update " + strTable + " set VOUCHERNO=@VOUALLNO where 1=1 " + strSel;

                        iint = -4;
                        SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUALLNO", strVOUALLNO ?? "") });//修改后台发生表-交16费
                    }
                    else if (iFeedo == 2)
                    {
                        //后台发生表
                        string sql = "update " + strTable + " set VOUNO=@VOUALLNO where 1=1 " + strSel;

                        // Same as the branch above, except the number goes into the VOUNO column.
                        iint = -4;
                        SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUALLNO", strVOUALLNO ?? "") });//修改后台发生表-交佣金
                    }
                    else if (iFeedo == 1)
                    {
                        //后台发生表
                        string sql = "update " + strTable + " set ISVOU=1,VOUNO=@VOUALLNO where 1=1 " + strSel;

                        // This branch also raises ISVOU to 1, which DeleteAll sets back to 0 on
                        // the tables it cleans.
                        iint = -4;
                        SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUALLNO", strVOUALLNO ?? "") });//修改后台发生表
                    }
                    #endregion

                    #region 凭证删除后证号更改(自动)流水更改
                    //这的凭证都是自动生成 所以要把code_fill_serialno的凭证流水标识为删除状态
	                string strSql = "update [code_fill_serialno] set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=getdate() where SERIALNO=@SERIALNO";
                    // Sets ISDELETE=1, the user and the current time on every code_fill_serialno
                    // row whose SERIALNO equals strVOUALLNO. These are the rows DeleteAll inserts
                    // with ISDELETE 0. A null strVOUALLNO becomes an empty string. Zero matching
                    // rows is not an error.
                    SqlParameter[] parameters2 = {
                        new SqlParameter("@DELETEUSER", strUserID ?? ""),
                        new SqlParameter("@SERIALNO", strVOUALLNO ?? "")
                    };
                    iint = -5;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, strSql, parameters2);
                    #endregion 

                    // 1 is assigned only after the commit succeeds.
                    tx.Commit();
                    iint = 1;
                }
                catch (Exception ex)
                {
                    iint = -1;
                    // Rollback undoes every statement already run in this call, then the exception
                    // is rethrown to the caller.
                    tx.Rollback();
                    iint = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after both commit and rollback.
                    SqlHelper.CloseConnection();
                }
            }
            
            return iint;
        }
        #endregion
        #region 删除凭证
        /// <summary>
        /// 凭证删，缺证四处，原始表删除，凭证证明细表删除，凭证审核表删除
        /// 三大发生表证号清空
        /// </summary>
        /// <param name="sGids"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public int DeleteAll(string sGids, string strUserID)
        {
            // Removes a set of vouchers given as comma-separated ORDNO values. It clears their
            // numbers from linked tables, records each number in code_fill_serialno, and deletes
            // the items and then the headers, all in one transaction.
            int iint = 0;
            // Single quotes are doubled and each comma becomes "','". For example "A,B" gives
            // 'A','B' and "O'K" gives 'O''K'. Only the outer text is trimmed, so "A, B" gives
            // 'A',' B' and the second value keeps its space. An empty sGids gives '' and a null
            // one throws before the transaction starts.
            string strGIDS = "'" + sGids.Trim().Replace("'", "''").Replace(",", "','") + "'";//ORDNO

            using (SqlTransaction tx = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Every cleanup statement finds its rows through a subquery on cw_vouchers.
                    // That is why all of them, and the code_fill_serialno insert, must run before
                    // the headers are deleted; afterwards the subquery would match nothing.
                    string sql = "update op_seae set ISVOU=0,VOUNO='' where 1=1 and VOUNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -2;
                    // A null parameter argument runs the statement with no parameters, since the
                    // ORDNO values are already in the text.
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    sql = "update op_zenmerio set ISVOU=0,VOUNO='' where 1=1 and VOUNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -3;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    // The fee tables keep the number in VOUCHERNO, while op_seae and op_zenmerio
                    // use VOUNO. Each table is reset with the column it actually uses.
                    sql = "update ch_fee set ISVOU=0,VOUCHERNO='' where 1=1 and VOUCHERNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -8;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    sql = "update ch_fee_management set ISVOU=0,VOUCHERNO='' where 1=1 and VOUCHERNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -8;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    // Only rows with ISDELETE 0 or null are reset here. Rows marked deleted keep
                    // their voucher number.
                    sql = "update ch_fee_advance_payment set ISVOU=0,VOUCHERNO='' where 1=1 and VOUCHERNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + ")) and (ISDELETE=0 or ISDELETE is null)";

                    iint = -8;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    sql = "update OA_Baoxiao set ISVOU=0,VOUCHERNO='' where 1=1 and VOUCHERNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -8;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    // Settlement and invoice rows lose the number but have no ISVOU flag to reset.
                    sql = "update ch_fee_settlement set VOUNO='' where 1=1 and VOUNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -4;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改清账表

                    sql = "update ch_fee_invoice set VOUCHERNO='' where 1=1 and VOUCHERNO in(select VOUALLNO from cw_vouchers where ORDNO in (" + strGIDS + "))";

                    iint = -5;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);//修改后台发生表

                    #region 凭证删除后证号流水状态更改
                    // Adds one row per voucher being deleted: TABLENAME 'cw_vouchers', SERIALNO
                    // set to its VOUALLNO, ISDELETE 0, an empty DELETEUSER and getdate() for both
                    // times. setInsertAll later marks rows with a matching SERIALNO as deleted.
                    sql = "INSERT INTO [code_fill_serialno]([GID],[TABLENAME],[SERIALNO],[CREATEUSER],[CREATETIME],[ISDELETE],[DELETEUSER],[DELETETIME]) select newid(),'cw_vouchers',VOUALLNO,@CREATEUSER,getdate(),0,'',getdate() from cw_vouchers where ORDNO in (" + strGIDS + ")";

                    iint = -8;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@CREATEUSER", strUserID ?? "") });
                    #endregion

                    // Items are deleted before their headers, so no item row is ever left without
                    // a header inside the transaction.
                    sql = "delete from cw_vouitems where ORDNO in (" + strGIDS + ")";

                    iint = -6;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);

                    sql = "delete from cw_vouchers where ORDNO in (" + strGIDS + ")";

                    iint = -7;
                    SqlHelper.ExecuteNonQuery(tx, CommandType.Text, sql, null);
                    // Commit happens only after all ten statements have succeeded.
                    tx.Commit();
                    iint = 1;
                }
                catch (Exception ex)
                {
                    iint = -1;
                    // Rollback restores every cleared voucher number and every removed row, then
                    // the exception is rethrown.
                    tx.Rollback();
                    iint = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after both commit and rollback, including when the exception is being
                    // rethrown.
                    SqlHelper.CloseConnection();
                }
            }

            return iint;
        }
        #endregion
    }
}
